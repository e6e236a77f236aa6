using System;

using MathNet.Numerics.Random;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Mersenne twister (MT19937) giving uniform deviates in [0, 1); the default uniform source of
  /// the RandGen classes, whose Reset reseeds it through Initialize.
  /// </summary>
  [Serializable]
  public class RandGenMTwist
  {
    private MersenneTwister twister_;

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
      twister_ = new MersenneTwister( false );
    }

    /// <summary>
    /// Restarts the generator with the given seed.
    /// </summary>
    /// <param name="seed">The seed.</param>
    public void Initialize( int seed )
    {
      twister_ = new MersenneTwister( seed, false );
    }

    /// <summary>
    /// Returns the next uniform deviate in [0, 1).
    /// </summary>
    public double NextDouble()
    {
      return twister_.NextDouble();
    }
  }
}
