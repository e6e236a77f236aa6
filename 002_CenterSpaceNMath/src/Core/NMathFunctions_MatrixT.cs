using System;
using System.Text;
using ArnoldiSupport;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Core.NetFxToNative;

namespace CenterSpace.NMath.Core
{
  /// <include file='nmath_docs.xml' path='doc/class[@name="NMathFunctions"]/*' />
  public partial class NMathFunctions
  {
    #region Matrix Product

    /// <summary>
    /// Computes the product of two matrices.
    /// </summary>
    /// <param name="A">matrix on left-hand side of product.</param>
    /// <param name="B">matrix on right-hand side of product.</param>
    /// <param name="C">matrix for storing product result.</param>
    /// <param name="transOpt">Specifies if one or
    /// either operand should be transposed. Conjugation for complex matrices.</param>
    /// <exception cref="MismatchedSizeException">thrown when
    /// either <paramref name="A"/> and <paramref name="B"/>
    /// doesn't have the same row,
    /// or <paramref name="A"/> and <paramref name="C"/>
    /// doesn't have the same column and they do not conform
    /// for product.
    /// <para>
    /// Given C = Op(A) * Op(B), the following must hold:
    /// <list type="bullet">
    /// <item>A,B,C should have appropriate rows and column sizes</item>
    /// <item>A and B must have the same number of rows if transOpt is 
    /// TransposeFirst.</item>
    /// </list>
    /// </para>
    /// </exception>
    public static void Product( DoubleMatrix A,
      DoubleMatrix B, DoubleMatrix C,
      ProductTransposeOption transOpt
    )
    {
      // To deal with a direct call of A*A, we copy B when the data objects are identical.
      if( A.DataBlock.Data == B.DataBlock.Data )
      {
        DoubleMatrix Bcopy = B.DeepenThisCopy();
      }
      if( C.DataBlock.Data == A.DataBlock.Data )
      {
        A = (DoubleMatrix)A.Clone();
      }
      if( C.DataBlock.Data == B.DataBlock.Data )
      {
        B = (DoubleMatrix)B.Clone();
      }

      // The op codes go straight to the kernels: 'N' uses an operand as stored, 'T' transposes it
      // and 'C' conjugate-transposes it. For real matrices 'C' gives the same values as 'T'.
      char transa = 'N'; // op(A)
      char transb = 'N'; // op(B)
      // C is M x N and K is the shared inner length. For TransposeFirst with A 5 x 3 and B 5 x 4,
      // op(A) is 3 x 5, so M = 3, N = 4, K = 5 and C must be 3 x 4.
      int M = 0;
      int N = 0;
      int K = 0;

      int A_rows = A.Rows;
      int A_cols = A.Cols;
      int B_rows = B.Rows;
      int B_cols = B.Cols;
      int C_rows = C.Rows;
      int C_cols = C.Cols;
      switch( transOpt )
      {
        case ProductTransposeOption.TransposeBoth:
        case ProductTransposeOption.ConjTransposeBoth:
          if( transOpt == ProductTransposeOption.TransposeBoth )
          {
            transa = 'T';
            transb = 'T';
          }
          else
          {
            transa = 'C';
            transb = 'C';
          };
          // C = A' * B': A' is A_cols x A_rows and B' is B_cols x B_rows. So the inner sizes
          // A_rows and B_cols must agree, and C must be A_cols x B_rows.
          if( A_rows != B_cols )
          {
            throw new MismatchedSizeException( ResourceLookup.GetString( 54363 ), A_rows, B_cols );
          };
          if( C_cols != B_rows )
          {
            throw new MismatchedSizeException( ResourceLookup.GetString( 54363 ), C_cols, A_cols );
          };
          if( C_rows != A_cols )
          {
            throw new MismatchedSizeException( ResourceLookup.GetString( 54363 ), C_rows, B_rows );
          };
          M = A_cols;
          N = B_rows;
          K = A_rows;
          break;
        case ProductTransposeOption.TransposeFirst:
        case ProductTransposeOption.ConjTransposeFirst:
          transb = 'N';
          transa = transOpt == ProductTransposeOption.TransposeFirst ? 'T' : 'C';
          // C = A' * B: both operands share their row count as the inner length, and C is A_cols x
          // B_cols.
          if( A_rows != B_rows )
          {
            throw new MismatchedSizeException( ResourceLookup.GetString( 54440 ), A_rows, B_rows );
          };
          if( A_cols != C_rows )
          {
            throw new MismatchedSizeException( ResourceLookup.GetString( 54440 ), A_cols, C_rows );
          };
          if( B_cols != C_cols )
          {
            throw new MismatchedSizeException( ResourceLookup.GetString( 54440 ), A_cols, B_cols );
          };
          M = A_cols;
          N = B_cols;
          K = A_rows;
          break;
        case ProductTransposeOption.TransposeSecond:
        case ProductTransposeOption.ConjTransposeSecond:
          transa = 'N';
          transb = transOpt == ProductTransposeOption.TransposeSecond ? 'T' : 'C';
          // C = A * B': A and B share their column count as the inner length, and C is A_rows x
          // B_rows.
          if( A_cols != B_cols )
          {
            throw new MismatchedSizeException( ResourceLookup.GetString( 54505 ), A_cols, B_cols );
          };
          if( A_rows != C_rows )
          {
            throw new MismatchedSizeException( ResourceLookup.GetString( 54505 ), A_rows, C_rows );
          };
          if( B_rows != C_cols )
          {
            throw new MismatchedSizeException( ResourceLookup.GetString( 54505 ), B_rows, C_cols );
          };
          M = A_rows;
          N = B_rows;
          K = A_cols;
          break;
        // TransposeNone and any value not listed above land here and give plain A * B, with C
        // sized A_rows x B_cols.
        default:
          transa = 'N';
          transb = 'N';
          if( A_cols != B_rows )
          {
            throw new MismatchedSizeException( ResourceLookup.GetString( 54570 ), A_rows, A_cols, B_rows, B_cols );
          };
          if( C_rows != A_rows )
          {
            throw new MismatchedSizeException( ResourceLookup.GetString( 54570 ), A_rows, A_cols, C_rows, C_cols );
          };
          if( C_cols != B_cols )
          {
            throw new MismatchedSizeException( ResourceLookup.GetString( 54570 ), B_rows, B_cols, C_rows, C_cols );
          };
          M = A_rows;
          N = B_cols;
          K = B_rows;
          break;
      };

      // The cutoff is tested on the element count of each operand, not on C. If either A or B
      // exceeds it, the general kernel is used even when the other operand is tiny.
      if( ( A_rows * A_cols <= MATRIX_MULT_CUTOFF )
        && ( B_rows * B_cols <= MATRIX_MULT_CUTOFF ) )
      {
        // These matrices are too small for the benefit of blocked matrix multiplication
        NMathKernel.Kernel.SimpleMatrixMultiply( A, B, C, transa, transb );
      }
      else
      {
        // Only this path uses M, N and K. The simple multiply gets the matrices and op codes
        // alone.
        NMathKernel.Kernel.GeneralMatrixMultiply( transa, transb, M, N, K, A, B, C );
      }
    }

