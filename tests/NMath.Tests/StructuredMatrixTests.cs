/*
 * xUnit tests that check symmetric, triangular, band, tridiagonal and Hermitian matrix types and
 * their factorizations against hand-worked values or against the same computation on an equal
 * dense matrix. Dense and TriDiag build the inputs. Near, imported statically from FftTests, is
 * called with a tolerance to compare complex results. The tests share no state and can run in any
 * order.
 */
using System;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;
using Xunit;
using static NMath.Tests.FftTests;

namespace NMath.Tests
{
  public class StructuredMatrixTests
  {
    /// <summary>
    /// Copies the array cell by cell into a matrix of the same shape, with the first array index as
    /// the row.
    /// </summary>
    internal static DoubleMatrix Dense( double[,] a )
    {
      DoubleMatrix m = new DoubleMatrix( a.GetLength( 0 ), a.GetLength( 1 ) );
      for( int i = 0; i < m.Rows; i++ ) for( int j = 0; j < m.Cols; j++ ) m[i, j] = a[i, j];
      return m;
    }

    /// <summary>
    /// Builds a 3x3 matrix with a constant value on each diagonal, so TriDiag( -1, 2, -1 ) gives
    /// [[2,-1,0],[-1,2,-1],[0,-1,2]].
    /// </summary>
    static DoubleTriDiagMatrix TriDiag( double lower, double diag, double upper )
    {
      DoubleTriDiagMatrix A = new DoubleTriDiagMatrix( 3, 3 );
      A.Diagonal( -1 ).Set( lower );
      A.Diagonal().Set( diag );
      A.Diagonal( 1 ).Set( upper );
      return A;
    }

    [Fact]
    public void SymmetricMirrorsAndTriangularAndBandConvertToGeneral()
    {
      DoubleSymmetricMatrix S = new DoubleSymmetricMatrix( 2 );
      // The symmetric matrix holds one value for the pair, so writing (0,1) also sets (1,0).
      S[0, 1] = 5;
      Assert.Equal( 5, S[1, 0] );

      // Building a lower-triangular matrix from the dense one drops the 9 above the diagonal, so
      // the general form has 0 at (0,1).
      DoubleMatrix L = new DoubleLowerTriMatrix( Dense( new double[,] { { 1, 9 }, { 2, 3 } } ) ).ToGeneralMatrix();
      Assert.Equal( new double[] { 1, 0, 2, 3 }, new[] { L[0, 0], L[0, 1], L[1, 0], L[1, 1] } );

      // Band storage: widths (1,2) round-trip through the general form; outside the band only 0 is accepted.
      DoubleBandMatrix B = new DoubleBandMatrix( 4, 4, 1, 2 );
      // The loop fills exactly the band of 1 sub-diagonal and 2 super-diagonals, e.g. (2,3) gets
      // 10*2+3+1 = 24. (3,0) lies 3 below and (0,3) lies 3 above the diagonal, so both stay 0.
      for( int i = 0; i < 4; i++ ) for( int j = Math.Max( 0, i - 1 ); j <= Math.Min( 3, i + 2 ); j++ ) B[i, j] = 10 * i + j + 1;
      DoubleMatrix G = MatrixFunctions.ToGeneralMatrix( B );
      Assert.Equal( 24, G[2, 3] );
      Assert.Equal( 0, G[3, 0] );
      Assert.Equal( 0, G[0, 3] );
      B[3, 0] = 0;
      Assert.Throws<NonModifiableElementException>( () => B[3, 0] = 1 );

      // The banded product (kernel path) and its transpose agree with the dense products.
      DoubleVector x = new DoubleVector( 1.0, -2.0, 3.0, 0.5 );
      // y is B*x and yt is x^T*B, which equals B^T*x; the loop below forms both from the dense
      // copy by row and by column.
      DoubleVector y = MatrixFunctions.Product( B, x ), yt = MatrixFunctions.Product( x, B );
      for( int i = 0; i < 4; i++ )
      {
        double s = 0, t = 0;
        for( int j = 0; j < 4; j++ ) { s += G[i, j] * x[j]; t += G[j, i] * x[j]; }
        Assert.Equal( s, y[i], 12 );
        Assert.Equal( t, yt[i], 12 );
      }
    }

