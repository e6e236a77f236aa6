using System;
using CenterSpace.NMath.Matrix;

namespace CenterSpace.NMath.Core {
  public partial class NMathFunctions {
    /// <summary>
    /// Returns the trace of a square matrix.
    /// </summary>
    /// <param name="A">A square <c>DoubleComplexMatrix</c>.</param>
    /// <returns>The trace of <paramref name="A"/>.</returns>
    /// <exception cref="InvalidArgumentException">
    /// If <paramref name="A"/> is not square.
    /// </exception>
    public static DoubleComplex Trace( DoubleComplexMatrix A ) {
      if ( A.Rows != A.Cols ) {
        throw new InvalidArgumentException(
          String.Format( NMathResources.TraceNotSquare, A.Rows, A.Cols ) );
      }
      // The trace is the sum of the main diagonal, so A must be square.
      return Sum( A.Diagonal() );
    }

    /// <summary>
    /// Returns a new matrix with the absolute value of each
    /// element in a complex matrix.
    /// </summary>
    /// <param name="A">A <see cref="DoubleComplexMatrix"/>.</param>
    /// <returns>A new <see cref="DoubleMatrix"/> containing the
    /// absolute values of the elements of <paramref name="A"/>.
    /// </returns>
    public static DoubleMatrix Abs( DoubleComplexMatrix A ) {
      // Abs, Arg, Real and Imag map each complex element to a real number, so these return a
      // DoubleMatrix rather than a complex one.
      return A.Apply( DoubleComplexAbsFunc );
    }

    /// <summary>
    /// Returns a new matrix with the angle of each
    /// element in a complex matrix.
    /// </summary>
    /// <param name="A">A <see cref="DoubleComplexMatrix"/>.</param>
    /// <returns>A new <see cref="DoubleMatrix"/> containing the
    /// angle values, in Radians, of the elements of <paramref name="A"/>.
    /// </returns>
    public static DoubleMatrix Arg( DoubleComplexMatrix A ) {
      return A.Apply( DoubleComplexArgFunc );
    }

    /// <summary>
    /// Returns a new matrix with the complex conjugate of each
    /// element in a complex matrix.
    /// </summary>
    /// <param name="A">A <see cref="DoubleComplexMatrix"/>.</param>
    /// <returns>A new <see cref="DoubleComplexMatrix"/> containing the
    /// complex conjugates of the elements of <paramref name="A"/>.
    /// </returns>
    public static DoubleComplexMatrix Conj( DoubleComplexMatrix A ) {
      return A.Apply( DoubleComplexConjFunc );
    }

    /// <summary>
    /// Returns a new matrix of the cosines of each element 
    /// in a <see cref="DoubleComplexMatrix"/>.
    /// </summary>
    /// <param name="A">A <see cref="DoubleComplexMatrix"/>.</param>
    /// <returns>A new <see cref="DoubleComplexMatrix"/> containing the
    /// cosines of the elements in <paramref name="A"/>.</returns>
    public static DoubleComplexMatrix Cos( DoubleComplexMatrix A ) {
      return A.Apply( DoubleComplexCosFunc );
    }

    /// <summary>
    /// Returns a new matrix of the hyperbolic cosines of each 
    /// element in a <see cref="DoubleComplexMatrix"/>.
    /// </summary>
    /// <param name="A">A <see cref="DoubleComplexMatrix"/>.</param>
    /// <returns>A new <see cref="DoubleComplexMatrix"/> containing the
    /// hyperbolic cosines of the elements in <paramref name="A"/>.</returns>
    public static DoubleComplexMatrix Cosh( DoubleComplexMatrix A ) {
      return A.Apply( DoubleComplexCoshFunc );
    }

    /// <summary>
    /// Returns a new matrix from the value of the first order 
    /// finite difference operator on each column of a 
    /// <see cref="DoubleComplexMatrix"/>.
    /// </summary>
    /// <param name="A">A <see cref="DoubleComplexMatrix"/>.</param>
    /// <returns>A new <see cref="DoubleComplexMatrix"/> containing the
    /// value of the first order 
    /// finite difference operator on each column of <paramref name="A"/> in
    /// the corresponding column of the result.</returns>
    public static DoubleComplexMatrix Delta( DoubleComplexMatrix A ) {
      // The clone keeps A unchanged, because each column of the copy is overwritten below.
      DoubleComplexMatrix deltaA = (DoubleComplexMatrix)A.Clone();
      for ( int j = 0; j < deltaA.Cols; j++ ) {
        // Assigning through Range.All writes the differenced values into the clone's own column
        // storage.
        deltaA.Col( j )[Range.All] = Delta( deltaA.Col( j ) );
      }
      return deltaA;
    }

    /// <summary>
    /// Returns a new matrix of the values of <c>e</c> raised to
    /// the power of each element in a <see cref="DoubleComplexMatrix"/>.
    /// </summary>
    /// <param name="A">A <see cref="DoubleComplexMatrix"/>.</param>
    /// <returns>A new <see cref="DoubleComplexMatrix"/> containing the
    /// values of <c>e</c> raised to the power of each element in 
    /// <paramref name="A"/>.</returns>
    public static DoubleComplexMatrix Exp( DoubleComplexMatrix A ) {
      return A.Apply( DoubleComplexExpFunc );
    }

    /// <summary>
    /// Returns a <see cref="DoubleMatrix"/> containing the imaginary component
    /// of each element of a <see cref="DoubleComplexMatrix"/>.
    /// </summary>
    /// <param name="A">A <see cref="DoubleComplexMatrix"/>.</param>
    /// <returns>A new <see cref="DoubleMatrix"/> containing the 
    /// imaginary components of the elements of <paramref name="A"/>.
    /// </returns>
    public static DoubleMatrix Imag( DoubleComplexMatrix A ) {
      return A.Apply( DoubleComplexImagFunc );
    }

