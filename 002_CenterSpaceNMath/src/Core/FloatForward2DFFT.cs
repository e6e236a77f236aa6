namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// A class representing a two-dimensional forward fast Fourier transform 
  /// for real signals.
  /// </summary>
  /// 
  /// <remarks>
  /// This class provides a very high-performance forward FFT for real 
  /// signals. To achieve the highest performance this class is optimized for 
  /// in-place operations. Therefore the main interface is comprised of two 
  /// forms of the FFTInPlace() method and FloatSymmetric2DSignalReader.
  /// 
  /// In addition, simple versions of the FFT method, which performs an 
  /// out-of-place forward FFT, are provided.
  /// 
  /// Note that if you previously had only an <code>FFT2DBase</code> 
  /// object you can create a FloatForward2DFFT object from it with the 
  /// following code:
  /// <code>var fft = new FloatForward2DFFT( fftbase );</code>
  /// Each FFT object is restricted to a single direction, forward or backward. The
  /// constructor will throw an exception if the FFT2DBase object is not a
  /// two-dimensional, real, single-precision FFT.
  ///</remarks>
  [System.Serializable]
  public class FloatForward2DFFT : FFT2DBase, System.ICloneable
  {
    #region Constructors

    /// <summary>
    /// Constructor for 2 dimensional forward FFT's with the specified number of rows and
    /// columns.
    /// </summary>
    /// <param name="rows">The number of rows.</param>
    /// <param name="columns">The number of columns.</param>
    public FloatForward2DFFT( int rows, int columns )
      : base( FFTDirection.FORWARD, 
	      FFTPrecision.FLOAT, 
	      FFTDomain.REAL, rows, columns )
    { }

    /// <summary>
    /// Construct a FloatForward2DFFT object from an FFT2DBase object.
    /// </summary>
    /// <param name="fft">FFT2DBase object.</param>
    public FloatForward2DFFT( FFT2DBase fft )
      : base( ref fft, FFTDirection.FORWARD )
    {
      // The base must be two-dimensional, real and single precision. Complex and double-precision
      // bases are rejected.
      if ( fft.Dimension != 2
        || fft.Domain.Equals( FFTDomain.COMPLEX )
        || fft.Precision.Equals( FFTPrecision.DOUBLE ) )
      {
        // This prevents a complex 2D base from being used as a real forward transform.
        throw new NMathFormatException( NMathResources.RealTo2DBackFFTConstructorFormatException );
      }
    }
    #endregion

    #region Methods

    /// <summary>
    /// Gets or sets the scale factor. The forward FFT is multiplied by this scale factor. 
    /// </summary>
    public float ForwardScaleFactor
    {
      // The getter reads the column-major configuration, and the setter keeps the two
      // configurations equal.
      get { return (float)configColMajor_.ForwardScaleFactor; }
      set
      {
        // The matrix overloads use the column-major manager and the array overloads use the
        // row-major one. Both need the same scale so the two forms agree.
        configColMajor_.ForwardScaleFactor = value;
        configRowMajor_.ForwardScaleFactor = value;
      }
    }

    /// <summary>
    /// Computes the forward real-to-hermitian FFT of the input real matrix,
    /// storing only the nonredundant symmetric coefficients for the lower half 
    /// of the FFT result in the first row of the input matrix. Input matrix must 
    /// have unit stride.
    /// </summary>
    /// <remarks>
    /// The matrix <c>minout</c> must have the
    /// appropriate capacity to store the FFT result. For a 2-dimensional
    /// FFT of an MN array there are N elements in the first row of the
    /// FFT result, N/2 of which are nonredundant. Therefore <c>minout</c>
    /// must be capable of containing ((N/2 + 1) + N*(M-1)) FloatComplex
    /// elements (if N is even), where N is the number of columns in <c>minout</c>
    /// and M is the number of rows. The first element in the
    /// array is the DC bias, the (N+1)th element is the Nyquist
    /// frequency component.
    /// </remarks>
    /// <param name="minout">The matrix to be transformed, will contain the result
    /// after computation.</param>
    /// <exception cref="InvalidArgumentException"><c>minout</c> does not 
    /// have unit stride.</exception>
    /// <exception cref="InvalidArgumentException">minout.Rows <TT>&lt;</TT> FFT rows or
    /// minout.Cols <TT>&lt;</TT> number of FFT columns.</exception>
    public void FFTInPlace( FloatMatrix minout )
    {
      // The matrix must have RowStride 1 and ColStride equal to its row count, so its block can be
      // handed to the kernel as a flat buffer.
      if ( minout.RowStride != 1
        || minout.ColStride != minout.Rows )
      {
        throw new InvalidArgumentException(
          NMathResources.RequiredRowMajorUnitStrideFormatException );
      }
      // For this real input, the required column count is the plain FFT column count, with no
      // extra padding columns.
      int fftcols = Columns;
      // Larger matrices pass this check. The kernel writes the packed result from the block offset
      // according to the configured shape.
      if ( minout.Rows < Rows || minout.Cols < fftcols )
      {
        throw new InvalidArgumentException(
          NMathResources.MismatchedDimensionsFormatException );
      }
      // The packed 2D result overwrites the matrix storage through the column-major manager.
      NMathKernel.FFTKernel.Forward1DFFT(
        configColMajor_.Manager, minout.DataBlock.Data, minout.DataBlock.Offset );
    }

    /// <overloads>
    /// <summary>Computes the in-place real-to-hermitian forward fast Fourier 
    /// transform (FFT) of a float array storing only the nonredundant symmetric 
    /// coefficients for the lower half of the FFT result in the original array (in-place).
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Computes the in-place real-to-hermitian FFT of the specified float array with an internal 
    /// processor manager, storing only
    /// the nonredundant symmetric coefficients for the lower half 
    /// of the FFT result in the original array (in-place).
    /// </summary>
    /// <param name="minout">The array to be transformed, will contain the result
    /// after computation.</param>
    /// <remarks>
    /// The array <c>minout</c> must have the
    /// appropriate capacity to store the FFT result. For a 2-dimensional
    /// FFT of an MN array there are N elements in the first row of the
    /// FFT result, N/2 of which are nonredundant. Therefore <c>minout</c>
    /// must be capable of containing ((N/2 + 1) + N*(M-1)) FloatComplex
    /// elements (if N is even), where N is the number of columns in <c>minout</c>
    /// and M is the number of rows. The first element in the
    /// array is the DC bias, the (N+1)th element is the Nyquist
    /// frequency component.
    /// </remarks>
    /// <exception cref="InvalidArgumentException">minout.Rows <TT>&lt;</TT> FFT rows or
    /// minout.Cols <TT>&lt;</TT> number of FFT columns.</exception>
    public void FFTInPlace( float[,] minout )
    {
      // A rectangular .NET array is dense and row-major, so only its sizes are checked.
      int fftcols = Columns;
      // The array must be at least Rows by Columns to hold both the signal and its packed
      // spectrum.
      if ( minout.GetLength( 0 ) < Rows || minout.GetLength( 1 ) < fftcols )
      {
        throw new InvalidArgumentException(
          NMathResources.MismatchedDimensionsFormatException );
      }
      // The array form uses the row-major manager, matching .NET's layout for rectangular arrays.
      NMathKernel.FFTKernel.Forward2DFFT( configRowMajor_.Manager, minout );
    }

    /// <overloads>
    /// <summary>Computes the out-of-place real-to-hermitian forward fast Fourier 
    /// transform (FFT) of a FloatMatrix.</summary>
    /// </overloads>
    /// <summary>
    /// Computes the out-of-place real-to-hermitian FFT of the specified FloatMatrix with an 
    /// internal processor manager.
    /// </summary>
    /// <param name="min">The FloatMatrix to be transformed, will not be altered.</param> 
    /// <param name="mout">The output FloatMatrix, will contain the computed results. The
    /// method only computes the nonredundant symmetric coefficients of the FFT. 
    /// If <c>min</c> is MN, then there are N elements in the first row of the
    /// FFT result, N/2 of which are nonredundant. Therefore <c>mout</c>
    /// must be capable of containing ((N/2 + 1) + N*(M-1)) FloatComplex
    /// elements (if N is even). The first element in <c>mout</c> is the DC bias, 
    /// the (N+1)th element is the Nyquist frequency component.</param>
    /// <exception cref="InvalidArgumentException">The matrices do not
    /// have unit stride.</exception>
    /// <exception cref="InvalidArgumentException">When compared to the dimensions
    /// passed to the constructor. min.Rows <TT>&lt;</TT> FFT rows or
    /// min.Cols <TT>&lt;</TT> number of FFT columns or mout.Rows <TT>&lt;</TT> FFT rows or
    /// mout.Cols <TT>&lt;</TT> number of FFT columns in mout.</exception>
    public void FFT( FloatMatrix min, ref FloatMatrix mout )
    {
      // Both matrices are passed as raw blocks, so each must meet the dense-layout rule.
      if ( min.RowStride != 1 || mout.RowStride != 1
         || min.ColStride != min.Rows || mout.ColStride != mout.Rows )
      {
        throw new InvalidArgumentException(
          NMathResources.RequiredRowMajorUnitStrideFormatException );
      }
      // This input size failure uses a generic mismatched-dimensions message.
      if ( min.Rows < Rows || min.Cols < Columns )
      {
        throw new InvalidArgumentException(
          NMathResources.MismatchedDimensionsFormatException );
      }
      // This output size failure uses a message formatted with the required Rows and Columns, so
      // the required shape appears in the error.
      if ( mout.Rows < Rows || mout.Cols < Columns )
      {
        throw new InvalidArgumentException(
          string.Format( NMathResources.FloatMatrixDimensionSmallerThanFFTLengthFormatException,
            Rows, Columns ) );
      }
      // The offsets of both matrices are honoured, and the column-major manager performs the
      // transform out of place.
      NMathKernel.FFTKernel.Forward1DFFT(
        configColMajor_.Manager, min.DataBlock.Data, min.DataBlock.Offset,
        mout.DataBlock.Data, mout.DataBlock.Offset );
    }

    /// <summary>
    /// Computes the out-of-place real-to-hermitian FFT of the specified float array with an 
    /// internal processor manager.
    /// </summary>
    /// <param name="min">The array to be transformed, will not be altered.</param>
    /// <param name="mout">The output array, will contain the computed results. The
    /// method only computes the nonredundant symmetric coefficients of the FFT. 
    /// If <c>min</c> is MN, then there are N elements in the first row of the
    /// FFT result, N/2 of which are nonredundant. Therefore <c>mout</c>
    /// must be capable of containing ((N/2 + 1) + N*(M-1)) FloatComplex
    /// elements (if N is even). The first element in <c>mout</c> is the DC bias, 
    /// the (N+1)th element is the Nyquist frequency component.</param>
    /// <exception cref="InvalidArgumentException">When compared to the dimensions
    /// passed to the constructor. min.Rows <TT>&lt;</TT> FFT rows or
    /// min.Cols <TT>&lt;</TT> number of FFT columns or mout.Rows <TT>&lt;</TT> FFT rows or
    /// mout.Cols <TT>&lt;</TT> number of FFT columns in mout.</exception>
    public void FFT( float[,] min, ref float[,] mout )
    {
      // The input is checked before the output, so a too-small input is reported first.
      if ( min.GetLength( 0 ) < Rows || min.GetLength( 1 ) < Columns )
      {
        throw new InvalidArgumentException(
          NMathResources.MismatchedDimensionsFormatException );
      }
      // The output needs the same Rows by Columns shape as the input to hold the packed spectrum.
      int fftcols = Columns;
      if ( mout.GetLength( 0 ) < Rows || mout.GetLength( 1 ) < fftcols )
      {
        throw new InvalidArgumentException(
          string.Format( NMathResources.FloatMatrixDimensionSmallerThanFFTLengthFormatException,
            Rows, fftcols ) );
      }
      // The input array is left unchanged. The packed result goes into mout.
      NMathKernel.FFTKernel.Forward2DFFT( configRowMajor_.Manager, min, mout );
    }

    /// <summary>
    /// Returns a FloatSymmetric2DSignalReader object which can access elements of the 
    /// signal directly from the FFT-computed data array.
    /// </summary>
    /// <param name="packedarray">The array containing the FFT-computed nonredundant
    /// symmetric coefficients.</param>
    /// <returns>A FloatSymmetric2DSignalReader object for this FFT.</returns>
    /// <exception cref="InvalidArgumentException">Thrown if packedarray
    /// smaller than FFT dimensions.</exception>
    public FloatSymmetric2DSignalReader GetSignalReader( ref float[,] packedarray )
    {
      // A packed array smaller than the FFT shape is rejected, so the reader never indexes past
      // the edge of the array for valid (row, col) pairs.
      if ( packedarray.GetLength( 0 ) < Rows || packedarray.GetLength( 1 ) < Columns )
      {
        throw new InvalidArgumentException(
          NMathResources.ArrayLengthLessThanFFTLengthFormatException );
      }
      // The array is held by reference, so the reader reflects any later changes the caller makes
      // to it.
      return new FloatSymmetric2DSignalArrayReader( Rows, Columns, ref packedarray );
    }

    /// <summary>
    /// Returns a FloatSymmetric2DSignalReader object which can access elements of the 
    /// signal directly from the FFT-computed data array.
    /// </summary>
    /// <param name="packedmatrix">The matrix containing the FFT-computed nonredundant
    /// symmetric coefficients.</param>
    /// <returns>A FloatSymmetric2DSignalReader object for this FFT.</returns>
    public FloatSymmetric2DSignalReader GetSignalReader( ref FloatMatrix packedmatrix )
    {
      // The matrix is checked against Rows and Columns before wrapping, for the same reason as the
      // array form.
      if ( packedmatrix.Rows < Rows || packedmatrix.Cols < Columns )
      {
        throw new InvalidArgumentException(
          NMathResources.MatrixDimensionSmallerThanFFTFormatException );
      }
      // The reader wraps the caller's matrix rather than copying its values.
      return new FloatSymmetric2DSignalMatrixReader( Rows, Columns, ref packedmatrix );
    }

    /// <summary>
    /// Clones the current object.
    /// </summary>
    /// <returns>A copy of this object.</returns>
    public object Clone()
    {
      // The copy is made through the FFT2DBase constructor, which re-runs the real, 2D and float
      // checks.
      return new FloatForward2DFFT( this );
    }
    #endregion
  }
}
