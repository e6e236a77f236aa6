using System;

using ArnoldiSupport;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
  /// <summary>
  /// Three abscissas Lower &lt; Interior &lt; Upper (or the reverse) of a one-variable function with
  /// f(Interior) no greater than f(Lower) and f(Upper), so a minimum lies between Lower and Upper.
  /// </summary>
  [Serializable]
  public class Bracket
  {
    private const double GOLD = 1.618034;
    private const double GLIMIT = 100.0;
    private const double TINY = 1.0e-20;

    /// <summary>
    /// Searches downhill from a and b, growing the step by the golden ratio and parabolic
    /// extrapolation, until the function rises again.
    /// </summary>
    public Bracket( OneVariableFunction f, double a, double b )
    {
      Function = f;
      double fa = f.Evaluate( a );
      double fb = f.Evaluate( b );
      if( fb > fa )
      {
        double t = a; a = b; b = t;
        t = fa; fa = fb; fb = t;
      }
      double c = b + GOLD * ( b - a );
      double fc = f.Evaluate( c );
      while( fb > fc )
      {
        double r = ( b - a ) * ( fb - fc );
        double q = ( b - c ) * ( fb - fa );
        double d = q - r;
        double u = b - ( ( b - c ) * q - ( b - a ) * r ) / ( 2.0 * LineSearchStepper.Sign( Math.Max( Math.Abs( d ), TINY ), d ) );
        double ulim = b + GLIMIT * ( c - b );
        double fu;
        if( ( b - u ) * ( u - c ) > 0.0 )
        {
          fu = f.Evaluate( u );
          if( fu < fc )
          {
            a = b; fa = fb; b = u; fb = fu;
            break;
          }
          if( fu > fb )
          {
            c = u; fc = fu;
            break;
          }
          u = c + GOLD * ( c - b );
          fu = f.Evaluate( u );
        }
        else if( ( c - u ) * ( u - ulim ) > 0.0 )
        {
          fu = f.Evaluate( u );
          if( fu < fc )
          {
            b = c; c = u; u = c + GOLD * ( c - b );
            fb = fc; fc = fu; fu = f.Evaluate( u );
          }
        }
        else if( ( u - ulim ) * ( ulim - c ) >= 0.0 )
        {
          u = ulim;
          fu = f.Evaluate( u );
        }
        else
        {
          u = c + GOLD * ( c - b );
          fu = f.Evaluate( u );
        }
        a = b; b = c; c = u;
        fa = fb; fb = fc; fc = fu;
      }
      Lower = a;
      Interior = b;
      Upper = c;
    }

    public OneVariableFunction Function { get; private set; }

    public double Lower { get; private set; }

    public double Interior { get; private set; }

    public double Upper { get; private set; }
  }
}
