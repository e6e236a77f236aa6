using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// Cholesky factorization of a symmetric positive definite matrix of type double.
  /// </summary>
  /// <remarks>
  /// The class represents a Cholesky factorizations of a symmetric positive definite
  /// matrix. The object performs the factorization and stores
  /// results internally. Other methods exist to solve a set
  /// of equations, estimate the condition number, and compute
  /// the determinate from the factorization.
  /// </remarks>
  [Serializable]
  public class DoubleSymPDFact : ICloneable
  {
    /// <summary>
    /// Packed upper triangle of the Cholesky factor U, with A = U' * U; it is null when A is not
    /// positive definite.
    /// </summary>
    private DoubleSymmetricMatrix u_;
    private DoubleUpperTriMatrix choleskyFactor_;
    private double oneNorm_;
    private int info_;

    #region Constructors

    internal DoubleSymPDFact()
    {
    }


    /// <summary>
    /// Constructs a Cholesky factorization of symmetric positive definite matrix.
    /// </summary>
    /// <param name="A">The symmetric positive definite matrix.</param>
    public DoubleSymPDFact( DoubleSymmetricMatrix A )
    {
      Factor( A );
    }


    /// <summary>
    /// Constructs a Cholesky factorization of symmetric positive definite matrix.
    /// </summary>
    /// <param name="A">The symmetric positive definite matrix.</param>
    /// <param name="estimateConditionNumber">Whether or not to estimate condition
    /// number.</param>
    public DoubleSymPDFact( DoubleSymmetricMatrix A, bool estimateConditionNumber )
    {
      Factor( A, estimateConditionNumber );
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// The right Cholesky factor such that <c>A = U' * U</c>.
    /// </summary>
    internal DoubleSymmetricMatrix UpperFactor
    {
      get { return u_; }
    }


    internal int Info
    {
      get { return info_; }
    }


    /// <summary>
    /// The right Cholesky factor as upper triangular matrix such that <c>A = U' * U</c>.
    /// </summary>
    public DoubleUpperTriMatrix CholeskyFactor
    {
      get
      {
        if( choleskyFactor_ == null )
        {
          // Built once from the packed factor and cached; Factor clears the cache, so a new
          // factorization is not shown a stale one.
          choleskyFactor_ = new DoubleUpperTriMatrix( u_.DataVector );
        }
        return choleskyFactor_;
      }
    }


    /// <summary>
    /// Number of rows in the original matrix.
    /// </summary>
    public int Rows
    {
      get { return u_.Rows; }
    }


    /// <summary>
    /// Number of columns in the original matrix.
    /// </summary>
    public int Cols
    {
      get { return u_.Cols; }
    }


    /// <summary>
    /// Whether or not the original matrix is positive definite.
    /// </summary>
    public bool IsPositiveDefinite
    {
      get { return info_ > 0 ? false : true; }
    }


    /// <summary>
    /// Whether or not the result can be used.
    /// </summary>
    public bool IsGood
    {
      get { return IsPositiveDefinite; }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Factors the supplied matrix.
    /// </summary>
    /// <param name="A">The symmetric positive definite matrix to factor.</param>
    public void Factor( DoubleSymmetricMatrix A )
    {
      Factor( A, false );
    }


    /// <summary>
    /// Solves A*X=B for X.
    /// </summary>
    public DoubleMatrix Solve( DoubleMatrix B )
    {
      if( !IsGood )
      {
        throw new SingularMatrixException( "Factorization is not good - " +
          "cannot solve." );
      }

      if( u_.Rows != B.Rows )
      {
        throw new MismatchedSizeException( "Attempt to solve a system with " +
           u_.Rows + " columns with a matrix with " + B.Rows + " rows",
          u_.Rows, B.Rows );
      }

      DoubleMatrix retVal = (DoubleMatrix)B.Clone();

      // retVal starts as a copy of B and is overwritten with the solution, so B is left unchanged.
      if( NMathKernel.MatrixKernel.SolveSymPDFromFact( u_.Rows, B.Cols, u_.DataVector.DataBlock,
            retVal.DataBlock, retVal.Rows ) < 0 )
      {
        throw new NMathException( String.Format( "error {0} in MatrixKernel.SolveSymPDFromFact",
          -info_ ) );
      }
      return retVal;
    }


    /// <summary>
    /// Solves A*x=b for x.
    /// </summary>
    public DoubleVector Solve( DoubleVector b )
    {
      DoubleMatrix bm = new DoubleMatrix( b );
      return Solve( bm ).Col( 0 );
    }


    /// <summary>
    /// Computes the inverse of the factorized matrix A.
    /// </summary>
    ///
    /// <returns>The inverse of matrix A.</returns>
    public DoubleSymmetricMatrix Inverse()
    {
      if( !IsGood )
      {
        throw new SingularMatrixException( "Factorization is not good - " +
          "cannot produce an inverse." );
      }

      // Cloned so the kernel inverts a copy in place and the factor stays usable.
      DoubleSymmetricMatrix retVal = (DoubleSymmetricMatrix)u_.Clone();
      int retConst = NMathKernel.MatrixKernel.InverseFromSymPDFact( retVal.Order, retVal.DataVector.DataBlock );
      if( retConst > 0 )
      {
        throw new SingularMatrixException( "Matrix is singular." );
      }
      if( retConst < 0 )
      {
        throw new NMathException( String.Format(
          "Error {0} in MatrixKernel.SolveSymPDFromFact", -info_ ) );
      }
      return retVal;
    }


    /// <summary>
    /// Computes the determinant of the factorized matrix A.
    /// </summary>
    ///
    /// <returns>The determinant of the factorized matrix A.</returns>
    public double Determinant()
    {
      if( !IsGood )
      {
        return 0.0;
      }
      double det = 1;
      for( int k = 0; k < u_.Order; k++ )
      {
        // The diagonal of U squared multiplies out to det(A), e.g. a diagonal of 2 and 3 gives 36.
        det *= u_[k, k] * u_[k, k];
      }
      return det;
    }


    /// <summary>
    /// Computes an estimate of the condition number of the factorized A.
    /// </summary>
    ///
    /// <returns>An estimate of the condition number of the factorized A.</returns>
    public double ConditionNumber()
    {
      if( !IsGood )
      {
        return 0.0;
      }

      if( oneNorm_ < 0 )
      {
        throw new NotImplementedException( "SymmetricMatrixFact.ConditionNumber not supported " +
          "since constructor with 'estimateConditionNumber = false' parameter was used." );
      }

      double rCond = NMathKernel.MatrixKernel.CondNumberFromSymPDFact( u_.Order, u_.DataVector.DataBlock, oneNorm_ );
      if( rCond < 0 )
      {
        throw new NMathException( String.Format( "Error {0} in MatrixKernel.CondNumberFromSymPDFact",
          -rCond ) );
      }
      return rCond;
    }


    #region ICloneable Members

    /// <summary>
    /// Deep copies this object.
    /// </summary>
    public object Clone()
    {
      return new DoubleSymPDFact
      {
        u_ = u_ == null ? null : (DoubleSymmetricMatrix)u_.Clone(),
        oneNorm_ = oneNorm_,
        info_ = info_
      };
    }

    #endregion ICloneable Members

    #region Private Function

    /// <summary>
    /// Factors the supplied matrix.
    /// </summary>
    /// <param name="A">The symmetric positive definite matrix to factor.</param>
    /// <param name="estimateConditionNumber">Whether or not to estimate condition
    /// number.</param>
    public void Factor( DoubleSymmetricMatrix A, bool estimateConditionNumber )
    {
      // Calculate the one norm.
      if( estimateConditionNumber )
      {
        // The one norm is taken from A before factoring, because the kernel overwrites its copy
        // with U.
        oneNorm_ = MatrixFunctions.OneNorm( A );
      }
      else
      {
        oneNorm_ = -1;
      }
      // A is cloned so the kernel's in-place factoring leaves the caller's matrix unchanged.
      u_ = (DoubleSymmetricMatrix)A.Clone();

      info_ = NMathKernel.MatrixKernel.SymPDFact( u_.Order, u_.DataVector.DataBlock );

      if( info_ < 0 )
      {
        throw new NMathException( String.Format( "error {0} in MatrixKernel.SymPDFact",
          -info_ ) );
      }
      if( info_ > 0 )
      {
        // Matrix is not positive definite.
        u_ = null;
      }

      // Clears the cached factor, which belongs to the previous factorization.
      choleskyFactor_ = null;
    }

    #endregion Private Function

    #endregion Methods
  }
}
