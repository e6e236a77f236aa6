/*
 * Provides the one-dimensional correlation kernel and the machinery it shares with the convolution
 * kernel. That machinery is a task storing shapes and an optional bound x, strided readers that
 * widen any element type to DoubleComplex, writers that narrow back, and the direct-summation loop
 * ConvCorr. Factories build a ConvCorrTask. The matching Execute method wraps y and z, plus x when
 * it is not bound, and calls ConvCorr with correlate true. Accumulation is done in DoubleComplex
 * whatever the array type.
 */
using System;

namespace CenterSpace.NMath.Core
{
  public static partial class NMathKernel
  {
    private static readonly ICorrelationKernel correlationKernel_ = new ManagedCorrelationKernel();

    /// <summary>
    /// One-dimensional correlation by direct summation, in every mode:
    /// z[i] = sum over j of x[j] * y[i + j - (xshape - 1)], with no conjugation.
    /// </summary>
    public static ICorrelationKernel CorrelationKernel
    {
      get { return correlationKernel_; }
    }

    /// <summary>
    /// A convolution or correlation task: the shapes, and x when the task binds it.
    /// </summary>
    private sealed class ConvCorrTask : IConvCorrManager
    {
      /// <summary>
      /// x is null for tasks from the plain factories, and BoundX hands it back without a check.
      /// </summary>
      public ConvCorrTask( int xshape, int yshape, int zshape, Func<int, DoubleComplex> x )
      {
        XShape = xshape;
        YShape = yshape;
        ZShape = zshape;
        X = x;
      }

      /// <summary>
      /// No native handle stands behind the task, so the descriptor is always zero.
      /// </summary>
      public IntPtr TaskDescriptor { get { return IntPtr.Zero; } }
      public int XShape { get; private set; }
      public int YShape { get; private set; }
      public int ZShape { get; private set; }
      public Func<int, DoubleComplex> X { get; private set; }
    }

    /// <summary>
    /// Element i of a strided array is a[offset + i * stride]; the stride may be negative.
    /// </summary>
    private static Func<int, DoubleComplex> At( double[] a, int stride, int offset ) { return i => a[offset + i * stride]; }
    /// <summary>
    /// Example: stride -1 with offset 4 reads a[4], a[3], a[2] for i = 0, 1, 2. Bounds are checked
    /// only by the array, so a bad index throws when ConvCorr reads it, not when the accessor is
    /// made.
    /// </summary>
    private static Func<int, DoubleComplex> At( float[] a, int stride, int offset ) { return i => a[offset + i * stride]; }
    private static Func<int, DoubleComplex> At( DoubleComplex[] a, int stride, int offset ) { return i => a[offset + i * stride]; }
    private static Func<int, DoubleComplex> At( FloatComplex[] a, int stride, int offset ) { return i => a[offset + i * stride]; }
    /// <summary>
    /// Only the real part is stored. When x and y are both real every product is real, so the
    /// imaginary part of each sum is zero.
    /// </summary>
    private static Action<int, DoubleComplex> Into( double[] a, int stride, int offset ) { return ( i, v ) => a[offset + i * stride] = v.Real; }
    private static Action<int, DoubleComplex> Into( float[] a, int stride, int offset ) { return ( i, v ) => a[offset + i * stride] = (float)v.Real; }
    private static Action<int, DoubleComplex> Into( DoubleComplex[] a, int stride, int offset ) { return ( i, v ) => a[offset + i * stride] = v; }
    /// <summary>
    /// The explicit cast narrows both parts to single precision.
    /// </summary>
    private static Action<int, DoubleComplex> Into( FloatComplex[] a, int stride, int offset ) { return ( i, v ) => a[offset + i * stride] = (FloatComplex)v; }

    /// <summary>
    /// Fills z[0..zshape-1]; a convolution sums x[j] * y[i - j], a correlation
    /// x[j] * y[i + j - (xshape - 1)], over the indices inside x and y.
    /// </summary>
    private static void ConvCorr( IConvCorrManager task, bool correlate, Func<int, DoubleComplex> x,
      Func<int, DoubleComplex> y, Action<int, DoubleComplex> z )
    {
      // Lengths come from the task, not from the arrays. Every index reached through the accessors
      // must already lie inside its array.
      int nx = task.XShape, ny = task.YShape;
      // Output indices start at 0 and run to ZShape - 1. A ZShape of 0 writes nothing, and an
      // xshape of 0 makes every output zero.
      for( int i = 0; i < task.ZShape; i++ )
      {
        DoubleComplex sum = DoubleComplex.Zero;
        for( int j = 0; j < nx; j++ )
        {
          // Correlation example with xshape 3 and yshape 4: for i = 0 only j = 2 gives k = 0, so
          // z[0] = x[2]*y[0]. For i = 5 only j = 0 gives k = 3, so z[5] = x[0]*y[3].
          int k = correlate ? i + j - ( nx - 1 ) : i - j;
          // Terms whose y index falls outside 0..yshape-1 are skipped, which acts as zero padding
          // of y. x is read only at 0..xshape-1.
          if( k >= 0 && k < ny ) sum += x( j ) * y( k );
        }
        z( i, sum );
      }
    }

