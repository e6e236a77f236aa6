using System;

namespace CenterSpace.NMath.Core
{
    /// <summary>
    /// Random number distribution generating lognormal deviates.
    /// </summary>
    /// <remarks>
    /// Generates lognormal random numbers using the distribution:
    /// <code format="latex">
    ///    x = da + b e^{y\sigma + \mu}
    /// </code>
    /// where y is distributed according to a Normal Gaussian distribution
    /// with mean <m>\mu</m> and sigma <m>sigma</m>, and a and b are real
    /// constants.
    /// </remarks>
    public class FloatRandomLogNormalDistribution : IRandomNumberDistribution<float>, ICloneable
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
        /// Constructs a lognormal random number generator.
        /// </summary>
        ///  <remarks>
        /// Generates lognormal random numbers using the distribution:
        /// <code format="latex">
        ///    x = da + b e^{y\sigma + \mu}
        /// </code>
        /// where y is distributed according to a Normal Gaussian distribution with
        /// mean <m>\mu</m> and sigma <m>sigma</m>, and a and b are real constants.
        /// </remarks>
        public FloatRandomLogNormalDistribution()
           : this(0.0F, 1.0F, 0.0F, 1.0F, GenerationMethod.Fast)
        {
        }

        /// <summary>
        /// Constructs a lognormal random number generator.
        /// </summary>
        ///  <remarks>
        /// Generates lognormal random numbers using the distribution:
        /// <code format="latex">
        ///    x = da + b e^{y\sigma + \mu}
        /// </code>
        /// where y is distributed according to a Normal Gaussian distribution with
        /// mean <m>\mu</m> and sigma <m>sigma</m>, and a and b are real constants.
        /// </remarks>
        /// <param name="displacement">x value offset.</param>
        /// <param name="scale">x value scaling.</param>
        /// <param name="mean">Gaussian mean</param>
        /// <param name="sigma">Gaussian sigma</param>
        public FloatRandomLogNormalDistribution(float mean, float sigma, float displacement, float scale)
           : this(mean, sigma, displacement, scale, GenerationMethod.Fast)
        {
        }

        /// <summary>
        /// Constructs a lognormal random number generator.
        /// </summary>
        ///  <remarks>
        /// Generates lognormal random numbers using the distribution:
        /// <code format="latex">
        ///    x = da + b e^{y\sigma + \mu}
        /// </code>
        /// where y is distributed according to a Normal Gaussian distribution with
        /// mean <m>\mu</m> and sigma <m>sigma</m>, and a and b are real constants.
        /// </remarks>
        /// <param name="displacement">x value offset.</param>
        /// <param name="scale">x value scaling.</param>
        /// <param name="mean">Gaussian mean</param>
        /// <param name="sigma">Gaussian sigma</param>
        /// <param name="method">Generation method</param>
        public FloatRandomLogNormalDistribution(float mean, float sigma, float displacement, float scale, GenerationMethod method)
        {
            // Both sigma, the width of the underlying normal, and scale, the multiplier on the
            // exponential, must be positive. Displacement and mean may be anything.
            if (sigma <= 0.0F)
            {
                // Sigma is checked before scale, so when both are invalid the sigma message is the
                // one reported.
                throw new InvalidArgumentException("Sigma must be positive.");
            }
            if (scale <= 0.0F)
            {
                throw new InvalidArgumentException("Scale must be positive.");
            }
            Mean = mean;
            Sigma = sigma;
            Displacement = displacement;
            Scale = scale;
            Method = method;
        }

        #endregion Constructors


        #region Members

        /// <summary>
        /// In the formula x = a + b e^{y sigma + mu}, mean and sigma describe the normal variable
        /// y, displacement is a and scale is b.
        /// </summary>
        float mean_;
        float sigma_;
        float displacement_;
        float scale_;
        GenerationMethod method_;

        /// <summary>
        /// Gaussian mean.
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
        /// Gaussian sigma.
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
        /// x value offset.
        /// </summary>
        public float Displacement
        {
            get { return displacement_; }
            internal set
            {
                displacement_ = value;
            }
        }

        /// <summary>
        /// x value scaling.
        /// </summary>
        public float Scale
        {
            get { return scale_; }
            internal set
            {
                scale_ = value;
            }
        }

        /// <summary>
        /// Generation method.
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
        /// Fills an array v with single precision floating-point lognmally distributed
        /// random numbers, using n random number starting at start.
        /// </summary>
        /// <param name="stream">Random number stream to use.</param>
        /// <param name="v">Array to fill.</param>
        /// <param name="start">Starting index.</param>
        /// <param name="n">Number of random numbers to use.</param>
        public void Fill(RandomNumberStream stream, float[] v, int start, int n)
        {
            // This checks only that the filled range ends inside the array; it does not catch a
            // negative start or n.
            if (n + start > v.Length)
            {
                throw new InvalidArgumentException("Array v is too small to hold n random numbers.");
            }

            // The enum value is passed through unchanged: Fast is 0 and Accurate is 0x40000000,
            // which appears to act as a flag bit. The argument order is mean, sigma, displacement,
            // scale, and it must match the kernel signature. The return code is ignored.
            int retCode = NMathKernel.RandGenKernel.FloatLognormal((int)Method, stream.NativeStream, n, start, v,
                Mean,
                Sigma,
                Displacement,
                Scale);
        }

        /// <summary>
        /// Fills a vector with single precision floating-point lognmally distributed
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
            // The kernel writes n contiguous floats, so only vectors with stride one can be filled
            // safely.
            if (v.Stride != 1)
            {
                throw new InvalidArgumentException("Vector must have a stride of one.");
            }

            // The vector start is shifted by the data block offset. For example, Offset 3 with
            // start 2 writes from Data[5] onward.
            Fill(stream, v.DataBlock.Data, v.DataBlock.Offset + start, n);
        }

        #endregion Public Methods


        #region cloneable interface

        /// <summary>
        /// Makes a deep copy of the RandGenLognormal class.
        /// </summary>
        /// <returns>A deep copy of the RandGenLognormal as an object.</returns>
        public object Clone()
        {
            // The arguments are passed in constructor order, mean first, which differs from the
            // displacement-and-scale order used in the doc text. Swapping them would still
            // compile.
            return new FloatRandomLogNormalDistribution(Mean,
                  Sigma,
                  Displacement,
                  Scale,
                  Method);
        }

        #endregion
    }
}
