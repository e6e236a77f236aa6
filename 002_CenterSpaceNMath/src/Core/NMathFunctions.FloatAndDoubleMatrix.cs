using System;
using CenterSpace.NMath.Matrix;

namespace CenterSpace.NMath.Core
{
  public partial class NMathFunctions
  {
    #region Public static methods

    /// <summary>
    /// Computes the standard product C = A&#215;B of the matrices A and B.
    /// </summary>
    /// <remarks>
    /// The matrix C is typically passed by reference to get the return
    /// value, but it can be omitted if you are calling the function as
    /// <c>C = A * B</c>  or <c>C *= B</c>.  (All three-matrix products
    /// of the form <c>C = A + (B * B)</c>, which are commonly used in
    /// programming, are automatically evaluated with temporary
    /// variables, so the programmer does not have to worry
    /// about tricky pitfalls such as aliasing. Versions of Product
    /// with only two arguments return the result C as the value of the
    /// function.)
    /// <para>
    /// If transOpt is TransposeBoth, ConjTransposeBoth, TransposeFirst, or ConjTransposeFirst,
    /// C may <b>NOT</b> alias with A, since C must be (A.Cols x B.Cols) and B must be (A.Rows x B.Cols).
    /// If transOpt is TransposeBoth, ConjTransposeBoth, TransposeSecond, or ConjTransposeSecond,
    /// C may <b>NOT</b> alias with B, since C must be (A.Rows x B.Cols) and A must be (A.Rows x B.Rows).
    /// Other restrictions apply when transOpt == TransposeNone, described below.
    /// </para>
    /// <para>
    /// If neither matrix is transposed, then A and B must have
    /// compatible sizes, that is, A.Length == B.Rows, or A.Rows == B.Cols.
    /// In addition, C.Rows == A.Rows, and
    /// C.Cols == B.Cols, and the return value will be an Rows x matrix.   C may not
    /// alias with B; that is, <c>C != B</c>. In fact, for the <b>Strided </b>core only,
    /// C must point to a different memory location than A does,
    /// because C is cleared before the product is computed, so
    /// A = A*B would clear A before the product was computed. Thus, for
    /// some libraries, C can alias with A, but for across libraries
    /// all aliasing cases should be avoided. </para>
    /// </remarks>
    /// <param name="A">The first Rows x matrix.</param>
    /// <param name="B">The second Length x matrix.</param>
    public static void Product(FloatMatrix A, FloatMatrix B, FloatMatrix C, ProductTransposeOption transOpt)
    {
      bool aliased = ReferenceEquals(A.DataBlock.Data, B.DataBlock.Data);
      if (aliased)
      {
        FloatMatrix tmpT = B.DeepenThisCopy();
      }
      if (ReferenceEquals(C.DataBlock.Data, A.DataBlock.Data))
      {
        A = (FloatMatrix)A.Clone();
      }
      if (ReferenceEquals(C.DataBlock.Data, B.DataBlock.Data))
      {
        B = (FloatMatrix)B.Clone();
      }

      char tA;
      char tB;
      int k;
      int m;
      int n;
      // Each case picks the kernel transpose flags: 'N' for none, 'T' for transpose and 'C' for
      // conjugate transpose. It also checks C's shape, so a size mismatch throws before any kernel
      // call writes into C.
      switch (transOpt)
      {
        // The plain and conjugate "Both" options share one set of size checks; only the flag
        // letter differs.
        case ProductTransposeOption.TransposeBoth:
        case ProductTransposeOption.ConjTransposeBoth:
          if (transOpt == ProductTransposeOption.TransposeBoth)
          {
            tA = 'T';
            tB = 'T';
          }
          else
          {
            tA = 'C';
            tB = 'C';
          }
          if (A.Rows != B.Cols)
            throw new MismatchedSizeException(
              "Product(_A_.Rows, _,x) vs. (_x_, B.Cols)",
              A.Rows, B.Cols);
          if (C.Cols != B.Rows)
            throw new MismatchedSizeException(
              "Product(_,x) vs.(_x_, B.Cols)",
              C.Cols, A.Cols);
          if (C.Rows != A.Cols)
            throw new MismatchedSizeException(
              "Product(_,_,C.Cols) vs.(A.Rows, _,x)",
              C.Rows, B.Rows);
          k = A.Cols;
          m = B.Rows;
          n = A.Rows;
          break;

        // For A'*B, A and B must have the same row count and C must be A.Cols x B.Cols. Example: A
        // 4x2 and B 4x3 give C 2x3.
        case ProductTransposeOption.TransposeFirst:
        case ProductTransposeOption.ConjTransposeFirst:
          tB = 'N';
          tA = transOpt == ProductTransposeOption.TransposeFirst ? 'T' : 'C';
          if (A.Rows != B.Rows)
            throw new MismatchedSizeException(
              "Product(A.Rows,x,x) vs.(x,B.Rows,x)",
              A.Rows, B.Rows);
          if (A.Cols != C.Rows)
            throw new MismatchedSizeException(
              "Product(A.,x) vs.(x,C.Rows,C.Rows)",
              A.Cols, C.Rows);
          if (B.Cols != C.Cols)
            throw new MismatchedSizeException(
              "Product(A.,B.Cols,C.Cols) vs.(A.,B.Cols,x)",
              A.Cols, B.Cols);
          k = A.Cols;
          m = B.Cols;
          n = B.Rows;
          break;

        // For A*B', A and B must have the same column count and C must be A.Rows x B.Rows.
        // Example: A 2x4 and B 3x4 give C 2x3.
        case ProductTransposeOption.TransposeSecond:
        case ProductTransposeOption.ConjTransposeSecond:
          tA = 'N';
          tB = transOpt == ProductTransposeOption.TransposeSecond ? 'T' : 'C';
          if (A.Cols != B.Cols)
            throw new MismatchedSizeException(
              "Product(x,A.Cols,x) vs.(x,B.Cols,x)",
              A.Cols, B.Cols);
          if (A.Rows != C.Rows)
            throw new MismatchedSizeException(
              "Product(A.Rows,x,x) vs.(x,C.Rows,x)",
              A.Rows, C.Rows);
          if (B.Rows != C.Cols)
            throw new MismatchedSizeException(
              "Product(x,B.Rows,x) vs. (x,x,C.Cols)",
              B.Rows, C.Cols);
          k = A.Rows;
          m = B.Rows;
          n = A.Cols;
          break;

        // Any other option is the plain product. A.Cols must equal B.Rows, and C must be A.Rows x
        // B.Cols. Example: A 2x3 times B 3x4 gives C 2x4.
        default:
          tA = 'N';
          tB = 'N';
          if (A.Cols != B.Rows)
            throw new MismatchedSizeException(
              "Product(x,A.Cols,x) vs.(x,B.Rows,x)",
              A.Rows, A.Cols, B.Rows, B.Cols);
          if (C.Rows != A.Rows)
            throw new MismatchedSizeException(
              "Product(x,x,C.Rows,x) vs. (A.Rows,x,x,x)",
              A.Rows, A.Cols, C.Rows, C.Cols);
          if (C.Cols != B.Cols)
            throw new MismatchedSizeException(
              "Product(x,x,x,C.Cols) vs. (x,B.Cols,x,x)",
              B.Rows, B.Cols, C.Rows, C.Cols);
          k = A.Rows;
          m = B.Cols;
          n = B.Rows;
          break;
      } // switch(transOpt)

      // Only products where both operands have at most MATRIX_MULT_CUTOFF elements go to
      // SimpleMatrixMultiply. If one operand is large, the call takes the general routine, which
      // also needs k, m and n.
      if (A.Rows * A.Cols <= MATRIX_MULT_CUTOFF &&
          B.Rows * B.Cols <= MATRIX_MULT_CUTOFF)
      {
        NMathKernel.Kernel.SimpleMatrixMultiply(A, B, C, tA, tB);
        return;
      }

      NMathKernel.Kernel
        .GeneralMatrixMultiply(
          tA, tB, k, m, n, A, B, C
        );
      return;
    }

