/*
 * Checks the NMath.Analysis solvers on small problems whose optimum can be worked out by hand. The
 * linear programs run through the primal, dual and managed simplex solvers, with mixed-integer and
 * infeasible variants. The quadratic programs run through the active-set and interior-point
 * solvers. Constrained least squares, a damped BFGS Hessian update and the storage of nonlinear
 * constraints are also covered. Matrices come from Dense, imported from StructuredMatrixTests
 * through the static using.
 */
using System;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Analysis;
using Xunit;
using static NMath.Tests.StructuredMatrixTests;

namespace NMath.Tests
{
  public class OptimizationTests
  {
    // max x + y  s.t.  x + 2y <= 4,  3x + y <= 6,  x, y >= 0
    static MixedIntegerLinearProgrammingProblem Lp()
    {
      // Both constraints are tight at the optimum: x + 2y = 4 and 3x + y = 6 give y = 6 - 3x, then
      // -5x = -8, so x = 1.6, y = 1.2 and the objective is 2.8.
      var p = new MixedIntegerLinearProgrammingProblem( new DoubleVector( 1.0, 1.0 ) );
      p.AddUpperBoundConstraint( new DoubleVector( 1.0, 2.0 ), 4 );
      p.AddUpperBoundConstraint( new DoubleVector( 3.0, 1.0 ), 6 );
      p.AddLowerBound( 0, 0 );
      p.AddLowerBound( 1, 0 );
      return p;
    }

    [Fact]
    public void SimplexSolversMaximizeALinearProgram()
    {
      var primal = new PrimalSimplexSolver();
      primal.Solve( (LinearProgrammingProblem)Lp() );
      var dual = new DualSimplexSolver();
      dual.Solve( Lp(), new DualSimplexSolverParams() );
      foreach( SimplexSolverBase s in new SimplexSolverBase[] { primal, dual } )
      {
        Assert.Equal( ConstrainedOptimizer.SolveResult.Optimal, s.Result );
        Assert.Equal( 1.6, s.OptimalX[0], 6 );
        Assert.Equal( 1.2, s.OptimalX[1], 6 );
        Assert.Equal( 2.8, s.OptimalObjectiveFunctionValue, 6 );
      }
      var managed = new SimplexLPSolver();
      var A = Dense( new double[,] { { 1, 2 }, { 3, 1 } } );
      // The managed solver takes the constraint matrix and right side directly and minimizes. The
      // objective is therefore negated to (-1, -1), and its optimum is -2.8 at the same x.
      DoubleVector x = managed.Solve( new DoubleVector( -1.0, -1.0 ), A, new DoubleVector( 4.0, 6.0 ), 2, 0, 0 );
      Assert.True( managed.IsGood );
      Assert.Equal( -2.8, managed.OptimalValue, 6 );
      Assert.Equal( 1.6, x[0], 6 );
    }

    [Fact]
    public void IntegerAndInfeasibleLinearPrograms()
    {
      var p = Lp();
      // The asserted 2.0 matches integral values for both variables: (0, 2), (1, 1) and (2, 0) all
      // give 2, while x = 1 with y = 1.5 would give 2.5.
      p.AddIntegralConstraint( 0, 1 );
      var s = new PrimalSimplexSolver();
      s.Solve( p );
      Assert.Equal( ConstrainedOptimizer.SolveResult.Optimal, s.Result );
      Assert.Equal( 2.0, s.OptimalObjectiveFunctionValue, 6 );

      // x <= 1 together with x >= 2 leaves no feasible point. The reused solver reports Infeasible
      // for this latest Solve.
      var q = new LinearProgrammingProblem( new DoubleVector( 1.0 ) );
      q.AddUpperBoundConstraint( new DoubleVector( 1.0 ), 1 );
      q.AddLowerBoundConstraint( new DoubleVector( 1.0 ), 2 );
      s.Solve( q );
      Assert.Equal( ConstrainedOptimizer.SolveResult.Infeasible, s.Result );
      // An upper bound set before a lower bound on the same variable is kept.
      var r = new LinearProgrammingProblem( new DoubleVector( 1.0 ) );
      r.AddUpperBound( 0, 1 );
      r.AddLowerBound( 0, 0 );
      s.Solve( r );
      Assert.Equal( 1.0, s.OptimalObjectiveFunctionValue, 6 );
    }