    #endregion Matrix Product

    #region Solving linear equations with matrices

    /// <summary>
    /// Computes the solution to the system of equations <c>A*X = B</c>.
    /// </summary>
    /// <param name="A">m x n matrix of equation coefficients.</param>
    /// <param name="B">m x k matrix of constants.</param>
    /// <returns>solution to the system of equations (n x k matrix).</returns>
    /// <exception cref="MatrixNotSquareException">thrown when coefficient matrix is not square.</exception>
    public static DoubleMatrix Solve( DoubleMatrix A, DoubleMatrix B )
    {
      // This method makes no shape checks of its own; they are all left to DoubleLUFact.
      DoubleLUFact luFact = new DoubleLUFact( A, false );
      return luFact.Solve( B );
    }

    /// <summary>
    /// Computes the inverse of a matrix.
    /// </summary>
    /// <param name="A">square matrix to invert.</param>
    /// <returns>inverse matrix.</returns>
    /// <exception cref="MatrixNotSquareException">thrown when matrix is not square.</exception>
    public static DoubleMatrix Inverse( DoubleMatrix A )
    {
      // As in Solve, any square check is left to the factorization.
      DoubleLUFact luFact = new DoubleLUFact( A, false );
      return luFact.Inverse();
    }

    #endregion // Solving linear equations with matrices

