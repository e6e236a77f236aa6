using System;
using System.Numerics;

namespace CenterSpace.NMath.Core
{
  public static partial class NMathKernel
  {
    public static partial class Kernel
    {
      // ?getrf: LU factorization with partial pivoting of the m x n matrix A (leading dimension m).
      // ipiv receives 0-based row interchanges; entries past min(m,n) are left as the identity.
      public static int LUFactorization( int m, int n, FloatDataBlock A, int[] ipiv )
      {
        Complex[] a = Lapack.Get( A, Lapack.Len( m, n, m ) );
        int info = Lapack.Getrf( m, n, a, m, ipiv );
        Lapack.Put( a, A );
        return info;
      }

      public static int LUFactorization( int m, int n, DoubleDataBlock A, int[] ipiv )
      {
        Complex[] a = Lapack.Get( A, Lapack.Len( m, n, m ) );
        int info = Lapack.Getrf( m, n, a, m, ipiv );
        Lapack.Put( a, A );
        return info;
      }

      public static int LUFactorization( int m, int n, FloatComplexDataBlock A, int[] ipiv )
      {
        Complex[] a = Lapack.Get( A, Lapack.Len( m, n, m ) );
        int info = Lapack.Getrf( m, n, a, m, ipiv );
        Lapack.Put( a, A );
        return info;
      }

      public static int LUFactorization( int m, int n, DoubleComplexDataBlock A, int[] ipiv )
      {
        Complex[] a = Lapack.Get( A, Lapack.Len( m, n, m ) );
        int info = Lapack.Getrf( m, n, a, m, ipiv );
        Lapack.Put( a, A );
        return info;
      }

      // ?getrs 'N': solves A X = B with the factors from LUFactorization; B is overwritten by X.
      public static int LUSolve( int n, int nrhs, FloatDataBlock A, int lda, int[] ipiv, FloatDataBlock B, int ldb )
      {
        Complex[] b = Lapack.Get( B, Lapack.Len( n, nrhs, ldb ) );
        Lapack.Getrs( n, nrhs, Lapack.Get( A, Lapack.Len( n, n, lda ) ), lda, ipiv, b, ldb );
        Lapack.Put( b, B );
        return 0;
      }

      public static int LUSolve( int n, int nrhs, DoubleDataBlock A, int lda, int[] ipiv, DoubleDataBlock B, int ldb )
      {
        Complex[] b = Lapack.Get( B, Lapack.Len( n, nrhs, ldb ) );
        Lapack.Getrs( n, nrhs, Lapack.Get( A, Lapack.Len( n, n, lda ) ), lda, ipiv, b, ldb );
        Lapack.Put( b, B );
        return 0;
      }

      public static int LUSolve( int n, int nrhs, FloatComplexDataBlock A, int lda, int[] ipiv, FloatComplexDataBlock B, int ldb )
      {
        Complex[] b = Lapack.Get( B, Lapack.Len( n, nrhs, ldb ) );
        Lapack.Getrs( n, nrhs, Lapack.Get( A, Lapack.Len( n, n, lda ) ), lda, ipiv, b, ldb );
        Lapack.Put( b, B );
        return 0;
      }

      public static int LUSolve( int n, int nrhs, DoubleComplexDataBlock A, int lda, int[] ipiv, DoubleComplexDataBlock B, int ldb )
      {
        Complex[] b = Lapack.Get( B, Lapack.Len( n, nrhs, ldb ) );
        Lapack.Getrs( n, nrhs, Lapack.Get( A, Lapack.Len( n, n, lda ) ), lda, ipiv, b, ldb );
        Lapack.Put( b, B );
        return 0;
      }

      // ?getri: overwrites the LU factors in A with the inverse of the original matrix.
      public static int LUInverse( int n, FloatDataBlock A, int lda, int[] ipiv )
      {
        Complex[] a = Lapack.Get( A, Lapack.Len( n, n, lda ) );
        int info = Lapack.Getri( n, a, lda, ipiv );
        Lapack.Put( a, A );
        return info;
      }

