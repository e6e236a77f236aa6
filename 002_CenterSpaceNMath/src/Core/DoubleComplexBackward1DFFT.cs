/*
 * Runs a backward one-dimensional complex FFT in double precision over DoubleComplexVector
 * objects, DoubleComplex arrays with optional offsets, and the rows of 2D arrays. Each entry point
 * checks stride and length and then hands the raw storage array and a start offset to
 * NMathKernel.FFTKernel. In-place calls go through the ipconfig_ manager and out-of-place calls
 * through ofpconfig_. The scale factor setter writes both configurations so the two paths scale
 * their results alike.
 */
using System;
using CenterSpace.NMath.Core;
namespace CenterSpace.NMath.Core
{
    [Serializable]
    public class DoubleComplexBackward1DFFT : CenterSpace.NMath.Core.FFTBase, System.ICloneable
    {
        #region Constructors

        /// <summary>
        /// Asks the base class for a backward, double precision, complex domain configuration of
        /// fftlength points.
        /// </summary>
        public DoubleComplexBackward1DFFT( int fftlength ) : base( ProcessorManagement.ProblemSize,
                                                           FFTDirection.BACKWARD,
                                                           FFTPrecision.DOUBLE,
                                                           FFTDomain.COMPLEX,
                                                           fftlength ) { }

        /// <summary>
        /// Copies the configuration of another FFT with the direction switched to backward. The
        /// base constructor runs first, so the source is validated after the copy and only a 1D,
        /// complex, double precision source passes.
        /// </summary>
        public DoubleComplexBackward1DFFT( FFTBase fft ) : base( ref fft, FFTDirection.BACKWARD )
        {
            if( fft.Dimension != 1 || fft.Domain.Equals( FFTDomain.REAL ) || fft.Precision.Equals( FFTPrecision.FLOAT ) )
                throw new NMathFormatException(
                  "Double precision complex BackwardFFT requires a double precision 1D complex domain FFT." );
        }
        #endregion

        /// <summary>
        /// The getter reads only the in-place configuration; the setter keeps both configurations
        /// equal, so the two agree as long as changes go through this property.
        /// </summary>
        public double BackwardScaleFactor
        {
            get { return ipconfig_.BackwardScaleFactor; }
            set
            {
                ipconfig_.BackwardScaleFactor = value;
                ofpconfig_.BackwardScaleFactor = value;
            }
        }

        public void FFTInPlace( DoubleComplexVector vinout )
        {
            // The kernel is given only the storage array and a start offset, so the elements must
            // sit next to each other in memory.
            if( vinout.Stride != 1 )
                throw new InvalidArgumentException(
                  "Argument DoubleComplexVector must be stride 1." );

            // A vector longer than the FFT length is accepted; only a shorter one is rejected.
            if( vinout.Length < Length )
                throw new MismatchedSizeException(
                  "Argument DoubleComplexVector must be of length greater than or equal to the FFT length." );

            // Passes the vector's own storage and offset, so the result is written straight into
            // the vector.
            FFTInPlace( vinout.DataBlock.Data, vinout.DataBlock.Offset );
        }

        public void FFTInPlace( DoubleComplex[] vinout )
        {
            FFTInPlace( vinout, 0 );
        }

        public void FFTInPlace( DoubleComplex[] vinout, int offset )
        {
            // Counts only the elements after the offset. With an array of 10, offset 4 and an FFT
            // length of 8, only 6 remain, so this throws.
            if( vinout.Length - offset < Length )
                throw new MismatchedSizeException(
                  "Argument DoubleComplexVector must be of length greater than or equal to the FFT length." );

            NMathKernel.FFTKernel.Backward1DFFT( ipconfig_.Manager, vinout, offset );
        }

        public void FFT( DoubleComplexVector vin, ref DoubleComplexVector vout )
        {
            if( vin.Stride != 1 || vout.Stride != 1 )
                throw new InvalidArgumentException(
                  "Argument DoubleComplexVectors must be stride 1." );

            if( vin.Length < Length )
                throw new MismatchedSizeException(
                  "Argument DoubleComplexVector must be of length greater than or equal to the FFT length." );

            if( vout.Length < Length )
                throw new InvalidArgumentException(
                  "Output argument DoubleComplexVector must be of length greater than or equal to the FFT length." );

            // An output that is too short raises InvalidArgumentException, while a short input
            // raises MismatchedSizeException; callers that catch these need to tell them apart.
            NMathKernel.FFTKernel.Backward1DFFT
              ( ofpconfig_.Manager,
                vin.DataBlock.Data, vin.DataBlock.Offset,
                vout.DataBlock.Data, vout.DataBlock.Offset );
        }

