// Stand-in for the Microsoft.SolverFoundation.Solvers members the library calls: a dense two-phase
// simplex (Bland's rule) with depth-first branch and bound for integer variables, and a primal-dual
// interior-point method for convex quadratic programs. The tuning parameters are accepted and,
// apart from the pivot and iteration limits and the tolerance, not used.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.SolverFoundation.Services;
using MathNet.Numerics.LinearAlgebra;

namespace Microsoft.SolverFoundation.Solvers
{
  public enum SimplexAlgorithmKind { Primal, Dual }

  public enum SimplexCosting { Best, Partial, SteepestEdge }

  public enum SearchStrategy { BestBound, BestEstimate, DepthFirst }

  public enum BranchingStrategy { Automatic, LargestPseudoCost, SmallestPseudoCost, LeastFractional, MostFractional, StrongCost, VectorLength }

  public enum InteriorPointKktForm { Augmented, Blended, Normal }

  public class SimplexSolverParams
  {
    /// <summary>
    /// Solver Foundation runs its primal or its dual simplex according to this setting. Here the
    /// same two-phase primal tableau runs whichever kind is chosen.
    /// </summary>
    public SimplexAlgorithmKind Algorithm { get; set; }
    public SimplexCosting Costing { get; set; }
    public int MaxPivotCount { get; set; }
    public BranchingStrategy MixedIntegerBranchingStrategyPreFeasibility { get; set; }
    public BranchingStrategy MixedIntegerBranchingStrategyPostFeasibility { get; set; }
    /// <summary>
    /// Solver Foundation stops its branch and bound once the gap between the best integer value and
    /// the best bound falls below this tolerance. Solve here ignores the tolerance and searches
    /// every node that the incumbent does not cut off, so the same model can take more pivots.
    /// </summary>
    public double MixedIntegerGapTolerance { get; set; }
    public bool MixedIntegerGenerateCuts { get; set; }
    public int MixedIntegerGomoryCutRoundLimit { get; set; }
    public bool MixedIntegerNodePresolve { get; set; }
    public bool MixedIntegerPresolve { get; set; }
    /// <summary>
    /// Solver Foundation uses this strategy to choose the next node. Solve here always pops the
    /// node pushed last, a depth-first order that tries the rounded-up branch before the
    /// rounded-down one.
    /// </summary>
    public SearchStrategy MixedIntegerSearchStrategy { get; set; }
  }

  public class InteriorPointSolverParams
  {
    public InteriorPointKktForm IpmKKT { get; set; }
    public int PresolveLevel { get; set; }
    public int SymbolicOrdering { get; set; }
    public double SolveTolerance { get; set; }
    public int MaxIterationCount { get; set; }
    public double MaxDenseColumnRatio { get; set; }
  }

  public class SimplexSolver : LinearModel
  {
    private const double Eps = 1e-9;
    private int maxPivots_;

    public int PivotCount { get; private set; }

    public ILinearSolution Solve( SimplexSolverParams parameters )
    {
      PivotCount = 0;
      maxPivots_ = parameters.MaxPivotCount <= 0 ? int.MaxValue : parameters.MaxPivotCount;
      // Only the first goal added is optimized, whatever priority was given for it, while Solver
      // Foundation solves a model's goals one after another in priority order. Store still reports
      // every goal as solved.
      Problem p = Extract();
      double[] best = null;
      double bestValue = double.PositiveInfinity;
      LinearResult first = LinearResult.InfeasiblePrimal;
      bool root = true;
      var nodes = new Stack<Tuple<double[], double[]>>();
      nodes.Push( Tuple.Create( p.VarLower, p.VarUpper ) );
      while( nodes.Count > 0 )
      {
        var node = nodes.Pop();
        double[] x;
        LinearResult r = SolveLp( p, node.Item1, node.Item2, out x );
        if( root )
        {
          first = r;
          root = false;
        }
        if( r == LinearResult.Interrupted )
        {
          Store( p, best ?? x, LinearResult.Interrupted );
          return this;
        }
        if( r != LinearResult.Optimal )
          continue;
        double value = Dot( p.C, x );
        if( value >= bestValue - Eps )
          continue;
        int branch = Enumerable.Range( 0, x.Length ).Where( j => p.Integral[j] && Math.Abs( x[j] - Math.Round( x[j] ) ) > 1e-7 ).DefaultIfEmpty( -1 ).First();
        if( branch < 0 )
        {
          best = x.Select( ( v, j ) => p.Integral[j] ? Math.Round( v ) : v ).ToArray();
          bestValue = value;
          continue;
        }
        double[] upper = (double[])node.Item2.Clone();
        upper[branch] = Math.Floor( x[branch] );
        double[] lower = (double[])node.Item1.Clone();
        lower[branch] = Math.Ceiling( x[branch] );
        nodes.Push( Tuple.Create( node.Item1, upper ) );
        nodes.Push( Tuple.Create( lower, node.Item2 ) );
      }
      if( best != null )
        Store( p, best, LinearResult.Optimal );
      else
        Store( p, null, first == LinearResult.Optimal ? LinearResult.InfeasiblePrimal : first );
      return this;
    }

