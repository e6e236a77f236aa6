using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using ArnoldiSupport;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;
namespace CenterSpace.NMath.Analysis {
#region ActiveSetQPSolver
/// <summary>
/// Solves a general quadratic programming problem using an Active Set algorithm.
/// </summary>
/// <seealso cref="QuadraticProgrammingProblem"/>
/// <seealso cref="IActiveSetQPSolver"/>
/// <remarks>
///    <para>The active set method is used to solve a quadratic programming problem
///    of the form
///    </para>
///    <formula>
///    	\begin{aligned}
///	         &amp;  F(x) = x^THx + c^Tx   &amp;\\
///		 &amp; \text{subject to } Ax \le b&amp;\\
///		 &amp; A_ex = b_e&amp;\\
///		 &amp; l \le x \le u&amp;
///   	\end{aligned}
///    </formula>
///    <para>
///    where <m>H</m> is a symmetric matrix, and the notation <m>y_1 \le y_2</m>
///    means each element <m>y_{1i}</m> of vector <m>y_1</m> satisfies
///    <m>y_{1i} \le y_{2i}</m>.
///    </para>
///    <para>
///    You create an <see cref="ActiveSetQPSolver"/> object, set the
///    desired properties, and call the <see cref="Solve(QuadraticProgrammingProblem, DoubleVector)"/>
///    method, passing in a <see cref="QuadraticProgrammingProblem"/>:
///    </para>
///    <code>
///    DoubleMatrix H = ..., A = ..., 
///                 A_eq = ...;
///    DoubleVector b = ..., l = ..., 
///                 u = ..., b_eq = ...;
///    QuadraticProgrammingProblem problem = new QuadraticProgrammingProblem();
///    // F(x) = x^T H + c^Tx
///    problem.H = H;
///    // Ax &#60;= b
///    problem.Constraints.Add( new LinearConstraint(A, b, ConstraintType.LessThanOrEqualTo) );  
///    // Aeq x = b_eq
///    problem.Constraints.Add( new LinearConstraint(Aeq, b_e, ConstraintType.EqualTo) ); 
///    // lower &#60;= x &#60;= upper
///    problem.VariableBounds.Add( new LinearConstraint(eye(4), l) );  
///    problem.VariableBounds.Add( new LinearConstraint(eye(4), u, ConstraintType.LessThanOrEqualTo) );  
///    ActiveSetQPSolver solver = new ActiveSetQPSolver();
///    solver.Solve(problem);
///    // solution is
///    DoubleVector solution = solver.OptimalX;
///    </code>
///    <para>
///    Alternatively, you can use two <see cref="LinearConstraint"/> objects to
///    represent the same variable bounds:
///    </para>
///    <code>
///    LinearConstraint eye = new LinearConstraint(eye(4));
///    problem.VariableBounds.Add( eye.GreaterThanOrEqualTo(lower) );
///    problem.VariableBounds.Add( eye.LessThanOrEqualTo(upper) );
///    </code>
///    <para>In practice, you add all the necessary constraints to your 
///    <see cref="QuadraticProgrammingProblem"/>, and call <see cref="Solve(QuadraticProgrammingProblem, DoubleVector)"/>
///    to solve the problem. The status of the algorithm is returned in the
///    <see cref="Status"/> property.</para>
/// 
/// </remarks>
/// <example>
/// <para>
/// For example, say that you wish to solve the following quadratic programming problem:
/// </para>
/// <formula>
///   \begin{aligned}
///	         &amp;  F(x) = x^T \begin{bmatrix}1 &amp; -1\\ -1 &amp; 2 \end{bmatrix} + [-2  \quad -6 ] x&amp;\\
///	 &amp; \text{subject to }x_1 + x_2 \le 2&amp; 	\\
///	 &amp; -x_1 + 2x_2 \le 2 &amp; 	\\
///	 &amp;  2 x_1 + x_2 \le 3&amp; 	\\
///	 &amp;  x_1 \ge 0, x_2 \ge 0. &amp;
///   \end{aligned}
/// </formula>
/// <para>
/// Given <m>a</m>, <m>b</m> and <m>c</m> below, this code snippet solves the problem:
/// </para>
///  <code>
///  DoubleMatrix a = new DoubleMatrix(3, 2,
///    1.0, 1.0, -1.0, 2.0, 2.0, 1.0);
///  DoubleVector b = new DoubleVector(2.0, 2.0, 3.0);
///  DoubleVector c = new DoubleVector(0.0, 0.0);
///  DoubleVector x0 = new DoubleVector(5.0, 5.0);
///  
///  DoubleSymmetricMatrix hessian = new DoubleSymmetricMatrix(2);
///  hessian[0, 0] = 2.0;
///  hessian[0, 1] = -2.0;
///  hessian[1, 1] = 4.0;
///  QuadraticProgrammingProblem problem1 = new QuadraticProgrammingProblem(hessian, c, a, b);
///  ActiveSetQPSolver solver = new ActiveSetQPSolver();
///  if (solver.Solve(problem1, x0) == false) {
///    Console.WriteLine("Failed to find solution.");
///  }
///  else {
///       Console.WriteLine("Optimal x: ");
///       Console.WriteLine(solver.OptimalX);
///       Console.WriteLine("Optimal objective function value:");
///       Console.WriteLine(solver.OptimalObjectiveFunctionValue);
///       Console.WriteLine("Lagrange multipliers:");
///       Console.WriteLine(solver.LagrangeMultiplier);
///   }
/// </code>
/// <para>
/// The output from this program is
///   </para>
///  <code>
///       Optimal x: 
///       0.6667
///       1.3333
///       Optimal objective function value:
///       -8.2222
///       Lagrange multipliers:
///       0.0000
///       0.0000
///       1.3333
///       0.0000
///       0.6667
/// </code>
///
/// </example>
public class ActiveSetQPSolver : IActiveSetQPSolver {
    /// <inheritdoc />
    public override AlgorithmStatus Status => _status;