      public static int LUInverse( int n, DoubleDataBlock A, int lda, int[] ipiv )
      {
        Complex[] a = Lapack.Get( A, Lapack.Len( n, n, lda ) );
        int info = Lapack.Getri( n, a, lda, ipiv );
        Lapack.Put( a, A );
        return info;
      }

      public static int LUInverse( int n, FloatComplexDataBlock A, int lda, int[] ipiv )
      {
        Complex[] a = Lapack.Get( A, Lapack.Len( n, n, lda ) );
        int info = Lapack.Getri( n, a, lda, ipiv );
        Lapack.Put( a, A );
        return info;
      }

      public static int LUInverse( int n, DoubleComplexDataBlock A, int lda, int[] ipiv )
      {
        Complex[] a = Lapack.Get( A, Lapack.Len( n, n, lda ) );
        int info = Lapack.Getri( n, a, lda, ipiv );
        Lapack.Put( a, A );
        return info;
      }

      // ?gecon: reciprocal condition number in the 1-norm ('1' or 'O') or infinity norm ('I') from
      // the LU factors and the norm of the original matrix. The inverse's norm is computed, not
      // estimated.
      public static float LUCond( char norm, int n, float anorm, FloatDataBlock A, int lda )
      {
        return (float)Lapack.Gecon( norm, n, anorm, Lapack.Get( A, Lapack.Len( n, n, lda ) ), lda );
      }

      public static double LUCond( char norm, int n, double anorm, DoubleDataBlock A, int lda )
      {
        return Lapack.Gecon( norm, n, anorm, Lapack.Get( A, Lapack.Len( n, n, lda ) ), lda );
      }

      public static float LUCond( char norm, int n, float anorm, FloatComplexDataBlock A, int lda )
      {
        return (float)Lapack.Gecon( norm, n, anorm, Lapack.Get( A, Lapack.Len( n, n, lda ) ), lda );
      }

      public static double LUCond( char norm, int n, double anorm, DoubleComplexDataBlock A, int lda )
      {
        return Lapack.Gecon( norm, n, anorm, Lapack.Get( A, Lapack.Len( n, n, lda ) ), lda );
      }

      // ?gelsy: minimum-norm least squares by a complete orthogonal factorization. Returns the
      // effective rank; B's first n rows receive the solution, jpvt the 0-based column order.
      public static int LeastSquareCO( int m, int n, int nrhs, FloatDataBlock A, int lda, FloatDataBlock B, int ldb,
        int[] jpvt, float rcond )
      {
        Complex[] a = Lapack.Get( A, Lapack.Len( m, n, lda ) ), b = Lapack.Get( B, Lapack.Len( Math.Max( m, n ), nrhs, ldb ) );
        int rank = Lapack.Gelsy( m, n, nrhs, a, lda, b, ldb, jpvt, rcond );
        Lapack.Put( a, A );
        Lapack.Put( b, B );
        return rank;
      }

      public static int LeastSquareCO( int m, int n, int nrhs, DoubleDataBlock A, int lda, DoubleDataBlock B, int ldb,
        int[] jpvt, double rcond )
      {
        Complex[] a = Lapack.Get( A, Lapack.Len( m, n, lda ) ), b = Lapack.Get( B, Lapack.Len( Math.Max( m, n ), nrhs, ldb ) );
        int rank = Lapack.Gelsy( m, n, nrhs, a, lda, b, ldb, jpvt, rcond );
        Lapack.Put( a, A );
        Lapack.Put( b, B );
        return rank;
      }

      public static int LeastSquareCO( int m, int n, int nrhs, FloatComplexDataBlock A, int lda, FloatComplexDataBlock B,
        int ldb, int[] jpvt, float rcond )
      {
        Complex[] a = Lapack.Get( A, Lapack.Len( m, n, lda ) ), b = Lapack.Get( B, Lapack.Len( Math.Max( m, n ), nrhs, ldb ) );
        int rank = Lapack.Gelsy( m, n, nrhs, a, lda, b, ldb, jpvt, rcond );
        Lapack.Put( a, A );
        Lapack.Put( b, B );
        return rank;
      }