    /// <summary>
    /// Returns a new matrix of the natural logarithms of each element 
    /// in a <see cref="DoubleComplexMatrix"/>.
    /// </summary>
    /// <param name="A">A <see cref="DoubleComplexMatrix"/>.</param>
    /// <returns>A new <see cref="DoubleComplexMatrix"/> containing the
    /// natural logarithms of the elements in <paramref name="A"/>.</returns>
    public static DoubleComplexMatrix Log( DoubleComplexMatrix A ) {
      return A.Apply( DoubleComplexLogFunc );
    }

    /// <summary>
    /// Returns a <see cref="DoubleMatrix"/> containing the real component
    /// of each element of a <see cref="DoubleComplexMatrix"/>.
    /// </summary>
    /// <param name="A">A <see cref="DoubleComplexMatrix"/>.</param>
    /// <returns>A new <see cref="DoubleMatrix"/> containing the 
    /// real components of the elements of <paramref name="A"/>.
    /// </returns>
    public static DoubleMatrix Real( DoubleComplexMatrix A ) {
      return A.Apply( DoubleComplexRealFunc );
    }

    /// <summary>
    /// Returns a new matrix of the sines of each element 
    /// in a <see cref="DoubleComplexMatrix"/>.
    /// </summary>
    /// <param name="A">A <see cref="DoubleComplexMatrix"/>.</param>
    /// <returns>A new <see cref="DoubleComplexMatrix"/> containing the
    /// sines of the elements in <paramref name="A"/>.</returns>
    public static DoubleComplexMatrix Sin( DoubleComplexMatrix A ) {
      return A.Apply( DoubleComplexSinFunc );
    }

    /// <summary>
    /// Returns a new matrix of the hyperbolic sines of each 
    /// element in a <see cref="DoubleComplexMatrix"/>.
    /// </summary>
    /// <param name="A">A <see cref="DoubleComplexMatrix"/>.</param>
    /// <returns>A new <see cref="DoubleComplexMatrix"/> containing the
    /// hyperbolic sines of the elements in <paramref name="A"/>.</returns>
    public static DoubleComplexMatrix Sinh( DoubleComplexMatrix A ) {
      return A.Apply( DoubleComplexSinhFunc );
    }

    /// <summary>
    /// Returns a new matrix of the tangents of each element 
    /// in a <see cref="DoubleComplexMatrix"/>.
    /// </summary>
    /// <param name="A">A <see cref="DoubleComplexMatrix"/>.</param>
    /// <returns>A new <see cref="DoubleComplexMatrix"/> containing the
    /// tangents of the elements in <paramref name="A"/>.</returns>
    public static DoubleComplexMatrix Tan( DoubleComplexMatrix A ) {
      return A.Apply( DoubleComplexTanFunc );
    }

    /// <summary>
    /// Returns a new matrix of the hyperbolic tangents of each 
    /// element in a <see cref="DoubleComplexMatrix"/>.
    /// </summary>
    /// <param name="A">A <see cref="DoubleComplexMatrix"/>.</param>
    /// <returns>A new <see cref="DoubleComplexMatrix"/> containing the
    /// hyperbolic tangents of the elements in <paramref name="A"/>.</returns>
    public static DoubleComplexMatrix Tanh( DoubleComplexMatrix A ) {
      return A.Apply( DoubleComplexTanhFunc );
    }


    /// <summary>
    /// Returns a new matrix of the square roots of each element 
    /// in a <see cref="DoubleComplexMatrix"/>.
    /// </summary>
    /// <param name="A">A <see cref="DoubleComplexMatrix"/>.</param>
    /// <returns>A new <see cref="DoubleComplexMatrix"/> containing the
    /// square roots of the elements in <paramref name="A"/>.
    /// </returns>
    public static DoubleComplexMatrix Sqrt( DoubleComplexMatrix A ) {
      return A.Apply( DoubleComplexSqrtFunc );
    }


    /// <summary>
    /// Returns the transpose of a <see cref="DoubleComplexMatrix"/>.
    /// </summary>
    /// <param name="A">A <see cref="DoubleComplexMatrix"/>.</param>
    /// <returns>The transpose of <paramref name="A"/>.</returns>
    public static DoubleComplexMatrix Transpose( DoubleComplexMatrix A ) {
      return A.Transpose();
    }

    /// <summary>
    /// Returns the conjugate transpose of a <see cref="DoubleComplexMatrix"/>.
    /// </summary>
    /// <param name="A">A <see cref="DoubleComplexMatrix"/>.</param>
    /// <returns>The conjugate transpose of <paramref name="A"/>.</returns>
    public static DoubleComplexMatrix ConjTranspose( DoubleComplexMatrix A ) {
      return A.ConjTranspose();
    }

    /// <summary>
    /// Returns the product <i>A B</i> of two DoubleComplex matrices.
    /// </summary>
    /// <param name="A">The first matrix.</param>
    /// <param name="B">The second matrix.</param>
    /// <remarks>
    /// <para>
    /// No transposes are done on <paramref name="A"/> or
    /// <paramref name="B"/>.
    /// Thus <paramref name="A"/> must have the same number of
    /// columns as <paramref name="B"/> has rows.
    /// </para>
    /// </remarks>
    /// <returns>The product <i>A B</i>.</returns>
    /// <seealso cref="Product(DoubleComplexMatrix, DoubleComplexMatrix, ProductTransposeOption)" />.
    public static DoubleComplexMatrix Product( DoubleComplexMatrix A,
                                DoubleComplexMatrix B ) {
      // For A of size n by m and B of size m by p, the product C is n by p.
      DoubleComplexMatrix C = new DoubleComplexMatrix( A.Rows, B.Cols );
      Product( A, B, C, ProductTransposeOption.TransposeNone );
      return C;
    }

