/*
 * Factors a packed Hermitian positive definite matrix with a native kernel and uses the factor to
 * solve systems, invert, and compute the determinant and a condition-number estimate. Factor
 * clones A, passes the clone's packed block to the kernel, and keeps the status in info_. The
 * factor therefore stays in the same packed, upper, column-wise layout as DoubleHermitianMatrix.
 * CholeskyFactor wraps that packed vector as an upper-triangular matrix on demand and is reset by
 * each Factor call.
 */
using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
/// <include file='Doc/DoubleHermitianPDFact.xml' path='NMathDocs/Matrix/DoubleHermitianPDFactClass/*' />
  [ Serializable ]
public class DoubleHermitianPDFact : ICloneable
{
	#region Constructors

	// default constructor
	internal DoubleHermitianPDFact()
	{}

	/// <include file='Doc/DoubleHermitianPDFact.xml' path='NMathDocs/Matrix/DoubleHermitianPDFactClass/xNew/*' />
	public DoubleHermitianPDFact( DoubleHermitianMatrix A )
	{
		Factor( A );
	}

	/// <include file='Doc/DoubleHermitianPDFact.xml' path='NMathDocs/Matrix/DoubleHermitianPDFactClass/xNewET/*' />
	public DoubleHermitianPDFact( DoubleHermitianMatrix A, 
		bool estimateConditionNumber )
	{
		Factor( A, estimateConditionNumber );
	}
	#endregion

	#region Properties
	/// <include file='Doc/DoubleHermitianPDFact.xml' path='NMathDocs/Matrix/Common/_CommonProperties.xml' 
	///          path='NMathDocs/Matrix/Common/RowsProp/*' />  
	public int Rows
	{ 
		get { return u_.Rows; }
	}
  
	/// <include file='Doc/DoubleHermitianPDFact.xml' path='NMathDocs/Matrix/Common/_CommonProperties.xml' 
	///          path='NMathDocs/Matrix/Common/ColsProp/*' />  
	public int Cols
	{
		get { return u_.Cols; }
	}

	/// <include file='Doc/DoubleHermitianPDFact.xml' path='NMathDocs/Matrix/DoubleHermitianPDFactClass/xCholesky/*' />
	public DoubleComplexUpperTriMatrix CholeskyFactor
	{
		get { 
			// Built from u_'s packed vector on first access and cached until the next Factor call
			// clears it.
			if ( choleskyFactor_ == null )
				choleskyFactor_ = new DoubleComplexUpperTriMatrix( u_.DataVector );
			return choleskyFactor_;
		}
	}

	/// <include file='Doc/DoubleHermitianPDFact.xml' path='NMathDocs/Matrix/DoubleHermitianPDFactClass/xIsPD/*' />
	public bool IsPositiveDefinite
	{
		get 
		{
			if ( info_ <= 0 )
				return true;
			return false;
		}
	}

	// synonym for IsPositiveDefinite
	/// <include file='Doc/DoubleHermitianPDFact.xml' path='NMathDocs/Matrix/_CommonFileDocs/DecompositionDocs/IsGood/*' />  
	public bool IsGood
	{
		get { return IsPositiveDefinite; }
	}
	#endregion

	#region Factor/Solve/Inverse/Determinant/ConditionNumber

	/// <include file='Doc/DoubleHermitianPDFact.xml' path='NMathDocs/Matrix/DoubleHermitianPDFactClass/xFactor/*' />
	public void Factor( DoubleHermitianMatrix A )
	{
		Factor( A, false );
	}

	/// <include file='Doc/DoubleHermitianPDFact.xml' path='NMathDocs/Matrix/DoubleHermitianPDFactClass/xSolveMM/*' />
	public DoubleComplexMatrix Solve( DoubleComplexMatrix B )
	{
		if ( ! IsGood )
			throw new SingularMatrixException( 
				NMathStrings.PDDecompositionDoesNotExist );
		if ( u_.Rows != B.Rows )
			throw new MismatchedSizeException( NMathStrings.MismatchedMatrixSizes2,
				u_.Rows, B.Rows );

		// The right-hand side is cloned so the kernel writes the solution into the copy. The
		// packed factor block is passed with only the order, without a stride or leading
		// dimension.
		DoubleComplexMatrix X = (DoubleComplexMatrix)B.Clone();
		if ( NMathKernel.MatrixKernel.SolveSymPDFromFact( u_.Rows, B.Cols, 
			u_.DataVector.DataBlock, X.DataBlock, X.Rows ) < 0 )
			throw new NMathException(
				String.Format( NMathStrings.NRSolveSymPDError, -info_ ) );
		return X;
	}

