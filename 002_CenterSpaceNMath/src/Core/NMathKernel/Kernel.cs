/*
 * Implements a managed vector and matrix kernel over strided data blocks: element-wise arithmetic,
 * copies, BLAS level 1 reductions, matrix-vector and matrix-matrix products, random fills and
 * configuration entry points. The public overloads, one per element type, unwrap each data block
 * into its array and offset and pass these with the caller's strides to a few private generic
 * loops, which hold all of the index arithmetic. The general matrix products instead pack their
 * operands into compact column-major arrays, hand them to the MathNet.Numerics linear algebra
 * provider, and unpack the result into the destination's strides. The class keeps no fields, so
 * calls share no state and each one writes only into the blocks it is given. Random fills draw
 * from MathNet.Numerics distributions seeded per call.
 */
using System;

using MathNet.Numerics.Distributions;
using MathNet.Numerics.Providers.LinearAlgebra;
using MathNet.Numerics.Random;

using Complex = System.Numerics.Complex;
using Complex32 = MathNet.Numerics.Complex32;

namespace CenterSpace.NMath.Core
{
  public static partial class NMathKernel
  {
    /// <summary>
    /// The vector and matrix core: element-wise arithmetic, copies, BLAS level 1 reductions,
    /// products and statistics over strided data blocks. Element i of a vector (n, x, incx) is
    /// x.Data[x.Offset + i * incx]; element (i, j) of a matrix (A, rowStride, colStride) is
    /// A.Data[A.Offset + i * rowStride + j * colStride]. Strides may be negative.
    /// </summary>
    public static partial class Kernel
    {
      #region Generic loops

      // z[i] = f( x[i], y[i] ). z may be x or y.
      private static void Map<T>( int n, T[] x, int xo, int incx, T[] y, int yo, int incy,
        T[] z, int zo, int incz, Func<T, T, T> f )
      {
        // Each pass reads x[i] and y[i] before it writes z[i], so z can be x or y when it uses the
        // same offset and stride. For n <= 0 the loop does nothing. A negative stride walks
        // backward from the offset: xo = 2, incx = -1, n = 3 visits x[2], x[1], x[0].
        for( int i = 0; i < n; i++ )
          z[ zo + i * incz ] = f( x[ xo + i * incx ], y[ yo + i * incy ] );
      }

      // y[i] = f( x[i] ). y may be x.
      internal static void Map1<T, U>( int n, T[] x, int xo, int incx, U[] y, int yo, int incy, Func<T, U> f )
      {
        // T and U may differ, so f can convert as well as transform. The destination index is
        // computed afresh as yo + i * incy, so y = x is an in-place update only when the offsets
        // and strides match.
        for( int i = 0; i < n; i++ )
          y[ yo + i * incy ] = f( x[ xo + i * incx ] );
      }

      // The m x n matrix forms, one column at a time.
      private static void MatMap<T>( int m, int n, T[] a, int ao, int ars, int acs, T[] b, int bo, int brs, int bcs,
        T[] c, int co, int crs, int ccs, Func<T, T, T> f )
      {
        // Column j of each matrix starts at its offset plus j times its column stride, and Map
        // steps down that column by the row stride. For example, ao = 0, ars = 1, acs = 4 puts
        // column 2 at index 8 and element (3, 2) at index 11.
        for( int j = 0; j < n; j++ )
          Map( m, a, ao + j * acs, ars, b, bo + j * bcs, brs, c, co + j * ccs, crs, f );
      }

      /// <summary>
      /// The one-input matrix form, with b as the destination: b(i, j) = f( a(i, j) ), filled
      /// column by column exactly as MatMap does.
      /// </summary>
      private static void MatMap1<T>( int m, int n, T[] a, int ao, int ars, int acs, T[] b, int bo, int brs, int bcs,
        Func<T, T> f )
      {
        for( int j = 0; j < n; j++ )
          Map1( m, a, ao + j * acs, ars, b, bo + j * bcs, brs, f );
      }

      /// <summary>
      /// Threads an accumulator from left to right through the strided elements, so for n &lt;= 0
      /// the result is the seed itself. U may be wider than T, which the reductions below use to
      /// sum float data in double.
      /// </summary>
      private static U Fold<T, U>( int n, T[] x, int xo, int incx, U seed, Func<U, T, U> f )
      {
        U s = seed;
        for( int i = 0; i < n; i++ )
          s = f( s, x[ xo + i * incx ] );
        return s;
      }

      /// <summary>
      /// Like Fold, but consumes x[i] and y[i] together. For n = 2 the result is f( f( seed, x0, y0
      /// ), x1, y1 ).
      /// </summary>
      private static U Fold2<T, U>( int n, T[] x, int xo, int incx, T[] y, int yo, int incy, U seed, Func<U, T, T, U> f )
      {
        U s = seed;
        for( int i = 0; i < n; i++ )
          s = f( s, x[ xo + i * incx ], y[ yo + i * incy ] );
        return s;
      }

      // The index of the last element with the largest (max) or smallest measure. Elements whose
      // measure is NaN are passed over; -1 means no element was left (n == 0 or all NaN).
      private static int Best<T>( int n, T[] x, int xo, int incx, Func<T, double> measure, bool max )
      {
        // -1 means no element has been taken yet. bestValue is only compared once best >= 0, so
        // its starting zero never decides the outcome.
        int best = -1;
        double bestValue = 0;
        for( int i = 0; i < n; i++ )
        {
          // The measure maps each element to a double, so real and complex inputs compare on one
          // scale. The amax, amin and L2 entry points differ only in this measure and in the max
          // flag.
          double v = measure( x[ xo + i * incx ] );
          if( double.IsNaN( v ) )
            continue;
          // With >= and <=, a later element that ties replaces the earlier one. Measures 3, 5, 5
          // with max give index 2, and 2, 1, 1 with min also give 2. The result counts elements
          // from the offset, not array positions.
          if( best < 0 || ( max ? v >= bestValue : v <= bestValue ) )
          {
            best = i;
            bestValue = v;
          }
        }
        return best;
      }

      // y += A x for an m x n matrix A.
      private static void Gemv<T>( int m, int n, T[] a, int ao, int ars, int acs, T[] x, int xo, int incx,
        T[] y, int yo, int incy, Func<T, T, T, T> madd )
      {
        for( int i = 0; i < m; i++ )
        {
          // Each output row starts from the current y[i], which makes this y += A x rather than y
          // = A x. Row i of A is walked with the column stride acs. With m = 0 nothing is touched,
          // and with n = 0 each y[i] is written back unchanged.
          T s = y[ yo + i * incy ];
          for( int j = 0; j < n; j++ )
            s = madd( s, a[ ao + i * ars + j * acs ], x[ xo + j * incx ] );
          y[ yo + i * incy ] = s;
        }
      }

      #endregion Generic loops

      #region Element-wise arithmetic