      public static int LeastSquareCO( int m, int n, int nrhs, DoubleComplexDataBlock A, int lda, DoubleComplexDataBlock B,
        int ldb, int[] jpvt, double rcond )
      {
        Complex[] a = Lapack.Get( A, Lapack.Len( m, n, lda ) ), b = Lapack.Get( B, Lapack.Len( Math.Max( m, n ), nrhs, ldb ) );
        int rank = Lapack.Gelsy( m, n, nrhs, a, lda, b, ldb, jpvt, rcond );
        Lapack.Put( a, A );
        Lapack.Put( b, B );
        return rank;
      }

      // ?trtrs: solves op(A) X = B for the upper ('U') or lower ('L') triangle of A, op = 'N', 'T'
      // or 'C'. Returns i+1 if A(i,i) is exactly zero.
      public static int SolveTriSystem( char uplo, char trans, int n, int nrhs, DoubleDataBlock A, int lda,
        DoubleDataBlock B, int ldb )
      {
        Complex[] b = Lapack.Get( B, Lapack.Len( n, nrhs, ldb ) );
        int info = Lapack.Trtrs( uplo, trans, n, nrhs, Lapack.Get( A, Lapack.Len( n, n, lda ) ), lda, b, ldb );
        Lapack.Put( b, B );
        return info;
      }

      public static int SolveTriSystem( char uplo, char trans, int n, int nrhs, DoubleComplexDataBlock A, int lda,
        DoubleComplexDataBlock B, int ldb )
      {
        Complex[] b = Lapack.Get( B, Lapack.Len( n, nrhs, ldb ) );
        int info = Lapack.Trtrs( uplo, trans, n, nrhs, Lapack.Get( A, Lapack.Len( n, n, lda ) ), lda, b, ldb );
        Lapack.Put( b, B );
        return info;
      }
    }

    /// <summary>
    /// Managed dense LAPACK routines on column-major System.Numerics.Complex arrays (element (i,j)
    /// at i + j*ld). Every element type is widened to Complex on the way in and narrowed on the
    /// way out; real data stays real through these routines.
    /// </summary>
    internal static partial class Lapack
    {
      internal static int Len( int rows, int cols, int ld )
      {
        return ( rows <= 0 || cols <= 0 ) ? 0 : ld * ( cols - 1 ) + rows;
      }

      // The n x n identity, column-major with leading dimension n.
      internal static Complex[] Identity( int n )
      {
        Complex[] x = new Complex[n * n];
        for( int i = 0; i < n; i++ ) x[i + i * n] = 1;
        return x;
      }

      internal static Complex[] Get( FloatDataBlock b, int len )
      {
        Complex[] r = new Complex[Math.Min( len, b.Data.Length - b.Offset )];
        for( int i = 0; i < r.Length; i++ ) r[i] = b.Data[b.Offset + i];
        return r;
      }

      internal static Complex[] Get( DoubleDataBlock b, int len )
      {
        Complex[] r = new Complex[Math.Min( len, b.Data.Length - b.Offset )];
        for( int i = 0; i < r.Length; i++ ) r[i] = b.Data[b.Offset + i];
        return r;
      }

      internal static Complex[] Get( FloatComplexDataBlock b, int len )
      {
        Complex[] r = new Complex[Math.Min( len, b.Data.Length - b.Offset )];
        for( int i = 0; i < r.Length; i++ ) r[i] = new Complex( b.Data[b.Offset + i].Real, b.Data[b.Offset + i].Imag );
        return r;
      }

      internal static Complex[] Get( DoubleComplexDataBlock b, int len )
      {
        Complex[] r = new Complex[Math.Min( len, b.Data.Length - b.Offset )];
        for( int i = 0; i < r.Length; i++ ) r[i] = new Complex( b.Data[b.Offset + i].Real, b.Data[b.Offset + i].Imag );
        return r;
      }

      internal static void Put( Complex[] a, FloatDataBlock b )
      {
        for( int i = 0; i < a.Length; i++ ) b.Data[b.Offset + i] = (float)a[i].Real;
      }

      internal static void Put( Complex[] a, DoubleDataBlock b )
      {
        for( int i = 0; i < a.Length; i++ ) b.Data[b.Offset + i] = a[i].Real;
      }

