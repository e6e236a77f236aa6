using System;
using System.Collections.Generic;
using System.Linq;
using CenterSpace.NMath.Core;
using System.Threading.Tasks;

namespace CenterSpace.NMath.Core
{
    /// <summary>
    /// Outlines the procedures involved in a discrete wavelet transform(DWT).
    /// </summary>
    [Serializable]
    public class FloatDWT : DiscreteWaveletTransform, ICloneable
    {
        #region Fields
        /// <summary>
        /// Ordered by level: entries 0..L-2 hold detail coefficients for levels 1..L-1, and the
        /// last entry holds both the deepest details and the final approximation, so the list has
        /// one more entry than the level count.
        /// </summary>
        private List<Level<float>> levels_;
        private float[] data_;
        /// <summary>
        /// Number of samples copied from each end of the signal to build the padded edge buffers;
        /// kept equal to the wavelet length.
        /// </summary>
        private int edgeExtension_;
        /// <summary>
        /// Scratch buffers of twice the wavelet length, reused by every Convolve call, so two
        /// transforms must not run on the same instance at once.
        /// </summary>
        private float[] leadingEdge_;
        private float[] trailingEdge_;
        #endregion

        #region Constructors
        #region Normal Constructors

        /// <param name="data">The data series to be decomposed.</param>
        /// <param name="wavelet">The wavelet used to perform the transform.</param>
        /// <param name="mode">The edge padding mode.</param>
        ///
        /// <exception cref="InvalidArgumentException">
        /// The data's length is less than the length of the wavelet's filters.
        /// </exception>
        public FloatDWT(float[] data, FloatWavelet wavelet, WaveletMode mode)
        {
            if (wavelet == null) throw new
                ArgumentNullException("The wavelet provided is null.");
            // A null signal is allowed here so the wavelet-only constructor can build an empty
            // transform; the length check applies only when data is given.
            if (data != null
                && data.Length < wavelet.Length)
            {
                throw new InvalidArgumentException(String.Format(
                    "Length of data {0} is less than the length of the wavelet {1}.",
                    data.Length, wavelet.Length));
            }

            data_ = data;
            wavelet_ = wavelet;
            mode_ = mode;
            levels_ = new List<Level<float>>(6);

            // Edge buffers are sized from the wavelet, so any change of wavelet must rebuild them,
            // as the Wavelet setter does.
            edgeExtension_ = wavelet.Length;
            leadingEdge_ = new float[2 * wavelet_.Length];
            trailingEdge_ = new float[2 * wavelet_.Length];
        }

        /// <param name="data">The data series to be decomposed.</param>
        /// <param name="wavelet">The wavelet used to perform the transform.</param>
        ///
        /// <exception cref="InvalidArgumentException">
        /// The data's length is less than the length of the wavelet's filters.
        /// </exception>
        public FloatDWT(float[] data, FloatWavelet wavelet)
            :
            this(data, wavelet, DiscreteWaveletTransform.WaveletMode.PeriodicPadding)
        {
        }
        #endregion

        #region Default Constructor

        /// <summary>
        /// Initializes a new instance of DWT with the given wavelet and no signal.
        /// </summary>
        /// <param name="wavelet">The wavelet used to perform the transform.</param>
        public FloatDWT(FloatWavelet wavelet)
            :
            this(null, wavelet, WaveletMode.PeriodicPadding)
        {
            data_ = null;
        }
        #endregion

        #region Copy Constructor

