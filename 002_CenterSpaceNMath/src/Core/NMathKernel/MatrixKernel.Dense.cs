/*
 * Runs dense QR, SVD and eigen decompositions behind LAPACK-style signatures for float, double and
 * complex data blocks. Each public MatrixKernel method fetches its blocks as column-major Complex
 * arrays through Lapack.Get and Lapack.Len, runs a Lapack helper, and hands the results to
 * Lapack.Put. The SVD and eigen helpers shown here build Math.NET matrices, decompose them, then
 * reorder and reshape the output into LAPACK conventions. Those conventions are: singular values
 * in decreasing order, symmetric eigenvalues in ascending order, and real eigenvectors stored as
 * real/imaginary column pairs. A Math.NET NonConvergenceException becomes a nonzero info return
 * instead of escaping.
 */
using System;
using System.Numerics;
using MathNet.Numerics.LinearAlgebra;
using RealMatrix = MathNet.Numerics.LinearAlgebra.Matrix<double>;
using ComplexMatrix = MathNet.Numerics.LinearAlgebra.Matrix<System.Numerics.Complex>;

namespace CenterSpace.NMath.Core
{
  public static partial class NMathKernel
  {
    public static partial class MatrixKernel
    {
      // ?geqrf: QR factorization without pivoting; R and the Householder reflectors overwrite A.
      public static int QRDecomp( int m, int n, FloatDataBlock A, int lda, FloatDataBlock tau )
      {
        // The tau buffer t has one slot per reflector, min(m, n); for m = 5, n = 3 that is 3.
        // Passing null where the pivoting overloads pass jpvt gives Geqrf no pivot array.
        Complex[] a = Lapack.Get( A, Lapack.Len( m, n, lda ) ), t = new Complex[Math.Min( m, n )];
        Lapack.Geqrf( m, n, a, lda, t, null );
        Lapack.Put( a, A );
        Lapack.Put( t, tau );
        return 0;
      }

      public static int QRDecomp( int m, int n, DoubleDataBlock A, int lda, DoubleDataBlock tau )
      {
        Complex[] a = Lapack.Get( A, Lapack.Len( m, n, lda ) ), t = new Complex[Math.Min( m, n )];
        Lapack.Geqrf( m, n, a, lda, t, null );
        Lapack.Put( a, A );
        Lapack.Put( t, tau );
        return 0;
      }

      public static int QRDecomp( int m, int n, FloatComplexDataBlock A, int lda, FloatComplexDataBlock tau )
      {
        // Complex blocks take exactly the same Get, Geqrf, Put path, because the Complex working
        // array serves every element type.
        Complex[] a = Lapack.Get( A, Lapack.Len( m, n, lda ) ), t = new Complex[Math.Min( m, n )];
        Lapack.Geqrf( m, n, a, lda, t, null );
        Lapack.Put( a, A );
        Lapack.Put( t, tau );
        return 0;
      }

      public static int QRDecomp( int m, int n, DoubleComplexDataBlock A, int lda, DoubleComplexDataBlock tau )
      {
        Complex[] a = Lapack.Get( A, Lapack.Len( m, n, lda ) ), t = new Complex[Math.Min( m, n )];
        Lapack.Geqrf( m, n, a, lda, t, null );
        Lapack.Put( a, A );
        Lapack.Put( t, tau );
        return 0;
      }

      // ?geqp3: QR with column pivoting; nonzero jpvt entries mark leading columns, and on return
      // jpvt[i] is the 0-based original index of column i of A*P.
      public static int QRDecompWithPivoting( int m, int n, FloatDataBlock A, int lda, int[] jpvt, FloatDataBlock tau )
      {
        // Unlike QRDecomp, jpvt is handed to Geqrf, so the leading-column marks go in and the
        // column permutation comes back through the same array.
        Complex[] a = Lapack.Get( A, Lapack.Len( m, n, lda ) ), t = new Complex[Math.Min( m, n )];
        Lapack.Geqrf( m, n, a, lda, t, jpvt );
        Lapack.Put( a, A );
        Lapack.Put( t, tau );
        return 0;
      }

      public static int QRDecompWithPivoting( int m, int n, DoubleDataBlock A, int lda, int[] jpvt, DoubleDataBlock tau )
      {
        Complex[] a = Lapack.Get( A, Lapack.Len( m, n, lda ) ), t = new Complex[Math.Min( m, n )];
        Lapack.Geqrf( m, n, a, lda, t, jpvt );
        Lapack.Put( a, A );
        Lapack.Put( t, tau );
        return 0;
      }

