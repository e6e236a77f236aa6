using System;
using System.Collections.Generic;
using System.Linq;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
  /// <summary>
  /// Base class for linearly constrained optimization problems.
  /// </summary>
  /// <threadsafety static="true" instance="false" />
  public abstract class LinearConstrainedProblem : BoundedVariableProblem
  {
    #region Constructors

    /// <summary>
    /// Constructs an uncontrained problem without an objective function.
    /// </summary>
    public LinearConstrainedProblem() : base()
    { 
    }

    /// <summary>
    /// Construct a copy of a problem.
    /// </summary>
    /// <param name="other">The problem to copy.</param>
    public LinearConstrainedProblem( LinearConstrainedProblem other )
      : base(other)
    {
      // A null source list leaves the default empty list in place, so the copy never has null
      // constraints.
      if (other.constraints_ != null)
      {
        constraints_ = new List<LinearConstraint>();
        foreach (LinearConstraint constraint in other.constraints_)
        {
          // Each constraint is cloned, so changing a constraint in the copy does not touch the
          // source problem.
          constraints_.Add((LinearConstraint)constraint.Clone());
        }
      }

      // The base constructor has already deep-copied the bounds. This repeats that copy and
      // replaces the dictionary with a second, equal one.
      if (other.variableBounds_ != null)
      {
        variableBounds_ = new Dictionary<int, VariableBounds>();
        foreach (KeyValuePair<int, VariableBounds> pair in other.variableBounds_)
        {
          VariableBounds copy = (VariableBounds)pair.Value.Clone();
          variableBounds_[pair.Key] = copy;
        }
      }
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Collection of linear constraints for the problem. 
    /// </summary>
    public IList<LinearConstraint> Constraints
    {
      // This returns the live list, so changes made through it change this problem's constraints
      // directly.
      get { return constraints_; }
      // A null list set here makes the Add methods and PointIsFeasible throw.
      set { constraints_ = value; }
    }

    #endregion 

    #region Methods
    /// <overloads>
    /// <summary>
    /// Add constraints and variable bounds to this problem.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Add a linear inequality constraint to this problem.
    /// </summary>
    /// <param name="constraint">Linear constraint.</param>
    public void AddConstraint( LinearConstraint constraint )
    {
      // Only a NaN right-hand side is rejected here. The coefficients and tolerance are taken as
      // they are.
      if (Double.IsNaN(constraint.RightHandSide))
      {
        throw new InvalidArgumentException(
          Properties.Resources.LowerBoundNaNForLinearConstraint);
      }

      constraints_.Add(constraint);
    }

    /// <summary>
    /// Adds a linear constraint with a lower bound on the function.
    /// </summary>
    /// <param name="coefficients">The coefficients of the linear constraint function.</param>
    /// <param name="lowerBound">The lower bound on the constraint function.</param>
    public void AddLowerBoundConstraint( DoubleVector coefficients, double lowerBound )
    {
      // No NaN check is made, unlike AddConstraint(LinearConstraint).
      constraints_.Add(new LinearConstraint(coefficients, lowerBound, 
                                            ConstraintType.GreaterThanOrEqualTo));
    }

    /// <summary>
    /// Adds a linear constraint with a lower bound on the function.
    /// </summary>
    /// <param name="coefficients">The coefficients of the linear constraint function.</param>
    /// <param name="lowerBound">The lower bound on the constraint function.</param>
    public void AddLowerBoundConstraint(ILinearConstraintCoefficients coefficients, double lowerBound)
    {
      constraints_.Add(new LinearConstraint(coefficients, lowerBound,
                                            ConstraintType.GreaterThanOrEqualTo));
    }

    /// <summary>
    /// Adds a linear constraint with a lower bound on the function.
    /// </summary>
    /// <param name="coefficients">The coefficients of the linear constraint function.</param>
    /// <param name="lowerBound">The lower bound on the constraint function.</param>
    /// <param name="tolerance">The tolerance for constraint violation.</param>
    public void AddLowerBoundConstraint( DoubleVector coefficients, double lowerBound, 
                                         double tolerance )
    {
      constraints_.Add(new LinearConstraint(coefficients, lowerBound,
                                            ConstraintType.GreaterThanOrEqualTo, tolerance));
    }

    /// <summary>
    /// Adds a linear constraint with a lower bound on the function.
    /// </summary>
    /// <param name="coefficients">The coefficients of the linear constraint function.</param>
    /// <param name="lowerBound">The lower bound on the constraint function.</param>
    /// <param name="tolerance">The tolerance for constraint violation.</param>
    public void AddLowerBoundConstraint(ILinearConstraintCoefficients coefficients, 
      double lowerBound, double tolerance)
    {
      constraints_.Add(new LinearConstraint(coefficients, lowerBound,
                                            ConstraintType.GreaterThanOrEqualTo, tolerance));
    }

    /// <summary>
    /// Adds a linear constraint with an upper bound on the function.
    /// </summary>
    /// <param name="coefficients">The coefficients of the linear constraint function.</param>
    /// <param name="upperBound">The upper bound on the constraint function.</param>
    public void AddUpperBoundConstraint( DoubleVector coefficients, double upperBound )
    {
      // Storage uses only the ">=" form. coefficients·x <= ub is stored as (-coefficients)·x >=
      // -ub. For example, x0 + x1 <= 4 becomes -x0 - x1 >= -4.
      constraints_.Add(new LinearConstraint(-coefficients, -upperBound,
                                            ConstraintType.GreaterThanOrEqualTo));
    }

    /// <summary>
    /// Adds a linear constraint with an upper bound on the function.
    /// </summary>
    /// <param name="coefficients">The coefficients of the linear constraint function.</param>
    /// <param name="upperBound">The upper bound on the constraint function.</param>
    public void AddUpperBoundConstraint(ILinearConstraintCoefficients coefficients, double upperBound)
    {
      // The coefficients are made into a vector first so they can be negated, which matches the
      // DoubleVector overload.
      var neg = -coefficients.AsDoubleVector();
      constraints_.Add(new LinearConstraint(neg, -upperBound,
                                            ConstraintType.GreaterThanOrEqualTo));
    }

    /// <summary>
    /// Adds a linear constraint with an upper bound on the function.
    /// </summary>
    /// <param name="coefficients">The coefficients of the linear constraint function.</param>
    /// <param name="upperBound">The upper bound on the constraint function.</param>
    /// <param name="tolerance">The tolerance for constraint violation.</param>
    public void AddUpperBoundConstraint( DoubleVector coefficients, double upperBound, 
                                         double tolerance )
    {
      constraints_.Add(new LinearConstraint(-coefficients, -upperBound,
                                            ConstraintType.GreaterThanOrEqualTo, tolerance));
    }

    /// <summary>
    /// Adds a linear constraint with an upper bound on the function.
    /// </summary>
    /// <param name="coefficients">The coefficients of the linear constraint function.</param>
    /// <param name="upperBound">The upper bound on the constraint function.</param>
    /// <param name="tolerance">The tolerance for constraint violation.</param>
    public void AddUpperBoundConstraint(ILinearConstraintCoefficients coefficients,
      double upperBound, double tolerance)
    {
      var neg = -coefficients.AsDoubleVector();
      constraints_.Add(new LinearConstraint(neg, -upperBound,
                                            ConstraintType.GreaterThanOrEqualTo, tolerance));
    }


    /// <summary>
    /// Adds a linear constraint with an upper and lower bound on the function.
    /// </summary>
    /// <param name="coefficients">The coefficients of the linear constraint function.</param>
    /// <param name="lowerBound">The lower bound on the constraint function.</param>
    /// <param name="upperBound">The upper bound on the constraint function.</param>
    public void AddConstraint( DoubleVector coefficients, double lowerBound, 
                               double upperBound )
    {
      // NaN bounds get past this check, because any comparison with NaN is false.
      if (lowerBound > upperBound)
      {
        throw new InvalidArgumentException(
          Properties.Resources.LowerBoundLargerThanUpperBoundPart1 + lowerBound.ToString() +
          Properties.Resources.LowerBoundLargerThanUpperBoundPart2 + upperBound.ToString());
      }
      // The range becomes two ">=" rows, one for the lower bound and one for the negated upper
      // bound. A single row with two sided bounds is not used.
      AddLowerBoundConstraint(coefficients, lowerBound);
      AddUpperBoundConstraint(coefficients, upperBound);
    }

    /// <summary>
    /// Adds a linear constraint with an upper and lower bound on the function.
    /// </summary>
    /// <param name="coefficients">The coefficients of the linear constraint function.</param>
    /// <param name="lowerBound">The lower bound on the constraint function.</param>
    /// <param name="upperBound">The upper bound on the constraint function.</param>
    public void AddConstraint(ILinearConstraintCoefficients coefficients, double lowerBound,
                               double upperBound)
    {
      if (lowerBound > upperBound)
      {
        throw new InvalidArgumentException(
          Properties.Resources.LowerBoundLargerThanUpperBoundPart1 + lowerBound.ToString() +
          Properties.Resources.LowerBoundLargerThanUpperBoundPart2 + upperBound.ToString());
      }
      AddLowerBoundConstraint(coefficients, lowerBound);
      AddUpperBoundConstraint(coefficients, upperBound);
    }

    /// <summary>
    /// Adds a linear constraint with an upper and lower bound on the function.
    /// </summary>
    /// <param name="coefficients">The coefficients of the linear constraint function.</param>
    /// <param name="lowerBound">The lower bound on the constraint function.</param>
    /// <param name="upperBound">The upper bound on the constraint function.</param>
    /// <param name="tolerance">The tolerance for constraint violation.</param>
    public void AddConstraint( DoubleVector coefficients, double lowerBound, 
                               double upperBound, double tolerance )
    {
      if (lowerBound > upperBound)
      {
        throw new InvalidArgumentException(
          Properties.Resources.LowerBoundLargerThanUpperBoundPart1 + lowerBound.ToString() +
          Properties.Resources.LowerBoundLargerThanUpperBoundPart2 + upperBound.ToString());
      }
      AddLowerBoundConstraint(coefficients, lowerBound, tolerance);
      AddUpperBoundConstraint(coefficients, upperBound, tolerance);
    }

    /// <summary>
    /// Adds a linear constraint with an upper and lower bound on the function.
    /// </summary>
    /// <param name="coefficients">The coefficients of the linear constraint function.</param>
    /// <param name="lowerBound">The lower bound on the constraint function.</param>
    /// <param name="upperBound">The upper bound on the constraint function.</param>
    /// <param name="tolerance">The tolerance for constraint violation.</param>
    public void AddConstraint(ILinearConstraintCoefficients coefficients, double lowerBound, 
      double upperBound, double tolerance)
    {
      if (lowerBound > upperBound)
      {
        throw new InvalidArgumentException(
          Properties.Resources.LowerBoundLargerThanUpperBoundPart1 + lowerBound.ToString() +
          Properties.Resources.LowerBoundLargerThanUpperBoundPart2 + upperBound.ToString());
      }
      AddLowerBoundConstraint(coefficients, lowerBound, tolerance);
      AddUpperBoundConstraint(coefficients, upperBound, tolerance);
    }

    /// <summary>
    /// Adds a linear equality constraint of the form 
    /// <code>
    /// coefficients'.x == rightHandSide
    /// </code>
    /// </summary>
    /// <param name="coefficients">Coefficients of the linear constraint.</param>
    /// <param name="rightHandSide">The constraint right hand side.</param>
    public void AddEqualityConstraint( DoubleVector coefficients, double rightHandSide )
    {
      // Equalities keep their own type. The optimizer turns them into a band of ±0.9·tolerance.
      constraints_.Add(new LinearConstraint(coefficients, rightHandSide,
                                            ConstraintType.EqualTo));
    }

    /// <summary>
    /// Adds a linear equality constraint of the form 
    /// <code>
    /// coefficients'.x == rightHandSide
    /// </code>
    /// </summary>
    /// <param name="coefficients">Coefficients of the linear constraint.</param>
    /// <param name="rightHandSide">The constraint right hand side.</param>
    public void AddEqualityConstraint(ILinearConstraintCoefficients coefficients, double rightHandSide)
    {
      constraints_.Add(new LinearConstraint(coefficients, rightHandSide,
                                            ConstraintType.EqualTo));
    }

    /// <overloads>
    /// <summary>
    /// Returns <see langword="true" /> if the given point is feasible.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Returns <see langword="true" /> if the given point satisfies all of this problem's variable
    /// bounds and inequality constraints.
    /// </summary>
    /// <param name="x">The point to evaluate.</param>
    /// <returns><see langword="true" /> if the given point satisfies all of this problem's 
    /// inequality constraints.</returns>
    /// <remarks>
    ///  <para>Constraints define the set where computed solutions are expected to lie.</para>
    /// </remarks>
    public override bool PointIsFeasible( DoubleVector x )
    {
      // Bounds are checked first, with each one's own tolerance. Every constraint must then pass,
      // and the first failure ends the check.
      if (!base.PointIsFeasible(x)) return false;

      foreach (var constraint in constraints_)
      {
        if (!constraint.IsSatisfied(x)) return false;
      }

      return true;
    }

    /// <summary>
    /// Returns <see langword="true" /> if the given point satisfies all of this problem's bounds
    /// and inequality constraints.
    /// </summary>
    /// <param name="x">The point to evaluate.</param>
    /// <param name="tolerance">The feasibility tolerance.</param>
    /// <returns><see langword="true" /> if the given point satisfies all of this problem's 
    /// inequality constraints.</returns>
    /// <remarks>
    ///  <para>Constraints define the set where computed solutions are expected to lie.</para>
    /// </remarks>
    public override bool PointIsFeasible(DoubleVector x, double tolerance)
    {
      // Here the one tolerance passed in overrides both the per-bound tolerances and the
      // per-constraint tolerances.
      if (!base.PointIsFeasible(x, tolerance)) return false;

      foreach (LinearConstraint constraint in constraints_)
      {
        if (!constraint.IsSatisfied(x, tolerance)) return false;
      }

      return true;
    }

    /// <summary>
    /// Evaluates the constraint functions at the given point.
    /// </summary>
    /// <param name="x">The point to evaluate constraint functions at.</param>
    /// <returns>Vector of constraint values.</returns>
    public DoubleVector EvaluateConstraints( DoubleVector x )
    {
      // The result has one entry per constraint, in list order. Ranges appear as two entries and
      // upper bounds appear negated.
      DoubleVector dblVec = new DoubleVector(constraints_.Count);
      for (int i = 0; i < constraints_.Count; i++)
      {
        dblVec[i] = constraints_[i].EvaluateConstraintFunction(x);
      }
      return dblVec;
    }
    #endregion

    #region Fields

    /// <summary>
    /// Collection of linear inequality and equality constraints for the problem.
    /// </summary>
    protected IList<LinearConstraint> constraints_ = new List<LinearConstraint>();

    #endregion 
  }
}
