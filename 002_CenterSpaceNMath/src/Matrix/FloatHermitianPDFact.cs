using System;
using CenterSpace.NMath.Core;
using MatrixKernel = CenterSpace.NMath.Core.NMathKernel.MatrixKernel;

namespace CenterSpace.NMath.Matrix
{
	#region Single precision

	/// <summary>
	/// Computes the Hermitian positive definite matrix factorization and solutions
	/// to linear systems of equations, and the inverse and determinant of Hermitian 
	/// positive definite matrices. 
	/// </summary>
	/// <remarks>
	/// <para>
	/// Class <see cref="FloatHermitianPDFact"/> is for use
	/// with single precision, class <see cref="DoubleHermitianPDFact"/> is for
	/// use with double precision.  For example from above, if matrix
	/// <c>A</c> is a
	/// <see cref="FloatHermitianMatrix"/>, one would
	/// instantiate a <see cref="FloatHermitianPDFact"/> object, not
	/// a <see cref="DoubleHermitianPDFact"/> object.
	/// </para>
	/// <para>
	/// An Hermitian matrix <strong>A</strong> is said to be <i>positive definite</i>
	/// (let's abbreviate that <i>PD</i>) if for any vector
	/// <strong>x</strong>  the matrix-vector product quantity
	/// <strong>x</strong><sup>*</sup><b>Ax</b> =
	/// <strong>x</strong><sup>T</sup><b>A</b><sup>-1</sup><strong>x</strong>
	/// &gt;
	/// 0 (where the star superscript denotes the conjugate transpose).
	/// </para>
	/// <para>
	/// The algorithm used to compute the Hermitian positive definite matrix
	/// factorization is the Cholesky decomposition.  The Cholesky decomposition
	/// is numerically stable, and it requires half the memory and operations
	/// compared to LU decomposition.
	/// </para>
	/// <para>
	/// <see cref="FloatHermitianPDFact(FloatHermitianMatrix)"/>
	/// and
	/// <see cref="FloatHermitianPDFact(FloatHermitianMatrix, bool)"/>
	/// call <see cref="Factor(FloatHermitianMatrix)"/> and
	/// <see cref="Factor(FloatHermitianMatrix, bool)"/> which factor the
	/// matrix and store the LU factorization and pivot array.  In some situations
	/// one may want to create a <see cref="FloatHermitianPDFact"/> object and then
	/// later factor the matrix with <see cref="Factor(FloatHermitianMatrix)"/> or
	/// <see cref="Factor(FloatHermitianMatrix, bool)"/>.  In this case the
	/// matrix is stored and factored by LAPACK with no other impact.  In
	/// particular, the original matrix is not retained, so it is not changed
	/// when <see cref="Factor(FloatHermitianMatrix)"/> and
	/// <see cref="Factor(FloatHermitianMatrix,bool)"/> are called.
	/// </para>
	/// </remarks>
	/// <seealso cref="FloatHermitianMatrix">FloatHermitianMatrix</seealso>
	/// <seealso cref="FloatHermitianPDFact">FloatHermitianPDFact</seealso>
	/// <seealso cref="FloatHermitianPDBandFact">FloatHermitianPDBandFact</seealso>
    [Serializable]
    public class FloatHermitianPDFact : ICloneable
	{
		// for serialization

		private const string kInfo = "Info";
		private const string kOneNorm = "OneNorm";
		private const string kU = "U";


		#region Fields

		/// <summary>
		/// This field holds the Cholesky factor in packed upper storage, overwritten in place by
		/// the kernel. It is null after a failed factorization.
		/// </summary>
		private FloatHermitianMatrix u_;
		/// <summary>
		/// This is a lazily built view over u_'s data. Factor resets it so that it never wraps a
		/// stale factor.
		/// </summary>
		private FloatComplexUpperTriMatrix choleskyFactor_;
		private float oneNorm_;							// Holder: Cholesky factorization norm estimate
		private int info_;								// Status

		#endregion

		#region Constructors and destructor

		internal FloatHermitianPDFact()
		{}

		/// <summary>
		/// Construct a <see cref="FloatHermitianPDFact"/> from a Hermitian matrix.
		/// </summary>
		public FloatHermitianPDFact(FloatHermitianMatrix A)
		{
			Factor( A );
		}

