using System;
using CenterSpace.NMath.Matrix;

namespace CenterSpace.NMath.Core {
  public partial class NMathFunctions {

    /// <summary>
    /// Returns the product <i>A<sup>H</sup> x</i> of a FloatComplex matrix transpose with a vector.
    /// </summary>
    /// <param name="A">The FloatComplex matrix.</param>
    /// <param name="x">The vector.</param>
    /// <returns>The product <i>A<sup>H</sup> x</i>.</returns>
    public static FloatComplexVector ConjTransposeProduct( FloatComplexMatrix A, FloatComplexVector x ) {
      // A^H x needs one entry of x per row of A, and its result has one entry per column of A,
      // because A^H is Cols by Rows.
      if ( A.Rows != x.Length ) {
        throw new MismatchedSizeException( NMathResources.ProductDimensionMismatch,
          A.Cols, x.Length );
      }

      FloatComplexVector result = new FloatComplexVector( A.Cols );

      // The kernel is given the data block together with both strides and offsets nothing itself,
      // so A and x may be strided views.
      NMathKernel.Kernel.ConjTransposeProduct( A.Rows, A.Cols,
        A.DataBlock, A.RowStride, A.ColStride,
        x.DataBlock, x.Stride, result.DataBlock, result.Stride );

      return result;
    }

    /// <summary>
    /// Returns the solution, <i>x</i>, of <i>A x=b</i>, where <i>A</i> is a
    /// FloatComplex matrix and <i>x</i> and <i>b</i> are FloatComplex vectors.
    /// </summary>
    /// <param name="A">A nonsingular FloatComplex matrix.</param>
    /// <param name="b">The right-hand-side vector.</param>
    /// <returns>The solution vector, <i>x</i>.</returns>
    /// <remarks>
    /// <para>
    /// This method does not compute an estimate of the condition number
    /// of the matrix as is done with the <see cref="FloatComplexLUFact.Solve()"/>
    /// method of the <see cref="FloatComplexLUFact"/> class.
    /// </para>
    /// </remarks>
    public static FloatComplexVector Solve( FloatComplexMatrix A,
      FloatComplexVector b ) {

      // A is factored again on every call, and nothing is kept between calls.
      FloatComplexLUFact fact = new FloatComplexLUFact( A, false );
      return fact.Solve( b );
    }

    /// <summary>
    /// Returns the solution, <i>X</i>, of <i>A X=B</i>, where <i>A</i>,
    /// <i>X</i>, and <i>B</i> are FloatCompex matrices.
    /// </summary>
    /// <param name="A">A nonsingular FloatCompex Matrix.</param>
    /// <param name="B">The right hand side FloatCompex matrix.</param>
    /// <returns>The solution FloatCompex matrix, <i>X</i>.</returns>
    /// <remarks>
    /// <para>
    /// This method does not compute an estimate of the condition number
    /// of the matrix as is done with the <see cref="FloatComplexLUFact.Solve()"/>
    /// method of the <see cref="FloatComplexLUFact"/> class.
    /// </para>
    /// </remarks>
    public static FloatComplexMatrix Solve( FloatComplexMatrix A,
      FloatComplexMatrix B ) {

      FloatComplexLUFact fact =
        new FloatComplexLUFact( A, false );
      return fact.Solve( B );
    }

    /// <summary>
    /// Returns the inverse of a FloatComplex matrix.
    /// </summary>
    /// <param name="A">A nonsingular FloatComplex matrix.</param>
    /// <returns>The inverse of the matrix <paramref name="A"/>.</returns>
    public static FloatComplexMatrix Inverse( FloatComplexMatrix A ) {
      FloatComplexLUFact lu = new FloatComplexLUFact( A, false );
      return lu.Inverse();
    }

    /// <summary>
    /// Returns the Moore-Penrose inverse of a FloatComplex matrix.
    /// </summary>
    /// <param name="A">The matrix <i>A</i>.</param>
    /// <param name="epsilon">
    /// Any singular value less than or equal to <paramref name="epsilon"/> is treated as
    /// zero.
    /// </param>
    /// <returns>The Moore-Penrose inverse of <paramref name="A"/>.</returns>
    public static FloatComplexMatrix PseudoInverse( FloatComplexMatrix A, float epsilon ) {
      FloatComplexSVDecomp svd = new FloatComplexSVDecomp( A );
      // The pseudo-inverse of a Rows by Cols matrix is Cols by Rows, so the result is allocated
      // with the dimensions swapped.
      FloatComplexMatrix pseudoInvA = new FloatComplexMatrix( A.Cols, A.Rows );

      ComputePseudoInverse( svd, pseudoInvA, epsilon );

      return pseudoInvA;
    }

