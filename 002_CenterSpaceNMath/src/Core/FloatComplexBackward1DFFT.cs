/*
 * Single-precision complex backward 1D FFT built on FFTBase. Each method checks strides and
 * lengths against the FFT length, then hands raw data and offsets to the kernel with the in-place
 * or out-of-place manager. Vector overloads require unit stride and pass the vector's underlying
 * block and offset, array overloads default offsets to zero, and the 2D array overloads use the
 * row-array kernel entry, sized by the array's second dimension. CreateInverseFFT and Clone rely
 * on the base copy constructor so settings carry across.
 */
using System;

namespace CenterSpace.NMath.Core {
  [Serializable]
  public class FloatComplexBackward1DFFT : FFTBase, ICloneable {
    /// <summary>
    /// ProblemSize lets the base decide the processor unless the global sharing method fixes it.
    /// </summary>
    public FloatComplexBackward1DFFT( int fftlength )
      : base( ProcessorManagement.ProblemSize, FFTDirection.BACKWARD, FFTPrecision.FLOAT, FFTDomain.COMPLEX, fftlength ) {
    }

    public FloatComplexBackward1DFFT( FFTBase fft )
      : base( ref fft, FFTDirection.BACKWARD ) {
      // The base has already cloned the source by the time this runs; a 2D, real-domain or
      // double-precision source is rejected.
      if (fft.Dimension != 1 || fft.Domain.Equals( FFTDomain.REAL ) || fft.Precision.Equals( FFTPrecision.DOUBLE ))
        throw new NMathFormatException( "Cannot create from specified FFT" );
    }

    public float BackwardScaleFactor {
      get { return (float)ipconfig_.BackwardScaleFactor; }
      // Both managers get the factor so in-place and out-of-place calls scale alike; the getter
      // reads the in-place one.
      set { ipconfig_.BackwardScaleFactor = value; ofpconfig_.BackwardScaleFactor = value; }
    }

    /// <summary>
    ///   Performs FFT in place.
    /// </summary>
    public void FFTInPlace( FloatComplexVector vinout ) {
      if (vinout.Stride != 1) throw new InvalidArgumentException( "FloatComplexBackward1DFFT::InPlace[FloatComplexVector], stride must equal 1" );
      if (vinout.Length < Length) throw new MismatchedSizeException( "FloatComplexBackward1DFFT::InPlace[FloatComplexVector], vector length must be greater than or than FFT Length" );
      // Only the first Length elements from the block offset are transformed; longer vectors pass
      // the check.
      FFTInPlace( vinout.DataBlock.Data, vinout.DataBlock.Offset );
    }

    public void FFTInPlace( FloatComplex[] vinout ) {
      FFTInPlace( vinout, 0 );
    }

    public void FFTInPlace( FloatComplex[] vinout, int offset ) {
      // The offset counts into the array, so with 10 elements and offset 4 a length-6 FFT fits and
      // a length-7 one throws.
      if (vinout.Length - offset < Length) throw new MismatchedSizeException( "FloatComplexBackward1DFFT::InPlace[FloatComplex[] vinout], MismatchedSizeException" );
      NMathKernel.FFTKernel.Backward1DFFT( ipconfig_.Manager, vinout, offset );
    }

    public void FFT( FloatComplexVector vin, ref FloatComplexVector vout ) {
      if (vin.Stride != 1 || vout.Stride != 1) throw new InvalidArgumentException( "FloatComplexBackward1DFFT::FFT[FloatComplexVector,FloatComplexVector], strides must equal 1" );
      if (vin.Length < Length) throw new MismatchedSizeException( "FloatComplexBackward1DFFT::FFT[FloatComplexVector,FloatComplexVector], <in> MismatchedSizeException" );
      if (vout.Length < Length) throw new InvalidArgumentException( "FloatComplexBackward1DFFT::FFT[FloatComplexVector,FloatComplexVector], vector length must be greater than or equal to FFT Length" );
      NMathKernel.FFTKernel.Backward1DFFT( ofpconfig_.Manager, vin.DataBlock.Data, vin.DataBlock.Offset, vout.DataBlock.Data, vout.DataBlock.Offset );
    }

