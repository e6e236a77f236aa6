/*
 * An abstract base that evaluates a cubic spline from tabulated points and the second derivatives
 * in yDoublePrime_, which subclasses compute. Both constructors set function_ to
 * EvaluateWithCubicSpline. That method sends two points to LinearInterpolation, three points to
 * ParabolicInterpolation and all other counts to CoreEvaluate. CoreEvaluate keeps the last
 * bracketing interval in tabLo_ and tabHi_, so every call both reads and changes this shared
 * state.
 */
using System;

namespace CenterSpace.NMath.Core
{
  /// <include file='Docs/FloatCubicSpline.xml' path='doc/class[@name="FloatCubicSpline" and 
  ///   not(contains(@path,"Examples"))]/*' />
  public abstract class CubicSpline : TabulatedFunction
  {

    protected DoubleVector yDoublePrime_;
    private int tabLo_;

    protected abstract double LinearInterpolation( double x );

    protected abstract double ParabolicInterpolation( double x );

    /// <summary>
    /// Starting at Int32.MaxValue makes tabHi_ − tabLo_ differ from 1, which forces a search on the
    /// first call.
    /// </summary>
    private int tabHi_ = Int32.MaxValue;

    public CubicSpline( DoubleVector x, DoubleVector y ) : base( x, y )
    {
      function_ = EvaluateWithCubicSpline;
    }

    public CubicSpline() : base()
    {
      function_ = new Func<double,double>( EvaluateWithCubicSpline );
    }

    #region Serialization constants

    private const string yDoublePrimeSerializationString = "yDoublePrime";
    private const string lowerIndexSerializationString = "lowerIndex";
    private const string upperIndexSerializationString = "upperIndex";

    #endregion

    #region Properties

    /// <include file='Docs/FloatCubicSpline.xml' path='doc/property[@name="YDoublePrime"]/*' />
    public DoubleVector SecondDerivativeAtControlPoints
    {
      get { return yDoublePrime_; }
    }
    #endregion

    protected virtual double EvaluateWithCubicSpline( double x )
    {
      if( xi_.Length == 2 ) {
        return LinearInterpolation( x );
      }
      else if( xi_.Length == 3 ) {
        return ParabolicInterpolation( x );
      }

      return CoreEvaluate( x );
    }

    protected virtual double CoreEvaluate( double x )
    {
      int khi;

      // The cached interval is reused only when it is adjacent and contains x; otherwise a
      // bisection runs. For xi = 0,1,2,3 and x = 2.5 the bounds go lo 0/hi 3 → lo 1 → lo 2,
      // leaving the interval 2–3. An x below xi_[0] ends on interval 0–1 and is extrapolated with
      // that segment's cubic.
      if( (tabHi_ - tabLo_ != 1) || (x < xi_[tabLo_] || x > xi_[tabHi_]) ) {
        tabHi_ = xi_.Length - 1;
        tabLo_ = 0;
        while( tabHi_ - tabLo_ > 1 ) {
          khi = (tabHi_ + tabLo_) >> 1;
          if( xi_[khi] > x ) {
            tabHi_ = khi;
          }
          else {
            tabLo_= khi;
          }
        }
      }

      // A and B are linear weights summing to 1. The second term adds the curvature from the
      // second derivatives at both ends.
      double h = xi_[tabHi_] - xi_[tabLo_];
      double A, B;
      A = (xi_[tabHi_] - x)/h;
      B = (x - xi_[tabLo_])/h;

      // cubic spline polynomial is now evaluated.
      return ( A * yi_[tabLo_] + B * yi_[tabHi_] + ((A*A*A - A) * 
        yDoublePrime_[tabLo_] + (B*B*B - B) * yDoublePrime_[tabHi_])*(h*h) / 6.0 );
    }
  }
}
