using System;
using CenterSpace.NMath.Core;
using MatrixKernel = CenterSpace.NMath.Core.NMathKernel.MatrixKernel;

namespace CenterSpace.NMath.Matrix
{
	#region Single precision

	/// <summary>
	/// Computes the Hermitian positive definite banded matrix factorization and
	/// solutions to linear systems of equations, and the determinant and
	/// inverse of Hermitian positive definite banded matrices. 
	/// </summary>
	/// <remarks>
	/// <para>
	/// Class <see cref="FloatHermitianPDBandFact"/> is for use with
	/// single precision, class <see cref="DoubleHermitianPDBandFact"/> is for
	/// use with double precision.
	/// </para>
	/// </remarks>
	/// <see cref="FloatHermitianPDBandFact"/>
	[Serializable]
	public class FloatHermitianPDBandFact : ICloneable
	{
        // For serialization

		private const string kInfo = "Info";
		private const string kOneNorm = "OneNorm";
		private const string kLUFact = "LUFact";
		private const string kHalfBandwidth = "HalfBandwidth";

		#region Fields

		/// <summary>
		/// This field holds the band in LAPACK upper band storage: HalfBandwidth + 1 rows by n
		/// columns. The factor overwrites it. It is null after a failed factorization.
		/// </summary>
		private FloatComplexMatrix luFact_;
		private int halfBandwidth_;
		/// <summary>
		/// A value of -1 marks that no norm was computed, so ConditionNumber must throw.
		/// </summary>
		private float oneNorm_;
		private int info_;

		#endregion

		#region Constructors

		internal FloatHermitianPDBandFact()
		{}

		/// <summary>
		///  Construct an <see cref="FloatHermitianPDBandFact"/> from a banded matrix.
		/// </summary>
		/// <remarks>
		/// <para>
		/// <see cref="FloatHermitianPDBandFact(FloatHermitianBandMatrix)"/>
		/// and
		/// <see cref="FloatHermitianPDBandFact(FloatHermitianBandMatrix, bool)"/>
		/// call <see cref="Factor(FloatHermitianBandMatrix)"/> and
		/// <see cref="Factor(FloatHermitianBandMatrix, bool)"/> which factor the
		/// matrix and store the LU factorization and pivot array.  In some situations
		/// one may want to create a <see cref="FloatHermitianPDBandFact"/> object and then
		/// later factor the matrix with <see cref="Factor(FloatHermitianBandMatrix)"/> or
		/// <see cref="Factor(FloatHermitianBandMatrix, bool)"/>.  In this case the
		/// matrix is stored and factored by LAPACK with no other impact.  In
		/// particular, the original matrix is not retained, so it is not changed
		/// when <see cref="Factor(FloatHermitianBandMatrix)"/> and
		/// <see cref="Factor(FloatHermitianBandMatrix,bool)"/> are called.
		/// </para>
		/// </remarks>
		public FloatHermitianPDBandFact(FloatHermitianBandMatrix A)
		{
			Factor( A );
		}

		/// <summary>
		///  Construct an <see cref="FloatHermitianPDBandFact"/> from a banded matrix.
		/// </summary>
		/// <remarks>
		/// <para>
		/// <see cref="FloatHermitianPDBandFact(FloatHermitianBandMatrix)"/>
		/// and
		/// <see cref="FloatHermitianPDBandFact(FloatHermitianBandMatrix, bool)"/>
		/// call <see cref="Factor(FloatHermitianBandMatrix)"/> and
		/// <see cref="Factor(FloatHermitianBandMatrix, bool)"/> which factor the
		/// matrix and store the LU factorization and pivot array.  In some situations
		/// one may want to create a <see cref="FloatHermitianPDBandFact"/> object and then
		/// later factor the matrix with <see cref="Factor(FloatHermitianBandMatrix)"/> or
		/// <see cref="Factor(FloatHermitianBandMatrix, bool)"/>.  In this case the
		/// matrix is stored and factored by LAPACK with no other impact.  In
		/// particular, the original matrix is not retained, so it is not changed
		/// when <see cref="Factor(FloatHermitianBandMatrix)"/> and
		/// <see cref="Factor(FloatHermitianBandMatrix,bool)"/> are called.
		/// </para>
		/// </remarks>
		public FloatHermitianPDBandFact(FloatHermitianBandMatrix A,
			bool estimateConditionNumber)
		{
			Factor( A, estimateConditionNumber );
		}

