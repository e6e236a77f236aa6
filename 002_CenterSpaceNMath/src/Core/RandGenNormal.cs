using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Random number generator generating normally distributed deviates with a given mean and
  /// variance, by the Box-Muller transformation of two uniform deviates.
  /// </summary>
  [Serializable]
  public class RandGenNormal : RandomNumberGenerator
  {
    /// <summary>
    /// Constructs a standard normal random number generator.
    /// </summary>
    public RandGenNormal()
      : this( 0.0, 1.0, new UniformRandomNumber( new RandGenMTwist().NextDouble ) ) {}

    /// <summary>
    /// Constructs a standard normal random number generator with the given seed.
    /// </summary>
    /// <param name="seed">The seed.</param>
    public RandGenNormal( int seed )
      : this( 0.0, 1.0, new UniformRandomNumber( new RandGenMTwist( seed ).NextDouble ) ) {}

    /// <summary>
    /// Constructs a normal random number generator for the given mean, variance and uniform
    /// deviate method.
    /// </summary>
    /// <param name="mean">The mean.</param>
    /// <param name="variance">The variance.</param>
    /// <param name="rand">The underlying uniform deviate method.</param>
    public RandGenNormal( double mean, double variance, UniformRandomNumber rand )
      : base( rand )
    {
      Mean = mean;
      Variance = variance;
    }

    /// <summary>
    /// The mean.
    /// </summary>
    public double Mean { get; set; }

    /// <summary>
    /// The variance.
    /// </summary>
    public double Variance { get; set; }

    /// <summary>
    /// Creates a deep copy of this generator.
    /// </summary>
    public override object Clone()
    {
      return new RandGenNormal( Mean, Variance, CloneUniformDeviateMethod() );
    }

    /// <summary>
    /// Returns the next normal deviate.
    /// </summary>
    public double Next()
    {
      // 1 - u lies in (0, 1], so the logarithm is finite.
      double r = Math.Sqrt( -2.0 * Math.Log( 1.0 - rand_() ) );
      return Mean + Math.Sqrt( Variance ) * r * Math.Cos( 2.0 * Math.PI * rand_() );
    }

    /// <summary>
    /// Returns the next normal deviate.
    /// </summary>
    public override double NextDouble()
    {
      return Next();
    }
  }
}
