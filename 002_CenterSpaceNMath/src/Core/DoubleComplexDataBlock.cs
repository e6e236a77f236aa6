/*
 * Wraps a DoubleComplex array together with a starting offset, so that several blocks can view one
 * array from different starting points; indexing and Length are both measured from that offset.
 */
#region Using Directives

using System;

#endregion

namespace CenterSpace.NMath.Core
{
  [Serializable]
  public class DoubleComplexDataBlock
  {

    public DoubleComplexDataBlock() { }

    public DoubleComplexDataBlock( int length )
      : this()
    {
      data_ = new DoubleComplex[length];
      offset_ = 0;
    }

    public DoubleComplexDataBlock( DoubleComplex[] data, int offset )
      : this()
    {
      data_ = data;
      offset_ = offset;
    }

    /// <summary>
    /// Shares the source block's array rather than copying it, so writes through either block are
    /// seen by both.
    /// </summary>
    public DoubleComplexDataBlock( DoubleComplexDataBlock block,
      int offsetIncrement )
      : this()
    {
      data_ = block.data_;
      offset_ = block.offset_ + offsetIncrement;
    }


    public DoubleComplex[] Data { get { return data_; } }

    public int Length
    {
      get
      {
        if( data_ == null )
        {
          return( 0 );
        }
        // For a 10-element array with offset 3 this gives 7, and this[0] reads element 3.
        return( data_.Length - offset_ );
      }
    }

    public int Offset { get { return( offset_ ); } }

    public DoubleComplex this[ int pos ]
    {
      get { return( data_[ offset_ + pos ] ); }
      set { data_[ offset_ + pos ] = value; }
    }

    private DoubleComplex[] data_;
    private int offset_;
  }
}