      internal static void Put( Complex[] a, FloatComplexDataBlock b )
      {
        for( int i = 0; i < a.Length; i++ ) b.Data[b.Offset + i] = new FloatComplex( (float)a[i].Real, (float)a[i].Imaginary );
      }

      internal static void Put( Complex[] a, DoubleComplexDataBlock b )
      {
        for( int i = 0; i < a.Length; i++ ) b.Data[b.Offset + i] = new DoubleComplex( a[i].Real, a[i].Imaginary );
      }

      internal static int Getrf( int m, int n, Complex[] a, int lda, int[] ipiv )
      {
        int info = 0, k = Math.Min( m, n );
        for( int i = k; i < ipiv.Length; i++ ) ipiv[i] = i;
        for( int j = 0; j < k; j++ )
        {
          int p = j;
          for( int i = j + 1; i < m; i++ )
            if( Complex.Abs( a[i + j * lda] ) > Complex.Abs( a[p + j * lda] ) ) p = i;
          ipiv[j] = p;
          if( a[p + j * lda] == Complex.Zero )
          {
            if( info == 0 ) info = j + 1;
            continue;
          }
          if( p != j ) SwapRows( a, lda, n, j, p );
          for( int i = j + 1; i < m; i++ ) a[i + j * lda] /= a[j + j * lda];
          for( int c = j + 1; c < n; c++ )
            for( int i = j + 1; i < m; i++ ) a[i + c * lda] -= a[i + j * lda] * a[j + c * lda];
        }
        return info;
      }

      internal static void Getrs( int n, int nrhs, Complex[] a, int lda, int[] ipiv, Complex[] b, int ldb )
      {
        SwapRows( b, ldb, nrhs, ipiv, n );
        Trtrs( 'L', 'N', n, nrhs, a, lda, b, ldb, true );
        Trtrs( 'U', 'N', n, nrhs, a, lda, b, ldb );
      }

      internal static int Getri( int n, Complex[] a, int lda, int[] ipiv )
      {
        for( int i = 0; i < n; i++ )
          if( a[i + i * lda] == Complex.Zero ) return i + 1;
        Complex[] x = Identity( n );
        Getrs( n, n, a, lda, ipiv, x, n );
        for( int j = 0; j < n; j++ )
          for( int i = 0; i < n; i++ ) a[i + j * lda] = x[i + j * n];
        return 0;
      }

      internal static double Gecon( char norm, int n, double anorm, Complex[] a, int lda )
      {
        if( n == 0 ) return 1;
        if( anorm == 0 ) return 0;
        int[] ipiv = new int[n];
        for( int i = 0; i < n; i++ ) ipiv[i] = i;
        Complex[] inv = (Complex[])a.Clone();
        if( Getri( n, inv, lda, ipiv ) != 0 ) return 0;
        // The row interchanges only permute the columns of the inverse, which leaves both norms
        // unchanged, so the factors' inverse U^-1 L^-1 is used as it stands.
        bool one = ( norm == '1' || norm == 'O' || norm == 'o' );
        double invNorm = 0;
        for( int j = 0; j < n; j++ )
        {
          double s = 0;
          for( int i = 0; i < n; i++ ) s += one ? Complex.Abs( inv[i + j * lda] ) : Complex.Abs( inv[j + i * lda] );
          invNorm = Math.Max( invNorm, s );
        }
        return 1.0 / ( anorm * invNorm );
      }

      // Solves op(T) X = B, T the upper or lower triangle of a (unit diagonal if asked).
      internal static int Trtrs( char uplo, char trans, int n, int nrhs, Complex[] a, int lda, Complex[] b, int ldb,
        bool unit = false )
      {
        if( !unit )
          for( int i = 0; i < n; i++ )
            if( a[i + i * lda] == Complex.Zero ) return i + 1;
        bool upper = char.ToUpper( uplo ) == 'U';
        char t = char.ToUpper( trans );
        // op(T) is upper triangular when T is upper and not transposed, or lower and transposed.
        bool backward = upper == ( t == 'N' );
        for( int c = 0; c < nrhs; c++ )
        {
          for( int s = 0; s < n; s++ )
          {
            int i = backward ? n - 1 - s : s;
            Complex sum = b[i + c * ldb];
            for( int k = backward ? i + 1 : 0; k < ( backward ? n : i ); k++ )
              sum -= Op( a, lda, t, i, k ) * b[k + c * ldb];
            b[i + c * ldb] = unit ? sum : sum / Op( a, lda, t, i, i );
          }
        }
        return 0;
      }

