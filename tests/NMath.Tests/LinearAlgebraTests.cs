/*
 * Checks the dense factorizations and solvers on small matrices whose answers can be worked by
 * hand: LU, the matrix exponential, plain, rank-deficient, nonnegative, weighted and QR least
 * squares, the SVD and pseudoinverse, and general, complex, symmetric and Hermitian eigenproblems.
 * Dense comes from StructuredMatrixTests through the using static directive. Where the sign or
 * order of a result is not fixed, the tests sort the values or compare magnitudes and ratios.
 */
using System;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;
using Xunit;
using static NMath.Tests.StructuredMatrixTests;

namespace NMath.Tests
{
  public class LinearAlgebraTests
  {
    /// <summary>
    /// Compares the real and imaginary parts separately, each to the given number of decimal
    /// places; callers also pass plain numbers such as 1, which convert to DoubleComplex.
    /// </summary>
    static void Near( DoubleComplex expected, DoubleComplex actual, int digits = 10 )
    {
      Assert.Equal( expected.Real, actual.Real, digits );
      Assert.Equal( expected.Imag, actual.Imag, digits );
    }

    [Fact]
    public void LuSolvesInvertsAndDetectsSingularity()
    {
      // For [[2,1],[1,3]] the determinant is 6 - 1 = 5, so with b = (3,5) Cramer's rule gives x =
      // (9 - 5, 10 - 3) / 5 = (0.8, 1.4), and the inverse is [[3,-1],[-1,2]] / 5.
      var lu = new DoubleLUFact( Dense( new double[,] { { 2, 1 }, { 1, 3 } } ) );
      var x = lu.Solve( new DoubleVector( 3.0, 5.0 ) );
      Assert.Equal( 0.8, x[0], 12 );
      Assert.Equal( 1.4, x[1], 12 );
      Assert.Equal( 5, lu.Determinant(), 12 );
      var inv = lu.Inverse();
      Assert.Equal( 0.6, inv[0, 0], 12 );
      Assert.Equal( -0.2, inv[0, 1], 12 );
      Assert.Equal( 0.4, inv[1, 1], 12 );
      // The one-norm condition number is 4 * 0.8 = 3.2 here, and both settings of the flag must
      // give the same value.
      Assert.Equal( lu.ConditionNumber( NormType.OneNorm, false ), lu.ConditionNumber( NormType.OneNorm, true ), 12 );

      // The second row is twice the first, so the determinant is 1*4 - 2*2 = 0.
      var singular = new DoubleLUFact( Dense( new double[,] { { 1, 2 }, { 2, 4 } } ) );
      Assert.True( singular.IsSingular );
      Assert.Equal( 0, singular.Determinant() );
      Assert.Throws<SingularMatrixException>( () => singular.Inverse() );

      // A wide matrix: P is 2 x 2 and swaps the rows, as row 1 holds the larger first entry.
      var wide = new DoubleLUFact( Dense( new double[,] { { 1, 2, 3, 4 }, { 5, 6, 7, 8 } } ) );
      Assert.Equal( Dense( new double[,] { { 0, 1 }, { 1, 0 } } ), wide.PermutationMatrix );
    }

    [Fact]
    public void ComplexLuSolveNeedsARowSwap()
    {
      var i = new DoubleComplex( 0, 1 );
      // A is [[0,1],[i,1]], and its zero in the top-left corner rules out that pivot; from row 0,
      // x1 = i, and then i x0 + i = 2i gives x0 = 1.
      var A = new DoubleComplexMatrix( Dense( new double[,] { { 0, 1 }, { 0, 1 } } ), Dense( new double[,] { { 0, 0 }, { 1, 0 } } ) );
      var x = new DoubleComplexLUFact( A ).Solve( new DoubleComplexVector( i, 2 * i ) );
      Near( 1, x[0] );
      Near( i, x[1] );
    }