    /// <inheritdoc />
    public override DoubleVector OptimalX => _xk;

    /// <inheritdoc />
    public override double OptimalObjectiveFunctionValue {
        // The objective value is computed lazily on first read and cached; Solve resets the cache
        // to NaN so each new solve recomputes it from the final point.
        get {
            if (double.IsNaN(_objFuncValue)) {
                DoubleMatrix H = _problem.H;
                DoubleVector c = _problem.c;
                // The quadratic term is halved here, so the value is 0.5 x^T H x + c^T x; for H =
                // [[2,-2],[-2,4]], c = 0 and x = (1,1) this gives 0.5 * 2 = 1.
                _objFuncValue = (0.5 * NMathFunctions.Dot(_xk, H * _xk)) +
                  NMathFunctions.Dot(_xk, c);
            }
            return _objFuncValue;
        }
    }

    /// <inheritdoc />
    public override int MaxIterations {
        get => _maxIter;
        set => _maxIter = value;
    }

    /// <inheritdoc />
    public override double MaxSeconds {
        get => _maxSolnTime;
        set => _maxSolnTime = value;
    }

    /// <inheritdoc />
    public override DoubleVector LagrangeMultiplier {
        get {
            // Multipliers are indexed by constraint position, not by active-set position, so
            // inactive constraints report 0 and the vector length is the count of all
            // constraints.
            var m = new DoubleVector(_problem?.Constraints.Count ?? 0);
            for (var i = 0; i < _activeSet.Count; i++) {
                // _s holds one multiplier per active-set entry in the same order as _activeSet, so
                // the two must stay aligned.
                m[_activeSet[i]] = _s[i];
            }
            return m;
        }
    }

    /// <summary>
    /// Gets the set of <see cref="LinearConstraint" />
    /// objects that are active at the optimal solution.
    /// </summary>
    /// <value>The set of constraints that are active at the
    /// optimal solution.</value>
    /// <remarks>
    /// <para>
    /// Indexing these constraints with values from
    /// <see cref="ActiveSet" /> gives you the same indexes
    /// as when you index the <see cref="ActiveSetQPSolver" />'s
    /// <see cref="LagrangeMultiplier" /> property.
    /// </para>
    /// </remarks>
    public override IList<int> ActiveSet => _activeSet;

    /// <summary>
    /// Gets or sets the step size epsilon used to avoid bumping into constraints.
    /// </summary>
    /// <value>
    /// The step size epsilon used to avoid bumping into constraints. The value must be greater than
    /// or equal to <c>0</c> and less than <c>1</c>. The default value is <c>1e-10</c>.
    /// </value>
    /// <remarks>
    /// <para>This property is ignored unless the user assigns a value to the property.
    /// In other words, if this property is never set, this class computes the epsilon
    /// and ignores the property's value.</para>
    /// </remarks>
    public double StepSizeEpsilon {
      get => _stepSizeEps;
      set {
        // Setting the property turns off the automatic epsilon, so the assigned value is used for
        // every later solve on this instance.
        _stepSizeEps = value;
        _autoStepSizeEps = false;
      }
    }

