/*
 * Stands in for a GPU manager on a machine without a GPU. It reports no memory and no compute
 * capability, and it gets its FFT managers from the CPU FFT manager factory.
 */
using System;

namespace CenterSpace.NMath.Core
{
  public static partial class NMathKernel
  {
    private static readonly IGPUManager gpuManagerKernel_ = new CpuOnlyGPUManager();

    /// <summary>
    /// This machine has no GPU: CUDA initialization does nothing and FFT managers are CPU
    /// managers.
    /// </summary>
    public static IGPUManager GPUManagerKernel
    {
      get { return gpuManagerKernel_; }
    }

    private sealed class CpuOnlyGPUManager : IGPUManager
    {
      public UInt64 MemorySize() { return 0; }

      public IFFTManager GetFFTManagerInstance( int n, FFTPrecision precision, FFTDomain domain )
      {
        // A 1-D request: length n, second extent 1, dimension 1.
        return new FFTManagerFactory( ProcessorManagement.CPU ).GetInstance( n, 1, precision, domain, 1 );
      }

      public IFFTManager GetFFTManagerInstance( int n, int m, FFTPrecision precision, FFTDomain domain )
      {
        // A 2-D request of n by m, with dimension 2.
        return new FFTManagerFactory( ProcessorManagement.CPU ).GetInstance( n, m, precision, domain, 2 );
      }

      public bool GetGPUComputeCapability( out int major, out int minor )
      {
        major = 0;
        minor = 0;
        // Returns false with version 0.0, so no usable device is reported.
        return false;
      }

      public bool IsGPUCULAReady() { return false; }
      public void InitializeCUDA() { }
      public void SetCpuAlways() { }
      public void SetGpuAlways() { }
      public void SetProblemSize() { }
    }
  }
}
