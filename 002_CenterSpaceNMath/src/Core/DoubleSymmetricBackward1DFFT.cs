using System;

namespace CenterSpace.NMath.Core
{
	/// <summary>
	/// DoubleSymmetricBackward1DFFT objects perform a 1D Inverse Fast Fourier Transform on a
	/// Hermitian conjugate symmetric one dimensional spectrum with double-precision
	/// FFT kernel.
	/// </summary>
	/// <remarks>
	/// <para> The standard FFT computation relies on the Hermitian conjugate
	/// symmetry (X(f) = X*(-f) ) of the complex spectrum that is generated from a
	/// real-valued time-domain signal. The spectrum for a real signal will contain,
	/// assuming N (the length) is even, N/2+1 unique complex numbers. The remaining
	/// values, due to this symmetry, assure that the inverse FFT of this spectrum
	/// will generate a real-valued time-domain signal.
	/// </para>
	/// <para>
	/// The computation is <c>in-place</c>; the result output overwrites the
	/// original data. The length for the transform is prescribed at object
	/// construction time. Computed data lengths must be equal to the prescribed
	/// length.
	/// </para>
	/// <para>
	/// The FFT data must be packed in one of the formats acceptable to NMath FFTs.
	/// See the FFT documentation for details.
	/// </para>
	/// <para>
	/// Finally, the packed FFT has several formats (real vectors, complex
	/// vectors, real arrays, rows complex arrays). See the FFT documentation for
	/// details.
	/// </para>
	/// <para>
	/// A typical transform produces an array that is unnormalized, 
	/// thus the result will be N times greater than the original
	/// signal prior to the forward FFT. See the documentation of 
	/// the <see cref="BackwardScaleFactor"/> for more detail..
	/// </para>
	/// </remarks>
	[Serializable]
	public class DoubleSymmetricBackward1DFFT : FFTBase, ICloneable
	{
		#region Constructors
		/// <summary>
		/// Constructs a DoubleSymmetricBackward1DFFT object of a given length.
		/// </summary>
		/// <remarks>
		/// The <paramref name="fftlength"/> is the length of the inverse transform
		/// to be computed, i.e., the size of the output condition, not the amount of
		/// data in the input.
		/// </remarks>
		/// <param name="fftlength"> The length of the inverse transform to compute.</param>
		public DoubleSymmetricBackward1DFFT(int fftlength)
			: base(FFTDirection.BACKWARD, FFTPrecision.DOUBLE,FFTDomain.REAL, fftlength)
		{
		}