    /// <summary>
    /// Computes the product <i>A B</i> of two DoubleComplex matrices.
    /// </summary>
    /// <param name="A">The first matrix.</param>
    /// <param name="B">The second matrix.</param>
    /// <param name="C">The matrix to hold the result.</param>
    /// <remarks>
    /// <para>
    /// No transposes are done on <paramref name="A"/> or
    /// <paramref name="B"/>.
    /// Thus <paramref name="A"/> must have the same number of
    /// columns as <paramref name="B"/> has rows and corresponding
    /// dimensions for <paramref name="C"/>..
    /// </para>
    /// </remarks>
    /// <seealso cref="Product(DoubleComplexMatrix, DoubleComplexMatrix, ProductTransposeOption)" />.
    public static void Product( DoubleComplexMatrix A,
                                DoubleComplexMatrix B, DoubleComplexMatrix C ) {
      Product( A, B, C, ProductTransposeOption.TransposeNone );
    }

    /// <summary>
    /// Returns the product <i>A<sup>T</sup> B</i> of two DoubleComplex matrices.
    /// </summary>
    /// <param name="A">The first matrix.</param>
    /// <param name="B">The second matrix.</param>
    /// <remarks>
    /// <para>
    /// Note that since <paramref name="A"/> is transposed then
    /// <i>A<sup>T</sup></i> must have the same number of rows as
    /// <paramref name="B"/> has rows.
    /// </para>
    /// </remarks>
    /// <returns>The product <i>A<sup>T</sup> B</i>.</returns>
    /// <seealso cref="Product(DoubleComplexMatrix, DoubleComplexMatrix, ProductTransposeOption)" />.
    public static DoubleComplexMatrix TransposeProduct( DoubleComplexMatrix A,
                                DoubleComplexMatrix B ) {
      // A^T B has as many rows as A has columns and as many columns as B has columns.
      DoubleComplexMatrix C = new DoubleComplexMatrix( A.Cols, B.Cols );
      Product( A, B, C, ProductTransposeOption.TransposeFirst );
      return C;
    }

    /// <summary>
    /// Returns the product <i>A<sup>H</sup> B</i> of two DoubleComplex matrices.
    /// </summary>
    /// <param name="A">The first matrix.</param>
    /// <param name="B">The second matrix.</param>
    /// <remarks>
    /// <para>
    /// Note that since <paramref name="A"/> is conjugate-transposed then
    /// <i>A<sup>H</sup></i> must have the same number of rows as
    /// <paramref name="B"/> has rows.
    /// </para>
    /// </remarks>
    /// <returns>The product <i>A<sup>H</sup> B</i>.</returns>
    /// <seealso cref="Product(DoubleComplexMatrix, DoubleComplexMatrix, ProductTransposeOption)" />.
    public static DoubleComplexMatrix ConjTransposeProduct( DoubleComplexMatrix A,
                                DoubleComplexMatrix B ) {
      DoubleComplexMatrix C = new DoubleComplexMatrix( A.Cols, B.Cols );
      Product( A, B, C, ProductTransposeOption.ConjTransposeFirst );
      return C;
    }


    /// <summary>
    /// Computes the product <i>A<sup>T</sup> B</i> of two DoubleComplex matrices.
    /// </summary>
    /// <param name="A">The first matrix.</param>
    /// <param name="B">The second matrix.</param>
    /// <param name="C">The matrix to hold the result.</param>
    /// <remarks>
    /// <para>
    /// Note that since <paramref name="A"/> is transposed then
    /// <i>A<sup>T</sup></i> must have the same number of rows as
    /// <paramref name="B"/> has rows and matching dimensions with 
    /// <paramref name="C"/>.
    /// </para>
    /// </remarks>
    /// <seealso cref="Product(DoubleComplexMatrix, DoubleComplexMatrix, ProductTransposeOption)" />.
    public static void TransposeProduct( DoubleComplexMatrix A,
                                DoubleComplexMatrix B, DoubleComplexMatrix C ) {
      Product( A, B, C, ProductTransposeOption.TransposeFirst );
    }

    /// <summary>
    /// Computes the product <i>A<sup>H</sup> B</i> of two DoubleComplex matrices.
    /// </summary>
    /// <param name="A">The first matrix.</param>
    /// <param name="B">The second matrix.</param>
    /// <param name="C">The matrix to hold the result.</param>
    /// <remarks>
    /// <para>
    /// Note that since <paramref name="A"/> is conjugate-transposed then
    /// <i>A<sup>H</sup></i> must have the same number of rows as
    /// <paramref name="B"/> has rows and matching dimensions with
    /// <paramref name="C"/>.
    /// </para>
    /// </remarks>
    /// <seealso cref="Product(DoubleComplexMatrix, DoubleComplexMatrix, ProductTransposeOption)" />.
    public static void ConjTransposeProduct( DoubleComplexMatrix A,
                                DoubleComplexMatrix B, DoubleComplexMatrix C ) {
      Product( A, B, C, ProductTransposeOption.ConjTransposeFirst );
    }

