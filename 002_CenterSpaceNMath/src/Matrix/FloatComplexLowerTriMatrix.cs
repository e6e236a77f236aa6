using System;
using CenterSpace.NMath.Core;
using IndexOutOfRangeException = CenterSpace.NMath.Core.IndexOutOfRangeException;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// Single-precision complex lower triangular matrix in packed storage, laid out like
  /// <see cref="DoubleLowerTriMatrix"/>: row by row, (0,0), (1,0), (1,1), (2,0), ....
  /// </summary>
  [Serializable]
  public class FloatComplexLowerTriMatrix
  {
    #region Construction

    public FloatComplexLowerTriMatrix( FloatComplexVector data )
    {
      order_ = GetOrder( data.Length );
      // A length that is not a triangular number cannot be packed storage for any order.
      if( order_ == -1 )
        throw new MatrixNotSquareException( string.Format( NMathStringTable.VectorNotSquare, data.Length, order_ ) );
      // The vector is kept by reference, so changes made through it show up in this matrix.
      dataVector_ = data;
    }

    #endregion

    #region Public Properties

    public int Rows
    {
      get { return order_; }
    }

    public FloatComplexVector DataVector
    {
      get { return dataVector_; }
    }

    public FloatComplex this[int row, int col]
    {
      get
      {
        if( row < 0 || col < 0 || row >= order_ || col >= order_ )
          throw new IndexOutOfRangeException( string.Format( NMathStringTable.IndicesOutOfRange, row, col ) );
        // Elements above the diagonal have no storage and read as zero.
        if( row < col )
          return 0;
        return dataVector_[GetLinearIndex( row, col )];
      }
      set
      {
        if( row < 0 || col < 0 || row >= order_ || col >= order_ )
          throw new IndexOutOfRangeException( string.Format( NMathStringTable.IndicesOutOfRange, row, col ) );
        if( row < col )
        {
          // Writing zero there is a no-op; any other value throws.
          if( value != 0 )
            throw new NonModifiableElementException( string.Format( NMathStringTable.ElementIsNonModifiable, row, col ) );
          return;
        }
        dataVector_[GetLinearIndex( row, col )] = value;
      }
    }

    #endregion

    #region Private

    private int GetLinearIndex( int i, int j )
    {
      return i * ( i + 1 ) / 2 + j;
    }

    private int GetOrder( int length )
    {
      // For a triangular length L, floor(sqrt(2L)) is the order n, since n(n+1) = 2L.
      int order = (int)Math.Floor( Math.Sqrt( 2 * length ) );
      return order * ( order + 1 ) == 2 * length ? order : -1;
    }

    private int order_;
    private FloatComplexVector dataVector_;

    #endregion
  }
}
