using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
    /// <summary>
    /// Represents a quadratic optimization problem with equality constraints.
    /// Example, given H, c, A, and b:
    /// <code>
    /// min 1/2 x^T H x + c^T x
    /// s.t. A x = b
    /// </code>
    /// </summary>
    [Serializable]
    public class EqualityConstrainedQPProblem : ICloneable
    {
        /// <summary>
        /// Constructs an empty <see cref="EqualityConstrainedQPProblem"/>.
        /// </summary>
        public EqualityConstrainedQPProblem()
        {
        }

        /// <summary>
        /// The matrix in the quadratic term of the problem objective.
        /// </summary>
        public DoubleMatrix HessianMatrix { get; set; }

        /// <summary>
        /// The vector in the linear term of the problem objective.
        /// </summary>
        public DoubleVector LinearTerm { get; set; }

        /// <summary>
        /// The constraints matrix.
        /// </summary>
        public DoubleMatrix ConstraintMatrix { get; set; }

        /// <summary>
        /// The constraints vector.
        /// </summary>
        public DoubleVector ConstraintVector { get; set; }

        /// <summary>
        /// Creates a copy of this object.
        /// </summary>
        /// <returns>Copy of this object.</returns>
        public object Clone()
        {
            // Each property is deep-copied only when set; null properties stay null in the copy.
            EqualityConstrainedQPProblem result = new EqualityConstrainedQPProblem();

            if (HessianMatrix != null)
            {
                result.HessianMatrix = (DoubleMatrix) HessianMatrix.Clone();
            }
            if (LinearTerm != null)
            {
                result.LinearTerm = (DoubleVector) LinearTerm.Clone();
            }
            if (ConstraintMatrix != null)
            {
                result.ConstraintMatrix = (DoubleMatrix) ConstraintMatrix.Clone();
            }
            if (ConstraintVector != null)
            {
                result.ConstraintVector = (DoubleVector) ConstraintVector.Clone();
            }
            return result;
        }
    }
}
