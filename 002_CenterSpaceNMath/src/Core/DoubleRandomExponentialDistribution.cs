using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Exponential Distribution on the interval [0, &lt;<img src ="Images/Infinity.JPG" />).
  /// </summary>
  /// <remarks>
  /// The exponential distribution allows the shape of the returned distribution to be fully
  /// specified by the parameters <b>Scale</b> and <b>Displacement</b>.
  /// </remarks>
  public class DoubleRandomExponentialDistribution : IRandomNumberDistribution<double>, ICloneable
  {

    /// <summary>
    /// Type identifier for the exponential generator.
    /// </summary>
    public enum GenerationMethod
    {
      /// <summary>
      /// Passed to the kernel as an int, so these enum values are part of the native interface.
      /// </summary>
      Fast     = 0,  // Default
      /// <summary>
      /// Bit 30 is a flag; it is set for Accurate and left clear for Fast.
      /// </summary>
      Accurate = 1 << 30,
    }

    /// <summary>
    /// Constructs a new exponential distribution.
    /// <note>
    /// When <b>Accurate</b> is not set, a fast generation method is called. Under strict 
    /// IEEE754 rules, the fast method may not meet all the tests of the NMathStats Library, 
    /// as it may be optimized to run faster. However, if IEEE754 rules are relaxed
    /// (-fpcontract=fast for g++) then the fast method will pass all tests.
    /// </note>
    /// </summary>
    /// <param name="displacement">The displacement parameter for the distribution.</param>
    /// <param name="scale">Scale parameter &gt; 0.0</param>
    /// <param name="method">Exponational generation method to use (optional)</param>
    public DoubleRandomExponentialDistribution( double displacement, double scale,
      GenerationMethod method)
    {
      // The scale must be strictly positive; the displacement is not checked.
      if ( scale <= 0 )
        throw new InvalidArgumentException(
          NMathResources.PositiveScaleException() );

      Displacement = displacement;
      Scale = scale;
      Method = method;
    }

    /// <summary>
    /// Constructs a new exponential distribution using the fast generation method.
    /// </summary>
    /// <param name="displacement">The displacement parameter for the distribution.</param>
    /// <param name="scale">Scale parameter &gt; 0.0</param>
    public DoubleRandomExponentialDistribution( double displacement, double scale )
      : this( displacement, scale, GenerationMethod.Fast )
    {
    }

    /// <summary>
    /// Constructs a new exponential distribution.
    /// </summary>
    public DoubleRandomExponentialDistribution()
      : this( 0.0, 1.0, GenerationMethod.Fast )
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

      // The Method value is passed through as an int so the kernel can read the Accurate flag bit.
      int retCode = NMathKernel.RandGenKernel.DoubleExponential(
        (int)Method, stream.NativeStream, n, start, v, Displacement, Scale );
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
    /// <returns>A copy of this distribution object.</returns>
    public object Clone()
    {
      // Copies the Method too, so a clone uses the same generation method as the original.
      return new DoubleRandomExponentialDistribution( Displacement, Scale, Method );
    }
  }
}
