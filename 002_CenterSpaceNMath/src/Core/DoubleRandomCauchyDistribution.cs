using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Cauchy (Lorentz) distribution.
  /// </summary>
  /// <remarks>
  /// <para>
  /// The Cauchy distribution allows the shape of the returned distribution to be fully
  /// specified by the parameters <b>Scale</b> and <b>Displacement</b>.
  /// </para>
  /// </remarks>
  public class DoubleRandomCauchyDistribution : IRandomNumberDistribution<double>, ICloneable
  {
    /// <summary>
    /// Constructs a new Cauchy distribution.
    /// </summary>
    /// <param name="displacement">The displacement parameter for the distribution.</param>
    /// <param name="scale">Scale parameter &gt; 0.0</param>
    public DoubleRandomCauchyDistribution( double displacement, double scale )
    {
      // Only the scale is validated, and it must be strictly positive; the displacement may be any
      // value.
      if ( scale <= 0 )
        throw new InvalidArgumentException(
          NMathResources.PositiveScaleException() );

      Displacement = displacement;
      Scale = scale;
    }

    /// <summary>
    /// Constructs a new Cauchy distribution.
    /// </summary>
    public DoubleRandomCauchyDistribution()
      : this( 0.0, 1.0 )
    {
    }

    /// <summary>
    /// Gets the displacement parameter for the distribution.
    /// </summary>
    /// <value>The displacement parameter for the distribution.</value>
    public double Displacement { get; internal set; }

    /// <summary>
    /// Gets the scale parameter for the distribution.
    /// </summary>
    /// <value>The scale parameter for the distribution.</value>
    public double Scale { get; internal set; }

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
      // don't care about results
      NMathKernel.RandGenKernel.DoubleCauchy(
        0, stream.NativeStream, n, start, v, Displacement, Scale );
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
      return new DoubleRandomCauchyDistribution( Displacement, Scale );
    }
  }
}
