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
    #region Complex Matrix Trace

    /// <include file='nmath_docs.xml' path='doc/class[@name="NMathFunctions"]/method[@name="Trace(FloatComplexMatrix)"]/*' />
    public static FloatComplex Trace( FloatComplexMatrix A )
    {
      // Only square matrices have a trace here. The result is the sum of the diagonal: diagonal
      // {1+i, 4-i} gives 5 + 0i.
      if( A.Rows != A.Cols )
        throw new InvalidArgumentException( String.Format( ResourceLookup.GetString( 53991 ), A.Rows, A.Cols ) );

      return Sum( A.Diagonal() );
    }
    #endregion Complex Matrix Trace

    #region Math Library Extensions

    #region Real Math

    /// <include file='nmath_docs.xml' path='doc/class[@name="NMathFunctions"]/method[@name="Abs(FloatComplexMatrix)"]/*' />
    public static FloatMatrix Abs( FloatComplexMatrix A )
    {
      // Each element maps to a real value, so the result is a FloatMatrix rather than a complex
      // one.
      return A.Apply( FloatComplexAbsFunc );
    }

    /// <include file='nmath_docs.xml' path='doc/class[@name="NMathFunctions"]/method[@name="Arg(FloatComplexMatrix)"]/*' />
    public static FloatMatrix Arg( FloatComplexMatrix A )
    {
      return A.Apply( FloatComplexArgFunc );
    }
    #endregion Real Math

    #region Complex Math

    /// <include file='nmath_docs.xml' path='doc/class[@name="NMathFunctions"]/method[@name="Conj(FloatComplexMatrix)"]/*' />
    public static FloatComplexMatrix Conj( FloatComplexMatrix A )
    {
      return A.Apply( FloatComplexConjFunc );
    }

    /// <include file='nmath_docs.xml' path='doc/class[@name="NMathFunctions"]/method[@name="Cos(FloatComplexMatrix)"]/*' />
    public static FloatComplexMatrix Cos( FloatComplexMatrix A )
    {
      return A.Apply( FloatComplexCosFunc );
    }

    /// <include file='nmath_docs.xml' path='doc/class[@name="NMathFunctions"]/method[@name="Cosh(FloatComplexMatrix)"]/*' />
    public static FloatComplexMatrix Cosh( FloatComplexMatrix A )
    {
      return A.Apply( FloatComplexCoshFunc );
    }

    /// <include file='nmath_docs.xml' path='doc/class[@name="NMathFunctions"]/method[@name="Delta(FloatComplexMatrix)"]/*' />
    public static FloatComplexMatrix Delta( FloatComplexMatrix A )
    {
      // Works on a clone and writes each column back through Range.All, replacing column i of the
      // clone with the vector Delta of that column.
      FloatComplexMatrix copy = (FloatComplexMatrix)A.Clone();
      for( int i = 0; i < copy.Cols; i++ )
      {
        copy.Col( i )[Range.All] = Delta( copy.Col( i ) );
      }
      return copy;
    }

    /// <include file='nmath_docs.xml' path='doc/class[@name="NMathFunctions"]/method[@name="Exp(FloatComplexMatrix)"]/*' />
    public static FloatComplexMatrix Exp( FloatComplexMatrix A )
    {
      return A.Apply( FloatComplexExpFunc );
    }

    /// <include file='nmath_docs.xml' path='doc/class[@name="NMathFunctions"]/method[@name="Imag(FloatComplexMatrix)"]/*' />
    public static FloatMatrix Imag( FloatComplexMatrix A )
    {
      return A.Apply( FloatComplexImagFunc );
    }

    /// <include file='nmath_docs.xml' path='doc/class[@name="NMathFunctions"]/method[@name="Log(FloatComplexMatrix)"]/*' />
    public static FloatComplexMatrix Log( FloatComplexMatrix A )
    {
      return A.Apply( FloatComplexLogFunc );
    }

    /// <include file='nmath_docs.xml' path='doc/class[@name="NMathFunctions"]/method[@name="Real(FloatComplexMatrix)"]/*' />
    public static FloatMatrix Real( FloatComplexMatrix A )
    {
      return A.Apply( FloatComplexRealFunc );
    }

    /// <include file='nmath_docs.xml' path='doc/class[@name="NMathFunctions"]/method[@name="Sin(FloatComplexMatrix)"]/*' />
    public static FloatComplexMatrix Sin( FloatComplexMatrix A )
    {
      return A.Apply( FloatComplexSinFunc );
    }

    /// <include file='nmath_docs.xml' path='doc/class[@name="NMathFunctions"]/method[@name="Sinh(FloatComplexMatrix)"]/*' />
    public static FloatComplexMatrix Sinh( FloatComplexMatrix A )
    {
      return A.Apply( FloatComplexSinhFunc );
    }

    /// <include file='nmath_docs.xml' path='doc/class[@name="NMathFunctions"]/method[@name="Tan(FloatComplexMatrix)"]/*' />
    public static FloatComplexMatrix Tan( FloatComplexMatrix A )
    {
      return A.Apply( FloatComplexTanFunc );
    }

    /// <include file='nmath_docs.xml' path='doc/class[@name="NMathFunctions"]/method[@name="Tanh(FloatComplexMatrix)"]/*' />
    public static FloatComplexMatrix Tanh( FloatComplexMatrix A )
    {
      return A.Apply( FloatComplexTanhFunc );
    }

    /// <include file='nmath_docs.xml' path='doc/class[@name="NMathFunctions"]/method[@name="Sqrt(FloatComplexMatrix)"]/*' />
    public static FloatComplexMatrix Sqrt( FloatComplexMatrix A )
    {
      return A.Apply( FloatComplexSqrtFunc );
    }

    /// <include file='nmath_docs.xml' path='doc/class[@name="NMathFunctions"]/method[@name="Transpose(FloatComplexMatrix)"]/*' />
    public static FloatComplexMatrix Transpose( FloatComplexMatrix A )
    {
      // This is a plain transpose with no conjugation; ConjTranspose below also conjugates each
      // element.
      return A.Transpose();
    }

    /// <include file='nmath_docs.xml' path='doc/class[@name="NMathFunctions"]/method[@name="ConjTranspose(FloatComplexMatrix)"]/*' />
    public static FloatComplexMatrix ConjTranspose( FloatComplexMatrix A )
    {
      return A.ConjTranspose();
    }
    #endregion
    #endregion // Math Library Extensions

    #region Matrix Product

    /// <summary>
    /// Computes the product by matrices <c>A</c> and <c>B</c> (i.e., <c>A*B</c>).
    /// </summary>
    /// <param name="A">matrix on left-hand side of product.</param>
    /// <param name="B">matrix on right-hand side of product.</param>
    /// <returns>the product <c>A*B</c>.</returns>
    /// <exception cref="MismatchedSizeException">thrown when number of columns of
    /// <paramref name="A"/> not equal to the number of rows of
    /// <paramref name="B"/>.</exception>
    public static FloatComplexMatrix Product( FloatComplexMatrix A, FloatComplexMatrix B )
    {
      // The result is sized A.Rows x B.Cols, so only the inner-size check on A and B can fail.
      FloatComplexMatrix result = new FloatComplexMatrix( A.Rows, B.Cols );
      Product( A, B, result, ProductTransposeOption.TransposeNone );
      return result;
    }

    /// <summary>
    /// Computes the product of matrices <paramref name="A"/> and <paramref name="B"/>.
    /// </summary>
    /// <param name="A">matrix on left-hand side of product.</param>
    /// <param name="B">matrix on right-hand side of product.</param>
    /// <param name="C">matrix for storing product result.</param>
    /// <exception cref="MismatchedSizeException">thrown when
    /// <paramref name="A"/> and <paramref name="B"/>
    /// doesn't have the same row,
    /// or <paramref name="A"/> and <paramref name="C"/>
    /// doesn't have the same column.</exception>
    /// <remarks>
    /// This is equivalent to <c>C = A*B</c>.
    /// </remarks>
    public static void Product( FloatComplexMatrix A, FloatComplexMatrix B, FloatComplexMatrix C )
    {
      Product( A, B, C, ProductTransposeOption.TransposeNone );
    }

    /// <summary>
    /// Computes the product of the transpose of matrix <paramref name="A"/>
    /// and <paramref name="B"/>.
    /// </summary>
    /// <param name="A">matrix on left-hand side of product.</param>
    /// <param name="B">matrix on right-hand side of product.</param>
    /// <returns>the product <c>A'*B</c>.</returns>
    /// <exception cref="MismatchedSizeException">thrown when 
    /// <paramref name="A"/> and <paramref name="B"/> doesn't have the same
    /// row.</exception>
    public static FloatComplexMatrix TransposeProduct(
      FloatComplexMatrix A, FloatComplexMatrix B )
    {
      // A' * B is A.Cols x B.Cols, and A and B must share their row count.
      FloatComplexMatrix result = new FloatComplexMatrix( A.Cols, B.Cols );
      Product( A, B, result, ProductTransposeOption.TransposeFirst );
      return result;
    }

    /// <summary>
    /// Computes the product of the adjoint of matrix <paramref name="A"/>
    /// and <paramref name="B"/>.
    /// </summary>
    /// <param name="A">matrix on left-hand side of product.</param>
    /// <param name="B">matrix on right-hand side of product.</param>
    /// <returns>the product <c>AH*B</c>.</returns>
    /// <exception cref="MismatchedSizeException">thrown when 
    /// <paramref name="A"/> and <paramref name="B"/> doesn't have the same
    /// row.</exception>
    public static FloatComplexMatrix ConjTransposeProduct(
      FloatComplexMatrix A, FloatComplexMatrix B )
    {
      // Same shapes as TransposeProduct. Only the op code for A differs, which also conjugates
      // each element of A.
      FloatComplexMatrix result = new FloatComplexMatrix( A.Cols, B.Cols );
      Product( A, B, result, ProductTransposeOption.ConjTransposeFirst );
      return result;
    }

    /// <summary>
    /// Computes the product of the transpose of matrix <paramref name="A"/>
    /// and <paramref name="B"/>, and stores the result in <paramref name="C"/>.
    /// </summary>
    /// <param name="A">matrix on left-hand side of product.</param>
    /// <param name="B">matrix on right-hand side of product.</param>
    /// <param name="C">matrix for storing product result..</param>
    /// <exception cref="MismatchedSizeException">thrown when
    /// <paramref name="A"/> and <paramref name="B"/>
    /// doesn't have the same row,
    /// or <paramref name="A"/> and <paramref name="C"/>
    /// doesn't have the same column.</exception>
    public static void TransposeProduct(
      FloatComplexMatrix A, FloatComplexMatrix B, FloatComplexMatrix C )
    {
      Product( A, B, C, ProductTransposeOption.TransposeFirst );
    }

    /// <summary>
    /// Computes the product of the adjoint of matrix <paramref name="A"/>
    /// and <paramref name="B"/>, and stores the result in <paramref name="C"/>.
    /// </summary>
    /// <param name="A">matrix on left-hand side of product.</param>
    /// <param name="B">matrix on right-hand side of product.</param>
    /// <param name="C">matrix for storing product result..</param>
    /// <exception cref="MismatchedSizeException">thrown when
    /// <paramref name="A"/> and <paramref name="B"/>
    /// doesn't have the same row,
    /// or <paramref name="A"/> and <paramref name="C"/>
    /// doesn't have the same column.</exception>
    public static void ConjTransposeProduct(
      FloatComplexMatrix A, FloatComplexMatrix B, FloatComplexMatrix C )
    {
      Product( A, B, C, ProductTransposeOption.ConjTransposeFirst );
    }

    /// <summary>
    /// Computes the product of matrices <paramref name="A"/> and <paramref name="B"/> where
    /// one or both matrices are transposed.
    /// </summary>
    /// <param name="A">matrix on left-hand side of product.</param>
    /// <param name="B">matrix on right-hand side of product.</param>
    /// <param name="transOpt">specifies whether A and/or B should be transposed.</param>
    /// <returns>product of <c>A</c> and <c>B</c>.</returns>
    /// <exception cref="MismatchedSizeException">thrown when
    /// <paramref name="A"/> and <paramref name="B"/>
    /// doesn't have the same row,
    /// or <paramref name="A"/> and <paramref name="C"/>
    /// doesn't have the same column.</exception>
    public static FloatComplexMatrix Product( FloatComplexMatrix A, FloatComplexMatrix B, ProductTransposeOption transOpt )
    {
      // C is sized from the op shapes: rows of op(A) by columns of op(B). For TransposeSecond with
      // A 2 x 3 and B 4 x 3, C is 2 x 4. With C sized this way, only the inner-size checks in the
      // four-argument Product can throw.
      FloatComplexMatrix C = null;
      switch( transOpt )
      {
        case ProductTransposeOption.TransposeBoth:
        case ProductTransposeOption.ConjTransposeBoth:
          C = new FloatComplexMatrix( A.Cols, B.Rows );
          break;
        case ProductTransposeOption.TransposeFirst:
        case ProductTransposeOption.ConjTransposeFirst:
          C = new FloatComplexMatrix( A.Cols, B.Cols );
          break;
        case ProductTransposeOption.TransposeSecond:
        case ProductTransposeOption.ConjTransposeSecond:
          C = new FloatComplexMatrix( A.Rows, B.Rows );
          break;
        default:
          C = new FloatComplexMatrix( A.Rows, B.Cols );
          break;
      }
      Product( A, B, C, transOpt );
      return C;
    }

    /// <summary>
    /// Computes the product of matrices <paramref name="A"/> and <paramref name="B"/>
    /// where one or both matrices are transposed and puts
    /// it in <paramref name="C"/>.
    /// </summary>
    /// <param name="A">matrix on left-hand side of product.</param>
    /// <param name="B">matrix on right-hand side of product.</param>
    /// <param name="C">matrix for storing the product of <c>A</c> and <c>B</c>.</param>
    /// <param name="transOpt">specifies whether A and/or B should be transposed.</param>
    /// <exception cref="MismatchedSizeException">thrown when
    /// either <paramref name="A"/> and <paramref name="B"/>
    /// doesn't have the same row,
    /// or <paramref name="A"/> and <paramref name="C"/>
    /// doesn't have the same column.</exception>
    public static void Product( FloatComplexMatrix A, FloatComplexMatrix B, FloatComplexMatrix C, ProductTransposeOption transOpt )
    {
      // To deal with a direct call of A*A, we copy B when the data objects are identical.
      if( A.DataBlock.Data == B.DataBlock.Data )
      {
        FloatComplexMatrix Bcopy = B.DeepenThisCopy();
      }
      if( C.DataBlock.Data == A.DataBlock.Data )
      {
        A = (FloatComplexMatrix)A.Clone();
      }
      if( C.DataBlock.Data == B.DataBlock.Data )
      {
        B = (FloatComplexMatrix)B.Clone();
      }

      // For complex operands 'T' and 'C' differ: 'C' also conjugates each element, so 1 + 2i
      // becomes 1 - 2i.
      char transa = 'N'; // op(A)
      char transb = 'N'; // op(B)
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
          // Shape rules for every option match the double overload; conjugation changes values,
          // never shapes.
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

      // Same cutoff rule as the double overload: each operand's element count is tested
      // separately.
      if( ( A_rows * A_cols <= MATRIX_MULT_CUTOFF )
        && ( B_rows * B_cols <= MATRIX_MULT_CUTOFF ) )
      {
        // These matrices are too small for the benefit of blocked matrix multiplication
        NMathKernel.Kernel.SimpleMatrixMultiply( A, B, C, transa, transb );
      }
      else
      {
        NMathKernel.Kernel.GeneralMatrixMultiply( transa, transb, M, N, K, A, B, C );
      }
    }
    #endregion Matrix Product

    #region Exponentiates matrix elements

    /// <include file='nmath_docs.xml' path='doc/class[@name="NMathFunctions"]/method[@name="Pow(FloatComplexMatrix,FloatComplex)"]/*' />
    public static FloatComplexMatrix Pow( FloatComplexMatrix A, FloatComplex x )
    {
      return A.Apply( FloatComplexPowFunc, x );
    }

    /// <include file='nmath_docs.xml' path='doc/class[@name="NMathFunctions"]/method[@name="Pow(FloatComplexMatrix,System.Int32)"]/*' />
    public static FloatComplexMatrix Pow( FloatComplexMatrix A, int x )
    {
      // For an integer argument such as 2, C# picks this int overload over the FloatComplex one.
      return A.Apply( FloatComplexPow2Func, x );
    }
    #endregion Exponentiates matrix elements

    #region Column Statistics and Reductions

    #region Mean

    /// <summary>
    /// Returns a vector containing the mean of each column of a matrix.
    /// </summary>
    /// <param name="A">input matrix.</param>
    /// <returns>vector of the mean of each column of A.</returns>
    /// <remarks>
    /// <para>
    /// Subclasses of NaNable allow for specification of the
    /// ignorance of NaNs but other types will always compute
    /// NaN based on arguments that have NaNs.
    /// </para>
    /// </remarks>
    public static FloatComplexVector Mean( FloatComplexMatrix A )
    {
      if( A.Rows <= 0 )
        throw new InvalidArgumentException( ResourceLookup.GetString( 54280 ) );

      int n = A.Rows;
      FloatComplexVector result = new FloatComplexVector( A.Cols );
      for( int i = 0; i < A.Cols; ++i )
      {
        FloatComplexVector currVector = A.Col( i );
        // A column {1+i, 3-i} sums to 4 + 0i and divides by 2 to give 2 + 0i. The row check above
        // keeps n at least 1.
        result[i] = NMathKernel.Kernel.Sum( n, currVector.DataBlock, currVector.Stride );
        result[i] /= (float)n;
      };
      return result;
    }
    #endregion
    #endregion // Column Statistics and Reductions

    #region FloatComplexVector Product

    /// <summary>
    /// Computes the product of a matrix and a float complex vector.
    /// </summary>
    /// <param name="A">m by n matrix on left-hand side of product.</param>
    /// <param name="x">n element float complex vector on right-hand side of product.</param>
    /// <returns>m element float complex vector containing <c>A * x</c> result.</returns>
    /// <exception cref="MismatchedSizeException">thrown when
    /// column size of <paramref name="A"/>
    /// doesn't match the size of vector <paramref name="x"/>.</exception>
    public static FloatComplexVector Product( FloatComplexMatrix A, FloatComplexVector x )
    {
      FloatComplexVector result = new FloatComplexVector( A.Rows );
      // The vector was just allocated here, so no clearing is requested.
      MatrixVectorProduct( A, x, false, result );
      return result;
    }

    /// <summary>
    /// Computes the product of a matrix and a float complex vector.
    /// </summary>
    /// <param name="A">m by n matrix on left-hand side of product.</param>
    /// <param name="x">n element float complex vector on right-hand side of product.</param>
    /// <param name="result">result float complex vector.</param>
    /// <exception cref="MismatchedSizeException">thrown when
    /// column size of <paramref name="A"/>
    /// doesn't match the size of vector <paramref name="x"/>
    /// and when the size of result doesn't match the row size of
    /// <paramref name="A"/>.</exception>
    /// <remarks>
    /// This is equivalent to result = A*x.
    /// </remarks>
    public static void Product( FloatComplexMatrix A, FloatComplexVector x, FloatComplexVector result )
    {
      // The caller's vector may hold earlier values, so it is cleared first.
      MatrixVectorProduct( A, x, true, result );
    }

    /// <summary>
    /// Computes <c>A * x</c> into <paramref name="result"/>, clearing the result first when requested.
    /// </summary>
    /// <param name="A">m by n matrix on left-hand side of product.</param>
    /// <param name="x">n element float complex vector on right-hand side of product.</param>
    /// <param name="clearResult">whether the result vector is zeroed before the product.</param>
    /// <param name="result">m element result vector.</param>
    internal static void MatrixVectorProduct( FloatComplexMatrix A, FloatComplexVector x, bool clearResult, FloatComplexVector result )
    {
      // x needs one element per column of A, and result one per row.
      if( A.Cols != x.Length )
      {
        throw new MismatchedSizeException( ResourceLookup.GetString( 54615 ), A.Cols, x == null ? 0 : x.Length );
      }
      if( result.Length != A.Rows )
      {
        throw new MismatchedSizeException( ResourceLookup.GetString( 54615 ), A.Rows, result == null ? 0 : result.Length );
      }

      if( clearResult )
      {
        FloatComplexDataBlock resultData = result.DataBlock;
        // Same rule as the double version: only a unit-stride result is cleared as a range of its
        // block, its own result.Length elements, and any other stride is zeroed through Scale.
        if( result.Stride == 1 )
        {
          Array.Clear( resultData.Data, resultData.Offset, result.Length );
        }
        else
        {
          result.Scale( new FloatComplex( 0f, 0f ) );
        }
      }

      // Unlike the double overload there is no small-size loop: every size goes to the kernel,
      // which receives A's row and column strides.
      NMathKernel.Kernel.Product( A.Rows, A.Cols, A.DataBlock, A.RowStride, A.ColStride, x.DataBlock, x.Stride, result.DataBlock, result.Stride );
    }

    #endregion // FloatComplexVector product

    #region Column Statistics and Reductions

    #region Sum

    /// <summary>
    /// Returns the sum of each column of a float complex matrix.
    /// </summary>
    /// <param name="A">input matrix.</param>
    /// <returns>vector of the sum of each column of <paramref name="A"/></returns>
    public static FloatComplexVector Sum( FloatComplexMatrix A )
    {
      FloatComplexVector result = new FloatComplexVector( A.Cols );
      for( int i = 0; i < A.Cols; ++i )
      {
        // With zero columns the loop does not run. Each entry comes from the vector Sum overload.
        result[i] = Sum( A.Col( i ) );
      }
      return result;
    }
    #endregion

    #endregion // Column Statistics and Reductions

    #region Transposed Matrix * FloatComplexVector Product

    /// <summary>
    /// Computes the product of the transposed matrix <paramref name="A"/>
    /// and the float complex vector <paramref name="x"/> (i.e., <c>A'*x</c>).
    /// </summary>
    public static FloatComplexVector TransposeProduct( FloatComplexMatrix A, FloatComplexVector x )
    {
      // Transpose, not ConjTranspose: elements of A are not conjugated, so this is A' * x rather
      // than AH * x. x needs A.Rows elements.
      return Product( Transpose( A ), x );
    }
    #endregion
  }
}