      public static int QRDecompWithPivoting( int m, int n, FloatComplexDataBlock A, int lda, int[] jpvt,
        FloatComplexDataBlock tau )
      {
        Complex[] a = Lapack.Get( A, Lapack.Len( m, n, lda ) ), t = new Complex[Math.Min( m, n )];
        Lapack.Geqrf( m, n, a, lda, t, jpvt );
        Lapack.Put( a, A );
        Lapack.Put( t, tau );
        return 0;
      }

      public static int QRDecompWithPivoting( int m, int n, DoubleComplexDataBlock A, int lda, int[] jpvt,
        DoubleComplexDataBlock tau )
      {
        Complex[] a = Lapack.Get( A, Lapack.Len( m, n, lda ) ), t = new Complex[Math.Min( m, n )];
        Lapack.Geqrf( m, n, a, lda, t, jpvt );
        Lapack.Put( a, A );
        Lapack.Put( t, tau );
        return 0;
      }

      // ?orgqr / ?ungqr: overwrites the first n columns of Q (the factored matrix) with those of
      // Q = H(0) ... H(k-1).
      public static void GetQFromQR( int m, int n, int k, FloatDataBlock Q, int ldq, FloatDataBlock tau )
      {
        // Only the first k tau entries are fetched, one per reflector H(0) through H(k-1); Q is
        // read as an m x n block with stride ldq and written back in place.
        Complex[] q = Lapack.Get( Q, Lapack.Len( m, n, ldq ) );
        Lapack.Ungqr( m, n, k, q, ldq, Lapack.Get( tau, k ) );
        Lapack.Put( q, Q );
      }

      public static void GetQFromQR( int m, int n, int k, DoubleDataBlock Q, int ldq, DoubleDataBlock tau )
      {
        Complex[] q = Lapack.Get( Q, Lapack.Len( m, n, ldq ) );
        Lapack.Ungqr( m, n, k, q, ldq, Lapack.Get( tau, k ) );
        Lapack.Put( q, Q );
      }

      public static void GetQFromQR( int m, int n, int k, DoubleComplexDataBlock Q, int ldq, DoubleComplexDataBlock tau )
      {
        Complex[] q = Lapack.Get( Q, Lapack.Len( m, n, ldq ) );
        Lapack.Ungqr( m, n, k, q, ldq, Lapack.Get( tau, k ) );
        Lapack.Put( q, Q );
      }

      // ?ormqr / ?unmqr from the left ('L'): C := Q C ('N') or Q^H C ('T', 'C'), C being m x n.
      public static int MultiplyByQFromQR( char side, char trans, int m, int n, int k, DoubleDataBlock A, int lda,
        DoubleDataBlock tau, DoubleDataBlock C, int ldc )
      {
        // Only the first k columns of A, where the reflectors sit, are fetched; C is the only
        // block written back.
        Complex[] c = Lapack.Get( C, Lapack.Len( m, n, ldc ) );
        Lapack.Unmqr( trans, m, n, k, Lapack.Get( A, Lapack.Len( m, k, lda ) ), lda, Lapack.Get( tau, k ), c, ldc );
        Lapack.Put( c, C );
        return 0;
      }

      public static int MultiplyByQFromQR( char side, char trans, int m, int n, int k, DoubleComplexDataBlock A,
        int lda, DoubleComplexDataBlock tau, DoubleComplexDataBlock C, int ldc )
      {
        Complex[] c = Lapack.Get( C, Lapack.Len( m, n, ldc ) );
        Lapack.Unmqr( trans, m, n, k, Lapack.Get( A, Lapack.Len( m, k, lda ) ), lda, Lapack.Get( tau, k ), c, ldc );
        Lapack.Put( c, C );
        return 0;
      }

      // ?trmv with a non-unit diagonal: x := op(T) x, T the uplo triangle of A; element i of x
      // is at Offset + i*incx.
      public static void TriangularProduct( char uplo, char trans, int n, DoubleDataBlock A, int lda,
        DoubleDataBlock x, int incx )
      {
        // The strided vector is gathered into a contiguous array first: with Offset 1 and incx 2,
        // v takes Data[1], Data[3], Data[5]. Trmv builds its result in a new array, so every
        // product term uses the original x.
        Complex[] v = new Complex[n];
        for( int i = 0; i < n; i++ ) v[i] = x.Data[x.Offset + i * incx];
        v = Lapack.Trmv( uplo, trans, n, Lapack.Get( A, Lapack.Len( n, n, lda ) ), lda, v );
        // Real A and real x give a real product, so the Real part is the whole result scattered
        // back to the same strided slots.
        for( int i = 0; i < n; i++ ) x.Data[x.Offset + i * incx] = v[i].Real;
      }

