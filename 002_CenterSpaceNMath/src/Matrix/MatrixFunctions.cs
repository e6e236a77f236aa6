/*
 * Sparse BLAS wrappers for matrices stored in compressed sparse row form, in single and double
 * precision, covering matrix-vector products, scaled addition, and matrix products with sparse or
 * dense results. Each method first checks operand sizes against the operation letter, where 'n'
 * uses A as is and 't' uses its transpose. Where it can, it handles empty operands without calling
 * the kernel. Otherwise it passes the CSR arrays (values, column indices, row index) to a
 * LevelTwoSparseBlasKernel routine. Addition runs its kernel twice, once to size the output and
 * once to fill it, while the product helpers forward a fixed operation letter to
 * MultiplyToSparseMatrix.
 */
namespace CenterSpace.NMath.Matrix
{
  using System;

  using O = CenterSpace.NMath.Core;

  public partial class MatrixFunctions : O.NMathFunctions
  {
    #region Matrix/vector functions

    #region Sparse matrix-vector multiplication

    /// <summary>
    /// Computes op(A)·x into a new vector: A·x of length A.Rows for 'n', or Aᵀ·x of length A.Cols
    /// for 't'. The letter is lower-cased only for the checks here; csrmv receives transA as given.
    /// </summary>
    internal static O.FloatVector  MultiplyVector<TMatrix> (TMatrix A, char transA, char [] descriptor, O.FloatVector x) where TMatrix : FloatCsrSparseMatrix
{
  char  op = char.ToLower (transA);

  if (op.Equals ('n'))
  {
    // For A·x each entry of x pairs with one column of A, so a 3×4 A needs an x of length 4.
    if (A.Cols != x.Length)
      throw new O.MismatchedSizeException (ErrorMessages.ResourceLookup.GetString (22185), A.Cols, x.Length);
  }

  // Any letter other than 'n' or 't' skips both size checks.
  if (op.Equals ('t'))
  {
    if (A.Rows != x.Length)
      throw new O.MismatchedSizeException (ErrorMessages.ResourceLookup.GetString (22383), A.Rows, x.Length);
  }

  // With no stored entries the product is all zeros, so a fresh vector is returned without calling
  // the kernel. Other letters fall through to the kernel call.
  if (A.Data.Values.Length == 0)
  {
    if ( op.Equals ('n') )
      return new O.FloatVector(A.Rows);
    if (op.Equals ('t') )
      return new O.FloatVector(A.Cols);
  }

  // A strided or offset vector is cloned before its raw array and offset are given to csrmv;
  // otherwise x's own storage is read directly.
  O.FloatVector  xContiguous = x.Stride != 1 || x.DataBlock.Offset != 0 ? (O.FloatVector)x.Clone() : x;
  float  alpha = 1f;
  // With alpha one and beta zero, csrmv computes plain op(A)·x, and whatever result held before is
  // not added in.
  float  beta = 0f;
  // Any letter other than 'n' sizes the result by A.Cols, as for the transpose.
  O.FloatVector   result = new O.FloatVector(op.Equals('n') ? A.Rows : A.Cols);

  O.NMathKernel.LevelTwoSparseBlasKernel.csrmv (transA, A.Rows, A.Cols, alpha, descriptor, A.Data.Values, A.Data.Columns.Indices, A.Data.RowIndex.Indices, xContiguous.DataBlock.Data, xContiguous.DataBlock.Offset, beta, result.DataBlock.Data);

  return result;
}


/// <summary>
/// Double-precision counterpart of the float overload above, with the same size checks,
/// empty-matrix shortcut and result sizing.
/// </summary>
internal static O.DoubleVector MultiplyVector<TMatrix> (TMatrix A, char transA, char [] descriptor, O.DoubleVector x) where TMatrix : DoubleCsrSparseMatrix
{
  char  op = char.ToLower (transA);

  if (op.Equals ('n'))
  {
    if (A.Cols != x.Length)
      throw new O.MismatchedSizeException (ErrorMessages.ResourceLookup.GetString (22185), A.Cols, x.Length);
  }

  if (op.Equals ('t'))
  {
    if (A.Rows != x.Length)
      throw new O.MismatchedSizeException (ErrorMessages.ResourceLookup.GetString (22383), A.Rows, x.Length);
  }

  if (A.Data.Values.Length == 0)
    if (op.Equals ('n') )
      return new O.DoubleVector(A.Rows);
    else if (op.Equals ('t') )
      return new O.DoubleVector(A.Cols);

  O.DoubleVector  xContiguous = x.Stride != 1 || x.DataBlock.Offset != 0 ? (O.DoubleVector)x.Clone() : x;
  double  alpha = 1.0;
  double  beta = 0.0;
  O.DoubleVector   result = new O.DoubleVector(op.Equals('n') ? A.Rows : A.Cols);

  O.NMathKernel.LevelTwoSparseBlasKernel.csrmv (transA, A.Rows, A.Cols, alpha, descriptor, A.Data.Values, A.Data.Columns.Indices, A.Data.RowIndex.Indices, xContiguous.DataBlock.Data, xContiguous.DataBlock.Offset, beta, result.DataBlock.Data);

  return result;
}


/// <summary>
/// Works like MultiplyVector but writes op(A)·x into the caller's y, whose length must be A.Rows
/// for 'n' or A.Cols for 't'.
/// </summary>
internal static void MultiplyVectorInto<TMatrix> (TMatrix A, char transA, char [] descriptor, O.DoubleVector x, O.DoubleVector y) where TMatrix : DoubleCsrSparseMatrix
{
  char  op = char.ToLower (transA);

  if (op.Equals ('n'))
  {
    if (A.Cols != x.Length)
      throw new O.MismatchedSizeException (ErrorMessages.ResourceLookup.GetString (22185), A.Cols, x.Length);
  }

  if (op.Equals ('t'))
  {
    if (A.Rows != x.Length)
      throw new O.MismatchedSizeException (ErrorMessages.ResourceLookup.GetString (22383), A.Rows, x.Length);
  }

  // y is checked after x, so when both lengths are wrong the x mismatch is the one reported.
  if (op.Equals ('n'))
  {
    if (y.Length != A.Rows)
      throw new O.MismatchedSizeException (ErrorMessages.ResourceLookup.GetString (22575));
  }

  if (op.Equals ('t'))
  {
    if (y.Length != A.Cols)
      throw new O.MismatchedSizeException (ErrorMessages.ResourceLookup.GetString (22575));
  }

  if (y.Stride != 1 || y.DataBlock.Offset != 0)
  {
    O.DoubleVector yCopy = y.DeepenThisCopy();
  }

  // An empty A zeroes the first y.Length elements of y's data array, and csrmv is still called
  // afterwards.
  if (A.Data.Values.Length == 0)
    Array.Clear (y.DataBlock.Data, 0, y.Length);

  O.DoubleVector  xContiguous = x.Stride != 1 || x.DataBlock.Offset != 0 ? (O.DoubleVector)x.Clone() : x;
  double  alpha = 1.0;
  double  beta = 0.0;

  // The kernel writes into y's data array from index zero. Because beta is zero, earlier contents
  // of y do not affect the result.
  O.NMathKernel.LevelTwoSparseBlasKernel.csrmv (transA, A.Rows, A.Cols,
                                   alpha, descriptor, A.Data.Values,
                                   A.Data.Columns.Indices,
                                   A.Data.RowIndex.Indices,
                                   xContiguous.DataBlock.Data, xContiguous.DataBlock.Offset, beta, y.DataBlock.Data);
}

#endregion

#region CSR matrix addition

/// <summary>
/// Returns op(A) + scale·B as a new CSR matrix. For 'n' both matrices must have the same shape; for
/// 't', B must have A's transposed shape and must hold stored entries.
/// </summary>
internal static TMatrix AddScaled<TMatrix> (TMatrix A, TMatrix
  B, float scale, char transA) where TMatrix : FloatCsrSparseMatrix, new()
{
  char  op = char.ToLower (transA);

  if (op.Equals ('n'))
  {
    if (A.Rows != B.Rows || A.Cols != B.Cols)
      throw new O.MismatchedSizeException (string.Format (ErrorMessages.ResourceLookup.GetString (22700), A.Rows, A.Cols, B.Rows, B.Cols));

    // When A is empty the sum is scale·B. B's data is cloned so B itself is left unchanged, and
    // then each stored value is scaled; for example, values {2, 4} with scale 0.5 become {1, 2}.
    if (A.Data.Values.Length == 0)
    {
      TMatrix  scaled = (TMatrix)(object)new FloatCsrSparseMatrix((CompressedSparseRow<float>)B.Data.Clone());

      // A scale of one needs no pass over the values.
      if (scale == 1.0)
        return scaled;

      for (int i = 0; i < scaled.Data.Values.Length; ++i)
        scaled.Data.Values[i] *= scale;

      return scaled;
    }

    // An empty B makes the sum a copy of A, whatever the scale.
    if (B.Data.Values.Length == 0)
      return (TMatrix)(object)new FloatCsrSparseMatrix((CompressedSparseRow<float>)A.Data.Clone());
  }

  if (op.Equals ('t'))
  {
    if (A.Cols != B.Rows || A.Rows != B.Cols)
      throw new O.MismatchedSizeException (string.Format (ErrorMessages.ResourceLookup.GetString (22854), A.Rows, A.Cols, B.Rows, B.Cols));

    if (B.Data.Values.Length == 0)
      throw new ArgumentException (string.Format (ErrorMessages.ResourceLookup.GetString (23028), A.Rows, A.Cols, B.Rows, B.Cols));
  }

  // With request 1, csradd fills only the output row index; values and columns stay null until the
  // number of nonzeros is known.
  int   request = 1;
  int   sort = 0;
  int   nzmax = 1;
  float[]   values = null;
  int[]   columns = null;
  int[]   rowIndex = new int [A.Rows + 1];
  CompressedSparseRow<float>  dataA = A.Data;
  CompressedSparseRow<float> dataB = B.Data;
  int  info = O.NMathKernel.LevelTwoSparseBlasKernel.csradd (transA, request, sort, A.Rows, A.Cols, dataA.Values, dataA.Columns.Indices, dataA.RowIndex.Indices, scale, dataB.Values, dataB.Columns.Indices, dataB.RowIndex.Indices, values, columns, rowIndex, nzmax);

  // A nonzero info from the kernel is raised as an NMathException carrying that code.
  if (info != 0)
    throw new O.NMathException (string.Format (ErrorMessages.ResourceLookup.GetString (23304), info));

  request = 2;
  // The row index holds one-based positions, so its last entry is the nonzero count plus one. For
  // example, a sum with 5 stored entries leaves 6 there, giving nzmax 5.
  nzmax = rowIndex [A.Rows] - 1;
  values = new float [nzmax];
  columns = new int [nzmax];
  // With request 2, csradd fills the freshly sized values and columns arrays using the row index
  // built in the first pass.
  info = O.NMathKernel.LevelTwoSparseBlasKernel.csradd (transA, request, sort, A.Rows, A.Cols, dataA.Values, dataA.Columns.Indices, dataA.RowIndex.Indices, scale, dataB.Values, dataB.Columns.Indices, dataB.RowIndex.Indices, values, columns, rowIndex, nzmax);

  if (info != 0)
    throw new O.NMathException (string.Format (ErrorMessages.ResourceLookup.GetString (23304), info));

  CompressedSparseRow<float> sumData = new CompressedSparseRow<float>(values, columns, rowIndex, A.Cols, true);

  // The result is built with the parameterless constructor and then given the summed data, which
  // is why TMatrix is constrained to new().
  TMatrix  result = new TMatrix();
  result.Data = sumData;

  return result;
}


/// <summary>
/// Double-precision counterpart of the float AddScaled, with the same shape checks, empty-operand
/// shortcuts and two-pass kernel calls.
/// </summary>
internal static TMatrix AddScaled<TMatrix> (TMatrix A, TMatrix
  B, double scale, char transA) where TMatrix : DoubleCsrSparseMatrix, new()
{
  char  op = char.ToLower (transA);

  if (op.Equals ('n'))
  {
    if (A.Rows != B.Rows || A.Cols != B.Cols)
      throw new O.MismatchedSizeException (string.Format (ErrorMessages.ResourceLookup.GetString (22700), A.Rows, A.Cols, B.Rows, B.Cols));

    if (A.Data.Values.Length == 0)
    {
      TMatrix  scaled = (TMatrix)(object)new DoubleCsrSparseMatrix((CompressedSparseRow<double>)B.Data.Clone());

      if (scale == 1.0)
        return scaled;

      for (int i = 0; i < scaled.Data.Values.Length; ++i)
        scaled.Data.Values[i] *= scale;

      return scaled;
    }

    if (B.Data.Values.Length == 0)
      return (TMatrix)(object)new DoubleCsrSparseMatrix((CompressedSparseRow<double>)A.Data.Clone());
  }

  if (op.Equals ('t'))
  {
    if (A.Cols != B.Rows || A.Rows != B.Cols)
      throw new O.MismatchedSizeException (string.Format (ErrorMessages.ResourceLookup.GetString (22854), A.Rows, A.Cols, B.Rows, B.Cols));

    if (B.Data.Values.Length == 0)
      throw new ArgumentException (string.Format (ErrorMessages.ResourceLookup.GetString (23028), A.Rows, A.Cols, B.Rows, B.Cols));
  }

  int   request = 1;
  int   sort = 0;
  int   nzmax = 1;
  double[]   values = null;
  int[]   columns = null;
  int[]   rowIndex = new int [A.Rows + 1];
  CompressedSparseRow<double>  dataA = A.Data;
  CompressedSparseRow<double> dataB = B.Data;
  int  info = O.NMathKernel.LevelTwoSparseBlasKernel.csradd (transA, request, sort, A.Rows, A.Cols, dataA.Values, dataA.Columns.Indices, dataA.RowIndex.Indices, scale, dataB.Values, dataB.Columns.Indices, dataB.RowIndex.Indices, values, columns, rowIndex, nzmax);

  if (info != 0)
    throw new O.NMathException (string.Format (ErrorMessages.ResourceLookup.GetString (23304), info));

  request = 2;
  nzmax = rowIndex [A.Rows] - 1;
  values = new double [nzmax];
  columns = new int [nzmax];
  info = O.NMathKernel.LevelTwoSparseBlasKernel.csradd (transA, request, sort, A.Rows, A.Cols, dataA.Values, dataA.Columns.Indices, dataA.RowIndex.Indices, scale, dataB.Values, dataB.Columns.Indices, dataB.RowIndex.Indices, values, columns, rowIndex, nzmax);

  if (info != 0)
    throw new O.NMathException (string.Format (ErrorMessages.ResourceLookup.GetString (23304), info));

  CompressedSparseRow<double> sumData = new CompressedSparseRow<double>(values, columns, rowIndex, A.Cols, true);

  TMatrix  result = new TMatrix();
  result.Data = sumData;

  return result;
}

#endregion

#region CSR matrix multiplication

/// <summary>
/// Returns the sparse product A·B by passing 'N' and the caller's sort value to
/// MultiplyToSparseMatrix.
/// </summary>
internal static FloatCsrSparseMatrix  MultiplyMatrices (FloatCsrSparseMatrix A, FloatCsrSparseMatrix B, int sort)
{
  return MatrixFunctions.MultiplyToSparseMatrix (A, B, 'N', sort);
}


/// <summary>
/// Double-precision form of the overload above.
/// </summary>
internal static DoubleCsrSparseMatrix MultiplyMatrices (DoubleCsrSparseMatrix A, DoubleCsrSparseMatrix B, int sort)
{
  return MatrixFunctions.MultiplyToSparseMatrix (A, B, 'N', sort);
}


/// <summary>
/// Same as MultiplyMatrices except that it passes 'T', so A is used transposed.
/// </summary>
internal static FloatCsrSparseMatrix MultiplyTransposedMatrices (FloatCsrSparseMatrix A, FloatCsrSparseMatrix B, int sort)
{
  return MatrixFunctions.MultiplyToSparseMatrix (A, B, 'T', sort);
}


internal static DoubleCsrSparseMatrix MultiplyTransposedMatrices (DoubleCsrSparseMatrix A, DoubleCsrSparseMatrix B, int sort)
{
  return MatrixFunctions.MultiplyToSparseMatrix (A, B, 'T', sort);
}

#endregion

#region Sparse matrix-matrix multiplication; C <- op(A) * B

/// <summary>
/// Multiplies op(A) by B into a new dense matrix with B.Cols columns, and with A.Rows rows for 'n'
/// or A.Cols rows for any other letter. For example, a 3×4 A taken transposed times a 3×2 B gives a
/// 4×2 result.
/// </summary>
internal static O.FloatMatrix MultiplyToDenseMatrix (FloatCsrSparseMatrix A, FloatCsrSparseMatrix B, char transA)
{
  O.FloatMatrix  result = null;

  if (char.ToLower (transA).Equals ('n'))
    result = new O.FloatMatrix(A.Rows, B.Cols);
  else
    result = new O.FloatMatrix(A.Cols, B.Cols);

  // result.Rows is passed to csrmultd as the dense output's leading dimension, and the kernel
  // writes directly into result's data array.
  O.NMathKernel.LevelTwoSparseBlasKernel.csrmultd (transA, A.Rows, A.Cols, B.Cols, A.Data.Values, A.Data.Columns.Indices, A.Data.RowIndex.Indices, B.Data.Values, B.Data.Columns.Indices, B.Data.RowIndex.Indices, result.DataBlock.Data, result.Rows);

  return result;
}


/// <summary>
/// Double-precision counterpart of the float overload above, with the same result sizing and kernel
/// call.
/// </summary>
internal static O.DoubleMatrix MultiplyToDenseMatrix (DoubleCsrSparseMatrix A, DoubleCsrSparseMatrix B, char transA)
{
  O.DoubleMatrix  result = null;

  if (char.ToLower (transA).Equals ('n'))
    result = new O.DoubleMatrix(A.Rows, B.Cols);
  else
    result = new O.DoubleMatrix(A.Cols, B.Cols);

  O.NMathKernel.LevelTwoSparseBlasKernel.csrmultd(transA, A.Rows, A.Cols, B.Cols, A.Data.Values, A.Data.Columns.Indices, A.Data.RowIndex.Indices, B.Data.Values, B.Data.Columns.Indices, B.Data.RowIndex.Indices, result.DataBlock.Data, result.Rows);

  return result;
}

#endregion

#endregion

  }
}
