using System;
using CenterSpace.NMath.Core;


namespace CenterSpace.NMath.Matrix
{
  #region FloatBandMatrix functions

  /// <summary>
  /// Contains static methods that operate on <see cref="CenterSpace.NMath.Matrix.FloatBandMatrix"/> 
  /// objects.
  /// </summary>
  public partial class MatrixFunctions : NMathFunctions
  {
    #region Matrix Products

    /// <summary>
    /// Matrix product of two float band matrices.
    /// </summary>
    public static FloatBandMatrix Product( FloatBandMatrix A,
      FloatBandMatrix B )
    {
      // Check dimensions
      if ( A.Cols != B.Rows )
      { throw new MismatchedSizeException( "Mismatch matrix sizes: A is " +
        A.Rows + " x " + A.Cols + ", B is " + B.Rows + " x " + B.Cols ); }

      // A product of bands with lower widths kl1, kl2 and upper widths ku1, ku2 has lower width
      // kl1+kl2 and upper width ku1+ku2. The result needs kl1+kl2+ku1+ku2+1 diagonals, and that
      // count may not exceed the row count. For example, two tridiagonal matrices (1,1) give a
      // pentadiagonal (2,2) result, so A needs at least 5 rows.
      if ( A.LowerBandwidth + B.LowerBandwidth + A.UpperBandwidth +
         B.UpperBandwidth + 1 > A.Rows )
      {
        throw new MismatchedSizeException(
          "Number of diagonals in product C is greater than " +
          "number of rows" );
      }

      // Create result matrix
      FloatBandMatrix C = new FloatBandMatrix( A.Rows, B.Cols,
        A.LowerBandwidth + B.LowerBandwidth, A.UpperBandwidth +
        B.UpperBandwidth );

      // C is created with all stored elements at zero, so each entry can be built by accumulating
      // with +=.
      for ( int i = 0; i < C.Rows; ++i )
      {
        for ( int j = 0; j < C.Cols; ++j )
        {
          // Entries outside C's band are skipped. They are not stored and are zero by the width
          // rule above.
          if ( i - j <= C.LowerBandwidth && j - i <= C.UpperBandwidth )
          {
            for ( int k = 0; k < A.Cols; ++k )
            {
              // A term contributes only when A[i,k] lies in A's band and B[k,j] lies in B's band.
              // Every other term is a product with a stored zero.
              if ( i - k <= A.LowerBandwidth && k - j <= B.LowerBandwidth &&
                k - i <= A.UpperBandwidth && j - k <= B.UpperBandwidth )
              {
                C[ i, j ] += A[ i, k ] * B[ k, j ];
              }
            }
          }
        }
      }
      return C;
    }


    /// <summary>
    /// Product of a float band matrix and a column float vector.
    /// </summary>
    public static FloatVector Product( FloatBandMatrix A, FloatVector x )
    {
      // Check dimensions
      if ( A.Cols != x.Length )
      {
        throw new MismatchedSizeException(
          "Incompatible dimensions for matrix-vector product: " +
          "A has " + A.Cols + " columns, and x has " + x.Length +
          " elements." );
      }

      FloatVector y = new FloatVector( A.Rows );

      // The kernel reads the band storage as one contiguous block, so it is used only when the
      // data vector has unit stride. Any other layout falls back to element access.
      if ( A.DataVector.Stride == 1 )
      {
        // 'N' makes the kernel compute y = A*x.
        char trans = 'N';
        NMathKernel.MatrixKernel.BandedProduct( trans, A.Rows, A.Cols, A.LowerBandwidth,
          A.UpperBandwidth, A.DataVector.DataBlock, x.DataBlock, x.Stride,
          y.DataBlock, y.Stride );
      }
      else
      {
        // This loop visits only the columns that row i has in the band, not the full row.
        int temp, jj;
        for ( int i = 0; i < A.Rows; i++ )
        {
          // Standard equations here, but just for diagonals with data:
          // j>=max(1,i-kl)
          temp = i - A.LowerBandwidth;
          // Here the lower limit is clamped at zero. For example, with LowerBandwidth 2 and i = 0,
          // temp is -2, so jstart is 0.
          int jstart = ( temp < 0 ) ? 0 : temp;
          // j<=min(n,i+ku)
          temp = A.UpperBandwidth + i;
          // Here the upper limit is clamped to the last column. For example, with UpperBandwidth
          // 1, i = 5 and 6 columns, temp is 6, so jj is 5.
          jj = ( temp > ( A.Cols - 1 ) ) ? ( A.Cols - 1 ) : temp;
          for ( int j = jstart; j <= jj; j++ )
          {
            y[ i ] += A[ i, j ] * x[ j ];
          }
        }
      }
      return y;
    }


    /// <summary>
    /// Product of a row float vector and a float band matrix.
    /// </summary>
    public static FloatVector Product( FloatVector x, FloatBandMatrix A )
    {
      // Check dimensions
      if ( A.Rows != x.Length )
      {
        throw new MismatchedSizeException(
          "Incompatible dimensions for vector-matrix product: " +
          "x has " + x.Length + " elements, A has " + A.Rows + " rows." );
      }

      FloatVector y = new FloatVector( A.Cols );

      if ( A.DataVector.Stride == 1 )
      {
        // 'T' makes the kernel compute y = A^T*x, which equals the row-vector product x*A.
        char trans = 'T';
        NMathKernel.MatrixKernel.BandedProduct( trans, A.Rows, A.Cols, A.LowerBandwidth,
          A.UpperBandwidth, A.DataVector.DataBlock, x.DataBlock, x.Stride,
          y.DataBlock, y.Stride );
      }
      else
      {
        // Each result element y[j] is the dot product of x with column j, restricted to rows
        // inside the band.
        for ( int j = 0; j < A.Cols; ++j )
        {
          for ( int i = 0; i < A.Rows; ++i )
          {
            if ( j - i <= A.UpperBandwidth && i - j <= A.LowerBandwidth )
            {
              y[ j ] += A[ i, j ] * x[ i ];
            }
          }
        }
      }
      return y;
    }

