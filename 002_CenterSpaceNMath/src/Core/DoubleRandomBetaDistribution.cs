using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Beta distribution on the unit interval [0, 1].
  /// </summary>
  /// <remarks>
  /// <para>
  /// The beta distribution allows the shape of the returned distribution to be fully
  /// specified by the parameters <b>P</b>, <b>Q</b>, <b>Scale</b>, and <b>Displacement</b>.
  /// It is helpful to view the unscaled/not displaced beta distribution on
  /// the interval (0, 1) for various values of the shape parameters: 
  /// </para>
  /// <img src="Images/BetaDist.JPG" />
  /// <para>
  /// The scaled/displaced beta distribution extends the interval of
  /// definition to [displacement, displacement + scale], and is given by
  /// </para>
  /// <img src="Images/ScaledBetaDist.JPG" />
  /// <para>
  /// where <img src="Images/Beta.JPG" /> is the Euler beta function, 
  /// <img src="Images/IncompleteBeta.JPG" /> is the incomplete beta function, 
  /// and <b>I(x; p, q)</b> is the regularized incomplete beta function. Thus higher moments 
  /// exist for the beta parent distribution. If <b>E[X]</b> and <b>E[X<sup>2</sup>]</b> 
  /// denote the <c>1</c>st and <c>2</c>nd (raw) moments, respectively, then
  /// </para>
  /// <img src="Images/Mean.JPG" />
  /// <para>
  /// and 
  /// </para>
  /// <img src="Images/Var.JPG" />
  /// <para>
  /// The library supports two generation methods for the the beta distribution, which you specify 
  /// using the argument <c>method</c> in the 
  /// <see cref="DoubleRandomBetaDistribution(double, double, double, double, GenerationMethod)"/>
  /// constructor. If method is <b>Fast</b>, a fast generation method is called. Under strict 
  /// IEEE754 rules, the fast method may not meet all the tests of the NMathStats Library. If 
  /// IEEE754 rules are relaxed (-fpcontract=fast for g++), then the fast method will 
  /// pass all tests. The accurate method provides good results for all sets of inputs. 
  /// </para>
  /// </remarks>
  public class DoubleRandomBetaDistribution : IRandomNumberDistribution<double>, ICloneable
  {
    /// <summary>
    /// Type identifier for the beta distribution generator.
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
    /// Constructs a distribution for the beta distribution.
    /// <note>
    /// When <b>Accurate</b> is not set, a fast generation method is called. Under strict 
    /// IEEE754 rules, the fast method may not meet all the tests of the NMathStats Library, 
    /// as it may be optimized to run faster. However, if IEEE754 rules are relaxed
    /// (-fpcontract=fast for g++) then the fast method will pass all tests. 
    /// </note>
    /// </summary>
    /// <param name="p">Shape parameter &gt; 0.0</param>
    /// <param name="q">Shape parameter &gt; 0.0</param>
    /// <param name="displacement">Displacement (optional)</param>
    /// <param name="scale">Scale parameter &gt; 0.0 (optional)</param>
    /// <param name="method">Beta generation method to use (optional)</param>
    public DoubleRandomBetaDistribution( double p, double q, double displacement, 
      double scale, GenerationMethod method)
    {
      // The shape parameters p and q and the scale must all be strictly positive; the displacement
      // is not checked.
      if ( p <= 0 )
      {
        throw new InvalidArgumentException( NMathResources.BetaPShapeException() );
      }
      if ( q <= 0 )
      {
        throw new InvalidArgumentException( NMathResources.BetaQShapeException() );
      }
      if ( scale <= 0 )
      {
        throw new InvalidArgumentException(
          NMathResources.PositiveScaleException() );
      }

      P = p;
      Q = q;
      Displacement = displacement;
      Scale = scale;
      Method = method;
    }

    /// <summary>
    /// Constructs a new beta distribution using the fast generation method.
    /// </summary>
    /// <param name="p">Shape parameter &gt; 0.0</param>
    /// <param name="q">Shape parameter &gt; 0.0</param>
    /// <param name="displacement">Displacement</param>
    /// <param name="scale">Scale parameter &gt; 0.0</param>
    public DoubleRandomBetaDistribution( double p, double q, double displacement, 
      double scale )
      : this( p, q, displacement, scale, GenerationMethod.Fast )
    {
    }

    /// <summary>
    /// Constructs a new beta distribution distribution.
    /// </summary>
    public DoubleRandomBetaDistribution()
      : this( 1, 1, 0, 1, GenerationMethod.Fast )
    {
    }

    /// <summary>
    /// Gets the shape parameter for the distribution.
    /// </summary>
    /// <value>The shape parameter for the distribution.</value>
    public double P { get; internal set; }

    /// <summary>
    /// Gets the shape parameter for the distribution.
    /// </summary>
    /// <value>The shape parameter for the distribution.</value>
    public double Q { get; internal set; }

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
    /// Gets the type of generation method the stream uses.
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
      NMathKernel.RandGenKernel.DoubleBeta( ( int )Method, stream.NativeStream, 
        n, start, v, P, Q, Displacement, Scale );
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
    /// <param name="start">Specifies the starting position to fill with pseudorandom numbers</param>
    /// <param name="n">Specifies the number of pseudorandom numbers to generate</param>
    public void Fill( RandomNumberStream stream, DoubleVector v, int start, int n )
    {
      // The kernel writes consecutive elements, so only a vector with stride 1 can be filled in
      // place.
      if ( v.Stride != 1 )
      {
        throw new InvalidArgumentException(
          NMathResources.VecVYMustBeCompactException() );
      }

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
      // Copies the Method too, so a clone uses the same generation method as the original.
      return new DoubleRandomBetaDistribution( P, Q, Displacement, Scale, Method );
    }
  }
}
