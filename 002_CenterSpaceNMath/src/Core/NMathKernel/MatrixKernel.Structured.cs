/*
 * Provides managed LAPACK-style factor, solve, inverse and condition routines for packed, band and
 * tridiagonal matrices over float, double and complex data blocks. Most public overloads follow
 * the same path. Each reads the span it needs from a data block into a Complex array through
 * Lapack.Get and runs one StructuredLapack routine on that array. When the routine writes a
 * result, the array is handed to Lapack.Put. Because all arithmetic is complex, the element types
 * share one code path. A factor call must come before its solve, inverse or condition call, which
 * reads the factored storage and, for band, tridiagonal and indefinite forms, the ipiv the factor
 * filled.
 */
using System;
using System.Numerics;

namespace CenterSpace.NMath.Core
{
  public static partial class NMathKernel
  {
    /// <summary>
    /// LAPACK routines for structured matrices, written in managed code: packed symmetric and
    /// Hermitian factorizations ('U' packed: element (i,j), i &lt;= j, at i + j(j+1)/2), general
    /// band LU (AB with ldab = 2kl + ku + 1, element (i,j) at kl + ku + i - j + j*ldab), positive
    /// definite band Cholesky ('U': element (i,j) at kd + i - j + j*ldab), tridiagonal LU and
    /// LDL', and the band product. Pivots of the band and tridiagonal LU are 0-based; the
    /// Bunch-Kaufman pivots keep the LAPACK sign convention (1-based, negative for 2x2 blocks).
    /// Results return the LAPACK info code, or the reciprocal condition number for the Cond members.
    /// </summary>
    public static partial class MatrixKernel
    {
      #region Packed positive definite (pptrf, pptrs, pptri, ppcon)

      /// <summary>
      /// Overwrites packed upper storage of a positive definite matrix with its Cholesky factor U,
      /// where A = U'*U. The info result is 0 on success, or j+1 when column j's pivot is not
      /// positive; columns after j are then left as they were read.
      /// </summary>
      public static int SymPDFact( int n, FloatDataBlock AP )
      {
        // Only the n(n+1)/2 packed entries are read: for n = 3, six values, the upper triangle
        // taken column by column.
        Complex[] a = Lapack.Get( AP, StructuredLapack.Packed( n ) );
        int info = StructuredLapack.Pptrf( n, a );
        // Put runs even when info is nonzero, so a failed factorization still hands back the
        // finished columns and the non-positive value left on the failing diagonal.
        Lapack.Put( a, AP );
        return info;
      }

      /// <summary>
      /// Real data stays real inside the Complex arithmetic, so the conjugations in Pptrf change
      /// nothing here.
      /// </summary>
      public static int SymPDFact( int n, DoubleDataBlock AP )
      {
        Complex[] a = Lapack.Get( AP, StructuredLapack.Packed( n ) );
        int info = StructuredLapack.Pptrf( n, a );
        Lapack.Put( a, AP );
        return info;
      }

      /// <summary>
      /// Complex data is factored as Hermitian, A = U^H*U, and only the real part of each diagonal
      /// serves as the pivot.
      /// </summary>
      public static int SymPDFact( int n, FloatComplexDataBlock AP )
      {
        Complex[] a = Lapack.Get( AP, StructuredLapack.Packed( n ) );
        int info = StructuredLapack.Pptrf( n, a );
        Lapack.Put( a, AP );
        return info;
      }

      public static int SymPDFact( int n, DoubleComplexDataBlock AP )
      {
        Complex[] a = Lapack.Get( AP, StructuredLapack.Packed( n ) );
        int info = StructuredLapack.Pptrf( n, a );
        Lapack.Put( a, AP );
        return info;
      }

      /// <summary>
      /// Solves A*X = B in B from the factor left by SymPDFact. B holds nrhs columns starting ldb
      /// apart. The return is always 0 because Pptrs has no failure path.
      /// </summary>
      public static int SolveSymPDFromFact( int n, int nrhs, FloatDataBlock AP, FloatDataBlock B, int ldb )
      {
        Complex[] b = Lapack.Get( B, Lapack.Len( n, nrhs, ldb ) );
        // The factor is read here and never written back, so AP keeps it for later solves.
        StructuredLapack.Pptrs( n, nrhs, Lapack.Get( AP, StructuredLapack.Packed( n ) ), b, ldb );
        Lapack.Put( b, B );
        return 0;
      }

      public static int SolveSymPDFromFact( int n, int nrhs, DoubleDataBlock AP, DoubleDataBlock B, int ldb )
      {
        Complex[] b = Lapack.Get( B, Lapack.Len( n, nrhs, ldb ) );
        StructuredLapack.Pptrs( n, nrhs, Lapack.Get( AP, StructuredLapack.Packed( n ) ), b, ldb );
        Lapack.Put( b, B );
        return 0;
      }

      public static int SolveSymPDFromFact( int n, int nrhs, FloatComplexDataBlock AP,
        FloatComplexDataBlock B, int ldb )
      {
        Complex[] b = Lapack.Get( B, Lapack.Len( n, nrhs, ldb ) );
        StructuredLapack.Pptrs( n, nrhs, Lapack.Get( AP, StructuredLapack.Packed( n ) ), b, ldb );
        Lapack.Put( b, B );
        return 0;
      }

      public static int SolveSymPDFromFact( int n, int nrhs, DoubleComplexDataBlock AP,
        DoubleComplexDataBlock B, int ldb )
      {
        Complex[] b = Lapack.Get( B, Lapack.Len( n, nrhs, ldb ) );
        StructuredLapack.Pptrs( n, nrhs, Lapack.Get( AP, StructuredLapack.Packed( n ) ), b, ldb );
        Lapack.Put( b, B );
        return 0;
      }

      /// <summary>
      /// Replaces the factor in AP with the packed upper triangle of inv(A). If factor diagonal j
      /// is exactly zero, the result is j+1 and the factor goes back to AP unchanged.
      /// </summary>
      public static int InverseFromSymPDFact( int n, FloatDataBlock AP )
      {
        Complex[] a = Lapack.Get( AP, StructuredLapack.Packed( n ) );
        int info = StructuredLapack.Pptri( n, a );
        Lapack.Put( a, AP );
        return info;
      }

      public static int InverseFromSymPDFact( int n, DoubleDataBlock AP )
      {
        Complex[] a = Lapack.Get( AP, StructuredLapack.Packed( n ) );
        int info = StructuredLapack.Pptri( n, a );
        Lapack.Put( a, AP );
        return info;
      }

      public static int InverseFromSymPDFact( int n, FloatComplexDataBlock AP )
      {
        Complex[] a = Lapack.Get( AP, StructuredLapack.Packed( n ) );
        int info = StructuredLapack.Pptri( n, a );
        Lapack.Put( a, AP );
        return info;
      }

      public static int InverseFromSymPDFact( int n, DoubleComplexDataBlock AP )
      {
        Complex[] a = Lapack.Get( AP, StructuredLapack.Packed( n ) );
        int info = StructuredLapack.Pptri( n, a );
        Lapack.Put( a, AP );
        return info;
      }

      /// <summary>
      /// The reciprocal condition number comes from the factor and the caller's 1-norm of the
      /// original A. The '1' norm suffices because a symmetric or Hermitian matrix has equal 1- and
      /// infinity-norms. The double result is narrowed to float.
      /// </summary>
      public static float CondNumberFromSymPDFact( int n, FloatDataBlock AP, float anorm )
      {
        Complex[] a = Lapack.Get( AP, StructuredLapack.Packed( n ) );
        // The lambda captures the factor once. RCond calls it with an n-by-n identity and ldb = n,
        // so the solve overwrites that identity with inv(A).
        return (float)StructuredLapack.RCond( '1', n, anorm, x => StructuredLapack.Pptrs( n, n, a, x, n ) );
      }

      public static double CondNumberFromSymPDFact( int n, DoubleDataBlock AP, double anorm )
      {
        Complex[] a = Lapack.Get( AP, StructuredLapack.Packed( n ) );
        return StructuredLapack.RCond( '1', n, anorm, x => StructuredLapack.Pptrs( n, n, a, x, n ) );
      }

      public static float CondNumberFromSymPDFact( int n, FloatComplexDataBlock AP, float anorm )
      {
        Complex[] a = Lapack.Get( AP, StructuredLapack.Packed( n ) );
        return (float)StructuredLapack.RCond( '1', n, anorm, x => StructuredLapack.Pptrs( n, n, a, x, n ) );
      }

      public static double CondNumberFromSymPDFact( int n, DoubleComplexDataBlock AP, double anorm )
      {
        Complex[] a = Lapack.Get( AP, StructuredLapack.Packed( n ) );
        return StructuredLapack.RCond( '1', n, anorm, x => StructuredLapack.Pptrs( n, n, a, x, n ) );
      }

      #endregion

      #region Packed indefinite, Bunch-Kaufman (dsptrf / zhptrf and their solve, inverse, condition)