    [Fact]
    public void MatrixExponential()
    {
      // The matrix N is nilpotent (N^2 = 0), so exp(N) = I + N = [[1,1],[0,1]].
      var E = NMathFunctions.Expm( Dense( new double[,] { { 0, 1 }, { 0, 0 } } ) );
      Assert.Equal( 1, E[0, 0], 10 );
      Assert.Equal( 1, E[0, 1], 10 );
      Assert.Equal( 0, E[1, 0], 10 );
      Assert.Equal( 1, E[1, 1], 10 );
      // A norm between 1 and 2 is scaled below one half, so the Pade order chosen for 1e-15 holds.
      var Z = NMathFunctions.Expm( new DoubleComplexMatrix( Dense( new double[,] { { 1.9, 0 }, { 0, 0 } } ), new DoubleMatrix( 2, 2 ) ) );
      Assert.Equal( Math.Exp( 1.9 ), Z[0, 0].Real, 13 );
    }

    [Fact]
    public void LeastSquaresWithInterceptAndRankDeficiency()
    {
      // With the intercept, y = 1 + 2x fits (0,1), (1,3) and (2,5) exactly: X[0] is the intercept
      // 1, X[1] is the slope 2, the rank counts both columns, and the residual is 0.
      var ls = new DoubleLeastSquares( Dense( new double[,] { { 0 }, { 1 }, { 2 } } ), new DoubleVector( 1.0, 3.0, 5.0 ), true );
      Assert.Equal( 2, ls.Rank );
      Assert.Equal( 1, ls.X[0], 10 );
      Assert.Equal( 2, ls.X[1], 10 );
      Assert.Equal( 0, ls.ResidualSumOfSquares, 10 );

      // Two equal columns: rank 1 and the minimum-norm solution splits the weight evenly.
      var deficient = new DoubleLeastSquares( new DoubleMatrix( 3, 2, 1.0 ), new DoubleVector( 2.0, 2.0, 2.0 ), 1e-10 );
      Assert.Equal( 1, deficient.Rank );
      Assert.Equal( 1, deficient.X[0], 10 );
      Assert.Equal( 1, deficient.X[1], 10 );
    }

    [Fact]
    public void NonnegativeLeastSquaresClampsAtZero()
    {
      // The unconstrained answer is (1, -1); x1 is held at 0, which leaves the residual (0, -1)
      // with squared norm 1.
      var nnls = new DoubleNonnegativeLeastSquares( Dense( new double[,] { { 1, 0 }, { 0, 1 } } ), new DoubleVector( 1.0, -1.0 ) );
      Assert.Equal( 1, nnls.X[0], 10 );
      Assert.Equal( 0, nnls.X[1], 10 );
      Assert.Equal( 1, nnls.ResidualSumOfSquares, 10 );

      // The fit on columns 1 and 2 drives column 1 negative, so the solver steps back to column 2 alone.
      var stepBack = new DoubleNonnegativeLeastSquares( Dense( new double[,] { { 0, 3, 1 }, { 0, 2, 2 }, { 3, 2, 0 } } ), new DoubleVector( 3.0, -1.0, -3.0 ) );
      // Column 0 has a dot product of -9 with b, so it never enters the set.
      Assert.Equal( 0, stepBack.X[1], 10 );
      // With column 2 alone, x = (c2.b)/(c2.c2) = (3 - 2)/5 = 0.2, and the residual (2.8, -1.4,
      // -3) has squared norm 7.84 + 1.96 + 9 = 18.8.
      Assert.Equal( 0.2, stepBack.X[2], 10 );
      Assert.Equal( 18.8, stepBack.ResidualSumOfSquares, 10 );
    }

    [Fact]
    public void QrFactorsAndSolvesLeastSquares()
    {
      var A = new DoubleComplexMatrix( Dense( new double[,] { { 3 }, { 4 } } ), new DoubleMatrix( 2, 1 ) );
      var qr = new DoubleComplexQRDecomp( A );
      // Only the magnitude of R[0,0] is checked, since its phase may vary; |(3,4)| = 5.
      Assert.Equal( 5, DoubleComplex.Norm( qr.R[0, 0] ), 12 );
      var QR = NMathFunctions.Product( qr.Q, qr.R );
      Near( 3, QR[0, 0] );
      Near( 4, QR[1, 0] );
      Near( 1, NMathFunctions.ConjTransposeProduct( qr.Q, qr.Q )[0, 0] );

      // For a column of ones and b = (1,3), the fit is the mean 2, leaving the residual (-1, 1)
      // with squared norm 2.
      var ls = new DoubleComplexQRLeastSq( new DoubleComplexMatrix( new DoubleMatrix( 2, 1, 1.0 ), new DoubleMatrix( 2, 1 ) ) );
      Near( 2, ls.Solve( new DoubleComplexVector( new DoubleComplex( 1, 0 ), new DoubleComplex( 3, 0 ) ) )[0] );
      Assert.Equal( 2, ls.ResidualNormSqr( new DoubleComplexVector( new DoubleComplex( 1, 0 ), new DoubleComplex( 3, 0 ) ) ), 10 );
    }