    /// <summary>
    /// Returns the Moore-Penrose inverse of a FloatComplex matrix.
    /// </summary>
    /// <param name="A">The matrix <i>A</i>.</param>
    /// <returns>The Moore-Penrose inverse of <paramref name="A"/>.</returns>
    /// <remarks>
    /// <para>
    /// Any singular value less than or equal to <c>machineEps*MAX(rows,cols)*MaxValue(singularValues)</c>
    /// is treated as zero.
    /// </para>
    /// </remarks>
    public static FloatComplexMatrix PseudoInverse( FloatComplexMatrix A ) {
      FloatComplexSVDecomp svd = new FloatComplexSVDecomp( A );
      FloatComplexMatrix pseudoInvA = new FloatComplexMatrix( A.Cols, A.Rows );

      ComputeDefaultPseudoInverse( svd, pseudoInvA );

      return pseudoInvA;
    }

    /// <summary>
    /// Returns the Moore-Penrose inverse of a FloatComplex matrix.
    /// </summary>
    /// <param name="A">The matrix <i>A</i>.</param>
    /// <param name="pseudoInverse">On exit, holds the Moore-Penrose inverse of
    /// <paramref name="A"/>.</param>
    /// <returns>The Moore-Penrose inverse of <paramref name="A"/>.  This is the same
    /// matrix as <paramref name="pseudoInverse"/> that is passed by reference.</returns>
    public static FloatComplexMatrix PseudoInverse( FloatComplexMatrix A, FloatComplexMatrix pseudoInverse ) {
      FloatComplexSVDecomp svd = new FloatComplexSVDecomp( A );

      ComputeDefaultPseudoInverse( svd, pseudoInverse );

      return pseudoInverse;
    }

    /// <summary>
    /// Returns the Moore-Penrose inverse of a FloatComplex matrix.
    /// </summary>
    /// <param name="A">The matrix <i>A</i>.</param>
    /// <param name="pseudoInverse">On exit, holds the Moore-Penrose inverse of
    /// <paramref name="A"/>.</param>
    /// <param name="epsilon">
    /// Any singular value less than or equal to <paramref name="epsilon"/> is treated as
    /// zero.
    /// </param>
    /// <returns>The Moore-Penrose inverse of <paramref name="A"/>.  This is the same
    /// matrix as <paramref name="pseudoInverse"/> that is passed by reference.</returns>
    public static FloatComplexMatrix PseudoInverse( FloatComplexMatrix A,
      FloatComplexMatrix pseudoInverse, float epsilon ) {

      FloatComplexSVDecomp svd = new FloatComplexSVDecomp( A );

      ComputePseudoInverse( svd, pseudoInverse, epsilon );

      return pseudoInverse;
    }

    /// <summary>
    /// The default tolerance scales machine epsilon by the larger dimension and by the largest
    /// singular value. For example, a 30 by 20 matrix whose largest singular value is 5 gets a
    /// tolerance of 150 times machine epsilon.
    /// </summary>
    private static void ComputeDefaultPseudoInverse( FloatComplexSVDecomp svd, FloatComplexMatrix pseudoInvA ) {
      float epsilon = FloatMachineEpsilon * Math.Max( svd.Rows, svd.Cols ) * MaxValue( svd.SingularValues );

      ComputePseudoInverse( svd, pseudoInvA, epsilon );
    }

    /// <summary>
    /// Builds V S^+ U^H from A = U S V^H. Each column of U is scaled by the reciprocal of its
    /// singular value, or zeroed, and the result is then multiplied on the left by V.
    /// </summary>
    private static void ComputePseudoInverse( FloatComplexSVDecomp svd, FloatComplexMatrix pseudoInverse, float epsilon ) {
      // Null is tested first so the dimensions are never read from a null matrix. The target must
      // be Cols by Rows of the decomposed matrix.
      if ( pseudoInverse == null || (pseudoInverse.Rows != svd.Cols || pseudoInverse.Cols != svd.Rows) ) {
        throw new MismatchedSizeException( String.Format( NMathResources.ExpectedMxNMatrix,
          svd.Cols, svd.Rows, pseudoInverse == null ? NMathResources.Null : String.Format( NMathResources.ActualMxNMatrix, pseudoInverse.Rows, pseudoInverse.Cols ) ) );
      }

      FloatComplex zero = new FloatComplex( 0, 0 );

      FloatComplexMatrix UT = svd.LeftVectors;
      for ( int i = 0; i < UT.Cols; i++ ) {
        float singVal = svd.SingularValue( i );
        // The comparison uses <= so that zero singular values are dropped even when epsilon is
        // zero. An all-zero matrix has a largest singular value of 0, so the default epsilon is 0,
        // every column is zeroed and no division by zero occurs.
        if ( singVal <= epsilon ) {
          UT.Col( i ).Set( zero );
          continue;
        }
        float invSingVal = 1 / singVal;
        // Singular values are real, so scaling before the conjugate transpose gives (1/s) u^H, as
        // S^+ requires.
        UT.Col( i ).Scale( invSingVal );
      }

      // ConjTransposeSecond applies U^H inside the product, so no transposed copy of U is built.
      Product( svd.RightVectors, UT, pseudoInverse, ProductTransposeOption.ConjTransposeSecond );
    }


