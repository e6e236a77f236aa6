namespace CenterSpace.NMath.Analysis {
  using System;

  using CenterSpace.NMath.Core;

  [Serializable]
  [Obsolete("Use PrimalSimplexSolver")]
  public class SimplexLPSolver : ICloneable {

    #region Constructors

    //Constructors Start
    public SimplexLPSolver()
      : this(DEFAULT_TOLERANCE, DEFAULT_EPSILON) {
    }

    public SimplexLPSolver(double tolerance)
      : this(tolerance, DEFAULT_EPSILON) {
    }

    public SimplexLPSolver(double tolerance, double epsilon) {
      this.tolerance_ = tolerance;
      this.Epsilon = epsilon;
    }
    //Constructors End

    #endregion Constructors


    #region Methods

    //Methods Start
    // Stores the SolutionStatus of the problem.
    public enum SolutionStatus {
      FiniteSolutionFound = 0,  // Solution was found
      Unbounded,                // Solution is unbounded
      Infeasible                // Problem is infeasible
    }
    //Methods End

    #endregion Methods


    #region Properties

    //Properties Start
    // Narrower tolerance == more iterations but more accuracy.
    protected static double DEFAULT_TOLERANCE = 1.0E-07;

    /// <summary>
    /// Changing the default affects only solvers constructed afterwards; existing instances keep
    /// their own Tolerance.
    /// </summary>
    public static double DefaultTolerance {
      get { return DEFAULT_TOLERANCE; }
      set { DEFAULT_TOLERANCE = value; }
    }

    // Used to avoid numerical errors which can interfere with
    // correctly determining optimality.
    protected static double DEFAULT_EPSILON = 1.0E-10;

    /// <summary>
    /// Affects only solvers constructed afterwards.
    /// </summary>
    public static double DefaultEpsilon {
      get { return DEFAULT_EPSILON; }
      set { DEFAULT_EPSILON = value; }
    }

    // Like tolerance, avoids numerical errors, but does not affect
    // our tolerance for error when solution procedure terminates.
    private double epsilon_;

    /// <summary>
    /// Used only when reading the solution out of the tableau.
    /// </summary>
    public double Epsilon {
      get { return epsilon_; }
      set { epsilon_ = value; }
    }

    public SolutionStatus Status {
      get { return status_; }
    }

    /// <summary>
    /// Before any solve, Status reads Infeasible and IsGood is false.
    /// </summary>
    protected SolutionStatus status_ = SolutionStatus.Infeasible;

    public DoubleVector Solution {
      get { return solution_; }
    }

    protected DoubleVector solution_;

    public double OptimalValue {
      get { return optimalValue_; }
    }

    protected double optimalValue_ = Double.NaN;

    // Checks that solution status is FiniteSolutionFound
    public bool IsGood {
      get {
        return (status_ == SolutionStatus.FiniteSolutionFound);
      }
    }

    /// <summary>
    /// Passed to the simplex as Eps, the threshold for pivot entries and phase-one tests.
    /// </summary>
    public double Tolerance {
      get { return tolerance_; }
      set { tolerance_ = value; }
    }

    protected double tolerance_;

    //Properties End

    #endregion Properties


    #region ICloneable Members

    public object Clone() {
      // The clone takes DefaultEpsilon as it is now, not this instance's Epsilon. Tolerance,
      // status, optimal value and a copy of the solution are carried over.
      SimplexLPSolver rhs = new SimplexLPSolver();

      if (this.solution_ != null) {
        rhs.solution_ = (DoubleVector)this.solution_.Clone();
      }
      rhs.optimalValue_ = this.optimalValue_;
      rhs.status_ = this.status_;
      rhs.tolerance_ = this.tolerance_;

      return rhs;
    }

    #endregion

    #region LP Solvers
    // All of the following routines find the minimum value of
    // objectiveFunction^T x
    // subject to constraints on x given by the other arguments
    // to the functions, and subject to x >= 0 component-wise.
    //
    // First few arguments to all LP solvers are the same, help
    // describe these first:
    //   objectiveFunction     -- coefficients in objective function
    //   upperBounds           -- no component of solution can exceed
    //                            the corresponding component of this
    //                            vector
    //   lowerBounds           -- no component of solution can be smaller
    //                            than the corresponding component of this
    //                            vector
    //   constraints           -- a matrix giving the coefficients of the
    //                            constraints.
    //   rightHandSides        -- a vector giving the corresponding right hand
    //                            sides of the constraints.
    //   numLessThan           -- the number of constraints which are LessThan
    //                            inequalities (<=).  For these constraints, the
    //                            slack variables are set to +1.
    //   numGreaterThan        -- the number of constraints which are GreaterThan
    //                            inequalities (>=).  For these constraints,
    //                            artificial variables are used.
    //   numEqual              -- the number of equality constraints.
    //                            artificial variables are used.
    // Constraints must be in correct order:
    // LessThan constraints must come first, and then the GreaterThan constraints,
    // and then equality constraints.

    /// <summary>
    ///  Solves the problem <c> Min cTx subject to 0 <= x <= upperBounds </c>.
    /// </summary>
    /// <param name="objectiveFunction">Vector of coefficients.</param>
    /// <param name="upperBounds">Upper limits on solution component values.</param>
    /// <returns>The optimal solution, which can be obtained by simple examination
    /// in this case.</returns>
    public DoubleVector Solve(DoubleVector objectiveFunction,
                              DoubleVector upperBounds) {
      CheckPreconditions(objectiveFunction, upperBounds);

      // Construct the constraints matrix - an identity matrix.  Provide for
      // two sets of constraints: upper bounds and lower bounds.
      DoubleMatrix constraints = new DoubleMatrix(2 * upperBounds.Length,
                                                  upperBounds.Length);
      DoubleVector rightHandSides = new DoubleVector(2 * upperBounds.Length);
      // Each variable gets one row x_i <= upperBounds[i]. All are passed as LessThan, so phase one
      // is skipped.
      for (int i = 0; i < upperBounds.Length; i++) {
        constraints[i, i] = 1.0;
        rightHandSides[i] = upperBounds[i];
      }

      // All on less than side - often no extra pivoting is needed
      // to find the best solution.
      return SolveSimplex(objectiveFunction, constraints,
        rightHandSides, upperBounds.Length, 0, 0);
    }


    /// <summary>
    /// Solves the problem <c> Min cTx subject to lowerBounds <= x <= upperBounds </c>.
    /// </summary>
    /// <param name="objectiveFunction">Vector of coefficients.</param>
    /// <param name="lowerBounds">Lower limits on solution component values.</param>
    /// <param name="upperBounds">Upper limits on solution component values.</param>
    /// <returns>The optimal solution, which can be obtained by simple examination
    /// in this case.</returns>
    public DoubleVector Solve(DoubleVector objectiveFunction,
                              DoubleVector lowerBounds,
                              DoubleVector upperBounds) {
      CheckPreconditions(objectiveFunction, lowerBounds, upperBounds);

      // Construct the constraints matrix - an identity matrix.  Provide for
      // two sets of constraints: upper bounds and lower bounds.
      DoubleMatrix constraints = new DoubleMatrix(2 * lowerBounds.Length,
                                                  lowerBounds.Length);
      DoubleVector rightHandSides = new DoubleVector(2 * lowerBounds.Length);
      int i;
      // Rows 0 to n-1 are x_i <= upper and rows n to 2n-1 are x_i >= lower. A zero lower bound
      // still yields a GreaterThan row, so phase one runs whenever there is a variable.
      for (i = 0; i < upperBounds.Length; i++) {
        constraints[i, i] = 1.0;
        rightHandSides[i] = upperBounds[i];
      }
      for (i = 0; i < lowerBounds.Length; i++) {
        constraints[upperBounds.Length + i, i] = 1.0;
        rightHandSides[upperBounds.Length + i] = lowerBounds[i];
      }

      // Upper bounds on the less than side, lower bounds on the
      // greater than side.
      return SolveSimplex(objectiveFunction, constraints,
        rightHandSides, upperBounds.Length, lowerBounds.Length, 0);
    }

    /// <summary>
    /// Solves the problem <c> Min cTx subject to Ax [R] b, 0 <= x <= upperBounds </c>,
    /// where <c>[R]</c> means <c>=</c>, <c><=</c>, or <c>>=</c>.
    /// </summary>
    /// <param name="objectiveFunction">Vector of coefficients for objective function.</param>
    /// <param name="constraints">Constraints on the variables (if any).</param>
    /// <param name="rightHandSides">Right hand sides of the constraints (if any).</param>
    /// <param name="numLessThan">Number of less than or equal constraints (if any).</param>
    /// <param name="numGreaterThan">Number of greater than or equal constraints (if any).</param>
    /// <param name="numEqual">Number of equality constraints (if any).</param>
    /// <param name="upperBounds">Upper limits on solution component values.</param>
    /// <returns>The optimal solution.</returns>
    public DoubleVector Solve(DoubleVector objectiveFunction,
                              DoubleMatrix constraints,
                              DoubleVector rightHandSides,
                              int numLessThan,
                              int numGreaterThan,
                              int numEqual,
                              DoubleVector upperBounds) {
      CheckPreconditions(objectiveFunction, upperBounds);

      // Upper-bound rows go directly after the LessThan block and are counted as LessThan. For 2
      // LessThan, 1 GreaterThan, 1 equality and 3 variables: rows 0-1 are LessThan, 2-4 the
      // bounds, 5 GreaterThan and 6 equality. The call then passes 5, 1, 1.
      DoubleMatrix newConstraints =
        new DoubleMatrix(constraints.Rows + upperBounds.Length,
                         constraints.Cols);
      DoubleVector newRightHandSides =
        new DoubleVector(rightHandSides.Length + upperBounds.Length);

      // Copy existing "<" constraints to the top of new constraint
      // matrix.
      if (numLessThan > 0) {
        newConstraints[new Slice(0, numLessThan),
          Slice.All] = constraints[new Slice(0, numLessThan), Slice.All];
        newRightHandSides[new Slice(0, numLessThan)] =
          rightHandSides[new Slice(0, numLessThan)];
      }

      // Add constraints for bounds
      for (int i = 0; i < upperBounds.Length; i++) {
        newConstraints[numLessThan + i, i] = 1.0;
        newRightHandSides[numLessThan + i] = upperBounds[i];
      }

      // Copy existing ">" constraints after the "<" constraints
      if (numGreaterThan > 0) {
        newConstraints[new Slice(numLessThan + upperBounds.Length,
          numGreaterThan), Slice.All] =
          constraints[new Slice(numLessThan, numGreaterThan),
            Slice.All];
        newRightHandSides[new Slice(numLessThan +
          upperBounds.Length, numGreaterThan)] =
          rightHandSides[new Slice(numLessThan, numGreaterThan)];
      }

      // Copy existing "=" bounds after "<" and ">" constraints
      if (numEqual > 0) {
        newConstraints[new Slice(numLessThan + numGreaterThan + upperBounds.Length,
          numEqual), Slice.All] =
          constraints[new Slice(numLessThan + numGreaterThan, numEqual),
            Slice.All];
        newRightHandSides[new Slice(numLessThan + numGreaterThan + upperBounds.Length,
          numEqual)] =
          rightHandSides[new Slice(numLessThan + numGreaterThan, numEqual)];
      }

      // The general checks run on the combined system inside the six-argument overload.
      return Solve(objectiveFunction,
        newConstraints, newRightHandSides,
        numLessThan + upperBounds.Length,
        numGreaterThan,
        numEqual);
    }


    /// <summary>
    /// Solves the problem <c> Min cTx subject to Ax [R] b, lowerBounds <= x <= upperBounds </c>
    /// where <c>[R]</c> means <c>=</c>, <c><=</c>, or <c>>=</c>.
    /// </summary>
    /// <param name="objectiveFunction">Vector of coefficients for objective function.</param>
    /// <param name="constraints">Constraints on the variables (if any).</param>
    /// <param name="rightHandSides">Right hand sides of the constraints (if any).</param>
    /// <param name="numLessThan">Number of less than or equal constraints (if any).</param>
    /// <param name="numGreaterThan">Number of greater than or equal constraints (if any).</param>
    /// <param name="numEqual">Number of equality constraints (if any).</param>
    /// <param name="lowerBounds">Lower limits on solution component values.</param>
    /// <param name="upperBounds">Upper limits on solution component values.</param>
    /// <returns>The optimal solution.</returns>
    public DoubleVector Solve(DoubleVector objectiveFunction,
                              DoubleMatrix constraints,
                              DoubleVector rightHandSides,
                              int numLessThan,
                              int numGreaterThan,
                              int numEqual,
                              DoubleVector lowerBounds,
                              DoubleVector upperBounds) {
      CheckPreconditions(objectiveFunction, lowerBounds, upperBounds);

      // Upper bounds follow the LessThan rows, and lower bounds follow the GreaterThan rows and
      // count as GreaterThan; equalities come last. With 2, 1, 1 and 3 variables: rows 0-1, then
      // 2-4 upper, 5, then 6-8 lower, then 9 equality. The call passes 5, 4, 1.
      DoubleMatrix newConstraints =
        new DoubleMatrix(constraints.Rows + 2 * lowerBounds.Length,
                         constraints.Cols);
      DoubleVector newRightHandSides =
        new DoubleVector(rightHandSides.Length + 2 * lowerBounds.Length);

      // Copy existing "<" constraints to the top of new constraint
      // matrix.
      if (numLessThan > 0) {
        newConstraints[new Slice(0, numLessThan),
          Slice.All] = constraints[new Slice(0, numLessThan), Slice.All];
        newRightHandSides[new Slice(0, numLessThan)] =
          rightHandSides[new Slice(0, numLessThan)];
      }

      // Add constraints for bounds
      for (int i = 0; i < upperBounds.Length; i++) {
        newConstraints[numLessThan + i, i] = 1.0;
        newRightHandSides[numLessThan + i] = upperBounds[i];
      }

      // Copy existing ">" constraints after the "<" constraints
      if (numGreaterThan > 0) {
        newConstraints[new Slice(numLessThan + upperBounds.Length,
          numGreaterThan), Slice.All] =
          constraints[new Slice(numLessThan, numGreaterThan),
            Slice.All];
        newRightHandSides[new Slice(numLessThan +
          upperBounds.Length, numGreaterThan)] =
          rightHandSides[new Slice(numLessThan, numGreaterThan)];
      }

      // Add constraints for lower bounds
      for (int i = 0; i < lowerBounds.Length; i++) {
        newConstraints[numLessThan + upperBounds.Length + numGreaterThan + i, i] = 1.0;
        newRightHandSides[numLessThan + upperBounds.Length + numGreaterThan + i] =
          lowerBounds[i];
      }

      // Copy existing "=" bounds after "<" and ">" constraints
      if (numEqual > 0) {
        newConstraints[new Slice(numLessThan +
          numGreaterThan + 2 * upperBounds.Length,
          numEqual), Slice.All] =
          constraints[new Slice(numLessThan + numGreaterThan,
            numEqual), Slice.All];
        newRightHandSides[new Slice(numLessThan +
          numGreaterThan + 2 * upperBounds.Length,
          numEqual)] =
          rightHandSides[new Slice(numLessThan + numGreaterThan,
            numEqual)];
      }

      return Solve(objectiveFunction,
        newConstraints, newRightHandSides,
        numLessThan + upperBounds.Length,
        numGreaterThan + lowerBounds.Length,
        numEqual);
    }

    /// <summary>
    /// Solves the problem <c> Min cTx subject to Ax [R] b, x >= 0 </c>,
    /// where <c>[R]</c> means <c>=</c>, <c><=</c>, or <c>>=</c>.
    /// </summary>
    /// <param name="objectiveFunction">Vector of coefficients for objective function.</param>
    /// <param name="constraints">Constraints on the variables (if any).</param>
    /// <param name="rightHandSides">Right hand sides of the constraints (if any).</param>
    /// <param name="numLessThan">Number of less than or equal constraints (if any).</param>
    /// <param name="numGreaterThan">Number of greater than or equal constraints (if any).</param>
    /// <param name="numEqual">Number of equality constraints (if any).</param>
    /// <returns></returns>
    public DoubleVector Solve(DoubleVector objectiveFunction,
                              DoubleMatrix constraints,
                              DoubleVector rightHandSides,
                              int numLessThan,
                              int numGreaterThan,
                              int numEqual) {
      CheckPreconditions(objectiveFunction, constraints, rightHandSides,
        numLessThan, numGreaterThan, numEqual);
      return SolveSimplex(objectiveFunction, constraints, rightHandSides, numLessThan, numGreaterThan, numEqual);
    }
    #endregion

    #region Precondition checkers
    // Checkpreconditions works for all combinations of arguments

    private static void CheckPreconditions(
      DoubleVector objectiveFunction,
      DoubleMatrix constraints,
      DoubleVector rightHandSides,
      int numLessThan,
      int numGreaterThan,
      int numEqual,
      DoubleVector lowerBounds,
      DoubleVector upperBounds) {
      CheckPreconditions(objectiveFunction, lowerBounds, upperBounds);
      CheckPreconditions(objectiveFunction, constraints, rightHandSides,
        numLessThan, numGreaterThan, numEqual);
    }

    // For case of upper bounds only.
    private static void CheckPreconditions(
      DoubleVector objectiveFunction,
      DoubleVector upperBounds) {

      if (upperBounds == null) {
        throw new InvalidArgumentException("UpperBounds are null.");
      }
      if (upperBounds.Length != objectiveFunction.Length) {
        throw new InvalidArgumentException("LowerBounds and objectiveFunction are different sizes.");
      }
      // Every upper bound must be strictly positive; zero is rejected too.
      if (NMathFunctions.MinValue(upperBounds) <= 0) {
        throw new InvalidArgumentException("Upper bounds cannot be negative.");
      }
    }

    // For case of lower and upper bounds.
    private static void CheckPreconditions(
      DoubleVector objectiveFunction,
      DoubleVector lowerBounds,
      DoubleVector upperBounds) {

      if (lowerBounds == null || upperBounds == null) {
        throw new InvalidArgumentException("LowerBounds and/or upperBounds are null.");
      }
      if (lowerBounds.Length != upperBounds.Length) {
        throw new MismatchedSizeException(
          "LowerBounds and upperBounds must be same length.");
      }

      if (lowerBounds.Length != objectiveFunction.Length) {
        throw new InvalidArgumentException("LowerBounds and objectiveFunction are different sizes.");
      }
      // Lower bounds may be zero, upper bounds must be above zero, and each lower bound must not
      // exceed its upper bound.
      if (NMathFunctions.MinValue(lowerBounds) < 0) {
        throw new InvalidArgumentException("Lower bounds cannot be negative.");
      }
      if (NMathFunctions.MinValue(upperBounds) <= 0) {
        throw new InvalidArgumentException("Upper bounds cannot be negative.");
      }
      for (int i = 0; i < lowerBounds.Length; i++) {
        if (lowerBounds[i] > upperBounds[i]) {
          throw new InvalidArgumentException(
            "LowerBounds cannot be gretaer than upperBounds.");
        }
      }
    }

    // General precondition checker, for all argument combos.
    private static void CheckPreconditions(
      DoubleVector objectiveFunction,
      DoubleMatrix constraints,
      DoubleVector rightHandSides,
      int numLessThan,
      int numGreaterThan,
      int numEqual) {

      // must be an objective function
      if (objectiveFunction == null) {
        throw new InvalidArgumentException("Objective function is null.");
      }

      if (objectiveFunction.Length == 0) {
        throw new InvalidArgumentException("Objective function is empty.");
      }

      // constraints must not be null, size > 0
      if (constraints == null) {
        throw new InvalidArgumentException("Constraints are null.");
      }

      if (constraints.Rows == 0) {
        throw new InvalidArgumentException("Constraints are empty.");
      }

      // Right hand sides must not be null, size > 0
      if (rightHandSides == null) {
        throw new InvalidArgumentException("Right hand sides are null.");
      }

      if (rightHandSides.Length == 0) {
        throw new InvalidArgumentException("Right hand sides are empty.");
      }

      // Exact numbers of < and > and = constraints must be
      // given (but can be zero).
      if (numLessThan < 0) {
        throw new InvalidArgumentException("Number LessThan must be non-negative.");
      }

      if (numGreaterThan < 0) {
        throw new InvalidArgumentException("Number GreaterThan must be non-negative.");
      }

      if (numEqual < 0) {
        throw new InvalidArgumentException("Number Equal must be non-negative.");
      }

      // The counts must add up exactly to the row count, because the solver locates each block by
      // these counts alone.
      if (constraints.Rows != (numLessThan + numGreaterThan + numEqual)) {
        throw new MismatchedSizeException(
          "Number of constraints inconsistent with constraint information.");
      }

      // Rows in constraint matrix must equal elements in RHS vector
      if (constraints.Rows != rightHandSides.Length) {
        throw new MismatchedSizeException(
          "Number of rows in constraints inconsistent with right hand sides.");
      }


      // Columns in constraint matrix must equal elements in objective function
      if (constraints.Cols != objectiveFunction.Length) {
        throw new MismatchedSizeException(
          "Number of columns in constraints inconsistent with objective function.");
      }

      // Non-negative right-hand sides make the starting point, with every row variable equal to
      // its right-hand side, a valid start for the simplex.
      if (NMathFunctions.MinValue(rightHandSides) < 0) {
        throw new InvalidArgumentException("Right hand sides cannot be negative.");
      }
    }
    #endregion Precondition checkers

    #region Simplex method
    // Function to solve LP problem using the two-phase simplex method.
    DoubleVector SolveSimplex(DoubleVector objectiveFunction,
                              DoubleMatrix constraints,
                              DoubleVector rightHandSides,
                              int numLessThanConstraints,
                              int numGreaterThanConstraints,
                              int numEqualityConstraints) {
      // Set defaults if we get an infeasible/unbounded exception.
      solution_ = null;
      // solution_ and optimalValue_ are reset before solving, so a throw from RetrieveSolution
      // leaves neither from an earlier solve. status_ is not reset and keeps its previous value.
      optimalValue_ = Double.NaN;

      // Put constraints in a special tableau format.
      DoubleMatrix tableau = BuildTableau(objectiveFunction, constraints, rightHandSides);

      // Problem size
      int numberOfVariables = objectiveFunction.Length;
      int numberOfConstraints = constraints.Rows;

      // Working matrices
      int[] basicVariables = new int[numberOfVariables + 1];
      // Both arrays are indexed from 1; index 0 is unused, hence the extra element.
      int[] columnToVariableMap = new int[numberOfConstraints + 1];

      // Solve problem using simplex method
      switch (Simplex(tableau,
            numberOfConstraints,
            numberOfVariables,
            numLessThanConstraints,
            numGreaterThanConstraints,
            numEqualityConstraints,
            ref basicVariables, ref columnToVariableMap, tolerance_)) {

      // Simplex returns -1 both when phase one ends with artificial value left and when phase one
      // finds no pivot row.
      case 0: // Solution found
        RetrieveSolution(numberOfVariables, tableau, columnToVariableMap, basicVariables);

        status_ = SolutionStatus.FiniteSolutionFound;
        // Recomputed from the retrieved solution, so it reflects the values snapped to zero.
        optimalValue_ = NMathFunctions.Dot(solution_, objectiveFunction);
        break;

      case 1: // Unbounded solution
        status_ = SolutionStatus.Unbounded;
        solution_ = null;
        optimalValue_ = Double.NaN;
        break;

      case -1: // No feasible solution
        status_ = SolutionStatus.Infeasible;
        solution_ = null;
        optimalValue_ = Double.NaN;
        break;
      }
      return solution_;
    }

    DoubleMatrix BuildTableau(DoubleVector objectiveFunction,
                              DoubleMatrix constraints,
                              DoubleVector rightHandSides) {
      int numberOfVariables = objectiveFunction.Length;
      int numberOfConstraints = constraints.Rows;

      // Create the tableau
      int tableauNumberOfRows = numberOfConstraints + 3;
      int tableauNumberOfColumns = numberOfVariables + 2;
      DoubleMatrix tableau = new DoubleMatrix(tableauNumberOfRows,
                                              tableauNumberOfColumns);

      // Fill in constraints: - 1:n_ constraints, 1:n_ variables
      // Right-hand-side
      DoubleMatrix theConstraints = tableau[new Range(1, Position.End),
        new Range(1, Position.End)];

      // For 2 constraints and 3 variables the tableau is 5 by 5. Row 1 holds the objective in
      // columns 2 to 4. Rows 2 and 3 hold the right-hand sides in column 1 and the negated
      // coefficients in columns 2 to 4. Row 4 is left for the phase-one objective, and row 0 and
      // column 0 stay unused.
      Slice theConstraintsRows = new Slice(1, constraints.Rows);
      Slice theConstraintsCols = new Slice(1, constraints.Cols);
      // Coefficients are stored negated, so each row reads: row variable = right-hand side plus
      // the row entries times the column variables.
      theConstraints[theConstraintsRows, theConstraintsCols] = -constraints;
      theConstraints.Col(0)[theConstraintsRows] = rightHandSides;

      // Objective function goes in the first row of the sub-tableau, negated: the tableau's
      // simplex maximizes, so maximizing -c'x finds the minimum of c'x.
      theConstraints[0, 0] = 0.0;
      theConstraints[0, theConstraintsCols] = -objectiveFunction;

      return tableau;
    }

    void RetrieveSolution(int numberOfVariables,
                          DoubleMatrix tableau,
                          int[] columnToVariableMap,
                          int[] basicVariables) {
      // Obtain solution from tableau and position list for variables.
      solution_ = new DoubleVector(numberOfVariables);
      // Each variable takes the right-hand side of the row it labels. Variables found in no row
      // label are column variables and stay 0.
      for (int i = 1; i <= solution_.Length; i++) {
        for (int j = 1; j < columnToVariableMap.Length; j++) {
          if (columnToVariableMap[j] == i) {
            double val;
            double a = tableau[j + 1, 1];

            // Values within Epsilon of zero are snapped to 0. Epsilon is used only here, while the
            // pivoting uses Tolerance.
            if (Math.Abs(a) < Epsilon) {
              val = 0.0;
            } else {
              if (a < 0) {
                string msg =
                  String.Format("B[{2},1] = {0}, BasicVars[{1}] = {2}.",
                    tableau[j + 1, 1], 1, (j + 1));

                throw new NMathException("Solution has negative component: " + msg);
              } else {
                val = a;
              }
            }
            solution_[i - 1] = val;
          }
        }
      }
    }

    // Implements the simplex method.  Starting with a feasible basis, moves from
    // one basis to another (either directly or with an intervening artificial problem)
    // iteratively until it finds a solution.

    // Return val:
    // 0 - solution found
    // 1 - solution unbounded
    // -1 - solution infeasible
    //
    // Variables are:
    //   basicVariables    -- variables belonging to the tableau columns.
    //   nonbasicVariables -- variables belonging to the tableau rows.
    static int Simplex(DoubleMatrix tableau,
                       int numberOfConstraints,
                       int numberOfVariables,
                       int numberOfLessThanConstraints,
                       int numberOfGreaterThanConstraints,
                       int numberOfEqualityConstraints,
                       ref int[] basicVariables,
                       ref int[] nonbasicVariables,
                       double Eps) {
      int pivotColumn = 0;
      int pivotRow = 0;
      int i, j, numNonbasicInW, numberOfRows;
      double wMixMin = 0, min;

      // positionOfVariableInVector lists the column variables still eligible to enter; only its
      // first numNonbasicInW entries are live.
      int[] positionOfVariableInVector = new int[numberOfVariables + 2];
      int[] rowPositions = new int[numberOfConstraints + 1];
      int[] isArtificialBasic = new int[numberOfConstraints + 1];

      // Initialize positions
      numNonbasicInW = numberOfVariables;
      for (j = 1; j <= numberOfVariables; j++) {
        basicVariables[j] = j;
        positionOfVariableInVector[j] = j;
      }
      numberOfRows = numberOfConstraints;
      for (i = 1; i <= numberOfConstraints; i++) {
        rowPositions[i] = i;
        nonbasicVariables[i] = numberOfVariables + i;
      }

      // Mark the artificial variables of the GreaterThan constraints
      for (int k = 1; k <= numberOfGreaterThanConstraints; k++) {
        // Only GreaterThan rows are flagged; the index is the position within that block, 1 to G.
        isArtificialBasic[k] = 1;
      }

      int ifPhaseOne = 0;

      // Check whether phase one procedure is needed.
      // It is needed when there are GreaterThan or
      // equality constraints.
      if ((numberOfGreaterThanConstraints + numberOfEqualityConstraints) > 0) {

        // Add new objective function which is the negative sum of the
        // GreaterThan and equality constraint rows.
        ifPhaseOne = 1;
        // The phase-one row is the negative sum of the GreaterThan and equality rows, which is why
        // those rows must follow all LessThan rows. Since constraint rows hold -A and b, its
        // right-hand-side cell starts at minus the sum of their right-hand sides. A GreaterThan
        // row with 4 and an equality row with 3 give -7.
        for (j = 1; j <= numberOfVariables + 1; j++) {
          double tempJ = 0;
          for (int k = numberOfLessThanConstraints + 1;
               k <= numberOfConstraints; k++) {
            tempJ += tableau[k + 1, j];
          }
          tableau[numberOfConstraints + 2, j] = -tempJ;
        }

        // The loop goes until IfPhaseOne is 0
        do {
          bool driverFound = false;

          // Find the entering column for the artificial objective function
          MinimumCoefficient(tableau, numberOfConstraints + 1, positionOfVariableInVector,
                             numNonbasicInW, 0, out pivotColumn, out wMixMin);

          // Exit conditions of phase one.
          if (wMixMin <= Eps) {
            // A largest coefficient of at most Eps means phase one can improve no further. A value
            // still below -Eps then means some artificial stays positive, so no feasible point
            // exists.
            if (tableau[numberOfConstraints + 2, 1] < -Eps) {
              return -1;
            }
          }
          if (wMixMin <= Eps) {
            if (tableau[numberOfConstraints + 2, 1] <= Eps) {
              // j starts at the first equality row. When there are none it exceeds the constraint
              // count and no driver search runs.
              j = numberOfLessThanConstraints +
                  numberOfGreaterThanConstraints + 1;

              if (j <= numberOfConstraints) {
                // Check whether there is any artificial variable which
                // is basic and equal zero. If the answer is yes then a driver
                // variable is selected and the process is repeated.
                for (pivotRow = j; pivotRow <= numberOfConstraints; pivotRow++) {
                  // An equality row still labelled with its own artificial (n plus the row number)
                  // has that artificial basic at zero. A coefficient above Eps in that row lets it
                  // be pivoted out.
                  if (nonbasicVariables[pivotRow] == (pivotRow + numberOfVariables)) {
                    MinimumCoefficient(tableau, pivotRow, positionOfVariableInVector,
                                       numNonbasicInW, 1, out pivotColumn,
                                       out min);
                    if (min > Eps) {
                      driverFound = true;
                      break;
                    }
                  }
                }
              }

              if (!driverFound) {
                // Changing Obj. function to original problem
                ifPhaseOne = 0;

                // Steps j back from the first equality row to the last GreaterThan row, so the
                // loop below visits rows L+1 through L+G only.
                j--;
                // With no GreaterThan rows there is nothing to flip.
                if (numberOfLessThanConstraints + 1 > j) {
                  break;
                }
                // A GreaterThan row whose artificial variable was never pivoted out still reads as
                // that artificial. Negating its right-hand side and coefficients makes it read as
                // the surplus variable, which has the opposite sign, before phase two starts. At
                // this point the phase-one value is within Eps of zero.
                for (int kk = numberOfLessThanConstraints + 1; kk <= j; kk++) {
                  if (isArtificialBasic[kk - numberOfLessThanConstraints] == 1) {
                    for (int k = 1; k <= numberOfVariables + 1; k++) {
                      tableau[kk + 1, k] = -tableau[kk + 1, k];
                    }
                  }
                }
                break;
              }
            }
          }

          if (!driverFound) {
            UpdatePivotColumn(tableau, numberOfVariables, rowPositions,
              numberOfRows, out pivotRow, pivotColumn, Eps);

            // In phase one a missing pivot row is reported as -1, which the caller maps to
            // Infeasible, not Unbounded.
            if (pivotRow == 0) {
              // Problem unbounded/infeasible (handled by calling function)
              return -1;
            }
          }

          // Update the tableau including the artificial objective row.
          PivotColumn(tableau, numberOfConstraints + 1,
            numberOfVariables, pivotRow, pivotColumn);
          // Row labels above n + L + G are equality artificials. Once one leaves the basis, its
          // column is dropped from the eligible list so it can never re-enter. Its phase-one
          // coefficient and column sign are adjusted as for a GreaterThan artificial.
          if (nonbasicVariables[pivotRow] >=
              (numberOfVariables + numberOfLessThanConstraints +
                numberOfGreaterThanConstraints + 1)) {
            // The search stops before the last entry, so when no earlier entry matches, j ends on
            // the last one and that entry is removed.
            for (j = 1; j < numNonbasicInW; j++) {
              if (positionOfVariableInVector[j] == pivotColumn) {
                break;
              }
            }
            numNonbasicInW = numNonbasicInW - 1;
            for (i = j; i <= numNonbasicInW; i++) {
              positionOfVariableInVector[i] = positionOfVariableInVector[i + 1];
            }
            double vv = tableau[numberOfConstraints + 2, pivotColumn + 1] + 1;
            tableau[numberOfConstraints + 2, pivotColumn + 1] = vv;
            for (j = 1; j <= numberOfConstraints + 2; j++) {
              tableau[j, pivotColumn + 1] = -tableau[j, pivotColumn + 1];
            }
          } else if (nonbasicVariables[pivotRow] >=
                     (numberOfVariables + numberOfLessThanConstraints + 1)) {

            // Position of the leaving row within the GreaterThan block, 1 to G, matching the
            // isArtificialBasic index.
            int constraintVar = nonbasicVariables[pivotRow] -
                numberOfLessThanConstraints -
                numberOfVariables;

            // This runs only the first time this variable leaves. Adding 1 and negating the column
            // turns the artificial into a surplus column that stays eligible to re-enter.
            // Repeating it would undo the flip, hence the flag.
            if (isArtificialBasic[constraintVar] != 0) {
              isArtificialBasic[constraintVar] = 0;
              double vv = tableau[numberOfConstraints + 2, pivotColumn + 1] + 1;
              tableau[numberOfConstraints + 2, pivotColumn + 1] = vv;
              for (j = 1; j <= numberOfConstraints + 2; j++) {
                tableau[j, pivotColumn + 1] = -tableau[j, pivotColumn + 1];
              }
            }
          }
          // Swap labels so the entering column now names the variable that left the row, and vice
          // versa. RetrieveSolution reads the row labels.
          i = basicVariables[pivotColumn];
          basicVariables[pivotColumn] = nonbasicVariables[pivotRow];
          nonbasicVariables[pivotRow] = i;
        } while (ifPhaseOne != 0);
      }

      // Finding solution of original problem
      while (true) {
        MinimumCoefficient(tableau, 0, positionOfVariableInVector,
          numNonbasicInW, 0, out pivotColumn, out min);

        // Phase two stops when no eligible column has a positive objective coefficient. This
        // compares with exactly zero, not Eps.
        if (min <= 0.0) {
          return 0;
        }

        UpdatePivotColumn(tableau, numberOfVariables, rowPositions,
          numberOfRows, out pivotRow, pivotColumn, Eps);

        // A column that can rise without any row limiting it means the objective has no finite
        // optimum.
        if (pivotRow == 0) {
          // Problem unbounded/infeasible (handled by calling function)
          return 1;
        }

        // u is now the constraint count, so the phase-one row is no longer updated.
        PivotColumn(tableau, numberOfConstraints,
          numberOfVariables, pivotRow, pivotColumn);

        i = basicVariables[pivotColumn];
        basicVariables[pivotColumn] = nonbasicVariables[pivotRow];
        nonbasicVariables[pivotRow] = i;
      }
    }

    // Find the largest coefficient in row k (largest magnitude when start is
    // non-zero) among the listed columns, and report which column holds it.
    static void MinimumCoefficient(DoubleMatrix A,
                                   int k,
                                   int[] positionOfVariableInVector,
                                   int upperBound, int start,
                                   out int pivotColumn,
                                   out double min) {
      // Row k and variable v sit at tableau indices k+1 and v+1, so k = 0 is the objective row and
      // k = m+1 the phase-one row. Only the first upperBound entries of positionOfVariableInVector
      // are considered.
      pivotColumn = positionOfVariableInVector[1];
      min = A[k + 1, pivotColumn + 1];
      for (int j = 2; j <= upperBound; j++) {
        double checkVar;

        if (start == 0) {
          checkVar = A[k + 1, positionOfVariableInVector[j] + 1] - min;
        } else {
          checkVar = Math.Abs(A[k + 1, positionOfVariableInVector[j] + 1]) -
                     Math.Abs(min);
        }

        // Strictly greater, so ties keep the earliest listed column.
        if (checkVar > 0) {
          min = A[k + 1, positionOfVariableInVector[j] + 1];
          pivotColumn = positionOfVariableInVector[j];
        }
      }
    }

    // Ratio test: finds the pivot row for the given pivot column,
    // or 0 if there is none.
    static void UpdatePivotColumn(DoubleMatrix A,
                                  int numberOfVariables,
                                  int[] rowPositions,
                                  int numberOfRows,
                                  out int pivotRow,
                                  int pivotColumn,
                                  double Eps) {
      double d = 0.0;
      double e = 0.0;
      double f = 0.0;
      pivotRow = 0;
      // Only rows whose pivot-column entry is below -Eps limit the entering variable. Each such
      // row allows the right-hand side over the negated entry. A row with 4 and -2 allows 2 and
      // one with 3 and -1 allows 3, so the first is chosen. pivotRow stays 0 when no row
      // qualifies.
      for (int k = 1; k <= numberOfRows; k++) {
        int row = rowPositions[k];
        if (A[row + 1, pivotColumn + 1] < -Eps) {
          f = -A[row + 1, 1]/A[row + 1, pivotColumn + 1];
          pivotRow = row;
          // The inner loop continues from the next row and exhausts k, so the outer loop ends
          // after the first qualifying row.
          k++;
          for (; k <= numberOfRows; k++) {
            int i = rowPositions[k];
            if (A[i + 1, pivotColumn + 1] < -Eps) {
              double g = -A[i + 1, 1]/A[i + 1, pivotColumn + 1];
              if (g < f) {
                pivotRow = i;
                f = g;
              } else if (g == f) {
                // break the tie lexicographically
                int j;
                // Equal ratios are settled by comparing the two rows' ratios column by column. The
                // first column where they differ decides, and the smaller value wins. If every
                // column ties, the earlier row is kept.
                for (j = 1; j <= numberOfVariables; j++) {
                  d = -A[pivotRow + 1, j + 1]/A[pivotRow + 1, pivotColumn + 1];
                  e = -A[i + 1, j + 1]/A[i + 1, pivotColumn + 1];
                  if (e != d) {
                    break;
                  }
                }
                if (e < d) {
                  pivotRow = i;
                }
              }
            }
          }
        }
      }
    }

    // Update Simplex tableau
    static void PivotColumn(DoubleMatrix A,
                            int u,
                            int v,
                            int pivotRow,
                            int pivotColumn) {
      // pivotRow and variable should be 0 based.
      double t = 1d/A[pivotRow + 1, pivotColumn + 1];
      // Tableau rows 1 to u+1 and columns 1 to v+1 are touched; row 0 and column 0 are never used.
      // pivotRow and pivotColumn are 1-based labels whose tableau indices are one higher.
      for (int i = 1; i <= u + 1; i++) {
        if (i - 1 != pivotRow) {
          // Each other row scales its pivot-column entry by t first and then uses that scaled
          // entry to update its remaining cells. Those updates read the pivot row before it
          // changes, so the pivot row is rescaled only after this loop. For a pivot entry of -2, t
          // is -0.5 and the rest of the pivot row is multiplied by 0.5.
          A[i, pivotColumn + 1] = A[i, pivotColumn + 1]*t;
          for (int j = 1; j <= v + 1; j++) {
            if (j - 1 != pivotColumn) {
              A[i, j] = A[i, j] - A[pivotRow + 1, j]*A[i, pivotColumn + 1];
            }
          }
        }
      }
      for (int j = 1; j <= v + 1; j++) {
        if (j - 1 != pivotColumn) {
          A[pivotRow + 1, j] = A[pivotRow + 1, j]*-t;
        }
      }
      // The pivot cell becomes its own reciprocal, exchanging the row and column variables.
      A[pivotRow + 1, pivotColumn + 1] = t;
    }
    #endregion Simplex algorithm
  }
}