    [Fact]
    public void CholeskySolvesDeterminantAndFactor()
    {
      // A = [[4,2],[2,3]] has det 12-4 = 8, and its Cholesky factor is R = [[2,1],[0,sqrt(2)]]
      // since 2*2 = 4, 2*1 = 2 and 1 + sqrt(2)^2 = 3.
      DoubleSymPDFact F = new DoubleSymPDFact( new DoubleSymmetricMatrix( Dense( new double[,] { { 4, 2 }, { 2, 3 } } ) ), true );
      Assert.True( F.IsPositiveDefinite );
      // Check by substitution: 4*0.5 + 2*0 = 2 and 2*0.5 + 3*0 = 1.
      DoubleVector x = F.Solve( new DoubleVector( 2.0, 1.0 ) );
      Assert.Equal( 0.5, x[0], 12 );
      Assert.Equal( 0, x[1], 12 );
      Assert.Equal( 8, F.Determinant(), 12 );
      DoubleUpperTriMatrix R = F.CholeskyFactor;
      Assert.Equal( 2, R[0, 0], 12 );
      Assert.Equal( 1, R[0, 1], 12 );
      Assert.Equal( Math.Sqrt( 2 ), R[1, 1], 12 );
      // inv(A) = [[3,-2],[-2,4]]/8, so rcond = 1/(6 * 6/8).
      Assert.Equal( 8.0 / 36, F.ConditionNumber(), 12 );
    }

    [Fact]
    public void IndefiniteMatrixIsNotPositiveDefiniteAndBunchKaufmanHandlesIt()
    {
      // This matrix has eigenvalues 3 and -1, so Cholesky fails and its Solve throws, while the
      // symmetric indefinite factorization still works.
      DoubleSymmetricMatrix A = new DoubleSymmetricMatrix( Dense( new double[,] { { 1, 2 }, { 2, 1 } } ) );
      DoubleSymPDFact pd = new DoubleSymPDFact( A );
      Assert.False( pd.IsPositiveDefinite );
      Assert.Throws<SingularMatrixException>( () => pd.Solve( new DoubleVector( 1.0, 1.0 ) ) );

      DoubleSymFact F = new DoubleSymFact( A );
      // det = 1*1 - 2*2 = -3, so the inverse is [[1,-2],[-2,1]]/-3 and Solve of [3,3] gives [1,1].
      Assert.Equal( -3, F.Determinant(), 12 );
      DoubleVector x = F.Solve( new DoubleVector( 3.0, 3.0 ) );
      Assert.Equal( 1, x[0], 12 );
      Assert.Equal( 1, x[1], 12 );
      DoubleSymmetricMatrix inv = F.Inverse();
      Assert.Equal( -1.0 / 3, inv[0, 0], 12 );
      Assert.Equal( 2.0 / 3, inv[0, 1], 12 );
    }

    [Fact]
    public void BunchKaufmanInterchangesSolveAndDeterminant()
    {
      // The first needs a 2x2 pivot with rows 0 and 1 interchanged, the second a 1x1 pivot from row 0.
      double[][,] cases = { new double[,] { { 0, 1, 3 }, { 1, 4, 1 }, { 3, 1, 0 } },
                            new double[,] { { 5, 0, 1 }, { 0, 1, 0 }, { 1, 0, 0.1 } } };
      // Case 1: 0*(0-1) - 1*(0-3) + 3*(1-12) = -30. Case 2: 5*0.1 - 1*1 = -0.5.
      double[] dets = { -30, -0.5 };
      for( int c = 0; c < 2; c++ )
      {
        double[,] a = cases[c];
        DoubleSymFact F = new DoubleSymFact( new DoubleSymmetricMatrix( Dense( a ) ) );
        DoubleVector b = new DoubleVector( 1.0, 2.0, 3.0 ), x = F.Solve( b );
        // Each case checks the residual A*x = b row by row instead of a stored solution.
        for( int i = 0; i < 3; i++ ) Assert.Equal( b[i], a[i, 0] * x[0] + a[i, 1] * x[1] + a[i, 2] * x[2], 12 );
        Assert.Equal( dets[c], F.Determinant(), 12 );
      }
      // Two adjacent 2x2 blocks that both carry the pivot value -1 (the first swaps rows 2 and 0).
      double[,] two = { { 0, 0, 0, 2 }, { 0, 0, 3, 0 }, { 0, 3, 0, 0 }, { 2, 0, 0, 0 } };
      // Its only nonzero term pairs (0,3),(1,2),(2,1),(3,0) with an even permutation, so det =
      // 2*3*3*2 = 36.
      Assert.Equal( 36, new DoubleSymFact( new DoubleSymmetricMatrix( Dense( two ) ) ).Determinant(), 12 );
    }

