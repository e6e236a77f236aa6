/*
 * Gives an offset view over a FloatComplex array: the indexer adds the stored offset to each
 * position, and Length counts the elements from that offset to the end of the array.
 */
#region Using Directives

using System;

#endregion

namespace CenterSpace.NMath.Core
{
  [Serializable]
  public class FloatComplexDataBlock
  {

    public FloatComplexDataBlock() { }

    public FloatComplexDataBlock( int length )
      : this()
    {
      data_ = new FloatComplex[length];
      offset_ = 0;
    }

    public FloatComplexDataBlock( FloatComplex[] data, int offset )
      : this()
    {
      data_ = data;
      offset_ = offset;
    }

    public FloatComplexDataBlock( FloatComplexDataBlock block,
      int offsetIncrement )
      : this()
    {
      // Both blocks refer to the same array; a source offset of 2 and an increment of 3 make the
      // new block start at element 5.
      data_ = block.data_;
      offset_ = block.offset_ + offsetIncrement;
    }


    public FloatComplex[] Data { get { return data_; } }

    public int Length
    {
      get
      {
        if( data_ == null )
        {
          return ( 0 );
        }
        return ( data_.Length - offset_ );
      }
    }

    public int Offset { get { return ( offset_ ); } }

    public FloatComplex this[ int pos ]
    {
      get { return ( data_[ offset_ + pos ] ); }
      set { data_[ offset_ + pos ] = value; }
    }

    private FloatComplex[] data_;
    private int offset_;
  }
}