    /// <inheritdoc />
    public override int Iterations => _iterationsRequired;

    /// <inheritdoc />
    public System.Exception SolveException {
      [DebuggerStepThrough]
      get {
          return _status != IActiveSetQPSolver.AlgorithmStatus.UnexpectedException 
            ? (System.Exception) null 
            : _solveException;
      }
    }

    #region Constructor

    /// <summary>
    /// Initializes a new <see cref="ActiveSetQPSolver" /> instance.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The default properties for an <see cref="ActiveSetQPSolver" /> are given in this table.
    /// </para>
    /// <list type="table">
    ///   <listheader>
    ///     <term>Property</term><description>Default Value</description>
    ///   </listheader>
    ///    <item>
    ///      <term><see cref="MaxIterations" /></term>
    ///      <description><c>100000</c></description>
    ///    </item>
    ///    <item>
    ///      <term><see cref="MaxSeconds" /></term>
    ///      <description><c>600</c></description>
    ///    </item>
    ///    <item>
    ///      <term><see cref="StepSizeEpsilon" /></term>
    ///      <description>internally computed</description>
    ///    </item>
    /// </list>
    /// </remarks>
    [DebuggerStepThrough]
    public ActiveSetQPSolver() {
      _timer = new Stopwatch();
    }
    #endregion

    #region Methods
    /// <inheritdoc />
    public override bool Solve(QuadraticProgrammingProblem problem) {
      // With no starting point the origin is used, sized by the number of columns of H.
      return Solve(problem, new DoubleVector(problem.H.Cols));
    }

    /// <inheritdoc />
    public override bool Solve(QuadraticProgrammingProblem problem, DoubleVector startingPoint) {
      _solveException = null;
      _objFuncValue = double.NaN;
      _problem = problem;

      // The feasibility tolerance grows with the start point's size but never drops below 1e-8; a
      // start norm of 1e4 gives 1e-4.
      double feasibleTolerance = Math.Max(1e-8, 1e-8 * startingPoint.TwoNorm());

      // Variable bounds are converted into ordinary constraints and moved into the problem's
      // constraint list, so the problem passed in is changed and its bounds are cleared.
      List<LinearConstraint> boundConstraints = BoundedVariableProblem.BoundsToConstraints(problem);
      DoubleVector feasiblePoint;
      if (boundConstraints.Count > 0) {
        for (var i = 0; i < boundConstraints.Count; i++) {
          _problem.Constraints.Add(boundConstraints[i]);
        }
        _problem.VariableBounds.Clear();
      }

      if (_problem.PointIsFeasible(startingPoint)) {
        feasiblePoint = (DoubleVector)startingPoint.Clone();
      }
      else {
        // The least-squares start point is tried first; the simplex-based search is used only when
        // that point still fails the feasibility check.
        feasiblePoint = FindFeasibleStartPoint(_problem.Constraints, startingPoint);
        if (!_problem.PointIsFeasible(feasiblePoint)) {
          DoubleVector feasibleSolution = null;
          try {
            feasibleSolution = FindFeasibleStartPointLP(_problem.Constraints, startingPoint);
          }
          catch (System.Exception) {
            feasibleSolution = null;
          }
          // If the simplex search returns null, no feasible start point is available.
          if (feasibleSolution == null) {
            _status = IActiveSetQPSolver.AlgorithmStatus.FailedToFindFeasibleStartPoint;
            return false;
          }
          if (feasibleSolution != null) {
            if (!_problem.PointIsFeasible(feasibleSolution, feasibleTolerance)) {
              _status = IActiveSetQPSolver.AlgorithmStatus.FailedToFindFeasibleStartPoint;
              return false;
            }
            feasiblePoint = feasibleSolution;
          }
        }
      }
      if (_autoStepSizeEps) {
        _stepSizeEps = ComputeStepSizeEps(feasiblePoint);
      }
      // The variable count is taken from the starting point, so its length must match the columns
      // of H and of every constraint.
      _numberOfVariables = startingPoint.Length;
      UpdateConstraintSets(feasiblePoint);

      _iterationsRequired = 0;

      // With only equality constraints the active set never changes, so one KKT solve gives the
      // answer.
      if (_inequalityConstraints.Count == 0) { // no inequality constraints, just solve once!
        return GetSolutionToInequalityProblem(feasiblePoint);
      }

      _timer.Reset();
      _timer.Start();
      // continue until stopping condition found
      while (true) {
        try {
          // ARunIteration returns false only when the optimality test passes; every other outcome
          // continues the loop.
          if (!ARunIteration(ref feasiblePoint)) {
            break;
          }
        }
        catch (System.Exception ex) {
          _status = IActiveSetQPSolver.AlgorithmStatus.UnexpectedException;
          _xk = feasiblePoint;
          _solveException = ex;
          return false; 
        }
        _iterationsRequired++;
        // Limits are checked after each completed iteration, so the returned point is the last one
        // reached, not an optimum.
        if (_iterationsRequired >= _maxIter) {
          _xk = feasiblePoint;
          _status = IActiveSetQPSolver.AlgorithmStatus.MaximumIterationsExceeded;
          return false; // no solution found
        }
        var elapsedMilliseconds = _timer.ElapsedMilliseconds;
        if (elapsedMilliseconds / 1000.0 > _maxSolnTime) {
          _xk = feasiblePoint;
          _status = IActiveSetQPSolver.AlgorithmStatus.MaximumTimeExceeded;
          return false; // exceeded maximum time
        }
      }
      _timer.Stop();
      _xk = feasiblePoint;
      _status = IActiveSetQPSolver.AlgorithmStatus.ConvergedToSolution;
      return true;
    }