    /// <summary>
    /// Returns the product of two DoubleComplex matrices with the option
    /// of transposing either or both matrices in the
    /// product. 
    /// </summary>
    /// <param name="A">The first matrix.</param>
    /// <param name="B">The second matrix.</param>
    /// <param name="transOpt">The transpose option.</param>
    /// <remarks>
    /// <para>
    /// The actual dimensions of <paramref name="A"/> and
    /// <paramref name="B"/> must follow these rules:
    /// <list type="table">
    /// <listheader>
    /// <term>transOpt</term>
    /// <term>A<sup>DD</sup></term><term>B<sup>DD</sup></term>
    /// </listheader>
    /// <item>
    /// <description>TransposeBoth</description>
    /// <description>n x m</description><description>p x n</description>
    /// </item>
    /// <item>
    /// <description>TransposeFirst</description>
    /// <description>m x n</description><description>m x p</description>
    /// </item>
    /// <item>
    /// <description>TransposeSecond</description>
    /// <description>n x m</description><description>p x m</description>
    /// </item>
    /// <item>
    /// <description>TransposeNone</description>
    /// <description>n x m</description><description>m x p</description>
    /// </item>
    /// </list>
    /// where A<sup>DD</sup> indicates the dimensions of <paramref name="A"/> 
    /// before any transposition.
    /// </para>
    /// </remarks>
    /// <returns>
    /// A new <see cref="DoubleComplexMatrix"/> containing the product of 
    /// <paramref name="A"/> and <paramref name="B"/> according to the 
    /// specified transpose options.
    /// </returns>
    /// 
    public static DoubleComplexMatrix Product( DoubleComplexMatrix A,
      DoubleComplexMatrix B, ProductTransposeOption transOpt ) {

      // Conjugation does not change a matrix's shape, so each conjugate-transpose option allocates
      // the same size as its plain-transpose counterpart.
      DoubleComplexMatrix C = null;
      switch ( transOpt ) {
        case ProductTransposeOption.TransposeBoth:
        case ProductTransposeOption.ConjTransposeBoth:
          C = new DoubleComplexMatrix( A.Cols, B.Rows );
          break;
        case ProductTransposeOption.TransposeFirst:
        case ProductTransposeOption.ConjTransposeFirst:
          C = new DoubleComplexMatrix( A.Cols, B.Cols );
          break;
        case ProductTransposeOption.TransposeSecond:
        case ProductTransposeOption.ConjTransposeSecond:
          C = new DoubleComplexMatrix( A.Rows, B.Rows );
          break;
        // Any value not listed above, including TransposeNone, is sized as a plain A B product.
        default: // no transpose option specified
          C = new DoubleComplexMatrix( A.Rows, B.Cols );
          break;
      }

      Product( A, B, C, transOpt );

      return C;
    }

    /// <summary>
    /// Computes the product of two DoubleComplex matrices with the option
    /// of transposing either or both matrices in the
    /// product.
    /// </summary>
    /// <param name="A">The first matrix.</param>
    /// <param name="B">The second matrix.</param>
    /// <param name="C">The matrix to hold the product.</param>
    /// <param name="transOpt">The transpose option.</param>
    /// <remarks>
    /// <para>
    /// The actual dimensions of <paramref name="A"/> and
    /// <paramref name="B"/> must follow these rules:
    /// <list type="table">
    /// <listheader>
    /// <term>transOpt</term>
    /// <term>A<sup>DD</sup></term><term>B<sup>DD</sup></term>
    /// <term>C<sup>DD</sup></term>
    /// </listheader>
    /// <item>
    /// <description>TransposeBoth</description>
    /// <description>n x m</description><description>p x n</description>
    /// <description>m x p</description>
    /// </item>
    /// <item>
    /// <description>TransposeFirst</description>
    /// <description>m x n</description><description>m x p</description>
    /// <description>n x p</description>
    /// </item>
    /// <item>
    /// <description>TransposeSecond</description>
    /// <description>n x m</description><description>p x m</description>
    /// <description>n x p</description>
    /// </item>
    /// <item>
    /// <description>TransposeNone</description>
    /// <description>n x m</description><description>m x p</description>
    /// <description>n x p</description>
    /// </item>
    /// </list>
    /// where A<sup>DD</sup> indicates the dimensions of <paramref name="A"/> 
    /// before any transposition.
    /// </para>
    /// </remarks>
    /// 
    public static void Product( DoubleComplexMatrix A,
      DoubleComplexMatrix B, DoubleComplexMatrix C,
      ProductTransposeOption transOpt ) {
      // check source and destination data for aliasing
      if ( ( A.DataBlock.Data ).Equals( B.DataBlock.Data ) ) {
        // When A and B share one data array, for example in Product(M, M) or with views of one
        // matrix, B is replaced by a deep copy so the kernel gets separate storage for its two
        // inputs.
        DoubleComplexMatrix tempMat = B.DeepenThisCopy();
        B = tempMat;
      }
      if ( ( C.DataBlock.Data ).Equals( A.DataBlock.Data ) ) {
        A = (DoubleComplexMatrix)A.Clone();
      }
      if ( ( C.DataBlock.Data ).Equals( B.DataBlock.Data ) ) {
        B = (DoubleComplexMatrix)B.Clone();
      }

      int aRows = A.Rows;
      int aCols = A.Cols;
      int bRows = B.Rows;
      int bCols = B.Cols;
      int cRows = C.Rows;
      int cCols = C.Cols;

      char transA, transB;
      int m, n, k;

      // The kernel takes the usual BLAS codes: 'N' for none, 'T' for transpose and 'C' for
      // conjugate transpose.
      switch ( transOpt ) {
        case ProductTransposeOption.TransposeBoth:
        case ProductTransposeOption.ConjTransposeBoth:
          if ( transOpt == ProductTransposeOption.TransposeBoth ) {
            transA = 'T';
            transB = 'T';
          } else {
            transA = 'C';
            transB = 'C';
          }

          // Each case checks the inner dimension first, then checks that C matches the rows and
          // columns of the transposed operands.
          if ( aRows != bCols ) {
            throw new MismatchedSizeException( NMathResources.ProductDimensionMismatch,
              aRows, bCols );
          }

          if ( cCols != bRows ) {
            throw new MismatchedSizeException( NMathResources.ProductDimensionMismatch,
              cCols, aCols );
          }

          if ( cRows != aCols ) {
            throw new MismatchedSizeException( NMathResources.ProductDimensionMismatch,
              cRows, bRows );
          }

          // C is m by n, and k is the shared inner dimension of the transposed operands.
          m = aCols; n = bRows; k = aRows;
          break;
        case ProductTransposeOption.TransposeFirst:
        case ProductTransposeOption.ConjTransposeFirst:
          transB = 'N';
          transA = ( transOpt == ProductTransposeOption.TransposeFirst ) ? 'T' :
          'C';

          if ( aRows != bRows ) {
            throw new MismatchedSizeException( NMathResources.ProductDimensionMismatch,
              aRows, bRows );
          }

          if ( aCols != cRows ) {
            throw new MismatchedSizeException( NMathResources.ProductDimensionMismatch,
              aCols, cRows );
          }

          if ( bCols != cCols ) {
            throw new MismatchedSizeException( NMathResources.ProductDimensionMismatch,
              aCols, bCols );
          }

          // With A^T or A^H first, the inner dimension is the row count shared by A and B.
          m = aCols; n = bCols; k = bRows;
          break;
        case ProductTransposeOption.TransposeSecond:
        case ProductTransposeOption.ConjTransposeSecond:
          transA = 'N';
          transB = ( transOpt == ProductTransposeOption.TransposeSecond ) ? 'T' :
          'C';

          if ( aCols != bCols ) {
            throw new MismatchedSizeException( NMathResources.ProductDimensionMismatch,
              aCols, bCols );
          }

          if ( aRows != cRows ) {
            throw new MismatchedSizeException( NMathResources.ProductDimensionMismatch,
              aRows, cRows );
          }

          if ( bRows != cCols ) {
            throw new MismatchedSizeException( NMathResources.ProductDimensionMismatch,
              bRows, cCols );
          }

          // With B^T or B^H second, the inner dimension is the column count shared by A and B.
          m = aRows; n = bRows; k = aCols;
          break;
        default:
          transA = transB = 'N';

          if ( aCols != bRows ) {
            throw new MismatchedSizeException( NMathResources.ProductDimensionMismatch,
              aRows, aCols, bRows, bCols );
          }

          if ( cRows != aRows ) {
            throw new MismatchedSizeException( NMathResources.ProductDimensionMismatch,
              aRows, aCols, cRows, cCols );
          }

          if ( cCols != bCols ) {
            throw new MismatchedSizeException( NMathResources.ProductDimensionMismatch,
              bRows, bCols, cRows, cCols );
          }

          // With no transposes, A is m by k, B is k by n and C is m by n.
          m = aRows; n = bCols; k = bRows;
          break;
      }

      // Both operands must be at or below MATRIX_MULT_CUTOFF elements to take the simple path. If
      // either one is larger, the general kernel is used.
      if ( aRows * aCols <= MATRIX_MULT_CUTOFF &&
        bRows * bCols <= MATRIX_MULT_CUTOFF ) {
        NMathKernel.Kernel.SimpleMatrixMultiply( A, B, C, transA, transB );
      } else {
        NMathKernel.Kernel.GeneralMatrixMultiply( transA, transB, m, n, k,
          A, B, C );
      }
    }

