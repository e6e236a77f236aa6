using System;

namespace CenterSpace.NMath.Core
{
    /// <summary>
    /// Provides exponential distribution number generator.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The exponential distribution with parameters <i>displacement</i> = <i>a</i>
    /// and <i>scale</i> = <i>b</i> has probability density function
    /// </para>
    /// <para>
    /// <img alt="f(x) = exp(-(x - a) / b) / b" src="expopdf.gif" />
    /// </para>
    /// <para>
    /// where <i>0</i> &lt; <i>x</i> &lt; <i>inf</i>, <i>0</i> &lt; <i>a</i>
    /// &lt; <i>inf</i> and <i>b</i> &gt; 0.  
    /// </para>
    /// <para>
    /// If you're going to generate many random numbers, first create the
    /// appropriate distribution to avoid recalculating the normalization each time a
    /// number is generated. For example, to generate 100 exponential random numbers
    /// with <i>displacement</i> = <i>0.5</i> and <i>scale</i> = <i>2.0</i> you can
    /// do
    /// </para>
    /// <code>
    /// RandomNumberStream stream =
    ///    RandomNumberStream.Create( RandGenMethod.WELL512 );
    /// DoubleRandomExponentialDistribution dist =
    ///    new DoubleRandomExponentialDistribution( displacement, scale );
    /// double[] v = new double[100];
    /// stream.Fill( dist, v );
    /// </code>
    /// </remarks>    
    /// <seealso cref="IRandomNumberStream"/>
    /// <seealso cref="IRandomNumberDistribution&lt;T&gt;"/>
    public class FloatRandomExponentialDistribution : IRandomNumberDistribution<float>,
        ICloneable
    {
        /// <summary>
        /// Specifies the method used for generating exponentially distributed numbers.
        /// </summary>
        /// <remarks>
        /// <para>
        /// In our tests Method=Fast took around 8ns per number,
        /// while Method=Accurate can take over 50ns per number, on a 2.8GHz
        /// Pentium IV desktop PC.
        /// </para>
        /// </remarks>
        /// <seealso cref="RandomNumberStream"/>
        public enum GenerationMethod
        {
            /// <summary>
            /// Generate an exponential random variate using a faster, but less
            /// accurate method.
            /// </summary>
            Fast = 0,
            /// <summary>
            /// Generate an exponential random variate using a slower, but more
            /// accurate method.
            /// </summary>
            Accurate = 0x40000000
        }

        /// <summary>
        /// Creates a new random number distribution.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Initializes the distribution with <i>displacement</i> = <i>0</i>
        /// and <i>scale</i> = <i>1</i>.
        /// </para>
        /// </remarks>
        public FloatRandomExponentialDistribution()
            : this(0, 1, GenerationMethod.Fast)
        {
        }

        /// <summary>
        /// Creates a new random number distribution.
        /// </summary>
        /// <overloads>
        /// <summary>
        /// Constructs a exponential random number distribution.
        /// </summary>
        /// </overloads>
        /// <param name="displacement">
        /// the displacement parameter of the distribution
        /// </param>
        /// <param name="scale">the scale parameter</param>
        public FloatRandomExponentialDistribution(float displacement, float scale)
            : this(displacement, scale, GenerationMethod.Fast)
        {
        }

        /// <summary>
        /// Creates a new random number distribution.
        /// </summary>
        /// <overloads>
        /// <summary>
        /// Constructs a exponential random number distribution.
        /// </summary>
        /// </overloads>
        /// <param name="displacement">
        /// the displacement parameter of the distribution
        /// </param>
        /// <param name="scale">the scale parameter</param>
        /// <param name="method">the method used to generate numbers</param>
        public FloatRandomExponentialDistribution(float displacement, float scale,
            GenerationMethod method)
        {
            // Scale is checked but displacement is not, although the class remarks describe a
            // positive displacement; negative displacement is accepted.
            if (scale <= 0)
                throw new InvalidArgumentException("scale is less than or equal to 0.");

            // Draws are shifted by displacement; for example, displacement 0.5 moves every draw up
            // by 0.5.
            Displacement = displacement;
            Scale = scale;
            // The enum value goes to the kernel unchecked as its raw integer value.
            Method = method;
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
        /// The method parameter for this distribution.
        /// </summary>
        public GenerationMethod Method { get; internal set; }

        /// <summary>
        /// Fills a range of an array of single precision floating
        /// point values with exponential random numbers.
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
        /// <seealso cref="RandomNumberStream"/>
        public unsafe void Fill(RandomNumberStream stream, float[] v, int start,
            int n)
        {
            // Only the upper bound is enforced; negative or overflowing arguments pass this check.
            if (n + start > v.Length)
                throw new InvalidArgumentException("n + start exceeds the length of v.");

            // Any int status this kernel call returns is not read; Method is cast to its integer
            // code.
            NMathKernel.RandGenKernel.FloatExponential((int)Method, stream.NativeStream,
                n, start, v, Displacement, Scale);
        }

        /// <summary>
        /// Fills a range of a <see cref="FloatVector"/> with exponential random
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
            // The kernel writes n contiguous floats, so a non-unit stride is rejected.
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
            // Clone carries Method over, so the copy uses the same generation path.
            return new FloatRandomExponentialDistribution(Displacement, Scale, Method);
        }
    }
}