    /// <overloads>
    /// Performs a matrix-vector product.
    /// </overloads>
    /// <summary>
    /// Computes the standard product A&#183;x of the the matrix A and the vector x and
    /// return the resulting vector.
    /// </summary>
    public static FloatVector Product(FloatMatrix A, FloatVector x)
    {
      // The new vector is passed with clear set to false, so no zeroing pass is run on it.
      FloatVector result = new FloatVector(A.Rows);
      MultiplyMatrixVector(A, x, false, result);
      return result;
    }

    /// <summary>
    /// Computes the standard product A&#183;x of the the matrix A and the vector x and
    /// store the result in <c>result</c>.
    /// </summary>
    /// <remarks>
    /// result is typically passed by reference, but can be omitted in
    /// <c>C#</c> if you are calling a function as <c>r = A * B</c>,
    /// or as <c>r *= B</c> (all three-object products of the form <c>r
    /// += A* B</c> are automatically evaluated with temporary variables
    /// to avoid aliasing pitfalls), in general, <c>Product(A, x, r)</c>
    /// can be replaced with <c>b = A * x, followed by r.Copy(b).</c>
    /// This convenience comes with a slight performance penalty,
    /// because a new variable is allocated, and a Copy is done.  If you
    /// have a sizable loop doing many repeated products, it may be more
    /// efficient to call Product(A, x, r) and avoid the copying.
    /// </remarks>
    public static void Product(FloatMatrix A, FloatVector x, FloatVector result)
    {
      // clear is true because a caller's vector may still hold earlier values.
      MultiplyMatrixVector(A, x, true, result);
    }
    #endregion Public static methods

    #region Private/protected/internal static methods

    /// <summary>
    /// x must have A.Cols elements and result must have A.Rows. Example: a 3x4 A needs an x of
    /// length 4 and a result of length 3. When clear is true, result is zeroed before the kernel
    /// writes into it.
    /// </summary>
    internal static void MultiplyMatrixVector(FloatMatrix A, FloatVector x, bool clear, FloatVector result)
    {
      if (A.Cols != x.Length)
        throw new MismatchedSizeException(
          "MatrixVector Product",
          A.Cols,
          x == null ? 0 : x.Length);
      if (result.Length != A.Rows)
        throw new MismatchedSizeException(
          "MatrixVector Product",
          A.Rows,
          result == null ? 0 : result.Length);

      if (clear)
      {
        FloatDataBlock data = result.DataBlock;
        // With stride 1 the elements are contiguous, so Array.Clear zeroes the result's own
        // result.Length elements as one span, not the rest of the block. Any other stride leaves
        // gaps between elements, so only the vector's own elements are zeroed through Scale(0).
        if (result.Stride == 1)
        {
          // Clear the result.
          Array.Clear(data.Data, data.Offset, result.Length);
        }
        else
        {
          // rows are not compact, so scale the data.
          result.Scale(0);
        }
      }

      // Each operand is passed as its block plus strides, so row and column views of larger
      // matrices go to the kernel as they are.
      NMathKernel.Kernel
        .Product(
          A.Rows, A.Cols,
          A.DataBlock, A.RowStride, A.ColStride,
          x.DataBlock, x.Stride,
          result.DataBlock, result.Stride
        );
    }

    #endregion Private/protected/internal static methods

    // matrix NaN stats

    #region Public static methods

    ///<overloads> Computes the count of non-NaN values in each column of a matrix.</overloads>
    ///<summary>
    /// Computes the count of non-NaN values in each column of a matrix.
    ///</summary>
    ///<param name="A">The matrix</param>
    ///<returns>A vector of NaN counts.</returns>
    ///<remarks>If A has no rows an empty vector is returned.</remarks>
    public static FloatVector NaNCount(FloatMatrix A)
    {
      return A.ApplyColumns(FloatNaNCountFunc);
    }

    /// <overloads>
    /// Computes the sum of the non-NaN elements of a matrix.
    /// </overloads>
    /// <summary>
    /// Computes the sum of the non-NaN elements in each column of a matrix.
    /// </summary>
    /// <param name="A">The matrix.</param>
    /// <returns>A vector of the sums. Results are undefined if <paramref name="A"/> is the
    /// empty matrix.</returns>
    public static FloatVector NaNSum(FloatMatrix A)
    {
      // There is one entry per column. Each column is a strided view handed to the kernel with its
      // stride, and the kernel handles any NaN values.
      FloatVector result = new FloatVector(A.Cols);
      for (int i = 0; i < A.Cols; i++)
      {
        FloatVector v = A.Col(i);
        result[i] = NMathKernel.Kernel.NaNSum(v.Length, v.DataBlock, v.Stride);
      }
      return result;
    }

    /// <summary>
    /// Returns a copy of a matrix, throwing an exception if the matrix contains
    /// NaN or infinite values.
    /// </summary>
    /// <param name="A">The matrix.</param>
    /// <returns>The new matrix.</returns>
    public static FloatMatrix CopyOnlyReal(FloatMatrix A)
    {
      // The first NaN or infinity stops the copy with an exception naming its row and column, and
      // the partial result is dropped.
      FloatMatrix result = new FloatMatrix(A.Rows, A.Cols);

      for (int i = 0; i < A.Rows; i++)
      {
        for (int j = 0; j < A.Cols; j++)
        {
          // Elements are scanned row by row and NaN is tested before infinity, so the message
          // names the first bad element in row-major order.
          float val = A[i, j];
          if (Single.IsNaN(val))
            throw new InvalidArgumentException(
              String.Format("NaN at (i={0}, j={1}).", i, j));
          else if (Single.IsInfinity(val))
            throw new InvalidArgumentException(
              String.Format("Infinity at (i={0}, j={1}).", i, j));
          else
            result[i, j] = val;
        }
      }
      return result;
    }

    #endregion Public static methods

    #region Public static methods

    /// <overloads>
    /// Computes the sum of the elements of a matrix.
    /// </overloads>
    /// <summary>
    /// Computes the sum of the elements in each column of a matrix.
    /// </summary>
    /// <param name="A">The matrix.</param>
    /// <returns>A vector of the sums. Results NaN if <paramref name="A"/> is the
    /// empty matrix.</returns>
    public static FloatVector Sum(FloatMatrix A)
    {
      // There is one sum per column, so a matrix with no columns gives an empty vector.
      FloatVector result = new FloatVector(A.Cols);
      for (int i = 0; i < A.Cols; i++)
        result[i] = Sum(A.Col(i));
      return result;
    }

    /// <summary>
    /// Computes the product of the transpose of the matrix A and the vector x.
    /// </summary>
    public static FloatVector TransposeProduct(FloatMatrix A, FloatVector x)
    {
      // A is transposed before the product, so x must have A.Rows elements and the result has
      // A.Cols.
      return Product(NMathFunctions.Transpose(A), x);
    }