    #region Column Statistics and Reductions

    #region Median

    /// <summary>
    /// Returns a double vector containing the median values for each columns of a matrix.
    /// </summary>
    /// <param name="A">the input matrix.</param>
    /// <returns>double vector containing the median values for each column of A</returns>
    /// <remarks>
    /// <para>
    /// Median of unsorted evenly numbered collection is average of two central values
    /// after sorting. Median of unsorted odd numbered collection is central value after sorting.
    /// </para>
    /// </remarks>
    public static DoubleVector NaNMedian( DoubleMatrix A )
    {
      // Zero rows are rejected before any column is visited, so the per-column median is never
      // handed an empty column.
      if( A.Rows <= 0 )
        throw new InvalidArgumentException( ResourceLookup.GetString( 54280 ) );

      return A.ApplyColumns( DoubleNaNMedianFunc );
    }

    /// <summary>
    /// Returns a double vector containing the median values for each columns of a matrix.
    /// </summary>
    /// <param name="A">the input matrix.</param>
    /// <returns>double vector containing the median values for each column of A</returns>
    /// <remarks>
    /// <para>
    /// Median of unsorted evenly numbered collection is average of two central values
    /// after sorting. Median of unsorted odd numbered collection is central value after sorting.
    /// </para>
    /// </remarks>
    public static DoubleVector Median( DoubleMatrix A )
    {
      if( A.Rows <= 0 )
        throw new InvalidArgumentException( ResourceLookup.GetString( 54280 ) );

      return A.ApplyColumns( DoubleMedianFunc );
    }
    #endregion Median

    #region MinValue

    /// <summary>
    /// Returns a double vector of the minimum value in each column of a double matrix.
    /// </summary>
    /// <param name="A">The input matrix.</param>
    /// <returns>double vector of minimum values for each column of A.</returns>
    public static DoubleVector NaNMinValue( DoubleMatrix A )
    {
      // Same zero-row rule as the medians, since an empty column has no minimum or maximum.
      if( A.Rows <= 0 )
        throw new InvalidArgumentException( ResourceLookup.GetString( 54280 ) );

      return A.ApplyColumns( DoubleNaNMinValueFunc );
    }

    /// <summary>
    /// Returns a double vector of the minimum value in each column of a double matrix.
    /// </summary>
    /// <param name="A">The input matrix.</param>
    /// <returns>double vector of minimum values for each column of A.</returns>
    public static DoubleVector MinValue( DoubleMatrix A )
    {
      if( A.Rows <= 0 )
        throw new InvalidArgumentException( ResourceLookup.GetString( 54280 ) );

      return A.ApplyColumns( DoubleMinValueFunc );
    }
    #endregion MinValue

    #region MaxValue

    /// <summary>
    /// Returns a double vector of the maximum value in each column of a double matrix.
    /// </summary>
    /// <param name="A">The input matrix.</param>
    /// <returns>double vector of maximum values for each column of A.</returns>
    public static DoubleVector NaNMaxValue( DoubleMatrix A )
    {
      if( A.Rows <= 0 )
        throw new InvalidArgumentException( ResourceLookup.GetString( 54280 ) );

      return A.ApplyColumns( DoubleNaNMaxValueFunc );
    }

    /// <summary>
    /// Returns a double vector of the maximum value in each column of a double matrix.
    /// </summary>
    /// <param name="A">The input matrix.</param>
    /// <returns>double vector of maximum values for each column of A.</returns>
    public static DoubleVector MaxValue( DoubleMatrix A )
    {
      if( A.Rows <= 0 )
        throw new InvalidArgumentException( ResourceLookup.GetString( 54280 ) );

      return A.ApplyColumns( DoubleMaxValueFunc );
    }
    #endregion MaxValue