    #endregion

    #region Real, Solve

    /// <summary>
    /// Returns the real part of a float band matrix.
    /// </summary>
    /// <remarks>
    /// <note type="inherit">
    /// Because this object is real valued this function simply returns
    /// the object instance itself.
    /// </note>
    /// </remarks>
    public static FloatBandMatrix Real( FloatBandMatrix A )
    {
      // The same instance is returned, not a copy, so changes to the result also change A.
      return A;
    }

    /// <summary>
    /// Solves a system of simultaneous linear equations, where
    /// <c>A</c> is a square matrix, and each column of <c>B</c>
    /// is a right-hand side.
    /// </summary>
    public static FloatMatrix Solve( FloatBandMatrix A, FloatMatrix B )
    {
      // The matrix is factored on every call. When several solves share one A, factoring once with
      // a FloatBandFact and reusing it avoids repeated work.
      FloatBandFact decomp = new FloatBandFact();
      decomp.Factor( A, false );
      return decomp.Solve( B );
    }

    /// <summary>
    /// Solves a system of simultaneous linear equations, where
    /// <c>A</c> is a square matrix, and <c>b</c> is the right-hand side.
    /// </summary>
    public static FloatVector Solve( FloatBandMatrix A, FloatVector b )
    {
      FloatBandFact decomp = new FloatBandFact();
      decomp.Factor( A, false );
      return decomp.Solve( b );
    }

    #endregion

    #region ToGeneralMatrix, Transpose, TransposeProduct

    /// <summary>
    /// Converts a band matrix to its full matrix representation (that is, its
    /// underlying data structure).
    /// </summary>
    public static FloatMatrix ToGeneralMatrix( FloatBandMatrix B )
    {
      // A new general matrix starts at zero, so every position outside the copied diagonals stays
      // zero.
      FloatMatrix MX = new FloatMatrix( B.Rows, B.Cols );
      Slice all = Slice.All;
      // Diagonal offsets run from -LowerBandwidth, which is below the main diagonal, to
      // +UpperBandwidth, which is above it. For example, widths (1,2) copy offsets -1, 0, 1 and 2.
      for ( int i = -B.LowerBandwidth; i <= B.UpperBandwidth; i++ )
      {
        MX.Diagonal( i )[ all ] = B.Diagonal( i );
      }
      return MX;
    }


    /// <summary>
    /// Transpose of a float band matrix.
    /// </summary>
    public static FloatBandMatrix Transpose( FloatBandMatrix A )
    {
      return A.Transpose();
    }


    /// <summary>
    /// Product of the transpose of a float band matrix and another float
    /// band matrix.
    /// </summary>
    public static FloatBandMatrix TransposeProduct(
      FloatBandMatrix A, FloatBandMatrix B )
    {
      // Check dimensions
      if ( A.Rows != B.Rows )
      { throw new MismatchedSizeException( "Mismatch matrix sizes: A is " +
        A.Rows + " x " + A.Cols + ", B is " + B.Rows + " x " + B.Cols ); }

      // A^T swaps A's widths, so A^T has lower width A.Upper and upper width A.Lower. The result
      // therefore has A.Upper+B.Lower below the diagonal and A.Lower+B.Upper above it. That total
      // plus one may not exceed the number of columns of A, which is the row count of C.
      if ( A.UpperBandwidth + B.LowerBandwidth + A.LowerBandwidth +
        B.UpperBandwidth + 1 > A.Cols )
      {
        throw new MismatchedSizeException(
          "Number of diagonals in product C is greater than " +
          "number of columns" );
      }

      // Create result matrix
      FloatBandMatrix C = new FloatBandMatrix( A.Cols, B.Cols,
        A.UpperBandwidth + B.LowerBandwidth, A.LowerBandwidth +
        B.UpperBandwidth );

      // C[i,j] is the sum over k of A[k,i]*B[k,j], which reads column i of A directly instead of
      // forming the transpose.
      for ( int i = 0; i < C.Rows; ++i )
      {
        for ( int j = 0; j < C.Cols; ++j )
        {
          for ( int k = 0; k < A.Rows; ++k )
          {
            // A[k,i] is in A's band when k-i <= A.Lower and i-k <= A.Upper. B[k,j] is in B's band
            // when k-j <= B.Lower and j-k <= B.Upper.
            if ( k - i <= A.LowerBandwidth && k - j <= B.LowerBandwidth &&
              i - k <= A.UpperBandwidth && j - k <= B.UpperBandwidth )
            {
              C[ i, j ] += A[ k, i ] * B[ k, j ];
            }
          }
        }
      }
      return C;

    }

    #endregion

    #region Norms

    /// <summary>
    /// One norm of a float band matrix. The one norm of a matrix is its
    /// maximum column sum.
    /// </summary>
    public static float OneNorm( FloatBandMatrix A )
    {
      // A matrix with zero columns returns 0. Sums accumulate in double and are narrowed to float
      // only at the end.
      double max = 0;
      double sum;
      for ( int j = 0; j < A.Cols; ++j )
      {
        sum = 0;
        for ( int i = 0; i < A.Rows; ++i )
        {
          // Only positions inside the band are summed, since all others are zero.
          if ( i - j <= A.LowerBandwidth && j - i <= A.UpperBandwidth )
          {
            sum += Math.Abs( A[ i, j ] );
          }
        }
        if ( sum > max )
        {
          max = sum;
        }
      }
      return (float)max;
    }


