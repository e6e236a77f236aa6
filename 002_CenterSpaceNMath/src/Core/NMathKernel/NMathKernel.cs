namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// The library's kernel layer (BLAS, LAPACK, FFT, vector math and random streams), written in
  /// managed code. Each kernel is a nested static class or a static property in a file of its own.
  /// </summary>
  public static partial class NMathKernel
  {
  }
}
