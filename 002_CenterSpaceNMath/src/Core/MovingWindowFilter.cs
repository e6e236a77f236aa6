using System;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Defines a filter for data based on an moving window filter coefficient.
  /// </summary>
  /// <remarks>
  /// <para>
  /// A Moving Window Filter is a specialized correlation filter where 
  /// the boundary points of the data set are handled specially. This 
  /// class does not allow the user to enter the coefficients for the 
  /// filter directly. Instead specific types of filters are returned from 
  /// static functions. There is a special case for computing the Savitzky-Golay
  /// filter and the future may hold the addition of special case functions 
  /// or classes for other types of detrending filters.
  /// </para> 
  /// 
  /// <para>
  /// Although smoothers are usually described with windows
  /// set in the center of the data window, the current implementation
  /// of this class allows the user to specify asymmetric windows. This allows
  /// enhansement of trends etc by gaining, say, the impact from a direction
  /// (Numerical Recipies in C++). Moving Window Filters have two modes of 
  /// filtering set with <see cref="BoundaryOption"/>. One treats boundary points
  /// of the data vector as zeros when doing the correlation, and the other 
  /// mode doesn't attempt to smooth boundary points.
  /// </para>
  /// </remarks>    
  [Serializable]
  public class MovingWindowFilter : CorrelationFilter
  {
    #region Public enumerations
    /// <summary>
    /// Indicates how boundary points of the data should should be handled.
    /// </summary>
    /// <remarks>
    /// We can choose for the boundary points to be treated as zeros,
    /// or the boundary points can be left unfiltered.
    /// </remarks>
    public enum BoundaryOption
    {
      /// <summary>The boundary points are filled with zeros.</summary>
      PadWithZeros,
      /// <summary>Data points at the ends are not filtered.</summary>
      DoNotFilterBoundaryPoints
    };
    #endregion

    #region Public Constructors

    /// <summary>
    /// Default constructor.
    /// </summary>
    public MovingWindowFilter() {}

    /// <summary>
    /// Constructor, specifying the window and coefficients.
    /// </summary>
    /// <param name="numberLeft">Length of the window to the left</param>
    /// <param name="numberRight">Length of the window to the right</param>
    /// <param name="coefficients">Coefficients for the window</param>
    public MovingWindowFilter( int numberLeft, int numberRight,
                               DoubleVector coefficients )
    {
      // This validates the window and replaces the base-class default five-point moving average,
      // along with the boundary option.
      SetFilterParameters( numberLeft, numberRight, coefficients);
    }

    #endregion

    #region Properties
    /// <summary>
    /// Gets the number of lower indexed points (on the left) to 
    /// use to smooth a point.
    /// </summary>
    /// <remarks>
    /// This value is always greater than or equal to 0. The default 
    /// value is 2.
    /// </remarks>
    public int NumberLeft
    {
      get { return numberLeft_; }
    }

    /// <summary>
    /// Gets the number of higher indexed points (on the right) to 
    /// use to smooth a point.
    /// </summary>
    /// <remarks>This value is always greater than or equal to 0. The default 
    /// value is 2.</remarks>
    public int NumberRight
    {
      get { return numberRight_; }
    }

    /// <summary>
    /// Gets the window width.
    /// </summary>
    /// <remarks>
    /// This value is derived from <see cref="NumberLeft"/>
    /// and <see cref="NumberRight"/>. This value is always
    /// a positive number.
    /// The default value is 5.
    /// </remarks>
    public int WindowWidth
    {
      get { return numberLeft_ + numberRight_ + 1; }
    }


    /// <summary>
    /// Gets the filter coefficients.
    /// </summary>
    /// <remarks>
    /// This array has length <see cref="WindowWidth"/>. 
    /// </remarks>
    public DoubleVector Coefficients
    {
      get { return coefficients_; }
    }

    /// <summary>
    /// Gets or sets the boundary option.
    /// </summary>
    /// <remarks>
    /// This value is set in the <see cref="Filter(DoubleVector, MovingWindowFilter.BoundaryOption)"/>
    /// method. However, the default setting is <see cref="MovingWindowFilter.BoundaryOption.PadWithZeros"/>.
    /// </remarks>
    public MovingWindowFilter.BoundaryOption WindowBoundaryOption
    {
      get { return boundaryOption_; }
      set { boundaryOption_ = value; }
    }
    #endregion

    #region Methods

    #region Administration

    /// <summary>
    /// Sets the filter parameters.
    /// </summary>
    /// <param name="numberLeft">The number of data points to the "left" of the points to be smoothed.</param>
    /// <param name="numberRight">The number of data points to the "right" of the points to be smoothed.</param>
    /// <param name="coefficients">The coefficients of the smoothing window.</param>
    public void SetFilterParameters( int numberLeft, int numberRight, DoubleVector coefficients )
    {
      if ( numberLeft < 0 || numberRight < 0)
        throw new InvalidArgumentException( String.Format( 
          "numberLeft={0}, numberRight={1}, " + 
          "both numberLeft and numberRight must be >= 0",
          numberLeft, numberRight) );
      // The kernel length must equal the window width. The boundary trimming in Filter assumes
      // exactly numberLeft and numberRight extra points at each end.
      if ( coefficients.Length != numberLeft + numberRight + 1 )
        throw new InvalidArgumentException( "Coefficient vector is not the correct size. The " +
          String.Format("coefficients should be of length {0}, the size of the window. A vector " +
          "of length {1} was passed.", numberLeft + numberRight + 1, coefficients.Length));
      numberLeft_ = numberLeft;
      numberRight_ = numberRight;
      coefficients_ = coefficients;
      // Setting new parameters always returns boundary handling to zero padding.
      boundaryOption_ = BoundaryOption.PadWithZeros;
    }

    /// <summary>
    /// Filters given data.
    /// </summary>
    /// <remarks>
    /// Filters the given data using the <b>correlation</b> 
    /// method implemented here. The implementation is not optimized
    /// for speed for the case when order of polinomial equals
    /// the number of coefficients. This method does not handle boundary
    /// points differently. By default all points in the data
    /// will be filtered and the boundary points will be treated
    /// as zeros.
    /// </remarks>
    /// <param name="data">The data to filter.</param>
    public override DoubleVector Filter( DoubleVector data )
    {
      return Filter( data, boundaryOption_ );
    }

    /// <summary>
    /// Filters given data.
    /// </summary>
    /// <remarks>
    /// Filters the given data using the <b>correlation</b> 
    /// method implemented here. The implementation is not optimized
    /// for speed for the case when order of polinomial equals
    /// the number of coefficients. This method does not handle boundary
    /// points differently. By default all points in the data
    /// will be filtered and the boundary points will be treated
    /// as zeros.
    /// </remarks>
    /// <param name="data">The data to filter.</param>
    /// <param name="filteredData">The filtered data.</param>
    public override void Filter( DoubleVector data, ref DoubleVector filteredData )
    {
      Filter( data, boundaryOption_, ref filteredData );
    }

    /// <summary>
    /// Filters given data.
    /// </summary>
    /// <remarks>
    /// Filters the given data using the <b>correlation</b> 
    /// method implemented here. The implementation is not optimized
    /// for speed for the case when order of polinomial equals
    /// the number of coefficients. This method does not handle boundary
    /// points differently. By default all points in the data
    /// will be filtered and the boundary points will be treated
    /// as zeros. This method uses default handing for boundary points.
    /// This method also resets the filters <see cref="WindowBoundaryOption"/>.
    /// </remarks>
    /// <param name="x">Data to filter.</param>
    /// <param name="boundaryOpt">Specifies boundary handling option.</param>
    public DoubleVector Filter( DoubleVector x, BoundaryOption boundaryOpt )
    {
      DoubleVector filteredData = null;
      Filter( x, boundaryOpt, ref filteredData );
      return filteredData;
    }

    /// <summary>
    /// Filters given data.
    /// </summary>
    /// <remarks>
    /// Filters the given data using the <b>correlation</b> 
    /// method implemented here. The implementation is not optimized
    /// for speed for the case when order of polinomial equals
    /// the number of coefficients. This method does not handle boundary
    /// points differently. By default all points in the data
    /// will be filtered and the boundary points will be treated
    /// as zeros. This method also resets the filters <see cref="WindowBoundaryOption"/>.
    /// </remarks>
    /// <param name="x">Data to filter</param>
    /// <param name="boundaryOpt">Specifies boundary handling option.</param>
    /// <param name="filteredData">The filtered data.</param>
    public void Filter( DoubleVector x, BoundaryOption boundaryOpt, ref DoubleVector filteredData )
    {
      Correlate( x ); // Do the correlation from the CorrelationFilter base class.
      // The option passed in is stored, so it becomes the default for later calls to Filter(data).
      boundaryOption_ = boundaryOpt;

      if ( filteredData == null || filteredData.Length != x.Length )
        filteredData = new DoubleVector( x.Length );
      
      Range r = null;
      switch ( boundaryOption_ )
      {
        case BoundaryOption.PadWithZeros:
          // Full correlation value i covers data points i - numberLeft_ - numberRight_ to i, so
          // skipping numberRight_ leading and numberLeft_ trailing values leaves exactly x.Length
          // values, each aligned with its input point; zeros stand in beyond the ends.
          r = new Range( numberRight_, work_.Length - numberLeft_ - 1 );
          filteredData[ Slice.All ] = work_[ r ];
          break;
        case BoundaryOption.DoNotFilterBoundaryPoints:
          // This range keeps only the outputs whose whole window lay inside the data. There are
          // x.Length - numberLeft_ - numberRight_ of them.
          r = new Range( numberLeft_ + numberRight_, work_.Length - 1 - numberRight_ - numberLeft_ );
          // The first numberLeft_ and last numberRight_ points do not have a full window, so they
          // are copied unfiltered from the input.
          for ( int i = 0; i < numberLeft_; i++ )
            filteredData[ i ] = x[ i ];
          for ( int i = 0; i < numberRight_; i++ )
            filteredData[ filteredData.Length - 1 - i ] = x[ x.Length - 1 - i ];
          // The fully covered outputs fill the middle. For example, with 10 points and a 2 + 2
          // window, indices 2..7 are filtered and 0, 1, 8 and 9 are copied.
          filteredData[ new Range( numberLeft_, filteredData.Length - 1 - numberRight_ ) ] = work_[ r ];
          break;
        default:
          r = new Range( numberRight_, work_.Length - numberLeft_ - 1 );
          filteredData[ Slice.All ] = work_[ r ];
          break;
      }
    }


    /// <summary>
    /// Generates filter coefficents to give a moving window estimate based
    /// on an exponentially weighted moving mean
    /// </summary>
    /// Returns a vector of length <paramref name="n"/> with each element set to 
    /// <math>alpha * ( 1 - alpha )<sup>i</sup></math> where
    /// <math>i</math> is the coordinates of the array vector starting at 0, 
    /// and <math>alpha = 2/(n+1)</math>.
    /// <param name="n">
    /// Number of points to use as the "window" length in the sliding 
    /// filter formed by these weights.
    /// </param>
    public static DoubleVector ExponentiallyWeightedMovingAverageCoefficients( int n )
    {
      // Only n >= 1 is accepted, since n = 0 would make an empty kernel.
      if ( n < 1 ) throw new InvalidArgumentException( "Expected n >= 0" );
      DoubleVector weightsVector = new DoubleVector( n );
      // Here alpha = 2 / (n + 1). For example, n = 3 gives alpha = 0.5 and weights 0.5, 0.25,
      // 0.125, which sum to 1 - (1 - alpha)^n rather than 1.
      double a = 2.0/( n + 1 );
      for ( int i = 0; i < n; i++ )
      {
        weightsVector[ i ] = a*Math.Pow( 1.0 - a, i );
      }
      return weightsVector;
    }

    /// <summary>
    /// Create a vector of length <Paramref name="numberLeft"/> 
    /// <Paramref name="numberRight"/> + <c>1</c> with each element set  
    /// equal to 1/(<Paramref name="numberLeft"/> + 
    /// <Paramref name="numberRight"/> + <c>1</c>).
    /// </summary>
    /// <param name="numberLeft">
    /// Number of points to use as the "window" length in computing the 
    /// weights on the left.
    /// </param>
    /// <param name="numberRight">
    /// Number of points to use as the "window" length in computing the 
    /// weights on the right.
    /// </param>
    public static DoubleVector MovingAverageCoefficients( int numberLeft, 
                                                          int numberRight )
    {
      return CorrelationFilter.MovingAverageCoefficients( numberLeft, numberRight );
    }

    /// <summary>
    /// Create a vector of coefficients implenting the Savitsky Golay smoothing filter.
    /// </summary>
    /// <param name="numberLeft">Smoothing "window" length to the left.</param>
    /// <param name="numberRight">Smoothing "window" length to the right.</param>
    /// <param name="polynomialDegree">Degree of the polynomial.</param>
    public static DoubleVector SavitzkyGolayCoefficients( int numberLeft, 
                                                          int numberRight,
                                                          int polynomialDegree )
    {
      SavitzkyGolay savGolFilter = new SavitzkyGolay( numberLeft, numberRight, 
                                                      polynomialDegree );
      return savGolFilter.SavitzkyGolaySmoothingCoefficients();
    }
    #endregion

    #region Member Declarations
    #region Protected Members
    /// <summary>
    /// Left of data window to smooth.
    /// </summary>
    protected int numberLeft_ = 2;

    /// <summary>
    /// Right of data window to smooth.
    /// </summary>
    protected int numberRight_ = 2;

    #endregion
    #region Private Members
    private BoundaryOption boundaryOption_;
    #endregion
    #endregion

    #endregion
  }
}
