using System;

using CenterSpace.NMath.Core;
using CenterSpace.NMath.Analysis;

namespace ArnoldiSupport
{
  /// <summary>
  /// One-dimensional searches used by the multivariable minimizers and root finders.
  /// </summary>
  internal static class LineSearchStepper
  {
    private const double CGOLD = 0.3819660;
    private const double ZEPS = 1.0e-10;
    private const double BRENT_TOL = 2.0e-4;
    private const int BRENT_MAX_ITER = 100;
    private const double ALF = 1.0e-4;
    private const double TOLX = 1.0e-12;

    /// <summary>
    /// The magnitude of a with the sign of b.
    /// </summary>
    internal static double Sign( double a, double b )
    {
      return b >= 0.0 ? Math.Abs( a ) : -Math.Abs( a );
    }

    /// <summary>
    /// Moves p to the minimum of f along the line through p in direction xi. On return xi holds
    /// the displacement actually taken and fret the function value there. New vectors are
    /// assigned to p and xi, so the vectors passed in are left unchanged.
    /// </summary>
    internal static void MinimizeAlongRay( MultiVariableFunction f, ref DoubleVector p,
      ref DoubleVector xi, out double fret )
    {
      DoubleVector p0 = p;
      DoubleVector dir = xi;
      OneVariableFunction f1 = new OneVariableFunction( t => f.Evaluate( Along( p0, dir, t ) ) );
      Bracket bracket = new Bracket( f1, 0.0, 1.0 );
      double xmin = Brent( bracket, out fret );
      xi = Along( new DoubleVector( p.Length ), dir, xmin );
      p = Along( p0, dir, xmin );
    }

    /// <summary>
    /// Backtracking line search from xold along p: finds x = xold + lambda*p with a sufficient
    /// decrease in f, taking the full step first. A step longer than stpmax is scaled back.
    /// Returns f(x); x is assigned a new vector.
    /// </summary>
    internal static double lnsrch( DoubleVector xold, double fold, DoubleVector g, DoubleVector p,
      ref DoubleVector x, double stpmax, MultiVariableFunction f )
    {
      int n = xold.Length;
      double sum = Math.Sqrt( p.TwoNormSquared() );
      double scale = sum > stpmax ? stpmax / sum : 1.0;
      double slope = 0.0;
      for( int i = 0; i < n; i++ )
        slope += g[i] * p[i] * scale;
      double test = 0.0;
      for( int i = 0; i < n; i++ )
        test = Math.Max( test, Math.Abs( p[i] * scale ) / Math.Max( Math.Abs( xold[i] ), 1.0 ) );
      double alamin = test > 0.0 ? TOLX / test : TOLX;
      double alam = 1.0, alam2 = 0.0, f2 = 0.0;
      while( true )
      {
        x = Along( xold, p, alam * scale );
        double fx = f.Evaluate( x );
        if( alam < alamin )
        {
          // The step has become negligible: stay at the old point.
          x = Along( xold, p, 0.0 );
          return fold;
        }
        if( fx <= fold + ALF * alam * slope )
          return fx;
        double tmplam;
        if( alam == 1.0 )
        {
          tmplam = -slope / ( 2.0 * ( fx - fold - slope ) );
        }
        else
        {
          double rhs1 = fx - fold - alam * slope;
          double rhs2 = f2 - fold - alam2 * slope;
          double a = ( rhs1 / ( alam * alam ) - rhs2 / ( alam2 * alam2 ) ) / ( alam - alam2 );
          double b = ( -alam2 * rhs1 / ( alam * alam ) + alam * rhs2 / ( alam2 * alam2 ) ) / ( alam - alam2 );
          if( a == 0.0 )
          {
            tmplam = -slope / ( 2.0 * b );
          }
          else
          {
            double disc = b * b - 3.0 * a * slope;
            if( disc < 0.0 )
              tmplam = 0.5 * alam;
            else if( b <= 0.0 )
              tmplam = ( -b + Math.Sqrt( disc ) ) / ( 3.0 * a );
            else
              tmplam = -slope / ( b + Math.Sqrt( disc ) );
          }
          if( tmplam > 0.5 * alam )
            tmplam = 0.5 * alam;
        }
        if( double.IsNaN( tmplam ) || double.IsNaN( fx ) )
          tmplam = 0.1 * alam;
        alam2 = alam;
        f2 = fx;
        alam = Math.Max( tmplam, 0.1 * alam );
      }
    }

    private static DoubleVector Along( DoubleVector p, DoubleVector dir, double t )
    {
      DoubleVector x = new DoubleVector( p.Length );
      for( int i = 0; i < p.Length; i++ )
        x[i] = p[i] + t * dir[i];
      return x;
    }

    /// <summary>
    /// Brent's parabolic interpolation with golden-section fallback inside a bracket.
    /// </summary>
    private static double Brent( Bracket bracket, out double fmin )
    {
      OneVariableFunction f = bracket.Function;
      double a = Math.Min( bracket.Lower, bracket.Upper );
      double b = Math.Max( bracket.Lower, bracket.Upper );
      double x = bracket.Interior, w = x, v = x;
      double fx = f.Evaluate( x ), fw = fx, fv = fx;
      double d = 0.0, e = 0.0;
      for( int iter = 0; iter < BRENT_MAX_ITER; iter++ )
      {
        double xm = 0.5 * ( a + b );
        double tol1 = BRENT_TOL * Math.Abs( x ) + ZEPS;
        double tol2 = 2.0 * tol1;
        if( Math.Abs( x - xm ) <= ( tol2 - 0.5 * ( b - a ) ) )
          break;
        if( Math.Abs( e ) > tol1 )
        {
          double r = ( x - w ) * ( fx - fv );
          double q = ( x - v ) * ( fx - fw );
          double p = ( x - v ) * q - ( x - w ) * r;
          q = 2.0 * ( q - r );
          if( q > 0.0 )
            p = -p;
          q = Math.Abs( q );
          double etemp = e;
          e = d;
          if( Math.Abs( p ) >= Math.Abs( 0.5 * q * etemp ) || p <= q * ( a - x ) || p >= q * ( b - x ) )
          {
            e = x >= xm ? a - x : b - x;
            d = CGOLD * e;
          }
          else
          {
            d = p / q;
            double u0 = x + d;
            if( u0 - a < tol2 || b - u0 < tol2 )
              d = Sign( tol1, xm - x );
          }
        }
        else
        {
          e = x >= xm ? a - x : b - x;
          d = CGOLD * e;
        }
        double u = Math.Abs( d ) >= tol1 ? x + d : x + Sign( tol1, d );
        double fu = f.Evaluate( u );
        if( fu <= fx )
        {
          if( u >= x ) a = x; else b = x;
          v = w; w = x; x = u;
          fv = fw; fw = fx; fx = fu;
        }
        else
        {
          if( u < x ) a = u; else b = u;
          if( fu <= fw || w == x )
          {
            v = w; w = u;
            fv = fw; fw = fu;
          }
          else if( fu <= fv || v == x || v == w )
          {
            v = u;
            fv = fu;
          }
        }
      }
      fmin = fx;
      return x;
    }
  }
}
