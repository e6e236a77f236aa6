using System;

namespace CenterSpace.NMath.Analysis
{
    /// <summary>
    /// Represents lower and upper bounds on a variable.
    /// </summary>
    [Serializable]
    public class VariableBounds : ICloneable
    {
        /// <summary>
        /// Constructs a <see cref="VariableBounds"/>.
        /// </summary>
        /// <param name="varId">The ID of the variable that the bounds apply to.</param>
        /// <param name="lb">The lower bound.</param>
        /// <param name="ub">The upper bound.</param>
        /// <param name="tol">The tolerance the solver will use when trying to
        /// satisfy the bounds.  The default behavior is to use
        /// <see cref="Constraint.DEFAULT_TOLERANCE"/>.</param>
        public VariableBounds(int varId, double lb, double ub, double tol = Constraint.DEFAULT_TOLERANCE)
        {
            // The bounds are stored as given. The order of lb and ub and the sign of the tolerance
            // are not checked here, unlike Constraint.Tolerance.
            VariableId = varId;
            LowerBound = lb;
            UpperBound = ub;
            Tolerance = tol;
        }

        /// <summary>
        /// The lower bound.
        /// </summary>
        public double LowerBound { get; set; }

        /// <summary>
        /// The upper bound.
        /// </summary>
        public double UpperBound { get; set; }

        /// <summary>
        /// The tolerance on the bounds.
        /// </summary>
        public double Tolerance { get; set; }

        /// <summary>
        /// The ID of the variable that the bounds apply to.
        /// </summary>
        public int VariableId;


        /// <summary>
        /// Returns a string that represents the bounds.
        /// </summary>
        /// <returns>A string that represents the bounds.</returns>
        public override string ToString()
        {
            // Shows both the symbolic form and the numbers, for example "lb <= x2 <= ub (0 <= x2
            // <= 5)".
            return string.Format("lb <= x{0} <= ub ({1} <= x{0} <= {2})", VariableId, LowerBound, UpperBound);
        }

        /// <summary>
        /// Creates a copy of this object.
        /// </summary>
        /// <returns>Copy of this object.</returns>
        public object Clone()
        {
            return new VariableBounds(VariableId, LowerBound, UpperBound, Tolerance);
        }
    }
}
