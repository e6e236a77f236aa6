/*
 * Factors a Hermitian positive definite band matrix with a native kernel and reuses the result to
 * solve systems, invert, and compute the determinant and a condition-number estimate. Factor
 * copies the upper band into a dense (halfBandwidth+1) × n array, passes that array and its
 * leading dimension to the kernel, and keeps the kernel's status in info_. Solve, Inverse,
 * Determinant and ConditionNumber check that status through IsGood before using the array. The
 * one-norm needed by ConditionNumber is computed only when it is requested at factor time, and -1
 * marks it as absent.
 */
using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
/// <include file='Doc/DoubleHermitianPDBandFact.xml' path='NMathDocs/Matrix/DoubleHermitianPDBandFactClass/*' />
  [ Serializable ]
public class DoubleHermitianPDBandFact : ICloneable
{
	#region Constructors

	// default constructor
	internal DoubleHermitianPDBandFact()
	{}

	/// <include file='Doc/DoubleHermitianPDBandFact.xml' path='NMathDocs/Matrix/DoubleHermitianPDBandFactClass/xNew/*' />
	public DoubleHermitianPDBandFact( DoubleHermitianBandMatrix A )
	{
		Factor( A );
	}

	/// <include file='Doc/DoubleHermitianPDBandFact.xml' path='NMathDocs/Matrix/DoubleHermitianPDBandFactClass/xNewET/*' />
	public DoubleHermitianPDBandFact( DoubleHermitianBandMatrix A, 
		bool estimateConditionNumber )
	{
		Factor( A, estimateConditionNumber );
	}
	#endregion

	#region Properties


	/// <include file='Doc/DoubleHermitianPDBandFact.xml' path='NMathDocs/Matrix/Common/_CommonProperties.xml' 
	///          path='NMathDocs/Matrix/Common/RowsProp/*' />  
	public int Rows
	{ 
		// The band array has halfBandwidth+1 rows and n columns, so both Rows and Cols report its
		// column count n.
		get { return luFact_.Cols; }
	}
  
	/// <include file='Doc/DoubleHermitianPDBandFact.xml' path='NMathDocs/Matrix/Common/_CommonProperties.xml' 
	///          path='NMathDocs/Matrix/Common/ColsProp/*' />  
	public int Cols
	{
		get { return luFact_.Cols; }
	}

    /// <include file='Doc/DoubleHermitianPDBandFact.xml' path='NMathDocs/Matrix/DoubleHermitianPDBandFactClass/xHalfBandwidth/*' />
    public int HalfBandwidth
    {
        get { return halfBandwidth_; }
    }


	/// <include file='Doc/DoubleHermitianPDBandFact.xml' path='NMathDocs/Matrix/DoubleHermitianPDBandFactClass/xIsPD/*' />
	public bool IsPositiveDefinite
	{
		get 
		{
			// Factor throws on a negative status, so only a positive status, which also drops the
			// band array, makes this false.
			if ( info_ <= 0 )
				return true;
			return false;
		}
	}

	// synonym for IsPositiveDefinite
	/// <include file='Doc/DoubleHermitianPDBandFact.xml' path='NMathDocs/Matrix/_CommonFileDocs/DecompositionDocs/IsGood/*' />  
	public bool IsGood
	{
		get { return IsPositiveDefinite; }
	}
	#endregion

	#region Factor/Solve/Inverse/Determinant/ConditionNumber

	/// <include file='Doc/DoubleHermitianPDBandFact.xml' path='NMathDocs/Matrix/DoubleHermitianPDBandFactClass/xFactor/*' />
	public void Factor( DoubleHermitianBandMatrix A )
	{
		Factor( A, false );
	}

	/// <include file='Doc/DoubleHermitianPDBandFact.xml' path='NMathDocs/Matrix/DoubleHermitianPDBandFactClass/xSolveMM/*' />
	public DoubleComplexMatrix Solve( DoubleComplexMatrix B )
	{
		if ( ! IsGood )
			throw new SingularMatrixException( 
				NMathStrings.PDDecompositionDoesNotExist );
		if ( luFact_.Cols != B.Rows )
			throw new MismatchedSizeException( NMathStrings.MismatchedMatrixSizes2,
				luFact_.Cols, B.Rows );

		// B is cloned so the kernel writes the solution into the copy and the caller's matrix
		// stays as it was. luFact_.Rows is passed as the band array's leading dimension.
		DoubleComplexMatrix X = (DoubleComplexMatrix)B.Clone();
		if ( NMathKernel.MatrixKernel.SolveFromSymPDBandFact( this.Rows,
			halfBandwidth_, B.Cols,luFact_.DataBlock, luFact_.Rows,
			X.DataBlock, X.Rows ) < 0 )
			throw new NMathException(
				String.Format( NMathStrings.NRSolveSymPDBandError, -info_ ) );
		return X;
	}

	/// <include file='Doc/DoubleHermitianPDBandFact.xml' path='NMathDocs/Matrix/DoubleHermitianPDBandFactClass/xSolveMV/*' />
	public DoubleComplexVector Solve( DoubleComplexVector b )
	{
		// The vector becomes a one-column matrix, and column 0 of the solution is returned.
		DoubleComplexMatrix mb = new DoubleComplexMatrix( b );
		return Solve( mb ).Col( 0 );
	}