      /// <summary>
      /// Performs a Bunch-Kaufman factorization A = U*D*U' of packed upper storage, where D has 1x1
      /// and 2x2 blocks. ipiv must hold n entries and receives the signed 1-based interchanges that
      /// the solve, inverse and condition members read. A nonzero info marks an exactly zero pivot
      /// column, but the factorization still runs to the end.
      /// </summary>
      public static int SymFact( int n, DoubleDataBlock AP, int[] ipiv )
      {
        Complex[] a = Lapack.Get( AP, StructuredLapack.Packed( n ) );
        int info = StructuredLapack.Sptrf( n, a, ipiv );
        Lapack.Put( a, AP );
        return info;
      }

      /// <summary>
      /// For complex data the factorization is Hermitian (U*D*U^H), not complex symmetric, because
      /// Sptrf conjugates in every update.
      /// </summary>
      public static int SymFact( int n, DoubleComplexDataBlock AP, int[] ipiv )
      {
        Complex[] a = Lapack.Get( AP, StructuredLapack.Packed( n ) );
        int info = StructuredLapack.Sptrf( n, a, ipiv );
        Lapack.Put( a, AP );
        return info;
      }

      public static int SolveSymFromFact( int n, int nrhs, DoubleDataBlock AP, int[] ipiv,
        DoubleDataBlock B, int ldb )
      {
        Complex[] b = Lapack.Get( B, Lapack.Len( n, nrhs, ldb ) );
        // Sptrs indexes the factor in full n-by-n storage, so the packed factor is unpacked first.
        // That copy is discarded and AP is never written.
        StructuredLapack.Sptrs( n, nrhs, StructuredLapack.Unpack( n, Lapack.Get( AP,
          StructuredLapack.Packed( n ) ) ), ipiv, b, ldb );
        Lapack.Put( b, B );
        return 0;
      }

      public static int SolveSymFromFact( int n, int nrhs, DoubleComplexDataBlock AP, int[] ipiv,
        DoubleComplexDataBlock B, int ldb )
      {
        Complex[] b = Lapack.Get( B, Lapack.Len( n, nrhs, ldb ) );
        StructuredLapack.Sptrs( n, nrhs, StructuredLapack.Unpack( n, Lapack.Get( AP,
          StructuredLapack.Packed( n ) ) ), ipiv, b, ldb );
        Lapack.Put( b, B );
        return 0;
      }

      /// <summary>
      /// Overwrites the factor in AP with the packed upper triangle of inv(A). A result of k+1
      /// marks an exactly zero 1x1 pivot at k, and AP then goes back as it was read.
      /// </summary>
      public static int InverseFromSymFact( int n, DoubleDataBlock AP, int[] ipiv )
      {
        Complex[] a = Lapack.Get( AP, StructuredLapack.Packed( n ) );
        int info = StructuredLapack.Sptri( n, a, ipiv );
        Lapack.Put( a, AP );
        return info;
      }

      public static int InverseFromSymFact( int n, DoubleComplexDataBlock AP, int[] ipiv )
      {
        Complex[] a = Lapack.Get( AP, StructuredLapack.Packed( n ) );
        int info = StructuredLapack.Sptri( n, a, ipiv );
        Lapack.Put( a, AP );
        return info;
      }

      public static double CondNumberFromSymFact( int n, DoubleDataBlock AP, int[] ipiv, double anorm )
      {
        // Unpacking once, outside the lambda, gives the solve that RCond performs full storage to
        // work on.
        Complex[] a = StructuredLapack.Unpack( n, Lapack.Get( AP, StructuredLapack.Packed( n ) ) );
        return StructuredLapack.RCond( '1', n, anorm, x => StructuredLapack.Sptrs( n, n, a, ipiv, x, n ) );
      }

      public static double CondNumberFromSymFact( int n, DoubleComplexDataBlock AP, int[] ipiv, double anorm )
      {
        Complex[] a = StructuredLapack.Unpack( n, Lapack.Get( AP, StructuredLapack.Packed( n ) ) );
        return StructuredLapack.RCond( '1', n, anorm, x => StructuredLapack.Sptrs( n, n, a, ipiv, x, n ) );
      }

      #endregion

      #region Positive definite band (pbtrf, pbtrs, pbcon)

      /// <summary>
      /// Performs a band Cholesky A = U'*U on upper band storage with kd superdiagonals; ldab must
      /// be at least kd + 1. With kd = 1 and ldab = 2, element (0,1) sits at 2 and diagonal (1,1)
      /// at 3. The info result is j+1 at the first non-positive pivot.
      /// </summary>
      public static int SymPDBandFact( int n, int kd, FloatDataBlock AB, int ldab )
      {
        // The span passed to Lapack.Len counts kd + 1 rows in each of n columns at stride ldab.
        Complex[] a = Lapack.Get( AB, Lapack.Len( kd + 1, n, ldab ) );
        int info = StructuredLapack.Pbtrf( n, kd, a, ldab );
        Lapack.Put( a, AB );
        return info;
      }

      public static int SymPDBandFact( int n, int kd, DoubleDataBlock AB, int ldab )
      {
        Complex[] a = Lapack.Get( AB, Lapack.Len( kd + 1, n, ldab ) );
        int info = StructuredLapack.Pbtrf( n, kd, a, ldab );
        Lapack.Put( a, AB );
        return info;
      }

      public static int SymPDBandFact( int n, int kd, FloatComplexDataBlock AB, int ldab )
      {
        Complex[] a = Lapack.Get( AB, Lapack.Len( kd + 1, n, ldab ) );
        int info = StructuredLapack.Pbtrf( n, kd, a, ldab );
        Lapack.Put( a, AB );
        return info;
      }

      public static int SymPDBandFact( int n, int kd, DoubleComplexDataBlock AB, int ldab )
      {
        Complex[] a = Lapack.Get( AB, Lapack.Len( kd + 1, n, ldab ) );
        int info = StructuredLapack.Pbtrf( n, kd, a, ldab );
        Lapack.Put( a, AB );
        return info;
      }

      /// <summary>
      /// Forward and back substitution with the band factor; each unknown reaches at most kd
      /// neighbours. The return is always 0.
      /// </summary>
      public static int SolveFromSymPDBandFact( int n, int kd, int nrhs, FloatDataBlock AB, int ldab,
        FloatDataBlock B, int ldb )
      {
        Complex[] b = Lapack.Get( B, Lapack.Len( n, nrhs, ldb ) );
        StructuredLapack.Pbtrs( n, kd, nrhs, Lapack.Get( AB, Lapack.Len( kd + 1, n, ldab ) ), ldab, b, ldb );
        Lapack.Put( b, B );
        return 0;
      }

      public static int SolveFromSymPDBandFact( int n, int kd, int nrhs, DoubleDataBlock AB, int ldab,
        DoubleDataBlock B, int ldb )
      {
        Complex[] b = Lapack.Get( B, Lapack.Len( n, nrhs, ldb ) );
        StructuredLapack.Pbtrs( n, kd, nrhs, Lapack.Get( AB, Lapack.Len( kd + 1, n, ldab ) ), ldab, b, ldb );
        Lapack.Put( b, B );
        return 0;
      }

      public static int SolveFromSymPDBandFact( int n, int kd, int nrhs, FloatComplexDataBlock AB,
        int ldab, FloatComplexDataBlock B, int ldb )
      {
        Complex[] b = Lapack.Get( B, Lapack.Len( n, nrhs, ldb ) );
        StructuredLapack.Pbtrs( n, kd, nrhs, Lapack.Get( AB, Lapack.Len( kd + 1, n, ldab ) ), ldab, b, ldb );
        Lapack.Put( b, B );
        return 0;
      }

      public static int SolveFromSymPDBandFact( int n, int kd, int nrhs, DoubleComplexDataBlock AB,
        int ldab, DoubleComplexDataBlock B, int ldb )
      {
        Complex[] b = Lapack.Get( B, Lapack.Len( n, nrhs, ldb ) );
        StructuredLapack.Pbtrs( n, kd, nrhs, Lapack.Get( AB, Lapack.Len( kd + 1, n, ldab ) ), ldab, b, ldb );
        Lapack.Put( b, B );
        return 0;
      }

      /// <summary>
      /// RCond inverts the band factor by solving against the identity; anorm must be the 1-norm of
      /// the original matrix, and the result is narrowed to float.
      /// </summary>
      public static float CondNumberFromSymPDBandFact( int n, int kd, FloatDataBlock AB, int ldab, float anorm )
      {
        Complex[] a = Lapack.Get( AB, Lapack.Len( kd + 1, n, ldab ) );
        return (float)StructuredLapack.RCond( '1', n, anorm, x => StructuredLapack.Pbtrs( n, kd, n, a,
          ldab, x, n ) );
      }

      public static double CondNumberFromSymPDBandFact( int n, int kd, DoubleDataBlock AB, int ldab,
        double anorm )
      {
        Complex[] a = Lapack.Get( AB, Lapack.Len( kd + 1, n, ldab ) );
        return StructuredLapack.RCond( '1', n, anorm, x => StructuredLapack.Pbtrs( n, kd, n, a, ldab, x, n ) );
      }

