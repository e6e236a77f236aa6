/*
 * Computes vector statistics over strided blocks, where element i is read at Offset + i * incx.
 * The double and DoubleComplex overloads do the work through Fold, Scan, Diff or Best. The float
 * overloads first use Widen to copy into a compact double block, compute there with stride 1, and
 * then narrow the result. The NaN-aware versions skip NaN inside the lambdas they pass, so every
 * element is still visited.
 */
using System;

namespace CenterSpace.NMath.Core
{
  public static partial class NMathKernel
  {
    public static partial class Kernel
    {
      // The float statistics run on a double copy of the vector and round the result back.
      private static DoubleDataBlock Widen( int n, FloatDataBlock x, int incx )
      {
        // The copy is compact and starts at offset 0, which is why the callers then pass stride 1.
        double[] d = new double[ n ];
        Map1( n, x.Data, x.Offset, incx, d, 0, 1, a => a );
        return new DoubleDataBlock( d, 0 );
      }

      private static DoubleComplexDataBlock Widen( int n, FloatComplexDataBlock x, int incx )
      {
        DoubleComplex[] d = new DoubleComplex[ n ];
        Map1( n, x.Data, x.Offset, incx, d, 0, 1, a => a );
        return new DoubleComplexDataBlock( d, 0 );
      }

      #region Sums, products and variances

      /// <summary>
      /// An empty vector sums to the start value, 0.
      /// </summary>
      public static double Sum( int n, DoubleDataBlock x, int incx ) { return Fold( n, x.Data, x.Offset, incx, 0.0, ( s, a ) => s + a ); }
      public static DoubleComplex Sum( int n, DoubleComplexDataBlock x, int incx ) { return Fold( n, x.Data, x.Offset, incx, DoubleComplex.Zero, ( s, a ) => s + a ); }
      public static float Sum( int n, FloatDataBlock x, int incx ) { return (float)Sum( n, Widen( n, x, incx ), 1 ); }
      public static FloatComplex Sum( int n, FloatComplexDataBlock x, int incx ) { return (FloatComplex)Sum( n, Widen( n, x, incx ), 1 ); }

      // The sum of x[i] * x[i]; complex elements are squared, not conjugated.
      public static double SumOfSquares( int n, DoubleDataBlock x, int incx ) { return Fold( n, x.Data, x.Offset, incx, 0.0, ( s, a ) => s + a * a ); }
      /// <summary>
      /// For example, the element i contributes i * i = -1, not |i|² = 1.
      /// </summary>
      public static DoubleComplex SumOfSquares( int n, DoubleComplexDataBlock x, int incx ) { return Fold( n, x.Data, x.Offset, incx, DoubleComplex.Zero, ( s, a ) => s + a * a ); }
      public static float SumOfSquares( int n, FloatDataBlock x, int incx ) { return (float)SumOfSquares( n, Widen( n, x, incx ), 1 ); }
      public static FloatComplex SumOfSquares( int n, FloatComplexDataBlock x, int incx ) { return (FloatComplex)SumOfSquares( n, Widen( n, x, incx ), 1 ); }
      public static double SumOfSquares( double[] x ) { return SumOfSquares( x.Length, new DoubleDataBlock( x, 0 ), 1 ); }

      /// <summary>
      /// An empty product is the start value, 1.
      /// </summary>
      public static double Product( int n, DoubleDataBlock x, int incx ) { return Fold( n, x.Data, x.Offset, incx, 1.0, ( s, a ) => s * a ); }
      public static DoubleComplex Product( int n, DoubleComplexDataBlock x, int incx ) { return Fold( n, x.Data, x.Offset, incx, new DoubleComplex( 1, 0 ), ( s, a ) => s * a ); }
      public static float Product( int n, FloatDataBlock x, int incx ) { return (float)Product( n, Widen( n, x, incx ), 1 ); }
      public static FloatComplex Product( int n, FloatComplexDataBlock x, int incx ) { return (FloatComplex)Product( n, Widen( n, x, incx ), 1 ); }

      // Variance is the sample variance: the squared deviations from the mean divided by n - 1.
      public static double Variance( int n, DoubleDataBlock x, int incx )
      {
        // Example: for [1, 2, 3] the mean is 2, the squared deviations are 1, 0 and 1, their sum
        // is 2, and 2 / (3 - 1) = 1. With n = 1 the double result is 0 / 0, which is NaN.
        double mean = Sum( n, x, incx ) / n;
        return Fold( n, x.Data, x.Offset, incx, 0.0, ( s, a ) => s + ( a - mean ) * ( a - mean ) ) / ( n - 1 );
      }