    #region Mean
    /// <summary>
    /// Returns a double vector containing the mean of each column of a matrix, computed while ignoring NaNs.
    /// </summary>
    /// <param name="A">input matrix.</param>
    /// <returns>double vector of the mean of each column of A (ignoring NaNs).</returns>
    public static DoubleVector NaNMean( DoubleMatrix A )
    {
      if( A.Rows <= 0 )
        throw new InvalidArgumentException( ResourceLookup.GetString( 54280 ) );

      DoubleVector result = new DoubleVector( A.Cols );
      // n is the full row count. The kernel reads n elements of the column's data block, stepping
      // by the column's stride.
      int n = A.Rows;
      for( int i = 0; i < A.Cols; ++i )
      {
        DoubleVector currVector = A.Col( i );
        result[i] = NMathKernel.Kernel.NaNMean( n, currVector.DataBlock, currVector.Stride );
      };
      return result;
    }

    /// <summary>
    /// Returns a double vector containing the mean of each column of a matrix.
    /// </summary>
    /// <param name="A">input matrix.</param>
    /// <returns>double vector of the mean of each column of A.</returns>
    public static DoubleVector Mean( DoubleMatrix A )
    {
      if( A.Rows <= 0 )
        throw new InvalidArgumentException( ResourceLookup.GetString( 54280 ) );

      int n = A.Rows;
      DoubleVector result = new DoubleVector( A.Cols );
      for( int i = 0; i < A.Cols; ++i )
      {
        DoubleVector currVector = A.Col( i );
        // Sum, then divide by the row count: a column {1, 2, 6} gives 9 / 3 = 3. The row check
        // above keeps n at least 1.
        result[i] = NMathKernel.Kernel.Sum( n, currVector.DataBlock, currVector.Stride );
        result[i] /= n;
      };
      return result;
    }
    #endregion Mean
    #endregion // Column Statistics and Reductions

    #region DoubleVector Product

    /// <summary>
    /// Computes the product of a matrix and a vector.
    /// </summary>
    /// <param name="A">m by n matrix on left-hand side of product.</param>
    /// <param name="x">n element vector on right-hand side of product.</param>
    /// <returns>vector containing <c>A * x</c> result.</returns>
    /// <exception cref="MismatchedSizeException">thrown when the matrix
    /// and the vector don't conform for multiplication (i.e., matrix column size
    /// != vector size).</exception>
    public static DoubleVector Product( DoubleMatrix A, DoubleVector x )
    {
      DoubleVector result = new DoubleVector( A.Rows );
      // The vector was just allocated here, so no clearing is requested.
      MatrixVectorProduct( A, x, false, result );
      return result;
    }

    /// <summary>
    /// Computes the product of a matrix and a vector.
    /// </summary>
    /// <param name="A">m by n matrix on left-hand side of product.</param>
    /// <param name="x">n element vector on right-hand side of product.</param>
    /// <param name="result">result vector.</param>
    /// <remarks>
    /// This is equivalent to result = A*x.
    /// </remarks>
    /// <exception cref="MismatchedSizeException">thrown when the matrix
    /// and the vector don't conform for multiplication (i.e., matrix column size
    /// != vector size).</exception>
    public static void Product( DoubleMatrix A, DoubleVector x, DoubleVector result )
    {
      // The caller's vector may hold earlier values, so it is cleared before the product.
      MatrixVectorProduct( A, x, true, result );
    }