    [Fact]
    public void QuadraticProgramsByActiveSetAndInteriorPoint()
    {
      // Builds min x0^2 + x1^2 (Hessian 2I, zero linear term) subject to x0 + x1 = 1, optionally
      // adding x0 <= 0.2. Each call returns a fresh problem for each solver.
      Func<bool, QuadraticProgrammingProblem> qp = bounded =>
      {
        var p = new QuadraticProgrammingProblem( Dense( new double[,] { { 2, 0 }, { 0, 2 } } ), new DoubleVector( 0.0, 0.0 ) );
        p.AddEqualityConstraint( new DoubleVector( 1.0, 1.0 ), 1 );
        if( bounded )
          p.AddUpperBoundConstraint( new DoubleVector( 1.0, 0.0 ), 0.2 );
        return p;
      };
      foreach( bool bounded in new[] { false, true } )
      {
        // Without the bound the minimum is (0.5, 0.5); with it x0 stops at 0.2 and the equality
        // sets x1 = 0.8. The interior-point results are checked to 4 digits only.
        double x0 = bounded ? 0.2 : 0.5;
        var active = new ActiveSetQPSolver();
        Assert.True( active.Solve( qp( bounded ) ) );
        Assert.Equal( x0, active.OptimalX[0], 6 );
        Assert.Equal( 1 - x0, active.OptimalX[1], 6 );
        var ip = new InteriorPointQPSolver();
        ip.Solve( qp( bounded ), new InteriorPointQPSolverParams() );
        Assert.Equal( x0, ip.OptimalX[0], 4 );
        Assert.Equal( 1 - x0, ip.OptimalX[1], 4 );
      }
    }

    [Fact]
    public void QPSolversMoveAlongInequalitiesKeepEqualitiesAndRefuseInfeasibleProblems()
    {
      var H = Dense( new double[,] { { 2, 0 }, { 0, 2 } } );
      // min (x-1)^2 + (y-2.5)^2 under three inequalities and x, y >= 0: (1.4, 1.7).
      var p = new QuadraticProgrammingProblem( H, new DoubleVector( -2.0, -5.0 ) );
      // The constraints read x - 2y >= -2, x + 2y <= 6 and x - 2y <= 2. The free minimum (1, 2.5)
      // has x - 2y = -4 and violates the first. Projecting onto x - 2y = -2 moves it by 0.4 * (1,
      // -2) to (1.4, 1.7), where x + 2y = 4.8 leaves the others slack.
      p.AddLowerBoundConstraint( new DoubleVector( 1.0, -2.0 ), -2 );
      p.AddUpperBoundConstraint( new DoubleVector( 1.0, 2.0 ), 6 );
      p.AddUpperBoundConstraint( new DoubleVector( 1.0, -2.0 ), 2 );
      p.AddLowerBound( 0, 0 );
      p.AddLowerBound( 1, 0 );
      var s = new ActiveSetQPSolver();
      Assert.True( s.Solve( p ) );
      Assert.Equal( 1.4, s.OptimalX[0], 9 );
      Assert.Equal( 1.7, s.OptimalX[1], 9 );
      // min x^2 - 2x + y^2 with x + y = -1 and x, y >= -2, from the infeasible origin: (0, -1).
      var q = new QuadraticProgrammingProblem( H, new DoubleVector( -2.0, 0.0 ) );
      // Substituting y = -1 - x gives 2x^2 + 1, minimized at x = 0; the bounds at -2 stay
      // inactive.
      q.AddEqualityConstraint( new DoubleVector( 1.0, 1.0 ), -1 );
      q.AddLowerBound( 0, -2 );
      q.AddLowerBound( 1, -2 );
      Assert.True( s.Solve( q ) );
      Assert.Equal( 0, s.OptimalX[0], 9 );
      Assert.Equal( -1, s.OptimalX[1], 9 );
      var r = new QuadraticProgrammingProblem( H, new DoubleVector( 0.0, 0.0 ) );
      // x >= 1 and x <= 0 cannot both hold. The active-set solver returns false with a start-point
      // status, and the interior-point solver reports Infeasible through Result.
      r.AddLowerBound( 0, 1 );
      r.AddUpperBoundConstraint( new DoubleVector( 1.0, 0.0 ), 0 );
      Assert.False( s.Solve( r ) );
      Assert.Equal( IActiveSetQPSolver.AlgorithmStatus.FailedToFindFeasibleStartPoint, s.Status );
      var ip = new InteriorPointQPSolver();
      ip.Solve( r );
      Assert.Equal( ConstrainedOptimizer.SolveResult.Infeasible, ip.Result );
    }

