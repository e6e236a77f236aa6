/*
 * Correlates double-precision complex data with a strided complex kernel through a native task.
 * Construction runs the base constructor first, which fixes KernelShape and Length, and then
 * builds a task of that size with NewCorrTask1z. Each Correlate overload checks that the data
 * length equals DataLength, and that a supplied output holds at least Length values, before
 * calling ExecuteCorrTask1Dz. Clone and the deserialization handler both create a new task, since
 * the handle is not copied or serialized.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CenterSpace.NMath.Core
{
  [Serializable()]
  public class DoubleComplex1DCorrelation : CorrelationBase, ICloneable
  {
    private DoubleComplex[] kernel_;

    public DoubleComplex1DCorrelation( DoubleComplex[] kernel, int kerneloffset, 
      int kernelstride, int datalength )
      : base( kernel.Length, kerneloffset, kernelstride, datalength )
    {
      // The caller's array is stored by reference, not copied.
      kernel_ = kernel;
      xtask_ = NMathKernel.CorrelationKernel.NewCorrTask1z( mode_, KernelShape, 
        DataLength, Length );
    }

    /// <summary>
    /// Offset 0 and stride 1 make every element of the array part of the kernel.
    /// </summary>
    public DoubleComplex1DCorrelation( DoubleComplex[] kernel, int datalength )
      : this( kernel, 0, 1, datalength )
    {
    }

    /// <summary>
    /// Derives the base array length from the vector's reach. Offset 1, length 4 and stride 3 give
    /// max(1, 10) + 1 = 11 and a KernelShape of ceil(10/3) = 4.
    /// </summary>
    public DoubleComplex1DCorrelation( DoubleComplexVector kernel, int datalength )
      : base( Math.Max( kernel.DataBlock.Offset,
        kernel.DataBlock.Offset + ( kernel.Length - 1 ) * kernel.Stride ) + 1,
        kernel.DataBlock.Offset, kernel.Stride, datalength )
    {
      // The kernel aliases the vector's backing array and is read through its offset and stride.
      kernel_ = kernel.DataBlock.Data;
      xtask_ = NMathKernel.CorrelationKernel.NewCorrTask1z( mode_, KernelShape,
        DataLength, Length );
    }

    private DoubleComplex1DCorrelation( DoubleComplex1DCorrelation source )
      : base( source.KernelLength, source.kerneloffset_, source.kernelstride_, 
      source.DataLength )
    {
      // Copies the kernel so the clone does not share storage with its source.
      kernel_ = new DoubleComplex[source.kernel_.GetLength(0)];
      source.kernel_.CopyTo( kernel_, 0 );
      // source.KernelShape matches this instance's own, because both come from the same length,
      // offset and stride.
      xtask_ = NMathKernel.CorrelationKernel.NewCorrTask1z( mode_, source.KernelShape, 
        DataLength, Length );
    }

    public void Correlate( DoubleComplex[] data, ref DoubleComplex[] z )
    {
      if ( data.GetLength( 0 ) != DataLength )
      {
        string msg = String.Format( Properties.Resources.kArrayLengthMismatch, 
          data.GetLength( 0 ), DataLength); 
        throw new InvalidArgumentException( msg );
      }
      // A longer output is accepted; only one shorter than Length throws.
      if ( z.GetLength( 0 ) < Length )
      {
        string msg = String.Format( Properties.Resources.kArrayLengthLessThan, 
          Length); 
        throw new InvalidArgumentException( msg );
      }

      NMathKernel.CorrelationKernel.ExecuteCorrTask1Dz(
        xtask_, kernel_, kernelstride_, kerneloffset_,
        data, 1, 0, z, 1, 0);
    }

    public DoubleComplex[] Correlate( DoubleComplex[] data )
    {
      if ( data.GetLength( 0 ) != DataLength )
      {
        string msg = String.Format( Properties.Resources.kArrayLengthMismatch, 
          data.GetLength( 0 ), DataLength); 
        throw new InvalidArgumentException( msg );
      }

      // A new array of exactly Length elements, filled contiguously by the native call.
      DoubleComplex[] z = new DoubleComplex[Length];

      NMathKernel.CorrelationKernel.ExecuteCorrTask1Dz(
        xtask_, kernel_, kernelstride_, kerneloffset_,
         data, 1, 0, z, 1, 0 );

      return z;
    }

    public void Correlate( DoubleComplexVector data, ref DoubleComplexVector z )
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

      // Vector overloads hand over the backing array with its stride and offset, so views into
      // larger storage are read and written in place.
      NMathKernel.CorrelationKernel.ExecuteCorrTask1Dz(
        xtask_, kernel_, kernelstride_, kerneloffset_, 
        data.DataBlock.Data, data.Stride, data.DataBlock.Offset, 
        z.DataBlock.Data, z.Stride, z.DataBlock.Offset );
    }

    public DoubleComplexVector Correlate( DoubleComplexVector data )
    {
      if ( data.Length != DataLength )
      {
        string msg = String.Format( Properties.Resources.kArrayLengthMismatch,
          data.Length, DataLength ); 
        throw new InvalidArgumentException( msg );
      }
      DoubleComplexVector z = new DoubleComplexVector( Length );

      NMathKernel.CorrelationKernel.ExecuteCorrTask1Dz(
        xtask_, kernel_, kernelstride_, kerneloffset_, 
        data.DataBlock.Data, data.Stride, data.DataBlock.Offset, 
        z.DataBlock.Data, z.Stride, z.DataBlock.Offset );

      return z;
    }

    /// <summary>
    /// Exposes the generic trim for the complex vector type.
    /// </summary>
    public DoubleComplexVector TrimCorrelation( DoubleComplexVector z, Windowing opt )
    {
      return TrimCorrelation<DoubleComplexVector>( z, opt );
    }

    #region ICloneable Members

    public object Clone()
    {
      return new DoubleComplex1DCorrelation( this );
    }

    #endregion

    [OnDeserialized()]
    void OnDeserializedHandler( StreamingContext context )
    {
      // Recreates the native task after deserialization, because the field holding it is not
      // serialized.
      xtask_ = NMathKernel.CorrelationKernel.NewCorrTask1z( mode_, KernelShape,
        DataLength, Length );
    }
  }
}
