/*
 * Holds the shape, precision, scaling and in-place settings of one FFT for the managed kernel, and
 * does no transform work itself. One shared instance is exposed, and GetInstance returns an
 * independent default one. ConfigureFFTManager checks the dimension and lengths before it stores
 * anything, so a rejected call leaves the earlier configuration in place. Clone copies the length
 * array, so a clone and its source can be reconfigured separately.
 */
using System;

namespace CenterSpace.NMath.Core
{
  public static partial class NMathKernel
  {
    /// <summary>
    /// A single shared object, so configuring it through FFTManagerKernel changes it for every
    /// caller; GetInstance avoids this.
    /// </summary>
    private static readonly IFFTManager fftManagerKernel_ = new FFTManager();

    /// <summary>
    /// The CPU FFT manager; GetInstance() hands out a fresh one for each configuration.
    /// </summary>
    public static IFFTManager FFTManagerKernel
    {
      get { return fftManagerKernel_; }
    }

    /// <summary>
    /// Holds the shape, scales and in-place flag of one transform for the managed FFT kernel.
    /// It reports ProcessorType.UNMANAGED (alias SingleThreaded), so the signal readers read its
    /// real results in the PACK layout that FFTKernel writes.
    /// </summary>
    [Serializable]
    private sealed class FFTManager : IFFTManager
    {
      /// <summary>
      /// Defaults describe a 1-D, length-1, double-precision complex transform done in place with
      /// unit scales.
      /// </summary>
      private int[] length_ = { 1 };
      private FFTPrecision precision_ = FFTPrecision.DOUBLE;
      private FFTDomain domain_ = FFTDomain.COMPLEX;
      private int dimension_ = 1;
      private bool inPlace_ = true;
      private double forwardScale_ = 1.0;
      private double backwardScale_ = 1.0;

      public IFFTManager GetInstance() { return new FFTManager(); }

      /// <summary>
      /// There is no device memory and no native descriptor, so both handles are zero pointers.
      /// </summary>
      public IntPtr DeviceDataPointer { get { return IntPtr.Zero; } }
      public IntPtr DescriptorHandle { get { return IntPtr.Zero; } }
      public int[] Length { get { return length_; } }
      public FFTPrecision Precision { get { return precision_; } }
      public FFTDomain Domain { get { return domain_; } }
      public int Dimension { get { return dimension_; } }
      public bool IsInPlace() { return inPlace_; }
      public int DataStride { get; set; } = 1;
      public int DataOffset { get; set; }
      public int SignalCount { get; set; } = 1;
      public int SignalStride { get; set; }
      public void SetInPlace() { inPlace_ = true; }
      public void SetOutOfPlace() { inPlace_ = false; }
      public void SetForwardScale( double scale ) { forwardScale_ = scale; }
      public double GetForwardScaleFactor() { return forwardScale_; }
      public void SetBackwardScale( double scale ) { backwardScale_ = scale; }
      public double GetBackwardScaleFactor() { return backwardScale_; }
      /// <summary>
      /// Settings take effect as soon as they are set, so there is nothing to commit.
      /// </summary>
      public void CommitConfiguration() { }

      public void ConfigureFFTManager( FFTPrecision precision, FFTDomain domain, int[] length, int dimension )
      {
        // One signal with a distance of 0 between signals.
        ConfigureFFTManager( precision, domain, length, dimension, 1, 0 );
      }

      public void ConfigureFFTManager( FFTPrecision precision, FFTDomain domain, int[] length, int dimension, int signalCount, int signalDist )
      {
        // Only dimensions 1 and 2 pass. For example, dimension 2 with length {8} throws, and {8,
        // 0} with dimension 2 throws. However, {8, 0} with dimension 1 passes, because only
        // length[0] is checked.
        if( dimension < 1 || dimension > 2 || length.Length < dimension || length[0] < 1 || length[dimension - 1] < 1 )
          throw new FFTKernelException( "FFT dimension or length not supported." );
        precision_ = precision;
        domain_ = domain;
        // Copied so that later changes to the caller's array do not alter this configuration.
        length_ = (int[])length.Clone();
        dimension_ = dimension;
        SignalCount = signalCount;
        SignalStride = signalDist;
      }

      public ProcessorType ManagerType { get { return ProcessorType.UNMANAGED; } }

      public object Clone()
      {
        FFTManager m = (FFTManager)MemberwiseClone();
        // MemberwiseClone shares the array reference, so the copy gets its own array.
        m.length_ = (int[])length_.Clone();
        return m;
      }

      public void Dispose() { }
    }
  }
}
