using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Generates random numbers with a Gamma distribution.
  /// </summary>
  /// <remarks>
  /// <para>
  /// Generates pseudo-random numbers with a Gamma distribution.
  /// </para>
  /// <para>
  /// See NMath Stats Help - <see cref="GammaFunction"/>
  /// for a formula.
  /// </para>
  /// </remarks>
  [Serializable]
  public class RandGenGamma : RandomNumberGenerator
  {
    private const string OrderParam = "Order";
    private const string ScaleParam = "Scale";

    double order_;
    double scale_;
    // Algorithm quantities used in Next()
    double A_, B_, Q_, T_, D_, C_;

    #region Constructors

    /// <summary>
    /// Constructs an instance with order 1 and scale 1, using a new MersenneTwister
    /// as its base uniform deviate generator and an arbitrarily chosen
    /// initial seed.
    /// </summary>
    public RandGenGamma()
      : this( 1.0, 1.0 )
    {}

    /// <summary>
    /// Constructs an instance with order 1 and scale 1, using a new MersenneTwister
    /// as its base uniform deviate generator and the given initial seed.
    /// </summary>
    /// <param name="seed">The seed.</param>
    public RandGenGamma( int seed )
      : this( 1.0, 1.0, seed )
    {}

    /// <summary>
    /// Constructs an instance with the given order and scale 1, using a new MersenneTwister
    /// as its base uniform deviate generator and an arbitrarily chosen
    /// initial seed.
    /// </summary>
    public RandGenGamma( double order )
      : this( order, 1.0 )
    {}

    /// <summary>
    /// Constructs an instance with the given order and scale 1, using a new MersenneTwister
    /// as its base uniform deviate generator and the given initial seed.
    /// </summary>
    /// <param name="seed">The seed.</param>
    public RandGenGamma( double order, int seed )
      : this( order, 1.0, seed )
    {}

    /// <summary>
    /// Constructs an instance with the given order and scale, using a new MersenneTwister
    /// as its base uniform deviate generator and an arbitrarily chosen
    /// initial seed.
    /// </summary>
    public RandGenGamma( double order, double scale )
      : this( order, scale, new RandomNumberGenerator.UniformRandomNumber( new RandGenMTwist().NextDouble ) )
    {}

    /// <summary>
    /// Constructs an instance with the given order and scale, using a new MersenneTwister
    /// as its base uniform deviate generator and the given initial seed.
    /// </summary>
    /// <param name="seed">The seed.</param>
    public RandGenGamma( double order, double scale, int seed )
      : this( order, scale, new RandomNumberGenerator.UniformRandomNumber( new RandGenMTwist( seed ).NextDouble ) )
    {}

    /// <summary>
    /// Constructs an instance with order 1 and scale 1, with the given uniform random 
    /// number delegate as its base uniform deviate generator.
    /// </summary>
    /// <param name="rand">The base uniform random
    /// number generator delegate.</param>
    public RandGenGamma( RandomNumberGenerator.UniformRandomNumber rand )
      : this( 1.0, 1.0, rand )
    {}

    /// <summary>
    /// Constructs an instance with the given order and scale 1, with the given uniform random 
    /// number delegate as its base uniform deviate generator.
    /// </summary>
    /// <param name="rand">The base uniform random
    /// number generator delegate.</param>
    public RandGenGamma( double order, RandomNumberGenerator.UniformRandomNumber rand )
      : this( order, 1.0, rand )
    {}

    /// <summary>
    /// Constructs an instance with the given order and scale, with the given uniform random 
    /// number delegate as its base uniform deviate generator.
    /// </summary>
    /// <param name="rand">The base uniform random
    /// number generator delegate.</param>
    public RandGenGamma( double order, double scale, RandomNumberGenerator.UniformRandomNumber rand )
      : base( rand )
    {
      // Order and scale are stored before the derived quantities are computed, because
      // calculateQuantities reads order_ and every later draw reads the values it produces.
      order_ = order;
      scale_ = scale;
      calculateQuantities();
    }

    /// <summary>
    /// This constructor exists for Clone only: it runs no parameter setup, so the caller must set
    /// the order, scale and uniform source and then call calculateQuantities before any draw.
    /// </summary>
    private RandGenGamma( bool b )
    {}

    #endregion

    /// <summary>
    /// These statics are never read by this class; the constructors pass literal 1.0 defaults
    /// instead.
    /// </summary>
    private static double order = 1.0;
    private static double scale = 1.0;

    #region Properties

    /// <summary>
    /// Gets or sets the order.
    /// </summary>
    public double Order
    {
      get
      {
        return order_;
      }
      set
      {
        // Every change to Order must be followed by recomputing A_, B_, Q_ and C_, or Next would
        // keep drawing with the constants of the old order.
        order_ = value;
        calculateQuantities();
      }
    }

    /// <summary>
    /// Gets or sets the scale.
    /// </summary>
    public double Scale
    {
      get
      {
        return scale_;
      }
      set
      {
        // None of the derived constants depends on scale, so the recomputation here is harmless
        // but not required.
        scale_ = value;
        calculateQuantities();
      }
    }

    #endregion

    #region RandomNumberGenerator interface

    /// <summary>
    /// Create a copy of this instance.
    /// </summary>
    /// <returns>A copy of this instance.</returns>
    /// <remarks>
    /// As the type of the value returned by this method is object, you will probably
    /// want to box the value to this type in client code.
    /// </remarks>
    public override object Clone()
    {
      RandGenGamma rng = new RandGenGamma( false );
      rng.order_ = order_;
      rng.scale_ = scale_;
      rng.UniformDeviateMethod = CloneUniformDeviateMethod();
      // Without this call the copy's algorithm constants would all stay at zero.
      rng.calculateQuantities();
      return rng;
    }

    /// <summary>
    /// Fills the given vector with random numbers.
    /// </summary>
    /// <param name="v">The vector to fill.</param>
    public override void Fill( double[] v )
    {
      for ( int i = 0; i < v.Length; i++ )
      {
        v[ i ] = Next();
      }
    }

    /// <summary>
    /// Fills the given vector with random numbers.
    /// </summary>
    /// <param name="v">The vector to fill.</param>
    public override void Fill( DoubleComplex[] v )
    {
      for ( int i = 0; i < v.Length; i++ )
      {
        // Real and imaginary parts are independent draws, which takes two samples per element.
        v[ i ] = new DoubleComplex( Next(), Next() );
      }
    }

    #endregion

    /// <summary>
    /// Next random number.
    /// </summary>
    /// <remarks>
    /// See Algorithm 3.3 from L. Devroye, "Non-Uniform Random Variate Generation",
    /// 1986, p. 410; and Algorithm 6.1 from L. Devroye, "Non-Uniform Random Variate
    /// Generation", 1986, p. 447.
    /// </remarks>
    public double Next()
    {
      double u, v;
      // Orders below one use a two-branch rejection sampler weighted by C_ = 1 + order/e; for
      // example, order 0.5 gives C_ of about 1.184.
      if ( order_ < 1.0 )
      {
        double x = 0;
        while ( true )
        {
          double r = C_ * rand_();
          if ( r > 1 )
          {
            // In this branch r lies in (1, C_], so (1 - r) is negative and the log argument stays
            // in [0, 1); x therefore starts at 1 and grows as r approaches C_.
            x = 1 - Math.Log( 1 + ( 1 - r ) / ( order_ / Math.E ) );
            if ( rand_() <= Math.Pow( x, ( order_ - 1 ) ) )
            {
              break;
            }
          }
          else
          {
            // When r is at most 1, the candidate is r^(1/order), which lies in [0, 1] and is
            // accepted with probability e^-x.
            x = Math.Pow( r, ( 1 / order_ ) );
            if ( rand_() <= Math.Exp( -x ) )
              break;
          }
        }
        return scale_ * x;
      }
      else if ( order_ == 1.0 )
      {
        // Order one is the exponential distribution, sampled by inverse transform; a uniform draw
        // of exactly 0 would give positive infinity.
        return ( -scale_ * Math.Log( rand_() ) );
      }
      else
      { // Uses rejection algorithm GB
        // Orders above one use rejection. Each loop iteration consumes two uniforms, and the
        // number of iterations is unbounded.
        while ( true )
        {
          u = rand_();
          v = rand_();
          // u must lie strictly inside (0, 1); otherwise the logit is infinite or undefined.
          double Y = A_ * Math.Log( u / ( 1 - u ) );
          double X = order_ * Math.Exp( Y );
          double Z = u * u * v;
          double W = B_ + Q_ * Y - X;
          // This cheap linear bound accepts most candidates without evaluating Math.Log(Z) below.
          if ( ( W + D_ - T_ * Z ) >= 0 )
            return ( scale_ * X );
          if ( W >= Math.Log( Z ) )
            return ( scale_ * X );
        }
      }
    }

    #region RandomNumberGenerator overrides

    /// <summary>
    /// Next pseudo-random number with a gamma distribution.
    /// </summary>
    public override double NextDouble()
    {
      return Next();
    }

    /// <summary>
    /// Next pseudo-random number. Delegates to <see cref="NextDouble()"/>,
    /// asigning the results to the complex's real component, imaginary
    /// component being a call to <see cref="NextDouble()"/>.
    /// </summary>
    public override DoubleComplex NextDoubleComplex()
    {
      return new DoubleComplex( Next(), Next() );
    }

    #endregion

    #region Private Methods

    private void calculateQuantities()
    {
      // A_ is finite only for orders above 0.5, but it is used only in the order-above-one branch,
      // so NaN values here for smaller orders are never read.
      A_ = 1 / Math.Sqrt( 2 * order_ - 1 );
      B_ = order_ - Math.Log( 4 );
      Q_ = order_ + 1 / A_;
      // With T_ fixed at 4.5, D_ = 1 + ln 4.5, which is about 2.504.
      T_ = 4.5;
      D_ = 1 + Math.Log( T_ );
      C_ = 1 + order_ / Math.E;
    }

    #endregion
  }
}