    /// <summary>
    /// Infinity norm of a float band matrix. The infinity norm of a
    /// matrix is its maximum row sum.
    /// </summary>
    public static float InfinityNorm( FloatBandMatrix A )
    {
      // Sums accumulate in double even for float input, and the result is narrowed to float only
      // when returned. A matrix with zero rows gives 0.
      double sum;
      double max = 0;
      for ( int i = 0; i < A.Rows; ++i )
      {
        sum = 0;
        for ( int j = 0; j < A.Cols; ++j )
        {
          if ( i - j <= A.LowerBandwidth && j - i <= A.UpperBandwidth )
          {
            sum += Math.Abs( A[ i, j ] );
          }
        }
        if ( sum > max )
        {
          max = sum;
        }
      }

      return (float)max;
    }

    #endregion
  }

  #endregion

  #region DoubleBandMatrix functions

  /// <summary>
  /// Contains static methods that operate on <see cref="CenterSpace.NMath.Matrix.DoubleBandMatrix"/> 
  /// objects.
  /// </summary>
  public partial class MatrixFunctions : NMathFunctions
  {
    //---------------------------------------------------------------------
    #region Math Functions

    /// <summary>
    /// Returns a <see cref="CenterSpace.NMath.Matrix.DoubleBandMatrix"/>
    /// whose elements are the absolute values of the elements of the 
    /// <see cref="CenterSpace.NMath.Matrix.DoubleBandMatrix"/> parameter.
    /// </summary>
    public static DoubleBandMatrix Abs( DoubleBandMatrix A )
    {
      // The absolute value is applied to the stored band data only. This is enough because the
      // off-band zeros map to zero.
      return new DoubleBandMatrix(
       A.DataVector.Apply( AbsFunc ),
       A.Rows,
       A.Cols,
       A.LowerBandwidth,
       A.UpperBandwidth );
    }

    /// <summary>
    /// Returns the argument of a <see cref="CenterSpace.NMath.Matrix.DoubleBandMatrix"/>.
    /// </summary>
    /// <remarks>
    /// This function simply returns the object instance itself.
    /// </remarks>
    public static DoubleBandMatrix Arg( DoubleBandMatrix A )
    {
      // A real matrix is returned unchanged as the same instance.
      return A;
    }
    #endregion
    //---------------------------------------------------------------------

    #region Condition Number

    /// <summary>
    /// Condition number of a float band matrix.
    /// </summary>
    public static float ConditionNumber( FloatBandMatrix A, NormType norm )
    {
      // Construct a FloatBandFact object, then draw the condition number
      // based on that factored matrix. The matrix will be factored in
      // the process.
      FloatBandFact F = new FloatBandFact( A, true );
      // Constructing the factorization factors A, so each call pays for a full band factorization
      // before the condition estimate.
      return F.ConditionNumber( norm );
    }

    #endregion

    /// <summary>
    /// Returns the complex conjugate of a <see cref="CenterSpace.NMath.Matrix.DoubleBandMatrix"/>.
    /// </summary>
    /// <remarks>
    /// <note type="inherit">
    /// Because this function is real valued this function simply returns
    /// the object instance itself.
    /// </note>
    /// </remarks>
    public static DoubleBandMatrix Conj( DoubleBandMatrix A )
    {
      // A real matrix is its own conjugate, so the same instance is returned, not a copy.
      return A;
    }

    #region Determinant

    /// <summary>
    /// Determinant of a double band matrix.
    /// </summary>
    public static double Determinant( DoubleBandMatrix A )
    {
      // The determinant is taken from a fresh factorization of A on every call.
      return new DoubleBandFact( A ).Determinant();
    }

    #endregion
    //---------------------------------------------------------------------
    #region Math Functions

    /// <summary>
    /// Returns a <see cref="CenterSpace.NMath.Matrix.DoubleBandMatrix"/>
    /// whose elements are the imaginary parts of the elements of the 
    /// <see cref="CenterSpace.NMath.Matrix.DoubleBandMatrix"/> parameter.
    /// </summary>
    /// <remarks>
    /// <note type="inherit">
    /// Because this function is real valued this function simply returns a
    /// zero-valued object.
    /// </note>
    /// </remarks>
    public static DoubleBandMatrix Imag( DoubleBandMatrix A )
    {
      // A new matrix with A's shape and bandwidths is returned with all elements zero.
      return new DoubleBandMatrix( A.Rows, A.Cols, A.LowerBandwidth,
        A.UpperBandwidth );
    }
    #endregion
    //---------------------------------------------------------------------

    #region Inverse

    /// <summary>
    /// Inverse of a double band matrix.
    /// </summary>
    public static DoubleMatrix Inverse( DoubleBandMatrix A )
    {
      // The inverse is returned as a general matrix, since the inverse of a band matrix is in
      // general not banded.
      return new DoubleBandFact( A ).Inverse();
    }
    #endregion


    #region Matrix Products

    /// <summary>
    /// Matrix product of two double band matrices.
    /// </summary>
    public static DoubleBandMatrix Product( DoubleBandMatrix A,
      DoubleBandMatrix B )
    {
      // Check dimensions
      if ( A.Cols != B.Rows )
      { throw new MismatchedSizeException( "Mismatch matrix sizes: A is " +
        A.Rows + " x " + A.Cols + ", B is " + B.Rows + " x " + B.Cols ); }

      // The result needs kl1+kl2+ku1+ku2+1 diagonals, and that count must fit in A's row count.
      // For example, widths (1,1) and (2,0) give a (3,1) result with 5 diagonals, so at least 5
      // rows are needed.
      if ( A.LowerBandwidth + B.LowerBandwidth + A.UpperBandwidth +
         B.UpperBandwidth + 1 > A.Rows )
      {
        throw new MismatchedSizeException(
          "Number of diagonals in product C is greater than " +
          "number of rows" );
      }

      // Create result matrix
      DoubleBandMatrix C = new DoubleBandMatrix( A.Rows, B.Cols,
        A.LowerBandwidth + B.LowerBandwidth, A.UpperBandwidth +
        B.UpperBandwidth );

      for ( int i = 0; i < C.Rows; ++i )
      {
        for ( int j = 0; j < C.Cols; ++j )
        {
          // Entries outside C's band are zero by the width rule and are not stored, so they are
          // skipped.
          if ( i - j <= C.LowerBandwidth && j - i <= C.UpperBandwidth )
          {
            for ( int k = 0; k < A.Cols; ++k )
            {
              // The inner sum keeps only the k where both A[i,k] and B[k,j] are stored band
              // entries.
              if ( i - k <= A.LowerBandwidth && k - j <= B.LowerBandwidth &&
                k - i <= A.UpperBandwidth && j - k <= B.UpperBandwidth )
              {
                C[ i, j ] += A[ i, k ] * B[ k, j ];
              }
            }
          }
        }
      }
      return C;
    }