      public static void TriangularProduct( char uplo, char trans, int n, DoubleComplexDataBlock A, int lda,
        DoubleComplexDataBlock x, int incx )
      {
        Complex[] v = new Complex[n];
        // DoubleComplex and System.Numerics.Complex are converted field by field on the way in and
        // on the way out.
        for( int i = 0; i < n; i++ ) v[i] = new Complex( x.Data[x.Offset + i * incx].Real, x.Data[x.Offset + i * incx].Imag );
        v = Lapack.Trmv( uplo, trans, n, Lapack.Get( A, Lapack.Len( n, n, lda ) ), lda, v );
        for( int i = 0; i < n; i++ ) x.Data[x.Offset + i * incx] = new DoubleComplex( v[i].Real, v[i].Imaginary );
      }

      // ?gesvd: singular values in decreasing order into s; jobu/jobvt 'A' (all m or n vectors),
      // 'S' (the first min(m,n)) or 'N' (none) into U (m x ucols) and VT (vtrows x n).
      public static int SVDFromGeneral( char jobu, char jobvt, int m, int n, FloatDataBlock A, int lda, FloatDataBlock s,
        FloatDataBlock U, int ldu, FloatDataBlock VT, int ldvt )
      {
        // The U buffer has SvdCount(jobu, m, n) columns: for m = 5 and n = 3 that is 5 for 'A', 3
        // for 'S' and 0 for 'N'. VT likewise has SvdCount(jobvt, n, m) rows.
        Complex[] sv = new Complex[Math.Min( m, n )], u = Lapack.Get( U, Lapack.Len( m, Lapack.SvdCount( jobu, m, n ), ldu ) ),
          vt = Lapack.Get( VT, Lapack.Len( Lapack.SvdCount( jobvt, n, m ), n, ldvt ) );
        // The true flag makes Gesvd decompose the real parts as a real matrix. On nonconvergence
        // it returns 1 before writing anything, so sv is still all zero and u and vt are passed to
        // Put as fetched.
        int info = Lapack.Gesvd( jobu, jobvt, m, n, Lapack.Get( A, Lapack.Len( m, n, lda ) ), lda, true, sv, u, ldu, vt, ldvt );
        Lapack.Put( sv, s );
        Lapack.Put( u, U );
        Lapack.Put( vt, VT );
        return info;
      }

      public static int SVDFromGeneral( char jobu, char jobvt, int m, int n, DoubleDataBlock A, int lda, DoubleDataBlock s,
        DoubleDataBlock U, int ldu, DoubleDataBlock VT, int ldvt )
      {
        Complex[] sv = new Complex[Math.Min( m, n )], u = Lapack.Get( U, Lapack.Len( m, Lapack.SvdCount( jobu, m, n ), ldu ) ),
          vt = Lapack.Get( VT, Lapack.Len( Lapack.SvdCount( jobvt, n, m ), n, ldvt ) );
        int info = Lapack.Gesvd( jobu, jobvt, m, n, Lapack.Get( A, Lapack.Len( m, n, lda ) ), lda, true, sv, u, ldu, vt, ldvt );
        Lapack.Put( sv, s );
        Lapack.Put( u, U );
        Lapack.Put( vt, VT );
        return info;
      }

      public static int SVDFromGeneral( char jobu, char jobvt, int m, int n, FloatComplexDataBlock A, int lda,
        FloatDataBlock s, FloatComplexDataBlock U, int ldu, FloatComplexDataBlock VT, int ldvt )
      {
        Complex[] sv = new Complex[Math.Min( m, n )], u = Lapack.Get( U, Lapack.Len( m, Lapack.SvdCount( jobu, m, n ), ldu ) ),
          vt = Lapack.Get( VT, Lapack.Len( Lapack.SvdCount( jobvt, n, m ), n, ldvt ) );
        // Passing false runs a full complex SVD; the singular values are still real and go into
        // the real block s.
        int info = Lapack.Gesvd( jobu, jobvt, m, n, Lapack.Get( A, Lapack.Len( m, n, lda ) ), lda, false, sv, u, ldu, vt, ldvt );
        Lapack.Put( sv, s );
        Lapack.Put( u, U );
        Lapack.Put( vt, VT );
        return info;
      }

