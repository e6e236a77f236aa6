using System;
using CenterSpace.NMath.Core;
using ArnoldiSupport;

namespace CenterSpace.NMath.Matrix {
    /// <summary>
    /// A platform-independent LU factorization of a complex band matrix.
    /// </summary>
    [Serializable]
    public class FloatComplexBandFact : ICloneable {

        /// <summary>
        /// Constructs an uninitialized FloatComplexBandFact.
        /// </summary>
        internal FloatComplexBandFact() {
        }
                
        /// <summary>
        /// Computes the factorization of a band matrix. 
        /// </summary>
        /// <param name="A">Band matrix to factor.</param>
        /// <param name="estimateConditionNumber">If true, compute the information necessary to
        /// provide an estimate of the condition number of the original matrix, using either
        /// <see cref="ConditionNumber()"/> or <see cref="ConditionNumber(NormType)"/>.</param>
		public FloatComplexBandFact(FloatComplexBandMatrix A, bool estimateConditionNumber) {
			// When estimateConditionNumber is false, ConditionNumber later throws
			// NotImplementedException.
			Factor(A, estimateConditionNumber);
		}


        /// <summary>
        /// Computes the factorization of a band matrix. 
        /// </summary>
        /// <param name="A">Band matrix to factor.</param>
        public FloatComplexBandFact(FloatComplexBandMatrix A) {
            Factor(A);
        }

        #region Properties

        /// <summary>
        /// Gets the number of rows of the factored matrix.
        /// </summary>
        public int Rows { get { return rows_; } }

        /// <summary>
        /// Gets the number of columns of the factored matrix.
        /// </summary>
        public int Cols { get { return rows_; } }

        /// <summary>
        /// Gets the lower bandwidth of the factored matrix. The lower bandwidth
        /// is the number of non-zero subdiagonals, so a matrix with bandwidth 1
        /// is tridiagonal.
        /// </summary>
        public int LowerBandwidth { get { return lowerBandwidth_; } }

        /// <summary>
        /// Gets the upper bandwidth of the factored matrix. The upper bandwidth
        /// is the number of non-zero superdiagonals, so a matrix with bandwidth 1
        /// is tridiagonal.
        /// </summary>
        public int UpperBandwidth { get { return upperBandwidth_; } }

