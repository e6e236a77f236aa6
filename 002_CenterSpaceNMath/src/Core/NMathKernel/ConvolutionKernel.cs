/*
 * Computes one-dimensional convolutions of real and complex arrays, in single and double
 * precision, by direct summation in managed code. Each factory builds a task holding the three
 * shapes. The X factories also bind an accessor over x, so their Execute methods take only y and z
 * and fetch x through BoundX. Every Execute call wraps its arrays in strided accessors that widen
 * elements to DoubleComplex, runs the shared ConvCorr loop with correlate false, and narrows each
 * sum into z.
 */
using System;

namespace CenterSpace.NMath.Core
{
  public static partial class NMathKernel
  {
    /// <summary>
    /// There is one shared instance for all callers. ManagedConvolutionKernel has no fields, so it
    /// keeps no state between calls.
    /// </summary>
    private static readonly IConvolutionKernel convolutionKernel_ = new ManagedConvolutionKernel();

    /// <summary>
    /// One-dimensional convolution by direct summation, in every mode and precision:
    /// z[i] = sum over j of x[j] * y[i - j].
    /// </summary>
    public static IConvolutionKernel ConvolutionKernel
    {
      get { return convolutionKernel_; }
    }

    private sealed class ManagedConvolutionKernel : IConvolutionKernel
    {
      /// <summary>
      /// The accessor captures the x array, not its values. x is read only when the task is
      /// executed, so changes made to x between the two calls show up in the result.
      /// </summary>
      public IConvCorrManager NewConvTaskX1d( ConvolutionMode mode, int xshape, int yshape, int zshape, Double[] x, int xstride, int xoffset )
      { return new ConvCorrTask( xshape, yshape, zshape, At( x, xstride, xoffset ) ); }
      /// <summary>
      /// Example with xshape 3, yshape 4 and zshape 6: z[0] = x[0]*y[0], and z[5] = x[2]*y[3],
      /// since for i = 5 only j = 2 gives a y index (k = 3) below 4.
      /// </summary>
      public void ExecuteX1DConvTask( IConvCorrManager task, Double[] y, int ystride, int yoffset, Double[] z, int zstride, int zoffset )
      { ConvCorr( task, false, BoundX( task ), At( y, ystride, yoffset ), Into( z, zstride, zoffset ) ); }
      /// <summary>
      /// No x is bound, so this task belongs with Execute1DConvTask. Given to the X execute method
      /// instead, BoundX returns null and the first read of x throws.
      /// </summary>
      public IConvCorrManager NewConvTask1d( ConvolutionMode mode, int xshape, int yshape, int zshape )
      { return new ConvCorrTask( xshape, yshape, zshape, null ); }
      public void Execute1DConvTask( IConvCorrManager task, Double[] x, int xstride, int xoffset, Double[] y, int ystride, int yoffset, Double[] z, int zstride, int zoffset )
      { ConvCorr( task, false, At( x, xstride, xoffset ), At( y, ystride, yoffset ), Into( z, zstride, zoffset ) ); }

      public IConvCorrManager NewConvTaskX1z( ConvolutionMode mode, int xshape, int yshape, int zshape, DoubleComplex[] x, int xstride, int xoffset )
      { return new ConvCorrTask( xshape, yshape, zshape, At( x, xstride, xoffset ) ); }
      public void ExecuteX1DConvTaskz( IConvCorrManager task, DoubleComplex[] y, int ystride, int yoffset, DoubleComplex[] z, int zstride, int zoffset )
      { ConvCorr( task, false, BoundX( task ), At( y, ystride, yoffset ), Into( z, zstride, zoffset ) ); }
      public IConvCorrManager NewConvTask1z( ConvolutionMode mode, int xshape, int yshape, int zshape )
      { return new ConvCorrTask( xshape, yshape, zshape, null ); }
      public void Execute1DConvTaskz( IConvCorrManager task, DoubleComplex[] x, int xstride, int xoffset, DoubleComplex[] y, int ystride, int yoffset, DoubleComplex[] z, int zstride, int zoffset )
      { ConvCorr( task, false, At( x, xstride, xoffset ), At( y, ystride, yoffset ), Into( z, zstride, zoffset ) ); }

      public IConvCorrManager NewConvTaskX1s( ConvolutionMode mode, int xshape, int yshape, int zshape, Single[] x, int xstride, int xoffset )
      { return new ConvCorrTask( xshape, yshape, zshape, At( x, xstride, xoffset ) ); }
      public void sExecuteX1DConvTask( IConvCorrManager task, Single[] y, int ystride, int yoffset, Single[] z, int zstride, int zoffset )
      { ConvCorr( task, false, BoundX( task ), At( y, ystride, yoffset ), Into( z, zstride, zoffset ) ); }
      public IConvCorrManager NewConvTask1s( ConvolutionMode mode, int xshape, int yshape, int zshape )
      { return new ConvCorrTask( xshape, yshape, zshape, null ); }
      /// <summary>
      /// Single values are widened as they are read, so each sum is formed in DoubleComplex and
      /// only the final value is narrowed to float by Into.
      /// </summary>
      public void sExecute1DConvTask( IConvCorrManager task, Single[] x, int xstride, int xoffset, Single[] y, int ystride, int yoffset, Single[] z, int zstride, int zoffset )
      { ConvCorr( task, false, At( x, xstride, xoffset ), At( y, ystride, yoffset ), Into( z, zstride, zoffset ) ); }

      public IConvCorrManager NewConvTaskX1c( ConvolutionMode mode, int xshape, int yshape, int zshape, FloatComplex[] x, int xstride, int xoffset )
      { return new ConvCorrTask( xshape, yshape, zshape, At( x, xstride, xoffset ) ); }
      public void sExecuteX1DConvTaskc( IConvCorrManager task, FloatComplex[] y, int ystride, int yoffset, FloatComplex[] z, int zstride, int zoffset )
      { ConvCorr( task, false, BoundX( task ), At( y, ystride, yoffset ), Into( z, zstride, zoffset ) ); }
      public IConvCorrManager NewConvTask1c( ConvolutionMode mode, int xshape, int yshape, int zshape )
      { return new ConvCorrTask( xshape, yshape, zshape, null ); }
      /// <summary>
      /// Complex floats follow the same path: they are widened on reading and cast back to
      /// FloatComplex on writing.
      /// </summary>
      public void sExecute1DConvTaskc( IConvCorrManager task, FloatComplex[] x, int xstride, int xoffset, FloatComplex[] y, int ystride, int yoffset, FloatComplex[] z, int zstride, int zoffset )
      { ConvCorr( task, false, At( x, xstride, xoffset ), At( y, ystride, yoffset ), Into( z, zstride, zoffset ) ); }

      /// <summary>
      /// Returns 0 without releasing anything, because the task holds only shapes and delegates,
      /// which are left to the garbage collector.
      /// </summary>
      public int ConvDeleteTask( IConvCorrManager task ) { return 0; }
      public void SetPrecisionHigh( IConvCorrManager task ) { }
      public void SetPrecisionLow( IConvCorrManager task ) { }
    }
  }
}