    /// <overloads>
    /// This function solves the equation <c>A*x = b</c> for <c>x</c>.
    /// </overloads>
    /// <summary>
    /// This function solves the equation <c>A*x = b</c> for <c>x</c>.
    /// </summary>
    /// <param name="A">A non-singular Rows x matrix that defines the
    /// system.  This parameter is typically passed by reference, but can
    /// be omitted if you are calling the function as
    /// <c>x = A.Solve(b)</c>.
    /// <note type="caution">Because the matrix A is overwritten with
    /// the LU decomposition, passing A by reference will overwrite
    /// the <c>A</c> parameter in the calling routine as well.
    /// </note>
    /// </param>
    /// <param name="b">The right-hand side of the equation, an Rows
    /// vector.</param>
    /// <remarks>If there is not a unique solution an Exception is thrown.  In
    /// particular if A has exactly
    /// the same number of equations as unknowns (it is square) it must be
    /// non-singular (det(A)!=0), and if there are more equations than unknowns
    /// (A is overdetermined), the system must be consistent for there to be
    /// a unique solution.</remarks>
    public static FloatVector Solve(FloatMatrix A, FloatVector b)
    {
      FloatLUFact f = new FloatLUFact(A, false);
      return f.Solve(b);
    }
    #endregion Public static methods

    #region Public static methods
    /// <overloads>
    /// Computes the sum of the squares of the non-NaN elements
    /// in each column of a matrix.
    /// </overloads>
    /// <summary>
    /// Computes the sum of the squares of the non-NaN elements
    /// in each column of a matrix.
    /// </summary>
    /// <param name="A">The matrix.</param>
    /// <returns>A vector of the sums. Results are undefined if <paramref name="A"/>
    /// is the empty matrix.</returns>
    public static FloatVector NaNSumOfSquares(FloatMatrix A)
    {
      FloatVector result = new FloatVector(A.Cols);
      // n is A.Rows, which equals the length of every column view.
      int n = A.Rows;
      for (int j = 0; j < A.Cols; j++)
      {
        FloatVector col_j = A.Col(j);
        result[j] = NMathKernel.Kernel.NaNSumOfSquares
          (
            n,
            col_j.DataBlock, col_j.Stride
          );
      }
      return result;
    }

    /// <summary>
    /// Computes the sum of the squares of the elements
    /// in each column of a matrix.
    /// </summary>
    /// <param name="A">The matrix.</param>
    /// <returns>A vector of the sums. Results NaN if <paramref name="A"/>
    /// is the empty matrix.</returns>
    public static FloatVector SumOfSquares(FloatMatrix A)
    {
      FloatVector result = new FloatVector(A.Cols);
      for (int j = 0; j < A.Cols; j++)
      {
        FloatVector col_j = A.Col(j);
        result[j] = NMathKernel.Kernel.SumOfSquares
          (
            col_j.Length,
            col_j.DataBlock, col_j.Stride
          );
      }
      return result;
    }

    #endregion Public static methods

    #region Public static methods

    /// <overloads> Computes the variance of the non-NaN elements in
    /// each column of a matrix. </overloads>
    /// <summary>
    /// Computes the variance of the non-NaN elements in each column of a matrix.
    /// </summary>
    /// <param name="A">The matrix. It must have at least one row.</param>
    /// <returns>A vector of the variances.</returns>
    public static FloatVector NaNVariance(FloatMatrix A)
    {
      // Zero rows are rejected before any column is read. A matrix with rows but no columns
      // returns an empty vector.
      if (A.Rows <= 0)
        throw new InvalidArgumentException
          ("Must have at least one row.");
      FloatVector result = new FloatVector(A.Cols);
      int n = A.Rows;
      for (int j = 0; j < A.Cols; j++)
      {
        FloatVector col_j = A.Col(j);
        result[j] = NMathKernel.Kernel.NaNVariance
          (
            n,
            col_j.DataBlock, col_j.Stride
          );
      }
      return result;
    }

    /// <summary>
    /// Computes the variance of the elements in each column of a matrix.
    /// </summary>
    /// <param name="A">The matrix. It must have at least one row.</param>
    /// <returns>A vector of the variances.</returns>
    public static FloatVector Variance(FloatMatrix A)
    {
      // At least one row is required for the same reason as NaNVariance. Each column is passed
      // with its own length and stride.
      if (A.Rows <= 0)
        throw new InvalidArgumentException
          ("Must have at least one row.");
      FloatVector result = new FloatVector(A.Cols);
      for (int j = 0; j < A.Cols; j++)
      {
        FloatVector col_j = A.Col(j);
        result[j] = NMathKernel.Kernel.Variance
          (
            col_j.Length,
            col_j.DataBlock, col_j.Stride
          );
      }
      return result;
    }
    #endregion Public static methods

    #region Public static methods
    /// <summary>
    /// This function solves the equation <c>A*X = B</c> for a matrix <c>X</c>.
    /// </summary>
    /// <param name="A">A non-singular Rows x Length matrix that defines the
    /// system.<note type="caution">Because the matrix A is overwritten with
    /// the LU decomposition, passing A by reference will overwrite
    /// the <c>A</c> parameter in the calling routine as well.
    /// </note></param>
    /// <param name="B">The right-hand side of the equation, a Rows x
    /// matrix.</param>
    /// <remarks>If there is not a unique solution an Exception is thrown.  In particular if A has exactly
    /// the same number of equations as unknowns (it is square) it must be
    /// non-singular (det(A)!=0), and if there are more equations than unknowns
    /// (A is overdetermined), the system must be consistent for there to be
    /// a unique solution.</remarks>
    public static FloatMatrix Solve(FloatMatrix A, FloatMatrix B)
    {
      FloatLUFact f = new FloatLUFact(A, false);
      return f.Solve(B);
    }
    #endregion Public static methods

    #region Public static methods

    /// <summary>
    /// Computes the median of the non-NaN elements in each column of  matrix.
    /// </summary>
    /// <param name="A">The matrix. It must have at least one row.</param>
    /// <returns>A vector of the medians.</returns>
    public static FloatVector NaNMedian(FloatMatrix A)
    {
      if (A.Rows <= 0)
        throw new InvalidArgumentException
          ("Must have at least one row.");

      return A.ApplyColumns(FloatNaNMedianFunc);
    }

    /// <summary>
    /// Computes the median of the elements in each column of a matrix.
    /// </summary>
    /// <param name="A">The matrix. It must have at least one row.</param>
    /// <returns>A vector of the medians.</returns>
    public static FloatVector Median(FloatMatrix A)
    {
      if (A.Rows <= 0)
        throw new InvalidArgumentException
          ("Must have at least one row.");

      return A.ApplyColumns(FloatMedianFunc);
    }

    /// <summary>
    /// Computes the minimum value of each column of the matrix,
    /// ignoring NaN values
    /// </summary>
    /// <param name="A">The matrix.</param>
    /// <returns>A vector of minimum values.</returns>
    /// <remarks>
    /// A column of the matrix with all NaN values produces a 0.
    /// </remarks>
    public static FloatVector NaNMinValue(FloatMatrix A)
    {
      if (A.Rows <= 0)
        throw new InvalidArgumentException
          ("Must have at least one row.");

      return A.ApplyColumns(FloatNaNMinValueFunc);
    }

    /// <summary>
    /// Computes the minimum value of the column vectors of the matrix.
    /// </summary>
    /// <param name="A">The matrix</param>
    public static FloatVector MinValue(FloatMatrix A)
    {
      if (A.Rows <= 0)
        throw new InvalidArgumentException
          ("Must have at least one row.");

      return A.ApplyColumns(FloatMinValueFunc);
    }

    /// <summary>
    /// Computes the maximum value of each column of the matrix,
    /// ignoring NaN values
    /// </summary>
    /// <param name="A">The matrix.</param>
    /// <returns>A vector of maximum values.</returns>
    /// <remarks>
    /// A column of the matrix with all NaN values produces a 0.
    /// </remarks>
    public static FloatVector NaNMaxValue(FloatMatrix A)
    {
      if (A.Rows <= 0)
        throw new InvalidArgumentException
          ("Must have at least one row.");

      return A.ApplyColumns(FloatNaNMaxValueFunc);
    }