        /// <summary>
        /// Initializes a DWT object by copying the values of another.
        /// </summary>
        /// <param name="clone">The object to be copied.</param>
        public FloatDWT(FloatDWT clone)
        {
            levels_ = new List<Level<float>>(6);
            // Level<float> is a struct, so each Add stores a copy of tmp; reusing one local across
            // iterations does not alias the entries.
            Level<float> tmp = new Level<float>();
            foreach (Level<float> level in clone.levels_)
            {
                tmp.L = level.L;
                tmp.PreviousLevelLength = level.PreviousLevelLength;
                // Each decomposition array is copied so thresholding the clone never changes the
                // source's coefficients.
                tmp.decomposition = new float[level.decomposition.Length];
                level.decomposition.CopyTo(tmp.decomposition, 0);
                this.levels_.Add(tmp);
            }

            mode_ = clone.mode_;
            wavelet_ = (FloatWavelet)((FloatWavelet)clone.wavelet_).Clone();
            if (clone.data_ != null)
                data_ = new float[clone.data_.Length];
            // Edge extension is taken from the cloned wavelet, matching how the normal
            // constructors set it.
            edgeExtension_ = wavelet_.Length;
            leadingEdge_ = new float[clone.leadingEdge_.Length];
            trailingEdge_ = new float[clone.trailingEdge_.Length];

            if (data_ != null)
            {
                Array.Copy(clone.data_, data_, clone.data_.Length);
            }
            Array.Copy(clone.leadingEdge_, leadingEdge_, clone.leadingEdge_.Length);
            Array.Copy(clone.trailingEdge_, trailingEdge_, clone.trailingEdge_.Length);
        }
        #endregion
        #endregion

        #region Properties

        /// <summary>
        /// The wavelet to be used to perform the transform.
        /// </summary>
        public FloatWavelet Wavelet
        {
            get
            {
                return (FloatWavelet)this.wavelet_;
            }
            set
            {
                wavelet_ = value;
                // Changing the wavelet makes existing coefficients meaningless, so the
                // decomposition is dropped and Decompose must be called again.
                edgeExtension_ = wavelet_.Length;
                leadingEdge_ = new float[2 * wavelet_.Length];
                trailingEdge_ = new float[2 * wavelet_.Length];
                levels_.Clear();

            }
        }
        /// <summary>
        /// The time signal that is wavelet transformed.
        /// </summary>
        public float[] Signal
        {
            get
            {
                return data_;
            }
            set
            {
                if (value != null)
                {
                    if (value.Length < this.wavelet_.Length)
                        throw new InvalidArgumentException(String.Format(
                            "Length of time series {0}, is smaller than the length of the wavelet, {1}.",
                            value.Length, wavelet_.Length));
                }
                data_ = value;
                // A new signal invalidates the stored decomposition; callers must call Decompose
                // again before reading coefficients.
                levels_.Clear();
            }
        }

        #endregion

        /// <summary>
        /// Returns the maximum wavelet decomposition level of the 
        /// discrete valued signal.
        /// </summary>
        /// <returns>Maximum level of wavelet decomposition.</returns>
        ///<exception cref="NullReferenceException">
        /// The input signal is empty.
        /// </exception>
        public int MaximumDecompLevel()
        {
            if (data_ == null)
                throw new NullReferenceException("The data container is empty.");
            // Floor of log2(n / (L - 1)). Example: 1024 samples with an 8-tap wavelet gives
            // log2(1024 / 7) ≈ 7.19, so level 7.
            int level = (int)Math.Floor(Math.Log((double)data_.Length/
                    (double)(wavelet_.Length - 1)) / Math.Log(2.0));
            // Short signals give a zero or negative log; the level is clamped to zero.
            if (level <= 0)
                return 0;
            else
                return level;
        }

        /// <summary>
        /// Returns the current decomposition level.
        /// </summary>
        /// <returns>The current decomposition level.</returns>
        public int CurrentDecompLevel()
        {
            if (levels_.Count == 0)
                return 0;
            else
                return levels_[levels_.Count - 1].L;
        }