      public static float CondNumberFromSymPDBandFact( int n, int kd, FloatComplexDataBlock AB, int ldab,
        float anorm )
      {
        Complex[] a = Lapack.Get( AB, Lapack.Len( kd + 1, n, ldab ) );
        return (float)StructuredLapack.RCond( '1', n, anorm, x => StructuredLapack.Pbtrs( n, kd, n, a,
          ldab, x, n ) );
      }

      public static double CondNumberFromSymPDBandFact( int n, int kd, DoubleComplexDataBlock AB, int ldab,
        double anorm )
      {
        Complex[] a = Lapack.Get( AB, Lapack.Len( kd + 1, n, ldab ) );
        return StructuredLapack.RCond( '1', n, anorm, x => StructuredLapack.Pbtrs( n, kd, n, a, ldab, x, n ) );
      }

      #endregion

      #region General band (gbtrf, gbtrs, gbcon, gbmv)

      /// <summary>
      /// Performs a band LU with partial pivoting for an m-by-n matrix. AB needs ldab &gt;= 2kl +
      /// ku + 1 so that its top kl rows can hold the fill that row swaps push above the ku
      /// superdiagonals. ipiv[j] receives the 0-based row swapped with row j. The info result is
      /// j+1 for the first exactly zero pivot, and elimination continues past it.
      /// </summary>
      public static int BandedFact( int m, int n, int kl, int ku, FloatDataBlock AB, int ldab, int[] ipiv )
      {
        // All ldab rows of each column are read, fill rows included, because Gbtrf zeroes and
        // writes them.
        Complex[] a = Lapack.Get( AB, Lapack.Len( ldab, n, ldab ) );
        int info = StructuredLapack.Gbtrf( m, n, kl, ku, a, ldab, ipiv );
        Lapack.Put( a, AB );
        return info;
      }

      public static int BandedFact( int m, int n, int kl, int ku, DoubleDataBlock AB, int ldab, int[] ipiv )
      {
        Complex[] a = Lapack.Get( AB, Lapack.Len( ldab, n, ldab ) );
        int info = StructuredLapack.Gbtrf( m, n, kl, ku, a, ldab, ipiv );
        Lapack.Put( a, AB );
        return info;
      }

      public static int BandedFact( int m, int n, int kl, int ku, FloatComplexDataBlock AB, int ldab,
        int[] ipiv )
      {
        Complex[] a = Lapack.Get( AB, Lapack.Len( ldab, n, ldab ) );
        int info = StructuredLapack.Gbtrf( m, n, kl, ku, a, ldab, ipiv );
        Lapack.Put( a, AB );
        return info;
      }

      public static int BandedFact( int m, int n, int kl, int ku, DoubleComplexDataBlock AB, int ldab,
        int[] ipiv )
      {
        Complex[] a = Lapack.Get( AB, Lapack.Len( ldab, n, ldab ) );
        int info = StructuredLapack.Gbtrf( m, n, kl, ku, a, ldab, ipiv );
        Lapack.Put( a, AB );
        return info;
      }

      /// <summary>
      /// trans 'N' solves A*X = B, 'C' or 'c' uses the conjugate transpose, and any other value the
      /// plain transpose. The factor and ipiv must come from BandedFact with the same kl, ku and
      /// ldab. The return is always 0.
      /// </summary>
      public static int SolveFromBandFact( char trans, int n, int kl, int ku, int nrhs, FloatDataBlock AB,
        int ldab, int[] ipiv, FloatDataBlock B, int ldb )
      {
        Complex[] b = Lapack.Get( B, Lapack.Len( n, nrhs, ldb ) );
        StructuredLapack.Gbtrs( trans, n, kl, ku, nrhs, Lapack.Get( AB, Lapack.Len( ldab, n, ldab ) ),
          ldab, ipiv, b, ldb );
        Lapack.Put( b, B );
        return 0;
      }

      public static int SolveFromBandFact( char trans, int n, int kl, int ku, int nrhs, DoubleDataBlock AB,
        int ldab, int[] ipiv, DoubleDataBlock B, int ldb )
      {
        Complex[] b = Lapack.Get( B, Lapack.Len( n, nrhs, ldb ) );
        StructuredLapack.Gbtrs( trans, n, kl, ku, nrhs, Lapack.Get( AB, Lapack.Len( ldab, n, ldab ) ),
          ldab, ipiv, b, ldb );
        Lapack.Put( b, B );
        return 0;
      }

      public static int SolveFromBandFact( char trans, int n, int kl, int ku, int nrhs,
        FloatComplexDataBlock AB, int ldab, int[] ipiv, FloatComplexDataBlock B, int ldb )
      {
        Complex[] b = Lapack.Get( B, Lapack.Len( n, nrhs, ldb ) );
        StructuredLapack.Gbtrs( trans, n, kl, ku, nrhs, Lapack.Get( AB, Lapack.Len( ldab, n, ldab ) ),
          ldab, ipiv, b, ldb );
        Lapack.Put( b, B );
        return 0;
      }

      public static int SolveFromBandFact( char trans, int n, int kl, int ku, int nrhs,
        DoubleComplexDataBlock AB, int ldab, int[] ipiv, DoubleComplexDataBlock B, int ldb )
      {
        Complex[] b = Lapack.Get( B, Lapack.Len( n, nrhs, ldb ) );
        StructuredLapack.Gbtrs( trans, n, kl, ku, nrhs, Lapack.Get( AB, Lapack.Len( ldab, n, ldab ) ),
          ldab, ipiv, b, ldb );
        Lapack.Put( b, B );
        return 0;
      }

      /// <summary>
      /// norm 'I' or 'i' gives the infinity-norm estimate and any other value the 1-norm; anorm
      /// must be that same norm of the original A. The inverse is always formed with trans 'N'.
      /// </summary>
      public static float CondNumberFromBandFact( char norm, int n, int kl, int ku, FloatDataBlock AB,
        int ldab, int[] ipiv, float anorm )
      {
        Complex[] a = Lapack.Get( AB, Lapack.Len( ldab, n, ldab ) );
        return (float)StructuredLapack.RCond( norm, n, anorm, x => StructuredLapack.Gbtrs( 'N', n, kl, ku,
          n, a, ldab, ipiv, x, n ) );
      }

      public static double CondNumberFromBandFact( char norm, int n, int kl, int ku, DoubleDataBlock AB,
        int ldab, int[] ipiv, double anorm )
      {
        Complex[] a = Lapack.Get( AB, Lapack.Len( ldab, n, ldab ) );
        return StructuredLapack.RCond( norm, n, anorm, x => StructuredLapack.Gbtrs( 'N', n, kl, ku, n, a,
          ldab, ipiv, x, n ) );
      }

      public static float CondNumberFromBandFact( char norm, int n, int kl, int ku,
        FloatComplexDataBlock AB, int ldab, int[] ipiv, float anorm )
      {
        Complex[] a = Lapack.Get( AB, Lapack.Len( ldab, n, ldab ) );
        return (float)StructuredLapack.RCond( norm, n, anorm, x => StructuredLapack.Gbtrs( 'N', n, kl, ku,
          n, a, ldab, ipiv, x, n ) );
      }

      public static double CondNumberFromBandFact( char norm, int n, int kl, int ku,
        DoubleComplexDataBlock AB, int ldab, int[] ipiv, double anorm )
      {
        Complex[] a = Lapack.Get( AB, Lapack.Len( ldab, n, ldab ) );
        return StructuredLapack.RCond( norm, n, anorm, x => StructuredLapack.Gbtrs( 'N', n, kl, ku, n, a,
          ldab, ipiv, x, n ) );
      }

      // y = op(A)*x for a band matrix stored with ldab = kl + ku + 1 (gbmv with alpha 1, beta 0).
      public static void BandedProduct( char trans, int m, int n, int kl, int ku, FloatDataBlock band,
        FloatDataBlock x, int incx, FloatDataBlock y, int incy )
      {
        // With a transposed op, x has m entries and the result n; otherwise x has n entries and
        // the result m. x is read through the strided Get, which follows a negative increment from
        // the far end.
        bool t = trans != 'N' && trans != 'n';
        // The band is read with leading dimension kl + ku + 1 and no fill rows, which is the
        // layout Gbmv indexes.
        Complex[] r = StructuredLapack.Gbmv( trans, m, n, kl, ku, Lapack.Get( band,
          Lapack.Len( kl + ku + 1, n, kl + ku + 1 ) ), StructuredLapack.Get( x, t ? m : n, incx ) );
        // Results are written from y.Offset onward in steps of incy, and for real data only the
        // real part is kept.
        for( int i = 0; i < r.Length; i++ ) y.Data[y.Offset + i * incy] = (float)r[i].Real;
      }
      public static void BandedProduct( char trans, int m, int n, int kl, int ku, DoubleDataBlock band,
        DoubleDataBlock x, int incx, DoubleDataBlock y, int incy )
      {
        bool t = trans != 'N' && trans != 'n';
        Complex[] r = StructuredLapack.Gbmv( trans, m, n, kl, ku, Lapack.Get( band,
          Lapack.Len( kl + ku + 1, n, kl + ku + 1 ) ), StructuredLapack.Get( x, t ? m : n, incx ) );
        for( int i = 0; i < r.Length; i++ ) y.Data[y.Offset + i * incy] = r[i].Real;
      }
      public static void BandedProduct( char trans, int m, int n, int kl, int ku,
        FloatComplexDataBlock band, FloatComplexDataBlock x, int incx, FloatComplexDataBlock y, int incy )
      {
        bool t = trans != 'N' && trans != 'n';
        Complex[] r = StructuredLapack.Gbmv( trans, m, n, kl, ku, Lapack.Get( band,
          Lapack.Len( kl + ku + 1, n, kl + ku + 1 ) ), StructuredLapack.Get( x, t ? m : n, incx ) );
        // Each part of the complex result is narrowed to single precision.
        for( int i = 0; i < r.Length; i++ ) y.Data[y.Offset + i * incy] = new FloatComplex( (float)r[i].Real, (float)r[i].Imaginary );
      }