	/// <include file='Doc/DoubleHermitianPDBandFact.xml' path='NMathDocs/Matrix/DoubleHermitianPDBandFactClass/xInverse/*' />
	public DoubleComplexMatrix Inverse()
	{
		if ( ! IsGood )
			throw new SingularMatrixException( 
				NMathStrings.PDDecompositionDoesNotExist );

		// Solving against an n × n matrix whose diagonal is set to 1 returns the inverse as a full
		// general matrix, not in band or Hermitian form.
		DoubleComplexMatrix X = new DoubleComplexMatrix( Rows, Cols );
		X.Diagonal().Set( 1 );
		return Solve( X );
	}
    
	/// <include file='Doc/DoubleHermitianPDBandFact.xml' path='NMathDocs/Matrix/DoubleHermitianPDBandFactClass/xDet/*' />
	public DoubleComplex Determinant()
	{
		if ( ! IsGood )
			return 0;

		int count = 0;
		// Factor put the main diagonal in the last row, index halfBandwidth_, so that row holds
		// the factor's diagonal. The determinant is the product of each diagonal entry squared; a
		// diagonal of 2 and 3 gives 4·9 = 36.
		DoubleComplexVector diag = luFact_.Row( halfBandwidth_ );
		DoubleComplex det = 1.0;
		while ( count < diag.Length )
		{
			det *= ( 
				diag[ count ] * diag[ count ] );  //NOTE; conj(A)*A = |A|^2
			count++;
		}
		return det;
	} 

	/// <include file='Doc/DoubleHermitianPDBandFact.xml' path='NMathDocs/Matrix/DoubleHermitianPDBandFactClass/xCondNum/*' />
	public double ConditionNumber()
	{
		if ( ! IsGood )
			return 0;

		// oneNorm_ is -1 unless Factor ran with estimateConditionNumber true, in which case it
		// holds the one-norm of the original A passed to the kernel.
		if ( oneNorm_ < 0 )
			throw new System.NotImplementedException( 
				NMathStrings.ConditionNumberDocsError );

		double rcond = NMathKernel.MatrixKernel.CondNumberFromSymPDBandFact(
			Cols, halfBandwidth_, luFact_.DataBlock, luFact_.Rows, 
			oneNorm_ );
		if ( rcond < 0 )
			throw new NMathException(
				String.Format( NMathStrings.NRGeneralSolveError, -rcond ) );
		return rcond;
	}
	#endregion

  #region Utilities
  /// <include file='Doc/DoubleHermitianPDBandFact.xml' path='NMathDocs/Matrix/Common/_CommonMembers.xml' 
  ///          path='NMathDocs/Matrix/Common/CloneBase/*' />  
  public object Clone()
  {
    // The internal default constructor skips factoring. All four fields are copied, and the band
    // array is cloned when present.
    return new DoubleHermitianPDBandFact()
    {
      luFact_ = luFact_ == null ? null : (DoubleComplexMatrix)luFact_.Clone(),
      halfBandwidth_ = halfBandwidth_,
      oneNorm_ = oneNorm_,
      info_=info_,
    };

  }
  #endregion

	public void Factor( DoubleHermitianBandMatrix A, bool estimateConditionNumber )
	{
		if ( A.Rows != A.Cols )
			throw new MatrixNotSquareException( NMathStrings.SquareExceptionMatrix,
				A.Rows, A.Cols );

		if ( estimateConditionNumber )
			oneNorm_ = MatrixFunctions.OneNorm( A );
		else
			oneNorm_ = -1;

		halfBandwidth_ = A.HalfBandwidth;

		// treat the Bandmatrix as full
		luFact_ = new DoubleComplexMatrix( A.HalfBandwidth + 1, A.Cols );
		Range range = new Range( 0, 0 );
			// set up ranges for successively bigger rows of stuff
		for ( int k = A.HalfBandwidth, i = 0; k >= 0; k-- )
		{
            // k runs from the outermost superdiagonal down to the main diagonal, so row 0 gets
            // band halfBandwidth and the last row gets the diagonal. Each band is right-aligned:
            // with n = 4 and half bandwidth 1, row 0 takes the 3-entry superdiagonal in columns
            // 1..3 and row 1 takes the diagonal in columns 0..3.
            DoubleComplexVector d = A.GetUpperBand( k );
			range.Set( A.Cols-d.Length, Position.End, 1 );
			luFact_.Row( i++ )[ range ] = d;
		}

		// The kernel works on the band array with leading dimension luFact_.Rows. A negative
		// status throws, and a positive status leaves the object reporting not positive definite
		// with no band array kept.
		info_ = NMathKernel.MatrixKernel.SymPDBandFact( A.Rows, 
			halfBandwidth_, luFact_.DataBlock, luFact_.Rows );
		if ( info_ < 0 )
			throw new NMathException(
				String.Format( NMathStrings.NRFactorSymPDError, -info_ ) );
		if ( info_ > 0 ) 
			luFact_ = null;  // unnecessary use of memory
	}

    #region MemberFields
    private const string InfoKey = "Info";
    private const string OneNormKey = "OneNorm";
    private const string LUFactKey = "LUFact";
    private const string HalfBandwidthKey = "HalfBandwidth";
    /// <summary>
    /// The band array: row halfBandwidth_ holds the diagonal, and the rows above hold the
    /// superdiagonals, right-aligned. It is null after a non-positive-definite result.
    /// </summary>
    private DoubleComplexMatrix luFact_;
    private int halfBandwidth_;
    private double oneNorm_;
    /// <summary>
    /// Kernel status from the last Factor call; any value of zero or below counts as positive
    /// definite.
    /// </summary>
    private int info_;
    #endregion

}
}
