using System;
using System.Collections.Generic;
using System.Text;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
  /// <summary>
  /// Represents a linear programming problem.
  /// </summary>
  /// <seealso cref="PrimalSimplexSolver"/>
  /// <seealso cref="DualSimplexSolver"/>
  /// <seealso cref="DualSimplexSolverParams" />
  /// <seealso cref="PrimalSimplexSolverParams" />
  [Serializable]
  public class LinearProgrammingProblem : LinearConstrainedProblem, ICloneable
  {
    /// <summary>
    /// Parameterless constructor for LinearProgrammingProblem.
    /// </summary>
    public LinearProgrammingProblem()
    { }

    /// <summary>
    /// Deep copies the objective vector so that a cloned problem can be edited without changing the
    /// source problem.
    /// </summary>
    internal LinearProgrammingProblem( LinearProgrammingProblem other ) :
      base( other )
    {
      // A problem built with the parameterless constructor has null coefficients, and the clone
      // keeps them null.
      ObjectiveCoefficients = other.ObjectiveCoefficients == null ?
        null : (DoubleVector)other.ObjectiveCoefficients.Clone();
    }

    /// <summary>
    /// Constructor for LinearProgrammingProblem.
    /// </summary>
    /// <param name="objectiveCoefficients">The coefficients of the objective function.</param>
    public LinearProgrammingProblem( DoubleVector objectiveCoefficients )
    {
      ObjectiveCoefficients = objectiveCoefficients;
    }

    /// <summary>
    /// Coefficients of the objective function for this problem.
    /// </summary>
    public DoubleVector ObjectiveCoefficients { get; set; }

    /// <summary>
    /// Returns the number of variables in the problem.
    /// </summary>
    public override int NumVariables
    {
      get
      {
        // With no objective set, the problem reports zero variables instead of throwing.
        if( ObjectiveCoefficients == null )
          return 0;

        return ObjectiveCoefficients.Length;
      }
    }
      
    #region implementation

    /// <summary>
    /// Verifies that the variable index is valid for this problem.
    /// </summary>
    /// <param name="variableIndex">The variable index to check.</param>
    protected override void CheckVariableIndex( int variableIndex )
    {
      // Variables are defined only by the objective vector, so no index is valid until it is set.
      if( ObjectiveCoefficients == null )
        throw new NMathException( "Objective function not specified" );

      int num_variables = ObjectiveCoefficients.Length;

      // Valid indices run from 0 to Length - 1; with three coefficients, 3 and -1 are both
      // rejected.
      if( variableIndex < 0 || variableIndex >= num_variables )
        throw new InvalidArgumentException(
          String.Format( "{0} is not a valid variable index.", variableIndex ) );
    }

    #endregion implementation

    /// <summary>
    /// String representation of this problem.
    /// </summary>
    /// <returns>The string representing this problem.</returns>
    public override string ToString()
    {
      // The heading is always "Minimize", so these problems are shown as minimizations.
      StringBuilder sb = new StringBuilder( "Minimize" );
      sb.Append( Environment.NewLine );
      sb.Append( "Objective coefficients:" );
      sb.Append( Environment.NewLine );
      sb.Append( this.ObjectiveCoefficients );
      sb.Append( Environment.NewLine );
      sb.Append( "Variable bounds:" );
      sb.Append( Environment.NewLine );
      // Only variables that have explicit bounds are listed; unbounded variables do not appear.
      foreach( KeyValuePair<int, VariableBounds> p in variableBounds_ )
      {
        sb.Append( String.Format( "{0} <= x({1}) <= {2}", p.Value.LowerBound, p.Key, p.Value.UpperBound ) );
        sb.Append( Environment.NewLine );
      }
      for( int i = 0; i < constraints_.Count; i++ )
      {
        sb.Append( constraints_[i].ToString() );
        sb.Append( Environment.NewLine );
      }
      return sb.ToString();

    }

    #region ICloneable members

    /// <summary>
    /// Creates a copy of this problem.
    /// </summary>
    /// <returns>A copy of this problem.</returns>
    public object Clone()
    {
      return new LinearProgrammingProblem( this );
    }

    #endregion
  }
}
