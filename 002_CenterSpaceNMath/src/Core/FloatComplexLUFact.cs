using System;

namespace CenterSpace.NMath.Core {
  /// <summary>
  /// Encapsulates the LU matrix factorization.
  /// </summary>
  /// 
  /// <remarks>
  /// <para>
  /// The <c>LU</c> factorization is computed using partial pivoting.
  /// The result is returned as a <c>LU</c> matrix which can be used to compute
  /// solutions, inverses and condition numbers.
  /// </para>
  /// </remarks>
  [Serializable]
  public class FloatComplexLUFact : ICloneable {
    #region Private members
    private FloatComplexMatrix LU_;
    private FloatComplexMatrix U_;
    private FloatComplexMatrix P_;
    private FloatComplexMatrix L_;
    private float oneNorm_;
    private float infNorm_;
    private int info_;
    private int[] ipvt_;
    #endregion

    #region Serialization
    private const String pivotsKey_ = "Pivots";
    private const String infoKey_ = "Info";
    private const String oneNormKey_ = "OneNorm";
    private const String infNormKey_ = "InfNorm";
    #endregion

    #region Constructors
    /// <summary>
    /// Constructs a <c>LU</c> from a matrix.
    /// </summary>
    /// <param name="A">The matrix.</param>
    public FloatComplexLUFact( FloatComplexMatrix A ) {
      // Factor already stores both norms of A. These lines set them again from the same matrix.
      Factor( A );
      oneNorm_ = A.OneNorm();
      infNorm_ = A.InfinityNorm();
    }

    /// <summary>
    /// When calcNorms is false, the norms are overwritten with -1 after Factor has set them.
    /// </summary>
    internal FloatComplexLUFact( FloatComplexMatrix A, bool calcNorms ) {
      Factor( A );
      if ( calcNorms ) {
        oneNorm_ = A.OneNorm();
        infNorm_ = A.InfinityNorm();
      } else {
        oneNorm_ = -1;
        infNorm_ = -1;
      }
    }

    private FloatComplexLUFact() {
    }
    #endregion

    #region Public Properties
    /// <summary>
    /// Gets the pivot vector.
    /// </summary>    
    public int[] Pivots {
      get {
        return ipvt_;
      }
    }

    /// <summary>
    /// Gets the number of rows of the (permuted) <c>L</c>
    /// and <c>U</c> factors and the permutation matrix <c>P</c>.
    /// </summary>
    public int Rows {
      get {
        return LU_.Rows;
      }
    }
    /// <summary>
    /// Gets the number of columns of the (permuted) <c>L</c>
    /// and <c>U</c> factors and the permutation matrix <c>P</c>.
    /// </summary>
    public int Cols {
      get {
        return LU_.Cols;
      }
    }

    /// <summary>
    /// Gets the lower triangular factor <c>L</c> of the LU factorization.
    /// </summary>
    public FloatComplexMatrix L {
      get {
        // Built on first access and cached. Factor clears the cache so a refactored matrix is
        // never served stale factors.
        if ( L_ == null ) {
          L_ = new FloatComplexMatrix( LU_.Rows, LU_.Rows );
          // L has a unit diagonal that is not stored in LU_. Only the strictly lower diagonals are
          // copied from LU_.
          L_.Diagonal().Set( 1.0f );
          for ( int i = 1; i < LU_.Rows; ++i ) {
            L_.Diagonal( -i )[Slice.All] = LU_.Diagonal( -i );
          }
        }
        return L_;
      }
    }

    /// <summary>
    /// Gets the upper triangular factor <c>U</c> of the LU factorization.
    /// </summary>
    public FloatComplexMatrix U {
      get {
        if ( U_ == null ) {
          U_ = new FloatComplexMatrix( LU_.Rows, LU_.Cols );
          for ( int i = 0; i < LU_.Cols; ++i ) {
            // U takes the main diagonal and every upper diagonal of LU_. Entries below the
            // diagonal stay zero.
            U_.Diagonal( i )[Slice.All] = LU_.Diagonal( i );
          }
        }
        return U_;
      }
    }