    [Fact]
    public void TriDiagonalSolveDeterminantAndCondition()
    {
      DoubleTriDiagFact F = new DoubleTriDiagFact( TriDiag( -1, 2, -1 ), true );
      DoubleVector x = F.Solve( new DoubleVector( 1.0, 0.0, 1.0 ) );
      // x = [1,1,1] since 2-1 = 1, -1+2-1 = 0 and -1+2 = 1.
      for( int i = 0; i < 3; i++ ) Assert.Equal( 1, x[i], 12 );
      Assert.Equal( 4, F.Determinant(), 12 );
      // ||A||_1 = 4 and ||inv(A)||_1 = 2.
      Assert.Equal( 1.0 / 8, F.ConditionNumber( NormType.OneNorm ), 12 );

      // A pivoting case: |sub-diagonal| > |diagonal| swaps rows.
      DoubleTriDiagFact P = new DoubleTriDiagFact( TriDiag( 3, 1, 1 ) );
      Assert.Equal( 1 - 3 - 3, P.Determinant(), 12 );
      DoubleVector y = P.Solve( new DoubleVector( 2.0, 5.0, 4.0 ) );
      // Rounding to 12 places lets an exact array comparison absorb rounding error from the row
      // swaps.
      Assert.Equal( new double[] { 1, 1, 1 }, new[] { Math.Round( y[0], 12 ), Math.Round( y[1], 12 ), Math.Round( y[2], 12 ) } );

      DoubleSymPDTriDiagFact S = new DoubleSymPDTriDiagFact( TriDiag( -1, 2, -1 ) );
      Assert.Equal( 1, S.Solve( new DoubleVector( 1.0, 0.0, 1.0 ) )[1], 12 );
      Assert.Throws<MismatchedSizeException>( () => F.Solve( new DoubleVector( 1.0, 2.0 ) ) );

      // A singular factorization still knows its size.
      DoubleTriDiagFact zero = new DoubleTriDiagFact( new DoubleTriDiagMatrix( 3, 3 ) );
      Assert.True( zero.IsSingular );
      Assert.Equal( 3, zero.Rows );
      // The complex tridiagonal and symmetric factorizations of all-zero matrices also report
      // their size.
      Assert.Equal( 3, new DoubleComplexTriDiagFact( new DoubleComplexTriDiagMatrix( 3, 3 ) ).Cols );
      Assert.Equal( 3, new DoubleSymFact( new DoubleSymmetricMatrix( 3 ) ).Rows );
    }

    [Fact]
    public void BandSolveEqualsDenseSolve()
    {
      DoubleBandMatrix A = new DoubleBandMatrix( 5, 5, 2, 1 );
      // Lower width 2 and upper width 1. The entries are (3i+5j) mod 7 - 2, plus 1 on the
      // diagonal, e.g. (0,0) = -1 and (1,0) = 1, so that the band isn't trivially structured.
      for( int i = 0; i < 5; i++ ) for( int j = Math.Max( 0, i - 2 ); j <= Math.Min( 4, i + 1 ); j++ ) A[i, j] = ( i == j ? 1 : 0 ) + ( 3 * i + 5 * j ) % 7 - 2;
      DoubleMatrix G = MatrixFunctions.ToGeneralMatrix( A );
      DoubleVector b = new DoubleVector( 1.0, 2.0, -1.0, 0.5, 3.0 );
      // The banded solve and determinant are compared with a dense LU of the same matrix, at 10
      // and 9 decimal places.
      DoubleVector x = MatrixFunctions.Solve( A, b ), expected = new DoubleLUFact( G ).Solve( b );
      for( int i = 0; i < 5; i++ ) Assert.Equal( expected[i], x[i], 10 );
      Assert.Equal( new DoubleLUFact( G ).Determinant(), MatrixFunctions.Determinant( A ), 9 );

      DoubleBandFact F = new DoubleBandFact( A );
      // The band factorization has no condition estimate, and it rejects a non-square matrix when
      // it is constructed.
      Assert.Throws<NotImplementedException>( () => F.ConditionNumber() );
      Assert.Throws<MatrixNotSquareException>( () => new DoubleBandFact( new DoubleBandMatrix( 3, 4, 1, 1 ) ) );
      DoubleBandMatrix singular = new DoubleBandMatrix( 3, 3, 1, 1 );
      // An all-zero band matrix has determinant 0, and solving with it throws.
      Assert.Equal( 0, MatrixFunctions.Determinant( singular ) );
      Assert.Throws<SingularMatrixException>( () => MatrixFunctions.Solve( singular, new DoubleVector( 3 ) ) );
    }

