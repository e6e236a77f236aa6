using System;
using System.Collections.Generic;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
  #region IActiveSetQPSolver

  /// <summary>
  /// An abstract base class for active-set quadratic programming solvers.
  /// </summary>
  /// <remarks>
  /// <para>
  /// Derived classes implement active-set algorithms for solving quadratic programming
  /// problems.  The algorithm signals its final result with an <see cref="AlgorithmStatus"/>.
  /// </para>
  /// </remarks>
  public abstract class IActiveSetQPSolver
  {
    #region AlgorithmStatus

    /// <summary>
    /// An enumeration to represent the possible termination reasons of an <see cref="IActiveSetQPSolver"/> object.
    /// </summary>
    public enum AlgorithmStatus
    {
      /// <summary>
      /// The algorithm found a solution that satesfies its convergence criteria.
      /// </summary>
      ConvergedToSolution,

      /// <summary>
      /// The algorithm could not find a feasible starting point within MaximumIterations.
      /// </summary>
      FailedToFindFeasibleStartPoint,

      /// <summary>
      /// The algorithm did not find a solution within MaximumIterations.
      /// </summary>
      MaximumIterationsExceeded,

      /// <summary>
      /// The algorithm exceeded the maximum amount of seconds via <see cref="IActiveSetQPSolver.MaxSeconds"/>.
      /// </summary>
      MaximumTimeExceeded,

      /// <summary>
      /// The solver exited prematurely due to an exception in user code.
      /// </summary>
      UnexpectedException
    }
    #endregion

    #region Solver Properties and Methods

    /// <summary>
    /// Gets the set of indices contained in the active set at the final iteration.
    /// </summary>
    /// <value>The active set.</value>
    /// <remarks>
    /// <para>
    /// The active set is the set of indices for active constraints.  An inequality constraint is said to be active 
    /// at the current point x if a(i) x - b(i) = 0, where a(i) is the ith row of the constraint matrix, and b(i) is
    /// the ith element of the right-hand-side constraint vector.
    /// </para>
    /// </remarks>
    public abstract IList<int> ActiveSet { get;}

    /// <summary>
    /// Gets the number of iterations the algorithm performed.
    /// </summary>
    /// <value>The number of iterations.</value>
    public abstract int Iterations { get;}

    /// <summary>
    /// Gets the Lagrange multiplier vector for the optimal solution.
    /// </summary>
    /// <value>The Lagrange multiplier.</value>
    /// <remarks>
    /// <para>
    /// Lagrange multiplier vectors come from the dual space, and as a rule 
    /// convey shadow price information about the constraints, that is, how
    /// much the objective is decreased per unit increase in the right hand 
    /// side of the constraint.  For equality constraints, the sign 
    /// convention is such that for the constraint
    /// <m>
    /// Ax = b 
    /// </m>
    /// the Lagrange multiplier <m>y</m>, shows the rate of
    /// decrease in the objective per unit increase in b.  For inequality
    /// constraints, the sign convention is such that for the constraint
    /// <m>
    /// Ax ≥ b 
    /// </m>
    /// the Lagrange multiplier <m>y</m>, shows the rate of
    /// decrease in the objective per unit decrease in b.
    /// </para>
    /// <para>
    /// Underlying solver implementations may provide multipliers for 
    /// constraints differently.  Some pad the returned Jagrange multiplier
    /// vector to have one element for each constraint with zero in positions
    /// representing non-active constraints.
    /// </para>
    /// </remarks>
    public abstract NMath.Core.DoubleVector LagrangeMultiplier { get;}

    /// <summary>
    /// Gets or sets the maximum number of iterations the algorithm should perform.
    /// </summary>
    /// <value>The maximum iterations.</value>
    /// <remarks>
    /// <para>
    /// The maximum number of iterations for the default values is <c>1000</c>.
    /// </para>
    /// </remarks>
    public abstract int MaxIterations { get; set;}

    /// <summary>
    /// Gets or sets the maximum number of seconds an algorithm is allowed to run.
    /// </summary>
    /// <value>The maximum allowed time in seconds.</value>
    /// <remarks>
    /// <para>
    /// MaxSeconds is always an estimate, and is never to be relied on for
    /// accuracy.
    /// </para>
    /// </remarks>
    public abstract double MaxSeconds { get; set;}

    /// <summary>
    /// The optimal value of the function being minimized.
    /// </summary>
    /// <value>The optimal objective function value.</value>
    public abstract double OptimalObjectiveFunctionValue { get;}

    /// <summary>
    /// Gets the computed optimal values.
    /// </summary>
    /// <value>The optimal parameter.</value>
    public abstract NMath.Core.DoubleVector OptimalX { get;}

    /// <summary>
    /// Gets the outcome of the last call to <see cref="Solve(QuadraticProgrammingProblem)" />.
    /// </summary>
    /// <value>The algorithm status.</value>
    public abstract AlgorithmStatus Status { get;}
    #endregion

    #region Interface

    /// <summary>
    /// Solves the specified problem.
    /// </summary>
    /// <param name="problem">The problem.</param>
    /// <returns><c>true</c> if successful, otherwise <c>false</c>.</returns>
    /// <remarks>
    /// <para>
    /// If the solver fails to find an unconstrained feasible starting point for the
    /// underlying optimization, then the solver automatically moves onto <c>Phase 1</c> of
    /// the optimization.  This phase attempts to find a feasible solution to the
    /// problem, and may not be successful.
    /// </para>
    /// <para>
    /// <c>False</c> means that the algorithm has exited due to one or more of the
    /// following reasons:
    /// * The minimum was located, but fails convergence tests.
    /// * The <see cref="MaxIterations">maximum iterations</see> was exceeded.
    /// * The optimization failed to reach its target via <see cref="MaxSeconds"/>.
    /// * An unexpected internal error has occurred.
    /// </para>
    /// <para>
    /// See the <see cref="Status">algorithm status</see> for the specific
    /// reason.
    /// </para>
    /// </remarks>
    public abstract bool Solve(QuadraticProgrammingProblem problem);

    /// <summary>
    /// Solves the specified problem with a supplied starting point.
    /// </summary>
    /// <param name="problem">The problem.</param>
    /// <param name="startingPoint">The starting point.</param>
    /// <returns><c>true</c> if successful, otherwise <c>false</c>.</returns>
    /// <remarks>
    /// <para>
    /// If <paramref name="startingPoint"/> is not feasible, the solver tries to
    /// compute a feasible point from it.  If the solver fails to find an
    /// unconstrained feasible starting point, then the solver automatically
    /// moves onto Phase 1 of the optimization.  This phase attempts to find
    /// a feasible solution to the problem of minimizing the constraint
    /// violations, and may not be successful.
    /// </para>
    /// <para>
    /// If you provide a starting point, the algorithm computes a feasible
    /// descent direction and continues to iterate until either the
    /// algorithm converges on the solution, fails, or exceeds the
    /// maximum number of iterations.
    /// </para>
    /// <para>
    /// False means that the algorithm has exited due to one or more of the
    /// following reasons:
    /// * The algorithm failed to find a feasible starting point after
    ///         <see cref="MaxIterations">maximum iterations</see> iterations of
    ///         phase one.
    /// * The minimum was located, but fails convergence tests.
    /// * The maximum iterations were exceeded.
    /// * An unexpected internal error has occurred.
    /// </para>
    /// <para>
    /// See the <see cref="Status">algorithm status</see> for the specific reason.
    /// </para>
    /// <para>
    /// NOTE: Since <c>phase I</c> may result in the objective function being 
    /// evaluated at erroneous (user supplied) values, it may be advisable to 
    /// solve a problem with unconstrained variables first in order to verify 
    /// that the objective function setup will generally behave properly.  
    /// </para>
    /// <para>
    /// Setting the <see cref="MaxSeconds"/> is a good failsafe against run-away 
    /// optimization problems (infinite loops, et. al.).
    /// </para>
    /// </remarks>
    public abstract bool Solve(
      QuadraticProgrammingProblem problem,
      NMath.Core.DoubleVector startingPoint);
    #endregion
  }
  #endregion
}