    /// <summary>
    /// Gets the pivot matrix <c>P</c>.
    /// </summary>
    /// <remarks>
    /// <c>P*LU_ == A</c>. 
    /// </remarks>
    public FloatComplexMatrix P {
      get {
        // Built lazily from the identity by swapping row i with row ipvt_[i], in descending i
        // order, since L U = S(k)...S(0) A makes P = S(0)...S(k).
        if ( P_ == null ) {
          P_ = new FloatComplexMatrix( LU_.Rows, LU_.Rows );
          P_.Diagonal().Set( 1.0f );
          FloatComplexVector temp = new FloatComplexVector( P_.Cols );
          for ( int i = ipvt_.Length - 2; i >= 0; --i ) {
            temp[Slice.All] = P_.Row( i );
            P_.Row( i )[Slice.All] = P_.Row( ipvt_[i] );
            P_.Row( ipvt_[i] )[Slice.All] = temp;
          }
        }
        return P_;
      }
    }

    /// <summary>
    /// Determines whether this <see cref="FloatComplexLUFact"/> is singular.
    /// </summary>
    ///
    public bool IsSingular {
      get {
        // A positive info from the factorization marks the matrix as singular. Zero means the
        // factorization succeeded.
        if ( info_ > 0 ) {
          return true;
        } else {
          return false;
        }
      }
    }

    /// <summary>
    /// Determines whether this <see cref="FloatComplexLUFact"/>  has valid factors.
    /// </summary>
    public bool IsGood {
      get {
        return !IsSingular;
      }
    }
    #endregion

    /// <summary>
    /// Computes the determinant of the factored matrix: the sign of the row permutation times
    /// the product of U's diagonal, or 0 if the matrix is singular.
    /// </summary>
    public FloatComplex Determinant() {
      if ( LU_.Cols != LU_.Rows ) {
        throw new MatrixNotSquareException( "Determinant only defined for square matrices.",
          LU_.Rows, LU_.Cols );
      }
      if ( IsSingular ) {
        return 0;
      }
      int sign = 1;
      for ( int i = 0; i < ipvt_.Length; i++ ) {
        if ( i != ipvt_[i] ) {
          sign = -sign;
        }
      }
      return sign * NMathFunctions.Product( LU_.Diagonal() );
    }

    #region ICloneable Members

    /// <summary>
    /// Performs a deep (value) copy of the object.
    /// </summary>
    public object Clone() {
      // The private constructor does no factoring. The cached L, U and P are not copied and are
      // rebuilt on demand in the copy.
      FloatComplexLUFact copy = new FloatComplexLUFact();

      copy.LU_ = (FloatComplexMatrix)LU_.Clone();

      copy.ipvt_ = new int[ipvt_.Length];
      Array.Copy( ipvt_, copy.ipvt_, ipvt_.Length );

      copy.oneNorm_ = oneNorm_;
      copy.infNorm_ = infNorm_;
      copy.info_ = info_;