    [Fact]
    public void ConstrainedLeastSquaresKeepsTheConstraint()
    {
      var p = new ConstrainedLeastSquaresProblem( Dense( new double[,] { { 1, 0 }, { 0, 1 } } ), new DoubleVector( 2.0, 2.0 ) );
      // Projecting the target (2, 2) onto x0 + x1 <= 2 under an identity matrix gives (1, 1).
      p.AddUpperBoundConstraint( new DoubleVector( 1.0, 1.0 ), 2 );
      var cls = new ConstrainedLeastSquares();
      Assert.True( cls.Solve( p ) );
      Assert.Equal( 1.0, cls.X[0], 6 );
      Assert.Equal( 1.0, cls.X[1], 6 );
    }

    [Fact]
    public void DampedBfgsKeepsTheHessianPositiveDefinite()
    {
      // f = x0^2 + x1^4 with no constraints; steps where s'y is small still give a PD update.
      var problem = new NonlinearProgrammingProblem( 2, x => x[0] * x[0] + Math.Pow( x[1], 4 ) );
      var L = new LagrangianFunction( problem );
      var updater = new DampedBFGSHessianUpdater();
      // An empty multiplier vector, matching a problem with no constraints.
      var lambda = new DoubleVector( 0 );
      // Each call takes the previous B as its last argument, so the three points chain into
      // successive updates starting from the identity.
      DoubleMatrix B = updater.LagrangianHessian( new DoubleVector( 1.0, 1.0 ), lambda, L,
        Dense( new double[,] { { 1, 0 }, { 0, 1 } } ) );
      B = updater.LagrangianHessian( new DoubleVector( 0.5, 0.1 ), lambda, L, B );
      B = updater.LagrangianHessian( new DoubleVector( 0.4, 0.05 ), lambda, L, B );
      // A positive leading entry and a positive determinant are the two leading principal minors.
      // For a symmetric 2x2 matrix, these together mean positive definite.
      Assert.True( B[0, 0] > 0 && B[0, 0] * B[1, 1] - B[0, 1] * B[1, 0] > 0 );
    }

    [Fact]
    public void NonlinearProblemStoresConstraintsAsNonnegativeFunctions()
    {
      var problem = new NonlinearProgrammingProblem( 2, x => x[0] + x[1] );
      // x0^2 + x1^2 <= 2 is kept as 2 - (x0^2 + x1^2) >= 0, which is 1 at (1, 0). The point (-1,
      // -1) gives 0 on the boundary and counts as feasible, while (2, 0) gives -2.
      problem.AddUpperBoundConstraint( 2, x => x[0] * x[0] + x[1] * x[1], 2 );
      Assert.Single( problem.Constraints );
      Constraint c = problem.Constraints[0];
      Assert.Equal( ConstraintType.GreaterThanOrEqualTo, c.Type );
      Assert.Equal( 1.0, c.EvaluateConstraintFunction( new DoubleVector( 1.0, 0.0 ) ), 9 );
      Assert.True( problem.IsFeasiblePoint( new DoubleVector( -1.0, -1.0 ) ) );
      Assert.False( problem.IsFeasiblePoint( new DoubleVector( 2.0, 0.0 ) ) );
    }
  }
}
