using System;

namespace CenterSpace.NMath.Core
{
  public static partial class NMathKernel
  {
    /// <summary>
    /// Sparse BLAS on matrices in three-array compressed sparse row form with one-based indices:
    /// values a, columns ja, and row starts ia (m + 1 entries).
    /// </summary>
    public static class LevelTwoSparseBlasKernel
    {
      /// <summary>y = alpha op(A) x + beta y, A is m x k; x is read from xOffset.</summary>
      public static void csrmv( char trans, int m, int k, double alpha, char[] descr, double[] a, int[] ja, int[] ia,
        double[] x, int xOffset, double beta, double[] y )
      {
        bool t = char.ToLower( trans ) != 'n';
        int ylen = t ? k : m;
        for( int i = 0; i < ylen; i++ )
        {
          y[i] = beta == 0 ? 0 : beta * y[i];
        }
        for( int i = 0; i < m; i++ )
        {
          for( int p = ia[i] - 1; p < ia[i + 1] - 1; p++ )
          {
            int j = ja[p] - 1;
            if( t )
              y[j] += alpha * a[p] * x[xOffset + i];
            else
              y[i] += alpha * a[p] * x[xOffset + j];
          }
        }
      }

      public static void csrmv( char trans, int m, int k, float alpha, char[] descr, float[] a, int[] ja, int[] ia,
        float[] x, int xOffset, float beta, float[] y )
      {
        double[] yd = Array.ConvertAll( y, v => (double)v );
        csrmv( trans, m, k, alpha, descr, Array.ConvertAll( a, v => (double)v ), ja, ia,
          Array.ConvertAll( x, v => (double)v ), xOffset, beta, yd );
        for( int i = 0; i < y.Length; i++ )
          y[i] = (float)yd[i];
      }

      /// <summary>
      /// C = A + beta op(B), A is m x n. Request 1 fills only ic (so that ic[m] - 1 is the number of
      /// nonzeros of C); request 2 fills c, jc and ic. Returns 0, or the row at which nzmax ran out.
      /// </summary>
      public static int csradd( char trans, int request, int sort, int m, int n, double[] a, int[] ja, int[] ia,
        double beta, double[] b, int[] jb, int[] ib, double[] c, int[] jc, int[] ic, int nzmax )
      {
        double[,] bt = null;
        if( char.ToLower( trans ) != 'n' )
        {
          // op(B) = B^T: B is n x m.
          bt = new double[m, n];
          for( int r = 0; r < n; r++ )
            for( int p = ib[r] - 1; p < ib[r + 1] - 1; p++ )
              bt[jb[p] - 1, r] += b[p];
        }
        ic[0] = 1;
        int count = 0;
        var row = new System.Collections.Generic.SortedDictionary<int, double>();
        for( int i = 0; i < m; i++ )
        {
          row.Clear();
          for( int p = ia[i] - 1; p < ia[i + 1] - 1; p++ )
            row[ja[p] - 1] = a[p];
          if( bt == null )
          {
            for( int p = ib[i] - 1; p < ib[i + 1] - 1; p++ )
            {
              double v;
              row.TryGetValue( jb[p] - 1, out v );
              row[jb[p] - 1] = v + beta * b[p];
            }
          }
          else
          {
            for( int j = 0; j < n; j++ )
            {
              if( bt[i, j] != 0 )
              {
                double v;
                row.TryGetValue( j, out v );
                row[j] = v + beta * bt[i, j];
              }
            }
          }
          if( request == 2 )
          {
            if( count + row.Count > nzmax )
              return i + 1;
            foreach( var e in row )
            {
              c[count] = e.Value;
              jc[count] = e.Key + 1;
              count++;
            }
          }
          else
          {
            count += row.Count;
          }
          ic[i + 1] = count + 1;
        }
        return 0;
      }

      public static int csradd( char trans, int request, int sort, int m, int n, float[] a, int[] ja, int[] ia,
        float beta, float[] b, int[] jb, int[] ib, float[] c, int[] jc, int[] ic, int nzmax )
      {
        double[] cd = c == null ? null : new double[c.Length];
        int info = csradd( trans, request, sort, m, n, Array.ConvertAll( a, v => (double)v ), ja, ia, beta,
          Array.ConvertAll( b, v => (double)v ), jb, ib, cd, jc, ic, nzmax );
        if( c != null )
          for( int i = 0; i < c.Length; i++ )
            c[i] = (float)cd[i];
        return info;
      }

      /// <summary>
      /// C = op(A) B with A m x n and B sparse; C is dense, column-major, leading dimension ldc.
      /// </summary>
      public static void csrmultd( char trans, int m, int n, int k, double[] a, int[] ja, int[] ia,
        double[] b, int[] jb, int[] ib, double[] c, int ldc )
      {
        bool t = char.ToLower( trans ) != 'n';
        int crows = t ? n : m;
        for( int col = 0; col < k; col++ )
          for( int r = 0; r < crows; r++ )
            c[r + col * ldc] = 0;
        for( int i = 0; i < m; i++ )
        {
          for( int p = ia[i] - 1; p < ia[i + 1] - 1; p++ )
          {
            int j = ja[p] - 1;
            // A(i,j) meets row j of B (plain) or row i of B (transposed).
            int brow = t ? i : j;
            int crow = t ? j : i;
            for( int q = ib[brow] - 1; q < ib[brow + 1] - 1; q++ )
              c[crow + ( jb[q] - 1 ) * ldc] += a[p] * b[q];
          }
        }
      }

      public static void csrmultd( char trans, int m, int n, int k, float[] a, int[] ja, int[] ia,
        float[] b, int[] jb, int[] ib, float[] c, int ldc )
      {
        double[] cd = new double[c.Length];
        csrmultd( trans, m, n, k, Array.ConvertAll( a, v => (double)v ), ja, ia, Array.ConvertAll( b, v => (double)v ),
          jb, ib, cd, ldc );
        for( int i = 0; i < c.Length; i++ )
          c[i] = (float)cd[i];
      }
    }
  }
}
