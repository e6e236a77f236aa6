/*
 * Runs a backward two-dimensional complex FFT in double precision. DoubleComplexMatrix arguments
 * must be stored column major and go through configColMajor_ with the flat storage array and
 * offset. DoubleComplex[,] arguments go through configRowMajor_ and the kernel's 2D array entry
 * points. The scale factor property keeps both configurations set to the same value.
 */
using System;
using CenterSpace.NMath.Core;
namespace CenterSpace.NMath.Core
{
    [Serializable]
    public class DoubleComplexBackward2DFFT : CenterSpace.NMath.Core.FFT2DBase, System.ICloneable
    {
        #region Constructors

        /// <summary>
        /// Asks the base class for a backward, double precision, complex domain configuration of
        /// rows by columns points.
        /// </summary>
        public DoubleComplexBackward2DFFT( int rows, int columns ) :
          base( ProcessorManagement.ProblemSize,
                FFTDirection.BACKWARD,
                FFTPrecision.DOUBLE,
                FFTDomain.COMPLEX,
                rows, columns ) { }

        /// <summary>
        /// Copies another 2D FFT's configuration with the direction switched to backward; the
        /// dimension, domain and precision are checked after the base copy.
        /// </summary>
        public DoubleComplexBackward2DFFT( FFT2DBase fft ) : base( ref fft, FFTDirection.BACKWARD )
        {
            if( fft.Dimension != 2 || fft.Domain.Equals( FFTDomain.REAL ) || fft.Precision.Equals( FFTPrecision.FLOAT ) )
                throw new NMathFormatException(
                  "Double precision complex BackwardFFT requires a double precision 2D complex domain FFT." );
        }
        #endregion

        public double BackwardScaleFactor
        {
            // Reads the column-major configuration only; the setter writes both, so the two stay
            // equal when changed through this property.
            get { return configColMajor_.BackwardScaleFactor; }
            set
            {
                configColMajor_.BackwardScaleFactor = value;
                configRowMajor_.BackwardScaleFactor = value;
            }
        }

        #region FFT's

        public void FFTInPlace( DoubleComplexMatrix minout )
        {
            // Column major means rows are adjacent and each column starts Rows elements after the
            // one before. A 3 by 4 matrix therefore needs RowStride 1 and ColStride 3.
            if( minout.RowStride != 1 || minout.ColStride != minout.Rows )
                throw new InvalidArgumentException(
                  "Argument DoubleComplexMatrix must be column major ordered." );

            // A larger matrix is accepted; only a smaller one in either dimension is rejected.
            if( minout.Rows < Rows || minout.Cols < Columns )
                throw new InvalidArgumentException(
                  "Input argument DoubleComplexMatrix must be greater than or equal to the FFT rows and columns." );

            // Only the manager, the storage array and the offset are passed, so the transform's
            // shape comes from the configuration and not from the matrix.
            NMathKernel.FFTKernel.Backward1DFFT
              ( configColMajor_.Manager, minout.DataBlock.Data, minout.DataBlock.Offset );
        }

        public void FFTInPlace( DoubleComplex[,] minout )
        {
            if( minout.GetLength( 0 ) < Rows || minout.GetLength( 1 ) < Columns )
                throw new InvalidArgumentException(
                  "Input argument DoubleComplex[,] must be greater than or equal to the FFT rows and columns." );

            // The rectangular array goes to the 2D kernel with the row-major manager, matching how
            // .NET lays out such arrays.
            NMathKernel.FFTKernel.Backward2DFFT( configRowMajor_.Manager, minout );
        }

        public void FFT( DoubleComplexMatrix min, ref DoubleComplexMatrix mout )
        {
            // Both matrices must be column major, because each is passed as a flat storage array.
            if( min.RowStride != 1 || mout.RowStride != 1
                || min.ColStride != min.Rows || mout.ColStride != mout.Rows )
                throw new InvalidArgumentException(
                  "Argument DoubleComplexMatrix must be column major ordered." );

            if( min.Rows < Rows || min.Cols < Columns )
                throw new InvalidArgumentException(
                  "Input argument DoubleComplexMatrix must be greater than or equal to the FFT rows and columns." );

            if( mout.Rows < Rows || mout.Cols < Columns )
                throw new InvalidArgumentException(
                  "Output argument DoubleComplexMatrix must be greater than or equal to the FFT rows and columns." );

            NMathKernel.FFTKernel.Backward1DFFT
              ( configColMajor_.Manager,
                min.DataBlock.Data, min.DataBlock.Offset,
                mout.DataBlock.Data, mout.DataBlock.Offset );
        }

        public void FFT( DoubleComplex[,] min, ref DoubleComplex[,] mout )
        {
            if( min.GetLength( 0 ) < Rows || min.GetLength( 1 ) < Columns )
                throw new InvalidArgumentException(
                  "Input argument DoubleComplex[,] must be greater than or equal to the FFT rows and columns." );

            if( mout.GetLength( 0 ) < Rows || mout.GetLength( 1 ) < Columns )
                throw new InvalidArgumentException(
                  "Output argument DoubleComplex[,] must be greater than or equal to the FFT rows and columns." );

            // Out-of-place rectangular arrays also use the row-major manager.
            NMathKernel.FFTKernel.Backward2DFFT( configRowMajor_.Manager, min, mout );
        }
        #endregion

        public DoubleComplexForward2DFFT CreateInverseFFT()
        {
            return new DoubleComplexForward2DFFT( this );
        }

        public void SetScaleFactorByLength()
        {
            // Rows times Columns is multiplied as integers before the division. For 4 by 8 this
            // gives 1/32 = 0.03125.
            BackwardScaleFactor = (double)( 1.0 / ( Columns * Rows ) );
        }
        public object Clone()
        {
            // Copies the configuration through the copy constructor.
            return new DoubleComplexBackward2DFFT( this );
        }


    }
}