    /// <summary>
    /// Product of a double band matrix and a column double vector.
    /// </summary>
    public static DoubleVector Product( DoubleBandMatrix A, DoubleVector x )
    {
      // Check dimensions
      if ( A.Cols != x.Length )
      {
        throw new MismatchedSizeException(
          "Incompatible dimensions for matrix-vector product: " +
          "A has " + A.Cols + " columns, and x has " + x.Length +
          " elements." );
      }

      DoubleVector y = new DoubleVector( A.Rows );

      // The native kernel needs unit-stride band storage. Any other layout uses the element-wise
      // loop below.
      if ( A.DataVector.Stride == 1 )
      {
        char trans = 'N';
        NMathKernel.MatrixKernel.BandedProduct( trans, A.Rows, A.Cols, A.LowerBandwidth,
          A.UpperBandwidth, A.DataVector.DataBlock, x.DataBlock, x.Stride,
          y.DataBlock, y.Stride );
      }
      else
      {
        int temp, jj;
        for ( int i = 0; i < A.Rows; i++ )
        {
          // Standard equations here, but just for diagonals with data:
          // j>=max(1,i-kl)
          temp = i - A.LowerBandwidth;
          // The lower bound max(0, i-kl) is the zero-based form of the one-based bound in the
          // comment above.
          int jstart = ( temp < 0 ) ? 0 : temp;
          // j<=min(n,i+ku)
          temp = A.UpperBandwidth + i;
          // The upper bound min(Cols-1, i+ku) is the zero-based form of the one-based bound in the
          // comment above.
          jj = ( temp > ( A.Cols - 1 ) ) ? ( A.Cols - 1 ) : temp;
          for ( int j = jstart; j <= jj; j++ )
          {
            y[ i ] += A[ i, j ] * x[ j ];
          }
        }
      }
      return y;
    }


    /// <summary>
    /// Product of a row double vector and a double band matrix.
    /// </summary>
    public static DoubleVector Product( DoubleVector x, DoubleBandMatrix A )
    {
      // Check dimensions
      if ( A.Rows != x.Length )
      {
        throw new MismatchedSizeException(
          "Incompatible dimensions for vector-matrix product: " +
          "x has " + x.Length + " elements, A has " + A.Rows + " rows." );
      }

      DoubleVector y = new DoubleVector( A.Cols );

      if ( A.DataVector.Stride == 1 )
      {
        // 'T' computes A^T*x, which is the same as the row-vector product x*A.
        char trans = 'T';
        NMathKernel.MatrixKernel.BandedProduct( trans, A.Rows, A.Cols, A.LowerBandwidth,
          A.UpperBandwidth, A.DataVector.DataBlock, x.DataBlock, x.Stride,
          y.DataBlock, y.Stride );
      }
      else
      {
        for ( int j = 0; j < A.Cols; ++j )
        {
          for ( int i = 0; i < A.Rows; ++i )
          {
            if ( j - i <= A.UpperBandwidth && i - j <= A.LowerBandwidth )
            {
              y[ j ] += A[ i, j ] * x[ i ];
            }
          }
        }
      }
      return y;
    }

    #endregion

    #region Real, Solve

    /// <summary>
    /// Returns the real part of a double band matrix.
    /// </summary>
    /// <remarks>
    /// <note type="inherit">
    /// Because this object is real valued this function simply returns
    /// the object instance itself.
    /// </note>
    /// </remarks>
    public static DoubleBandMatrix Real( DoubleBandMatrix A )
    {
      // The input instance itself is returned, so the caller shares its storage.
      return A;
    }

    /// <summary>
    /// Solves a system of simultaneous linear equations, where
    /// <c>A</c> is a square matrix, and each column of <c>B</c>
    /// is a right-hand side.
    /// </summary>
    public static DoubleMatrix Solve( DoubleBandMatrix A, DoubleMatrix B )
    {
      DoubleBandFact decomp = new DoubleBandFact();
      if ( decomp.IsSingular )
        throw new SingularMatrixException( "Matrix is singular" );
      decomp.Factor( A, false );
      return decomp.Solve( B );
    }

    /// <summary>
    /// Solves a system of simultaneous linear equations, where
    /// <c>A</c> is a square matrix, and <c>b</c> is the right-hand side.
    /// </summary>
    public static DoubleVector Solve( DoubleBandMatrix A, DoubleVector b )
    {
      DoubleBandFact decomp = new DoubleBandFact();
      if ( decomp.IsSingular )
      {
        throw new SingularMatrixException( "Matrix is singular" );
      }
      decomp.Factor( A, false );
      return decomp.Solve( b );
    }

    #endregion

    #region ToGeneralMatrix, Transpose, TransposeProduct