      /// <summary>
      /// The Bin overloads only unwrap each block into its array and offset, so the generic loops
      /// run on plain arrays. The block offset becomes element 0 for every stride.
      /// </summary>
      private static void Bin( int n, FloatDataBlock x, int incx, FloatDataBlock y, int incy, FloatDataBlock z, int incz, Func<float, float, float> f )
      { Map( n, x.Data, x.Offset, incx, y.Data, y.Offset, incy, z.Data, z.Offset, incz, f ); }
      private static void Bin( int n, DoubleDataBlock x, int incx, DoubleDataBlock y, int incy, DoubleDataBlock z, int incz, Func<double, double, double> f )
      { Map( n, x.Data, x.Offset, incx, y.Data, y.Offset, incy, z.Data, z.Offset, incz, f ); }
      private static void Bin( int n, FloatComplexDataBlock x, int incx, FloatComplexDataBlock y, int incy, FloatComplexDataBlock z, int incz, Func<FloatComplex, FloatComplex, FloatComplex> f )
      { Map( n, x.Data, x.Offset, incx, y.Data, y.Offset, incy, z.Data, z.Offset, incz, f ); }
      private static void Bin( int n, DoubleComplexDataBlock x, int incx, DoubleComplexDataBlock y, int incy, DoubleComplexDataBlock z, int incz, Func<DoubleComplex, DoubleComplex, DoubleComplex> f )
      { Map( n, x.Data, x.Offset, incx, y.Data, y.Offset, incy, z.Data, z.Offset, incz, f ); }

      /// <summary>
      /// The matrix Bin forms do the same for MatMap, passing each block's offset together with its
      /// row and column strides.
      /// </summary>
      private static void Bin( int m, int n, FloatDataBlock a, int ars, int acs, FloatDataBlock b, int brs, int bcs, FloatDataBlock c, int crs, int ccs, Func<float, float, float> f )
      { MatMap( m, n, a.Data, a.Offset, ars, acs, b.Data, b.Offset, brs, bcs, c.Data, c.Offset, crs, ccs, f ); }
      private static void Bin( int m, int n, DoubleDataBlock a, int ars, int acs, DoubleDataBlock b, int brs, int bcs, DoubleDataBlock c, int crs, int ccs, Func<double, double, double> f )
      { MatMap( m, n, a.Data, a.Offset, ars, acs, b.Data, b.Offset, brs, bcs, c.Data, c.Offset, crs, ccs, f ); }
      private static void Bin( int m, int n, FloatComplexDataBlock a, int ars, int acs, FloatComplexDataBlock b, int brs, int bcs, FloatComplexDataBlock c, int crs, int ccs, Func<FloatComplex, FloatComplex, FloatComplex> f )
      { MatMap( m, n, a.Data, a.Offset, ars, acs, b.Data, b.Offset, brs, bcs, c.Data, c.Offset, crs, ccs, f ); }
      private static void Bin( int m, int n, DoubleComplexDataBlock a, int ars, int acs, DoubleComplexDataBlock b, int brs, int bcs, DoubleComplexDataBlock c, int crs, int ccs, Func<DoubleComplex, DoubleComplex, DoubleComplex> f )
      { MatMap( m, n, a.Data, a.Offset, ars, acs, b.Data, b.Offset, brs, bcs, c.Data, c.Offset, crs, ccs, f ); }

      // Add: the two-operand forms add x into y (y += x); the three-operand forms set z = x + y.
      public static void Add( int n, FloatDataBlock x, int incx, FloatDataBlock y, int incy ) { Bin( n, x, incx, y, incy, y, incy, ( a, b ) => a + b ); }
      public static void Add( int n, DoubleDataBlock x, int incx, DoubleDataBlock y, int incy ) { Bin( n, x, incx, y, incy, y, incy, ( a, b ) => a + b ); }
      public static void Add( int n, FloatComplexDataBlock x, int incx, FloatComplexDataBlock y, int incy ) { Bin( n, x, incx, y, incy, y, incy, ( a, b ) => a + b ); }
      public static void Add( int n, DoubleComplexDataBlock x, int incx, DoubleComplexDataBlock y, int incy ) { Bin( n, x, incx, y, incy, y, incy, ( a, b ) => a + b ); }
      public static void Add( int n, FloatDataBlock x, int incx, FloatDataBlock y, int incy, FloatDataBlock z, int incz ) { Bin( n, x, incx, y, incy, z, incz, ( a, b ) => a + b ); }
      public static void Add( int n, DoubleDataBlock x, int incx, DoubleDataBlock y, int incy, DoubleDataBlock z, int incz ) { Bin( n, x, incx, y, incy, z, incz, ( a, b ) => a + b ); }
      public static void Add( int n, FloatComplexDataBlock x, int incx, FloatComplexDataBlock y, int incy, FloatComplexDataBlock z, int incz ) { Bin( n, x, incx, y, incy, z, incz, ( a, b ) => a + b ); }
      public static void Add( int n, DoubleComplexDataBlock x, int incx, DoubleComplexDataBlock y, int incy, DoubleComplexDataBlock z, int incz ) { Bin( n, x, incx, y, incy, z, incz, ( a, b ) => a + b ); }
      /// <summary>
      /// This matrix form writes into b with b's own strides, so it computes b += a.
      /// </summary>
      public static void Add( int m, int n, FloatComplexDataBlock a, int ars, int acs, FloatComplexDataBlock b, int brs, int bcs ) { Bin( m, n, a, ars, acs, b, brs, bcs, b, brs, bcs, ( p, q ) => p + q ); }
      /// <summary>
      /// c = a + b element by element. c may share storage with a or b when its strides match
      /// theirs.
      /// </summary>
      public static void Add( int m, int n, FloatDataBlock a, int ars, int acs, FloatDataBlock b, int brs, int bcs, FloatDataBlock c, int crs, int ccs ) { Bin( m, n, a, ars, acs, b, brs, bcs, c, crs, ccs, ( p, q ) => p + q ); }
      public static void Add( int m, int n, DoubleDataBlock a, int ars, int acs, DoubleDataBlock b, int brs, int bcs, DoubleDataBlock c, int crs, int ccs ) { Bin( m, n, a, ars, acs, b, brs, bcs, c, crs, ccs, ( p, q ) => p + q ); }
      public static void Add( int m, int n, FloatComplexDataBlock a, int ars, int acs, FloatComplexDataBlock b, int brs, int bcs, FloatComplexDataBlock c, int crs, int ccs ) { Bin( m, n, a, ars, acs, b, brs, bcs, c, crs, ccs, ( p, q ) => p + q ); }
      public static void Add( int m, int n, DoubleComplexDataBlock a, int ars, int acs, DoubleComplexDataBlock b, int brs, int bcs, DoubleComplexDataBlock c, int crs, int ccs ) { Bin( m, n, a, ars, acs, b, brs, bcs, c, crs, ccs, ( p, q ) => p + q ); }

