using System;

namespace CenterSpace.NMath.Core
{
    /// <summary>
    /// Provides Gumbel distribution number generator.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The Gumbel distribution with parameters <i>displacement</i> = <i>a</i>
    /// and <i>scale</i> = <i>b</i> has cumulative distribution function
    /// </para>
    /// <para>
    /// <img alt="F(x) = exp(-exp(-(x-a)/b))" src="gumbelcdf.gif" />
    /// </para>
    /// <para>
    /// where <i>-inf</i> &lt; <i>x</i> &lt; <i>inf</i>, <i>-inf</i> &lt; <i>a</i>
    /// &lt; <i>inf</i> and <i>b</i> &gt; 0.  <i>a</i> is also known as the modal value and
    /// <i>b</i> as the dispersion.
    /// </para>
    /// <para>
    /// If you're going to generate many random numbers, first create the
    /// appropriate distribution to avoid recalculating the normalization each time a
    /// number is generated. For example, to generate 100 Gumbel random numbers with
    /// <i>displacement</i> = <i>0.5</i> and <i>Scale</i> = <i>2.0</i> you can do
    /// </para>
    /// <code>
    /// RandomNumberStream stream =
    ///    RandomNumberStream.Create( RandGenMethod.WELL512 );
    /// DoubleRandomGumbelDistribution dist =
    ///    new DoubleRandomGumbelDistribution( displacement, scale );
    /// double[] v = new double[100];
    /// stream.Fill( dist, v );
    /// </code>
    /// </remarks>    
    /// <seealso cref="IRandomNumberStream"/>
    /// <seealso cref="IRandomNumberDistribution&lt;T&gt;"/>    
    public class DoubleRandomGumbelDistribution : IRandomNumberDistribution<double>, ICloneable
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
        public DoubleRandomGumbelDistribution()
            : this(0, 1)
        {
        }

        /// <summary>
        /// Creates a new random number distribution.
        /// </summary>
        /// <overloads>
        /// <summary>
        /// Constructs a Gumbel random number distribution.
        /// </summary>
        /// </overloads>
        /// <param name="displacement">
        /// the displacement (mode) parameter of the distribution
        /// </param>
        /// <param name="scale">the scale parameter</param>
        public DoubleRandomGumbelDistribution(double displacement, double scale)
        {
            // The check runs before any property is set, so a rejected scale never yields a
            // half-built object. Zero is rejected too, and so is a negative value; NaN fails the
            // comparison and is accepted.
            if (scale <= 0)
                throw new InvalidArgumentException("scale is less than or equal to 0.");

            // Displacement is taken as given with no range check, so any finite or infinite double
            // is stored.
            Displacement = displacement;
            // Scale is known here to be greater than zero or NaN, which keeps the width of the
            // distribution positive for the kernel.
            Scale = scale;
        }

        /// <summary>
        /// The displacement (mode) parameter for this distribution.
        /// </summary>
        public double Displacement { get; internal set; }

        /// <summary>
        /// The Scale parameter for this distribution.
        /// </summary>
        public double Scale { get; internal set; }

        /// <summary>
        /// Fills a range of an array of double precision floating
        /// point values with Gumbel random numbers.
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
            // Only the upper end is checked here. With v.Length 100, start 90 and n 10 the sum is
            // 100 and passes; n 11 fails. A negative start or n is not caught here, and n + start
            // can wrap past int.MaxValue to a negative sum that passes.
            if (n + start > v.Length)
                throw new InvalidArgumentException("n + start exceeds the length of v.");

            // The first argument, 0, picks the kernel's default method, since this class offers no
            // GenerationMethod. The stream's native state advances by n draws, so two calls on one
            // stream give different values.
            Int32 result = NMathKernel.RandGenKernel.DoubleGumbel(0,
                stream.NativeStream, n, start, v, Displacement, Scale);

            // Ignoring Int32 result
        }

        /// <summary>
        /// Fills a range of a <see cref="DoubleVector"/> with Gumbel random numbers.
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
            // The kernel writes n consecutive elements, so a strided vector would receive values
            // in the wrong slots; only stride 1 is accepted.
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
            // Passing through the constructor re-runs the scale check; the values already passed
            // it, so the copy cannot throw.
            return new DoubleRandomGumbelDistribution(Displacement, Scale);
        }
    }
}
