/*
 * Holds a float array and an offset into it, and exposes the elements from that offset onward
 * through the indexer and Length.
 */
#region Using Directives

using System;

#endregion

namespace CenterSpace.NMath.Core
{
  [Serializable]
  public class FloatDataBlock
  {

    public FloatDataBlock() { }

    public FloatDataBlock( int length )
      : this()
    {
      data_ = new float[ length ];
      offset_ = 0;
    }

    /// <summary>
    /// The array is kept as passed, not copied, so changes made through the block reach the
    /// caller's array and the other way round.
    /// </summary>
    public FloatDataBlock( float[] data, int offset )
      : this()
    {
      data_ = data;
      offset_ = offset;
    }

    public FloatDataBlock( FloatDataBlock block, int offsetIncrement )
      : this()
    {
      data_ = block.data_;
      offset_ = block.offset_ + offsetIncrement;
    }


    public float[] Data { get { return data_; } }

    public int Length
    {
      get
      {
        // Without an array, as after the parameterless constructor, the length is zero.
        if( data_ == null )
        {
          return ( 0 );
        }
        return ( data_.Length - offset_ );
      }
    }

    public int Offset { get { return ( offset_ ); } }

    public float this[ int pos ]
    {
      get { return ( data_[ offset_ + pos ] ); }
      set { data_[ offset_ + pos ] = value; }
    }

    private float[] data_;
    private int offset_;
  }
}