      return copy;
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Gets the factored matrix condition number.
    /// </summary>
    /// 
    /// <remarks>
    /// <para>
    /// If <param>estimate</param> is set to <c>false</c>, the exact condition number is calculated.
    /// </para>
    /// <para>
    /// Set <param>estimate</param> to <c>true</c> if you want a quick estimate of the 
    /// condition number.
    /// </para>
    /// </remarks>
    /// 
    /// <param name="norm">The type of norm used, <see cref="NormType"/>.</param>
    /// <param name="estimate">Set to <c>true</c> to get a fast estimate of the condition number.</param>
    /// 
    /// <returns>The condition number.</returns>
    public float ConditionNumber( NormType norm, bool estimate ) {
      // The condition number is defined only for square factorizations.
      if ( LU_.Rows != LU_.Cols ) {
        throw new MatrixNotSquareException(
"FloatComplexLUFact.ConditionNumber: Matrix is not square. Matrix has {0} row(s) and {1} columns.",
LU_.Rows, LU_.Cols );
      }

      int N = LU_.Rows;
      float C = 0;
      // compute condition number
      if ( norm == NormType.OneNorm ) {
        if ( !estimate ) {
          if ( IsSingular ) {
            C = 0;
          } else {
            // Exact path: one over the product of the norm of A and the norm of its inverse. For
            // example, norms 4 and 0.5 give 0.5. A singular factorization returns 0 here instead
            // of attempting the inverse.
            C = 1.0f / (oneNorm_ * this.Inverse().OneNorm());
          }
        } else {
          // estimate condition number
          C = NMathKernel.Kernel.LUCond( '1', N, oneNorm_, LU_.DataBlock, N );
        }
      } else if ( norm == NormType.InfinityNorm ) {
        if ( !estimate ) {
          if ( IsSingular ) {
            C = 0;
          } else {
            C = 1.0f / (infNorm_ * this.Inverse().InfinityNorm());
          }
        } else {
          C = NMathKernel.Kernel.LUCond( 'I', N, infNorm_, LU_.DataBlock, N );
        }
      } else {
        throw new NMathException( "FloatComplexLUFact.ConditionNumber: Unkown matrix norm type." );
      }

      return C;
    }

    /// <summary>
    /// Factors a matrix.
    /// </summary>
    /// 
    /// <param name="A">The matrix to be factored.</param>
    public void Factor( FloatComplexMatrix A ) {
      // Factors a copy, so the caller's matrix is never overwritten.
      LU_ = (FloatComplexMatrix)A.Clone();

      // Create and set pivot vector.
      // The pivot array has one entry per row of A, as P is Rows x Rows; the kernel leaves those
      // past the last column as the identity.
      ipvt_ = new int[A.Rows];

      // Factor LU.
      info_ = NMathKernel.Kernel.LUFactorization( LU_.Rows, LU_.Cols,
                                                    LU_.DataBlock, ipvt_ );

      // A negative info is an argument error from the native routine, reported with its sign
      // flipped. A positive info is kept and exposed through IsSingular instead of throwing.
      if ( info_ < 0 ) {
        throw new NMathException( String.Format(
                  "Fortran matrix routine dgefa returned error code {0} in FloatComplexLUFact.",
                    -info_ ) );
      }

      oneNorm_ = A.OneNorm();
      infNorm_ = A.InfinityNorm();

      // Clears cached factors from any earlier factorization so they are rebuilt from the new LU_.
      P_ = null;
      L_ = null;
      U_ = null;
    }
    /// <summary>
    /// Gets the inverse of the matrix.
    /// </summary>
    /// 
    /// <returns>The matrix inverse.</returns>
    public FloatComplexMatrix Inverse() {
      int N = LU_.Rows;
      if ( LU_.Cols != N ) {
        throw new MatrixNotSquareException(
      "FloatComplexLUFact.Inverse: Matrix must be square. Matrix has {0} row(s) and {1} columns.",
      N, LU_.Cols );
      }

      // Checked before calling the kernel, so a singular factorization fails with a
      // SingularMatrixException rather than a native error.
      if ( this.IsSingular ) {
        throw new SingularMatrixException( "FloatComplexLUFact.Inverse: Factorization reported to be singular." );
      }

      // Input matrix to invert will be overwritten. Copy LU matrix.
      FloatComplexMatrix AA = (FloatComplexMatrix)LU_.Clone();

      int info = NMathKernel.Kernel.LUInverse( N, AA.DataBlock, AA.Rows, ipvt_ );
      if ( info < 0 ) {
        throw new NMathException( String.Format(
                  "Fortran matrix routine dgedi returned error code {0} in FloatComplexLUFact.Inverse.",
                  -info ) );
      }

      return AA;
    }