      public static int SVDFromGeneral( char jobu, char jobvt, int m, int n, DoubleComplexDataBlock A, int lda,
        DoubleDataBlock s, DoubleComplexDataBlock U, int ldu, DoubleComplexDataBlock VT, int ldvt )
      {
        Complex[] sv = new Complex[Math.Min( m, n )], u = Lapack.Get( U, Lapack.Len( m, Lapack.SvdCount( jobu, m, n ), ldu ) ),
          vt = Lapack.Get( VT, Lapack.Len( Lapack.SvdCount( jobvt, n, m ), n, ldvt ) );
        int info = Lapack.Gesvd( jobu, jobvt, m, n, Lapack.Get( A, Lapack.Len( m, n, lda ) ), lda, false, sv, u, ldu, vt, ldvt );
        Lapack.Put( sv, s );
        Lapack.Put( u, U );
        Lapack.Put( vt, VT );
        return info;
      }

      // ?gesdd: jobz 'A', 'S' or 'N' asks the same vectors of both sides; the result equals ?gesvd's.
      public static int SVDFromGeneralDC( char jobz, int m, int n, FloatComplexDataBlock A, int lda, FloatDataBlock s,
        FloatComplexDataBlock U, int ldu, FloatComplexDataBlock VT, int ldvt )
      {
        // The single job code serves as both jobu and jobvt, so U and VT get the same count of
        // vectors.
        return SVDFromGeneral( jobz, jobz, m, n, A, lda, s, U, ldu, VT, ldvt );
      }

      public static int SVDFromGeneralDC( char jobz, int m, int n, DoubleDataBlock A, int lda, DoubleDataBlock s,
        DoubleDataBlock U, int ldu, DoubleDataBlock VT, int ldvt )
      {
        return SVDFromGeneral( jobz, jobz, m, n, A, lda, s, U, ldu, VT, ldvt );
      }

      // ?geev: eigenvalues wr + i wi; eigenvectors normalized to unit length with the largest
      // component real, stored as LAPACK does: a complex pair (positive imaginary part first)
      // takes columns j (real part) and j+1 (imaginary part).
      public static int EigDecompNoPreCondition( char jobvl, char jobvr, int n, FloatDataBlock A, int lda,
        FloatDataBlock wr, FloatDataBlock wi, FloatDataBlock VL, int ldvl, FloatDataBlock VR, int ldvr )
      {
        Complex[] w, vl, vr;
        // Geev leaves vl or vr null when the matching job is 'N'; the null checks below then skip
        // writing VL or VR.
        int info = Lapack.Geev( n, Lapack.Get( A, Lapack.Len( n, n, lda ) ), lda, true, jobvl, jobvr, out w, out vl, out vr );
        // The complex eigenvalues are split into their real parts for wr and their imaginary parts
        // for wi.
        Lapack.Put( Lapack.Parts( w, true ), wr );
        Lapack.Put( Lapack.Parts( w, false ), wi );
        if( vl != null ) Lapack.Put( Lapack.RealPairs( w, vl, n, ldvl ), VL );
        if( vr != null ) Lapack.Put( Lapack.RealPairs( w, vr, n, ldvr ), VR );
        return info;
      }

      public static int EigDecompNoPreCondition( char jobvl, char jobvr, int n, DoubleDataBlock A, int lda,
        DoubleDataBlock wr, DoubleDataBlock wi, DoubleDataBlock VL, int ldvl, DoubleDataBlock VR, int ldvr )
      {
        Complex[] w, vl, vr;
        int info = Lapack.Geev( n, Lapack.Get( A, Lapack.Len( n, n, lda ) ), lda, true, jobvl, jobvr, out w, out vl, out vr );
        Lapack.Put( Lapack.Parts( w, true ), wr );
        Lapack.Put( Lapack.Parts( w, false ), wi );
        if( vl != null ) Lapack.Put( Lapack.RealPairs( w, vl, n, ldvl ), VL );
        if( vr != null ) Lapack.Put( Lapack.RealPairs( w, vr, n, ldvr ), VR );
        return info;
      }

