using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  ///  A random number distribution that draws random integer bits.
  /// </summary>
  /// <seealso cref="IRandomNumberDistribution{T}"/>
  /// <seealso cref="RandomNumbers{T, D}"/>
  /// <remarks>
  /// <para>
  /// For 32-bit random number streams, this distribution will draw integers
  /// from the interval 
  /// [<see cref="Int32.MinValue"/>, <see cref="Int32.MaxValue"/>].
  /// If a 64-bit random number stream is used, the
  /// distribution will draw integers from the slightly larger interval
  /// [<see cref="Int64.MinValue"/>, <see cref="Int64.MaxValue"/>].
  /// </para>
  /// </remarks>
  public class IntRandomUniformBitsDistribution : IRandomNumberDistribution<int>
  {
    /// <summary>
    /// Create a random number distribution that draws random integer bits.
    /// </summary>
    public IntRandomUniformBitsDistribution()
    {
      // empty
    }

    #region IRandomNumberDistribution<T> Members

    /// <summary>
    /// Fills an integer array v with Uniform bits random variables, using
    /// the algorithm implemented in <paramref name="stream"/>.  The array v 
    /// must be at least <paramref name="n"/> + <paramref name="start"/> elements 
    /// long.  Elements  <paramref name="start"/> through <paramref name="start"/>
    /// + <paramref name="n"/> - 1 of vector are filled with the generated 
    /// numbers.
    /// </summary>
    /// <exception cref="InvalidArgumentException">
    /// Vector length is insufficient to hold the number of variates
    /// requested, when combined with the starting index.
    /// </exception>
    public void Fill( RandomNumberStream stream, int[] v, int start, int n )
    {
      // The filled block must fit in v. For example, n = 10 and start = 0 need v.Length of at
      // least 10.
      if( n + start > v.Length )
      {
        throw new InvalidArgumentException( "Vector length is insufficient to hold the number of variates requested." );
      }

      // Method code 0, and no distribution parameters; the kernel fills the block with the
      // stream's raw integer output.
      var stat = NMathKernel.RandGenKernel.IntUniformBits(
          0,
          stream.NativeStream,
          n, start, v );
    }

    #endregion

    #region ICloneable Members

    /// <summary>
    /// Create a copy of a IntRandomUniformBitsDistribution object.
    /// </summary>
    /// <returns>A copy of the IntRandomUniformBitsDistribution object.</returns>
    public object Clone()
    {
      // The class holds no parameters, so a fresh instance is equivalent to this one.
      return new IntRandomUniformBitsDistribution();
    }

    #endregion
  }

}
