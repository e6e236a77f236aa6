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
      public static void Abs( int n, int offx, FloatComplex[] x, int offy, float[] y )
      {
        for( int i = 0; i < n; i++ )
          y[ offy + i ] = NMathFunctions.Abs( x[ offx + i ] );
      }

      public static void Abs( int n, int offx, DoubleComplex[] x, int offy, double[] y )
      {
        for( int i = 0; i < n; i++ )
          y[ offy + i ] = NMathFunctions.Abs( x[ offx + i ] );
      }

      public static void Cos( int n, int incx, int offx, float[] x, int incy, int offy, float[] y )
      {
        for( int i = 0; i < n; i++ )
          y[ offy + i * incy ] = (float)Math.Cos( x[ offx + i * incx ] );
      }

      public static void Cos( int n, int incx, int offx, double[] x, int incy, int offy, double[] y )
      {
        for( int i = 0; i < n; i++ )
          y[ offy + i * incy ] = Math.Cos( x[ offx + i * incx ] );
      }

      public static void Exp( int n, int incx, int offx, float[] x, int incy, int offy, float[] y )
      {
        for( int i = 0; i < n; i++ )
          y[ offy + i * incy ] = (float)Math.Exp( x[ offx + i * incx ] );
      }

      public static void Exp( int n, int incx, int offx, double[] x, int incy, int offy, double[] y )
      {
        for( int i = 0; i < n; i++ )
          y[ offy + i * incy ] = Math.Exp( x[ offx + i * incx ] );
      }

      public static void Cos( int n, int offx, FloatComplex[] x, int offy, FloatComplex[] y ) { Apply( n, offx, x, offy, y, NMathFunctions.Cos ); }
      public static void Cos( int n, int offx, DoubleComplex[] x, int offy, DoubleComplex[] y ) { Apply( n, offx, x, offy, y, NMathFunctions.Cos ); }
      public static void Exp( int n, int offx, FloatComplex[] x, int offy, FloatComplex[] y ) { Apply( n, offx, x, offy, y, NMathFunctions.Exp ); }
      public static void Exp( int n, int offx, DoubleComplex[] x, int offy, DoubleComplex[] y ) { Apply( n, offx, x, offy, y, NMathFunctions.Exp ); }
      public static void Ln( int n, int offx, FloatComplex[] x, int offy, FloatComplex[] y ) { Apply( n, offx, x, offy, y, NMathFunctions.Log ); }
      public static void Ln( int n, int offx, DoubleComplex[] x, int offy, DoubleComplex[] y ) { Apply( n, offx, x, offy, y, NMathFunctions.Log ); }

      private static void Apply<T>( int n, int offx, T[] x, int offy, T[] y, Func<T, T> f )
      {
        for( int i = 0; i < n; i++ )
          y[ offy + i ] = f( x[ offx + i ] );
      }
    }
  }
}