    [Fact]
    public void HermitianPositiveDefiniteFactorsSolvesAndBandCholeskyAgrees()
    {
      DoubleComplex o = new DoubleComplex( 1, 1 );
      DoubleComplexMatrix M = new DoubleComplexMatrix( 3, 3 );
      // M is Hermitian: each entry below the diagonal is the conjugate of its mirror, e.g. (1,0) =
      // 1-i against (0,1) = 1+i.
      M[0, 0] = 4; M[1, 1] = 5; M[2, 2] = 6; M[0, 1] = o; M[1, 0] = o.Conj(); M[1, 2] = new DoubleComplex( 0, 2 ); M[2, 1] = new DoubleComplex( 0, -2 );
      DoubleComplexVector b = new DoubleComplexVector( 3 );
      b[0] = new DoubleComplex( 1, 2 ); b[1] = 3; b[2] = new DoubleComplex( 0, -1 );

      DoubleHermitianPDFact F = new DoubleHermitianPDFact( new DoubleHermitianMatrix( M ) );
      Assert.True( F.IsPositiveDefinite );
      // R^H R = A, R read through the upper-triangular factor's indexer.
      DoubleComplexUpperTriMatrix R = F.CholeskyFactor;
      for( int i = 0; i < 3; i++ )
        for( int j = 0; j < 3; j++ )
        {
          DoubleComplex s = 0;
          // s is (R^H R)[i,j], the sum over k of conj(R[k,i]) * R[k,j].
          for( int k = 0; k < 3; k++ ) s += R[k, i].Conj() * R[k, j];
          Near( M[i, j], s, 1e-12 );
        }
      DoubleComplexVector x = F.Solve( b );
      for( int i = 0; i < 3; i++ )
      {
        DoubleComplex s = 0;
        for( int j = 0; j < 3; j++ ) s += M[i, j] * x[j];
        Near( b[i], s, 1e-12 );
      }

      DoubleHermitianBandMatrix H = new DoubleHermitianBandMatrix( 3, 1 );
      // With bandwidth 1 only the diagonal and first super-diagonal are stored. M[0,2] is 0, so
      // the band matrix equals M and its banded Cholesky must give the same solution.
      for( int i = 0; i < 3; i++ ) for( int j = i; j <= Math.Min( 2, i + 1 ); j++ ) H[i, j] = M[i, j];
      DoubleComplexVector xb = new DoubleHermitianPDBandFact( H ).Solve( b );
      for( int i = 0; i < 3; i++ ) Near( x[i], xb[i], 1e-12 );

      // An indefinite Hermitian matrix takes a 2x2 Bunch-Kaufman block; its determinant 0*1 - |1+i|^2 is real.
      DoubleComplexMatrix I2 = new DoubleComplexMatrix( 2, 2 );
      I2[0, 1] = o; I2[1, 0] = o.Conj(); I2[1, 1] = 1;
      Near( -2, new DoubleHermitianFact( new DoubleHermitianMatrix( I2 ) ).Determinant(), 1e-12 );
      // The failed Cholesky factorization of that matrix still clones.
      Assert.False( ( (DoubleHermitianPDFact)new DoubleHermitianPDFact( new DoubleHermitianMatrix( I2 ) ).Clone() ).IsGood );
      // Two adjacent 2x2 blocks with the same pivot value: det = |2i|^2 * 3^2.
      DoubleComplexMatrix I4 = new DoubleComplexMatrix( 4, 4 );
      // Blocks {0,3} and {1,2} have determinants 0 - (2i)(-2i) = -4 and 0 - 9 = -9, whose product
      // is 36.
      I4[0, 3] = new DoubleComplex( 0, 2 ); I4[3, 0] = new DoubleComplex( 0, -2 ); I4[1, 2] = 3; I4[2, 1] = 3;
      Near( 36, new DoubleHermitianFact( new DoubleHermitianMatrix( I4 ) ).Determinant(), 1e-12 );
    }
  }
}
