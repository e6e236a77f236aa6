using System;
using System.Diagnostics.CodeAnalysis;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Convolution and correlation task support.
  /// </summary>
  public interface IConvCorrManager
  {
    /// <summary>
    /// Gets the task descriptor.
    /// </summary>
    System.IntPtr TaskDescriptor { get; }

    /// <summary>
    /// Gets the length of x vector or number of columns in the x matrix.
    /// </summary>
    int XShape { get; }

    /// <summary>
    /// Gets the length of y vector or number of columns in the y matrix.
    /// </summary>
    int YShape { get; }

    /// <summary>
    /// Gets the length of z vector or number of columns in the z matrix.
    /// </summary>
    int ZShape { get; }
  }

  /// <summary>
  /// Convolution computation support.
  /// </summary>
  public interface IConvolutionKernel
  {
    /// <summary>
    /// X variants fix x when the task is created, so each execute call passes only y and z. The
    /// same task can be reused for many y inputs.
    /// </summary>
    IConvCorrManager NewConvTaskX1d( ConvolutionMode mode,
      int xshape, int yshape, int zshape, Double[] x, int xstride, int xoffset );

    void ExecuteX1DConvTask( IConvCorrManager task, Double[] y, int ystride, int yoffset,
      Double[] z, int zstride, int zoffset );

    /// <summary>
    /// Non-X variants take x at execute time. xshape, yshape and zshape are the lengths reported
    /// later by the task.
    /// </summary>
    IConvCorrManager NewConvTask1d( ConvolutionMode mode, int xshape, int yshape, int zshape );

    void Execute1DConvTask( IConvCorrManager task, Double[] x, int xstride, int xoffset,
      Double[] y, int ystride, int yoffset, Double[] z, int zstride, int zoffset );

    /// <summary>
    /// The z, s and c suffixes select DoubleComplex, Single and FloatComplex data, matching the
    /// parameter types.
    /// </summary>
    IConvCorrManager NewConvTaskX1z( ConvolutionMode mode, int xshape, int yshape, int zshape,
      DoubleComplex[] x, int xstride, int xoffset );

    void ExecuteX1DConvTaskz( IConvCorrManager task,
      DoubleComplex[] y, int ystride, int yoffset,
      DoubleComplex[] z, int zstride, int zoffset );

    IConvCorrManager NewConvTask1z( ConvolutionMode mode, int xshape, int yshape, int zshape );

    void Execute1DConvTaskz( IConvCorrManager task, DoubleComplex[] x, int xstride, int xoffset,
      DoubleComplex[] y, int ystride, int yoffset, DoubleComplex[] z, int zstride, int zoffset );

    IConvCorrManager NewConvTaskX1s( ConvolutionMode mode, int xshape, int yshape, int zshape,
      Single[] x, int xstride, int xoffset );

    void sExecuteX1DConvTask( IConvCorrManager task, Single[] y, int ystride, int yoffset,
      Single[] z, int zstride, int zoffset );

    IConvCorrManager NewConvTask1s( ConvolutionMode mode, int xshape, int yshape, int zshape );

    void sExecute1DConvTask( IConvCorrManager task, Single[] x, int xstride, int xoffset,
      Single[] y, int ystride, int yoffset, Single[] z, int zstride, int zoffset );

    IConvCorrManager NewConvTaskX1c( ConvolutionMode mode, int xshape, int yshape, int zshape,
      FloatComplex[] x, int xstride, int xoffset );

    void sExecuteX1DConvTaskc( IConvCorrManager task,
      FloatComplex[] y, int ystride, int yoffset,
      FloatComplex[] z, int zstride, int zoffset );

    IConvCorrManager NewConvTask1c( ConvolutionMode mode, int xshape, int yshape, int zshape );

    void sExecute1DConvTaskc( IConvCorrManager task,
      FloatComplex[] x, int xstride, int xoffset,
      FloatComplex[] y, int ystride, int yoffset,
      FloatComplex[] z, int zstride, int zoffset );

    /// <summary>
    /// Releases the native task behind TaskDescriptor; the task must not be executed afterwards.
    /// The returned int is passed back unchanged.
    /// </summary>
    int ConvDeleteTask( IConvCorrManager task );

    /// <summary>
    /// Changes the precision setting of an existing task, so it must be called after the task is
    /// created.
    /// </summary>
    void SetPrecisionHigh( IConvCorrManager task );

    void SetPrecisionLow( IConvCorrManager task );
  }
}
