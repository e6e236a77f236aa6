using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Specifies how the convolution is calculated.
  /// </summary>
  [Serializable]
  public enum ConvolutionMode
  {
    /// <summary>
    /// FFT convolution is the basis of the calculation, regardless of the size of
    /// the vectors.
    /// </summary>
    FFTConvolution = 2,

    /// <summary>
    /// Convolution done directly in time domain.
    /// </summary>
    DirectConvolution = 1,

    /// <summary>
    /// AutoConvolution lets MKL decide the best way to compute the convolution and is data size 
    /// dependent.
    /// </summary>
    AutoConvolution = 0
  }
}