    /// <summary>
    /// Casts to ConvCorrTask, so a task from any other IConvCorrManager implementation throws
    /// InvalidCastException. The result is null for tasks built without x.
    /// </summary>
    private static Func<int, DoubleComplex> BoundX( IConvCorrManager task )
    {
      return ( (ConvCorrTask)task ).X;
    }

    private sealed class ManagedCorrelationKernel : ICorrelationKernel
    {
      public IConvCorrManager NewCorrTaskX1d( CorrelationMode mode, int xshape, int yshape, int zshape, double[] x, int xstride, int xoffset )
      { return new ConvCorrTask( xshape, yshape, zshape, At( x, xstride, xoffset ) ); }
      /// <summary>
      /// x comes from the task as bound by NewCorrTaskX1d, while y and z are wrapped at this call.
      /// </summary>
      public void ExecuteCorrTaskX1Dd( IConvCorrManager task, double[] y, int ystride, int yoffset, double[] z, int zstride, int zoffset )
      { ConvCorr( task, true, BoundX( task ), At( y, ystride, yoffset ), Into( z, zstride, zoffset ) ); }
      public IConvCorrManager NewCorrTask1d( CorrelationMode mode, int xshape, int yshape, int zshape )
      { return new ConvCorrTask( xshape, yshape, zshape, null ); }
      public void ExecuteCorrTask1Dd( IConvCorrManager task, double[] x, int xstride, int xoffset, double[] y, int ystride, int yoffset, double[] z, int zstride, int zoffset )
      { ConvCorr( task, true, At( x, xstride, xoffset ), At( y, ystride, yoffset ), Into( z, zstride, zoffset ) ); }

      public IConvCorrManager NewCorrTaskX1s( CorrelationMode mode, int xshape, int yshape, int zshape, float[] x, int xstride, int xoffset )
      { return new ConvCorrTask( xshape, yshape, zshape, At( x, xstride, xoffset ) ); }
      public void ExecuteCorrTaskX1Ds( IConvCorrManager task, float[] y, int ystride, int yoffset, float[] z, int zstride, int zoffset )
      { ConvCorr( task, true, BoundX( task ), At( y, ystride, yoffset ), Into( z, zstride, zoffset ) ); }
      public IConvCorrManager NewCorrTask1s( CorrelationMode mode, int xshape, int yshape, int zshape )
      { return new ConvCorrTask( xshape, yshape, zshape, null ); }
      public void ExecuteCorrTask1Ds( IConvCorrManager task, float[] x, int xstride, int xoffset, float[] y, int ystride, int yoffset, float[] z, int zstride, int zoffset )
      { ConvCorr( task, true, At( x, xstride, xoffset ), At( y, ystride, yoffset ), Into( z, zstride, zoffset ) ); }

      public IConvCorrManager NewCorrTaskX1z( CorrelationMode mode, int xshape, int yshape, int zshape, DoubleComplex[] x, int xstride, int xoffset )
      { return new ConvCorrTask( xshape, yshape, zshape, At( x, xstride, xoffset ) ); }
      public void ExecuteCorrTaskX1Dz( IConvCorrManager task, DoubleComplex[] y, int ystride, int yoffset, DoubleComplex[] z, int zstride, int zoffset )
      { ConvCorr( task, true, BoundX( task ), At( y, ystride, yoffset ), Into( z, zstride, zoffset ) ); }
      public IConvCorrManager NewCorrTask1z( CorrelationMode mode, int xshape, int yshape, int zshape )
      { return new ConvCorrTask( xshape, yshape, zshape, null ); }
      public void ExecuteCorrTask1Dz( IConvCorrManager task, DoubleComplex[] x, int xstride, int xoffset, DoubleComplex[] y, int ystride, int yoffset, DoubleComplex[] z, int zstride, int zoffset )
      { ConvCorr( task, true, At( x, xstride, xoffset ), At( y, ystride, yoffset ), Into( z, zstride, zoffset ) ); }

      public IConvCorrManager NewCorrTaskX1c( CorrelationMode mode, int xshape, int yshape, int zshape, FloatComplex[] x, int xstride, int xoffset )
      { return new ConvCorrTask( xshape, yshape, zshape, At( x, xstride, xoffset ) ); }
      public void ExecuteCorrTaskX1Dc( IConvCorrManager task, FloatComplex[] y, int ystride, int yoffset, FloatComplex[] z, int zstride, int zoffset )
      { ConvCorr( task, true, BoundX( task ), At( y, ystride, yoffset ), Into( z, zstride, zoffset ) ); }
      public IConvCorrManager NewCorrTask1c( CorrelationMode mode, int xshape, int yshape, int zshape )
      { return new ConvCorrTask( xshape, yshape, zshape, null ); }
      public void ExecuteCorrTask1Dc( IConvCorrManager task, FloatComplex[] x, int xstride, int xoffset, FloatComplex[] y, int ystride, int yoffset, FloatComplex[] z, int zstride, int zoffset )
      { ConvCorr( task, true, At( x, xstride, xoffset ), At( y, ystride, yoffset ), Into( z, zstride, zoffset ) ); }

      /// <summary>
      /// Returns 0 with nothing to release, because the task holds only managed shapes and
      /// delegates.
      /// </summary>
      public int CorrDeleteTask( IConvCorrManager task ) { return 0; }
    }
  }
}
