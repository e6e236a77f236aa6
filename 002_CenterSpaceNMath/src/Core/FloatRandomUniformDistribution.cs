using System;

namespace CenterSpace.NMath.Core
{
    /// <summary>
    /// Random number distribution generating uniformly distributed deviates.
    /// </summary>
    /// <remarks>
    /// A uniform distribution has the form:
    /// <code format="latex">
    ///	p(x) = \left\{\begin{array}{ll}
    /// 1 & a \le x < b, \\
    /// 0 & \mbox{otherwise},
    /// \end{array}\right.
    /// </code>
    /// </remarks>
    public class FloatRandomUniformDistribution : IRandomNumberDistribution<float>, ICloneable
    {
        #region Enums

        /// <summary>
        /// Generation methods.
        /// </summary>
        public enum GenerationMethod
        {
            /// <summary>
            /// Fast method.
            /// </summary>
            Fast = 0,

            /// <summary>
            /// Accurate method.
            /// </summary>
            Accurate = 0x40000000
        };

        #endregion Enums


        #region Constructors

        /// <summary>
        /// Unit uniform distribution.
        /// </summary>
        public FloatRandomUniformDistribution()
           : this(0.0F, 1.0F, GenerationMethod.Fast)
        {
        }

        /// <summary>
        /// <code format="latex">
        ///	p(x) = \left\{\begin{array}{ll}
        /// 1 & a \le x < b, \\
        /// 0 & \mbox{otherwise},
        /// \end{array}\right.
        /// </code>
        /// </summary>
        /// <param name="lower">Lower limit, a.</param>
        /// <param name="upper">Upper limit, b.</param>
        public FloatRandomUniformDistribution(float lower, float upper)
           : this(lower, upper, GenerationMethod.Fast)
        {
        }

        /// <summary>
        /// <code format="latex">
        ///	p(x) = \left\{\begin{array}{ll}
        /// 1 & a \le x < b, \\
        /// 0 & \mbox{otherwise},
        /// \end{array}\right.
        /// </code>
        /// </summary>
        /// <param name="lower">Lower limit, a.</param>
        /// <param name="upper">Upper limit, b.</param>
        /// <param name="method">Generation method.</param>
        public FloatRandomUniformDistribution(float lower, float upper, GenerationMethod method)
        {
            // SetRange runs the validation and may swap the arguments, so lower greater than upper
            // is accepted and reordered.
            SetRange(lower, upper);
            Method = method;
        }

        #endregion Constructors


        #region Members

        float lower_;
        float upper_;
        GenerationMethod method_;

        /// <summary>
        /// The lower limit.
        /// </summary>
        public float Lower
        {
            get { return lower_; }
            internal set
            {
                lower_ = value;
            }
        }

        /// <summary>
        /// The upper limit.
        /// </summary>
        public float Upper
        {
            get { return upper_; }
            internal set
            {
                upper_ = value;
            }
        }

        /// <summary>
        /// The generation method.
        /// </summary>
        public GenerationMethod Method
        {
            get { return method_; }
            internal set
            {
                method_ = value;
            }
        }

        #endregion Members


        #region Public Methods

        /// <summary>
        /// Fills an array v with single precision floating-point uniformly distributed
        /// random numbers, using n random number starting at start.
        /// </summary>
        /// <param name="stream">Random number stream to use.</param>
        /// <param name="v">Array to fill.</param>
        /// <param name="start">Starting index.</param>
        /// <param name="n">Number of random numbers to use.</param>
        public void Fill(RandomNumberStream stream, float[] v, int start, int n)
        {
            // The array must hold start + n elements; a negative start or n is not checked here.
            if (n + start > v.Length)
            {
                throw new InvalidArgumentException("Array v is too small to hold n random numbers.");
            }

            // Method goes to the kernel as its integer value: 0 for Fast, 0x40000000 for Accurate.
            // The return code is discarded.
            int retCode = NMathKernel.RandGenKernel.FloatUniform((int)Method, stream.NativeStream, n, start, v, Lower, Upper);
        }

        /// <summary>
        /// Fills a vector with single precision floating-point uniformly distributed
        /// random numbers, using n random number starting at start.
        /// </summary>
        /// <param name="stream">Random number stream to use.</param>
        /// <param name="v">Array to fill.</param>
        /// <param name="start">Starting index.</param>
        /// <param name="n">Number of random numbers to use.</param>
        /// <remarks>
        /// Vector must have stride one.
        /// </remarks>
        public void Fill(RandomNumberStream stream, FloatVector v, int start, int n)
        {
            // Only contiguous storage can be filled, because the kernel writes n packed floats.
            if (v.Stride != 1)
            {
                throw new InvalidArgumentException("Vector must have a stride of one.");
            }

            // Start is relative to the vector and becomes an absolute index once the block offset
            // is added.
            Fill(stream, v.DataBlock.Data, v.DataBlock.Offset + start, n);
        }

        /// <summary>
        /// Set the range over which the uniform distribution takes values.
        /// </summary>
        /// <param name="lower">Lower limit, a.</param>
        /// <param name="upper">Upper limit, b.</param>
        public void SetRange(float lower, float upper)
        {
            // Equal limits are rejected, so the interval always has a nonzero width. NaN against
            // any value compares as unequal, so a NaN limit gets through.
            if (lower.CompareTo(upper) == 0)
            {
                throw new InvalidArgumentException("The difference between the upper and lower limits must be non-zero.");
            }

            // The limits are ordered so that Lower < Upper. For example, SetRange(5, 2) stores
            // Lower 2 and Upper 5.
            Lower = lower.CompareTo(upper) < 0 ? lower : upper;
            // The same comparison is made again, so the two assignments always agree; reusing the
            // already updated Lower would break this.
            Upper = lower.CompareTo(upper) < 0 ? upper : lower;
        }

        #endregion Public Methods


        #region cloneable interface

        /// <summary>
        /// Makes a deep copy of the RandGenUniform class.
        /// </summary>
        /// <returns>A deep copy of the RandGenUniform as an object.</returns>
        public object Clone()
        {
            // The constructor reruns SetRange, but the limits are already ordered and distinct, so
            // they are copied unchanged.
            return new FloatRandomUniformDistribution(Lower, Upper, Method);
        }

        #endregion
    }
}
