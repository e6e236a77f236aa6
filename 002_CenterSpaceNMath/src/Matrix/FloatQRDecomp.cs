using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// The QR decomposition A P = Q R of a <see cref="FloatMatrix"/>, kept in LAPACK's compact form
  /// (see <see cref="DoubleQRDecomp"/>).
  /// </summary>
  [Serializable]
  public class FloatQRDecomp
  {
    private FloatMatrix QR_;
    private FloatVector tau_;
    private FloatMatrix Q_;

    // Factors a copy of A, or A itself when inPlace is set. With pivoting, nonzero entries of
    // initialIndices mark columns moved to the front. computeQ forms Q at once.
    internal FloatQRDecomp( FloatMatrix A, bool doPivoting, int[] initialIndices, bool inPlace, bool computeQ )
    {
      tau_ = new FloatVector( Math.Min( A.Rows, A.Cols ) );
      if( inPlace )
      {
        QR_ = A;
        QR_.EnsureCompactStride();
      }
      else
        QR_ = NMathFunctions.CopyNonNaNFloat( A );
      if( doPivoting )
        NMathKernel.MatrixKernel.QRDecompWithPivoting(
          QR_.Rows, QR_.Cols, QR_.DataBlock, QR_.Rows, initialIndices, tau_.DataBlock );
      else
        NMathKernel.MatrixKernel.QRDecomp( QR_.Rows, QR_.Cols, QR_.DataBlock, QR_.Rows, tau_.DataBlock );
      if( computeQ ) Q_ = Q;
    }

    public FloatQRDecomp( FloatMatrix A ) : this( A, true, new int[A.Cols], false, false ) { }

    // The first min(Rows, Cols) columns of Q.
    public FloatMatrix Q
    {
      get
      {
        int k = ( QR_.Rows < QR_.Cols ) ? QR_.Rows : QR_.Cols;
        if( Q_ == null )
        {
          Q_ = (FloatMatrix)QR_.Clone();
          NMathKernel.MatrixKernel.GetQFromQR( Q_.Rows, k, tau_.Length, Q_.DataBlock, Q_.Rows, tau_.DataBlock );
        }
        return Q_[new Slice( 0, Q_.Rows ), new Slice( 0, k )];
      }
    }
  }
}
