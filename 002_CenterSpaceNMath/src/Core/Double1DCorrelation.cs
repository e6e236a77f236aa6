/*
 * Correlates double-precision data of a fixed length with a strided kernel through a native
 * correlation task. Each constructor passes the kernel geometry to CorrelationBase, which fixes
 * KernelShape and Length, and then creates a task sized to those values. Every Correlate overload
 * checks the lengths and passes the kernel, its stride and offset, and the data and output layout
 * to ExecuteCorrTask1Dd. Clone and deserialization each build a fresh task.
 */
using System;
using System.Runtime.Serialization;
using static CenterSpace.NMath.Core.NMathKernel;

namespace CenterSpace.NMath.Core
{
  [Serializable()]
  public class Double1DCorrelation : CorrelationBase, ICloneable
  {
    private double[] kernel_;

    public Double1DCorrelation( double[] kernel, int kerneloffset, 
      int kernelstride, int datalength )
      : base( kernel.Length, kerneloffset, kernelstride, datalength )
    {
      // Keeps the caller's array by reference, so later changes to it affect later correlations.
      kernel_ = kernel;
      xtask_ = NMathKernel.CorrelationKernel.NewCorrTask1d( mode_, KernelShape, 
        DataLength, Length );
    }

    /// <summary>
    /// Uses every element of the array, with offset 0 and stride 1.
    /// </summary>
    public Double1DCorrelation( double[] kernel, int datalength )
      : this( kernel, 0, 1, datalength )
    {
    }

    /// <summary>
    /// The base length is one past the farthest index the vector reaches. Offset 2, length 3 and
    /// stride 2 give max(2, 6) + 1 = 7 and a shape of ceil(5/2) = 3. Stride -2 from offset 4 gives
    /// max(4, 0) + 1 = 5.
    /// </summary>
    public Double1DCorrelation( DoubleVector kernel, int datalength )
      : base( Math.Max( kernel.DataBlock.Offset,
        kernel.DataBlock.Offset + ( kernel.Length - 1 ) * kernel.Stride ) + 1,
        kernel.DataBlock.Offset, kernel.Stride, datalength )
    {
      // Shares the vector's backing array rather than copying it, and reads it through the
      // vector's offset and stride.
      kernel_ = kernel.DataBlock.Data;
      xtask_ = NMathKernel.CorrelationKernel.NewCorrTask1d( mode_, KernelShape,
        DataLength, Length );
    }

    private Double1DCorrelation( Double1DCorrelation source )
      : base( source.KernelLength, source.kerneloffset_, source.kernelstride_, 
      source.DataLength )
    {
      // The clone gets its own copy of the kernel and its own native task, so disposing one leaves
      // the other usable.
      kernel_ = new double[source.kernel_.GetLength(0)];
      source.kernel_.CopyTo( kernel_, 0 );
      xtask_ = NMathKernel.CorrelationKernel.NewCorrTask1d( mode_, source.KernelShape, 
        DataLength, Length );
    }

    public void Correlate( double[] data, ref double[] z )
    {
      if ( data.GetLength(0) != DataLength)
      {
        string msg = String.Format( Properties.Resources.kArrayLengthMismatch, 
          data.GetLength(0), DataLength); 
        throw new InvalidArgumentException( msg );
      }
      // The output may be longer than Length; only a shorter one is rejected.
      if ( z.GetLength( 0 ) < Length )
      {
        string msg = String.Format( Properties.Resources.kArrayLengthLessThan, Length);                          
        throw new InvalidArgumentException( msg );
      }

      // Plain arrays are read and written contiguously from index 0.
      NMathKernel.CorrelationKernel.ExecuteCorrTask1Dd(
        xtask_, kernel_, kernelstride_, kerneloffset_,
        data, 1, 0, z, 1, 0);
    }

    public double[] Correlate( double[] data )
    {
      if ( data.GetLength( 0 ) != DataLength )
      {
        string msg = String.Format( Properties.Resources.kArrayLengthMismatch, 
          data.GetLength( 0 ), DataLength); 
        throw new InvalidArgumentException( msg );
      }

      double[] z = new double[Length];

      NMathKernel.CorrelationKernel.ExecuteCorrTask1Dd(
        xtask_, kernel_, kernelstride_, kerneloffset_,
         data, 1, 0, z, 1, 0 );

      return z;
    }

    public void Correlate( DoubleVector data, ref DoubleVector z )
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

      // Passes each vector's backing array, stride and offset, so strided views are used in place
      // without copying.
      NMathKernel.CorrelationKernel.ExecuteCorrTask1Dd(
        xtask_, kernel_, kernelstride_, kerneloffset_, 
        data.DataBlock.Data, data.Stride, data.DataBlock.Offset, 
        z.DataBlock.Data, z.Stride, z.DataBlock.Offset );
    }

    public DoubleVector Correlate( DoubleVector data )
    {
      if ( data.Length != DataLength )
      {
        string msg = String.Format( Properties.Resources.kArrayLengthMismatch,
          data.Length, DataLength ); 
        throw new InvalidArgumentException( msg );
      }
      DoubleVector z = new DoubleVector( Length );

      NMathKernel.CorrelationKernel.ExecuteCorrTask1Dd(
        xtask_, kernel_, kernelstride_, kerneloffset_, 
        data.DataBlock.Data, data.Stride, data.DataBlock.Offset, 
        z.DataBlock.Data, z.Stride, z.DataBlock.Offset );

      return z;
    }

    /// <summary>
    /// Forwards to the generic window slicing in CorrelationBase.
    /// </summary>
    public DoubleVector TrimConvolution( DoubleVector z, Windowing opt )
    {
      return TrimCorrelation<DoubleVector>( z, opt );      
    }


    #region ICloneable Members

    public object Clone()
    {
      return new Double1DCorrelation( this );
    }

    #endregion

    [OnDeserialized()]
    void OnDeserializedHandler( StreamingContext context )
    {
      // Rebuilds the native task, which serialization skips, from the restored geometry.
      xtask_ = NMathKernel.CorrelationKernel.NewCorrTask1d( mode_, KernelShape,
        DataLength, Length );
    }
  }
}