      // Subtract: the two-operand forms subtract y from x (x -= y); the three-operand forms set z = x - y.
      public static void Subtract( int n, FloatDataBlock x, int incx, FloatDataBlock y, int incy ) { Bin( n, x, incx, y, incy, x, incx, ( a, b ) => a - b ); }
      public static void Subtract( int n, DoubleDataBlock x, int incx, DoubleDataBlock y, int incy ) { Bin( n, x, incx, y, incy, x, incx, ( a, b ) => a - b ); }
      public static void Subtract( int n, FloatComplexDataBlock x, int incx, FloatComplexDataBlock y, int incy ) { Bin( n, x, incx, y, incy, x, incx, ( a, b ) => a - b ); }
      public static void Subtract( int n, DoubleComplexDataBlock x, int incx, DoubleComplexDataBlock y, int incy ) { Bin( n, x, incx, y, incy, x, incx, ( a, b ) => a - b ); }
      public static void Subtract( int n, FloatDataBlock x, int incx, FloatDataBlock y, int incy, FloatDataBlock z, int incz ) { Bin( n, x, incx, y, incy, z, incz, ( a, b ) => a - b ); }
      public static void Subtract( int n, DoubleDataBlock x, int incx, DoubleDataBlock y, int incy, DoubleDataBlock z, int incz ) { Bin( n, x, incx, y, incy, z, incz, ( a, b ) => a - b ); }
      public static void Subtract( int n, FloatComplexDataBlock x, int incx, FloatComplexDataBlock y, int incy, FloatComplexDataBlock z, int incz ) { Bin( n, x, incx, y, incy, z, incz, ( a, b ) => a - b ); }
      public static void Subtract( int n, DoubleComplexDataBlock x, int incx, DoubleComplexDataBlock y, int incy, DoubleComplexDataBlock z, int incz ) { Bin( n, x, incx, y, incy, z, incz, ( a, b ) => a - b ); }
      /// <summary>
      /// This matrix form writes back through a's block and strides, so it computes a -= b.
      /// </summary>
      public static void Subtract( int m, int n, FloatComplexDataBlock a, int ars, int acs, FloatComplexDataBlock b, int brs, int bcs ) { Bin( m, n, a, ars, acs, b, brs, bcs, a, ars, acs, ( p, q ) => p - q ); }
      public static void Subtract( int m, int n, DoubleDataBlock a, int ars, int acs, DoubleDataBlock b, int brs, int bcs, DoubleDataBlock c, int crs, int ccs ) { Bin( m, n, a, ars, acs, b, brs, bcs, c, crs, ccs, ( p, q ) => p - q ); }
      public static void Subtract( int m, int n, FloatComplexDataBlock a, int ars, int acs, FloatComplexDataBlock b, int brs, int bcs, FloatComplexDataBlock c, int crs, int ccs ) { Bin( m, n, a, ars, acs, b, brs, bcs, c, crs, ccs, ( p, q ) => p - q ); }

      // Multiply: z = x * y element by element, or y = s * x for a scalar s.
      public static void Multiply( int n, FloatDataBlock x, int incx, FloatDataBlock y, int incy, FloatDataBlock z, int incz ) { Bin( n, x, incx, y, incy, z, incz, ( a, b ) => a * b ); }
      public static void Multiply( int n, DoubleDataBlock x, int incx, DoubleDataBlock y, int incy, DoubleDataBlock z, int incz ) { Bin( n, x, incx, y, incy, z, incz, ( a, b ) => a * b ); }
      public static void Multiply( int n, FloatComplexDataBlock x, int incx, FloatComplexDataBlock y, int incy, FloatComplexDataBlock z, int incz ) { Bin( n, x, incx, y, incy, z, incz, ( a, b ) => a * b ); }
      public static void Multiply( int n, DoubleComplexDataBlock x, int incx, DoubleComplexDataBlock y, int incy, DoubleComplexDataBlock z, int incz ) { Bin( n, x, incx, y, incy, z, incz, ( a, b ) => a * b ); }
      public static void Multiply( int m, int n, DoubleDataBlock a, int ars, int acs, DoubleDataBlock b, int brs, int bcs, DoubleDataBlock c, int crs, int ccs ) { Bin( m, n, a, ars, acs, b, brs, bcs, c, crs, ccs, ( p, q ) => p * q ); }
      public static void Multiply( int m, int n, FloatComplexDataBlock a, int ars, int acs, FloatComplexDataBlock b, int brs, int bcs, FloatComplexDataBlock c, int crs, int ccs ) { Bin( m, n, a, ars, acs, b, brs, bcs, c, crs, ccs, ( p, q ) => p * q ); }
      /// <summary>
      /// The scalar is captured by the lambda and applied as s * a, which keeps s on the left for
      /// the complex forms. y may be x for an in-place scale.
      /// </summary>
      public static void Multiply( int n, float s, FloatDataBlock x, int incx, FloatDataBlock y, int incy ) { Map1( n, x.Data, x.Offset, incx, y.Data, y.Offset, incy, a => s * a ); }
      public static void Multiply( int n, double s, DoubleDataBlock x, int incx, DoubleDataBlock y, int incy ) { Map1( n, x.Data, x.Offset, incx, y.Data, y.Offset, incy, a => s * a ); }
      public static void Multiply( int n, FloatComplex s, FloatComplexDataBlock x, int incx, FloatComplexDataBlock y, int incy ) { Map1( n, x.Data, x.Offset, incx, y.Data, y.Offset, incy, a => s * a ); }
      public static void Multiply( int n, DoubleComplex s, DoubleComplexDataBlock x, int incx, DoubleComplexDataBlock y, int incy ) { Map1( n, x.Data, x.Offset, incx, y.Data, y.Offset, incy, a => s * a ); }