    /// <summary>
    /// Returns the vector of column means of the matrix.
    /// </summary>
    /// <param name="A">The matrix.</param>
    /// <returns>The vector of column means.</returns>
    public static DoubleComplexVector Mean( DoubleComplexMatrix A ) {
      // Zero rows would mean dividing by zero below, so empty matrices are rejected.
      if ( A.Rows <= 0 ) {
        throw new InvalidArgumentException( NMathResources.FuncEmptyMatrix );
      }
      int rows = A.Rows;
      DoubleComplexVector means = new DoubleComplexVector( A.Cols );

      for ( int i = 0; i < A.Cols; i++ ) {
        DoubleComplexVector sliceVector = A.Col( i );
        means[i] = NMathKernel.Kernel.Sum(
          rows, sliceVector.DataBlock, sliceVector.Stride );
        // The column sum is divided by the row count. For example, a column of 1, 2 and 3 sums to
        // 6 and gives a mean of 2.
        means[i] /= rows;
      }

      return means;
    }

    /// <summary>
    /// Returns the product of a DoubleComplex matrix and a DoubleComplex vector.
    /// </summary>
    /// <param name="A">The DoubleComplex matrix.</param>
    /// <param name="x">The DoubleComplex vector.</param>
    /// <returns>The matrix vector product.</returns>
    public static DoubleComplexVector Product( DoubleComplexMatrix A,
      DoubleComplexVector x ) {
      DoubleComplexVector y = new DoubleComplexVector( A.Rows );
      // y is freshly allocated here, so it is not cleared. The overload that writes into a
      // caller's vector passes true.
      MatrixVectorProduct( A, x, false, y );

      return y;
    }

    /// <summary>
    /// Computes the product of a DoubleComplex matrix and vector 
    /// and stores the values in an existing result vector.
    /// </summary>
    /// <param name="A">The DoubleComplex matrix.</param>
    /// <param name="x">The DoubleComplex vector.</param>
    /// <param name="result">The result vector.</param>
    public static void Product( DoubleComplexMatrix A, DoubleComplexVector x,
      DoubleComplexVector result ) {
      // The caller's vector may hold earlier values, so it is cleared before the product is formed
      // in it.
      MatrixVectorProduct( A, x, true, result );
    }

    //--------------------------
    // private/internal methods
    //--------------------------