    private static double Dot( double[] a, double[] b )
    {
      double s = 0;
      for( int i = 0; i < a.Length; i++ )
        s += a[i] * b[i];
      return s;
    }

    /// <summary>Whether the rows and variable bounds of the model leave any point.</summary>
    internal static bool IsFeasible( Problem p )
    {
      var q = new Problem { C = new double[p.C.Length], A = p.A, RowLower = p.RowLower, RowUpper = p.RowUpper };
      double[] x;
      return new SimplexSolver { maxPivots_ = int.MaxValue }.SolveLp( q, p.VarLower, p.VarUpper, out x ) != LinearResult.InfeasiblePrimal;
    }

    // Minimizes C x over the rows and the given variable bounds.
    private LinearResult SolveLp( Problem p, double[] xl, double[] xu, out double[] x )
    {
      x = null;
      int n = p.C.Length;
      // Each variable is an offset plus signed nonnegative columns y.
      var offset = new double[n];
      var cols = new List<Tuple<int, double>>[n];
      int ny = 0;
      var rows = new List<Tuple<double[], int, double>>(); // coefficients over y (filled later), sense (-1 <=, 0 =, 1 >=), rhs
      var upperRows = new List<Tuple<int, double>>();
      for( int j = 0; j < n; j++ )
      {
        cols[j] = new List<Tuple<int, double>>();
        if( xl[j] > xu[j] + Eps )
          return LinearResult.InfeasiblePrimal;
        if( !double.IsInfinity( xl[j] ) )
        {
          offset[j] = xl[j];
          cols[j].Add( Tuple.Create( ny, 1.0 ) );
          if( !double.IsInfinity( xu[j] ) )
            upperRows.Add( Tuple.Create( ny, xu[j] - xl[j] ) );
          ny++;
        }
        else if( !double.IsInfinity( xu[j] ) )
        {
          offset[j] = xu[j];
          cols[j].Add( Tuple.Create( ny++, -1.0 ) );
        }
        else
        {
          cols[j].Add( Tuple.Create( ny++, 1.0 ) );
          cols[j].Add( Tuple.Create( ny++, -1.0 ) );
        }
      }
      for( int i = 0; i < p.RowLower.Length; i++ )
      {
        var a = new double[ny];
        double constant = 0;
        for( int j = 0; j < n; j++ )
        {
          constant += p.A[i, j] * offset[j];
          foreach( var c in cols[j] )
            a[c.Item1] += p.A[i, j] * c.Item2;
        }
        double lo = p.RowLower[i], hi = p.RowUpper[i];
        if( !double.IsInfinity( lo ) && lo == hi )
          rows.Add( Tuple.Create( a, 0, lo - constant ) );
        else
        {
          if( !double.IsInfinity( hi ) )
            rows.Add( Tuple.Create( a, -1, hi - constant ) );
          if( !double.IsInfinity( lo ) )
            rows.Add( Tuple.Create( (double[])a.Clone(), 1, lo - constant ) );
        }
      }
      foreach( var u in upperRows )
      {
        var a = new double[ny];
        a[u.Item1] = 1;
        rows.Add( Tuple.Create( a, -1, u.Item2 ) );
      }
      var cy = new double[ny];
      for( int j = 0; j < n; j++ )
        foreach( var c in cols[j] )
          cy[c.Item1] += p.C[j] * c.Item2;
      double[] y;
      LinearResult r = Simplex( rows, cy, ny, out y );
      if( r != LinearResult.Optimal )
        return r;
      x = new double[n];
      for( int j = 0; j < n; j++ )
      {
        x[j] = offset[j];
        foreach( var c in cols[j] )
          x[j] += c.Item2 * y[c.Item1];
      }
      return r;
    }