    /// <summary>
    /// Converts a band matrix to its full matrix representation (that is, its
    /// underlying data structure).
    /// </summary>
    public static DoubleMatrix ToGeneralMatrix( DoubleBandMatrix B )
    {
      // Off-band entries of the result are never written and keep their initial zero.
      DoubleMatrix MX = new DoubleMatrix( B.Rows, B.Cols );
      Slice all = Slice.All;
      // Negative offsets are subdiagonals and positive offsets are superdiagonals. Each stored
      // diagonal is copied in full.
      for ( int i = -B.LowerBandwidth; i <= B.UpperBandwidth; i++ )
      {
        MX.Diagonal( i )[ all ] = B.Diagonal( i );
      }
      return MX;
    }


    /// <summary>
    /// Transpose of a double band matrix.
    /// </summary>
    public static DoubleBandMatrix Transpose( DoubleBandMatrix A )
    {
      return A.Transpose();
    }


    /// <summary>
    /// Product of the transpose of a double band matrix and another double
    /// band matrix.
    /// </summary>
    public static DoubleBandMatrix TransposeProduct(
      DoubleBandMatrix A, DoubleBandMatrix B )
    {
      // Check dimensions
      if ( A.Rows != B.Rows )
      { throw new MismatchedSizeException( "Mismatch matrix sizes: A is " +
        A.Rows + " x " + A.Cols + ", B is " + B.Rows + " x " + B.Cols ); }

      if ( A.UpperBandwidth + B.LowerBandwidth + A.LowerBandwidth +
        B.UpperBandwidth + 1 > A.Cols )
      {
        throw new MismatchedSizeException(
          "Number of diagonals in product C is greater than " +
          "number of columns" );
      }

      // Create result matrix
      DoubleBandMatrix C = new DoubleBandMatrix( A.Cols, B.Cols,
        A.UpperBandwidth + B.LowerBandwidth, A.LowerBandwidth +
        B.UpperBandwidth );

      // The result is indexed by columns of A, so k runs over the shared row dimension of A and B.
      for ( int i = 0; i < C.Rows; ++i )
      {
        for ( int j = 0; j < C.Cols; ++j )
        {
          for ( int k = 0; k < A.Rows; ++k )
          {
            // Both factors must be stored band entries, which means A[k,i] inside A's band and
            // B[k,j] inside B's band.
            if ( k - i <= A.LowerBandwidth && k - j <= B.LowerBandwidth &&
              i - k <= A.UpperBandwidth && j - k <= B.UpperBandwidth )
            {
              C[ i, j ] += A[ k, i ] * B[ k, j ];
            }
          }
        }
      }
      return C;

    }

    #endregion

    #region Norms

    /// <summary>
    /// One norm of a double band matrix. The one norm of a matrix is its
    /// maximum column sum.
    /// </summary>
    public static double OneNorm( DoubleBandMatrix A )
    {
      // Column sums start at zero, so the result is never negative, and an empty matrix yields 0.
      double max = 0;
      double sum;
      for ( int j = 0; j < A.Cols; ++j )
      {
        sum = 0;
        for ( int i = 0; i < A.Rows; ++i )
        {
          if ( i - j <= A.LowerBandwidth && j - i <= A.UpperBandwidth )
          {
            sum += Math.Abs( A[ i, j ] );
          }
        }
        if ( sum > max )
        {
          max = sum;
        }
      }
      return max;
    }


    /// <summary>
    /// Infinity norm of a double band matrix. The infinity norm of a
    /// matrix is its maximum row sum.
    /// </summary>
    public static double InfinityNorm( DoubleBandMatrix A )
    {
      double sum;
      double max = 0;
      for ( int i = 0; i < A.Rows; ++i )
      {
        sum = 0;
        for ( int j = 0; j < A.Cols; ++j )
        {
          if ( i - j <= A.LowerBandwidth && j - i <= A.UpperBandwidth )
          {
            sum += Math.Abs( A[ i, j ] );
          }
        }
        if ( sum > max )
        {
          max = sum;
        }
      }

      return max;
    }
    #endregion
  }
  #endregion

  #region FloatComplexBandMatrix functions

  /// <summary>
  /// Contains static methods that operate on <see cref="CenterSpace.NMath.Matrix.FloatComplexBandMatrix"/> 
  /// objects.
  /// </summary>
  public partial class MatrixFunctions : NMathFunctions
  {
    //---------------------------------------------------------------------
    #region Math Functions

    /// <summary>
    /// Returns a <see cref="CenterSpace.NMath.Matrix.FloatBandMatrix"/>
    /// whose elements are the absolute values of the elements of the 
    /// <see cref="CenterSpace.NMath.Matrix.FloatComplexBandMatrix"/> parameter.
    /// </summary>
    public static FloatBandMatrix Abs( FloatComplexBandMatrix A )
    {
      // The modulus of each stored element is taken. Off-band zeros stay zero, so the real band
      // keeps the same shape.
      return new FloatBandMatrix(
       A.DataVector.Apply( FloatComplexAbsFunc ),
       A.Rows,
       A.Cols,
       A.LowerBandwidth,
       A.UpperBandwidth );
    }

    /// <summary>
    /// Returns a <see cref="CenterSpace.NMath.Matrix.FloatBandMatrix"/>
    /// whose elements are the arguments of the elements of the 
    /// <see cref="CenterSpace.NMath.Matrix.FloatComplexBandMatrix"/> parameter.
    /// </summary>
    public static FloatBandMatrix Arg( FloatComplexBandMatrix A )
    {
      // The argument of each stored element is taken. The off-band positions are not stored, so
      // they are not evaluated.
      return new FloatBandMatrix(
       A.DataVector.Apply( FloatComplexArgFunc ),
       A.Rows,
       A.Cols,
       A.LowerBandwidth,
       A.UpperBandwidth );
    }
    #endregion
    //---------------------------------------------------------------------

    #region Condition Number