    /// <summary>
    /// Computes <c>A * x</c> into <paramref name="result"/>, clearing the result first when requested.
    /// </summary>
    /// <param name="A">m by n matrix on left-hand side of product.</param>
    /// <param name="x">n element vector on right-hand side of product.</param>
    /// <param name="clearResult">whether the result vector is zeroed before the product.</param>
    /// <param name="result">m element result vector.</param>
    internal static void MatrixVectorProduct( DoubleMatrix A, DoubleVector x, bool clearResult, DoubleVector result )
    {
      // x must have one element per column of A, and result one per row. A 2 x 3 matrix needs a
      // 3-element x and a 2-element result.
      if( A.Cols != x.Length )
      {
        throw new MismatchedSizeException( ResourceLookup.GetString( 54615 ), A.Cols, x == null ? 0 : x.Length );
      }
      if( result.Length != A.Rows )
      {
        throw new MismatchedSizeException( ResourceLookup.GetString( 54615 ), A.Rows, result == null ? 0 : result.Length );
      }

      DoubleDataBlock resultData = result.DataBlock;
      if( clearResult )
      {
        // With unit stride the result's own elements are a contiguous range of its block, so just
        // those result.Length entries are cleared; the block may run on past them. With any other
        // stride the block can hold elements between the result's own entries, so the result is
        // zeroed through Scale instead.
        if( result.Stride == 1 )
        {
          Array.Clear( resultData.Data, resultData.Offset, result.Length );
        }
        else
        {
          result.Scale( 0.0 );
        }
      }

      // The small path runs only when both the matrix element count and x's length are within the
      // cutoff. Each entry is the dot product of row i with x: row {1, 2, 3} with x {4, 5, 6}
      // gives 4 + 10 + 18 = 32.
      if( ( A.Rows * A.Cols <= MATRIX_MULT_CUTOFF )
        && ( x.Length <= MATRIX_MULT_CUTOFF ) )
      {
        for( int i = 0; i < result.Length; ++i )
        {
          double sum = 0.0;
          for( int j = 0; j < A.Cols; ++j )
          {
            sum += A[i, j] * x[j];
          }
          // Each entry is overwritten rather than accumulated, so on this path the earlier
          // clearing does not change the result.
          result[i] = sum;
        }
        return;
      }

      // Larger inputs go to the kernel with the raw data blocks and their row, column and vector
      // strides.
      NMathKernel.Kernel.Product( A.Rows, A.Cols, A.DataBlock, A.RowStride, A.ColStride, x.DataBlock, x.Stride, resultData, result.Stride );
    }

    #endregion DoubleVector Product

    #region Column Statistics and Reductions

    #region NaNCount

    /// <summary>
    /// Returns the count of NaNs for each column of a matrix.
    /// </summary>
    /// <param name="A">matrix of input.</param>
    /// <returns>DoubleVector of NaN counts for each column in input matrix.</returns>
    public static DoubleVector NaNCount( DoubleMatrix A )
    {
      // Unlike the median and extreme-value reductions, this method makes no zero-row check.
      return A.ApplyColumns( DoubleNaNCountFunc );
    }

    #endregion NaNCount

    #region Sum

    /// <summary>
    /// Returns the sum of each column of a double matrix.
    /// </summary>
    /// <param name="A">matrix of input.</param>
    /// <returns>vector of the sum of each column of <paramref name="A"/></returns>
    /// <remarks>
    /// <para>
    /// Uses ignore rule for NaNs and returns NaN if all elements in a column are NaNs.
    /// </para>
    /// </remarks>
    public static DoubleVector NaNSum( DoubleMatrix A )
    {
      DoubleVector result = new DoubleVector( A.Cols );
      for( int i = 0; i < A.Cols; ++i )
      {
        DoubleVector currVector = A.Col( i );
        // NaNSum passes the column length where NaNMean passes A.Rows; both equal the row count.
        result[i] = NMathKernel.Kernel.NaNSum( currVector.Length, currVector.DataBlock, currVector.Stride );
      };
      return result;
    }

    /// <summary>
    /// Returns the sum of each column of a double matrix.
    /// </summary>
    /// <param name="A">matrix of input.</param>
    /// <returns>vector of the sum of each column of <paramref name="A"/></returns>
    public static DoubleVector Sum( DoubleMatrix A )
    {
      DoubleVector result = new DoubleVector( A.Cols );
      for( int i = 0; i < A.Cols; ++i )
      {
        result[i] = Sum( A.Col( i ) );
      }
      return result;
    }
    #endregion Sum

    #endregion // Column Statistics and Reductions

    #region Transpose Vector Multiply