		#endregion

		#region Properties

		/// <summary>
		/// Number of rows in the factored matrix.
		/// </summary>
		public int Rows
		{
			get { return luFact_.Cols; }
		}

		/// <summary>
		/// Number of columns in the factored matrix.
		/// </summary>
		public int Cols
		{
			get { return luFact_.Cols; }
		}

		/// <summary>
		///  The matrix half bandwidth.
		/// </summary>
		public int HalfBandwidth
		{
			get { return halfBandwidth_; }
		}

		///<summary>
		/// A <see cref="FloatHermitianBandMatrix"/> is positive definite if
		/// <strong>x</strong> <sup>T</sup><strong>Ax</strong> &gt; 0 for any
		/// non-zero vectors <strong>x</strong>.
		///
		/// Returns <c>true</c> if the matrix is positive definite,
		/// otherwise <c>false</c>.
		///</summary>
		public bool IsPositiveDefinite
		{
			get
			{
				// info_ is positive only when LAPACK found a leading minor that is not positive
				// definite. Zero means success.
				if (info_ <= 0)
					return true;
				else
					return false;
			}
		}

		/// <summary>
		///  Synonym for <see cref="IsPositiveDefinite"/>.
		/// </summary>
		public bool IsGood
		{
			get
			{
				return IsPositiveDefinite;
			}
		}

		#endregion

		//---------------------------------------------------------------------
		// Computation
		//---------------------------------------------------------------------

		/// <summary>
		/// Compute the Hermitian positive definite banded matrix factorization.
		/// </summary>
		public void Factor(FloatHermitianBandMatrix A)
		{
			Factor(A, false);
		}


		//---------------------------------------------------------------------
		// Matrix system solutions
		//---------------------------------------------------------------------

		/// <summary>
		/// Solve the matrix system using the Hermitian positive definite banded
		/// marix factorization
		/// </summary>
		/// <param name="B">Columns are right-hand sides.</param>
		/// <returns>
		/// Solution of the linear system(s). 
		/// </returns>
		/// <exception cref="SingularMatrixException">
		///  If the matrix that was factored is not (numerically) positive
		///  definite.
		/// </exception>
		public FloatComplexMatrix Solve(FloatComplexMatrix B)
		{
			if (!IsGood)
			{
				throw new SingularMatrixException(
					SR.GetString("CannotSolveNotGood") );
			}
			if (luFact_.Cols != B.Rows)
			{
				throw new MismatchedSizeException(
					SR.GetString("MatrixAndRightHandSidesMustHaveTheSameNumberOfRowsGotAre"),
					luFact_.Cols, B.Rows);
			}

			// The kernel overwrites the right-hand sides in place, so B is cloned to leave the
			// caller's matrix unchanged.
			FloatComplexMatrix X = (FloatComplexMatrix) B.Clone();
			int status = MatrixKernel.SolveFromSymPDBandFact(Rows, halfBandwidth_,
				B.Cols, luFact_.DataBlock, luFact_.Rows,
				X.DataBlock, X.Rows);

			if (status < 0)
			{
				throw new NMathException(
					String.Format( SR.GetString(
						"GotErrorInCLapackLaSolveBand"), -info_ ));
			}

			return X;
		}
 
		/// <summary>
		/// Solve the matrix system using the Hermitian positive definite banded
		/// matrix factorization.
		/// </summary>
		/// <param name="b">Right-hand side.</param>
		/// <returns>
		/// Solution of the linear system.
		/// </returns>
		/// <exception cref="SingularMatrixException">
		///  If the matrix that was factored is not (numerically) positive definite.
		/// </exception>
		public FloatComplexVector Solve(FloatComplexVector b)
		{
            // The vector becomes a single-column matrix, and column 0 of the solution is returned.
            FloatComplexMatrix B = new FloatComplexMatrix(b);
			return Solve(B).Col(0);
		}
 
