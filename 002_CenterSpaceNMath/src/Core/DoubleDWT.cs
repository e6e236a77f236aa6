using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Class for one-dimensional DWT's.
  /// </summary>
  /// <para>
  /// The <see cref="DoubleDWT"/> class encapsulates the wavelet
  /// transform of a finite sequence of floating point numbers.
  /// </para>
  /// <para>
  /// Many classical techniques for statistical analysis, signal processing, 
  /// data compression, function estimation and inverse problems can 
  /// be significantly improved by utilizing this fast decomposition of data
  /// in terms of wavelets.
  /// </para>
  /// <para>
  /// The client can perform up to the maximum possible decomposition of
  /// the signal or stop at any intermediate position.  Further, the client
  /// can threshold the wavelet coefficents and can append further data.
  /// </para>
  /// <para>
  /// It is an error to query the object until the signal has been decomposed via
  /// <see cref="DoubleDWT.Decompose(int)">Decompose</see>. 
  /// </para>
  /// </remarks>
  [Serializable]
  public class DoubleDWT : DiscreteWaveletTransform, ICloneable
  {
    // N levels for "fast" dwt
    private List<Level<double>> levels_;

    // Original signal supplied by the user. This data can never 
    // be changed by the user though it can be extended later.
    // Note that this quantity is never a power of 2 nor a dyadic 
    // sequence.
    private double[] data_;

    // edge extension length
    private int edgeExtension_;

    // edge extension buffers
    private double[] leadingEdge_;
    private double[] trailingEdge_;

    /// <summary>
    /// Constructs a <see cref="DoubleDWT"/> with the given signal, 
    /// <see cref="DoubleWavelet"/> and <see cref="DiscreteWaveletTransform.WaveletMode"/>.
    /// </summary>
    /// <param name="data">Signal to be transformed.</param> 
    /// <param name="wavelet">Wavelet to use.</param> 
    /// <param name="mode">Value for extending signal.</param>
    /// <exception cref="NMathException">Thrown if length of <paramref name="data"/> is less than
    /// length of <paramref name="wavelet"/>.</exception>
    public DoubleDWT(double[] data, DoubleWavelet wavelet, WaveletMode mode)
    {
      // A null signal is accepted here so the signal can be attached later through Signal; the
      // length check runs only when data is given.
      if (wavelet == null ) throw new ArgumentNullException( Resources.WaveletCannotBeNull );
      if ((data != null))
      {
        if ((data.Length < (wavelet.Length)))
          throw new InvalidArgumentException(
           String.Format( Resources.SizeOfSignalMustBeGreaterThanWaveletLength, data.Length, wavelet.Length ) );
      }
      data_ = data;
      wavelet_ = wavelet;
      mode_ = mode;
      levels_ = new List<Level<double>>( 6 );
      // The padding on each side is one wavelet length, so each edge buffer holds one length of
      // padding and one length of real signal.
      edgeExtension_ = wavelet.Length;
      leadingEdge_ = new double[2 * edgeExtension_];
      trailingEdge_ = new double[2 * edgeExtension_];
    }

    /// <summary>
    /// Constructs a <see cref="DoubleDWT"/> with the given signal and
    /// <see cref="DoubleWavelet"/>.
    /// </summary>
    /// <param name="data">Signal to be transformed.</param> 
    /// <param name="wavelet">Wavelet to use.</param> 
    /// <exception cref="NMathException">Thrown if length of <paramref name="data"/> is less than
    /// length of <paramref name="wavelet"/>.</exception>
    /// <remarks>The default wavelet mode is <see cref="WaveletMode.PeriodicPadding"/>.</remarks>
    public DoubleDWT( double[] data, DoubleWavelet wavelet )
      : this( data, wavelet, WaveletMode.PeriodicPadding )
    {
    }

    /// <summary>
    /// Constructs a <see cref="DoubleDWT"/> with the given <see cref="DoubleWavelet"/>.
    /// </summary>
    /// <param name="wavelet">Wavelet to use.</param> 
    /// <remarks>The default wavelet mode is <see cref="WaveletMode.PeriodicPadding"/>.</remarks>
    public DoubleDWT( DoubleWavelet wavelet )
      : this( null, wavelet, WaveletMode.PeriodicPadding )
    {
      // detach signal
      data_ = null;
    }

    /// <summary>
    /// Constructs a<see cref="DoubleDWT"/>  as a deep copy of the
    /// supplied object.
    /// </summary>
    /// <param name="clone"><see cref="DoubleDWT"/> to copy.</param>
    public DoubleDWT( DoubleDWT clone )
    {
      // Level<double> is a struct, so each Add stores a copy and reusing l across iterations gives
      // every entry its own values.
      levels_ = new List<Level<double>>( 6 );
      Level<double> l = new Level<double>();

      foreach (Level<double> cloneLevel in clone.levels_)
      {
        l.L = cloneLevel.L;
        l.decomposition = new double[cloneLevel.decomposition.Length];
        cloneLevel.decomposition.CopyTo( l.decomposition, 0 );
        l.PreviousLevelLength = cloneLevel.PreviousLevelLength;
        levels_.Add( l );
      }
      mode_ = clone.mode_;
      // The wavelet is cloned so that later changes to one transform's filters cannot reach the
      // other.
      wavelet_ = (DoubleWavelet)((DoubleWavelet)clone.wavelet_).Clone();
      if ((clone.data_ != null))
      {
        data_ = new double[(clone.data_.Length)];
      }
      edgeExtension_ = wavelet_.Length;
      leadingEdge_ = new double[(clone.leadingEdge_.Length)];
      trailingEdge_ = new double[(clone.trailingEdge_.Length)];
      if ((data_ != null))
      {
        Array.Copy(clone.data_, data_, clone.data_.Length);
      }
      Array.Copy(clone.leadingEdge_, leadingEdge_, clone.leadingEdge_.Length);
      Array.Copy(clone.trailingEdge_, trailingEdge_, clone.trailingEdge_.Length);
    }

    /// <summary>
    /// Gets or sets the <see cref="DoubleWavelet"/>.
    /// </summary>
    /// <remarks>
    /// Setting the <see cref="DoubleWavelet"/> causes any stored 
    /// coefficients to be recalculated when queried.
    /// </remarks>
    public DoubleWavelet Wavelet
    {
      get
      {
        return (DoubleWavelet)wavelet_;
      }
      set
      {
        // Stored levels were computed with the old filters and edge buffers sized to the old
        // length, so both are rebuilt and the levels dropped.
        wavelet_ = value;
        edgeExtension_ = wavelet_.Length;
        leadingEdge_ = new double[2 * edgeExtension_];
        trailingEdge_ = new double[2 * edgeExtension_];
        levels_.Clear();
      }
    }

    /// <summary>
    /// Gets or sets the original signal.
    /// </summary>
    /// <value>The original signal.</value> 
    /// <exception cref="NMathException">Thrown if length of value is less than
    /// length of <see cref="Wavelet"/>.</exception>
    /// <remarks>
    /// Setting the signal causes any stored 
    /// coefficients to be recalculated when queried.
    /// </remarks>
    public double[] Signal
    {
      get
      {
        return data_;
      }
      set
      {
        if ((value != null))
        {
          if ((value.Length < (wavelet_.Length)))
            throw new InvalidArgumentException(
             String.Format( Resources.SizeOfSignalMustBeGreaterThanWaveletLength, value.Length, wavelet_.Length ) );
        }
        // Any change of signal makes the stored levels stale, so they are dropped and Decompose
        // must be called again.
        data_ = value;
        levels_.Clear();
      }
    }

    /// <summary>
    /// Returns the maximum decomposition level.
    /// </summary>
    /// <remarks>Computation based on the size of the original signal.</remarks>
    public int MaximumDecompLevel()
    {
      if (data_ == null)
        throw new NullReferenceException( Resources.TheOriginalSignalHasNotBeenSetAndThereforeTheTransformCannotBePerformed );

      // The level is floor(log2(signal length / (wavelet length - 1))), and anything not positive
      // is reported as 0. For example, 100 samples with a length 4 wavelet give floor(log2(33.3))
      // = 5, and with a length 2 wavelet give floor(log2(100)) = 6.
      int lev = (int)Math.Floor( Math.Log( (double)data_.Length / (double)( wavelet_.Length - 1 ) ) / Math.Log( 2 ) ); if (lev <= 0) { return 0; } else return (lev);
    }

    /// <summary>
    /// Returns the current decomposition level.
    /// </summary>
    /// <returns>Current decomposition level.</returns>
    public int CurrentDecompLevel()
    {
      // The last entry in levels_ is the final approximation, and its L equals the number of
      // detail levels.
      if (levels_.Count == 0) return 0;
      Level<double> l = levels_[levels_.Count - 1];
      return l.L;
    }

    /// <summary>
    /// Returns the universal threshold as computed by David Donoho.  
    /// </summary>
    /// <param name="method">Thresholding method to use.</param>
    /// <param name="N">Wavelet decomposition level.</param>
    /// <returns>The universal threshold.</returns>
    /// <remarks>
    /// <para>
    /// Use of this threshold is dependent on your signal consisting of standard 
    /// independent and identically distributed Gaussian noise with zero mean and variance one 
    /// (<i>z</i> 
    /// <sub>
    /// <i>i</i> 
    /// </sub>
    /// ~N(0,1)). 
    /// </para>
    /// </remarks>
    public double ComputeThreshold( ThresholdMethod method, int N )
    {
      DoubleVector vec = new DoubleVector(WaveletCoefficients( WaveletCoefficientType.Details, N ));
      return ComputeThreshold( vec, method, N );
    }

    /// <summary>
    /// Performs thresholding on all levels to the prescribed decomposition limit.
    /// </summary>
    ///  <param name="policy">Policy for thresholding wavelet coefficients.</param>
    ///<param name="lambda">Threshold values (one for each level). No entry may be less than zero.</param>
    /// <exception cref="NMathException">Thrown if length of λ is less than
    /// current decomposition level.</exception>
    public void ThresholdAllLevels( ThresholdPolicy policy, double[] lambda )
    {
      // Entry j-1 of lambda is applied to level j, so at least one threshold per decomposed level
      // is needed. Extra entries are ignored.
      if ((lambda.Length < CurrentDecompLevel()))
        throw new InvalidArgumentException( Resources.LengthOfThresholdVectorIsLessThanOrEqualToSignalLength );
      for (int j = 1; (j <= CurrentDecompLevel()); j++)
      {
        ThresholdLevel( policy, lambda[j - 1], j );
      }    
    }

    /// <summary>
    /// Performs thresholding on level N of the transform.
    /// </summary>
    /// <param name="policy">Policy for thresholding wavelet coefficients.</param>
    /// <param name="lambda">Threshold value.</param>
    /// <param name="N">Wavelet decomposition level (N ≥ 1). Level 0 is the original signal.</param>
    /// <exception cref="NMathException">Thrown if λ is less than
    /// zero.</exception>
    /// <remarks>Only detail coefficients are thresholded.</remarks>
    public void ThresholdLevel( ThresholdPolicy policy, double lambda, int N )
    {
      if ((lambda < 0))
        throw new InvalidArgumentException( Resources.ThresholdLessThanZero );

      // This is the stored detail array itself, so thresholding changes the transform in place and
      // affects later reconstructions.
      double[] coefficients = WaveletCoefficients( WaveletCoefficientType.Details, N );
      Func<double, double> f;
      if (policy == ThresholdPolicy.Hard)
        f = x =>
        {
          // Hard thresholding zeroes values with |x| <= lambda and leaves the rest unchanged.
          if (Math.Abs( x ) <= lambda) x = 0;
          return x;
        };
      else
        f = x =>
      {
        // Soft thresholding zeroes small values and shrinks the others toward zero by lambda. With
        // lambda = 1, the value 2.5 becomes 1.5, -3 becomes -2, and 0.4 becomes 0.
        if (Math.Abs( x ) <= lambda) x = 0; else x -= Math.Sign( x ) * lambda;
        return x;
      };
      // Each iteration reads and writes only its own index.
      Parallel.For( 0, coefficients.Length,
        i => { coefficients[i] = f( coefficients[i] ); } 
        );
    }

    /// <summary>
    /// Returns wavelet coefficients from the transform.
    /// </summary>
    /// <param name="type">Type of wavelet coefficients to return.</param>
    /// <param name="N">Wavelet decomposition level.</param>
    /// <returns>Wavelet coefficients.</returns>
    /// <exception cref="NMathException">Thrown if signal has not been decomposed.</exception>
    /// <exception cref="NMathException">Thrown if <paramref name="N"/> 
    /// is greater than <see cref="CurrentDecompLevel"/>.</exception>
    public double[] WaveletCoefficients( WaveletCoefficientType type, int N )
    {
      if (levels_.Count == 0)
        throw new NMathException( Resources.TheSignalHasNotBeenDecomposed );

      if (N > CurrentDecompLevel())
        throw new InvalidArgumentException( String.Format( 
          Resources.WaveletDecompLevelGreaterThanCurrentMaximumLevel, CurrentDecompLevel(), N ) );

      if (type == WaveletCoefficientType.Details)
      {
        // Detail coefficients for level N are stored at index N-1. The returned array is the
        // stored one, not a copy.
        Level<double> l = levels_[N - 1];
        return l.decomposition;
      }
      else
      {
        // The approximation at the deepest level is stored directly as the last entry. Shallower
        // approximations must be rebuilt by inverse transforms.
        if (N == CurrentDecompLevel())
        {
          Level<double> l = levels_[levels_.Count - 1];
          return l.decomposition;
        }
        return Reconstruct(N);
      }
    }

    /// <summary>
    /// Reconstructs the details from the approximation at level N.
    /// </summary>
    /// <remarks>
    /// Used to build visualizations of the decomposition.
    /// </remarks>
    /// <param name="N">Wavelet decomposition level.</param>
    /// <returns>Reconstructed data.</returns>
    /// <exception cref="NMathException">Thrown if signal has not been decomposed.</exception>
    public double[] Reconstruct( int N )
    {
      if (levels_.Count == 0)
        throw new NMathException( Resources.TheSignalHasNotBeenDecomposed );

      if (N > levels_[( levels_.Count ) - 1].L)
        throw new InvalidArgumentException( String.Format( 
          Resources.WaveletReconstructionLevelGreaterThanCurrentMaximumLevel, N, levels_.Count ) );

      if (N < 1)
        throw new InvalidArgumentException( String.Format( Resources.InvalidWaveletReconstructionLevel, N ) );

      if (N == levels_.Count - 1)
      {
        Level<double> l = levels_[N];
        return l.decomposition;
      }
      // Reconstruction starts from the final approximation and the deepest details, then works
      // down one level at a time toward level N.
      double[] tempApprox = IDWT( levels_[levels_.Count - 1].decomposition,
        levels_[levels_.Count - 2].decomposition, true );
      for (int j = levels_.Count - 3; j > ( N - 1 ); j--)
      {
        // Lengths at adjacent levels can differ by one after subsampling an odd length. In that
        // case the unmatched IDWT form is used, which expects the approximation to be one longer
        // than the details.
        if (tempApprox.Length == levels_[j].decomposition.Length)
        {
          tempApprox = IDWT( tempApprox, levels_[j].decomposition, true );
        }
        else
        {
          tempApprox = IDWT( tempApprox, levels_[j].decomposition, false );
        }
      }
      // The inverse transform can produce extra samples, so the result is trimmed to the length
      // recorded before the level was decomposed.
      if (tempApprox.Length != levels_[N].PreviousLevelLength)
      {
        Level<double> l = levels_[N];
        double[] tempA = new double[l.PreviousLevelLength];
        Array.Copy( tempApprox, 0, tempA, 0, tempA.Length );
        return tempA;
      }
      return tempApprox;
    }

    /// <summary>
    /// Returns the signal, reconstructed from the current transform.
    /// </summary>
    public double[] Reconstruct()
    {
      if (levels_.Count == 0)
        throw new NMathException( Resources.TheSignalHasNotBeenDecomposed );

      Level<double> l = levels_[( levels_.Count - 1 )];
      double[] tempApprox = IDWT( l.decomposition, levels_[levels_.Count - 2].decomposition, true );
      // The loop runs all the way down to index 0, the first detail level, so the result has the
      // length of the original signal.
      for (int j = levels_.Count - 3; j > ( -1 ); j--)
      {
        if (tempApprox.Length == levels_[j].decomposition.Length)
        {
          tempApprox = IDWT( tempApprox, levels_[j].decomposition, true );
        }
        else
        {
          tempApprox = IDWT( tempApprox, levels_[j].decomposition, false );
        }
      }
      // The result is trimmed to the length of the original signal, which is recorded on the first
      // level.
      if (tempApprox.Length != levels_[0].PreviousLevelLength)
      {
        double[] temp = new double[(levels_[0].PreviousLevelLength)];
        Array.Copy( tempApprox, 0, temp, 0, temp.Length );
        return temp;
      }
      return tempApprox;
    }

    /// <summary>
    /// Decomposes wavelets to level <paramref name="N"/> and stores the wavelet coefficients.
    /// </summary>
    /// <param name="N">Wavelet decomposition level.</param>
    /// <exception cref="NMathException">Thrown if original signal has not been set (ie., is null).</exception>
    /// <exception cref="NMathException">Thrown if <paramref name="N"/> is
    /// greater than <see cref="MaximumDecompLevel"/>.</exception>
    public void Decompose( int N )
    {
      if (data_ == null)
        throw new NullReferenceException( Resources.TheOriginalSignalHasNotBeenSetAndThereforeTheTransformCannotBePerformed );

      if (N > MaximumDecompLevel())
        throw new InvalidArgumentException( String.Format( 
          Resources.WaveletDecompLessThanOrEqualToMaxLevel, MaximumDecompLevel(), N ) );

      // Decomposition always starts again from the original signal rather than extending an
      // existing decomposition.
      levels_.Clear();

      double[] A = new double[DecompLength( data_.Length )];
      double[] D = new double[DecompLength( data_.Length )];
      DWT( data_, out A, out D );
      Level<double> ThisLevel;
      ThisLevel.PreviousLevelLength = data_.Length;
      
      double[] tempD;
      double[] tempA;

      // After the loop, levels_ holds the details for levels 1..N at indices 0..N-1. The final
      // approximation is then appended, so Count is N+1. With N = 0 only the first approximation
      // is stored.
      for (int j = 0; j < N; j++)
      {
        ThisLevel.L = (j + 1);
        ThisLevel.decomposition = D;
        levels_.Add( ThisLevel );
        ThisLevel.PreviousLevelLength = D.Length;

        // Each pass stores the current details, then computes the next level from the current
        // approximation only if more levels remain. The ++j/j-- pair leaves j unchanged for the
        // loop's own increment.
        if (( ++j ) >= N) break;

        tempA = new double[DecompLength( levels_[j - 1].decomposition.Length )];
        tempD = new double[DecompLength( levels_[j - 1].decomposition.Length )];
        DWT( A, out tempA, out tempD );
        A = tempA;
        D = tempD;
        j--;
      }
      ThisLevel.L = levels_.Count;
      ThisLevel.decomposition = A;
      // The approximation has the same input length as the last detail level, because both come
      // from the same DWT call.
      if (levels_.Count != 0)
      {
        Level<double> l = levels_.Last();
        ThisLevel.PreviousLevelLength = l.PreviousLevelLength;
      }
      else
        ThisLevel.PreviousLevelLength = 0;
      levels_.Add( ThisLevel );
    }


    /// <summary>
    /// Performs the discrete wavelet transform on the provided signal, using the
    /// current <see cref="DiscreteWaveletTransform.WaveletMode"/>.
    /// </summary>
    /// <param name="signal">Signal to be decomposed.</param>
    /// <param name="approx">Approximation coefficients.</param>
    /// <param name="details">Wavelet coefficients.</param>
    public void DWT( double[] signal, out double[] approx, out double[] details )
    {
      int destLength = DecompLength( signal.Length );
      // lowpass
      approx = convolveAndSubsample( signal, ( (DoubleWavelet)wavelet_ ).LowDecFilter );
      // highpass
      details = convolveAndSubsample( signal, ( (DoubleWavelet)wavelet_ ).HighDecFilter );
    }

    /// <summary>
    /// Performs the inverse discrete wavelet transform on the provided signal, using the
    /// wavelets chosen at construction.
    /// </summary>
    /// <param name="approx">Approximation coefficients.</param>
    /// <param name="details">Wavelet coefficients.</param>
    /// <param name="sizeMatch">If true, <paramref name="approx"/> and <paramref name="details"/> 
    /// must be of equal length.</param>
    /// <returns>The reconstructed signal.</returns>
    public double[] IDWT( double[] approx, double[] details, bool sizeMatch = true )
    {
      if ((approx == null) || (details == null))
      {
        throw new ArgumentNullException( Resources.ApproximationAndWaveletCoefficientsMustBeNonZero );
      }
      if ((approx.Length < ( Wavelet.Length / 2 )) || (details.Length < ( Wavelet.Length / 2 ))) 
        throw new InvalidArgumentException( Resources.LengthOfApproxAndDetailsMustBeGreaterThanOneHalfWaveletLength );
      // When sizeMatch is true, the approximation and details must have equal lengths. When it is
      // false, the approximation must be exactly one longer, as checked next.
      if (!( approx.Length == details.Length ) & ( sizeMatch ))
        throw new InvalidArgumentException( Resources.LengthOneIsDetailsVectorMustBeOneLessThanLengthOfApprox );
      if ((approx.Length - 1 != details.Length) && ( !sizeMatch ))
        throw new InvalidArgumentException( Resources.LengthOfApproxAndDetailsAreNotCompatible );

      double[] tempA = upsampleAndConvolve( approx, ( (DoubleWavelet)wavelet_ ).LowRecFilter );
      double[] tempD = upsampleAndConvolve( details, ( (DoubleWavelet)wavelet_ ).HighRecFilter );
      double[] tempAD = new double[tempD.Length];
      // If upsampling leaves both parts the same length, the full sum is taken regardless of the
      // caller's flag.
      if ((tempA.Length == tempD.Length))
        sizeMatch = true;			
      if ((sizeMatch))
      {
        for (int i = 0; i < tempAD.Length; i++)
        {
          tempAD[i] = tempA[i] + tempD[i];
        }
      }
      else
      {
        for (int i = 0; i < tempA.Length - 2; i++)
        {
          tempAD[i] = tempA[i] + tempD[i];
        }
      }
      double[] tempIDWT;
      tempIDWT = new double[( details.Length * 2 ) - wavelet_.Length + 2];
      // The first wavelet length - 2 samples of the sum are filter delay and are skipped.
      Array.Copy( tempAD, wavelet_.Length - 2,
        tempIDWT, 0, tempIDWT.Length );
      return tempIDWT;
    }

    private double[] upsampleAndConvolve( double[] a, double[] b )
    {
      // Zeros are placed between samples, so n inputs become 2n-1 values. For example, [a0,a1,a2]
      // becomes [a0,0,a1,0,a2].
      double[] aprime = new double[a.Length * 2 - 1];
      // upsample a with zeros (these are dyadic vectors)
      Parallel.ForEach( Enumerable.Range(0,2 * a.Length - 1).Where(i=>i%2==0),i=>
        {
          aprime[i] = a[i / 2];
          // Each even index writes only its own slot and the slot after it, so the parallel
          // iterations never write the same element.
          if (i + 1 < aprime.Length) aprime[i + 1] = 0;
        } );

      // convolve with filter b and return
      Double1DConvolution conv = new Double1DConvolution( b, aprime.Length );
      return (conv.Convolve( aprime ));
    }

    double[] convolveAndSubsample( double[] a, double[] b )
    {
      Double1DConvolution conv1 = new Double1DConvolution( b, a.Length );
      double[] convResult = conv1.Convolve( a );


      double[] dest = new double[DecompLength( a.Length )]; 
      
      // Each edge buffer is 2*edgeExtension_ long. leadingEdge_ holds the padding followed by the
      // first signal values, and trailingEdge_ holds the last signal values followed by the
      // padding. Both are shared fields and are overwritten on every call.
      if ((this.mode_ == WaveletMode.PeriodicPadding))
      {
        for ( int i = 0; i < edgeExtension_; i++)
        {
          // Periodic padding wraps the end of the signal before its start and the start of the
          // signal after its end.
          leadingEdge_[this.edgeExtension_ - 1 - i] = a[a.Length - 1 - i];
          trailingEdge_[i + this.edgeExtension_] = a[i];
        }
      }
      if ((this.mode_ == WaveletMode.ConstantPadding))
      {
        for ( int i = 0; i < wavelet_.Length; i++)
        {
          // Constant padding repeats the first and last samples.
          leadingEdge_[i] = a[0];
          trailingEdge_[i + wavelet_.Length] = a[a.Length - 1];
        }
      }
      if ((this.mode_ == WaveletMode.SymmeticPadding))
      {
        for ( int i = 0; i < wavelet_.Length; i++)
        {
          // Symmetric padding mirrors the signal about each end.
          leadingEdge_[i] = a[wavelet_.Length - 1 - i];
          trailingEdge_[wavelet_.Length + i] = a[a.Length - 1 - i];
        }
      }
      // Here the real signal samples are placed next to the padding, so convolving a buffer yields
      // correct outputs at that edge.
      for (int i = edgeExtension_; i < 2 * edgeExtension_; i++)
      {
        leadingEdge_[i] = a[i - edgeExtension_];
        trailingEdge_[i - edgeExtension_] = a[a.Length - ( 2 * edgeExtension_ - i )];
      }

      Double1DConvolution conv = new Double1DConvolution( b, leadingEdge_.Length );
      double[] tempLeadingEdgeConvolve = conv.Convolve( leadingEdge_ );
      Double1DConvolution conv2 = new Double1DConvolution( b, trailingEdge_.Length );
      double[] tempTrailingEdgeConvolve = conv2.Convolve( trailingEdge_ );
      // take care of edge parts and return to "true" size of a
      for ( int i = 0; i < edgeExtension_; i++)
      {
        // The first and last edgeExtension_ outputs of the plain convolution are replaced with the
        // edge-buffer results, which account for the chosen padding.
        convResult[i] = tempLeadingEdgeConvolve[edgeExtension_ + i];
        convResult[convResult.Length - edgeExtension_ + i] = tempTrailingEdgeConvolve[edgeExtension_ - 1 + i];
      }
      int k = wavelet_.Length / 2 - 1;
      int counter = 1;
      // Only the odd-indexed convolution outputs (counter 1, 3, 5, ...) are kept, which halves the
      // length into dest.
      for (int i = 0; i + 1 < convResult.Length + ( wavelet_.Length / 2 - 1 ) * 2 + ( convResult.Length - 1 ) % 2; i += 2)
      {
        if ((counter < convResult.Length))
        {
          convResult[i / 2] = convResult[counter];
          if ((i / 2 < dest.Length))
          {
            dest[i / 2] = convResult[counter];
          }
        }
        else
          if ((this.mode_ == WaveletMode.PeriodicPadding))
          {
            if ((wavelet_.Length > 2))
            {
              int temp = counter - ( convResult.Length - 1 );
              int y = convResult.Length - 1 - temp + ( convResult.Length - 1 ) % 2;
              dest[--k] = convResult[y];
            }
          }
        counter += 2;

      }
      return dest;
    }

    /// <summary>
    /// Creates a deep copy of this <see cref="DoubleDWT"/>.
    /// </summary>
    /// <returns>Deep copy of this <see cref="DoubleDWT"/>.</returns>
    public object Clone()
    {
      return new DoubleDWT( this );
    }
  }
}