    /// <summary>
    /// Condition number of a float complex band matrix.
    /// </summary>
    public static float ConditionNumber( FloatComplexBandMatrix A, NormType norm )
    {
      // Construct a FloatComplexBandFact object, then draw the condition 
      // number based on that factored matrix. The matrix will be factored in
      // the process.
      FloatComplexBandFact F = new FloatComplexBandFact( A, true );
      // A is factored during construction, and the condition number is estimated from that
      // factorization.
      return F.ConditionNumber( norm );
    }

    #endregion

    /// <summary>
    /// Returns the complex conjugate of a <see cref="CenterSpace.NMath.Matrix.FloatComplexBandMatrix"/>.
    /// </summary>
    public static FloatComplexBandMatrix Conj( FloatComplexBandMatrix A )
    {
      // Conjugation is done element-wise on the stored band data, and the result has the same
      // shape and widths as A.
      return new FloatComplexBandMatrix(
       A.DataVector.Apply( FloatComplexConjFunc ),
       A.Rows,
       A.Cols,
       A.LowerBandwidth,
       A.UpperBandwidth );
    }

    #region Determinant

    /// <summary>
    /// Determinant of a float complex band matrix.
    /// </summary>
    public static FloatComplex Determinant( FloatComplexBandMatrix A )
    {
      // A new factorization is built for each call, with no caching between calls.
      return new FloatComplexBandFact( A ).Determinant();
    }

    #endregion
    //---------------------------------------------------------------------
    #region Math Functions

    /// <summary>
    /// Returns a <see cref="CenterSpace.NMath.Matrix.FloatBandMatrix"/>
    /// whose elements are the imaginary parts of the elements of the 
    /// <see cref="CenterSpace.NMath.Matrix.FloatComplexBandMatrix"/> parameter.
    /// </summary>
    public static FloatBandMatrix Imag( FloatComplexBandMatrix A )
    {
      // The imaginary part of each stored element is taken, and the shape and bandwidths stay the
      // same as A's.
      return new FloatBandMatrix(
       A.DataVector.Apply( FloatComplexImagFunc ),
       A.Rows,
       A.Cols,
       A.LowerBandwidth,
       A.UpperBandwidth );
    }
    #endregion
    //---------------------------------------------------------------------

    #region Inverse

    /// <summary>
    /// Inverse of a float complex band matrix.
    /// </summary>
    public static FloatComplexMatrix Inverse( FloatComplexBandMatrix A )
    {
      return new FloatComplexBandFact( A ).Inverse();
    }
    #endregion

    #region Matrix Products

    /// <summary>
    /// Matrix product of two float complex band matrices.
    /// </summary>
    public static FloatComplexBandMatrix Product( FloatComplexBandMatrix A,
      FloatComplexBandMatrix B )
    {
      // Check dimensions
      if ( A.Cols != B.Rows )
      { throw new MismatchedSizeException( "Mismatch matrix sizes: A is " +
        A.Rows + " x " + A.Cols + ", B is " + B.Rows + " x " + B.Cols ); }

      // The result width is the sum of the factor widths, and that many diagonals plus one must
      // fit within A's rows.
      if ( A.LowerBandwidth + B.LowerBandwidth + A.UpperBandwidth +
         B.UpperBandwidth + 1 > A.Rows )
      {
        throw new MismatchedSizeException(
          "Number of diagonals in product C is greater than " +
          "number of rows" );
      }

      // Create result matrix
      FloatComplexBandMatrix C = new FloatComplexBandMatrix( A.Rows, B.Cols,
        A.LowerBandwidth + B.LowerBandwidth, A.UpperBandwidth +
        B.UpperBandwidth );

      for ( int i = 0; i < C.Rows; ++i )
      {
        for ( int j = 0; j < C.Cols; ++j )
        {
          // The band test below discards every k where either factor holds an unstored zero.
          for ( int k = 0; k < A.Cols; ++k )
          {
            if ( i - k <= A.LowerBandwidth && k - j <= B.LowerBandwidth &&
              k - i <= A.UpperBandwidth && j - k <= B.UpperBandwidth )
            {
              C[ i, j ] += A[ i, k ] * B[ k, j ];
            }
          }
        }
      }
      return C;
    }


    /// <summary>
    /// Product of a float complex band matrix and a column float complex 
    /// vector.
    /// </summary>
    public static FloatComplexVector Product( FloatComplexBandMatrix A,
      FloatComplexVector x )
    {
      // Check dimensions
      if ( A.Cols != x.Length )
      {
        throw new MismatchedSizeException(
          "Incompatible dimensions for matrix-vector product: " +
          "A has " + A.Cols + " columns, and x has " + x.Length +
          " elements." );
      }

      FloatComplexVector y = new FloatComplexVector( A.Rows );

      // The kernel path requires the band data to be contiguous with unit stride.
      if ( A.DataVector.Stride == 1 )
      {
        char trans = 'N';
        NMathKernel.MatrixKernel.BandedProduct( trans, A.Rows, A.Cols,
          A.LowerBandwidth, A.UpperBandwidth,
          A.DataVector.DataBlock, x.DataBlock, x.Stride, y.DataBlock, y.Stride );
      }
      else
      {
        int temp, jj;
        for ( int i = 0; i < A.Rows; i++ )
        {
          // Standard equations here, but just for diagonals with data:
          // j>=max(1,i-kl)
          temp = i - A.LowerBandwidth;
          int jstart = ( temp < 0 ) ? 0 : temp;
          // j<=min(n,i+ku)
          temp = A.UpperBandwidth + i;
          jj = ( temp > ( A.Cols - 1 ) ) ? ( A.Cols - 1 ) : temp;
          for ( int j = jstart; j <= jj; j++ )
          {
            y[ i ] += A[ i, j ] * x[ j ];
          }
        }
      }
      return y;
    }


