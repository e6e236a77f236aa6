using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
    /// <summary>
    /// Solution to a constrained least squares problem.
    /// </summary>
    [Serializable]
    public class ConstrainedLeastSquares : ICloneable
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ConstrainedLeastSquares()
        {
            // The empty vectors and NaN norm mark an object that has not been solved yet.
            X = new DoubleVector();
            Residuals = new DoubleVector();
            ResidualNorm = Double.NaN;
        }

        /// <summary>
        /// The solution.
        /// Will contain NaN values if the problem could not be solved.
        /// </summary>
        public DoubleVector X { get; private set; }

        /// <summary>
        /// The residuals: Ax - b.
        /// Will contain NaN values if the problem could not be solved.
        /// </summary>        
        public DoubleVector Residuals { get; private set; }

        /// <summary>
        /// The 2-norm of the residuals vector. 
        /// Will be NaN if the problem could not be solved.
        /// </summary>
        public double ResidualNorm { get; private set; }

        /// <summary>
        /// Number of iterations the solver used to solve the problem.
        /// </summary>
        public int Iterations { get; private set; }

        /// <summary>
        /// Finds a solution to this constrained least squares problem,
        /// i.e. a solution that minimizes ||Ax - b||.
        /// </summary>        
        public bool Solve(ConstrainedLeastSquaresProblem problem)
        {
            // Uses a fresh active-set solver with default settings and no starting point.
            return Solve(problem, new ActiveSetQPSolver());
        }

        /// <summary>
        /// Finds a solution to this constrained least squares problem,
        /// i.e. a solution that minimizes ||Ax - b||.
        /// </summary>        
        public bool Solve(ConstrainedLeastSquaresProblem problem, ActiveSetQPSolver solver, DoubleVector x0 = null)
        {
            // The active-set path rejects underdetermined problems, where A^T A is singular; the
            // interior-point overload below has no such check.
            if (problem.DesignMatrix.Rows < problem.DesignMatrix.Cols)
            {
                throw new NMathException("This solver can only solve problems with equal or more rows than columns.  The A for this problem is " + problem.DesignMatrix.Rows + " x " + problem.DesignMatrix.Cols + ".");
            }
            if (problem.DesignMatrix.Rows != problem.RightHandSide.Length)
            {
                throw new MismatchedSizeException("The number of rows of A is " + problem.DesignMatrix.Rows + " but the length of b is " + problem.RightHandSide.Length + ".");
            }

            // Turns min ||Ax - b|| into min 1/2 x^T H x + c^T x with H = A^T A and c = -A^T b,
            // keeping the bounds and constraints unchanged.
            QuadraticProgrammingProblem qpProblem = GetQuadraticProblem(problem);

            bool success;
            if (x0 == null)
            {
                success = solver.Solve(qpProblem);
            }
            else
            {
                success = solver.Solve(qpProblem, x0);
            }


            // Results are copied whenever a feasible start was found, even when success is false,
            // so a run that stopped early still reports its last iterate and residuals.
            if (solver.Status != IActiveSetQPSolver.AlgorithmStatus.FailedToFindFeasibleStartPoint)
            {
                X = solver.OptimalX;
                // The residuals are recomputed from A and b rather than taken from the QP
                // objective, because that objective leaves out the constant b^T b / 2.
                Residuals = NMathFunctions.Product(problem.DesignMatrix, solver.OptimalX) - problem.RightHandSide;
                ResidualNorm = Residuals.TwoNorm();
                Iterations = solver.Iterations;
            }
            else
            {
                // no feasible solution
                X = new DoubleVector(problem.DesignMatrix.Cols, Double.NaN);
                // The NaN vectors keep the sizes of x and b, so callers can index them without
                // checking for failure.
                Residuals = new DoubleVector(problem.RightHandSide.Length, Double.NaN);
                ResidualNorm = Double.NaN;
                Iterations = 0;
            }

            return success;
        }

        /// <summary>
        /// Finds a solution to this constrained least squares problem,
        /// i.e. a solution that minimizes ||Ax - b||.
        /// </summary>                
        public bool Solve(ConstrainedLeastSquaresProblem problem, InteriorPointQPSolver solver,
            InteriorPointQPSolverParams qpSolverParams = null)
        {
            if (problem.DesignMatrix.Rows != problem.RightHandSide.Length)
            {
                throw new MismatchedSizeException("The number of rows of A is " + problem.DesignMatrix.Rows + " but the length of b is " + problem.RightHandSide.Length + ".");
            }

            QuadraticProgrammingProblem qpProblem = GetQuadraticProblem(problem);
            if (qpSolverParams == null)
            {
                solver.Solve(qpProblem);
            }
            else
            {
                solver.Solve(qpProblem, qpSolverParams);
            }

            // Check if problem is solved
            if (ConstrainedOptimizer.SolveResult.Optimal == solver.Result ||
                solver.Result == ConstrainedOptimizer.SolveResult.LocalOptimal)
            {
                X = solver.OptimalX;
                Residuals = NMathFunctions.Product(problem.DesignMatrix, solver.OptimalX) - problem.RightHandSide;
                ResidualNorm = Residuals.TwoNorm();
                Iterations = solver.IterationCount;
                return true;
            }

            // no feasible solution
            X = new DoubleVector(problem.DesignMatrix.Cols, Double.NaN);
            Residuals = new DoubleVector(problem.RightHandSide.Length, Double.NaN);
            ResidualNorm = Double.NaN;
            Iterations = 0;
            return false;
        }

        /// <summary>
        /// Creates a deep copy of the current object.
        /// </summary>       
        public object Clone()
        {
            // X and Residuals are cloned so the copy shares no vector storage with this object.
            ConstrainedLeastSquares result = new ConstrainedLeastSquares
            {
                X = X == null ? null : (DoubleVector)X.Clone(),        // copy the x solution vector
                ResidualNorm = ResidualNorm
            };
            result.Residuals = Residuals == null ? null : (DoubleVector)Residuals.Clone(); // copy the residuals
            result.Iterations = Iterations;

            return result;
        }


        /// <summary>
        /// For example, with A = [[1,0],[0,2]] and b = (1,1), H = [[1,0],[0,4]] and c = (-1,-2).
        /// The QP minimum x = (1, 0.5) is also the least-squares solution.
        /// </summary>
        public static QuadraticProgrammingProblem GetQuadraticProblem(ConstrainedLeastSquaresProblem problem)
        {
            var H = NMathFunctions.TransposeProduct(problem.DesignMatrix, problem.DesignMatrix);
            var cOrig = NMathFunctions.TransposeProduct(problem.DesignMatrix, problem.RightHandSide);
            cOrig.Scale(-1.0);

            return new QuadraticProgrammingProblem(H, cOrig)
            {
                VariableBounds = problem.VariableBounds,
                Constraints = problem.Constraints
            };
        }
    }
}