      // Divide: the two-operand forms divide x by y (x /= y); the three-operand forms set z = x / y.
      public static void Divide( int n, FloatDataBlock x, int incx, FloatDataBlock y, int incy ) { Bin( n, x, incx, y, incy, x, incx, ( a, b ) => a / b ); }
      /// <summary>
      /// Division follows IEEE rules for float and double, so a zero divisor gives an infinity or
      /// NaN and no exception.
      /// </summary>
      public static void Divide( int n, DoubleDataBlock x, int incx, DoubleDataBlock y, int incy ) { Bin( n, x, incx, y, incy, x, incx, ( a, b ) => a / b ); }
      public static void Divide( int n, FloatComplexDataBlock x, int incx, FloatComplexDataBlock y, int incy ) { Bin( n, x, incx, y, incy, x, incx, ( a, b ) => a / b ); }
      public static void Divide( int n, DoubleComplexDataBlock x, int incx, DoubleComplexDataBlock y, int incy ) { Bin( n, x, incx, y, incy, x, incx, ( a, b ) => a / b ); }
      public static void Divide( int n, FloatDataBlock x, int incx, FloatDataBlock y, int incy, FloatDataBlock z, int incz ) { Bin( n, x, incx, y, incy, z, incz, ( a, b ) => a / b ); }
      public static void Divide( int n, DoubleDataBlock x, int incx, DoubleDataBlock y, int incy, DoubleDataBlock z, int incz ) { Bin( n, x, incx, y, incy, z, incz, ( a, b ) => a / b ); }
      public static void Divide( int n, FloatComplexDataBlock x, int incx, FloatComplexDataBlock y, int incy, FloatComplexDataBlock z, int incz ) { Bin( n, x, incx, y, incy, z, incz, ( a, b ) => a / b ); }
      public static void Divide( int n, DoubleComplexDataBlock x, int incx, DoubleComplexDataBlock y, int incy, DoubleComplexDataBlock z, int incz ) { Bin( n, x, incx, y, incy, z, incz, ( a, b ) => a / b ); }
      /// <summary>
      /// Element-wise a /= b, with each result written back through a's own strides.
      /// </summary>
      public static void Divide( int m, int n, FloatComplexDataBlock a, int ars, int acs, FloatComplexDataBlock b, int brs, int bcs ) { Bin( m, n, a, ars, acs, b, brs, bcs, a, ars, acs, ( p, q ) => p / q ); }
      public static void Divide( int m, int n, FloatComplexDataBlock a, int ars, int acs, FloatComplexDataBlock b, int brs, int bcs, FloatComplexDataBlock c, int crs, int ccs ) { Bin( m, n, a, ars, acs, b, brs, bcs, c, crs, ccs, ( p, q ) => p / q ); }

      // Negate: y = -x.
      public static void Negate( int n, FloatDataBlock x, int incx, FloatDataBlock y, int incy ) { Map1( n, x.Data, x.Offset, incx, y.Data, y.Offset, incy, a => -a ); }
      /// <summary>
      /// y may be x for in-place negation, since each element is read before it is written.
      /// </summary>
      public static void Negate( int n, DoubleDataBlock x, int incx, DoubleDataBlock y, int incy ) { Map1( n, x.Data, x.Offset, incx, y.Data, y.Offset, incy, a => -a ); }
      public static void Negate( int n, FloatComplexDataBlock x, int incx, FloatComplexDataBlock y, int incy ) { Map1( n, x.Data, x.Offset, incx, y.Data, y.Offset, incy, a => -a ); }
      public static void Negate( int n, DoubleComplexDataBlock x, int incx, DoubleComplexDataBlock y, int incy ) { Map1( n, x.Data, x.Offset, incx, y.Data, y.Offset, incy, a => -a ); }

      // Increment and Decrement add or subtract one in place.
      public static void Increment( int n, FloatDataBlock x, int incx ) { Map1( n, x.Data, x.Offset, incx, x.Data, x.Offset, incx, a => a + 1 ); }
      public static void Increment( int n, DoubleDataBlock x, int incx ) { Map1( n, x.Data, x.Offset, incx, x.Data, x.Offset, incx, a => a + 1 ); }
      public static void Decrement( int n, FloatDataBlock x, int incx ) { Map1( n, x.Data, x.Offset, incx, x.Data, x.Offset, incx, a => a - 1 ); }
      public static void Decrement( int n, DoubleDataBlock x, int incx ) { Map1( n, x.Data, x.Offset, incx, x.Data, x.Offset, incx, a => a - 1 ); }

      // Scale: x *= s in place; the matrix forms scale A in place or set B = s * A.
      public static void Scale( int n, float s, FloatDataBlock x, int incx ) { Map1( n, x.Data, x.Offset, incx, x.Data, x.Offset, incx, a => s * a ); }
      public static void Scale( int n, double s, DoubleDataBlock x, int incx ) { Map1( n, x.Data, x.Offset, incx, x.Data, x.Offset, incx, a => s * a ); }
      /// <summary>
      /// This overload scales A in place by passing a's block and strides as both source and
      /// destination.
      /// </summary>
      public static void Scale( int m, int n, FloatComplex s, FloatComplexDataBlock a, int rs, int cs ) { MatMap1( m, n, a.Data, a.Offset, rs, cs, a.Data, a.Offset, rs, cs, p => s * p ); }
      /// <summary>
      /// These forms set b = s * a. b may be the same block as a when the strides agree.
      /// </summary>
      public static void Scale( int m, int n, float s, FloatDataBlock a, int ars, int acs, FloatDataBlock b, int brs, int bcs ) { MatMap1( m, n, a.Data, a.Offset, ars, acs, b.Data, b.Offset, brs, bcs, p => s * p ); }
      public static void Scale( int m, int n, double s, DoubleDataBlock a, int ars, int acs, DoubleDataBlock b, int brs, int bcs ) { MatMap1( m, n, a.Data, a.Offset, ars, acs, b.Data, b.Offset, brs, bcs, p => s * p ); }
      public static void Scale( int m, int n, FloatComplex s, FloatComplexDataBlock a, int ars, int acs, FloatComplexDataBlock b, int brs, int bcs ) { MatMap1( m, n, a.Data, a.Offset, ars, acs, b.Data, b.Offset, brs, bcs, p => s * p ); }
      public static void Scale( int m, int n, DoubleComplex s, DoubleComplexDataBlock a, int ars, int acs, DoubleComplexDataBlock b, int brs, int bcs ) { MatMap1( m, n, a.Data, a.Offset, ars, acs, b.Data, b.Offset, brs, bcs, p => s * p ); }

      #endregion Element-wise arithmetic

      #region Copies

      // copy: y = x. The seven-argument forms take offsets counted from each block's own offset.
      public static void copy( int n, FloatDataBlock x, int incx, FloatDataBlock y, int incy ) { copy( n, x, 0, incx, y, 0, incy ); }
      /// <summary>
      /// The five-argument forms forward with zero extra offsets, so each copy starts at the
      /// block's own offset.
      /// </summary>
      public static void copy( int n, DoubleDataBlock x, int incx, DoubleDataBlock y, int incy ) { copy( n, x, 0, incx, y, 0, incy ); }
      public static void copy( int n, FloatComplexDataBlock x, int incx, FloatComplexDataBlock y, int incy ) { copy( n, x, 0, incx, y, 0, incy ); }
      public static void copy( int n, DoubleComplexDataBlock x, int incx, DoubleComplexDataBlock y, int incy ) { copy( n, x, 0, incx, y, 0, incy ); }
      /// <summary>
      /// Example: x.Offset = 4, xoff = 6, incx = 2 reads x.Data[10], x.Data[12], and so on. The
      /// identity function makes Map1 a plain strided copy.
      /// </summary>
      public static void copy( int n, FloatDataBlock x, int xoff, int incx, FloatDataBlock y, int yoff, int incy ) { Map1( n, x.Data, x.Offset + xoff, incx, y.Data, y.Offset + yoff, incy, a => a ); }
      public static void copy( int n, DoubleDataBlock x, int xoff, int incx, DoubleDataBlock y, int yoff, int incy ) { Map1( n, x.Data, x.Offset + xoff, incx, y.Data, y.Offset + yoff, incy, a => a ); }
      public static void copy( int n, FloatComplexDataBlock x, int xoff, int incx, FloatComplexDataBlock y, int yoff, int incy ) { Map1( n, x.Data, x.Offset + xoff, incx, y.Data, y.Offset + yoff, incy, a => a ); }
      public static void copy( int n, DoubleComplexDataBlock x, int xoff, int incx, DoubleComplexDataBlock y, int yoff, int incy ) { Map1( n, x.Data, x.Offset + xoff, incx, y.Data, y.Offset + yoff, incy, a => a ); }