    /// <summary>
    /// Computes the maximum value of the column vectors of the matrix.
    /// </summary>
    /// <param name="A">The matrix</param>
    public static FloatVector MaxValue(FloatMatrix A)
    {
      if (A.Rows <= 0)
        throw new InvalidArgumentException
          ("Must have at least one row.");

      return A.ApplyColumns(FloatMaxValueFunc);
    }
    #endregion Public static methods

    #region Public static methods
    /// <summary>
    /// Computes the inverse of a matrix.
    /// </summary>
    /// <remarks>This function is an LAPACK wrapper. </remarks>
    public static FloatMatrix Inverse(FloatMatrix A)
    {
      FloatLUFact f = new FloatLUFact(A, false);
      return f.Inverse();
    }

    /// <summary>
    /// Computes the determinant of a matrix.
    /// </summary>
    /// <param name="A">The matrix.</param>
    /// <returns>The determinant.</returns>
    /// <remarks>
    /// Matrices up to 2 x 2 are computed directly; larger matrices
    /// use the LU factorization.
    /// </remarks>
    public static float Determinant(FloatMatrix A)
    {
      // A non-square matrix throws before any size-based shortcut is taken.
      if (A.Rows != A.Cols)
        throw new MatrixNotSquareException(
          "Determinant",
          A.Rows, A.Cols);

      // An empty 0x0 matrix returns 0.
      if (A.Rows == 0)
        return 0.0f;

      if (A.Rows == 1)
        return A[0, 0];

      // Uses the closed form ad - bc. Example: [[1,2],[3,4]] gives 1*4 - 2*3 = -2. Sizes 3 and up
      // go through the LU factorization.
      if (A.Rows == 2)
        return A[0, 0] * A[1, 1] - A[0, 1] * A[1, 0];

      FloatLUFact f = new FloatLUFact(A, false);
      return f.Determinant();
    }
    #endregion Public static methods

    #region Public static methods
    /// <overloads>
    /// This function computes the condition number of the matrix <b>A</b>
    /// with respect to the common vector norms.
    /// </overloads>
    /// <summary>
    /// This function computes the condition number of the matrix <b>A</b>
    /// with respect to the norm of a vector <b>x</b>, which is defined to
    /// be cond(<b>A</b>) = ||<b>A</b>||*||<b>A</b><sup>-1</sup>||, where
    /// the matrix norm is defined by ||<b>A</b>|| = max over all vectors
    /// <b>x</b> not equal to 0 of ||<b>A</b><b>x</b>||/||<b>x</b>||.
    /// </summary>
    /// <param name="A">The matrix for which the condition number is to
    /// be computed.<note type="caution">Because the matrix A is overwritten with
    /// the LU decomposition, passing A by reference will overwrite
    /// the <c>A</c> parameter in the calling routine as well.
    /// </note>
    /// </param>
    /// <param name="norm">A CenterSpace.NMath.Matrix.NormType type defining the vector norm used
    /// in the calculation of the matrix norm. Can be one of the following:
    /// OneNorm, InfinityNorm, TwoNorm.
    /// The default value is OneNorm.
    /// </param>
    /// <remarks>The condition number is a measure of stability of the solution of <b>Ax</b> = <b>b</b>.
    /// Solving the least squares problem <b>Ax</b> = <b>b</b> in the presence of round-off or
    /// truncation errors is affected by changes in <b>A</b> and <b>b</b>. The condition number
    /// indicates the extent to which inaccuracy introduced at the outset (changes in <b>A</b> and <b>b</b>)
    /// affect the error in the solution <b>x</b>.
    /// If the condition number is large, say O(10<sup>p</sup>),
    /// then an error of size O(10<sup>-k</sup>) in the elements of <b>A</b> or <b>b</b> may lead
    /// to an error of O(10<sup>p-k</sup>) in the elements of <b>x</b>. That is, one may lose p
    /// digits of accuracy in the solution. </remarks>
    public static float ConditionNumber(FloatMatrix A, NormType norm)
    {
      // ConditionNumber and EstimateConditionNumber differ only in the last argument to
      // LU.ConditionNumber, false here and true in the estimate. Both build the factorization with
      // true as the second argument, where Solve and Inverse pass false.
      FloatLUFact LU = new FloatLUFact(A, true);
      return LU.ConditionNumber(norm, false);
    }

    /// <overloads>
    /// This routine returns an estimate of the reciprocal of the 1-norm condition number
    /// of the <see cref="FloatLUFact">LU</see> factorization of a matrix.
    /// </overloads>
    /// <summary>
    /// This routine returns an estimate of the reciprocal of the 1-norm condition number
    /// of the <see cref="FloatLUFact">LU</see> factorization of a matrix.
    /// </summary>
    /// <param name="A">The matrix whose condition number is desired.<note type="caution">Because the matrix
    /// <c>A</c> is overwritten with the LU decomposition, passing
    /// <c>A</c> by reference will overwrite
    /// the <c>A</c> parameter in the calling routine as well.
    /// </note>
    /// </param>
    /// <param name="norm">The CenterSpace.NMath.Matrix.NormType type defining the vector norm used
    /// in the calculation of the matrix norm. Currently only OneNorm
    /// is used to compute the condition number estimate.
    /// The default value is OneNorm.
    /// </param>
    /// <remarks>This function returns
    /// the quantity 1/c, where c = ||LU||&#183;||U<sup>-1</sup>L<sup>-1</sup>||. Given an LU
    /// factorization of a matrix A, computed by <see cref="FloatLUFact"/>, the estimate is
    /// obtained by one step of inverse iteration for the smallest singular
    /// value of the matrix L<sup>-1</sup>U<sup>T</sup>.</remarks>
    public static float EstimateConditionNumber(FloatMatrix A, NormType norm)
    {
      FloatLUFact LU = new FloatLUFact(A, true);
      return LU.ConditionNumber(norm, true);
    }
    #endregion Public static methods

    #region Public static methods
    /// <overloads>
    /// Computes the matrix exponential.
    /// </overloads>
    /// <summary>
    /// Computes the matrix exponential of matrix.
    /// </summary>
    public static FloatMatrix Expm(FloatMatrix A, double delta)
    {
      if (A.Rows != A.Cols)
        throw new MatrixNotSquareException(
          "Expm", A.Rows, A.Cols);

      // j is the floor of log2 of the infinity norm plus 2, never below 0, and A is divided by 2^j
      // so the scaled matrix has infinity norm under 1/2. Example: norm 10 gives log2 of about
      // 3.32, so j = 5 and A2 = A/32 with norm 0.3125. A norm under 1/2 gives j = 0 and leaves A
      // unchanged. A zero matrix gives Log(0) = -infinity and a NaN norm gives NaN; both fail the
      // a + 2 > 0 test, so j is 0.
      double a = Math.Floor(Math.Log(A.InfinityNorm()) / Math.Log(2.0));
      int j = (a + 2 > 0 ? (int)a + 2 : 0);
      FloatMatrix A2 = A / (float)Math.Pow(2.0, j);
      double epsilon = delta;
      int q = 0;
      // The loop body runs at least once, so q is at least 1. q is the first order whose
      // ComputeSeriesCoefficient value falls below delta, and a smaller delta can only raise q.
      while (epsilon >= delta)
      {
        q++;
        epsilon = ComputeSeriesCoefficient(q);
      }
      FloatMatrix X = new FloatMatrix(A.Rows, A.Cols);
      DoubleVector Xdiag = X.Diagonal().Set(1.0f);
      FloatMatrix N = (FloatMatrix)X.Clone();
      FloatMatrix D = (FloatMatrix)X.Clone();

      float c = 1;
      int sgn = -1;
      for (int k = 1; k <= q; k++)
      {
        // This recurrence gives the diagonal Padé coefficients of order q. Example with q = 2: c1
        // = 1*2/(4*1) = 0.5 and c2 = 0.5*1/(3*2) = 1/12. c*(q-k+1) is a float, so the division is
        // done in floating point. Dividing the integer terms first would truncate.
        c = c * (q - k + 1) / ((2 * q - k + 1) * k);
        X = Product(A2, X);
        N += c * X;
        // sgn starts at -1 and flips each step, so D holds the same series as N taken at -A2. The
        // two share even terms and differ in the sign of odd ones.
        D += sgn * c * X;
        sgn = -sgn;
      }

      // F = D^-1*N approximates exp(A2). Squaring it j times undoes the scaling, because exp(A) =
      // exp(A/2^j)^(2^j). With j = 3 there are three squarings, which give the 8th power.
      FloatMatrix F = Solve(D, N);
      for (int k = 1; k <= j; k++)
        F = Product(F, F);

      return F;
    }

