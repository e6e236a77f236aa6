/*
 * Wraps a native FFT kernel for double-precision forward transforms. It covers complex and real 1D
 * and 2D FFT objects, a 1D FFT whose direction comes from a configuration, and readers that turn a
 * packed real 2D result into complex values. Each transform method first checks the caller's
 * vector, matrix or array: unit stride, contiguous storage, and lengths no shorter than the
 * configured size. It then hands the raw storage and offset to NMathKernel.FFTKernel, together
 * with a configuration manager held by the base class. The 1D classes pick between ipconfig_ and
 * ofpconfig_, and the 2D classes use configColMajor_ for matrices and configRowMajor_ for
 * rectangular arrays. Scale-factor setters write every configuration the class uses, so all call
 * paths scale alike.
 */
using System;
using System.Security.Permissions;

namespace CenterSpace.NMath.Core
{
/// <include file='doc/FFT.xml' path='docs/class[@name="DoubleForward1DFFT"]/*' />
	[ Serializable ]
	 public class DoubleComplexForward1DFFT : FFTBase, ICloneable
	{

/// <include file='doc/FFT.xml' path='docs/ctor[@name="DoubleComplexForward1DFFT"]/*' />		
		public DoubleComplexForward1DFFT( int fftlength )
			: base( ProcessorManagement.ProblemSize, FFTDirection.FORWARD,
			FFTPrecision.DOUBLE, FFTDomain.COMPLEX, fftlength ) { }


/// <include file='doc/FFT.xml' path='docs/ctor[@name="DoubleComplexForward1DFFTFromFFTBase"]/*' />		
		public DoubleComplexForward1DFFT( FFTBase fft )
			: base( ref fft, FFTDirection.FORWARD )
		{
			// The base constructor has already run on the passed FFT. This check then rejects
			// anything that is not 1D, has REAL domain or has FLOAT precision, so only a double
			// complex 1D FFT gets through.
			if ( fft.Dimension != 1 ||
				fft.Domain.Equals( FFTDomain.REAL ) ||
				fft.Precision.Equals( FFTPrecision.FLOAT ) )
				throw new NMathFormatException( "Expecting double precision, complex domain, 1 dimensional FFT." );
		}

/// <include file='doc/FFT.xml' path='docs/property[@name="DoubleComplexForward1DFFTForwardScaleFactor"]/*' />
		public double ForwardScaleFactor
		{
			get 
			{
				// Only the in-place configuration is read, which is correct only because the
				// setter below keeps both configurations equal.
				return ipconfig_.ForwardScaleFactor;
			}
			set 
			{
				// Both are written because FFTInPlace runs through ipconfig_ while the FFT
				// overloads run through ofpconfig_. Setting just one would make in-place and
				// out-of-place results scale differently.
				ipconfig_.ForwardScaleFactor = value;
				ofpconfig_.ForwardScaleFactor = value;
			}
		}


/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleComplexForward1DFFTFFTInPlace"]/*' />
		public void FFTInPlace( DoubleComplexVector vinout )
		{
			// The kernel walks the block contiguously from DataBlock.Offset, so only unit stride
			// is accepted.
			if ( vinout.Stride != 1 )
				throw new InvalidArgumentException( "Vector stride must be 1." );
			// Longer vectors pass this check. A 10-element vector with FFT length 8 goes ahead.
			if ( vinout.Length < Length )
				throw new MismatchedSizeException( "Vector size is less than FFT length." );
			// Forwards to the array-and-offset overload, which checks length again against the raw
			// block size minus the offset.
			FFTInPlace( vinout.DataBlock.Data, vinout.DataBlock.Offset );
		}
		

/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleComplexForward1DFFTFFTInPlaceVector"]/*' />
		public void FFTInPlace( DoubleComplex[] vinout )
		{
			// With offset 0, the check in the overload compares the whole array length with
			// Length.
			FFTInPlace( vinout, 0 );
		}
		
/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleComplexForward1DFFTFFTInPlaceVectorOffset"]/*' />
		public void FFTInPlace( DoubleComplex[] vinout, int offset )
		{
			// Space is counted from offset to the end of the array. An array of 12 with offset 5
			// leaves 7, which fails for FFT length 8.
			if ( vinout.Length - offset < Length )
				throw new MismatchedSizeException( "Vector size is less than FFT length." );
			// The result overwrites the input elements, starting at offset.
			NMathKernel.FFTKernel.Forward1DFFT( ipconfig_.Manager, vinout, offset );
		}
		


/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleComplexForward1DFFTFFTVVWithNMathCore"]/*' />
		public void FFT( DoubleComplexVector vin, ref DoubleComplexVector vout )
		{
			// Both vectors must be contiguous for the raw-block kernel call.
			if ( vin.Stride != 1 || vout.Stride != 1 )
				throw new InvalidArgumentException( "Vector stride must be 1." );
			// The output is checked before the input, so when both are short the caller gets the
			// InvalidArgumentException for the result.
			if ( vout.Length < Length )
				throw new InvalidArgumentException( "Result vector length is too small." );
			if ( vin.Length < Length )
				throw new MismatchedSizeException( "Vector size is less than FFT length." );
			// Runs through the out-of-place manager and writes at vout's own block offset, so a
			// view into a larger block receives the result there.
			NMathKernel.FFTKernel.Forward1DFFT( ofpconfig_.Manager, 
				vin.DataBlock.Data, vin.DataBlock.Offset, 
				vout.DataBlock.Data, vout.DataBlock.Offset );
		}



/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleComplexForward1DFFTFFTVV"]/*' />
		public DoubleComplexVector FFT( DoubleComplexVector vin )
		{
			// The result is sized to exactly Length, whatever the input length.
			DoubleComplexVector vout = new DoubleComplexVector( Length );

			// The input must have unit stride and be at least the FFT length.
			if ( vin.Stride != 1 )
				throw new InvalidArgumentException( "Vector stride must be 1." );
			// Only the input can fail here, since vout was just made with Length elements.
			if ( vin.Length < Length )
				throw new MismatchedSizeException( "Vector size is less than FFT length." );
			NMathKernel.FFTKernel.Forward1DFFT( ofpconfig_.Manager, vin.DataBlock.Data, vin.DataBlock.Offset,
				vout.DataBlock.Data, vout.DataBlock.Offset );
			return vout;
		}



/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleComplexForward1DFFTFFTVector"]/*' />
		public void FFT( DoubleComplex[] vin, ref DoubleComplex[] vout )
		{
			// Only the output is checked here. The input is checked by the offset overload this
			// forwards to, with both offsets 0.
			if ( vout.Length < Length )
				throw new InvalidArgumentException( "Result vector length is too small." );
			FFT( vin, 0, ref vout, 0 );
		}


/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleComplexForward1DFFTFFTVectorVv"]/*' />
		public DoubleComplex[] FFT( DoubleComplex[] vin )
		{
			// A fresh array of exactly Length elements always passes the output check in the
			// offset overload, so only a short input can throw.
			DoubleComplex[] vout = new DoubleComplex[ Length ];
			FFT( vin, 0, ref vout, 0 );
			return vout;
		}


/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleComplexForward1DFFTFFTVectorWithOffsets"]/*' />
		public void FFT( DoubleComplex[] vin, int vinoffset, ref DoubleComplex[] vout, int voutoffset )
		{
			// Example: vin of 20 with vinoffset 14 leaves 6 elements, which fails for length 8.
			if ( vin.Length - vinoffset < Length )
				throw new MismatchedSizeException( "Vector size with offset is less than FFT length." );
			// The output space is likewise counted from voutoffset to the end of vout.
			if ( vout.Length - voutoffset < Length )
				throw new InvalidArgumentException( "Result vector length is too small." );
			// Reads Length elements from vin at vinoffset and writes the result into vout at
			// voutoffset, through the out-of-place manager.
			NMathKernel.FFTKernel.Forward1DFFT( ofpconfig_.Manager, vin, vinoffset, vout, voutoffset );
		}

/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleComplexForward1DFFTFFTInPlaceArray"]/*' />
		[ Obsolete("Use FFTInPlaceArray() instead.") ]
		[ CLSCompliant(false) ]
		public void FFTInPlace( DoubleComplex[,] arrayinout )
		{
			// GetLength(1) is the row width, and it is what gets compared with Length. Wider rows
			// pass this test.
			if ( arrayinout.GetLength(1) < Length )
				throw new MismatchedSizeException("Array column length must be equal to FFT length." );
			// The whole 2D array is passed to the row-array kernel entry with the in-place manager
			// and is overwritten.
			NMathKernel.FFTKernel.Forward1DRowArrayFFT( ipconfig_.Manager, arrayinout );
		}

/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleComplexForward1DFFTFFTInPlaceArray"]/*' />
		public void FFTInPlaceArray( DoubleComplex[,] arrayinout )
		{
			// Same check and kernel call as the obsolete FFTInPlace(DoubleComplex[,]). Keep the
			// two in step when changing either.
			if ( arrayinout.GetLength(1) < Length )
				throw new MismatchedSizeException("Array column length must be equal to FFT length." );
			NMathKernel.FFTKernel.Forward1DRowArrayFFT( ipconfig_.Manager, arrayinout );
		}

/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleComplexForward1DFFTCreateInver"]/*' />		
		public DoubleComplexBackward1DFFT CreateInverseFFT()
		{
			// The inverse is built from this object, so it starts from this FFT's setup.
			return new DoubleComplexBackward1DFFT( this );
		}

/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleComplexForward1DFFTClone"]/*' />
		public Object Clone()
		{
			// Cloning goes through the FFTBase constructor, so the copy runs the same dimension,
			// domain and precision check.
			return new DoubleComplexForward1DFFT( this );
		}

	}


/// <include file='doc/FFT.xml' path='docs/class[@name="DoubleComplexForward2DFFT"]/*' />
	[ Serializable ]
	 public class DoubleComplexForward2DFFT : FFT2DBase, ICloneable
	{

/// <include file='doc/FFT.xml' path='docs/ctor[@name="DoubleComplexForward2DFFT"]/*' />		
		public DoubleComplexForward2DFFT( int rows, int columns )
			: base( ProcessorManagement.ProblemSize, FFTDirection.FORWARD,
				FFTPrecision.DOUBLE, FFTDomain.COMPLEX, rows, columns ) { }


/// <include file='doc/FFT.xml' path='docs/ctor[@name="DoubleComplexForward2DFFTFromFFT2DBase"]/*' />		
		public DoubleComplexForward2DFFT( FFT2DBase fft )
			: base( ref fft, FFTDirection.FORWARD )
		{
			// Accepts only 2D, complex, double FFTs. The base constructor has already run on the
			// passed object.
			if ( fft.Dimension != 2 ||
				fft.Domain.Equals( FFTDomain.REAL ) ||
				fft.Precision.Equals( FFTPrecision.FLOAT ) )
				throw new NMathFormatException( "Expecting double precision, complex domain, 2 dimensional FFT." );
		}

/// <include file='doc/FFT.xml' path='docs/property[@name="DoubleComplexForward2DFFTForwardScaleFactor"]/*' />
		public double ForwardScaleFactor
		{
			get 
			{
				// Matrices use the column-major configuration and rectangular arrays the row-major
				// one. Reading one is enough because the setter writes both.
				return configColMajor_.ForwardScaleFactor;
			}
			set 
			{
				// Both layouts must scale alike, since either may be used depending on whether a
				// matrix or an array is passed.
				configColMajor_.ForwardScaleFactor = value;
				configRowMajor_.ForwardScaleFactor = value;
			}
		}



/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleComplexForward2DFFTFFTInPlaceMatrix"]/*' />
		public void FFTInPlace( DoubleComplexMatrix minout )
		{
			// RowStride 1 and ColStride equal to Rows means the columns lie back to back with no
			// gap. For example, a 3x4 matrix needs ColStride 3, making one contiguous column-major
			// run of 12 values.
			if ( minout.RowStride != 1 || minout.ColStride != minout.Rows )
				throw new InvalidArgumentException( "Matrix must be populated." );
			// Matrices larger than the FFT size pass this check.
			if ( minout.Rows < Rows || minout.Cols < Columns )
				throw new InvalidArgumentException( "Matrix argument too small." );
			// The whole 2D transform is dispatched through the kernel's Forward1DFFT entry with
			// the column-major manager, which defines the transform shape.
			NMathKernel.FFTKernel.Forward1DFFT( configColMajor_.Manager, 
				minout.DataBlock.Data, minout.DataBlock.Offset );
		}


/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleComplexForward2DFFTFFTInPlaceArray"]/*' />
		public void FFTInPlace( DoubleComplex[,] minout )
		{
			// For a .NET rectangular array, GetLength(0) is the row count and GetLength(1) the
			// column count. Larger arrays pass.
			if ( minout.GetLength(0) < Rows || minout.GetLength(1) < Columns )
				throw new InvalidArgumentException( "Array argument too small." );
			// .NET rectangular arrays are stored row-major, hence the row-major manager here.
			NMathKernel.FFTKernel.Forward2DFFT( configRowMajor_.Manager, minout );
		}


/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleComplexForward2DFFTFFTMM"]/*' />
		public void FFT( DoubleComplexMatrix min, 
			ref DoubleComplexMatrix mout ) 
		{
			// Both input and output must be contiguous column-major storage, as in
			// FFTInPlace(DoubleComplexMatrix).
			if ( min.RowStride != 1 || mout.RowStride != 1 ||
				min.ColStride != min.Rows || mout.ColStride != mout.Rows )
				throw new InvalidArgumentException( "Matrix must be populated." );
			if ( min.Rows < Rows ||  min.Cols < Columns )
				throw new InvalidArgumentException( "Input matrix argument too small." );
			if ( mout.Rows < Rows || mout.Cols < Columns )
				throw new InvalidArgumentException( "Output matrix argument too small." );
			// Reads from the input block at its offset and writes into the output block at its own
			// offset, through the column-major manager.
			NMathKernel.FFTKernel.Forward1DFFT( configColMajor_.Manager, 
				min.DataBlock.Data, min.DataBlock.Offset, 
				mout.DataBlock.Data, mout.DataBlock.Offset );

		}


/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleComplexForward2DFFTFFTAA"]/*' />
		public void FFT( DoubleComplex[,] min, 
			ref DoubleComplex[,] mout ) 
		{
			// Input is checked before output, so when both are too small the input message is the
			// one thrown.
			if ( min.GetLength(0) < Rows || min.GetLength(1) < Columns )
				throw new InvalidArgumentException( "Input array argument too small." );
			if ( mout.GetLength(0) < Rows || mout.GetLength(1) < Columns )
				throw new InvalidArgumentException( "Output array argument too small." );
			// The result is written into mout, which the caller supplies already sized.
			NMathKernel.FFTKernel.Forward2DFFT( configRowMajor_.Manager, min, mout );
		}

/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleComplexForward2DFFTCreateInver"]/*' />		
		public DoubleComplexBackward2DFFT CreateInverseFFT()
		{
			// The backward 2D FFT is built from this object's setup.
			return new DoubleComplexBackward2DFFT( this );
		}

/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleComplexForward2DFFTClone"]/*' />
		public Object Clone()
		{
			// Cloning reruns the 2D complex double check in the constructor.
			return new DoubleComplexForward2DFFT( this );
		}


	}

/// <include file='doc/FFT.xml' path='docs/class[@name="DoubleForward1DFFT"]/*' />
	[ Serializable ]
	 public class DoubleForward1DFFT : FFTBase, ICloneable
	{

/// <include file='doc/FFT.xml' path='docs/ctor[@name="DoubleForward1DFFT"]/*' />
		public DoubleForward1DFFT( int fftlength )
			: base( FFTDirection.FORWARD, FFTPrecision.DOUBLE,
						FFTDomain.REAL, fftlength ) { }


/// <include file='doc/FFT.xml' path='docs/ctor[@name="DoubleForward1DFFTFromFFT"]/*' />
		public DoubleForward1DFFT( FFTBase fft )
			: base( ref fft, FFTDirection.FORWARD )
		{
			// The mirror of the complex check: COMPLEX domain is rejected here, so only
			// real-domain, double, 1D FFTs pass.
			if ( fft.Dimension != 1 ||
				fft.Domain.Equals( FFTDomain.COMPLEX ) ||
				fft.Precision.Equals( FFTPrecision.FLOAT ) )
				throw new NMathFormatException( "Expecting double precision, " +
					"real domain, 1 dimensional FFT." );
		}

/// <include file='doc/FFT.xml' path='docs/property[@name="DoubleForward1DFFTForwardScaleF"]/*' />
		public double ForwardScaleFactor
		{
			get 
			{
				// Reads the in-place configuration only; the setter keeps both configurations the
				// same.
				return ipconfig_.ForwardScaleFactor;
			}
			set 
			{
				// Both configurations are updated, since FFT(DoubleVector) returning a new
				// vector runs through the out-of-place configuration.
				ipconfig_.ForwardScaleFactor = value;
				ofpconfig_.ForwardScaleFactor = value;
			}
		}


/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleForward1DFFTFFTInPlaceVector"]/*' />
		public void FFTInPlace( DoubleVector vinout )
		{
			// Contiguous storage is needed because the kernel gets only the raw block and offset.
			if ( vinout.Stride != 1 )
				throw new InvalidArgumentException( "Vector stride must be 1." );
			// Length is read once and reused for the check and the message.
			int length = Length;
			// Example message for a 6-element vector and FFT length 8: "Vector length 6 is less
			// than FFT length 8."
			if ( vinout.Length < length )
				throw new MismatchedSizeException( String.Format( "Vector length {0} is less than FFT length {1}.",
					vinout.Length, length ) );
			// The offset overload rechecks the size against the raw block length minus the offset.
			FFTInPlace( vinout.DataBlock.Data, vinout.DataBlock.Offset );
		}

/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleForward1DFFTFFTInPlaceVector1"]/*' />
		public void FFTInPlace( double[] vinout )
		{
			// Offset 0, so the whole array length is compared with Length.
			FFTInPlace( vinout, 0 );
		}

/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleForward1DFFTFFTInPlaceVectorOf"]/*' />
		public void FFTInPlace( double[] vinout, int offset )
		{
			int length = Length;
			// Space is counted from offset to the end of the array.
			if ( vinout.Length - offset < length )
				throw new MismatchedSizeException( String.Format( "Vector length {0} is less than FFT length {1}.",
					vinout.Length, length ) );
			// The real transform overwrites vinout in place from offset onward.
			NMathKernel.FFTKernel.Forward1DFFT( ipconfig_.Manager, vinout, offset );
		}


/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleForward1DFFTFFTVVWithNMathC"]/*' />
		public void FFT( DoubleVector vin, ref DoubleVector vout )
		{
			// Both vectors must be contiguous for the raw-block kernel call.
			if ( vin.Stride != 1 || vout.Stride != 1 )
				throw new InvalidArgumentException( "Vector stride must be 1." );
			int length = Length;
			// The output is checked first, so a short result vector is reported before a short
			// input.
			if ( vout.Length < length )
				throw new InvalidArgumentException( "Result vector length is too small." );
			if ( vin.Length < length )
				throw new InvalidArgumentException( "Vector is too short for the FFT length." );
			// The output is written at the result vector's own offset, so a view into a larger
			// block receives the result in place.
			NMathKernel.FFTKernel.Forward1DFFT( ipconfig_.Manager, 
				vin.DataBlock.Data, vin.DataBlock.Offset, 
				vout.DataBlock.Data, vout.DataBlock.Offset );
		}

/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleForward1DFFTFFTVV"]/*' />
		public DoubleVector FFT( DoubleVector vin )
		{
			// The result is sized to exactly Length, so only the input checks below can fail.
			int length = Length;
			DoubleVector vout = new DoubleVector( length );

			if ( vin.Stride != 1 )
				throw new InvalidArgumentException( "Vector stride must be 1." );
			if ( vin.Length < length )
				throw new InvalidArgumentException( "Vector is too short for the FFT length." );
			// The new output vector is written from offset 0 of its block.
			NMathKernel.FFTKernel.Forward1DFFT( ofpconfig_.Manager, vin.DataBlock.Data, vin.DataBlock.Offset,
				vout.DataBlock.Data, 0 );
			return vout;
			
		}

/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleForward1DFFTFFTVector"]/*' />
		public void FFT( double[] vin, ref double[] vout )
		{
			// Input and output are both read and written from index 0.
			int length = Length;
			if ( vout.Length < length ) 
				throw new InvalidArgumentException( "Result vector length is too small." );
			if ( vin.Length < length )
				throw new InvalidArgumentException( "Vector is too short for the FFT length." );
			// This overload runs through the in-place manager even though input and output are
			// separate arrays.
			NMathKernel.FFTKernel.Forward1DFFT( ipconfig_.Manager, vin, 0, vout, 0 );
		}


/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleForward1DFFTFFTVector1"]/*' />
		public double[] FFT( double[] vin )
		{
			int length = Length;
			// Unlike FFT(DoubleVector), the input is checked before the result array is allocated.
			if ( vin.Length < length )
				throw new InvalidArgumentException( "Vector is too short for the FFT length." );
			// The result holds exactly Length values, packed in whatever layout the real-domain
			// kernel produces.
			double[] vout = new double[length];
			NMathKernel.FFTKernel.Forward1DFFT( ipconfig_.Manager, vin, 0, vout, 0 );
			return vout;
		}

/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleForward1DFFTFFTVectorWithOffs"]/*' />
		public void FFT( double[] vin, int vinoffset, ref double[] vout )
		{
			int length = Length;
			// Example: vin of 10 with vinoffset 4 leaves 6, which fails for length 8.
			if ( vin.Length - vinoffset < length )
				throw new MismatchedSizeException( "Vector size with offset is less than FFT length." );
			if ( vout.Length < length ) 
				throw new InvalidArgumentException( "Result vector length is too small." );
			// Reading starts at vinoffset, but the result is always written from index 0 of vout.
			NMathKernel.FFTKernel.Forward1DFFT( ipconfig_.Manager, vin, vinoffset, vout, 0 );
		}


/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleForward1DFFTFFTInPlaceArray"]/*' />
		[ CLSCompliant(false) ]
		[ Obsolete("Use FFTInPlaceArray() instead.") ]
		public void FFTInPlace( double[,] arrayinout )
		{
			// Unlike the complex class, the row width must equal Length exactly. Rows of 10 fail
			// for length 8.
			if ( arrayinout.GetLength(1) != Length )
				throw new MismatchedSizeException("Array column length must be equal to FFT length." );
			NMathKernel.FFTKernel.Forward1DRowArrayFFT( ipconfig_.Manager, arrayinout );
		}

/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleForward1DFFTFFTInPlaceArray1"]/*' />
		public void FFTInPlaceArray( double[,] arrayinout )
		{
			// Same rule and call as the obsolete overload. Keep them in step when changing either.
			if ( arrayinout.GetLength(1) != Length )
				throw new MismatchedSizeException("Array column length must be equal to FFT length." );
			NMathKernel.FFTKernel.Forward1DRowArrayFFT( ipconfig_.Manager, arrayinout );
		}

/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleForward1DFFTGetSignalReader"]/*' />
		[ CLSCompliant(false) ]
		[ Obsolete("Use GetSignalReaderForArray() instead.") ]
		public DoubleSymmetricSignalReader GetSignalReader( double[,] packedfftarray )
		{
			// The reader receives the FFT length, the packed array by reference and the base
			// class's Processor. It reads the packed data on demand.
			return new DoubleSymmetricSignalArrayReader( Length, ref packedfftarray, Processor );
		}


/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleForward1DFFTGetSignalReaderFo"]/*' />
		public DoubleSymmetricSignalReader GetSignalReaderForArray( double[,] packedfftarray )
		{
			// Same construction as the obsolete GetSignalReader(double[,]).
			return new DoubleSymmetricSignalArrayReader( Length, ref packedfftarray, Processor );
		}

/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleForward1DFFTGetSignalReaderV"]/*' />
		public DoubleSymmetricSignalReader GetSignalReader( double[] packedvector )
		{
			// The vector reader receives the same Length and Processor as the array reader, with
			// the packed data by reference.
			return new DoubleSymmetricSignalVectorReader( Length, ref packedvector, Processor );
		}

/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleForward1DFFTGetSignalReaderV1"]/*' />		
		public DoubleSymmetricSignalReader GetSignalReader( DoubleVector packedvector )
		{
			// Wraps a DoubleVector rather than a raw array. No length check is made here.
			return new DoubleSymmetricSignalVectorReader( Length, ref packedvector, Processor );
		}
		

/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleForward1DFFTCreateInverseFFT"]/*' />
		public DoubleSymmetricBackward1DFFT CreateInverseFFT()
		{
			// The inverse of a real forward FFT is a symmetric backward FFT built from this
			// object.
			return new DoubleSymmetricBackward1DFFT( this );
		}
		
/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleForward1DFFTClone"]/*' />
		public Object Clone()
		{
			// Cloning reruns the real-domain, double, 1D check.
			return new DoubleForward1DFFT( this );
		}


	}

/// <include file='doc/FFT.xml' path='docs/class[@name="DoubleForward2DFFT"]/*' />
	[ Serializable ]
	 public class DoubleForward2DFFT : FFT2DBase, ICloneable
	{

/// <include file='doc/FFT.xml' path='docs/ctor[@name="DoubleForward2DFFT"]/*' />
		public DoubleForward2DFFT( int rows, int columns )
			: base( FFTDirection.FORWARD, FFTPrecision.DOUBLE,
						FFTDomain.REAL, rows, columns ) { }

/// <include file='doc/FFT.xml' path='docs/ctor[@name="DoubleForward2DFFTFromFFT2DBase"]/*' />
		public DoubleForward2DFFT( FFT2DBase fft )
			: base( ref fft, FFTDirection.FORWARD )
		{
			// Accepts only 2D, real-domain, double FFTs.
			if ( fft.Dimension != 2 ||
				fft.Domain.Equals( FFTDomain.COMPLEX ) ||
				fft.Precision.Equals( FFTPrecision.FLOAT ) )
				throw new NMathFormatException( "Expecting double precision, " +
					"real domain, 2 dimensional FFT." );
		}

/// <include file='doc/FFT.xml' path='docs/property[@name="DoubleForward2DFFTForwardScaleF"]/*' />
		public double ForwardScaleFactor
		{
			get 
			{
				// Reads the column-major configuration; the setter writes both layouts, so either
				// one would give the same value.
				return configColMajor_.ForwardScaleFactor;
			}
			set 
			{
				// Matrices run through the column-major configuration and arrays through the
				// row-major one, so both must carry the factor.
				configColMajor_.ForwardScaleFactor = value;
				configRowMajor_.ForwardScaleFactor = value;
			}
		}

/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleForward2DFFTFFTInPlaceMatrix"]/*' />
		public void FFTInPlace( DoubleMatrix minout )
		{
			// The matrix must be stored as contiguous column-major data, for example ColStride 5
			// for a 5-row matrix.
			if ( minout.RowStride != 1 || minout.ColStride != minout.Rows )
				throw new InvalidArgumentException( "Matrix must be populated." );
			if ( minout.Rows < Rows || minout.Cols < Columns )
				throw new InvalidArgumentException( "Array argument too small." );
			// The packed real result overwrites the matrix block from its offset, via the
			// column-major manager.
			NMathKernel.FFTKernel.Forward1DFFT( configColMajor_.Manager, 
				minout.DataBlock.Data, minout.DataBlock.Offset);
		}

/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleForward2DFFTFFTInPlaceArray"]/*' />
		public void FFTInPlace( double[,] minout )
		{
			// Rows and columns are checked separately, and larger arrays pass.
			if ( minout.GetLength(0) < Rows || minout.GetLength(1) < Columns )
				throw new InvalidArgumentException( "Array argument too small." );
			// Rectangular arrays are row-major, so they use the row-major manager.
			NMathKernel.FFTKernel.Forward2DFFT( configRowMajor_.Manager, minout );
		}

/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleForward2DFFTFFTMM"]/*' />
		public void FFT( DoubleMatrix min, ref DoubleMatrix mout ) 
		{
			// Both matrices must be contiguous column-major storage.
			if ( min.RowStride != 1 || mout.RowStride != 1 ||
				min.ColStride != min.Rows || mout.ColStride != mout.Rows )
				throw new InvalidArgumentException( "Matrix must be populated." );
			if ( min.Rows < Rows || min.Cols < Columns )
				throw new InvalidArgumentException( "Input matrix argument too small." );
			if ( mout.Rows < Rows || mout.Cols < Columns )
				throw new InvalidArgumentException( "Output matrix argument too small." );
			// Input and output blocks are each addressed at their own offset.
			NMathKernel.FFTKernel.Forward1DFFT( configColMajor_.Manager, 
				min.DataBlock.Data, min.DataBlock.Offset, 
				mout.DataBlock.Data, mout.DataBlock.Offset );
		}

/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleForward2DFFTFFTAA"]/*' />
		public void FFT( double[,] min, ref double[,] mout ) 
		{
			// The input is checked before the output.
			if ( min.GetLength(0) < Rows || min.GetLength(1) < Columns )
				throw new InvalidArgumentException( "Input matrix argument too small." );
			if ( mout.GetLength(0) < Rows || mout.GetLength(1) < Columns )
				throw new InvalidArgumentException( "Output array argument too small." );
			// Writes the packed result into mout through the row-major manager.
			NMathKernel.FFTKernel.Forward2DFFT( configRowMajor_.Manager, min, mout );
		}

/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleForward2DFFTGetSignalReader"]/*' />
		public DoubleSymmetric2DSignalReader GetSignalReader( ref double[,] packedarray)
		{
			// The reader is built with this FFT's Rows and Columns, so the packed array must be at
			// least that large.
			if ( packedarray.GetLength(0) < Rows || packedarray.GetLength(1) < Columns )
				throw new InvalidArgumentException( "Packed array argument too small." );
			// The reader keeps the array and unpacks lazily on each index access.
			return new DoubleSymmetric2DSignalArrayReader( Rows, Columns, ref packedarray );
		}


/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleForward2DFFTGetSignalReader1"]/*' />
		public DoubleSymmetric2DSignalReader GetSignalReader( ref DoubleMatrix packedmatrix )
		{
			// Same size rule as the array version, using the matrix's Rows and Cols.
			if ( packedmatrix.Rows < Rows || packedmatrix.Cols < Columns )
				throw new InvalidArgumentException( "Packed matrix argument too small." );
			// Creates the internal matrix reader, which maps each (row, col) through a 2D pack
			// indexer.
			return new DoubleSymmetric2DSignalMatrixReader( Rows, Columns, ref packedmatrix );
		}

/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleForward2DFFTClone"]/*' />
		public Object Clone()
		{
			// Cloning reruns the real-domain, double, 2D check.
			return new DoubleForward2DFFT( this );
		}


	}


	
/// <include file='doc/FFT.xml' path='docs/class[@name="DoubleGeneral1DFFT"]/*' />		
	[ Serializable ]
	 public class DoubleGeneral1DFFT : FFTBase, ICloneable
	{
		
/// <include file='doc/FFT.xml' path='docs/ctor[@name="DoubleGeneral1DFFT"]/*' />		
		public DoubleGeneral1DFFT( FFTConfiguration config ) : base( config )
		{
			// Only dimension and precision are checked; domain is not. That is why both complex
			// and real overloads exist below. Both checks throw the same message.
			if ( Dimension != 1 ) throw new NMathFormatException("Expecting double precision, 1 dimensional FFT" );
			if( Precision != FFTPrecision.DOUBLE ) throw new NMathFormatException("Expecting double precision, 1 dimensional FFT" );
		}
		
/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleGeneral1DFFTFFTInPlaceVector"]/*' />		
		public void FFTInPlace( DoubleComplex[] vinout )
		{
			// The in-place configuration's Direction chooses forward or backward for every method
			// here, including those that run through ofpconfig_.
			if ( ipconfig_.Direction == FFTDirection.FORWARD )
			{
				// Transforms from index 0 without any length check; the array is overwritten.
				NMathKernel.FFTKernel.Forward1DFFT( ipconfig_.Manager, vinout, 0 );
			}
			else
			{
				NMathKernel.FFTKernel.Backward1DFFT( ipconfig_.Manager, vinout, 0 );
			}
		}
		


/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleGeneral1DFFTFFTInPlaceVector1"]/*' />
		public void FFTInPlace( double[] vinout )
		{
			// The same direction switch as the complex overload, applied to a real array.
			if ( ipconfig_.Direction == FFTDirection.FORWARD )
			{
				NMathKernel.FFTKernel.Forward1DFFT( ipconfig_.Manager, vinout, 0 );
			}
			else
			{
				NMathKernel.FFTKernel.Backward1DFFT( ipconfig_.Manager, vinout, 0 );
			}
		}


/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleGeneral1DFFTFFTVector"]/*' />
		public void FFT( DoubleComplex[] vin, ref DoubleComplex[] vout )
		{
			// GetLength(0) on a one-dimensional array is its length. The input is not checked
			// here.
			if ( vout.GetLength(0) < Length ) 
				throw new InvalidArgumentException( "Result vector length is too small." );
			if ( ipconfig_.Direction == FFTDirection.FORWARD )
			{
				// Reads from vin and writes into vout, both from index 0, through the out-of-place
				// manager.
				NMathKernel.FFTKernel.Forward1DFFT( ofpconfig_.Manager, vin, 0, vout, 0 );
			}
			else
			{
				NMathKernel.FFTKernel.Backward1DFFT( ofpconfig_.Manager, vin, 0, vout, 0 );
			}
		}


/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleGeneral1DFFTFFTVector1"]/*' />
		public DoubleComplex[] FFT( DoubleComplex[] vin )
		{
			// The result holds exactly Length elements whichever direction is used.
			DoubleComplex[] vout = new DoubleComplex[Length];
			if ( ipconfig_.Direction == FFTDirection.FORWARD )
			{
				NMathKernel.FFTKernel.Forward1DFFT( ofpconfig_.Manager, vin, 0, vout, 0 );
			}
			else
			{
				NMathKernel.FFTKernel.Backward1DFFT( ofpconfig_.Manager, vin, 0, vout, 0 );
			}
			return vout;
		}


/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleGeneral1DFFTFFTVector2"]/*' />		
		public void FFT( double[] vin, ref double[] vout )
		{
			// Only the output size is checked before the direction switch.
			if ( vout.GetLength(0) < Length ) 
				throw new InvalidArgumentException( "Result vector length is too small." );
			if ( ipconfig_.Direction == FFTDirection.FORWARD )
			{
				NMathKernel.FFTKernel.Forward1DFFT( ofpconfig_.Manager, vin, 0, vout, 0 );
			}
			else
			{
				NMathKernel.FFTKernel.Backward1DFFT( ofpconfig_.Manager, vin, 0, vout, 0 );
			}
		}

/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleGeneral1DFFTFFTVector3"]/*' />		
		public double[] FFT( double[] vin )
		{
			// The result is allocated at Length and then filled by the forward or backward kernel.
			double[] vout = new double[Length];
			if ( ipconfig_.Direction == FFTDirection.FORWARD )
			{
				NMathKernel.FFTKernel.Forward1DFFT( ofpconfig_.Manager, vin, 0, vout, 0 );
			}
			else
			{
				NMathKernel.FFTKernel.Backward1DFFT( ofpconfig_.Manager, vin, 0, vout, 0 );
			}
			return vout;
		}

/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleGeneral1DFFTFFTInPlaceArray_1"]/*' />
		[ CLSCompliant(false) ]
		[ Obsolete( "Use FFTInPlaceArray() instead." ) ]
		public void FFTInPlace( DoubleComplex[,] arrayinout )
		{
			// The whole 2D array is handed to the row-array kernel entry, forward or backward,
			// with the in-place manager.
			if ( ipconfig_.Direction == FFTDirection.FORWARD )
			{
				NMathKernel.FFTKernel.Forward1DRowArrayFFT( ipconfig_.Manager, arrayinout );
			}
			else
			{
				NMathKernel.FFTKernel.Backward1DRowArrayFFT( ipconfig_.Manager, arrayinout );
			}
		}

/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleGeneral1DFFTFFTInPlaceArray_2"]/*' />
		public void FFTInPlaceArray( DoubleComplex[,] arrayinout )
		{
			// Same switch and calls as the obsolete FFTInPlace(DoubleComplex[,]).
			if ( ipconfig_.Direction == FFTDirection.FORWARD )
			{
				NMathKernel.FFTKernel.Forward1DRowArrayFFT( ipconfig_.Manager, arrayinout );
			}
			else
			{
				NMathKernel.FFTKernel.Backward1DRowArrayFFT( ipconfig_.Manager, arrayinout );
			}
		}

/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleGeneral1DFFTClone"]/*' />
		public Object Clone()
		{
			// The copy is built from ipconfig_ alone, and the constructor's dimension and
			// precision checks run again on it.
			return new DoubleGeneral1DFFT( ipconfig_ );
		}
	}

/// <include file='doc/FFT.xml' path='docs/class[@name="DoubleSymmetric2DSignalReader"]/*' />	
	[ Serializable ]
	 public abstract class DoubleSymmetric2DSignalReader 
	{
/// <include file='doc/FFT.xml' path='docs/ctor[@name="DoubleSymmetric2DSignalReader"]/*' />		
		public DoubleSymmetric2DSignalReader( int rows, int columns )
		{
			// Stores the logical size of the full signal, not the size of the packed storage.
			rows_ = rows; cols_ = columns;
		}

/// <include file='doc/FFT.xml' path='docs/property[@name="DoubleSymmetric2DSignalReaderRow"]/*' />		
		public int Rows
		{
			get { return rows_; }
		}
		
/// <include file='doc/FFT.xml' path='docs/property[@name="DoubleSymmetric2DSignalReaderCol"]/*' />		
		public int Columns
		{
			get { return cols_; }
		}

/// <include file='doc/FFT.xml' path='docs/property[@name="DoubleSymmetric2DSignalReaderHal"]/*' />		
		public int HalfRows
		{
			get 
			{ 
				// HalfRows is rows/2 + 1, rounding down. For 6 rows: 6/2 + 1 = 4. For 5 rows:
				// (5-1)/2 + 1 = 3.
				if ( rows_ % 2 == 0 ) // even rows
					return rows_/2 + 1;
				else		// odd rows
					return (rows_-1)/2 + 1;
			}
		}

/// <include file='doc/FFT.xml' path='docs/indexer[@name="DoubleSymmetric2DSignalReaderInde"]/*' />
		public virtual DoubleComplex this[int row, int col]
		{
			get 
			{
				if ( row < 0 || col < 0 || row > rows_ || col > cols_ )
					throw new IndexOutOfRangeException( row, col );
				return this[ row, col ];
			}
		}

/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleSymmetric2DSignalReaderUnpac"]/*' />		
		public virtual DoubleComplex[,] UnpackFullToArray()
		{
			// Each cell is read through the virtual indexer, so a derived reader's unpacking rule
			// fills the full Rows x Columns array.
			DoubleComplex[,] complexarray = new DoubleComplex[ rows_, cols_ ];
			// The loop runs column by column, rows innermost; the result does not depend on the
			// order.
			for ( int j = 0; j < cols_; j++ )
			{
				for ( int i = 0; i < rows_; i++ )
					complexarray[ i, j ] = this[ i, j ];
			}
			return complexarray;
		}

/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleSymmetric2DSignalReaderUnpac1"]/*' />
		public virtual DoubleComplexMatrix UnpackFullToMatrix()
		{
			// Same fill as UnpackFullToArray, into a DoubleComplexMatrix of Rows x Columns.
			DoubleComplexMatrix complexmatrix = new DoubleComplexMatrix( rows_, cols_ );
			for ( int j = 0; j < cols_; j++ )
			{
				for ( int i = 0; i < rows_; i++ )
					complexmatrix[ i, j ] = this[ i, j ];
			}
			return complexmatrix;
		}

/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleSymmetric2DSignalReaderUnpac2"]/*' />		
		public virtual DoubleComplex[,] UnpackSymmetricHalfToArray()
		{
			// Only the first HalfRows rows are unpacked. A 6x4 signal gives a 4x4 array.
			DoubleComplex[,] complexarray = new DoubleComplex[ this.HalfRows, cols_ ];
			for ( int j = 0; j < cols_; j++ )
			{
				for ( int i = 0; i < this.HalfRows; i++ )
					complexarray[ i, j ] = this[ i, j ];
			}
			return complexarray;
		}

/// <include file='doc/FFT.xml' path='docs/method[@name="DoubleSymmetric2DSignalReaderUnpac3"]/*' />		
		public virtual DoubleComplexMatrix UnpackSymmetricHalfToMatrix()
		{
			// Same half-row fill as UnpackSymmetricHalfToArray, into a matrix.
			DoubleComplexMatrix complexmatrix = new DoubleComplexMatrix( this.HalfRows, cols_ );
			for ( int j = 0; j < cols_; j++ )
			{
				for ( int i = 0; i < this.HalfRows; i++ )
					complexmatrix[ i, j ] = this[ i, j ];
			}
			return complexmatrix;
		}

