using System;
using System.Diagnostics.CodeAnalysis;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  ///   Represents Ridders' method of algorithm differentiation for NMath.
  /// </summary>
  ///    
  /// <remarks>
  /// <para>
  /// Ridders's method of algorithm differentiation interpolates the function's values after rescaling 
  /// the finite difference stepsize. They use a power series approximation to 
  /// improve the quality of estimates.
  /// </para>
  ///    
  /// <para>
  /// If <i>y(x)</i> is the function to be differentiated, <i>h</i> is 
  /// the stepsize, <i>t</i> is the rescaling parameter used in the power series 
  /// approximation (the stepsize is rescaled as <i>h/t<sup>N</sup></i>), and <i>x</i> is 
  /// the point at which the derivative is evaluated. Then the estimates of 
  /// <i>D(y)/D(x)</i> are elements of a triangular matrix, <i>A</i>. To refine 
  /// estimates of the first derivative of <i>y(x)</i> using increasingly higher numbers 
  /// of evaluations of the function, <i>y(x)</i>, the extrapolated elements of <i>A</i> 
  /// are computed according to 
  /// <i>a(m,n) =(t<sup>2m</sup>a(m-1,n)-a(m-1,n-1))/(t<sup>2m</sup>-1)</i>.
  /// </para>
  /// 
  /// <para>
  /// The difference between the last two elements of the diagonal of <i>A</i> are 
  /// estimates of the error in estimating the first derivative of <i>y(x)</i> at 
  /// <i>x</i>, and can be used as stopping criteria in the step-wise computation of 
  /// the first derivative of the function.
  /// </para>
  /// 
  /// <para>
  /// References:
  /// <list type="number">
  ///   <item><description>
  ///   Press, W., Teukolsky, S., Vetterling, W. and Flannery, B., <i>Numerical Recipes in C, 
  ///   the Art of Scientific Computing</i>, Cambridge University Press, 1992.
  ///   </description></item>
  ///   <item><description>
  ///   Ridders, C. J. F., <i>Advances in Engineering Software</i>, Vol. 4, No 2, 1982.
  ///   </description></item>
  /// </list>
  /// </para>
  /// </remarks>
  /// <seealso cref="RombergIntegrator"/>
  [Serializable]
  public class RiddersDifferentiator : IDifferentiator, ICloneable
  {

    #region Fields

    // Serialization
    private const string orderInfoKey_ = "Order";
    private const string maximumOrderInfoKey_ = "MaximumOrder";
    private const string toleranceInfoKey_ = "Tolerance";
    private const string errorEstimateInfoKey_ = "Error";
    private const string tableauInfoKey_ = "Tableau";
    private double errorEstimate_ = Double.NaN;
    private int order_ = -1;
    private DoubleMatrix tableau_;
    private int maximumOrder_;
    private double tolerance_;

    #endregion

    #region Constructors

    /// <summary>
    /// Constructs a Ridders's method of differentiation object with default tolerance and default max order.
    /// </summary>
    public RiddersDifferentiator()
      : this(DefaultTolerance) {}

    /// <summary>
    /// Constructs a Ridders's method of differentiation object with specified tolerance and default max order.
    /// </summary>
    /// <param name="tolerance">Stopping criteria.</param>
    public RiddersDifferentiator(double tolerance)
      : this(tolerance, DefaultMaxOrder) {}

    /// <summary>
    /// Constructs a Ridders's method of differentiation object with default tolerance and specified max order.
    /// </summary>
    /// <param name="maximumOrder">Maximum order of approximation.</param>
    public RiddersDifferentiator(int maximumOrder)
      : this(DefaultTolerance, maximumOrder) {}

    /// <summary>
    /// Constructs a Ridders's method of differentiation object with specified tolerance and specified max order.
    /// </summary>
    /// <param name="tolerance">Stopping criteria.</param>
    /// <param name="maximumOrder">Maximum order of approximation.</param>
    public RiddersDifferentiator(double tolerance, int maximumOrder)
    {
      // The value is not checked here; Differentiate treats a tolerance of zero or less as "run to
      // maximumOrder" because its stopping test is skipped.
      tolerance_ = tolerance;
      // This sets the side of the square tableau; Differentiate needs at least 1, because it
      // writes element [0,0] before its loop.
      maximumOrder_ = maximumOrder;
    }

    #endregion

    #region Static members

    /// <summary>
    /// This is the first finite-difference half-width h. Each later step divides it by
    /// ridderDecayRate_, so step k uses 0.1/1.4^k.
    /// </summary>
    private static double ridderStepRescaler_ = 0.1; // Initial stepsize
    private static int defaultMaxOrder_ = 30; // Used to compute differentiator order.
    private static double defaultTolerance_ = 1.0e-8; // Stopping criteria.

    /// <summary>
    /// Dividing h by 1.4 each step makes the k-th column error terms shrink by 1.4^2 per
    /// extrapolation order, for a difference scheme that has only even powers of h. That is why fac
    /// starts at, and grows by, the squared rate.
    /// </summary>
    private static double ridderDecayRate_ = 1.4; // Rate at which evaluation
    // points converge on xo
    private static double ridderSquaredDecayRate_ = ridderDecayRate_*ridderDecayRate_; // Rate at 
    // which K-th and (K-1)-th unextrapolated derivatives converge on xo
    private static int errorMultiplicity_ = 2; // Error estimate multiplicity used by the stopping criteria.

    /// <summary>
    /// Gets or sets the default maximum number of steps taken to approximate the derivative.
    /// </summary>
    /// <remarks>
    /// This property can be set to change the default initial value of <see cref="MaximumOrder"/>. 
    /// </remarks>
    public static int DefaultMaxOrder
    {
      get { return defaultMaxOrder_; }
      set { defaultMaxOrder_ = value; }
    }

    /// <summary>
    /// Gets or sets the default stop criteria.
    /// </summary>
    /// <remarks>
    /// This property can be set to change the default initial value of the <see cref="Tolerance"/>
    /// property.
    /// </remarks>
    public static double DefaultTolerance
    {
      get { return defaultTolerance_; }
      set { defaultTolerance_ = value; }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the maximum number of steps taken to approximate the derivative.
    /// </summary>
    /// <remarks>
    /// This property can be set to change the maximum order of approximation.
    /// </remarks>
    public int MaximumOrder
    {
      get { return maximumOrder_; }
      set { maximumOrder_ = value; }
    }

    /// <summary>
    /// Gets or sets the stop criteria.
    /// </summary>
    /// <remarks>
    /// This property can be set to change the tolerance (accuracy) to which the derivative is estimated.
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
    /// <para>
    /// The tableau is 
    /// </para>
    /// <para>
    /// T = [ f'(h^1)   -                                     -                                   -                                     - ]<br/>
    ///     [ f'(h^2) f'(h^2)_1          -                                   -                                     -                                                    - ]<br/>
    ///     [ f'(h^3) f'(h^3)_1      f'(h^3)_2                               -                                                     -                                    - ]<br/>
    ///     [ f'(h^4) f'(h^4)_1      f'(h^4)_2                           f'(h^4)_3                                                 -                                    - ]<br/>
    ///     [ f'(h^5) f'(h^5)_1      f'(h^5)_2                           f'(h^5)_3              f'(h^5)_4          .          .          .    f'(h^5)_(n-1) f'(h^5)_n ]<br/>
    ///     [ f'(h^6) f'(h^6)_1      f'(h^6)_2                           f'(h^6)_3              f'(h^6)_4          .          .          .    f'(h^6)_(n-1) f'(h^6)_n ]<br/>
    ///     [ f'(h^7) f'(h^7)_1      f'(h^7)_2                           f'(h^7)_3              f'(h^7)_4   f'(h^7)_5          .          .    f'(h^7)_(n-1) f'(h^7)_n ]<br/>
    ///     [ f'(h^8) f'(h^8)_1      f'(h^8)_2                           f'(h^8)_3              f'(h^8)_4   f'(h^8)_5          .          . f'(h^8)_(n-2,n-1) f'(h^8)_n ]<br/>
    ///     [ f'(h^9) f'(h^9)_1      f'(h^9)_2                           f'(h^9)_3              f'(h^9)_4   f'(h^9)_5   .          . f'(h^9)_(n-2,n-1) f'(h^9)_n ]<br/>
    ///     [                                                                                .    .                                                                  ]<br/>
    ///     [                                                                                .      .                                                                ]<br/>
    ///     [                                                                                  .        .                                                              ]<br/>
    ///     [ f'(h^n) f'(h^n)_1      f'(h^n)_2                           f'(h^n)_3              f'(h^n)_4   f'(h^n)_5   .          .  f'(h^n)_(n-2,n-1) f'(h^n)_n ]<br/>
    /// </para>
    /// </remarks>
    public DoubleMatrix Tableau
    {
      get
      {
        // order_ is -1 until Differentiate has run, so a fresh object returns null rather than an
        // unfilled matrix.
        if (order_ < 1)
          return null;
        // This takes the leading order_ x order_ block. Rows and columns past the last completed
        // step are left out.
        Slice s = new Slice( 0, order_ );
        return tableau_[ s, s ];
      }
    }

    /// <summary>
    /// Gets the order.
    /// </summary>
    /// <remarks>
    /// This property returns the final order (size of the 
    /// <see cref="Tableau"/>, which is an indication of the accuracy of the 
    /// computation).
    /// </remarks>
    public int Order
    {
      get { return order_; }
    }

    /// <summary>
    /// Gets the estimated error to the solution
    /// </summary>
    /// <remarks>
    /// <para>
    /// This property returns the estimated error 
    /// from the previous <see cref="Differentiate"/> call.
    /// </para>
    /// <para>
    /// The way of estimating the error:
    /// <code>e = Max( | f'(h^n)_n - f'(h^(n-1))_(n-1) |, | f'(h^n)_n - f'(h^(n-1))_n | )</code>
    /// </para>
    /// </remarks>
    public double ErrorEstimate
    {
      get { return errorEstimate_; }
    }

    /// <summary>
    /// Gets a value that indicates whether the tolerance was met 
    /// from the previous <see cref="Differentiate"/> call.
    /// </summary>
    /// <remarks>
    /// Also use the <see cref="Order"/> property to determine
    /// whether the chosen order was sufficient to meet the tolerance.
    /// </remarks>
    public bool ToleranceMet
    {
      // errorEstimate_ starts as NaN, and NaN <= anything is false, so this reads false before the
      // first Differentiate call.
      get { return ( errorEstimate_ <= tolerance_ ); }
    }

    #endregion

    #region Methods

    #region ICloneable Members

    /// <summary>
    /// Creates a deep copy of this Ridder's differentiator.
    /// </summary>
    /// <returns>The copy.</returns>
    public object Clone()
    {
      // This constructor sets maximumOrder_ from the static default, so it is copied over
      // explicitly next.
      RiddersDifferentiator r = new RiddersDifferentiator( tolerance_ );
      r.order_ = order_;
      r.errorEstimate_ = errorEstimate_;
      r.maximumOrder_ = maximumOrder_;
      if ( tableau_ == null )
      {
        r.tableau_ = null;
      }
      else
      {
        // The copy gets its own tableau, so a later Differentiate on either object leaves the
        // other's tableau unchanged.
        r.tableau_ = (DoubleMatrix) tableau_.Clone();
      }
      return r;
    }

    #endregion

    #region Administration

    /// <summary>
    /// Differentiates a 1D function.
    /// </summary>
    /// <param name="f">Function to differentiate.</param>
    /// <param name="x">Point to evaluate.</param>
    /// <returns>The derivative of <i>f</i> at <i>x</i>.</returns>
    public double Differentiate( OneVariableFunction f, double x )
    {
      double hh, fac;

      double errt;
      // h is reset on every call, so each call starts from the same step size whatever happened in
      // earlier calls.
      double h = ridderStepRescaler_;
      double ans;

      // 1. Allocate matrix
      //-------------------
      if ( tableau_ == null )
        tableau_ = new DoubleMatrix( maximumOrder_, maximumOrder_ );
      else if ( tableau_.Rows != maximumOrder_ || tableau_.Cols != maximumOrder_ )
      {
        DoubleMatrix oldAnswer = tableau_.Resize( maximumOrder_, maximumOrder_ );
      }

      // 2. Initial guess
      //-----------------
      // d( f(x) )/dx = [ f(x+h) - f(x-h) ] / [ 2*h ]
      tableau_[ 0, 0 ] = ( f.Func.Invoke( x + h ) - f.Func.Invoke( x-h ) ) / (2.0*h);
      // If no extrapolation ever beats the starting error, this plain central difference is
      // returned.
      ans = tableau_[ 0, 0 ];
      // This starts the error at the largest double, so the first extrapolation always replaces
      // the answer.
      errorEstimate_ = double.MaxValue;

      // 3. Compute finite differences for different
      //    step sizes.
      //--------------------------------------------
      for ( int i = 1; i < maximumOrder_; i++ )
      {
        // Order counts the completed step sizes. After the loop body for i, columns 0..i of the
        // tableau are filled.
        order_ = i+1;
        // - Update the stepsize.
        h /= ridderDecayRate_;
        // - Update first column of extrapolation: f'(h^n)_0.
        tableau_[ 0, i ] = ( f.Func.Invoke( x + h ) - f.Func.Invoke( x-h ) ) / (2.0*h);

        // Extrapolation order j uses weight fac = 1.4^(2j). For example, j=1 gives 1.96, so a(1,i)
        // = (1.96*a(0,i) - a(0,i-1)) / 0.96.
        fac = ridderSquaredDecayRate_; // Reset the rate back to the initial value.
        // - Compute extrapolations of various orders, requires no new function evaluations.
        for ( int j = 1; j <= i; j++ )
        {
          // Layout: the column index is the step number and the row index is the extrapolation
          // order. The new entry combines the same column one order lower with the previous column
          // one order lower.
          tableau_[ j, i ] = ( tableau_[ j-1, i ]*fac - tableau_[ j-1, i-1 ] )/( fac - 1.0);
          fac *= ridderSquaredDecayRate_; // The error strategy is to compare each new extrapolation
          // to one order lower, both at the present stepsize and the previous one.
          hh = Math.Max( Math.Abs( tableau_[ j, i ] - tableau_[ j-1, i ] ),
                         Math.Abs( tableau_[ j, i ] - tableau_[ j-1, i-1] ) );
          // Using <= lets an equal error move the answer to the higher-order, finer-step estimate.
          if ( hh <= errorEstimate_ ) // If error is decreased, save the better answer.
          {
            errorEstimate_ = hh;
            ans = tableau_[ j, i ];
          }
        }

        // - Stopping criteria.
        if ( tolerance_ > 0.0 )
        {
          // This is the change along the diagonal between the two newest highest-order estimates.
          // It is used to detect that further refinement has begun to diverge.
          errt = Math.Abs( tableau_[ i, i ] - tableau_[ i-1, i-1 ] );
          // The early exit happens either when accuracy is reached or when the diagonal jumps by
          // more than twice the best error. Either way, ans holds the best estimate so far, not
          // the latest diagonal entry.
          if ( ( errt > errorMultiplicity_*errorEstimate_ ) || ( errorEstimate_ <= tolerance_ ) )
            return ans; // Return when generic condition met or decreasing error ratio.
        }
      }
      // This is reached only when maximumOrder_ steps ran without an early exit, or when
      // tolerance_ <= 0.
      return ans;
    }

    #endregion

    #endregion

  }

}
