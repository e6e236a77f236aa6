/*
 * Wraps an LU factorization with partial pivoting of a float matrix. Factor copies the input,
 * hands the copy to the NMath kernel, and keeps the packed factors, the row pivot indices, a
 * status code and the input's one and infinity norms. L, U and P are rebuilt from the packed
 * matrix on first access and cached until the next Factor call. Determinant, ConditionNumber,
 * Inverse and the Solve methods all read the stored factors, and most of them throw unless the
 * matrix is square and nonsingular.
 */
using System;

namespace CenterSpace.NMath.Core
{
  [Serializable]
  public class FloatLUFact : System.ICloneable
  {
    private const string luName = "LU";
    private const string pivotsName = "Pivots";
    private const string infoName = "Info";
    private const string oneNormName = "OneNorm";
    private const string infNormName = "InfNorm";

    #region Constructors

    /// <summary>
    /// Factor already stores both norms of A, so the two assignments below store the same values
    /// again.
    /// </summary>
    public FloatLUFact( FloatMatrix A )
    {
      Factor( A );
      oneNorm_ = A.OneNorm();
      infNorm_ = A.InfinityNorm();
    }

    /// <summary>
    /// When saveNorms is false, the norms that Factor stored are overwritten with -1.
    /// </summary>
    internal FloatLUFact( FloatMatrix A, bool saveNorms )
    {
      Factor( A );
      if( saveNorms )
      {
        oneNorm_ = A.OneNorm();
        infNorm_ = A.InfinityNorm();
      }
      else
      {
        oneNorm_ = -1.0f;
        infNorm_ = -1.0f;
      }
    }

    #endregion Constructors

    #region Factorized Matrix Properties

    /// <summary>
    /// Zero-based row interchange indices from the kernel, one per row of A. The array itself is
    /// returned, not a copy.
    /// </summary>
    public int[] Pivots
    {
      get
      {
        return ipvt_;
      }
    }

    public int Rows
    {
      get
      {
        return LU_.Rows;
      }
    }

    public int Cols
    {
      get
      {
        return LU_.Cols;
      }
    }

    /// <summary>
    /// Unit lower-triangular Rows x Rows factor: the diagonal is set to 1, each subdiagonal k of
    /// the packed LU_ is copied into the same subdiagonal, and the upper part stays zero.
    /// </summary>
    public FloatMatrix L
    {
      get
      {
        if( L_ == null )
        {
          L_ = new FloatMatrix( LU_.Rows, LU_.Rows );
          FloatVector lDiag = L_.Diagonal().Set( Slice.All, 1.0F );

          for( int k = 1; k < LU_.Rows; k++ )
          {
            L_.Diagonal( -k )[Slice.All] = LU_.Diagonal( -k );
          }
        }
        return L_;
      }
    }

    /// <summary>
    /// Upper factor with LU_'s shape, built by copying the main diagonal and every superdiagonal of
    /// the packed matrix. Entries below the diagonal stay zero.
    /// </summary>
    public FloatMatrix U
    {
      get
      {
        if( U_ == null )
        {
          U_ = new FloatMatrix( LU_.Rows, LU_.Cols );
          for( int k = 0; k < LU_.Cols; k++ )
          {
            U_.Diagonal( k )[Slice.All] = LU_.Diagonal( k );
          }
        }
        return U_;
      }
    }

    /// <summary>
    /// Row-permuted identity. For pivots {2, 1, 2}, k = 1 swaps row 1 with itself and k = 0 swaps
    /// rows 0 and 2.
    /// </summary>
    public FloatMatrix P
    {
      get
      {
        if( P_ == null )
        {
          P_ = new FloatMatrix( LU_.Rows, LU_.Rows );
          P_.Diagonal().Set( Slice.All, 1.0F );

          FloatVector tmp = new FloatVector( P_.Cols );
          // The last pivot entry is not applied. The swaps are applied last one first, since
          // L U = S(k)...S(0) A makes P = S(0)...S(k).
          for( int k = ipvt_.Length - 2; k >= 0; k-- )
          {
            // The row goes into tmp first because the next line overwrites row k before row
            // ipvt_[k] receives its old contents.
            tmp[Slice.All] = P_.Row( k );
            P_.Row( k )[Slice.All] = P_.Row( ipvt_[k] );
            P_.Row( ipvt_[k] )[Slice.All] = tmp;
          }
        }
        return P_;
      }
    }
    #endregion Factorized Matrix Properties

    #region LU Properties

