using System;

namespace CenterSpace.NMath.Core
{  
  /// <summary>
  /// Implementation of the <see cref="Wavelet"/> class for floating point signals.
  /// </summary>
  /// <para>
  /// The <see cref="DoubleWavelet"/> class encapsulates the low and high-pass filters
  /// used in the decomposition and reconstruction of floating point signals in 
  /// wavelet analysis.
  /// </para>
  /// <para>A custom wavelet may be created by supplying the low and high-pass reconstruction 
  /// filters.  As with native <see cref="Wavelet"/> implementations, these filter sequences 
  /// must have finite support, must have an even number of entries and be an orthogonal dual pair.
  /// </para>
  /// </remarks>
  [Serializable]
  public class DoubleWavelet : Wavelet, ICloneable
  {
    // high pass decomposition filter h_
    private readonly double[] hidec_;

    // low pass decomposition filter g_
    private readonly double[] lodec_;

    // high pass reconstruction filter 
    private readonly double[] hirec_;

    // low pass reconstruction filter 
    private readonly double[] lorec_;

    /// <summary>
    /// Creates a wavelet of type <see cref="Wavelet.Wavelets"/>. 
    /// </summary>
    /// <param name="name">Specified wavelet.</param>
    public DoubleWavelet( Wavelet.Wavelets name ) : base( name )
    {
      // CUSTOM skips building the filters here, leaving the constructor that takes filter arrays
      // to supply them.
      if (name != Wavelet.Wavelets.CUSTOM)
      {
        length_ = Wavelet.wavelets_[name].Length;
        double[] temp = Wavelet.wavelets_[name];

        lodec_ = new double[(temp.Length)];
        Array.Copy( temp, lodec_, lodec_.Length );
        hidec_ = new double[lodec_.Length];
        for (int i = 0; i < lodec_.Length; i++)
        {
          // The high-pass filter is the low-pass filter reversed with alternating signs. For
          // example, a low-pass filter [a, b] gives a high-pass filter [-b, a].
          hidec_[i] = Math.Pow( -1, i + 1 ) * lodec_[lodec_.Length - 1 - i];
        }

        lorec_ = new double[lodec_.Length];
        hirec_ = new double[lodec_.Length];
        for (int j = 0; j < lodec_.Length; j++)
        {
          // Each reconstruction filter is its decomposition filter reversed in time.
          lorec_[j] = lodec_[lodec_.Length - 1 - j];
          hirec_[j] = hidec_[lodec_.Length - 1 - j];
        }
      }
    }
    /// <summary>
    /// Creates a custom wavelet using supplied decomposition filters.
    /// </summary>
    /// <param name="LowPassDecimationFilter">The low pass decomposition filter.</param>
    /// <param name="HighPassDecimationFilter">The high pass decomposition filter.</param>
    /// <exception cref="NMathException">Thrown if number of decomposition filter coefficients is zero or not even.</exception>
    public DoubleWavelet( double[] LowPassDecimationFilter, 
                          double[] HighPassDecimationFilter )
      : this( Wavelets.CUSTOM )
    {
      // Both filters must have a positive, even number of coefficients. length_ and the
      // reconstruction filters are taken from the low-pass filter length.
      if (LowPassDecimationFilter.Length % 2 != 0 || LowPassDecimationFilter.Length == 0)
        throw new InvalidArgumentException( Resources.LowPassDecimationFilterMustBePositiveAndAnEvenNumberOfCoefficients );

      if (HighPassDecimationFilter.Length % 2 != 0 || HighPassDecimationFilter.Length == 0)
        throw new InvalidArgumentException( Resources.HighPassDecimationFilterMustBePositiveAndAnEvenNumberOfCoefficients );

      lodec_ = new double[LowPassDecimationFilter.Length];
      Array.Copy( LowPassDecimationFilter, lodec_, lodec_.Length );

      hidec_ = new double[HighPassDecimationFilter.Length];
      Array.Copy( HighPassDecimationFilter, hidec_, hidec_.Length );

      length_ = lodec_.Length;

      lorec_ = new double[lodec_.Length];
      hirec_ = new double[lodec_.Length];
      for (int j = 0; j < lodec_.Length; j++)
      {
        lorec_[j] = lodec_[lodec_.Length - 1 - j];
        hirec_[j] = hidec_[lodec_.Length - 1 - j];
      }
    }

    /// <summary>
    /// Creates a copy (clone) of an existing wavelet.
    /// </summary>
    /// <param name="clone">Wavelet to clone.</param>
    public DoubleWavelet( DoubleWavelet clone )
      : this( clone.shortName_ )
    {
      lodec_ = new double[clone.Length];
      hidec_ = new double[clone.Length];
      lorec_ = new double[clone.Length];
      hirec_ = new double[clone.Length];

      Array.Copy( clone.lodec_, lodec_, lodec_.Length );
      Array.Copy( clone.hidec_, hidec_, lodec_.Length );
      Array.Copy( clone.lorec_, lorec_, lodec_.Length );
      Array.Copy( clone.hirec_, hirec_, lodec_.Length );
      familyName_ = clone.familyName_;
      shortName_ = clone.shortName_; 
    }

    /// <summary>
    /// Gets the wavelet high-pass decomposition filter.
    /// </summary>
    /// <returns>The high-pass decomposition filter.</returns>
    public double[] HighDecFilter
    {
      get
      {
        return hidec_;
      }
    }

    /// <summary>
    /// Gets the wavelet low-pass decomposition filter.
    /// </summary>
    /// <returns>The low-pass decomposition filter.</returns>
    public double[] LowDecFilter
    {
      get
      {
        return lodec_;
      }
    }

    /// <summary>
    /// Gets the wavelet high-pass reconstruction filter.
    /// </summary>
    /// <returns>The high-pass reconstruction filter.</returns>
    public double[] HighRecFilter
    {
      get
      {
        return hirec_;
      }
    }

    /// <summary>
    /// Gets the wavelet low-pass reconstruction filter.
    /// </summary>
    /// <returns>The low-pass reconstruction filter.</returns>
    public double[] LowRecFilter
    {
      get
      {
        return lorec_;
      }
    }

    /// <summary>
    /// Creates a new <see cref="Wavelet"/> as a copy of this instance.
    /// </summary>
    /// <returns>A new <see cref="Wavelet"/> which contains a copy of values of this instance.</returns>
    public object Clone()
    {
      return new DoubleWavelet( this );
    }
  }
}
