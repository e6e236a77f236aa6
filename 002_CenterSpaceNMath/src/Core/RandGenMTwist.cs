using System;

using MathNet.Numerics.Random;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Mersenne twister (MT19937) giving uniform deviates in [0, 1); the default uniform source of
  /// the RandGen classes, whose Reset reseeds it through Initialize. It keeps its seed and the
  /// count of deviates drawn, so that Clone can replay it.
  /// </summary>
  [Serializable]
  public class RandGenMTwist : ICloneable
  {
    private MersenneTwister twister_;
    private int seed_;
    private long drawn_;

    /// <summary>
    /// Constructs a generator with a random seed.
    /// </summary>
    public RandGenMTwist()
    {
      Initialize();
    }

    /// <summary>
    /// Constructs a generator with the given seed.
    /// </summary>
    /// <param name="seed">The seed.</param>
    public RandGenMTwist( int seed )
    {
      Initialize( seed );
    }

    /// <summary>
    /// Restarts the generator with a random seed.
    /// </summary>
    public void Initialize()
    {
      Initialize( RandomSeed.Robust() );
    }

    /// <summary>
    /// Restarts the generator with the given seed.
    /// </summary>
    /// <param name="seed">The seed.</param>
    public void Initialize( int seed )
    {
      seed_ = seed;
      drawn_ = 0;
      twister_ = new MersenneTwister( seed, false );
    }

    /// <summary>
    /// Returns the next uniform deviate in [0, 1).
    /// </summary>
    public double NextDouble()
    {
      drawn_++;
      return twister_.NextDouble();
    }

    /// <summary>
    /// Returns a generator in the same state: the same seed, advanced by as many deviates.
    /// </summary>
    public object Clone()
    {
      RandGenMTwist copy = new RandGenMTwist( seed_ );
      while( copy.drawn_ < drawn_ )
        copy.NextDouble();
      return copy;
    }
  }
}
