using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// A moving window filter whose weights are the Savitzky-Golay smoothing coefficients. The ends
  /// are handled by the <see cref="MovingWindowFilter.WindowBoundaryOption"/>.
  /// </summary>
  [Serializable]
  public class SavitzkyGolayFilter : MovingWindowFilter
  {
    public SavitzkyGolayFilter( int numberLeft, int numberRight, int degree )
      : base( numberLeft, numberRight, SavitzkyGolayCoefficients( numberLeft, numberRight, degree ) )
    {
    }
  }
}
