/*
 * Generic storage behind a sparse matrix, with indexed element access, dimensions, and bulk
 * loading from values keyed by IntPair positions.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;


namespace CenterSpace.NMath.Matrix
{
  [ComVisible(false)]
  public interface ISparseMatrixStorage<T>
  { 
    T this[int row, int col] { get; set; } 

    int Rows { get; }

    int Cols { get; }

    void InitializeData(IDictionary<IntPair, T> values, int numRows, int numCols);
  }
}