      // Element (i,k) of op(A).
      internal static Complex Op( Complex[] a, int lda, char trans, int i, int k )
      {
        if( trans == 'N' ) return a[i + k * lda];
        return trans == 'C' ? Complex.Conjugate( a[k + i * lda] ) : a[k + i * lda];
      }

      internal static void SwapRows( Complex[] a, int lda, int n, int r1, int r2 )
      {
        for( int c = 0; c < n; c++ )
        {
          Complex t = a[r1 + c * lda];
          a[r1 + c * lda] = a[r2 + c * lda];
          a[r2 + c * lda] = t;
        }
      }

      private static void SwapRows( Complex[] b, int ldb, int nrhs, int[] ipiv, int n )
      {
        for( int i = 0; i < n; i++ )
          if( ipiv[i] != i ) SwapRows( b, ldb, nrhs, i, ipiv[i] );
      }

      // ?geqrf / ?geqp3: Householder QR, A P = Q R. R in the upper triangle, the reflectors
      // v (v[0] = 1 implied) below it, scalars in tau (length min(m,n)). With pivoting, columns
      // whose jpvt entry is nonzero are moved to the front and kept there; the others are chosen
      // by largest remaining norm. jpvt then holds the 0-based original index of each column.
      internal static void Geqrf( int m, int n, Complex[] a, int lda, Complex[] tau, int[] jpvt )
      {
        int k = Math.Min( m, n ), nfixed = 0;
        if( jpvt != null )
        {
          int[] order = new int[n];
          for( int j = 0; j < n; j++ ) if( jpvt[j] != 0 ) order[nfixed++] = j;
          int next = nfixed;
          for( int j = 0; j < n; j++ ) if( jpvt[j] == 0 ) order[next++] = j;
          Complex[] copy = (Complex[])a.Clone();
          for( int j = 0; j < n; j++ )
          {
            for( int i = 0; i < m; i++ ) a[i + j * lda] = copy[i + order[j] * lda];
            jpvt[j] = order[j];
          }
        }
        for( int j = 0; j < k; j++ )
        {
          if( jpvt != null && j >= nfixed )
          {
            int p = j;
            double best = -1;
            for( int c = j; c < n; c++ )
            {
              double s = 0;
              for( int i = j; i < m; i++ ) s += Norm2( a[i + c * lda] );
              if( s > best ) { best = s; p = c; }
            }
            if( p != j )
            {
              for( int i = 0; i < m; i++ )
              {
                Complex t = a[i + j * lda]; a[i + j * lda] = a[i + p * lda]; a[i + p * lda] = t;
              }
              int tp = jpvt[j]; jpvt[j] = jpvt[p]; jpvt[p] = tp;
            }
          }
          tau[j] = Larfg( m - j, a, j + j * lda );
          ApplyReflector( a, j + j * lda, m - j, Complex.Conjugate( tau[j] ), a, j + ( j + 1 ) * lda, lda, n - j - 1 );
        }
      }

      internal static double Norm2( Complex z )
      {
        return z.Real * z.Real + z.Imaginary * z.Imaginary;
      }

      // ?larfg on x = a[off .. off+len-1]: makes H^H x = (beta, 0, ..., 0), H = I - tau v v^H, and
      // stores beta in x[0] and v[1..] in x[1..]. Returns tau.
      private static Complex Larfg( int len, Complex[] a, int off )
      {
        Complex alpha = a[off];
        double xnorm = 0;
        for( int i = 1; i < len; i++ ) xnorm += Norm2( a[off + i] );
        if( xnorm == 0 && alpha.Imaginary == 0 ) return Complex.Zero;
        double beta = Math.Sqrt( Norm2( alpha ) + xnorm );
        if( alpha.Real >= 0 ) beta = -beta;
        Complex tau = new Complex( ( beta - alpha.Real ) / beta, -alpha.Imaginary / beta );
        Complex scale = 1.0 / ( alpha - beta );
        for( int i = 1; i < len; i++ ) a[off + i] *= scale;
        a[off] = beta;
        return tau;
      }