		private int rows_;
		private int cols_;
	}

	/// <summary>
	/// Reads a packed real 2D transform held in a DoubleMatrix, mapping each (row, col) to a
	/// complex value through a DoublePack2DArrayIndexer built for the same rows and columns.
	/// </summary>
	[ Serializable ]
	 internal class DoubleSymmetric2DSignalMatrixReader 
		: DoubleSymmetric2DSignalReader , ICloneable
	{

		public DoubleSymmetric2DSignalMatrixReader( 
			int rows, int columns, ref DoubleMatrix packedmatrix )
			: base( rows, columns )
		{
			// The matrix is kept as passed and read on every index access; nothing is unpacked up
			// front.
			data_ = packedmatrix;
			// The indexer is sized with the logical rows and columns, not with the matrix's own
			// dimensions.
			indexer_ = new DoublePack2DArrayIndexer( rows, columns );
		}
		
		/// <summary>
		/// Used only by Clone. It takes Rows and Columns from the source reader.
		/// </summary>
		private DoubleSymmetric2DSignalMatrixReader( DoubleSymmetric2DSignalMatrixReader p )
			: base( p.Rows, p.Columns )
		{
			// The copy reads the same data_ as the source, while its indexer is built anew from
			// the source's indexer.
			data_ = p.data_;
			indexer_ = new DoublePack2DArrayIndexer( p.indexer_ );
	    }
		
		public override DoubleComplex this[int row, int col]
		{
			get 
			{
				// Valid indices run from 0 to Rows-1 and 0 to Columns-1. Row 6 of a 6-row reader
				// throws.
				if ( row < 0 || col < 0 || row >= Rows || col >= Columns )
					throw new IndexOutOfRangeException( row, col );
				// The indexer maps the logical position into the packed data_ and returns the
				// complex value.
				return indexer_.GetElement( row, col, data_ );
			}
		}


		public Object Clone() 
		{
			// Goes through the private copy constructor so that data_ and the indexer setup carry
			// over.
			return ( new DoubleSymmetric2DSignalMatrixReader( this ) );
		}

		private DoublePack2DArrayIndexer indexer_;
		private DoubleMatrix data_;
	}
}
