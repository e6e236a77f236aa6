/*
 * Computes the eigenvalues and right eigenvectors of a square single-precision complex matrix
 * through the native kernel, without balancing. FactorNoPreconditioning factors a clone, so A is
 * left unchanged, and the kernel fills the two result fields.
 */
using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// Eigenvalues and right eigenvectors of a general <see cref="FloatComplexMatrix"/>.
  /// </summary>
  [Serializable]
  public class FloatComplexEigDecomp
  {
    public FloatComplexEigDecomp() { }

    // Factors A without balancing it first.
    public void FactorNoPreconditioning( FloatComplexMatrix A )
    {
      if( A.Rows != A.Cols )
      {
        throw new MatrixNotSquareException( Exceptions.SquareFactorizerNotSquare );
      }
      int n = A.Rows;
      FloatComplexMatrix tempA = (FloatComplexMatrix)A.Clone();
      eigenValues_ = new FloatComplexVector( n );
      rightEigenVectors_ = new FloatComplexMatrix( n, n );
      // VL is only a 1 x 1 placeholder, since 'N' asks for no left eigenvectors while 'V' asks for
      // right ones.
      FloatComplexMatrix VL = new FloatComplexMatrix( 1, 1 );
      int info = NMathKernel.MatrixKernel.EigDecompNoPreCondition( 'N', 'V', n, tempA.DataBlock, tempA.Rows,
        eigenValues_.DataBlock, VL.DataBlock, VL.Rows, rightEigenVectors_.DataBlock, rightEigenVectors_.Rows );
      // A negative info marks a bad argument, and its position, -info, goes into the message.
      if( info < 0 )
      {
        throw new InvalidArgumentException( String.Format( Exceptions.BadLapack, -info ) );
      }
    }

    private FloatComplexVector eigenValues_;
    private FloatComplexMatrix rightEigenVectors_;
  }
}
