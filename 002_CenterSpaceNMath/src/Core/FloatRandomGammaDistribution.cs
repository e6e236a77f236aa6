using System;

namespace CenterSpace.NMath.Core
{
    /// <summary>
    /// Provides Gamma distribution number generator.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The gamma distribution with parameters <i>shape</i> = <i>a</i>,
    /// <i>displacement</i> = <i>d</i>, and <i>scale</i> = <i>s</i> has probability
    /// density
    /// </para>
    /// <para>
    /// <img alt="f(x) = 1 / (s^a G(a) * (x - d)^(a - 1) * exp(-(x - d)/ s))" 
    /// src="gammapdf.gif" />
    /// </para>
    /// <para>
    /// <img alt="" src="gammapdf2.gif" />
    /// </para>
    /// <para>
    /// where <i>-inf</i> &lt; <i>a</i> &lt; <i>inf</i>, <i>-inf</i> &lt; <i>d</i>
    /// &lt; <i>inf</i>, <i>d</i> &lt; <i>x</i> &lt; <i>inf</i>, <i>s</i> &gt; 0 and
    /// gamma is the gamma function.
    /// </para>
    /// <para>
    /// <i>a</i> is the shape parameter, <i>d</i> is the displacement parameter,
    /// and <i>s</i> is the scale parameter.  The mean of the distribution is
    /// <i>a s</i>, the variance is <i>a s^2</i>.
    /// </para>
    /// <para>
    /// If you're going to generate many random numbers, first create the
    /// appropriate distribution to avoid recalculating the normalization each time a
    /// number is generated. For example, to generate 100 random numbers with
    /// <i>shape</i> = <i>1.0</i>, <i>displacement</i> = <i>0.5</i>, and
    /// <i>scale</i> = <i>2.0</i> you can do
    /// </para>
    /// <code>
    /// RandomNumberStream stream =
    ///    RandomNumberStream.Create( RandGenMethod.WELL512 );
    /// DoubleRandomGammaDistribution dist =
    ///    new DoubleRandomGammaDistribution( shape, displacement, scale );
    /// double[] v = new double[100];
    /// stream.Fill( dist, v );
    /// </code>
    /// </remarks>    
    /// <seealso cref="IRandomNumberStream"/>
    /// <seealso cref="IRandomNumberDistribution&lt;T&gt;"/>
    public class FloatRandomGammaDistribution : IRandomNumberDistribution<float>,
        ICloneable
    {
        /// <summary>
        /// Specifies the method used for generating Gamma distributed numbers.
        /// </summary>
        /// <remarks>
        /// <para>
        /// In our tests Method=Fast took around 13ns per number,
        /// while Method=Accurate can take over 500ns per number, on a 2.8GHz
        /// Pentium IV desktop PC.
        /// </para>
        /// </remarks>
        /// <seealso cref="RandomNumberStream"/>
        public enum GenerationMethod
        {
            /// <summary>
            /// Generate a Gamma random variate using a faster, but less accurate
            /// method.
            /// </summary>
            Fast = 0,
            /// <summary>
            /// Generate a Gamma random variate using a slower, but more accurate
            /// method.
            /// </summary>
            Accurate = 0x40000000
        }

        /// <summary>
        /// Creates a new random number distribution.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Initializes the distribution with a <i>shape</i> = <i>1</i>,
        /// <i>displacement</i> = <i>0</i>, and <i>scale</i> = <i>1</i>.  This is
        /// equivalent to the exponential distribution.
        /// </para>
        /// </remarks>
        public FloatRandomGammaDistribution()
            : this(1, 0, 1, GenerationMethod.Fast)
        {
        }

        /// <summary>
        /// Creates a new random number distribution.
        /// </summary>
        /// <overloads>
        /// <summary>
        /// Constructs a gamma random number distribution.
        /// </summary>
        /// </overloads>
        /// <param name="shape">the shape parameter of the distribution</param>
        /// <param name="displacement">the displacement parameter</param>
        /// <param name="scale">the scale parameter</param>
        public FloatRandomGammaDistribution(float shape, float displacement, 
            float scale)
            : this(shape, displacement, scale, GenerationMethod.Fast)
        {
        }

        /// <summary>
        /// Creates a new random number distribution.
        /// </summary>
        /// <overloads>
        /// <summary>
        /// Constructs a gamma random number distribution.
        /// </summary>
        /// </overloads>
        /// <param name="shape">the shape parameter of the distribution</param>
        /// <param name="displacement">the displacement parameter</param>
        /// <param name="scale">the scale parameter</param>
        /// <param name="method">the method used to generate numbers</param>
        public FloatRandomGammaDistribution(float shape, float displacement, 
            float scale, GenerationMethod method)
        {
            // Shape must be strictly positive; the class remarks allow any value, but this check
            // is what the code enforces. NaN passes the comparison.
            if (shape <= 0)
                throw new InvalidArgumentException(
                    "shape is less than or equal to 0.");

            // Scale is tested after shape, so when both are invalid the shape message is reported.
            if (scale <= 0)
                throw new InvalidArgumentException("scale is less than or equal to 0.");

            // Mean is shape times scale with no displacement added; for example, shape 1 and scale
            // 2 give a mean of 2 and a variance of 4.
            Shape = shape;
            Displacement = displacement;
            Scale = scale;
            // Method is not range checked and reaches the kernel as its integer value.
            Method = method;
        }

        /// <summary>
        /// The shape parameter for this distribution.
        /// </summary>
        public float Shape { get; internal set; }

        /// <summary>
        /// The displacement parameter for this distribution.
        /// </summary>
        public float Displacement { get; internal set; }

        /// <summary>
        /// The scale parameter for this distribution.
        /// </summary>
        public float Scale { get; internal set; }

        /// <summary>
        /// The method parameter for this distribution.
        /// </summary>
        public GenerationMethod Method { get; internal set; }

        /// <summary>
        /// Fills a range of an array of single precision floating
        /// point values with gamma random numbers.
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
            // Only n + start against the length is checked; negative values, and an n + start that
            // overflows int, are not caught here.
            if (n + start > v.Length)
                throw new InvalidArgumentException("n + start exceeds the length of v.");

            // The argument order shape, displacement, scale matches this method's parameters.
            // Since all three are floats, swapping two of them would still compile.
            Int32 result = NMathKernel.RandGenKernel.FloatGamma((int)Method,
                stream.NativeStream, n, start, v,
                Shape, Displacement, Scale);

            // Ignoring Int32 result
        }

        /// <summary>
        /// Fills a range of a <see cref="FloatVector"/> with gamma random 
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
            // Strided vectors are refused because the kernel fills n adjacent elements from the
            // start index.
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
            // The clone takes all four values, including Method, through the validating
            // constructor.
            return new FloatRandomGammaDistribution(Shape, Displacement, Scale, 
                Method);
        }
    }
}