    private bool ARunIteration(ref DoubleVector currentX) {
      DoubleVector activeSetSoln = SolveActiveSetProblem(currentX);

      // The KKT solution stacks the step p over the multipliers; the first n entries are the step.
      var p = activeSetSoln[new Slice(0, currentX.Length)];
      // A step no larger than the epsilon is treated as zero, meaning the point is stationary for
      // the current active set.
      if (p.InfinityNorm() <= _stepSizeEps) {
        _s = activeSetSoln.Length > currentX.Length
          ? activeSetSoln[new Range(currentX.Length, Position.End)]
          : new DoubleVector();

        // check optimal
        var optimal = true;
        var minm = 0.0;
        var minIdx = -1;
        for (var i = 0; i < _s.Length; i++) {
          var mi = _s[i];
          if (mi < 0.0) {
            // Only inequality constraints need nonnegative multipliers; equality multipliers may
            // have either sign.
            if (_inequalityConstraints.Contains(_activeSet[i])) {
              optimal = false;
              if (mi < minm) {
                minm = mi;
                minIdx = i;
              }
            }
          }
        }
        if (optimal) {
          return false;
        }
        if (minIdx >= 0) {
          // The inequality with the most negative multiplier is dropped, which lets the next step
          // move off that constraint.
          _activeSet.Remove(_activeSet[minIdx]);
        }
        return true;
      }

      var constraints = _problem.Constraints;
      var alpha = 1.0;
      var add = -1; // new constraint to add, if needed (-1 = don't add to list)
      for (var i = 0; i < constraints.Count; i++) {
        var c = constraints[i];
        if (!double.IsInfinity(c.RightHandSide)) {
          var denom = NMathFunctions.Dot(c.Coefficients, p);
          // Only inactive constraints whose value falls along p can block the step; the negated
          // test also passes a NaN denominator through.
          if (!_activeSet.Contains(i) && !(denom >= 0.0)) {
            var numer = NMathFunctions.Dot(c.Coefficients, currentX);
            // Ratio test: the fraction of p that reaches the constraint, e.g. slack 0.5 over a
            // rate of -2 gives -0.25 before the absolute value.
            var newAlpha = (c.RightHandSide - numer) / denom;
            if (newAlpha < alpha) {
              alpha = newAlpha;
              add = i;
            }
          }
        }
      }
      // The step is capped at the full step of 1; a blocking constraint found below 1 is added to
      // the active set.
      alpha = Math.Min(1.0, Math.Abs(alpha));
      currentX = currentX + alpha * p;
      if (alpha < 1.0) {
        _activeSet.Add(add);
      }
      return true;
    }

