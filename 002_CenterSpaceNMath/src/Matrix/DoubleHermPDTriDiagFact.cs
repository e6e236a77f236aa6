/*
 * Factors a Hermitian positive-definite tridiagonal matrix by passing copies of its real main
 * diagonal and its subdiagonal to a native kernel, which overwrites them with the factors. Solve,
 * Inverse, Determinant and ConditionNumber read those factored vectors, so Factor must run first,
 * and each checks IsGood, which reads the kernel's info code. A positive info code clears both
 * vectors. The one-norm that ConditionNumber needs is stored only when Factor is asked for it;
 * otherwise -1 marks it as absent.
 */
using System;
using CenterSpace.NMath.Core;
using ArnoldiSupport;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// Tri-diagonal Symmetric Positive Definite (Hermitian Positive Definite) 
  /// factorization of a <see cref="DoubleComplexTriDiagMatrix"/>.
  /// </summary>
  [Serializable]
  public class DoubleHermPDTriDiagFact : ICloneable
  {
    #region Embedded Types

    private const string InfoKey = "Info";
    private const string OneNormKey = "OneNorm";
    private const string DiagonalKey = "Diagonal";
    private const string LowerDiagonalKey = "LowerDiagonal";

    #endregion

    private DoubleVector d_;
    private DoubleComplexVector e_;

    private double oneNorm_;
    private int info_;

    internal
    DoubleHermPDTriDiagFact()
    {;}

    /// <summary>
    /// Construct a HermPDTriDiagFact object and factor the 
    /// Hermitian positive-definite matrix <paramref name="A"/>.
    /// </summary>
    public
    DoubleHermPDTriDiagFact(DoubleComplexTriDiagMatrix A)
    {
      Factor( A );
    }

    /// <summary>
    /// Construct a HermPDTriDiagFact object and factor the 
    /// Hermitian positive-definite matrix <paramref name="A"/>.
    /// </summary>
    /// <param name="A">
    /// DoubleComplexTriDiagMatrix to factor.
    /// </param>
    /// <param name="estimateConditionNumber">
    /// If true, estimate the condition number of <paramref name="A"/>.
    /// </param>
    public
    DoubleHermPDTriDiagFact( DoubleComplexTriDiagMatrix A, bool estimateConditionNumber )
    {
      Factor( A, estimateConditionNumber );
    }

    /// <include file='codedoc/comments.xml' path='comments/rows/*' />
    public int Rows
    {
      get { return d_.Length; }
    }

    /// <include file='codedoc/comments.xml' path='comments/cols/*' />
    public int Cols
    {
      get { return d_.Length; }
    }

    /// <include file='codedoc/comments.xml' path='comments/isDefinite/*' />
    public bool IsPositiveDefinite
    {
      get
      {
        if( info_ <= 0 ) return true;
        return false;
      }
    }

    /// <include file='codedoc/comments.xml' path='comments/isGood/*' />
    public bool IsGood
    {
      get { return IsPositiveDefinite; }
    }

    public void Factor( DoubleComplexTriDiagMatrix A )
    {
      Factor(A, false);
    }

    public DoubleComplexMatrix Solve( DoubleComplexMatrix B )
    {
      if( !IsGood )
      {
        throw new SingularMatrixException( ResourceLookup.GetString(14236) );
      }
      if( d_.Length != B.Rows )
      {
        throw new MismatchedSizeException( ResourceLookup.GetString(3592), d_.Length, B.Rows );
      }
      // The kernel writes the solution into X's storage, so B is cloned to leave the caller's
      // right-hand side unchanged.
      DoubleComplexMatrix X = (DoubleComplexMatrix)B.Clone();
      int errCode = NMathKernel.MatrixKernel.SolveSymPDTriDiagFromFact(
        d_.Length, B.Cols,
        d_.DataBlock,
        e_.DataBlock,
        X.DataBlock, X.Rows );

      if( errCode < 0 )
      {
        throw new NMathException( string.Format( ResourceLookup.GetString(11896),
          -info_ ) );
      }
      return X;
    }

    public DoubleComplexVector Solve( DoubleComplexVector b )
    {
      // The vector becomes a one-column matrix, and column 0 of the result is the solution.
      DoubleComplexMatrix B = new DoubleComplexMatrix( b );
      return Solve( B ).Col( 0 );
    }

    public DoubleComplexMatrix Inverse()
    {
      if( !IsGood )
      {
        throw new SingularMatrixException( ResourceLookup.GetString(12066) );
      }
      DoubleComplexMatrix invA = new DoubleComplexMatrix( Rows, Cols );
      DoubleComplexVector diag = invA.Diagonal().Set( 1.0 );
      return Solve( invA );
    }

    public DoubleComplex Determinant()
    {
      if( !IsGood )
        return 0.0;

      // The determinant is the product of the factored diagonal; for example, d_ = [2, 3] gives 6
      // with a zero imaginary part.
      return new DoubleComplex( NMathFunctions.Product( d_ ) );
    }

    public double ConditionNumber()
    {
      if( !IsGood )
        return 0;
      // A negative norm means Factor ran without estimateConditionNumber, so no estimate is
      // possible.
      if( oneNorm_ < 0 )
      {
        throw new NotImplementedException( ResourceLookup.GetString(8214) );
      }

      double rcond =
       NMathKernel.MatrixKernel.CondNumberFromSymPDTriDiagFact( d_.Length,
       d_.DataBlock, e_.DataBlock,
       oneNorm_ );

      // The kernel reports errors as negative values, and the message shows their magnitude.
      if( rcond < 0 )
      {
        throw new NMathException( string.Format( ResourceLookup.GetString(14481),
          -rcond ) );
      }
      return rcond;
    }

    /// <exclude/>
    public object Clone()
    {
      // The vectors are deep-copied, and after a non-definite factorization they are null and stay
      // null.
      return new DoubleHermPDTriDiagFact()
      {
        d_ = d_ == null ? null : (DoubleVector)d_.Clone(),
        e_ = e_ == null ? null : (DoubleComplexVector)e_.Clone(),
        oneNorm_ = oneNorm_,
        info_ = info_,
      };
    }

    public void Factor( DoubleComplexTriDiagMatrix A, bool estimateConditionNumber )
    {
      if( A.Rows != A.Cols )
      {
        throw new MatrixNotSquareException( ResourceLookup.GetString(8662), A.Rows, A.Cols );
      }
      // The norm is taken from A before factoring, because the kernel only ever sees the copies
      // made below.
      if( estimateConditionNumber )
        oneNorm_ = MatrixFunctions.OneNorm( A );
      else
        oneNorm_ = -1;

      // Only the real part of the diagonal is kept, since the diagonal of a Hermitian matrix is
      // real.
      d_ = NMathFunctions.Real( A.Diagonal() );
      // The kernel overwrites e_ in place, so it works on a clone rather than on A's subdiagonal.
      e_ = (DoubleComplexVector)A.Diagonal( -1 ).Clone();

      info_ = NMathKernel.MatrixKernel.SymPDTriDiagFact( A.Rows,
        d_.DataBlock, e_.DataBlock );

      // A negative info code reports an argument error and throws. A positive code means the
      // matrix is not positive definite, so both vectors are dropped and IsGood turns false.
      if( info_ < 0 )
      {
        throw new NMathException( string.Format( ResourceLookup.GetString(14661),
          -info_ ) );

      }
      else if( info_ > 0 )
      {
        d_ = null;
        e_ = null;
      }
    }
  }
}
