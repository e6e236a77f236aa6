using System;
using System.Diagnostics.CodeAnalysis;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
    /// <summary>
    /// Specifies the type of a constraint.
    /// </summary>
    public enum ConstraintType
    {
        /// <summary>
        /// An inequality constraint, greater than or equal to.
        /// </summary>
        GreaterThanOrEqualTo,
        /// <summary>
        /// An equality constraint.
        /// </summary>
        EqualTo
    }

    /// <summary>
    /// Minimization of of a vector in N variables used during nonlinear least squares.
    /// </summary>
    public interface INonlinearLeastSqMinimizer : ICloneable
    {
        /// <summary>
        /// Find the minimum of a nonlinear least squares and return the locatin of the minimum.
        /// </summary>
        /// <param name="f">The vector function to minimnize.</param>
        /// <param name="x0">The starting location.</param>
        /// <returns>The location of the minimum.</returns>
        DoubleVector Minimize( DoubleMultiVariableFunction f, DoubleVector x0 );

        /// <summary>
        /// Sets tolerance used to determine termination criteria.
        /// </summary>
        /// <param name="tolerance">The tolerance must be positive and should generally 
        /// not be less than the square root of the nmahcine precision or the square
        /// root of Double.Epsilon</param>
        void SetAllTolerances( double tolerance );

        /// <summary>
        /// The final residual
        /// </summary>
        double FinalResidual { get; }

        /// <summary>
        /// The inital residual
        /// </summary>
        double InitialResidual { get; }

        /// <summary>
        /// Number of iterations undergone.
        /// </summary>
        int Iterations { get; }

        /// <summary>
        /// Gets or sets the maximum number of iterations.
        /// </summary>
        int MaxIterations { get; set; }

        /// <summary>
        /// Returns true if the number of iterations performed exceeded the maximum.
        /// </summary>
        bool MaxIterationsMet { get; }
    }

    /// <summary>
    /// Bounded minimization of a vector in N variables used during nonlinear least squares.
    /// </summary>
    public interface IBoundedNonlinearLeastSqMinimizer : INonlinearLeastSqMinimizer
    {
        /// <summary>
        /// Minimizes a function subject to lower and upper bounds on its variables.
        /// </summary>
        /// <param name="f">Function to minimize.</param>
        /// <param name="x0">Starting location for search.</param>
        /// <param name="lowerBounds">Lower bounds of the vector to minimize.</param>
        /// <param name="upperBounds">Upper bounds of the vector to minimize.</param>
        /// <returns>DoubleVector that minimizes the function.</returns>
        DoubleVector Minimize( DoubleMultiVariableFunction f,
            DoubleVector x0, DoubleVector lowerBounds, DoubleVector upperBounds );
    }    
}
