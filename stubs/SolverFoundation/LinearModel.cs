// Stand-in for Microsoft.SolverFoundation.Services.LinearModel: a model of variables and rows
// (sharing one index space), bounds, coefficients, integrality and goals. The solvers in
// Solvers.cs read it and write the values back.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.SolverFoundation.Common;

namespace Microsoft.SolverFoundation.Services
{
  public class LinearModel : ILinearSolution
  {
    private class Goal : ILinearGoal
    {
      public int Index { get; set; }
      public bool Minimize { get; set; }
    }

    private readonly Dictionary<string, int> byKey_ = new Dictionary<string, int>();
    private readonly List<bool> isRow_ = new List<bool>();
    private readonly List<double> lower_ = new List<double>();
    private readonly List<double> upper_ = new List<double>();
    private readonly HashSet<int> integral_ = new HashSet<int>();
    private readonly Dictionary<int, Dictionary<int, double>> coefficients_ = new Dictionary<int, Dictionary<int, double>>();
    private readonly Dictionary<int, Dictionary<Tuple<int, int>, double>> quadratic_ = new Dictionary<int, Dictionary<Tuple<int, int>, double>>();
    private readonly List<Goal> goals_ = new List<Goal>();
    protected double[] values_;

    public LinearResult Result { get; protected set; }

    public int SolvedGoalCount { get; protected set; }

    public int CoefficientCount
    {
      get { return coefficients_.Values.Sum( r => r.Count ) + quadratic_.Values.Sum( r => r.Count ); }
    }

    private bool Add( string key, bool row, out int vid )
    {
      if( byKey_.TryGetValue( key, out vid ) )
      {
        return false;
      }
      vid = isRow_.Count;
      byKey_[key] = vid;
      isRow_.Add( row );
      lower_.Add( double.NegativeInfinity );
      upper_.Add( double.PositiveInfinity );
      return true;
    }

    public bool AddVariable( string key, out int vid )
    {
      return Add( key, false, out vid );
    }

    public bool AddRow( string key, out int vid )
    {
      return Add( key, true, out vid );
    }

    public void SetBounds( int vid, Rational lower, Rational upper )
    {
      lower_[vid] = lower.ToDouble();
      upper_[vid] = upper.ToDouble();
    }

    public void SetLowerBound( int vid, Rational lower )
    {
      lower_[vid] = lower.ToDouble();
    }

    public void SetIntegrality( int vid, bool integral )
    {
      if( integral )
        integral_.Add( vid );
      else
        integral_.Remove( vid );
    }

    public void SetCoefficient( int row, int vid, Rational value )
    {
      Dictionary<int, double> r;
      if( !coefficients_.TryGetValue( row, out r ) )
        coefficients_[row] = r = new Dictionary<int, double>();
      r[vid] = value.ToDouble();
    }

    /// <summary>The coefficient of the product of two variables in a (goal) row.</summary>
    public void SetCoefficient( int row, Rational value, int vid1, int vid2 )
    {
      Dictionary<Tuple<int, int>, double> r;
      if( !quadratic_.TryGetValue( row, out r ) )
        quadratic_[row] = r = new Dictionary<Tuple<int, int>, double>();
      r[Tuple.Create( vid1, vid2 )] = value.ToDouble();
    }

    public ILinearGoal AddGoal( int row, int priority, bool minimize )
    {
      var goal = new Goal { Index = row, Minimize = minimize };
      goals_.Add( goal );
      return goal;
    }

    public Rational GetValue( int vid )
    {
      return values_ == null ? double.NaN : values_[vid];
    }

    /// <summary>The value of the goal with the given number.</summary>
    public Rational GetSolutionValue( int goalIndex )
    {
      return GetValue( goals_[goalIndex].Index );
    }

    /// <summary>
    /// The model as arrays: variables and constraint rows in order; the objective (to minimize) is
    /// the first goal row, negated when that goal maximizes.
    /// </summary>
    protected Problem Extract()
    {
      var p = new Problem();
      p.Vars = Enumerable.Range( 0, isRow_.Count ).Where( v => !isRow_[v] ).ToArray();
      int goalRow = goals_.Count > 0 ? goals_[0].Index : -1;
      double sign = goals_.Count > 0 && !goals_[0].Minimize ? -1 : 1;
      int[] rows = Enumerable.Range( 0, isRow_.Count ).Where( v => isRow_[v] && v != goalRow ).ToArray();
      int n = p.Vars.Length;
      var col = new Dictionary<int, int>();
      for( int j = 0; j < n; j++ )
        col[p.Vars[j]] = j;
      p.C = new double[n];
      p.Q = new double[n, n];
      Dictionary<int, double> g;
      if( goalRow >= 0 && coefficients_.TryGetValue( goalRow, out g ) )
        foreach( var e in g )
          p.C[col[e.Key]] = sign * e.Value;
      Dictionary<Tuple<int, int>, double> q;
      if( goalRow >= 0 && quadratic_.TryGetValue( goalRow, out q ) )
      {
        foreach( var e in q )
        {
          int i = col[e.Key.Item1], j = col[e.Key.Item2];
          // The goal holds sum v_ij x_i x_j; Q is the Hessian of that sum.
          p.Q[i, j] += sign * e.Value;
          p.Q[j, i] += sign * e.Value;
        }
      }
      p.A = new double[rows.Length, n];
      p.RowLower = new double[rows.Length];
      p.RowUpper = new double[rows.Length];
      for( int i = 0; i < rows.Length; i++ )
      {
        Dictionary<int, double> r;
        if( coefficients_.TryGetValue( rows[i], out r ) )
          foreach( var e in r )
            p.A[i, col[e.Key]] = e.Value;
        p.RowLower[i] = lower_[rows[i]];
        p.RowUpper[i] = upper_[rows[i]];
      }
      p.VarLower = p.Vars.Select( v => lower_[v] ).ToArray();
      p.VarUpper = p.Vars.Select( v => upper_[v] ).ToArray();
      p.Integral = p.Vars.Select( v => integral_.Contains( v ) ).ToArray();
      return p;
    }

    /// <summary>
    /// Stores the variables' values and the rows' values that follow from them; an interrupted
    /// solve that holds a point (the best integer one, or the current interior point) reports it.
    /// </summary>
    protected void Store( Problem p, double[] x, LinearResult result )
    {
      Result = result;
      SolvedGoalCount = x == null ? 0 : goals_.Count;
      if( x == null )
        return;
      values_ = new double[isRow_.Count];
      for( int j = 0; j < p.Vars.Length; j++ )
        values_[p.Vars[j]] = x[j];
      foreach( var r in coefficients_ )
        values_[r.Key] = r.Value.Sum( e => e.Value * values_[e.Key] );
      foreach( var r in quadratic_ )
        values_[r.Key] += r.Value.Sum( e => e.Value * values_[e.Key.Item1] * values_[e.Key.Item2] );
    }

    protected internal class Problem
    {
      public int[] Vars;
      public double[] C, RowLower, RowUpper, VarLower, VarUpper;
      public double[,] A, Q;
      public bool[] Integral;
    }
  }
}
