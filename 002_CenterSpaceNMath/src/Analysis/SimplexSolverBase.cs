/*
 * Turns NMath linear and mixed-integer programming input into a Microsoft Solver Foundation
 * simplex model, solves it, and stores the outcome. Input can be objective vectors with bound
 * vectors, a constraint matrix split into less-than, greater-than and equality rows, or a
 * ready-made problem object. The vector-based entry points first validate with CheckBounds and
 * CheckConstraints and build a LinearProgrammingProblem. Every path then reaches the protected
 * Solve, which adds variables, constraints, a goal row, integrality and parameters to a new
 * solver, runs it, and hands off to ExtractSolutionData. Results go into pivotCount_ and the
 * inherited result_, optimalX_ and optimalValue_, which later Solve calls overwrite.
 */
using System;
using System.Collections.Generic;
using Microsoft.SolverFoundation.Common;
using Microsoft.SolverFoundation.Services;
using msf = Microsoft.SolverFoundation.Solvers;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
    /// <summary>
    /// Abstract base for simplex optimizers. Derived types only supply the mapping from their
    /// parameter objects to Solver Foundation parameters; building the model, solving and
    /// collecting results all happen here.
    /// </summary>
    [Serializable]
    public abstract class SimplexSolverBase : ConstrainedOptimizer
    {
        /// <summary>
        /// Converts a caller's parameter object into Solver Foundation settings. The protected
        /// Solve calls it only when solverParams is non-null; otherwise it uses default Solver
        /// Foundation parameters and maximizes.
        /// </summary>
        protected abstract msf.SimplexSolverParams GetMSFSolverParams( SimplexSolverParamsBase solverParams );

        #region Properties

        /// <summary>
        /// Pivots reported by Solver Foundation for the most recent Solve. It is reset to zero at
        /// the start of each Solve and set again once the solver returns.
        /// </summary>
        public int PivotCount
        {
            get { return pivotCount_; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Bound-only problem with no constraint rows: each variable i is limited to the range from
        /// 0 to upperBounds[i].
        /// </summary>
        public void SolveNonnegative( DoubleVector objectiveFunction,
                                      DoubleVector upperBounds )
        {
            CheckBounds( objectiveFunction, upperBounds );

            LinearProgrammingProblem problem = new LinearProgrammingProblem( objectiveFunction );

            for ( int i = 0; i < objectiveFunction.Length; ++i )
            {
                // Variable indices line up with objective positions, so upperBounds[i] bounds the
                // variable that objectiveFunction[i] multiplies.
                problem.AddBounds( i, 0.0, upperBounds[i] );
            }

            Solve( problem );
        }

        /// <summary>
        /// Bound-only problem with explicit per-variable ranges. CheckBounds rejects any i where
        /// lowerBounds[i] exceeds upperBounds[i], but equal bounds are allowed and fix that
        /// variable.
        /// </summary>
        public void Solve( DoubleVector objectiveFunction,
                           DoubleVector lowerBounds,
                           DoubleVector upperBounds )
        {
            CheckBounds( objectiveFunction, lowerBounds, upperBounds );

            LinearProgrammingProblem problem = new LinearProgrammingProblem( objectiveFunction );

            for ( int i = 0; i < objectiveFunction.Length; ++i )
            {
                problem.AddBounds( i, lowerBounds[i], upperBounds[i] );
            }

            Solve( problem );
        }

        /// <summary>
        /// Constrained problem with a zero lower bound and a caller-given upper bound on every
        /// variable. Rows of constraints must be ordered as all less-than rows, then greater-than
        /// rows, then equality rows.
        /// </summary>
        public void SolveNonnegative( DoubleVector objectiveFunction,
                                      DoubleMatrix constraints,
                                      DoubleVector rightHandSides,
                                      int numLessThan,
                                      int numGreaterThan,
                                      int numEqual,
                                      DoubleVector upperBounds )
        {
            CheckBounds( objectiveFunction, upperBounds );
            CheckConstraints( objectiveFunction, constraints, rightHandSides, numLessThan, numGreaterThan, numEqual );

            LinearProgrammingProblem problem = new LinearProgrammingProblem( objectiveFunction );

            // Looping over upperBounds.Length is equivalent to looping over the objective, because
            // CheckBounds has already required equal lengths.
            for ( int i = 0; i < upperBounds.Length; ++i )
            {
                problem.AddBounds( i, 0.0, upperBounds[i] );
            }

            AddConstraints(constraints, rightHandSides, numLessThan, numGreaterThan, problem);

            Solve( problem );
        }

        /// <summary>
        /// Assigns each constraint row a sense from its position. With numLessThan = 2 and
        /// numGreaterThan = 1 on a 4-row matrix, rows 0 and 1 become less-or-equal, row 2 becomes
        /// greater-or-equal, and row 3 becomes an equality. numEqual is not needed here, because
        /// every row after the first two groups is treated as an equality.
        /// </summary>
        private static void AddConstraints(DoubleMatrix constraints, DoubleVector rightHandSides, int numLessThan, int numGreaterThan, LinearProgrammingProblem problem)
        {
            for ( int i = 0; i < constraints.Rows; ++i )
            {
                if ( i < numLessThan )
                {
                    problem.AddUpperBoundConstraint( constraints.Row( i ), rightHandSides[i] );
                }
                else if ( i >= numLessThan && i < numLessThan + numGreaterThan )
                {
                    problem.AddLowerBoundConstraint( constraints.Row( i ), rightHandSides[i] );
                }
                else
                {
                    problem.AddEqualityConstraint( constraints.Row( i ), rightHandSides[i] );
                }
            }
        }

        /// <summary>
        /// General constrained problem with per-variable lower and upper bounds. All size, sign and
        /// ordering checks run before any model is built, so invalid input throws without touching
        /// the previous results.
        /// </summary>
        public void Solve( DoubleVector objectiveFunction,
                           DoubleMatrix constraints,
                           DoubleVector rightHandSides,
                           int numLessThan,
                           int numGreaterThan,
                           int numEqual,
                           DoubleVector lowerBounds,
                           DoubleVector upperBounds )
        {
            CheckBounds( objectiveFunction, lowerBounds, upperBounds );
            CheckConstraints( objectiveFunction, constraints, rightHandSides, numLessThan, numGreaterThan, numEqual );

            LinearProgrammingProblem problem = new LinearProgrammingProblem( objectiveFunction );

            for ( int i = 0; i < upperBounds.Length; ++i )
            {
                problem.AddBounds( i, lowerBounds[i], upperBounds[i] );
            }

            AddConstraints(constraints, rightHandSides, numLessThan, numGreaterThan, problem);

            Solve( problem );
        }

        /// <summary>
        /// Plain LP solve with null parameters, which gives default Solver Foundation settings,
        /// maximization and no integer variables.
        /// </summary>
        public void Solve( LinearProgrammingProblem problem )
        {
            Solve( problem, null, null, null );
        }

        /// <summary>
        /// A SimplexSolverMixedIntParams instance does not derive from SimplexSolverParamsBase, so
        /// this call goes to the overload taking mixed-integer parameters. That overload solves
        /// with default mixed-integer settings and maximizes.
        /// </summary>
        public void Solve( MixedIntegerLinearProgrammingProblem problem )
        {
            Solve( problem, new SimplexSolverMixedIntParams() );
        }

        /// <summary>
        /// Marks the problem's integral variables but passes no mixed-integer settings, so Solver
        /// Foundation's own branch-and-bound defaults apply. The minimize flag and pivot settings
        /// come from solverParams.
        /// </summary>
        public void Solve( MixedIntegerLinearProgrammingProblem problem,
                           SimplexSolverParamsBase solverParams )
        {
            Solve( problem, solverParams, problem.IntegralVariableIndices, null );
        }

        /// <summary>
        /// Solver parameters are null here, so the objective is maximized; only the
        /// branch-and-bound settings come from the caller.
        /// </summary>
        public void Solve( MixedIntegerLinearProgrammingProblem problem,
                           SimplexSolverMixedIntParams solverParams )
        {
            Solve( problem, null, problem.IntegralVariableIndices, solverParams );
        }

        /// <summary>
        /// Full mixed-integer form: solverParams sets direction and pivot settings, and
        /// mixedIntParams is applied on top of the mapped Solver Foundation parameters.
        /// </summary>
        public void Solve( MixedIntegerLinearProgrammingProblem problem,
                           SimplexSolverParamsBase solverParams,
                           SimplexSolverMixedIntParams mixedIntParams )
        {
            Solve( problem, solverParams, problem.IntegralVariableIndices, mixedIntParams );
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Common method used to implement forms of LP Solve
        /// types where the objective of the LP Solve is given as a 
        /// vector of coefficients.
        /// </summary>
        protected void Solve( LinearProgrammingProblem problem,
                              SimplexSolverParamsBase solverParams,
                              IEnumerable<int> integralVariableIndices = null,
                              SimplexSolverMixedIntParams mixedIntParams = null )
        {
            // Cleared first so a failure during model building does not leave the count from an
            // earlier solve.
            pivotCount_ = 0;

            // Build up the optimization problem.
            int numVars = problem.ObjectiveCoefficients.Length;
            
            // A new Solver Foundation solver on each call, so no model state carries over between
            // solves. columns maps each objective index to the solver's variable identifier.
            msf.SimplexSolver solver = new msf.SimplexSolver();

            // Add variables and their bounds.
            int[] columns = AddVariablesAndBouds( problem, solver );

            // Add the constraints.
            AddConstraints(problem.Constraints, columns, solver);

            // Setup the objective function.
            int goalRow;
            // The objective is a separate row named "goal", added after the constraints. It holds
            // one coefficient per variable, and AddGoal later marks it as the goal to optimize.
            bool rowOk = solver.AddRow( "goal", out goalRow );

            for ( int i = 0; i < numVars; ++i )
            {
                solver.SetCoefficient( goalRow, columns[i], problem.ObjectiveCoefficients[i] );
            }

            msf.SimplexSolverParams msfParams;
            bool minimize;
            // Without parameters the direction defaults to maximize, the same as the
            // SimplexSolverParamsBase default.
            if ( solverParams == null )
            {
                msfParams = new msf.SimplexSolverParams();
                minimize = false;
            }
            else
            {
                msfParams = GetMSFSolverParams( solverParams );
                minimize = solverParams.Minimize;
            }

            // Integral indices are positions in the objective vector and are translated through
            // columns. Mixed-integer settings are applied only when integrality is requested. They
            // are written after GetMSFSolverParams, so they overwrite any mixed-integer values the
            // derived mapping set.
            if (integralVariableIndices != null)
            {
                foreach(var intVarIndex in integralVariableIndices)
                    solver.SetIntegrality(columns[intVarIndex], true);

                if (mixedIntParams != null)
                {
                    // mixed int params
                    SetMixedIntParameters(mixedIntParams, msfParams);
                }
            }

            // Setup the goal
            ILinearGoal primalSimplexGoal = solver.AddGoal( goalRow, 1, minimize );

            // Solve.
            ILinearSolution solution = solver.Solve( msfParams );

            // Get the results.
            ExtractSolutionData(columns, solver, problem.ObjectiveCoefficients);
        }

        /// <summary>
        /// Maps each NMath branching strategy to the Solver Foundation value with the same name.
        /// Any value outside the enum falls back to Automatic.
        /// </summary>
        private static msf.BranchingStrategy GetBranchingStrategy(SimplexSolverMixedIntParams.BranchingStrategies NMathBranchingStrategy)
        {
            switch ( NMathBranchingStrategy )
            {
                case SimplexSolverMixedIntParams.BranchingStrategies.Automatic:
                    return msf.BranchingStrategy.Automatic;
                case SimplexSolverMixedIntParams.BranchingStrategies.LargestPseudoCost:
                    return msf.BranchingStrategy.LargestPseudoCost;
                case SimplexSolverMixedIntParams.BranchingStrategies.SmallestPseudoCost:
                    return msf.BranchingStrategy.SmallestPseudoCost;
                case SimplexSolverMixedIntParams.BranchingStrategies.LeastFractional:
                    return msf.BranchingStrategy.LeastFractional;
                case SimplexSolverMixedIntParams.BranchingStrategies.MostFractional:
                    return msf.BranchingStrategy.MostFractional;
                case SimplexSolverMixedIntParams.BranchingStrategies.StrongCost:
                    return msf.BranchingStrategy.StrongCost;
                case SimplexSolverMixedIntParams.BranchingStrategies.VectorLength:
                    return msf.BranchingStrategy.VectorLength;
                default:
                    return msf.BranchingStrategy.Automatic;
            }
        }

        /// <summary>
        /// Copies every mixed-integer setting into msfParams. The search-strategy switch has no
        /// default, so a value outside the three listed cases leaves msfParams' existing search
        /// strategy unchanged.
        /// </summary>
        private static void SetMixedIntParameters(SimplexSolverMixedIntParams mixedIntParams, msf.SimplexSolverParams msfParams)
        {
            var browser = mixedIntParams.PostFeasibilityBranchingStrategy;
            msfParams.MixedIntegerBranchingStrategyPostFeasibility = GetBranchingStrategy(browser);

            browser = mixedIntParams.PreFeasibilityBranchingStrategy;
            msfParams.MixedIntegerBranchingStrategyPreFeasibility = GetBranchingStrategy(browser);

            msfParams.MixedIntegerGapTolerance = mixedIntParams.GapTolerance;
            msfParams.MixedIntegerGenerateCuts = mixedIntParams.GenerateCuts;
            msfParams.MixedIntegerGomoryCutRoundLimit = mixedIntParams.GomoryCutRoundLimit;
            msfParams.MixedIntegerNodePresolve = mixedIntParams.NodePresolve;
            msfParams.MixedIntegerPresolve = mixedIntParams.Presolve;

            switch ( mixedIntParams.SearchStrategy )
            {
                case SimplexSolverMixedIntParams.SearchStrategies.BestBound:
                    msfParams.MixedIntegerSearchStrategy = msf.SearchStrategy.BestBound;
                    break;
                case SimplexSolverMixedIntParams.SearchStrategies.BestEstimate:
                    msfParams.MixedIntegerSearchStrategy = msf.SearchStrategy.BestEstimate;
                    break;
                case SimplexSolverMixedIntParams.SearchStrategies.DepthFirst:
                    msfParams.MixedIntegerSearchStrategy = msf.SearchStrategy.DepthFirst;
                    break;
            }
        }

        /// <summary>
        /// Reads the pivot count and status, then the variable values and objective value when the
        /// status allows. result_ is read right after SetStatus(solver.Result) and decides which
        /// values are collected.
        /// </summary>
        private void ExtractSolutionData(int[] columns, msf.SimplexSolver solver, DoubleVector coefficients)
        {
            // Get number of pivots.
            pivotCount_ = solver.PivotCount;

            // Get result code.
            SetStatus( solver.Result );

            // Defaults for outcomes not listed below: an empty point and NaN as the objective
            // value.
            optimalX_ = new DoubleVector();
            optimalValue_ = Double.NaN;

            // Variable values are read for four outcomes, including infeasible and interrupted
            // runs, so callers can inspect the solver's last point in those cases.
            if ( result_ == SolveResult.Optimal ||
                 result_ == SolveResult.SolutionFeasibleButNotOptimal ||
                 result_ == SolveResult.Infeasible ||
                 result_ == SolveResult.SolverInterrupted )
            {
                // Get the number of solved goals. For the Simplex solver, this can
                // only be 0 or 1. Unfortunately, there is no SolutionCount property.

                optimalX_ = new DoubleVector( columns.Length );

                // SolvedGoalCount controls whether values are read. If it is zero, optimalX_ keeps
                // its freshly allocated length of columns.Length and optimalValue_ stays NaN.
                for ( int i = 0; i < solver.SolvedGoalCount; ++i )
                {
                    for ( int j = 0; j < columns.Length; ++j )
                    {
                        Rational rationalValue = solver.GetValue( columns[j] );
                        // Solver Foundation returns exact Rational values, and they are converted
                        // to double here.
                        optimalX_[j] = rationalValue.ToDouble();
                    }

                    // The objective value is reported only for optimal or feasible-but-not-optimal
                    // results. It is computed as x·c from the problem's own coefficients; for
                    // example, x = (2, 3) and c = (1, 4) give 2·1 + 3·4 = 14.
                    if ( result_ != SolveResult.Infeasible && result_ != SolveResult.SolverInterrupted )
                        optimalValue_ = NMathFunctions.Dot( optimalX_, coefficients );
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Constrained problem where each variable has only a zero lower bound and no upper bound.
        /// No bound vectors are passed, so only CheckConstraints runs.
        /// </summary>
        public void SolveNonnegative( DoubleVector objectiveFunction,
                                      DoubleMatrix constraints,
                                      DoubleVector rightHandSides,
                                      int numLessThan,
                                      int numGreaterThan,
                                      int numEqual )
        {
            CheckConstraints( objectiveFunction, constraints, rightHandSides, numLessThan, numGreaterThan, numEqual );

            LinearProgrammingProblem problem = new LinearProgrammingProblem( objectiveFunction );

            for ( int i = 0; i < objectiveFunction.Length; ++i )
            {
                problem.AddLowerBound( i, 0 );
            }

            AddConstraints(constraints, rightHandSides, numLessThan, numGreaterThan, problem);

            Solve( problem );
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Runs the same validation as the general bounded, constrained Solve without building or
        /// solving a model.
        /// </summary>
        protected static void Check( DoubleVector objectiveFunction,
                                    DoubleMatrix constraints,
                                    DoubleVector rightHandSides,
                                    int numLessThan,
                                    int numGreaterThan,
                                    int numEqual,
                                    DoubleVector lowerBounds,
                                    DoubleVector upperBounds )
        {
            CheckBounds( objectiveFunction, lowerBounds, upperBounds );
            CheckConstraints( objectiveFunction, constraints, rightHandSides, numLessThan, numGreaterThan, numEqual );
        }

        /// <summary>
        /// Checks that upperBounds is non-null and has one entry per objective coefficient.
        /// </summary>
        protected static void CheckBounds( DoubleVector objectiveFunction,
                                           DoubleVector upperBounds )
        {
            if ( upperBounds == null )
            {
                throw new InvalidArgumentException( RS.NullUpperBoundsVector );
            }

            if ( upperBounds.Length != objectiveFunction.Length )
            {
                throw new InvalidArgumentException( RS.VectorSizeMismatch );
            }
        }

        /// <summary>
        /// Checks run in this order: nullness, equal bound lengths, a match with the objective
        /// length, then each lower bound against its upper bound. For example, lower = (0, 5) and
        /// upper = (1, 4) pass the length checks and fail at i = 1.
        /// </summary>
        protected static void CheckBounds( DoubleVector objectiveFunction,
                                           DoubleVector lowerBounds,
                                           DoubleVector upperBounds )
        {
            if ( lowerBounds == null || upperBounds == null )
            {
                throw new InvalidArgumentException( RS.NullBoundVectors );
            }

            if ( lowerBounds.Length != upperBounds.Length )
            {
                throw new MismatchedSizeException( RS.MismatchBoundLengths );
            }

            if ( lowerBounds.Length != objectiveFunction.Length )
            {
                throw new InvalidArgumentException( RS.VectorSizeMismatch );
            }

            for ( int i = 0; i < lowerBounds.Length; ++i )
            {
                if ( lowerBounds[i] > upperBounds[i] )
                {
                    throw new InvalidArgumentException( RS.InvertedLowerUpperBounds );
                }
            }
        }

        /// <summary>
        /// Checks nullness and non-empty sizes first, then non-negative row counts, then that the
        /// counts add up to the matrix rows. For example, a 3-by-2 matrix with counts 2, 1 and 0
        /// passes only if rightHandSides has length 3 and the objective has length 2.
        /// </summary>
        protected static void CheckConstraints( DoubleVector objectiveFunction,
                                                DoubleMatrix constraints,
                                                DoubleVector rightHandSides,
                                                int numLessThan,
                                                int numGreaterThan,
                                                int numEqual )
        {
            if ( objectiveFunction == null )
            {
                throw new InvalidArgumentException( RS.NullObjVector );
            }

            if ( objectiveFunction.Length == 0 )
            {
                throw new InvalidArgumentException( RS.ObjVectorZeroLength );
            }

            if ( constraints == null )
            {
                throw new InvalidArgumentException( RS.NullConstraintsMatrix );
            }

            if ( constraints.Rows == 0 )
            {
                throw new InvalidArgumentException( RS.ConstraintsMatrixZeroRows );
            }

            if ( rightHandSides == null )
            {
                throw new InvalidArgumentException( RS.NullRHSVector );
            }

            if ( rightHandSides.Length == 0 )
            {
                throw new InvalidArgumentException( RS.RHSVectorZeroLength );
            }

            if ( numLessThan < 0 )
            {
                throw new InvalidArgumentException( RS.NumLessThanNeg );
            }

            if ( numGreaterThan < 0 )
            {
                throw new InvalidArgumentException( RS.NumGreaterThanNeg );
            }

            if ( numEqual < 0 )
            {
                throw new InvalidArgumentException( RS.NumEqualsNeg );
            }

            if ( constraints.Rows != (numLessThan + numGreaterThan + numEqual) )
            {
                throw new MismatchedSizeException( RS.ConstraintsNumRowMismatch );
            }

            if ( constraints.Rows != rightHandSides.Length )
            {
                throw new MismatchedSizeException( RS.ConstraintsNumRHSMismatch );
            }

            if ( constraints.Cols != objectiveFunction.Length )
            {
                throw new MismatchedSizeException( RS.ConstraintsNumColMismatch );
            }
        }
        #endregion Protected Methods

        #region Private/Internal methods and data

        public SimplexSolverBase()
        {
        }

        /// <summary>
        /// Copies only the pivot count from other; it does not copy result or parameter state.
        /// </summary>
        protected SimplexSolverBase( SimplexSolverBase other )
        {
            pivotCount_ = other.pivotCount_;
        }

        // Number of simplex pivoting operations required to solve the LP problem.
        private int pivotCount_;

        #endregion
    }
}