      #endregion

      #region Tridiagonal LU (gttrf, gttrs, gtcon)

      /// <summary>
      /// Computes the LU of a tridiagonal matrix given as sub-, main and super-diagonals. On return
      /// d and du hold U's first two diagonals, du2 the second superdiagonal filled by swaps, dl
      /// the multipliers, and ipiv[i] is i or i + 1.
      /// </summary>
      public static int TriDiagLUFact( int n, DoubleDataBlock dl, DoubleDataBlock d, DoubleDataBlock du,
        DoubleDataBlock du2, int[] ipiv )
      {
        Complex[][] t = StructuredLapack.Get( n, dl, d, du, du2 );
        // The info result is i+1 for the first zero diagonal of U. It is found only after the
        // whole elimination has run, and all four diagonals are written back either way.
        int info = StructuredLapack.Gttrf( n, t[0], t[1], t[2], t[3], ipiv );
        Lapack.Put( t[0], dl );
        Lapack.Put( t[1], d );
        Lapack.Put( t[2], du );
        Lapack.Put( t[3], du2 );
        return info;
      }

      public static int TriDiagLUFact( int n, FloatComplexDataBlock dl, FloatComplexDataBlock d,
        FloatComplexDataBlock du, FloatComplexDataBlock du2, int[] ipiv )
      {
        Complex[][] t = StructuredLapack.Get( n, dl, d, du, du2 );
        int info = StructuredLapack.Gttrf( n, t[0], t[1], t[2], t[3], ipiv );
        Lapack.Put( t[0], dl );
        Lapack.Put( t[1], d );
        Lapack.Put( t[2], du );
        Lapack.Put( t[3], du2 );
        return info;
      }

      public static int TriDiagLUFact( int n, DoubleComplexDataBlock dl, DoubleComplexDataBlock d,
        DoubleComplexDataBlock du, DoubleComplexDataBlock du2, int[] ipiv )
      {
        Complex[][] t = StructuredLapack.Get( n, dl, d, du, du2 );
        int info = StructuredLapack.Gttrf( n, t[0], t[1], t[2], t[3], ipiv );
        Lapack.Put( t[0], dl );
        Lapack.Put( t[1], d );
        Lapack.Put( t[2], du );
        Lapack.Put( t[3], du2 );
        return info;
      }

      /// <summary>
      /// Reuses the four diagonals and ipiv from TriDiagLUFact. Only the untransposed system is
      /// solved, and the return is always 0.
      /// </summary>
      public static int SolveTriDiagFromLUFact( int n, int nrhs, DoubleDataBlock dl, DoubleDataBlock d,
        DoubleDataBlock du, DoubleDataBlock du2,
        int[] ipiv, DoubleDataBlock B, int ldb )
      {
        Complex[][] t = StructuredLapack.Get( n, dl, d, du, du2 );
        Complex[] b = Lapack.Get( B, Lapack.Len( n, nrhs, ldb ) );
        StructuredLapack.Gttrs( n, nrhs, t[0], t[1], t[2], t[3], ipiv, b, ldb );
        Lapack.Put( b, B );
        return 0;
      }

      public static int SolveTriDiagFromLUFact( int n, int nrhs, FloatComplexDataBlock dl,
        FloatComplexDataBlock d, FloatComplexDataBlock du, FloatComplexDataBlock du2,
        int[] ipiv, FloatComplexDataBlock B, int ldb )
      {
        Complex[][] t = StructuredLapack.Get( n, dl, d, du, du2 );
        Complex[] b = Lapack.Get( B, Lapack.Len( n, nrhs, ldb ) );
        StructuredLapack.Gttrs( n, nrhs, t[0], t[1], t[2], t[3], ipiv, b, ldb );
        Lapack.Put( b, B );
        return 0;
      }

      public static int SolveTriDiagFromLUFact( int n, int nrhs, DoubleComplexDataBlock dl,
        DoubleComplexDataBlock d, DoubleComplexDataBlock du, DoubleComplexDataBlock du2,
        int[] ipiv, DoubleComplexDataBlock B, int ldb )
      {
        Complex[][] t = StructuredLapack.Get( n, dl, d, du, du2 );
        Complex[] b = Lapack.Get( B, Lapack.Len( n, nrhs, ldb ) );
        StructuredLapack.Gttrs( n, nrhs, t[0], t[1], t[2], t[3], ipiv, b, ldb );
        Lapack.Put( b, B );
        return 0;
      }

      /// <summary>
      /// norm chooses the 1- or infinity-norm as RCond reads it; anorm must be that norm of the
      /// original tridiagonal matrix.
      /// </summary>
      public static double CondNumberFromTriDiagLU( char norm, int n, DoubleDataBlock dl,
        DoubleDataBlock d, DoubleDataBlock du, DoubleDataBlock du2,
        int[] ipiv, double anorm )
      {
        Complex[][] t = StructuredLapack.Get( n, dl, d, du, du2 );
        return StructuredLapack.RCond( norm, n, anorm, x => StructuredLapack.Gttrs( n, n, t[0], t[1], t[2],
          t[3], ipiv, x, n ) );
      }

      public static float CondNumberFromTriDiagLU( char norm, int n, FloatComplexDataBlock dl,
        FloatComplexDataBlock d, FloatComplexDataBlock du, FloatComplexDataBlock du2,
        int[] ipiv, float anorm )
      {
        Complex[][] t = StructuredLapack.Get( n, dl, d, du, du2 );
        return (float)StructuredLapack.RCond( norm, n, anorm, x => StructuredLapack.Gttrs( n, n, t[0],
          t[1], t[2], t[3], ipiv, x, n ) );
      }

      public static double CondNumberFromTriDiagLU( char norm, int n, DoubleComplexDataBlock dl,
        DoubleComplexDataBlock d, DoubleComplexDataBlock du, DoubleComplexDataBlock du2,
        int[] ipiv, double anorm )
      {
        Complex[][] t = StructuredLapack.Get( n, dl, d, du, du2 );
        return StructuredLapack.RCond( norm, n, anorm, x => StructuredLapack.Gttrs( n, n, t[0], t[1], t[2],
          t[3], ipiv, x, n ) );
      }

      #endregion

      #region Positive definite tridiagonal, A = L*D*L' with e the sub-diagonal (pttrf, pttrs, ptcon)

      /// <summary>
      /// Computes L*D*L' for a positive definite tridiagonal matrix: d receives D and e the
      /// subdiagonal of the unit lower bidiagonal L. e has n - 1 entries, clamped at 0 so that n =
      /// 0 reads none.
      /// </summary>
      public static int SymPDTriDiagFact( int n, DoubleDataBlock d, DoubleDataBlock e )
      {
        Complex[] dd = Lapack.Get( d, n ), ee = Lapack.Get( e, Math.Max( n - 1, 0 ) );
        // The info result is i+1 at the first non-positive D entry; the arrays handed back then
        // hold the steps done before it.
        int info = StructuredLapack.Pttrf( n, dd, ee );
        Lapack.Put( dd, d );
        Lapack.Put( ee, e );
        return info;
      }

      /// <summary>
      /// In the Hermitian case D is real, so d stays a real block while the off-diagonal e is
      /// complex.
      /// </summary>
      public static int SymPDTriDiagFact( int n, DoubleDataBlock d, DoubleComplexDataBlock e )
      {
        Complex[] dd = Lapack.Get( d, n ), ee = Lapack.Get( e, Math.Max( n - 1, 0 ) );
        int info = StructuredLapack.Pttrf( n, dd, ee );
        Lapack.Put( dd, d );
        Lapack.Put( ee, e );
        return info;
      }

      /// <summary>
      /// Solves with L, then D, then L' from the SymPDTriDiagFact output. The return is always 0.
      /// </summary>
      public static int SolveSymPDTriDiagFromFact( int n, int nrhs, DoubleDataBlock d, DoubleDataBlock e,
        DoubleDataBlock B, int ldb )
      {
        Complex[] b = Lapack.Get( B, Lapack.Len( n, nrhs, ldb ) );
        StructuredLapack.Pttrs( n, nrhs, Lapack.Get( d, n ), Lapack.Get( e, Math.Max( n - 1, 0 ) ), b, ldb );
        Lapack.Put( b, B );
        return 0;
      }

