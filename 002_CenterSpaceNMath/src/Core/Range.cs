using System;


namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// An indexing <see cref="Slice"/> defined by two integers; the
  /// <see cref="Slice.Start"/> and <see cref="Slice.End"/> indices (inclusive).
  /// </summary>
  /// <remarks>
  /// <para>
  /// The indexing <see cref="Slice"/> class represents a range of
  /// integers.  For example, the integers 2, 3, and 4 could be represented
  /// by a Range with <see cref="Slice.Start"/> index 2 and
  /// <see cref="Slice.End"/> index 4.  The start and end indices are
  /// inclusive, so the integer <see cref="Slice.Start"/> is included, as is
  /// the <see cref="Slice.End"/> integer.  A Range is used to extract a
  /// sub-vector or submatrix from a <see cref="FloatVector"/> or a
  /// <see cref="DoubleMatrix"/>.
  /// </para>
  /// <para>
  /// <i>Legacy Range:</i> Besides specifying the start and end indices, a user
  /// can also specify a stride, or <see cref="Slice.Stride"/>.  In the example
  /// above, if we used a stride of 2, instead of an "every 2nd element."  So
  /// if the vector x had a Range with a stride of 2, and if x = { 2, 5, 3, 4},
  /// then the y = x[new Range(1,4,2)] would be y = { 5, 4}.  Also, if z = {2,
  /// 3, 4}, and w = {3, 4}, then x[z] = { 2, 4} and x[w] = { 5, 3}.
  /// </para>
  /// <para>
  /// <i>Slice allowing a "middle" notation:</i> A legacy Range takes a start, 
  /// end and stride at construction time. A more general version of Range can 
  /// be initialized by two Position specifiers and a stride. Position is an 
  /// enum that allows to specify "End", "MidPoint", and "Start" and extended 
  /// ongoing.
  /// Example: Given x = {1,2,3,4,5,6}. A legacy Range constructed like this
  ///   Range r = new Range(3, 5);
  /// results in {3, 4, 5}. A new  Range constructed like this
  ///   Range r = new Range(Position.MidPoint, Position.End);
  /// results in {3, 4, 5, 6}.
  /// </para>
  /// </remarks>
  [Serializable]
  public class Range : Slice
  {
    /// <summary>
    /// Internal singleton class for 'all' indices.
    /// </summary>
    [Serializable]
    internal class AllSingleton : Range
    {
      #region Singleton infrastructure

      /// <summary>
      /// Created on first access to Instance and reused afterwards.
      /// </summary>
      static AllSingleton instance = null;

      AllSingleton()
      {
        // A start of 0 with end and count of -1 acts as the marker for every index; these values
        // do not come from Set.
        start_ = 0;
        end_ = -1;
        numElements_ = end_;
      }

      internal static AllSingleton Instance
      {
        get
        {
          // Lazy creation: one instance is built the first time All is read.
          if( AllSingleton.instance == null )
          {
            AllSingleton.instance = new AllSingleton();
          }

          return AllSingleton.instance;
        }
      }
      #endregion

      #region ICloneable Members

      /// <summary>
      /// Cloning throws so that the shared 'all' instance cannot be copied into a Range that could
      /// then be changed.
      /// </summary>
      public override object Clone()
      {
        throw new NMathException( "Set(). Cannot modify the 'all' indexing Range." );
      }
      #endregion

      #region Superclass (Range) Method-Overrides
      /// <summary>
      /// Not allowed to set this Range.
      /// </summary>
      public override void Set( int start, int end, int stride )
      {
        // Every Set overload throws, so the singleton's fields never change after construction.
        throw new NMathException( "Set(). Cannot modify the 'all' indexing Range." );
      }

      /// <summary>
      /// Not allowed to set this Range.
      /// </summary>
      public override void Set( Position start, int end, int stride )
      {
        throw new NMathException( "Set(). Cannot modify the 'all' indexing Range." );
      }

      /// <summary>
      /// Not allowed to set this Range.
      /// </summary>
      public override void Set( int start, Position end, int stride )
      {
        throw new NMathException( "Set(). Cannot modify the 'all' indexing Range." );
      }

      /// <summary>
      /// Not allowed to set this Range.
      /// </summary>
      public override void Set( Position start, Position end, int stride )
      {
        throw new NMathException( "Set(). Cannot modify the 'all' indexing Range." );
      }

      public override bool Equals( object obj )
      {
        return object.ReferenceEquals( this, obj );
      }

      public override int GetHashCode()
      {
        // Hash built only from the four fixed fields, so it is the same value for every call.
        return (start_ * 367) ^ end_ ^ numElements_ ^ (stride_ ^ 409);
      }
      #endregion
    } // End of inner class AllSingleton


    #region Protected constructors
    /// <summary>
    /// Protected constructor for inherited classes.
    /// </summary>
    protected Range()
    {
    }
    #endregion


    #region Public constructors
    /// <summary>
    /// Construct a legacy range with specified start index, end index.
    /// </summary>
    /// <param name="start">The start index.</param>
    /// <param name="end">The end index.</param>
    public Range( int start, int end )
      : this( start, end, DEFAULT_STRIDE )
    {
    }


    /// <summary>
    /// Construct a legacy range with specified start index, end index, and stride.
    /// </summary>
    public Range( int start, int end, int stride )
    {
      // All validation and the element count are handled in Set.
      Set( start, end, stride );
    }

    
    /// <summary>
    /// Construct a legacy range with start index and a <see cref="Position"/>.
    /// </summary>
    /// <param name="start">The start index.</param>
    /// <param name="position">The end position.</param>
    public Range( int start, Position position )
      : this( start, position, DEFAULT_STRIDE )
    {
    }

    /// <summary>
    /// Construct a legacy range with start index, <see cref="Position"/> and stride.
    /// </summary>
    /// <param name="start">The start index.</param>
    /// <param name="position">The end position.</param>
    /// <param name="stride">The stride.</param>
    public Range( int start, Position position, int stride )
    {
      Set( start, position, stride );
    }

    /// <summary>
    /// Construct a range with two <see cref="Position"/> and a stride.
    /// </summary>
    /// <remarks>
    /// All legal combinations of two positions are allowed. If stride is given and does not increment 
    /// in the proper direction, and exception is thrown. If stride is not given, then:
    /// <br>position1 = Position.MidPoint, Position2 = Position.Start,</br>
    /// <br>position1 = Position.End, Position2 = Position.MidPoint, or</br>
    /// <br>position1 = Position.End, Position2 = Position.Start, -1 (a backward range) is used. 
    /// Otherwise, a default stride of 1 is used.</br>
    /// </remarks>
    /// <param name="position1">The start position.</param>
    /// <param name="position2">The end position.</param>
    public Range( Position position1, Position position2 )
    {
      // A forward stride of 1 is the default unless the positions describe a backward range.
      int stride = DEFAULT_STRIDE;

      // Set automatic Stride for typical backwards range construction.      
      if( (position1 == Position.MidPoint && position2 == Position.Start ) ||
          (position1 == Position.End && position2 == Position.MidPoint) ||
          (position1 == Position.End && position2 == Position.Start ) )
      {
        stride = -1;
      }
      Set( position1, position2, stride );
    }

    /// <summary>
    /// Construct a range with two <see cref="Position"/> and stride.
    /// </summary>
    /// <param name="position1">The start position.</param>
    /// <param name="position2">The end position.</param>
    /// <param name="stride">The stride.</param>
    public Range( Position position1, Position position2, int stride )
    {
      Set( position1, position2, stride );
    }
    #endregion

    #region Assigment
    /// <summary>
    /// Set range to start index, end index, and stride.
    /// </summary>
    public override void Set( int start, int end, int stride )
    {
      // Start and end are checked separately, so both must be zero or above whatever the stride.
      if( start < 0 )
      {
        throw new InvalidArgumentException( "Negative start index " + start.ToString() + "." );
      }

      // A zero stride is rejected here, before it is used as a divisor in the element count.
      if( stride == 0 )
      {
        throw new InvalidArgumentException( "Zero stride." );
      }

      if( end < 0 )
      {
        throw new InvalidArgumentException( "Negative end index " + end.ToString() + "." );
      }

      // The stride must move from start toward end. When start equals end, either sign is accepted
      // and the range has exactly one element.
      if(( start < end && stride < 0 ) || ( start > end && stride > 0 ) )
      {
        throw new InvalidArgumentException( "Range from start index " +
                                        start.ToString() + " to end index " + end.ToString() +
                                        "\nwith stride " + stride.ToString() + " is empty." );
      }

      start_ = start;
      end_ = end;
      stride_ = stride;
      // Integer division rounds toward zero. For example, start 1, end 4, stride 2 gives 3 / 2 + 1
      // = 2 elements (1 and 3), so end is not always included. Start 4, end 1, stride -1 gives -3
      // / -1 + 1 = 4 elements.
      numElements_ = (end_ - start_) / stride_ + 1;
    }
    #endregion

    #region Static singletons
    /// <summary>
    /// 'All' indexing Range singleton.
    /// </summary>
    public static Range All
    {
      // Every read returns the same shared instance.
      get { return AllSingleton.Instance; }
    }
    #endregion

    #region ICloneable Members
    /// <summary>
    /// Create a copy of the Range.
    /// </summary>
    /// <returns>A copy of the Range.</returns>
    public override object Clone()
    {
      // The fields are copied directly through the protected constructor, without running Set
      // again; they were already validated when this Range was set.
      return new Range { start_ = start_, end_ = end_, numElements_ = numElements_, stride_ = stride_};
    }
    #endregion
  } // End Range
}
