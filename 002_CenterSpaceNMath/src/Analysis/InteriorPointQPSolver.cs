/*
 * Solves a quadratic program by building a Solver Foundation InteriorPointSolver model and reading
 * the answer back. Each Solve call creates a fresh solver, adds the variables with their bounds
 * and the problem's constraints, then writes c and the upper triangle of H into one minimization
 * goal row. If the model has more than MaxNumNonZeroCoeffs coefficients it is rejected before
 * solving. Otherwise CreateSolverParams converts the wrapper's options, and InterpretResult copies
 * the status, iteration count, x and objective into the base class fields.
 */
using System;
using Microsoft.SolverFoundation.Common;
using Microsoft.SolverFoundation.Services;
using Microsoft.SolverFoundation.Solvers;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
    public class InteriorPointQPSolver : ConstrainedOptimizer
    {
        /// <summary>
        /// A new solver is built on every Solve call and is kept afterward, together with variables
        /// and goalIndex.
        /// </summary>
        InteriorPointSolver solver;
        /// <summary>
        /// Solver Foundation variable ids, where variables[i] is used for x[i] and c[i].
        /// </summary>
        int[] variables;
        int goalIndex;

        int iterationCount_;
        int coeffCount_;


        /// <summary>
        /// Initializes a new instance of the InteriorPointQPSolver class.
        /// </summary>
        public InteriorPointQPSolver()
        {
        }

        public int IterationCount
        {
            get { return this.iterationCount_; }
            private set { this.iterationCount_ = value; }
        }

        public int CoefficientCount
        {
            get { return this.coeffCount_; }
            private set { this.coeffCount_ = value; }
        }

        public void Solve(QuadraticProgrammingProblem problem)
        {
            // Uses the default options: blended KKT form, automatic presolve and ordering,
            // tolerance 1e-8 and no explicit iteration limit.
            Solve(problem, new InteriorPointQPSolverParams());
        }

        public void Solve(QuadraticProgrammingProblem problem, InteriorPointQPSolverParams solverParams)
        {
            DoubleMatrix H = problem.H;
            DoubleVector c = problem.c;
            int n = c.Length;

            solver = new InteriorPointSolver();

            variables = AddVariablesAndBouds(problem, solver);

            AddConstraints(problem.Constraints, variables, solver);

            // objective
            solver.AddRow("obj", out goalIndex);
            for (int i = 0; i < c.Length; ++i)
                solver.SetCoefficient(goalIndex, variables[i], (Rational)c[i]);

            // Only the upper triangle of H is read, so H is taken as symmetric and the goal is c·x
            // + ½xᵀHx. H[i,j] and H[j,i] combine into a single coefficient H[i,j], while a
            // diagonal term needs H[i,i]/2. For H = [[2,1],[1,4]] this writes 1 for x0², 1 for
            // x0·x1 and 2 for x1².
            for (int i = 0; i < H.Rows; ++i)
            {
                for (int j = i; j < H.Cols; ++j)
                {
                    double val = (i == j) ? H[i, j] / 2 : H[i, j];
                    // Zero entries are skipped, so they add nothing to CoefficientCount.
                    if (val != 0)
                        solver.SetCoefficient(goalIndex, (Rational)val, variables[i], variables[j]);
                }
            }

            // Priority 1 and true register this row as the goal to minimize.
            ILinearGoal goal = solver.AddGoal(goalIndex, 1, true);

            this.CoefficientCount = solver.CoefficientCount;
            // When the model is too large the solver never runs: X is left empty, the objective is
            // NaN, and IterationCount keeps its value from the previous call.
            if (solver.CoefficientCount > MaxNumNonZeroCoeffs)
            {
                optimalX_ = new DoubleVector();
                optimalValue_ = Double.NaN;
                result_ = SolveResult.ModelSizeLimitExceeded;
                return;
            }

            InteriorPointSolverParams ipm = CreateSolverParams(solverParams);
            ILinearSolution solution = solver.Solve(ipm);
            InterpretResult(variables, solver);
        }

        /// <summary>
        /// Values are reset to an empty vector and NaN before the status is set, so any status
        /// other than the three accepted ones leaves no stale numbers. Interrupted runs are
        /// accepted too, so callers must check the status before treating X as optimal.
        /// </summary>
        void InterpretResult(int[] q, InteriorPointSolver solver)
        {
            IterationCount = solver.IterationCount;

            optimalX_ = new DoubleVector();
            optimalValue_ = Double.NaN;
            SetStatus(solver.Result);

            if (result_ == SolveResult.Optimal ||
                result_ == SolveResult.SolutionFeasibleButNotOptimal ||
                result_ == SolveResult.SolverInterrupted)
            {
                optimalX_ = new DoubleVector(q.Length);

                for (int j = 0; j < solver.SolvedGoalCount; ++j)
                {
                    for (int i = 0; i < q.Length; ++i)
                    {
                        var val = solver.GetValue(q[i]);
                        optimalX_[i] = val.ToDouble();
                    }

                    // The objective is read from goal 0, the single goal that Solve adds.
                    optimalValue_ = solver.GetSolutionValue(0).ToDouble();
                }
            }
        }


        /// <summary>
        /// Any enum value outside the listed cases throws ArgumentException. MaxIterations is
        /// copied unchanged, so its -1 default reaches the solver as is.
        /// </summary>
        InteriorPointSolverParams CreateSolverParams(InteriorPointQPSolverParams isp)
        {
            InteriorPointSolverParams ip = new InteriorPointSolverParams();
            switch (isp.KktForm)
            {
                case InteriorPointQPSolverParams.KktFormOption.Augmented:
                    ip.IpmKKT = InteriorPointKktForm.Augmented;
                    break;
                case InteriorPointQPSolverParams.KktFormOption.Blended:
                    ip.IpmKKT = InteriorPointKktForm.Blended;
                    break;
                case InteriorPointQPSolverParams.KktFormOption.Normal:
                    ip.IpmKKT = InteriorPointKktForm.Normal;
                    break;
                default:
                    throw new ArgumentException("Unexpected option: " + isp.KktForm.ToString());
            }

            switch (isp.PresolveLevel)
            {
                case InteriorPointQPSolverParams.PresolveLevelOption.Automatic:
                    ip.PresolveLevel = -1;
                    break;
                case InteriorPointQPSolverParams.PresolveLevelOption.Full:
                    ip.PresolveLevel = 1;
                    break;
                case InteriorPointQPSolverParams.PresolveLevelOption.None:
                    ip.PresolveLevel = 0;
                    break;
                default:
                    throw new ArgumentException("Unexpected option: " + isp.PresolveLevel.ToString());
            }

            switch (isp.SymbolicOrdering)
            {
                case InteriorPointQPSolverParams.SymbolicOrderingOption.ApproximateMinDegree:
                    ip.SymbolicOrdering = 1;
                    break;
                case InteriorPointQPSolverParams.SymbolicOrderingOption.Automatic:
                    ip.SymbolicOrdering = -1;
                    break;
                case InteriorPointQPSolverParams.SymbolicOrderingOption.MinimumFill:
                    ip.SymbolicOrdering = 0;
                    break;
                default:
                    throw new ArgumentException("Unexpected option: " + isp.SymbolicOrdering.ToString());
            }

            ip.SolveTolerance = isp.Tolerance;
            ip.MaxIterationCount = isp.MaxIterations;
            ip.MaxDenseColumnRatio = isp.MaxDenseColumnRatio;
            return ip;
        }
    }
}