    /// <summary>
    /// Returns the determinant of a square FloatComplex matrix.
    /// </summary>
    /// <param name="A">The FloatComplex matrix.</param>
    /// <returns>The calculated determinant.</returns>
    public static FloatComplex Determinant( FloatComplexMatrix A ) {
      if ( A.Rows != A.Cols ) {
        throw new MatrixNotSquareException( NMathResources.DeterminantMatrix,
                                            A.Rows, A.Cols );
      }

      // check if trivial case
      if ( A.Rows == 0 )
        return new FloatComplex( 0.0, 0.0 );
      else if ( A.Rows == 1 )
        return A[0, 0];
      else if ( A.Rows == 2 )
        return A[0, 0] * A[1, 1] - A[0, 1] * A[1, 0];

      // Orders 0 to 2 are handled above without a factorization. Larger matrices take the
      // determinant from an LU factorization.
      FloatComplexLUFact lu = new FloatComplexLUFact( A, false );
      return lu.Determinant();
    }

    /// <summary>
    /// Return the vector of column sums of squares of a elements of a 
    /// FloatComplex matrix.
    /// </summary>
    /// <param name="A">The matrix.</param>
    /// <returns>
    /// The vector of sums of squares of the columns of <paramref name="A"/>.
    /// </returns>
    public static FloatComplexVector SumOfSquares( FloatComplexMatrix A ) {
      FloatComplexVector sumsOfSquares = new FloatComplexVector( A.Cols );

      for ( int i = 0; i < A.Cols; i++ ) {
        FloatComplexVector sliceVector = A.Col( i );
        sumsOfSquares[i] = NMathKernel.Kernel.SumOfSquares(
          sliceVector.Length, sliceVector.DataBlock, sliceVector.Stride );
      }

      return sumsOfSquares;
    }

    /// <summary>
    /// Return the vector of unbiased column sample variances of a 
    /// FloatComplex matrix.
    /// </summary>
    /// <param name="A">The matrix.</param>
    /// <returns>
    /// The vector of sample variances of the columns of <paramref name="A"/>.
    /// </returns>
    public static FloatComplexVector Variance( FloatComplexMatrix A ) {
      // An empty column has no variance, so zero rows are rejected before any column is visited.
      if ( A.Rows <= 0 ) {
        throw new InvalidArgumentException( NMathResources.FuncEmptyMatrix );
      }

      FloatComplexVector varVector = new FloatComplexVector( A.Cols );

      for ( int i = 0; i < A.Cols; i++ ) {
        FloatComplexVector sliceVector = A.Col( i );
        varVector[i] = NMathKernel.Kernel.Variance(
          sliceVector.Length, sliceVector.DataBlock, sliceVector.Stride );
      }

      return varVector;
    }

    /// <summary>
    /// Computes the condition number of a 
    /// FloatComplex matrix in the specified norm.
    /// </summary>
    /// <param name="A">The FloatComplex matrix.</param>
    /// <param name="norm">The type of norm to use in computing the condition 
    /// number.
    /// </param>
    /// <returns>The calculated condition number.</returns> 
    /// <remarks>
    /// <para>
    /// Note:  This method gives an exact answer using the specified norm.  This
    /// method can be very CPU intensive.  Other methods only <i>estimate</i> 
    /// the condition number in the 1-norm which is much faster.
    /// </para>
    /// </remarks>
    /// <seealso cref="EstimateConditionNumber(FloatComplexMatrix, NormType)"/>
    public static float ConditionNumber( FloatComplexMatrix A, NormType norm ) {
      FloatComplexLUFact lu = new FloatComplexLUFact( A, true );
      // Passing false here gives the exact condition number. EstimateConditionNumber passes true
      // on the same call to get the cheaper estimate.
      return lu.ConditionNumber( norm, false );
    }

