/*
 * Back substitution from the last row upward: each unknown subtracts the already solved unknowns
 * to its right, then divides by its diagonal element.
 */
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
  public partial class MatrixFunctions
  {
    /// <summary>
    /// Solves A x = b for an upper triangular A by back substitution.
    /// </summary>
    public static DoubleVector Solve( DoubleUpperTriMatrix A, DoubleVector b )
    {
      if( A.Order != b.Length )
      {
        throw new MismatchedSizeException( "Solve", A.Order, A.Order, b.Length );
      }
      DoubleVector x = new DoubleVector( b.Length );
      // Example: rows (2, 1) and (0, 4) with b = (3, 8) give x[1] = 2, then x[0] = (3 - 1*2)/2 =
      // 0.5.
      for( int i = A.Order - 1; i >= 0; i-- )
      {
        double sum = b[i];
        for( int k = i + 1; k < A.Order; k++ )
        {
          sum -= A[i, k] * x[k];
        }
        if( A[i, i] == 0 )
        {
          throw new SingularMatrixException( "Matrix is singular." );
        }
        x[i] = sum / A[i, i];
      }
      return x;
    }
  }
}