    internal static void MatrixVectorProduct( DoubleComplexMatrix A, DoubleComplexVector x,
      bool clearResult, DoubleComplexVector y ) {
      // x must have one entry per column of A, and y one entry per row.
      if ( A.Cols != x.Length ) {
        throw new MismatchedSizeException( NMathResources.ProductDimensionMismatch,
          A.Cols, ( x == null ? 0 : x.Length ) );
      }

      if ( y.Length != A.Rows ) {
        throw new MismatchedSizeException( NMathResources.ProductDimensionMismatch,
          A.Rows, ( y == null ? 0 : y.Length ) );
      }

      if ( clearResult ) {
        DoubleComplexDataBlock dataBlock = y.DataBlock;

        // With unit stride the elements are contiguous, so Array.Clear zeroes y's own y.Length
        // elements; the block may hold more after them. A strided view shares its array with
        // elements it does not own, so it is zeroed through Scale instead.
        if ( y.Stride == 1 ) {
          Array.Clear( dataBlock.Data, dataBlock.Offset, y.Length );
        } else {
          y.Scale( 0.0 );
        }
      }


      // The kernel receives A's row and column strides and the strides of both vectors, so any of
      // them may be a view.
      NMathKernel.Kernel.Product( A.Rows, A.Cols,
        A.DataBlock, A.RowStride, A.ColStride,
        x.DataBlock, x.Stride, y.DataBlock, y.Stride );
    }

    /// <summary>
    /// Return the vector of column sums of a 
    /// DoubleComplex matrix.
    /// </summary>
    /// <param name="A">The matrix.</param>
    /// <returns>The vector of sums of the columns of <paramref name="A"/>.
    /// </returns>
    public static DoubleComplexVector Sum( DoubleComplexMatrix A ) {
      DoubleComplexVector sums = new DoubleComplexVector( A.Cols );

      for ( int i = 0; i < A.Cols; i++ )
        sums[i] = Sum( A.Col( i ) );

      return sums;
    }
    /// <summary>
    /// Returns the product <i>A<sup>T</sup> x</i> of a matrix transpose
    /// with a vector.
    /// </summary>
    /// <param name="A">The matrix.</param>
    /// <param name="x">The vector.</param>
    /// <returns>The product <i>A<sup>T</sup> x</i>.</returns>
    public static DoubleComplexVector TransposeProduct( DoubleComplexMatrix A, DoubleComplexVector x ) {
      // This forms a non-conjugated transpose of A first and then takes an ordinary matrix-vector
      // product.
      return Product( Transpose( A ), x );
    }

    /// <summary>
    /// Returns the product <i>A<sup>H</sup> x</i> of a matrix conjugate transpose
    /// with a vector.
    /// </summary>
    /// <param name="A">The matrix.</param>
    /// <param name="x">The vector.</param>
    /// <returns>The product <i>A<sup>H</sup> x</i>.</returns>
    public static DoubleComplexVector ConjTransposeProduct( DoubleComplexMatrix A, DoubleComplexVector x ) {
      if ( A.Rows != x.Length ) {
        throw new MismatchedSizeException( NMathResources.ProductDimensionMismatch,
          A.Cols, x.Length );
      }

      // A^H is Cols by Rows, so the result has one entry per column of A.
      DoubleComplexVector result = new DoubleComplexVector( A.Cols );

      NMathKernel.Kernel.ConjTransposeProduct( A.Rows, A.Cols,
        A.DataBlock, A.RowStride, A.ColStride,
        x.DataBlock, x.Stride, result.DataBlock, result.Stride );

      return result;
    }

    /// <summary>
    /// Returns a new matrix containing the elements of <paramref name="A"/> raised
    /// to the power <paramref name="x"/>.
    /// </summary>
    /// <param name="A">A <see cref="DoubleComplexMatrix"/>.</param>
    /// <param name="x">
    /// A <see cref="DoubleComplex"/> value to use as the exponent.
    /// </param>
    /// <returns>A new matrix containing the elements of <paramref name="A"/>
    /// raised to the power <paramref name="x"/>.</returns>
    public static DoubleComplexMatrix Pow( DoubleComplexMatrix A, DoubleComplex x ) {
      return A.Apply( DoubleComplexPowFunc, x );
    }

    /// <summary>
    /// Returns a new matrix containing the elements of <paramref name="A"/> raised
    /// to the power <paramref name="x"/>.
    /// </summary>
    /// <param name="A">A <see cref="DoubleComplexMatrix"/>.</param>
    /// <param name="x">
    /// An integer value to use as the exponent.
    /// </param>
    /// <returns>A new matrix containing the elements of <paramref name="A"/>
    /// raised to the power <paramref name="x"/>.</returns>
    public static DoubleComplexMatrix Pow( DoubleComplexMatrix A, int x ) {
      // This is the integer-exponent overload. Exponents given as DoubleComplex go through
      // DoubleComplexPowFunc above.
      return A.Apply( DoubleComplexPow2Func, x );
    }

    /// <summary>
    /// Returns the solution, <i>x</i>, of <i>A x=b</i>, where <i>A</i> is a
    /// DoubleComplex matrix and <i>x</i> and <i>b</i> are DoubleComplex vectors.
    /// </summary>
    /// <param name="A">A nonsingular DoubleComplex matrix.</param>
    /// <param name="b">The right-hand-side vector.</param>
    /// <returns>The solution vector, <i>x</i>.</returns>
    /// <remarks>
    /// <para>
    /// This method does not compute an estimate of the condition number
    /// of the matrix as is done with the <see cref="DoubleComplexLUFact.Solve()"/>
    /// method of the <see cref="DoubleComplexLUFact"/> class.
    /// </para>
    /// </remarks>
    public static DoubleComplexVector Solve( DoubleComplexMatrix A, DoubleComplexVector b ) {
      DoubleComplexLUFact fact =
        new DoubleComplexLUFact( A, false );
      // A is factored on every call, and nothing is kept between calls.
      return fact.Solve( b );
    }