    // Two-phase tableau simplex: minimize c y subject to the rows, y >= 0.
    private LinearResult Simplex( List<Tuple<double[], int, double>> rows, double[] c, int ny, out double[] y )
    {
      y = null;
      int m = rows.Count;
      int nSlack = rows.Count( r => r.Item2 != 0 );
      int nArt = m;
      int width = ny + nSlack + nArt + 1;
      var t = new double[m + 1, width];
      var basis = new int[m];
      int s = ny;
      for( int i = 0; i < m; i++ )
      {
        double sign = rows[i].Item3 < 0 ? -1 : 1;
        for( int j = 0; j < ny; j++ )
          t[i, j] = sign * rows[i].Item1[j];
        if( rows[i].Item2 != 0 )
          t[i, s++] = sign * ( rows[i].Item2 < 0 ? 1 : -1 );
        t[i, ny + nSlack + i] = 1;
        t[i, width - 1] = sign * rows[i].Item3;
        basis[i] = ny + nSlack + i;
      }
      // Phase 1: minimize the sum of the artificial columns.
      var phase1 = new double[width];
      for( int j = ny + nSlack; j < width - 1; j++ )
        phase1[j] = 1;
      LinearResult r = Optimize( t, basis, phase1, m, width, width - 1 );
      if( r == LinearResult.Interrupted )
        return r;
      if( t[m, width - 1] < -1e-7 )
        return LinearResult.InfeasiblePrimal;
      // Drive artificial columns out of the basis where possible.
      for( int i = 0; i < m; i++ )
      {
        if( basis[i] < ny + nSlack )
          continue;
        for( int j = 0; j < ny + nSlack; j++ )
        {
          if( Math.Abs( t[i, j] ) > Eps )
          {
            Pivot( t, basis, m, width, i, j );
            break;
          }
        }
      }
      var cost = new double[width];
      Array.Copy( c, cost, ny );
      r = Optimize( t, basis, cost, m, width, ny + nSlack );
      if( r != LinearResult.Optimal )
        return r;
      y = new double[ny];
      for( int i = 0; i < m; i++ )
        if( basis[i] < ny )
          y[basis[i]] = t[i, width - 1];
      return LinearResult.Optimal;
    }

    // Minimizes cost over the columns below limit, writing reduced costs into row m.
    private LinearResult Optimize( double[,] t, int[] basis, double[] cost, int m, int width, int limit )
    {
      for( int j = 0; j < width; j++ )
      {
        double v = j < width - 1 ? cost[j] : 0;
        for( int i = 0; i < m; i++ )
          v -= cost[basis[i]] * t[i, j];
        t[m, j] = v;
      }
      while( true )
      {
        int enter = -1;
        for( int j = 0; j < limit; j++ )
        {
          if( t[m, j] < -Eps )
          {
            enter = j;
            break;
          }
        }
        if( enter < 0 )
          return LinearResult.Optimal;
        int leave = -1;
        double ratio = double.PositiveInfinity;
        for( int i = 0; i < m; i++ )
        {
          if( t[i, enter] > Eps )
          {
            double q = t[i, width - 1] / t[i, enter];
            if( q < ratio - Eps || ( leave >= 0 && Math.Abs( q - ratio ) <= Eps && basis[i] < basis[leave] ) )
            {
              ratio = q;
              leave = i;
            }
          }
        }
        if( leave < 0 )
          return LinearResult.UnboundedPrimal;
        if( PivotCount >= maxPivots_ )
          return LinearResult.Interrupted;
        Pivot( t, basis, m, width, leave, enter );
      }
    }

    private void Pivot( double[,] t, int[] basis, int m, int width, int row, int col )
    {
      PivotCount++;
      double pv = t[row, col];
      for( int j = 0; j < width; j++ )
        t[row, j] /= pv;
      for( int i = 0; i <= m; i++ )
      {
        if( i == row || t[i, col] == 0 )
          continue;
        double f = t[i, col];
        for( int j = 0; j < width; j++ )
          t[i, j] -= f * t[row, j];
      }
      basis[row] = col;
    }
  }

  public class InteriorPointSolver : LinearModel
  {
    public int IterationCount { get; private set; }