		//---------------------------------------------------------------------
		// Inverse
		//---------------------------------------------------------------------

		/// <summary>
		/// Inverse of the Hermitian positive definite banded matrix.
		/// </summary>
		/// <returns>An Hermitian positive definite (full, not banded) matrix containing
		///  the inverse.</returns>
		/// <exception cref="SingularMatrixException">
		///  If the matrix that was factored is not (numerically) positive definite.
		/// </exception>
		public FloatComplexMatrix Inverse()
		{
			if (!IsGood)
			{
				throw new SingularMatrixException(
					SR.GetString("CannotComputeInverseNotGood") );
			}

			// Solving against the identity gives the inverse column by column. The result is a
			// full matrix, not banded.
			FloatComplexMatrix B = new FloatComplexMatrix(Rows, Cols);
			B.Diagonal().Set((FloatComplex)1);
			return Solve(B);
		}
 
		//---------------------------------------------------------------------
		// Determinant
		//---------------------------------------------------------------------

		/// <summary>
		/// The determinant of the Hermitian positive definite banded matrix.
		/// </summary>
		/// <returns>Determinant of the matrix.</returns>
		public FloatComplex Determinant()
		{
			if (!IsGood)
			{
				// No factor exists when the matrix is not positive definite, so the determinant is
				// reported as 0 instead of throwing.
				return 0;
			}

			// A = L*D*L^* => Det(A) = Det(L*D*L^*) = Det(L)*Det(D)*Det(L^*)
			//                       = 1 * Det(D) * 1

			FloatComplexVector diag = luFact_.Row(halfBandwidth_);

			FloatComplex det = 1;
			for(int i=0; i<diag.Length; i++)
				det *= diag[i] * diag[i];
			return det;
		}

		/// <summary>
		/// Computes the condition number of an Hermitian positive definite banded matrix.
		/// </summary>
		/// <remarks>
		/// <para>
		/// If the <see cref="Factor(FloatHermitianBandMatrix, bool)"/> method has  
		/// previously been called with <c>estimateConditionNumber</c> set to
		/// <c>true</c>, this method estimates the condition number of the Hermitian 
		/// positive definite banded matrix
		/// <strong>A</strong> by estimating the \a k<sub>1</sub>(<strong>A</strong>) norm.  
		/// (An \a l<sub>1</sub> estimate is as good as an \a l<sub>2</sub> estimate because of the 
		/// fundamental inequalities:  \a l<sub>2</sub> &le; \a l<sub>1</sub> &le;  
		/// <i>n</i>\a l<sub>2</sub> and 
		/// <i>n</i><sup>-1</sup>\a l<sub>1</sub> &le; \a l<sub>2</sub> &le; 
		/// <i>n</i><sup>-1</sup>\a l<sub>1</sub>).  Note that LINPACK's condition
		/// number estimation is not reported (its intended use was for determining
		/// if the matrix was singular).
		/// </para>
		/// <para>
		/// On the other hand, if <c>Factor(A)</c> was called with <c>estimateConditionNumber</c>
		/// set to <c>false</c>, then no estimate is possible, and the method will
		/// throw an exception.
		/// Opposingly, calling <c>Factor(A)</c> with <paramref name="estimateConditionNumber"/>
		/// set to <c>true</c> ensures that <c>ConditionNumber()</c> method will at least
		/// provide an estimate.
		/// </para>
		/// </remarks>
		/// <returns>The estimated condition number.</returns>
		/// <exception cref="System.NotImplementedException">
		/// Condition number estimate not available because method <c>Factor</c> would not compute it.
		/// </exception>
		public float ConditionNumber()
		{
			if (!IsGood)
			{
				// Like Determinant, a matrix that is not positive definite reports 0 and does not
				// throw.
				return 0;
			}

			// -1 marks a factorization done without estimateConditionNumber.
			if (oneNorm_ < 0)
			{
				throw new System.NotImplementedException(SR.GetString("NoConditionNumberEstimateWhenCreatingFloatHermitianBandFact"));
			}
            
			float level = MatrixKernel.CondNumberFromSymPDBandFact(Cols, halfBandwidth_,
				luFact_.DataBlock, luFact_.Rows,
				oneNorm_);

			if (level < 0)
				throw new NMathException(
					String.Format(
						SR.GetString(
							"GotErrorInCLapackLaSyCon"),
						-level));

			return level;
		}