      // ?geev, complex: eigenvalues into w, left (u^H A = w u^H) and right eigenvectors by column.
      public static int EigDecompNoPreCondition( char jobvl, char jobvr, int n, FloatComplexDataBlock A, int lda,
        FloatComplexDataBlock w, FloatComplexDataBlock VL, int ldvl, FloatComplexDataBlock VR, int ldvr )
      {
        Complex[] ev, vl, vr;
        // Complex eigenvectors need no pairing, only a move from compact stride n to the caller's
        // leading dimension.
        int info = Lapack.Geev( n, Lapack.Get( A, Lapack.Len( n, n, lda ) ), lda, false, jobvl, jobvr, out ev, out vl, out vr );
        Lapack.Put( ev, w );
        if( vl != null ) Lapack.Put( Lapack.Relayout( vl, n, ldvl ), VL );
        if( vr != null ) Lapack.Put( Lapack.Relayout( vr, n, ldvr ), VR );
        return info;
      }

      public static int EigDecompNoPreCondition( char jobvl, char jobvr, int n, DoubleComplexDataBlock A, int lda,
        DoubleComplexDataBlock w, DoubleComplexDataBlock VL, int ldvl, DoubleComplexDataBlock VR, int ldvr )
      {
        Complex[] ev, vl, vr;
        int info = Lapack.Geev( n, Lapack.Get( A, Lapack.Len( n, n, lda ) ), lda, false, jobvl, jobvr, out ev, out vl, out vr );
        Lapack.Put( ev, w );
        if( vl != null ) Lapack.Put( Lapack.Relayout( vl, n, ldvl ), VL );
        if( vr != null ) Lapack.Put( Lapack.Relayout( vr, n, ldvr ), VR );
        return info;
      }

      // ?geevx with sense 'N': balancing changes only the accuracy of the results, not what they
      // are, and the condition numbers are not referenced, so this is ?geev.
      public static int GeneralEigDecomp( char balanc, char jobvl, char jobvr, char sense, int n, DoubleDataBlock A,
        int lda, DoubleDataBlock wr, DoubleDataBlock wi, DoubleDataBlock VL, int ldvl, DoubleDataBlock VR, int ldvr,
        DoubleDataBlock rconde, DoubleDataBlock rcondv )
      {
        return EigDecompNoPreCondition( jobvl, jobvr, n, A, lda, wr, wi, VL, ldvl, VR, ldvr );
      }

      public static int GeneralEigDecomp( char balanc, char jobvl, char jobvr, char sense, int n,
        DoubleComplexDataBlock A, int lda, DoubleComplexDataBlock w, DoubleComplexDataBlock VL, int ldvl,
        DoubleComplexDataBlock VR, int ldvr, DoubleDataBlock rconde, DoubleDataBlock rcondv )
      {
        return EigDecompNoPreCondition( jobvl, jobvr, n, A, lda, w, VL, ldvl, VR, ldvr );
      }

      // dspevx: eigenvalues (ascending) and, for jobz 'V', eigenvectors of the symmetric matrix
      // held as its packed upper triangle. range 'A' selects all, 'V' those in (vl, vu], 'I' the
      // 0-based positions il through iu. The selected values fill the front of w.
      public static int SymmetricPackedEigDecomp( char jobz, char range, int n, DoubleDataBlock AP, double vl, double vu,
        int il, int iu, double abstol, DoubleDataBlock w, DoubleDataBlock Z, int ldz, int[] ifail )
      {
        // Z is fetched whole, n x n with stride ldz, because Spevx writes each selected
        // eigenvector into a column of it. The packed input has n(n+1)/2 entries, which is 6 for n
        // = 3.
        Complex[] ev, z = Lapack.Get( Z, Lapack.Len( n, n, ldz ) );
        int info = Lapack.Spevx( jobz, range, n, Lapack.Get( AP, n * ( n + 1 ) / 2 ), true, vl, vu, il, iu, out ev, z, ldz );
        Lapack.Put( ev, w );
        Lapack.Put( z, Z );
        return info;
      }

      // zhpevx: the same for a Hermitian matrix held as its packed upper triangle.
      public static int SymmetricPackedEigDecomp( char jobz, char range, int n, DoubleComplexDataBlock AP, double vl,
        double vu, int il, int iu, double abstol, DoubleDataBlock w, DoubleComplexDataBlock Z, int ldz, int[] ifail )
      {
        Complex[] ev, z = Lapack.Get( Z, Lapack.Len( n, n, ldz ) );
        int info = Lapack.Spevx( jobz, range, n, Lapack.Get( AP, n * ( n + 1 ) / 2 ), false, vl, vu, il, iu, out ev, z, ldz );
        Lapack.Put( ev, w );
        Lapack.Put( z, Z );
        return info;
      }
    }

