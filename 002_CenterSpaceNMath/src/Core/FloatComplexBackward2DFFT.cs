/*
 * Single-precision complex backward 2D FFT. Matrix overloads require contiguous column-major
 * storage and use the column-major configuration. Rectangular-array overloads use the row-major
 * one, matching how .NET lays out [,] arrays. Both kinds of overload pass raw data straight to the
 * kernel.
 */
using System;

namespace CenterSpace.NMath.Core {
  [Serializable]
  public class FloatComplexBackward2DFFT : FFT2DBase, ICloneable {

    public FloatComplexBackward2DFFT( int rows, int columns ) :
      base( ProcessorManagement.ProblemSize, FFTDirection.BACKWARD, FFTPrecision.FLOAT, FFTDomain.COMPLEX, rows, columns ) {
    }

    /// <summary>
    /// The base clones both configurations from the source before this check; a 1D, real or
    /// double-precision source throws.
    /// </summary>
    public FloatComplexBackward2DFFT( FFT2DBase fft ) :
      base( ref fft, FFTDirection.BACKWARD ) {
      if (fft.Dimension != 2 || fft.Domain.Equals( FFTDomain.REAL ) || fft.Precision.Equals( FFTPrecision.DOUBLE ))
        throw new NMathFormatException( "Cannot create from specified FFT" );
    }

    public float BackwardScaleFactor {
      get { return (float)configColMajor_.BackwardScaleFactor; }
      // Both layouts get the factor so matrix and array calls scale the same way.
      set { configColMajor_.BackwardScaleFactor = value; configRowMajor_.BackwardScaleFactor = value; }
    }

    public void FFTInPlace( FloatComplexMatrix minout ) {
      // RowStride 1 with ColStride equal to Rows means columns are stored back to back, e.g. a 4x3
      // matrix with ColStride 4.
      if (minout.RowStride != 1 || minout.ColStride != minout.Rows) throw new InvalidArgumentException( "FloatComplexBackward2DFFT::FFTInPlace[FloatComplexMatrix], dimension check" );
      if (minout.Rows < Rows || minout.Cols < Columns) throw new InvalidArgumentException("FloatComplexBackward2DFFT::FFTInPlace[FloatComplexMatrix], insufficient dimensions");
      // The matrix data goes through the same Backward1DFFT kernel entry as the 1D class; the
      // two-dimensional shape comes from the column-major manager.
      NMathKernel.FFTKernel.Backward1DFFT( configColMajor_.Manager, minout.DataBlock.Data, minout.DataBlock.Offset );
    }

    public void FFTInPlace( FloatComplex[,] minout ) {
      if (minout.GetLength( 0 ) < Rows || minout.GetLength( 1 ) < Columns) throw new InvalidArgumentException( "FloatComplexBackward2DFFT::FFTInPlace[FloatComplex[,]], insufficient dimensions" );
      // Rectangular arrays are row-major, hence the {rows, columns} configuration.
      NMathKernel.FFTKernel.Backward2DFFT( configRowMajor_.Manager, minout );
    }

    public void FFT( FloatComplexMatrix min, ref FloatComplexMatrix mout ) {
      if (min.RowStride != 1 || mout.RowStride != 1 || min.ColStride != min.Rows || mout.ColStride != mout.Rows) throw new InvalidArgumentException( "FloatComplexBackward2DFFT::FFT[FloatComplexMatrix,FloatComplexMatrix], dimension check" );
      if (min.Rows < Rows || min.Cols < Columns) throw new InvalidArgumentException( "FloatComplexBackward2DFFT::FFT[FloatComplexMatrix,FloatComplexMatrix], insufficient dimensions" );
      if (mout.Rows < Rows || mout.Cols < Columns) throw new InvalidArgumentException( "FloatComplexBackward2DFFT::FFT[FloatComplexMatrix,FloatComplexMatrix], insufficient dimensions" );
      NMathKernel.FFTKernel.Backward1DFFT( configColMajor_.Manager, min.DataBlock.Data, min.DataBlock.Offset, mout.DataBlock.Data, mout.DataBlock.Offset );
    }

    public void FFT( FloatComplex[,] min, ref FloatComplex[,] mout ) {
      if (min.GetLength( 0 ) < Rows || min.GetLength( 1 ) < Columns) throw new InvalidArgumentException( "FloatComplexBackward2DFFT::FFT[FloatComplex[,],FloatComplex[,]], insufficient dimensions" );
      if (mout.GetLength( 0 ) < Rows || mout.GetLength( 1 ) < Columns) throw new InvalidArgumentException( "FloatComplexBackward2DFFT::FFT[FloatComplex[,],FloatComplex[,]], insufficient dimensions" );
      NMathKernel.FFTKernel.Backward2DFFT( configRowMajor_.Manager, min, mout );
    }

    public FloatComplexForward2DFFT CreateInverseFFT() {
      // The forward FFT is built by cloning both configurations with the opposite direction.
      return new FloatComplexForward2DFFT( this );
    }

    public void SetScaleFactorByLength() {
      // For 4 rows and 8 columns this is 1/32 = 0.03125.
      BackwardScaleFactor = (float)(1.0f / (double)(Columns * Rows));
    }

    public object Clone() {
      return new FloatComplexBackward2DFFT( this );
    }
  }
}
