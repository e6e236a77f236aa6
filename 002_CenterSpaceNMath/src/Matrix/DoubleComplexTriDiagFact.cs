/*
 * Holds an LU factorization with partial pivoting of a square complex tridiagonal matrix and uses
 * it to solve systems, form the inverse and estimate condition numbers. Factor copies the matrix's
 * sub, main and first super diagonals plus a workspace for a second superdiagonal. A native kernel
 * then writes the factors into these four vectors and fills the pivot array. The kernel status
 * kept in info_ governs later calls: a positive value marks the matrix singular and drops the
 * bands, after which Solve and Inverse throw and ConditionNumber returns zero. Norms for condition
 * estimates are only taken when Factor is asked for them.
 */
using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// DoubleComplex tridiagonal matrix LU factorization with partial pivoting.
  /// </summary>
  [Serializable]
  public class DoubleComplexTriDiagFact : ICloneable
  {
    #region Constructors

    /// <summary>
    /// Leaves every field unset; Clone fills them in directly.
    /// </summary>
    internal DoubleComplexTriDiagFact()
    {
    }

    /// <include file='doc-includes/TriDiagFact.xml'
    /// path='class[@name="DoubleComplexTriDiagFact"]/constructor[@name="DoubleComplexTriDiagMatrix" and arg[@name="estimateConditionNumber"]]/*'
    /// />
    public DoubleComplexTriDiagFact( DoubleComplexTriDiagMatrix A, bool estimateConditionNumber )
    {
      // Factoring happens at once, so a constructed object has either been factored or has thrown.
      Factor( A, estimateConditionNumber );
    }

    /// <include file='doc-includes/TriDiagFact.xml'
    /// path='class[@name="DoubleComplexTriDiagFact"]/constructor[@name="DoubleComplexTriDiagMatrix" and not(arg[@name="estimateConditionNumber"])]/*'
    /// />
    public DoubleComplexTriDiagFact( DoubleComplexTriDiagMatrix A )
    {
      Factor( A );
    }

    #endregion

    #region Properties

    /// <include file='doc-includes/TriDiagFact.xml'
    /// path='class[@name="DoubleComplexTriDiagFact"]/property[@name="Rows"]/*' />
    public int Rows
    {
      // Rows and Cols both come from the pivot array, one entry per row, because only square
      // matrices get factored. It is kept after a singular factorization, unlike the bands.
      get{ return ipvt_.Length; }
    }

    /// <include file='doc-includes/TriDiagFact.xml'
    /// path='class[@name="DoubleComplexTriDiagFact"]/property[@name="Cols"]/*' />
    public int Cols
    {
      get{ return ipvt_.Length; }
    }

    /// <include file='doc-includes/TriDiagFact.xml'
    /// path='class[@name="DoubleComplexTriDiagFact"]/property[@name="IsSingular"]/*' />
    public bool IsSingular
    {
      // A positive kernel status marks singularity; a negative one makes Factor throw instead.
      get{ return( info_ > 0 ? true : false ); }
    }

    /// <include file='doc-includes/TriDiagFact.xml'
    /// path='class[@name="DoubleComplexTriDiagFact"]/property[@name="IsGood"]/*' />
    public bool IsGood
    {
      get{ return !IsSingular; }
    }

    #endregion


    #region Factoring and solving

    /// <include file='doc-includes/TriDiagFact.xml'
    /// path='class[@name="DoubleComplexTriDiagFact"]/method[@name="Factor" and arg[@name="A"] and not(arg[@name="estimateConditionNumber"])]/*' />
    public void Factor( DoubleComplexTriDiagMatrix A )
    {
      // Skips the norm computation, so a later ConditionNumber call on this factorization throws.
      Factor( A, false );
    }

    /// <include file='doc-includes/TriDiagFact.xml'
    /// path='class[@name="DoubleComplexTriDiagFact"]/method[@name="Solve" and arg[@name="B"]]/*' />
    public DoubleComplexMatrix Solve( DoubleComplexMatrix B )
    {
      if( IsSingular )
      {
        throw new SingularMatrixException( "Cannot solve with singular matrix." );
      }

      // d_ holds one entry per row of the factored matrix, so B needs exactly that many rows; any
      // number of columns is solved in one call.
      if( d_.Length != B.Rows )
      {
        throw new MismatchedSizeException(
          "Matrix dimensions must be consistent for solver.",
          d_.Length, B.Rows );
      }


      // Clone because SolveTriDiagFromLUFact is in-place.
      DoubleComplexMatrix X = (DoubleComplexMatrix) B.Clone();
      // The kernel takes n, the number of right-hand sides, the four factor bands, the pivots, and
      // X with its row count as leading dimension.
      int ret = NMathKernel.MatrixKernel.SolveTriDiagFromLUFact(
        d_.Length, B.Cols, dl_.DataBlock, d_.DataBlock, du_.DataBlock,
        du2_.DataBlock, ipvt_, X.DataBlock, X.Rows );
      if( ret < 0 )
      {
        throw new NMathException(
          string.Format(
            "Parameter {0} had an illegal value.",
            -info_ ) );
      }

      return X;
    }

    /// <include file='doc-includes/TriDiagFact.xml'
    /// path='class[@name="DoubleComplexTriDiagFact"]/method[@name="Solve" and arg[@name="b"]]/*' />
    public DoubleComplexVector Solve( DoubleComplexVector b )
    {
      // Wraps the vector in a matrix so the matrix Solve does the checks and the kernel call; the
      // first column of that result is the solution.
      DoubleComplexMatrix B = new DoubleComplexMatrix( b );
      return Solve( B ).Col( 0 );
    }

    /// <include file='doc-includes/TriDiagFact.xml'
    /// path='class[@name="DoubleComplexTriDiagFact"]/method[@name="Inverse"]/*' />
    public DoubleComplexMatrix Inverse()
    {
      if( IsSingular )
      {
        throw new SingularMatrixException( "Cannot invert singular matrix." );
      }

      // Setting the diagonal of a new Rows×Cols matrix to one gives the identity, and solving
      // against it yields the inverse as a dense matrix.
      DoubleComplexMatrix B = new DoubleComplexMatrix( Rows, Cols );
      DoubleComplexVector diag = B.Diagonal();
      diag.Set( 1.0 );
      return Solve( B );
    }

    #endregion

    #region Condition numbers

    /// <include file='doc-includes/TriDiagFact.xml'
    /// path='class[@name="DoubleComplexTriDiagFact"]/method[@name="ConditionNumber"]/*' />
    public double ConditionNumber()
    {
      return ConditionNumber( NormType.OneNorm );
    }

    /// <include file='doc-includes/TriDiagFact.xml'
    /// path='class[@name="DoubleComplexTriDiagFact"]/method[@name="ConditionNumber" and arg[@name="norm"]]/*' />
    public double ConditionNumber( NormType norm )
    {
      // A singular factorization has no bands left to estimate from, so zero is reported instead
      // of throwing.
      if( IsSingular ) { return 0.0; }

      char normType;
      double matrixNorm;
      switch( norm )
      {
      case NormType.OneNorm:
        matrixNorm = oneNorm_;
        // '1' or 'I' selects the norm in the kernel call, matched to the norm that was stored at
        // factor time.
        normType = '1';
        break;
      case NormType.InfinityNorm:
        matrixNorm = infNorm_;
        normType = 'I';
        break;
      default:
        throw new InvalidArgumentException(
          "Norm type must be OneNorm or InfinityNorm." );
      }

      // LU factorization was not created on matrix with norm set.
      if( matrixNorm < 0.0 )
      {
        throw new NotImplementedException(
          "Condition numbers are unavailable without a matrix norm." );
      }

      // The kernel's estimate is returned unchanged; a negative result instead names the bad
      // parameter, for example -4 gives "Parameter 4".
      double rcond = NMathKernel.MatrixKernel.CondNumberFromTriDiagLU(
       normType, d_.Length, dl_.DataBlock, d_.DataBlock, du_.DataBlock,
       du2_.DataBlock, ipvt_, matrixNorm );
      if( rcond < 0.0 )
      {
        throw new NMathException(
          string.Format(
            "Parameter {0} had an illegal value.",
            -rcond ) );
      }

      return rcond;
    }

    #endregion

    #region Cloneable and ICloneable Members

    /// <include file='doc-includes/TriDiagFact.xml'
    /// path='class[@name="DoubleComplexTriDiagFact"]/method[@name="Clone"]/*' />
    public object Clone()
    {
      // Singular factorizations carry null bands, so each vector is cloned only when present;
      // pivots, norms and status are copied so the copy answers the same way.
      DoubleComplexTriDiagFact copy = new DoubleComplexTriDiagFact();

      copy.d_ = d_ == null ? null : (DoubleComplexVector) d_.Clone();
      copy.dl_ = dl_ == null ? null : (DoubleComplexVector) dl_.Clone();
      copy.du_ = du_ == null ? null : (DoubleComplexVector) du_.Clone();
      copy.du2_ = du2_ == null ? null : (DoubleComplexVector) du2_.Clone();
      copy.ipvt_ = new int[ipvt_.Length];
      Array.Copy( ipvt_, copy.ipvt_, ipvt_.Length );

      copy.oneNorm_ = oneNorm_;
      copy.infNorm_ = infNorm_;
      copy.info_ = info_;

      return copy;
    }

    #endregion

    #region Implementation

    /// <include file='doc-includes/TriDiagFact.xml'
    /// path='class[@name="DoubleComplexTriDiagFact"]/method[@name="Factor" and arg[@name="A"] and arg[@name="estimateConditionNumber"]]/*' />
    public void Factor( DoubleComplexTriDiagMatrix A, bool
      estimateConditionNumber )
    {
      // A non-square matrix is rejected before any field changes, so an earlier factorization held
      // by this object stays intact.
      if( A.Rows != A.Cols )
      {
        throw new MatrixNotSquareException(
          "Can only compute LU factorization for square matrices.",
          A.Rows, A.Cols );
      }

      if( estimateConditionNumber )
      {
        oneNorm_ = MatrixFunctions.OneNorm( A );
        infNorm_ = MatrixFunctions.InfinityNorm( A );
      }
      else
      {
        // -1 is the marker ConditionNumber checks for to know no norm was taken.
        oneNorm_ = -1.0;
        infNorm_ = -1.0;
      }

      // Each band is cloned because the kernel writes the factors into these arrays, and A's own
      // storage must not change.
      dl_ = (DoubleComplexVector) A.Diagonal( -1 ).Clone();
      d_ = (DoubleComplexVector) A.Diagonal().Clone();
      du_ = (DoubleComplexVector) A.Diagonal( 1 ).Clone();
      // For k = 2 the tridiagonal matrix returns a fresh vector of length n - 2 rather than stored
      // data; it gives room for the extra superdiagonal that row interchanges create. For n = 5 it
      // has 3 entries.
      du2_ = (DoubleComplexVector) A.Diagonal( 2 ).Clone();
      ipvt_ = new int[A.Rows];
      // Status zero means success, a negative value flags an illegal argument and a positive value
      // means the matrix is singular.
      info_ = NMathKernel.MatrixKernel.TriDiagLUFact( A.Rows, dl_.DataBlock,
        d_.DataBlock, du_.DataBlock, du2_.DataBlock, ipvt_ );
      if( info_ < 0 )
      {
        throw new NMathException(
          string.Format(
          "Parameter {0} had an illegal value.",
          -info_ ) );
      }
      else if( info_ > 0 )
      {
        // Not a problem, but can't use in future.
        dl_ = null;
        // The pivot array and status are kept, so Rows, Cols and IsSingular still answer.
        d_ = null;
        du_ = null;
        du2_ = null;
      }
    }
    #endregion

    #region Fields

    /// <summary>
    /// Factor output: d_ is the main band, dl_ the band below it, du_ and du2_ the first and second
    /// bands above; all are null after a singular factorization.
    /// </summary>
    DoubleComplexVector d_;
    DoubleComplexVector dl_;
    DoubleComplexVector du_;
    DoubleComplexVector du2_;

    /// <summary>
    /// Norms of the original matrix, or -1 when Factor was not asked for them.
    /// </summary>
    double oneNorm_;
    double infNorm_;

    /// <summary>
    /// Kernel status from the last Factor call.
    /// </summary>
    int info_;
    /// <summary>
    /// Pivot indices from the kernel, one per row.
    /// </summary>
    int[] ipvt_;

    #endregion

    #region Serialization

    const string pivotsTag_ = "Pivots";
    const string infoTag_ = "Info";
    const string oneNormTag_ = "OneNorm";
    const string infinityNormTag_ = "InfNorm";
    const string diagonalTag_ = "Diagonal";
    const string lowerDiagonalTag_ = "LowerDiagonal";
    const string firstUpperDiagonalTag_ = "FirstUpperDiagonal";
    const string secondUpperDiagonalTag_ = "SecondUpperDiagonal";

    #endregion

  }
}
