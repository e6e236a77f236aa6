/*
 * Declares BLAS-like operations that a provider supplies for float, double, FloatComplex and
 * DoubleComplex data. There are two groups. The first is cross products over raw arrays, located
 * by offsets and, in some overloads, strides. The second is scaled transposition in three shapes:
 * in place, out of place, and a sum of two scaled operands. Each shape takes a
 * ConjugateTransposeOption per operand.
 */
using System;
using System.Runtime.InteropServices;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// BLAS-like operation provider interface.
  /// </summary>
  public interface IBlasLikeKernel
  {
    #region Implemented In Both Cpu and Gpu Modes
    /// <summary>
    /// Takes the cross product of u and v into result, reading and writing each array from its own
    /// offset.
    /// </summary>
    void cross(float[] u, int xOffset, float[] v, int yOffset, float[] result, int rOffset);
    /// <summary>
    /// Strided form: each array's elements are addressed through its own stride as well as its
    /// offset.
    /// </summary>
    void cross( float[] u, int uStride, int uOffset,
      float[] v, int vStride, int vOffset,
      float[] result, int rStride, int rOffset );
    void cross(double[] u, int xOffset, double[] v, int yOffset, double[] result, int rOffset);
    void cross( double[] u, int uStride, int uOffset,
      double[] v, int vStride, int vOffset,
      double[] result, int rStride, int rOffset );

    /// <summary>
    /// Scales A by alpha and applies conjTransOpt to A itself, so A's contents are replaced.
    /// </summary>
    void InPlaceTranspositionAndScaling(Double alpha, DoubleMatrix A, ConjugateTransposeOption conjTransOpt);

    void InPlaceTranspositionAndScaling(Single alpha, FloatMatrix A, ConjugateTransposeOption conjTransOpt);

    /// <summary>
    /// For complex data, Conjugate and ConjugateTranspose differ from None and Transpose, whereas
    /// for real data conjugation leaves values unchanged.
    /// </summary>
    void InPlaceTranspositionAndScaling(FloatComplex alpha, FloatComplexMatrix A, ConjugateTransposeOption conjTransOpt);

    void InPlaceTranspositionAndScaling(DoubleComplex alpha, DoubleComplexMatrix A, ConjugateTransposeOption conjTransOpt);

    /// <summary>
    /// Writes the scaled, transposed form of A into B, leaving A as the input.
    /// </summary>
    void OutOfPlaceTranspositionAndScaling(Double alpha, DoubleMatrix A, DoubleMatrix B, ConjugateTransposeOption conjTransOpt);

    void OutOfPlaceTranspositionAndScaling(Single alpha, FloatMatrix A, FloatMatrix B, ConjugateTransposeOption conjTransOpt);

    void OutOfPlaceTranspositionAndScaling(FloatComplex alpha, FloatComplexMatrix A, FloatComplexMatrix B, ConjugateTransposeOption conjTransOpt);

    void OutOfPlaceTranspositionAndScaling(DoubleComplex alpha, DoubleComplexMatrix A, DoubleComplexMatrix B, ConjugateTransposeOption conjTransOpt);

    /// <summary>
    /// Combines alpha times A and beta times B into C, each operand taking its own transposition
    /// option.
    /// </summary>
    void SumOutOfPlaceTranspositionAndScaling(Double alpha, DoubleMatrix A, Double beta, DoubleMatrix B, DoubleMatrix C, ConjugateTransposeOption conjTransOptA, ConjugateTransposeOption conjTransOptB);

    void SumOutOfPlaceTranspositionAndScaling(Single alpha, FloatMatrix A, Single beta, FloatMatrix B, FloatMatrix C, ConjugateTransposeOption conjTransOptA, ConjugateTransposeOption conjTransOptB);

    /// <summary>
    /// Complex form; alpha and beta are complex scalars.
    /// </summary>
    void SumOutOfPlaceTranspositionAndScaling(FloatComplex alpha, FloatComplexMatrix A, FloatComplex beta, FloatComplexMatrix B, FloatComplexMatrix C, ConjugateTransposeOption conjTransOptA, ConjugateTransposeOption conjTransOptB);

    void SumOutOfPlaceTranspositionAndScaling(DoubleComplex alpha, DoubleComplexMatrix A, DoubleComplex beta, DoubleComplexMatrix B, DoubleComplexMatrix C, ConjugateTransposeOption conjTransOptA, ConjugateTransposeOption conjTransOptB);

    #endregion
  }
}
