using System;

namespace CenterSpace.NMath.Core
{
    /// <summary>
    /// Provides Laplace distribution number generator.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The Laplace distribution with parameters <i>mean</i> = <i>a</i>
    /// and <i>scale</i> = <i>b</i> has cumulative distribution function
    /// </para>
    /// <para>
    /// <img alt="U(x) = 1/2 + 1/2 * sign(x-a) * (1 - exp(-abs(x-a)/b)))" 
    /// src="laplacecdf.gif" />
    /// </para>
    /// <para>
    /// where <i>-inf</i> &lt; <i>x</i> &lt; <i>inf</i>, <i>-inf</i> &lt; <i>a</i>
    /// &lt; <i>inf</i> and <i>b</i> &gt; 0.
    /// </para>
    /// <para>
    /// If you're going to generate many random numbers, first create the
    /// appropriate distribution to avoid recalculating the normalization each time a
    /// number is generated. For example, to generate 100 Laplace random numbers with
    /// <i>mean</i> = <i>0.5</i> and <i>scale</i> = <i>2.0</i> you can do
    /// </para>
    /// <code>
    /// RandomNumberStream stream =
    ///    RandomNumberStream.Create( RandGenMethod.WELL512 );
    /// DoubleRandomLaplaceDistribution dist =
    ///    new DoubleRandomLaplaceDistribution( mean, scale );
    /// double[] v = new double[100];
    /// stream.Fill( dist, v );
    /// </code>
    /// </remarks>    
    /// <seealso cref="IRandomNumberStream"/>
    /// <seealso cref="IRandomNumberDistribution&lt;T&gt;"/>    
    public class DoubleRandomLaplaceDistribution : IRandomNumberDistribution<double>,
    ICloneable
    {
        /// <summary>
        /// Creates a new random number distribution.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Initializes the distribution with <i>mean</i> = <i>0</i> and
        /// <i>scale</i> = <i>1</i>.
        /// </para>
        /// </remarks>
        public DoubleRandomLaplaceDistribution()
            : this(0, 1)
        {
        }

        /// <summary>
        /// Creates a new random number distribution.
        /// </summary>
        /// <overloads>
        /// <summary>
        /// Constructs a Laplace random number distribution.
        /// </summary>
        /// </overloads>
        /// <param name="mean">
        /// the mean parameter of the distribution
        /// </param>
        /// <param name="scale">the scale parameter</param>
        public DoubleRandomLaplaceDistribution(double mean, double scale)
        {
            // As in the other distributions, zero and negative scales are rejected before anything
            // is stored; NaN fails the comparison and passes.
            if (scale <= 0)
                throw new InvalidArgumentException("scale is less than or equal to 0.");

            // Mean is the centre of the distribution and accepts any double without checking.
            Mean = mean;
            // Scale is greater than zero here or NaN, as the kernel's spread parameter needs.
            Scale = scale;
        }

        /// <summary>
        /// The mean parameter for this distribution.
        /// </summary>
        public double Mean { get; internal set; }

        /// <summary>
        /// The scale parameter for this distribution.
        /// </summary>
        public double Scale { get; internal set; }

        /// <summary>
        /// Fills a range of an array of double precision floating
        /// point values with Laplace random numbers.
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
            // This bounds only the top end of the range. For an array of length 8, start 5 with n
            // 3 is allowed and start 5 with n 4 throws. Negative arguments and an int overflow in
            // n + start are not caught by this test.
            if (n + start > v.Length)
                throw new InvalidArgumentException("n + start exceeds the length of v.");

            // Method code 0 is fixed because the Laplace class has no GenerationMethod choice.
            // Each call consumes n values from the stream.
            Int32 result = NMathKernel.RandGenKernel.DoubleLaplace(0, stream.NativeStream,
                n, start, v, Mean, Scale);

            // Ignoring Int32 result
        }

        /// <summary>
        /// Fills a range of a <see cref="DoubleVector"/> with Laplace random numbers.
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
            // The kernel fills a contiguous run, so a vector with a stride other than 1 would be
            // written in the wrong places; such vectors are refused.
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
            // Rebuilding through the constructor repeats validation that already passed, so Clone
            // does not throw for an existing instance.
            return new DoubleRandomLaplaceDistribution(Mean, Scale);
        }
    }
}
