using System;
using System.Collections.Generic;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// A general sparse matrix of doubles in compressed sparse row storage.
  /// </summary>
  [Serializable]
  public class DoubleCsrSparseMatrix : SparseMatrixData<CompressedSparseRow<double>, double>
  {
    public DoubleCsrSparseMatrix() { }

    public DoubleCsrSparseMatrix( CompressedSparseRow<double> data ) : base( data ) { }

    public DoubleCsrSparseMatrix( IDictionary<IntPair, double> values, int numRows, int numCols )
      : base( values, numRows, numCols ) { }
  }

  /// <summary>
  /// A general sparse matrix of floats in compressed sparse row storage.
  /// </summary>
  [Serializable]
  public class FloatCsrSparseMatrix : SparseMatrixData<CompressedSparseRow<float>, float>
  {
    public FloatCsrSparseMatrix() { }

    public FloatCsrSparseMatrix( CompressedSparseRow<float> data ) : base( data ) { }
  }
}