    /// <summary>
    /// Computes the matrix exponential of matrix.
    /// </summary>
    public static FloatMatrix Expm(FloatMatrix A)
    {
      // Expm uses a default series tolerance of 1e-8.
      return Expm(A, 1.0e-8);
    }
    #endregion Public static methods

    #region Public static methods
    /// <overloads>
    /// Computes the Trace of a matrix.
    /// </overloads>
    /// <summary>
    /// Computes the Trace of a matrix.
    /// </summary>
    /// <param name="A">The matrix.</param>
    /// <returns>The Trace.</returns>
    /// <remarks>The Trace is the sum of the elements on the diagonal
    /// of the matrix.</remarks>
    public static double Trace(DoubleMatrix A)
    {
      if (A.Rows != A.Cols)
        throw new InvalidArgumentException(
          String.Format(
            "Matrix must be square, it is instead" +
            "{0} x {1}.", A.Rows, A.Cols));
      return Sum(A.Diagonal());
    }

    /// <summary>
    /// Returns a copy of a matrix, throwing an exception if the matrix contains
    /// NaN or infinite values.
    /// </summary>
    /// <param name="A">The matrix.</param>
    /// <returns>The new matrix.</returns>
    public static DoubleMatrix CopyOnlyReal(DoubleMatrix A)
    {
      DoubleMatrix result = new DoubleMatrix(A.Rows, A.Cols);
      double val;
      // For compact storage the raw arrays are walked by flat index from the block offset, and the
      // error messages carry no position. Other storage goes element by element, and the message
      // names the row and column.
      if (A.IsCompactStride)
      {
        double[] data = A.DataBlock.Data;
        for (int i = 0; i < A.Rows * A.Cols; i++)
        {
          val = data[A.DataBlock.Offset + i];
          if (Double.IsNaN(val))
            throw new InvalidArgumentException("Matrix contains NaN.");
          if (Double.IsInfinity(val))
            throw new InvalidArgumentException("Matrix contains infinity.");
          result.DataBlock.Data[i] = val;
        }
      }
      else
      {
        for (int i = 0; i < A.Rows; i++)
        {
          for (int j = 0; j < A.Cols; j++)
          {
            val = A[i, j];
            if (Double.IsNaN(val))
              throw new InvalidArgumentException(
                String.Format("NaN at (i={0}, j={1}).", i, j));
            if (Double.IsInfinity(val))
              throw new InvalidArgumentException(
                String.Format("Infinity at (i={0}, j={1}).", i, j));
            result[i, j] = val;
          }
        }
      }
      return result;
    }
    #endregion Public static methods

    #region Public static methods

    /// <summary>
    /// Creates a matrix of uniformly distributed random numbers in the given range.
    /// </summary>
    public static DoubleMatrix DoubleRandomMatrix(int rows, int cols, double min, double max, int seed)
    {
      // The block holds rows*cols values in storage order. rows*cols is an int product, so it must
      // fit in an int.
      DoubleDataBlock data = new DoubleDataBlock(rows * cols);
      NMathKernel.Kernel.UniformRandomNumbers(seed, min, max, data.Data);
      return new DoubleMatrix(rows, cols, data);
    }

    /// <summary>
    /// Creates a matrix of normally distributed random numbers.
    /// </summary>
    public static DoubleMatrix DoubleNormalRandomMatrix(int rows, int cols, double mean, double standardDeviation, int seed)
    {
      DoubleDataBlock data = new DoubleDataBlock(rows * cols);
      NMathKernel.Kernel.NormalRandomNumbers(seed, mean, standardDeviation, data.Data);
      return new DoubleMatrix(rows, cols, data);
    }

    /// <summary>
    /// Creates a vector of uniformly distributed random numbers in the given range.
    /// </summary>
    public static DoubleVector DoubleRandomVector(int length, double min, double max, int seed)
    {
      DoubleDataBlock data = new DoubleDataBlock(length);
      NMathKernel.Kernel.UniformRandomNumbers(seed, min, max, data.Data);
      // The vector covers the whole block with stride 1.
      return new DoubleVector(data, length, 1);
    }

    /// <summary>
    /// Creates a vector of normally distributed random numbers.
    /// </summary>
    public static DoubleVector DoubleNormalRandomVector(int length, double mean, double standardDeviation, int seed)
    {
      DoubleDataBlock data = new DoubleDataBlock(length);
      NMathKernel.Kernel.NormalRandomNumbers(seed, mean, standardDeviation, data.Data);
      return new DoubleVector(data, length, 1);
    }

    /// <summary>
    /// Fills an array with uniformly distributed random numbers in the given range.
    /// </summary>
    public static void FillArrayWithRandomNumbers(int seed, double min, double max, double[] array)
    {
      NMathKernel.Kernel.UniformRandomNumbers(seed, min, max, array);
    }

    /// <summary>
    /// Fills an array with normally distributed random numbers.
    /// </summary>
    public static void FillArrayWithNormalRandomNumbers(int seed, double mean, double standardDeviation, double[] array)
    {
      NMathKernel.Kernel.NormalRandomNumbers(seed, mean, standardDeviation, array);
    }

    /// <summary>
    /// Fills an array with uniformly distributed random numbers in the given range,
    /// seeded from the current time.
    /// </summary>
    public static void FillArrayWithRandomNumbers(double min, double max, double[] array)
    {
      // DateTime.Now.Millisecond is 0 to 999, so there are only 1000 possible seeds. Calls that
      // land on the same millisecond value share a seed.
      NMathKernel.Kernel.UniformRandomNumbers(DateTime.Now.Millisecond, min, max, array);
    }

    /// <summary>
    /// Returns an array of uniformly distributed random numbers in the given range,
    /// seeded from the current time.
    /// </summary>
    public double[] ArrayOfRandomNumbers(int length, double min, double max)
    {
      double[] result = new double[length];
      NMathKernel.Kernel.UniformRandomNumbers(DateTime.Now.Millisecond, min, max, result);
      return result;
    }

    /// <summary>
    /// Returns an array of uniformly distributed random numbers in the given range.
    /// </summary>
    public double[] ArrayOfRandomNumbers(int length, double min, double max, int seed)
    {
      double[] result = new double[length];
      NMathKernel.Kernel.UniformRandomNumbers(seed, min, max, result);
      return result;
    }