      public static int SolveSymPDTriDiagFromFact( int n, int nrhs, DoubleDataBlock d,
        DoubleComplexDataBlock e, DoubleComplexDataBlock B, int ldb )
      {
        Complex[] b = Lapack.Get( B, Lapack.Len( n, nrhs, ldb ) );
        StructuredLapack.Pttrs( n, nrhs, Lapack.Get( d, n ), Lapack.Get( e, Math.Max( n - 1, 0 ) ), b, ldb );
        Lapack.Put( b, B );
        return 0;
      }

      /// <summary>
      /// Only the 1-norm is offered, which matches the infinity-norm for this symmetric or
      /// Hermitian matrix; anorm must be that norm of the original.
      /// </summary>
      public static double CondNumberFromSymPDTriDiagFact( int n, DoubleDataBlock d, DoubleDataBlock e,
        double anorm )
      {
        Complex[] dd = Lapack.Get( d, n ), ee = Lapack.Get( e, Math.Max( n - 1, 0 ) );
        return StructuredLapack.RCond( '1', n, anorm, x => StructuredLapack.Pttrs( n, n, dd, ee, x, n ) );
      }

      public static double CondNumberFromSymPDTriDiagFact( int n, DoubleDataBlock d,
        DoubleComplexDataBlock e, double anorm )
      {
        Complex[] dd = Lapack.Get( d, n ), ee = Lapack.Get( e, Math.Max( n - 1, 0 ) );
        return StructuredLapack.RCond( '1', n, anorm, x => StructuredLapack.Pttrs( n, n, dd, ee, x, n ) );
      }

      #endregion

      #region Packed Hermitian storage helpers

      /// <summary>
      /// Diagonal j of packed upper storage sits at j(j+1)/2 + j, times stride: 0, 2, 5, 9 for j =
      /// 0 to 3. Clearing those imaginary parts gives a Hermitian matrix its real diagonal.
      /// </summary>
      public static void PackedMakeDiagonalReal( int order, FloatComplexDataBlock AP, int stride )
      {
        for( int j = 0; j < order; j++ ) AP.Data[AP.Offset + ( j * ( j + 1 ) / 2 + j ) * stride].Imag = 0;
      }
      public static void PackedMakeDiagonalReal( int order, DoubleComplexDataBlock AP, int stride )
      {
        for( int j = 0; j < order; j++ ) AP.Data[AP.Offset + ( j * ( j + 1 ) / 2 + j ) * stride].Imag = 0;
      }

      /// <summary>
      /// Returns false at the first diagonal entry with a nonzero imaginary part, and true for
      /// order 0.
      /// </summary>
      public static bool PackedIsDiagonalReal( int order, FloatComplexDataBlock AP, int stride )
      {
        for( int j = 0; j < order; j++ ) if( AP.Data[AP.Offset + ( j * ( j + 1 ) / 2 + j ) * stride].Imag != 0 ) return false;
        return true;
      }
      public static bool PackedIsDiagonalReal( int order, DoubleComplexDataBlock AP, int stride )
      {
        for( int j = 0; j < order; j++ ) if( AP.Data[AP.Offset + ( j * ( j + 1 ) / 2 + j ) * stride].Imag != 0 ) return false;
        return true;
      }

      // The transpose of a Hermitian matrix is its conjugate: the packed data is conjugated into B.
      public static void Transpose( int length, FloatComplexDataBlock AP, int stride, FloatComplexDataBlock B )
      {
        // AP is read at the given stride, but B is written contiguously from B.Offset. length
        // counts packed entries, n(n+1)/2 for order n.
        for( int i = 0; i < length; i++ ) B.Data[B.Offset + i] = AP.Data[AP.Offset + i * stride].Conj();
      }
      public static void Transpose( int length, DoubleComplexDataBlock AP, int stride,
        DoubleComplexDataBlock B )
      {
        for( int i = 0; i < length; i++ ) B.Data[B.Offset + i] = AP.Data[AP.Offset + i * stride].Conj();
      }

      #endregion

      /// <summary>
      /// The routines themselves, on Complex arrays (real data stays real; conjugation is then a
      /// no-op, so the Hermitian forms serve the symmetric ones).
      /// </summary>
      private static class StructuredLapack
      {
        /// <summary>
        /// Packed length of an order-n triangle: n = 4 gives 10.
        /// </summary>
        internal static int Packed( int n ) { return n * ( n + 1 ) / 2; }

        /// <summary>
        /// Reads n entries at increment inc into a Complex array, in the order Idx gives.
        /// </summary>
        internal static Complex[] Get( FloatDataBlock b, int n, int inc )
        {
          Complex[] r = new Complex[n];
          for( int i = 0; i < n; i++ ) r[i] = b.Data[b.Offset + Idx( i, n, inc )];
          return r;
        }

        internal static Complex[] Get( DoubleDataBlock b, int n, int inc )
        {
          Complex[] r = new Complex[n];
          for( int i = 0; i < n; i++ ) r[i] = b.Data[b.Offset + Idx( i, n, inc )];
          return r;
        }

        internal static Complex[] Get( FloatComplexDataBlock b, int n, int inc )
        {
          Complex[] r = new Complex[n];
          // Both single-precision parts are widened into a System.Numerics.Complex.
          for( int i = 0; i < n; i++ ) r[i] = new Complex( b.Data[b.Offset + Idx( i, n, inc )].Real, b.Data[b.Offset + Idx( i, n, inc )].Imag );
          return r;
        }

        // The four diagonals of a tridiagonal LU: dl, d, du (n - 1, n, n - 1) and du2 (n - 2).
        internal static Complex[][] Get( int n, DoubleDataBlock dl, DoubleDataBlock d, DoubleDataBlock du,
          DoubleDataBlock du2 )
        {
          // Math.Max keeps the lengths at zero rather than negative for n = 1, which has no
          // off-diagonals, and for n = 0.
          return new Complex[][] { Lapack.Get( dl, Math.Max( n - 1, 0 ) ), Lapack.Get( d, n ),
            Lapack.Get( du, Math.Max( n - 1, 0 ) ), Lapack.Get( du2, Math.Max( n - 2, 0 ) ) };
        }

        // The four diagonals of a tridiagonal LU: dl, d, du (n - 1, n, n - 1) and du2 (n - 2).
        internal static Complex[][] Get( int n, FloatComplexDataBlock dl, FloatComplexDataBlock d,
          FloatComplexDataBlock du, FloatComplexDataBlock du2 )
        {
          return new Complex[][] { Lapack.Get( dl, Math.Max( n - 1, 0 ) ), Lapack.Get( d, n ),
            Lapack.Get( du, Math.Max( n - 1, 0 ) ), Lapack.Get( du2, Math.Max( n - 2, 0 ) ) };
        }

        // The four diagonals of a tridiagonal LU: dl, d, du (n - 1, n, n - 1) and du2 (n - 2).
        internal static Complex[][] Get( int n, DoubleComplexDataBlock dl, DoubleComplexDataBlock d,
          DoubleComplexDataBlock du, DoubleComplexDataBlock du2 )
        {
          return new Complex[][] { Lapack.Get( dl, Math.Max( n - 1, 0 ) ), Lapack.Get( d, n ),
            Lapack.Get( du, Math.Max( n - 1, 0 ) ), Lapack.Get( du2, Math.Max( n - 2, 0 ) ) };
        }

        // BLAS order: with a negative increment the vector starts at the far end.
        private static int Idx( int i, int n, int inc ) { return inc >= 0 ? i * inc : ( n - 1 - i ) * -inc; }

        /// <summary>
        /// Fills the upper triangle of a zeroed n-by-n column-major array from packed columns; the
        /// strict lower triangle stays zero. For n = 3, ap[3], ap[4] and ap[5] land at a[6], a[7]
        /// and a[8], which is column 2.
        /// </summary>
        internal static Complex[] Unpack( int n, Complex[] ap )
        {
          Complex[] a = new Complex[n * n];
          for( int j = 0, k = 0; j < n; j++ ) for( int i = 0; i <= j; i++ ) a[i + j * n] = ap[k++];
          return a;
        }

        /// <summary>
        /// Reverses Unpack: only the upper triangle of a is read, and ap must hold n(n+1)/2
        /// entries.
        /// </summary>
        internal static void Pack( int n, Complex[] a, Complex[] ap )
        {
          for( int j = 0, k = 0; j < n; j++ ) for( int i = 0; i <= j; i++ ) ap[k++] = a[i + j * n];
        }

        /// <summary>
        /// Used instead of the modulus in pivot comparisons: for 3 + 4i it gives 7 rather than 5.
        /// </summary>
        internal static double Cabs1( Complex z ) { return Math.Abs( z.Real ) + Math.Abs( z.Imaginary ); }

