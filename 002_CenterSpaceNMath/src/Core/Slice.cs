using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Positions that a <see cref="Slice"/> may name instead of an index; they are resolved against
  /// the length of the vector or matrix dimension being indexed.
  /// </summary>
  public enum Position
  {
    Start,
    MidPoint,
    End
  }

  /// <summary>
  /// An indexing object that selects a start index, a number of elements and a stride.
  /// </summary>
  [Serializable]
  public class Slice : ICloneable
  {
    public const int DEFAULT_STRIDE = 1;

    protected int start_;
    protected int end_;
    protected int stride_ = DEFAULT_STRIDE;
    protected int numElements_;
    // Set when the slice was given positions; resolved against a length by Begin and Length.
    protected Position? startPosition_;
    protected Position? endPosition_;

    protected Slice()
    {
    }

    public Slice( int start, int numElements )
      : this( start, numElements, DEFAULT_STRIDE )
    {
    }

    public Slice( int start, int numElements, int stride )
    {
      if( start < 0 )
      {
        throw new InvalidArgumentException( "Negative start index " + start.ToString() + "." );
      }
      if( numElements < 0 )
      {
        throw new InvalidArgumentException( "Negative number of elements " + numElements.ToString() + "." );
      }
      if( stride == 0 )
      {
        throw new InvalidArgumentException( "Zero stride." );
      }
      start_ = start;
      stride_ = stride;
      numElements_ = numElements;
      end_ = start + ( numElements - 1 ) * stride;
    }

    public static Slice All
    {
      get { return Range.All; }
    }

    public int Start
    {
      get { return start_; }
    }

    public int End
    {
      get { return end_; }
    }

    public int Stride
    {
      get { return stride_; }
    }

    private bool IsAll
    {
      get { return (object)this == (object)Range.All; }
    }

    private static int Resolve( Position p, int length )
    {
      switch( p )
      {
        case Position.Start:
          return 0;
        case Position.MidPoint:
          return ( length - 1 ) / 2;
        default:
          return length - 1;
      }
    }

    /// <summary>
    /// The first index selected when the slice indexes something of the given length.
    /// </summary>
    public int Begin( int length )
    {
      if( IsAll )
      {
        return 0;
      }
      return startPosition_.HasValue && numElements_ < 0 ? Resolve( startPosition_.Value, length ) : start_;
    }

    /// <summary>
    /// The number of indices selected when the slice indexes something of the given length.
    /// </summary>
    public int Length( int length )
    {
      if( IsAll )
      {
        return length;
      }
      // Positions count only while SetPositions' -1 marks the count: Range.Set( int, int, int )
      // overrides Set and leaves them behind.
      if( numElements_ >= 0 )
      {
        return numElements_;
      }
      int begin = Begin( length );
      int end = endPosition_.HasValue ? Resolve( endPosition_.Value, length ) : end_;
      int n = ( end - begin ) / stride_ + 1;
      return n < 0 ? 0 : n;
    }

    /// <summary>
    /// Selects numElements indices from start on, stride apart.
    /// </summary>
    public virtual void Set( int start, int numElements, int stride )
    {
      if( stride == 0 )
      {
        throw new InvalidArgumentException( "Zero stride." );
      }
      startPosition_ = null;
      endPosition_ = null;
      start_ = start;
      stride_ = stride;
      numElements_ = numElements;
      end_ = start + ( numElements - 1 ) * stride;
    }

    public virtual void Set( Position start, int end, int stride )
    {
      SetPositions( start, 0, null, end, stride );
    }

    public virtual void Set( int start, Position end, int stride )
    {
      SetPositions( null, start, end, start, stride );
    }

    public virtual void Set( Position start, Position end, int stride )
    {
      SetPositions( start, 0, end, 0, stride );
    }

    private void SetPositions( Position? startPosition, int start, Position? endPosition, int end, int stride )
    {
      if( stride == 0 )
      {
        throw new InvalidArgumentException( "Zero stride." );
      }
      startPosition_ = startPosition;
      endPosition_ = endPosition;
      start_ = start;
      end_ = end;
      stride_ = stride;
      numElements_ = -1;
    }

    public virtual object Clone()
    {
      Slice s = (Slice)MemberwiseClone();
      return s;
    }

    public override bool Equals( object obj )
    {
      Slice s = obj as Slice;
      return s != null && s.start_ == start_ && s.end_ == end_ && s.stride_ == stride_ &&
        s.numElements_ == numElements_ && s.startPosition_ == startPosition_ && s.endPosition_ == endPosition_;
    }

    public override int GetHashCode()
    {
      return ( start_ * 367 ) ^ end_ ^ numElements_ ^ ( stride_ ^ 409 );
    }
  }

  /// <summary>
  /// Something that can be indexed by a <see cref="Slice"/>.
  /// </summary>
  public interface ISliceable<T>
  {
    T this[Slice slice] { get; }
  }
}