    internal static partial class Lapack
    {
      // y = op(T) x for the uplo triangle T of a.
      internal static Complex[] Trmv( char uplo, char trans, int n, Complex[] a, int lda, Complex[] x )
      {
        // Any uplo other than 'U' selects the lower triangle.
        bool upper = char.ToUpper( uplo ) == 'U';
        char t = char.ToUpper( trans );
        Complex[] y = new Complex[n];
        // This is an O(n^2) sweep over every (i, k) pair. Entries outside the chosen triangle are
        // skipped rather than read as zero.
        for( int i = 0; i < n; i++ )
          for( int k = 0; k < n; k++ )
          {
            // (i,k) of op(T) is (i,k) of T for 'N' and (k,i) of T otherwise.
            int r = t == 'N' ? i : k, c = t == 'N' ? k : i;
            // For an upper triangle with trans 'N', (i, k) counts when i <= k; for n = 2 this
            // gives y0 = T00 x0 + T01 x1 and y1 = T11 x1. Any trans other than 'N' swaps r and c,
            // so the triangle test applies to the transposed position.
            if( upper ? r <= c : r >= c ) y[i] += Op( a, lda, t, i, k ) * x[k];
          }
        return y;
      }

      internal static int SvdCount( char job, int dim, int other )
      {
        job = char.ToUpper( job );
        // With dim 5 and other 3, 'A' gives 5, 'S' gives 3, and 'N' or any other code gives 0
        // vectors.
        return job == 'A' ? dim : job == 'S' ? Math.Min( dim, other ) : 0;
      }

      internal static int Gesvd( char jobu, char jobvt, int m, int n, Complex[] a, int lda, bool real, Complex[] s,
        Complex[] u, int ldu, Complex[] vt, int ldvt )
      {
        int k = Math.Min( m, n );
        // An empty matrix returns success with nothing written.
        if( k == 0 ) return 0;
        ComplexMatrix U, VT;
        Complex[] sv;
        try
        {
          if( real )
          {
            // Element (i, j) is read from column-major a at i + j*lda. Svd(true) computes the
            // singular vectors, with full U (m x m) and VT (n x n).
            var svd = RealMatrix.Build.Dense( m, n, ( i, j ) => a[i + j * lda].Real ).Svd( true );
            sv = svd.S.Map( x => (Complex)x ).ToArray();
            U = svd.U.Map( x => (Complex)x );
            VT = svd.VT.Map( x => (Complex)x );
          }
          else
          {
            var svd = ComplexMatrix.Build.Dense( m, n, ( i, j ) => a[i + j * lda] ).Svd( true );
            sv = svd.S.ToArray();
            U = svd.U;
            VT = svd.VT;
          }
        }
        catch( MathNet.Numerics.NonConvergenceException )
        {
          // Nonconvergence is reported as info 1, before s, u or vt are touched.
          return 1;
        }
        // Decreasing order, with the vectors following their values.
        int[] order = new int[k];
        for( int i = 0; i < k; i++ ) order[i] = i;
        // The comparer sorts indices by descending singular value: for sv = [1, 3, 2], order
        // becomes [1, 2, 0] and s becomes [3, 2, 1].
        Array.Sort( order, ( p, q ) => sv[q].Real.CompareTo( sv[p].Real ) );
        for( int i = 0; i < k; i++ ) s[i] = sv[order[i]].Real;
        for( int j = 0; j < SvdCount( jobu, m, n ); j++ )
          for( int i = 0; i < m; i++ ) u[i + j * ldu] = U[i, j < k ? order[j] : j];
        for( int i = 0; i < SvdCount( jobvt, n, m ); i++ )
          for( int j = 0; j < n; j++ ) vt[i + j * ldvt] = VT[i < k ? order[i] : i, j];
        return 0;
      }

