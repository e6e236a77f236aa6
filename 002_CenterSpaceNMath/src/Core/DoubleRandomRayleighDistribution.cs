using System;

namespace CenterSpace.NMath.Core
{
    /// <summary>
    /// Provides Rayleigh distribution number generator.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The Rayleigh distribution with parameters <i>displacement</i> = <i>d</i> and
    /// <i>scale</i> = <i>s</i> has cumulative distribution function
    /// </para>
    /// <para>
    /// <img alt="f(x) = (z/s^2) * exp(-x^2/(2 s^2)), z = x - d" 
    /// src="raleighpdf.gif" />
    /// </para>
    /// <para>
    /// where <i>-inf</i> &lt; <i>d</i> &lt; <i>inf</i>, <i>0</i> &gt; <i>x</i>
    /// &gt; <i>inf</i> and <i>0</i> &gt; <i>s</i> &gt; <i>inf</i>.  
    /// </para>
    /// <para>
    /// If you need to generate many random numbers, first create the
    /// appropriate distribution to avoid recalculating the normalization each time a
    /// number is generated. For example, to generate 100 Rayleigh random numbers with
    /// <i>displacement</i> = <i>0.5</i> and <i>scale</i> = <i>2.0</i> you can do
    /// </para>
    /// <code>
    /// RandomNumberStream stream =
    ///    RandomNumberStream.Create( RandGenMethod.WELL512 );
    /// DoubleRandomRayleighDistribution dist =
    ///    new DoubleRandomRayleighDistribution( displacement, scale );
    /// double[] v = new double[100];
    /// stream.Fill( dist, v );
    /// </code>
    /// </remarks>    
    /// <seealso cref="IRandomNumberStream"/>
    /// <seealso cref="IRandomNumberDistribution&lt;T&gt;"/>    
    public class DoubleRandomRayleighDistribution : IRandomNumberDistribution<double>,
        ICloneable
    {
        /// <summary>
        /// Specifies the method used for generating Rayleigh distributed numbers.
        /// </summary>
        /// <remarks>
        /// <para>
        /// In our tests Method=Fast took around 11ns per number,
        /// while Method=Accurate can take over 35ns per number, on a 2.8GHz
        /// Pentium IV desktop PC.
        /// </para>
        /// </remarks>
        /// <seealso cref="RandomNumberStream"/>
        public enum GenerationMethod
        {
            /// <summary>
            /// Generate a Rayleigh random variate using a faster, but less accurate
            /// method.
            /// </summary>
            Fast = 0,
            /// <summary>
            /// Generate a Rayleigh random variate using a slower, but more accurate
            /// method.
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
        public DoubleRandomRayleighDistribution()
            : this(0, 1, GenerationMethod.Fast)
        {
        }

        /// <summary>
        /// Creates a new random number distribution.
        /// </summary>
        /// <overloads>
        /// <summary>
        /// Constructs a Rayleigh random number distribution.
        /// </summary>
        /// </overloads>
        /// <param name="displacement">
        /// the displacement (shift) parameter of the distribution
        /// </param>
        /// <param name="scale">the scale parameter</param>
        public DoubleRandomRayleighDistribution(double displacement, double scale)
            : this(displacement, scale, GenerationMethod.Fast)
        {
        }

        /// <summary>
        /// Creates a new random number distribution.
        /// </summary>
        /// <overloads>
        /// <summary>
        /// Constructs a Rayleigh random number distribution.
        /// </summary>
        /// </overloads>
        /// <param name="displacement">
        /// the displacement (shift) parameter of the distribution
        /// </param>
        /// <param name="scale">the scale parameter</param>
        /// <param name="method">the method used to generate numbers</param>
        public DoubleRandomRayleighDistribution(double displacement, double scale,
            GenerationMethod method)
        {
            // Zero or negative scale is rejected before any state is set. NaN fails the comparison
            // and is accepted.
            if (scale <= 0)
                throw new InvalidArgumentException("scale is less than or equal to 0.");

            // Displacement is the shift and accepts any double unchecked.
            Displacement = displacement;
            Scale = scale;
            // Method is stored without range checking; its integer value goes directly to the
            // kernel.
            Method = method;
        }

        /// <summary>
        /// The displacement (shift) parameter for this distribution.
        /// </summary>
        public double Displacement { get; internal set; }

        /// <summary>
        /// The scale parameter for this distribution.
        /// </summary>
        public double Scale { get; internal set; }

        /// <summary>
        /// The method parameter for this distribution.
        /// </summary>
        public GenerationMethod Method { get; internal set; }

        /// <summary>
        /// Fills a range of an array of double precision floating
        /// point values with Rayleigh random numbers.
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
        public unsafe void Fill(RandomNumberStream stream, Double[] v, int start,
            int n)
        {
            // Only the upper bound is enforced. With v.Length 50, start 45 and n 5 are accepted; n
            // 6 throws. Negative inputs and an int overflow of n + start are not caught.
            if (n + start > v.Length)
                throw new InvalidArgumentException("n + start exceeds the length of v.");

            // The kernel's int return value is not read here. The cast passes Fast as 0 and
            // Accurate as 0x40000000.
            NMathKernel.RandGenKernel.DoubleRayleigh((int)Method, stream.NativeStream,
                n, start, v, Displacement, Scale);
        }

        /// <summary>
        /// Fills a range of a <see cref="DoubleVector"/> with Rayleigh random numbers.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The strided range of the <see cref="DoubleVector"/> starts at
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
        /// The starting index of the <see cref="DoubleVector"/> to fill.
        /// </param>
        /// <param name="n">
        /// The number of values in the <see cref="DoubleVector"/> to fill.
        /// </param>
        /// <seealso cref="RandomNumberStream"/>.
        public unsafe void Fill(RandomNumberStream stream, DoubleVector v, int start,
            int n)
        {
            // Strided vectors are refused because the kernel fills n contiguous elements from the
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
            // The clone keeps Method, so it uses the same generation path as the original.
            return new DoubleRandomRayleighDistribution(Displacement, Scale,
               Method);
        }
    }
}
