using System;
using System.Diagnostics.CodeAnalysis;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// The direction of a Fourier transform
  /// </summary>
  public enum FFTDirection
  {
    /// <summary>
    /// Forward direction
    /// </summary>
    FORWARD = 0,

    /// <summary>
    /// Backward direction
    /// </summary>
    BACKWARD
  }

  /// <summary>
  /// The domain of a Fourier transform.
  /// </summary>
  public enum FFTDomain
  {
    /// <summary>
    /// Real domain
    /// </summary>
    REAL = 0,

    /// <summary>
    /// Complex domain
    /// </summary>
    COMPLEX
  }

  /// <summary>
  /// The precision of a Fourier transform
  /// </summary>
  public enum FFTPrecision
  {
    /// <summary>
    /// Single precision
    /// </summary>
    FLOAT = 0,
    /// <summary>
    /// Double precision
    /// </summary>
    DOUBLE
  }

}
