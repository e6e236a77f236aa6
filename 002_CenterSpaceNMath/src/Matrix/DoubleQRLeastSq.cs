using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// Solves the least squares problem min ||A x - b|| with a pivoted QR decomposition of A.
  /// </summary>
  [Serializable]
  public class DoubleQRLeastSq
  {
    private DoubleQRDecomp decomp_;
    private DoubleVector soln_ = new DoubleVector( 0 );

    public DoubleQRLeastSq( DoubleMatrix A )
    {
      decomp_ = new DoubleQRDecomp( A );
    }

    public DoubleVector Solve( DoubleVector b )
    {
      if( b.Length != decomp_.Rows )
        throw new MismatchedSizeException(
          "Input vector b length must equal number of rows in A.",
          decomp_.Rows, decomp_.Cols, b.Length );
      // x = P R^-1 (Q^T b), with Q^T b cut to its first Cols entries.
      soln_ = decomp_.Px( decomp_.RInvx( decomp_.QTx( b ) ) );
      return soln_;
    }

    private DoubleVector ResidualVector( DoubleVector b )
    {
      // A x = Q R P^T x, and the sign is A x - b.
      return decomp_.Qx( decomp_.Rx( decomp_.PTx( soln_ ) ) ) - b;
    }

    public double ResidualNormSqr( DoubleVector b )
    {
      return ResidualVector( b ).TwoNormSquared();
    }
  }
}
