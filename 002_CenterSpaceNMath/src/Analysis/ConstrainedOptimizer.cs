using System;
using System.Collections.Generic;
using Microsoft.SolverFoundation.Services;
using Microsoft.SolverFoundation.Common;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
  /// <summary>
  /// The base class for constrained optimizers.
  /// </summary>
  [Serializable]
  public class ConstrainedOptimizer
  {

    #region Constants

    /// <summary>
    /// Maximum number of nonzero coefficients that can be passed to a solver
    /// using the LinearModel interface.
    /// </summary>
    protected const int MaxNumNonZeroCoeffs = 50000;

    #endregion

    #region Public enums

    /// <summary>
    /// Indicates the status of the optimizer after attempting to solve a model
    /// </summary>
    public enum SolveResult
    {
      /// <summary>
      /// The model was solved to a global optimum
      /// </summary>
      Optimal,

      /// <summary>
      /// The model was solved to a local optimum
      /// </summary>
      LocalOptimal,

      /// <summary>
      /// The solver detected an unbounded model
      /// </summary>
      Unbounded,

      /// <summary>
      /// The solver detected an infeasible model
      /// </summary>
      Infeasible,

      /// <summary>
      /// The solver became stuck in a local infeasibility
      /// </summary>
      LocalInfeasible,

      /// <summary>
      /// The model was known to the solver incompletely
      /// </summary>
      InvalidModel,

      /// <summary>
      /// The solver was interrupted (either by the user, or by its own internal resource limitations)
      /// </summary>
      SolverInterrupted,

      /// <summary>
      /// The solver ran to completion and found a feasible solution, buy did not solve the model to optimality.
      /// This is  usually the result of a known bug in the solver.
      /// </summary>
      SolutionFeasibleButNotOptimal,

      /// <summary>
      /// The solver threw an unexpected exception. Unless there is a bug in NMath, this should indicate an error
      /// in the solver itself.
      /// </summary>
      UnexpectedException,

      /// <summary>
      /// The solver only works on a limited number of rows and/or columns and/or non-zeros, and
      /// these limits were exceeded.
      /// </summary>
      ModelSizeLimitExceeded

    }
    #endregion

    #region Constructors

    /// <summary>
    /// Constructs a default <see cref="ConstrainedOptimizer"/>.
    /// </summary>
    public ConstrainedOptimizer()
    {
    }


    #endregion

    #region Public properties

    /// <summary>
    /// Gets the result of the optimizer after solving the model.  If the optimization routine
    /// has not yet been called, the result would be InvalidModel.
    /// </summary>
    public SolveResult Result
    {
      // This stays InvalidModel until SetStatus is called. InvalidModel is also what SetStatus
      // reports for LinearResult.Invalid, so the two cases look the same.
      get { return result_; }
    }

    /// <summary>
    /// Gets the value of the variables that minimize the objective function.
    /// </summary>
    public DoubleVector OptimalX
    {
      // Until a solve writes to it, this is an empty vector, not null.
      get { return optimalX_; }
    }

    /// <summary>
    /// Gets the value of the objective function evaluated at the optimal variables.
    /// </summary>
    public double OptimalObjectiveFunctionValue
    {
      // This stays NaN until a solve sets it, so callers can test IsNaN to see that no value was
      // produced.
      get { return optimalValue_; }
    }

    /// <summary>
    /// Gets the solver-provided exception message.
    /// </summary>
    public string ExceptionMessage
    {
      get { return exceptionMessage_; }
    }

    #endregion

    #region Protected instance fields

    /// <summary>
    /// Records the outcome of the optimization.
    /// </summary>
    protected SolveResult result_ = SolveResult.InvalidModel;        // Status of solution

    /// <summary>
    /// The solutions variables if the model was successfully solved.
    /// </summary>
    protected DoubleVector optimalX_ = new DoubleVector();

    /// <summary>
    /// The value of the objective function at the solution variables if the model was
    /// successfully solved.
    /// </summary>
    protected double optimalValue_ = Double.NaN;

    /// <summary>
    /// The solvers exception message if the solver threw an exception.
    /// </summary>
    protected string exceptionMessage_ = "";

    #endregion

    #region Protected methods

    /// <summary>
    /// Sets the status of the optimizer given the <see cref="LinearResult"/> returned
    /// by the linear solver.
    /// </summary>
    /// <param name="result">The <see cref="LinearResult"/>.</param>
    protected virtual void SetStatus( LinearResult result )
    {
      // Several LinearResult values are folded into one SolveResult. LocalOptimal, LocalInfeasible
      // and ModelSizeLimitExceeded are never produced here.
      switch (result)
      {
        case LinearResult.Optimal:
          result_ = SolveResult.Optimal;
          break;

        case LinearResult.Feasible:
          result_ = SolveResult.SolutionFeasibleButNotOptimal;
          break;

        case LinearResult.UnboundedPrimal:
          result_ = SolveResult.Unbounded;
          break;

        // An unbounded dual implies an infeasible primal, and "infeasible or unbounded" is treated
        // here as infeasible.
        case LinearResult.UnboundedDual:
        case LinearResult.InfeasiblePrimal:
        case LinearResult.InfeasibleOrUnbounded:
          result_ = SolveResult.Infeasible;
          break;

        case LinearResult.Interrupted:
          result_ = SolveResult.SolverInterrupted;
          break;

        case LinearResult.Invalid:
          result_ = SolveResult.InvalidModel;
          break;

        // result_ is set before the throw, so Result still shows the failure after the exception
        // is caught.
        default:
          result_ = SolveResult.UnexpectedException;
          throw new NMathException(
            String.Format(Properties.Resources.UnexpectedSolverResultExceptionFmt, result));          
      }
    }

    /// <summary>
    /// Adds the specified problem's variables to the solver's model.
    /// </summary>
    /// <param name="problem">The problem.</param>
    /// <param name="solver">The linear model.</param>
    /// <returns>Variable ids for the added variables.</returns>
    /// <remarks>Only simple lb &lt;= x &lt;= ub bounds are added to the variables.</remarks>
    protected virtual int[] AddVariablesAndBouds( BoundedVariableProblem problem, 
                                                 LinearModel solver )
    {
      Dictionary<int, VariableBounds> variableBounds = problem.VariableBounds;

      // One solver variable is created for every problem variable, whether or not it has bounds.
      int[] variableIds = new Int32[problem.NumVariables];

      for (int i = 0; i < variableIds.Length; i++)
      {
        int dummy;
        // Create a variable.
        string name = String.Format("x_{0}", i);
        // The solver's AddVariable returns false when the key already exists, but still gives that
        // variable's id. Only a negative id counts as a real failure.
        if (!solver.AddVariable(name, out dummy))
        {
          if (dummy < 0)
          {
            throw new NMathException("Could not add new variable: " + name);
          }
        }

        // Solver ids need not match problem indices. This array is what maps index i to its solver
        // id.
        variableIds[i] = dummy;   // record the id of this variable.
      }

      if (variableBounds != null)
      { 
        if (variableBounds.Count > 0)
        {
          // Set the initial bounds on those variables
          // being explicitly constrained to bounds
          foreach (KeyValuePair<int, VariableBounds> pair in variableBounds)
          {
            // The bound keys index variableIds, so a key outside 0..NumVariables-1 throws here.
            // Infinite bounds are cast to Rational as well.
            solver.SetBounds(variableIds[pair.Key],
                            (Rational)pair.Value.LowerBound,
                            (Rational)pair.Value.UpperBound);
          }
        }
      }

      return variableIds;

    }

    /// <summary>
    /// Adds a collection of linear constraints to the specified solver with the given variables.
    /// </summary>
    /// <param name="constraints">The constraints.</param>
    /// <param name="variableIds">Ids of the variables that the constraints apply to.</param>
    /// <param name="solver">The linear solver.</param>
    protected virtual void AddConstraints( IEnumerable<LinearConstraint> constraints,
      int[] variableIds, LinearModel solver )
    {
      // Add the linear equality constraints by creating rows.
      int nc = 0;
      foreach (var con in constraints)
      {
        int rowId;

        DoubleVector coeffs = con.Coefficients;

        string name = con.ToString();
        // The row name comes from ToString, so two constraints with the same text can map to the
        // same existing row. A negative id is the only thing treated as failure.
        if (!solver.AddRow(name, out rowId))
        {
          if (rowId < 0)
          {
            throw new NMathException("Could not add new constraint: " + name);
          }
        }
        nc++;

        // The loop covers only variableIds.Length entries, so each coefficient vector must be at
        // least that long. Zero entries are skipped to keep the model sparse.
        for (int k = 0; k < variableIds.Length; k++)
        {
          if (coeffs[k] != 0.0)
          {
            solver.SetCoefficient(rowId, variableIds[k],
                                  (Rational)coeffs[k]);
          }
        }

        // The row is loosened by 90% of the constraint's tolerance. For example, with tolerance
        // 1e-6 and right-hand side 2, a ">=" row gets the lower bound 2 - 9e-7.
        double tol = 0.9 * con.Tolerance; // constraint tols are a bit loose -- sacrifice
        // some accuracy in soln for numerical stability.

        switch (con.Type)
        {
          // Only ">=" and "=" rows are supported. Upper-bound constraints must already have been
          // negated into ">=" form, as the Add methods do.
          case ConstraintType.GreaterThanOrEqualTo:
            solver.SetLowerBound(rowId,
                                 (Rational)(con.RightHandSide - tol));
            break;

          // An equality becomes a narrow band, rhs ± 0.9·tolerance, not an exact equation.
          case ConstraintType.EqualTo:
            solver.SetBounds(rowId,
                             (Rational)(con.RightHandSide - tol),
                             (Rational)(con.RightHandSide + tol));
            break;

          default:
            throw new NMathException(
              String.Format(Properties.Resources.UnknownRowConstraintTypeExceptionFmt,
                            con.Type));
        }
      }
    }

    #endregion

  }
}