      // C := (I - t v v^H) C for the len x ncols block of c at coff (leading dimension ldc);
      // v is read from a[voff..], with v[0] = 1.
      internal static void ApplyReflector( Complex[] a, int voff, int len, Complex t, Complex[] c, int coff, int ldc,
        int ncols )
      {
        if( t == Complex.Zero ) return;
        for( int j = 0; j < ncols; j++ )
        {
          int o = coff + j * ldc;
          Complex w = c[o];
          for( int i = 1; i < len; i++ ) w += Complex.Conjugate( a[voff + i] ) * c[o + i];
          w *= t;
          c[o] -= w;
          for( int i = 1; i < len; i++ ) c[o + i] -= a[voff + i] * w;
        }
      }

      // ?ungqr: overwrites the first n columns of a (m x n, n <= m) with the first n columns of
      // Q = H(0) H(1) ... H(k-1).
      internal static void Ungqr( int m, int n, int k, Complex[] a, int lda, Complex[] tau )
      {
        Complex[] v = (Complex[])a.Clone();
        for( int j = 0; j < n; j++ )
          for( int i = 0; i < m; i++ ) a[i + j * lda] = ( i == j ) ? Complex.One : Complex.Zero;
        for( int r = k - 1; r >= 0; r-- )
          ApplyReflector( v, r + r * lda, m - r, tau[r], a, r, lda, n );
      }

      // ?unmqr, side 'L': C := Q C ('N') or Q^H C ('T' or 'C'), C being m x n.
      internal static void Unmqr( char trans, int m, int n, int k, Complex[] a, int lda, Complex[] tau, Complex[] c,
        int ldc )
      {
        bool noTrans = char.ToUpper( trans ) == 'N';
        for( int s = 0; s < k; s++ )
        {
          int r = noTrans ? k - 1 - s : s;
          ApplyReflector( a, r + r * lda, m - r, noTrans ? tau[r] : Complex.Conjugate( tau[r] ), c, r, ldc, n );
        }
      }

      internal static int Gelsy( int m, int n, int nrhs, Complex[] a, int lda, Complex[] b, int ldb, int[] jpvt,
        double rcond )
      {
        int k = Math.Min( m, n );
        Complex[] tau = new Complex[k];
        Geqrf( m, n, a, lda, tau, jpvt );
        // Effective rank: the leading diagonal entries of R above rcond times the largest one.
        int rank = 0;
        double r00 = k > 0 ? Complex.Abs( a[0] ) : 0;
        while( rank < k && Complex.Abs( a[rank + rank * lda] ) > rcond * r00 ) rank++;
        Unmqr( 'C', m, nrhs, k, a, lda, tau, b, ldb );
        Complex[] z = new Complex[n * nrhs];
        for( int c = 0; c < nrhs; c++ )
          for( int i = 0; i < rank; i++ ) z[i + c * n] = b[i + c * ldb];
        if( rank == n )
          Trtrs( 'U', 'N', n, nrhs, a, lda, z, n );
        else if( rank > 0 )
        {
          // [R11 R12] = S^H Z^H from the QR of its conjugate transpose; the minimum-norm solution
          // is Z (S^H)^-1 c.
          Complex[] t = new Complex[n * rank], ttau = new Complex[rank];
          for( int i = 0; i < rank; i++ )
            for( int j = i; j < n; j++ ) t[j + i * n] = Complex.Conjugate( a[i + j * lda] );
          Geqrf( n, rank, t, n, ttau, null );
          Trtrs( 'U', 'C', rank, nrhs, t, n, z, n );
          Unmqr( 'N', n, nrhs, rank, t, n, ttau, z, n );
        }
        for( int c = 0; c < nrhs; c++ )
          for( int j = 0; j < n; j++ ) b[jpvt[j] + c * ldb] = z[j + c * n];
        return rank;
      }
    }
  }
}
