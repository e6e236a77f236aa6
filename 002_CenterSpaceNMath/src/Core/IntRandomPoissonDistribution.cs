using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// A random number distribution that draws integers from a Poisson
  /// distribution.
  /// </summary>
  /// <seealso cref="IRandomNumberDistribution{T}"/>
  /// <seealso cref="RandomNumbers{T, D}"/>
  /// <remarks>
  /// <para>
  /// In the constructor, the one parameter &lambda; is specified.  The
  /// probability distribution function is given by:
  /// <blockquote>
  /// <i>Prob
  /// {X = <i>k</i>} = e<sup>-&lambda;</sup> &lambda;<i><sup>k</sup>/k!, k = 0, 1,
  /// . . .</i>
  /// </blockquote>
  /// </para>
  /// </remarks>
  public class IntRandomPoissonDistribution : IRandomNumberDistribution<int>
  {
    /// <summary>
    /// Poisson mean; the constructor keeps it at zero or above.
    /// </summary>
    double lambda_;
    /// <summary>
    /// Sent to the kernel as its integer value, so the enum values are the native method codes.
    /// </summary>
    GenerationMethod method_;

    /// <summary>
    /// Methods for generating Poisson variates.
    /// </summary>
    public enum GenerationMethod
    {
      /// <summary>
      /// Poisson Triangular Patchwork Exponential method.
      /// </summary>
      PTPE = 0,

      /// <summary>
      /// Draw from Normal distribution.
      /// </summary>
      POISNORM = 1,
    }

    /// <summary>
    /// Create an integer Poisson distribution with the specified
    /// rate, &lambda;, and method.
    /// </summary>
    /// <param name="lambda">The Poisson &lambda; parameter.</param>
    /// <param name="method">The Poisson generation method.</param>
    /// <exception cref="InvalidArgumentException">
    /// Lambda is less than zero.
    /// </exception>
    public IntRandomPoissonDistribution( double lambda, GenerationMethod method )
    {
      // A lambda of exactly zero is accepted; only negative values are rejected.
      if( lambda < 0.0 )
      {
        throw new InvalidArgumentException( "Lambda must be non-negative." );
      }

      // Fields are assigned only after validation, so an invalid lambda never reaches the kernel
      // through this constructor.
      Lambda = lambda;
      Method = method;
    }

    /// <summary>
    /// Create an integer Poisson distribution with the specified
    /// rate, &lambda;.  The PTPE method is used to draw Poisson variates.
    /// </summary>
    /// <param name="lambda">The Poisson &lambda; parameter.</param>
    /// <exception cref="InvalidArgumentException">
    /// Lambda is less than zero.
    /// </exception>
    public IntRandomPoissonDistribution( double lambda )
      : this( lambda, GenerationMethod.PTPE )
    {
    }

    /// <summary>
    /// Construct an IntRandomPoissonDistribution with a distribution rate of 1
    /// and using the PTPE method of variate generation.
    /// </summary>
    public IntRandomPoissonDistribution()
      : this( 1.0, GenerationMethod.PTPE )
    {
    }


    #region Properties

    /// <summary>
    /// The &lambda; parameter of distribution.
    /// </summary>
    public double Lambda
    {
      get { return lambda_; }
      internal set { lambda_ = value; }
    }

    /// <summary>
    /// The Poisson generation method.
    /// </summary>
    public GenerationMethod Method
    {
      get { return method_; }
      internal set { method_ = value; }
    }
    #endregion


    #region IRandomNumberDistribution<T> Members

    /// <summary>
    /// Fills an integer array v with <paramref name="n"/> Poisson random
    /// variables, using the algorithm implemented in
    /// <paramref name="stream"/>.  The array v must be at least 
    /// <paramref name="n"/> + <paramref name="start"/> elements long.  Elements
    /// <paramref name="start"/> through <paramref name="start"/> + <paramref name="n"/>
    /// - 1 of v are filled with the generated numbers.
    /// </summary>
    /// <exception cref="InvalidArgumentException">
    /// Vector length is insufficient to hold the number of variates
    /// requested, when combined with the starting index.
    /// </exception>
    public void Fill( RandomNumberStream stream, int[] v, int start, int n )
    {
      // The filled block must fit in v. For example, n = 4 and start = 6 need v.Length of at least
      // 10.
      if( n + start > v.Length )
      {
        throw new InvalidArgumentException( "Vector length is insufficient to hold the number of variates requested." );
      }

      // The enum is cast to its integer value and used as the native method code: PTPE is 0 and
      // POISNORM is 1.
      NMathKernel.RandGenKernel.IntPoisson( (int)Method, stream.NativeStream, n, start, v, Lambda );
    }

    #endregion

    #region ICloneable Members

    /// <summary>
    /// Create a copy of this integer Poisson distribution.
    /// </summary>
    /// <returns>A copy of the distribution.</returns>
    public object Clone()
    {
      // The copy keeps both the mean and the generation method, so it draws from the same
      // distribution.
      return new IntRandomPoissonDistribution( Lambda, Method );
    }

    #endregion
  }
}