		/// <summary>
		/// Construct a <see cref="FloatHermitianPDFact"/> from a Hermitian matrix.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This constructor allows you to specify whether to estimate the
		/// condition number after the call to the factorization method.  The
		/// estimate of the condition number is based on the <i>1-norm</i> of the
		/// matrix and the norm of its inverse.  Setting 
		/// <paramref name="estimateConditionNumber"/> to <c>true</c> means
		/// that you can subsequently obtain the estimated condition number for
		/// the matrix without an expensive computation after the call to the
		/// factorization method.
		/// </para>
		/// <para>
		/// Whatever you pass in here, you can always use the factorization
		/// object's <see cref="Factor(FloatHermitianMatrix,bool)"/> method to force 
		/// the estimate after the factorization.
		/// </para>
		/// </remarks>
		public FloatHermitianPDFact(FloatHermitianMatrix A,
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
			get { return u_.Rows; }
		}

		/// <summary>
		/// Number of columns in the factored matrix.
		/// </summary>
		public int Cols
		{
			get { return u_.Cols; }
		}

		/// <summary>
		/// <see cref="FloatHermitianPDFact"/> as an <see cref="FloatComplexUpperTriMatrix"/>.
		/// </summary>
		public FloatComplexUpperTriMatrix CholeskyFactor
		{
			get
			{
				// The view is created on first use. It shares u_'s vector rather than copying it.
				if (choleskyFactor_ == null)
				{
					FloatComplexVector vec = u_.DataVector;
					choleskyFactor_ = new FloatComplexUpperTriMatrix( vec );
				}

				return choleskyFactor_;
			}
		}

		/// <summary>
		/// A <see cref="FloatHermitianMatrix"/> is positive definite if
		/// <strong>x</strong> <sup>T</sup><strong>Ax</strong> &gt; 0 for any
		/// non-zero vectors <strong>x</strong>.
		///
		/// Returns <c>true</c> if the matrix is positive definite,
		/// otherwise <c>false</c>.
		/// </summary>
		public bool IsPositiveDefinite
		{
			get
			{
				if (info_ <= 0)
					return true;
				else
					return false;
			}
		}

		/// <summary>
		/// Synonym for <see cref="IsPositiveDefinite"/>.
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
		/// Compute the Hermitian positive definite matrix factorization.
		/// </summary>
		public void Factor(FloatHermitianMatrix A)
		{
			Factor(A, false);
		}

		//---------------------------------------------------------------------
		// Matrix system solutions
		//---------------------------------------------------------------------

		/// <summary>
		/// Solve the matrix system using the positive definite matrix
		/// factorization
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
			// The row count of B must match the order of the factored matrix.
			if (u_.Rows != B.Rows)
			{
				throw new MismatchedSizeException(
					SR.GetString("MatrixAndRightHandSidesMustHaveTheSameNumberOfRowsGotAre"),
					u_.Rows, B.Rows);
			}

			// The kernel solves in place, so B is cloned to leave the caller's matrix unchanged.
			FloatComplexMatrix X = (FloatComplexMatrix) B.Clone();
			int status = MatrixKernel.SolveSymPDFromFact(
				u_.Rows, B.Cols, u_.DataVector.DataBlock, X.DataBlock, X.Rows);

			if (status < 0)
			{
				throw new NMathException(
					String.Format( SR.GetString(
						"GotErrorInCLapackLaSyTrs"), -info_ ));
			}

			return X;
		}
 
		/// <summary>
		/// Solve the matrix system using the Hermitian positive definite matrix factorization.
		/// </summary>
		/// <param name="b">Right-hand side.</param>
		/// <returns>
		/// Solution of the linear system.
		/// </returns>
		/// <exception cref="SingularMatrixException">
		///  If the matrix that was factored is not (numerically) positive
		///  definite.
		/// </exception>
		public FloatComplexVector Solve(FloatComplexVector b)
		{
            FloatComplexMatrix B = new FloatComplexMatrix(b);
			return Solve(B).Col(0);
		}
 
		//---------------------------------------------------------------------
		// Inverse
		//---------------------------------------------------------------------

		/// <summary>
		/// Inverse of the Hermitian positive definite matrix.
		/// </summary>
		/// <returns>An Hermitian positive definite matrix containing the inverse.</returns>
		/// <exception cref="SingularMatrixException">
		///  If the matrix that was factored is not (numerically) positive definite.
		/// </exception>
		public FloatHermitianMatrix Inverse()
		{
			if (!IsGood)
			{
				throw new SingularMatrixException(
					SR.GetString("CannotComputeInverseNotGood"));
			}

			// The inverse is computed in place, so it works on a clone and keeps the factor usable
			// for later solves.
			FloatHermitianMatrix inverse = (FloatHermitianMatrix) u_.Clone();
			int status = MatrixKernel.InverseFromSymPDFact(inverse.Order,
				inverse.DataVector.DataBlock);

			// A positive status means the factor has a zero diagonal element, so no inverse
			// exists.
			if (status > 0)
			{
				throw new SingularMatrixException(
					SR.GetString("SingularMatrixIn") );
			}

			if (status < 0)
			{
				throw new NMathException(
					String.Format( SR.GetString(
						"GotErrorInCLapackLaSptri"), -info_ ));
			}

			return inverse;
		}
 
