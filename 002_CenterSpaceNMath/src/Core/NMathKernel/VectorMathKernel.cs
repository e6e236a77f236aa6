/*
 * Applies absolute value, cosine, exponential and logarithm element by element, reading n values
 * from one array and writing n results to another. Each overload hands its arrays, offsets,
 * strides and a scalar function to Kernel.Map1. The real forms compute in double through Math and
 * cast back to float for the float arrays. The complex forms fix both strides at 1. Abs is the one
 * pair whose output array is real.
 */
using System;

namespace CenterSpace.NMath.Core
{
  public static partial class NMathKernel
  {
    /// <summary>
    /// Element functions over whole arrays (vector math). The real forms take a stride and an
    /// offset per array; the complex forms take offsets only and walk contiguous elements. The
    /// complex functions are NMathFunctions' own scalar ones.
    /// </summary>
    public static partial class VectorMathKernel
    {
      /// <summary>
      /// The literal 1 supplies the stride that the complex overloads do not accept. Map1 takes
      /// each operand as array, offset, stride.
      /// </summary>
      public static void Abs( int n, int offx, FloatComplex[] x, int offy, float[] y ) { Kernel.Map1( n, x, offx, 1, y, offy, 1, NMathFunctions.Abs ); }
      public static void Abs( int n, int offx, DoubleComplex[] x, int offy, double[] y ) { Kernel.Map1( n, x, offx, 1, y, offy, 1, NMathFunctions.Abs ); }
      /// <summary>
      /// The public parameter order is stride then offset, but Map1 wants offset then stride. So
      /// incx and offx swap places here, and so do incy and offy.
      /// </summary>
      public static void Cos( int n, int incx, int offx, float[] x, int incy, int offy, float[] y ) { Kernel.Map1( n, x, offx, incx, y, offy, incy, a => (float)Math.Cos( a ) ); }
      public static void Cos( int n, int incx, int offx, double[] x, int incy, int offy, double[] y ) { Kernel.Map1( n, x, offx, incx, y, offy, incy, a => Math.Cos( a ) ); }
      /// <summary>
      /// The result goes through float, so any input above about 88.72 gives a double beyond float
      /// range, which casts to positive infinity.
      /// </summary>
      public static void Exp( int n, int incx, int offx, float[] x, int incy, int offy, float[] y ) { Kernel.Map1( n, x, offx, incx, y, offy, incy, a => (float)Math.Exp( a ) ); }
      public static void Exp( int n, int incx, int offx, double[] x, int incy, int offy, double[] y ) { Kernel.Map1( n, x, offx, incx, y, offy, incy, a => Math.Exp( a ) ); }
      public static void Cos( int n, int offx, FloatComplex[] x, int offy, FloatComplex[] y ) { Kernel.Map1( n, x, offx, 1, y, offy, 1, NMathFunctions.Cos ); }
      public static void Cos( int n, int offx, DoubleComplex[] x, int offy, DoubleComplex[] y ) { Kernel.Map1( n, x, offx, 1, y, offy, 1, NMathFunctions.Cos ); }
      public static void Exp( int n, int offx, FloatComplex[] x, int offy, FloatComplex[] y ) { Kernel.Map1( n, x, offx, 1, y, offy, 1, NMathFunctions.Exp ); }
      public static void Exp( int n, int offx, DoubleComplex[] x, int offy, DoubleComplex[] y ) { Kernel.Map1( n, x, offx, 1, y, offy, 1, NMathFunctions.Exp ); }
      public static void Ln( int n, int offx, FloatComplex[] x, int offy, FloatComplex[] y ) { Kernel.Map1( n, x, offx, 1, y, offy, 1, NMathFunctions.Log ); }
      public static void Ln( int n, int offx, DoubleComplex[] x, int offy, DoubleComplex[] y ) { Kernel.Map1( n, x, offx, 1, y, offy, 1, NMathFunctions.Log ); }
    }
  }
}