        /// <summary>
        /// Applies the same threshold type to all decomposition levels in lambda.
        /// </summary>
        /// <param name="policy">The thresholding scheme.</param>
        /// <param name="lambda">The thresholding value.</param>
        public void ThresholdAllLevels(ThresholdPolicy policy,
            double[] lambda)
        {
            // lambda[i-1] is the threshold for level i, so at least CurrentDecompLevel() values
            // are needed; extra values are ignored.
            if (lambda.Length < CurrentDecompLevel())
                throw new InvalidArgumentException
                    ("The number of thresholding values is less than the number of decomposition levels.");

            for (int i = 1; i <= CurrentDecompLevel(); i++)
            {
                ThresholdLevel(policy, lambda[i-1], i);
            }
        }
        /// <summary>
        /// Perform the thresholding of the specified decomposition level.
        /// </summary>
        /// <param name="policy">The thresholding scheme.</param>
        /// <param name="lambda">The thresholding value.</param>
        /// <param name="N">The decomposition level to be thresholded.
        /// </param>
        /// <exception cref="InvalidArgumentException">
        /// The theshold cannot be less than zero.
        /// </exception>
        public void ThresholdLevel(ThresholdPolicy policy,
            double lambda, int N)
        {
            #region Preconditions
            if (lambda < 0.0)
                throw new InvalidArgumentException
                    ("The theshold cannot be less than zero.");
            #endregion

            // The stored detail array itself is returned, so thresholding changes the transform in
            // place.
            float[] dtl = WaveletCoefficients(WaveletCoefficientType.Details, N);
            Func<float, float> f;

            if (policy == ThresholdPolicy.Hard)
            {
                f = (d) =>
                    {
                        // Hard thresholding: values at or below lambda in magnitude become zero,
                        // and larger values are kept unchanged.
                        if (Math.Abs(d) <= lambda) d = 0.0F;
                        return d;
                    };
            }
            else
            {
                // Soft thresholding also shrinks surviving values toward zero by lambda. Example:
                // lambda 0.5 turns 2.0 into 1.5 and -0.3 into 0.
                f = (d) =>
                    {
                        if (Math.Abs(d) <= lambda) d = 0.0F;
                        else
                            d = (float)(d - Math.Sign(d) * lambda);
                        return d;
                    };

            }

            // Each element is read and written only at its own index, so the parallel loop has no
            // shared writes.
            ParallelLoopResult loopResult =
                Parallel.For(0, dtl.Length,
                (i) =>
                {

                    dtl[i] = f(dtl[i]);

                });
        }

        /// <summary>
        /// Returns the wavelet coefficients from a specified decomposition level.
        /// </summary>
        /// <param name="type">The wavelet coefficient to be returned
        /// Approximation or details.</param>
        /// <param name="N">The level from which the coefficients are returned.
        /// An ArgumentException exception will be thrown if N is greater than the
        /// current decomposition level.
        /// </param>
        /// <returns>The requested decomposition coefficients.</returns>
        /// <exception cref="NMathException">
        /// DWT.Decompose(int) or DWT.Decompose() have not been called.
        /// </exception>
        ///
        /// <exception cref="InvalidArgumentException">
        ///The designated level is larger than the decomposition level.
        /// </exception>
        public float[] WaveletCoefficients(
            WaveletCoefficientType type, int N)
        {
            if (levels_.Count == 0)
                throw new NMathException
                    ("Cannot return coefficients, DWT.Decompose( int) or" +
                     "DWT.Decompose()has not been called.");
            if (N > CurrentDecompLevel())
                throw new InvalidArgumentException(String.Format(
                    "Requested decomposition level {0} is larger than the "+
                    "current decomposition level {1}", CurrentDecompLevel(),N));

            if (type == WaveletCoefficientType.Details)
            {
                // Entry N-1 is read as stored, so the returned array is the live coefficient
                // storage and edits to it persist.
                Level<float> level = levels_[N - 1];
                return level.decomposition;
            }
            else
            {
                if (N == CurrentDecompLevel())
                {
                    Level<float> type_N = levels_[levels_.Count - 1];
                    return type_N.decomposition;
                }

                else
                {
                    Level<float> appr = levels_[levels_.Count - 1];
                    float[] approx = appr.decomposition;
                    Level<float> dtl = levels_[levels_.Count - 2];
                    // Starts from the deepest level and works back toward level N by applying
                    // inverse transforms.
                    float[] tmp = IDWT(approx, dtl.decomposition);

                    for (int i = levels_.Count - 3; i > N - 1; i--)
                    {
                        int length = tmp.Length;
                        Level<float> lvl = levels_[i];
                        // Decomposition of an odd-length input gives an approximation one longer
                        // than the details, so the non-matching IDWT overload is used.
                        if (length == lvl.decomposition.Length)
                            tmp = IDWT(tmp, levels_[i].decomposition);
                        else
                            tmp = IDWT(tmp, levels_[i].decomposition, false);
                    }
                    return tmp;
                }
            }

        }
        /// <summary>
        /// Reconstructs the Nth level decomposition. Note,
        /// level member is a one based enumeration. Return valu ranges from
        /// [1,CurrentDecompLevel()].
        /// </summary>
        /// <param name="N">Decomposition level.</param>
        /// <returns>
        /// Wavelet coefficients of the Nth level decomposition.
        /// </returns>
        public float[] Reconstruct(int N)
        {
            if (levels_.Count == 0) throw new NMathException
                ("DWT.Decompose() or DWT.Decompose(int)" +
                 "have yet to be called. No wavelet decomposition exists at this time.");
            int requestedLevel = N;
            Level<float> maxLevel = levels_[levels_.Count - 1];
            // Valid range is 1 to CurrentDecompLevel().
            if (requestedLevel > maxLevel.L) throw new InvalidArgumentException(
                "Requested level, " + N + ", is greater than the current level, " +
                levels_.Count + ".");
            if (N < 1) throw new InvalidArgumentException("Requested level, " + N +
                ", is less than the first index of the current decomposition levels.");

            Level<float> maxLevelApprox = levels_[levels_.Count - 1];
            float[] tmp = maxLevelApprox.decomposition;
            // Needs at least two entries, which Decompose always creates even for N = 1.
            Level<float> maxLevelDetails = levels_[levels_.Count - 2];
            float[] signal = IDWT(tmp, maxLevelDetails.decomposition);

            for (int i = levels_.Count - 3; i >= N-1; i--)
            {
                int length = signal.Length;
                Level<float> lvl = levels_[i];
                if (length == lvl.decomposition.Length)
                    signal = IDWT(signal, levels_[i].decomposition);
                else
                    signal = IDWT(signal, levels_[i].decomposition, false);
            }

            return signal;
        }
        #region IReconstructor<FloatVector,FloatVector> Members

