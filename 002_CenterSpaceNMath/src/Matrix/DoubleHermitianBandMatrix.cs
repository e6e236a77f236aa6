using System;
using CenterSpace.NMath.Core;
using IndexOutOfRangeException = CenterSpace.NMath.Core.IndexOutOfRangeException;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// Double-precision Hermitian band matrix. Only the upper band is stored,
  /// HalfBandwidth + 1 slots per column (LAPACK upper band layout): element (i,j), i &lt;= j,
  /// is at HalfBandwidth + i - j + j * (HalfBandwidth + 1); element (j,i) reads the conjugate of that slot.
  /// </summary>
  [Serializable]
  public class DoubleHermitianBandMatrix
  {
    #region Constructors

    public DoubleHermitianBandMatrix( int order, int halfBandwidth )
    {
      order_ = order;
      halfBandwidth_ = halfBandwidth;
      dataVector_ = new DoubleComplexVector( ( halfBandwidth + 1 ) * order );
    }

    #endregion

    #region Properties

    public int Rows
    {
      get { return order_; }
    }

    public int Cols
    {
      get { return order_; }
    }

    public int HalfBandwidth
    {
      get { return halfBandwidth_; }
    }

    public DoubleComplex this[int row, int col]
    {
      get
      {
        if( row < 0 || col < 0 || row >= order_ || col >= order_ )
          throw new IndexOutOfRangeException( string.Format(
            "Matrix element ({0},{1}) out of bounds.", row, col ) );
        if( Math.Abs( col - row ) > halfBandwidth_ )
          return 0;
        if( row <= col )
          return dataVector_[DataVectorIndex( row, col )];
        return dataVector_[DataVectorIndex( col, row )].Conj();
      }
      set
      {
        if( row < 0 || col < 0 || row >= order_ || col >= order_ )
          throw new IndexOutOfRangeException( string.Format(
            "Matrix element ({0},{1}) out of bounds.", row, col ) );
        if( Math.Abs( col - row ) > halfBandwidth_ )
        {
          if( value != 0 )
            throw new NonModifiableElementException( string.Format(
              "Matrix element ({0},{1}) outside matrix band; cannot be set.", row, col ) );
        }
        else if( row <= col )
          dataVector_[DataVectorIndex( row, col )] = value;
        else
          dataVector_[DataVectorIndex( col, row )] = value.Conj();
      }
    }

    #endregion

    #region Diagonal operations

    /// <summary>
    /// Super-diagonal k (0 is the main diagonal), a view of this matrix's storage inside the band
    /// and a new zero vector beyond it.
    /// </summary>
    public DoubleComplexVector GetUpperBand( int k )
    {
      if( k < 0 || k > order_ - 1 )
        throw new IndexOutOfRangeException( string.Format(
          "Diagonal {0} is out of bounds for an order {1} matrix", k, order_ ) );
      if( k > halfBandwidth_ )
        return new DoubleComplexVector( order_ - k );
      return dataVector_[new Slice( DataVectorIndex( 0, k ), order_ - k, halfBandwidth_ + 1 )];
    }

    #endregion

    #region Private

    private int DataVectorIndex( int row, int col )
    {
      return halfBandwidth_ + row - col + col * ( halfBandwidth_ + 1 );
    }

    private int order_;
    private int halfBandwidth_;
    private DoubleComplexVector dataVector_;

    #endregion
  }
}
