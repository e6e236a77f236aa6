using System;
using System.Collections.Generic;
using System.Text;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
  /// <summary>
  /// Represents a mixed integer linear programming problem. 
  /// </summary>
  /// <seealso cref="PrimalSimplexSolver"/>
  /// <seealso cref="DualSimplexSolver"/>
  /// <seealso cref="PrimalSimplexSolverParams" />
  /// <seealso cref="DualSimplexSolverParams" />

  [Serializable]
  public class MixedIntegerLinearProgrammingProblem : LinearProgrammingProblem
  {
    /// <summary>
    /// Absolute tolerance used in the integrality check: 2.0000005 counts as integral, 2.00001 does
    /// not.
    /// </summary>
    private const double Tolerance = 0.000001;

    /// <summary>
    /// Holds each index at most once; SetIntegrality checks before adding, so the list stays free
    /// of duplicates.
    /// </summary>
    private List<int> integerConstrainedVariableIndices_ = new List<int>();

    /// <summary>
    /// Parameterless constructor for MixedIntegerLinearProgrammingProblem.
    /// </summary>
    public MixedIntegerLinearProgrammingProblem()
    { }

    /// <summary>
    /// The coefficient vector is stored as given, not copied, so later changes to it by the caller
    /// also change this problem.
    /// </summary>
    public MixedIntegerLinearProgrammingProblem( DoubleVector objectiveCoefficients )
      : base( objectiveCoefficients )
    { }

    private MixedIntegerLinearProgrammingProblem( MixedIntegerLinearProgrammingProblem other ) :
      base( other )
    {
      // Copies the index list so that integrality changes on the clone do not affect the original.
      integerConstrainedVariableIndices_ =
        new List<int>( other.integerConstrainedVariableIndices_ );
    }

    /// <summary>
    /// Gets the variables indices of the problem that are constrained to be
    /// integral.
    /// </summary>
    public IEnumerable<int> IntegralVariableIndices
    {
      // Exposes the live list; callers that enumerate it while calling SetIntegrality will see the
      // change or fail the enumeration.
      get { return integerConstrainedVariableIndices_; }
    }

    /// <summary>
    /// Specifies whether the given variable must take integral values.
    /// </summary>
    /// <param name="variableIndex">Specifies the variable for the given
    /// constraint. Variable indices run from 0 to <c>NumVariables-1</c>.</param>
    /// <param name="isIntegral">If <c>true</c>, then the given variable
    /// must take integral values, otherwise the variable is unconstrained
    /// or continuous</param>
    public void SetIntegrality( int variableIndex, bool isIntegral )
    {
      // Throws when no objective is set or the index is out of range, so integrality can only be
      // set on variables that exist.
      CheckVariableIndex( variableIndex );
      if( isIntegral )
      {
        // Setting the same variable twice is a no-op, which keeps Contains lookups and ToString
        // output free of duplicates.
        if( !integerConstrainedVariableIndices_.Contains( variableIndex ) )
          integerConstrainedVariableIndices_.Add( variableIndex );
      }
      else
      {
        // remove returns false if integerconstrainedVariableIndices_ not contain,
        // but we ignore it
        bool b = integerConstrainedVariableIndices_.Remove( variableIndex );
      }
    }

    /// <summary>
    /// Specifies that the variables with the given indices must take integral values.
    /// </summary>
    /// <param name="variableIndices">Variable Indices.</param>
    public void AddIntegralConstraint( params int[] variableIndices )
    {
      // Each index is validated in turn, so an invalid index throws after the earlier valid ones
      // have already been added.
      for( int i = 0; i < variableIndices.Length; i++ )
        SetIntegrality( variableIndices[i], true );
    }

    /// <summary>
    /// Determines whether the specified variable must take integral values.
    /// </summary>
    /// <param name="variableIndex">Specifies the variable to check. Variable
    /// indices run from 0 to <c>NumVariables-1</c>.</param>
    /// <returns><c>True</c> if the variable must take integral values,
    /// <c>false</c> otherwise.</returns>
    public bool GetIntegrality( int variableIndex )
    {
      CheckVariableIndex( variableIndex );
      return integerConstrainedVariableIndices_.Contains( variableIndex );
    }

    /// <summary>
    /// Specifies that the variable with the given index is a binary variable. 
    /// </summary>
    /// <param name="variableIndex">Index of the variable for which to add the 
    /// constraint.</param>
    /// <remarks>
    /// <para>A binary variable is both integral and is constrained to be between zero
    /// and one, inclusive.</para>
    /// </remarks>
    public void AddBinaryConstraint( int variableIndex )
    {
      // Integrality is set first, so an invalid index throws before any bounds are added.
      SetIntegrality( variableIndex, true );
      // Binary means integral with bounds [0, 1]; AddBounds defines how this combines with bounds
      // set before.
      AddBounds( variableIndex, 0.0, 1.0 );
    }

    /// <summary>
    /// Specifies that the variables with the given indices are a binary variables. 
    /// </summary>
    /// <param name="variableIndices">Indices of the variable for which to add the 
    /// constraint.</param>
    /// <remarks>
    /// <para>A binary variable is both integral and is constrained to be between zero
    /// and one, inclusive.</para>
    /// </remarks>
    public void AddBinaryConstraint( params int[] variableIndices )
    {
      for( int i = 0; i < variableIndices.Length; i++ )
        AddBinaryConstraint( variableIndices[i] );
    }

    #region PointIsFeasible

    /// <summary>
    /// Tests whether the given point is feasible for this mixed integer
    /// linear programming problem.
    /// </summary>
    /// <remarks>
    /// This operation tests the feasibility of a specified point.
    /// </remarks>
    /// <param name="x">The point to test for feasibility.</param>
    /// <returns><c>True</c> if the specified point is feasible, otherwise
    /// <c>false</c>.</returns>
    public override bool PointIsFeasible( DoubleVector x )
    {
      // General bound and constraint feasibility is checked first; integrality is tested only when
      // it passes.
      if( base.PointIsFeasible( x ) == false )
        return false;

      return CheckIntegrality( x );
    }

    /// <summary>
    /// Tests whether the given point is feasible for this mixed integer linear
    /// programming problem.
    /// </summary>
    /// <remarks>
    /// This operation tests the feasibility of a specified point. 
    /// </remarks>
    /// <param name="x">The point to test for feasibility.</param>
    /// <param name="tolerance">The tolerance for the feasibility tests.</param>
    /// <returns><c>True</c> if the given point is feasible, otherwise
    /// <c>false</c>.</returns>
    public override bool PointIsFeasible( DoubleVector x, double tolerance )
    {
      // The tolerance only affects the base checks; integrality always uses the fixed Tolerance
      // constant.
      if( base.PointIsFeasible( x, tolerance ) == false )
        return false;

      return CheckIntegrality( x );
    }

    #endregion

    /// <summary>
    /// Returns a string representation of this MixedIntegerLinearProgrammingProblem.
    /// </summary>
    /// <returns>A string representation of this problem.</returns>
    public override string ToString()
    {
      StringBuilder sb = new StringBuilder( "Minimize" );
      sb.Append( Environment.NewLine );
      sb.Append( "Objective coefficients:" );
      sb.Append( Environment.NewLine );
      sb.Append( this.ObjectiveCoefficients );
      sb.Append( Environment.NewLine );
      sb.Append( "Variable Bounds:" );
      sb.Append( Environment.NewLine );
      foreach( KeyValuePair<int, VariableBounds> p in this.VariableBounds )
      {
        sb.Append( String.Format( "{0} <= x({1}) <= {2}", p.Value.LowerBound, p.Key, p.Value.UpperBound ) );
        sb.Append( Environment.NewLine );
      }
      for( int i = 0; i < this.Constraints.Count; i++ )
      {
        sb.Append( this.Constraints[i].ToString() );
        sb.Append( Environment.NewLine );
      }
      // The integrality line is left out when there are no integral variables, and no newline
      // follows it.
      if( integerConstrainedVariableIndices_.Count > 0 )
      {
        sb.Append( "Integer constrained variable indices:" );
        for( int i = 0; i < this.integerConstrainedVariableIndices_.Count; i++ )
        {
          sb.Append( integerConstrainedVariableIndices_[i] );
          if( i < this.integerConstrainedVariableIndices_.Count - 1 )
            sb.Append( ", " );
        }
      }
      return sb.ToString();
    }

    /// <summary>
    /// Only indices below x.Length are checked, so integral indices past the end of a shorter point
    /// are not tested.
    /// </summary>
    private bool CheckIntegrality( DoubleVector x )
    {
      // With no integrality constraints, any point passes.
      if( integerConstrainedVariableIndices_.Count == 0 )
        return true;

      for( int i = 0; i < x.Length; i++ )
      {
        if( integerConstrainedVariableIndices_.Contains( i ) )
          if( Math.Abs( x[i] - Math.Round( x[i] ) ) > Tolerance )
            return false;
      }

      return true;
    }

    #region ICloneable members

    /// <summary>
    /// Creates a copy of this problem.
    /// </summary>
    /// <returns>A copy of this problem.</returns>
    public new object Clone()
    {
      // Hides the base Clone with new, not override, so a call through a LinearProgrammingProblem
      // reference returns a LinearProgrammingProblem and loses the integrality data.
      return new MixedIntegerLinearProgrammingProblem( this );
    }

    #endregion
  }
}
