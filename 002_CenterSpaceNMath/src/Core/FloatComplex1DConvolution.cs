using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using static CenterSpace.NMath.Core.NMathKernel;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Convolves a FloatComplexVector with a kernel.
  /// </summary>
  [Serializable()]
  public class FloatComplex1DConvolution : ConvolutionBase, ICloneable
  {
    /// <summary>
    /// Held by reference: the public constructors keep the caller's array, so changing that array
    /// afterwards changes the results. Only Clone makes a private copy.
    /// </summary>
    private FloatComplex[] kernel_;

    /// <summary>
    /// 1D FloatComplex convolution.
    /// </summary>
    /// <param name="kernel">FloatComplex kernel array</param>
    /// <param name="kerneloffset">Initial base index of the kernel</param>
    /// <param name="kernelstride">Base kernel stride. May be negative</param>
    /// <param name="datalength">Length of the data array to convolve with</param>
    public FloatComplex1DConvolution( FloatComplex[] kernel, int kerneloffset, 
      int kernelstride, int datalength )
      : base( kernel.Length, kerneloffset, kernelstride, datalength )
    {
      kernel_ = kernel;
      // KernelShape, DataLength and Length are already set by the base constructor, which runs
      // first. A null kernel throws earlier, when kernel.Length is read for the base call.
      xtaskManager_ = ConvolutionKernel.NewConvTask1c( mode_, KernelShape, DataLength, Length );
    }

    /// <summary>
    /// 1D FloatComplex convolution.
    /// </summary>
    /// <param name="kernel">FloatComplex kernel array</param>
    /// <param name="datalength">Length of the data array to convolve with</param>
    public FloatComplex1DConvolution( FloatComplex[] kernel, int datalength )
      : this( kernel, 0, 1, datalength )
    {
    }

    /// <summary>
    /// 1D FloatComplex convolution.
    /// </summary>
    /// <param name="kernel">FloatComplex kernel array</param>
    /// <param name="datalength">Length of the data array to convolve with</param>
    public FloatComplex1DConvolution( FloatComplexVector kernel, int datalength )
      : base( Math.Max( kernel.DataBlock.Offset,
        kernel.DataBlock.Offset + ( kernel.Length - 1 ) * kernel.Stride ) + 1,
        kernel.DataBlock.Offset, kernel.Stride, datalength )
    {
      kernel_ = kernel.DataBlock.Data;
      xtaskManager_ = ConvolutionKernel.NewConvTask1c( mode_, KernelShape, DataLength, Length );
    }

    /// <summary>
    /// Clone constructor. The kernel is copied and a new task is created, because each instance
    /// deletes its own task when disposed.
    /// </summary>
    private FloatComplex1DConvolution( FloatComplex1DConvolution source )
      : base( source.KernelLength, source.kerneloffset_, source.kernelstride_,
      source.DataLength )
    {
      kernel_ = new FloatComplex[source.kernel_.GetLength(0)];
      source.kernel_.CopyTo( kernel_, 0 );
      xtaskManager_ = ConvolutionKernel.NewConvTask1c( mode_, KernelShape, DataLength, Length );
    }
      
    /// <summary>
    /// Convolves the given array with the kernel.
    /// </summary>
    /// <param name="data">Array to convolve with the kernel.</param>
    /// <param name="z">Output array for convolution</param>
    public void Convolve( FloatComplex[] data, ref FloatComplex[] z )
    {
      // The input must be exactly DataLength long, since the task was created for that size. The
      // output may be longer than Length, but not shorter: kernel 3 and data 8 need 10 elements.
      if ( data.GetLength( 0 ) != DataLength )
      {
        string msg = String.Format( Properties.Resources.kArrayLengthMismatch, 
          data.GetLength( 0 ), DataLength );
        throw new InvalidArgumentException( msg );
      }      
      if ( z.GetLength( 0 ) < Length )
      {
        string msg = String.Format( Properties.Resources.kArrayLengthLessThan, Length );
        throw new InvalidArgumentException( msg );
      }

      // Plain arrays are passed with offset 0 and stride 1 for both input and output.
      ConvolutionKernel.sExecute1DConvTaskc( xtaskManager_,
        kernel_, kernelstride_, kerneloffset_, data, 1, 0, z, 1, 0 );
    }

    /// <summary>
    /// Convolves the given array with the kernel.
    /// </summary>
    /// <param name="data">Array to convolve with the kernel.</param>
    public FloatComplex[] Convolve( FloatComplex[] data )
    {
      if ( data.GetLength( 0 ) != DataLength )
      {
        string msg = String.Format( Properties.Resources.kArrayLengthMismatch, data.GetLength( 0 ),
          DataLength );
        throw new InvalidArgumentException( msg );
      }
      // Freshly allocated to exactly Length, so only the input is checked.
      FloatComplex[] z = new FloatComplex[Length];

      ConvolutionKernel.sExecute1DConvTaskc( xtaskManager_, kernel_,
        kernelstride_, kerneloffset_, data, 1, 0, z, 1, 0 );

      return z;
    }

    /// <summary>
    /// Convolves the given vector with the kernel.
    /// </summary>
    /// <param name="data">Array to convolve with the kernel.</param>
    public void Convolve( FloatComplexVector data, ref FloatComplexVector z )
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

      // Each vector's own stride and offset into its data block are passed, so strided or offset
      // views are used without copying.
      ConvolutionKernel.sExecute1DConvTaskc( xtaskManager_, kernel_, 
        kernelstride_, kerneloffset_, data.DataBlock.Data,
        data.Stride, data.DataBlock.Offset, z.DataBlock.Data,
        z.Stride, z.DataBlock.Offset );
    }

    /// <summary>
    /// Convolves the given vector with the kernel.
    /// </summary>
    /// <param name="data">Array to convolve with the kernel.</param>
    public FloatComplexVector Convolve( FloatComplexVector data )
    {
      if ( data.Length != DataLength )
      {
        string msg = String.Format( Properties.Resources.kArrayLengthMismatch, data.Length,
          DataLength );
        throw new InvalidArgumentException( msg );
      }
      FloatComplexVector z = new FloatComplexVector( Length );

      ConvolutionKernel.sExecute1DConvTaskc( xtaskManager_, kernel_,
        kernelstride_, kerneloffset_, data.DataBlock.Data,
        data.Stride, data.DataBlock.Offset, z.DataBlock.Data,
        z.Stride, z.DataBlock.Offset );

      return z;
    }

    /// <summary>
    /// Slices z according to opt. Unwindowed hands back the same object unchanged.
    /// </summary>
    public FloatComplexVector TrimConvolution( FloatComplexVector z, Windowing opt )
    {
      return TrimConvolution<FloatComplexVector>( z, opt );      
    }


    #region ICloneable Members

    public object Clone()
    {
      return new FloatComplex1DConvolution( this );
    }

    #endregion

    /// <summary>
    /// The task is not written out during serialization, so it is recreated here before the object
    /// is used.
    /// </summary>
    [OnDeserialized()]
    void OnDeserializedHandler( StreamingContext context )
    {
      xtaskManager_ = ConvolutionKernel.NewConvTask1c( mode_, KernelShape, DataLength, Length );
    }
  }
}