    public FloatComplexVector FFT( FloatComplexVector vin ) {
      // The result is allocated before the checks and always has exactly Length elements.
      FloatComplexVector vout = new FloatComplexVector( Length );
      if (vin.Stride != 1) throw new InvalidArgumentException("FloatComplexBackward1DFFT::FFT[FloatComplexVector,FloatComplexVector], strides must equal 1");
      if (vin.Length < Length) throw new MismatchedSizeException( "FloatComplexBackward1DFFT::FFT[FloatComplexVector], <in> MismatchedSizeException" );
      NMathKernel.FFTKernel.Backward1DFFT( ofpconfig_.Manager, vin.DataBlock.Data, vin.DataBlock.Offset, vout.DataBlock.Data, vout.DataBlock.Offset );
      return vout;
    }

    public void FFT( FloatComplex[] vin, ref FloatComplex[] vout ) {
      // Output is written from index 0; vout may be longer than Length.
      if (vout.Length < Length) throw new InvalidArgumentException( "FloatComplexBackward1DFFT::FFT[FloatComplex[],FloatComplex[]], out vector length must be greater than FFT Length" );
      FFT( vin, 0, ref vout, 0 );
    }

    public FloatComplex[] FFT( FloatComplex[] vin ) {
      FloatComplex[] vout = new FloatComplex[Length];
      FFT( vin, 0, ref vout, 0 );
      return vout;
    }

    public void FFT( FloatComplex[] vin, int vinoffset, ref FloatComplex[] vout, int voutoffset ) {
      if (vin.Length - vinoffset < Length) throw new MismatchedSizeException( "FloatComplexBackward1DFFT::FFT[FloatComplex[],int,FloatComplex[],int], <in> MismatchedSizeException" );
      if (vout.Length - voutoffset < Length) throw new InvalidArgumentException( "FloatComplexBackward1DFFT::FFT[FloatComplex[],int,FloatComplex[],int], <out> Vector length must be greater than FFT Length" ); 
      // Input and output go to the out-of-place manager, each with its own offset.
      NMathKernel.FFTKernel.Backward1DFFT( ofpconfig_.Manager, vin, vinoffset, vout, voutoffset );
    }

    [CLSCompliant( false ), Obsolete("Use FFTInPlaceArray() instead.")]
    public void FFTInPlace( FloatComplex[,] arrayinout ) {
      if (arrayinout.GetLength(1) < Length) throw new MismatchedSizeException ("FloatComplexBackward1DFFT::FFTInPlace[FloatComplex[,],FloatComplex[,]], array is too small");
      // The array's second dimension must cover the FFT length; the row-array kernel entry runs
      // with the in-place manager.
      NMathKernel.FFTKernel.Backward1DRowArrayFFT( ipconfig_.Manager, arrayinout );
    }

    public void FFTInPlaceArray( FloatComplex[,] arrayinout ) {
      if (arrayinout.GetLength( 1 ) < Length) throw new MismatchedSizeException( "FloatComplexBackward1DFFT::FFTInPlace[FloatComplex[,],FloatComplex[,]], array is too small" );
      NMathKernel.FFTKernel.Backward1DRowArrayFFT( ipconfig_.Manager, arrayinout );
    }

    /// <summary>
    /// The forward FFT copies this one's configuration, so length and scale settings carry over
    /// with the direction flipped.
    /// </summary>
    public FloatComplexForward1DFFT CreateInverseFFT() {
      return new FloatComplexForward1DFFT( this );
    }

    public void SetScaleFactorByLength() {
      // A length-1024 FFT gets 1/1024 = 0.0009765625, applied to both managers through the
      // property setter.
      BackwardScaleFactor = (float)(1.0f / (double)ipconfig_.Manager.Length[0]);
    }

    public object Clone() {
      // Uses the copy constructor with this object, which clones both configurations.
      return new FloatComplexBackward1DFFT( this );
    }
  }
}