        /// <summary>
        /// Reconstruct the decomposition at the maximum decomposition level.
        /// </summary>
        /// <returns>Approximated time signal.</returns>
        /// <exception cref="NMathException">
        /// DWT.Decompose(int) have not been called.
        /// </exception>
        public float[] Reconstruct()
        {
            if (levels_.Count == 0) throw new NMathException
                ("DWT.Decompose(int) must be called prior to Reconstruct().");

            float[] appr = levels_[levels_.Count - 1].decomposition;
            float[] dtl = levels_[levels_.Count - 2].decomposition;
            float[] signal = IDWT(appr, dtl);

            // Runs down to entry 0, giving a signal at the original resolution.
            for (int i = levels_.Count - 3; i > -1; i--)
            {
                int length = signal.Length;
                Level<float> lvl = levels_[i];
                if (length == lvl.decomposition.Length)
                    signal = IDWT(signal, levels_[i].decomposition);
                else
                    signal = IDWT(signal, levels_[i].decomposition, false);
            }

            // The result is trimmed to the length of the original signal, recorded on the first
            // level.
            if (signal.Length != levels_[0].PreviousLevelLength)
                Array.Resize(ref signal, levels_[0].PreviousLevelLength);
            return signal;
        }

        #endregion
        #region IDecompose<FloatVector,FloatVector> Members