      // Copy2: B = A for m x n matrices; the twelve-argument forms add row and column offsets
      // (already multiplied by the strides) to each block's offset.
      public static void Copy2( int m, int n, FloatDataBlock a, int ars, int acs, FloatDataBlock b, int brs, int bcs ) { Copy2( m, n, a, 0, 0, ars, acs, b, 0, 0, brs, bcs ); }
      /// <summary>
      /// The eight-argument forms forward with all four row and column offsets set to zero.
      /// </summary>
      public static void Copy2( int m, int n, DoubleDataBlock a, int ars, int acs, DoubleDataBlock b, int brs, int bcs ) { Copy2( m, n, a, 0, 0, ars, acs, b, 0, 0, brs, bcs ); }
      public static void Copy2( int m, int n, FloatComplexDataBlock a, int ars, int acs, FloatComplexDataBlock b, int brs, int bcs ) { Copy2( m, n, a, 0, 0, ars, acs, b, 0, 0, brs, bcs ); }
      public static void Copy2( int m, int n, DoubleComplexDataBlock a, int ars, int acs, DoubleComplexDataBlock b, int brs, int bcs ) { Copy2( m, n, a, 0, 0, ars, acs, b, 0, 0, brs, bcs ); }
      /// <summary>
      /// The row and column offsets are simply summed onto the block offset. To start at row 2,
      /// column 3 of a with ars = 1 and acs = 10, pass arowOff = 2 and acolOff = 30, which gives a
      /// start index of a.Offset + 32.
      /// </summary>
      public static void Copy2( int m, int n, FloatDataBlock a, int arowOff, int acolOff, int ars, int acs, FloatDataBlock b, int browOff, int bcolOff, int brs, int bcs )
      { MatMap1( m, n, a.Data, a.Offset + arowOff + acolOff, ars, acs, b.Data, b.Offset + browOff + bcolOff, brs, bcs, p => p ); }
      public static void Copy2( int m, int n, DoubleDataBlock a, int arowOff, int acolOff, int ars, int acs, DoubleDataBlock b, int browOff, int bcolOff, int brs, int bcs )
      { MatMap1( m, n, a.Data, a.Offset + arowOff + acolOff, ars, acs, b.Data, b.Offset + browOff + bcolOff, brs, bcs, p => p ); }
      public static void Copy2( int m, int n, FloatComplexDataBlock a, int arowOff, int acolOff, int ars, int acs, FloatComplexDataBlock b, int browOff, int bcolOff, int brs, int bcs )
      { MatMap1( m, n, a.Data, a.Offset + arowOff + acolOff, ars, acs, b.Data, b.Offset + browOff + bcolOff, brs, bcs, p => p ); }
      public static void Copy2( int m, int n, DoubleComplexDataBlock a, int arowOff, int acolOff, int ars, int acs, DoubleComplexDataBlock b, int browOff, int bcolOff, int brs, int bcs )
      { MatMap1( m, n, a.Data, a.Offset + arowOff + acolOff, ars, acs, b.Data, b.Offset + browOff + bcolOff, brs, bcs, p => p ); }

      #endregion Copies

      #region BLAS level 1 reductions

      /// <summary>
      /// Each product is formed and summed in double, and the sum is rounded to float only once at
      /// the end. For n &lt;= 0 the result is 0.
      /// </summary>
      public static float dot( int n, FloatDataBlock x, int incx, FloatDataBlock y, int incy ) { return (float)Fold2( n, x.Data, x.Offset, incx, y.Data, y.Offset, incy, 0.0, ( s, a, b ) => s + (double)a * b ); }
      public static double dot( int n, DoubleDataBlock x, int incx, DoubleDataBlock y, int incy ) { return Fold2( n, x.Data, x.Offset, incx, y.Data, y.Offset, incy, 0.0, ( s, a, b ) => s + a * b ); }
      /// <summary>
      /// FloatComplex elements are widened to DoubleComplex before multiplying, which matches the
      /// double accumulation of the real float form. Neither vector is conjugated here.
      /// </summary>
      public static FloatComplex dot( int n, FloatComplexDataBlock x, int incx, FloatComplexDataBlock y, int incy ) { return (FloatComplex)Fold2( n, x.Data, x.Offset, incx, y.Data, y.Offset, incy, DoubleComplex.Zero, ( s, a, b ) => s + (DoubleComplex)a * b ); }
      public static DoubleComplex dot( int n, DoubleComplexDataBlock x, int incx, DoubleComplexDataBlock y, int incy ) { return Fold2( n, x.Data, x.Offset, incx, y.Data, y.Offset, incy, DoubleComplex.Zero, ( s, a, b ) => s + a * b ); }

      // conjdot conjugates the first vector: sum of conj( x[i] ) * y[i].
      public static FloatComplex conjdot( int n, FloatComplexDataBlock x, int incx, FloatComplexDataBlock y, int incy ) { return (FloatComplex)Fold2( n, x.Data, x.Offset, incx, y.Data, y.Offset, incy, DoubleComplex.Zero, ( s, a, b ) => s + (DoubleComplex)a.Conj() * b ); }
      /// <summary>
      /// Example: x = [i] and y = [i] give conj( i ) * i = -i * i = 1, where dot would give i * i =
      /// -1.
      /// </summary>
      public static DoubleComplex conjdot( int n, DoubleComplexDataBlock x, int incx, DoubleComplexDataBlock y, int incy ) { return Fold2( n, x.Data, x.Offset, incx, y.Data, y.Offset, incy, DoubleComplex.Zero, ( s, a, b ) => s + a.Conj() * b ); }

      // asum: the sum of absolute values; for complex elements |re| + |im|.
      public static float asum( int n, FloatDataBlock x, int incx ) { return (float)Fold( n, x.Data, x.Offset, incx, 0.0, ( s, a ) => s + Math.Abs( a ) ); }
      /// <summary>
      /// Example for the complex forms below: the element 3 - 4i adds 3 + 4 = 7 to the sum.
      /// </summary>
      public static double asum( int n, DoubleDataBlock x, int incx ) { return Fold( n, x.Data, x.Offset, incx, 0.0, ( s, a ) => s + Math.Abs( a ) ); }
      public static float asum( int n, FloatComplexDataBlock x, int incx ) { return (float)Fold( n, x.Data, x.Offset, incx, 0.0, ( s, a ) => s + Abs1( a ) ); }
      public static double asum( int n, DoubleComplexDataBlock x, int incx ) { return Fold( n, x.Data, x.Offset, incx, 0.0, ( s, a ) => s + Abs1( a ) ); }