      public static DoubleComplex Variance( int n, DoubleComplexDataBlock x, int incx )
      {
        DoubleComplex mean = Sum( n, x, incx ) / n;
        // The deviations are squared without conjugation, so the result can be complex or
        // negative. For example, [i, -i] has mean 0, the squares sum to -2, and the result is -2.
        return Fold( n, x.Data, x.Offset, incx, DoubleComplex.Zero, ( s, a ) => s + ( a - mean ) * ( a - mean ) ) / ( n - 1 );
      }

      /// <summary>
      /// The computation runs in double precision and only the final value is rounded to float.
      /// </summary>
      public static float Variance( int n, FloatDataBlock x, int incx ) { return (float)Variance( n, Widen( n, x, incx ), 1 ); }
      public static FloatComplex Variance( int n, FloatComplexDataBlock x, int incx ) { return (FloatComplex)Variance( n, Widen( n, x, incx ), 1 ); }

      #endregion Sums, products and variances

      #region Running sums, products and differences

      // result[k] = x[0] op ... op x[k]; result is compact (unit stride from its offset).
      private static void Scan<T>( int n, T[] x, int xo, int incx, T[] r, int ro, Func<T, T, T> f )
      {
        // The first element is copied as is and each later one combines with the previous result.
        // For example, [1, 2, 3] gives sums [1, 3, 6] and products [1, 2, 6]. With n = 0 nothing
        // is written.
        for( int k = 0; k < n; k++ )
          r[ ro + k ] = k == 0 ? x[ xo ] : f( r[ ro + k - 1 ], x[ xo + k * incx ] );
      }

      public static void CumulativeSum( int n, FloatDataBlock x, int incx, FloatDataBlock r ) { Scan( n, x.Data, x.Offset, incx, r.Data, r.Offset, ( s, a ) => s + a ); }
      public static void CumulativeSum( int n, DoubleDataBlock x, int incx, DoubleDataBlock r ) { Scan( n, x.Data, x.Offset, incx, r.Data, r.Offset, ( s, a ) => s + a ); }
      public static void CumulativeProduct( int n, FloatDataBlock x, int incx, FloatDataBlock r ) { Scan( n, x.Data, x.Offset, incx, r.Data, r.Offset, ( s, a ) => s * a ); }
      public static void CumulativeProduct( int n, DoubleDataBlock x, int incx, DoubleDataBlock r ) { Scan( n, x.Data, x.Offset, incx, r.Data, r.Offset, ( s, a ) => s * a ); }

      // result[k] = x[k] - x[k - 1] for k >= 1 and result[0] = x[0], so the differences proper
      // start at index 1 (SmoothCubicSpline reads Delta( x )[1..End]). Filled from the end so that
      // result may share x's storage.
      private static void Diff<T>( int n, T[] x, int xo, int incx, T[] r, int ro, Func<T, T, T> sub )
      {
        // Example: [1, 4, 9] gives [1, 3, 5].
        for( int k = n - 1; k >= 1; k-- )
          r[ ro + k ] = sub( x[ xo + k * incx ], x[ xo + ( k - 1 ) * incx ] );
        // With n = 0 nothing is written, not even the first element.
        if( n > 0 )
          r[ ro ] = x[ xo ];
      }

      public static void Delta( int n, FloatDataBlock x, int incx, FloatDataBlock r ) { Diff( n, x.Data, x.Offset, incx, r.Data, r.Offset, ( a, b ) => a - b ); }
      public static void Delta( int n, DoubleDataBlock x, int incx, DoubleDataBlock r ) { Diff( n, x.Data, x.Offset, incx, r.Data, r.Offset, ( a, b ) => a - b ); }
      public static void Delta( int n, FloatComplexDataBlock x, int incx, FloatComplexDataBlock r ) { Diff( n, x.Data, x.Offset, incx, r.Data, r.Offset, ( a, b ) => a - b ); }
      public static void Delta( int n, DoubleComplexDataBlock x, int incx, DoubleComplexDataBlock r ) { Diff( n, x.Data, x.Offset, incx, r.Data, r.Offset, ( a, b ) => a - b ); }

      #endregion Running sums, products and differences

      #region Extremes

      // The index of the last largest or smallest element; NaNs are passed over, and -1 means
      // there was none. The values are NaN when there is no such element.
      public static int MaxIndex( int n, DoubleDataBlock x, int incx ) { return Best( n, x.Data, x.Offset, incx, a => a, true ); }
      public static int MinIndex( int n, DoubleDataBlock x, int incx ) { return Best( n, x.Data, x.Offset, incx, a => a, false ); }
      /// <summary>
      /// The index counts elements, so At multiplies it by incx to find the storage position.
      /// </summary>
      public static double MaxValue( int n, DoubleDataBlock x, int incx ) { return At( x, incx, MaxIndex( n, x, incx ) ); }
      public static double MinValue( int n, DoubleDataBlock x, int incx ) { return At( x, incx, MinIndex( n, x, incx ) ); }
      /// <summary>
      /// The widened copy has stride 1, so the index it returns is the element index, the same as
      /// the double overload would give.
      /// </summary>
      public static int MaxIndex( int n, FloatDataBlock x, int incx ) { return MaxIndex( n, Widen( n, x, incx ), 1 ); }
      public static int MinIndex( int n, FloatDataBlock x, int incx ) { return MinIndex( n, Widen( n, x, incx ), 1 ); }
      public static float MaxValue( int n, FloatDataBlock x, int incx ) { return (float)MaxValue( n, Widen( n, x, incx ), 1 ); }
      public static float MinValue( int n, FloatDataBlock x, int incx ) { return (float)MinValue( n, Widen( n, x, incx ), 1 ); }