    [Fact]
    public void SingularValuesAndPseudoInverse()
    {
      var svd = new FloatComplexSVDecomp( new FloatComplexMatrix( new FloatComplex[,] { { 2, 0 }, { 0, 3 } } ) );
      // Singular values come largest first; float precision allows 5 decimal places.
      Assert.Equal( 3, svd.SingularValues[0], 5 );
      Assert.Equal( 2, svd.SingularValues[1], 5 );
      Assert.Equal( 2, svd.Rank );

      // The pseudoinverse of the 2 x 1 column (1,1) is the 1 x 2 row (1,1)/2.
      var pinv = NMathFunctions.PseudoInverse( new DoubleMatrix( 2, 1, 1.0 ) );
      Assert.Equal( 1, pinv.Rows );
      Assert.Equal( 0.5, pinv[0, 0], 10 );
      Assert.Equal( 0.5, pinv[0, 1], 10 );
    }

    [Fact]
    public void GeneralEigenvaluesAndVectors()
    {
      var eig = new DoubleEigDecomp( Dense( new double[,] { { 2, 1 }, { 1, 2 } } ) );
      Assert.True( eig.IsGood );
      var values = new[] { eig.EigenValue( 0 ).Real, eig.EigenValue( 1 ).Real };
      // The order of the eigenvalues is not fixed, so they are sorted before they are compared.
      Array.Sort( values );
      Assert.Equal( 1, values[0], 10 );
      Assert.Equal( 3, values[1], 10 );
      for( int k = 0; k < 2; k++ )
      {
        // Unit vectors along (1,-1) for 1 and (1,1) for 3.
        var v = eig.RightEigenVector( k );
        // An eigenvector's sign may flip, so only |v0| and the ratio v1/v0 are checked: -1 for
        // eigenvalue 1 and +1 for eigenvalue 3.
        double sign = eig.EigenValue( k ).Real < 2 ? -1 : 1;
        Assert.Equal( 1 / Math.Sqrt( 2 ), Math.Abs( v[0].Real ), 10 );
        Assert.Equal( sign * v[0].Real, v[1].Real, 10 );
      }

      var rotation = Dense( new double[,] { { 0, -1 }, { 1, 0 } } );
      var rot = new DoubleEigDecomp( rotation );
      // The rotation has eigenvalues plus and minus i, and the test expects +i first.
      Near( new DoubleComplex( 0, 1 ), rot.EigenValue( 0 ) );
      Near( new DoubleComplex( 0, -1 ), rot.EigenValue( 1 ) );
      var plain = new DoubleEigDecomp();
      // Factoring into an empty decomposition and then cloning it must keep the eigenvalues.
      plain.FactorNoPreconditioning( rotation );
      Near( new DoubleComplex( 0, 1 ), ( (DoubleEigDecomp)plain.Clone() ).EigenValue( 0 ) );
      // Left vectors: u^H A = lambda u^H.
      var u = rot.LeftEigenVector( 0 );
      // Column 0 of the rotation is (0,1), so entry 0 of u^H A is conj(u1), which must equal
      // lambda times conj(u0).
      var uA = new DoubleComplex( u[1].Real, -u[1].Imag );
      Near( new DoubleComplex( 0, 1 ) * new DoubleComplex( u[0].Real, -u[0].Imag ), uA );
      // A Jordan block has one left eigenvector, e3, though its right eigenvector matrix is singular.
      var jordan = new DoubleEigDecomp( Dense( new double[,] { { 2, 1, 0 }, { 0, 2, 1 }, { 0, 0, 2 } } ) );
      for( int k = 0; k < 3; k++ )
        Assert.Equal( 1, Math.Abs( jordan.LeftEigenVector( k )[2].Real ), 6 );
    }

