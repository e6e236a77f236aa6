/*
 * Correlates single-precision complex data of one fixed length with a stored kernel. Each
 * constructor gives CorrelationBase the kernel's span, offset and stride together with the data
 * length, then builds xtask_ from those settings. Every Correlate overload checks the lengths and
 * passes the kernel, data and output arrays, each with its stride and offset, to that task. The
 * array overloads use stride 1 and offset 0, while the vector overloads pass each vector's own
 * storage layout.
 */
#region Using Directives

using System;
using System.Runtime.Serialization;

using static CenterSpace.NMath.Core.NMathKernel;

#endregion

namespace CenterSpace.NMath.Core
{
  [Serializable]
  public class FloatComplex1DCorrelation : CorrelationBase, ICloneable
  {
    private FloatComplex[] kernel_; 

    public FloatComplex1DCorrelation( FloatComplex[] kernel,
      int kerneloffset, int kernelstride, int datalength )
      : base( kernel.Length, kerneloffset, kernelstride, datalength )
    {
      kernel_ = kernel;
      xtask_ = CorrelationKernel.NewCorrTask1c( mode_, KernelShape, 
        DataLength, Length );
    }

    public FloatComplex1DCorrelation( FloatComplex[] kernel, int datalength )
      : this( kernel, 0, 1, datalength ) { }

    /// <summary>
    /// The length given to the base is one past the highest array index the kernel vector touches:
    /// offset 2, length 4 and stride 3 give max(2, 11) + 1 = 12; Math.Max keeps the offset itself
    /// in range when the stride is negative.
    /// </summary>
    public FloatComplex1DCorrelation( FloatComplexVector kernel, int datalength )
      : base( Math.Max( kernel.DataBlock.Offset,
        kernel.DataBlock.Offset + ( kernel.Length - 1 ) * kernel.Stride ) + 1,
        kernel.DataBlock.Offset, kernel.Stride, datalength )
    {
      // Keeps the vector's whole underlying array, which is read through the offset and stride
      // given to the base.
      kernel_ = kernel.DataBlock.Data;
      xtask_ = CorrelationKernel.NewCorrTask1c( mode_, KernelShape,
        DataLength, Length );
    }

    // Clone constructor
    private FloatComplex1DCorrelation( FloatComplex1DCorrelation xc )
      : base( xc.KernelLength, xc.kerneloffset_, xc.kernelstride_, 
      xc.DataLength )
    {
      // The clone gets its own copy of the kernel array, so later changes to either kernel do not
      // reach the other.
      kernel_ = new FloatComplex[ xc.kernel_.GetLength( 0 ) ];
      xc.kernel_.CopyTo( kernel_, 0 );      

      xtask_ = CorrelationKernel.NewCorrTask1c( mode_, KernelShape,
        DataLength, Length );
    }

    public void Correlate( FloatComplex[] data, ref FloatComplex[] z )
    {
      // The data must match DataLength exactly, while the output needs only at least Length
      // entries.
      if( data.GetLength( 0 ) != DataLength )
      {
        throw new InvalidArgumentException( string.Format(
          NMathResources.InvalidDataLength, data.GetLength( 0 ), DataLength ) );
      }
      if( z.GetLength( 0 ) < Length )
      {
        throw new InvalidArgumentException( string.Format( 
          NMathResources.InvalidResultLengthData, new object[] { Length } ) );
      }

      CorrelationKernel.ExecuteCorrTask1Dc( xtask_, 
        kernel_, kernelstride_, kerneloffset_,
        data, 1, 0, 
        z, 1, 0);
    }

    public FloatComplex[] Correlate( FloatComplex[] data )
    {
      if( data.GetLength( 0 ) != DataLength )
      {
        throw new InvalidArgumentException( string.Format(
          NMathResources.InvalidDataLength, data.GetLength( 0 ), DataLength ) );
      }

      FloatComplex[] z = new FloatComplex[ Length ];

      CorrelationKernel.ExecuteCorrTask1Dc( xtask_,
        kernel_, kernelstride_, kerneloffset_,
        data, 1, 0,
        z, 1, 0 );

      return z;
    }

    public void Correlate( FloatComplexVector data, ref FloatComplexVector z )
    {
      if( data.Length != DataLength )
      {
        throw new InvalidArgumentException( string.Format(
          NMathResources.InvalidDataLength, data.Length, DataLength ) );
      }
      if( z.Length < Length )
      {
        throw new InvalidArgumentException( string.Format(
          NMathResources.InvalidResultLengthData, new object[] { Length } ) );
      }

      // Vector storage is passed as array, stride and offset, so strided views are read and
      // written in place.
      CorrelationKernel.ExecuteCorrTask1Dc( xtask_,
        kernel_, kernelstride_, kerneloffset_,
        data.DataBlock.Data, data.Stride, data.DataBlock.Offset,
        z.DataBlock.Data, z.Stride, z.DataBlock.Offset );
    }

    public FloatComplexVector Correlate( FloatComplexVector data )
    {
      if( data.Length != DataLength )
      {
        throw new InvalidArgumentException( string.Format(
          NMathResources.InvalidDataLength, data.Length, DataLength ) );
      }

      FloatComplexVector z = new FloatComplexVector( Length );

      CorrelationKernel.ExecuteCorrTask1Dc( xtask_,
        kernel_, kernelstride_, kerneloffset_,
        data.DataBlock.Data, data.Stride, data.DataBlock.Offset,
        z.DataBlock.Data, z.Stride, z.DataBlock.Offset );

      return z;
    }

    public FloatComplexVector TrimConvolution( FloatComplexVector z,
      Windowing opt )
    {
      // Delegates to the base trimming, typed for FloatComplexVector.
      return base.TrimCorrelation<FloatComplexVector>( z, opt );
    }

    public object Clone()
    {
      return new FloatComplex1DCorrelation( this );
    }

    /// <summary>
    /// Rebuilds the task from the restored settings, as the constructors do, so that Correlate can
    /// run on a deserialized instance.
    /// </summary>
    [OnDeserialized]
    private void deserializedCallback( StreamingContext sc )
    {
      xtask_ = CorrelationKernel.NewCorrTask1c( mode_, KernelShape,
        DataLength, Length );
    }
  }
}
