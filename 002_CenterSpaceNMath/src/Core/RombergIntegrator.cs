using System;
using System.Diagnostics.CodeAnalysis;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Represents Romberg's method for integrating functions.
  /// </summary>
  ///    
  /// <remarks>
  /// <para>
  /// Sucessive applications of 
  /// Richardson extrapolation can be used to find the area under a curve
  /// in many cases where more direct procedures (such as Gaussian quadrature)
  /// are either difficult to apply, fail, or become too labor 
  /// intensive. The efficiency of this method will depend on the 
  /// specific function being integrated. Optimal results for 
  /// Romberg's method require that the function be very smooth over 
  /// the domain of integration.
  /// </para>
  /// 
  /// <para>
  /// References:
  /// <list type="number">
  ///   <item><description>
  ///   Prezmieniecki J.S., <i>Theory of Matrix Structural Analysis</i>, 
  ///   Dover Publications, 1985.
  ///   </description></item>
  ///   <item><description>
  ///   Press, W., Teukolsky, S., Vetterling, W. and Flannery, B., <i>Numerical Recipes in C, 
  ///   the Art of Scientific Computing</i>, Cambridge University Press, 1992.
  ///   </description></item>
  /// </list>
  /// </para>
  /// </remarks>
  /// 
  /// <seealso cref="RiddersDifferentiator"/>
  [Serializable]
  public class RombergIntegrator : IIntegrator, ICloneable
  {

    #region Constructors

    /// <summary>
    /// Constructs a Romberg integration object with a default tolerance and default maximum order.
    /// </summary>
    public RombergIntegrator()
      : this( DefaultTolerance, DefaultMaxOrder ) {}

    /// <summary>
    /// Constructs a Romberg integration object with a specified tolerance and a default maximum order.
    /// </summary>
    /// <param name="tolerance">Stopping criteria.</param>
    public RombergIntegrator( double tolerance )
      : this( tolerance, DefaultMaxOrder ) {}

    /// <summary>
    /// Constructs a Romberg integration object with a default tolerance and a specified maximum order.
    /// </summary>
    /// <param name="maximumOrder">Maximum order of approximation.</param>
    public RombergIntegrator( int maximumOrder )
      : this( DefaultTolerance, maximumOrder ) {}

    /// <summary>
    /// Constructs a Romberg integration object with a specified tolerance and a specified maximum order.
    /// </summary>
    /// <param name="tolerance">Stopping criteria.</param>
    /// <param name="maximumOrder">Maximum order of approximation.</param>
    public RombergIntegrator( double tolerance, int maximumOrder )
    {
      // The value is not checked here. An errorEstimate_ that stays above tolerance_ keeps
      // Integrate refining up to maximumOrder_.
      tolerance_ = tolerance;
      maximumOrder_ = maximumOrder;
      // The tableau has maximumOrder_ + 1 rows, because row 0 holds the one-segment trapezoid and
      // rows 1..maximumOrder_ hold the refinements.
      tableau_ = new DoubleMatrix( maximumOrder_ + 1, maximumOrder_ + 1 );
    }

    #endregion

    #region Static Members

    /// <summary>
    /// With 20, Integrate allocates 2^20 + 1 doubles (about 8 MB) for function values on every
    /// call, whether or not it converges early.
    /// </summary>
    private static int defaultMaxOrder_ = 20; // Used to compute integrator order.
    private static double defaultTolerance_ = 1.0e-8; // Stopping criteria.

    /// <summary>
    /// Gets or sets the default maximum number of steps taken to approximate the integral.
    /// </summary>
    /// <remarks>
    /// This property can be set to change the default initial
    /// value of <see cref="MaximumOrder"/>. This value is 
    /// initially 20.
    /// </remarks>
    public static int DefaultMaxOrder
    {
      get { return defaultMaxOrder_; }
      set { defaultMaxOrder_ = value; }
    }

    /// <summary>
    /// Gets or sets the default tolerance.
    /// </summary>
    /// <remarks>
    /// This property can be set to change the default initial
    /// value of the <see cref="Tolerance"/> property. This value
    /// is intially 1.e-8.
    /// </remarks>
    public static double DefaultTolerance
    {
      get { return defaultTolerance_; }
      set { defaultTolerance_ = value; }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the maximum number of steps taken to approximate the solution.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This property can be set to change the maximum order 
    /// of approximation. The number of function evaluations 
    /// required to approximate the integral is 2<sup>n</sup> 
    /// where n is the maximum order. Too small of a maximum 
    /// order and an accurate integration cannot be found. Too large of a
    /// maximum order and unnecessary function evaluations are
    /// performed.
    /// </para>
    /// 
    /// <para>
    /// For highly oscillating functions, use
    /// a larger maximum order because the default value of 20
    /// may not be sufficient if the default tolerance is used.
    /// If not, then make the tolerance somewhat larger, i.e. 
    /// <i>1.0e-8</i> as is the default value.
    /// </para>
    /// </remarks>
    public int MaximumOrder
    {
      get { return maximumOrder_; }
      set
      {
        maximumOrder_ = value;
        // The tableau size must follow the order. Integrate also rebuilds it at maximumOrder_ + 1
        // on every call.
        DoubleMatrix t = tableau_.Resize( maximumOrder_ + 1, maximumOrder_ + 1 );
      }
    }


    /// <summary>
    /// Gets or sets the stop criteria.
    /// </summary>
    /// <remarks>
    /// This property can be used to set a stopping criteria for the 
    /// degree of accuracy in the result. The accuracy is based on
    /// an estimate of the error of the trapezoidal rule approximation 
    /// of the integral which is updated at each order. Setting a smaller 
    /// value for this tolerance will indicate we want a more accurate 
    /// approximation. To only take advantage of the
    /// <see cref="MaximumOrder"/> to determine the maximum number of
    /// steps allowed, this parameter should be set to 0.
    /// </remarks>
    public double Tolerance
    {
      get { return tolerance_; }
      set { tolerance_ = value; }
    }

    /// <summary>
    /// Gets a DoubleMatrix containing the trapezoid approximations
    /// and estimates.
    /// </summary>
    /// <remarks>
    /// <para>The tableau is</para>
    /// <code>
    /// | T(0,0)   |          |                  |     |            |
    /// | T(1,0) T(1,1)       |                  |     |            |
    /// | T(2,0) T(2,1) T(2,2)|                  |     |            |
    /// |   .      .     .    |        .         |     |            |
    /// |   .      .     .    |        .         |     |            |
    /// |                     | T(order-2,order-2)|     |            |
    /// | T(order-1,0) T(order-1,1) T(order-1,2)|...| T(order-1,order-2) | 
    /// | T(order,0)   T(order,1)   T(order,2)  |...| T(order,order-2)   |
    /// </code>
    /// </remarks>
    public DoubleMatrix Tableau
    {
      get
      {
        if ( order_ < 0 )
          return null;
        // Rows and columns 0..order_ are returned, so row order_, which holds RombergEstimate,
        // lies inside this slice.
        Slice s = new Slice( 0, order_ + 1 );
        return tableau_[ s, s ];
      }
    }

    /// <summary>
    /// Gets the estimated error to the solution
    /// </summary>
    /// <remarks>
    /// <para>This property returns the estimated error 
    /// from the previous <see cref="Integrate(OneVariableFunction,double,double)"/> 
    /// call. The trapezoidal rule approximation of the integral 
    /// is computed at the new order.</para>
    /// 
    /// <para>The way of estimating the error:
    /// <i>error = Max( | T(order,order)-T(order-1,order-1) |, | T(order,order)-T(order,order-1) | )</i></para>
    /// </remarks>
    public double RombergErrorEstimate
    {
      get { return errorEstimate_; }
    }

    /// <summary>
    /// Gets the order.
    /// </summary>
    /// <remarks>
    /// This property returns the final order_ (size of the 
    /// <see cref="Tableau"/>, which is an indication of the accuracy
    /// of the integration).
    /// </remarks>
    public int Order
    {
      get { return order_; }
    }

    /// <summary>
    /// Gets the trapezoid estimate.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Returns t(n, 0) of the trapezoid rule estimates 
    /// of the integral order <i>n</i> where
    /// <i>n</i> is the order of the approximation. (These are 
    /// the first column of the <see cref="Tableau"/>.)
    /// </para>
    /// 
    /// <para>
    /// This property is provided in order to compare the 
    /// what the Trapezoidal estimates of the area are as compared 
    /// to the Romberg estimates. The order will be the final 
    /// order of the Romberg Integration.
    /// </para>
    /// </remarks>
    public double TrapezoidEstimate
    {
      // Column 0 of row order_ is the plain trapezoid rule with 2^order_ segments.
      get { return GetTrapezoidEstimate( 0, order_ ); }
    }

    /// <summary>
    /// Gets the Simpson Estimate.
    /// </summary>
    /// <remarks>
    /// This property returns the Simpson estimate of the area at order <i>n</i> which is 
    /// the second approximation of the area under the curve.
    /// </remarks>
    public double SimpsonEstimate
    {
      // Column 1 of any row is one Richardson step on the trapezoid rule, which equals composite
      // Simpson's rule.
      get { return GetTrapezoidEstimate( 1, order_ ); }
    }

    /// <summary>
    /// Gets the Romberg estimate.
    /// </summary>
    /// <remarks>
    /// This property returns the estimate of the area under the 
    /// curve computed by using the Romberg method which is 
    /// <see cref="Tableau"/>[<see cref="Order"/>, 
    /// <see cref="Order"/>].
    /// </remarks>
    public double RombergEstimate
    {
      // After Integrate this is the value it returned. Before any call, order_ is -1 and indexing
      // fails.
      get { return tableau_[ order_, order_ ]; }
    }

    /// <summary>
    /// Gets a <see cref="Boolean"/> value indicating the ToleranceMet.
    /// </summary>
    /// <remarks>
    /// This property returns a value that indicates whether the tolerance was met in the 
    /// previous <see cref="Integrate(OneVariableFunction,double,double)"/> call.
    /// </remarks>
    /// <seealso cref="RombergErrorEstimate"/>
    public bool ToleranceMet
    {
      get { return ( errorEstimate_ <= tolerance_ ); }
    }

    #endregion

    #region Methods

    #region ICloneable Members

    /// <summary>
    /// Creates a deep copy of this Romberg integrator.
    /// </summary>
    /// <returns>The copy.</returns>
    public object Clone()
    {
      return new RombergIntegrator( tolerance_, maximumOrder_ )  
      {
        errorEstimate_ = errorEstimate_,   
        order_ = order_,
        // Type-specific calls.
        tableau_ = (DoubleMatrix) tableau_.Clone()      
      };
    }

    #endregion
      
    #region Declarations   
    
    // Serialization
    private const string orderInfoKey_ = "Order";
    private const string maximumOrderInfoKey_ = "MaximumOrder";
    private const string toleranceInfoKey_ = "Tolerance";
    private const string errorEstimateInfoKey_ = "Error";
    private const string tableauInfoKey_ = "Tableau";
    private int maximumOrder_;
    private double tolerance_;
    private DoubleMatrix tableau_;
    private double errorEstimate_ = Double.NaN;
    private int order_ = -1;

    #endregion

    #region Administration

    /// <summary>
    /// Integrates a tabulated set of data.
    /// </summary>
    /// <remarks>
    /// This method creates a <see cref="LinearSpline"/> from the given data 
    /// and then calls <see cref="Integrate(OneVariableFunction,double,double)"/>.
    /// </remarks>
    /// <param name="xValues">Abscissa values to integrate.</param>
    /// <param name="yValues">Ordinate values to integrate.</param>
    /// <param name="lowerLimit">Lower limit of integration.</param>
    /// <param name="upperLimit">Upper limit of integration.</param>
    /// <returns>The value of the integral.</returns>
    public double Integrate( DoubleVector xValues, DoubleVector yValues, double lowerLimit, double upperLimit )
    {
      // The spline is linear between the given points. Romberg then converges to the integral of
      // that piecewise-linear curve, not of any smoother curve behind the data.
      return ( Integrate( new LinearSpline( xValues, yValues ), lowerLimit, upperLimit ) );
    }

    /// <summary>
    /// Integrates a 1D function.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This is done using the Romberg method of integration.
    /// The result will have the accuracy specified by <see cref="Tolerance"/> to a 
    /// maximum order as specified by <see cref="MaximumOrder"/>.
    /// </para>
    /// </remarks>
    /// <param name="function">Function to integrate.</param>
    /// <param name="lowerLimit">Lower limit of integration.</param>
    /// <param name="upperLimit">Upper limit of integration.</param>
    /// <returns>The computed value of the integration.</returns>
    public double Integrate( OneVariableFunction function, double lowerLimit, double upperLimit )
    {
      Func<double, double> func = function.Func;
      int np = 1, ii;
      double del = upperLimit - lowerLimit;
      // All sample abscissae for every order are laid out once on the finest grid of
      // 2^maximumOrder_ segments. Each order reads them through a stride into this vector.
      int maxPoints = (int)Math.Pow( 2.0, maximumOrder_ );
      double sum;
      DoubleVector x = new DoubleVector( maxPoints + 1 ); // used for the values of the function evaluations 

      // The two endpoints sit at the ends of the shared vector. Every strided view starting at 0
      // includes them as its first and last elements.
      x[ 0 ] = func( lowerLimit );
      x[ x.Length - 1 ] = func( upperLimit );

      // Filling with NaN marks the entries above the diagonal, which are never computed.
      tableau_ = new DoubleMatrix( maximumOrder_ + 1, maximumOrder_ + 1, Double.NaN );
      // Row 0 is the one-segment trapezoid: (b - a) * (f(a) + f(b)) / 2.
      tableau_[ 0, 0 ] = 0.5 * del * ( x[ 0 ] + x[ x.Length - 1 ] );

      // The error starts above tolerance_ so that the loop runs at least once for any finite
      // tolerance.
      errorEstimate_ = Double.PositiveInfinity;
      int indx = 0; // for keeping track of current position in the tableau
      int jj, j;
      double ss = tableau_[ 0, 0 ]; //last estimate of the integral
      int prevMaxPoint = maxPoints; // holds last value of maxPoints for indexing of points values.
      DoubleVector v;
      Range range = new Range( 0, 1 );

      // There can be one iteration for each row (order) of the tableau. 
      while ( errorEstimate_ > tolerance_ && indx < maximumOrder_ )
      {
        indx += 1; // increment the row of the tableau.
        np *= 2; //np = the number of segments.
        del /= 2.0; // del = the width of each segment
        // Halving the stride doubles the number of points in the view. For example, with
        // maximumOrder_ = 3 (9 points), row 1 uses stride 4, giving indices 0, 4, 8, and row 2
        // uses stride 2, giving indices 0, 2, 4, 6, 8.
        prevMaxPoint /= 2;
        range.Set( 0, Position.End, prevMaxPoint );
        // v is a view into x rather than a copy, so writing v[ii] stores into the shared vector at
        // index ii * prevMaxPoint.
        v = x[ range ]; // Easy access to the points of this iteration.

        // Loop to evaluate the function at the points of this iteration.
        for ( ii = 1; ii <= np; ii++ )
        {
          // Every point of the view from 1 to np, including the upper endpoint, is evaluated on
          // each pass. So row indx costs 2^indx evaluations.
          v[ ii ] = func( lowerLimit + ii * del );
        }

        // equation / formula for the sum of the evenly weighted values of the function evaluations.
        sum = 0.5 * ( v[ 0 ] + v[ np ] );
        // This range covers only the interior points 1..np-1. The endpoints were already added
        // with weight one half.
        range.Set( 1, np - 1, 1 );
        sum += NMathFunctions.Sum( v[ range ] );
        // This is the composite trapezoid rule with np segments of width del: del * (f0/2 + f1 +
        // ... + f(np-1) + fnp/2).
        tableau_[ indx, 0 ] = del * sum;

        // equation / formula for the extrapolation.  Move from the left to right.
        double fact = 4.0; // 4^(1) for jj = 1, 4^(2) for jj = 2.        
        for ( jj = 1; jj <= indx; jj++ )
        {
          // This is Richardson extrapolation with factor 4^jj. For example, jj = 1 gives (4*T(i,0)
          // - T(i-1,0)) / 3.
          tableau_[ indx, jj ] = ( fact * tableau_[ indx, jj - 1 ] - tableau_[ indx - 1, jj - 1 ] ) / ( fact - 1.0 );
          fact *= 4.0;
        }

        // choose the newest extrapolation of the integral as the best estimate
        ss = tableau_[ indx, indx ];

        // Determine the error for this iteration by comparing the last two estimates of the integral.
        double ssDiff = Math.Abs( ss - tableau_[ indx - 1, indx - 1 ] ); // difference of the current diagonal and the diagonal before
        double ssRow = Math.Abs( ss - tableau_[ indx, indx - 1 ] ); // difference of the last column and the current diagonal
        // The error is the larger of the change along the diagonal and the change across the last
        // step of the current row.
        errorEstimate_ = ( ssDiff > ssRow ? ssDiff : ssRow );
      }

      // order_ is the last row filled. It is 0 if the loop never ran, in which case ss is the
      // one-segment trapezoid.
      order_ = indx;
      return ss;
    }
    #endregion

    #region Private Methods

    // The returned value is the interpolation at the nth column of the mth row
    // The index takes the place of the n index.
    private double GetTrapezoidEstimate( int n, int m )
    {
      // The arguments arrive as column then row, so tableau_[m, n] is row m, column n.
      return tableau_[ m, n ];
    }

    #endregion

    #endregion
  }

}