        /// <summary>
        /// Decomposes the discrete valued signal, at a specified decomposition level.
        /// </summary>
        /// <param name="N">The decomposition level to which the signal 
        /// is to be decomposed.</param>
        /// <exception cref="NullReferenceException">
        /// The input series is empty.
        /// </exception>
        /// <exception cref="InvalidArgumentException">
        /// Requested decomposition level must not be greater than MaximumDecompLevel()
        /// </exception>
        public void Decompose(int N)
        {
            // check decomposition level
            if (data_ == null)
                throw new NullReferenceException("The data container is empty.");
            

            // Levels above MaximumDecompLevel would leave coefficient arrays shorter than the
            // filter.
            if (N > MaximumDecompLevel())
                throw new InvalidArgumentException(String.Format(
                    "Requested maximum decomposition level {0}, is greater than {1}.",
                    MaximumDecompLevel(),N));

            

            levels_.Clear();

            // These arrays are replaced by the out parameters of DWT, so their sizes have no
            // effect.
            float[] intermediate = new float[DecompLength(data_.Length)];
            float[] decomp = new float[DecompLength(data_.Length)];
            DWT(data_, out intermediate, out decomp);
            Level<float> Level;
            Level.PreviousLevelLength = data_.Length;

            float[] tmp1, tmp2;
            // The loop variable is incremented, used for the previous level's index, and then
            // decremented, so each pass runs one level. The transform goes deeper only while more
            // levels remain.
            for (int i = 0; i < N; i++)
            {
                Level.L = i + 1;
                Level.decomposition = decomp;
                levels_.Add(Level);
                // Set after Add, and since the struct is copied, this value belongs to the next
                // level.
                Level.PreviousLevelLength = decomp.Length;
                if ((++i) < N)
                {
                    tmp2 = new float[DecompLength(levels_[i - 1].decomposition.Length)];
                    tmp1 = new float[DecompLength(levels_[i - 1].decomposition.Length)];
                    DWT(intermediate, out tmp2, out tmp1);
                    intermediate = tmp2;
                    decomp = tmp1;
                    i--;
                }
            }
            // The final approximation is stored as an extra entry that reuses the deepest level
            // number, so CurrentDecompLevel reports N.
            Level.L = levels_.Count;
            Level.decomposition = intermediate;
            levels_.Add(Level);

        }

        /// <summary>
        /// Forward wavelet transform.
        /// DWT performs the registion operation by down sampling the output of
        /// the analysis filters.
        /// </summary>
        /// <param name="signal">Discrete valued signal to be decomposed.</param>
        /// <param name="approx">The approximate coefficients of the discrete valued signal.
        /// Contains the low passed filtered and down sampled components of the 
        /// discrete valued input signal. Will be redimensioned by the DWT function.
        /// Structured as: [<< <<signal>*HighFilter>...>*LowFilter].
        /// </param>
        /// <param name="details">The high frequency components of the input discrete
        /// valued signal. Approximately one half of the wavelet coefficients.
        /// Will be redimensioned by the DWT function.
        /// Structured as: [<< <<signal>*LowFilter>...>*HighFilter]
        /// </param>
        public void DWT(float[] signal, out float[] approx, out float[] details)
        {
            // counter is computed but not used; the output sizes come from Convolve.
            int counter = DecompLength(signal.Length);

            approx= Convolve(signal, ((FloatWavelet)wavelet_).LowDecFilter);
            details = Convolve(signal, ((FloatWavelet)wavelet_).HighDecFilter);
        }