		/// <summary>
		/// Creates a DoubleSymmetricBackward1DFFT object from an FFTBase object.
		/// </summary>
		/// <param name="fft">Base FFT object from which to inherit properties.</param>
		/// <exception cref="NMathFormatException">
		/// If FFTBase object does not match forward transform.
		/// </exception>
		public
			DoubleSymmetricBackward1DFFT(FFTBase fft)
			: base(ref fft, FFTDirection.BACKWARD)
		{
			// Check the dimension, domain, and precision to see if these are
			// consistent with the type of transform we're creating

			if ((fft.Dimension != 1)
				|| (fft.Domain.Equals(FFTDomain.COMPLEX))
				|| (fft.Precision.Equals(FFTPrecision.FLOAT)))
			{
				// Only a 1D double-precision real transform can be turned into this backward
				// transform.
				throw new NMathFormatException(Properties.Resources.FFT1dOnlyMessage);
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// Multiplication factor for inverse FFT transforms
		/// </summary>
		/// <remarks>
		/// <para> All inverse (backward) FFTs include the ability to specify a
		/// multiplicative factor for normalizing the inverse results. The default behavior
		/// assumes that forward FFTs have not been scaled, so there is no normalization 
		/// factor (the default value of BackwardScaleFactor is 1.0). 
		/// </para>
		/// <para>Because only a forward FFT can determine a proper normalization and there
		/// are many possible ways to normalize an FFT, it is up to the discretion 
		/// of the caller of the forward FFT methods to determine how to handle the
		/// normalization. The following is a list of common normalization factors and
		/// how to implement them.
		/// </para>
		/// <list type="bullet">
		/// <listheader>
		/// <description>
		/// Common normalization yielding the identity
		/// transform for successive FFTs.
		/// </description>
		/// </listheader>
		/// <item>
		/// <description> Specify the forward FFT normalization with 1/N </description>
		/// </item>
		/// <item>
		/// <description> Specify the inverse normalization as 1.0 (the default) </description>
		/// </item>
		/// </list>
		/// <list type="bullet">
		/// <listheader>
		/// <description>
		/// Normalization result in a unitary transform.
		/// </description>
		/// </listheader>
		/// <item>
		/// <description>
		/// Specify the forward FFT normalization with 1/sqrt(N)
		/// </description>
		/// </item>
		/// <item>
		/// <description>
		/// Specify the inverse normalization with 1/sqrt(N) </description>
		/// </item>
		/// </list>
		/// <list type="bullet">
		/// <listheader>
		/// <description>
		/// Normalization is placed on the inverse transform. This scheme is
		/// notable because the convolution theorem works when convolving via
		/// multiplying transformed signals when this normalization
		/// scheme is used.
		/// </description>
		/// </listheader>
		/// <item>
		/// <description>
		/// Specify the forward FFT normalization with 1.0 (the default)
		/// </description>
		/// </item>
		/// <item>
		/// <description>
		/// Specify the inverse normalization with 1/N
		/// </description>
		/// </item>
		/// </list>
		/// <para>
		/// <see href="http://www.fftw.org/fftw3.pdf"/> recommends using the first option
		/// (unscaled forward and 1/N for the inverse) for real-valued signals, and the 
		/// other two when using the transform to compute approximations to Fourier series.
		/// If no scaling is specified (the default scale factor is 1.0 for both 
		/// forward and inverse scales), then performing a forward then inverse 
		/// transform yields the original signal N times larger than the original signal. 
		/// </para>
		/// <para>
		/// Because most users expect the inverse scaling, only the property for a scaling
		/// factor for the inverse transform are provided. The user will need to 
		/// implement any forward scaling themselves as needed after the transform is computed.
		/// </para>
		/// <para>
		/// The call to set this property is inexpensive.  However, changing this
		/// property between subsequent calls to an FFT computation
		/// members function <b>will</b> incur significant re-computation time.
		/// </para>
		/// </remarks>
		public double BackwardScaleFactor
		{
			// The scale factor is kept in the shared configuration, so changing it affects later
			// calls on this object.
			get { return ipconfig_.BackwardScaleFactor; }
			set { ipconfig_.BackwardScaleFactor = value; }
		}
		#endregion

		#region Public FFT functions

		/// <summary>
		/// In-place conversion from a packed spectrum vector to a time-domain signal.
		/// </summary>
		/// <remarks> 
		/// The input <paramref name="vinout"/> is a packed one-dimensional real vector,
		/// where the computed data overwrites the vector. The packed 
		/// (input) data is as follows:
		///<list type="number">
		/// <listheader>
		/// <description><c>For</c> N = the vector length vector1D[N], where N is odd:</description>
		/// </listheader> 
		/// <item>
		/// <term>1.</term>
		/// <description>For 0 &lt;= N &lt; N/2+1, the real axis frequency terms:
		/// [0] is the 0-frequency term, [N/2] is the Nyquist frequency term.
		/// </description>
		/// </item>
		/// </list>
		/// <para>
		/// The results in vinout are the time-domain signal data, resulting in a packed
		/// 1-d array of doubles, which must be unpacked to use as a complex signal. 
		/// The resulting data is computed without normalization, so it will typically 
		/// will be N times greater than the original signal in the forward transform, 
		/// unless the forward transform was normalized. See the documentation for 
		/// <see cref="BackwardScaleFactor"/> for more details.
		/// </para>
		/// <exception cref="InvalidArgumentException">
		/// If input DoubleVector is not contiguous or has not adequate size.
		/// </exception>
		/// </remarks>
		/// <param name="vinout"> Spectrum storage vector for use in this transform.</param>
		public void FFTInPlace(DoubleVector vinout)
		{
            // The kernel reads the raw backing array from the offset, so a stride other than 1
            // would make it read the wrong elements.
            if (vinout.Stride != 1)
            {
                throw new InvalidArgumentException(Properties.Resources.StrideOneInputError);
            }
            // Only a minimum length is enforced; extra elements past Length are left untouched.
            if (vinout.Length < Length)
            {
                throw new MismatchedSizeException(Properties.Resources.ArgumentMustBeMinFFTSizeMessage);
            }
            // The vector's offset into its data block is passed on so the transform starts at the
            // vector's first element, not the block's.
            FFTInPlace(vinout.DataBlock.Data, vinout.DataBlock.Offset);
        }
		
		/// <summary>
		/// In-place conversion from a packed spectrum array to a time-domain signal.
		/// </summary>
		/// <remarks> 
		/// The input 
		/// <paramref name="vinout"/> is a packed one-dimensional real array,
		/// where the computed data overwrites the vector. The packed 
		/// (input) data is as follows:
		///<list type="number">
		/// <listheader>
		/// <description><c>For</c> N = the vector length vector1D[N], where N is odd:</description>
		/// </listheader> 
		/// <item>
		/// <term>1.</term>
		/// <description>For 0 &lt;= N &lt; N/2+1, the real axis frequency terms:
		/// [0] is the 0-frequency term, [N/2] is the Nyquist frequency term.
		/// </description>
		/// </item>
		/// </list>
		/// <para>
		/// The results in vinout are the time-domain signal data, resulting in a packed
		/// 1-d array of doubles, which must be unpacked to use as a complex signal. 
		/// The resulting data is computed without normalization, so it will typically 
		/// will be N times greater than the original signal in the forward transform, 
		/// unless the forward transform was normalized. See the documentation for 
		/// <see cref="BackwardScaleFactor"/> for more details.
		/// </para>
		/// <exception cref="InvalidArgumentException">
		/// If input array has not adequate size.
		/// </exception>
		/// </remarks>
		/// <param name="vinout"> Spectrum storage array for use in this transform.</param>
		public void FFTInPlace(Double[] vinout)
		{
			FFTInPlace( vinout, 0 );
		}

		/// <summary>
		/// In-place conversion from a packed spectrum array to a time-domain signal, with
		/// offset of first packed value.
		/// </summary>
		/// <remarks> 
		/// see remarks in fft in-place above;
		/// use the offset to specify where in the linear array of the data is found
		/// </remarks>
		/// <param name="vinout"> Spectrum storage array for use in this transform.</param>
		/// <param name="offset"> offset of packed data in array.</param>
		public void FFTInPlace(Double[] vinout, int offset)
		{
			// At least Length values are needed from the offset onward; for Length 8 and offset 3
			// the array must hold 11 or more.
			if ( vinout.Length - offset < Length )
			{
				throw new InvalidArgumentException(Properties.Resources.ArgumentMustBeMinFFTSizeMessage);
			}

			NMathKernel.FFTKernel.Backward1DFFT( ipconfig_.Manager, vinout, offset );
		}
		
		/// <summary>
		/// Conversion from a packed spectrum vector to a time-domain signal.
		/// </summary>
		/// <param name="vin"> Input spectrum.</param>
		/// <param name="vout"> Output time-domain.</param>
		/// <exception cref="InvalidArgumentException">
        /// If either input vector is not contiguous or has not adequate size.
        /// </exception>
        /// <remarks>
		/// <para> The input 
		/// <paramref name="vin"/> is a packed one-dimensional real vector,
		/// where the computed data goes to <paramref name="vout"/>. The packed 
		/// (input) data is as follows:
		///<list type="number">
		/// <listheader>
		/// <description><c>For</c> N = the vector length vector1D[N], where N is odd:</description>
		/// </listheader> 
		/// <item>
		/// <term>1.</term>
		/// <description>For 0 &lt;= N &lt; N/2+1, the real axis frequency terms:
		/// [0] is the 0-frequency term, [N/2] is the Nyquist frequency term.
		/// </description>
		/// </item>
		/// </list>
		/// </para>
		/// <para>
		/// The results in vout are the time-domain signal data, resulting in a packed
		/// 1-d array of doubles, which must be unpacked to use as a complex signal. 
		/// The resulting data is computed without normalization, so it will typically 
		/// will be N times greater than the original signal in the forward transform, 
		/// unless the forward transform was normalized. See the documentation for 
		/// <see cref="BackwardScaleFactor"/> for more details.
		/// </para>
		/// </remarks>
		public void FFT(DoubleVector vin, ref DoubleVector vout)
		{
            // The input is checked against its backing array from the offset; the output view
            // must hold the full time-domain length.
            if (vin.Stride != 1 || vout.Stride != 1)
            {
                throw new InvalidArgumentException(Properties.Resources.StrideOneInputError);
            }
            if (vin.DataBlock.Data.Length - vin.DataBlock.Offset < Length)
            {
                throw new InvalidArgumentException(Properties.Resources.ArgumentMustBeMinFFTSizeMessage);
            }
            if (vout.Length < Length)
            {
                throw new InvalidArgumentException(Properties.Resources.FFTOutputNotValidSizeMessage);
            }

            // Output is written starting at vout's own offset into its backing array.
            NMathKernel.FFTKernel.Backward1DFFT(ipconfig_.Manager, vin.DataBlock.Data, vin.DataBlock.Offset, vout.DataBlock.Data, vout.DataBlock.Offset);
		}
		
		/// <summary>
		/// Conversion from a packed spectrum array to a time-domain signal.
		/// </summary>
		/// <remarks>
		/// <para> The input <paramref name="vin"/> is a packed one-dimensional real
		/// vector array, where the computed data goes to <paramref name="vout"/>. The
		/// packed (input) data is as follows:
		///</para>
		///<list type="number">
		/// <listheader>
		/// <description>
		/// <c>For</c> N = the array length vector1D[N], where N is odd:
		/// </description>
		/// </listheader> 
		/// <item>
		/// <term>1.</term>
		/// <description>
		/// For 0 &lt;= N &lt; N/2+1, the real axis frequency terms:
		/// [0] is the 0-frequency term, [N/2] is the Nyquist frequency term.
		/// </description>
		/// </item>
		/// </list>
		/// <para>
		/// The results in vout are the time-domain signal data, resulting in a packed
		/// 1-d array of doubles, which must be unpacked to use as a complex signal. 
		/// The resulting data is computed without normalization, so it will typically 
		/// will be N times greater than the original signal in the forward transform, 
		/// unless the forward transform was normalized. See the documentation for 
		/// <see cref="BackwardScaleFactor"/> for more details.
		/// </para>
		/// </remarks>
		/// <param name="vin"> Input spectrum.</param>
		/// <param name="vout"> Output time-domain.</param>
		/// <exception cref="InvalidArgumentException">
		/// If either input array has not adequate size.
		/// </exception>
		public void FFT(Double[] vin, Double[] vout)
		{
			FFT( vin, 0, vout );
		}
		
		/// <summary>
		/// Conversion from a packed spectrum array to a time-domain signal with an
		/// offset to represent the starting index of the packed data.
		/// </summary>
		/// <remarks>
		/// <para> The input <paramref name="vin"/> is a packed one-dimensional real
		/// vector array, where the computed data goes to <paramref name="vout"/>. The
		/// packed (input) data is as follows:
		///</para>
		///<list type="number">
		/// <listheader>
		/// <description>
		/// <c>For</c> N = the array length vector1D[N], where N is odd:
		/// </description>
		/// </listheader> 
		/// <item>
		/// <term>1.</term>
		/// <description>
		/// For 0 &lt;= N &lt; N/2+1, the real axis frequency terms:
		/// [0] is the 0-frequency term, [N/2] is the Nyquist frequency term.
		/// </description>
		/// </item>
		/// </list>
		/// <para>
		/// The results in vout are the time-domain signal data, resulting in a packed
		/// 1-d array of doubles, which must be unpacked to use as a complex signal. 
		/// The resulting data is computed without normalization, so it will typically 
		/// will be N times greater than the original signal in the forward transform, 
		/// unless the forward transform was normalized. See the documentation for 
		/// <see cref="BackwardScaleFactor"/> for more details.
		/// </para>
		/// </remarks>
		/// <param name="vin"> Input spectrum.</param>
		/// <param name="vinoffset"> offset of the first packed value in array.</param>
		/// <param name="vout"> Output time-domain.</param>
		/// <exception cref="InvalidArgumentException">
		/// If either input array has not adequate size.
		/// </exception>
		public void FFT(Double[] vin, int vinoffset, Double[] vout)
		{
			if ( vin.Length - vinoffset < Length )
			{
				 throw new InvalidArgumentException(Properties.Resources.ArgumentMustBeMinFFTSizeMessage);
			}
			// The output must hold the full time-domain length, as it is written starting at index
			// 0.
			if ( vout.Length < Length )
			{
				 throw new InvalidArgumentException(Properties.Resources.FFTOutputNotValidSizeMessage);
			}

			NMathKernel.FFTKernel.Backward1DFFT( ipconfig_.Manager, vin, vinoffset, vout, 0 );
		}

		/// <summary>
		/// In-place conversion of 2D array packed spectrum rows to time-domain signals.
		/// </summary>
		/// <remarks> 
		/// <para> The input <paramref name="arrayinout"/> is a set of multiple
		/// row-oriented one-dimensional real vectors, packed as rows into an 
		/// array, where the computed data overwrites back into the new array. 
		/// The packed (input) data is as follows:
		///</para>
		///<list type="number">
		/// <listheader>
		/// <description><c>For</c> N = the vector length vector1D[N], where N is odd:</description>
		/// </listheader> 
		/// <item>
		/// <term>1.</term>
		/// <description>For 0 &lt;= N &lt; N/2+1, the real axis frequency terms:
		/// [0] is the 0-frequency term, [N/2] is the Nyquist frequency term.
		/// </description>
		/// </item>
		/// </list>
		/// <para>
		/// The results in arrayinout are the time-domain signal data, resulting in a 
		/// set of packed  1-d array of complex doubles, which must be unpacked 
		/// to use as a complex signal. 
		/// The resulting data is computed without normalization, so it will typically 
		/// will be N times greater than the original signal in the forward transform, 
		/// unless the forward transform was normalized. See the documentation for 
		/// <see cref="BackwardScaleFactor"/> for more details.
		/// </para>
		/// <para><strong>WARNING:</strong>  THIS METHOD IS DEPRECATED. 
		/// USE <see cref="FFTInPlaceArray"/> INSTEAD!
		/// </para>
		/// </remarks>
		/// <param name="arrayinout"> Spectrum storage array for use in this transform.</param>
		[Obsolete("Use FFTInPlaceArray() instead.")]
		[CLSCompliant(false)]
		public void FFTInPlace(Double[,] arrayinout)
		{
			// Warning: set arrayinout in caller to afterwards adjust the dimension
			// appropriately

			if ( arrayinout.GetLength( 1 ) < Length )
			{
				// Only the row length is checked; every row of the array is transformed.
				throw new MismatchedSizeException(Properties.Resources.ArgumentMustBeMinFFTSizeMessage);
			}

			NMathKernel.FFTKernel.Backward1DRowArrayFFT(
				ipconfig_.Manager, arrayinout );
		}

		/// <summary>
		/// In-place conversion of 2D array packed spectrum rows to time-domain signals.
		/// </summary>
		/// <remarks> 
		/// <para> The input <paramref name="arrayinout"/> is a set of multiple
		/// row-oriented one-dimensional real vectors, packed as rows into an 
		/// array, where the computed data overwrites back into the new array. 
		/// The packed (input) data is as follows:
		///</para>
		///<list type="number">
		/// <listheader>
		/// <description><c>For</c> N = the vector length vector1D[N], where N is odd:</description>
		/// </listheader> 
		/// <item>
		/// <term>1.</term>
		/// <description>For 0 &lt;= N &lt; N/2+1, the real axis frequency terms:
		/// [0] is the 0-frequency term, [N/2] is the Nyquist frequency term.
		/// </description>
		/// </item>
		/// </list>
		/// <para>
		/// The results in arrayinout are the time-domain signal data, resulting in a 
		/// set of packed  1-d array of complex doubles, which must be unpacked 
		/// to use as a complex signal. 
		/// The resulting data is computed without normalization, so it will typically 
		/// will be N times greater than the original signal in the forward transform, 
		/// unless the forward transform was normalized. See the documentation for 
		/// <see cref="BackwardScaleFactor"/> for more details.
		/// </para>
		/// </remarks>
		/// <param name="arrayinout"> Spectrum storage array for use in this transform.</param>
		public void FFTInPlaceArray(Double[,] arrayinout)
		{
			// Warning: set arrayinout in caller to afterwards adjust the dimension
			// appropriately

			if ( arrayinout.GetLength( 1 ) < Length )
			{
				// Same checks and kernel call as the deprecated overload, which remains for
				// compatibility.
				throw new MismatchedSizeException(Properties.Resources.ArgumentMustBeMinFFTSizeMessage);
			}

			NMathKernel.FFTKernel.Backward1DRowArrayFFT(
				ipconfig_.Manager, arrayinout );
		}

		/// <summary>
		/// Creates a new DoubleSymmetricBackward1DFFT from this DoubleSymmetricBackward1DFFT.
		/// </summary>
		/// <remarks> 
		/// All parameters of the new object are inherited from this object.
		/// </remarks>
		public DoubleSymmetricBackward1DFFT CreateInverseFFT()
		{
			// The new object takes its settings from this one through the FFTBase constructor,
			// which also checks dimension, domain and precision.
			return new DoubleSymmetricBackward1DFFT(this);
		}

		/// <summary>
		/// A normalization scale factor is computed from the dimensions of the FFT
		/// computation and applied to each call to a "BackwardFFT" function.
		/// </summary>
		/// <remarks> 
		/// For example, 1-D FFT's over 
		/// vectors or arrays will have a normalization given by the number of
		/// points in the transform. This routine sets the BackwardScaleFactor property to
		/// multiply the computation by a normalization (scaling) factor as noted below
		/// for the call to an inverse FFT computation function.
		/// 
		/// <list type="bullet">
		/// <item>
		/// <description> 1-D FFT's of sequences or vectors will have <see
		/// cref="BackwardScaleFactor"/> 
		/// normalized to 1/L where L is the sequence or vector's length. 
		/// </description> 
		/// </item>
		/// </list>
		/// </remarks>
		public void SetScaleFactorByLength()
		{
			// For a length of 8 this sets the factor to 0.125, so a forward then backward pass
			// returns the original signal.
			BackwardScaleFactor = 1.0/(double)( ipconfig_.Manager.Length[0] );
		}

        #region ICloneable Members

        public Object Clone()
        {
            // The clone is built the same way as CreateInverseFFT.
            DoubleSymmetricBackward1DFFT fft = new DoubleSymmetricBackward1DFFT(this);

            return fft;
        }

        #endregion

		#endregion Public FFT functions

	} // DoubleSymmetricBackward1DFFT
}
