using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// The QR decomposition A P = Q R of a <see cref="FloatComplexMatrix"/>, kept in LAPACK's
  /// compact form (see <see cref="DoubleComplexQRDecomp"/>).
  /// </summary>
  [Serializable]
  public class FloatComplexQRDecomp
  {
    private FloatComplexMatrix QR_;
    private FloatComplexVector tau_;
    private int[] jpvt_;

    // Factors a copy of A, or A itself when inPlace is set. With pivoting, nonzero entries of
    // initialIndices mark columns moved to the front; afterwards they hold the column order.
    internal FloatComplexQRDecomp( FloatComplexMatrix A, bool inPlace, bool doPivoting, int[] initialIndices )
    {
      tau_ = new FloatComplexVector( Math.Min( A.Rows, A.Cols ) );
      if( inPlace )
      {
        QR_ = A;
        QR_.EnsureCompactStride();
      }
      else
        QR_ = NMathFunctions.CopyFiniteFloatComplex( A );
      if( doPivoting )
      {
        jpvt_ = initialIndices;
        NMathKernel.MatrixKernel.QRDecompWithPivoting(
          QR_.Rows, QR_.Cols, QR_.DataBlock, QR_.Rows, jpvt_, tau_.DataBlock );
      }
      else
        NMathKernel.MatrixKernel.QRDecomp( QR_.Rows, QR_.Cols, QR_.DataBlock, QR_.Rows, tau_.DataBlock );
    }
  }
}
