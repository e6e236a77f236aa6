using System;
using System.Collections.Generic;
using System.Linq;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// Sparse matrix storage in compressed sparse row form with one-based indices, as the sparse
  /// kernels read it: the nonzero values row by row, the column of each, and for each row the
  /// position of its first value, with one entry past the last row.
  /// </summary>
  [Serializable]
  public class CompressedSparseRow<T> : ISparseMatrixStorage<T>, ICloneable
  {
    /// <summary>
    /// An array of one-based indices.
    /// </summary>
    [Serializable]
    public class IndexArray
    {
      public IndexArray( int[] indices )
      {
        Indices = indices;
      }

      public int[] Indices { get; internal set; }
    }

    private int cols_;

    public CompressedSparseRow()
    {
      Values = new T[0];
      Columns = new IndexArray( new int[0] );
      RowIndex = new IndexArray( new int[] { 1 } );
    }

    /// <summary>
    /// Storage over the given arrays; zero-based indices are converted to one-based.
    /// </summary>
    public CompressedSparseRow( T[] values, int[] columns, int[] rowIndex, int numCols, bool oneBased )
    {
      int shift = oneBased ? 0 : 1;
      Values = values;
      Columns = new IndexArray( columns.Select( c => c + shift ).ToArray() );
      RowIndex = new IndexArray( rowIndex.Select( r => r + shift ).ToArray() );
      cols_ = numCols;
    }

    public T[] Values { get; private set; }

    public IndexArray Columns { get; private set; }

    public IndexArray RowIndex { get; private set; }

    public int Rows
    {
      get { return RowIndex.Indices.Length - 1; }
    }

    public int Cols
    {
      get { return cols_; }
    }

    private int Find( int row, int col )
    {
      if( row < 0 || row >= Rows || col < 0 || col >= cols_ )
      {
        throw new CenterSpace.NMath.Core.IndexOutOfRangeException( "Index (" + row + "," + col + ") is outside the matrix." );
      }
      for( int k = RowIndex.Indices[row] - 1; k < RowIndex.Indices[row + 1] - 1; k++ )
      {
        if( Columns.Indices[k] - 1 == col )
        {
          return k;
        }
      }
      return -1;
    }

    public T this[int row, int col]
    {
      get
      {
        int k = Find( row, col );
        return k < 0 ? default( T ) : Values[k];
      }
      set
      {
        int k = Find( row, col );
        if( k >= 0 )
        {
          Values[k] = value;
          return;
        }
        // A new element: rebuild the arrays with it in place.
        var elements = new Dictionary<IntPair, T>();
        for( int r = 0; r < Rows; r++ )
        {
          for( int j = RowIndex.Indices[r] - 1; j < RowIndex.Indices[r + 1] - 1; j++ )
          {
            elements[new IntPair( r, Columns.Indices[j] - 1 )] = Values[j];
          }
        }
        elements[new IntPair( row, col )] = value;
        InitializeData( elements, Rows, cols_ );
      }
    }

    public void InitializeData( IDictionary<IntPair, T> values, int numRows, int numCols )
    {
      var sorted = values.OrderBy( p => p.Key.I ).ThenBy( p => p.Key.J ).ToList();
      Values = sorted.Select( p => p.Value ).ToArray();
      Columns = new IndexArray( sorted.Select( p => p.Key.J + 1 ).ToArray() );
      int[] rowIndex = new int[numRows + 1];
      foreach( var p in sorted )
      {
        rowIndex[p.Key.I + 1]++;
      }
      rowIndex[0] = 1;
      for( int r = 0; r < numRows; r++ )
      {
        rowIndex[r + 1] += rowIndex[r];
      }
      RowIndex = new IndexArray( rowIndex );
      cols_ = numCols;
    }

    public object Clone()
    {
      return new CompressedSparseRow<T>( (T[])Values.Clone(), (int[])Columns.Indices.Clone(),
        (int[])RowIndex.Indices.Clone(), cols_, true );
    }
  }
}