    private DoubleVector SolveActiveSetProblem(DoubleVector x) {
      var eqProb = new EqualityConstrainedQPProblem();
      // Rows of active constraints with an infinite or NaN right-hand side stay zero in A.
      var A = new DoubleMatrix(_activeSet.Count, _numberOfVariables);
      var slicer = Slice.All;
      
      for( var i = 0; i < _activeSet.Count; i++ ) {
          var rhs = _problem.Constraints[_activeSet[i]].RightHandSide;
          if (double.IsInfinity(rhs)) continue;
          if (double.IsNaN(rhs)) continue;
          A[i, slicer] = _problem.Constraints[_activeSet[i]].Coefficients;
      }
      eqProb.ConstraintMatrix = A;
      eqProb.HessianMatrix = _problem.H;
      // The subproblem is posed in the step: its gradient is Hx + c at the current point and its
      // right-hand side is zero, so the step stays on the active constraints.
      var c = _problem.H * x + _problem.c;
      eqProb.LinearTerm = c;
      eqProb.ConstraintVector = new DoubleVector(_activeSet.Count);
      var solution = _kktSolver.SolveKkt(eqProb, x);
      return solution;
    }

    private void UpdateConstraintSets(DoubleVector x) {
      IList<LinearConstraint> constraints = _problem.Constraints;
      _activeSet.Clear();
      _inequalityConstraints.Clear();
      _equalityConstraints.Clear();
      for (var i = 0; i < constraints.Count; i++) {
        LinearConstraint c = constraints[i];
        if (!double.IsInfinity(c.RightHandSide)) {
          var vec = NMathFunctions.Dot(c.Coefficients, x);
          // An equality is always active; an inequality counts as active when its residual is
          // within that constraint's own tolerance.
          if (c.Type == ConstraintType.EqualTo || Math.Abs(vec - c.RightHandSide) <= c.Tolerance) {
            _activeSet.Add(i);
          }
          // Every constraint that is not greater-than-or-equal is filed as an equality.
          if (c.Type == ConstraintType.GreaterThanOrEqualTo) {
            _inequalityConstraints.Add(i);
            continue;
          }
          _equalityConstraints.Add(i);
        }
      }
    }

    /// <summary>
    /// Epsilon is 1e-10 times the point's norm, clamped to [1e-10, 1e-5]; a norm of 1e3 gives 1e-7.
    /// </summary>
    private static double ComputeStepSizeEps(DoubleVector x0) {
      double minv = 1e-10;
      var x0Norm = x0.TwoNorm();
      var epsilon = minv * x0Norm;

      if (epsilon < minv) {
        return minv;
      }
      var maxv = 1e-5;
      if (epsilon > maxv) {
        return maxv;
      }
      return epsilon;
    }

    private static DoubleVector FindFeasibleStartPoint(IList<LinearConstraint> constraints, DoubleVector x0) {
        var n = x0.Length;
        var npos = constraints.Count;
        var A = new DoubleMatrix(npos, n);
        var b = new DoubleVector(npos);

        // construct overdetermined linear system of inequality constraints to solve
        for (var i = 0; i < ( constraints.Count ); i++) {
            if( double.IsInfinity(constraints[i].RightHandSide) ) continue;
            A[i, Slice.All] = constraints[i].Coefficients;
            b[i] = ( constraints[i].RightHandSide );
        }

        const double SVAL_TOL = 1.0e-10; // Just according to numerical stability
        var minc = SVAL_TOL; // just according to numerical stability
        var svd = new DoubleSVDecomp(A);
        // Singular values below 1e-10 are zeroed instead of inverted, to avoid dividing by
        // near-zero values.
        var sVals = svd.SingularValues.Apply(s => s < minc ? 0 : 1/s);
        var VT = svd.RightVectors;
        for (var j = 0; j < ( VT.Cols ); j++) {
          DoubleVector col = VT.Col(j).Scale(sVals[j]);
        }
        var bp = NMathFunctions.Product(svd.LeftVectors.Transpose(), b);
        var x = NMathFunctions.Product(VT, bp);
        return x;
    }

