using System;

namespace CenterSpace.NMath.Core
{
    /// <summary>
    /// Provides Beta distribution number generator.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The Beta distribution with parameters <i>p</i>, <i>q</i>,
    /// <i>m</i>, and <i>s</i> has probability density function
    /// </para>
    /// <para>
    /// <img alt="f(x) = ((x - m)^(p-1) * (m + s - x)^(q-1)) / (s^(p+q-1) * 
    /// Gamma(p) * Gamma(q) / Gamma(p+q))" src="betapdf.gif" />
    /// </para>
    /// <para>
    /// where <i>p</i>,<i>q</i> &gt; 0 and <i>x </i> &gt; <i>0</i>.
    /// </para>
    /// <para>
    /// If you need to generate many random numbers, first create the
    /// appropriate distribution to avoid recalculating the normalization each time a
    /// number is generated. For example, to generate 100 Beta random numbers with
    /// <i>p = 1.0</i>, <i>q = 2.5</i>,
    /// <i>m = 3.5</i>, and <i>s = 3.0</i> you can do
    /// </para>
    /// <code>
    /// RandomNumberStream stream =
    ///    RandomNumberStream.Create( RandGenMethod.WELL512 );
    /// DoubleRandomBetaDistribution dist =
    ///    new DoubleRandomBetaDistribution( p, q, m, s );
    /// double[] v = new double[100];
    /// stream.Fill( dist, v );
    /// </code>
    /// </remarks>    
    /// <seealso cref="IRandomNumberStream"/>
    /// <seealso cref="IRandomNumberDistribution&lt;T&gt;"/>
    public class FloatRandomBetaDistribution : IRandomNumberDistribution<float>,
        ICloneable
    {
        /// <summary>
        /// Specifies the method used for generating Beta distributed numbers.
        /// </summary>
        /// <remarks>
        /// <para>
        /// In our tests Method=Fast took around 13ns per number,
        /// while Method=Accurate can take over 310ns per number, on a 2.8GHz
        /// Pentium IV desktop PC. Accurate method requires specification of a generator
        /// in <see cref="RandomNumberStream"/> factory method 
        /// <see cref="RandomNumberStream.Create(RandGenMethod)"/>
        /// (e.g. we often use <see cref="RandGenMethod.MT19937"/>).
        /// </para>
        /// </remarks>
        /// <seealso cref="RandomNumberStream"/>
        public enum GenerationMethod
        {
            /// <summary>
            /// Generate a Beta random variate using a faster, but <i>less accurate</i>
            /// method.
            /// </summary>
            Fast = 0,
            /// <summary>
            /// Generate a Beta random variate using a slower, but <i>more accurate</i>
            /// method.
            /// </summary>
            Accurate = 0x40000000
        }

        /// <summary>
        /// Creates a new random number distribution.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Initializes the distribution with a <i>p</i> = <i>1</i>,
        /// <i>q</i> = <i>1</i>, <i>displacement</i> = <i>0</i>, and <i>scale</i>
        /// = <i>1</i>. This is equivalent to
        /// <see cref="FloatRandomUniformDistribution">a uniform random 
        /// number distribution.</see>
        /// </para>
        /// </remarks>
        public FloatRandomBetaDistribution()
            : this(1, 1, 0, 1, GenerationMethod.Fast)
        {
        }

        /// <summary>
        /// Creates a new random number distribution.
        /// </summary>
        /// <overloads>
        /// <summary>
        /// Constructs a Beta random number distribution.
        /// </summary>
        /// </overloads>
        /// <param name="p">the <i>p</i> parameter</param>
        /// <param name="q">the <i>q</i> parameter</param>
        /// <param name="displacement">the displacement parameter</param>
        /// <param name="scale">the scale parameter</param>
        public FloatRandomBetaDistribution(float p, float q, float displacement, 
            float scale)
            : this(p, q, displacement, scale, GenerationMethod.Fast)
        {
        }

        /// <summary>
        /// Creates a new random number distribution.
        /// </summary>
        /// <overloads>
        /// <summary>
        /// Constructs a Beta random number distribution.
        /// </summary>
        /// </overloads>
        /// <param name="p">the <i>p</i> parameter</param>
        /// <param name="q">the <i>q</i> parameter</param>
        /// <param name="displacement">the displacement parameter</param>
        /// <param name="scale">the scale parameter</param>
        /// <param name="method">the method used to generate numbers</param>
        public FloatRandomBetaDistribution(float p, float q, float displacement,
            float scale, GenerationMethod method)
        {
            // p and q are each checked on their own so the message names the bad one. Zero is
            // rejected, and NaN passes the comparison.
            if (p <= 0)
                throw new InvalidArgumentException("p is less than or equal to 0.");

            // q has the same rule as p: it must be strictly greater than zero.
            if (q <= 0)
                throw new InvalidArgumentException("q is less than or equal to 0.");

            // Scale is the width of the support, running from displacement to displacement plus
            // scale. It must be positive, otherwise the interval would be empty or reversed.
            if (scale <= 0)
                throw new InvalidArgumentException("scale is less than or equal to 0.");

            // The defaults p = 1 and q = 1 with scale 1 pass all three checks and give values
            // spread across one unit from displacement.
            P = p;
            Q = q;
            Displacement = displacement;
            Scale = scale;
            // The Method value is not checked, and its integer form goes straight to the kernel.
            Method = method;
        }

        /// <summary>
        /// The <i>p</i> parameter for this distribution.
        /// </summary>
        public float P { get; internal set; }

        /// <summary>
        /// The <i>q</i> parameter for this distribution.
        /// </summary>
        public float Q { get; internal set; }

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
        /// point values with Beta random numbers.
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
            // This compares n + start with v.Length and nothing else; negative values, and an n +
            // start that wraps past int.MaxValue, are not caught.
            if (n + start > v.Length)
                throw new InvalidArgumentException("n + start exceeds the length of v.");

            // All parameters are floats, matching the single precision kernel; the order P, Q,
            // Displacement, Scale must match the kernel's parameter order.
            Int32 result = NMathKernel.RandGenKernel.FloatBeta((int)Method, 
                stream.NativeStream, n, start, v,
                P, Q, Displacement, Scale);

            // Ignoring Int32 result
        }

        /// <summary>
        /// Fills a range of a <see cref="FloatVector"/> with Beta random 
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
            // The kernel writes n float values in a contiguous run, so only stride 1 vectors are
            // accepted.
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
            // Clone rebuilds through the validating constructor with the same five values, Method
            // included.
            return new FloatRandomBetaDistribution(P, Q, Displacement, Scale, 
                Method);
        }
    }
}