		//---------------------------------------------------------------------
		// Determinant
		//---------------------------------------------------------------------

		/// <summary>
		/// The determinant of the Hermitian positive definite matrix.
		/// </summary>
		/// <returns>Determinant of the matrix.</returns>
		public FloatComplex Determinant()
		{
			if (!IsGood)
			{
				// A failed factorization reports a determinant of 0 instead of throwing.
				return 0;
			}

			FloatComplex det = 1;
			// The determinant is taken from the diagonal of the stored factor.
			for (int i = 0; i < u_.Order; i++)
			{
				det *= u_[i, i] * u_[i, i];
			}

			return det;
		}
		
		/// <summary>
		/// Computes the condition number of an Hermitian positive definite matrix.
		/// </summary>
		/// <remarks>
		/// <para>
		/// If the <see cref="Factor(FloatHermitianMatrix, bool)"/> method has 
		/// previously been called with <c>estimateConditionNumber</c> set to
		/// <c>true</c>, this method estimates the condition number of the Hermitian
		/// positive definite matrix
		/// <strong>A</strong> by estimating the \a k<sub>1</sub>(<strong>A</strong>) norm.  
		/// (An \a l<sub>1</sub> estimate is as good as an \a l<sub>2</sub> estimate because of the 
		/// fundamental inequalities:  \a l<sub>2</sub> &le; \a l<sub>1</sub> &le; 
		/// <i>n</i>\a l<sub>2</sub> and 
		/// <i>n</i><sup>-1</sup>\a l<sub>1</sub> &le; \a l<sub>2</sub> &le; 
		/// <i>n</i><sup>-1</sup>\a l<sub>1</sub>).  
		/// </para>
		/// <para>
		/// Note that LINPACK's condition number estimation is not reported.  
		/// (Its intended use was for determining if the matrix was singular.)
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
				return 0;
			}

			// A negative norm is the -1 marker set when no estimate was requested.
			if (oneNorm_ < 0)
			{
				throw new System.NotImplementedException(SR.GetString("NoConditionNumberEstimateWhenCreatingFloatHermitianFact"));
			}
            
			float level = MatrixKernel.CondNumberFromSymPDFact(u_.Order,
				u_.DataVector.DataBlock, oneNorm_ );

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
		/// Returns a copy of this <see cref="FloatHermitianPDFact"/>
		/// </summary>
		public object Clone()
		{
			// Only the factor is cloned. The cached Cholesky view is left null and rebuilt on
			// demand from the new copy.
			return new FloatHermitianPDFact()
				   {
					   u_       = u_ == null ? null : (FloatHermitianMatrix) u_.Clone(),
					   oneNorm_ = oneNorm_,
					   info_   = info_
				   };
		}

		#endregion

		/// <summary>
		/// Compute the factorization.
		/// </summary>
		/// <remarks>
		/// Call this method to (re)factor using an already constructed 
		/// <see cref="FloatHermitianPDFact(FloatHermitianMatrix, bool)"/>
		/// object, or instead set 
		/// <paramref name="estimateConditionNumber"/> to <c>true</c> in the
		/// constructor in order to get an accurate estimate of the condition number
		/// when you call <see cref="ConditionNumber()"/>.
		/// </remarks>
		public void Factor(FloatHermitianMatrix A, bool estimateConditionNumber)
		{
			// The norm must be taken from A before factoring, because u_ will hold the factor and
			// no longer hold A.
			if (estimateConditionNumber)
			{
				oneNorm_ = MatrixFunctions.OneNorm(A);
			}
			else
			{
				oneNorm_ = -1;
			}

			// A is cloned because the kernel overwrites its input with the factor. The caller's
			// matrix is left unchanged.
			u_ = (FloatHermitianMatrix) A.Clone();
			info_ = MatrixKernel.SymPDFact(u_.Order, u_.DataVector.DataBlock);
			// A negative info_ is an argument error raised as an exception. A positive info_ only
			// marks a matrix that is not positive definite.
			if (info_ < 0)
			{
				throw new NMathException(
					String.Format(
						SR.GetString(
							"GotErrorInCLapackLaPotrfCholeskyRegular"),
						-info_));
			}

			if (info_ > 0)
			{
				// The partial factor is dropped. IsGood is false from here on, so Solve and
				// Inverse throw before using u_.
				u_ = null;
			}
			// The cache is reset on every factorization so that CholeskyFactor never returns a
			// view of an earlier factor.
			choleskyFactor_ = null;
		}
	}

	#endregion
}