      // Eigenvalues and (when asked) right and left eigenvectors, as compact complex n x n arrays.
      // The left ones are the right eigenvectors of A^H (u^H A = w u^H means A^H u = conj(w) u),
      // each taken for the eigenvalue of A^H nearest conj(w[i]).
      internal static int Geev( int n, Complex[] a, int lda, bool real, char jobvl, char jobvr, out Complex[] w,
        out Complex[] vl, out Complex[] vr )
      {
        vl = vr = null;
        w = new Complex[n];
        // For n = 0, w is an empty array and both vector arrays stay null.
        if( n == 0 ) return 0;
        ComplexMatrix A = ComplexMatrix.Build.Dense( n, n, ( i, j ) => a[i + j * lda] );
        try
        {
          ComplexMatrix V = Evd( A, real, out w );
          // The right eigenvectors are normalized only when requested; otherwise vr stays null.
          if( char.ToUpper( jobvr ) != 'N' ) vr = Normalize( V );
          if( char.ToUpper( jobvl ) != 'N' )
          {
            Complex[] mu;
            // The eigenvectors of A^H come back in their own order. The loop below matches each
            // w[i] to the unused mu[j] nearest conj(w[i]). For w = [2, 1+i, 1-i] the targets are
            // [2, 1-i, 1+i], and each finds its counterpart.
            ComplexMatrix W = Evd( A.ConjugateTranspose(), real, out mu ), U = ComplexMatrix.Build.Dense( n, n );
            bool[] used = new bool[n];
            for( int i = 0; i < n; i++ )
            {
              int best = -1;
              for( int j = 0; j < n; j++ )
                if( !used[j] && ( best < 0 || ( mu[j] - Complex.Conjugate( w[i] ) ).Magnitude <
                  ( mu[best] - Complex.Conjugate( w[i] ) ).Magnitude ) ) best = j;
              // Marking the chosen column as used keeps repeated eigenvalues from sharing one
              // vector. On ties the strict < keeps the lowest index.
              used[best] = true;
              U.SetColumn( i, W.Column( best ) );
            }
            vl = Normalize( U );
          }
        }
        catch( MathNet.Numerics.NonConvergenceException )
        {
          // Nonconvergence returns n. Whatever of w, vl and vr had been assigned before the
          // failure is left as it was.
          return n;
        }
        return 0;
      }

      // Eigenvalues w and right eigenvectors (by column) of A, which holds real data when real is set.
      private static ComplexMatrix Evd( ComplexMatrix A, bool real, out Complex[] w )
      {
        int n = A.RowCount;
        if( !real )
        {
          var cevd = A.Evd();
          w = cevd.EigenValues.ToArray();
          return cevd.EigenVectors;
        }
        // Real data is decomposed by Math.NET's real solver. Its block-form eigenvectors are then
        // rebuilt into complex columns below.
        var evd = A.Real().Evd();
        w = evd.EigenValues.ToArray();
        ComplexMatrix V = ComplexMatrix.Build.Dense( n, n );
        for( int j = 0; j < n; j++ )
        {
          if( w[j].Imaginary == 0 )
          {
            for( int i = 0; i < n; i++ ) V[i, j] = evd.EigenVectors[i, j];
          }
          else
          {
            // A pair: columns j and j+1 hold the real and imaginary parts of the vector of w[j].
            for( int i = 0; i < n; i++ )
            {
              V[i, j] = new Complex( evd.EigenVectors[i, j], evd.EigenVectors[i, j + 1] );
              // For real A, if A v = λ v then A conj(v) = conj(λ) conj(v). Column j+1 therefore
              // receives the conjugate vector, the one for conj(w[j]).
              V[i, j + 1] = Complex.Conjugate( V[i, j] );
            }
            // Skips the partner column, which the pair step has already filled.
            j++;
          }
        }
        return V;
      }

      // Each column scaled to unit length and turned so that its largest component is real and
      // positive; returned column-major.
      private static Complex[] Normalize( ComplexMatrix V )
      {
        int n = V.RowCount;
        Complex[] r = new Complex[n * n];
        for( int j = 0; j < n; j++ )
        {
          double norm = 0;
          int big = 0;
          for( int i = 0; i < n; i++ )
          {
            // The sweep accumulates Norm2 of every entry and finds the entry of largest magnitude;
            // the strict > keeps the lowest index on ties.
            norm += Norm2( V[i, j] );
            if( V[i, j].Magnitude > V[big, j].Magnitude ) big = i;
          }
          // Multiplying V[big, j] by conj(V[big, j]) / |V[big, j]| gives |V[big, j]|, a positive
          // real, and the sqrt(norm) divisor sets the length. An all-zero column takes scale One
          // and stays zero, with no division.
          Complex scale = V[big, j].Magnitude == 0 ? Complex.One
            : Complex.Conjugate( V[big, j] ) / ( V[big, j].Magnitude * Math.Sqrt( norm ) );
          for( int i = 0; i < n; i++ ) r[i + j * n] = V[i, j] * scale;
        }
        return r;
      }