	/// <include file='Doc/DoubleHermitianPDFact.xml' path='NMathDocs/Matrix/DoubleHermitianPDFactClass/xSolveMV/*' />
	public DoubleComplexVector Solve( DoubleComplexVector b )
	{
		DoubleComplexMatrix mb = new DoubleComplexMatrix( b );
		return Solve( mb ).Col( 0 );
	}

	/// <include file='Doc/DoubleHermitianPDFact.xml' path='NMathDocs/Matrix/DoubleHermitianPDFactClass/xInverse/*' />
	public DoubleHermitianMatrix Inverse()
	{
		if ( ! IsGood )
			throw new SingularMatrixException( 
				NMathStrings.PDDecompositionDoesNotExist );

		// A clone of the packed factor is inverted, so u_ stays usable for later solves, and the
		// result keeps the packed Hermitian form. A positive kernel result is reported as a
		// singular matrix and a negative one as a general error.
		DoubleHermitianMatrix X = (DoubleHermitianMatrix)u_.Clone();
		int retval = NMathKernel.MatrixKernel.InverseFromSymPDFact(X.Order, 
			X.DataVector.DataBlock);
		if ( retval > 0 )
			throw new SingularMatrixException( NMathStrings.NIInverseSingular );
		if ( retval < 0 )
			throw new NMathException(
				String.Format( NMathStrings.NRGeneralSolveError, -info_ ) );
		return X;
	}

	/// <include file='Doc/DoubleHermitianPDFact.xml' path='NMathDocs/Matrix/DoubleHermitianPDFactClass/xDet/*' />
	public DoubleComplex Determinant()
	{
		if ( ! IsGood )
			return 0;

		DoubleComplex det = 1.0;
		// u_[i,i] reads the stored diagonal slot directly because row <= col. The determinant is
		// the product of their squares; a diagonal of 1, 2 and 3 gives 1·4·9 = 36.
		for ( int i = 0; i < u_.Order; i++ )
			det *= ( u_[ i, i ] * u_[ i, i ]);  //NOTE: conj(A)*A = |A|^2
		return det;
	}

	/// <include file='Doc/DoubleHermitianPDFact.xml' path='NMathDocs/Matrix/DoubleHermitianPDFactClass/xCondNum/*' />
	public double ConditionNumber()
	{
		if ( ! IsGood )
			return 0;

		// A value of -1 means Factor ran without estimateConditionNumber, so no norm of A is
		// available for the kernel.
		if ( oneNorm_ < 0 )
			throw new System.NotImplementedException( 
				NMathStrings.ConditionNumberDocsError );

		double rcond = NMathKernel.MatrixKernel.CondNumberFromSymPDFact(
			u_.Order,u_.DataVector.DataBlock, oneNorm_ );
		if ( rcond < 0 )
			throw new NMathException(
				String.Format( NMathStrings.NRGeneralSolveError, -rcond ) );
		return rcond;
	}
	#endregion

  #region Utilities
  /// <include file='Doc/DoubleHermitianPDFact.xml' path='NMathDocs/Matrix/Common/_CommonMembers.xml' 
  ///          path='NMathDocs/Matrix/Common/CloneBase/*' />  
  public object Clone()
  {
    // Copies the status and the norm and clones u_ when present. choleskyFactor_ stays null in the
    // copy and is rebuilt on first access.
    return new DoubleHermitianPDFact()
    {
      u_ = u_ == null ? null : (DoubleHermitianMatrix)u_.Clone(),
      oneNorm_ = oneNorm_,
      info_=info_,
    };
  }
  #endregion

	public void Factor( DoubleHermitianMatrix A, bool estimateConditionNumber )
	{
		if ( estimateConditionNumber )
			oneNorm_ = MatrixFunctions.OneNorm( A );
		else
			oneNorm_ = -1;

		// Working on a clone leaves A's own storage alone. The kernel then factors the clone's
		// packed block using the order.
		u_ = (DoubleHermitianMatrix)A.Clone();
    info_ = NMathKernel.MatrixKernel.SymPDFact( u_.Order, 
			u_.DataVector.DataBlock );
		if ( info_ < 0 )
			throw new NMathException(
				String.Format( NMathStrings.NRFactorSymPDError, -info_ ) );
		if ( info_ > 0 )
			u_ = null; // unnecessary use of memory
		// Any cached CholeskyFactor belongs to the previous factorization, so it is dropped here
		// and rebuilt from the new u_ on the next access.
		choleskyFactor_ = null;
	}

    #region MemberFields
    private const string InfoKey = "Info";
    private const string OneNormKey = "OneNorm";
    private const string UKey = "U";
    /// <summary>
    /// The packed factor in DoubleHermitianMatrix layout; null after a non-positive-definite
    /// result.
    /// </summary>
    private DoubleHermitianMatrix u_;
    private DoubleComplexUpperTriMatrix choleskyFactor_;
    private double oneNorm_;
    private int info_;
    #endregion
}
}