        // Reciprocal condition number 1/(anorm*norm(inv(A))), inv(A) found by solving A*X = I.
        internal static double RCond( char norm, int n, double anorm, Action<Complex[]> solve )
        {
          // An empty matrix gives 1, and a zero anorm gives 0 before any solve runs.
          if( n == 0 ) return 1;
          if( anorm == 0 ) return 0;
          // The solve overwrites this identity, n columns with ldb = n, with inv(A).
          Complex[] x = Lapack.Identity( n );
          solve( x );
          // 'I' or 'i' sums each row of the inverse for the infinity-norm; any other character
          // sums each column for the 1-norm.
          bool inf = norm == 'I' || norm == 'i';
          double max = 0;
          for( int p = 0; p < n; p++ )
          {
            double sum = 0;
            for( int q = 0; q < n; q++ ) sum += Complex.Abs( inf ? x[p + q * n] : x[q + p * n] );
            if( !( sum <= max ) ) max = sum;
          }
          // A NaN, infinite or zero norm of the inverse gives 0. Example: anorm = 3 and a largest
          // column sum of 3 give 1/9.
          if( double.IsNaN( max ) || double.IsInfinity( max ) ) return 0;
          return max == 0 ? 0 : 1 / ( anorm * max );
        }

        // Cholesky A = U'*U of packed upper storage.
        internal static int Pptrf( int n, Complex[] ap )
        {
          // Builds column j of U from finished columns. Entry i < j subtracts conjugated column i
          // dotted with column j and divides by U(i,i). The diagonal is what remains of A(j,j)
          // after Lapack.Norm2 of each new entry is taken off.
          for( int j = 0; j < n; j++ )
          {
            // jc is where packed column j starts: j = 2 gives 3, so that column's diagonal is
            // ap[5].
            int jc = j * ( j + 1 ) / 2;
            double ajj = ap[jc + j].Real;
            for( int i = 0; i < j; i++ )
            {
              int ic = i * ( i + 1 ) / 2;
              Complex s = ap[jc + i];
              for( int k = 0; k < i; k++ ) s -= Complex.Conjugate( ap[ic + k] ) * ap[jc + k];
              // Only the real part divides, because each finished diagonal holds a real square
              // root.
              ap[jc + i] = s / ap[ic + i].Real;
              ajj -= Lapack.Norm2( ap[jc + i] );
            }
            // !(ajj > 0) also catches NaN. The failing value is left on the diagonal and j+1 is
            // returned, with later columns untouched.
            if( !( ajj > 0 ) ) { ap[jc + j] = ajj; return j + 1; }
            ap[jc + j] = Math.Sqrt( ajj );
          }
          return 0;
        }

        /// <summary>
        /// Solves U'*y = b by forward substitution, then U*x = y backward, for each of nrhs columns
        /// starting ldb apart. Here ap[ic + k] is U(k,i).
        /// </summary>
        internal static void Pptrs( int n, int nrhs, Complex[] ap, Complex[] b, int ldb )
        {
          for( int c = 0; c < nrhs; c++ )
          {
            int o = c * ldb;
            for( int i = 0; i < n; i++ )
            {
              int ic = i * ( i + 1 ) / 2;
              Complex s = b[o + i];
              for( int k = 0; k < i; k++ ) s -= Complex.Conjugate( ap[ic + k] ) * b[o + k];
              b[o + i] = s / ap[ic + i].Real;
            }
            // Back substitution reads row i of U across later columns: U(i,k) sits at k(k+1)/2 +
            // i.
            for( int i = n - 1; i >= 0; i-- )
            {
              Complex s = b[o + i];
              for( int k = i + 1; k < n; k++ ) s -= ap[k * ( k + 1 ) / 2 + i] * b[o + k];
              b[o + i] = s / ap[i * ( i + 1 ) / 2 + i].Real;
            }
          }
        }

        /// <summary>
        /// A zero diagonal in the factor returns j+1 before ap is touched. Otherwise inv(A) is
        /// formed by solving against the identity, and its upper triangle is packed over the
        /// factor.
        /// </summary>
        internal static int Pptri( int n, Complex[] ap )
        {
          for( int j = 0; j < n; j++ ) if( ap[j * ( j + 1 ) / 2 + j] == Complex.Zero ) return j + 1;
          Complex[] x = Lapack.Identity( n );
          Pptrs( n, n, ap, x, n );
          Pack( n, x, ap );
          return 0;
        }

        // Bunch-Kaufman A = U*D*U' of packed upper storage (Hermitian; symmetric for real data).
        // ipiv: k+1 for a 1x1 block with row k interchanged, -(p+1) twice for a 2x2 block.
        internal static int Sptrf( int n, Complex[] ap, int[] ipiv )
        {
          // Works on an unpacked full copy and packs its upper triangle back only after the loop,
          // so ap holds no partial state until then.
          Complex[] a = Unpack( n, ap );
          int info = 0;
          // This is the Bunch-Kaufman threshold (1 + sqrt(17))/8, about 0.64, which bounds element
          // growth in the choice between 1x1 and 2x2 pivots.
          double alpha = ( 1 + Math.Sqrt( 17.0 ) ) / 8;
          int k = n - 1;
          // Columns are eliminated from last to first, with k dropping by 1 or 2 per block. Since
          // info is set only once, it ends up as the highest zero column.
          while( k >= 0 )
          {
            int kstep = 1, kp = k, imax = 0;
            double absakk = Math.Abs( a[k + k * n].Real ), colmax = 0;
            // colmax is the largest entry above the diagonal of column k by Cabs1, and imax is its
            // row.
            for( int i = 0; i < k; i++ ) if( Cabs1( a[i + k * n] ) > colmax ) { colmax = Cabs1( a[i + k * n] ); imax = i; }
            // For a zero column, the first such k is recorded and the diagonal made real; the loop
            // then takes a 1x1 step with no interchange.
            if( Math.Max( absakk, colmax ) == 0 )
            {
              if( info == 0 ) info = k + 1;
              a[k + k * n] = a[k + k * n].Real;
            }
            else
            {
              // A diagonal large enough against colmax stays as a 1x1 pivot. Otherwise rowmax, the
              // largest off-diagonal in row and column imax, decides among three choices: keep k,
              // swap imax in as a 1x1 pivot, or use a 2x2 pivot with imax moved to k - 1.
              if( absakk < alpha * colmax )
              {
                double rowmax = 0;
                for( int j = imax + 1; j <= k; j++ ) rowmax = Math.Max( rowmax, Cabs1( a[imax + j * n] ) );
                for( int j = 0; j < imax; j++ ) rowmax = Math.Max( rowmax, Cabs1( a[j + imax * n] ) );
                if( absakk >= alpha * colmax * ( colmax / rowmax ) ) kp = k;
                else if( Math.Abs( a[imax + imax * n].Real ) >= alpha * rowmax ) kp = imax;
                else { kp = imax; kstep = 2; }
              }
              // kk is the row to exchange: k for a 1x1 block and k - 1 for a 2x2 one.
              int kk = k - kstep + 1;
              // Symmetric interchange of rows and columns kk and kp in upper storage. Entries
              // above kp swap directly, the stretch between them swaps with conjugation, and the
              // two diagonals trade real parts.
              if( kp != kk )
              {
                for( int i = 0; i < kp; i++ ) Swap( a, i + kk * n, i + kp * n );
                for( int j = kp + 1; j < kk; j++ )
                {
                  Complex t = Complex.Conjugate( a[j + kk * n] );
                  a[j + kk * n] = Complex.Conjugate( a[kp + j * n] );
                  a[kp + j * n] = t;
                }
                a[kp + kk * n] = Complex.Conjugate( a[kp + kk * n] );
                double r1 = a[kk + kk * n].Real;
                a[kk + kk * n] = a[kp + kp * n].Real;
                a[kp + kp * n] = r1;
                // For a 2x2 block, the coupling entry in column k also moves with row kp.
                if( kstep == 2 )
                {
                  a[k + k * n] = a[k + k * n].Real;
                  Swap( a, k - 1 + k * n, kp + k * n );
                }
              }
              else
              {
                a[k + k * n] = a[k + k * n].Real;
                if( kstep == 2 ) a[k - 1 + ( k - 1 ) * n] = a[k - 1 + ( k - 1 ) * n].Real;
              }
              // For a 1x1 block, the leading k-by-k triangle gets a rank-1 update by column k
              // scaled by 1/D(k), with those diagonals kept real. Column k is then scaled to
              // become U's column.
              if( kstep == 1 )
              {
                double r1 = 1 / a[k + k * n].Real;
                for( int j = 0; j < k; j++ )
                {
                  for( int i = 0; i <= j; i++ ) a[i + j * n] -= r1 * a[i + k * n] * Complex.Conjugate( a[j + k * n] );
                  a[j + j * n] = a[j + j * n].Real;
                }
                for( int i = 0; i < k; i++ ) a[i + k * n] *= r1;
              }
              else if( k > 1 )
              {
                // For a 2x2 block, the block is scaled by |D(k-1,k)| and tt is the inverse of its
                // scaled determinant. wk and wkm1 apply the block inverse to columns k and k-1;
                // they drive a rank-2 update of columns 0..k-2 and are stored as U's two columns.
                // For k = 1 there is nothing above the block.
                double d = Complex.Abs( a[k - 1 + k * n] );
                double d22 = a[k - 1 + ( k - 1 ) * n].Real / d;
                double d11 = a[k + k * n].Real / d;
                double tt = 1 / ( d11 * d22 - 1 );
                Complex d12 = a[k - 1 + k * n] / d;
                d = tt / d;
                for( int j = k - 2; j >= 0; j-- )
                {
                  Complex wkm1 = d * ( d11 * a[j + ( k - 1 ) * n] - Complex.Conjugate( d12 ) * a[j + k * n] );
                  Complex wk = d * ( d22 * a[j + k * n] - d12 * a[j + ( k - 1 ) * n] );
                  for( int i = j; i >= 0; i-- )
                    a[i + j * n] -= a[i + k * n] * Complex.Conjugate( wk ) + a[i + ( k - 1 ) * n] * Complex.Conjugate( wkm1 );
                  a[j + k * n] = wk;
                  a[j + ( k - 1 ) * n] = wkm1;
                  a[j + j * n] = a[j + j * n].Real;
                }
              }
            }
            // Example: a 1x1 step at k = 3 with kp = 1 stores 2. A 2x2 step at k = 3 with kp = 0
            // stores -1 in both ipiv[3] and ipiv[2].
            if( kstep == 1 ) ipiv[k] = kp + 1;
            else ipiv[k] = ipiv[k - 1] = -( kp + 1 );
            k -= kstep;
          }
          Pack( n, a, ap );
          return info;
        }

