using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Generates random values according to the Johnson distribution.
  /// </summary>
  [Serializable]
  public class RandGenJohnson : RandomNumberGenerator
  {
    private double gamma_;
    private double delta_;
    private double xi_;
    private double lambda_;
    private JohnsonTransformationType type_;

    // Parameter names for serialization
    private const string GammaParam = "gamma";
    private const string DeltaParam = "delta";
    private const string XiParam = "xi";
    private const string LambdaParam = "lambda";
    private const string TypeParam = "type";

    #region Constructors

    /// <summary>
    /// Constructs an instance which uses a new MersenneTwister as its uniform deviate 
    /// generator and an arbitrarily chosen initial seed.
    /// </summary>
    public RandGenJohnson()
    : this( gamma, delta, xi, lambda, type ) { }

    /// <summary>
    /// Constructs an instance which uses a new MersenneTwister as its uniform deviate 
    /// generator and the given initial seed.
    /// </summary>
    /// <param name="seed">The seed.</param>
    public RandGenJohnson( int seed )
      : this( gamma, delta, xi, lambda, type, seed ) { }

    /// <summary>
    /// Constructs an instance using a new MersenneTwister as its uniform deviate 
    /// generator and an arbitrarily chosen initial seed.
    /// </summary>
    /// <param name="gamma">Shape parameter.</param>
    /// <param name="delta">Shape parameter.</param>
    /// <param name="xi">Location parameter.</param>
    /// <param name="lambda">Scale parameter.</param>
    /// <param name="type">JohnsonTransformationType.</param>
    public RandGenJohnson( double gamma, double delta, double xi, double lambda,
                    JohnsonTransformationType type )
      : this( gamma, delta, xi, lambda, type,
              new UniformRandomNumber( new RandGenMTwist().NextDouble ) ) { }

    /// <summary>
    /// Constructs an instance that uses a new MersenneTwister as its uniform deviate 
    /// generator and the given initial seed.
    /// </summary>
    /// <param name="gamma">Shape parameter.</param>
    /// <param name="delta">Shape parameter.</param>
    /// <param name="xi">Location parameter.</param>
    /// <param name="lambda">Scale parameter.</param>
    /// <param name="type">JohnsonTransformationType.</param>
    /// <param name="seed">The seed.</param>
    public RandGenJohnson( double gamma, double delta, double xi, double lambda,
                    JohnsonTransformationType type, int seed )
      : this( gamma, delta, xi, lambda, type, 
              new UniformRandomNumber( new RandGenMTwist( seed ).NextDouble ) ) { }

    /// <summary>
    /// Constructs an instance that uses with the given uniform random number 
    /// delegate as its base uniform deviate generator. Gamma = 0, delta = 1, 
    /// xi = 0, lambda =  1, type = JohnsonTransformationType.Normal.
    /// </summary>
    /// <param name="rand">The base uniform random 
    /// number generator delegate.</param>
    public RandGenJohnson( UniformRandomNumber rand )
      : this( gamma, delta, xi, lambda, type, rand ) { }

    /// <summary>
    /// Constructs an instance that uses with the given uniform random number 
    /// delegate as its base uniform deviate generator.
    /// </summary>
    /// <param name="gamma">Shape parameter.</param>
    /// <param name="delta">Shape parameter.</param>
    /// <param name="xi">Location parameter.</param>
    /// <param name="lambda">Scale parameter.</param>
    /// <param name="type">JohnsonTransformationType.</param>
    /// <param name="rand">The base uniform random number generator delegate.</param>
    public RandGenJohnson( double gamma, double delta, double xi, double lambda, JohnsonTransformationType type,
                           UniformRandomNumber rand )
    : base( rand )
    {
      // Next divides by delta, so zero is rejected here and in the Delta setter.
      if ( delta == 0.0 )
        throw new InvalidArgumentException(
          string.Format( "Parameter {0} must be nonzero.", "delta" ) );

      gamma_ = gamma;
      delta_ = delta;
      xi_ = xi;
      lambda_ = lambda;
      type_ = type;
    }

    #endregion

    // defaults
    private static double gamma = 0.0;
    private static double delta = 1.0;
    private static double xi = 0.0;
    private static double lambda = 1.0;
    private static JohnsonTransformationType type 
      = JohnsonTransformationType.Normal;

    /// <summary>
    /// Gets or sets the gamma (shape parameter).
    /// </summary>
    public double Gamma
    {
      get { return gamma_; }
      set { gamma_ = value; }
    }

    /// <summary>
    /// Gets or sets the delta (shape parameter).
    /// </summary>
    public double Delta
    {
      get { return delta_; }
      set 
      {
        if ( value == 0 )
          throw new InvalidArgumentException(
            string.Format( "Parameter {0} must be nonzero.", "delta" ) );
        delta_ = value; 
      }
    }

    /// <summary>
    /// Gets or sets the xi (location parameter).
    /// </summary>
    public double Xi
    {
      get { return xi_; }
      set { xi_ = value; }
    }

    /// <summary>
    /// Gets or sets the lambda (scale parameter).
    /// </summary>
    public double Lambda
    {
      get { return lambda_; }
      set { lambda_ = value; }
    }

    /// <summary>
    /// Gets or sets the JohnsonTransformationType.
    /// </summary>
    public JohnsonTransformationType Type
    {
      get { return type_; }
      set { type_ = value; }
    }

    #region RandomNumberGenerator members

    /// <summary>
    /// Creates a copy of this instance.
    /// </summary>
    /// <returns>A copy of this instance.</returns>
    public override object Clone()
    {
      // The parameterless constructor creates a fresh uniform source that is immediately replaced,
      // so only its parameters and delegate are copied over.
      RandGenJohnson rng = new RandGenJohnson();
      rng.gamma_ = gamma_;
      rng.delta_ = delta_;
      rng.xi_ = xi_;
      rng.lambda_ = lambda_;
      rng.type_ = type_;
      rng.UniformDeviateMethod = CloneUniformDeviateMethod();
      return rng;
    }

    /// <summary>
    /// Fills the given vector with random values.
    /// </summary>
    /// <param name="v">Vector to fill.</param>
    public override void Fill( double[] v )
    {
      for ( int i = 0; i < v.Length; i++ )
      {
        v[ i ] = Next();
      }
    }

    /// <summary>
    /// Fills the given vector with random values.
    /// </summary>
    /// <param name="v">Vector to fill.</param>
    public override void Fill( DoubleComplex[] v )
    {
      for ( int i = 0; i < v.Length; i++ )
      {
        v[ i ] = new DoubleComplex( Next(), Next() );
      }
    }

    #endregion

    /// <summary>
    /// Next random value.
    /// </summary>
    public double Next()
    {
      // A new RandGenNormal is built on the shared uniform delegate for every draw, which gives a
      // standard normal sample that is then standardised by gamma and delta.
      double Z = ( ( new RandGenNormal( 0.0, 1.0, rand_ ) ).NextDouble() - gamma_ ) / delta_;
      
      switch ( type_ )
      {
      // LogNormal maps z to e^z, which is always positive before location and scale are applied.
      case JohnsonTransformationType.LogNormal:
        Z = Math.Exp( Z );
        break;
      case JohnsonTransformationType.Unbounded:
        // Unbounded uses sinh(z). For example, z = 1 gives about 1.175.
        Z = ( Math.Exp( Z ) - Math.Exp( -Z ) ) / 2.0;
        break;
      case JohnsonTransformationType.Bounded:
        // Bounded uses the logistic function, which maps z into (0, 1) so that the result lies
        // between xi and xi + lambda.
        Z = 1.0 / ( 1.0 + Math.Exp( -Z ) );
        break;
      case JohnsonTransformationType.Normal:
        break;
      default:
        // The only way to reach this branch is an enum value outside the four handled cases.
        throw new NMathException( "Programming error." );
      }

      // For the Normal type, this reduces to xi + lambda * (N - gamma) / delta.
      return xi_ + lambda_ * Z;
    }

    /// <summary>
    /// Next pseudo-random number with a Johnson distribution.
    /// </summary>
    public override double NextDouble()
    {
      return Next();
    }

    /// <summary>
    /// Next pseudo-random number.
    /// </summary>
    public override DoubleComplex NextDoubleComplex()
    {
      return new DoubleComplex( Next(), Next() );
    }
  }
}