    /// <summary>
    /// Product of a row float complex vector and a float complex band matrix.
    /// </summary>
    public static FloatComplexVector Product( FloatComplexVector x,
      FloatComplexBandMatrix A )
    {
      // Check dimensions
      if ( A.Rows != x.Length )
      {
        throw new MismatchedSizeException(
          "Incompatible dimensions for vector-matrix product: " +
          "x has " + x.Length + " elements, A has " + A.Rows + " rows." );
      }

      FloatComplexVector y = new FloatComplexVector( A.Cols );

      if ( A.DataVector.Stride == 1 )
      {
        // 'T' requests the plain transpose, A^T*x, with no conjugation. This matches the
        // element-wise loop below, which also does not conjugate.
        char trans = 'T';
        NMathKernel.MatrixKernel.BandedProduct( trans, A.Rows, A.Cols, 
          A.LowerBandwidth, A.UpperBandwidth, A.DataVector.DataBlock, 
          x.DataBlock, x.Stride, y.DataBlock, y.Stride );
      }
      else
      {
        for ( int j = 0; j < A.Cols; ++j )
        {
          for ( int i = 0; i < A.Rows; ++i )
          {
            if ( j - i <= A.UpperBandwidth && i - j <= A.LowerBandwidth )
            {
              // The elements of A are used as stored, with no conjugate applied.
              y[ j ] += A[ i, j ] * x[ i ];
            }
          }
        }
      }
      return y;
    }

    #endregion

    #region Real, Solve

    /// <summary>
    /// Returns the real part of a float complex band matrix.
    /// </summary>
    public static FloatBandMatrix Real( FloatComplexBandMatrix A )
    {
      // The real part is taken element-wise over the stored band, which gives a new real band
      // matrix of the same shape.
      return new FloatBandMatrix(
       A.DataVector.Apply( FloatComplexRealFunc ),
       A.Rows,
       A.Cols,
       A.LowerBandwidth,
       A.UpperBandwidth );
    }

    /// <summary>
    /// Solves a system of simultaneous linear equations, where
    /// <c>A</c> is a square matrix, and each column of <c>B</c>
    /// is a right-hand side.
    /// </summary>
    public static FloatComplexMatrix Solve( FloatComplexBandMatrix A, 
      FloatComplexMatrix B )
    {
      // A fresh factorization is made for each call and discarded afterwards.
      FloatComplexBandFact decomp = new FloatComplexBandFact();
      decomp.Factor( A, false );
      return decomp.Solve( B );
    }

    /// <summary>
    /// Solves a system of simultaneous linear equations, where
    /// <c>A</c> is a square matrix, and <c>b</c> is the right-hand side.
    /// </summary>
    public static FloatComplexVector Solve( FloatComplexBandMatrix A, 
      FloatComplexVector b )
    {
      FloatComplexBandFact decomp = new FloatComplexBandFact();
      decomp.Factor( A, false );
      return decomp.Solve( b );
    }

    #endregion

    #region ToGeneralMatrix, Transpose, TransposeProduct

    /// <summary>
    /// Converts a band matrix to its full matrix representation (that is, its
    /// underlying data structure).
    /// </summary>
    public static FloatComplexMatrix ToGeneralMatrix( 
      FloatComplexBandMatrix B )
    {
      FloatComplexMatrix MX = new FloatComplexMatrix( B.Rows, B.Cols );
      Slice all = Slice.All;
      // Offsets from -LowerBandwidth to UpperBandwidth cover exactly the stored diagonals.
      for ( int i = -B.LowerBandwidth; i <= B.UpperBandwidth; i++ )
      {
        MX.Diagonal( i )[ all ] = B.Diagonal( i );
      }
      return MX;
    }


    /// <summary>
    /// Transpose of a float complex band matrix.
    /// </summary>
    public static FloatComplexBandMatrix Transpose( FloatComplexBandMatrix A )
    {
      return A.Transpose();
    }


    /// <summary>
    /// Product of the transpose of a float complex band matrix and another float
    /// complex band matrix.
    /// </summary>
    public static FloatComplexBandMatrix TransposeProduct(
      FloatComplexBandMatrix A, FloatComplexBandMatrix B )
    {
      // Check dimensions
      if ( A.Rows != B.Rows )
      { throw new MismatchedSizeException( "Mismatch matrix sizes: A is " +
        A.Rows + " x " + A.Cols + ", B is " + B.Rows + " x " + B.Cols ); }

      // A^T has its widths swapped, so the result has A.Upper+B.Lower below the diagonal and
      // A.Lower+B.Upper above it. That count plus one must fit within A's columns.
      if ( A.UpperBandwidth + B.LowerBandwidth + A.LowerBandwidth +
        B.UpperBandwidth + 1 > A.Cols )
      {
        throw new MismatchedSizeException(
          "Number of diagonals in product C is greater than " +
          "number of columns" );
      }

      // Create result matrix
      FloatComplexBandMatrix C = new FloatComplexBandMatrix( A.Cols, B.Cols,
        A.UpperBandwidth + B.LowerBandwidth, A.LowerBandwidth +
        B.UpperBandwidth );

      for ( int i = 0; i < C.Rows; ++i )
      {
        for ( int j = 0; j < C.Cols; ++j )
        {
          for ( int k = 0; k < A.Rows; ++k )
          {
            if ( k - i <= A.LowerBandwidth && k - j <= B.LowerBandwidth &&
              i - k <= A.UpperBandwidth && j - k <= B.UpperBandwidth )
            {
              // A[k,i] is used as stored, with no conjugate, so this forms the plain transpose
              // product.
              C[ i, j ] += A[ k, i ] * B[ k, j ];
            }
          }
        }
      }
      return C;

    }

    #endregion

    #region Norms

