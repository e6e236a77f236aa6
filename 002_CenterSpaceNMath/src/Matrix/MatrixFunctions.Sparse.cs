/*
 * Multiplies compressed sparse row matrices by adding every nonzero product into a dictionary
 * keyed by (row, column), then builds the result from that dictionary. Row pointers and column
 * indices of both operands are read as one-based, so each is lowered by one before use. The float
 * overload widens both inputs to double, runs the double product and narrows the values back.
 */
using System;
using System.Collections.Generic;

namespace CenterSpace.NMath.Matrix
{
  using O = CenterSpace.NMath.Core;

  public partial class MatrixFunctions
  {
    // Sparse product op(A) B of two compressed sparse row matrices, as a sparse matrix; its rows are
    // kept sorted by column whatever sort asks.
    internal static DoubleCsrSparseMatrix MultiplyToSparseMatrix( DoubleCsrSparseMatrix A, DoubleCsrSparseMatrix B, char transA, int sort )
    {
      bool t = char.ToLower( transA ) != 'n';
      // When transposed, op(A) is A.Cols by A.Rows, so its inner dimension is A.Rows.
      if( ( t ? A.Rows : A.Cols ) != B.Rows )
        throw new O.MismatchedSizeException( "Sparse product", A.Rows, A.Cols, B.Rows, B.Cols );
      var product = new Dictionary<IntPair, double>();
      CompressedSparseRow<double> a = A.Data, b = B.Data;
      for( int i = 0; i < A.Rows; i++ )
      {
        for( int p = a.RowIndex.Indices[i] - 1; p < a.RowIndex.Indices[i + 1] - 1; p++ )
        {
          int j = a.Columns.Indices[p] - 1;
          // Untransposed, A[i,j] pairs with row j of B and lands in row i of C. Transposed, it is
          // entry (j,i) of A', so it pairs with row i of B and lands in row j. Example: A[0,2] = 3
          // with transA 't' adds 3 times B's row 0 into C's row 2.
          int brow = t ? i : j, crow = t ? j : i;
          for( int q = b.RowIndex.Indices[brow] - 1; q < b.RowIndex.Indices[brow + 1] - 1; q++ )
          {
            var key = new IntPair( crow, b.Columns.Indices[q] - 1 );
            double v;
            product.TryGetValue( key, out v );
            // A missing key leaves v at zero, so repeated hits on one (row, column) sum into a
            // single entry.
            product[key] = v + a.Values[p] * b.Values[q];
          }
        }
      }
      return new DoubleCsrSparseMatrix( product, t ? A.Cols : A.Rows, B.Cols );
    }

    internal static FloatCsrSparseMatrix MultiplyToSparseMatrix( FloatCsrSparseMatrix A, FloatCsrSparseMatrix B, char transA, int sort )
    {
      var ad = new DoubleCsrSparseMatrix( new CompressedSparseRow<double>( Array.ConvertAll( A.Data.Values, v => (double)v ),
        A.Data.Columns.Indices, A.Data.RowIndex.Indices, A.Cols, true ) );
      var bd = new DoubleCsrSparseMatrix( new CompressedSparseRow<double>( Array.ConvertAll( B.Data.Values, v => (double)v ),
        B.Data.Columns.Indices, B.Data.RowIndex.Indices, B.Cols, true ) );
      CompressedSparseRow<double> c = MultiplyToSparseMatrix( ad, bd, transA, sort ).Data;
      return new FloatCsrSparseMatrix( new CompressedSparseRow<float>( Array.ConvertAll( c.Values, v => (float)v ),
        c.Columns.Indices, c.RowIndex.Indices, c.Cols, true ) );
    }
  }
}
