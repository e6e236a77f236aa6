using System;

namespace CenterSpace.NMath.Core
{
    /// <summary>
    /// Provides Cauchy distribution number generator.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The Cauchy distribution with parameters <i>displacement</i> = <i>a</i> and
    /// <i>scale</i> = <i>b</i> has cumulative distribution function
    /// </para>
    /// <para>
    /// <img alt="F(x) = 1/pi * arctan((x - a)/ b) + 1/2" src="cauchycdf.gif"/>
    /// </para>
    /// <para>
    /// where <i>-inf</i> &lt; <i>x</i> &lt; <i>inf</i>, <i>-inf</i> &lt; <i>a</i>
    /// &lt; <i>inf</i> and <i>b</i> &gt; 0.  If the cdf is inverted, we have
    /// </para> 
    /// <para>
    /// <img alt="x = (b * tan(pi * (u - 1/2)) + a" src="cauchicdfinv.gif"/>
    /// </para>
    /// <para>
    /// <i>a</i> is the displacement parameter, and <i>b</i> is called the
    /// <i>scale</i> parameter.  The mean of the Cauchy distribution is not
    /// defined and the variance is infinite.
    /// </para>
    /// <para>
    /// If you're going to generate many random numbers, first create the
    /// appropriate distribution to avoid recalculating the normalization each time a
    /// number is generated. For example, to generate 100 Cauchy random numbers with
    /// <i>displacement</i> = <i>0.5</i> and <i>scale</i> = <i>2.0</i> you can do
    /// </para>
    /// <code>
    /// RandomNumberStream stream =
    ///    RandomNumberStream.Create( RandGenMethod.WELL512 );
    /// DoubleRandomCauchyDistribution dist =
    ///    new DoubleRandomCauchyDistribution( displacement, scale );
    /// double[] v = new double[100];
    /// stream.Fill( dist, v );
    /// </code>
    /// </remarks>    
    /// <seealso cref="IRandomNumberStream"/>
    /// <seealso cref="IRandomNumberDistribution&lt;T&gt;"/>
    public class FloatRandomCauchyDistribution : IRandomNumberDistribution<float>, 
        ICloneable
    {
        /// <summary>
        /// Creates a new random number distribution.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Initializes the distribution with <i>displacement</i> = <i>0</i> and
        /// <i>scale</i> = <i>1</i>.
        /// </para>
        /// </remarks>
        public FloatRandomCauchyDistribution()
            : this(0, 1)
        {
        }

        /// <summary>
        /// Creates a new random number distribution.
        /// </summary>
        /// <overloads>
        /// <summary>
        /// Constructs a Cauchy random number distribution.
        /// </summary>
        /// </overloads>
        /// <param name="displacement">
        /// the displacement parameter of the distribution
        /// </param>
        /// <param name="scale">the scale parameter</param>
        public FloatRandomCauchyDistribution(float displacement, float scale)
        {
            // Zero and negative scale are refused; NaN fails the comparison and is stored.
            if (scale <= 0)
                throw new InvalidArgumentException("scale is less than or equal to 0.");

            // Displacement is the median of the distribution and accepts any float.
            Displacement = displacement;
            Scale = scale;
        }

        /// <summary>
        /// The displacement parameter for this distribution.
        /// </summary>
        public float Displacement { get; internal set; }

        /// <summary>
        /// The scale parameter for this distribution.
        /// </summary>
        public float Scale { get; internal set; }

        /// <summary>
        /// Fills a range of an array of single precision floating
        /// point values with Cauchy random numbers.
        /// </summary>
        /// <param name="stream">
        /// The stream to generate the random numbers.
        /// </param>
        /// <param name="v">
        /// The array to fill.
        /// </param>
        /// <param name="start">
        /// The starting index of the array to fill.
        /// </param>
        /// <param name="n">
        /// The number of values in the array to fill.
        /// </param>
        /// <seealso cref="RandomNumberStream"/>.
        public unsafe void Fill(RandomNumberStream stream, float[] v, int start,
            int n)
        {
            // Only the upper end is checked. With a length of 10, start 0 and n 10 are accepted;
            // start 1 and n 10 throw. Negative values and an int overflow of n + start are not
            // caught.
            if (n + start > v.Length)
                throw new InvalidArgumentException("n + start exceeds the length of v.");

            // 0 is passed as the method code because this class has no GenerationMethod. Cauchy
            // draws can be extremely large; in float they may come out as infinity when the inner
            // tangent grows large.
            Int32 result = NMathKernel.RandGenKernel.FloatCauchy(0, stream.NativeStream,
                n, start, v, Displacement, Scale);

            // Ignoring Int32 result
        }

        /// <summary>
        /// Fills a range of a <see cref="FloatVector"/> with Cauchy random 
        /// numbers.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The strided range of the <see cref="FloatVector"/> starts at
        /// <paramref name="start"/> and contains <paramref name="n"/> elements.
        /// </para>
        /// </remarks>
        /// <param name="stream">
        /// The stream to generate the random numbers.
        /// </param>
        /// <param name="v">
        /// The vector to fill.
        /// </param>
        /// <param name="start">
        /// The starting index of the <see cref="FloatVector"/> to fill.
        /// </param>
        /// <param name="n">
        /// The number of values in the <see cref="FloatVector"/> to fill.
        /// </param>
        /// <seealso cref="RandomNumberStream"/>.
        public unsafe void Fill(RandomNumberStream stream, FloatVector v, int start,
            int n)
        {
            // Stride 1 is required because the kernel fills adjacent elements only.
            if (v.Stride != 1)
                throw new InvalidArgumentException(
                    "v is not a vector with contiguous data.");

            // We know v is a vector with contiguous data.
            Fill(stream, v.DataBlock.Data, v.DataBlock.Offset + start, n);
        }

        /// <summary>
        /// Creates a deep copy of this random number distribution.
        /// </summary>
        /// <returns>A deep copy of this random number distribution.</returns>
        public object Clone()
        {
            // The copy goes through the constructor again, and those values already passed its
            // check.
            return new FloatRandomCauchyDistribution(Displacement, Scale);
        }
    }
}
