using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
    /// <summary>
    /// Defines a constrained least squares problem.
    /// </summary>
    public class ConstrainedLeastSquaresProblem : LinearConstrainedProblem, ICloneable
    {
        /// <summary>
        /// Constructs a <see cref="ConstrainedLeastSquaresProblem"/>.
        /// </summary>
        public ConstrainedLeastSquaresProblem()
        {
        }


        /// <summary>
        /// Constructs a <see cref="ConstrainedLeastSquaresProblem"/>.
        /// </summary>
        /// <param name="A">The matrix in the least squares objective.</param>
        /// <param name="b">The vector in the least squares objective.</param>
        public ConstrainedLeastSquaresProblem(DoubleMatrix A, DoubleVector b)
        {
            // Sizes are checked only in this constructor. Setting the properties directly skips
            // the check, and the Solve methods check them again.
            if (A.Rows != b.Length)
            {
                throw new MismatchedSizeException("The number of rows of A is " + A.Rows + " but the length of b is " + b.Length + ".");
            }

            DesignMatrix = A;
            RightHandSide = b;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="other">Object to copy.</param>
        private ConstrainedLeastSquaresProblem(ConstrainedLeastSquaresProblem other) : base(other)
        {
            // The matrix and vector are cloned so edits to the copy do not change the original;
            // the base copy constructor handles the bounds and constraints.
            DesignMatrix = other.DesignMatrix == null ? null : (DoubleMatrix) other.DesignMatrix.Clone();
            RightHandSide = other.RightHandSide == null ? null : (DoubleVector)other.RightHandSide.Clone();
        }

        /// <summary>
        /// The matrix in the least squares objective.
        /// </summary>
        public DoubleMatrix DesignMatrix { get; set; }

        /// <summary>
        /// The vector in the least squares objective.
        /// </summary>
        public DoubleVector RightHandSide { get; set; }

        /// <summary>
        /// Gets the number of problem variables.
        /// </summary>
        public override int NumVariables
        {
            // Reports zero variables until A is set, which is why CheckVariableIndex rejects any
            // index before then.
            get { return DesignMatrix != null ? DesignMatrix.Cols : 0; }
        }

        /// <summary>
        /// Checks if variable index is valid.
        /// </summary>
        /// <param name="variableIndex">Variable index</param>
        protected override void CheckVariableIndex(int variableIndex)
        {
            // Check that A has been set.
            if (DesignMatrix == null)
            {
                throw new NMathException("A needs to be set before variable bounds can be added");
            }

            // Check for valid variable index.
            int numVariables = NumVariables;
            // Valid indices run from 0 to A.Cols - 1.
            if (variableIndex < 0 || variableIndex >= numVariables)
            {
                throw new InvalidArgumentException(variableIndex + " is not a valid variable index");
            }
        }

        /// <summary>
        /// Creates a copy of this object.
        /// </summary>
        /// <returns>Copy of this object.</returns>
        public object Clone()
        {
            return new ConstrainedLeastSquaresProblem(this);
        }
    }
}