        // Solves A*X = B with the factors of Sptrf, unpacked to full storage.
        internal static void Sptrs( int n, int nrhs, Complex[] a, int[] ipiv, Complex[] b, int ldb )
        {
          // The first pass runs from the last block up: it applies each interchange, eliminates
          // with U's column and divides by the block of D. The second pass runs from the first
          // block down, applying U' and undoing the interchanges in reverse order.
          for( int c = 0; c < nrhs; c++ )
          {
            int o = c * ldb;
            int k = n - 1;
            while( k >= 0 )
            {
              if( ipiv[k] > 0 )
              {
                // ipiv holds 1-based rows, hence the - 1.
                Swap( b, o + k, o + ipiv[k] - 1 );
                for( int i = 0; i < k; i++ ) b[o + i] -= a[i + k * n] * b[o + k];
                b[o + k] /= a[k + k * n].Real;
                k--;
              }
              else
              {
                // A 2x2 block stores a negative pivot, so -ipiv[k] - 1 is its 0-based row, which
                // is swapped with k - 1.
                Swap( b, o + k - 1, o - ipiv[k] - 1 );
                for( int i = 0; i < k - 1; i++ ) b[o + i] -= a[i + k * n] * b[o + k] + a[i + ( k - 1 ) * n] * b[o + k - 1];
                Complex akm1k = a[k - 1 + k * n];
                // Dividing through by the off-diagonal akm1k, conjugated for row k, leaves a
                // scaled 2x2 system solved by Cramer's rule with determinant denom.
                Complex akm1 = a[k - 1 + ( k - 1 ) * n] / akm1k;
                Complex ak = a[k + k * n] / Complex.Conjugate( akm1k );
                Complex denom = akm1 * ak - 1;
                Complex bkm1 = b[o + k - 1] / akm1k;
                Complex bk = b[o + k] / Complex.Conjugate( akm1k );
                b[o + k - 1] = ( ak * bkm1 - bk ) / denom;
                b[o + k] = ( akm1 * bk - bkm1 ) / denom;
                k -= 2;
              }
            }
            k = 0;
            while( k < n )
            {
              // At the lower index of a 2x2 block ipiv is negative, so both rows of the block are
              // handled in one step.
              int step = ipiv[k] > 0 ? 1 : 2;
              for( int s = k; s < k + step; s++ )
                for( int i = 0; i < k; i++ ) b[o + s] -= Complex.Conjugate( a[i + s * n] ) * b[o + i];
              // Math.Abs reads both encodings. For a 2x2 block this swaps the block's lower row,
              // the same row swapped in the first pass.
              Swap( b, o + k, o + Math.Abs( ipiv[k] ) - 1 );
              k += step;
            }
          }
        }

        private static void Swap( Complex[] b, int i, int j )
        {
          Complex t = b[i]; b[i] = b[j]; b[j] = t;
        }

        /// <summary>
        /// Unpacks the factor and rejects an exactly zero 1x1 pivot with k+1 before ap is written.
        /// Otherwise it solves against the identity and packs the upper triangle of inv(A) over the
        /// factor.
        /// </summary>
        internal static int Sptri( int n, Complex[] ap, int[] ipiv )
        {
          Complex[] a = Unpack( n, ap );
          for( int k = 0; k < n; k++ ) if( ipiv[k] > 0 && a[k + k * n] == Complex.Zero ) return k + 1;
          Complex[] x = Lapack.Identity( n );
          Sptrs( n, n, a, ipiv, x, n );
          Pack( n, x, ap );
          return 0;
        }

        // Band LU with partial pivoting; ipiv is 0-based.
        internal static int Gbtrf( int m, int n, int kl, int ku, Complex[] ab, int ldab, int[] ipiv )
        {
          // kv = ku + kl is the row of the diagonal in AB, and at(i,j) maps element (i,j). With kl
          // = ku = 1 (kv = 2, ldab = 4), (0,0) is at 2, (1,0) at 3 and (0,1) at 5.
          int kv = ku + kl, info = 0, ju = 0;
          Func<int, int, int> at = ( i, j ) => kv + i - j + j * ldab;
          // Clears fill positions in the first columns before pivoting can write them. With kl = 2
          // and ku = 1 this zeroes element (0,2), at index 1 + 2*ldab.
          for( int j = ku + 1; j < Math.Min( kv,
            n ); j++ ) for( int i = kv - j; i < kl; i++ ) ab[i + j * ldab] = 0;
          for( int j = 0; j < Math.Min( m, n ); j++ )
          {
            // Column j + kv is the first whose top kl rows can take fill from step j, so those
            // rows are cleared just before it.
            if( j + kv < n ) for( int i = 0; i < kl; i++ ) ab[i + ( j + kv ) * ldab] = 0;
            // km rows below the diagonal take part, fewer near the bottom. jp is the offset of the
            // largest by Cabs1, and the first one wins ties.
            int km = Math.Min( kl, m - 1 - j ), jp = 0;
            for( int p = 1; p <= km; p++ ) if( Cabs1( ab[at( j + p, j )] ) > Cabs1( ab[at( j + jp,
              j )] ) ) jp = p;
            // The 0-based pivot row is recorded even when the pivot is zero.
            ipiv[j] = j + jp;
            // A zero pivot column is left as it is; the first one sets info to j+1, and
            // elimination goes on with the next column.
            if( ab[at( j + jp, j )] != Complex.Zero )
            {
              // ju is the furthest column that rows touched so far reach, and swaps and updates
              // run up to it.
              ju = Math.Max( ju, Math.Min( j + ku + jp, n - 1 ) );
              if( jp != 0 ) for( int c = j; c <= ju; c++ ) Swap( ab, at( j, c ), at( j + jp, c ) );
              Complex piv = ab[at( j, j )];
              for( int p = 1; p <= km; p++ ) ab[at( j + p, j )] /= piv;
              for( int c = j + 1; c <= ju; c++ )
                for( int p = 1; p <= km; p++ ) ab[at( j + p, c )] -= ab[at( j + p, j )] * ab[at( j, c )];
            }
            else if( info == 0 ) info = j + 1;
          }
          return info;
        }

        internal static void Gbtrs( char trans, int n, int kl, int ku, int nrhs, Complex[] ab, int ldab,
          int[] ipiv, Complex[] b, int ldb )
        {
          int kv = ku + kl;
          // One accessor serves both 'T' and 'C'; only 'C' or 'c' conjugates.
          bool conj = trans == 'C' || trans == 'c';
          Func<int, int, Complex> A = ( i,
            j ) => conj ? Complex.Conjugate( ab[kv + i - j + j * ldab] ) : ab[kv + i - j + j * ldab];
          for( int c = 0; c < nrhs; c++ )
          {
            int o = c * ldb;
            if( trans == 'N' || trans == 'n' )
            {
              // Applies each row interchange, then L's column of up to kl multipliers, in pivot
              // order.
              for( int j = 0; j < n - 1; j++ )
              {
                Swap( b, o + j, o + ipiv[j] );
                for( int p = 1; p <= Math.Min( kl, n - 1 - j ); p++ ) b[o + j + p] -= A( j + p, j ) * b[o + j];
              }
              // Back substitution with U, whose band reaches kv = kl + ku above the diagonal after
              // fill.
              for( int j = n - 1; j >= 0; j-- )
              {
                b[o + j] /= A( j, j );
                for( int i = Math.Max( 0, j - kv ); i < j; i++ ) b[o + i] -= A( i, j ) * b[o + j];
              }
            }
            else
            {
              // In the transposed case, U' is solved forward, then L' and the interchanges are
              // applied in reverse order.
              for( int j = 0; j < n; j++ )
              {
                Complex s = b[o + j];
                for( int i = Math.Max( 0, j - kv ); i < j; i++ ) s -= A( i, j ) * b[o + i];
                b[o + j] = s / A( j, j );
              }
              for( int j = n - 2; j >= 0; j-- )
              {
                for( int p = 1; p <= Math.Min( kl, n - 1 - j ); p++ ) b[o + j] -= A( j + p, j ) * b[o + j + p];
                Swap( b, o + j, o + ipiv[j] );
              }
            }
          }
        }

