using System;
using CenterSpace.NMath.Core;
using IndexOutOfRangeException = CenterSpace.NMath.Core.IndexOutOfRangeException;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// Double-precision complex band matrix. The data vector holds LowerBandwidth + UpperBandwidth + 1 slots per
  /// column (LAPACK band layout): element (i,j) of the band is at
  /// UpperBandwidth + i - j + j * (LowerBandwidth + UpperBandwidth + 1).
  /// </summary>
  [Serializable]
  public class DoubleComplexBandMatrix
  {

    #region Constructors

    public DoubleComplexBandMatrix( DoubleComplexVector data, int rows, int cols, int lowerBandwidth, int upperBandwidth )
    {
      // The vector is used as given, not copied, so the caller and this matrix share storage.
      if( data.Length < ( lowerBandwidth + upperBandwidth + 1 ) * cols )
        throw new InvalidArgumentException(
          "Data vector length must be at least (LowerBandwidth + UpperBandwidth + 1) * Cols." );

      rows_ = rows;
      cols_ = cols;
      lowerBandwidth_ = lowerBandwidth;
      upperBandwidth_ = upperBandwidth;
      dataVector_ = data;
    }

    #endregion

    #region Properties

    public int Rows
    {
      get { return rows_; }
    }

    public int Cols
    {
      get { return cols_; }
    }

    public int LowerBandwidth
    {
      get { return lowerBandwidth_; }
    }

    public int UpperBandwidth
    {
      get { return upperBandwidth_; }
    }

    public DoubleComplexVector DataVector
    {
      get { return dataVector_; }
    }

    public DoubleComplex this[int row, int col]
    {
      get
      {
        if( row < 0 || col < 0 || row >= rows_ || col >= cols_ )
          throw new IndexOutOfRangeException( string.Format(
            "Matrix element ({0},{1}) out of bounds.", row, col ) );

        // Entries outside the band are zero and not stored.
        if( row - col <= lowerBandwidth_ && col - row <= upperBandwidth_ )
          return dataVector_[DataVectorIndex( row, col )];
        return 0;
      }
      set
      {
        if( row < 0 || col < 0 || row >= rows_ || col >= cols_ )
          throw new IndexOutOfRangeException( string.Format(
            "Matrix element ({0},{1}) out of bounds.", row, col ) );

        if( row - col <= lowerBandwidth_ && col - row <= upperBandwidth_ )
          dataVector_[DataVectorIndex( row, col )] = value;
        else if( value != 0 )
          throw new NonModifiableElementException( string.Format(
            "Matrix element ({0},{1}) outside matrix band; cannot be set.", row, col ) );
      }
    }

    #endregion

    #region Diagonal operations

    /// <summary>
    /// Diagonal k (k &gt; 0 above the main diagonal, k &lt; 0 below it). Inside the band the vector
    /// views this matrix's storage; outside it a new zero vector is returned.
    /// </summary>
    public DoubleComplexVector Diagonal( int k )
    {
      if( k > cols_ - 1 || -k > rows_ - 1 )
        throw new IndexOutOfRangeException( string.Format(
          "Diagonal {0} is out of bounds for a {1}x{2} matrix", k, rows_, cols_ ) );

      int len = k >= 0 ? Math.Min( rows_, cols_ - k ) : Math.Min( cols_, rows_ + k );
      if( k > upperBandwidth_ || -k > lowerBandwidth_ )
        return new DoubleComplexVector( len );

      int ldab = lowerBandwidth_ + upperBandwidth_ + 1;
      // The diagonal starts at (0,k) for k >= 0 and at (-k,0) otherwise, then steps one column.
      int start = k >= 0 ? DataVectorIndex( 0, k ) : DataVectorIndex( -k, 0 );
      return dataVector_[new Slice( start, len, ldab )];
    }

    #endregion

    #region Private

    private int DataVectorIndex( int row, int col )
    {
      return upperBandwidth_ + row - col + col * ( lowerBandwidth_ + upperBandwidth_ + 1 );
    }

    private int rows_;
    private int cols_;
    private int lowerBandwidth_;
    private int upperBandwidth_;
    private DoubleComplexVector dataVector_;

    #endregion
  }
}
