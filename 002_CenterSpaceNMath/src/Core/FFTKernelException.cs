using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Thrown when the FFT kernel cannot configure or run a transform.
  /// </summary>
  [Serializable]
  public class FFTKernelException : NMathException
  {
    public FFTKernelException( string s ) : base( s ) { }
  }
}