    /// <overloads>
    /// Computes the sorting of rows of a matrix by column values.
    /// </overloads>
    /// <summary>
    /// Computes the sorting of rows of a matrix by column values.
    /// </summary>
    public static DoubleMatrix SortByColumn(DoubleMatrix A, int col)
    {
      int i;
      // Rows are ordered by the values in column col. Array.Sort is not stable, so rows with equal
      // keys may come out in any order.
      ColumnComparer c = new ColumnComparer(col);

      // Only the array of row vectors is sorted. The rows are then written into a new matrix, so A
      // keeps its own row order.
      DoubleVector[] rowValues = new DoubleVector[A.Rows];
      for (i = 0; i < A.Rows; ++i)
      {
        rowValues[i] = A.Row(i);
      }

      Array.Sort(rowValues, c);

      DoubleMatrix sortedA = new DoubleMatrix(A.Rows, A.Cols);
      for (i = 0; i < A.Rows; ++i)
      {
        sortedA.Row(i)[Slice.All] = rowValues[i];
      }

      return sortedA;
    }

    /// <overloads>
    /// Computes the absolute value of the elements of a matrix.
    /// </overloads>
    /// <summary>
    /// Computes the absolute value of the elements of a matrix.
    /// </summary>
    public static DoubleMatrix Abs(DoubleMatrix A)
    {
      return A.Apply(AbsFunc);
    }

    /// <overloads>
    /// Computes the inverse cosine of the elements of a matrix.
    /// </overloads>
    /// <summary>
    /// Computes the inverse cosine of the elements of a matrix.
    /// </summary>
    public static DoubleMatrix Acos(DoubleMatrix A)
    {
      return A.Apply(AcosFunc);
    }

    /// <overloads>
    /// Returns the phase angle of elements of the matrix. In C#,
    /// it just wraps the matrix object.
    /// </overloads>
    /// <summary>
    /// Returns the phase angle of elements of the matrix. In C#,
    /// it just wraps the matrix object.
    /// </summary>
    public static DoubleMatrix Arg(DoubleMatrix A)
    {
      return A;
    }

    /// <overloads>
    /// Computes the inverse sine of the elements of a matrix.
    /// </overloads>
    /// <summary>
    /// Computes the inverse sine of the elements of a matrix.
    /// </summary>
    public static DoubleMatrix Asin(DoubleMatrix A)
    {
      return A.Apply(AsinFunc);
    }

    /// <overloads>
    /// Computes the inverse tangent of the elements of a matrix.
    /// </overloads>
    /// <summary>
    /// Computes the inverse tangent of the elements of a matrix.
    /// </summary>
    /// <param name="A">The matrix.</param>
    /// <returns>The result.</returns>
    public static DoubleMatrix Atan(DoubleMatrix A)
    {
      return A.Apply(AtanFunc);
    }

    /// <overloads>
    /// Computes the ceiling of the elements of a matrix.
    /// </overloads>
    /// <summary>
    /// Computes the ceiling of the elements of a matrix.
    /// </summary>
    public static DoubleMatrix Ceil(DoubleMatrix A)
    {
      return A.Apply(CeilFunc);
    }

    /// <overloads>
    /// Returns the complex conjugate of matrix. In C#,
    /// it just wraps the matrix object.
    /// </overloads>
    /// <summary>
    /// Returns the complex conjugate of matrix. In C#,
    /// it just wraps the matrix object.
    /// </summary>
    public static DoubleMatrix Conj(DoubleMatrix A)
    {
      // This returns A itself, not a copy, so changes made through the result change A.
      return A;
    }

    /// <overloads>
    /// Computes the cosine of the elements of a matrix.
    /// </overloads>
    /// <summary>
    /// Computes the cosine of the elements of a matrix.
    /// </summary>
    public static DoubleMatrix Cos(DoubleMatrix A)
    {
      return A.Apply(CosFunc);
    }

    /// <overloads>
    /// Computes the hyperbolic cosine of the elements of a matrix.
    /// </overloads>
    /// <summary>
    /// Computes the hyperbolic cosine of the elements of a matrix.
    /// </summary>
    public static DoubleMatrix Cosh(DoubleMatrix A)
    {
      return A.Apply(CoshFunc);
    }

    /// <overloads>
    /// This function applies the "delta" operation to a vector. The
    /// function computes the differences between adjacent elements
    /// in each column of a matrix.
    /// </overloads>
    /// <summary>
    /// This function applies the "delta" operation to a vector. The
    /// function computes the differences between adjacent elements
    /// in each column of a matrix.
    /// </summary>
    /// <param name="A">The matrix to which the "delta" operator is to
    /// be applied.</param>
    /// <returns>The matrix of the differences.</returns>
    public static DoubleMatrix Delta(DoubleMatrix A)
    {
      // Working on a clone leaves A unchanged. Each column of the clone is replaced with the Delta
      // of that column.
      DoubleMatrix result = (DoubleMatrix)A.Clone();
      for (int j = 0; j < result.Cols; j++)
        result.Col(j)[Range.All] = NMathFunctions.Delta(result.Col(j));
      return result;
    }

    /// <overloads>
    /// Computes the exponential of the elements of a matrix.
    /// </overloads>
    /// <summary>
    /// Computes the exponential of the elements of a matrix.
    /// </summary>
    public static DoubleMatrix Exp(DoubleMatrix A)
    {
      return A.Apply(ExpFunc);
    }

    /// <overloads>
    /// Computes the floor of the elements of a matrix.
    /// </overloads>
    /// <summary>
    /// Computes the floor of the elements of a matrix.
    /// </summary>
    public static DoubleMatrix Floor(DoubleMatrix A)
    {
      return A.Apply(FloorFunc);
    }

    /// <overloads>
    /// Returns the imaginary parts of a matrix, which are all zero
    /// for a real matrix.
    /// </overloads>
    /// <summary>
    /// Returns the imaginary parts of a matrix, which are all zero
    /// for a real matrix.
    /// </summary>
    public static DoubleMatrix Imag(DoubleMatrix A)
    {
      DoubleMatrix result = new DoubleMatrix(A.Rows, A.Cols);
      return result;
    }

    /// <overloads>
    /// Computes the logarithm of the elements of a matrix.
    /// </overloads>
    /// <summary>
    /// Computes the logarithm of the elements of a matrix.
    /// </summary>
    public static DoubleMatrix Log(DoubleMatrix A)
    {
      return A.Apply(LogFunc);
    }

    /// <overloads>
    /// Computes the base 10 logarithm of the elements of a matrix.
    /// </overloads>
    /// <summary>
    /// Computes the base 10 logarithm of the elements of a matrix.
    /// </summary>
    public static DoubleMatrix Log10(DoubleMatrix A)
    {
      return A.Apply(Log10Func);
    }

    /// <overloads>
    /// Computes the Moore-Penrose matrix pseudo-inverse
    /// of a full-rank matrix.
    /// </overloads>
    /// <summary>
    /// Computes a matrix pseudo-inverse of a full-rank matrix using the singular
    /// value decomposition.
    /// </summary>
    /// <param name="A">The matrix.</param>
    /// <param name="epsilon">Singular values smaller than this are discarded.</param>
    /// <returns>An Cols x Rows matrix.</returns>
    /// <remarks>
    /// This routine computes the Moore-Penrose matrix inverse by
    /// computing the singular value decomposition, and discarding
    /// singular values which are sufficiently close to zero. See page
    /// 107 of Ward Cheney and David Kincaid's text "Numerical
    /// Mathematics and Computing" for an explanation.
    /// </remarks>
    public static DoubleMatrix PseudoInverse(DoubleMatrix A, double epsilon)
    {
      // The pseudo-inverse has the transposed shape. Example: a 5x3 matrix gives a 3x5 result.
      DoubleMatrix result
        = new DoubleMatrix(A.Cols, A.Rows);
      return PseudoInverse(A, result, epsilon);
    }

