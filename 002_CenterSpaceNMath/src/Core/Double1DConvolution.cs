using System;
using static CenterSpace.NMath.Core.NMathKernel;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Convolves double data with a kernel, as Float1DConvolution does for float data.
  /// </summary>
  [Serializable()]
  public class Double1DConvolution : ConvolutionBase
  {
    private double[] kernel_;

    /// <summary>
    /// 1D double convolution.
    /// </summary>
    /// <param name="kernel">kernel array</param>
    /// <param name="datalength">Length of the data array to convolve with</param>
    public Double1DConvolution( double[] kernel, int datalength )
      : base( kernel.Length, 0, 1, datalength )
    {
      kernel_ = kernel;
      xtaskManager_ = ConvolutionKernel.NewConvTask1d( mode_, KernelShape, DataLength, Length );
    }

    /// <summary>
    /// Convolves the data with the kernel; the result has Length elements.
    /// </summary>
    public double[] Convolve( double[] data )
    {
      if ( data.GetLength( 0 ) != DataLength )
      {
        string msg = String.Format( Properties.Resources.kArrayLengthMismatch, data.GetLength( 0 ),
          DataLength );
        throw new InvalidArgumentException( msg );
      }
      double[] z = new double[Length];

      ConvolutionKernel.Execute1DConvTask( xtaskManager_,
        kernel_, kernelstride_, kerneloffset_, data, 1, 0, z, 1, 0 );

      return z;
    }
  }
}
