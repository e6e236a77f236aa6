/*
 * Presents a double array from a stored offset onward, so this[0] reads data_[offset] and Length
 * counts only the elements from there to the end.
 */
#region Using Directives

using System;

#endregion

namespace CenterSpace.NMath.Core
{
  [Serializable]
  public class DoubleDataBlock
  {

    public DoubleDataBlock() { }

    public DoubleDataBlock( int length )
      : this()
    {
      data_ = new double[ length ];
      offset_ = 0;
    }

    public DoubleDataBlock( double[] data, int offset )
      : this()
    {
      data_ = data;
      offset_ = offset;
    }

    /// <summary>
    /// The new block adds offsetIncrement to the source's offset and keeps the same array, so no
    /// elements are copied.
    /// </summary>
    public DoubleDataBlock( DoubleDataBlock block, int offsetIncrement )
      : this()
    {
      data_ = block.data_;
      offset_ = block.offset_ + offsetIncrement;
    }


    public double[] Data { get { return data_; } }

    public int Length
    {
      get
      {
        // A block with no array, such as one from the parameterless constructor, reports a length
        // of zero.
        if( data_ == null )
        {
          return ( 0 );
        }
        return ( data_.Length - offset_ );
      }
    }

    public int Offset { get { return ( offset_ ); } }

    public double this[ int pos ]
    {
      get { return ( data_[ offset_ + pos ] ); }
      set { data_[ offset_ + pos ] = value; }
    }

    private double[] data_;
    private int offset_;
  }
}
