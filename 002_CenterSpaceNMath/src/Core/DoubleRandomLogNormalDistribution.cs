using System;

namespace CenterSpace.NMath.Core
{
    /// <summary>
    /// Provides Log-Normal distribution number generator.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The log-normal distribution with parameters <i>mean</i> = <i>m</i>,
    /// <i>sigma</i> = <i>s</i>, <i>displacement</i> = <i>a</i> and
    /// <i>scale</i> = <i>b</i> has cumulative distribution function
    /// </para>
    /// <para>
    /// <img alt="f(x) = 1/o(x - a) * 1/sqrt(2 pi) * exp(-(log(x - a) - m)^2 / 2 s^2)" 
    /// src="lognormalpdf.gif" />
    /// </para>
    /// <para>
    /// where <i>0</i> &lt; <i>x</i> &lt; <i>inf</i>, <i>-inf</i> &lt; <i>m</i>
    /// &lt; <i>inf</i>, <i>s</i> &gt; 0, <i>-inf</i> &lt; a &lt; <i>inf</i>
    /// and <i>b</i> &gt; 0.
    /// </para>
    /// <para>
    /// If you need to generate many random numbers, first create the
    /// appropriate distribution to avoid recalculating the normalization each time a
    /// number is generated. For example, to generate 100 Log-Normal random numbers
    /// with <i>mean</i> = <i>0</i>, <i>sigma</i> = <i>1</i>,
    /// <i>displacement</i> = <i>0</i>, and <i>scale</i> = <i>2.0</i>, you can do
    /// </para>
    /// <code>
    /// RandomNumberStream stream =
    ///    RandomNumberStream.Create( RandGenMethod.WELL512 );
    /// DoubleRandomLogNormalDistribution dist =
    ///    new DoubleRandomLogNormalDistribution( mean, sigma,
    ///        displacement, scale );
    /// double[] v = new double[100];
    /// stream.Fill( dist, v );
    /// </code>
    /// </remarks>    
    /// <seealso cref="IRandomNumberStream"/>
    /// <seealso cref="IRandomNumberDistribution&lt;T&gt;"/>    
    public class DoubleRandomLogNormalDistribution : IRandomNumberDistribution<double>,
        ICloneable
    {
        /// <summary>
        /// Specifies the method used for generating Log-Normal distributed numbers.
        /// </summary>
        /// <remarks>
        /// <para>
        /// In our tests Method=Fast took around 13ns per number,
        /// while Method=Accurate can take over 500ns per number, on a 2.8GHz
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
            /// Generate a log-normal random variate using a faster, but less accurate
            /// method.
            /// </summary>
            Fast = 0,
            /// <summary>
            /// Generate a log-normal random variate using a slower, but more accurate
            /// method.
            /// </summary>
            Accurate = 0x40000000
        }

        /// <summary>
        /// Creates a new random number distribution.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Initializes the distribution with <i>mean</i> = <i>0</i>,
        /// <i>sigma</i> = <i>1</i>, <i>displacement</i> = <i>0</i>, and
        /// <i>scale</i> = <i>1</i>.
        /// </para>
        /// </remarks>
        public DoubleRandomLogNormalDistribution()
            : this(0, 1, 0, 1, GenerationMethod.Fast)
        {
        }

        /// <summary>
        /// Creates a new random number distribution.
        /// </summary>
        /// <overloads>
        /// <summary>
        /// Constructs a log-normal random number distribution.
        /// </summary>
        /// </overloads>
        /// <param name="mean">
        /// the mean parameter of the distribution
        /// </param>
        /// <param name="sigma">the sigma parameter of the distribution</param>
        /// <param name="displacement">the displacement parameter</param>
        /// <param name="scale">the scale parameter</param>
        public DoubleRandomLogNormalDistribution(double mean, double sigma,
            double displacement, double scale)
            : this(mean, sigma, displacement, scale, GenerationMethod.Fast)
        {
        }

        /// <summary>
        /// Creates a new random number distribution.
        /// </summary>
        /// <overloads>
        /// <summary>
        /// Constructs a log-normal random number distribution.
        /// </summary>
        /// </overloads>
        /// <param name="mean">
        /// the mean parameter of the distribution
        /// </param>
        /// <param name="sigma">the sigma parameter of the distribution</param>
        /// <param name="displacement">the displacement parameter</param>
        /// <param name="scale">the scale parameter</param>
        /// <param name="method">the method used to generate numbers</param>
        public DoubleRandomLogNormalDistribution(double mean, double sigma,
            double displacement, double scale, GenerationMethod method)
        {
            // Sigma must be positive, since it is the spread of the underlying normal; zero would
            // collapse every draw to one value. NaN is not caught by this comparison.
            if (sigma <= 0)
                throw new InvalidArgumentException("sigma is less than or equal to 0.");

            // Scale is checked after sigma, so when both are invalid the message names sigma.
            if (scale <= 0)
                throw new InvalidArgumentException("scale is less than or equal to 0.");

            // Mean and displacement accept any double, so only sigma and scale are constrained.
            Mean = mean;
            Sigma = sigma;
            Displacement = displacement;
            Scale = scale;
            // Method is stored unchecked; any int cast to GenerationMethod, not only Fast or
            // Accurate, reaches the kernel as is.
            Method = method;
        }

        /// <summary>
        /// The mean parameter for this distribution.
        /// </summary>
        public double Mean { get; internal set; }

        /// <summary>
        /// The sigma parameter for this distribution.
        /// </summary>
        public double Sigma { get; internal set; }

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
        /// point values with Log-Normal random numbers.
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
            // Only n + start against the length is tested; negative values, and an n + start that
            // overflows int, pass this check.
            if (n + start > v.Length)
                throw new InvalidArgumentException("n + start exceeds the length of v.");

            // The enum value itself is the method code for the kernel: Fast sends 0 and Accurate
            // sends 0x40000000. Renumbering the enum would change what the kernel receives.
            Int32 result = NMathKernel.RandGenKernel.DoubleLognormal((int)Method,
                stream.NativeStream, n, start, v, Mean, Sigma, Displacement, Scale);

            // Ignoring Int32 result
        }

        /// <summary>
        /// Fills a range of a <see cref="DoubleVector"/> with Log-Normal 
        /// random numbers.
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
        /// <seealso cref="RandomNumberStream"/>
        public unsafe void Fill(RandomNumberStream stream, DoubleVector v, int start,
            int n)
        {
            // A stride of 1 is required because the kernel writes n adjacent elements starting at
            // the computed index.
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
            // Method is copied along with the four numbers, so a clone draws by the same method as
            // the source.
            return new DoubleRandomLogNormalDistribution(Mean, Sigma,
                Displacement, Scale, Method);
        }
    }
}
