namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// A class representing a one-dimensional fast Fourier 
  /// transform for float and FloatComplex data. The direction of the transform
  /// is specified by the FFTConfiguration object.
  /// </summary>
  /// 
  /// <remarks>
  /// A FFTConfiguration object is required to create a FloatGeneral1DFFT.
  /// FloatGeneral1DFFT objects can use the same FFTConfiguration object as
  /// long as their lengths match.
  ///
  /// This class provides maximal flexibility in that both real and complex transforms
  /// can be performed, as well as both forward and backward transforms. The exact
  /// nature of the transform is determined by the FFTConfiguration object.
  ///</remarks>
  [System.Serializable]
  public class FloatGeneral1DFFT : FFTBase, System.ICloneable
  {
    #region Constructors
    /// <summary>
    /// Constructs a general FFT of the specified length 
    /// from the supplied option settings.
    /// </summary>
    /// <param name="config">This FFTConfiguration object describes the
    /// desired FFT transform to be performed.</param>
    public FloatGeneral1DFFT( FFTConfiguration config )
      : base( config )
    {
      // Only one-dimensional configurations are accepted, because every method here treats the
      // data as a single 1D signal.
      if ( Dimension != 1 )
      {
        throw new NMathFormatException( NMathResources.InconsistentFFTConfigurationFormatException );
      }
      // Double precision is rejected because this class only works with float and FloatComplex
      // buffers.
      if ( Precision != FFTPrecision.FLOAT )
      {
        throw new NMathFormatException( NMathResources.InconsistentFFTConfigurationFormatException );
      }
    }
    #endregion
    #region Methods
    /// <overloads>
    /// <summary>
    /// Computes the in-place 1D FFT of the specified complex array, performing 
    /// a forward or backward transform depending on the FFTConfiguration object
    /// used to create this FFT object.
    /// </summary>
    /// </overloads>
    /// <param name="vinout">The array to be transformed.</param>
    /// <remarks>The method replaces <TT>vinout</TT> with the 
    /// results of the FFT.</remarks>
    public void FFTInPlace( FloatComplex[] vinout )
    {
      // The direction is read from ipconfig_ on every call, so one object can serve either
      // direction depending on its configuration.
      if ( ipconfig_.Direction == FFTDirection.FORWARD )
      {
        // No length check is made on this path. The caller must supply at least Length elements.
        NMathKernel.FFTKernel.Forward1DFFT( ipconfig_.Manager, vinout, 0 );
      }
      else
      {
        NMathKernel.FFTKernel.Backward1DFFT( ipconfig_.Manager, vinout, 0 );
      }
    }

    /// <summary>
    /// Computes the in-place 1D FFT of the specified real array, yielding a 
    /// hermitian symmetric signal, performing a forward or backward transform 
    /// depending on the FFTConfiguration object  used to create this FFT object.
    /// </summary>
    /// <param name="vinout">The array to be transformed.</param>
    /// <remarks>The method replaces <TT>vinout</TT> with the 
    /// results of the FFT.</remarks>
    public void FFTInPlace( float[] vinout )
    {
      // Real data follows the same direction rule. A forward transform packs the spectrum, and a
      // backward transform unpacks it.
      if ( ipconfig_.Direction == FFTDirection.FORWARD )
      {
        NMathKernel.FFTKernel.Forward1DFFT( ipconfig_.Manager, vinout, 0 );
      }
      else
      {
        NMathKernel.FFTKernel.Backward1DFFT( ipconfig_.Manager, vinout, 0 );
      }
    }

    /// <summary>
    /// Computes the 1D FFT of the input complex array and stores the answer in 
    /// the specified output array, performing a forward 
    /// or backward transform depending on how the FFT was constructed.
    /// </summary>
    /// <param name="vin">The array to be transformed.</param>
    /// <param name="vout">The output array, will contain the computed 
    /// results.</param>
    public void FFT( FloatComplex[] vin, ref FloatComplex[] vout )
    {
      // Only the output length is checked. The input length is not validated.
      if ( vout.GetLength( 0 ) < Length )
      {
        throw new InvalidArgumentException(
          NMathResources.ArrayLengthLessThanFFTLengthFormatException );
      }
      // The direction comes from ipconfig_, but the work runs on ofpconfig_'s manager.
      if ( ipconfig_.Direction == FFTDirection.FORWARD )
      {
        NMathKernel.FFTKernel.Forward1DFFT( ofpconfig_.Manager, vin, 0, vout, 0 );
      }
      else
      {
        NMathKernel.FFTKernel.Backward1DFFT( ofpconfig_.Manager, vin, 0, vout, 0 );
      }
    }

    /// <summary>
    /// Computes the 1D FFT of the input vector and
    /// returns the result in a newly created complex array.
    /// </summary>
    /// <param name="vin">The array to be transformed.</param>
    /// <returns>An array containing the results of the FFT.</returns>
    public FloatComplex[] FFT( FloatComplex[] vin )
    {
      // The result array is exactly Length elements long, whichever direction is configured.
      FloatComplex[] vout = new FloatComplex[ Length ];
      // The direction test uses ipconfig_, even though the out-of-place manager does the work.
      if ( ipconfig_.Direction == FFTDirection.FORWARD )
      {
        NMathKernel.FFTKernel.Forward1DFFT( ofpconfig_.Manager, vin, 0, vout, 0 );
      }
      else
      {
        NMathKernel.FFTKernel.Backward1DFFT( ofpconfig_.Manager, vin, 0, vout, 0 );
      }
      return vout;
    }

    /// <summary>
    /// Computes the 1D FFT of the input array, performing a forward or backward 
    /// transform depending on the configuration of the current object.
    /// </summary>
    /// <param name="vin">The array to be transformed.</param>
    /// <param name="vout">The output array, will contain the computed 
    /// results.</param>
    public void FFT( float[] vin, ref float[] vout )
    {
      // The output must hold at least Length floats, which matches the packed format size in
      // either direction.
      if ( vout.GetLength( 0 ) < Length )
      {
        throw new InvalidArgumentException(
          NMathResources.ArrayLengthLessThanFFTLengthFormatException );
      }
      // A forward transform writes packed coefficients. A backward transform expects packed
      // coefficients in vin.
      if ( ipconfig_.Direction == FFTDirection.FORWARD )
      {
        NMathKernel.FFTKernel.Forward1DFFT( ofpconfig_.Manager, vin, 0, vout, 0 );
      }
      else
      {
        NMathKernel.FFTKernel.Backward1DFFT( ofpconfig_.Manager, vin, 0, vout, 0 );
      }
    }

    /// <summary>
    /// Computes the 1D FFT of the input vector, performing a forward 
    /// or backward transform depending on this FFT's configuration, and
    /// returns the result in a newly created array.
    /// </summary>
    /// <param name="vin">The array to be transformed.</param>
    /// <returns>An array containing the results of the FFT.</returns>
    public float[] FFT( float[] vin )
    {
      // The result is sized to Length floats in both directions.
      float[] vout = new float[ Length ];
      if ( ipconfig_.Direction == FFTDirection.FORWARD )
      {
        NMathKernel.FFTKernel.Forward1DFFT( ofpconfig_.Manager, vin, 0, vout, 0 );
      }
      else
      {
        NMathKernel.FFTKernel.Backward1DFFT( ofpconfig_.Manager, vin, 0, vout, 0 );
      }
      return vout;
    }

    /// <summary>
    /// Computes the 1D FFT of each row of the specified
    /// 2D complex array, performing a forward or backward transform, depending
    /// on the configuration of the this FFT.
    /// </summary>
    /// <param name="arrayinout">The 2D array to be FFT'ed.</param>
    /// <remarks>The method replaces <TT>arrayinout</TT> with the results of the FFT.</remarks>
    [System.CLSCompliant( false )]
    [System.Obsolete( "Use FFTInPlaceArray() instead." )]
    public void FFTInPlace( FloatComplex[,] arrayinout )
    {
      // Each row is transformed separately. No column count check is done here.
      if ( ipconfig_.Direction == FFTDirection.FORWARD )
      {
        NMathKernel.FFTKernel.Forward1DRowArrayFFT( ipconfig_.Manager, arrayinout );
      }
      else
      {
        NMathKernel.FFTKernel.Backward1DRowArrayFFT( ipconfig_.Manager, arrayinout );
      }
    }

    /// <summary>
    /// Computes the 1D FFT of each row of the specified
    /// 2D complex array, performing a forward or backward transform, depending
    /// on the configuration of the this FFT.
    /// </summary>
    /// <param name="arrayinout">The 2D array to be FFT'ed.</param>
    /// <remarks>The method replaces <TT>arrayinout</TT> with the results of the FFT.</remarks>
    public void FFTInPlaceArray( FloatComplex[,] arrayinout )
    {
      // This has the same body as the obsolete overload above, so the two must be kept in step.
      if ( ipconfig_.Direction == FFTDirection.FORWARD )
      {
        NMathKernel.FFTKernel.Forward1DRowArrayFFT( ipconfig_.Manager, arrayinout );
      }
      else
      {
        NMathKernel.FFTKernel.Backward1DRowArrayFFT( ipconfig_.Manager, arrayinout );
      }
    }

    /// <summary>
    /// Clones the current object.
    /// </summary>
    /// <returns>A copy of this object.</returns>
    public object Clone()
    {
      // The clone reuses ipconfig_ itself, which is valid because configurations may be shared
      // between objects of matching length.
      return new FloatGeneral1DFFT( ipconfig_ );
    }

    #endregion
  }
}
