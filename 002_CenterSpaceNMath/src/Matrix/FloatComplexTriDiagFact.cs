using System;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// LU factorization of a complex tridiagonal matrix of type <see cref="FloatComplexTriDiagMatrix"/>.
  /// </summary>
  /// <remarks>
  ///   <para>This class performs LU factorization on a floating-point complex tridiagonal matrix
  ///   <i>A</i>.</para>
  ///   <para>FloatComplexTriDiagFact objects are reference types with copy semantics. They
  ///   are also serializable.</para>
  /// </remarks>
  /// <seealso cref="FloatComplexTriDiagMatrix"/>
  [Serializable]
  public class FloatComplexTriDiagFact : ICloneable
  {

    internal FloatComplexTriDiagFact() { }

    /// <summary>
    /// Constructs the factorization for matrix <paramref name="A"/>.
    /// </summary>
    /// <param name="A">Matrix to factorize.</param>
    /// <exception cref="MatrixNotSquareException"> when <paramref name="A"/> is not square. </exception>
    public FloatComplexTriDiagFact( FloatComplexTriDiagMatrix A )
    {
      Factor( A, false );
    }

    /// <summary>
    /// Computes factorization for matrix <paramref name="A"/>, estimating the
    /// one norm and/or infinity norm of the matrix if <paramref name="estimateConditionNumber"/>
    /// is true.
    /// </summary>
    /// <remarks>
    /// If <paramref name="estimateConditionNumber"/> is true, the 1-norm and infinity of
    /// of the matrix are stored for subsequent estimations of the condition number.
    /// </remarks>
    /// <param name="A">Matrix to factorize. </param>
    /// <param name="estimateConditionNumber">
    /// If true, the 1-norm and/or infinity norm of the matrix are stored for
    /// subsequent estimations of the condition number.
    /// </param>
    /// <exception cref="MatrixNotSquareException"> when <paramref name="A"/> is not square. </exception>
    public FloatComplexTriDiagFact( FloatComplexTriDiagMatrix A, bool estimateConditionNumber )
    {
      Factor( A, estimateConditionNumber );
    }

    #region Public Properties

    /// <summary>
    /// The number of rows in the factored matrix.
    /// </summary>
    /// <value>
    /// The number of rows in the factored matrix.
    /// </value>
    public int Rows
    {
      // The pivot array, one entry per row, is kept after a singular factorization, unlike d_.
      get { return ipvt_.Length; }
    }

    /// <summary>
    /// The number of columns in the factored matrix.
    /// </summary>
    /// <value>
    /// The number of columns in the factored matrix.
    /// </value>
    public int Cols
    {
      get { return ipvt_.Length; }
    }

    /// <summary>
    /// Indicates whether matrix is singular.
    /// </summary>
    /// <value>
    /// <para>True if matrix <i>A</i> is singular.</para></value>
    public bool IsSingular
    {
      get
      {
        // Positive info_ means a zero pivot: the factors exist but U is exactly singular.
        if ( info_ <= 0 ) // LAPACK INFO variable
        {
          return false;
        }
        return true;
      }
    }

    /// <summary>
    /// Indicates whether factorization was good.
    /// </summary>
    /// <value>
    /// True if factorization succeded; false if factorization failed.
    /// </value>
    public bool IsGood
    {
      get { return ! IsSingular; }
    }

    #endregion

    /// <summary>
    /// Factors matrix <paramref name="A"/>.
    /// </summary>
    /// <param name="A">The matrix to factor.</param>
    /// <exception cref="MatrixNotSquareException">matrix <paramref name="A"/> is not square.</exception>
    public void Factor( FloatComplexTriDiagMatrix A )
    {
      Factor( A, false );
    }

    /// <summary>
    /// Solves the system of equations AX = B using the LU factorization of A.
    /// </summary>
    /// <param name="B">Right-hand side of equation. </param>
    /// <returns>Solution of the equation.</returns>
    /// <exception cref="SingularMatrixException">matrix <i>A</i> is singular.</exception>
    public FloatComplexMatrix Solve( FloatComplexMatrix B )
    {
      if ( IsSingular )
      {
        throw new SingularMatrixException( NMathMessages.MATRIX_IS_SINGULAR );
      }

      if ( d_.Length != B.Rows )
      {
        throw new MismatchedSizeException( NMathMessages.MATRIX_ROWS_NOT_EQ_LENGTH_OF_VECTOR, d_.Length, B.Rows );
      }

      // The kernel overwrites its right-hand side with the solution, so B is cloned to keep the
      // caller's data.
      FloatComplexMatrix result = (FloatComplexMatrix)B.Clone();

      int inf = NMathKernel.MatrixKernel.SolveTriDiagFromLUFact( d_.Length, B.Cols,
        dl_.DataBlock, d_.DataBlock,
        du_.DataBlock, du2_.DataBlock,
        ipvt_, result.DataBlock,
        result.Rows );
      if ( inf < 0 )
      {
        throw new NMathException( String.Format( NMathMessages.INVALID_ARGUMENT_TO_LAPACK, -info_ ) );
      }

      return result;
    }

    /// <summary>
    /// Solves the system of equations AX = B using the LU factorization of A.
    /// </summary>
    /// <param name="b">Right-hand side of equation. </param>
    /// <returns>Solution of the equation.</returns>
    /// <exception cref="SingularMatrixException">matrix <i>A</i> is singular.</exception>
    public FloatComplexVector Solve( FloatComplexVector b )
    {
      FloatComplexMatrix B = new FloatComplexMatrix( b );
      return this.Solve( B ).Col( 0 );
    }

    /// <summary>
    /// Computes the inverse of the matrix.
    /// </summary>
    /// <returns>The inverse matrix.</returns>
    /// <exception cref="SingularMatrixException">matrix <i>A</i> is singular.</exception>
    public FloatComplexMatrix Inverse()
    {
      if ( IsSingular )
      {
        throw new SingularMatrixException( NMathMessages.MATRIX_IS_SINGULAR );
      }

      // Compute inverse
      FloatComplexMatrix id = new FloatComplexMatrix( Rows, Cols );
      // Solving against the identity gives the inverse column by column; the returned diagonal is
      // not needed.
      FloatComplexVector diagonal = id.Diagonal().Set( 1 );
      return Solve( id );
    }

    /// <summary>
    /// Returns the determinant.
    /// </summary>
    /// <returns>Determinant.</returns>
    /// <remarks>
    /// <para>If the matrix is singular, this function returns 0.</para>
    /// </remarks>
    public FloatComplex Determinant()
    {
      if ( IsSingular )
      {
        return 0;
      }

      // compute parity of permutation
      int parity = 1;
      // Each pivot entry that differs from its index counts as one row swap, and each swap flips
      // the sign; det = sign times the product of U's diagonal. This assumes the pivots are
      // compared 0-based.
      for ( int i = 0; i < ipvt_.Length; i++ )
      {
        if ( i != ipvt_[i] )
        {
          parity = -parity;
        }
      }

      // U's diagonal is the only one that contributes, since L has unit diagonal.
      return ( (FloatComplex)parity ) * NMathFunctions.Product( d_ );
    }

    /// <summary>
    /// Returns 1-norm condition number.
    /// </summary>
    public float ConditionNumber()
    {
      return this.ConditionNumber( NormType.OneNorm );
    }

    /// <summary>
    /// Returns condition number.
    /// </summary>
    /// <param name="norm">
    /// <para>The norm to use in computing condition number.</para>
    /// <para>Only the one-norm (Matlab's norm(A,1)) and infinity norm (Matlab's norm(A,inf))
    /// can be specified, NormType.OneNorm and NormType.InfinityNorm respectively.</para>
    /// </param>
    public float ConditionNumber( NormType norm )
    {
      if ( IsSingular )
      {
        // A singular matrix gives 0, a reciprocal condition number that marks it as singular
        // without raising an error.
        return 0;
      }

      char normType;
      float anorm;
      if ( norm == NormType.InfinityNorm )
      {
        anorm = infNorm_;
        normType = 'I'; // infinity norm.
      }
      else if ( norm == NormType.OneNorm )
      {
        anorm = oneNorm_;
        normType = '1'; // 1 norm
      }
      else
      {
        throw new InvalidArgumentException( NMathMessages.INVALID_OPERATION_AS_NO_NORM_FOR_MATRIX );
      }

      // this can happen if we decided to not estimate the condition number
      if ( anorm < 0 )
      {
        throw new NotImplementedException( NMathMessages.MATLAB_DISALLOWS_SPARSE_COND );
      }

      // The kernel returns the reciprocal condition number, with values in [0,1]. Values near 0
      // mean the matrix is ill-conditioned.
      float rcond = NMathKernel.MatrixKernel.CondNumberFromTriDiagLU( normType, d_.Length,
        dl_.DataBlock, d_.DataBlock, du_.DataBlock, du2_.DataBlock,
        ipvt_, anorm );

      if ( rcond < 0 )
      {
        throw new NMathException( string.Format( NMathMessages.INVALID_ARGUMENT_TO_LAPACK,
          -rcond ) );
      }

      return rcond;
    }

    /// <summary>
    /// Returns a deep copy of the object.
    /// </summary>
    /// <returns>A deep copy of the object as type <see cref="FloatComplexTriDiagFact"/>.</returns>
    public object Clone()
    {
      FloatComplexTriDiagFact result = new FloatComplexTriDiagFact();
      result.d_ = d_ == null ? null : (FloatComplexVector)d_.Clone();
      result.dl_ = dl_ == null ? null : (FloatComplexVector)dl_.Clone();
      result.du_ = du_ == null ? null : (FloatComplexVector)du_.Clone();
      result.du2_ = du2_ == null ? null : (FloatComplexVector)du2_.Clone();
      result.ipvt_ = new int[ipvt_.Length];
      Array.Copy( ipvt_, result.ipvt_, ipvt_.Length );
      result.oneNorm_ = oneNorm_;
      result.infNorm_ = infNorm_;
      result.info_ = info_;
      return result;
    }


    #region Implementation

    /// <summary>
    /// Factors matrix <paramref name="A"/>, estimating norm if
    /// <paramref name="estimateCond"/> is true.
    /// </summary>
    /// <param name="A">The matrix to factor.</param>
    /// <param name="estimateCond">When true estimate norm.</param>
    /// <seealso cref="FloatComplexTriDiagFact"/>
    /// <exception cref="MatrixNotSquareException">matrix <paramref name="A" /> is not square.</exception>
    public void Factor( FloatComplexTriDiagMatrix A, bool estimateCond )
    {
      if ( A.Rows != A.Cols )
      {
        throw new MatrixNotSquareException( NMathMessages.MATRIX_MUST_BE_SQ_TO_BE_FACT,
          A.Rows, A.Cols );
      }

      if ( estimateCond )
      {
        // The norms must come from the original A before factoring overwrites the diagonal copies.
        oneNorm_ = MatrixFunctions.OneNorm( A );
        infNorm_ = MatrixFunctions.InfinityNorm( A );
      }
      else
      {
        oneNorm_ = -1.0f;
        infNorm_ = -1.0f;
      }

      // Each band is cloned because the kernel overwrites these vectors with the factors; du2_
      // receives the second superdiagonal fill-in that pivoting creates.
      dl_ = (FloatComplexVector)A.Diagonal( -1 ).Clone();
      d_ = (FloatComplexVector)A.Diagonal().Clone();
      du_ = (FloatComplexVector)A.Diagonal( 1 ).Clone();
      du2_ = (FloatComplexVector)A.Diagonal( 2 ).Clone();
      ipvt_ = new int[A.Rows];

      info_ = NMathKernel.MatrixKernel.TriDiagLUFact( A.Rows, dl_.DataBlock,
        d_.DataBlock, du_.DataBlock, du2_.DataBlock,
        this.ipvt_ );

      if ( info_ < 0 ) // A has a bad argument
      {
        throw new NMathException( string.Format( NMathMessages.INVALID_ARGUMENT_TO_LAPACK,
          -info_ ) );
      }

      // On a singular result the factor vectors are dropped, so Solve, Inverse, Determinant and
      // ConditionNumber check IsSingular first, while Rows and Cols read the kept pivot array.
      if ( info_ > 0 )
      {
        // A is singular.  That's ok, Matlab does the same. We do, however, zero 
        // out any TriDiag matrices because their contents are undefined.
        dl_ = null;
        d_ = null;
        du_ = null;
        du2_ = null;
      }
    }

    #endregion Implementation



    FloatComplexVector dl_;
    FloatComplexVector d_;
    FloatComplexVector du_;
    FloatComplexVector du2_;
    float oneNorm_;
    float infNorm_;
    int info_;
    int[] ipvt_;


    private const string ipvtTag_ = "Pivots";
    private const string infoTag_ = "Info";
    private const string oneNormTag_ = "OneNorm";
    private const string infNormTag_ = "InfNorm";
    private const string diagTag_ = "Diagonal";
    private const string lowerDiagTag_ = "LowerDiagonal";
    private const string upperDiag_ = "FirstUpperDiagonal";
    private const string upperDiag2_ = "SecondUpperDiagonal";

  }

}