    /// <summary>
    /// Computes the product of transposed matrix <c>A</c> and
    /// vector <c>x</c>.
    /// </summary>
    /// <param name="A">m by n matrix on left-hand side of product.</param>
    /// <param name="x">m element vector on right-hand side of product.</param>
    /// <returns>n element vector containing transpose of matrix <c>A</c>
    /// multiplied by vector <c>x</c>.</returns>
    /// <exception cref="MismatchedSizeException">thrown when
    /// matrix row size doesn't match vector size.</exception>
    public static DoubleVector TransposeProduct(
      DoubleMatrix A, DoubleVector x )
    {
      // The size check inside the product compares x.Length with A.Rows, because A.Rows is the
      // column count of the transpose.
      return Product( Transpose( A ), x );
    }

    #endregion // DoubleVector transpose multiply


    #region Solving linear equations with DoubleVector

    /// <summary>
    /// Computes the solution to the system of equations <c>A*x = b</c>.
    /// </summary>
    /// <param name="A">m x n matrix of equation coefficients.</param>
    /// <param name="b">m element vector of constants.</param>
    /// <returns>n element solution vector.</returns>
    /// <exception cref="MatrixNotSquareException">Thrown when coefficient
    /// matrix is not square.</exception>
    /// <exception cref="MismatchedSizeException">Thrown when constant
    /// vector <paramref name="b"/> doesn't have the same row size as
    /// the coefficient matrix <paramref name="A"/>.</exception>
    public static DoubleVector Solve( DoubleMatrix A, DoubleVector b )
    {
      // All shape checks, including the length of b, are left to DoubleLUFact.
      DoubleLUFact luFact = new DoubleLUFact( A, false );
      return luFact.Solve( b );
    }

    #endregion // Solving linear equations with DoubleVector

    #region Column Statistics and Reductions

    #region SumOfSquares

    /// <summary>
    /// Returns a vector of the sum of squares of each column of a double matrix.
    /// </summary>
    /// <param name="A">input matrix.</param>
    /// <returns>vector of the sum of squares of each column of <paramref name="A"/></returns>
    /// <remarks>
    /// <para>
    /// Uses ignore rule for NaNs and returns NaN if all elements in a column are NaNs.
    /// </para>
    /// </remarks>
    public static DoubleVector NaNSumOfSquares( DoubleMatrix A )
    {
      DoubleVector result = new DoubleVector( A.Cols );
      int n = A.Rows;
      for( int i = 0; i < A.Cols; ++i )
      {
        DoubleVector currVector = A.Col( i );
        result[i] = NMathKernel.Kernel.NaNSumOfSquares( n, currVector.DataBlock, currVector.Stride );
      }
      return result;
    }

    /// <summary>
    /// Returns a vector of the sum of squares of each column of a double matrix.
    /// </summary>
    /// <param name="A">input matrix.</param>
    /// <returns>vector of the sum of squares of each column of <paramref name="A"/></returns>
    public static DoubleVector SumOfSquares( DoubleMatrix A )
    {
      DoubleVector result = new DoubleVector( A.Cols );
      for( int i = 0; i < A.Cols; ++i )
      {
        DoubleVector currVector = A.Col( i );
        result[i] = NMathKernel.Kernel.SumOfSquares( currVector.Length, currVector.DataBlock, currVector.Stride );
      }
      return result;
    }
    #endregion SumOfSquares
    #region Variance

    /// <summary>
    /// Returns a double vector containing the variance of each column of a matrix,
    /// computed ignoring NaNs.
    /// </summary>
    /// <param name="A">input matrix.</param>
    /// <returns>double vector of the variance of each column of A (computed ignoring NaNs).</returns>
    /// <exception cref="InvalidArgumentException">input matrix has no rows</exception>
    public static DoubleVector NaNVariance( DoubleMatrix A )
    {
      if( A.Rows <= 0 )
        throw new InvalidArgumentException( ResourceLookup.GetString( 54280 ) );

      DoubleVector result = new DoubleVector( A.Cols );
      int n = A.Rows;
      for( int i = 0; i < A.Cols; ++i )
      {
        DoubleVector currVector = A.Col( i );
        result[i] = NMathKernel.Kernel.NaNVariance( n, currVector.DataBlock, currVector.Stride );
      }
      return result;
    }