    /// <summary>
    /// Returns an estimate of the condition number of a 
    /// FloatComplex matrix based on an efficient estimate of the 1-norm
    /// of the inverse.
    /// </summary>
    /// <param name="A">The FloatComplex matrix.</param>
    /// <param name="norm">The type of norm to use in estimating the condition 
    /// number.  Norm type can only be OneNorm or InfinityNorm.
    /// </param>
    /// <returns>The calculated condition number.</returns> 
    public static float EstimateConditionNumber( FloatComplexMatrix A, NormType norm ) {
      FloatComplexLUFact lu = new FloatComplexLUFact( A, true );
      return lu.ConditionNumber( norm, true );
    }

    /// <summary>
    /// Returns the exponential of a square FloatComplex matrix.
    /// </summary>
    /// <param name="A">A square FloatComplex matrix.</param>
    /// <param name="delta">A small tolerance value.</param>
    /// <returns>The exponential of <paramref name="A"/>.</returns>
    /// <remarks>
    /// This algorithm uses a Pade approximation accurate to <paramref name="delta"/>.
    /// </remarks>
    public static FloatComplexMatrix Expm( FloatComplexMatrix A, float delta ) {
      if ( A.Rows != A.Cols ) {
        throw new MatrixNotSquareException( NMathResources.ExpmMatrix,
          A.Rows, A.Cols );
      }

      // Scaling and squaring: A is divided by 2^j1 so its infinity norm is at most 1/2, and the result
      // is squared j1 times at the end. For example, a norm of 10 gives log2(10) = 3.32, so j = 5
      // and A1 = A/32 with norm 0.3125, and later e^A = (e^(A/32))^32.
      int j = (int)Math.Ceiling( Math.Log( A.InfinityNorm() ) / Math.Log( 2 ) ) + 1;
      // For a norm of at most 1/2, j is zero or negative and clamps to 0, so A is neither scaled nor squared.
      int j1 = j > 0 ? j : 0;

      FloatComplexMatrix A1 = A / new FloatComplex( Math.Pow( 2, j1 ), 0.0 );

      // figure out the order of approximation
      double err = delta;
      int i = 0;
      // err starts equal to delta, so the loop runs at least once and i is at least 1. i ends as
      // the first order whose ComputeSeriesCoefficient value falls below delta.
      while ( err >= delta ) {
        i++;
        err = ComputeSeriesCoefficient( i );
      }

      FloatComplexMatrix N, X, wk;
      // X is the Pade denominator and N the numerator. Both start as the identity, the k = 0 term.
      X = new FloatComplexMatrix( A.Rows, A.Cols );
      X.Diagonal().Set( 1.0f );
      N = (FloatComplexMatrix)X.Clone();
      wk = (FloatComplexMatrix)X.Clone();

      float Q = 1.0f, sign = -1;

      for ( int k = 1; k <= i; k++ ) {
        // Diagonal Pade coefficients follow the recurrence Q_k = Q_(k-1)(i-k+1)/((2i-k+1)k). For i
        // = 2 this gives Q_1 = 2/4 = 1/2 and Q_2 = (1/2)(1/6) = 1/12, so N = I + A1/2 + A1^2/12
        // and X = I - A1/2 + A1^2/12.
        Q = Q * ( i - k + 1 ) / ( ( 2 * i - k + 1 ) * k );
        // wk holds A1^k after this step.
        wk = Product( A1, wk );
        N += Q * wk;
        // The denominator uses alternating signs, starting with a minus sign for the first-order
        // term.
        X += sign * Q * wk;
        sign = -sign;
      }

      // The result is X^-1 N, found by solving X E = N rather than forming the inverse.
      FloatComplexMatrix expm = Solve( X, N );
      // Each squaring doubles the power, so j1 squarings undo the division by 2^j1.
      for ( int k = 1; k <= j1; k++ )
        expm = Product( expm, expm );

      return expm;
    }

    /// <summary>
    /// Returns the exponential of a square FloatComplex matrix.
    /// </summary>
    /// <param name="A">A square FloatComplex matrix.</param>
    /// <returns>The exponential of <paramref name="A"/>.</returns>
    /// <remarks>
    /// This algorithm uses a Pade approximation accurate to
    /// <c>delta = 1.0e-8</c>.
    /// </remarks>
    public static FloatComplexMatrix Expm( FloatComplexMatrix A ) {
      return Expm( A, 1.0e-8f );
    }
  }
}