        /// <summary>
        /// Reconstruct the signal of one band of the input activities.
        /// </summary>
        /// <param name="approx">The intermediate band of activities from which the 
        ///     are approximated.</param>
        /// <param name="details">The high pass decimated and down sampled activities
        ///     used to discriminate the time domain signal.</param>
        /// <returns>The time series that was wavelet transformed.</returns>
        /// <exception cref="ArgumentNullException">
        /// One or both objects are empty.
        /// </exception>
        /// <exception cref="InvalidArgumentException">
        /// <itemize>
        /// <item>
        /// One or both of the following are true:
        /// <item>The length of approx or details is less than one half of the 
        /// length of the wavelet.</item></item>
        /// <item>
        /// It is an error to call IDWT with intentionally mismatched sized objects 
        /// and sizeMatch=false or match sized objects and sizeMatch=true, it 
        /// results in the uninentional removal of one from the output data.
        /// </item>
        /// </itemize>
        /// </exception>
        public float[] IDWT(float[] approx, float[] details, bool sizeMatch = true)
        {
            #region Preconditions
            if (approx == null || details == null)
                throw new ArgumentNullException("One of the input vectors is null.");

            if (approx.Length < (this.Wavelet.Length / 2) ||
                details.Length < (this.Wavelet.Length / 2))
            {
                throw new InvalidArgumentException(
                    "The length of one of the input vectors is less than one half the length of the wavelet.");
            }
            // When lengths match, sizeMatch must be true; when approx is one longer, it must be
            // false.
            if ((!(approx.Length == details.Length)) && sizeMatch == true)
                throw new InvalidArgumentException("Based on your description," +
                    "I assumed that approx.Length == details.Length, but it did not.");

            if (approx.Length - 1 != details.Length && sizeMatch==false)
                throw new InvalidArgumentException("Based on your decscription," +
                    "I assumed that approx.Length-1 == details.Length, but it did not.");

            #endregion

            float[] approxRecon =
                    UpsampleConvolve(approx, ((FloatWavelet)wavelet_).LowRecFilter);
            float[] detailsRecon =
                    UpsampleConvolve(details, ((FloatWavelet)wavelet_).HighRecFilter);
            
            float[] signal = new float[detailsRecon.Length];
            // If the upsampled outputs are the same length anyway, the full sum is used regardless
            // of the flag.
            if (approxRecon.Length == detailsRecon.Length)
                sizeMatch = true;
            if (sizeMatch)
                for (int i = 0; i < detailsRecon.Length; ++i)
                    signal[i] = approxRecon[i] + detailsRecon[i];
            else
                for (int i = 0; i < approxRecon.Length - 2; ++i)
                    signal[i] = approxRecon[i] + detailsRecon[i];
           
            float[] signal2;
            // Removes the filter transient: the output starts at offset length-2. Example: 4-tap
            // filter with 10 detail coefficients gives 10*2 - 4 + 2 = 18 samples.
            signal2=new float[(details.Length*2)-wavelet_.Length+2];
            Array.Copy(signal, wavelet_.Length - 2, signal2, 0, signal2.Length);

            return signal2;
        }

