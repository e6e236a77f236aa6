using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Specifies how the correlation is calculated.
  /// </summary>
  [Serializable]
  public enum CorrelationMode
  {
    /// <summary>
    /// FFT correlation is the basis of the calculation, regardless of the size of
    /// the objects that are being correlated.
    /// </summary>
    FFTCorrelation = 2,

    /// <summary>
    /// Correlation done directly in the time domain.
    /// </summary>
    DirectCorrelation = 1,

    /// <summary>
    /// AutoCorrelatoin lets MKL decide the best way to compute the Correlation.
    /// </summary>
    AutoCorrelation = 0
  }
}