    /// <summary>
    /// Returns the solution, <i>X</i>, of the matrix equation <i>A X=B</i>, 
    /// where <i>A</i>, <i>X</i>, and <i>B</i> are DoubleComplex matrices.
    /// </summary>
    /// <param name="A">A nonsingular DoubleComplex Matrix.</param>
    /// <param name="B">The right hand side DoubleComplex matrix.</param>
    /// <returns>The solution DoubleComplex matrix, <i>X</i>.
    /// </returns>
    /// <remarks>
    /// <para>
    /// This method does not compute an estimate of the condition number
    /// of the matrix as is done with the <see cref="DoubleComplexLUFact.Solve()"/>
    /// method of the <see cref="DoubleComplexLUFact"/> class.
    /// </para>
    /// </remarks>
    public static DoubleComplexMatrix Solve( DoubleComplexMatrix A, DoubleComplexMatrix B ) {
      DoubleComplexLUFact fact =
        new DoubleComplexLUFact( A, false );
      return fact.Solve( B );
    }


    /// <summary>
    /// Returns the inverse of a DoubleComplex matrix.
    /// </summary>
    /// <param name="A">A nonsingular DoubleComplex matrix.</param>
    /// <returns>The inverse of the matrix <paramref name="A"/>.</returns>
    public static DoubleComplexMatrix Inverse( DoubleComplexMatrix A ) {
      DoubleComplexLUFact lu = new DoubleComplexLUFact( A, false );
      return lu.Inverse();
    }


    /// <summary>
    /// Computes the Moore-Penrose inverse of a DoubleComplex matrix.
    /// </summary>
    /// <param name="A">The matrix.</param>
    /// <param name="epsilon">
    /// Any singular value less than or equal to <paramref name="epsilon"/> is treated as
    /// zero.
    /// </param>
    /// <returns>The Moore-Penrose inverse of <paramref name="A"/>.</returns>
    public static DoubleComplexMatrix PseudoInverse( DoubleComplexMatrix A, double epsilon ) {
      DoubleComplexSVDecomp svd = new DoubleComplexSVDecomp( A );
      // The pseudo-inverse of a Rows by Cols matrix is Cols by Rows.
      DoubleComplexMatrix pseudoInvA = new DoubleComplexMatrix( A.Cols, A.Rows );

      ComputePseudoInverse( svd, pseudoInvA, epsilon );

      return pseudoInvA;
    }

    /// <summary>
    /// Computes the Moore-Penrose inverse of a DoubleComplex matrix.
    /// </summary>
    /// <param name="A">The matrix.</param>
    /// <returns>The Moore-Penrose inverse of <paramref name="A"/>.</returns>
    /// <remarks>
    /// <para>
    /// Any singular value less than or equal to 
    /// <c>machineEps*MAX(rows,cols)*MaxValue(singularValues)</c>
    /// is treated as zero.
    /// </para>
    /// </remarks>
    public static DoubleComplexMatrix PseudoInverse( DoubleComplexMatrix A ) {
      DoubleComplexSVDecomp svd = new DoubleComplexSVDecomp( A );
      DoubleComplexMatrix pseudoInvA = new DoubleComplexMatrix( A.Cols, A.Rows );

      ComputeDefaultPseudoInverse( svd, pseudoInvA );

      return pseudoInvA;
    }

    /// <summary>
    /// Computes the Moore-Penrose inverse of a DoubleComplex matrix.
    /// </summary>
    /// <param name="A">The matrix.</param>
    /// <param name="pseudoInverse">On exit, holds the Moore-Penrose inverse of
    /// <paramref name="A"/>.</param>
    /// <returns>The Moore-Penrose inverse of <paramref name="A"/>.  This is the same
    /// matrix as <paramref name="pseudoInverse"/> that is passed by reference.</returns>
    public static DoubleComplexMatrix PseudoInverse( DoubleComplexMatrix A,
      DoubleComplexMatrix pseudoInverse ) {

      DoubleComplexSVDecomp svd = new DoubleComplexSVDecomp( A );

      // The caller's matrix is filled in place and returned, so it must already be Cols by Rows of
      // A.
      ComputeDefaultPseudoInverse( svd, pseudoInverse );

      return pseudoInverse;
    }

    /// <summary>
    /// Computes the Moore-Penrose inverse of a DoubleComplex matrix.
    /// </summary>
    /// <param name="A">The matrix.</param>
    /// <param name="pseudoInverse">On exit, holds the Moore-Penrose inverse of
    /// <paramref name="A"/>.</param>
    /// <param name="epsilon">
    /// Any singular value less than or equal to <paramref name="epsilon"/> is treated as
    /// zero.
    /// </param>
    /// <returns>The Moore-Penrose inverse of <paramref name="A"/>.  This is the same
    /// matrix as <paramref name="pseudoInverse"/> that is passed by reference.</returns>
    public static DoubleComplexMatrix PseudoInverse( DoubleComplexMatrix A,
      DoubleComplexMatrix pseudoInverse, double epsilon ) {

      DoubleComplexSVDecomp svd = new DoubleComplexSVDecomp( A );

      ComputePseudoInverse( svd, pseudoInverse, epsilon );

      return pseudoInverse;
    }

    private static void ComputeDefaultPseudoInverse( DoubleComplexSVDecomp svd, DoubleComplexMatrix pseudoInvA ) {
      // For example, a 100 by 50 matrix whose largest singular value is 10 gets a tolerance of
      // machine epsilon times 100 times 10, which is 1000 epsilon.
      double epsilon = DoubleMachineEpsilon * Math.Max( svd.Rows, svd.Cols ) * MaxValue( svd.SingularValues );

      ComputePseudoInverse( svd, pseudoInvA, epsilon );
    }