    [Fact]
    public void ComplexEigenvectorsThroughTheServer()
    {
      var A = new DoubleComplexMatrix( Dense( new double[,] { { 1, 2, 0 }, { 0, 3, 1 }, { 1, 0, 2 } } ), Dense( new double[,] { { 1, 0, -1 }, { 2, 0, 0 }, { 0, 1, 1 } } ) );
      // The decomposition is asked for both left and right vectors with balancing; each eigenpair
      // is checked through its residual, not against known values.
      var eig = new DoubleComplexEigDecompServer( true, true, BalanceOption.Both ).Factor( A );
      Assert.True( eig.IsGood );
      for( int k = 0; k < 3; k++ )
      {
        DoubleComplex l = eig.EigenValues[k];
        var v = eig.RightEigenVectors.Col( k );
        var u = eig.LeftEigenVectors.Col( k );
        for( int i = 0; i < 3; i++ )
        {
          // (A v)_i = l v_i and (A^H u)_i = conj(l) u_i.
          DoubleComplex Av = 0, AHu = 0;
          // Entry (i,j) of A^H is the conjugate of A[j,i].
          for( int j = 0; j < 3; j++ ) { Av += A[i, j] * v[j]; AHu += A[j, i].Conj() * u[j]; }
          Near( l * v[i], Av );
          Near( l.Conj() * u[i], AHu );
        }
      }
    }

    [Fact]
    public void SymmetricAndHermitianEigenvalues()
    {
      var sym = new DoubleSymEigDecomp( Dense( new double[,] { { 2, 1 }, { 1, 2 } } ) );
      // Eigenvalues come in ascending order, so column 1 of EigenVectors belongs to 3 and is
      // (1,1)/sqrt(2) up to sign, which makes its two entries equal.
      Assert.Equal( 1, sym.EigenValue( 0 ), 10 );
      Assert.Equal( 3, sym.EigenValue( 1 ), 10 );
      Assert.Equal( 1 / Math.Sqrt( 2 ), Math.Abs( sym.EigenVectors[0, 1] ), 10 );
      Assert.Equal( sym.EigenVectors[0, 1], sym.EigenVectors[1, 1], 10 );

      // The matrix is [[2, i],[-i, 2]], and its off-diagonal magnitude of 1 gives eigenvalues 2 -
      // 1 and 2 + 1.
      var herm = new DoubleHermitianEigDecomp( new DoubleComplexMatrix( Dense( new double[,] { { 2, 0 }, { 0, 2 } } ), Dense( new double[,] { { 0, 1 }, { -1, 0 } } ) ) );
      Assert.Equal( 1, herm.EigenValue( 0 ), 10 );
      Assert.Equal( 3, herm.EigenValue( 1 ), 10 );
    }

    [Fact]
    public void WeightedLeastSquaresAndRobustWeights()
    {
      var A = Dense( new double[,] { { 0 }, { 1 }, { 2 }, { 3 }, { 4 } } );
      var y = new DoubleVector( 1.1, 2.9, 5.2, 6.8, 9.1 );
      var plain = new DoubleLeastSquares( A, y, true );
      // The int-and-value constructor gives five weights of 1.0, so the weighted fit must equal
      // the plain one.
      var weighted = new DoubleCOWeightedLeastSq( A, new DoubleVector( 5, 1.0 ), true );
      var x = weighted.Solve( y );
      Assert.Equal( plain.X[0], x[0], 10 );
      Assert.Equal( plain.X[1], x[1], 10 );

      var withIntercept = Dense( new double[,] { { 1, 0 }, { 1, 1 }, { 1, 2 }, { 1, 3 }, { 1, 4 }, { 1, 5 } } );
      var fair = new DoubleFairWeightingFunction( withIntercept );
      DoubleVector weights = null;
      // The last residual, 5, is far larger than the others, which are at most 0.2 in magnitude,
      // so its weight must fall below half of each other weight.
      fair.GetWeights( new DoubleVector( 0.1, -0.2, 0.1, -0.1, 0.2, 5 ), ref weights );
      for( int k = 0; k < 5; k++ )
        Assert.True( weights[5] < weights[k] / 2 );
    }
  }
}
