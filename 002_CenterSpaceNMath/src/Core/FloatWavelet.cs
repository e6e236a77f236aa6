using System;

namespace CenterSpace.NMath.Core
{
    /// <summary>
    /// Represents wavelet types and the filter coefficents used in discrete
    /// wavelet transforms.
    /// </summary>
    [Serializable]
    public class FloatWavelet : Wavelet, ICloneable
    {
        #region Fields
        private readonly float[] hidec_;
        private readonly float[] lodec_;
        private readonly float[] hirec_;
        private readonly float[] lorec_;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructs wavelet from one of the predefined wavelet filter
        /// coefficients.
        /// </summary>
        /// <param name="name">Member is of the Wavelet.Wavelets enumerated type.</param>
        ///
        /// <exception cref="InvalidArgumentException">
        /// Member of Wavelet.Wavelets is Custom.
        /// </exception>
        public FloatWavelet(Wavelets name)
            :
            base(name)
        {
            // CUSTOM leaves the filters unset here; the filter-array constructor assigns them
            // after chaining to this one.
            if (name != Wavelets.CUSTOM)
            {
                length_ = Wavelet.wavelets_[name].Length;

                // The predefined coefficients are stored as doubles and narrowed to float, which
                // can lose precision.
                lodec_ = Array.ConvertAll<double, float>(Wavelet.wavelets_[name], (c) => (float)c);
                hidec_ = new float[lodec_.Length];

                // Quadrature mirror: the high-pass filter is the reversed low-pass filter with
                // alternating signs, starting negative at index 0.
                for (int i = 0; i < lodec_.Length; ++i)
                    hidec_[i] = (float)Math.Pow(-1.0, (i + 1)) * lodec_[lodec_.Length - 1 - i];

                // Get the reconstruction filters
                lorec_ = new float[lodec_.Length];
                hirec_ = new float[lodec_.Length];

                for (int i = 0; i < lodec_.Length; ++i)
                {
                    // Reconstruction filters are time reversals of the decomposition filters.
                    lorec_[i] = lodec_[lodec_.Length - 1 - i];
                    hirec_[i] = hidec_[lodec_.Length - 1 - i];
                }
            }
        }

        /// <summary>
        /// Constructs wavelet from the low and high decomposition filters.
        /// </summary>
        /// <param name="LowPassDecimationFilter">Low pass filter.</param>
        /// <param name="HighPassDecimationFilter">High pass filter.</param>
        ///
        /// <exception cref="InvalidArgumentException">Filter length must be an event integer.</exception>
        public FloatWavelet(float[] LowPassDecimationFilter,
            float[] HighPassDecimationFilter)
            :
            this(Wavelets.CUSTOM)
        {
            #region Precondtions
            // An even, non-empty length is required because the transform uses Length / 2 for
            // downsampling and edge offsets.
            if (LowPassDecimationFilter.Length % 2 != 0 ||
                LowPassDecimationFilter.Length == 0)
                throw new InvalidArgumentException("LowPassDecimationFilter is not an even" +
                    "length and non emtpy array.");

            if (HighPassDecimationFilter.Length % 2 != 0 ||
                HighPassDecimationFilter.Length == 0)
                throw new InvalidArgumentException("LowPassDecimationFilter is not an even" +
                    "length and non emtpy array.");
            #endregion
            // Get the decomposition filters
            lodec_ = new float[LowPassDecimationFilter.Length];
            Array.Copy(LowPassDecimationFilter, lodec_, lodec_.Length);

            hidec_ = new float[HighPassDecimationFilter.Length];
            Array.Copy(HighPassDecimationFilter,hidec_,hidec_.Length);
            length_ = lodec_.Length;
            // Get the reconstruction filters
            lorec_ = new float[lodec_.Length];
            hirec_ = new float[lodec_.Length];

            for (int i = 0; i < lodec_.Length; ++i)
            {
                lorec_[i] = lodec_[lodec_.Length - 1 - i];
                // Indexes hidec_ by the low-pass length, so both filters must be the same length
                // or this goes out of range.
                hirec_[i] = hidec_[lodec_.Length - 1 - i];
            }   
        }
        #endregion

        #region Copy Constructor

        /// <summary>
        /// Copy constructor, initalizes a new instance of Wavelet object.
        /// </summary>
        /// <param name="clone">The object to be copied.</param>
        public FloatWavelet(FloatWavelet clone)
            :
            this(clone.shortName_)
        {

            lodec_ = new float[clone.Length];
            hidec_ = new float[clone.Length];
            lorec_ = new float[clone.Length];
            hirec_ = new float[clone.Length];

            Array.Copy(clone.lodec_, lodec_, lodec_.Length);
            Array.Copy(clone.hidec_, hidec_, lodec_.Length);
            Array.Copy(clone.lorec_, lorec_, lodec_.Length);
            Array.Copy(clone.hirec_, hirec_, lodec_.Length);

            familyName_ = clone.familyName_;
            shortName_ = clone.shortName_;
        }

        #endregion


        #region Properties

        /// <summary>
        /// High pass filter.
        /// </summary>
        public float[] HighDecFilter
        {
            get
            {
                // Returns the internal array itself, so changes by a caller alter this wavelet's
                // filters.
                return hidec_;
            }
        }

        /// <summary>
        /// Low pass filter.
        /// </summary>
        public float[] LowDecFilter
        {
            get
            {
                return lodec_;
            }
        }
        
        /// <summary>
        /// High pass reconstruction filter.
        /// </summary>
        public float[] HighRecFilter
        {
            get
            {
                return hirec_;
            }
        }
        /// <summary>
        ///Low pass reconstruction filter.
        ///</summary>
        public float[] LowRecFilter
        {
            get { return lorec_; }
        }
        #endregion

        #region ICloneable Members

        public object Clone()
        {
            FloatWavelet clone = new FloatWavelet(this);
            return clone;
        }

        #endregion
    }
}