      /// <summary>
      /// Serves both complex precisions. The float forms pass FloatComplex values, which reach this
      /// method as DoubleComplex.
      /// </summary>
      private static double Abs1( DoubleComplex a ) { return Math.Abs( a.Real ) + Math.Abs( a.Imag ); }

      // amax and amin: the index of the last element of largest or smallest absolute value (the L1
      // measure |re| + |im| for complex elements); -1 for an empty vector.
      public static int amax( int n, FloatDataBlock x, int incx ) { return Best( n, x.Data, x.Offset, incx, a => Math.Abs( a ), true ); }
      /// <summary>
      /// Example: x = [1, -7, 7] gives 2, because the tie on 7 goes to the later element. The index
      /// counts elements from the block offset, starting at zero.
      /// </summary>
      public static int amax( int n, DoubleDataBlock x, int incx ) { return Best( n, x.Data, x.Offset, incx, a => Math.Abs( a ), true ); }
      public static int amax( int n, FloatComplexDataBlock x, int incx ) { return Best( n, x.Data, x.Offset, incx, a => Abs1( a ), true ); }
      public static int amax( int n, DoubleComplexDataBlock x, int incx ) { return Best( n, x.Data, x.Offset, incx, a => Abs1( a ), true ); }
      /// <summary>
      /// Example: x = [4, 0, -0.0] gives 2, because zero and negative zero measure the same and the
      /// later one wins.
      /// </summary>
      public static int amin( int n, FloatDataBlock x, int incx ) { return Best( n, x.Data, x.Offset, incx, a => Math.Abs( a ), false ); }
      public static int amin( int n, DoubleDataBlock x, int incx ) { return Best( n, x.Data, x.Offset, incx, a => Math.Abs( a ), false ); }
      public static int amin( int n, FloatComplexDataBlock x, int incx ) { return Best( n, x.Data, x.Offset, incx, a => Abs1( a ), false ); }
      public static int amin( int n, DoubleComplexDataBlock x, int incx ) { return Best( n, x.Data, x.Offset, incx, a => Abs1( a ), false ); }

      // amaxL2 and aminL2 use the modulus; their stride counts real and imaginary parts separately,
      // so it is twice the element stride.
      public static int amaxL2( int n, FloatComplexDataBlock x, int incx2 ) { return Best( n, x.Data, x.Offset, incx2 / 2, a => DoubleComplex.Norm( a ), true ); }
      /// <summary>
      /// The halving is integer division: incx2 = 2 gives an element stride of 1, and incx2 = -2
      /// gives -1 for a backward walk.
      /// </summary>
      public static int amaxL2( int n, DoubleComplexDataBlock x, int incx2 ) { return Best( n, x.Data, x.Offset, incx2 / 2, a => DoubleComplex.Norm( a ), true ); }
      public static int aminL2( int n, FloatComplexDataBlock x, int incx2 ) { return Best( n, x.Data, x.Offset, incx2 / 2, a => DoubleComplex.Norm( a ), false ); }
      public static int aminL2( int n, DoubleComplexDataBlock x, int incx2 ) { return Best( n, x.Data, x.Offset, incx2 / 2, a => DoubleComplex.Norm( a ), false ); }

      // FrobNorm: the square root of the sum of squared moduli of an m x n column-major matrix with
      // leading dimension ld.
      public static float FrobNorm( int m, int n, int ld, FloatComplexDataBlock a ) { return (float)Math.Sqrt( FrobSum( m, n, ld, a.Data, a.Offset, p => (double)p.Real * p.Real + (double)p.Imag * p.Imag ) ); }

      /// <summary>
      /// Sums square( p ) over each column in turn. Column j starts at ao + j * ld and is read with
      /// unit stride, and the running total is passed to Fold as its seed. Example: m = 2, n = 2,
      /// ld = 3 reads ao, ao + 1, ao + 3 and ao + 4, and skips ao + 2.
      /// </summary>
      private static double FrobSum<T>( int m, int n, int ld, T[] a, int ao, Func<T, double> square )
      {
        double s = 0;
        for( int j = 0; j < n; j++ )
          s = Fold( m, a, ao + j * ld, 1, s, ( t, p ) => t + square( p ) );
        return s;
      }

      #endregion BLAS level 1 reductions

      #region Products

      // Product (matrix-vector): y += A x for an m x n matrix A; callers clear y first when they
      // want y = A x.
      public static void Product( int m, int n, FloatDataBlock a, int rs, int cs, FloatDataBlock x, int incx, FloatDataBlock y, int incy )
      { Gemv( m, n, a.Data, a.Offset, rs, cs, x.Data, x.Offset, incx, y.Data, y.Offset, incy, ( s, p, q ) => s + p * q ); }
      public static void Product( int m, int n, DoubleDataBlock a, int rs, int cs, DoubleDataBlock x, int incx, DoubleDataBlock y, int incy )
      { Gemv( m, n, a.Data, a.Offset, rs, cs, x.Data, x.Offset, incx, y.Data, y.Offset, incy, ( s, p, q ) => s + p * q ); }
      /// <summary>
      /// Unlike dot, these products accumulate in the element's own precision, so the float forms
      /// do not widen to double.
      /// </summary>
      public static void Product( int m, int n, FloatComplexDataBlock a, int rs, int cs, FloatComplexDataBlock x, int incx, FloatComplexDataBlock y, int incy )
      { Gemv( m, n, a.Data, a.Offset, rs, cs, x.Data, x.Offset, incx, y.Data, y.Offset, incy, ( s, p, q ) => s + p * q ); }
      public static void Product( int m, int n, DoubleComplexDataBlock a, int rs, int cs, DoubleComplexDataBlock x, int incx, DoubleComplexDataBlock y, int incy )
      { Gemv( m, n, a.Data, a.Offset, rs, cs, x.Data, x.Offset, incx, y.Data, y.Offset, incy, ( s, p, q ) => s + p * q ); }