        public DoubleComplexVector FFT( DoubleComplexVector vin )
        {
            // The result is allocated with exactly the FFT length, before the input is checked.
            var vout = new DoubleComplexVector( Length );

            if( vin.Stride != 1 )
                throw new InvalidArgumentException(
                  "Argument DoubleComplexVector must be stride 1." );

            if( vin.Length < Length )
                throw new MismatchedSizeException(
                  "Argument DoubleComplexVector must be of length greater than or equal to the FFT length." );

            NMathKernel.FFTKernel.Backward1DFFT
              ( ofpconfig_.Manager,
                vin.DataBlock.Data, vin.DataBlock.Offset,
                vout.DataBlock.Data, vout.DataBlock.Offset );

            return vout;
        }

        public void FFT( DoubleComplex[] vin, ref DoubleComplex[] vout )
        {
            // Only the output is checked here; the input length is checked by the offset overload
            // this calls.
            if( vout.Length < Length )
                throw new InvalidArgumentException(
                  "Output argument DoubleComplex[] must be of length greater than or equal to the FFT length." );

            FFT( vin, 0, ref vout, 0 );
        }

        public DoubleComplex[] FFT( DoubleComplex[] vin )
        {
            var vout = new DoubleComplex[Length];
            FFT( vin, 0, ref vout, 0 );
            return vout;
        }

        public void FFT( DoubleComplex[] vin, int vinoffset, ref DoubleComplex[] vout, int voutoffset )
        {
            // With vin of length 16, vinoffset 8 and an FFT length of 8, exactly 8 elements remain
            // and the check passes.
            if( vin.Length - vinoffset < Length )
                throw new MismatchedSizeException(
                  "Argument DoubleComplexVector must be of length greater than or equal to the FFT length." );

            if( vout.Length - voutoffset < Length )
                throw new InvalidArgumentException(
                  "Output argument DoubleComplex[] must be of length greater than or equal to the FFT length." );

            // Out-of-place transforms use the ofpconfig_ manager, not the in-place one.
            NMathKernel.FFTKernel.Backward1DFFT
              ( ofpconfig_.Manager,
                vin, vinoffset,
                vout, voutoffset );
        }

        /// <summary>
        /// Same checks and kernel call as FFTInPlaceArray, kept under the old name.
        /// </summary>
        [CLSCompliant( false )]
        [Obsolete( "Use FFTInPlaceArray() instead." )]
        public void FFTInPlace( DoubleComplex[,] arrayinout )
        {
            if( arrayinout.GetLength( 1 ) < Length )
                throw new MismatchedSizeException(
                  "The 2D array columns must be of length greater than or equal to the FFT length." );

            NMathKernel.FFTKernel.Backward1DRowArrayFFT( ipconfig_.Manager, arrayinout );
        }

        public void FFTInPlaceArray( DoubleComplex[,] arrayinout )
        {
            // GetLength(1) is the length of each row, so every row must hold at least the FFT
            // length.
            if( arrayinout.GetLength( 1 ) < Length )
                throw new MismatchedSizeException(
                  "The 2D array columns must be of length greater than or equal to the FFT length." );

            NMathKernel.FFTKernel.Backward1DRowArrayFFT( ipconfig_.Manager, arrayinout );
        }

        /// <summary>
        /// Builds a forward transform from this object's configuration through the forward class's
        /// copy constructor.
        /// </summary>
        public DoubleComplexForward1DFFT CreateInverseFFT()
        {
            return new DoubleComplexForward1DFFT( this );
        }

        public void SetScaleFactorByLength()
        {
            // Sets the factor to 1/N, using the first length held by the manager. For N = 8 this
            // gives 0.125, which undoes the factor of N that an unscaled forward transform leaves.
            BackwardScaleFactor = (double)( 1.0 / ipconfig_.Manager.Length[0] );
        }
        public object Clone()
        {
            // The copy constructor copies the configuration through the base class.
            return new DoubleComplexBackward1DFFT( this );
        }


    }
}
