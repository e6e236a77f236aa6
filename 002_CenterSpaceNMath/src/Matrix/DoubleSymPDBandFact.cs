using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// Symmetric positive definite band matrix factorization of type double.
  /// </summary>
  /// <remarks>
  /// The class represents a Cholesky factorizations of a symmetric positive definite band
  /// matrix. The object performs the appropriate factorization and stores results
  /// internally. Other methods exist to solve a set of equations, estimate
  /// the condition number, and compute the determinate from the results.
  /// </remarks>
  [Serializable]
  public class DoubleSymPDBandFact : ICloneable
  {
    private DoubleMatrix luFact_;
    private int halfBandwidth_;
    private double oneNorm_;
    private int info_;

    #region Constructors

    internal DoubleSymPDBandFact()
    {
    }


    /// <summary>
    /// Constructs a Cholesky factorization of a symmetric positive definite band matrix.
    /// </summary>
    /// <param name="A">The symmetric positive definite band matrix.</param>
    public DoubleSymPDBandFact( DoubleSymBandMatrix A )
    {
      // Factors without a condition number estimate, so ConditionNumber will throw.
      Factor( A );
    }


    /// <summary>
    /// Constructs a Cholesky factorization of a symmetric positive definite band matrix.
    /// </summary>
    /// <param name="A">The symmetric positive definite band matrix.</param>
    /// <param name="estimateConditionNumber">Whether or not to estimate condition
    /// number.</param>
    public DoubleSymPDBandFact( DoubleSymBandMatrix A, bool estimateConditionNumber )
    {
      // Always passes true, so the estimateConditionNumber argument has no effect.
      Factor( A, true );
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Number of rows in the original matrix.
    /// </summary>
    public int Rows
    {
      // The band storage has HalfBandwidth + 1 rows and one column per original column, so Cols is
      // used for both dimensions.
      get { return luFact_.Cols; }
    }


    /// <summary>
    /// Number of columns in the original matrix.
    /// </summary>
    public int Cols
    {
      get { return luFact_.Cols; }
    }


    /// <summary>
    /// Half bandwidth of the original matrix.
    /// </summary>
    public int HalfBandwidth
    {
      get { return halfBandwidth_; }
    }


    /// <summary>
    /// Whether or not the original matrix is positive definite.
    /// </summary>
    public bool IsPositiveDefinite
    {
      // The kernel returns a positive info_ when the matrix is not positive definite; zero means
      // success.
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
    /// <param name="A">The symmetric positive definite band matrix to factor.</param>
    public void Factor( DoubleSymBandMatrix A )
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

      if( luFact_.Cols != B.Rows )
      {
        throw new MismatchedSizeException( "Attempt to solve a system with " +
          luFact_.Cols + " columns with a matrix with " + B.Rows + " rows",
          luFact_.Cols, B.Rows );
      }

      DoubleMatrix retVal = (DoubleMatrix)B.Clone();

      // retVal starts as a copy of B and is overwritten with the solution, so B itself is left
      // unchanged.
      if( NMathKernel.MatrixKernel.SolveFromSymPDBandFact( Rows, halfBandwidth_, B.Cols,
            luFact_.DataBlock, luFact_.Rows, retVal.DataBlock, retVal.Rows ) < 0 )
      {
        // The message prints info_ from factoring, not the code returned by the solve call.
        throw new NMathException( String.Format( "error {0} in MatrixKernel.SolveFromSymPDBandFact",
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
    public DoubleMatrix Inverse()
    {
      if( !IsGood )
      {
        throw new SingularMatrixException( "Factorization is not good - " +
          "cannot produce an inverse." );
      }
      DoubleMatrix retVal = new DoubleMatrix( Rows, Cols );
      DoubleVector temp = retVal.Diagonal().Set( 1.0 );
      return Solve( retVal );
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

      // The last band row holds the diagonal of the Cholesky factor U.
      DoubleVector diag = luFact_.Row( halfBandwidth_ );
      double det = 1.0;
      for( int i = 0; i < diag.Length; i++ )
      {
        // det(A) = det(U')det(U) = product of the squared diagonal, e.g. a diagonal of 2 and 3
        // gives 4 * 9 = 36.
        det *= diag[i] * diag[i];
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

      // -1 marks a factorization made without a one norm.
      if( oneNorm_ < 0 )
      {
        throw new NotImplementedException( "DoubleSymPDBandFact.ConditionNumber not supported " +
          "since constructor with 'estimateConditionNumber = false' parameter was used." );
      }

      // The kernel takes the one norm of the original matrix, so it must be computed before A is
      // overwritten by the factor.
      double rCond = NMathKernel.MatrixKernel.CondNumberFromSymPDBandFact( Cols, halfBandwidth_,
          luFact_.DataBlock, luFact_.Rows, oneNorm_ );
      if( rCond < 0 )
      {
        throw new NMathException( String.Format( "error {0} in MatrixKernel.CondNumberFromSymPDBandFact",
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
      return new DoubleSymPDBandFact
      {
        luFact_ = luFact_ == null ? null : (DoubleMatrix)luFact_.Clone(),
        halfBandwidth_ = halfBandwidth_,
        oneNorm_ = oneNorm_,
        info_ = info_
      };
    }

    #endregion ICloneable Members

    #region Private Function

    /// <summary>
    /// Factors the supplied matrix.
    /// </summary>
    /// <param name="A">The symmetric positive definite band matrix to factor.</param>
    /// <param name="estimateConditionNumber">Whether or not to estimate condition
    /// number.</param>
    public void Factor( DoubleSymBandMatrix A, bool estimateConditionNumber )
    {
      if( A.Rows != A.Cols )
      {
        throw new MatrixNotSquareException( "attemped factorization on a " +
          "{0}x{1} matrix - only square matrices are allowed", A.Rows, A.Cols );
      }

      // Calculate the one norm.
      if( estimateConditionNumber )
      {
        oneNorm_ = MatrixFunctions.OneNorm( A );
      }
      else
      {
        oneNorm_ = -1;
      }
      halfBandwidth_ = A.HalfBandwidth;

      // Band storage has one row per diagonal of the upper band, HalfBandwidth + 1 rows in all.
      luFact_ = new DoubleMatrix( A.HalfBandwidth + 1, A.Cols );
      Range r = new Range( 0, 0 );
      int k = 0;
      // The farthest super-diagonal goes to row 0 and the main diagonal to the last row. Each
      // shorter diagonal is right-aligned, so element (i,j) lands in column j.
      for( int j = A.HalfBandwidth; j >= 0; j-- )
      {
        DoubleVector v = A.Diagonal( j );
        r.Set( A.Cols - v.Length, Position.End, 1 );
        luFact_.Row( k )[r] = v;
        k++;
      }

      // The factor overwrites the band storage in place.
      info_ = NMathKernel.MatrixKernel.SymPDBandFact( A.Rows, halfBandwidth_, luFact_.DataBlock, luFact_.Rows );

      if( info_ < 0 )
      {
        throw new NMathException( String.Format( "error {0} in MatrixKernel.LU", -info_ ) );
      }
      if( info_ > 0 )
      {
        // Matrix is not positive definite.
        luFact_ = null;
      }
    }

    #endregion Private Function

    #endregion Methods
  }
}
