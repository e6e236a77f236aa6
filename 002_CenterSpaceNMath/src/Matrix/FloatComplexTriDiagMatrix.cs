using System;
using CenterSpace.NMath.Core;
using IndexOutOfRangeException = CenterSpace.NMath.Core.IndexOutOfRangeException;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// Single-precision complex tridiagonal matrix, stored like <see cref="DoubleComplexTriDiagMatrix"/>: three
  /// slots per column holding the entry above the diagonal, the diagonal and the entry below.
  /// </summary>
  [Serializable]
  public class FloatComplexTriDiagMatrix
  {
    #region Constructors

    public FloatComplexTriDiagMatrix( int rows, int cols )
    {
      // Fewer than three rows would leave no room for all three bands.
      if( rows < 3 )
        throw new InvalidArgumentException(
          "Number of rows must be greater than 2." );

      rows_ = rows;
      cols_ = cols;
      dataVector_ = new FloatComplexVector( cols_ * 3 );
    }

    #endregion

    #region Properties

    public int Rows
    {
      get{ return rows_; }
    }

    public int Cols
    {
      get{ return cols_; }
    }

    public FloatComplexVector DataVector
    {
      get{ return dataVector_; }
    }

    public FloatComplex this[int row, int col]
    {
      get
      {
        if( row >= rows_ || col >= cols_ )
        {
          throw new IndexOutOfRangeException( string.Format(
            "Matrix element ({0},{1}) out of bounds.", row, col ) );
        }

        // Outside the band the value is always zero and is not stored.
        if( col - row <= 1 && row - col <= 1 )
          return dataVector_[DataVectorIndex( row, col )];
        else // outside the matrix band
          return 0;
      }
      set
      {
        if( row >= rows_ || col >= cols_ )
        {
          throw new IndexOutOfRangeException( string.Format(
            "Matrix element ({0},{1}) out of bounds.", row, col ) );
        }

        if( col - row <= 1 && row - col <= 1 )
          dataVector_[DataVectorIndex( row, col )] = value;
        else if( value != 0 ) // outside the matrix band
        {
          throw new NonModifiableElementException( string.Format(
            "Matrix element ({0},{1}) outside matrix band; cannot be set.", row, col ) );
        }
      }
    }

    #endregion

    #region Diagonal operations

    public FloatComplexVector Diagonal( int k )
    {
      int start;
      int len;
      if( k >= 0 )
      {
        if( k > cols_ - 1 )
        {
          throw new IndexOutOfRangeException( string.Format(
            "Diagonal {0} is out of bounds for {1} column matrix",
            k, cols_ ) );
        }

        len = rows_ < (cols_ - k) ? rows_ : (cols_ - k);
        // Diagonals beyond the band are not stored; a new zero vector is returned.
        if( k > 1 )
        {
          return new FloatComplexVector( len );
        }
        start = k == 0 ? 1 : 3;
      }
      else
      {
        if( -k > rows_ - 1 )
        {
          throw new IndexOutOfRangeException( string.Format(
            "Diagonal {0} is out of bounds for {1} row matrix",
            k, rows_ ) );
        }

        len = cols_ < (rows_ + k) ? cols_ : (rows_ + k);
        if( -k > 1 )
        {
          return new FloatComplexVector( len );
        }
        start = 2;
      }

      // The returned vector views dataVector_ through a stride-3 slice.
      return dataVector_[new Slice( start, len, 3 )];
    }

    public FloatComplexVector Diagonal()
    {
      return Diagonal( 0 );
    }

    #endregion

    #region Implementation

    int DataVectorIndex( int row, int col )
    {
      // Column j is stored at slots 3j, 3j+1 and 3j+2: above the diagonal, diagonal, below.
      return 2 * col + row + 1;
    }

    int rows_;
    int cols_;
    FloatComplexVector dataVector_;

    #endregion
  }
}
