using System;

namespace CenterSpace.NMath.Core
{
    /// <summary>
    /// Random number distribution generating Laplace deviates.
    /// </summary>
    /// <remarks>
    /// A Laplace distribution has a two-sided exponential distribution function:
    /// <code format="latex">
    /// p(x) = \frac{1}{2a} e^{-|x - \mu|/a}\,.
    /// </code>
    /// </remarks>
    public class FloatRandomLaplaceDistribution : IRandomNumberDistribution<float>, ICloneable
    {
        #region Constructors

        /// <summary>
        /// <code format="latex">
        /// p(x) = \frac{1}{2a} e^{-|x - \mu|/a}</code>
        /// </summary>
        public FloatRandomLaplaceDistribution()
            : this(0.0F, 1.0F)
        {
        }

        /// <summary>
        /// <code format="latex">
        /// p(x) = \frac{1}{2a} e^{-|x - \mu|/a}</code>
        /// </summary>
        /// <param name="mean">Distribution mean.</param>
        /// <param name="scale">Distribution scale parameter.</param>
        public FloatRandomLaplaceDistribution(float mean, float scale)
        {
            // A zero or negative scale is rejected. NaN is not caught, since it compares false.
            if (scale <= 0.0F)
            {
                throw new InvalidArgumentException("Scale must be positive.");
            }
            // The setters are internal, so the scale stays positive unless code in this assembly
            // changes it.
            Mean = mean;
            Scale = scale;
        }

        #endregion Constructors


        #region Members

        float mean_;
        float scale_;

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
        /// The distribution scale parameter.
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
        /// Fills an array v with single precision floating-point Laplace
        /// distributed random numbers, using n random number starting at start.
        /// </summary>
        /// <param name="stream">Random number stream to use.</param>
        /// <param name="v">Array to fill.</param>
        /// <param name="start">Starting index.</param>
        /// <param name="n">Number of random numbers to use.</param>
        public void Fill(RandomNumberStream stream, float[] v, int start, int n)
        {
            // The upper bound is checked against the whole array; negative arguments and int
            // overflow of n + start are not handled here.
            if (n + start > v.Length)
            {
                throw new InvalidArgumentException("Array v is too small to hold n random numbers.");
            }

            // The method argument is fixed at 0 because no choice is offered. The kernel return
            // code is discarded.
            int retCode = NMathKernel.RandGenKernel.FloatLaplace(0, stream.NativeStream, n, start, v,
                Mean, Scale);
        }

        /// <summary>
        /// Fills a vector with single precision floating-point Laplace
        /// distributed random numbers, using n random number starting at start.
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
            // Only contiguous vectors are accepted, because the kernel writes n adjacent floats.
            if (v.Stride != 1)
            {
                throw new InvalidArgumentException("Vector must have a stride of one.");
            }

            // The vector's start is turned into a backing array index by adding the block offset.
            Fill(stream, v.DataBlock.Data, v.DataBlock.Offset + start, n);
        }

        #endregion Public Methods


        #region cloneable interface

        /// <summary>
        /// Makes a deep copy of the RandGenLaplace class.
        /// </summary>
        /// <returns>A deep copy of the RandGenLaplace as an object.</returns>
        public object Clone()
        {
            // The copy passes through the constructor, so the scale is validated again.
            return new FloatRandomLaplaceDistribution(Mean, Scale);
        }

        #endregion
    }
}
