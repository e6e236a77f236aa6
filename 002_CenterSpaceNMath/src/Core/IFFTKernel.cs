/*
 * Declares the forward and backward FFT entry points, each taking an IFFTManager first and
 * overloaded for double, float, DoubleComplex and FloatComplex data. The shapes offered are
 * one-dimensional in place with an offset, one-dimensional out of place with separate input and
 * output offsets, two-dimensional in place or out of place on rectangular arrays, and a RowArray
 * form on a single two-dimensional array. No method takes a length, dimension or scale. Those
 * values are left to the manager, whose interface exposes Length, Dimension and the forward and
 * backward scale factors.
 */
using System;

namespace CenterSpace.NMath.Core
{
	/// <summary>
	///   Defines Fast Fourier Transform service methods.
	/// </summary>
	/// <remarks>
	///   This interface is only intended to be implemented by the library
	///   itself and used by library that uses NMath.
	///   <para/>
	///   In most cases you shouldn't use this interface directly.  The
	///   services are used by <see cref="FFT"/> objects.  To use custom FFT
	///   Kernels, please consult the Custom Kernel Extensions
	///   documentation.
	/// </remarks>
	public interface IFFTKernel
	{
		/// <summary>
		/// The single-array forms take one buffer and a starting offset, and the element type alone
		/// selects the overload.
		/// </summary>
		void Forward1DFFT( IFFTManager manager, double[] xinout, int offset );
		void Forward1DFFT( IFFTManager manager, float[] xinout, int offset );
		void Forward1DFFT( IFFTManager manager, DoubleComplex[] xinout, int offset );
		void Forward1DFFT( IFFTManager manager, FloatComplex[] xinout, int offset );

		/// <summary>
		/// Out-of-place forms give input and output their own offsets, so the result can land at a
		/// different position or in a different buffer.
		/// </summary>
		void Forward1DFFT( IFFTManager manager, double[] xin, int inoffset, double[] xout, int outoffset );
		void Forward1DFFT( IFFTManager manager, float[] xin, int inoffset, float[] xout, int outoffset );
		void Forward1DFFT( IFFTManager manager, DoubleComplex[] xin, int inoffset, DoubleComplex[] xout, int outoffset );
		void Forward1DFFT( IFFTManager manager, FloatComplex[] xin, int inoffset, FloatComplex[] xout, int outoffset );

		/// <summary>
		/// The two-dimensional overloads take no offsets and work on whole rectangular arrays.
		/// </summary>
		void Forward2DFFT( IFFTManager manager, double[,] min, double[,] mout );
		void Forward2DFFT( IFFTManager manager, float[,] min, float[,] mout );
		void Forward2DFFT( IFFTManager manager, DoubleComplex[,] min, DoubleComplex[,] mout );
		void Forward2DFFT( IFFTManager manager, FloatComplex[,] min, FloatComplex[,] mout );

		void Forward2DFFT( IFFTManager manager, double[,] matrixinout );
		void Forward2DFFT( IFFTManager manager, float[,] matrixinout );
		void Forward2DFFT( IFFTManager manager, DoubleComplex[,] matrixinout );
		void Forward2DFFT( IFFTManager manager, FloatComplex[,] matrixinout );

		void Forward1DRowArrayFFT( IFFTManager manager, double[,] matrixinout );
		void Forward1DRowArrayFFT( IFFTManager manager, float[,] matrixinout );
		void Forward1DRowArrayFFT( IFFTManager manager, DoubleComplex[,] matrixinout );
		void Forward1DRowArrayFFT( IFFTManager manager, FloatComplex[,] matrixinout );

		/// <summary>
		/// Each forward group has a backward counterpart with the same element types and shapes,
		/// and IFFTManager keeps separate forward and backward scale factors.
		/// </summary>
		void Backward1DFFT( IFFTManager manager, double[] xinout, int offset );
		void Backward1DFFT( IFFTManager manager, float[] xinout, int offset );
		void Backward1DFFT( IFFTManager manager, DoubleComplex[] xinout, int offset );
		void Backward1DFFT( IFFTManager manager, FloatComplex[] xinout, int offset );

		void Backward1DFFT( IFFTManager manager, double[] xin, int inoffset, double[] xout, int outoffset );
		void Backward1DFFT( IFFTManager manager, float[] xin, int inoffset, float[] xout, int outoffset );
		void Backward1DFFT( IFFTManager manager, DoubleComplex[] xin, int inoffset, DoubleComplex[] xout, int outoffset );
		void Backward1DFFT( IFFTManager manager, FloatComplex[] xin, int inoffset, FloatComplex[] xout, int outoffset );

		void Backward1DRowArrayFFT( IFFTManager manager, double[,] matrixinout );
		void Backward1DRowArrayFFT( IFFTManager manager, float[,] matrixinout );
		/// <summary>
		/// Here FloatComplex is declared before DoubleComplex. C# resolves overloads by parameter
		/// type, so this order does not change which method is called.
		/// </summary>
		void Backward1DRowArrayFFT( IFFTManager manager, FloatComplex[,] matrixinout );
		void Backward1DRowArrayFFT( IFFTManager manager, DoubleComplex[,] matrixinout );

		void Backward2DFFT( IFFTManager manager, double[,] min, double[,] mout );
		void Backward2DFFT( IFFTManager manager, float[,] min, float[,] mout );
		void Backward2DFFT( IFFTManager manager, FloatComplex[,] min, FloatComplex[,] mout );
		void Backward2DFFT( IFFTManager manager, DoubleComplex[,] min, DoubleComplex[,] mout );

		void Backward2DFFT( IFFTManager manager, double[,] matrixinout );
		void Backward2DFFT( IFFTManager manager, float[,] matrixinout );
		void Backward2DFFT( IFFTManager manager, FloatComplex[,] matrixinout );
		void Backward2DFFT( IFFTManager manager, DoubleComplex[,] matrixinout );
	}
}