        /// <summary>
        /// Up samples the input signal by inserting zeros and convolves it with a filter.
        /// </summary>
        /// <param name="signal">The signal to be up sampled.</param>
        /// <param name="filter">The reconstruction filter.</param>
        private float[] UpsampleConvolve(float[] signal,
            float[] filter)
        {
            float[] upsampled = new float[signal.Length * 2 - 1];
            IEnumerable<int> indices = Enumerable.Range(0, 2 * signal.Length - 1);
            // Only even indices are written, each at its own position and the next one, so the
            // parallel writes never overlap. Odd slots hold zeros.
            Parallel.ForEach(indices.Where((i) => i % 2 == 0),
                (i) =>
                {
                    upsampled[i] = signal[i / 2];
                    if (i + 1 < upsampled.Length)
                        upsampled[i + 1] = 0.0F;
                });
            Float1DConvolution objConvolve = 
                new Float1DConvolution(filter,upsampled.Length);
            float[] convolvedOutput = objConvolve.Convolve(upsampled);
            return convolvedOutput;
        }
        /// <summary>
        /// Convolves the input signal with a filter and down samples the result.
        /// </summary>
        /// <param name="signal">The signal to be filtered.</param>
        /// <param name="filter">The decomposition filter.</param>
        private float[] Convolve(float[] signal,
            float[] filter)
        {
            Float1DConvolution objConvolve = 
                new Float1DConvolution(filter,signal.Length);
            float[] convolvedOutput = objConvolve.Convolve(signal);
            float[] decompData = new float[DecompLength(signal.Length)];

            // Builds the edge buffers: the first half holds the padding before the signal start,
            // and the second half of trailingEdge_ holds padding after the end.
            if (mode_ == DiscreteWaveletTransform.WaveletMode.PeriodicPadding)
            {
                for (int i = 0; i < edgeExtension_; ++i)
                {
                    leadingEdge_[edgeExtension_ - 1 - i] =
                        signal[signal.Length - 1 - i];
                    trailingEdge_[i + edgeExtension_] = signal[i];
                }
            }
            if (mode_ == DiscreteWaveletTransform.WaveletMode.ConstantPadding)
            {
                for (int i = 0; i < wavelet_.Length; i++)
                {
                    leadingEdge_[i] = signal[0];
                    trailingEdge_[i + wavelet_.Length] = signal[signal.Length - 1];
                }
            }
            if (mode_ == WaveletMode.SymmeticPadding)
            {
                for (int i = 0; i < wavelet_.Length; i++)
                {
                    leadingEdge_[i] = signal[wavelet_.Length - 1 - i];
                    trailingEdge_[wavelet_.Length + i] = signal[signal.Length - 1 - i];
                }
            }

            // Fills the other half of each buffer with real samples: the first samples of the
            // signal go into leadingEdge_, and the last ones into trailingEdge_.
            for (int i = edgeExtension_; i < 2 * edgeExtension_; ++i)
            {
                leadingEdge_[i] = signal[i - edgeExtension_];
                trailingEdge_[i - edgeExtension_] = signal[signal.Length - (2 * edgeExtension_ - i)];
            }

            Float1DConvolution objConv = 
                new Float1DConvolution(filter,leadingEdge_.Length);
            float[] conv1 = objConv.Convolve(leadingEdge_);
            Float1DConvolution objConv2 =
                new Float1DConvolution(filter, trailingEdge_.Length);
            float[] conv2 = objConv2.Convolve(trailingEdge_);

            // Overwrites the first and last edgeExtension_ outputs of the plain convolution with
            // values convolved over the padded edges.
            for (int i = 0; i < edgeExtension_; i++)
            {
                convolvedOutput[i] = conv1[edgeExtension_ + i];
                convolvedOutput[convolvedOutput.Length -edgeExtension_+ i] =
                    conv2[edgeExtension_-1 + i];
            }

            // In periodic mode with longer filters, the extra samples past the end fill decompData
            // backwards from this index.
            int decompCounter = wavelet_.Length / 2 - 1;
            int j2 = 1;
            int i2 = 0;
            // Keeps every second sample, starting at index 1, to downsample. The loop bound runs
            // past the output by the filter half-length so wrap-around samples can be gathered.
            while (j2 < convolvedOutput.Length +
                (wavelet_.Length/2 - 1)*2  +
                    (convolvedOutput.Length - 1) % 2)
            {

                if (j2 < convolvedOutput.Length)
                {
                    convolvedOutput[i2] = convolvedOutput[j2];
                    if (i2 < decompData.Length)
                    { 
                        decompData[i2] = convolvedOutput[j2];
                    }
                }
                else
                {
                    if( mode_ == WaveletMode.PeriodicPadding && wavelet_.Length > 2)
                    {
                        int difference = j2 - (convolvedOutput.Length - 1);
                        int convOutputIndex = convolvedOutput.Length -1 - difference + (convolvedOutput.Length - 1) % 2;
                        decompData[--decompCounter] = convolvedOutput[convOutputIndex];
                    }
                }
                j2 += 2;
                i2++;
            }
            return decompData;
        }
        #endregion
        #region IThreshold<float> Members

        /// <summary>
        /// Calculates robust estimate of the standard deviation.
        /// </summary>
        /// <param name="data">The coefficients.</param>
        /// <returns>The robust standard deviation.</returns>
        private double RobustSigma(float[] data)
        {
            //MAD = 1/0.6745*median(abs(x-median(x)))
            return NMathFunctions.Median(NMathFunctions.Abs(new FloatVector(data) -
                NMathFunctions.Median(data))) / 0.6745;
        }


        private static double MeanSquaredDeviation(FloatVector data, float center)
        {
            return (double)NMathKernel.Kernel.SumOfSquares(data.Length,(data - center).DataBlock, 1)/(double)data.Length;
        }

        /// <summary>
        /// Keeps the sign and shrinks the magnitude to sqrt(d² - λ²). Example: d = 5 and λ = 3 give
        /// 4.
        /// </summary>
        private void HyperbolicThreshold(float[] data, float lambda)
        {
            for (int i = 0; i < data.Length; ++i)
                if (Math.Abs(data[i]) <= lambda)
                    data[i] = 0.0F;
                else
                    data[i] = (float)(Math.Sign(data[i]) *
                        Math.Sqrt(data[i] * data[i] - 
                            lambda * lambda));

        }
        #endregion

        #region ICloneable Members

        public object Clone()
        {
            FloatDWT clone = new FloatDWT(this);
            return clone;
        }

        #endregion
    }
}
