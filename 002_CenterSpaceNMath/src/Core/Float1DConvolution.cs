using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using static CenterSpace.NMath.Core.NMathKernel;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Convolves a FloatVector with a kernel.
  /// </summary>
  [Serializable()]
  public class Float1DConvolution : ConvolutionBase, ICloneable
  {
    /// <summary>
    /// Held by reference: the public constructors keep the caller's array, so later writes to that
    /// array change what this instance computes. Only Clone copies it.
    /// </summary>
    private float[] kernel_;

    /// <summary>
    /// 1D FloatVector convolution.
    /// </summary>
    /// <param name="kernel">base kernel array</param>
    /// <param name="kerneloffset">Initial base index of the kernel</param>
    /// <param name="kernelstride">Base kernel stride. May be negative</param>
    /// <param name="datalength">Length of the data array to convolve with</param>
    public Float1DConvolution( float[] kernel, int kerneloffset, int kernelstride, 
      int datalength )
      : base( kernel.Length, kerneloffset, kernelstride, datalength )
    {
      kernel_ = kernel;
      // The task is sized from KernelShape, DataLength and Length, which the base constructor has
      // already set. A null kernel fails earlier, when kernel.Length is read for the base call.
      // The task is released by Dispose or the finalizer.
      xtaskManager_ = ConvolutionKernel.NewConvTask1s( mode_, KernelShape, DataLength, Length );
    }

    /// <summary>
    /// 1D FloatVector convolution.
    /// </summary>
    /// <param name="kernel">An array</param>
    /// <param name="datalength">Length of the data array to convolve with</param>
    public Float1DConvolution( float[] kernel, int datalength )
      : this( kernel, 0, 1, datalength )
    {
    }

    /// <summary>
    /// 1D FloatVector convolution.
    /// </summary>
    /// <param name="kernel">A FloatVector</param>
    /// <param name="datalength">Length of the data array to convolve with</param>
    public Float1DConvolution( FloatVector kernel, int datalength )
      : base( Math.Max( kernel.DataBlock.Offset,
        kernel.DataBlock.Offset + ( kernel.Length - 1 ) * kernel.Stride ) + 1,
        kernel.DataBlock.Offset, kernel.Stride, datalength )
    {
      kernel_ = kernel.DataBlock.Data;
      xtaskManager_ = ConvolutionKernel.NewConvTask1s( mode_, KernelShape, DataLength, Length );
    }

    /// <summary>
    /// Clone constructor. It copies the kernel and creates a separate task, so disposing either
    /// instance never deletes the task the other one still uses.
    /// </summary>
    private Float1DConvolution( Float1DConvolution source )
      : base( source.KernelLength, source.kerneloffset_, source.kernelstride_, 
      source.DataLength )
    {
      kernel_ = new float[source.kernel_.GetLength(0)];
      source.kernel_.CopyTo( kernel_, 0 );     
      xtaskManager_ = ConvolutionKernel.NewConvTask1s( mode_, KernelShape, DataLength, Length );
    }

    /// <summary>
    /// Convolves the given array with the kernel.
    /// </summary>
    /// <param name="data">Array to convolve with the kernel.</param>
    /// <param name="z">Output array for convolution</param>
    public void Convolve( float[] data, ref float[] z )
    {
      // The data length must equal the length the task was built for. The output only has to be at
      // least Length long: kernel 5 and data 10 need 14 elements.
      if ( data.GetLength( 0 ) != DataLength )
      {
        string msg = String.Format( Properties.Resources.kArrayLengthMismatch, data.GetLength( 0 ),
          DataLength );
        throw new InvalidArgumentException( msg );
      }
      if ( z.GetLength( 0 ) < Length )
      {
        string msg = String.Format( Properties.Resources.kArrayLengthLessThan, Length );
        throw new InvalidArgumentException( msg );
      }

      // Plain arrays are read and written from index 0 with stride 1.
      ConvolutionKernel.sExecute1DConvTask( xtaskManager_,
        kernel_, kernelstride_, kerneloffset_, data, 1, 0, z, 1, 0 );
    }

    /// <summary>
    /// Convolves the given array with the kernel.
    /// </summary>
    /// <param name="data">Array to convolve with the kernel.</param>
    public float[] Convolve( float[] data )
    {
      if ( data.GetLength( 0 ) != DataLength )
      {
        string msg = String.Format( Properties.Resources.kArrayLengthMismatch, data.GetLength( 0 ),
          DataLength  );
        throw new InvalidArgumentException( msg );
      }
      // A new array of exactly Length is returned, so no output check is needed.
      float[] z = new float[Length];

      ConvolutionKernel.sExecute1DConvTask( xtaskManager_,
        kernel_, kernelstride_, kerneloffset_, data, 1, 0, z, 1, 0 );

      return z;
    }

    /// <summary>
    /// Convolves the given vector with the kernel.
    /// </summary>
    /// <param name="data">Array to convolve with the kernel.</param>
    public void Convolve( FloatVector data, ref FloatVector z )
    {
      if ( data.Length != DataLength )
      {
        string msg = String.Format( Properties.Resources.kArrayLengthMismatch, data.Length,
          DataLength );
        throw new InvalidArgumentException( msg );
      }
      if ( z.Length < Length )
      {
        string msg = String.Format( Properties.Resources.kArrayLengthLessThan, Length );
        throw new InvalidArgumentException( msg );
      }

      // Vectors pass their underlying storage with their own stride and offset, so views into
      // larger arrays are read and filled in place.
      ConvolutionKernel.sExecute1DConvTask( xtaskManager_,
        kernel_, kernelstride_, kerneloffset_, data.DataBlock.Data,
        data.Stride, data.DataBlock.Offset, z.DataBlock.Data,
        z.Stride, z.DataBlock.Offset );
    }

    /// <summary>
    /// Convolves the given vector with the kernel.
    /// </summary>
    /// <param name="data">Array to convolve with the kernel.</param>
    public FloatVector Convolve( FloatVector data )
    {
      if ( data.Length != DataLength )
      {
        string msg = String.Format( Properties.Resources.kArrayLengthMismatch, data.Length,
          DataLength );
        throw new InvalidArgumentException( msg );
      }
      FloatVector z = new FloatVector( Length );

      ConvolutionKernel.sExecute1DConvTask( xtaskManager_,
        kernel_, kernelstride_, kerneloffset_, data.DataBlock.Data,
        data.Stride, data.DataBlock.Offset, z.DataBlock.Data,
        z.Stride, z.DataBlock.Offset );

      return z;
    }


    /// <summary>
    /// Returns the part of z selected by opt. Unwindowed returns z itself, not a copy.
    /// </summary>
    public FloatVector TrimConvolution( FloatVector z, Windowing opt )
    {
      return TrimConvolution<FloatVector>( z, opt );            
    }

    #region ICloneable Members

    public object Clone()
    {
      return new Float1DConvolution( this );
    }

    #endregion

    /// <summary>
    /// The task field is not serialized, so it is rebuilt here from the restored lengths.
    /// </summary>
    [OnDeserialized()]
    void OnDeserializedHandler( StreamingContext context )
    {
      xtaskManager_ = ConvolutionKernel.NewConvTask1s( mode_, KernelShape, DataLength, Length );
    }
  }
}
