using System;

using CenterSpace.NMath.Core.Properties;

namespace CenterSpace.NMath.Core
{
  ///<summary>
  ///A 1D backward FFT that takes a symmetric (Hermitian) complex input array 
  ///and outputs a real array.
  ///</summary>
  ///<remarks>
  ///<para>A packed Hermitian array can be interpreted as follows: define the 
  ///<i>N</i> element vector, <i>x<sub>n</sub></i>, to be the symmetric signal of 
  ///length <i>N</i> for which <i>H</i> is the Hermitian transform, i.e. 
  ///<i>H=FFT(x</i>). Then, <i>H[k] = H[N-k]<sup>*</sup></i>,
  ///where <i>0 &lt; k &lt; N</i>, <i>*</i> denotes complex conjugation, and 
  ///<i>N-k</i> should be interpreted cyclically so that <i>H[-k] = H[N-k]</i>.
  ///A <c>FloatSymmetricSignalReader</c> is a class allows indexing signals of 
  ///this type. Note that because of the symmetry there is no need to store the 
  ///complete array. Only N/2+1 complex elements, H[0..N/2] need be given.</para>
  ///<para>The accessor class for packed Hermitian is different because 
  ///this class allows the symmetry of the signal to be exploited to 
  ///significantly reduce the storage space required for the transform.</para>
  ///<para>When doing an in-place Hermitian transform the class does not assume
  ///that the array has enough storage for the full complex signal, that is 
  ///for N complex elements. Rather, the 2N/2+1 complex elements of the in-place 
  ///array are interpreted according to the <c>DestructiveSignalReader</c>. If
  ///you need the full transform, you should copy your destructive output array into
  ///an array of the appropriate size and then unpack that array.</para>
  ///<para><token>NMath_HPP_Derived_Algorithms_Overview</token></para>
  ///</remarks>
  [Serializable]
  public class FloatSymmetricBackward1DFFT : FFTBase, ICloneable
  {
    /// <summary>
    /// Builds a single-precision, real-domain backward transform of the given signal length; the
    /// packed Hermitian input is turned back into that many real samples.
    /// </summary>
    public FloatSymmetricBackward1DFFT( int fftlength ) : 
      base(FFTDirection.BACKWARD, FFTPrecision.FLOAT, FFTDomain.REAL, fftlength) {}

    /// <summary>
    /// Copies the configuration of another transform and forces the backward direction, so a
    /// forward instance can be turned into its inverse.
    /// </summary>
    public FloatSymmetricBackward1DFFT(FFTBase fft)
      : base(ref fft, FFTDirection.BACKWARD)
    {
      // Only one-dimensional, real-domain, single-precision configurations can be read as packed
      // Hermitian float data; anything else is refused.
      if (fft.Dimension != 1 
        || fft.Domain.Equals(FFTDomain.COMPLEX)
        || fft.Precision.Equals(FFTPrecision.DOUBLE))
      {
        throw new NMathFormatException(Resources.InvalidFFTFormat);
      }
    }

    /// <summary>
    /// The scale is stored at higher precision in the configuration and narrowed to float when
    /// read.
    /// </summary>
    public float BackwardScaleFactor
    {
      get{ return (float)ipconfig_.BackwardScaleFactor; }
      set{ ipconfig_.BackwardScaleFactor = value; }
    }
    
    /// <summary>
    /// The kernel works on the raw backing array, so elements must be contiguous; a strided view
    /// would be read with the wrong spacing.
    /// </summary>
    public void FFTInPlace( FloatVector vinout )
    {
      if(vinout.Stride != 1) 
        throw new InvalidArgumentException(Resources.InputVectorStrideError);
      if(vinout.Length < Length) 
        throw new MismatchedSizeException(Resources.InputVectorWrongLength);

      // The vector's own offset into its shared data block is passed on, so a view that starts
      // partway through the block transforms only its own elements.
      FFTInPlace(vinout.DataBlock.Data, vinout.DataBlock.Offset);
    }

    public void FFTInPlace( float[] vinout )
    {FFTInPlace(vinout, 0);}

