/*
 * Every public overload hands its matrix's indexer to a shared loop as a lambda: ToGeneralMatrix
 * copies each (i, j) element into a new dense matrix of A's shape, and MaxAbsSum adds element
 * moduli along columns or rows and keeps the largest sum. The single-precision symmetric and
 * Hermitian conversions run the same copy loop inline, because the helpers only build DoubleMatrix
 * and DoubleComplexMatrix. Single-precision norms are summed in double through the same helper and
 * narrowed at the end. No overload reads the packed or banded storage directly, so each call costs
 * Rows times Cols indexer reads.
 */
using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// Conversions to general matrices and norms of the symmetric, Hermitian, triangular,
  /// tridiagonal and band matrix types that the factorizations call.
  /// </summary>
  public partial class MatrixFunctions : NMathFunctions
  {
    /// <summary>
    /// Whatever A's indexer returns for a position, including the unstored triangle, is what the
    /// dense copy holds there.
    /// </summary>
    public static DoubleMatrix ToGeneralMatrix( DoubleSymmetricMatrix A )
    {
      return ToGeneralMatrix( A.Rows, A.Cols, ( i, j ) => A[i, j] );
    }

    public static FloatMatrix ToGeneralMatrix( FloatSymmetricMatrix A )
    {
      // Every element is read through A's indexer, which supplies the unstored part.
      FloatMatrix general = new FloatMatrix( A.Rows, A.Cols );
      for( int i = 0; i < A.Rows; i++ )
        for( int j = 0; j < A.Cols; j++ )
          general[i, j] = A[i, j];
      return general;
    }

    public static DoubleComplexMatrix ToGeneralMatrix( DoubleHermitianMatrix A )
    {
      return ToGeneralMatrix( A.Rows, A.Cols, ( i, j ) => A[i, j] );
    }

    public static FloatComplexMatrix ToGeneralMatrix( FloatHermitianMatrix A )
    {
      // Every element is read through A's indexer, which supplies the unstored part.
      FloatComplexMatrix general = new FloatComplexMatrix( A.Rows, A.Cols );
      for( int i = 0; i < A.Rows; i++ )
        for( int j = 0; j < A.Cols; j++ )
          general[i, j] = A[i, j];
      return general;
    }

    /// <summary>
    /// Positions outside the triangle get whatever A's indexer returns there; nothing here writes
    /// zeros.
    /// </summary>
    public static DoubleMatrix ToGeneralMatrix( DoubleLowerTriMatrix A )
    {
      return ToGeneralMatrix( A.Rows, A.Cols, ( i, j ) => A[i, j] );
    }

    public static DoubleMatrix ToGeneralMatrix( DoubleUpperTriMatrix A )
    {
      return ToGeneralMatrix( A.Rows, A.Cols, ( i, j ) => A[i, j] );
    }

    public static DoubleComplexMatrix ToGeneralMatrix( DoubleComplexLowerTriMatrix A )
    {
      return ToGeneralMatrix( A.Rows, A.Cols, ( i, j ) => A[i, j] );
    }

    public static DoubleComplexMatrix ToGeneralMatrix( DoubleComplexTriDiagMatrix A )
    {
      return ToGeneralMatrix( A.Rows, A.Cols, ( i, j ) => A[i, j] );
    }

    // Every element is read through the element function, which reads A's indexer and so
    // supplies the unstored part.
    private static DoubleMatrix ToGeneralMatrix( int rows, int cols, Func<int, int, double> element )
    {
      // Every element is overwritten below, so the starting contents of the new matrix do not
      // matter.
      DoubleMatrix general = new DoubleMatrix( rows, cols );
      for( int i = 0; i < rows; i++ )
        for( int j = 0; j < cols; j++ )
          general[i, j] = element( i, j );
      return general;
    }

    private static DoubleComplexMatrix ToGeneralMatrix( int rows, int cols, Func<int, int, DoubleComplex> element )
    {
      DoubleComplexMatrix general = new DoubleComplexMatrix( rows, cols );
      for( int i = 0; i < rows; i++ )
        for( int j = 0; j < cols; j++ )
          general[i, j] = element( i, j );
      return general;
    }

    /// <summary>
    /// For a symmetric matrix each column sum equals the matching row sum, so this also equals the
    /// infinity norm.
    /// </summary>
    public static double OneNorm( DoubleSymmetricMatrix A )
    {
      return MaxAbsSum( A.Rows, A.Cols, ( i, j ) => Math.Abs( A[i, j] ), false );
    }

    public static float OneNorm( FloatSymmetricMatrix A )
    {
      // A double sum beyond float range becomes infinity when cast.
      return (float)MaxAbsSum( A.Rows, A.Cols, ( i, j ) => Math.Abs( A[i, j] ), false );
    }

    /// <summary>
    /// Hermitian elements mirror as conjugates, which have the same modulus, so column and row sums
    /// match here too.
    /// </summary>
    public static double OneNorm( DoubleHermitianMatrix A )
    {
      return MaxAbsSum( A.Rows, A.Cols, ( i, j ) => NMathFunctions.Abs( A[i, j] ), false );
    }

    public static float OneNorm( FloatHermitianMatrix A )
    {
      return (float)MaxAbsSum( A.Rows, A.Cols, ( i, j ) => NMathFunctions.Abs( A[i, j] ), false );
    }

    /// <summary>
    /// All Rows by Cols positions are visited, not only the stored band.
    /// </summary>
    public static double OneNorm( DoubleSymBandMatrix A )
    {
      return MaxAbsSum( A.Rows, A.Cols, ( i, j ) => Math.Abs( A[i, j] ), false );
    }

    public static float OneNorm( FloatSymBandMatrix A )
    {
      return (float)MaxAbsSum( A.Rows, A.Cols, ( i, j ) => Math.Abs( A[i, j] ), false );
    }

    public static double OneNorm( DoubleHermitianBandMatrix A )
    {
      return MaxAbsSum( A.Rows, A.Cols, ( i, j ) => NMathFunctions.Abs( A[i, j] ), false );
    }

    public static float OneNorm( FloatHermitianBandMatrix A )
    {
      return (float)MaxAbsSum( A.Rows, A.Cols, ( i, j ) => NMathFunctions.Abs( A[i, j] ), false );
    }

    public static double OneNorm( DoubleTriDiagMatrix A )
    {
      return MaxAbsSum( A.Rows, A.Cols, ( i, j ) => Math.Abs( A[i, j] ), false );
    }

    public static double OneNorm( DoubleComplexTriDiagMatrix A )
    {
      return MaxAbsSum( A.Rows, A.Cols, ( i, j ) => NMathFunctions.Abs( A[i, j] ), false );
    }

    public static float OneNorm( FloatComplexTriDiagMatrix A )
    {
      return (float)MaxAbsSum( A.Rows, A.Cols, ( i, j ) => NMathFunctions.Abs( A[i, j] ), false );
    }

    public static double OneNorm( DoubleComplexBandMatrix A )
    {
      return MaxAbsSum( A.Rows, A.Cols, ( i, j ) => NMathFunctions.Abs( A[i, j] ), false );
    }

    /// <summary>
    /// Example: for rows (1, -2) and (3, 4), the row sums are 3 and 7, giving 7, while the column
    /// sums 4 and 6 give a one norm of 6.
    /// </summary>
    public static double InfinityNorm( DoubleTriDiagMatrix A )
    {
      return MaxAbsSum( A.Rows, A.Cols, ( i, j ) => Math.Abs( A[i, j] ), true );
    }

    public static double InfinityNorm( DoubleComplexTriDiagMatrix A )
    {
      return MaxAbsSum( A.Rows, A.Cols, ( i, j ) => NMathFunctions.Abs( A[i, j] ), true );
    }

    public static float InfinityNorm( FloatComplexTriDiagMatrix A )
    {
      return (float)MaxAbsSum( A.Rows, A.Cols, ( i, j ) => NMathFunctions.Abs( A[i, j] ), true );
    }

    public static double InfinityNorm( DoubleComplexBandMatrix A )
    {
      return MaxAbsSum( A.Rows, A.Cols, ( i, j ) => NMathFunctions.Abs( A[i, j] ), true );
    }

    // The one norm is the largest column sum of moduli and the infinity norm the largest row sum.
    // Sums run in double, so float callers narrow only the result.
    private static double MaxAbsSum( int rows, int cols, Func<int, int, double> abs, bool rowSums )
    {
      // Starting from 0 makes a matrix with no rows or columns return 0; sums of moduli are never
      // negative, so 0 never hides a larger sum.
      double max = 0;
      for( int p = 0; p < ( rowSums ? rows : cols ); p++ )
      {
        double sum = 0;
        for( int q = 0; q < ( rowSums ? cols : rows ); q++ )
          sum += rowSums ? abs( p, q ) : abs( q, p );
        // A NaN sum fails this comparison, so a column or row holding NaN is passed over rather
        // than returned.
        if( sum > max )
          max = sum;
      }
      return max;
    }
  }
}