    /// <summary>
    /// Builds V S^+ U^H from A = U S V^H, using the same steps as the FloatComplex version.
    /// </summary>
    private static void ComputePseudoInverse( DoubleComplexSVDecomp svd, DoubleComplexMatrix pseudoInverse, double epsilon ) {
      if ( pseudoInverse == null || (pseudoInverse.Rows != svd.Cols || pseudoInverse.Cols != svd.Rows) ) {
        throw new MismatchedSizeException( String.Format( NMathResources.ExpectedMxNMatrix,
          svd.Cols, svd.Rows, pseudoInverse == null ? NMathResources.Null : String.Format( NMathResources.ActualMxNMatrix, pseudoInverse.Rows, pseudoInverse.Cols ) ) );
      }

      DoubleComplex zero = new DoubleComplex( 0, 0 );

      DoubleComplexMatrix UT = svd.LeftVectors;
      for ( int i = 0; i < UT.Cols; i++ ) {
		double singVal = svd.SingularValue( i );
		// The comparison uses <= so that zero singular values are dropped even when epsilon is
		// zero, which means no division by zero can occur.
		if ( singVal <= epsilon ) {
			UT.Col( i ).Set( zero );
			continue;
		}
        double invSingVal = 1 / singVal;
        UT.Col( i ).Scale( invSingVal );
      }

      // V is multiplied by the conjugate transpose of the scaled U, which gives V S^+ U^H.
      Product( svd.RightVectors, UT, pseudoInverse, ProductTransposeOption.ConjTransposeSecond );
    }

    /// <summary>
    /// Returns the determinant of a square DoubleComplex matrix.
    /// </summary>
    /// <param name="A">The DoubleComplex matrix.</param>
    /// <returns>The calculated determinant.</returns>
    public static DoubleComplex Determinant( DoubleComplexMatrix A ) {
      if ( A.Rows != A.Cols ) {
        throw new MatrixNotSquareException( NMathResources.DeterminantMatrix,
                                            A.Rows, A.Cols );
      }

      // check if trivial case
      if ( A.Rows == 0 )
        return 0.0;
      else if ( A.Rows == 1 )
        return A[0, 0];
      else if ( A.Rows == 2 )
        return A[0, 0] * A[1, 1] - A[0, 1] * A[1, 0];

      // Matrices of order 3 and up take their determinant from an LU factorization.
      DoubleComplexLUFact lu = new DoubleComplexLUFact( A, false );
      return lu.Determinant();
    }

    /// <summary>
    /// Return the vector of column sums of squares of a elements of a 
    /// DoubleComplex matrix.
    /// </summary>
    /// <param name="A">The matrix.</param>
    /// <returns>
    /// The vector of sums of squares of the columns of <paramref name="A"/>.
    /// </returns>
    public static DoubleComplexVector SumOfSquares( DoubleComplexMatrix A ) {
      DoubleComplexVector sumsOfSquares = new DoubleComplexVector( A.Cols );

      for ( int i = 0; i < A.Cols; i++ ) {
        DoubleComplexVector sliceVector = A.Col( i );
        sumsOfSquares[i] =
          NMathKernel.Kernel.SumOfSquares( sliceVector.Length,
          sliceVector.DataBlock, sliceVector.Stride );
      }

      return sumsOfSquares;
    }

    /// <summary>
    /// Return the vector of unbiased column sample variances of a 
    /// DoubleComplex matrix.
    /// </summary>
    /// <param name="A">The matrix.</param>
    /// <returns>
    /// The vector of sample variances of the columns of <paramref name="A"/>.
    /// </returns>
    public static DoubleComplexVector Variance( DoubleComplexMatrix A ) {
      // Zero rows are rejected because an empty column has no sample variance.
      if ( A.Rows <= 0 ) {
        throw new InvalidArgumentException( NMathResources.FuncEmptyMatrix );
      }

      DoubleComplexVector varVector = new DoubleComplexVector( A.Cols );

      for ( int i = 0; i < A.Cols; i++ ) {
        DoubleComplexVector sliceVector = A.Col( i );
        varVector[i] =
          NMathKernel.Kernel.Variance( sliceVector.Length,
          sliceVector.DataBlock, sliceVector.Stride );
      }

      return varVector;
    }

    /// <summary>
    /// Computes the condition number of a DoubleComplex matrix in the specified norm.
    /// </summary>
    /// <param name="A">The DoubleComplex matrix.</param>
    /// <param name="norm">The type of norm to use in computing the condition 
    /// number.
    /// </param>
    /// <returns>The calculated condition number.</returns> 
    /// <remarks>
    /// <para>
    /// Note:  This method gives an exact answer using the specified norm.  This
    /// method can be very CPU intensive.  Other methods only <i>estimate</i> 
    /// the condition number in the 1-norm which is much faster.
    /// </para>
    /// </remarks>
    /// <seealso cref="EstimateConditionNumber(DoubleComplexMatrix, NormType)"/>
    public static double ConditionNumber( DoubleComplexMatrix A, NormType norm ) {
      // Passing false asks for the exact condition number, which costs more than the estimate
      // below.
      DoubleComplexLUFact lu = new DoubleComplexLUFact( A, true );
      return lu.ConditionNumber( norm, false );
    }

    /// <summary>
    /// Returns an estimate of the condition number of a DoubleComplex matrix 
    /// based on an efficient estimate of the 1-norm
    /// of the inverse.
    /// </summary>
    /// <param name="A">The DoubleComplex matrix.</param>
    /// <param name="norm">The type of norm to use in estimating the condition 
    /// number.  NormType types can only be OneNorm or InfinityNorm.
    /// </param>
    /// <returns>The calculated condition number.</returns> 
    public static double EstimateConditionNumber( DoubleComplexMatrix A, NormType norm ) {
      DoubleComplexLUFact lu = new DoubleComplexLUFact( A, true );
      // Passing true asks for the estimate. Per the documentation, only OneNorm or InfinityNorm
      // apply here.
      return lu.ConditionNumber( norm, true );
    }
  }
}