    /// <summary>
    /// Minimizes (or maximizes) the goal, 1/2 x'Qx + c'x, over the rows and variable bounds.
    /// </summary>
    public ILinearSolution Solve( InteriorPointSolverParams parameters )
    {
      Problem p = Extract();
      int n = p.C.Length;
      // Equality rows stay equalities; every other finite row or variable bound is G x <= h.
      var eqA = new List<double[]>();
      var eqB = new List<double>();
      var gA = new List<double[]>();
      var gH = new List<double>();
      for( int i = 0; i < p.RowLower.Length; i++ )
      {
        double[] a = Enumerable.Range( 0, n ).Select( j => p.A[i, j] ).ToArray();
        if( !double.IsInfinity( p.RowLower[i] ) && p.RowLower[i] == p.RowUpper[i] )
        {
          eqA.Add( a );
          eqB.Add( p.RowLower[i] );
          continue;
        }
        if( !double.IsInfinity( p.RowUpper[i] ) )
        {
          gA.Add( a );
          gH.Add( p.RowUpper[i] );
        }
        if( !double.IsInfinity( p.RowLower[i] ) )
        {
          gA.Add( a.Select( v => -v ).ToArray() );
          gH.Add( -p.RowLower[i] );
        }
      }
      for( int j = 0; j < n; j++ )
      {
        var e = new double[n];
        if( !double.IsInfinity( p.VarUpper[j] ) )
        {
          e[j] = 1;
          gA.Add( e );
          gH.Add( p.VarUpper[j] );
        }
        if( !double.IsInfinity( p.VarLower[j] ) )
        {
          e = new double[n];
          e[j] = -1;
          gA.Add( e );
          gH.Add( -p.VarLower[j] );
        }
      }
      var M = Matrix<double>.Build;
      var V = Vector<double>.Build;
      var Q = M.DenseOfArray( p.Q );
      var c = V.DenseOfArray( p.C );
      int me = eqA.Count, mi = gA.Count;
      var A = me > 0 ? M.DenseOfRowArrays( eqA ) : M.Dense( 0, n );
      var b = V.DenseOfEnumerable( eqB );
      var G = mi > 0 ? M.DenseOfRowArrays( gA ) : M.Dense( 0, n );
      var h = V.DenseOfEnumerable( gH );
      var x = V.Dense( n );
      var yv = V.Dense( me );
      var s = V.Dense( mi, i => Math.Max( h[i] - G.Row( i ) * x, 1.0 ) );
      var z = V.Dense( mi, 1.0 );
      double tol = parameters.SolveTolerance > 0 ? parameters.SolveTolerance : 1e-8;
      LinearResult result = LinearResult.Interrupted;
      // A limit of zero or less means automatic.
      int maxIterations = parameters.MaxIterationCount > 0 ? parameters.MaxIterationCount : 200;
      for( IterationCount = 0; IterationCount < maxIterations; IterationCount++ )
      {
        var rd = Q * x + c + A.TransposeThisAndMultiply( yv ) + G.TransposeThisAndMultiply( z );
        var re = A * x - b;
        var ri = G * x + s - h;
        double mu = mi > 0 ? s.DotProduct( z ) / mi : 0;
        if( rd.InfinityNorm() < tol && ( me == 0 || re.InfinityNorm() < tol ) && ( mi == 0 || ri.InfinityNorm() < tol ) && mu < tol )
        {
          result = LinearResult.Optimal;
          break;
        }
        var rc = s.PointwiseMultiply( z ) - 0.1 * mu;
        var d = z.PointwiseDivide( s );
        var H = Q + G.TransposeThisAndMultiply( M.DenseOfDiagonalVector( d ) * G ) + 1e-12 * M.DenseIdentity( n );
        var rhs1 = -rd - G.TransposeThisAndMultiply( d.PointwiseMultiply( ri ) - rc.PointwiseDivide( s ) );
        var K = M.Dense( n + me, n + me );
        K.SetSubMatrix( 0, 0, H );
        if( me > 0 )
        {
          K.SetSubMatrix( n, 0, A );
          K.SetSubMatrix( 0, n, A.Transpose() );
          K.SetSubMatrix( n, n, -1e-12 * M.DenseIdentity( me ) );
        }
        var sol = K.Solve( V.DenseOfEnumerable( rhs1.Concat( -re ) ) );
        var dx = sol.SubVector( 0, n );
        var dy = sol.SubVector( n, me );
        var dz = d.PointwiseMultiply( G * dx + ri ) - rc.PointwiseDivide( s );
        var ds = -( rc + s.PointwiseMultiply( dz ) ).PointwiseDivide( z );
        double alpha = 1;
        for( int i = 0; i < mi; i++ )
        {
          if( ds[i] < 0 )
            alpha = Math.Min( alpha, -0.99 * s[i] / ds[i] );
          if( dz[i] < 0 )
            alpha = Math.Min( alpha, -0.99 * z[i] / dz[i] );
        }
        x += alpha * dx;
        yv += alpha * dy;
        s += alpha * ds;
        z += alpha * dz;
      }
      // Without convergence, a simplex phase one tells an infeasible model from a slow one.
      if( result != LinearResult.Optimal && !SimplexSolver.IsFeasible( p ) )
        result = LinearResult.InfeasiblePrimal;
      Store( p, x.ToArray(), result );
      return this;
    }
  }
}
