using System;

namespace CenterSpace.NMath.Core
{
    /// <summary>
    /// Random number distribution generating Gumbel deviates.
    /// </summary>
    /// <remarks>
    /// The Gumbel distribution is:
    /// <code format="latex">
    /// p(x) = \frac{1}{b} e^{-(x - a)/b}\,\,e^{(-e^{-(x - a)/b})}
    /// </code>
    /// </remarks>
    public class FloatRandomGumbelDistribution : IRandomNumberDistribution<float>, ICloneable
    {
        #region Constructors

        /// <summary>
        /// <code format="latex">
        /// p(x) = \frac{1}{b} e^{-(x - a)/b}\,\,e^{(-e^{-(x - a)/b})}
        /// </code>
        /// </summary>
        public FloatRandomGumbelDistribution()
           : this(0.0F, 1.0F)
        {
        }

        /// <summary>
        /// <code format="latex">
        /// p(x) = \frac{1}{b} e^{-(x - a)/b}\,\,e^{(-e^{-(x - a)/b})}
        /// </code>
        /// </summary>
        /// <param name="displacement">Displacement.</param>
        /// <param name="scale">Scale.</param>
        public FloatRandomGumbelDistribution(float displacement, float scale)
        {
            // Displacement may be any value, but a zero or negative scale is rejected. A NaN scale
            // passes, because comparisons with NaN are false.
            if (scale <= 0.0F)
            {
                throw new InvalidArgumentException("Scale must be positive.");
            }
            Displacement = displacement;
            Scale = scale;
        }

        #endregion Constructors


        #region Members

        float displacement_;
        float scale_;

        /// <summary>
        /// The distribution displacement.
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
        /// The distribution scale.
        /// </summary>
        public float Scale
        {
            get { return scale_; }
            internal set
            {
                scale_ = value;
            }
        }

        #endregion Members


        #region Public Methods

        /// <summary>
        /// Fills an array v with single precision floating-point Gumbel distributed
        /// random numbers, using n random number starting at start.
        /// </summary>
        /// <param name="stream">Random number stream to use.</param>
        /// <param name="v">Array to fill.</param>
        /// <param name="start">Starting index.</param>
        /// <param name="n">Number of random numbers to use.</param>
        public void Fill(RandomNumberStream stream, float[] v, int start, int n)
        {
            // Only the end of the range is checked against the array length; negative start or n
            // are left to the kernel, and a large n + start can overflow.
            if (n + start > v.Length)
            {
                throw new InvalidArgumentException("Array v is too small to hold n random numbers.");
            }

            // The method argument is always 0, since this class exposes no generation method. The
            // kernel return code is ignored.
            int retCode = NMathKernel.RandGenKernel.FloatGumbel(0, stream.NativeStream, n, start, v,
                Displacement, Scale);
        }

        /// <summary>
        /// Fills a vector with single precision floating-point Gumbel distributed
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
            // Only contiguous vectors can be filled, because the kernel writes a packed run of
            // floats.
            if (v.Stride != 1)
            {
                throw new InvalidArgumentException("Vector must have a stride of one.");
            }

            // Start is relative to the vector, so the data block offset is added to reach the
            // backing array index.
            Fill(stream, v.DataBlock.Data, v.DataBlock.Offset + start, n);
        }

        #endregion Public Methods


        #region cloneable interface

        /// <summary>
        /// Makes a deep copy of the RandGenGumbel class.
        /// </summary>
        /// <returns>A deep copy of the RandGenGumbel as an object.</returns>
        public object Clone()
        {
            // The copy is rebuilt from the two parameters through the constructor, so the scale
            // check runs again.
            return new FloatRandomGumbelDistribution(Displacement, Scale);
        }

        #endregion
    }
}
