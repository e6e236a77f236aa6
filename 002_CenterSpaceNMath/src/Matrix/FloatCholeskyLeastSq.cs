using System;
using System.Text;
using CenterSpace.NMath.Core;
using ArnoldiSupport;

namespace CenterSpace.NMath.Matrix {

    /// <summary>
    /// Minimizes ||A x - b||2 using Cholesky factorization of A^T A.
    /// </summary>
    [Serializable]
    public class FloatCholeskyLeastSq : ICloneable {

        /// <summary>
        /// Constructs an uninitialized FloatCholeskyLeastSq.
        /// </summary>
        public FloatCholeskyLeastSq() {
            // Empty transpose gives Rows and Cols of 0 until Factor is called; Clone relies on
            // this constructor and then overwrites every field.
            AT_ = new FloatMatrix(0, 0);
            choleskyFact_ = new FloatSymPDFact();
        }


        /// <summary>
        /// Constructs a FloatCholeskyLeastSq for 
        /// minimizing ||A x - b||2.
        /// </summary>
        public FloatCholeskyLeastSq(FloatMatrix A) {
            // Only Factor initializes AT_ and choleskyFact_ on this path.
            Factor(A);
        }

        #region Properties

        /// <summary>
        /// Gets the number of rows of the matrix A.
        /// </summary>
        public int Rows { get { return AT_.Cols; } }

        /// <summary>
        /// Gets the number of columns of the matrix A.
        /// </summary>
        public int Cols { get { return AT_.Rows; } }

        /// <summary>
        /// Gets whether the least squares solver is usable.
        /// </summary>
        public bool IsGood { get { return choleskyFact_.IsGood; } }

        #endregion


        #region Public Methods

        [System.Runtime.Serialization.OnSerializing()]
        public void OnSerializing(System.Runtime.Serialization.StreamingContext ctx) {
            if (soln_ == null)
                soln_ = new FloatVector(0);
        }

        /// <summary>
        /// Factors the matrix A of the sytem A x = b, for minimizing ||A x - b||2.
        /// </summary>
        /// <param name="A">coefficient matrix for A x = b, may be overdetermined or
        /// underdetermined.</param>
        public void Factor(FloatMatrix A) {

            // A^T is kept instead of A: A^T b and A x are both computed from it, so Rows and Cols
            // read its dimensions swapped.
            AT_ = (FloatMatrix) A.Transpose().Clone();
            // A^T A is Cols by Cols and symmetric; for A of 5 by 3 it is 3 by 3. When A has more
            // columns than rows, A^T A is rank deficient.
            FloatSymmetricMatrix ATA = new FloatSymmetricMatrix(NMathFunctions.Product(AT_, A));
            // The factorization of the normal equations A^T A x = A^T b is computed once here and
            // reused by every Solve.
            choleskyFact_ = new FloatSymPDFact(ATA);
        }


        /// <summary>
        /// Solves A x = b, minimizing || A x - b ||2.
        /// </summary>
        /// <param name="b">The right-hand side.</param>
        /// <returns>The solution.</returns>
        /// <exception cref="MismatchedSizeException">
        /// The length of b is not the same as the number of rows in the LU factored
        /// matrix. 
        /// </exception>
		public FloatVector Solve(FloatVector b) {

			// b must have one entry per row of A, which is the column count of AT_.
			if (b.Length != Rows)
				throw new MismatchedSizeException(ResourceLookup.GetString(5620), Rows, Cols, b.Length);

            FloatVector ATb = NMathFunctions.Product(AT_, b);            
            // The solution is stored so that ResidualVector and ResidualNormSqr can refer to the
            // most recent Solve.
            soln_ = choleskyFact_.Solve(ATb);
            return soln_;
		}


        /// <summary>
        /// Computes the residual vector r resulting from the most recently computed
        /// solution, r = A x - b.
        /// </summary>
        /// <param name="b">The right hand side vector, A x = b.</param>
        /// <returns>The residual vector.</returns>
        public FloatVector ResidualVector(FloatVector b) {
            // TransposeProduct of A^T gives A x. Before any Solve, soln_ is the empty vector set
            // by the field initializer.
            return NMathFunctions.TransposeProduct(AT_, soln_) - b;
        }


        /// <summary>
        /// Computes the squared l2 norm of the residual vector r resulting
        /// from the most recently computed solution, 
        /// ||r||^2 = || A x - b ||^ 2.
        /// </summary>
        /// <param name="b">The right hand side vector, A x = b.</param>
        /// <returns>The squared l2 norm.</returns>
        public float ResidualNormSqr(FloatVector b) {
            FloatVector r = ResidualVector(b);
            // The squares are summed in double and narrowed only once at the end.
            double sum = 0;
            for (int i = 0; i < r.Length; i++) {
                sum += r[i] * r[i];
            }
            return (float) sum;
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
            FloatCholeskyLeastSq clone = new FloatCholeskyLeastSq();
            clone.AT_ = (FloatMatrix)AT_.Clone();

            // A zero-length solution gets a fresh empty vector instead of a clone.
            if (soln_.Length > 0)
                clone.soln_ = (FloatVector)soln_.Clone();
            else
                clone.soln_ = new FloatVector(0);

            clone.choleskyFact_ = (FloatSymPDFact)choleskyFact_.Clone();

            return clone;
        }
        
        #endregion


        #region Fields

        // Names for serialization.
        const string solnName_ = "Solution";
		const string atName_ = "ATranspose";
		const string factName_ = "FactName";

		FloatSymPDFact choleskyFact_;
		FloatMatrix AT_;
		FloatVector soln_ = new FloatVector(0);
		#endregion
    }
}
