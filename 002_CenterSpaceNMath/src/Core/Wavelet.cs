using System;
using System.Collections.Generic;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Base of the wavelets used by the discrete wavelet transforms. A wavelet is built from the
  /// low and high-pass filters the caller supplies (<see cref="Wavelets.CUSTOM"/>).
  /// </summary>
  [Serializable]
  public abstract class Wavelet
  {
    /// <summary>
    /// The wavelets that can be created.
    /// </summary>
    public enum Wavelets
    {
      /// <summary>A wavelet built from caller-supplied filters.</summary>
      CUSTOM
    }

    /// <summary>
    /// Low-pass decomposition filters of the built-in wavelets, by name. CUSTOM wavelets take
    /// their filters from the caller, so the table holds none.
    /// </summary>
    protected static readonly Dictionary<Wavelets, double[]> wavelets_ = new Dictionary<Wavelets, double[]>();

    protected int length_;
    protected string familyName_;
    protected Wavelets shortName_;

    protected Wavelet( Wavelets name )
    {
      shortName_ = name;
    }

    /// <summary>
    /// Number of filter coefficients.
    /// </summary>
    public int Length
    {
      get { return length_; }
    }
  }
}