    /// <summary>
    /// Solves a system of simultaneous linear equations of the 
    /// form <latex>A\bf{x} = \bf{b}</latex>.
    /// </summary>
    /// 
    /// <remarks>
    /// <para>
    /// The passed-in right-hand-side matrix is not modified.
    /// </para>
    /// </remarks>
    /// 
    /// <exception name="MatrixNotSquareException">
    /// Thrown when supplied matrix is not square.
    /// </exception>
    /// 
    /// <exception name="SingularMatrixException">
    /// Thrown when the underlying matrix is singular.
    /// </exception>
    /// 
    /// <exception name="MismatchedSizeException">
    /// Thrown when size of <paramref name="B"/> does not correspond to the <c>LU</c>'s
    /// original matrix. 
    /// </exception>
    /// 
    /// <exception name="NMathException">
    /// Thrown whenever a runtime error in a LAPACK/ATLAS function is encountered.
    /// </exception>
    ///    
    /// <param name="B">The right hand side matrix.</param>
    /// 
    /// <returns>The matrix <c>X</c>.</returns>    
    public FloatComplexMatrix Solve( FloatComplexMatrix B ) {
      int n = LU_.Rows;
      if ( LU_.Cols != n ) {
        throw new MatrixNotSquareException(
             "FloatComplexLUFact.Solve: Matrix must be square. Matrix has {0} row(s) and {1} columns.",
                            n, LU_.Cols );
      }

      if ( this.IsSingular ) {
        throw new SingularMatrixException(
               "FloatComplexLUFact.Solve: Attempt to solve using a matrix reported to be singular." );
      }

      // B needs one row per equation. Any number of columns is solved at once.
      if ( n != B.Rows ) {
        throw new MismatchedSizeException(
             "FloatComplexLUFact.Solve: Design matrix A has {0} rows, "
                            + "while B has {1} row(s). A and B must have the same number of rows.", n, B.Rows );
      }

      // Input right-hand-side matrix will be overwritten.  Copy supplied
      // right-hand-side to X.

      FloatComplexMatrix X = (FloatComplexMatrix)B.Clone();

      int info = NMathKernel.Kernel.LUSolve( n, X.Cols, LU_.DataBlock, n, ipvt_,
                                               X.DataBlock, X.Rows );

      if ( info < 0 ) {
        throw new NMathException( String.Format(
                  "Fortran matrix routine dgetrs returned error code {0} in FloatComplexLUFact.Solve.",
                  -info ) );
      }

      return X;
    }
    /// <summary>
    /// Solves a system of simultaneous linear equations of the 
    /// form <latex>A\bf{x} = \bf{b}</latex>.
    /// </summary>
    /// 
    /// <remarks>
    /// <para>
    /// The passed-in right-hand-side vector is not modified.
    /// </para>
    /// </remarks>
    /// 
    /// <exception name="MatrixNotSquareException">
    /// Thrown when supplied matrix is not square.
    /// </exception>
    /// 
    /// <exception name="SingularMatrixException">
    /// Thrown when the underlying matrix is singular.
    /// </exception>
    ///  
    /// <exception name="MismatchedSizeException">
    /// Thrown when size of <paramref name="b"/> does not correspond to the <c>LU</c>'s
    /// original matrix. 
    /// </exception>
    ///  
    /// <exception name="NMathException">
    /// Thrown whenever a runtime error in a LAPACK/ATLAS function is encountered.
    /// </exception>
    ///    
    /// <param name="b">The right hand side vector.</param>
    /// 
    /// <returns>The vector <c>x</c>.</returns>
    public FloatComplexVector Solve( FloatComplexVector b ) {
      // The vector is wrapped as a one-column matrix so the matrix overload does all the checks.
      // Column 0 of the result is x.
      FloatComplexMatrix lb = new FloatComplexMatrix( b );
      return this.Solve( lb ).Col( 0 );
    }
    #endregion
  }
}
