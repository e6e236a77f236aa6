using System;
using System.Linq;
using System.Collections;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Contains methods and functions that operate on NMath objects, including
  /// <see cref="DoubleMatrix"/>, <see cref="DoubleComplexMatrix"/>,
  /// <see cref="DoubleVector"/>, and <see cref="DoubleComplexVector"/>.
  /// </summary>
  /// <remarks>
  /// <para>The methods in this class act on NMath objects and include functions
  /// such as the matrix exponential, matrix projection, and matrix norms.</para>
  /// </remarks>
  public partial class NMathFunctions
  {
    #region Matrix operations

    /// <overloads>
    /// <summary>
    /// Computes the exponential of matrix, for a <see cref="DoubleMatrix"/> or a
    /// <see cref="DoubleComplexMatrix"/>.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The exponential of a matrix, exp(A), is computed using Pade approximation of
    /// matrix exponentials.
    /// </para>
    /// <para>
    /// The exponential of a matrix is defined in Golub and Van Loan (see Reference).
    /// In particular, section 11.3.2 discusses the algorithm used in this routine.
    /// </para>
    /// <h2>References</h2>
    /// <para>Golub, G., and Van Loan, C., <i>Matrix Computations</i>, Second Edition, The
    /// Johns Hopkins University Press (1989).</para>
    /// </remarks>
    /// <param name="A">A square matrix.</param>
    /// <returns>The exponential of <paramref name="A"/>.</returns>
    /// <exception cref="MatrixNotSquareException"><paramref name="A"/> is not square.</exception>
    /// </overloads>
    public static DoubleComplexMatrix Expm(
      DoubleComplexMatrix A )
    {
      // 1e-15 is the default tolerance for choosing the approximation order.
      return Expm( A, 1e-15 );
    }

    /// <summary>
    /// Computes the exponential of the supplied matrix, choosing the order of the
    /// Pade approximation from the given tolerance.
    /// </summary>
    /// <param name="A">A square matrix.</param>
    /// <param name="delta">The tolerance used to choose the order of the approximation.</param>
    /// <returns>The exponential of <paramref name="A"/>.</returns>
    /// <exception cref="MatrixNotSquareException"><paramref name="A"/> is not square.</exception>
    public static DoubleComplexMatrix Expm(
      DoubleComplexMatrix A, double delta )
    {
      if ( A.Rows != A.Cols )
      {
        throw new MatrixNotSquareException( NMathCoreStrings.Get( "MatrixNotSquare" ), A.Rows, A.Cols );
      }

      // scale A down by a power of two
      int exponent = (int)Math.Floor( Math.Log( A.InfinityNorm() ) / Math.Log( 2.0 ) );
      // Only norms of one half or more are scaled down, and smaller ones are never scaled up. For
      // an infinity norm of 10, floor(log2 10) + 2 = 5, so X = A / 32, whose norm is 0.3125.
      int scaling = exponent + 2 > 0 ? exponent + 2 : 0;
      DoubleComplexMatrix X = A / (DoubleComplex)Math.Pow( 2.0, scaling );

      // find the order of the Pade approximation
      int q = 0;
      // Seeding coefficient with delta forces at least one pass, so q is at least 1. q ends as the
      // first order whose series coefficient falls below delta.
      double coefficient = delta;
      while ( coefficient >= delta )
      {
        q++;
        coefficient = ComputeSeriesCoefficient( q );
      }

      // The numerator, the denominator and the running power all start as the identity, the
      // zero-order term. After the k-th pass, power holds X^k.
      DoubleComplexMatrix denominator = new DoubleComplexMatrix( A.Rows, A.Cols );
      denominator.Diagonal().Set( (DoubleComplex)1.0 );
      DoubleComplexMatrix numerator = (DoubleComplexMatrix)denominator.Clone();
      DoubleComplexMatrix power = (DoubleComplexMatrix)denominator.Clone();

      double c = 1.0;
      // The denominator uses the same coefficients with alternating sign, which makes it the
      // numerator polynomial evaluated at -X. For q = 2 the approximant is (I + X/2 + X²/12) over
      // (I - X/2 + X²/12).
      double sign = -1.0;
      for ( int k = 1; k <= q; k++ )
      {
        // This builds each Pade coefficient from the previous one: c_k = c_{k-1} * (q-k+1) /
        // ((2q-k+1) * k). Multiplying by the double c first keeps the arithmetic in floating
        // point. Grouping the integer quotient on its own would truncate it, since 2 / 4 is 0 in
        // integer division. For q = 2: c1 = 2/4 = 0.5 and c2 = 0.5 * 1/6 = 1/12.
        c = c * ( q - k + 1 ) / ( ( 2 * q - k + 1 ) * k );
        power = Product( X, power );
        numerator += (DoubleComplex)c * power;
        denominator += (DoubleComplex)( sign * c ) * power;
        sign = -sign;
      }

      // The result is the Pade approximant of exp(X), which combines the denominator's inverse
      // with the numerator.
      DoubleComplexMatrix E = Solve( denominator, numerator );

      // undo the scaling by repeated squaring
      for ( int k = 1; k <= scaling; k++ )
      {
        // exp(A) = exp(A / 2^s)^(2^s), so s squarings restore the original scale. With scaling 3,
        // three squarings raise E to the 8th power.
        E = Product( E, E );
      }
      return E;
    }

    #endregion

    /// <summary>
    /// Computes the <i>b</i> power of the supplied function.
    /// </summary>
    /// <param name="f">The <see cref="OneVariableFunction"/> to raise to the <i>b</i>
    /// power.</param>
    /// <param name="s">The <i>b</i> power to raise <paramref name="f"/>.</param>
    /// <returns>A new <see cref="OneVariableFunction"/> that is a <i>b</i> power of <i>f</i>.</returns>
    public static OneVariableFunction Pow( OneVariableFunction f, double s )
    {
      // The wrapper is evaluated lazily, meaning f runs only when the new function is called.
      return new OneVariableFunction( new Func<double, double>( new PowerFunction( f, s ).Evaluate ) );
    }

    #region Logical operations

    /// <summary>
    /// The boolean logical operator "not".
    /// </summary>
    /// <param name="b">A <c>bool</c>.</param>
    /// <returns>The boolean complement of <paramref name="b"/>.</returns>
    public static bool Not( bool b )
    {
      return !b;
    }

    /// <summary>
    /// The boolean logical operator "or".
    /// </summary>
    /// <param name="b1">A <c>bool</c>.</param>
    /// <param name="b2">A <c>bool</c>.</param>
    /// <returns>If <paramref name="b1"/> is <b>true</b> or <paramref name="b2"/> 
    /// is <b>true</b> or both are <b>true</b>, the result is <b>true</b>.</returns>
    public static bool Or( bool b1, bool b2 )
    {
      return b1 | b2;
    }

    /// <summary>
    /// The boolean logical operator "and".
    /// </summary>
    /// <param name="b1">A <c>bool</c>.</param>
    /// <param name="b2">A <c>bool</c>.</param>
    /// <returns>If <paramref name="b1"/> is <b>true</b> and <paramref name="b2"/> 
    /// is <b>true</b>, the result is <b>true</b>.</returns>
    public static bool And( bool b1, bool b2 )
    {
      return b1 & b2;
    }

    /// <summary>
    /// The boolean logical operator "either, or".
    /// </summary>
    /// <param name="b1">A <c>bool</c>.</param>
    /// <param name="b2">A <c>bool</c>.</param>
    /// <returns>If <paramref name="b1"/> is <b>true</b> or <paramref name="b2"/> 
    /// is <b>true</b> but not both, the result is <b>true</b>.</returns>
    public static bool Xor( bool b1, bool b2 )
    {
      // This matches b1 != b2: true exactly when the two inputs differ.
      if ( b1 & b2 )
        return false;
      else
        return b1 | b2;
    }

    #endregion
    #region Matrix statistics

    /// <summary>
    /// Returns the projection matrix of the supplied <see cref="DoubleMatrix"/>.
    /// </summary>
    /// <param name="A">A <see cref="DoubleMatrix"/>.</param>
    /// <returns>The matrix A * inverse(A' * A) * A'.</returns>
    public static DoubleMatrix GetProjectionMatrix( DoubleMatrix A )
    {
      // A' * A is A.Cols by A.Cols and must be nonsingular for its inverse to exist, which needs A
      // to have full column rank. The result is A.Rows by A.Rows.
      DoubleMatrix inverse = Inverse( TransposeProduct( A, A ) );
      return Product( Product( A, inverse ), A.Transpose() );
    }

    /// <summary>
    /// Returns the Frobenius norm of the supplied <see cref="DoubleMatrix"/>.
    /// </summary>
    /// <param name="A">A <see cref="DoubleMatrix"/>.</param>
    /// <returns>The Frobenius norm of <paramref name="A"/>.</returns>
    /// <remarks>
    /// <para>The Frobenius norm of a matrix A is defined as the square root
    /// of sum(diag(A' * A)).</para>
    /// </remarks>
    public static double FrobeniusNorm ( DoubleMatrix A ) { return A.FrobeniusNorm(); }

    /// <summary>
    /// Returns the squared Frobenius norm of the difference of two matrices.
    /// </summary>
    /// <param name="A">The first of the two matrices to compute the difference of.</param>
    /// <param name="B">The second of the two matrices to compute the difference of.</param>
    /// <returns>The squared Frobenius norm of the difference of the two matrices.</returns>
    /// <remarks>
    /// <para>The square of the Frobenius norm of a matrix A is defined as sum(diag(A' * A)).</para>
    /// </remarks>
    public static double FrobNormDiffSqr(
      DoubleMatrix A,
      DoubleMatrix B )
    {
      if ( A.Rows != B.Rows || A.Cols != B.Cols )
      {
        throw new MismatchedSizeException( NMathCoreStrings.Get( "MatricesMustBeSameSize" ), A, B );
      }

      // Summing squared row differences covers every element once. Empty matrices give 0.
      double norm = 0.0;
      for ( int i = 0; i < A.Rows; i++ )
      {
        norm += ( A.Row( i ) - B.Row( i ) ).TwoNormSquared();
      }
      return norm;
    }

    #endregion
    #region Replicating matrices and vectors

    /// <overloads>
    /// <summary>
    /// Replicates a <see cref="DoubleMatrix"/> or a <see cref="DoubleVector"/>
    /// m times along its rows and n times along it columns.
    /// </summary>
    /// </overloads>

    /// <summary>
    /// Replicates the supplied <see cref="DoubleMatrix"/> m times along its rows
    /// and n times along its columns.
    /// </summary>
    /// <param name="A">The <see cref="DoubleMatrix"/> to replicate.</param>
    /// <param name="m">The multiplying factor for the number of rows.</param>
    /// <param name="n">The multiplying factor for the number of columns.</param>
    /// <returns>A replicated version of <paramref name="A"/>.</returns>
    public static DoubleMatrix RepMat ( DoubleMatrix A, int m, int n )
    {
      // The result is m times taller and n times wider. A 2x3 source with m = 2 and n = 3 gives a
      // 4x9 matrix.
      DoubleMatrix repA = new DoubleMatrix( A.Rows * m, A.Cols * n );
      RepMat( A, m, n, repA );
      return repA;
    }

    /// <summary>
    /// Replicates the supplied <see cref="DoubleMatrix"/> m times along its rows
    /// and n times along its columns, placing the result in <paramref name="Dest"/>.
    /// </summary>
    /// <param name="Src">The <see cref="DoubleMatrix"/> to replicate.</param>
    /// <param name="m">The multiplying factor for the number of rows.</param>
    /// <param name="n">The multiplying factor for the number of columns.</param>
    /// <param name="Dest">The <see cref="DoubleMatrix"/> that will store the 
    /// replicated matrix.</param>
    public static void RepMat ( DoubleMatrix Src, int m, int n, DoubleMatrix Dest )
    {
      // Factors of zero or less are rejected, even when the destination would be empty.
      if ( m <= 0 || n <= 0 )
      {
        throw new InvalidArgumentException( NMathCoreStrings.Get( "NonZeroFactors" ) );
      }
      if ( Dest.Rows != m * Src.Rows || Dest.Cols != Src.Cols * n )
      {
        throw new MismatchedSizeException( NMathCoreStrings.Get( "MatricesMustBeSameSize" ), Src, Dest );
      }

      // The raw block copy is used only when Src's and Dest's elements sit contiguously in
      // column-major order with no gaps between columns. Any other stride layout goes through
      // slice assignment.
      if ( Src.RowStride == 1  && Src.ColStride == Src.Rows && Dest.RowStride == 1 && Dest.ColStride == Dest.Rows )
        TileByBlockCopy( Src, m, n, Dest );
      else
       TileCopy( Src, Dest );

    }

    /// <summary>
    /// Replicates a <see cref="DoubleMatrix"/> m times along its rows
    /// and n times along its columns.
    /// </summary>
    /// <param name="A">The <see cref="DoubleMatrix"/> to replicate.</param>
    /// <param name="B">The <see cref="DoubleMatrix"/> to store the replicated matrix.</param>
    public static void RepMat ( DoubleMatrix A, DoubleMatrix B )
    {
      // Each dimension of B must be a whole multiple of A's. If A has zero rows or columns, the
      // modulo throws DivideByZeroException.
      if ( B.Rows % A.Rows != 0 || B.Cols % A.Cols != 0 )
      {
        throw new InvalidArgumentException( NMathCoreStrings.Get( "MatricesMustBeSameSizeReplicate" ) );
      }

     TileCopy( A, B );
    }

    /// <summary>
    /// Replicates the supplied <see cref="DoubleVector"/>
    /// m times along its rows and n times along its columns.
    /// </summary>
    /// <param name="v">The <see cref="DoubleVector"/> to replicate.</param>
    /// <param name="m">The multiplying factor for the number of rows.</param>
    /// <param name="n">The multiplying factor for the number of columns.</param>
    /// <returns>A replicated version of <paramref name="v"/>.</returns>
    public static DoubleMatrix RepMat ( DoubleVector v, int m, int n )
    {
      return RepMat( new DoubleMatrix( v ).Transpose(), m, n );
    }

    /// <summary>
    /// Replicates a <see cref="DoubleVector"/> m times along its rows
    /// and n times along its columns.
    /// </summary>
    /// <param name="v">The <see cref="DoubleVector"/> to replicate.</param>
    /// <param name="A">The <see cref="DoubleMatrix"/> to store 
    /// the replicated vector.</param>
    public static void RepMat ( DoubleVector v, DoubleMatrix A )
    {
      RepMat( new DoubleMatrix( v ).Transpose(), A );
    }

    /// <summary>
    /// The replicate operation.  Note that this function is
    /// analgoues to the <strong>repmat</strong> function in MATLAB.
    /// </summary>
    /// <remarks>
    /// It assumes that the destination matrix's number of rows and columns are evenly
    /// divisible by the source matrix's number of rows and columns.
    /// </remarks>
    /// <param name="Src">The <see cref="DoubleMatrix"/> to replicate.</param>
    /// <param name="Dest">The <see cref="DoubleMatrix"/> to store the
    /// replicated matrix.</param>
    private static void TileCopy ( DoubleMatrix Src, DoubleMatrix Dest )
    {
      // Rows, Cols of Dest matrix as function of original matrix and the starting location
      // of the slice in the destination matrix
      Slice RSlice = new Slice( 0 , 1 );
      Slice CSlice = new Slice( 0 , 1 );
      int i = 0;
      // Each pass fills one band of Src.Rows rows, with one full copy of Src per Src.Cols columns.
      while ( ( i ) < Dest.Rows )
      {
        // Index top and bottom of the row slice, set stride to 1
        RSlice.Set( i, Src.Rows , 1 );
        for ( int j = 0; j < Dest.Cols; j += Src.Cols )
        {
          // Index left and right of column slice, set stride to 1
          CSlice.Set( j, Src.Cols , 1 );
          // Because Dest's dimensions are exact multiples of Src's, the last block in each
          // direction ends exactly at Dest's edge. Both public callers check this first.
          Dest[RSlice, CSlice] = Src;
        }
        // Step by the number of rows of the original matrix
        i = i + Src.Rows;
      }
    }

    /// <summary>
    /// Replicate operation for simple matrices (no strides).
    /// </summary>
    /// <remarks>
    /// It assumes that the destination matrix's number of rows and columns are evenly
    /// divisible by the source matrix's number of rows and columns.</remarks>
    /// <param name="Src">The <see cref="DoubleMatrix"/> to replicate.</param>
    /// <param name="m">Number of times to replicate the matrix along its rows.</param>
    /// <param name="n">Number of times to replicate the matrix along its columns.</param>
    /// <param name="Dest">The <see cref="DoubleMatrix"/> to store the replicated matrix.</param>
    private static void TileByBlockCopy ( DoubleMatrix Src, int m, int n, DoubleMatrix Dest )
    {
      // The raw copy below depends on these exact sizes, so the check that RepMat already made is
      // repeated here.
      if ( Dest.Rows != m * Src.Rows || Dest.Cols != Src.Cols * n )
      {
        throw new MismatchedSizeException( NMathCoreStrings.Get( "MatricesMustBeSameSize" ), Src, Dest );
      }

      // Variables used in the replicate operation
      int ii = Dest.DataBlock.Offset;
      int jj = 0;
      // These raw arrays are indexed from each block's offset, relying on the contiguous
      // column-major layout that the caller checked.
      double[] Sdata = Src.DataBlock.Data;
      double[] Ddata = Dest.DataBlock.Data;

      // ii only ever moves forward through Ddata, so the loop nesting has to follow Dest's
      // column-major order. Each source column is written m times in a row to form one full Dest
      // column. For Src stored as [a, b, c, d] (2x2) with m = n = 2, the Dest columns are abab,
      // cdcd, abab, cdcd.
      for ( int c = 0; c < n; c++ )
      {
        for ( int j = 0; j < Src.Cols; j++ )
        {
          // The 'jumps' themselves
          jj = Src.DataBlock.Offset + j * Src.Rows;
          for ( int r = 0; r < m; r++ )
          {	// copy this column r-times down the destination array
            System.Array.Copy( Sdata, jj, Ddata, ii, Src.Rows );
            //Stepping forward the data source in the destination array
            ii += Src.Rows;
          }
        }
      }
    }
    #endregion

    #region Private fields

    [Obsolete( "Use Func<DoubleVector, DoubleVector>" )]
    internal delegate DoubleVector DoubleVectorFunction( DoubleVector x );
    [Obsolete( "Use Func<double[], double[]>" )]
    internal delegate double[] DoubleArrayFunction( double[] x );

    #endregion

    #region Method helper functions

    /// <summary>
    /// Multiplies two matrices and adds a constant element-by-element.
    /// </summary>
    /// <remarks>
    /// Calculates <c>A * B + c</c>.
    /// </remarks>
    /// <param name="A">The first of two matrices to multiply.</param>
    /// <param name="B">The second of two matrices to multiply.</param>
    /// <param name="c">The constant to be added.</param>
    public static DoubleMatrix ProductPlusConst( DoubleMatrix A, DoubleMatrix B, double c )
    {
      // The inner dimensions must agree for A * B to be defined.
      if ( A.Cols != B.Rows )
      {
        throw new MismatchedSizeException( NMathCoreStrings.Get( "MethodMismatchRowsCols" ), A.Rows, A.Cols,
          B.Rows, B.Cols );
      }

      // C starts with every element equal to c, so the constant is in place before the kernel
      // writes the product into C.
      DoubleMatrix C = new DoubleMatrix( A.Rows, B.Cols, c );

      NMathKernel.Kernel.Product( A.Rows, B.Cols, B.Rows,
        A.DataBlock, A.RowStride, A.ColStride,
        B.DataBlock, B.RowStride, B.ColStride,
        C.DataBlock, C.RowStride, C.ColStride );

      return C;
    }

    static internal FloatMatrix CopyNonNaNFloat( FloatMatrix v )
    {
      FloatMatrix newMtx = new FloatMatrix( v.Rows, v.Cols );
      for ( int i = 0; i < v.Rows; i++ )
      {
        for ( int j = 0; j < v.Cols; j++ )
        {
          float d = v[ i, j ];
          // The copy stops at the first NaN and reports its row and column. Infinities are
          // accepted here.
          if ( float.IsNaN( d ) )
            throw new InvalidArgumentException( NMathCoreStrings.Get( "InvalidArgNaN", i, j ) );
          newMtx[ i, j ] = d;
        }
      }
      return newMtx;
    }

    static internal FloatComplexMatrix CopyNonNaNFloatComplex( FloatComplexMatrix v )
    {
      FloatComplexMatrix newMtx = new FloatComplexMatrix( v.Rows, v.Cols );
      for ( int i = 0; i < v.Rows; i++ )
      {
        for ( int j = 0; j < v.Cols; j++ )
        {
          FloatComplex c = v[ i, j ];
          // A complex element is rejected if either its real or its imaginary part is NaN.
          if (  float.IsNaN( c.Real ) || float.IsNaN( c.Imag ) ) 
            throw new InvalidArgumentException( NMathCoreStrings.Get( "InvalidArgNaN", i, j ) );
          newMtx[ i, j ] = c;
        }
      }
      return newMtx;
    }

    static internal FloatComplexMatrix CopyFiniteFloatComplex( FloatComplexMatrix v )
    {
      FloatComplexMatrix newMtx = new FloatComplexMatrix( v.Rows, v.Cols );
      for ( int i = 0; i < v.Rows; i++ )
      {
        for ( int j = 0; j < v.Cols; j++ )
        {
          FloatComplex c = v[ i, j ];
          float real = c.Real, imag = c.Imag;
          // Unlike the NaN-only copies, infinities in either part are rejected as well.
          if ( float.IsNaN( real ) || float.IsInfinity( real ) || float.IsNaN( imag ) || float.IsInfinity( imag ) )
            throw new InvalidArgumentException( NMathCoreStrings.Get( "InvalidArgNaNorInfinity", i, j ) );
          newMtx[ i, j ] = c;
        }
      }
      return newMtx;
    }

    static internal DoubleMatrix CopyNonNaNDouble( DoubleMatrix v )
    {
      DoubleMatrix newMtx = new DoubleMatrix( v.Rows, v.Cols );
      for ( int i = 0; i < v.Rows; i++ )
      {
        for ( int j = 0; j < v.Cols; j++ )
        {
          double d = v[ i, j ];
          // Infinities pass through, and only NaN is rejected.
          if ( double.IsNaN( d ) )
            throw new InvalidArgumentException( NMathCoreStrings.Get( "InvalidArgNaN", i, j ) );
          newMtx[ i, j ] = d;
        }
      }
      return newMtx;
    }

    static internal DoubleComplexMatrix CopyNonNaNDoubleComplex( DoubleComplexMatrix v )
    {
      DoubleComplexMatrix newMtx = new DoubleComplexMatrix( v.Rows, v.Cols );
      for ( int i = 0; i < v.Rows; i++ )
      {
        for ( int j = 0; j < v.Cols; j++ )
        {
          DoubleComplex c = v[ i, j ];
          if ( double.IsNaN( c.Real ) || double.IsNaN( c.Imag ) )
            throw new InvalidArgumentException( NMathCoreStrings.Get( "InvalidArgNaN", i, j ) );
          newMtx[ i, j ] = c;
        }
      }
      return newMtx;
    }

    static internal DoubleComplexMatrix CopyFiniteDoubleComplex( DoubleComplexMatrix v )
    {
      DoubleComplexMatrix newMtx = new DoubleComplexMatrix( v.Rows, v.Cols );
      for ( int i = 0; i < v.Rows; i++ )
      {
        for ( int j = 0; j < v.Cols; j++ )
        {
          DoubleComplex c = v[ i, j ];
          double real = c.Real, imag = c.Imag;
          // Both NaN and infinite parts are rejected, and the input matrix is left unchanged.
          if ( double.IsNaN( real ) || double.IsInfinity( real ) || double.IsNaN( imag ) || double.IsInfinity( imag ) )
            throw new InvalidArgumentException( NMathCoreStrings.Get( "InvalidArgNaNorInfinity", i, j ) );
          newMtx[ i, j ] = c;
        }
      }
      return newMtx;
    }

    #endregion

    #region Median functions

    /// <summary>
    /// Computes the median of the supplied array.
    /// </summary>
    /// <param name="a">The array to compute the average of.</param>
    /// <param name="preserveOriginalOrder">If <c>true</c> computations are performed on a copy of <paramref name="a"/>.</param>
    /// <returns>The median of <paramref name="a"/>.</returns>
    public static double Median( double[] a, bool preserveOriginalOrder )
    {
      // r is the fractional middle index (n - 1) / 2. For n = 4, r = 1.5, so the lower index is 1
      // and the upper is 2, and the result is the mean of the 2nd and 3rd smallest values. For n =
      // 5, r = 2 and both indices coincide.
      double r = 0.5 * ( a.Length - 1 );
      int lowerIndex = (int)Math.Floor( r );
      int upperIndex = (int)Math.Ceiling( r );

      double upperValue;
      // SelectKth also returns the next larger value, which is exactly the value at upperIndex
      // whenever the two indices differ.
      double lowerValue = SelectKth( a, lowerIndex, out upperValue, preserveOriginalOrder );

      return MedianInterpolate( lowerIndex, upperIndex, lowerValue, upperValue, r );
    }

    /// <summary>
    /// Computes the median of the supplied array.
    /// </summary>
    /// <param name="a">The array to compute the average of.</param>
    /// <param name="preserveOriginalOrder">If <c>true</c> computations are performed on a copy of <paramref name="a"/>.</param>
    /// <returns>The median of <paramref name="a"/>.</returns>
    public static float Median( float[] a, bool preserveOriginalOrder )
    {
      // quick cases
      int len = a.Length;
      // Lengths 1 and 2 return without copying or sorting, so a is never reordered in these cases.
      switch ( len )
      {
        case 1:
          return a[ 0 ];
        case 2:
          return 0.5f * ( a[ 0 ] + a[ 1 ] );
      }

      float[] copy = null;
      if ( preserveOriginalOrder )
      {
        copy = new float[ len ];
        System.Array.Copy( a, copy, len );
      }
      else
      {
        copy = a;
      }

      bool isOdd = len % 2 != 0;
      // i is the lower middle index. For len 6, i = 2 and the result averages copy[2] and copy[3].
      // For len 5, i = 2 is the median itself.
      int i = isOdd ? ( len / 2 ) : ( len / 2 ) - 1;

      // When preserveOriginalOrder is false this sorts the caller's array. NaN values sort first
      // under the default float ordering.
      System.Array.Sort( copy );

      float result = copy[ i ];

      return isOdd ? result : 0.5f * ( copy[ i + 1 ] + result );
    }

    /// <summary>
    /// Computes the median of the supplied array.
    /// </summary>
    /// <param name="a">The array to compute the average of.</param>
    /// <param name="preserveOriginalOrder">If <c>true</c> computations are performed on a copy of <paramref name="a"/>.</param>
    /// <returns>The median of <paramref name="a"/>.</returns>
    public static double Median( int[] a, bool preserveOriginalOrder )
    {
      // quick cases
      int len = a.Length;
      switch ( len )
      {
        case 1:
          return a[ 0 ];
        case 2:
          return 0.5 * ( a[ 0 ] + a[ 1 ] );
      }

      int[] copy = null;
      if ( preserveOriginalOrder )
      {
        copy = new int[ len ];
        System.Array.Copy( a, copy, len );
      }
      else
      {
        copy = a;
      }

      bool isOdd = len % 2 != 0;
      // For len 6, i = 2 and the two middle values are copy[2] and copy[3]. The method returns
      // double so that an even length can yield a .5 result.
      int i = isOdd ? ( len / 2 ) : ( len / 2 ) - 1;

      // When preserveOriginalOrder is false, this sorts the caller's array in place.
      System.Array.Sort( copy );

      int result = copy[ i ];

      return isOdd ? result : 0.5 * ( copy[ i + 1 ] + result );
    }


    /// <summary>
    /// Computes the median of the supplied array.
    /// </summary>
    /// <param name="data">The array to compute the average of.</param>
    /// <returns>The median of the supplied data.</returns>
    public static double Median( int[] data ) { return Median( data, true ); }
    /// <summary>
    /// Computes the median of the supplied array.
    /// </summary>
    /// <param name="data">The array to compute the average of.</param>
    /// <returns>The median of the supplied data.</returns>
    public static double Median( double[] data ) { return Median( data, true ); }
    /// <summary>
    /// Computes the median of the supplied array.
    /// </summary>
    /// <param name="data">The array to compute the average of.</param>
    /// <returns>The median of the supplied data.</returns>
    public static float Median( float[] data ) { return Median( data, true ); }


    internal static double MedianInterpolate( int l, int r, double lowerValue, double upperValue,
      double indexMedian )
    {
      // Odd lengths land on a single index, so no interpolation is needed.
      if ( l == r )
      {
        return lowerValue;
      }
      else
      {
        // For even lengths, indexMedian - l is 0.5, so this yields the midpoint of the two middle
        // values.
        return lowerValue + ( indexMedian - l ) * ( upperValue - lowerValue );
      }
    }

    /// <summary>
    /// Finds the integer in the supplied array with the kth smallest value.
    /// </summary>
    /// <param name="a">The array.</param>
    /// <param name="k">The zero-based index into the array.</param>
    /// <returns>The value at the <paramref name="k"/>th position in the supplied array.</returns>
    /// <remarks>
    /// <para>This method is not as efficient as using <see cref="Sorting.Sort(int[])"/>, which will
    /// quickly sort the entire array and allow you to access any element of the array. This
    /// method, on the other hand, finds the <paramref name="k"/>th smallest value without the
    /// computational cost of a full sort. Unlike the median methods, the input array will be left
    /// in an undetermined state after calling this method.</para>
    /// <para>The internal comparison function used is the default <seealso cref="System.IComparable{T}.CompareTo(T)"/> function.</para>
    /// </remarks>
    public static T KthSmallestValue<T>( T[] a, int k ) where T : IComparable<T>
    {
      T upperValue;
      // The three-argument SelectKth passes preserveOriginalOrder = true, so this call works on a
      // copy of a.
      return SelectKth( a, k, out upperValue );
    }

    /// <summary>
    /// Finds the integer in the input array with the kth smallest value.
    /// </summary>
    /// <param name="a">The input array, whose data will be left unordered on return.</param>
    /// <param name="k">The zero-based index into the array.</param>
    /// <param name="upperValue">The k + 1th smallest value.</param>
    /// <returns>The kth smallest value in the input array.</returns>
    /// <remarks>
    /// <para>This method is not as efficient as using <see cref="Sorting.Sort(int[])"/>, which will
    /// quickly sort the entire array and allow you to access any element of the array. This
    /// method, on the other hand, finds the <paramref name="k"/>th smallest value without the
    /// computational cost of a full sort. Unlike the median methods, the input array will be left
    /// in an undetermined state after calling this method.</para>
    /// <para>The internal comparison function used is the default <seealso cref="System.IComparable{T}.CompareTo(T)"/> function.</para>
    /// </remarks>
    /// <typeparam name="T">The type of the values being sorted.  Must implement 
    /// <see cref="System.IComparable{T}"/>.</typeparam>
    internal static T SelectKth<T>( T[] a, int k, out T upperValue ) where T : IComparable<T>
    {
      return SelectKth( a, k, out upperValue, true );
    }


    internal static T SelectKth<T>( T[] a, int k, out T upperValue,
      bool preserveOriginalOrder ) where T : IComparable<T>
    {
      T[] copy = new T[ a.Length ];
      if ( preserveOriginalOrder )
      {
        System.Array.Copy( a, copy, a.Length );
      }
      else
      {
        // When preserveOriginalOrder is false, the caller's array is partitioned and sorted in
        // place. k must lie in [0, a.Length - 1].
        copy = a;
      }

      int n = copy.Length;

      int l = 0, r = n - 1;
      int insertionSortCutoff = 1024;

      int medL = l, medR = r;
      // Partition narrows [l, r] around index k until the range spans at most 1024 elements, and
      // only that range is then sorted. medL and medR hold the range from before the latest
      // partition. For n = 1000 the loop never runs and the whole copy is sorted.
      while ( r - l > insertionSortCutoff )
      {
        medL = l; medR = r;
        Partition( copy, k, ref l, ref r );
      }

      // now sort the part that contains the kth value
      int cnt = r - l + 1;
      // A range of fewer than two elements cannot put the value after k in order. The wider range
      // from before the last Partition call is sorted instead, so copy[k + 1] can serve as
      // upperValue.
      if ( cnt < 2 )
        System.Array.Sort( copy, medL, medR - medL + 1 );  // only ever get into here cnt == 1, so sorting a couple more items doesn't matter
      else
        System.Array.Sort( copy, l, cnt );

      // When k is the last index there is no next value, so upperValue equals the kth value.
      if ( k == copy.Length - 1 )
      {
        // no more entries above kth, so set upper value to lower
        upperValue = copy[ k ];
      }
      else
      {
        // the value above the kth
        upperValue = copy[ k + 1 ];
      }

      return copy[ k ];
    }

    private static void Partition<T>( T[] a, int k, ref int l, ref int r ) where T : IComparable<T>
    {
      // The pivot is whatever value currently sits at index k. After the scan, elements left of i
      // are no greater than the pivot and elements right of j are no smaller.
      T midval = a[ k ];
      int i = l;
      int j = r;

      do
      {
        while ( a[ i ].CompareTo( midval ) < 0 )
        {
          i++;
        }
        while ( midval.CompareTo( a[ j ] ) < 0 )
        {
          j--;
        }
        if ( i <= j )
        {
          T hold = a[ i ];
          a[ i ] = a[ j ];
          a[ j ] = hold;
          i++;
          j--;
        }
      }
      while ( i <= j );


      // adjust the end of the partitions
      // in order to narrow the partition being sorted
      if ( j < k )
        l = i;
      else if ( k < i )
        r = j;
    }



    #endregion
    #region NaN-ignoring comparison functions and classes

    /// <summary>
    /// A NaN ignoring comparison function.
    /// </summary>
    /// <remarks>
    /// IComparer comp = new NMathFunctions.ColumnComparer(0);
    /// </remarks>
    internal class ColumnComparer : IComparer
    {
      private int index;

      public ColumnComparer( int col )
      {
        index = col;
      }

      public int Compare( Object x, Object y )
      {
        // Both arguments must be DoubleVector objects. They are ordered by their element at index,
        // and any other type fails the cast.
        DoubleVector u = (DoubleVector)x;
        DoubleVector v = (DoubleVector)y;
        double u_j = u[ index ];
        double v_j = v[ index ];

        // NaN orders after every number, and two NaNs compare equal. This gives Sort a consistent
        // ordering that places missing values last.
        if ( double.IsNaN( u_j ) )
          if ( double.IsNaN( v_j ) )
            return 0;
          else
            return 1;
        if ( double.IsNaN( v_j ) )
          if ( double.IsNaN( u_j ) )
            return 0;
          else
            return -1;

        // Only distinct non-NaN values get a sign. Equal values, including 0.0 and -0.0, compare
        // as 0.
        if ( u_j != v_j )
          if ( u_j < v_j )
            return -1;
          else
            return 1;

        return 0;
      }
    }

    /// <summary>
    /// A NaN ignoring comparison function.
    /// </summary>
    /// <remarks>
    /// IComparer comp = new NMathFunctions.FloatColumnComparer(0);
    /// </remarks>
    internal class FloatColumnComparer : IComparer
    {
      private int index;

      public FloatColumnComparer( int col )
      {
        index = col;
      }

      public int Compare( Object x, Object y )
      {
        // Both arguments must be FloatVector objects, ordered by their element at index.
        FloatVector u = (FloatVector)x;
        FloatVector v = (FloatVector)y;
        float u_j = u[ index ];
        float v_j = v[ index ];

        if ( float.IsNaN( u_j ) )
          if ( float.IsNaN( v_j ) )
            return 0;
          else
            return 1;
        if ( float.IsNaN( v_j ) )
          if ( float.IsNaN( u_j ) )
            return 0;
          else
            return -1;

        if ( u_j != v_j )
          if ( u_j < v_j )
            return -1;
          else
            return 1;

        return 0;
      }
    }

    /// <summary>
    /// A NaN ignoring comparison function.
    /// </summary>
    /// <remarks>
    /// IComparer comp = new NMathFunctions.DoubleNaNComparer();
    /// </remarks>
    internal class DoubleNaNComparer : IComparer
    {

      public DoubleNaNComparer()
      {
      }

      public int Compare( Object x, Object y )
      {
        // Unboxing requires the arguments to be boxed doubles. Any other boxed type fails the
        // cast.
        double u = (double)x;
        double v = (double)y;

        if ( double.IsNaN( u ) )
          if ( double.IsNaN( v ) )
            return 0;
          else
            return 1;
        if ( double.IsNaN( v ) )
          if ( double.IsNaN( u ) )
            return 0;
          else
            return -1;

        if ( u != v )
          if ( u < v )
            return -1;
          else
            return 1;

        return 0;
      }
    }

    /// <summary>
    /// A NaN ignoring comparison function.
    /// </summary>
    /// <remarks>
    /// IComparer comp = new NMathFunctions.FloatNaNComparer();
    /// </remarks>
    internal class FloatNaNComparer : IComparer
    {
      public FloatNaNComparer()
      {
      }

      public int Compare( Object x, Object y )
      {
        // Unboxing requires the arguments to be boxed floats.
        float u = (float)x;
        float v = (float)y;

        if ( float.IsNaN( u ) )
          if ( float.IsNaN( v ) )
            return 0;
          else
            return 1;
        if ( float.IsNaN( v ) )
          if ( float.IsNaN( u ) )
            return 0;
          else
            return -1;

        if ( u != v )
          if ( u < v )
            return -1;
          else
            return 1;

        return 0;
      }
    }

    #endregion

    /// <summary>
    /// Raises the values of a function to a fixed power.
    /// </summary>
    private class PowerFunction
    {
      private double exponent;
      private Func<double, double> innerFunction;

      internal PowerFunction( OneVariableFunction f, double s )
      {
        // f.Func is read once here, so later evaluations use the delegate captured at
        // construction.
        innerFunction = f.Func;
        exponent = s;
      }

      internal double Evaluate( double x )
      {
        // Math.Pow returns NaN for a negative base with a non-integer exponent, so such inputs
        // give NaN rather than an error.
        return Math.Pow( innerFunction( x ), exponent );
      }
    }
  }
}