    /// <summary>
    /// Computes a matrix pseudo-inverse of a full-rank matrix using the singular
    /// value decomposition.
    /// </summary>
    /// <param name="A">The matrix.</param>
    /// <returns>An Cols x Rows matrix.</returns>
    /// <remarks>
    /// This routine computes the Moore-Penrose matrix inverse by
    /// computing the singular value decomposition, and discarding
    /// singular values which are sufficiently close to zero. See page
    /// 107 of Ward Cheney and David Kincaid's text "Numerical
    /// Mathematics and Computing" for an explanation.  This version
    /// of pseudo-inverse uses an epsilon which is a conservative estimate
    /// of an error bound: (2.2e-16)*Length*Length*A.LargestSingularValue().
    /// The user can specify a more specific epsilon in the other overload.
    /// </remarks>
    public static DoubleMatrix PseudoInverse(DoubleMatrix A)
    {
      DoubleMatrix result
        = new DoubleMatrix(A.Cols, A.Rows);
      return PseudoInverse(A, result);
    }

    /// <summary>
    /// Computes a matrix pseudo-inverse of a full-rank matrix using the singular
    /// value decomposition.
    /// </summary>
    /// <param name="A">The matrix on which to compute the matrix's pseudo-inverse.</param>
    /// <param name="pseudoInverse">The pseudo-inverse. This is typically passed by
    /// reference to get the return value, but it can be omitted if you are calling the function
    /// as
    /// <code language="VB.NET">
    /// inverse = NMathFunctions.PseudoInverse(A)
    /// </code>
    /// <code language="C#">
    /// inverse = A.PseudoInverse(A);
    /// </code>
    /// using the function which implicitly returns a new array as the return value.</param>
    /// <returns>The computed matrix.</returns>
    /// <remarks>
    /// PseudoInverse(DoubleMatrix) does not alias with parameter A, so following example produces unexpected results.
    /// <code language="VB.NET">
    /// NMathFunctions.PseudoInverse(A,A)
    /// </code>
    /// <code language="C#">
    /// A.PseudoInverse(A);
    /// </code>
    /// </remarks>
    public static DoubleMatrix PseudoInverse(DoubleMatrix A, DoubleMatrix pseudoInverse)
    {
      // The default SVD is tried first. If it fails, a second decomposition is made with
      // divide-and-conquer turned off. Only if that also fails does the call throw.
      DoubleSVDecomp svd = new DoubleSVDecomp(A);
      if (!svd.Fail)
      {
        // The cutoff scales with the larger dimension and the largest singular value. Example: a
        // 100x50 matrix whose largest singular value is 10 gets a cutoff of 1000 times
        // DoubleMachineEpsilon.
        double epsilon = DoubleMachineEpsilon * Math.Max(svd.Rows, svd.Cols) * MaxValue(svd.SingularValues);
        FillPseudoInverse(svd, pseudoInverse, epsilon);
      }
      else
      {
        DoubleSVDecompServer nasvec = new DoubleSVDecompServer();
        nasvec.UseDivideAndConquer = false;
        svd = nasvec.GetDecomp(A);
        if (!svd.Fail)
        {
          double epsilon = DoubleMachineEpsilon * Math.Max(svd.Rows, svd.Cols) * MaxValue(svd.SingularValues);
          FillPseudoInverse(svd, pseudoInverse, epsilon);
        }
        else
        {
          throw new NMathException("Algorithm failed to converge.");
        }
      }

      return pseudoInverse;
    }

    /// <summary>
    /// Computes a matrix pseudo-inverse of a full-rank matrix using the singular
    /// value decomposition.
    /// </summary>
    /// <param name="A">The matrix.</param>
    /// <param name="pseudoInverse">The pseudo-inverse.</param>
    /// <param name="epsilon">The smallest singular value.</param>
    /// <returns>The result.</returns>
    /// <remarks>
    /// This routine computes the Moore-Penrose matrix pseudo-inverse by
    /// computing the singular value decomposition, and discarding
    /// singular values which are sufficiently close to zero. See page
    /// 107 of Ward Cheney and David Kincaid's text "Numerical
    /// Mathematics and Computing" for an explanation.
    /// </remarks>
    public static DoubleMatrix PseudoInverse(DoubleMatrix A, DoubleMatrix pseudoInverse, double epsilon)
    {
      // This overload uses the same fallback as the one above, but the caller's epsilon is used as
      // given rather than derived from the singular values.
      DoubleSVDecomp svd = new DoubleSVDecomp(A);
      if (!svd.Fail)
      {
        FillPseudoInverse(svd, pseudoInverse, epsilon);
      }
      else
      {
        DoubleSVDecompServer nasvec = new DoubleSVDecompServer();
        nasvec.UseDivideAndConquer = false;
        svd = nasvec.GetDecomp(A);
        if (!svd.Fail)
        {
          FillPseudoInverse(svd, pseudoInverse, epsilon);
        }
        else
        {
          throw new NMathException("Algorithm failed to converge.");
        }
      }
      return pseudoInverse;
    }

    /// <summary>
    /// Computes a matrix pseudo-inverse of a full-rank matrix using
    /// the singular value decomposition.
    /// </summary>
    private static void FillPseudoInverse(DoubleSVDecomp svd, DoubleMatrix pseudoInverse, double epsilon)
    {
      // svd.Rows and svd.Cols describe A, so the destination must be Cols x Rows. A null or
      // wrongly sized destination throws before anything is written.
      int rows = svd.Rows;
      int cols = svd.Cols;

      // The destination matrix must be supplied with the right size.
      if (pseudoInverse == null || (pseudoInverse.Rows != cols || pseudoInverse.Cols != rows))
      {
        string exceptionString = String.Format("Destination is wrong size. Shoud be {0} rows by {1} cols. " +
                                               "Instead its {2}.", cols, rows,
                                               (pseudoInverse == null)
                                                 ? "nothing."
                                                 : String.Format("{0} by {1}", pseudoInverse.Rows,
                                                                 pseudoInverse.Cols));
        throw new MismatchedSizeException(exceptionString);
      }

      DoubleMatrix tmpU = svd.LeftVectors;
      for (int j = 0; j < tmpU.Cols; ++j)
      {
        double singularVal = svd.SingularValue(j);
        // A singular value below epsilon gets a factor of 0 instead of 1/value, so that direction
        // is dropped rather than hugely magnified. Example: a singular value of 4 gives a factor
        // of 0.25.
        DoubleVector u = tmpU.Col(j).Scale((singularVal < epsilon) ? 0.0 : 1 / singularVal);
      }
      // The result is RightVectors times the transpose of the scaled left vectors, that is
      // V*S+*U'. TransposeSecond makes the destination RightVectors.Rows x tmpU.Rows.
      Product(svd.RightVectors, tmpU, pseudoInverse, ProductTransposeOption.TransposeSecond);
    }

    /// <summary>
    /// Returns the real part of a matrix. In C#,
    /// it just returns the matrix object.
    /// </summary>
    public static DoubleMatrix Real(DoubleMatrix A)
    {
      // This returns A itself, not a copy, so changes made through the result change A.
      return A;
    }

    /// <overloads>
    /// Round each value in the array to a specified number of fractional digits, using Banker's Rounding
    /// to handle midpoint cases.
    /// </overloads>
    /// <summary>
    /// Round each value in the array to a specified number of fractional digits, using Banker's Rounding
    /// to handle midpoint cases.
    /// </summary>
    /// <param name="A">Array containing numbers to be rounded.</param>
    /// <param name="digits">Fractional decimal precision of the result</param>
    /// <returns>Array of values rounded to the specified number of fractional digits.</returns>
    public static DoubleMatrix Round(DoubleMatrix A, int digits)
    {
      return A.Apply(RoundFunc, digits);
    }

