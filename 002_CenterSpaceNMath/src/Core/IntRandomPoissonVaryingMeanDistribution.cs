using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// A random number distribution that draws integers from Poisson
  /// distributions having different means. The mean of the i-th distribution 
  /// is specified by the i-th component of Lambdas.
  /// </summary>
  /// <seealso cref="IRandomNumberDistribution{T}"/>
  /// <seealso cref="RandomNumbers{T, D}"/>
  /// <remarks>
  /// The Poisson generation method used is
  /// <see cref="IntRandomPoissonDistribution.GenerationMethod.PTPE"/>.
  /// The distribution of the i-th random variate is:
  /// <blockquote>
  /// <i>Prob {X<sub>i</sub> = k} =
  /// (&lambda;<sub>i</sub>)<sup>k</sup> exp(-&lambda;<sub>i</sub>) / k!</i>
  /// <para><i>k=0,1,2,...</i></para>
  /// </blockquote>
  /// </remarks>
  public class IntRandomPoissonVaryingMeanDistribution : IRandomNumberDistribution<int>
  {
    /// <summary>
    /// One mean per generated element. The array length fixes the only n that Fill accepts.
    /// </summary>
    double[] lambdas_;

    /// <summary>
    /// Construct a random number distribution that generates one Poisson 
    /// random number with mean 1. This distribution is useful for generating 
    /// Poisson random numbers with different means for each element of an 
    /// array.
    /// </summary>
    public IntRandomPoissonVaryingMeanDistribution()
      : this( new double[] { 1.0 } )
    {
      // empty
    }


    /// <summary>
    /// Construct a random number distribution that generates Poisson random 
    /// numbers with means specified by lambdas.
    /// </summary>
    /// <param name="lambdas">
    /// A vector of means of the respective distributions that this random number
    /// distribution draws random numbers from.
    /// </param>
    /// <exception cref="InvalidArgumentException">
    /// An element of <paramref name="lambdas"/> is less than zero.
    /// </exception>
    public IntRandomPoissonVaryingMeanDistribution( DoubleVector lambdas )
      : this( lambdas.ToArray() )
    {
      // empty
    }

    /// <summary>
    /// Construct a random number distribution that generates Poisson random 
    /// numbers with means specified by lambdas.
    /// </summary>
    /// <param name="lambdas">
    /// An array of means of the respective distributions that this random number
    /// distribution draws random numbers from.
    /// </param>
    /// <exception cref="InvalidArgumentException">
    /// An element of <paramref name="lambdas"/> is less than zero.
    /// </exception>
    public IntRandomPoissonVaryingMeanDistribution( double[] lambdas )
    {
      // Every mean is checked before anything is stored, so a single negative entry rejects the
      // whole array. An empty array passes, and then Fill accepts only n = 0.
      foreach( double lambda in lambdas )
      {
        if( lambda < 0.0 )
        {
          throw new InvalidArgumentException( "Lambda must be non-negative." );
        }
      }

      // Array assignment copies the reference, so later changes the caller makes to this array
      // show up in Lambdas.
      Lambdas = lambdas;
    }

    #region Properties

    /// <summary>
    /// The vector of means of the respective distributions that this random number
    /// distribution draws random numbers from.
    /// </summary>
    public double[] Lambdas
    {
      // Returns the stored array itself, so writes through this getter change the means used by
      // Fill.
      get { return lambdas_; }
      internal set { lambdas_ = value; }
    }

    #endregion


    #region IRandomNumberDistribution<T> Members

    /// <summary>
    /// Fills a Int32 array v with <paramref name="n"/> Poisson random
    /// variables with means specified by the <see cref="Lambdas"/> vector, 
    /// using the algorithm implemented in <paramref name="stream"/>.  
    /// The array v must be at least <paramref name="n"/> + 
    /// <paramref name="start"/> elements long.  
    /// Elements <paramref name="start"/>
    /// through <paramref name="start"/> + <paramref name="n"/> - 1 of v 
    /// are filled with the generated numbers.
    /// </summary>
    /// <param name="stream">The random number stream.</param>
    /// <param name="v">The array in which to store the random numbers.</param>
    /// <param name="start">The position in the array to store the first 
    /// random number.</param>
    /// <param name="n">The number of random numbers to generate.</param>
    /// <exception cref="InvalidArgumentException">
    /// <paramref name="n"/> is not equal to the length of the  
    /// <see cref="Lambdas"/> vector.
    /// </exception>
    /// <exception cref="InvalidArgumentException">
    /// Vector length is insufficient to hold the number of variates
    /// requested, when combined with the starting index.
    /// </exception>
    public void Fill( RandomNumberStream stream, int[] v, int start, int n )
    {
      // The count must match the number of means exactly. This is checked before the capacity of
      // v, so a mismatch is reported first.
      if( n != Lambdas.Length )
      {
        throw new InvalidArgumentException(
            "n is unequal to the length of the Lambdas vector." );
      }

      // With n equal to Lambdas.Length, v needs at least start + Lambdas.Length elements. For
      // example, 3 means and start = 2 need v.Length of at least 5.
      if( n + start > v.Length )
      {
        throw new InvalidArgumentException( "Vector length is insufficient to hold the number of variates requested." );
      }

      // This distribution always uses the PTPE code, whatever method other Poisson distributions
      // use. Element i of the block gets mean Lambdas[i].
      NMathKernel.RandGenKernel.IntPoissonV(
          (int)(IntRandomPoissonDistribution.GenerationMethod.PTPE),
          stream.NativeStream,
          n, start,
          v, Lambdas );
    }

    #endregion

    #region ICloneable Members

    /// <summary>
    /// Create a copy of this random number distribution.
    /// </summary>
    /// <returns>A copy of the random number distribution.</returns>
    public object Clone()
    {
      // The same array reference is passed, so the clone and the original share one Lambdas array.
      return new IntRandomPoissonVaryingMeanDistribution( Lambdas );
    }

    #endregion

  }
}
