using System;

namespace CenterSpace.NMath.Core
{
    /// <summary>
    /// Provides Weibull distribution number generator.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The Weibull distribution with parameters <i>shape</i> = <i>a</i>,
    /// <i>displacement</i> = <i>d</i>, and <i>scale</i> = <i>s</i> has cumulative
    /// distribution function
    /// </para>
    /// <para>
    /// <img alt="f(x) = (abs(a) / s) * (z^(a-1)) * exp(-(z^a)/s), z = (x - d)/s" 
    /// src="weibullpdf.gif" />
    /// </para>
    /// <para>
    /// where <i>-inf</i> &lt; <i>a</i> &lt; <i>inf</i>, <i>-inf</i> &lt; <i>d</i>
    /// &lt; <i>inf</i>, <i>d</i> &lt; <i>x</i> &lt; <i>inf</i> and <i>s</i> &gt; 0.
    /// </para>
    /// <para>
    /// If you need to generate many random numbers, first create the
    /// appropriate distribution to avoid recalculating the normalization each time a
    /// number is generated. For example, to generate 100 Weibull random numbers with
    /// <i>shape</i> = <i>0.5</i>, <i>displacement</i> = <i>2.0</i>, and
    /// <i>Scale</i> = <i>3.0</i> you can do
    /// </para>
    /// <code>
    /// RandomNumberStream stream =
    ///    RandomNumberStream.Create( RandGenMethod.WELL512 );
    /// DoubleRandomWeibullDistribution dist =
    ///    new DoubleRandomWeibullDistribution( shape, displacement, scale );
    /// double[] v = new double[100];
    /// stream.Fill( dist, v );
    /// </code>
    /// </remarks>    
    /// <seealso cref="IRandomNumberStream"/>
    /// <seealso cref="IRandomNumberDistribution&lt;T&gt;"/>    
    public class DoubleRandomWeibullDistribution : IRandomNumberDistribution<double>,
        ICloneable
    {
        /// <summary>
        /// Specifies the method used for generating Weibull distributed numbers.
        /// </summary>
        /// <remarks>
        /// <para>
        /// In our tests Method=Fast took around 11ns per number,
        /// while Method=Accurate can take over 60ns per number, on a 2.8GHz
        /// Pentium IV desktop PC.
        /// </para>
        /// </remarks>
        /// <seealso cref="RandomNumberStream"/>
        public enum GenerationMethod
        {
            /// <summary>
            /// Generate a Weibull random variate using a faster, but less accurate
            /// method.
            /// </summary>
            Fast = 0,
            /// <summary>
            /// Generate a Weibull random variate using a slower, but more accurate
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
        public DoubleRandomWeibullDistribution()
            : this(1, 0, 1, GenerationMethod.Fast)
        {
        }

        /// <summary>
        /// Creates a new random number distribution.
        /// </summary>
        /// <overloads>
        /// <summary>
        /// Constructs a Weibull random number distribution.
        /// </summary>
        /// </overloads>
        /// <param name="shape">the shape parameter of the distribution</param>
        /// <param name="displacement">the displacement parameter</param>
        /// <param name="scale">the scale parameter</param>
        public DoubleRandomWeibullDistribution(double shape, double displacement, 
            double scale)
            : this(shape, displacement, scale, GenerationMethod.Fast)
        {
        }

        /// <summary>
        /// Creates a new random number distribution.
        /// </summary>
        /// <overloads>
        /// <summary>
        /// Constructs a Weibull random number distribution.
        /// </summary>
        /// </overloads>
        /// <param name="shape">the shape parameter of the distribution</param>
        /// <param name="displacement">the displacement parameter</param>
        /// <param name="scale">the scale parameter</param>
        /// <param name="method">the method used to generate numbers</param>
        public DoubleRandomWeibullDistribution(double shape, double displacement,
            double scale, GenerationMethod method)
        {
            // Shape must be strictly positive even though the class remarks show a wider range.
            // This check is what the code enforces, and NaN slips past it.
            if (shape <= 0)
                throw new InvalidArgumentException(
                    "shape is less than or equal to 0.");

            // Scale is checked after shape, so a call where both are invalid reports the shape
            // error.
            if (scale <= 0)
                throw new InvalidArgumentException("scale is less than or equal to 0.");

            // The default constructor's shape 1 with scale 1 passes both checks.
            Shape = shape;
            Displacement = displacement;
            Scale = scale;
            // Method goes to the kernel unchecked, as its raw integer value.
            Method = method;
        }

        /// <summary>
        /// The shape parameter for this distribution.
        /// </summary>
        public double Shape { get; internal set; }

        /// <summary>
        /// The displacement parameter for this distribution.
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
        /// point values with Weibull random numbers.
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
        public unsafe void Fill(RandomNumberStream stream, Double[] v, int start,
            int n)
        {
            // Only the upper end of the range is checked; negative start or n, and an n + start
            // that overflows int, are not rejected here.
            if (n + start > v.Length)
                throw new InvalidArgumentException("n + start exceeds the length of v.");

            // The parameters are passed in the order shape, displacement, scale, matching this
            // method's argument order. Swapping them would compile without error, since all three
            // are doubles.
            Int32 result = NMathKernel.RandGenKernel.DoubleWeibull(
                (int)Method, stream.NativeStream, n, start, v, 
                Shape, Displacement, Scale);

            // Ignoring Int32 result
        }

        /// <summary>
        /// Fills a range of a <see cref="DoubleVector"/> with Weibull random numbers.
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
            // The contiguous-only rule follows from the kernel writing n elements back to back.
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
            // The clone copies all four values, including Method.
            return new DoubleRandomWeibullDistribution(Shape, Displacement, Scale, Method);
        }
    }
}
