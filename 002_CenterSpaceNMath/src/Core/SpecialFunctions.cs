using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Special functions of mathematical physics: the ones the library calls.
  /// </summary>
  public static class SpecialFunctions
  {
    /// <summary>
    /// Returns the natural logarithm of the gamma function.
    /// </summary>
    public static double GammaLn( double x )
    {
      return MathNet.Numerics.SpecialFunctions.GammaLn( x );
    }

    /// <summary>
    /// Returns the exponential integral Ei(x), the principal value of the integral of e^t / t
    /// from minus infinity to x.
    /// </summary>
    public static double Ei( double x )
    {
      if( x == 0 )
        return double.NegativeInfinity;

      // For negative x, Ei(x) = -E1(-x).
      if( x < 0 )
        return -MathNet.Numerics.SpecialFunctions.ExponentialIntegral( -x, 1 );

      // Ei(x) = gamma + ln(x) + sum over k >= 1 of x^k / (k * k!). All terms are positive.
      double sum = 0.0;
      double term = 1.0;
      for( int k = 1; k < 10000; k++ )
      {
        term *= x / k;
        sum += term / k;
        if( term / k < 1e-17 * sum )
          break;
      }

      return 0.57721566490153286061 + Math.Log( x ) + sum;
    }
  }
}