    public void FFTInPlace( float[] vinout, int offset )
    {
      // At least Length floats must remain after the offset; for example, with offset 4 and Length
      // 8 the array needs at least 12 elements.
      if(vinout.Length - offset < Length) 
        throw new InvalidArgumentException(Resources.InputArrayWrongLength);

      NMathKernel.FFTKernel.Backward1DFFT(ipconfig_.Manager, vinout, offset);
    }
    
    public void FFT(FloatVector vin, ref FloatVector vout)
    {
      if( vin.Stride != 1 || vout.Stride != 1)
        throw new InvalidArgumentException(Resources.InputVectorStrideError);

      // The output is written at vout's own offset, so a view into a shared block receives the
      // result in its own elements.
      if(vin.DataBlock.Data.Length - vin.DataBlock.Offset < Length) 
        throw new InvalidArgumentException(Resources.InputArrayWrongLength);
      if(vout.Length < Length) 
        throw new InvalidArgumentException(Resources.OutputArrayTooShort);

      NMathKernel.FFTKernel.Backward1DFFT(ipconfig_.Manager, vin.DataBlock.Data, vin.DataBlock.Offset, vout.DataBlock.Data, vout.DataBlock.Offset);
    }

    public void FFT(float[] vin, float[] vout)
    {
      FFT(vin, 0, vout);
    }

    public void FFT(float[] vin, int vinoffset, float[] vout)
    {
      if(vin.Length - vinoffset < Length) 
        throw new InvalidArgumentException(Resources.InputArrayWrongLength);
      // The output is checked against the signal length with no offset, because the result is
      // always written from the start of vout.
      if(vout.Length < Length) 
        throw new InvalidArgumentException(Resources.OutputArrayTooShort);


      NMathKernel.FFTKernel.Backward1DFFT(ipconfig_.Manager, vin, vinoffset, vout, 0);
    }

    ///<summary>
    ///Transform the given 2D array with row vectors representing 1D sgnals.
    ///</summary>
    ///<param name="arrayinout"> A 2D array whose row elements represent 1D 
    ///symmetric signals.
    ///</param>
    ///<remarks>
    ///If the length of the input signal is N, then it should be stored in an array 
    ///with a minimum length of N. 
    ///</remarks>
    ///<exception cref="CenterSpace.NMath.Core.MismatchedSizeException">Thrown 
    ///when <c>arrayinout</c> is too short
    ///</exception>
    [CLSCompliant(false)]
    [Obsolete("Use FFTInPlaceArray() instead.")]
    public void FFTInPlace(float[,] arrayinout)
    {
      // Only the column count is checked, because each row holds one packed signal of Length
      // floats; every row is transformed in place.
      if(arrayinout.GetLength(1) < Length) 
        throw new MismatchedSizeException(Resources.InputArrayWrongLength);

      NMathKernel.FFTKernel.Backward1DRowArrayFFT(ipconfig_.Manager, arrayinout);
    }

    public void FFTInPlaceArray(float[,] arrayinout)
    {
      if(arrayinout.GetLength(1) < Length)
        throw new MismatchedSizeException(Resources.InputArrayWrongLength);

      NMathKernel.FFTKernel.Backward1DRowArrayFFT(ipconfig_.Manager, arrayinout);
    }

    [Obsolete("Use Clone() instead.")]
    public FloatSymmetricBackward1DFFT CreateInverseFFT()
    {
      return new FloatSymmetricBackward1DFFT(this);
    }

    public void SetScaleFactorByLength()
    {
      // Setting the scale to 1/N makes a forward then backward pair return the original samples;
      // for example, N = 8 gives 0.125.
      BackwardScaleFactor = (float)(1.0/ipconfig_.Manager.Length[0]);
    }

    #region ICloneable Members

    public object Clone()
    {
      // The clone is built through the copying constructor, so it takes this instance's
      // configuration and keeps the backward direction.
      return new FloatSymmetricBackward1DFFT(this);
    }

    #endregion
  }
}
