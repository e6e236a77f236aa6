using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Represents a distribution of Bernoulli random values.
  /// </summary>
  public class IntRandomBernoulliDistribution : IRandomNumberDistribution<int>, ICloneable
  {
    private double probability;

    /// <summary>
    /// Creates a Bernoulli distribution of random <see cref="int"/>s using a probability of 0.5.
    /// </summary>
    public IntRandomBernoulliDistribution() : this(0.5) { }

    /// <summary>
    /// Creates a Bernoulli distribution of random <see cref="int"/>s using the specified
    /// <paramref name="probability"/>.
    /// </summary>
    /// <param name="probability">The success probability.</param>
    /// <exception cref="InvalidArgumentException">
    /// The <paramref name="probability"/> is not within 0.0 and 1.0 (inclusive).
    /// </exception>
    public IntRandomBernoulliDistribution(double probability)
    {
      // Both 0 and 1 are accepted; the range check also rejects values beyond it, but a NaN passes
      // both comparisons.
      if (probability < 0 || probability > 1)
        throw
          new InvalidArgumentException(NMathResources.InvalidSuccessProbability);
      Probability = probability;
    }

    /// <summary>
    /// Gets the success probability of this distribution.
    /// </summary>
    public double Probability
    {
      get { return probability; }
      internal set { probability = value; }
    }

    /// <summary>
    /// Fills the specified portion of a <see cref="int"/> array with random 
    /// values distributed according to this distribution.
    /// </summary>
    /// <param name="stream">The <see cref="RandomNumberStream"/> used for this generation.</param>
    /// <param name="v">The <see cref="int"/> array to be filled.</param>
    /// <param name="start">The starting index in <paramref name="v"/>.</param>
    /// <param name="n">The number of array elements to fill.</param>
    /// <exception cref="InvalidArgumentException">
    /// The sum of <paramref name="start"/> and <paramref name="n"/> is greater than
    /// the length of <paramref name="v"/>.
    /// </exception>
    public void Fill(RandomNumberStream stream, int[] v, int start, int n)
    {
      // Only the upper end is checked; negative start or n reaches the native call unchecked.
      if (n + start > v.Length)
        throw
          new InvalidArgumentException(NMathResources.InvalidInputLengthAndStartingIndex);

      // The leading 0 selects the default generation method; this class exposes no choice.
      NMathKernel.RandGenKernel.IntBernoulli(
        0,
        stream.NativeStream,
        n, start, v, Probability);
    }

    /// <summary>
    /// Creates a deep copy of this <see cref="IRandomNumberDistribution{T}"/>.
    /// </summary>
    /// <returns>A new, identical copy of this <see cref="IRandomNumberDistribution{T}"/>.</returns>
    public object Clone()
    {
      return new IntRandomBernoulliDistribution(Probability);
    }
  }
}
