using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// N-dimensional Gaussian (normal) distribution.
  /// </summary>
  /// <remarks>
  /// <para>
  /// By standardizing random variables, this distribution can be viewed as the limiting 
  /// distribution of sums of random variables. More specifically, if a sequence of random 
  /// variables are independent and identically distributed (<b>idd</b>) such that the
  /// distribution for the first moment <c>E[X]</c> =<c> μ</c> and variance
  /// <c>Var(X)</c> = <c> σ <sup>2</sup> </c> &lt; <img src="Images/Infinity.JPG" />,
  /// then the sum of such random variables converges in distribution to a
  /// Gaussian distribution with mean <c>μ</c> and variance
  /// <c> σ <sup>2</sup></c> &lt; <img src="Images/Infinity.JPG" />, which is described by the 
  /// density:
  /// </para>
  /// <img src="Images/1DGauss.JPG" />
  /// <para>
  /// See the <see href="http://www.cs.wisc.edu/~cs760/Csl/CLT/central_limit_thm.html">Central Limit 
  /// Theorem</see>.
  /// </para>
  /// </remarks>
  public class DoubleRandomGaussianDistribution : IRandomNumberDistribution<double>, ICloneable
  {
    /// <summary>
    /// Type identifier for the gaussian generator.
    /// </summary>
    public enum GenerationMethod
    {
      /// <summary>
      /// These values are passed unchanged to the kernel as the method selector, so they must not
      /// be renumbered.
      /// </summary>
      BoxMuller                     = 0,
      BoxMuller2                    = 1,
      InverseCumulativeDistribution = 2
    }

    /// <summary>
    /// Uses the BoxMuller method; sigma must be strictly positive.
    /// </summary>
    public DoubleRandomGaussianDistribution( double mean, double sigma )
      : this( mean, sigma, DoubleRandomGaussianDistribution.GenerationMethod.BoxMuller )
    {
    }

    /// <summary>
    /// Constructs a new Gaussian distribution.
    /// </summary>
    public DoubleRandomGaussianDistribution()
      : this( 0.0, 1.0, DoubleRandomGaussianDistribution.GenerationMethod.BoxMuller )
    {
    }

    /// <summary>
    /// Constructs a new Gaussian distribution.
    /// </summary>
    /// <param name="mean">The mean of the distribution.</param>
    /// <param name="sigma">The width of the distribution.</param>
    /// <param name="method">Gaussian generation method to use (optional)</param>
    public DoubleRandomGaussianDistribution( double mean, double sigma, GenerationMethod method )
    {
      // Only sigma is validated, and it must be strictly positive; the mean may be any value.
      if ( sigma <= 0 )
        throw new InvalidArgumentException(
          NMathResources.PositiveSigmaException() );

      Mean = mean;
      Sigma = sigma;
      Method = method;
    }

    /// <summary>
    /// Gets the mean of the distribution.
    /// </summary>
    public double Mean { get; internal set; }

    /// <summary>
    /// Gets the width of the distribution.
    /// </summary>
    public double Sigma { get; internal set; }

    /// <summary>
    /// Gets the type of generation method the distribution uses.
    /// </summary>
    public GenerationMethod Method { get; internal set; }

    /// <summary>
    /// Fills the given array with values from the distribution defined by this object.
    /// </summary>
    /// <remarks>
    /// Generates and writes a random sequence to the supplied vector. The
    /// samples are taken from the distribution object specified by the argument
    /// <paramref name="v"/>.
    /// </remarks>
    /// <param name="stream">The pseudorandom number stream to use for generation.</param>
    /// <param name="v">The array to fill with pseudorandom numbers.</param>
    /// <param name="start">Specifies the starting position to fill with pseudorandom numbers</param>
    /// <param name="n">Specifies the number of pseudorandom numbers to generate</param>
    public void Fill( RandomNumberStream stream, double[] v, int start, int n )
    {
      // The range start to start + n must lie inside v, so 5 values starting at index 8 need a
      // length of at least 13.
      if ( n + start > v.Length )
      {
        throw new InvalidArgumentException(
          NMathResources.VectorLargerAfterReStrideException() );
      }

      // The Method value is passed to the kernel as an int, from 0 to 2.
      int state = NMathKernel.RandGenKernel.DoubleGaussian( ( int )Method, 
        stream.NativeStream, n, start, v, Mean, Sigma );
    }

    /// <summary>
    /// Fills a double precision vector with values from this distribution.
    /// </summary>
    /// <remarks>
    /// Generates and writes a random sequence to the supplied vector. The
    /// samples are taken from the distribution object specified by the argument
    /// <paramref name="v"/>.
    /// </remarks>
    /// <param name="stream">The pseudorandom number stream to use for generation.</param>
    /// <param name="v">The vector to fill with pseudorandom numbers.</param>
    /// <param name="start">Specifies the starting position to fill with pseudorandom numbers.</param>
    /// <param name="n">Specifies the number of pseudorandom numbers to generate.</param>
    public void Fill( RandomNumberStream stream, DoubleVector v, int start, int n )
    {
      // The kernel writes consecutive elements, so only a vector with stride 1 can be filled in
      // place.
      if ( v.Stride != 1 )
        throw new InvalidArgumentException(
          NMathResources.VecVYMustBeCompactException() );

      // Adds the vector's offset into its shared data block, so a vector view is filled at its own
      // position.
      Fill( stream, v.DataBlock.Data, v.DataBlock.Offset + start, n );
    }

    /// <summary>
    /// Returns a copy of this distribution object.
    /// </summary>
    /// <returns>A copy of this distribution object</returns>
    public object Clone()
    {
      return new DoubleRandomGaussianDistribution( Mean, Sigma, Method );
    }
  }
}