    /// <summary>
    /// One norm of a float complex band matrix. The one norm of a matrix is its
    /// maximum column sum.
    /// </summary>
    public static float OneNorm( FloatComplexBandMatrix A )
    {
      // Moduli of complex entries are summed in double, and the total is narrowed to float only on
      // return.
      double max = 0;
      double sum;

      for ( int j = 0; j < A.Cols; ++j )
      {
        sum = 0;
        for ( int i = 0; i < A.Rows; ++i )
        {
          if ( i - j <= A.LowerBandwidth && j - i <= A.UpperBandwidth )
          {
            // The complex modulus is summed here, which is not the sum of the absolute real and
            // imaginary parts.
            sum += NMathFunctions.Abs( A[ i, j ] );
          }
        }
        if ( sum > max )
        {
          max = sum;
        }
      }
      return (float)max;
    }


    /// <summary>
    /// Infinity norm of a float complex band matrix. The infinity norm of a
    /// matrix is its maximum row sum.
    /// </summary>
    public static float InfinityNorm( FloatComplexBandMatrix A )
    {
      double sum;
      double max = 0;
      for ( int i = 0; i < A.Rows; ++i )
      {
        sum = 0;
        for ( int j = 0; j < A.Cols; ++j )
        {
          if ( i - j <= A.LowerBandwidth && j - i <= A.UpperBandwidth )
          {
            // Each row sum adds the moduli of the in-band entries only.
            sum += NMathFunctions.Abs( A[ i, j ] );
          }
        }
        if ( sum > max )
        {
          max = sum;
        }
      }

      return (float)max;
    }

    #endregion
  }
  #endregion

  #region DoubleComplexBandMatrix functions

  /// <summary>
  /// Contains static methods that operate on <see cref="CenterSpace.NMath.Matrix.DoubleComplexBandMatrix"/> 
  /// objects.
  /// </summary>
  public partial class MatrixFunctions : NMathFunctions
  {
    //---------------------------------------------------------------------
    #region Math Functions

    /// <summary>
    /// Returns a <see cref="CenterSpace.NMath.Matrix.DoubleBandMatrix"/>
    /// whose elements are the absolute values of the elements of the 
    /// <see cref="CenterSpace.NMath.Matrix.DoubleComplexBandMatrix"/> parameter.
    /// </summary>
    public static DoubleBandMatrix Abs( DoubleComplexBandMatrix A )
    {
      // The modulus of each stored element gives a real band matrix with the same widths as A.
      return new DoubleBandMatrix(
       A.DataVector.Apply( DoubleComplexAbsFunc ),
       A.Rows,
       A.Cols,
       A.LowerBandwidth,
       A.UpperBandwidth );
    }

    /// <summary>
    /// Returns a <see cref="CenterSpace.NMath.Matrix.DoubleBandMatrix"/>
    /// whose elements are the arguments of the elements of the 
    /// <see cref="CenterSpace.NMath.Matrix.DoubleComplexBandMatrix"/> parameter.
    /// </summary>
    public static DoubleBandMatrix Arg( DoubleComplexBandMatrix A )
    {
      return new DoubleBandMatrix(
       A.DataVector.Apply( DoubleComplexArgFunc ),
       A.Rows,
       A.Cols,
       A.LowerBandwidth,
       A.UpperBandwidth );
    }
    #endregion
    //---------------------------------------------------------------------

    #region Condition Number

    /// <summary>
    /// Condition number of a double complex band matrix.
    /// </summary>
    public static double ConditionNumber( DoubleComplexBandMatrix A, NormType norm )
    {
      // Construct a DoubleComplexBandFact object, then draw the condition 
      // number based on that factored matrix. The matrix will be factored in
      // the process.
      DoubleComplexBandFact F = new DoubleComplexBandFact( A, true );
      // The factorization is built here only to estimate the condition number for the chosen norm.
      return F.ConditionNumber( norm );
    }

    #endregion

    /// <summary>
    /// Returns the complex conjugate of a <see cref="CenterSpace.NMath.Matrix.DoubleComplexBandMatrix"/>.
    /// </summary>
    public static DoubleComplexBandMatrix Conj( DoubleComplexBandMatrix A )
    {
      return new DoubleComplexBandMatrix(
       A.DataVector.Apply( DoubleComplexConjFunc ),
       A.Rows,
       A.Cols,
       A.LowerBandwidth,
       A.UpperBandwidth );
    }

    #region Determinant

    /// <summary>
    /// Determinant of a double complex band matrix.
    /// </summary>
    public static DoubleComplex Determinant( DoubleComplexBandMatrix A )
    {
      // The determinant is taken from a factorization made on this call.
      return new DoubleComplexBandFact( A ).Determinant();
    }

    #endregion
    //---------------------------------------------------------------------
    #region Math Functions

    /// <summary>
    /// Returns a <see cref="CenterSpace.NMath.Matrix.DoubleBandMatrix"/>
    /// whose elements are the imaginary parts of the elements of the 
    /// <see cref="CenterSpace.NMath.Matrix.DoubleComplexBandMatrix"/> parameter.
    /// </summary>
    public static DoubleBandMatrix Imag( DoubleComplexBandMatrix A )
    {
      return new DoubleBandMatrix(
       A.DataVector.Apply( DoubleComplexImagFunc ),
       A.Rows,
       A.Cols,
       A.LowerBandwidth,
       A.UpperBandwidth );
    }
    #endregion
    //---------------------------------------------------------------------

    #region Inverse

    /// <summary>
    /// Inverse of a double complex band matrix.
    /// </summary>
    public static DoubleComplexMatrix Inverse( DoubleComplexBandMatrix A )
    {
      // The result is a general matrix, because the inverse of a band matrix usually fills its
      // off-band entries.
      return new DoubleComplexBandFact( A ).Inverse();
    }
    #endregion
  }
  #endregion
}