        /// <summary>
        /// Computes the band product y = op(A)*x with alpha 1 and beta 0, on storage with leading
        /// dimension kl + ku + 1 and element (i,j) at ku + i - j + j*ld. x must have m entries when
        /// transposed and n otherwise.
        /// </summary>
        internal static Complex[] Gbmv( char trans, int m, int n, int kl, int ku, Complex[] ab, Complex[] x )
        {
          bool t = trans != 'N' && trans != 'n', conj = trans == 'C' || trans == 'c';
          Complex[] y = new Complex[t ? n : m];
          int ld = kl + ku + 1;
          // Visits only rows j - ku to j + kl of each column, clipped to the matrix.
          for( int j = 0; j < n; j++ )
            for( int i = Math.Max( 0, j - ku ); i <= Math.Min( m - 1, j + kl ); i++ )
            {
              Complex aij = ab[ku + i - j + j * ld];
              if( t ) y[j] += ( conj ? Complex.Conjugate( aij ) : aij ) * x[i];
              else y[i] += aij * x[j];
            }
          return y;
        }

        // Band Cholesky A = U'*U, upper band storage.
        internal static int Pbtrf( int n, int kd, Complex[] ab, int ldab )
        {
          // at(i,j) places element (i,j) of U at row kd + i - j of column j.
          Func<int, int, int> at = ( i, j ) => kd + i - j + j * ldab;
          for( int j = 0; j < n; j++ )
          {
            double ajj = ab[at( j, j )].Real;
            // !(ajj > 0) also catches NaN. The bad value is stored, made real, on the diagonal and
            // j+1 is returned.
            if( !( ajj > 0 ) ) { ab[at( j, j )] = ajj; return j + 1; }
            ajj = Math.Sqrt( ajj );
            ab[at( j, j )] = ajj;
            // kn is the part of the band still inside the matrix: min(kd, n - 1 - j).
            int kn = Math.Min( kd, n - 1 - j );
            for( int p = 1; p <= kn; p++ ) ab[at( j, j + p )] /= ajj;
            // Updates the trailing band triangle: A(j+p, j+q) -= conj(U(j, j+p)) * U(j, j+q).
            for( int q = 1; q <= kn; q++ )
              for( int p = 1; p <= q; p++ )
                ab[at( j + p, j + q )] -= Complex.Conjugate( ab[at( j, j + p )] ) * ab[at( j, j + q )];
          }
          return 0;
        }

        /// <summary>
        /// Solves U'*y = b, then U*x = y, each reaching at most kd entries from the diagonal.
        /// U(i,i) is real, so only its real part divides.
        /// </summary>
        internal static void Pbtrs( int n, int kd, int nrhs, Complex[] ab, int ldab, Complex[] b, int ldb )
        {
          Func<int, int, Complex> U = ( i, j ) => ab[kd + i - j + j * ldab];
          for( int c = 0; c < nrhs; c++ )
          {
            int o = c * ldb;
            for( int i = 0; i < n; i++ )
            {
              Complex s = b[o + i];
              for( int k = Math.Max( 0, i - kd ); k < i; k++ ) s -= Complex.Conjugate( U( k, i ) ) * b[o + k];
              b[o + i] = s / U( i, i ).Real;
            }
            for( int i = n - 1; i >= 0; i-- )
            {
              Complex s = b[o + i];
              for( int k = i + 1; k <= Math.Min( n - 1, i + kd ); k++ ) s -= U( i, k ) * b[o + k];
              b[o + i] = s / U( i, i ).Real;
            }
          }
        }

        // Tridiagonal LU with partial pivoting; ipiv is 0-based (ipiv[i] is i or i + 1).
        internal static int Gttrf( int n, Complex[] dl, Complex[] d, Complex[] du, Complex[] du2, int[] ipiv )
        {
          // ipiv starts as the identity and du2 as zero, so rows never swapped keep ipiv[i] = i
          // and get no fill.
          for( int i = 0; i < n; i++ ) ipiv[i] = i;
          for( int i = 0; i < n - 2; i++ ) du2[i] = 0;
          for( int i = 0; i < n - 1; i++ )
          {
            // There is no interchange when the diagonal is at least as large as the subdiagonal by
            // Cabs1. A zero diagonal with a zero subdiagonal is skipped here and caught by the
            // scan at the end.
            if( Cabs1( d[i] ) >= Cabs1( dl[i] ) )
            {
              if( d[i] != Complex.Zero )
              {
                Complex fact = dl[i] / d[i];
                dl[i] = fact;
                d[i + 1] -= fact * du[i];
              }
            }
            else
            {
              // Rows i and i + 1 are swapped. Example: d = [1, 4], dl = [2], du = [3] gives fact
              // 0.5, d = [2, 1], du = [4], dl = [0.5] and ipiv[0] = 1. That is the LU of
              // [[2,4],[1,3]].
              Complex fact = d[i] / dl[i];
              d[i] = dl[i];
              dl[i] = fact;
              Complex temp = du[i];
              du[i] = d[i + 1];
              d[i + 1] = temp - fact * d[i + 1];
              // The swapped row brings its superdiagonal into du2, the fill two columns right of
              // the diagonal.
              if( i < n - 2 )
              {
                du2[i] = du[i + 1];
                du[i + 1] = -fact * du[i + 1];
              }
              ipiv[i] = i + 1;
            }
          }
          // Zero pivots are reported only after the whole elimination, as the first zero diagonal
          // of U.
          for( int i = 0; i < n; i++ ) if( d[i] == Complex.Zero ) return i + 1;
          return 0;
        }

        internal static void Gttrs( int n, int nrhs, Complex[] dl, Complex[] d, Complex[] du,
          Complex[] du2, int[] ipiv, Complex[] b, int ldb )
        {
          // n > 0 guards the n - 1 indexing below, so an empty system is left alone.
          for( int c = 0; c < nrhs && n > 0; c++ )
          {
            int o = c * ldb;
            for( int i = 0; i < n - 1; i++ )
            {
              // When ipiv[i] == i this is plain elimination; otherwise rows i and i + 1 are
              // swapped first, as in Gttrf.
              if( ipiv[i] == i ) b[o + i + 1] -= dl[i] * b[o + i];
              else
              {
                Complex temp = b[o + i];
                b[o + i] = b[o + i + 1];
                b[o + i + 1] = temp - dl[i] * b[o + i];
              }
            }
            // Back substitution runs through U's three diagonals d, du and du2. The last two rows
            // are handled apart because du2 does not reach them.
            b[o + n - 1] /= d[n - 1];
            if( n > 1 ) b[o + n - 2] = ( b[o + n - 2] - du[n - 2] * b[o + n - 1] ) / d[n - 2];
            for( int i = n - 3; i >= 0; i-- ) b[o + i] = ( b[o + i] - du[i] * b[o + i + 1] - du2[i] * b[o + i + 2] ) / d[i];
          }
        }

        // A = L*D*L' with L unit lower bidiagonal, its sub-diagonal returned in e.
        internal static int Pttrf( int n, Complex[] d, Complex[] e )
        {
          for( int i = 0; i < n; i++ )
          {
            // !(d > 0) also catches NaN. The check runs before that step's update, so a failure at
            // i leaves d[i] and later entries as the earlier steps left them.
            if( !( d[i].Real > 0 ) ) return i + 1;
            // The last diagonal has no subdiagonal to eliminate, so the loop stops after checking
            // it.
            if( i == n - 1 ) break;
            Complex ei = e[i];
            // The old e[i] is kept in ei because the update of d[i+1] needs the unscaled value.
            e[i] = ei / d[i].Real;
            d[i + 1] -= Lapack.Norm2( ei ) / d[i].Real;
          }
          return 0;
        }

        internal static void Pttrs( int n, int nrhs, Complex[] d, Complex[] e, Complex[] b, int ldb )
        {
          for( int c = 0; c < nrhs; c++ )
          {
            int o = c * ldb;
            // Runs forward with unit L, then divides by D, then goes backward with L', whose
            // superdiagonal is the conjugate of e.
            for( int i = 1; i < n; i++ ) b[o + i] -= e[i - 1] * b[o + i - 1];
            for( int i = 0; i < n; i++ ) b[o + i] /= d[i].Real;
            for( int i = n - 2; i >= 0; i-- ) b[o + i] -= Complex.Conjugate( e[i] ) * b[o + i + 1];
          }
        }
      }
    }
  }
}