    /// <summary>
    /// A positive status from the factorization kernel marks the matrix singular. Negative values
    /// never reach here because Factor throws on them.
    /// </summary>
    public bool IsSingular
    {
      get
      {
        if( info_ <= 0 )
          return false;
        return true;
      }
    }

    public bool IsGood
    {
      get
      {
        return( !IsSingular );
      }
    }

    /// <summary>
    /// Deep-copies the packed factors, pivots, norms and status. The cached L, U and P stay null in
    /// the copy and are rebuilt on first access.
    /// </summary>
    public object Clone()
    {
      FloatLUFact newObj = new FloatLUFact();
      newObj.LU_ = (FloatMatrix)LU_.Clone();
      newObj.ipvt_ = new int[ipvt_.Length];
      Array.Copy( ipvt_, 0, newObj.ipvt_, 0, ipvt_.Length ); newObj.oneNorm_ = oneNorm_;
      newObj.infNorm_ = infNorm_;
      newObj.info_ = info_;
      return newObj;
    }
    #endregion LU Properties

    #region LU Functions

    /// <summary>
    /// Returns the reciprocal condition number 1/(||A||·||A⁻¹||). Exact mode inverts the matrix, or
    /// gives 0 when it is singular. Estimate mode passes the packed factors and the stored norm to
    /// the kernel. Example: for A = 2I (2x2) the one-norm is 2 and the inverse's is 0.5, so the
    /// result is 1.
    /// </summary>
    public float ConditionNumber( NormType norm, bool estimate )
    {
      if( LU_.Rows != LU_.Cols )
        throw new MatrixNotSquareException( "Matrix is not square.", LU_.Rows, LU_.Cols );

      int n = LU_.Rows;
      float result = 0.0f;

      if( norm == NormType.OneNorm )
      {
        if( !estimate )
        {
          if( IsSingular )
          {
            result = 0.0f;
          }
          else
          {
            result = 1.0F / ( oneNorm_ * Inverse().OneNorm() );
          }
        }
        else
        {
          result = NMathKernel.Kernel.LUCond( '1', n, oneNorm_, LU_.DataBlock, n );
        }
      }
      else if( norm == NormType.InfinityNorm )
      {
        if( !estimate )
        {
          if( IsSingular )
          {
            result = 0.0f;
          }
          else
          {
            result = 1.0f / ( infNorm_ * Inverse().InfinityNorm() );
          }
        }
        else
        {
          result = NMathKernel.Kernel.LUCond( 'I', n, infNorm_, LU_.DataBlock, n );
        }
      }
      else
      {
        throw new NMathException( "NMath LU only computes the one or infinity norm." );
      }

      return result;
    }
    /// <summary>
    /// Multiplies U's diagonal by a sign that flips once for each pivot entry that differs from its
    /// index. Example: pivots {1, 1} flip once, so det = -U00·U11.
    /// </summary>
    public float Determinant()
    {
      if( LU_.Cols != LU_.Rows )
        throw new MatrixNotSquareException( "Matrix is not square.", LU_.Rows, LU_.Cols );

      if( IsSingular )
        return 0.0f;

      int sign = 1;

      for( int i = 0; i < ipvt_.Length; i++ )
      {
        if( i != ipvt_[i] )
          sign = -sign;
      }

      return sign * NMathFunctions.Product( LU_.Diagonal() );
    }

    /// <summary>
    ///  Computes an LU factorizations of a general M-by-N matrix A
    ///  using partial pivoting with row interchanges.
    /// </summary>
    ///
    public void Factor( FloatMatrix A )
    {
      // A is copied because the kernel overwrites the data block it receives with the packed
      // factors.
      LU_ = (FloatMatrix)A.Clone();

      // Initialize pivot vector: one entry per row of A, as P is Rows x Rows.
      ipvt_ = new int[A.Rows];

      // A negative status reports a bad argument and is thrown below. A positive one is kept in
      // info_ for IsSingular.
      info_ = NMathKernel.Kernel.LUFactorization( LU_.Rows, LU_.Cols, LU_.DataBlock, ipvt_ );

      if( info_ < 0 )
        throw new NMathException( string.Format( "Invalid argument {0} passed to Lapack.",
          -info_ ) );

      // Compute matrix norms
      oneNorm_ = A.OneNorm();
      infNorm_ = A.InfinityNorm();

      // Invalidate cached factors
      P_ = null;
      L_ = null;
      U_ = null;
    }

