using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// Double-precision complex upper triangular matrix in packed storage, laid out like
  /// <see cref="DoubleUpperTriMatrix"/>: column by column, (0,0), (0,1), (1,1), (0,2), ....
  /// </summary>
  [Serializable]
  public class DoubleComplexUpperTriMatrix
  {
    #region Construction

    public DoubleComplexUpperTriMatrix( DoubleComplexVector data )
    {
      order_ = GetOrder( data.Length );
      // A length that is not a triangular number cannot be packed storage for any order.
      if( order_ == -1 )
        throw new MatrixNotSquareException( string.Format( NMathStringTable.VectorNotSquare, data.Length, order_ ) );
      // The vector is kept by reference, so changes made through it show up in this matrix.
      dataVector_ = data;
    }

    /// <summary>Constructs a matrix that uses the given data vector without copying it.</summary>
    internal DoubleComplexUpperTriMatrix( DoubleComplexVector data, int order, bool dummyArgument )
    {
      dataVector_ = data;
      order_ = order;
    }

    #endregion

    #region Element Access

    public DoubleComplex this[ int row, int col ]
    {
      get
      {
        // Only the upper bounds are checked here; a negative index is not caught by this test.
        if( ( row >= order_ ) || ( col >= order_ ) )
          throw new CenterSpace.NMath.Core.IndexOutOfRangeException( string.Format( NMathStringTable.IndicesOutOfRange, row, col ) );

        // Elements below the diagonal have no storage and always read as zero.
        if( row > col )
          return DoubleComplex.Zero;

        // Column col starts after col(col+1)/2 stored elements.
        return dataVector_[( col * ( col + 1 ) ) / 2 + row];
      }
    }

    #endregion

    #region Private

    private int GetOrder( int length )
    {
      // For a triangular length L, floor(sqrt(2L)) is the order n, since n(n+1) = 2L.
      int order = (int)Math.Floor( Math.Sqrt( 2 * length ) );
      return order * ( order + 1 ) == 2 * length ? order : -1;
    }

    private int order_;
    private DoubleComplexVector dataVector_;

    #endregion
  }
}