      // ConjTransposeProduct: y += A^H x for an m x n matrix A (x has m elements, y has n).
      public static void ConjTransposeProduct( int m, int n, FloatComplexDataBlock a, int rs, int cs, FloatComplexDataBlock x, int incx, FloatComplexDataBlock y, int incy )
      { Gemv( n, m, a.Data, a.Offset, cs, rs, x.Data, x.Offset, incx, y.Data, y.Offset, incy, ( s, p, q ) => s + p.Conj() * q ); }
      /// <summary>
      /// Row i of A^H is column i of A conjugated. Gemv therefore runs over n output rows and m
      /// inputs with the two strides swapped, and madd conjugates only the A element. Example: for
      /// a 3 x 2 A, y[1] += the sum over r of conj( A(r, 1) ) * x[r].
      /// </summary>
      public static void ConjTransposeProduct( int m, int n, DoubleComplexDataBlock a, int rs, int cs, DoubleComplexDataBlock x, int incx, DoubleComplexDataBlock y, int incy )
      { Gemv( n, m, a.Data, a.Offset, cs, rs, x.Data, x.Offset, incx, y.Data, y.Offset, incy, ( s, p, q ) => s + p.Conj() * q ); }

      // Product (matrix-matrix): C += A B with A m x k, B k x n and C m x n, one column of C at a
      // time.
      public static void Product( int m, int n, int k, DoubleDataBlock a, int ars, int acs, DoubleDataBlock b, int brs, int bcs, DoubleDataBlock c, int crs, int ccs )
      {
        // Column j of B serves as the x vector, starting at offset j * bcs and stepping by brs,
        // and column j of C as the y vector. Each Gemv call adds A times one column, so C is
        // accumulated into, not overwritten.
        for( int j = 0; j < n; j++ )
          Gemv( m, k, a.Data, a.Offset, ars, acs, b.Data, b.Offset + j * bcs, brs, c.Data, c.Offset + j * ccs, crs, ( s, p, q ) => s + p * q );
      }

      // GeneralMatrixMultiply and SimpleMatrixMultiply: C = op( A ) op( B ), where op is given by
      // 'N' (as is), 'T' (transpose) or 'C' (conjugate transpose); C (m x n) is overwritten. The
      // general form packs the operands and hands the product to MathNet.Numerics; the simple form,
      // for small operands, loops over the strided data directly.
      public static void GeneralMatrixMultiply( char transA, char transB, int m, int n, int k, FloatMatrix A, FloatMatrix B, FloatMatrix C )
      {
        // A fresh, zero-filled column-major result of m * n elements. With beta 0 the provider
        // writes op( A ) op( B ) into it. C is touched only by the final Unpack, after A and B
        // have been packed into copies, so C may share storage with A or B.
        float[] c = new float[ m * n ];
        // A and B are packed with their stored shapes, Rows x Cols, and passed with those shapes.
        // The transposition named by transA and transB is applied by the provider, not by the
        // packing.
        LinearAlgebraControl.Provider.MatrixMultiplyWithUpdate( Op( transA ), Op( transB ), 1f,
          Pack( A.DataBlock.Data, A.DataBlock.Offset, A.Rows, A.Cols, A.RowStride, A.ColStride, p => p ), A.Rows, A.Cols,
          Pack( B.DataBlock.Data, B.DataBlock.Offset, B.Rows, B.Cols, B.RowStride, B.ColStride, p => p ), B.Rows, B.Cols, 0f, c );
        // The compact result is written back through C's own offset and strides, so C can be a
        // strided view.
        Unpack( c, m, n, C.DataBlock.Data, C.DataBlock.Offset, C.RowStride, C.ColStride, p => p );
      }

      public static void GeneralMatrixMultiply( char transA, char transB, int m, int n, int k, DoubleMatrix A, DoubleMatrix B, DoubleMatrix C )
      {
        double[] c = new double[ m * n ];
        LinearAlgebraControl.Provider.MatrixMultiplyWithUpdate( Op( transA ), Op( transB ), 1.0,
          Pack( A.DataBlock.Data, A.DataBlock.Offset, A.Rows, A.Cols, A.RowStride, A.ColStride, p => p ), A.Rows, A.Cols,
          Pack( B.DataBlock.Data, B.DataBlock.Offset, B.Rows, B.Cols, B.RowStride, B.ColStride, p => p ), B.Rows, B.Cols, 0.0, c );
        Unpack( c, m, n, C.DataBlock.Data, C.DataBlock.Offset, C.RowStride, C.ColStride, p => p );
      }

      public static void GeneralMatrixMultiply( char transA, char transB, int m, int n, int k, FloatComplexMatrix A, FloatComplexMatrix B, FloatComplexMatrix C )
      {
        Complex32[] c = new Complex32[ m * n ];
        // Complex values are copied into the library's Complex32 type one element at a time while
        // packing, and converted back to FloatComplex while unpacking.
        LinearAlgebraControl.Provider.MatrixMultiplyWithUpdate( Op( transA ), Op( transB ), Complex32.One,
          Pack( A.DataBlock.Data, A.DataBlock.Offset, A.Rows, A.Cols, A.RowStride, A.ColStride, p => new Complex32( p.Real, p.Imag ) ), A.Rows, A.Cols,
          Pack( B.DataBlock.Data, B.DataBlock.Offset, B.Rows, B.Cols, B.RowStride, B.ColStride, p => new Complex32( p.Real, p.Imag ) ), B.Rows, B.Cols,
          Complex32.Zero, c );
        Unpack( c, m, n, C.DataBlock.Data, C.DataBlock.Offset, C.RowStride, C.ColStride, p => new FloatComplex( p.Real, p.Imaginary ) );
      }

      public static void GeneralMatrixMultiply( char transA, char transB, int m, int n, int k, DoubleComplexMatrix A, DoubleComplexMatrix B, DoubleComplexMatrix C )
      {
        Complex[] c = new Complex[ m * n ];
        // Same flow for double complex data, using System.Numerics.Complex on the library side.
        LinearAlgebraControl.Provider.MatrixMultiplyWithUpdate( Op( transA ), Op( transB ), Complex.One,
          Pack( A.DataBlock.Data, A.DataBlock.Offset, A.Rows, A.Cols, A.RowStride, A.ColStride, p => new Complex( p.Real, p.Imag ) ), A.Rows, A.Cols,
          Pack( B.DataBlock.Data, B.DataBlock.Offset, B.Rows, B.Cols, B.RowStride, B.ColStride, p => new Complex( p.Real, p.Imag ) ), B.Rows, B.Cols,
          Complex.Zero, c );
        Unpack( c, m, n, C.DataBlock.Data, C.DataBlock.Offset, C.RowStride, C.ColStride, p => new DoubleComplex( p.Real, p.Imaginary ) );
      }

      private static Transpose Op( char trans )
      {
        // Any character other than N/n or C/c, including T/t, selects a plain transpose.
        return IsN( trans ) ? Transpose.DontTranspose : IsC( trans ) ? Transpose.ConjugateTranspose : Transpose.Transpose;
      }

      // A strided rows x cols matrix as a compact column-major array, and back.
      internal static U[] Pack<T, U>( T[] a, int ao, int rows, int cols, int rs, int cs, Func<T, U> f )
      {
        U[] p = new U[ rows * cols ];
        // Element (i, j) lands at index i + j * rows; with rows = 2, element (1, 2) goes to index
        // 5. The conversion f runs exactly once per element.
        for( int j = 0; j < cols; j++ )
          for( int i = 0; i < rows; i++ )
            p[ i + j * rows ] = f( a[ ao + i * rs + j * cs ] );
        return p;
      }

