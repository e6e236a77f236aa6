using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Generates pseudo-random numbers with a geometric distribution.
  /// </summary>
  /// <remarks>
  /// The distribution function has value p * (1 - p)^(k) for k > 0.
  /// </remarks>
  [Serializable]
  public class RandGenGeometric : RandomNumberGenerator
  {
    /// <summary>
    /// Constructs an instance with the given P and given uniform number delegate.
    /// </summary>
    /// <param name="p">The "P" value.</param>
    /// <param name="rand">Delegate to a uniform random number generator.</param>
    public RandGenGeometric( double p, RandomNumberGenerator.UniformRandomNumber rand )
      : base( rand )
    {
      // Assigning through the property applies the negativity check.
      P = p;
    }

    /// <summary>
    /// Constructs an instance with the given P, using a new MersenneTwister
    /// as its uniform deviate generator and an arbitrarily chosen
    /// initial seed.
    /// </summary>
    public RandGenGeometric( double p )
      : this( p, new UniformRandomNumber( new RandGenMTwist().NextDouble ) )
    { }

    /// <summary>
    /// Constructs an instance with the given P, using a new MersenneTwister
    /// as its uniform deviate generator and the given initial seed.
    /// </summary>
    /// <param name="seed">The seed.</param>
    public RandGenGeometric( double p, int seed )
      : this( p, new RandomNumberGenerator.UniformRandomNumber( new RandGenMTwist( seed ).NextDouble ) )
    { }

    #region Properties

    /// <summary>
    /// Gets or sets the "P" value.
    /// </summary>
    public double P
    {
      get { return p_; }
      set
      {
        // Zero passes this check, and so do values above one, so P is not restricted to (0, 1]
        // here.
        if ( value < 0.0 )
          throw new InvalidArgumentException( "P must be positive." );

        p_ = value;
      }
    }

    #endregion

    /// <summary>
    /// Create a copy of this instance.
    /// </summary>
    /// <returns>A copy of this instance.</returns>
    public override object Clone()
    {
      RandomNumberGenerator.UniformRandomNumber rand = CloneUniformDeviateMethod();

      // Going through the public constructor re-runs the P validation, and the copy draws from its
      // own clone of the uniform delegate.
      return new RandGenGeometric( p_, rand );
    }

    /// <summary>
    /// Next pseudo-random number with the geometric distribution.
    /// </summary>
    public override double NextDouble()
    {
      // This is inverse-transform sampling, where floor(ln U / ln(1 - p)) counts failures before
      // the first success. For example, with p = 0.5 and U = 0.2, ln 0.2 / ln 0.5 is about 2.32,
      // which floors to 2.
      return Math.Floor( Math.Log( rand_() ) / Math.Log( 1 - p_ ) );
    }

    /// <summary>
    /// Next pseudo-random number with the geometric distribution.
    /// </summary>
    public double Next()
    {
      return NextDouble();
    }

    private double p_;

    // Parameter names for serialization
    private const string P_ = "P";
  }
}