        /// <summary>
        /// Gets whether the factored matrix is singular.
        /// </summary>
        public bool IsSingular {
            get {
                // A positive info_ comes from the band factorization kernel and marks a singular
                // factor; luFact_ is null in that case.
                if (info_ > 0)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Gets whether the LU factorization is complete and correct.
        /// </summary>
        public bool IsGood {
            get {
                return !IsSingular;
            }
        }

        #endregion


        #region Public Methods
        /// <summary>
        /// An in-place LU factorization of a band matrix. The resulting matrix
        /// store the LU factorization. The lower triangular matrix L has an implicit
        /// unit diagonal consisting of 1s.
        /// </summary>
        /// <param name="A">Matrix to factor.</param>
        public void Factor(FloatComplexBandMatrix A) {
            Factor(A, false);
        } // Factor()


        /// <summary>
        /// Solves A x = b, where A is a previously LU factored FloatComplexBandMatrix.
        /// </summary>
        /// <param name="B">The right-hand-side.</param>
        public FloatComplexMatrix Solve(FloatComplexMatrix B) {
            if ( IsSingular)
                throw new SingularMatrixException(ResourceLookup.GetString(3503));
            // B must have one row per column of the factored matrix.
            if (luFact_.Cols != B.Rows)
                throw new MismatchedSizeException(ResourceLookup.GetString(3592), luFact_.Cols, B.Rows);

			// The kernel overwrites its right-hand side with the solution, so B is cloned first
			// and left unchanged.
			FloatComplexMatrix X = (FloatComplexMatrix)B.Clone();

			char trans = 'N';

			// The factor and pivots from Factor are passed with leading dimension luFact_.Rows,
			// which is 2*kl+ku+1, and 'N' solves with A itself, not its transpose.
			int ret = NMathKernel.MatrixKernel.SolveFromBandFact
				(trans, Rows, lowerBandwidth_, upperBandwidth_,
                 B.Cols, luFact_.DataBlock, luFact_.Rows,
				 ipvt_, X.DataBlock, X.Rows);

			if (ret < 0)
				throw new NMathException(String.Format(ResourceLookup.GetString(3617), -info_));

			return X;
		}


        /// <summary>
        /// Solves A x = b, where A is a previously LU factored FloatComplexBandMatrix.
        /// </summary>
        /// <param name="b">The right-hand-side.</param>
		public FloatComplexVector Solve(FloatComplexVector b) {
			// The vector becomes a one-column matrix, and the single column of the result is
			// returned.
			FloatComplexMatrix X = new FloatComplexMatrix(b);
			return Solve(X).Col(0);
        }


        /// <summary>
        /// Computes the inverse of an LU factored matrix.
        /// </summary>
        /// <returns>The inverse.</returns>
        public FloatComplexMatrix Inverse() {
			if (IsSingular)
				throw new SingularMatrixException(ResourceLookup.GetString(3771));

			FloatComplexMatrix I = new FloatComplexMatrix(Rows, Cols);
			FloatComplexVector diag = I.Diagonal().Set(1);

			return Solve(I);
        }


        public FloatComplex Determinant() {
            if (IsSingular)
                return 0;

            // Each pivot that differs from its own row is one interchange, which flips the sign.
            int sign = 1;
            for (int i = 0; i < ipvt_.Length; i++)
                if (i != ipvt_[i])
                    sign = -sign;

            // Row kl + ku of the band storage holds the diagonal of U.
            return sign * NMathFunctions.Product(luFact_.Row(lowerBandwidth_ + upperBandwidth_));
        }


        /// <summary>
        /// Estimates the 1 norm (maximum column sum) condition number of an LU factored 
        /// square matrix. The factorization must have been created with the additional
        /// information necessary for condition number calculation. 
        /// </summary>
        /// <returns>The estimated condition number.</returns>
        /// <seealso cref="FloatComplexBandFact.FloatComplexBandFact(FloatComplexBandMatrix,bool)"/>
        public float ConditionNumber() {
            return ConditionNumber(NormType.OneNorm);
        }


        /// <summary>
        /// Estimates the condition number of an LU factored square matrix, given the original
        /// matrix norm. The factorization must have been created with the additional information
        /// necessary for condition number calculation.
        /// </summary>
        /// <param name="norm">Norm used in computing the condition number.</param>
        /// <returns>The estimated condition number.</returns>
        /// <seealso cref="FloatComplexBandFact.FloatComplexBandFact(FloatComplexBandMatrix,bool)"/>
        public float ConditionNumber(NormType norm) {
            // A singular factor returns 0 rather than throwing.
            if (IsSingular)
                return 0.0f;

            char normType;
            float originalNorm;
            switch (norm) {
                case NormType.OneNorm:
                    originalNorm = oneNorm_;
                    normType = '1';
                    break;
                case NormType.InfinityNorm:
                    originalNorm = infNorm_;
                    normType = 'I';
                    break;
                default:
                    throw new InvalidArgumentException(ResourceLookup.GetString(16732));
            }

            // A negative norm is the -1 sentinel from Factor, which means the norms were never
            // precomputed.
            if (originalNorm < 0)
                throw new NotImplementedException(ResourceLookup.GetString(3955));

            float result = NMathKernel.MatrixKernel.CondNumberFromBandFact
                (normType, Rows, lowerBandwidth_, upperBandwidth_, luFact_.DataBlock, luFact_.Rows, ipvt_, originalNorm);

            // A negative kernel result is reported as an error whose code is its negation.
            if (result < 0.0f)
                throw new NMathException
                    (String.Format(ResourceLookup.GetString(4239), -result));
            return result;
        }

        
        /// <summary>
        /// Creates a deep copy of this object.
        /// </summary>
        /// <returns>A copy of this object.</returns>
        /// <remarks>
        /// The returned type is an object. You will have to coerce the type to
        /// something more usable to use most methods.
        /// </remarks>
        public object Clone() {
            FloatComplexBandFact result = new FloatComplexBandFact();

            // luFact_ is null after a singular factorization, so it is copied only when present.
            result.luFact_ = luFact_ == null ? null : (FloatComplexMatrix) luFact_.Clone();
            result.rows_ = rows_;
            result.upperBandwidth_ = upperBandwidth_;
            result.lowerBandwidth_ = lowerBandwidth_;
            // ipvt_ is only ever set by Factor, so this line assumes Factor has run.
            result.ipvt_ = new int[ipvt_.Length];
            Array.Copy(ipvt_, result.ipvt_, ipvt_.Length);

            result.oneNorm_ = oneNorm_;
            result.infNorm_ = infNorm_;
            result.info_ = info_;
            return result;
        }

		// in-place band LU factorization
		public void Factor(FloatComplexBandMatrix A, bool estimateConditionNumber) {

			if (A.Rows != A.Cols) 
				throw new MatrixNotSquareException(ResourceLookup.GetString(4403), A.Rows, A.Cols);

            // We precompute matrix norms if we also compute the condition number.
            if (estimateConditionNumber) {
                oneNorm_ = MatrixFunctions.OneNorm(A);
                infNorm_ = MatrixFunctions.InfinityNorm(A);
            } else {
                // -1 marks that no norms are available; ConditionNumber tests for a negative
                // value.
                oneNorm_ = -1.0f;
                infNorm_ = -1.0f;
            }

			upperBandwidth_ = A.UpperBandwidth;
			lowerBandwidth_ = A.LowerBandwidth;
			rows_ = A.Rows;

			ipvt_ = new int[A.Rows];

			// create matrix to hold LU factorization, with 2 * A.LowerBandwidth extra
			// rows at top for in-place factorization
			luFact_ = new FloatComplexMatrix((2 * A.LowerBandwidth + A.UpperBandwidth + 1), A.Cols);

			Range span = new Range(0,0);

			// fill first n - ku rows of luFact_ with upper diagonals of A starting with
			// the topmost diagonal
			int i;
            // The top kl rows are left zero for the fill-in; the superdiagonals start at row kl.
            int j = A.LowerBandwidth;
			// Superdiagonal i lands in row kl+ku-i, so the highest diagonal comes first. It is
			// right-aligned because its first element belongs to column i.
			for (i = A.UpperBandwidth; i >= 1; i--) {
				FloatComplexVector diag = A.Diagonal(i);
				// A length-(n-i) diagonal covers columns i through n-1, for example n=5, i=2 gives
				// columns 2 to 4.
				span.Set(A.Cols - diag.Length, Position.End, 1);
				luFact_.Row(j)[span] = diag;
				j++;
			}

			// fill next rows of luFact_ with lower diagonals of A
			for (i = 0; i >= -A.LowerBandwidth; i--) {
				FloatComplexVector diag = A.Diagonal(i);
				span.Set(0, diag.Length - 1, 1);
				luFact_.Row(j)[span] = diag;
				j++;
			}

			// On return, info_ is 0 on success, negative for an invalid argument and positive for
			// an exactly zero pivot.
			info_ = NMathKernel.MatrixKernel.BandedFact(A.Rows, A.Cols, lowerBandwidth_, upperBandwidth_,
              luFact_.DataBlock, luFact_.Rows, ipvt_);

			if (info_ < 0)
				throw new NMathException(String.Format(ResourceLookup.GetString(4446), -info_));
			else if (info_ > 0)
                luFact_ = null;  // Indicates that this factorization is incomplete.
		}
        #endregion


        #region Fields
        // Names for serialization.
        const string pivotsName_ = "Pivots";
        const string infoName_ = "Info";
        const string oneNormName_ = "OneNorm";
        const string infNormName_ = "InfNorm";
        const string luFactName_ = "LUFact";
		const string rowsName_ = "Rows";
		const string upperBandwidthName_ = "UpperBandwidth";
		const string lowerBandwidthName_ = "LowerBandwidth";
        FloatComplexMatrix luFact_;
        int rows_;
        int upperBandwidth_;
        int lowerBandwidth_;
        float oneNorm_;
        float infNorm_;
        int info_;
        int[] ipvt_;
		#endregion
    }
}