    private static DoubleVector FindFeasibleStartPointLP(IList<LinearConstraint> constraints, DoubleVector startPoint) {
      int nConstraints = constraints.Count;
      int N            = startPoint.Length;
      var constraints2 = new List<LinearConstraint>();
      var slice        = new Slice(0, 1);
      for (var i = 0; i < ( constraints.Count ); i++) {
        LinearConstraint c = constraints[i];
        // Each constraint gets its own extra column for an artificial variable placed after the n
        // original variables.
        var vec = new DoubleVector(N + nConstraints);
        slice.Set(0, c.Coefficients.Length, 1);
        vec[slice] = c.Coefficients;
        var coef = 0.0;
        if (c.Type == ConstraintType.EqualTo) {
          // For an equality the artificial column's sign opposes the start point's residual, so it
          // can absorb that residual.
          coef = -Math.Sign(NMathFunctions.Dot(c.Coefficients, startPoint) - c.RightHandSide);
        }
        else if (c.Type == ConstraintType.GreaterThanOrEqualTo) {
          coef = 1;
        }
        else {
          throw new NMathException("unknown constraint type " + c.Type);
        }
        vec[c.Coefficients.Length + i] = coef;
        constraints2.Add(new LinearConstraint(vec, c.RightHandSide, c.Type));
        var constraint2 = new DoubleVector(N + nConstraints);
        constraint2[N + i] = 1.0;
        // Each artificial variable is constrained to be nonnegative.
        constraints2.Add(new LinearConstraint(constraint2, 0.0, ConstraintType.GreaterThanOrEqualTo));
      }
      var variables = new DoubleVector(startPoint.Length + constraints.Count);
      slice.Set(startPoint.Length, Position.End, 1);
      // The objective weights every artificial variable by -1 and leaves the original variables at
      // zero.
      variables.Set(slice, -1.0);

      var solver = new PrimalSimplexSolver();
      var problem = new LinearProgrammingProblem(variables);
      problem.Constraints = constraints2;
      try {
          solver.Solve(problem);
      }
      catch ( System.Exception ) {
          return null;
      }

      if (solver.Result != ConstrainedOptimizer.SolveResult.Optimal) {
          return null;
      }
      slice.Set(0, startPoint.Length, 1);
      // Only the first n entries, the original variables, are returned as the start point.
      return solver.OptimalX[slice];
    }


    private bool GetSolutionToInequalityProblem(DoubleVector x0) {
      if (_inequalityConstraints.Count != 0) {
        throw new NMathException(
            $"{_inequalityConstraints.Count} is the number of equality constraints.");
      }

      int nConstraints    = _equalityConstraints.Count;
      int nVariables      = x0.Length;
      var A               = new DoubleMatrix(nConstraints, nVariables);
      var b               = new DoubleVector(nConstraints);
      for (var i = 0; i < ( nConstraints ); i++) {
        int idx = _equalityConstraints[i];
        A[i, Slice.All] = ( _problem.Constraints[idx].Coefficients );
        b[i] = ( _problem.Constraints[idx].RightHandSide );
      }
      var prob       = new EqualityConstrainedQPProblem();
      prob.HessianMatrix     = _problem.H;
      prob.LinearTerm        = _problem.c;
      prob.ConstraintMatrix  = A;
      prob.ConstraintVector  = b;
      DoubleVector result;
      try {
          result = _kktSolver.SolveKkt(prob, x0);
      }
      catch ( System.Exception ex ) {
          _solveException = ex;
          _status    = IActiveSetQPSolver.AlgorithmStatus.UnexpectedException;
          _xk        = x0;
          return false;
      }
      _status               = IActiveSetQPSolver.AlgorithmStatus.ConvergedToSolution;
      _iterationsRequired   = 1;
      // Entries after the first n are the equality multipliers, in _equalityConstraints order.
      _s = result.Length > nVariables 
        ? result[new Range(nVariables, Position.End)] 
        : new DoubleVector();
      _xk = result[new Slice(0, nVariables)];
      return true;
    }
    #endregion

    private Stopwatch _timer;
    private QuadraticProgrammingProblem _problem;
    private int _numberOfVariables;
    private DoubleVector _xk;
    private int _iterationsRequired;
    private DoubleVector _s;
    private IActiveSetQPSolver.AlgorithmStatus _status;
    private System.Exception _solveException;
    private int _maxIter = 100000;
    private double _maxSolnTime = 600.0;
    private bool _autoStepSizeEps = true;
    private double _stepSizeEps = 1e-10;
    private IList<int> _activeSet = new List<int>();
    private IList<int> _inequalityConstraints = new List<int>();
    private IList<int> _equalityConstraints = new List<int>();
    private KktSystemBuilder _kktSolver = new NullSpaceQPSolver();
    private double _objFuncValue = double.NaN;
  }
  #endregion
}
