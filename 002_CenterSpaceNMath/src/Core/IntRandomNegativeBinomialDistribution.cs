using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// A random number distribution that draws integers from a negative binomial
  /// distribution.
  /// </summary>
  /// <seealso cref="IRandomNumberDistribution{T}"/>
  /// <seealso cref="RandomNumbers{T, D}"/>
  /// <remarks>
  /// <para>
  /// The negative binomial distribution models the number of successful trials
  /// before a specified number of failures occur.  Each trial is independent,
  /// and has identical probability of success.
  /// </para>
  /// <para>In
  /// <see cref="IntRandomNegativeBinomialDistribution(Int32,Double)">the constructor</see>,
  /// the number of failures <i>r</i> and the probability of success <i>p</i>
  /// of a trial are specified.
  /// </para>
  /// <para>
  /// The probability distribution function is given by:
  /// <blockquote>
  /// <i>Prob
  /// {X = <i>k</i>} = <img src="../images/gamma.gif" /><i>(k+r)</i> / (<img src="images/gamma.gif" /><i>(k+1)</i>
  /// <img src="../images/gamma.gif" /><i>(r)</i> * p<sup>r</sup> (1-p)<sup>k</sup>, k = 0, 1. . .
  /// </i>
  /// </blockquote>
  /// </para>
  /// </remarks>
  public class IntRandomNegativeBinomialDistribution : IRandomNumberDistribution<int>
  {
    /// <summary>
    /// Number of failures r; the constructor keeps it at zero or above, and only code inside the
    /// assembly can change it afterwards.
    /// </summary>
    int failures_;
    /// <summary>
    /// Probability of success p; the constructor keeps it in the closed interval [0, 1].
    /// </summary>
    double probability_;

    /// <summary>
    /// Construct an IntRandomNegativeBinomialDistribution object with the 
    /// number of failures set to 10 and the probability of success set to 0.5.
    /// </summary>
    public IntRandomNegativeBinomialDistribution()
      : this( 10, 0.5 )
    {
    }

    /// <summary>
    /// Construct an IntRandomNegativeBinomialDistribution object with the
    /// specified number of failures and probability of success.
    /// </summary>
    /// <param name="failures">The Negative Binomial number of failures</param>
    /// <param name="probability">The Negative Binomial probability of success</param>
    /// <exception cref="InvalidArgumentException">
    /// Number of failures is less than zero.
    /// </exception>
    /// <exception cref="InvalidArgumentException">
    /// Probability of success is less than zero.
    /// </exception>    
    /// <exception cref="InvalidArgumentException">
    /// Probability of success is greater than one .
    /// </exception>
    public IntRandomNegativeBinomialDistribution( int failures, double probability )
    {
      // Zero failures is accepted; only negative counts are rejected.
      if( failures < 0 )
      {
        throw new InvalidArgumentException( "Failures must be at least 0." );
      }

      // Both ends are inclusive, so 0.0 and 1.0 are valid probabilities.
      if( probability < 0.0 || probability > 1.0 )
      {
        throw new InvalidArgumentException( "Probability must be between 0.0 and 1.0." );
      }
      // Fields are assigned only after both checks pass, so a constructed object always holds
      // validated parameters.
      Failures = failures;
      Probability = probability;
    }

    #region Properties

    /// <summary>
    /// The number of failures for the Negative Binomial distribution.
    /// </summary>
    public int Failures
    {
      get { return failures_; }
      internal set { failures_ = value; }
    }

    /// <summary>
    /// The probability of success for the Negative Binomial distribution.
    /// </summary>
    public double Probability
    {
      get { return probability_; }
      internal set { probability_ = value; }
    }

    #endregion


    #region IRandomNumberDistribution<T> Members

    /// <summary>
    /// Fills an integer array v with <paramref name="n"/> Negative Binomial 
    /// random variables, using the algorithm implemented in
    /// <paramref name="stream"/>.  The array v must be at least 
    /// <paramref name="n"/> + <paramref name="start"/> elements long.  Elements
    /// <paramref name="start"/> through <paramref name="start"/> + <paramref name="n"/>
    /// - 1 of v are filled with the generated numbers.
    /// </summary>
    /// <param name="stream">The random number stream.</param>
    /// <param name="v">The array in which to store the random numbers.</param>
    /// <param name="start">The position in the array to store the first 
    /// random number.</param>
    /// <param name="n">The number of random numbers to generate.</param>
    /// <exception cref="InvalidArgumentException">
    /// Vector length is insufficient to hold the number of variates
    /// requested, when combined with the starting index.
    /// </exception>
    public void Fill( RandomNumberStream stream, int[] v, int start, int n )
    {
      // The filled block must fit in v. For example, n = 5 and start = 3 need v.Length of at least
      // 8.
      if( n + start > v.Length )
      {
        throw new InvalidArgumentException( "Vector length is insufficient to hold the number of variates requested." );
      }

      // Method code 0 is passed to the kernel, which writes elements start through start + n - 1
      // of v from the stream's native state.
      var stat = NMathKernel.RandGenKernel.IntNegbinomial(
          0,
          stream.NativeStream,
          n, start,
          v, Failures, Probability );
    }

    #endregion

    #region ICloneable Members

    /// <summary>
    /// Create a copy of a IntRandomNegativeBinomialDistribution object.
    /// </summary>
    /// <returns>A copy of the IntRandomNegativeBinomialDistribution object.</returns>
    public object Clone()
    {
      // The copy goes back through the validating constructor and shares no state with this
      // object.
      return new IntRandomNegativeBinomialDistribution( Failures, Probability );
    }

    #endregion
  }
}