    /// <summary>  Returns the inverse of a matrix.</summary>
    ///
    public FloatMatrix Inverse()
    {
      int n = LU_.Rows;
      if( LU_.Cols != n )
        throw new MatrixNotSquareException( "Can only invert square matrices. " +
          "Matrix is not square.", n, LU_.Cols );

      if( IsSingular )
        throw new SingularMatrixException( "Cannot invert a singular matrix." );

      // Need to first copy the LU matrix as inverse() overwrites it.
      FloatMatrix LU = (FloatMatrix)LU_.Clone();
      // The kernel turns the copied packed factors into the inverse of A in place, using the same
      // pivots.
      int info = NMathKernel.Kernel.LUInverse( n, LU.DataBlock, LU.Rows, ipvt_ );
      if( info < 0 )
        throw new NMathException( string.Format( "Invalid argument {0} passed to Lapack.", -info ) );

      return LU;
    }

    /// <summary>Solves the system of linear equations A X = B.</summary>
    ///
    public FloatMatrix Solve( FloatMatrix B )
    {
      // Returns a new matrix X with one column per column of B. Only a copy of B is written.
      int n = LU_.Rows;
      if( LU_.Cols != n )
        throw new MatrixNotSquareException( "Can only solve systems with " +
          "square matrix coefficients.", n, LU_.Cols );
      if( IsSingular )
        throw new SingularMatrixException( "Cannot solve with a singular matrix." );

      if( n != B.Rows )
        throw new MismatchedSizeException( "B does not have the same number of rows " +
          "as the LU matrix.", n, B.Rows );

      // Need to first copy B as solve() overwrites it.
      FloatMatrix newB = (FloatMatrix)B.Clone();
      int info = NMathKernel.Kernel.LUSolve( n, newB.Cols, LU_.DataBlock, n, ipvt_, newB.DataBlock, newB.Rows );
      if( info < 0 )
        throw new NMathException( string.Format(
          "Invalid argument {0} passed to Lapack.", -info ) );

      return newB;
    }

    /// <summary>
    /// Wraps b as a one-column matrix and returns that column of the solution.
    /// </summary>
    public FloatVector Solve( FloatVector b )
    {
      FloatMatrix B = new FloatMatrix( b );
      return Solve( B ).Col( 0 );
    }

    public void SolveInPlace( FloatVector b )
    {
      FloatMatrix B = new FloatMatrix( b );
      SolveInPlace( B );
    }

    /// <summary>Solves the system of linear equations A X = B in place.</summary>
    /// <remarks>
    /// <para>
    /// Use <see cref="FloatLUFact.Solve(FloatMatrix)"/> instead of this
    /// function unless you can guarantee that B is compact.
    /// </para>
    /// </remarks>
    public void SolveInPlace( FloatMatrix B )
    {
      int n = LU_.Rows;
      if( LU_.Cols != n )
        throw new MatrixNotSquareException( "Can only solve systems with " +
          "square matrix coefficients.", n, LU_.Cols );
      if( IsSingular )
        throw new SingularMatrixException( "Cannot solve with a singular matrix." );

      if( n != B.Rows )
        throw new MismatchedSizeException( "B does not have the same number of rows " +
          "as the LU matrix.", n, B.Rows );
      // The kernel writes the solution straight into B's data block with leading dimension B.Rows,
      // which fits B's layout only when its storage is compact.
      if( !B.IsCompactStride )
        throw new InvalidArgumentException( "B is not compact.  You must either compact B or use the Solve function." );

      int info = NMathKernel.Kernel.LUSolve( n, B.Cols, LU_.DataBlock, n, ipvt_, B.DataBlock, B.Rows );
      if( info < 0 )
        throw new NMathException( string.Format( "Invalid argument {0} passed to Lapack.", -info ) );
    }

    #endregion LU Functions

    #region Private LU Fields

    private FloatMatrix LU_; // result of factorization
    private FloatMatrix U_;  // Cached Upper Half of LU
    private FloatMatrix P_;  // Cached Permutation Matrix
    private FloatMatrix L_;  // Cached Lower Half of LU

    /// <summary>
    /// Norms of the matrix last passed to Factor, read by ConditionNumber.
    /// </summary>
    private float oneNorm_;
    private float infNorm_;

    /// <summary>
    /// Status from the factorization kernel: zero means success and a positive value means
    /// singular.
    /// </summary>
    private int info_;
    private int[] ipvt_;

    // Private constructor for cloning
    private FloatLUFact()
    {
    }
    #endregion
  }
}