      private static double At( DoubleDataBlock x, int incx, int i )
      {
        // A negative index means no element qualified, for example an empty or all-NaN vector, and
        // the value is then NaN.
        return i < 0 ? double.NaN : x.Data[ x.Offset + i * incx ];
      }

      #endregion Extremes

      #region Statistics that ignore NaNs

      /// <summary>
      /// Counts the elements that are not NaN. For example, [1, NaN, 3] gives 2.
      /// </summary>
      public static double NaNCount( int n, DoubleDataBlock x, int incx ) { return Fold( n, x.Data, x.Offset, incx, 0.0, ( s, a ) => double.IsNaN( a ) ? s : s + 1 ); }
      public static double NaNSum( int n, DoubleDataBlock x, int incx ) { return Fold( n, x.Data, x.Offset, incx, 0.0, ( s, a ) => double.IsNaN( a ) ? s : s + a ); }
      public static double NaNSumOfSquares( int n, DoubleDataBlock x, int incx ) { return Fold( n, x.Data, x.Offset, incx, 0.0, ( s, a ) => double.IsNaN( a ) ? s : s + a * a ); }
      /// <summary>
      /// If every element is NaN, this is 0 / 0, which is NaN.
      /// </summary>
      public static double NaNMean( int n, DoubleDataBlock x, int incx ) { return NaNSum( n, x, incx ) / NaNCount( n, x, incx ); }
      /// <summary>
      /// Plain delegation works because MaxIndex and MinIndex already pass NaNs over.
      /// </summary>
      public static int NaNMaxIndex( int n, DoubleDataBlock x, int incx ) { return MaxIndex( n, x, incx ); }
      public static int NaNMinIndex( int n, DoubleDataBlock x, int incx ) { return MinIndex( n, x, incx ); }
      public static double NaNMaxValue( int n, DoubleDataBlock x, int incx ) { return MaxValue( n, x, incx ); }
      public static double NaNMinValue( int n, DoubleDataBlock x, int incx ) { return MinValue( n, x, incx ); }

      // The sample variance of the elements that are not NaN.
      public static double NaNVariance( int n, DoubleDataBlock x, int incx )
      {
        // Example: for [1, NaN, 3] the count is 2 and the mean is 2. The squared deviations sum to
        // 2, and 2 / (2 - 1) = 2.
        double count = NaNCount( n, x, incx );
        double mean = NaNSum( n, x, incx ) / count;
        return Fold( n, x.Data, x.Offset, incx, 0.0, ( s, a ) => double.IsNaN( a ) ? s : s + ( a - mean ) * ( a - mean ) ) / ( count - 1 );
      }

      /// <summary>
      /// The count is computed in double on a widened copy and returned as a float.
      /// </summary>
      public static float NaNCount( int n, FloatDataBlock x, int incx ) { return (float)NaNCount( n, Widen( n, x, incx ), 1 ); }
      public static float NaNSum( int n, FloatDataBlock x, int incx ) { return (float)NaNSum( n, Widen( n, x, incx ), 1 ); }
      public static float NaNSumOfSquares( int n, FloatDataBlock x, int incx ) { return (float)NaNSumOfSquares( n, Widen( n, x, incx ), 1 ); }
      public static float NaNMean( int n, FloatDataBlock x, int incx ) { return (float)NaNMean( n, Widen( n, x, incx ), 1 ); }
      public static float NaNVariance( int n, FloatDataBlock x, int incx ) { return (float)NaNVariance( n, Widen( n, x, incx ), 1 ); }
      /// <summary>
      /// Goes through the float MaxIndex, which widens the data and then skips NaNs in double.
      /// </summary>
      public static int NaNMaxIndex( int n, FloatDataBlock x, int incx ) { return MaxIndex( n, x, incx ); }
      public static int NaNMinIndex( int n, FloatDataBlock x, int incx ) { return MinIndex( n, x, incx ); }
      public static float NaNMaxValue( int n, FloatDataBlock x, int incx ) { return MaxValue( n, x, incx ); }
      public static float NaNMinValue( int n, FloatDataBlock x, int incx ) { return MinValue( n, x, incx ); }

      #endregion Statistics that ignore NaNs
    }
  }
}