      internal static Complex[] Parts( Complex[] w, bool realPart )
      {
        Complex[] r = new Complex[w.Length];
        // Each result is stored as a Complex whose other component is zero.
        for( int i = 0; i < w.Length; i++ ) r[i] = realPart ? w[i].Real : w[i].Imaginary;
        return r;
      }

      // Compact complex eigenvectors to LAPACK's real layout with leading dimension ld.
      internal static Complex[] RealPairs( Complex[] w, Complex[] v, int n, int ld )
      {
        Complex[] r = new Complex[Len( n, n, ld )];
        for( int j = 0; j < n; j++ )
        {
          // For n = 3 and w = [5, 1+2i, 1-2i]: column 0 gets the real vector, column 1 the real
          // part of v1, and column 2 its imaginary part. The vector for 1-2i is never read, being
          // the conjugate of v1.
          bool pair = w[j].Imaginary != 0;
          for( int i = 0; i < n; i++ )
          {
            r[i + j * ld] = v[i + j * n].Real;
            if( pair ) r[i + ( j + 1 ) * ld] = v[i + j * n].Imaginary;
          }
          // Skips the partner eigenvalue, whose column the pair already filled.
          if( pair ) j++;
        }
        return r;
      }

      internal static Complex[] Relayout( Complex[] v, int n, int ld )
      {
        Complex[] r = new Complex[Len( n, n, ld )];
        for( int j = 0; j < n; j++ )
          for( int i = 0; i < n; i++ ) r[i + j * ld] = v[i + j * n];
        return r;
      }

      internal static int Spevx( char jobz, char range, int n, Complex[] ap, bool real, double vl, double vu, int il,
        int iu, out Complex[] w, Complex[] z, int ldz )
      {
        w = new Complex[n];
        if( n == 0 ) return 0;
        ComplexMatrix A = ComplexMatrix.Build.Dense( n, n );
        for( int j = 0; j < n; j++ )
          for( int i = 0; i <= j; i++ )
          {
            // Packed upper entry (i, j), i <= j, sits at i + j(j+1)/2. For n = 3 that places
            // (0,0), (0,1), (1,1), (0,2), (1,2), (2,2) at 0 through 5, and the lower half is
            // filled with conjugates.
            A[i, j] = ap[i + j * ( j + 1 ) / 2];
            A[j, i] = Complex.Conjugate( A[i, j] );
          }
        double[] values;
        ComplexMatrix V;
        try
        {
          if( real )
          {
            // The symmetric solver runs on the real parts; its vectors are widened to Complex so
            // both paths share V.
            var evd = A.Real().Evd( Symmetricity.Symmetric );
            values = evd.EigenValues.Real().ToArray();
            V = evd.EigenVectors.Map( x => (Complex)x );
          }
          else
          {
            var evd = A.Evd( Symmetricity.Hermitian );
            values = evd.EigenValues.Real().ToArray();
            V = evd.EigenVectors;
          }
        }
        catch( MathNet.Numerics.NonConvergenceException )
        {
          // Nonconvergence returns n with w still all zero and z untouched.
          return n;
        }
        int[] order = new int[n];
        for( int i = 0; i < n; i++ ) order[i] = i;
        // The indices are sorted by ascending eigenvalue, so s in the loop below is a rank in
        // sorted order.
        Array.Sort( order, ( p, q ) => values[p].CompareTo( values[q] ) );
        int found = 0;
        char rg = char.ToUpper( range );
        for( int s = 0; s < n; s++ )
        {
          double v = values[order[s]];
          // 'V' keeps values in the half-open interval (vl, vu], and 'I' keeps ranks il through iu
          // inclusive. For values [-1, 0.5, 2, 7], both il = 1, iu = 2 and vl = 0, vu = 2 give w =
          // [0.5, 2]. Any other range keeps every value.
          if( rg == 'V' && !( v > vl && v <= vu ) ) continue;
          if( rg == 'I' && ( s < il || s > iu ) ) continue;
          w[found] = v;
          if( char.ToUpper( jobz ) == 'V' )
            for( int i = 0; i < n; i++ ) z[i + found * ldz] = V[i, order[s]];
          found++;
        }
        return 0;
      }
    }
  }
}
