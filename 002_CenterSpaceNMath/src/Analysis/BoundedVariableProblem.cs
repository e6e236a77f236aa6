using System;
using System.Collections.Generic;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
  /// <summary>
  /// Base class for optimization problems with bounded variables.
  /// </summary>
  /// <threadsafety static="true" instance="false" />
  public abstract class BoundedVariableProblem
  {
    #region Constructors

    /// <summary>
    /// Constructs an unconstrained problem.
    /// </summary>
    public BoundedVariableProblem()
    {

    }

    /// <summary>
    /// Construct a copy of a problem.
    /// </summary>
    /// <param name="other">The problem to copy.</param>
    public BoundedVariableProblem(BoundedVariableProblem other)
    {
      // A null dictionary in the source is left as is, so the copy keeps the default empty
      // dictionary from the field initializer rather than null.
      if (other.variableBounds_ != null)
      {
        variableBounds_ = new Dictionary<int, VariableBounds>();
        foreach (KeyValuePair<int, VariableBounds> pair in other.variableBounds_)
        {
          // Each bound is cloned so that later edits to the copy's bounds do not change the source
          // problem.
          VariableBounds copy = (VariableBounds)pair.Value.Clone();
          variableBounds_[pair.Key] = copy;
        }
      }
    }

    #endregion

    #region Public properties

    /// <summary>
    /// Dictionary of variable bounds.
    /// </summary>
    /// <remarks>
    /// <para>This property allows access to the underlying dictionary of variables bounds.</para>
    /// </remarks>
    public Dictionary<int, VariableBounds> VariableBounds
    {
      // This returns the live dictionary, not a copy, so callers who change it change this
      // problem's bounds.
      get { return variableBounds_; }
      // No check is made here, so a null value or keys outside 0..NumVariables-1 will only fail
      // later, when the bounds are used.
      set { variableBounds_ = value; }
    }

    /// <summary>
    /// Returns the number of variables in this problem.
    /// </summary>
    public abstract int NumVariables { get; }

    #endregion

    #region Methods

    /// <summary>
    /// Checks the variable index and throws an exception if the index is invalid.
    /// </summary>
    /// <param name="variableIndex">The index to check.</param>
    protected abstract void CheckVariableIndex( int variableIndex );

    /// <overloads>
    /// <summary>
    /// Adds variable bounds.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Adds an upper bound on a variable.
    /// </summary>
    /// <param name="variableIndex">The index of the variable to be bounded.</param>
    /// <param name="upperBound">The upper bound on the variable.</param>
    /// <remarks>
    ///  <para>The method sets the lower bound on the specified variable to 
    ///  <see cref="double.NegativeInfinity"/>, and the upper bound to 
    ///  <paramref name="upperBound"/>.</para>
    /// </remarks>
    public void AddUpperBound( int variableIndex, double upperBound )
    {
      // The default tolerance of 1e-12 is the same one the two-bound overload without a tolerance
      // uses.
      AddUpperBound(variableIndex, upperBound, 1e-12);
    }

    /// <summary>
    /// Adds an upper bound on a variable.
    /// </summary>
    /// <param name="variableIndex">The index of the variable to be bounded.</param>
    /// <param name="upperBound">The upper bound on the variable.</param>
    /// <param name="tolerance">The tolerance for constraint violation.</param>
    /// <remarks>
    ///  <para>The method sets the lower bound on the specified variable to 
    ///  <see cref="double.NegativeInfinity"/>, and the upper bound to 
    ///  <paramref name="upperBound"/>.</para>
    /// </remarks>
    public void AddUpperBound( int variableIndex, double upperBound, double tolerance )
    {
      // Positive infinity is accepted and leaves the variable with no upper bound. Only negative
      // infinity and NaN could never be satisfied or compared, so those are rejected.
      if (Double.IsNegativeInfinity(upperBound) ||
          Double.IsNaN(upperBound))
      {
        throw new InvalidArgumentException(
          String.Format(Properties.Resources.UpperBoundOutOfRangeFmt, upperBound));
      }
			CheckVariableIndex(variableIndex);

      // if variable's bound has already been set, update the upper bound
      VariableBounds boundsItem;
      // An existing entry is changed in place, so an earlier lower bound and tolerance survive and
      // the tolerance argument is ignored. The upper bound is not checked against that kept lower
      // bound.
      if (variableBounds_.TryGetValue(variableIndex, out boundsItem))
      {
        boundsItem.UpperBound = upperBound;
				return;
      }

      // With no earlier entry, the lower side starts open at negative infinity.
      VariableBounds bound = 
				new VariableBounds(variableIndex, 
													 Double.NegativeInfinity, upperBound, 
													 tolerance);
      variableBounds_[variableIndex] = bound;
    }

    /// <summary>
    /// Adds a lower bound on a variable.
    /// </summary>
    /// <param name="variableIndex">The index of the variable to be bounded.</param>
    /// <param name="lowerBound">The lower bound on the variable.</param>
    /// <remarks>
    ///  <para>The method sets the upper bound on the specified variable to 
    ///  <see cref="double.PositiveInfinity"/>, and the lower bound to 
    ///  <paramref name="lowerBound"/>.</para>
    /// </remarks>
    public void AddLowerBound( int variableIndex, double lowerBound )
    {
      AddLowerBound(variableIndex, lowerBound, 1e-12);
    }

    /// <summary>
    /// Adds a lower bound on a variable.
    /// </summary>
    /// <param name="variableIndex">The index of the variable to be bounded.</param>
    /// <param name="lowerBound">The lower bound on the variable.</param>
    /// <param name="tolerance">The tolerance for constraint violation.</param>
    /// <remarks>
    ///  <para>The method sets the upper bound on the specified variable to 
    ///  <see cref="double.PositiveInfinity"/>, and the lower bound to 
    ///  <paramref name="lowerBound"/>.</para>
    /// </remarks>
    public void AddLowerBound( int variableIndex, double lowerBound, double tolerance )
    {
      // Negative infinity is accepted as "no lower bound". Positive infinity and NaN are rejected.
      if (Double.IsPositiveInfinity(lowerBound) ||
          Double.IsNaN(lowerBound))
      {
        throw new InvalidArgumentException(
          String.Format(Properties.Resources.LowerBoundOutOfRangeFmt, lowerBound));
      }
			CheckVariableIndex(variableIndex);

      // Like AddUpperBound, an existing entry is changed in place, so an upper bound set earlier
      // on the same variable is kept.
      VariableBounds boundsItem;
      if (variableBounds_.TryGetValue(variableIndex, out boundsItem))
      {
        boundsItem.LowerBound = lowerBound;
        return;
      }

      // With no earlier entry, the upper side starts open at positive infinity.
      VariableBounds bound = 
				new VariableBounds(variableIndex, lowerBound,
													 Double.PositiveInfinity, tolerance);
      variableBounds_[variableIndex] = bound;
    }

    /// <summary>
    /// Adds an upper and lower bound on a variable.
    /// </summary>
    /// <param name="variableIndex">The index of the variable to be bounded.</param>
    /// <param name="lowerBound">The lower bound on the variable.</param>
    /// <param name="upperBound">The upper bound on the variable.</param>
    public void AddBounds( int variableIndex, double lowerBound, double upperBound )
    {
      // Any comparison with NaN is false, so NaN gets past this check and is caught by the checks
      // below.
      if (lowerBound > upperBound)
      {
        throw new ArgumentException(
          String.Format(Properties.Resources.LowerBoundLargerThanUpperBoundFmt, 
                        lowerBound, upperBound));
      }

      if (Double.IsPositiveInfinity(lowerBound) ||
          Double.IsNaN(lowerBound))
      {
        throw new InvalidArgumentException(
          String.Format(Properties.Resources.LowerBoundOutOfRangeFmt, lowerBound));
      }

      if (Double.IsNegativeInfinity(upperBound) ||
          Double.IsNaN(upperBound))
      {
        throw new InvalidArgumentException(
          String.Format(Properties.Resources.UpperBoundOutOfRangeFmt, upperBound));
      }
			// The index is checked only after the values, so a bad value is reported before a bad
			// index.
			CheckVariableIndex(variableIndex);

      VariableBounds bound = 
				new VariableBounds(variableIndex, 
													 lowerBound, upperBound, 
													 1e-12);
      // This replaces any earlier bounds for the variable, including its tolerance.
      variableBounds_[variableIndex] = bound;
    }

    /// <summary>
    /// Adds an upper and lower bound on a variable.
    /// </summary>
    /// <param name="variableIndex">The index of the variable to be bounded.</param>
    /// <param name="lowerBound">The lower bound on the variable.</param>
    /// <param name="upperBound">The upper bound on the variable.</param>
    /// <param name="tolerance">The tolerance for constraint violation.</param>
    public void AddBounds( int variableIndex, double lowerBound, double upperBound, 
                                double tolerance )
    {
      // Unlike the overload without a tolerance, this one never checks lowerBound <= upperBound,
      // so an empty range can be stored.
      if (Double.IsPositiveInfinity(lowerBound) ||
          Double.IsNaN(lowerBound))
      {
        throw new InvalidArgumentException(
          String.Format(Properties.Resources.LowerBoundOutOfRangeFmt, lowerBound));
      }

      if (Double.IsNegativeInfinity(upperBound) ||
          Double.IsNaN(upperBound))
      {
        throw new InvalidArgumentException(
          String.Format(Properties.Resources.UpperBoundOutOfRangeFmt, upperBound));
      }
			CheckVariableIndex(variableIndex);

      VariableBounds bound = 
				new VariableBounds(variableIndex, lowerBound, upperBound, tolerance);
      variableBounds_[variableIndex] = bound;
    }


    /// <overloads>
    /// <summary>
    /// Returns <see langword="true" /> if the given point is feasible.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Returns <see langword="true" /> if the given point satisfies all of this problem's bounds.
    /// </summary>
    /// <param name="x">The point to evaluate.</param>
    /// <returns><see langword="true" /> if the given point satisfies all of this problem's 
    /// bounds.</returns>
    /// <remarks>
    ///  <para>Variable bounds define the set where computed solutions are expected to lie.
    ///  One or both variable bounds can be unbounded (e.g. 
    ///  <see cref="double.NegativeInfinity"/>.</para>
    /// </remarks>
    public virtual bool PointIsFeasible( DoubleVector x )
    {
      foreach (KeyValuePair<int, VariableBounds> pair in variableBounds_)
      {
        double tol = pair.Value.Tolerance;
        // Each key must be a valid index into x. A shorter x makes the indexer fail and does not
        // return false.
        double val = x[pair.Key];

        // Each variable uses its own stored tolerance. For example, with upper bound 5 and
        // tolerance 1e-12, the value 5 + 5e-13 still passes.
        if ((val < pair.Value.LowerBound - tol) ||
            (val > pair.Value.UpperBound + tol))
        {
          return false;
        }
      }

      // With no bounds stored, every point is feasible.
      return true;
    }

    /// <summary>
    /// Returns <see langword="true" /> if the given point satisfies all of this problem's bounds.
    /// </summary>
    /// <param name="x">The point to evaluate.</param>
    /// <param name="tolerance">The feasibility tolerance.</param>
    /// <returns><see langword="true" /> if the given point satisfies all of this problem's 
    /// bounds.</returns>
    /// <remarks>
    ///  <para>Variable bounds define the set where computed solutions are expected to lie.
    ///  One or both variable bounds can be unbounded (e.g. 
    ///  <see cref="double.NegativeInfinity"/>.</para>
    /// </remarks>
    public virtual bool PointIsFeasible( DoubleVector x, double tolerance )
    {
      foreach (KeyValuePair<int, VariableBounds> pair in variableBounds_)
      {
        // The tolerance passed in replaces every per-variable tolerance stored in the bounds.
        double val = x[pair.Key];

        if ((val < pair.Value.LowerBound - tolerance) ||
            (val > pair.Value.UpperBound + tolerance))
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Returns the variables bounds for this problem as list of linear constraints.
    /// </summary>
    /// <param name="problem">The problem.</param>
    /// <returns>List of linear equality constraints.</returns>
    /// <remarks>
    ///  <para>The problem must have at least one variable bound.</para>
    /// </remarks>
    public static List<LinearConstraint> BoundsToConstraints( BoundedVariableProblem problem )
    {
      // Every constraint vector has the full problem length and a single nonzero entry, so every
      // key must be below NumVariables.
      int numVariables = problem.NumVariables;

      List<LinearConstraint> constraints = new List<LinearConstraint>();

      // An empty dictionary gives an empty list. A null VariableBounds throws here.
      foreach (KeyValuePair<int, VariableBounds> pair in problem.VariableBounds)
      {
        int index = pair.Key;
        VariableBounds bounds = pair.Value;

        // Setup LB <= Constraint <= UB
        if (Double.IsNegativeInfinity(bounds.LowerBound))
        {
          var coeffs = new DoubleVector(numVariables);
          coeffs[index] = -1;
          constraints.Add(new LinearConstraint(coeffs, -bounds.UpperBound,
                          ConstraintType.GreaterThanOrEqualTo, bounds.Tolerance));
          continue;
        }
        // Only a lower bound exists here, so it stays as x >= lb.
        if (Double.IsPositiveInfinity(bounds.UpperBound))
        {
          var coeffs = new DoubleVector(numVariables);
          coeffs[index] = 1;
          constraints.Add(new LinearConstraint(coeffs, bounds.LowerBound,
                          ConstraintType.GreaterThanOrEqualTo, bounds.Tolerance));
          continue;
        }

        // With both bounds finite, this emits two rows, -x >= -ub and x >= lb. If both bounds are
        // infinite, the first branch is taken and emits -x >= -inf, a row that is always
        // satisfied.
        var coeffs0 = new DoubleVector(numVariables);
        coeffs0[index] = -1;
        constraints.Add(new LinearConstraint(coeffs0, -bounds.UpperBound,
                        ConstraintType.GreaterThanOrEqualTo, bounds.Tolerance));

        var coeffs1 = new DoubleVector(numVariables);
        coeffs1[index] = 1;
        constraints.Add(new LinearConstraint(coeffs1, bounds.LowerBound,
                        ConstraintType.GreaterThanOrEqualTo, bounds.Tolerance));
      }

      return constraints;
    }

    #endregion

    #region Fields

    /// <summary>
    ///  Collection of current variable bounds, indexed by variable index.
    /// </summary>
    protected Dictionary<int, VariableBounds> variableBounds_ =
      new Dictionary<int, VariableBounds>();

    #endregion
  }
}