		#region Clone

		/// <summary>
		/// Returns a copy of this <see cref="FloatHermitianPDBandFact"/>
		/// </summary>
		public object Clone()
		{
			// The factor is cloned so that refactoring either copy leaves the other unchanged.
			return new FloatHermitianPDBandFact()
				   {
					   luFact_       = luFact_ == null ? null : (FloatComplexMatrix) luFact_.Clone(),
					   halfBandwidth_ = halfBandwidth_,
					   oneNorm_      = oneNorm_,
					   info_         = info_
				   };
		}

		#endregion


		/// <summary>
		/// Compute the factorization.
		/// </summary>
		/// <remarks>
		/// Call this method to (re)factor using an already constructed 
		/// <see cref="FloatHermitianPDBandFact"/> 
		/// object, or instead set 
		/// <paramref name="estimateConditionNumber"/> to <c>true</c> in the
		/// constructor in order to get an accurate estimate of the condition number
		/// when you call <see cref="ConditionNumber()"/>.
		/// </remarks>
		/// <see cref="FloatHermitianPDBandFact(FloatHermitianBandMatrix, bool)"/>
		public void Factor(FloatHermitianBandMatrix A, bool estimateConditionNumber)
		{
			if (A.Rows != A.Cols)
			{
				throw new MatrixNotSquareException(
					SR.GetString("MatrixNotSquareFactoringColumnsCFloatHermitianBandFactorization"), A.Rows, A.Cols );
			}

			// The 1-norm must be taken from A before factoring, because the factor no longer holds
			// A's values.
			if (estimateConditionNumber)
			{
				oneNorm_ = MatrixFunctions.OneNorm(A);
			}
			else
			{
				oneNorm_ = -1;
			}

			halfBandwidth_ = A.HalfBandwidth;
			// One row is used per diagonal, from the outermost superdiagonal to the main diagonal.
			luFact_ = new FloatComplexMatrix(A.HalfBandwidth+1, A.Cols);
			Range r = new Range(0, 0);
			int j;
			int luFactRow = 0;
			// Superdiagonal j goes to row HalfBandwidth - j, right-aligned so that it ends in the
			// last column. For example, with half bandwidth 1 and n = 3, row 0 holds the first
			// superdiagonal in columns 1..2, and row 1 holds the diagonal in columns 0..2.
			for(j=A.HalfBandwidth; j>=0; j--)
			{
				FloatComplexVector diagVector = A.ExtractDiagonalVector(j);
				r.Set( A.Cols - diagVector.Length,
					Position.End,
					1);
				luFact_.Row(luFactRow)[r] = diagVector;
				luFactRow++;
			}

			info_ = MatrixKernel.SymPDBandFact(A.Rows, halfBandwidth_,
				luFact_.DataBlock, luFact_.Rows);
			// A negative info_ means an illegal argument was passed to LAPACK, so it is raised as
			// an error. A positive info_ only marks a matrix that is not positive definite.
			if (info_ < 0)
			{
				throw new NMathException(
					String.Format(
						SR.GetString(
							"GotErrorInCLapackLaPotrfCholeskyBand"),
						-info_));
			}

			if (info_ > 0)
			{
				// The partial factor is discarded. IsGood is then false, so Solve and Inverse
				// throw before touching it.
				luFact_ = null;
			}
		}

	}

	#endregion
}
