using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
  public partial class MatrixFunctions
  {
    /// <summary>
    /// y = A x for a symmetric matrix A; y must have A's order.
    /// </summary>
    public static void Product( DoubleSymmetricMatrix A, DoubleVector x, DoubleVector y )
    {
      if( A.Order != x.Length || A.Order != y.Length )
      {
        throw new MismatchedSizeException( "Product", A.Order, x.Length, y.Length );
      }
      for( int i = 0; i < A.Order; i++ )
      {
        double sum = 0;
        for( int j = 0; j < A.Order; j++ )
        {
          sum += A[i, j] * x[j];
        }
        y[i] = sum;
      }
    }
  }
}
