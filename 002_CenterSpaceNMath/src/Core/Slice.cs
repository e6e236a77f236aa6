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
    // -1 when the slice was given positions: start_ or end_ then holds a position p as
    // -2 - (int)p, resolved against a length by Begin and Length. Range.Clone copies these four
    // fields, so the positions travel with them.
    protected int numElements_;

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
      Set( start, numElements, stride );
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

    // A start or end index, or the position coded in it while numElements_ is -1.
    private int Resolve( int index, int length )
    {
      if( numElements_ >= 0 || index >= 0 )
      {
        return index;
      }
      switch( (Position)( -2 - index ) )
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
      return Resolve( start_, length );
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
      if( numElements_ >= 0 )
      {
        return numElements_;
      }
      int begin = Begin( length );
      int end = Resolve( end_, length );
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
      start_ = start;
      stride_ = stride;
      numElements_ = numElements;
      end_ = start + ( numElements - 1 ) * stride;
    }

    public virtual void Set( Position start, int end, int stride )
    {
      SetPositions( Code( start ), end, stride );
    }

    public virtual void Set( int start, Position end, int stride )
    {
      SetPositions( start, Code( end ), stride );
    }

    public virtual void Set( Position start, Position end, int stride )
    {
      SetPositions( Code( start ), Code( end ), stride );
    }

    private static int Code( Position p )
    {
      return -2 - (int)p;
    }

    private void SetPositions( int start, int end, int stride )
    {
      if( stride == 0 )
      {
        throw new InvalidArgumentException( "Zero stride." );
      }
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
        s.numElements_ == numElements_;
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
