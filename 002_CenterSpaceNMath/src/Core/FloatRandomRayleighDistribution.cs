using System;

namespace CenterSpace.NMath.Core
{
    /// <summary>
    /// Random number distribution generating Rayleigh deviates.
    /// </summary>
    /// <remarks>
    /// The Rayleigh distribution has the form:
    /// <code format="latex">
    ///     p(x) = \frac{x - d}{2 s^2}  e^{-((x-d)/(2 s))^2}
    /// </code>
    /// </remarks>
    public class FloatRandomRayleighDistribution : IRandomNumberDistribution<float>, ICloneable
    {
        #region Enums

        /// <summary>
        /// Generation method.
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
        /// Rayleigh distribution.
        /// </summary>
        public FloatRandomRayleighDistribution()
            : this(0.0F, 1.0F, GenerationMethod.Fast)
        {
        }

        /// <summary>
        /// <code format="latex">
        ///	p(x) = \frac{x - d}{2 s^2} e^{-((x-d)/(2 s))^2}
        /// </code>
        /// </summary>
        /// <param name="displacement">Distribution x offset.</param>
        /// <param name="scale">Distribution x scaling.</param>
        public FloatRandomRayleighDistribution(float displacement, float scale)
           : this(displacement, scale, GenerationMethod.Fast)
        {
        }

        /// <summary>
        /// <code format="latex">
        ///	p(x) = \frac{x - d}{s^2} e^{-((x-d)/s)^2/2}
        /// </code>
        /// </summary>
        /// <param name="displacement">Distribution x offset.</param>
        /// <param name="scale">Distribution x scaling.</param>
        /// <param name="method">Generation method.</param>
        public FloatRandomRayleighDistribution(float displacement, float scale, GenerationMethod method)
        {
            // Only a positive scale is accepted; displacement shifts the support and may take any
            // value.
            if (scale <= 0.0F)
            {
                throw new InvalidArgumentException("Scale must be positive.");
            }
            // All three fields are assigned after the check, so an exception leaves nothing
            // half-initialised.
            Displacement = displacement;
            Scale = scale;
            Method = method;

        }
        #endregion Constructors


        #region Members

        float displacement_;
        float scale_;
        GenerationMethod method_;

        /// <summary>
        /// The distribution x offset.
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
        /// The distribution x scaling.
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
        /// Fills an array v with single precision floating-point Rayleigh distributed
        /// random numbers, using n random number starting at start.
        /// </summary>
        /// <param name="stream">Random number stream to use.</param>
        /// <param name="v">Array to fill.</param>
        /// <param name="start">Starting index.</param>
        /// <param name="n">Number of random numbers to use.</param>
        public void Fill(RandomNumberStream stream, float[] v, int start, int n)
        {
            // Only the upper bound is tested; negative start or n, and overflow of n + start, pass
            // this check.
            if (n + start > v.Length)
            {
                throw new InvalidArgumentException("Array v is too small to hold n random numbers.");
            }

            // Fast is passed as 0 and Accurate as the 0x40000000 bit value; the kernel reads the
            // method from this integer. The return code is not inspected.
            int retCode = NMathKernel.RandGenKernel.FloatRayleigh((int)Method, stream.NativeStream, n, start, v,
                Displacement, Scale);
        }

        /// <summary>
        /// Fills a vector with single precision floating-point Rayleigh distributed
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
            // A stride other than one would let the kernel write over elements between vector
            // entries, so those vectors are rejected.
            if (v.Stride != 1)
            {
                throw new InvalidArgumentException("Vector must have a stride of one.");
            }

            // The data block offset is added so that start counts from the vector's first element.
            Fill(stream, v.DataBlock.Data, v.DataBlock.Offset + start, n);
        }

        #endregion Public Methods


        #region cloneable interface

        /// <summary>
        /// Makes a deep copy of the RandGenRayleigh class.
        /// </summary>
        /// <returns>A deep copy of the RandGenRayleigh as an object.</returns>
        public object Clone()
        {
            // The copy is built through the constructor from value fields only, so the scale check
            // runs again.
            return new FloatRandomRayleighDistribution(Displacement, Scale, Method);
        }

        #endregion
    }
}
