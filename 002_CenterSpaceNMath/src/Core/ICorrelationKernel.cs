/*
 * Declares the correlation services a kernel supplies, in double, float, DoubleComplex and
 * FloatComplex versions. Each version pairs a New method with an Execute method. The New method
 * takes a CorrelationMode and three shape counts and returns an IConvCorrManager task, and the
 * Execute method takes that task back along with the data arrays. CorrDeleteTask accepts a task
 * and returns an int.
 */
using System;

namespace CenterSpace.NMath.Core
{
	/// <summary>
	/// Correlation object relies on this interface for all correlation calculations.
	/// </summary>
	public interface ICorrelationKernel
	{
		/// <summary>
		/// X1 variants take the x array, its stride and its offset when the task is created, so the
		/// matching ExecuteCorrTaskX1Dd call passes only y and z.
		/// </summary>
		IConvCorrManager NewCorrTaskX1d( CorrelationMode mode, int xshape,
			int yshape, int zshape, double[] x, int xstride, int xoffset
			);
		void ExecuteCorrTaskX1Dd( IConvCorrManager task, double[] y,
			int ystride, int yoffset, double[] z, int zstride, int zoffset );

		IConvCorrManager NewCorrTask1d( CorrelationMode mode, int xshape,
			int yshape, int zshape );
		/// <summary>
		/// Every array comes with its own stride and offset, so a caller can pass a strided slice
		/// of a larger buffer.
		/// </summary>
		void ExecuteCorrTask1Dd( IConvCorrManager task, double[] x, int xstride,
			int xoffset, double[] y, int ystride, int yoffset, double[] z,
			int zstride, int zoffset );

		IConvCorrManager NewCorrTaskX1s( CorrelationMode mode, int xshape,
			int yshape, int zshape, float[] x, int xstride, int xoffset
			);
		void ExecuteCorrTaskX1Ds( IConvCorrManager task, float[] y,
			int ystride, int yoffset, float[] z, int zstride, int zoffset );

		IConvCorrManager NewCorrTask1s( CorrelationMode mode, int xshape,
			int yshape, int zshape );
		void ExecuteCorrTask1Ds( IConvCorrManager task, float[] x,
			int xstride, int xoffset, float[] y, int ystride, int yoffset,
			float[] z, int zstride, int zoffset );

		IConvCorrManager NewCorrTaskX1z( CorrelationMode mode, int xshape,
			int yshape, int zshape, DoubleComplex[] x, int xstride,
			int xoffset );
		void ExecuteCorrTaskX1Dz( IConvCorrManager task, DoubleComplex[] y,
			int ystride, int yoffset, DoubleComplex[] z, int zstride,
			int zoffset );

		IConvCorrManager NewCorrTask1z( CorrelationMode mode, int xshape,
			int yshape, int zshape );
		void ExecuteCorrTask1Dz( IConvCorrManager task, DoubleComplex[] x,
			int xstride, int xoffset, DoubleComplex[] y, int ystride,
			int yoffset, DoubleComplex[] z, int zstride, int zoffset );

		IConvCorrManager NewCorrTaskX1c( CorrelationMode mode, int xshape,
			int yshape, int zshape, FloatComplex[] x, int xstride, int xoffset );
		void ExecuteCorrTaskX1Dc( IConvCorrManager task, FloatComplex[] y,
			int ystride, int yoffset, FloatComplex[] z, int zstride,
			int zoffset );

		IConvCorrManager NewCorrTask1c( CorrelationMode mode, int xshape,
			int yshape, int zshape );
		/// <summary>
		/// The task parameter is typed only as IConvCorrManager, so the compiler will not catch a
		/// task that was created for a different element type or variant.
		/// </summary>
		void ExecuteCorrTask1Dc( IConvCorrManager task, FloatComplex[] x,
			int xstride, int xoffset, FloatComplex[] y, int ystride,
			int yoffset, FloatComplex[] z, int zstride, int zoffset );

		int CorrDeleteTask( IConvCorrManager task );
	}
}
