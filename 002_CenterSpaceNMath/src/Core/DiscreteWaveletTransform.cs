#region Using Directives
using System;
using static CenterSpace.NMath.Core.NMathKernel;
#endregion
namespace CenterSpace.NMath.Core
{
  [Serializable]
  public abstract class DiscreteWaveletTransform
  {

    public enum WaveletMode 
    { ZeroPadding, ConstantPadding, SymmeticPadding, PeriodicPadding };

    protected WaveletMode mode_;
    public WaveletMode mode
    {
      get { return mode_; }
    }

    protected Wavelet wavelet_;

    public enum ThresholdMethod
    {
      Universal = 0,
      UniversalMAD = 1,
      Sure = 2,
      Hybrid = 3
    };

    public enum ThresholdPolicy { Hard = 0, Soft = 1 };

    public enum WaveletCoefficientType { Details = 0, Approximation = 1 };


    protected DiscreteWaveletTransform()
    { }

    /// <summary>
    /// Example: a 10-sample signal and a wavelet of length 4 give floor(13 / 2) = 6.
    /// </summary>
    public int DecompLength( int signalLength )
    {
      // Signals shorter than one sample are rejected before the wavelet length is read.
      if( signalLength < 1 )
      {
        throw new InvalidArgumentException(
          NMathResources.InvalidLengthLessThanOne );
      }
      // l = floor((Length_signal + W.lo_d.Len. - 1)/2)
      return (int) Math.Floor( ( signalLength + wavelet_.Length - 1 ) / 2.0 );
    }

    protected struct Level<T>
    {
      public int L;
      public T[] decomposition;
      public int PreviousLevelLength;  // Length of results of a[l-1]
    }

    /// <summary>
    /// Threshold for the given detail coefficients of level N. Universal is sqrt(2 ln n), for
    /// noise of variance one; UniversalMAD scales it by the noise estimated from the median
    /// absolute deviation; Sure takes the |d| that minimises Stein's unbiased risk estimate; Hybrid
    /// takes Sure, capped at Universal, unless the details are too sparse for it.
    /// </summary>
    protected double ComputeThreshold( DoubleVector details, ThresholdMethod method, int N )
    {
      int n = details.Length;
      double universal = Math.Sqrt( 2.0 * Math.Log( n ) );
      if( method == ThresholdMethod.Universal ) return universal;
      if( method == ThresholdMethod.UniversalMAD ) return universalThreshold( details.ToArray() ) * universal;
      if( method == ThresholdMethod.Hybrid &&
        sureThreshold( details, 0.0 ) - 1.0 <= Math.Pow( Math.Log( n, 2 ), 1.5 ) / Math.Sqrt( n ) )
        return universal;
      double best = 0.0, bestRisk = double.MaxValue;
      for( int i = 0; i < n; i++ )
      {
        double t = Math.Abs( details[i] ), risk = n;
        for( int j = 0; j < n; j++ )
        {
          double d = Math.Abs( details[j] );
          risk += d <= t ? d * d - 2.0 : t * t;
        }
        if( risk < bestRisk ) { bestRisk = risk; best = t; }
      }
      return method == ThresholdMethod.Hybrid ? Math.Min( best, universal ) : best;
    }

    // Universal threshold estimator (Donoho & Johnstone (1994))
    // sigma calculated using noise detector median method from Donoho (1995)
    private double universalThreshold( double[] signal )
    {
      return NMathFunctions.Median( NMathFunctions.Abs( 
        new DoubleVector( signal ) - NMathFunctions.Median( signal ) ) ) / 0.6745;
    }

    // Calculate estimated variance to be used in the Sure estimator
    private static double sureThreshold( DoubleVector signal, double deviation )
    {
      // Mean of squared differences from deviation: signal {1, 3} with deviation 2 gives (1 + 1) /
      // 2 = 1.
      return Kernel.SumOfSquares( ( signal - deviation ).DataBlock.Data ) / 
        signal.Length;
    }
  }
}
