using System;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  ///  Defines a filter for data based on an correlation filter coefficient.
  /// </summary>
  /// 
  /// <remarks>
  /// <para>
  /// A Correlation Filter uses fast Fourier transforms to 
  /// correlate the data with the filter. It is a more
  /// general class than convolutions since the coefficients 
  /// array can be specified as any arbitrary <see cref="DoubleVector"/>.
  /// </para>
  /// </remarks>
  [Serializable]
  public class CorrelationFilter
  {

    /// <summary>
    /// Constructs a correlation filter with the specified coefficients.
    /// </summary>
    /// <param name="coefficients">The filter coefficients.</param>
    public CorrelationFilter( DoubleVector coefficients )
    {      
      // An empty kernel is rejected here. The correlation and the trimmed output both depend on at
      // least one coefficient.
      if ( coefficients == null || coefficients.Length == 0 )
        throw new InvalidArgumentException( "Given vector is null or empty." );
      // The vector is stored without copying, so later changes to it by the caller alter this
      // filter.
      coefficients_ = coefficients;
    }

    /// <summary>
    /// Constructs a defualt filter for the filter.
    /// </summary>
    public CorrelationFilter()
      : this( MovingAverageCoefficients( 2, 2 ) )
    {
    }

    #region Properties

    /// <summary>
    /// Gets the number of coefficients.
    /// </summary>
    /// <remarks>This is the same as the length of the coefficients vector.</remarks>
    public int NumberOfCoefficients
    {
      get { return coefficients_.Length; }
    }
    #endregion

    #region Methods

    #region Administration


    /// <summary>
    /// Filters given data.
    /// </summary>
    /// <remarks>
    /// Filters the given data using the <b>correlation</b> 
    /// method implemented here. The implementation is not optimized
    /// for speed for the case when order of polinomial equals
    /// the number of coefficients.
    /// </remarks>
    /// <param name="data">Data to filter.</param>
    public virtual DoubleVector Filter( DoubleVector data )
    {
      DoubleVector filteredData = null;
      Filter( data, ref filteredData );
      return filteredData;
    }


    /// <summary>
    /// Filters given data.
    /// </summary>
    /// <remarks>
    /// Filters the given data using the <b>correlation</b> 
    /// method implemented here. The implementation is not optimized
    /// for speed for the case when order of polinomial equals
    /// the number of coefficients. 
    /// </remarks>
    /// <param name="data">Data to filter.</param>
    /// <param name="filteredData">The filtered data.</param>
    public virtual void Filter( DoubleVector data, ref DoubleVector filteredData )
    {
      // Correlate fills work_ with data.Length + coefficients - 1 values. The centred trim below
      // cuts that back to the data length.
      Correlate( data );
      if ( filteredData == null || filteredData.Length != data.Length )
        filteredData = new DoubleVector( data.Length );
      // This assignment replaces the vector allocated just above. The caller's filteredData
      // reference ends up pointing at the trimmed result.
      filteredData = correlation_.TrimConvolution( work_, 
                                                   CorrelationBase.Windowing.CenterWindow );
    }

    /// <summary>
    /// This method performs the actual correlation operation.
    /// </summary>
    /// <param name="data">The data to filter.</param>
    protected void Correlate( DoubleVector data )
    {
      // A full correlation of lengths n and m gives n + m - 1 values. For example, 100 data points
      // and a 5-point kernel give 104 values.
      int resultLength =  coefficients_.Length - 1 + data.Length;
      // The correlation object is built for fixed data and kernel lengths, so it is rebuilt
      // whenever either length changes. The short-circuit on work_ == null keeps correlation_ from
      // being read before it exists.
      if ( work_ == null || work_.Length != resultLength 
            || correlation_.DataLength != data.Length 
            || correlation_.KernelLength != coefficients_.Length )
      {
        work_ = new DoubleVector( resultLength );
        correlation_ = null;
      }
      if ( correlation_ == null )
      {
        correlation_ = new Double1DCorrelation( coefficients_, data.Length );
      }
      correlation_.Correlate( data, ref work_ );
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
    protected static DoubleVector MovingAverageCoefficients( int numberLeft,
                                                             int numberRight )
    {
      int M = numberRight + numberLeft + 1;
      // Equal weights that sum to 1. For example, (2, 2) gives five values of 0.2.
      return new DoubleVector( M, 1.0/M );
    }

    #endregion

    #region Members

    #region Protected Members
    /// <summary>
    /// Stores correlation coefficients.
    /// </summary>
    protected DoubleVector coefficients_;

    /// <summary>
    /// Stores working (temporary) data.
    /// </summary>
    protected DoubleVector work_;

    private Double1DCorrelation correlation_;
    #endregion
    #endregion
    #endregion
  }
}