    /// <summary>
    /// Returns a double vector containing the variance of each column of a matrix.
    /// </summary>
    /// <param name="A">input matrix.</param>
    /// <returns>double vector of the variance of each column of A.</returns>
    /// <exception cref="InvalidArgumentException">input matrix has no rows</exception>
    public static DoubleVector Variance( DoubleMatrix A )
    {
      if( A.Rows <= 0 )
        throw new InvalidArgumentException( ResourceLookup.GetString( 54280 ) );

      DoubleVector result = new DoubleVector( A.Cols );
      for( int i = 0; i < A.Cols; ++i )
      {
        DoubleVector currVector = A.Col( i );
        result[i] = NMathKernel.Kernel.Variance( currVector.Length, currVector.DataBlock, currVector.Stride );
      }
      return result;
    }
    #endregion Variance
    #endregion // Column Statistics and Reductions

    #region Condition Number
    /// <summary>
    /// Computes the determinant of a matrix.
    /// </summary>
    /// <param name="A">square matrix having determinant to calculate.</param>
    /// <returns>determinant of the matrix <c>A</c>.</returns>
    /// <exception cref="MatrixNotSquareException">thrown when matrix is not square.</exception>
    public static double Determinant( DoubleMatrix A )
    {
      // The square check comes before the size shortcuts, so a 1 x 2 matrix throws instead of
      // returning an entry.
      if( A.Rows != A.Cols )
      {
        throw new MatrixNotSquareException( ResourceLookup.GetString( 54880 ), A.Rows, A.Cols );
      }

      // An empty 0 x 0 matrix returns 0.0 without factoring.
      if( A.Rows == 0 )
      {
        return 0.0;
      }
      // Cost of computing determinant by LU factorization is ( 2 / 3 * N^3 ).
      // The following declarations are equivalent to and much faster than an
      // LU factorization for 1x1 and 2x2 matrices.
      if( A.Rows == 1 )
      {
        return A[0, 0];
      }
      else if( A.Rows == 2 )
      {
        // Direct formula ad - bc: for rows {3, 1} and {4, 2} this is 3*2 - 1*4 = 2.
        return A[0, 0] * A[1, 1] - A[0, 1] * A[1, 0];
      };

      // Sizes 3 and up take the LU path.
      DoubleLUFact luFact = new DoubleLUFact( A, false );
      return luFact.Determinant();
    }

    /// <summary>
    /// Estimates the exact condition number of a matrix in a specified norm.
    /// </summary>
    /// <param name="A">matrix to calculate condition number for.</param>
    /// <param name="norm">matrix norm to use for estimation.</param>
    /// <returns>matrix condition number</returns>
    /// <exception cref="ArgumentOutOfRangeException">thrown when norm is invalid.</exception>
    public static double ConditionNumber( DoubleMatrix A, NormType norm )
    {
      // Crank it up.
      DoubleLUFact luFact = new DoubleLUFact( A, true );
      // Do the computation.
      return luFact.ConditionNumber( norm, false );
    }

    /// <summary>
    /// Estimates the condition number of a matrix in a specified norm.
    /// </summary>
    /// <param name="A">matrix to calculate condition number for.</param>
    /// <param name="norm">matrix norm to use for estimation.</param>
    /// <returns>estimate of matrix condition number.</returns>
    /// <exception cref="ArgumentOutOfRangeException">thrown when norm is invalid.</exception>
    public static double EstimateConditionNumber( DoubleMatrix A, NormType norm )
    {
      // Crank it up.
      DoubleLUFact luFact = new DoubleLUFact( A, true );
      // Do the computation.
      return luFact.ConditionNumber( norm, true );
    }

    #endregion Condition number

    #region Expm Functions

