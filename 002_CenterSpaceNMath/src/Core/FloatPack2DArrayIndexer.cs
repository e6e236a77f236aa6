using System;

using CenterSpace.NMath.Core.Properties;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Unpacks a 2D packed real-to-complex spectrum, where one dimension is stored as interleaved
  /// real/imaginary pairs and the other's redundant half is rebuilt by conjugate symmetry.
  /// </summary>
  [Serializable]
  internal struct FloatPack2DArrayIndexer
  {
    /// <summary>
    /// Constructs a new 2D pack array indexer with given row and columns.
    /// </summary>
    /// <param name="rows">The number of rows in the array</param>
    /// <param name="columns">The number of columns in the array</param>
    public FloatPack2DArrayIndexer(int rows, int columns)
    {
      // Parity decides whether a Nyquist row or column exists; an even count has a purely real
      // middle element that takes a single packed slot.
      rows_ = rows; cols_ = columns;
      // Is column count even?
      if( cols_ % 2 == 0 )
        colsEven_ = true;
      else
        colsEven_ = false;

      // Is row count even?
      if( rows_ % 2 == 0 )
        rowsEven_ = true;
      else
        rowsEven_ = false;
    }

    /// <summary>
    /// Copy constructor
    /// </summary>
    /// <param name="indexer">The indexer to copy from</param>
    public FloatPack2DArrayIndexer(FloatPack2DArrayIndexer indexer)
    {
      rows_ = indexer.rows_; cols_ = indexer.cols_;
      // Is column count even?
      if( cols_ % 2 == 0 ) 
        colsEven_ = true; 
      else 
        colsEven_ = false;      

      // Is row count even?
      if( rows_ % 2 == 0)
        rowsEven_ = true; 
      else
        rowsEven_ = false;
    }

    /// <summary>
    /// Returns the complex element at the given row and column of a packed float array.
    /// </summary>
    public FloatComplex UnpackComplex(int row, int col, float[,] arr)
    {
      // For these cases, we know we just have to return first column
      if( ( col == 0 ) || ( colsEven_ && (col == cols_ / 2 ) ) )
      {
        // Col index into data array
        int tempInd = col > 0 ? 2 * col - 1: 0;

        // If the row num is more than half, we need to apply symmetry
        if( row == 0 )
          return new FloatComplex(arr[0, tempInd], 0);
        else if ( rowsEven_ )
        {
          // In an even-length column, rows 1..half-1 occupy packed rows 2r-1 and 2r; row half is
          // real and sits alone at packed row 2*half-1.
          int half = rows_ / 2;
          if( row < half )
            return new FloatComplex(arr[2 * row - 1, tempInd], arr[2 * row, tempInd]);
          else if( row == half )
            return new FloatComplex(arr[2 * row - 1, tempInd], 0);
          else
            return new FloatComplex(arr[2 * (rows_ - row) - 1, tempInd],
              -1 * arr[2 * (rows_ - row), tempInd]);
        }
        else
        {
          // With an odd row count there is no Nyquist row, so rows 1..rem are stored as pairs and
          // higher rows mirror to rows_-row.
          int rem = (rows_ - 1) / 2;
          if( row == 0 )
            return new FloatComplex(arr[0, tempInd], 0);
          else if( row <= rem)
            return new FloatComplex(arr[2 * row - 1, tempInd],
              arr[2 * row, tempInd] );
          else
            return new FloatComplex(arr[2 * (rows_ - row) - 1, tempInd],
              -1 * arr[2 * (rows_ - row), tempInd]);
        }
      }
      else
      {
        // Col index into data array
        int tempInd;
        // Packed columns hold pairs starting at 2c-1; for example, column 2 reads its real part
        // from column 3 and its imaginary part from column 4.
        if( colsEven_ )
        {
          // If the col num is more than half, we need to apply symmetry
          int half = cols_ / 2;
          // Columns up to half are stored directly; beyond that, the value is the conjugate of the
          // element mirrored in both row and column.
          if( col <= half )
          {
            tempInd = col * 2 - 1;
            return new FloatComplex(arr[row, tempInd], arr[row, tempInd + 1]);
          }
          else if( row == 0 )
          {
            // Row 0 mirrors onto itself, so only the column is reflected.
            tempInd = 2 * (cols_ - col) - 1;
            return new FloatComplex(arr[0, tempInd], -1 * arr[0, tempInd + 1]);
          }
          else
          {
            tempInd = 2 * (cols_ - col) - 1;
            // Element (r, c) equals the conjugate of (rows-r, cols-c), so the row is reflected
            // too.
            return new FloatComplex(arr[rows_ - row, tempInd],
              -1 * arr[rows_ - row, tempInd + 1]);
          }
        }
        else
        {
          // If the col num is more than half, we need to apply symmetry
          int rem = (cols_ - 1) / 2;
          if( col <= rem )
          {
            tempInd = col * 2 - 1;
            return new FloatComplex(arr[row, tempInd], arr[row, tempInd + 1]);
          }
          else if( row == 0 )
          {
            tempInd = 2 * (cols_ - col) - 1;
            return new FloatComplex(arr[0, tempInd], -1 * arr[0, tempInd + 1]);
          }
          else
          {
            tempInd = 2 * (cols_ - col) - 1;
            return new FloatComplex(arr[rows_ - row, tempInd],
              -1 * arr[rows_ - row, tempInd + 1]);
          }
        }
      }
    }

    /// <summary>
    /// Returns the complex element at the given row and column of a packed FloatMatrix.
    /// </summary>
    public FloatComplex UnpackComplex(int row, int col, FloatMatrix arr)
    {
      // For these cases, we know we just have to return first row
      if( ( row == 0 ) || ( rowsEven_ && (row == rows_ / 2) ) )
      {
        // Row index into data array
        int tempInd = row > 0 ? 2 * row - 1: 0;

        // If the col num is more than half, we need to apply symmetry
        if( col == 0 )
          return new FloatComplex(arr[tempInd, 0], 0);
        else if( colsEven_ )
        {
          // This overload applies the same scheme with rows and columns swapped: packing runs
          // along the rows, and the first row and the Nyquist row are packed along the columns.
          int half = cols_ / 2;
          if( col < half )
            return new FloatComplex(arr[tempInd, 2 * col - 1],
              arr[tempInd, 2 * col] );
          else if( col == half )
            return new FloatComplex(arr[tempInd, 2 * col - 1], 0);
          else
            return new FloatComplex(arr[tempInd, 2 * (cols_ - col) - 1],
              -1 * arr[tempInd, 2 * (cols_ - col)] );
        }
        else
        {
          int rem = (cols_ - 1) / 2;
          if( col == 0 )
            return new FloatComplex(arr[tempInd, 0], 0);
          else if( col <= rem )
            return new FloatComplex(arr[tempInd, 2 * col - 1],
              arr[tempInd, 2 * col] );
          else
            return new FloatComplex(arr[tempInd, 2 * (cols_ - col) - 1],
              -1 * arr[tempInd, 2 * (cols_ - col)]);
        }
      }
      else
      {
        // Row index into data array
        int tempInd;
        if( rowsEven_ )
        {
          // If the row num is more than half, we need to apply symmetry
          int half = rows_ / 2;
          // Rows up to half are stored directly as packed row pairs; higher rows come from the
          // mirrored row pair with the imaginary part negated.
          if( row <= half )
          {
            tempInd = row * 2 - 1;
            return new FloatComplex(arr[tempInd, col], arr[tempInd + 1, col]);              
          }
          else if( col == 0 )
          {
            tempInd = 2 * ( rows_ - row) - 1;
            return new FloatComplex(arr[tempInd, 0], -1 * arr[tempInd + 1, 0]);              
          }
          else
          {
            tempInd = 2 * ( rows_ - row) - 1;
            return new FloatComplex(arr[tempInd, cols_ - col],
              -1 * arr[tempInd + 1, cols_ - col]);                            
          }
        }
        else
        {
          // If the row num is more than half, we need to apply symmetry
          int rem = (rows_ - 1) / 2;
          if( row <= rem )
          {
            tempInd = row * 2 - 1;
            return new FloatComplex(arr[tempInd, col], arr[tempInd + 1, col]);              
          }
          else if (col == 0)
          {
            tempInd = 2 * ( rows_ - row) - 1;
            return new FloatComplex(arr[tempInd, 0], -1 * arr[tempInd + 1, 0]);              
          }
          else
          {
            tempInd = 2 * ( rows_ - row) - 1;
            return new FloatComplex(arr[tempInd, cols_ - col],
              -1 * arr[tempInd + 1, cols_ - col]);                            
          }
        }
      }
    }

    #region Fields
    /// <summary>
    /// The row and column counts are the dimensions of the full logical spectrum, not of the packed
    /// storage.
    /// </summary>
    int rows_, cols_;
    // In computations a rowsEven_ and colsEven_ are required during 
    // accesses, which could be slow.
    bool rowsEven_, colsEven_; // so these are stored for faster computation
    #endregion
  }
}
