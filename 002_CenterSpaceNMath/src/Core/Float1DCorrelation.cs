/*
 * Correlates single-precision data of a fixed length with a strided float kernel through a native
 * correlation task. The base constructor computes KernelShape and Length from the kernel geometry,
 * and each constructor here then creates a task of that size with NewCorrTask1s. Correlate
 * overloads check the lengths before passing the kernel, its stride and offset, and the data and
 * output layout to ExecuteCorrTask1Ds. Clone and deserialization each build their own task.
 */
using System;
using System.Runtime.Serialization;

namespace CenterSpace.NMath.Core
{
  [Serializable()]
  public class Float1DCorrelation : CorrelationBase, ICloneable
  {
    private float[] kernel_;

    public Float1DCorrelation( float[] kernel, int kerneloffset, int kernelstride, 
      int datalength ) 
      : base( kernel.Length, kerneloffset, kernelstride, datalength )
    {
      // Holds the caller's array itself, so edits to it after construction change later results.
      kernel_ = kernel;
      xtask_ = NMathKernel.CorrelationKernel.NewCorrTask1s( mode_, KernelShape, 
        DataLength, Length );
    }

    /// <summary>
    /// The whole array is the kernel: offset 0, stride 1.
    /// </summary>
    public Float1DCorrelation( float[] kernel, int datalength )
      : this( kernel, 0, 1, datalength )
    {
    }

    /// <summary>
    /// One past the farthest index the vector touches: offset 0, length 5 and stride -1 give max(0,
    /// -4) + 1 = 1. That is a KernelShape of ceil(1/1) = 1, counting only index 0, the first
    /// element the vector refers to.
    /// </summary>
    public Float1DCorrelation( FloatVector kernel, int datalength )
      : base( Math.Max( kernel.DataBlock.Offset,
        kernel.DataBlock.Offset + ( kernel.Length - 1 ) * kernel.Stride ) + 1,
        kernel.DataBlock.Offset, kernel.Stride, datalength )
    {
      // Aliases the vector's backing array; the offset and stride passed to the base select the
      // elements.
      kernel_ = kernel.DataBlock.Data;
      xtask_ = NMathKernel.CorrelationKernel.NewCorrTask1s( mode_, KernelShape, 
        DataLength, Length );
    }

    private Float1DCorrelation( Float1DCorrelation source )
      : base( source.KernelLength, source.kerneloffset_, source.kernelstride_, 
      source.DataLength )
    {
      // The kernel is copied and a separate task created, so the clone and its source can be
      // disposed independently.
      kernel_ = new float[source.kernel_.GetLength(0)];
      source.kernel_.CopyTo( kernel_, 0 );
      xtask_ = NMathKernel.CorrelationKernel.NewCorrTask1s( mode_, KernelShape, 
        DataLength, Length );
    }

    public void Correlate( float[] data, ref float[] z )
    {
      if ( data.GetLength(0) != DataLength)
      {
        string msg = String.Format( Properties.Resources.kArrayLengthMismatch, 
          data.GetLength(0), DataLength ); 
        throw new InvalidArgumentException( msg );
      }
      // The output array may exceed Length; only a shorter one throws.
      if ( z.GetLength( 0 ) < Length )
      {
        string msg = String.Format( Properties.Resources.kArrayLengthLessThan,
          Length); 
        throw new InvalidArgumentException( msg );
      }

      NMathKernel.CorrelationKernel.ExecuteCorrTask1Ds(
        xtask_, kernel_, kernelstride_, kerneloffset_,
        data, 1, 0, z, 1, 0);
    }

    public float[] Correlate( float[] data )
    {
      if ( data.GetLength( 0 ) != DataLength )
      {
        string msg = String.Format( Properties.Resources.kArrayLengthMismatch,
          data.GetLength( 0 ), DataLength ); 
        throw new InvalidArgumentException( msg );
      }

      // Allocated at exactly Length and written from index 0 with stride 1.
      float[] z = new float[Length];

      NMathKernel.CorrelationKernel.ExecuteCorrTask1Ds(
        xtask_, kernel_, kernelstride_, kerneloffset_,
         data, 1, 0, z, 1, 0 );

      return z;
    }

    public void Correlate( FloatVector data, ref FloatVector z )
    {
      if ( data.Length != DataLength )
      {
        string msg = String.Format( Properties.Resources.kArrayLengthMismatch,
          data.Length, DataLength ); 
        throw new InvalidArgumentException( msg );
      }
      if ( z.Length < Length )
      {
        string msg = String.Format( Properties.Resources.kArrayLengthLessThan, 
          Length); 
        throw new InvalidArgumentException( msg );
      }

      // Passes the vectors' backing arrays with their strides and offsets, so strided views are
      // correlated in place.
      NMathKernel.CorrelationKernel.ExecuteCorrTask1Ds(
        xtask_, kernel_, kernelstride_, kerneloffset_, 
        data.DataBlock.Data, data.Stride, data.DataBlock.Offset, 
        z.DataBlock.Data, z.Stride, z.DataBlock.Offset );
    }

    public FloatVector Correlate( FloatVector data )
    {
      if ( data.Length != DataLength )
      {
        string msg = String.Format( Properties.Resources.kArrayLengthMismatch, 
          data.Length, DataLength ); 
        throw new InvalidArgumentException( msg );
      }
      // A fresh vector of Length elements receives the full, untrimmed result.
      FloatVector z = new FloatVector( Length );

      NMathKernel.CorrelationKernel.ExecuteCorrTask1Ds(
        xtask_, kernel_, kernelstride_, kerneloffset_, 
        data.DataBlock.Data, data.Stride, data.DataBlock.Offset, 
        z.DataBlock.Data, z.Stride, z.DataBlock.Offset );

      return z;
    }

    /// <summary>
    /// Forwards to the generic window slicing in CorrelationBase.
    /// </summary>
    public FloatVector TrimConvolution( FloatVector z, Windowing opt )
    {
      return TrimCorrelation<FloatVector>( z, opt );
    }

    #region ICloneable Members

    public object Clone()
    {
      return new Float1DCorrelation( this );
    }

    #endregion

    [OnDeserialized()]
    void OnDeserializedHandler( StreamingContext context )
    {
      // Rebuilds the native task, skipped by serialization, from the restored lengths.
      xtask_ = NMathKernel.CorrelationKernel.NewCorrTask1s( mode_, KernelShape, 
        DataLength, Length );
    }
  }
}
