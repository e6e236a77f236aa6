using System;

namespace CenterSpace.NMath.Core
{
    /// <summary>
    /// Random number distribution generating normal (Gaussian) deviates.
    /// </summary>
    /// <remarks>
    /// The normal distribution is:
    /// <code format="latex">
    //     p_{\mu, \sigma}(x) = \frac{1}{\sqrt{2\pi} \sigma} e^{-(x - \mu)^2/2\sigma^2}
    // </code>
    /// <para>
    /// Three methods are provided, BoxMuller, BoxMuller2, and
    /// InverseCumulativeDistribution. The default method is BoxMuller, which is
    /// more resilient to correlations in the underlying random number generator.
    /// </para>
    /// </remarks>
    public class FloatRandomGaussianDistribution : IRandomNumberDistribution<float>, ICloneable
    {
        #region Enums

        /// <summary>
        ///  Algoritm enumeration for normally distributed random numbers.
        /// </summary>
        public enum GenerationMethod
        {
            /// <summary>
            /// Box-Muller algorithm.
            /// </summary>
            BoxMuller,

            /// <summary>
            /// Box-Muller algorithm, 2.
            /// </summary>
            BoxMuller2,

            /// <summary>
            /// Inverse cumulative distribution function.
            /// </summary>
            InverseCumulativeDistribution
        };

        #endregion Enums


        #region Constructors

        /// <summary>
        /// Unit normal distribution.
        /// </summary>
        public FloatRandomGaussianDistribution()
           : this(0.0F, 1.0F, GenerationMethod.BoxMuller)
        {
        }

        /// <summary>
        /// <code format="latex">
        //     p_{\mu, \sigma}(x) = \frac{1}{\sqrt{2\pi} \sigma} e^{-(x - \mu)^2/2\sigma^2}
        // </code>
        /// </summary>
        /// <param name="mean">Distribution mean.</param>
        /// <param name="sigma">Distribution sigma (standard deviation).</param>
        public FloatRandomGaussianDistribution(float mean, float sigma)
           : this(mean, sigma, GenerationMethod.BoxMuller)
        {
        }

        /// <summary>
        /// <code format="latex">
        //     p_{\mu, \sigma}(x) = \frac{1}{\sqrt{2\pi} \sigma} e^{-(x - \mu)^2/2\sigma^2}
        // </code>
        /// </summary>
        /// <param name="mean">Distribution mean.</param>
        /// <param name="sigma">Distribution sigma (standard deviation).</param>
        /// <param name="method">The generation method</param>
        public FloatRandomGaussianDistribution(float mean, float sigma, GenerationMethod method)
        {
            // Zero and negative sigma are rejected; NaN compares false with everything, so a NaN
            // sigma passes this check.
            if (sigma <= 0.0F)
            {
                throw new InvalidArgumentException("Sigma must be positive");
            }
            // The setters are internal, so outside the assembly these values are fixed after
            // construction and the sigma check above holds for them.
            Mean = mean;
            Sigma = sigma;
            Method = method;
        }

        #endregion Constructors


        #region Members

        float mean_;
        float sigma_;
        GenerationMethod method_;

        /// <summary>
        /// The distribution mean.
        /// </summary>
        public float Mean
        {
            get { return mean_; }
            internal set
            {
                mean_ = value;
            }
        }

        /// <summary>
        /// The distribution sigma (standard deviation).
        /// </summary>
        public float Sigma
        {
            get { return sigma_; }
            internal set
            {
                sigma_ = value;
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
        /// Fills an array v with single precision floating-point normally distributed
        /// random numbers, using n random number starting at start.
        /// </summary>
        /// <param name="stream">Random number stream to use.</param>
        /// <param name="v">Array to fill.</param>
        /// <param name="start">Starting index.</param>
        /// <param name="n">Number of random numbers to use.</param>
        public void Fill(RandomNumberStream stream, float[] v, int start, int n)
        {
            // This checks only the upper bound. A negative start or n is not caught here, and n +
            // start can overflow int for very large arguments and slip past the test.
            if (n + start > v.Length)
            {
                throw new InvalidArgumentException("Array v is too small to hold n random numbers.");
            }

            // Method is passed as its enum ordinal, so BoxMuller, BoxMuller2 and
            // InverseCumulativeDistribution map to 0, 1 and 2; reordering the enum changes the
            // method the kernel receives. The return code is stored but never checked, so kernel
            // failures are not reported.
            int retCode = NMathKernel.RandGenKernel.FloatGaussian((int)Method, stream.NativeStream, n, start, v, Mean, Sigma);
        }

        /// <summary>
        /// Fills a vector with single precision floating-point normally distributed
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
            // The kernel writes n contiguous floats, so a vector with any other stride would get
            // values written over elements it does not own.
            if (v.Stride != 1)
            {
                throw new InvalidArgumentException("Vector must have a stride of one.");
            }

            // The start index is moved into the backing array. For example, Offset 10 with start 5
            // fills Data[15] onward, and the length check in the array overload is done against
            // the whole backing array, not the vector.
            Fill(stream, v.DataBlock.Data, v.DataBlock.Offset + start, n);
        }

        #endregion Public Methods


        #region cloneable interface

        /// <summary>
        /// Makes a deep copy of the RandGenGaussian class.
        /// </summary>
        /// <returns>A deep copy of the RandGenGaussian as an object.</returns>
        public object Clone()
        {
            // The copy goes back through the validating constructor; it holds only three value
            // fields, so nothing is shared with the original.
            return new FloatRandomGaussianDistribution(Mean, Sigma, Method);
        }

        #endregion
    }
}
