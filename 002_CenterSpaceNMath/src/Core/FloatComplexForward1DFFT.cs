namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// A class representing a one-dimensional forward fast Fourier transform 
  /// for complex signals.
  /// </summary>
  /// 
  /// <remarks>
  /// This class provides a very high-performance forward FFT for complex 
  /// signals. To achieve the highest performance this class is optimized for 
  /// in-place operations. Therefore the main interface is comprised of four 
  /// forms of the FFTInPlace() method and a CreateInverseFFT() method.
  /// 
  /// In addition, simple versions of the FFT method, which performs an 
  /// out-of-place forward FFT, and a form of the CreateInverseFFT method, which 
  /// returns an inverse FFT object, are provided.
  /// 
  /// Note that if you previously had only an FFTBase object you can 
  /// create a FloatComplexForward1DFFT object from it with the following code: 
  /// <code>var fft = new FloatComplexForward1DFFT( fftbase );</code>
  /// Each FFT object is restricted to a single direction, forward or backward. 
  /// The constructor will throw an exception if the FFTBase object is not a 
  /// one-dimensional, complex, single-precision FFT.
  ///</remarks>
  [System.Serializable]
  public class FloatComplexForward1DFFT : FFTBase, System.ICloneable
  {
    /// <summary>
    /// Constructs a forward 1D FFT for complex signals.
    /// </summary>
    /// <param name="fftlength">The FFT length.</param>
    public FloatComplexForward1DFFT( int fftlength )
      : base( ProcessorManagement.ProblemSize, FFTDirection.FORWARD,
        FFTPrecision.FLOAT, FFTDomain.COMPLEX, fftlength )
    { }

    /// <summary>
    /// Construct a FloatComplexForward1DFFT object from an FFTBase
    /// object.
    /// </summary>
    /// <param name="fft">FFTBase object.</param>
    public FloatComplexForward1DFFT( FFTBase fft )
      : base( ref fft, FFTDirection.FORWARD )
    {
      // The source object must describe a one-dimensional, complex, single-precision transform.
      // Any real-domain or double-precision base is rejected here, after the base constructor has
      // already run with the forward direction.
      if ( fft.Dimension != 1
        || fft.Domain.Equals( FFTDomain.REAL )
        || fft.Precision.Equals( FFTPrecision.DOUBLE ) )
      {
        // The exception is raised from the constructor, so a mismatched FFTBase never produces a
        // usable forward object.
        throw new NMathFormatException( NMathResources.ComplexTo1DBackFFTConstructorFormatException );
      }
    }

    /// <summary>
    /// Gets or sets the scale factor. The forward FFT is multiplied by this scale factor. 
    /// </summary>
    public float ForwardScaleFactor
    {
      // Both configurations hold the same factor because the setter keeps them in step, so reading
      // either one gives the current value. The stored value is cast down to float.
      get { return (float)ipconfig_.ForwardScaleFactor; }
      // The in-place and out-of-place paths each carry their own configuration. Both must be
      // updated, or FFTInPlace and FFT would scale their results differently.
      set
      {
        ipconfig_.ForwardScaleFactor = value;
        ofpconfig_.ForwardScaleFactor = value;
      }
    }

    /// <summary>
    /// Computes the forward complex-to-complex fast Fourier transform (FFT) of a 
    /// FloatComplexVector with in-place computation.
    /// </summary>
    /// <param name="vinout">A FloatComplexVector with stride of 1. In the 
    /// computation the vector is overwritten with its FFT.</param>
    /// <exception cref="InvalidArgumentException">vinout.Stride != 1.</exception>
    /// <exception cref="MismatchedSizeException">vinout.Length <TT>&lt;</TT> FFT length.</exception>
    public void FFTInPlace( FloatComplexVector vinout )
    {
      // The kernel receives only the raw data array and an offset, so the elements must be
      // contiguous. A strided view would be read as a dense block and give wrong results.
      if ( vinout.Stride != 1 )
      {
        throw new InvalidArgumentException(
          NMathResources.RequiredUnitStrideFormatException );
      }
      // The vector may be longer than the FFT length. Only the first Length elements starting at
      // the offset are transformed, and any extra elements are passed through untouched.
      if ( vinout.Length < Length )
      {
        throw new MismatchedSizeException(
          NMathResources.VectorLengthLessThanFFTLengthFormatException );
      }
      // The vector's backing array and offset are passed straight through, so the transform writes
      // into the caller's storage. Views that share that block will also see the result.
      FFTInPlace( vinout.DataBlock.Data, vinout.DataBlock.Offset );
    }

    /// <overloads>
    /// <summary>Computes the in-place complex-to-complex forward 
    /// fast Fourier transform (FFT) of a FloatComplex array.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Computes the in-place forward FFT of the specified complex array with an 
    /// internal processor manager.
    /// </summary>
    /// <param name="vinout">The array to be transformed. </param>
    /// <exception cref="MismatchedSizeException">Thrown if
    /// vinout.Length <TT>&lt;</TT> FFT length.</exception>
    public void FFTInPlace( FloatComplex[] vinout )
    {
      // A whole-array call is the offset-zero case, so all validation happens in the overload
      // below.
      FFTInPlace( vinout, 0 );
    }

    /// <summary>
    /// Computes the in-place forward FFT of the specified complex array with an 
    /// offset and internal processor manager.
    /// </summary>
    /// <param name="vinout">The array to be transformed.</param>
    /// <param name="offset">The offset of the first array pos to start from.
    /// </param>
    /// <exception cref="MismatchedSizeException">Thrown if
    /// vinout.Length - offset <TT>&lt;</TT> FFT length. </exception>
    public void FFTInPlace( FloatComplex[] vinout, int offset )
    {
      // The check is on space remaining after the offset. For example, with Length 8, an array of
      // 10 elements allows offsets 0 through 2. A negative offset is not rejected here.
      if ( vinout.Length - offset < Length )
      {
        throw new MismatchedSizeException(
          NMathResources.VectorLengthLessThanFFTLengthFormatException );
      }
      // The in-place manager comes from ipconfig_, which uses the in-place configuration and its
      // scale factor.
      NMathKernel.FFTKernel.Forward1DFFT( ipconfig_.Manager, vinout, offset );
    }

    /// <overloads>
    /// <summary>Computes the out-of-place complex-to-complex forward
    /// fast Fourier transform (FFT) of a FloatComplexVector.</summary>
    /// </overloads>
    /// <summary>Computes the out-of-place forward FFT of the specified complex
    /// vector with an internal processor manager. Input and output vector must have
    /// unit stride.</summary>
    /// <param name="vin">The vector to be transformed.</param>
    /// <param name="vout">On output, contains the FFT of vin.</param>
    /// <exception cref="InvalidArgumentException">vin.Stride != 1 
    /// or vout.Stride != 1.</exception>
    /// <exception cref="InvalidArgumentException">vout.Length <TT>&lt;</TT> FFT length.
    /// </exception>
    public void FFT( FloatComplexVector vin, ref FloatComplexVector vout )
    {
      // Both vectors are handed to the kernel as raw arrays plus offsets, so both must be
      // contiguous.
      if ( vin.Stride != 1 || vout.Stride != 1 )
      {
        throw new InvalidArgumentException(
          NMathResources.RequiredUnitStrideFormatException );
      }
      if ( vout.Length < Length )
      {
        throw new InvalidArgumentException(
          NMathResources.VectorSmallerThanFFTLengthFormatException );
      }
      if ( vin.Length < Length )
      {
        throw new MismatchedSizeException(
          NMathResources.VectorLengthLessThanFFTLengthFormatException );
      }
      // The out-of-place manager comes from ofpconfig_. Its scale factor is the one kept in step
      // with ipconfig_ by ForwardScaleFactor.
      NMathKernel.FFTKernel.Forward1DFFT( ofpconfig_.Manager,
        vin.DataBlock.Data, vin.DataBlock.Offset,
        vout.DataBlock.Data, vout.DataBlock.Offset );
    }

    /// <summary>Computes the out-of-place forward FFT of the complex vector.
    /// </summary>
    /// <remarks>Input vector must have unit stride.</remarks>
    /// <param name="vin">The vector to be transformed.</param>
    /// <returns>The FFT.</returns>
    /// <exception cref="InvalidArgumentException">vin.stride <TT>!= 1.
    /// </exception>
    public FloatComplexVector FFT( FloatComplexVector vin )
    {
      // The result vector is sized to exactly the FFT length, whatever the input length is.
      FloatComplexVector vout = new FloatComplexVector( Length );
      // The stride check runs after the output has been allocated, so a rejected input still costs
      // one allocation of Length elements.
      if ( vin.Stride != 1 )
      {
        throw new InvalidArgumentException(
          NMathResources.RequiredUnitStrideFormatException );
      }
      if ( vin.Length < Length )
      {
        throw new MismatchedSizeException(
          NMathResources.VectorLengthLessThanFFTLengthFormatException );
      }
      NMathKernel.FFTKernel.Forward1DFFT( ofpconfig_.Manager,
        vin.DataBlock.Data, vin.DataBlock.Offset,
        vout.DataBlock.Data, vout.DataBlock.Offset );
      return vout;
    }

    /// <summary>
    /// Computes the out-of-place forward FFT of the specified complex array with an 
    /// internal processor manager.
    /// </summary>
    /// <param name="vin">The array to be transformed.</param>
    /// <param name="vout">On output, contains the FFT.</param>
    /// <exception cref="InvalidArgumentException">vin.Length -
    /// vinoffset <TT>&lt;</TT> FFT length.</exception>
    /// <exception cref="InvalidArgumentException">vout.Length - voutoffset <TT>&lt;</TT>
    /// FFT length.</exception>
    public void FFT( FloatComplex[] vin, ref FloatComplex[] vout )
    {
      // This check repeats one that the four-argument overload also performs at offset 0. It is
      // kept for the specific exception message it raises first.
      if ( vout.Length < Length )
      {
        throw new InvalidArgumentException(
          NMathResources.ArrayLengthLessThanFFTLengthFormatException );
      }
      // Both offsets are zero, so the full-range checks in the four-argument overload apply.
      FFT( vin, 0, ref vout, 0 );
    }

    /// <summary>
    /// Computes the out-of-place forward FFT of the input complex array 
    /// with an internal processor manager and creates a new result array.
    /// </summary>
    /// <param name="vin">The array to be transformed.</param>
    /// <returns>The FFT of vin.</returns>
    public FloatComplex[] FFT( FloatComplex[] vin )
    {
      // The caller gets a fresh array of exactly Length elements. The input length is validated in
      // the overload that is called next.
      FloatComplex[] vout = new FloatComplex[ Length ];
      FFT( vin, 0, ref vout, 0 );
      return vout;
    }

    /// <summary>
    /// Computes the out-of-place forward FFT of the specified complex array with an 
    /// internal processor manager.
    /// </summary>
    /// <param name="vin">The array to be transformed.</param>
    /// <param name="vinoffset">The offset of the first array element to start from, 
    /// in vin.</param>
    /// <param name="vout">On output, contains the FFT.</param>
    /// <param name="voutoffset">The offset of the first array element to start from, 
    /// in vout.</param>
    /// <exception cref="MismatchedSizeException">Thrown if
    /// vin.Length - vinoffset <TT>&lt;</TT> FFT length.</exception>
    /// <exception cref="InvalidArgumentException">vout.Length - voutoffset <TT>&lt;</TT>
    /// FFT length.</exception>
    public void FFT( FloatComplex[] vin, int vinoffset, ref FloatComplex[] vout, int voutoffset )
    {
      // A short input raises MismatchedSizeException, while a short output raises
      // InvalidArgumentException. Callers that catch by type see different exceptions for the two
      // cases.
      if ( vin.Length - vinoffset < Length )
      {
        throw new MismatchedSizeException(
          NMathResources.ArrayLengthLessThanFFTLengthFormatException );
      }
      // The output check also measures space after its own offset. For example, with Length 8 and
      // voutoffset 4, vout needs at least 12 elements.
      if ( vout.Length - voutoffset < Length )
      {
        throw new InvalidArgumentException(
          NMathResources.ArrayLengthLessThanFFTLengthFormatException );
      }
      // Input and output are separate arrays with independent offsets. If vin and vout refer to
      // the same array, the transform becomes in-place over whatever regions the offsets select.
      NMathKernel.FFTKernel.Forward1DFFT( ofpconfig_.Manager, vin, vinoffset, vout, voutoffset );
    }

    /// <summary>
    /// Computes the in-place 1D FFT of each row of the specified
    /// 2D complex array.
    /// </summary>
    /// <param name="arrayinout">The 2D array to be FFT'ed.</param>
    /// <exception cref="MismatchedSizeException">Thrown if
    /// number of columns <TT>&lt;</TT> FFT length.</exception>
    /// <remarks>The method replaces <TT>arrayinout</TT> with the 
    /// results of the FFT.</remarks>
    [System.Obsolete( "Use FFTInPlaceArray() instead." )]
    [System.CLSCompliant( false )]
    public void FFTInPlace( FloatComplex[,] arrayinout )
    {
      // Each row is transformed independently, so only the column count is checked against Length.
      // The number of rows is unrestricted.
      if ( arrayinout.GetLength( 1 ) < Length )
      {
        throw new MismatchedSizeException(
          NMathResources.ArrayColumnSmallerThanFFTLengthFormatException );
      }
      // This marked-obsolete overload has the same body as FFTInPlaceArray. Any change to one
      // should be made to the other.
      NMathKernel.FFTKernel.Forward1DRowArrayFFT( ipconfig_.Manager, arrayinout );
    }

    /// <summary>
    /// Computes the in-place 1D FFT of each row of the specified
    /// 2D complex array.
    /// </summary>
    /// <param name="arrayinout">The 2D array to be FFT'ed.</param>
    /// <exception cref="MismatchedSizeException">Thrown if
    /// number of columns <TT>&lt;</TT> FFT length.</exception>
    /// <remarks>The method replaces <TT>arrayinout</TT> with the 
    /// results of the FFT.</remarks>
    public void FFTInPlaceArray( FloatComplex[,] arrayinout )
    {
      // Columns may exceed Length. Only the row-length requirement is enforced, and any number of
      // rows is accepted.
      if ( arrayinout.GetLength( 1 ) < Length )
      {
        throw new MismatchedSizeException(
          NMathResources.ArrayColumnSmallerThanFFTLengthFormatException );
      }
      // All rows are transformed in one kernel call using the in-place manager and its scale
      // factor.
      NMathKernel.FFTKernel.Forward1DRowArrayFFT( ipconfig_.Manager, arrayinout );
    }

    /// <summary>
    /// Creates an inverse 1D FFT using as much of this transform's configuration 
    /// as possible.
    /// </summary>
    /// <returns>The inverse FFT.</returns>
    public FloatComplexBackward1DFFT CreateInverseFFT()
    {
      // The inverse is built from this object's configuration, so settings such as length and
      // processor carry over to it.
      return new FloatComplexBackward1DFFT( this );
    }

    /// <summary>
    /// Clones the current object.
    /// </summary>
    /// <returns>A copy of this object.</returns>
    public object Clone()
    {
      // The clone goes through the FFTBase constructor, so it gets its own configuration derived
      // from this one rather than sharing this instance.
      return new FloatComplexForward1DFFT( this );
    }
  }
}