      /// <summary>
      /// Reverses Pack: reads index i + j * rows and writes through the destination's offset and
      /// strides. p must hold at least rows * cols values.
      /// </summary>
      private static void Unpack<U, T>( U[] p, int rows, int cols, T[] a, int ao, int rs, int cs, Func<U, T> f )
      {
        for( int j = 0; j < cols; j++ )
          for( int i = 0; i < rows; i++ )
            a[ ao + i * rs + j * cs ] = f( p[ i + j * rows ] );
      }

      public static void SimpleMatrixMultiply( FloatMatrix A, FloatMatrix B, FloatMatrix C, char transA, char transB )
      {
        // m and n come from C's shape, and k comes from A: A.Cols when A is used as is, otherwise
        // A.Rows. Example: a 3 x 2 A with 'T' gives k = 3, so op( B ) must supply three rows.
        Gemm( C.Rows, C.Cols, IsN( transA ) ? A.Cols : A.Rows, transA, transB, A.DataBlock.Data, A.DataBlock.Offset, A.RowStride, A.ColStride,
          B.DataBlock.Data, B.DataBlock.Offset, B.RowStride, B.ColStride, C.DataBlock.Data, C.DataBlock.Offset, C.RowStride, C.ColStride,
          0f, ( s, p, q ) => s + p * q );
      }

      public static void SimpleMatrixMultiply( DoubleMatrix A, DoubleMatrix B, DoubleMatrix C, char transA, char transB )
      {
        Gemm( C.Rows, C.Cols, IsN( transA ) ? A.Cols : A.Rows, transA, transB, A.DataBlock.Data, A.DataBlock.Offset, A.RowStride, A.ColStride,
          B.DataBlock.Data, B.DataBlock.Offset, B.RowStride, B.ColStride, C.DataBlock.Data, C.DataBlock.Offset, C.RowStride, C.ColStride,
          0.0, ( s, p, q ) => s + p * q );
      }

      public static void SimpleMatrixMultiply( FloatComplexMatrix A, FloatComplexMatrix B, FloatComplexMatrix C, char transA, char transB )
      {
        // Conjugation is decided once here and applied inside madd, while Gemm only swaps strides
        // for any code other than N. The real forms above therefore treat 'C' as a plain
        // transpose.
        bool ca = IsC( transA ), cb = IsC( transB );
        Gemm( C.Rows, C.Cols, IsN( transA ) ? A.Cols : A.Rows, transA, transB, A.DataBlock.Data, A.DataBlock.Offset, A.RowStride, A.ColStride,
          B.DataBlock.Data, B.DataBlock.Offset, B.RowStride, B.ColStride, C.DataBlock.Data, C.DataBlock.Offset, C.RowStride, C.ColStride,
          FloatComplex.Zero, ( s, p, q ) => s + ( ca ? p.Conj() : p ) * ( cb ? q.Conj() : q ) );
      }

      public static void SimpleMatrixMultiply( DoubleComplexMatrix A, DoubleComplexMatrix B, DoubleComplexMatrix C, char transA, char transB )
      {
        bool ca = IsC( transA ), cb = IsC( transB );
        Gemm( C.Rows, C.Cols, IsN( transA ) ? A.Cols : A.Rows, transA, transB, A.DataBlock.Data, A.DataBlock.Offset, A.RowStride, A.ColStride,
          B.DataBlock.Data, B.DataBlock.Offset, B.RowStride, B.ColStride, C.DataBlock.Data, C.DataBlock.Offset, C.RowStride, C.ColStride,
          DoubleComplex.Zero, ( s, p, q ) => s + ( ca ? p.Conj() : p ) * ( cb ? q.Conj() : q ) );
      }

      /// <summary>
      /// Case-insensitive flag tests. Callers treat every character that is neither of these as a
      /// transpose.
      /// </summary>
      private static bool IsN( char trans ) { return trans == 'N' || trans == 'n'; }
      private static bool IsC( char trans ) { return trans == 'C' || trans == 'c'; }

      // C (m x n) = op( A ) op( B ) with inner length k; a transposed operand swaps its strides and
      // madd applies any conjugation.
      private static void Gemm<T>( int m, int n, int k, char transA, char transB,
        T[] a, int ao, int ars, int acs, T[] b, int bo, int brs, int bcs, T[] c, int co, int crs, int ccs,
        T zero, Func<T, T, T, T> madd )
      {
        // A transposed operand is read with its row and column strides exchanged, so op( A )(i, l)
        // = A(l, i) becomes a[ ao + i * acs + l * ars ]. Only the strides change; no data moves.
        if( !IsN( transA ) ) { int t = ars; ars = acs; acs = t; }
        if( !IsN( transB ) ) { int t = brs; brs = bcs; bcs = t; }
        // Each element of C is written while later elements still read from A and B, so this loop
        // assumes C does not overlap either operand.
        for( int j = 0; j < n; j++ )
        {
          for( int i = 0; i < m; i++ )
          {
            // Every element of C starts from zero, so C is overwritten, not accumulated into. With
            // k = 0 each element of C is set to zero.
            T s = zero;
            for( int l = 0; l < k; l++ )
              s = madd( s, a[ ao + i * ars + l * acs ], b[ bo + l * brs + j * bcs ] );
            c[ co + i * crs + j * ccs ] = s;
          }
        }
      }

      #endregion Products

      #region Random numbers and configuration

      // Fill r with uniform deviates on [min, max) or normal deviates, from a Mersenne Twister seeded
      // with seed.
      public static void UniformRandomNumbers( int seed, double min, double max, double[] r )
      {
        // A new generator is created on every call, so two calls with the same seed fill identical
        // sequences. The length of r sets how many values are drawn.
        ContinuousUniform.Samples( new MersenneTwister( seed ), r, min, max );
      }

      public static void NormalRandomNumbers( int seed, double mean, double sd, double[] r )
      {
        // Seeded the same way as the uniform fill. sd is passed to the distribution as its
        // standard deviation.
        Normal.Samples( new MersenneTwister( seed ), r, mean, sd );
      }

      // There is no native library behind this kernel: the version names the managed kernel, and
      // the thread count and the conditional-numerical-reproducibility mode have nothing to set.
      public static string MKLGetVersion()
      {
        return "none (managed kernel)";
      }

      /// <summary>
      /// Any n, including zero or a negative value, is accepted and has no effect.
      /// </summary>
      public static void MklSetNumThreads( int n ) { }

      /// <summary>
      /// Any mode value is accepted and has no effect.
      /// </summary>
      public static void MklSetCbwr( int mode ) { }

      #endregion Random numbers and configuration
    }
  }
}