    /// <include file='nmath_docs.xml' path='doc/class[@name="NMathFunctions"]/method[@name="Expm(CenterSpace.NMath.Core.DoubleMatrix,System.Double)"]/*' />
    public static DoubleMatrix Expm( DoubleMatrix A, double delta )
    {
      if( A.Rows != A.Cols )
      {
        throw new MatrixNotSquareException( ResourceLookup.GetString( 54903 ), A.Rows, A.Cols );
      }

      // Scaling and squaring: s = floor(log2 of the infinity norm), and the scale s + 2 is clamped
      // at 0. A norm of 10 gives log2 10 ≈ 3.32, so s = 3 and B = A / 32 with norm 0.3125. A norm
      // below 1/2 gives no scaling.
      int s = (int)( Math.Floor( Math.Log( A.InfinityNorm() ) / Math.Log( 2.0 ) ) );
      int scale = ( s + 2 > 0 ) ? s + 2 : 0;
      DoubleMatrix B = A / Math.Pow( 2.0, (double)scale );

      // j becomes the first index whose ComputeSeriesCoefficient value falls below delta. Because
      // converge starts equal to delta, the loop runs at least once and j is at least 1.
      int j = 0;
      double converge = delta;
      while( converge >= delta )
      {
        j++;
        converge = ComputeSeriesCoefficient( j );
      }

      // Initial values
      DoubleMatrix D = new DoubleMatrix( A.Rows, A.Cols );
      // D, N and X all start as the identity. After step k, X holds B^k.
      D.Diagonal().Set( 1.0 );
      DoubleMatrix N = (DoubleMatrix)D.Clone();
      DoubleMatrix X = (DoubleMatrix)D.Clone();

      // Iterate
      double c1 = 1;
      double toggle = -1;
      for( int k = 1; k <= j; k++ )
      {
        // This is the recurrence for the diagonal Padé coefficients of exp: c_k = c_(k-1) * (j - k
        // + 1) / (k * (2j - k + 1)). For j = 2, c_1 = 2 / 4 = 1/2 and c_2 = 1/2 * 1 / (2 * 3) =
        // 1/12, so N = I + B/2 + B^2/12.
        c1 = c1 * ( j - k + 1 ) / ( k * ( 2.0 * j - k + 1 ) );
        X = Product( B, X );
        N += c1 * X;
        // toggle gives D alternating signs: D = I - B/2 + B^2/12 for j = 2, which is the same sum
        // taken at -B.
        D += toggle * c1 * X;
        toggle = -toggle;
      }

      // F = D^-1 * N approximates exp(B). Solving the system avoids forming the inverse of D.
      DoubleMatrix F = NMathFunctions.Solve( D, N );

      // Squaring scale times raises F to the power 2^scale, which undoes the division. With scale
      // = 3, three squarings give exp(B)^8 = exp(A).
      for( int k = 1; k <= scale; k++ )
      {
        F = Product( F, F );
      }

      return F;
    }

    /// <include file='nmath_docs.xml' path='doc/class[@name="NMathFunctions"]/method[@name="Expm(CenterSpace.NMath.Core.DoubleMatrix)"]/*' />
    public static DoubleMatrix Expm( DoubleMatrix A )
    {
      // This is the default tolerance passed on as delta.
      return Expm( A, 1.0e-15 );
    }
    #endregion Expm

    #region Faster matrix copy

    /// <summary>
    /// Internal version of the quicker deep copy.
    /// </summary>
    /// <param name="Src">Source Matrix</param>
    /// <param name="Dest">Destination Matrix</param>
    internal static void FastMatrixCopy( DoubleMatrix Src, DoubleMatrix Dest )
    {
      int rows = Src.Rows;
      int cols = Src.Cols;

      if( ( Dest.Rows != rows ) || ( Dest.Cols != cols ) )
        throw new MismatchedSizeException( ResourceLookup.GetString( 53937 ), Src, Dest );

      // Copies rows * cols elements as one run from each block's offset. Strides are not
      // consulted, so both matrices must keep their elements contiguous and in the same order.
      Array.Copy( Src.DataBlock.Data, Src.DataBlock.Offset, Dest.DataBlock.Data, Dest.DataBlock.Offset, rows * cols );
    }
    #endregion Faster matrix copy
  }
}
