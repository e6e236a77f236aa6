using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Hands out FFT managers for a processor request. This machine computes on the CPU only, so
  /// every request, GPU included, gets a CPU manager.
  /// </summary>
  internal class FFTManagerFactory
  {
    public FFTManagerFactory( ProcessorManagement request )
    {
    }

    public IFFTManager GetInstance( int length0, int length1, FFTPrecision precision, FFTDomain domain, int dimension )
    {
      IFFTManager manager = NMathKernel.FFTManagerKernel.GetInstance();
      manager.ConfigureFFTManager( precision, domain, new int[] { length0, length1 }, dimension );
      return manager;
    }
  }
}