    /// <summary>
    /// Computes the sine of the elements of a matrix.
    /// </summary>
    public static DoubleMatrix Sin(DoubleMatrix A)
    {
      return A.Apply(SinFunc);
    }

    /// <summary>
    /// Computes the hyperbolic sine of the elements of a matrix.
    /// </summary>
    public static DoubleMatrix Sinh(DoubleMatrix A)
    {
      return A.Apply(SinhFunc);
    }

    /// <overloads>
    /// Computes the square root of the elements of a matrix.
    /// </overloads>
    /// <summary>
    /// Computes the square root of the elements of a matrix.
    /// </summary>
    public static DoubleMatrix Sqrt(DoubleMatrix A)
    {
      return A.Apply(SqrtFunc);
    }

    /// <summary>
    /// Computes the tangent of the elements of a matrix.
    /// </summary>
    public static DoubleMatrix Tan(DoubleMatrix A)
    {
      return A.Apply(TanFunc);
    }

    /// <summary>
    /// Computes the hyperbolic tangent of the elements of a matrix.
    /// </summary>
    public static DoubleMatrix Tanh(DoubleMatrix A)
    {
      return A.Apply(TanhFunc);
    }

    /// <overloads>
    /// Computes the value of the elements of a matrix raised to a specified power.
    /// </overloads>
    /// <summary>
    /// Computes the value of the elements of a matrix raised to a specified power.
    /// </summary>
    /// <param name="A">The Matrix.</param>
    /// <param name="x">The power.</param>
    /// <returns>The result.</returns>
    public static DoubleMatrix Pow(DoubleMatrix A, double x)
    {
      return A.Apply(PowFunc, x);
    }

    /// <summary>
    /// Takes the matrix-valued inverse tangent of the elements of <c>A</c> and <c>B</c>
    /// using the signs of the arguments to determine the quadrant of the result.
    /// </summary>
    public static DoubleMatrix Atan2(DoubleMatrix A, DoubleMatrix B)
    {
      return A.Apply(Atan2Func, B);
    }

    public static DoubleMatrix Transpose(DoubleMatrix A)
    {
      return A.Transpose();
    }

    /// <overloads>
    /// Computes the standard product C = A&#215;B of the matrices A and B.
    /// </overloads>
    /// <summary>
    /// Computes the standard product C = A&#215;B of the matrices N and B and
    /// return the resulting matrix.
    /// </summary>
    /// <param name="A">The first Rows x matrix.</param>
    /// <param name="B">The second Length x matrix.</param>
    public static DoubleMatrix Product(DoubleMatrix A, DoubleMatrix B)
    {
      // The plain product A*B is A.Rows x B.Cols.
      DoubleMatrix result = new DoubleMatrix(A.Rows, B.Cols);
      Product(A, B, result, ProductTransposeOption.TransposeNone);
      return result;
    }

    /// <summary>
    /// Computes the standard product C = A&#215;B of the matrices N and B and
    /// store the result in C.
    /// </summary>
    /// <param name="A">The first Rows x matrix.</param>
    /// <param name="B">The second Length x matrix.</param>
    /// <param name="C">The resulting Rows x Length matrix.</param>
    /// <remarks>
    /// C is typically passed by reference to get the return
    /// value, but it can be omitted if you are calling the function as
    /// <c>C = A * B</c>  or <c>C *= B</c> (all three-matrix products
    /// of the form <c>C = A + (B * B)</c>, which are commonly used in
    /// programming, are automatically evaluated with temporary
    /// variables, so the programmer does not have to worry
    /// about tricky pitfalls such as aliasing. Versions of Product
    /// with only two arguments return the result C as the value of the
    /// function.)<para>
    /// This version of the function uses transOpt=TransposeNone,
    /// so C may NOT alias with A, since C must be (Rows x B.Cols)
    /// and A must be (Rows x Length), and they would be the same size
    /// ONLY if A and B are square. C and B may alias. However for
    /// <b>Strided</b> core, C must point to a different memory
    /// location than A does, because C is cleared before the product is
    /// computed, so A = A*B would clear A before the product was
    /// computed.  Thus, for some libraries, C can alias with A, but for
    /// across libraries all aliasing cases should be avoided.
    /// </para>
    /// </remarks>
    public static void Product(DoubleMatrix A, DoubleMatrix B, DoubleMatrix C)
    {
      Product(A, B, C, ProductTransposeOption.TransposeNone);
    }

    /// <summary>
    /// Computes the standard product A'&#183;B of the matrices A' and B, where A' is
    /// the transpose of A.
    /// </summary>
    /// <param name="A">The first Rows x matrix.</param>
    /// <param name="B">The first Length x matrix.</param>
    public static DoubleMatrix TransposeProduct(DoubleMatrix A, DoubleMatrix B)
    {
      // A'*B is A.Cols x B.Cols, so A and B must have the same row count.
      DoubleMatrix result = new DoubleMatrix(A.Cols, B.Cols);
      Product(A, B, result, ProductTransposeOption.TransposeFirst);
      return result;
    }

    /// <summary>
    /// Computes the standard product A'&#183;B of the matrices A' and B, where A' is
    /// the transpose of A.
    /// </summary>
    /// <param name="A">The first Rows x matrix.</param>
    /// <param name="B">The first Length x matrix.</param>
    /// <param name="C">The resulting Rows x Length matrix.</param>
    public static void TransposeProduct(DoubleMatrix A, DoubleMatrix B, DoubleMatrix C)
    {
      Product(A, B, C, ProductTransposeOption.TransposeFirst);
    }


    /// <overloads>
    /// Computes the standard product A&#183;B' of the matrices A and B', where only first, only second,
    /// or neither may be transposed.
    /// </overloads>
    /// <summary>
    /// Computes the standard product A&#183;B' of the matrices A and B', where only first, only second,
    /// or neither may be transposed.
    /// </summary>
    /// <param name="A">The first Rows x matrix.</param>
    /// <param name="B">The first Length x matrix.</param>
    /// <param name="transOpt">
    /// A ProductTransposeOption indicting whether to use the first matrix transposed.
    /// </param>
    public static DoubleMatrix Product(DoubleMatrix A, DoubleMatrix B, ProductTransposeOption transOpt)
    {
      // The result's shape must match what the four-argument Product checks for each option. Both
      // gives A.Cols x B.Rows, First gives A.Cols x B.Cols, Second gives A.Rows x B.Rows, and None
      // gives A.Rows x B.Cols. Example: with TransposeFirst, A 3x2 and B 3x4 give a 2x4 result.
      DoubleMatrix result = null;
      switch (transOpt)
      {
        case ProductTransposeOption.TransposeBoth:
        case ProductTransposeOption.ConjTransposeBoth:
          result = new DoubleMatrix(A.Cols, B.Rows);
          break;
        case ProductTransposeOption.TransposeFirst:
        case ProductTransposeOption.ConjTransposeFirst:
          result = new DoubleMatrix(A.Cols, B.Cols);
          break;
        case ProductTransposeOption.TransposeSecond:
        case ProductTransposeOption.ConjTransposeSecond:
          result = new DoubleMatrix(A.Rows, B.Rows);
          break;
        default:
          result = new DoubleMatrix(A.Rows, B.Cols);
          break;
      } // switch(transOpt)
      Product(A, B, result, transOpt);
      return result;
    }

    #endregion Public static methods
  }
}
