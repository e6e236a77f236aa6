using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Represents a distribution of binomial random values.
  /// </summary>
  public class IntRandomBinomialDistribution : IRandomNumberDistribution<int>, ICloneable
  {
    private int numberOfTrials;
    private double probability;

    /// <summary>
    /// Creates a binomial distribution of random <see cref="int"/>s using 100 
    /// trials and a probability of 0.5.
    /// </summary>
    public IntRandomBinomialDistribution() : this(100, 0.5) { }

    /// <summary>
    /// Creates a binomial distribution of random <see cref="int"/>s using the specified 
    /// <paramref name="numberOfTrials"/> and success <paramref name="probability"/>.
    /// </summary>
    /// <param name="numberOfTrials">The number of Bernoulli trials to use for each variate.</param>
    /// <param name="probability">The success probability.</param>
    /// <exception cref="InvalidArgumentException">
    /// <paramref name="numberOfTrials"/> is negative or 
    /// the <paramref name="probability"/> is not within 0.0 and 1.0 (inclusive).
    /// </exception>
    public IntRandomBinomialDistribution(int numberOfTrials, double probability)
    {
      // Zero trials are accepted; only negatives are rejected.
      if (numberOfTrials < 0)
        throw
          new InvalidArgumentException(NMathResources.NumberOfTrialsShouldBePositive);
      // Both ends of [0, 1] are accepted, and NaN passes both comparisons.
      if (probability < 0 || probability > 1)
        throw
          new InvalidArgumentException(NMathResources.InvalidSuccessProbability);
      NumberOfTrials = numberOfTrials;
      Probability = probability;
    }

    /// <summary>
    /// Gets the number of Bernoulli trials used to generate each variate.
    /// </summary>
    public int NumberOfTrials
    {
      get { return numberOfTrials; }
      internal set { numberOfTrials = value; }
    }

    /// <summary>
    /// Gets the success probability of each Bernoulli trial.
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
      if (n + start > v.Length)
        throw
          new InvalidArgumentException(NMathResources.InvalidInputLengthAndStartingIndex);

      // The returned status is stored but not checked.
      int status = NMathKernel.RandGenKernel.IntBinomial(
        0,
        stream.NativeStream,
        n, start, v, NumberOfTrials, Probability);
    }

    /// <summary>
    /// Creates a deep copy of this <see cref="IRandomNumberDistribution{T}"/>.
    /// </summary>
    /// <returns>A new, identical copy of this <see cref="IRandomNumberDistribution{T}"/>.</returns>
    public object Clone()
    {
      return new IntRandomBinomialDistribution(NumberOfTrials, Probability);
    }
  }
}
