namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// A class representing a one-dimensional forward fast Fourier transform 
  /// for real signals.
  /// </summary>
  /// 
  /// <remarks>
  /// This class provides a very high-performance forward FFT for real 
  /// signals. To achieve the highest performance this class is optimized for 
  /// in-place operations. Therefore the main interface is comprised of four 
  /// forms of the FFTInPlace() method, FloatSymmetricSignalReader, and a 
  /// method to create an inverse FFT object.
  /// 
  /// In addition, simple versions of the FFT method, which performs an 
  /// out-of-place forward FFT, and a form of the CreateInverseFFT method, which 
  /// returns an inverse FFT object, are provided.
  /// 
  /// Note that if you previously had only an FFTBase object you can 
  /// create a FloatForward1DFFT object from it with the following code: 
  /// <code>var fft = new FloatForward1DFFT( fftbase );</code>
  /// Each FFT object is restricted to a single direction, forward or backward. 
  /// The constructor will throw an exception if the FFTBase object is not a 
  /// one-dimensional, real, single-precision FFT.
  ///</remarks>
  [System.Serializable]
  public class FloatForward1DFFT : FFTBase, System.ICloneable
  {
    #region Constructors
    /// <summary>
    /// Constructs a forward 1D FFT for real signals.
    /// </summary>
    /// <param name="fftlength">The FFT length.</param>
    public FloatForward1DFFT( int fftlength )
      : base( FFTDirection.FORWARD, FFTPrecision.FLOAT, FFTDomain.REAL, fftlength )
    { }


    /// <summary>
    /// Construct a FloatForward1DFFT object from an FFTBase
    /// object.
    /// </summary>
    /// <param name="fft">FFTBase object.</param>
    public FloatForward1DFFT( FFTBase fft )
      : base( ref fft, FFTDirection.FORWARD )
    {
      // The base must be one-dimensional, real and single precision. A complex or double-precision
      // base is rejected.
      if ( fft.Dimension != 1
        || fft.Domain.Equals( FFTDomain.COMPLEX )
        || fft.Precision.Equals( FFTPrecision.DOUBLE ) )
      {
        // This stops a complex FFTBase from being wrapped as a real forward transform.
        throw new NMathFormatException( NMathResources.RealTo1DBackFFTConstructorFormatException );
      }
    }
    #endregion

    #region Methods

    /// <summary>
    /// Gets or sets the scale factor. The forward FFT is multiplied by this scale factor. 
    /// </summary>
    public float ForwardScaleFactor
    {
      // Only ipconfig_ is read and written here. All real 1D transforms in this class run through
      // ipconfig_'s manager, including the out-of-place ones.
      get { return (float)ipconfig_.ForwardScaleFactor; }
      // No second configuration is updated, because every kernel call in this class uses
      // ipconfig_.Manager.
      set { ipconfig_.ForwardScaleFactor = value; }
    }

    /// <summary>
    /// Computes the forward real-to-hermitian FFT of the input real vector,
    /// storing only the nonredundant symmetric coefficients for the lower half 
    /// of the FFT result in the first row of the input array. Input vector must 
    /// have unit stride.
    /// </summary>
    /// <param name="vinout">A FloatVector used to contain the signal and the FFT result.
    /// The input signal must reside in the vector, but the vector must have the
    /// appropriate capacity to store the FFT result. For this reason the number
    /// of elements in the vector (vinout.Length) should be greater than or equal to the
    /// FFT length. Additionally, the vector must have unit stride.</param>
    /// <exception cref="InvalidArgumentException">vinout.Stride != 1. </exception>
    /// <exception cref="MismatchedSizeException">vinout.Length <TT>&lt;</TT> FFT length.</exception>
    /// <remarks>
    /// For a one-dimensional FFT there are FFTLength/2 nonredundant coefficients, 
    /// so the first row of the array must be capable of containing 
    /// (FFTLength/2 + 1) FloatComplex elements. The first element in the
    /// array is the DC bias, the (FFTLength/2 + 1)th element is the Nyquist
    /// frequency component.
    /// </remarks>
    public void FFTInPlace( FloatVector vinout )
    {
      // The kernel gets the raw array and offset, so a strided vector would be read as if it were
      // contiguous.
      if ( vinout.Stride != 1 )
      {
        throw new InvalidArgumentException(
          NMathResources.RequiredUnitStrideFormatException );
      }
      // The packed half-spectrum has the same number of floats as the signal. For length 8 that is
      // 5 complex values minus the always-zero imaginary parts, which fits in the 8 input slots,
      // so the FFT length is also the required capacity.
      int fftlength = Length;
      // The format message receives both the actual length and the required length, so the error
      // report shows the shortfall.
      if ( vinout.Length < fftlength )
      {
        throw new MismatchedSizeException(
          string.Format( NMathResources.FloatVectorLengthLessThanFFTLengthFormatException,
            vinout.Length, fftlength ) );
      }
      // The result is written back into the vector's storage starting at its offset, replacing the
      // real samples with packed coefficients.
      FFTInPlace( vinout.DataBlock.Data, vinout.DataBlock.Offset );
    }

    /// <overloads>
    /// <summary>Computes the in-place real-to-hermitian forward fast Fourier transform
    /// (FFT) of a float array storing only the nonredundant symmetric coefficients for the 
    /// lower half of the FFT result in the original array (in-place).
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Computes the in-place real-to-hermitian FFT of the specified float array with an internal 
    /// processor manager, storing only the nonredundant symmetric coefficients for the 
    /// lower half of the FFT result in the original array (in-place).
    /// </summary>
    /// <param name="vinout">The array to be transformed, will contain the result
    /// after computation.</param>
    /// <exception cref="MismatchedSizeException">Thrown if
    /// vinout.Length <TT>&lt;</TT> FFT length.</exception>
    /// <remarks>
    /// For a one-dimensional FFT there are FFTLength/2 nonredundant coefficients, 
    /// so the first row of the array must be capable of containing 
    /// (FFTLength/2 + 1) FloatComplex elements. The first element in the
    /// array is the DC bias, the (FFTLength/2 + 1)th element is the Nyquist
    /// frequency component.
    /// </remarks>
    public void FFTInPlace( float[] vinout )
    {
      // This whole-array call is the offset-zero case of the overload below.
      FFTInPlace( vinout, 0 );
    }

    /// <summary>
    /// Computes the in-place real-to-hermitian FFT of the specified float array with an offset 
    /// and internal processor manager, storing only the nonredundant symmetric coefficients 
    /// for the lower half of the FFT result in the original array (in-place).
    /// </summary>
    /// <param name="vinout">The array to be transformed, will contain the result
    /// after computation.</param>
    /// <param name="offset">The offset of the first array pos to start from.</param>
    /// <exception cref="MismatchedSizeException">Thrown if
    /// vinout.Length - offset <TT>&lt;</TT> FFT length.</exception>
    /// <remarks>
    /// For a one-dimensional FFT there are FFTLength/2 nonredundant coefficients, 
    /// so the first row of the array must be capable of containing 
    /// (FFTLength/2 + 1) FloatComplex elements. The first element in the
    /// array is the DC bias, the (FFTLength/2 + 1)th element is the Nyquist
    /// frequency component.
    /// </remarks>
    public void FFTInPlace( float[] vinout, int offset )
    {
      // The capacity needed is Length floats starting at the offset. For example, with Length 16
      // and offset 4, the array must hold at least 20 floats.
      int fftlength = Length;
      // A negative offset is not rejected here. The subtraction simply enlarges the space counted
      // as available.
      if ( vinout.Length - offset < fftlength )
      {
        // The message reports the total array length, not the space left after the offset.
        throw new MismatchedSizeException(
          string.Format( NMathResources.FloatArrayLengthLessThanFFTLengthFormatException,
            vinout.Length, fftlength ) );
      }
      // The transform runs in place on the caller's array, starting at the offset.
      NMathKernel.FFTKernel.Forward1DFFT( ipconfig_.Manager, vinout, offset );
    }

    /// <overloads>
    /// <summary>Computes the out-of-place real-to-hermitian forward fast Fourier 
    /// transform (FFT) of a FloatVector.</summary>
    /// </overloads>
    /// <summary>
    /// Computes the out-of-place real-to-hermitian FFT of the specified FloatVector 
    /// with an internal processor manager.
    /// </summary>
    /// <param name="vin">The vector to be transformed, will not be altered.</param>
    /// <param name="vout">The output vector, will contain the computed
    /// results. The method only computes the nonredundant symmetric 
    /// coefficients of the FFT. For a one-dimensional FFT there are FFTLength/2 
    /// nonredundant coefficients, so the vector must have at least FFTLength/2 + 1 
    /// elements; the first element in the vector is the DC bias, the (FFTLength/2 + 1)th 
    /// element is the Nyquist frequency component.</param>
    /// <exception cref="InvalidArgumentException">At least one vector does not 
    /// have unit stride.</exception>
    /// <exception cref="InvalidArgumentException">vout.Length <TT>&lt;</TT> FFT length.
    /// </exception>
    /// <exception cref="InvalidArgumentException">vin.Length <TT>&lt;</TT> FFT length.
    /// </exception>
    public void FFT( FloatVector vin, ref FloatVector vout )
    {
      // Both vectors must be contiguous, because only their raw arrays reach the kernel.
      if ( vin.Stride != 1 || vout.Stride != 1 )
      {
        throw new InvalidArgumentException(
          NMathResources.RequiredUnitStrideFormatException );
      }
      // The FFT length is read once and reused for both size checks.
      int fftlength = Length;
      // The output is required to hold Length floats. That is enough room for the packed
      // half-spectrum described in the remarks.
      if ( vout.Length < fftlength )
      {
        throw new InvalidArgumentException(
          NMathResources.VectorSmallerThanFFTLengthFormatException );
      }
      // The output is checked before the input, so when both are too short the output error is the
      // one reported.
      if ( vin.Length < fftlength )
      {
        throw new InvalidArgumentException(
          NMathResources.VectorLengthLessThanFFTLengthFormatException );
      }
      // The output offset passed is vout's data block offset, so the result lands in the view's
      // own elements.
      NMathKernel.FFTKernel.Forward1DFFT( ipconfig_.Manager, vin.DataBlock.Data, 
				         vin.DataBlock.Offset, vout.DataBlock.Data, vout.DataBlock.Offset );
    }

    /// <summary>
    /// Computes the out-of-place real-to-hermitian FFT of the specified FloatVector 
    /// with an internal processor manager. The method only computes the 
    /// nonredundant symmetric coefficients of the FFT and returns those
    /// coefficients in a new FloatVector. 
    /// </summary>
    /// <param name="vin">The FloatVector to be transformed, will not be altered.</param>
    /// <returns>The nonredundant symmetric coefficients of the FFT. 
    /// For a one-dimensional FFT there are FFTLength/2 
    /// nonredundant coefficients, so the return vector has at least FFTLength/2 + 1 
    /// elements; the first element in the vector is the DC bias, the (FFTLength/2 + 1)th 
    /// element is the Nyquist frequency component.</returns>
    /// <exception cref="InvalidArgumentException">The vector did not have unit stride.</exception>
    /// <exception cref="InvalidArgumentException">vin.Length <TT>&lt;</TT> FFT length.
    /// </exception>
    public FloatVector FFT( FloatVector vin )
    {
      // The return vector is sized to the FFT length, which is the number of floats in the packed
      // result.
      int fftlength = Length;
      // The output is allocated before validation, so a rejected input still costs one allocation.
      FloatVector vout = new FloatVector( fftlength );
      // Only contiguous input is accepted, because the kernel reads the raw block from its offset.
      if ( vin.Stride != 1 )
      {
        throw new InvalidArgumentException(
          NMathResources.RequiredUnitStrideFormatException );
      }
      // The input must supply at least Length samples. Any extra samples beyond that are ignored.
      if ( vin.Length < fftlength )
      {
        throw new InvalidArgumentException(
          NMathResources.VectorLengthLessThanFFTLengthFormatException );
      }
      // The output offset 0 is correct here, because vout was just created and its data block
      // starts at the beginning.
      NMathKernel.FFTKernel.Forward1DFFT( ipconfig_.Manager, vin.DataBlock.Data, 
				         vin.DataBlock.Offset, vout.DataBlock.Data, 0 );
      // The returned vector holds packed coefficients. A signal reader is needed to view them as a
      // full complex spectrum.
      return vout;
    }

    /// <summary>
    /// Computes the out-of-place real-to-hermitian FFT of the specified float array 
    /// with an internal processor manager, storing only the nonredundant symmetric 
    /// coefficients of the FFT an additional result array.
    /// </summary>
    /// <param name="vin">The array to be transformed, will not be altered.</param>
    /// <param name="vout">On output, will contain the nonredundant symmetric coefficients 
    /// of the FFT. For a one-dimensional FFT there are FFTLength/2 
    /// nonredundant coefficients, so the vector must have at least FFTLength/2 + 1 
    /// elements; the first element in the
    /// vector is the DC bias, the (FFTLength/2 + 1)th element is the Nyquist
    /// frequency component.</param>
    /// <exception cref="InvalidArgumentException">Output FFT length smaller than 
    /// FFT length.</exception>
    /// <exception cref="InvalidArgumentException">vin.Length <TT>&lt;</TT> FFT length.
    /// </exception>
    public void FFT( float[] vin, ref float[] vout )
    {
      // Both arrays must hold at least Length floats. No offsets are involved.
      int fftlength = Length;
      // The output is checked first, and both size failures raise the same exception and message.
      if ( vout.Length < fftlength )
      {
        throw new InvalidArgumentException(
          NMathResources.ArrayLengthLessThanFFTLengthFormatException );
      }
      if ( vin.Length < fftlength )
      {
        throw new InvalidArgumentException(
          NMathResources.ArrayLengthLessThanFFTLengthFormatException );
      }
      // Both input and output start at index 0.
      NMathKernel.FFTKernel.Forward1DFFT( ipconfig_.Manager, vin, 0, vout, 0 );
    }

    /// <summary>
    /// Computes the out-of-place real-to-hermitian FFT of the specified float array 
    /// with an internal processor manager, storing only the nonredundant symmetric 
    /// coefficients of the FFT in a newly created array. 
    /// </summary>
    /// <param name="vin">The array to be transformed, will not be altered.</param>
    /// <returns>The nonredundant symmetric coefficients 
    /// of the FFT. For a one-dimensional FFT there are FFTLength/2 
    /// nonredundant coefficients, so the array has at least FFTLength/2 + 1 
    /// elements; the first element in the
    /// vector is the DC bias, the (FFTLength/2 + 1)th element is the Nyquist
    /// frequency component.
    /// </returns>
    /// <exception cref="InvalidArgumentException">vin.Length <TT>&lt;</TT> FFT length.
    /// </exception>
    public float[] FFT( float[] vin )
    {
      // The input is validated before the result array is allocated, so a short input allocates
      // nothing.
      int fftlength = Length;
      if ( vin.Length < fftlength )
      {
        throw new InvalidArgumentException(
          NMathResources.ArrayLengthLessThanFFTLengthFormatException );
      }
      // The new array holds exactly Length floats, which is the packed half-spectrum size.
      float[] vout = new float[ fftlength ];
      // Because the output is a separate array, the caller's input is left unchanged.
      NMathKernel.FFTKernel.Forward1DFFT( ipconfig_.Manager, vin, 0, vout, 0 );
      return vout;
    }

    /// <summary>
    /// Computes the out-of-place real-to-hermitian FFT of the specified float array 
    /// with an internal processor manager, storing only the nonredundant symmetric 
    /// coefficients of the FFT in an additional result array.
    /// </summary>
    /// <param name="vin">The array to be transformed, will not be altered.</param>
    /// <param name="vinoffset">The offset of the first array element to start from, 
    /// in vin.</param>
    /// <param name="vout">On output, will contain the nonredundant symmetric coefficients 
    /// of the FFT. For a one-dimensional FFT there are FFTLength/2 
    /// nonredundant coefficients, so the array has at least FFTLength/2 + 1 
    /// elements; the first element in the
    /// vector is the DC bias, the (FFTLength/2 + 1)th element is the Nyquist
    /// frequency component.</param>
    /// <exception cref="MismatchedSizeException">Thrown if
    /// vin.Length - vinoffset <TT>&lt;</TT> FFT length.</exception>
    /// <exception cref="InvalidArgumentException">Output FFT length smaller than 
    /// FFT length.</exception>
    public void FFT( float[] vin, int vinoffset, ref float[] vout )
    {
      // The input offset is honoured, but output always starts at index 0.
      int fftlength = Length;
      // A short input raises MismatchedSizeException, while a short output raises
      // InvalidArgumentException.
      if ( vin.Length - vinoffset < fftlength )
      {
        throw new MismatchedSizeException(
          NMathResources.ArrayLengthLessThanFFTLengthFormatException );
      }
      // The output needs Length floats from index 0, whatever the input offset is.
      if ( vout.Length < fftlength )
      {
        throw new InvalidArgumentException(
          NMathResources.ArrayLengthLessThanFFTLengthFormatException );
      }
      // Each row of packed output occupies the same float count as the input signal.
      NMathKernel.FFTKernel.Forward1DFFT( ipconfig_.Manager, vin, vinoffset, vout, 0 );
    }

    /// <summary>
    /// Computes the in-place real-to-hermitian 1D FFT of each row of the specified
    /// 2D real array, storing only the nonredundant symmetric coefficients 
    /// for the lower half of the FFT result in the original array (in-place).
    /// </summary>
    /// <param name="arrayinout">The 2D array to be FFT'ed.</param>
    /// <exception cref="MismatchedSizeException">Thrown if
    /// number of array columns != FFT length.</exception>
    /// <remarks>For a one-dimensional FFT there are FFTLength/2 nonredundant coefficients, 
    /// so the first row of the array must be capable of containing 
    /// (FFTLength/2 + 1) FloatComplex elements. The first element in the
    /// array is the DC bias, the (FFTLength/2 + 1)th element is the Nyquist
    /// frequency component.</remarks>
    [System.CLSCompliant( false )]
    [System.Obsolete( "Use FFTInPlaceArray() instead." )]
    public void FFTInPlace( float[,] arrayinout )
    {
      // This requires an exact match: the column count must equal Length. The complex row
      // overloads accept wider rows, but these real rows do not.
      if ( arrayinout.GetLength( 1 ) != Length )
      {
        throw new MismatchedSizeException(
          NMathResources.ArrayColumnDiffersFromFFTLengthFormatException );
      }
      // This obsolete overload has the same body as FFTInPlaceArray, so the two must be kept
      // identical.
      NMathKernel.FFTKernel.Forward1DRowArrayFFT( ipconfig_.Manager, arrayinout );
    }


    /// <summary>
    /// Computes the in-place real-to-hermitian 1D FFT of each row of the specified
    /// 2D real array, storing only the nonredundant symmetric coefficients 
    /// for the lower half of the FFT result in the original array (in-place).
    /// </summary>
    /// <param name="arrayinout">The 2D array to be FFT'ed.</param>
    /// <exception cref="MismatchedSizeException">Thrown if
    /// number of array columns != FFT length.</exception>
    /// <remarks>For a one-dimensional FFT there are FFTLength/2 nonredundant coefficients, 
    /// so the first row of the array must be capable of containing 
    /// (FFTLength/2 + 1) FloatComplex elements. The first element in the
    /// array is the DC bias, the (FFTLength/2 + 1)th element is the Nyquist
    /// frequency component.</remarks>
    public void FFTInPlaceArray( float[,] arrayinout )
    {
      // The column count must equal the FFT length exactly. Any number of rows is accepted.
      if ( arrayinout.GetLength( 1 ) != Length )
      {
        throw new MismatchedSizeException(
          NMathResources.ArrayColumnDiffersFromFFTLengthFormatException );
      }
      // Each row is replaced by its own packed half-spectrum.
      NMathKernel.FFTKernel.Forward1DRowArrayFFT( ipconfig_.Manager, arrayinout );
    }

    /// <summary>
    /// Returns a FloatSymmetricSignalReader object which can access elements 
    /// of the signal directly from the FFT-computed data array.
    /// </summary>
    /// <param name="packedfftarray">The array containing the FFT-computed
    /// nonredundant symmetric coefficients.</param>
    /// <returns>A FloatSymmetricSignalReader object for this FFT.</returns>
    [System.CLSCompliant( false )]
    [System.Obsolete( "Use GetSignalReaderForArray() instead." )]
    public FloatSymmetricSignalReader GetSignalReader( float[,] packedfftarray )
    {
      // The reader keeps a reference to the caller's array rather than a copy, so later writes to
      // the array show through the reader.
      return new FloatSymmetricSignalArrayReader( Length, ref packedfftarray, Processor );
    }

    /// <summary>
    /// Returns a FloatSymmetricSignalReader object which can access elements 
    /// of the signal directly from the FFT-computed data array.
    /// </summary>
    /// <param name="packedfftarray">The array containing the FFT-computed
    /// nonredundant symmetric coefficients.</param>
    /// <returns>A FloatSymmetricSignalReader object for this FFT.</returns>
    public FloatSymmetricSignalReader GetSignalReaderForArray( float[,] packedfftarray )
    {
      // The reader is given this transform's length and processor, so it unpacks using this FFT's
      // packing.
      return new FloatSymmetricSignalArrayReader( Length, ref packedfftarray, Processor );
    }

    /// <summary>
    /// Returns a FloatSymmetricSignalReader object which can access elements of the 
    /// signal directly from the FFT-computed data vector.
    /// </summary>
    /// <param name="packedvector">The vector containing the FFT-computed
    /// nonredundant symmetric coefficients.</param>
    /// <returns>A FloatSymmetricSignalReader object for this FFT.</returns>
    public FloatSymmetricSignalReader GetSignalReader( float[] packedvector )
    {
      // The array is passed by reference, so the reader sees the caller's live buffer.
      return new FloatSymmetricSignalVectorReader( Length, ref packedvector, Processor );
    }

    /// <summary>
    /// Returns a FloatSymmetricSignalReader object which can access elements of the 
    /// signal directly from the FFT-computed data vector.
    /// </summary>
    /// <param name="packedvector">The vector containing the FFT-computed
    /// nonredundant symmetric coefficients.</param>
    /// <returns>A FloatSymmetricSignalReader object for this FFT.</returns>
    public FloatSymmetricSignalReader GetSignalReader( FloatVector packedvector )
    {
      // The vector overload builds the same kind of reader around the FloatVector, using this
      // transform's length.
      return new FloatSymmetricSignalVectorReader( Length, ref packedvector, Processor );
    }

    /// <summary>
    /// Creates an inverse 1D FFT using as much of this transform's configuration
    /// as possible.
    /// </summary>
    /// <returns>The inverse FFT.</returns>
    public FloatSymmetricBackward1DFFT CreateInverseFFT()
    {
      // The inverse of a real forward transform is the symmetric backward transform, which takes
      // packed coefficients back to real samples.
      return new FloatSymmetricBackward1DFFT( this );
    }

    /// <summary>
    /// Clones the current object.
    /// </summary>
    /// <returns>A copy of this object.</returns>
    public object Clone()
    {
      // The clone is rebuilt through the FFTBase constructor, which re-runs the real, 1D and float
      // checks.
      return new FloatForward1DFFT( this );
    }
    #endregion
  }
}
