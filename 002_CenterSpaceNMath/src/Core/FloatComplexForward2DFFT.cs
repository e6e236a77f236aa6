namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// A class representing a two-dimensional forward fast Fourier transform 
  /// for FloatComplex signals.
  /// </summary>
  /// 
  /// <remarks>
  /// This class provides a very high-performance forward FFT for FloatComplex 
  /// signals. To achieve the highest performance this class is optimized for 
  /// in-place operations. Therefore the main interface is comprised of two 
  /// forms of the FFTInPlace() method and a CreateInverseFFT() method.
  /// 
  /// In addition, simple versions of the FFT method, which performs an 
  /// out-of-place forward FFT, and a form of the CreateInverseFFT method, which 
  /// returns an inverse FFT object, are provided.
  /// 
  /// Note that if you previously had only an FFT2DBase object you can 
  /// create a FloatComplexForward2DFFT object from it with the following code: 
  /// <code>var fft = new FloatComplexForward2DFFT( fftbase );</code>
  /// Each FFT object is restricted to a single direction, forward or backward. 
  /// The constructor will throw an exception if the FFT2DBase object is not a 
  /// two-dimensional, complex, single-precision FFT.
  /// </remarks>

  [System.Serializable]
  public class FloatComplexForward2DFFT : FFT2DBase, System.ICloneable
  {
    /// <summary>
    /// Constructs a forward 2D FFT for FloatComplex signals.
    /// </summary>
    /// <param name="rows">Rows in the signal.</param>
    /// <param name="columns">Columns in the signal.</param>
    public FloatComplexForward2DFFT( int rows, int columns )
      : base( ProcessorManagement.ProblemSize, 
	      FFTDirection.FORWARD, 
	      FFTPrecision.FLOAT,
	      FFTDomain.COMPLEX, rows, columns )
    { }

    /// <summary>
    /// Construct a FloatComplexForward2DFFT object from an FFT2DBase 
    /// object.
    /// </summary>
    /// <param name="fft">FFT2DBase object.</param>
    public FloatComplexForward2DFFT( FFT2DBase fft )
      : base( ref fft, FFTDirection.FORWARD )
    {
      // The base must be two-dimensional, complex and single precision. Any other combination is
      // rejected after the base constructor has run.
      if ( fft.Dimension != 2
        || fft.Domain.Equals( FFTDomain.REAL )
        || fft.Precision.Equals( FFTPrecision.DOUBLE ) )
      {
        // Throwing here keeps a real or double-precision 2D base from being wrapped as a complex
        // float forward transform.
        throw new NMathFormatException( NMathResources.ComplexTo2DBackFFTConstructorFormatException );
      }
    }

    /// <summary>
    /// Gets or sets the scale factor. The forward FFT is multiplied by this scale factor. 
    /// </summary>
    public float ForwardScaleFactor
    {
      // The getter reads the column-major configuration. The setter keeps both configurations
      // equal, so either one would return the same value.
      get { return (float)configColMajor_.ForwardScaleFactor; }
      // The matrix overloads use the column-major manager and the array overloads use the
      // row-major manager. Both must be scaled alike, or results would depend on which overload is
      // called.
      set
      {
        // The update order does not matter. Both fields are assigned before the setter returns.
        configColMajor_.ForwardScaleFactor = value;
        configRowMajor_.ForwardScaleFactor = value;
      }
    }

    /// <summary>
    /// Computes the forward complex-to-complex fast Fourier transform 
    /// (FFT) of a FloatComplexMatrix with in-place computation.
    /// </summary>
    /// <remarks>
    /// This method provides a high-performance way to compute the FFT. The input matrix 
    /// <c>minout</c> is overwritten with its FFT.
    /// </remarks>
    /// <param name="minout">FloatComplexMatrix in row-major storage and with unit
    /// row and col strides.</param>
    /// <exception cref="InvalidArgumentException"><c>minout</c> must have 
    /// row-major storage with unit row 
    /// and col strides.</exception>
    /// <exception cref="InvalidArgumentException">Minimum dimension sizes of 
    /// <c>minout</c> must equal the Rows and Columns properties.</exception>
    public void FFTInPlace( FloatComplexMatrix minout )
    {
      // The matrix must have RowStride 1 and ColStride equal to its row count, so that its
      // elements form one dense block the kernel can treat as a flat buffer.
      if ( minout.RowStride != 1
        || minout.ColStride != minout.Rows )
      {
        throw new InvalidArgumentException(
          NMathResources.RequiredRowMajorUnitStrideFormatException );
      }
      // Dimensions larger than Rows by Columns pass this check. The kernel works from the data
      // block's offset using the configured sizes.
      if ( minout.Rows < Rows
        || minout.Cols < Columns )
      {
        throw new InvalidArgumentException(
          NMathResources.MismatchedDimensionsFormatException );
      }
      // The matrix form goes through the one-dimensional kernel entry with the column-major
      // manager. That manager carries the 2D shape, and the matrix is passed as a flat buffer.
      NMathKernel.FFTKernel.Forward1DFFT(
        configColMajor_.Manager, minout.DataBlock.Data, minout.DataBlock.Offset );
    }

    /// <overloads>
    /// <summary>Computes the in-place complex-to-complex forward fast Fourier transform 
    /// (FFT) of a FloatComplex array.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Computes the in-place FFT of the specified FloatComplex array with an 
    /// internal processor manager.
    /// </summary>
    /// <param name="minout">The matrix to be transformed.</param>
    /// <remarks>
    /// This method provides a high-performance way to compute the FFT. The input 
    /// array <c>minout</c> is overwritten with its FFT.
    /// </remarks>
    /// <exception cref="InvalidArgumentException">Minimum dimension sizes of 
    /// <c>minout</c> must equal the Rows and Columns properties.</exception>
    public void FFTInPlace( FloatComplex[,] minout )
    {
      // Rectangular .NET arrays are already dense, so no stride check is needed. Only the minimum
      // dimensions are enforced.
      if ( minout.GetLength( 0 ) < Rows
        || minout.GetLength( 1 ) < Columns )
      {
        throw new InvalidArgumentException(
          NMathResources.MismatchedDimensionsFormatException );
      }
      // The array form uses the row-major manager, which matches the row-major layout of a .NET
      // rectangular array.
      NMathKernel.FFTKernel.Forward2DFFT( configRowMajor_.Manager, minout );
    }

    /// <overloads>
    /// <summary>Computes the out-of-place complex-to-complex forward 
    /// fast Fourier transform (FFT) of a FloatComplexMatrix.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Computes the out-of-place forward FFT of the specified FloatComplexMatrix with an 
    /// internal processor manager.
    /// </summary>
    /// <param name="min">FloatComplexMatrix to FFT. Must have row-major storage
    /// with unit row and column strides.</param>
    /// <param name="mout">On output, contains the FFT of min. Must have row-major
    /// storage with unit row and column strides.</param>
    /// <exception cref="InvalidArgumentException">min, mout must have row-major
    /// storage with unit row and column strides.</exception>
    /// <exception cref="InvalidArgumentException">Minimum dimension sizes of 
    /// <c>min</c> and <c>mout</c> must equal the Rows and Columns properties.</exception>
    public void FFT( FloatComplexMatrix min, ref FloatComplexMatrix mout )
    {
      // Both matrices must satisfy the same dense-layout rule, because each is handed over as a
      // raw array plus offset.
      if ( min.RowStride != 1 || mout.RowStride != 1
        || min.ColStride != min.Rows || mout.ColStride != mout.Rows )
      {
        throw new InvalidArgumentException(
          NMathResources.RequiredRowMajorUnitStrideFormatException );
      }
      // The input and output sizes are checked separately so the error points to the matrix that
      // is too small. Both checks raise the same exception type.
      if ( min.Rows < Rows || min.Cols < Columns )
      {
        throw new InvalidArgumentException(
          NMathResources.MismatchedDimensionsFormatException );
      }
      if ( mout.Rows < Rows || mout.Cols < Columns )
      {
        throw new InvalidArgumentException(
          NMathResources.MismatchedDimensionsFormatException );
      }
      // The transform is out-of-place through the column-major manager. The results go into mout's
      // own block at its offset.
      NMathKernel.FFTKernel.Forward1DFFT( configColMajor_.Manager,
        min.DataBlock.Data, min.DataBlock.Offset,
        mout.DataBlock.Data, mout.DataBlock.Offset );
    }

    /// <summary>
    /// Computes the out-of-place forward FFT of the specified FloatComplex array with an
    /// internal processor manager.
    /// </summary>
    /// <param name="min">FloatComplex array to FFT.</param>
    /// <param name="mout">On output, contains the FFT of min.</param>
    /// <exception cref="InvalidArgumentException">Minimum dimension sizes of 
    /// <c>min</c> and <c>mout</c> must equal the Rows and Columns properties.</exception>
    public void FFT( FloatComplex[,] min, ref FloatComplex[,] mout )
    {
      // Each array must be at least Rows by Columns. Larger arrays pass this check.
      if ( min.GetLength( 0 ) < Rows || min.GetLength( 1 ) < Columns )
      {
        throw new InvalidArgumentException(
          NMathResources.MismatchedDimensionsFormatException );
      }
      if ( mout.GetLength( 0 ) < Rows || mout.GetLength( 1 ) < Columns )
      {
        throw new InvalidArgumentException(
          NMathResources.MismatchedDimensionsFormatException );
      }
      // The row-major manager is used here, as in the in-place array overload.
      NMathKernel.FFTKernel.Forward2DFFT( configRowMajor_.Manager, min, mout );
    }

    /// <summary>
    /// Creates an inverse 2D FFT using as much of this transform's configuration 
    /// as possible.
    /// </summary>
    /// <returns>The inverse 2D FFT.</returns>
    public FloatComplexBackward2DFFT CreateInverseFFT()
    {
      // The inverse transform takes its sizes and processor settings from this object.
      return new FloatComplexBackward2DFFT( this );
    }

    /// <summary>
    /// Clones the current object.
    /// </summary>
    /// <returns>A copy of this object.</returns>
    public object Clone()
    {
      // The copy is made through the FFT2DBase constructor with the forward direction, so the
      // clone has the same shape.
      return new FloatComplexForward2DFFT( this );
    }
  }
}
