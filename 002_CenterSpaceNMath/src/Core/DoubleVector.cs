using System;
using System.Text;
using System.IO;
using System.Collections;
using System.Collections.Generic;                 // IEnumerable<double>
using System.Runtime.Serialization;               // serialization
using System.Xml;                                 // XML serialization
using System.Xml.Serialization;                   // XML serialization
using System.Xml.Schema;                          // XML serialization
using System.Data;                                // operations with DataTable
using System.Globalization;

namespace CenterSpace.NMath.Core
{

  /// <summary>
  /// Represents one-dimensional arrays (vectors) of double-precison floating point
  /// numbers.
  /// </summary>
  /// <remarks>
  /// <para>
  /// <c>DoubleVector</c> provides vectors that can be indexed using a <see cref="Slice"/>
  /// object. The Slice class provides partial access to a vector, or even the same
  /// functionality as a full vector. This way, the potential memory overhead
  /// caused by obtaining sub-vectors is bypassed. Access to <c>DoubleVector</c>
  /// elements is always through a property: the <see cref="this[Position]"/>
  /// property or the <see cref="this[Slice]"/> property.
  /// </para>
  /// 
  /// <para>
  /// Negative-strided slices are supported, and hence
  /// <c>Reverse</c> is trivially implemented as <c>return this[Slice.All.Reverse]</c>.
  /// </para>
  ///
  /// <para><b>Exception Policy</b></para>
  ///
  /// <para>
  /// All indexers with a slice argument will throw a <see cref="MismatchedSizeException"/>
  /// if the slice on <b>this</b> object does not have exactly the same number of
  /// elements as <b>value</b> object. As much of the slice will be transferred as
  /// possible if:
  /// </para>
  /// 
  /// <code>
  /// this[vectorSlice] = matrixSlice.Row(i).Columns(vectorSlice);
  /// </code>
  /// 
  /// <para>
  /// This allows a column (or row) slice of a matrix to fill a slice of a vector
  /// without creating an intermediate vector object. It also allows a slice of
  /// a vector to fill a matrix row (or column) slice if the lengths match:
  /// </para>
  /// 
  /// <code>
  /// M.Row(i).Columns(vectorSlice) = this[matrixSlice];
  /// </code>
  /// 
  /// <para>
  /// Methods which take vector parameters expect those vectors to have the same number
  /// of elements. If this doesn't hold, a <see cref="MismatchedSizeException"/> is
  /// thrown.
  /// </para>
  /// 
  /// <para>
  /// Many of the <c>DoubleVector</c> methods return the <c>DoubleVector</c> object
  /// on which they were invoked. This enables convenient multi-method calls.
  /// For example, given <c>x</c>, <c>DoubleVector a = 5 * x.Clone().Apply(Math.Log)</c>
  /// returns a new vector that jas the natural log of every element in  <c>x</c>
  /// scaled by 5.
  /// </para>
  /// 
  /// <para>
  /// A <c>DoubleVector</c> is serializable, both in the binary and XML serialization
  /// mechanisms.
  /// <note type="caution">When using XML serialization, care must be
  /// taken in the case of a default constructed vector. In the case of a default
  /// constructed vector (length 0, no underlying data block), the resulting XML is
  /// not well formed due to the fact that, as member of a larger
  /// class, the vector constructs a element tag named "data" and the vector itself
  /// also constructs an element tag named "data" as required by the vector
  /// serialization interface. When deserializing, if the "data" element that was
  /// constructed is empty (which occurs with a default constructed vector), then a
  /// bogus exception will be thrown. Caveat user.</note></para>
  /// 
  /// <para><b>Dependencies</b></para>
  /// 
  /// <para>
  /// DoubleVector also has dependencies on other native NMath kernel functions that are
  /// resolved at run time. These native functions, which are in the NMath C libraries,
  /// must be present for DoubleVector to operate correctly. These libraries are
  /// installed with the standard NMath product install.
  /// </para>
  /// </remarks>
  [Serializable]
  public class DoubleVector : ISliceable<DoubleVector>, IEnumerable<double>,
    ICloneable, IXmlSerializable
  {
    #region Constructors

    /// <summary>
    /// Constructs a default empty <c>DoubleVector</c>
    /// </summary>
    public DoubleVector()
    {
    }

    /// <summary>
    /// Constructs an uninitialized <c>DoubleVector</c> with length elements, all
    /// values may not be zero initially.
    /// </summary>
    /// <param name="length">Length of vector to create.</param>
    public DoubleVector( int length )
    {
      dataBlock_ = new DoubleDataBlock( length );
      numElements_ = length;
    }

    /// <summary>
    /// Constructs a <c>DoubleVector</c> having <c>length</c> elements,
    /// all initialized to <c>initVal</c>.
    /// </summary>
    /// <param name="length">Vector length.</param>
    /// <param name="initVal">Initialization value.</param>
    public DoubleVector( int length, float initVal )
      : this( length )
    {
      // The float value is widened to double before the fill.
      Set( initVal );
    }

    /// <summary>
    /// Constructs a <c>DoubleVector</c> having <c>length</c> elements,
    /// all initialized to <c>initVal</c>.
    /// </summary>
    /// <param name="length">Vector length.</param>
    /// <param name="initVal">Initialization value.</param>
    public DoubleVector( int length, double initVal )
      : this( length )
    {
      Set( initVal );
    }

    /// <summary>
    /// Constructs a <c>DoubleVector</c> having <c>length</c> elements, initialized
    /// linearly with a starting value of <c>initVal</c> and subsequent increments
    /// of <c>increment</c>.
    /// </summary>
    /// <param name="length">Vector length.</param>
    /// <param name="initVal">Initial value.</param>
    /// <param name="increment">Increment.</param>
    public DoubleVector( int length, double initVal,
      double increment )
    {
      dataBlock_ = new DoubleDataBlock( length );

      // Elements form an arithmetic sequence. Length 4, start 1 and increment 0.5 give 1, 1.5, 2,
      // 2.5.
      for( int i = 0; i < length; i++ )
        dataBlock_[i] = initVal + i * increment;

      numElements_ = length;
    }

    /// <summary>
    /// Constructs a <c>DoubleVector</c> instance of length <c>data.Length</c>
    /// initialized with the values in <c>data</c>.
    /// </summary>
    /// <param name="data">Values with which to initialize vector.</param>
    public DoubleVector( params double[] data )
    {
      // An empty array is rejected. Use the default constructor for a length-zero vector.
      if( data.Length < 1 )
      {
        throw new
          NMathException( Properties.Resources.ConstructorEmptyVector );
      }

      // The input is copied so that later changes to the caller's array do not reach this vector.
      double[] arr = new double[data.Length];
      System.Array.Copy( data, arr, data.Length );

      dataBlock_ = new DoubleDataBlock( arr, 0 );
      numElements_ = data.Length;
    }

    /// <summary>
    /// Constructs a <c>DoubleVector</c> having <c>length</c> elements
    /// with random values drawn from the specified <c>RandomNumberGenerator</c>.
    /// </summary>
    /// <param name="length">Vector length.</param>
    /// <param name="random">Specified random number generator.</param>
    /// <example>
    /// <code>
    /// // Generate a random vector of length 30 whose values are
    /// // distributed according to the standard normal distribution.
    /// DoubleVector v = 
    ///   new DoubleVector( 30, RandomNumberGenerator.StandardNormal );
    ///
    /// // Print the vector.
    /// Console.WriteLine( v );
    /// </code>
    /// </example>
    public DoubleVector( int length, RandomNumberGenerator random )
    {
      dataBlock_ = new DoubleDataBlock( length );
      // The generator fills the whole new block. With stride one, each slot is one element.
      random.Fill( dataBlock_ );

      numElements_ = length;
    }

    /// <summary>
    /// Constructs a <c>DoubleVector</c> of random double-precision floating point
    /// numbers of the given length using the specified random number
    /// distribution.
    /// </summary>
    /// <param name="length">Vector length.</param>
    /// <param name="rngStream">RNG stream to be used to generate
    /// the random number sequence.</param>
    /// <param name="distribution">Specified random number distribution.</param>
    /// <example>
    /// <code>
    /// // Create a double-precision floating point vector of the given length with
    /// // uniformly distributed random values between 1 and 10.
    /// Random rand = new Random();
    /// int length = rand.Next( 1, vectorLength + 1 );
    /// DoubleVector rand = new DoubleVector( length,
    ///   RandomNumberGenerator.DefaultRNG,
    ///   new UniformDoubleDistribution( 1.0, 10.0 ) );
    /// </code>
    /// </example>
    public DoubleVector( int length, RandomNumberStream rngStream,
      IRandomNumberDistribution<double> distribution )
    {
      // The returned array becomes the storage directly, at offset zero.
      double[] rvals = rngStream.Next( distribution, length );
      dataBlock_ = new DoubleDataBlock( rvals, 0 );
      numElements_ = length;
    }

    /// <summary>
    /// Copy constructor.
    /// </summary>
    /// <param name="other"><c>DoubleVector</c> to copy.</param>
    public DoubleVector( DoubleVector other )
      : this( other.numElements_ )
    {
      // The copy reads other's strided elements into this fresh stride-one block, so the result
      // never shares storage with other.
      NMathKernel.Kernel.copy( other.numElements_, other.dataBlock_,
                           other.stride_, dataBlock_, stride_ );
    }

    /// <summary>
    /// Constructs a <c>DoubleVector</c> from the values in the given string.
    /// </summary>
    /// <param name="s">The input vector string.</param>
    /// <remarks>
    /// <example>The string must have the following format, where commas and
    /// double qoutes are omitted:
    /// <code>[ 1.0 2.2 3.2 3.3 ]</code>
    /// </example>
    /// <para>
    /// The strings are parsed by surrounding the substrings between the blanks with
    /// Double.Parse(). A FormatException is thrown if one of these calls fails.
    /// </para>
    /// </remarks>
    public DoubleVector( string s )
    {
      Init( s );
    }

    /// <summary>
    /// Constructs a <c>DoubleVector</c> from the values in the given string.
    /// </summary>
    /// <param name="s">The input vector string.</param>
    /// <param name="styles">Style elements that can be present in s.</param>
    /// <remarks>
    /// <example>For example, a valid string is:
    /// <code>[ 1.0 2.2 3.2 3.3 ]</code>
    /// <para>
    /// The strings are parsed by surrounding the substrings between
    /// [, ' ', and ] with Double.Parse(s, styles). A FormatException is thrown if
    /// one of these calls fails.
    /// </para>
    /// </example>
    /// </remarks>
    public DoubleVector( string s, NumberStyles styles )
    {
      Init( s, styles );
    }

    /// <summary>
    /// Constructs a <c>DoubleVector</c> from the values in the given TextReader.
    /// </summary>
    /// <param name="reader">The input vector TextReader.</param>
    /// <remarks>
    /// <example>A typical input stream is:
    /// <code>[1.0 2.2 3.2 3.3]</code>
    /// <para>
    /// The stream is parsed by character wise until a double quote is read, at which
    /// point, the remainder of the stream is read in. Eventually, the substrings are
    /// parsed using Double.Parse(). A FormatException is thrown if one of these calls
    /// fails.
    /// </para>
    /// </example>
    /// </remarks>
    public DoubleVector( TextReader reader )
    {
      Init( reader );
    }

    /// <summary>
    /// Constructs a <c>DoubleVector</c> from the values in the given TextReader.
    /// </summary>
    /// <param name="reader">The input vector TextReader.</param>
    /// <param name="styles">Style elements that can be present in vector
    /// string.</param>
    /// <remarks>
    /// <example>A typical input stream is:
    /// <code>1.0 2.2 3.2 3.3</code>
    /// Parsing of the stream proceeds as described in the <c>DoubleVector(TextReader)</c>
    /// constructor.
    /// </example>
    /// </remarks>
    public DoubleVector( TextReader reader, NumberStyles styles )
    {
      Init( reader, styles );
    }

    public DoubleDataBlock DataBlock
    {
      get { return dataBlock_; }
      // Replacing the block does not change the length or stride, which must still fit the new
      // block.
      set { dataBlock_ = value; }
    }

    public int Stride => stride_;

    public int Length => numElements_;

    /// <summary>
    /// Constructs a vector from an existing vector by slicing.
    /// </summary>
    /// <param name="block">Data block shared with the new vector.</param>
    /// <param name="length">Number of elements in the new vector.</param>
    /// <param name="stride">Distance between elements in the data block.</param>
    public DoubleVector( DoubleDataBlock block,
      int length, int stride )
    {
      // Perform a shallow copy
      dataBlock_ = block;
      stride_ = stride;
      numElements_ = length;
      current_ = -stride;
    }

    /// <summary>
    /// Constructs a <c>DoubleVector</c> from a <c>System.Data.DataTable</c>.
    /// </summary>
    /// <param name="table"><c>DataTable</c> from which to create vector.</param>
    public DoubleVector( DataTable table ) :
      this( new DataView( table ) )
    {
      // do nothing.
    }

    /// <summary>
    /// Constructs a vector form the <c>System.Data.DataView</c>.
    /// </summary>
    /// <param name="view"><c>DataView</c> from which to create vector.</param>
    public DoubleVector( DataView view ) :
      this( view.Count )
    {
      for( int i = 0; i < numElements_; i++ )
        this[i] = Convert.ToDouble( view[i][0] );
    }

    /// <summary>
    /// Constructs a vector from the <c>DataRowCollection</c>.
    /// </summary>
    /// <param name="rows">The rows from which to create the vector.</param>
    /// <remarks>
    /// <para>
    /// Each row will be converted to a number using <c>Convert.ToDouble</c>.
    /// </para>
    /// </remarks>
    public DoubleVector( DataRowCollection rows ) :
      this( rows.Count )
    {
      // The first column of each row supplies one element.
      for( int i = 0; i < numElements_; i++ )
        this[i] = Convert.ToDouble( rows[i][0] );
    }

    /// <summary>
    /// Constructs a vector from the <c>DataRow[]</c>.
    /// </summary>
    /// <param name="rows">The rows from which to create the vector.</param>
    /// <remarks>
    /// <para>
    /// Each row will be converted to a number using <c>Convert.ToDouble</c>.
    /// </para>
    /// </remarks>
    public DoubleVector( DataRow[] rows ) :
      this( rows.Length )
    {
      // The first column of each row supplies one element.
      for( int i = 0; i < numElements_; i++ )
        this[i] = Convert.ToDouble( rows[i][0] );
    }

    #endregion // Constructors


    #region Exposed

    /// <summary>
    /// Accessor for element vector (with slice indexing).
    /// </summary>
    /// <remarks>
    /// <para>
    /// The vector returned from this operation is a shallow copy (isn't a new
    /// vector, only a shared reference to this vector) of a section
    /// (subvector) of this vector. The sub vector is specified
    /// by the <paramref name="slice"/>. Since the returned vector is a shallow
    /// copy, manipulations on this vector will manipulate the values of
    /// the sub vector on which the method was called.
    /// </para>
    /// </remarks>
    public DoubleVector this[Slice slice]
    {
      get
      {
        int begin = slice.Begin( numElements_ );
        int len = slice.Length( numElements_ );
        int st = slice.Stride;
        ValidateIndices( begin, len, slice.Stride );

        // The new block starts at the slice's first element. The offset is counted in physical
        // slots, so begin 3 on a vector of stride 2 gives offset 6.
        DoubleDataBlock block =
          new DoubleDataBlock( dataBlock_, begin * stride_ );

        // The two strides multiply. A slice stride of 3 on a vector of stride 2 steps 6 slots per
        // element. The returned vector shares storage with this one, so writes through it change
        // this vector.
        return new DoubleVector( block, len, stride_ * slice.Stride );
      }
      set
      {
        int begin = slice.Begin( numElements_ );
        int length = slice.Length( numElements_ );
        // Only a source shorter than the slice is rejected. A longer source fills the slice and
        // its remaining elements are ignored.
        if( value.Length < slice.Length( numElements_ ) )
        {
          throw new IndexOutOfRangeException( string.Format(
            Properties.Resources.IncorrectVectorSliceLength,
            slice.Length( numElements_ ) ) );
      }

        ValidateIndices( begin, length, slice.Stride );

        // Reads start at the source block's own offset with the source stride. Writes start at the
        // slice's first physical slot and step by the combined stride.
        NMathKernel.Kernel.copy( length, value.dataBlock_,
            0, value.stride_, dataBlock_, begin * stride_,
            slice.Stride * stride_ );
    }
    }

    /// <summary>
    /// Accessor for element vector at the given position.
    /// </summary>
    /// <param name="position"><c>Position</c> of the value to retrieve.</param>
    public double this[int position]
    {
      get
      {
        if( position < 0 || position >= numElements_ )
        {
          throw new IndexOutOfRangeException( string.Format(
            Properties.Resources.IncorrectVectorIndex, position ) );
        }
        // The logical index is scaled by the stride. Position 4 at stride 3 reads block slot 12.
        return dataBlock_[position * stride_];
      }
      set
      {
        if( position < 0 || position >= numElements_ )
        {
          throw new IndexOutOfRangeException( string.Format(
            Properties.Resources.IncorrectVectorIndex, position ) );
        }
        // The write uses the same position times stride mapping as the getter, so it reaches
        // shared storage seen by any other vector on this block.
        dataBlock_[position * stride_] = value;
      }
    }

    /// <summary>
    /// Appends the given value to the end of this vector, increasing the size of
    /// this vector by one.
    /// </summary>
    /// <param name="x">The number to append.</param>
    public DoubleVector Append( double x )
    {
      // Growing by one goes through Resize, so the vector is reallocated contiguously and detached
      // from any shared block.
      Resize( Length + 1 );
      this[Length - 1] = x;
      return this;
    }

    /// <summary>
    /// Appends the given vector to the end of this vector, increasing the size of
    /// this vector by the size of the vector appended.
    /// </summary>
    /// <param name="v">The <c>DoubleVector</c> to append to this vector.</param>
    public DoubleVector Append( DoubleVector v )
    {
      int n = Length;
      DoubleVector tmp = Resize( n + v.Length );
      // Range(n, End) covers exactly the v.Length new slots added by the resize.
      this[new Range( n, Position.End )] = v;
      return this;
    }

    /// <summary>
    /// Sets all values of <c>this</c> to zero.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Clear() modifies <b>this</b> object. The return value is provided for
    /// convenience.
    /// </para>
    /// </remarks>
    public DoubleVector Clear()
    {
      // Clear the whole block if this->stride_ is one.
      if( stride_ == 1 )
      {
        // Array.Clear works on the raw array, so the block's offset is added to reach the vector's
        // first element. This is valid only for stride one, where the elements are contiguous.
        Array.Clear( dataBlock_.Data, dataBlock_.Offset, numElements_ );
      }
      else
      {
        // We cannot just reset the whole block, because stride_ > 1, so
        // the logical contents of the block has "holes" in it.
        DoubleVector v = this.Scale( 0 );
      }
      return this;
    }

    /// <summary>
    /// Sets some values of <c>this</c> to zero.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Clear() modifies <b>this</b> object. The return value is provided for
    /// convenience.
    /// </para>
    /// </remarks>
    public DoubleVector Clear( Slice slice )
    {
      // This is a reference comparison against the shared Slice.All instance. An equivalent slice
      // built separately takes one of the other branches.
      if( (object)slice == (object)Slice.All )
      {
        // Eliminate compiler warning
        DoubleVector tmp = Clear();
       }
      // If this vector is sufficiently strided then we are no longer
      // dealing with a range in memory so we shouldn't use the Array.Clear()
      // method.
      else if( slice.Stride == 1 && stride_ == 1 )
      {
        int begin = slice.Begin( numElements_ );
        int length = slice.Length( numElements_ );

        // Check to make sure we're not off the end of the array
        ValidateIndices( begin, length, slice.Stride );

        // Both strides are one, so the slice is a single contiguous run that starts at the block
        // offset plus begin.
        Array.Clear( dataBlock_.Data, dataBlock_.Offset + begin, length );
      }
      else
      {
        // The sliced view shares storage, so scaling it by zero clears those elements in this
        // vector.
        this[slice].Scale( 0 );
      }
      return this;
    }

    /// <summary>
    /// Returns an implementation of <c>IEnumerator</c> that supports iteration
    /// through the elements in a <c>DoubleVector</c> instance.
    /// </summary>
    /// <returns>Enumerator for the current <c>DoubleVector</c>.</returns>
    public IEnumerator<double> GetEnumerator()
    {
      // The struct enumerator is boxed once when returned through the interface.
      return new ElementEnumerator( this );
    }

    /// <summary>
    /// Exposes the enumerator, which supports a simple iteration over a non-generic
    /// collection.
    /// </summary>
    /// <returns>Returns an <c>IEnumerator</c> that can be used to iterate through
    /// the collection.</returns>
    IEnumerator IEnumerable.GetEnumerator()
    {
      return new ElementEnumerator( this );
    }

    /// <summary>
    /// Returns an implementation of <c>IEnumerator</c> that supports iteration
    /// through the elements in a <c>DoubleVector</c> instance.
    /// </summary>
    /// <returns>Enumerator for the current <c>DoubleVector</c>.</returns>
    public IDoubleEnumerator GetDoubleEnumerator()
    {
      return new DoubleEnumerator( this );
    }

    /// <summary>
    /// Returns the L-1 norm of <b>this</b> vector.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The L-1 norm of a column vector is the sum of the (complex) absolute values
    /// of its elements.
    /// </para>
    /// </remarks>
    public double OneNorm()
    {
      return NMathFunctions.AbsSum( this );
    }

    /// <summary>
    /// Returns the L-2 norm of <b>this</b> vector.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The L-2 norm of a vector is defined as the Square Root of the sum of the
    /// squares. That is, the square root of the dot product of the vector with
    /// itself.
    /// </para>
    /// </remarks>
    public double TwoNorm()
    {
      // The norm is the square root of the dot product with itself. For [3, 4] that is sqrt(25) =
      // 5.
      return Math.Sqrt( NMathFunctions.Dot( this, this ) );
    }

    /// <summary>
    /// Returns the square of the L-2 norm of <b>this</b> vector.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The square of the L-2 norm of a vector can be calculated using the dot
    /// product of the vector with itself, as follows:
    /// </para>
    /// 
    /// <code>
    /// double twoNormSquared = Dot(this,this);
    /// </code>
    /// 
    /// <para>
    /// But note that <c>Dot(this,this)</c> uses <c>this[i]</c> twice. The
    /// <c>TwoNormSquared</c> method can be slightly more space and time efficient.
    /// </para>
    /// </remarks>
    public double TwoNormSquared()
    {
      // One dot product of the data with itself, without the square root that TwoNorm takes.
      return NMathKernel.Kernel.dot( numElements_, dataBlock_, stride_, dataBlock_,
        stride_ );
    }

    /// <summary>
    /// Returns the L-infinity norm of <b>this</b> vector.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The L-infinity norm of a column vector is the largest absolute value
    /// in the vector.
    /// </para>
    /// </remarks>
    public double InfinityNorm()
    {
      return NMathFunctions.MaxAbsValue( this );
    }

    /// <summary>
    /// Returns a shallow copy of <b>this</b>.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Returns a new <c>DoubleVector</c> instance that references the
    /// same underlying <c>DoubleDataBlock</c> as <b>this</b>.
    /// </para>
    /// </remarks>
    public DoubleVector ShallowCopy()
    {
      // The copy shares the same block and stride, so writes through either vector are visible in
      // both.
      return new DoubleVector
        {
          dataBlock_ = dataBlock_,
          stride_ = stride_,
          current_ = current_,
          numElements_ = numElements_
        };
    }

    /// <summary>
    /// Returns a deep copy, that is not a shallow copy, of <b>this</b>.
    /// </summary>
    /// <remarks>
    /// <para>Cloned vectors will always have a stride of one.</para>
    /// </remarks>
    public object Clone()
    {
      DoubleVector newVec;
      if( dataBlock_ == null )
      {
        // A vector with no block clones to another default vector with no block.
        newVec = new DoubleVector();
      }
      else
      {
        // The clone always gets its own contiguous stride-one block, even when this vector is a
        // strided slice.
        newVec = new DoubleVector( numElements_ );
        if( numElements_ > 0 )
        {
          // if **this** has stride one, then we can just use Array.Copy since
          // the data in this->dataBlock_ is contiguous.
          if( stride_ == 1 )
          {
            // The copy starts at this block's offset and writes to slot 0 of the new block.
            Array.Copy( dataBlock_.Data, dataBlock_.Offset, newVec.dataBlock_.Data,
              0,
              numElements_ );
          }
          // Otherwise, we need to use the NMath kernel since the data in
          // this->dataBlock_ has "holes".
          else
          {
            // For strided data the kernel gathers every stride-th slot into the contiguous
            // destination.
            NMathKernel.Kernel.copy( numElements_,
                                 dataBlock_, stride_,
                                 newVec.dataBlock_, newVec.stride_ );
          }
        }
      }
      return newVec;
    }

    /// <summary>
    /// Returns a deep copy, that is not a shallow copy, of <b>this</b>. A reference
    /// to <b>this</b> is returned.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Given<code>DoubleVector x;</code>
    /// This method changes the reference to <c>x</c>. The following two statements
    /// both deepen <c>x</c>:
    /// </para>
    /// 
    /// <code>
    /// x = (DoubleVector)x.Clone();   x = x.DeepenThisCopy();
    /// </code>
    /// 
    /// <para>
    /// This member function is useful if you simply want to make a shallow
    /// reference into an instance that manipulates its own data. For
    /// example:
    /// </para>
    /// 
    /// <code>
    /// DoubleVector x, y;
    /// // Initialize x and y to some values...
    /// 
    /// for (int i = 0; i &lt; v.Length; i++)
    /// {
    ///    x[i] += y[Length-i-1];
    /// }
    /// </code>
    /// 
    /// <para>
    /// may be accomplished with:
    /// </para>
    /// 
    /// <code>
    /// DoubleVector x, y;
    /// // Initialize x and y to some values...
    /// 
    /// x.DeepenThisCopy() += y.Reverse();
    /// </code>
    /// 
    /// <para>
    /// Note: this method will always deep-copy x.DataBlock even if x.DataBlock.Offset
    /// != 0.
    /// </para>
    /// </remarks>
    public DoubleVector DeepenThisCopy()
    {
      if( dataBlock_ != null )
      {
        // The new block holds exactly Length elements, so any unused slots before the offset or
        // past the end are dropped.
        DoubleDataBlock tmp = new DoubleDataBlock( numElements_ );
        if( numElements_ > 0 )
        {
          // With stride one the elements are contiguous and can be
          // copied directly.
          if( stride_ == 1 )
          {
            // With stride one the elements are contiguous starting at the block offset, so one
            // array copy is enough.
            Array.Copy( dataBlock_.Data, dataBlock_.Offset, tmp.Data, 0,
              numElements_ );
          }
          else
          {
            NMathKernel.Kernel.copy( numElements_, dataBlock_, stride_, tmp, 1 );
          }
        }
        // Change this object to point to the new block.
        stride_ = 1;
        dataBlock_ = tmp;
      }
      return this;
    }

    /// <summary>
    /// Returns a hash code, which is the exclusive-or combination of the hash
    /// codes of its contents.
    /// </summary>
    public override int GetHashCode()
    {
      // The hash is an XOR of element hashes, so it ignores order and pairs of equal elements
      // cancel. For example, [a, a] and [] both hash to 1.
      int hash = 1;
      for( int i = 0; i < numElements_; ++i )
      {
        hash ^= this[i].GetHashCode();
      }
      return hash;
    }

    /// <summary>
    /// Returns a string representing the values in this vector.
    /// </summary>
    public override string ToString()
    {
      return ToString( null );
    }

    /// <summary>
    /// Returns a string representing the values in this vector using the
    /// methods of the <c>StringBuilder</c> class.
    /// </summary>
    public string ToString( string formatString )
    {
      StringBuilder sb = new StringBuilder();

      sb.Append( '[' );
      for( int i = 0; i < numElements_; i++ )
      {
        // The element is reached through the stride, so a slice prints only its own elements.
        sb.Append( ' ' ).Append( dataBlock_[i * stride_].ToString( formatString ) );
      }

      // A length above 1 means at least one element was written, so a closing space is added. [1,
      // 2] gives "[ 1 2 ]" and an empty vector gives "[]".
      if( sb.Length > 1 )
      {
        sb.Append( ' ' );
      }

      sb.Append( ']' );

      return sb.ToString();
    }

    /// <summary>
    /// Writes this vector to a <c>System.io.TextWriter</c> (file, memory stream,
    /// etc.).
    /// </summary>
    /// <param name="writer"><c>TextWriter</c> object to which to write this vector.</param>
    public void Write( TextWriter writer )
    {
      Write( writer, null );
    }

    /// <summary>
    /// Writes this vector to a <c>System.io.TextWriter</c> (file, memory stream,
    /// etc.)
    /// </summary>
    /// <param name="writer">TextWriter object to which to write this vector.</param>
    /// <param name="formatString">String format to use when writing values.</param>
    public void Write( TextWriter writer, string formatString )
    {
      writer.Write( '[' );
      for( int i = 0; i < numElements_; i++ )
      {
        writer.Write( ' ' );
        writer.Write( dataBlock_[i * stride_].ToString( formatString ) );
      }

      // The layout matches ToString: an empty vector writes "[]", with no inner space.
      if( numElements_ > 0 )
      {
        writer.Write( ' ' );
    }

      writer.Write( ']' );
    }

    /// <summary>
    /// Fills this vector with the specified value.
    /// </summary>
    /// <param name="d">Value to which to set all elements in this vector.</param>
    public DoubleVector Set( double d )
    {
      // if d == 0, clearing is faster
      if( d == 0 )
      {
        // Eliminate compiler warning
        DoubleVector tmp = Clear();
      }
      // Loop is faster than Array.Clear()
      else
      {
        // Copy d into this vector.
        // Note: We can't use Array.Copy since stride_ may be greater than one.
        // Contiguous elements in this vector are not stored contiguously in this->
        // dataBlock.
        int pos = 0;
        // The position advances by the stride, so only this vector's slots are written and slots
        // shared with other views in between are left alone.
        for( int i = 0; i < numElements_; i++ )
        {
          dataBlock_[pos] = d;
          pos += stride_;
      }
      }
      return this;
    }

    /// <summary>
    /// Fills the specified portion of this vector with the specified value.
    /// </summary>
    /// <param name="slice">Slice in which to set values.</param>
    /// <param name="d">Value to set in vector slice.</param>
    public DoubleVector Set( Slice slice, double d )
    {
      // Zero is delegated to Clear(slice), which handles its own bounds checking.
      if( d == 0 )
      {
        // Eliminate compiler warning
        DoubleVector v = Clear( slice );
      }
      else if( (object)slice == (object)Slice.All )
      {
        // Eliminate compiler warning
        DoubleVector v = Set( d );
      }
      else
      {
        int begin = slice.Begin( numElements_ );
        int length = slice.Length( numElements_ );

        // Bounds are checked before any write, so an out-of-range slice changes nothing.
        ValidateIndices( begin, length, slice.Stride );

        // With vector stride 2 and slice stride 3 the step is 6, and begin 1 starts at physical
        // slot 2.
        int stride_prod = stride_ * slice.Stride;
        int pos = begin * stride_;
        for( int i = 0; i < length; i++ )
        {
          dataBlock_[pos] = d;
          pos += stride_prod;
      }
      }
      return this;
    }

    /// <summary>
    /// Applies a function to each element of this vector and returns the result
    /// in a new vector.
    /// </summary>
    /// <param name="function"><c>Function</c> to apply to this vector.</param>
    public DoubleVector Apply( Func<double, double> function )
    {
      // Apply returns a new stride-one vector and leaves this vector unchanged.
      DoubleVector result = new DoubleVector( numElements_ );
      for( int i = 0; i < numElements_; i++ )
      {
        result[i] = function( this[i] );
      }
      return result;
    }

    /// <summary>
    /// Applies a function to each element of this vector and returns the result
    /// in a new vector.
    /// </summary>
    /// <param name="function"><c>Function</c> to apply to this vector.</param>
    /// <param name="x">Additional parameter.</param>
    public DoubleVector Apply( Func<double, double, double> function, double x )
    {
      DoubleVector result = new DoubleVector( numElements_ );
      for( int i = 0; i < numElements_; i++ )
      {
        result[i] = function( this[i], x );
      }
      return result;
    }

    /// <summary>
    /// Applies a function to each element of this vector and returns the result
    /// in a new vector.
    /// </summary>
    /// <param name="function"><c>Function</c> to apply to this vector.</param>
    /// <param name="x">Additional parameter.</param>
    public DoubleVector Apply( Func<double, int, double> function, int x )
    {
      DoubleVector result = new DoubleVector( numElements_ );
      for( int i = 0; i < numElements_; i++ )
      {
        result[i] = function( this[i], x );
      }
      return result;
    }

    /// <summary>
    /// Applies a function to each pair of corresponding elements in this vector
    /// and the specified vector and returns the results in a new vector.
    /// </summary>
    /// <param name="function">Method to apply to pairs of elements from
    /// each vector.</param>
    /// <param name="v">Specified vector.</param>
    /// <exception cref="MismatchedSizeException">Vectors don't have the same
    /// sizes.</exception>
    public DoubleVector Apply( Func<double, double, double> function, DoubleVector v )
    {
      if( numElements_ != v.numElements_ )
      {
        throw new MismatchedSizeException(
          Properties.Resources.MisMatchedVectorSizes, numElements_,
          v.numElements_ );
      }

      DoubleVector result = new DoubleVector( numElements_ );
      for( int i = 0; i < numElements_; i++ )
      {
        result[i] = function( this[i], v[i] );
      }
      return result;
    }

    /// <summary>
    /// Applies a function to each element of this vector and
    /// places the result in the same vector.
    /// </summary>
    /// <param name="function">Method to apply to each element of this vector.</param>
    public DoubleVector Transform( Func<double> function )
    {
      for( int i = 0; i < numElements_; i++ )
      {
        // The existing values are not passed in. Each element is replaced by a fresh call, in
        // index order.
        this[i] = function();
      }
      return this;
    }

    /// <summary>
    /// Applies a function to each element of this vector and
    /// places the result in the same vector.
    /// </summary>
    /// <param name="function">Method to apply to each element of this vector.</param>
    /// <example>To multiply each element of a vector by 5:
    /// <code>
    /// DoubleVector v = new DoubleVector(10, 1, 1);
    /// v.Transform((double x) => x * 5);
    /// </code></example>
    public DoubleVector Transform( Func<double, double> function )
    {
      double d;
      for( int i = 0; i < numElements_; i++ )
      {
        // Elements are read and written through the indexer, so in-place transforms work on
        // strided slices.
        d = this[i];
        this[i] = function( d );
      }
      return this;
    }

    /// <summary>
    /// Applies a function to each element of this vector and
    /// places the result in the same vector.
    /// </summary>
    /// <param name="function">Method to apply to each element of this vector.</param>
    /// <param name="x">Additional int argument.</param>
    public DoubleVector Transform( Func<double, int, double> function, int x )
    {
      double d;
      for( int i = 0; i < numElements_; i++ )
      {
        d = this[i];
        this[i] = function( d, x );
      }
      return this;
    }

    /// <summary>
    /// Applies a function to each element of this vector and
    /// places the result in the same vector.
    /// </summary>
    /// <param name="function">Function to apply to each element of this vector.</param>
    /// <param name="x">Additional double argument.</param>
    /// <remarks>
    /// <example>This member function may be used in conjunction with System.Math:
    /// <code>
    /// DoubleVector v = new DoubleVector(10, 1, 1);
    /// v.Transform(Math.Pow, 2.0);
    /// </code>
    /// </example>
    /// </remarks>
    public DoubleVector Transform( Func<double, double, double> function, double x )
    {
      double d;
      for( int i = 0; i < numElements_; i++ )
      {
        d = this[i];
        this[i] = function( d, x );
      }
      return this;
    }

    /// <summary>
    /// Applies a function to each pair of corresponding elements in this vector and
    /// the specified vector and places the result back in this vector.
    /// </summary>
    /// <param name="function">Method to apply to pairs of elements.</param>
    /// <param name="v">Specified vector.</param>
    /// <exception cref="MismatchedSizeException">Vectors don't have the same
    /// sizes.</exception>
    /// <remarks>
    /// <example>To compute the division of each element of v1 by the
    /// corresponding element in v2, use:
    /// <code>v1.Transform( (double x, double y) => x / y, v2);
    /// </code>
    /// </example>
    /// </remarks>
    public DoubleVector Transform( Func<double, double, double> function, DoubleVector v )
    {
      if( numElements_ != v.numElements_ )
      {
        throw new MismatchedSizeException(
          Properties.Resources.MisMatchedVectorSizes, numElements_,
          v.numElements_ );
      }

      double d;
      for( int i = 0; i < numElements_; i++ )
      {
        d = this[i];
        this[i] = function( d, v[i] );
      }
      return this;
    }

    /// <summary>
    /// Verifies that <c>o</c> is a <c>DoubleVector</c> that
    /// compares element-wise to <b>this</b>.
    /// </summary>
    /// <param name="o">Object to compare.</param>
    public override bool Equals( object o )
    {
      // check for null, or different type.
      if( o == null || o.GetType() != GetType() )
      {
        return false;
      }
      DoubleVector other = (DoubleVector)o;
      if( other.numElements_ != numElements_ )
      {
        return false;
      }

      for( int i = 0; i < numElements_; i++ )
      {
        // NaN compares unequal to itself, so a vector holding NaN is not Equals to itself.
        // NaNEquals treats NaN as equal to NaN.
        if( this[i] != other[i] )
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Verifies that <c>o</c> is a <c>DoubleVector</c> that
    /// compares element-wise to <b>this</b>. This comparison follows general NaN
    /// rules.
    /// </summary>
    /// <param name="o">Object to compare.</param>
    public bool NaNEquals( object o )
    {
      // check for null, or different type.
      if( o == null || o.GetType() != GetType() )
      {
        return false;
      }

      DoubleVector other = (DoubleVector)o;
      if( other.numElements_ != numElements_ )
      {
        return false;
      }

      for( int i = 0; i < numElements_; i++ )
      {
        // In IEEE floating point arithmetic, NaN is not equal to anything,
        // including NaN.  To perform a NaN-specific comparison, we need
        // to check both values for NaN explicitly.
        if( Double.IsNaN( this[i] ) )
        {
          // Both sides being NaN counts as a match. A NaN against a number falls through to the
          // inequality test and returns false.
          if( Double.IsNaN( other[i] ) )
          {
            continue;
          }
        }
        if( this[i] != other[i] )
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Increments each element of this vector by the specified scalar value.
    /// </summary>
    /// <param name="s">Value to add to each element of this vector.</param>
    /// <remarks>
    /// <para>This method is faster than:</para>
    /// <code>
    /// this = this + s;
    /// </code>
    /// </remarks>
    public DoubleVector Increment( double s )
    {
      // The update is done in place through the indexer, so views that share this block see the
      // change.
      for( int i = 0; i < Length; ++i )
      {
        this[i] += s;
      }
      return this;
    }

    /// <summary>
    /// Scales each element of this vector by the specified value.
    /// </summary>
    /// <param name="s">Scalar by which to scale vector elements.</param>
    /// <remarks>
    /// <para>Scale modifies <b>this</b> object. The return value is provided for
    /// convenience. </para>
    /// </remarks>
    public DoubleVector Scale( double s )
    {
      // The scale is done in place on the strided storage. Clear relies on this for strided
      // vectors.
      NMathKernel.Kernel
        .Scale( numElements_, s, dataBlock_, stride_ );
      return this;
    }

    /// <summary>
    /// Resizes this vector to hold the given number of elements.
    /// </summary>
    /// <param name="elements">Number of elements to hold.</param>
    /// <remarks>
    /// <para>
    /// ResizeAndClear completely destroys all underlying data, and sets all elements of this vector
    /// to zero. It does not preserve the original values of this vector object.
    /// </para>
    /// </remarks>
    public DoubleVector ResizeAndClear( int elements )
    {
      // The old block is dropped rather than cleared. Any slices made earlier keep the old data.
      numElements_ = elements;
      dataBlock_ = new DoubleDataBlock( numElements_ );
      // The new block is contiguous, so the stride must return to one. Otherwise indexing would
      // skip slots.
      stride_ = 1;
      return this;
    }

    /// <summary>
    /// Resizes this vector to hold the given number of elements.
    /// </summary>
    /// <param name="elements">Number of elements to hold.</param>
    /// <remarks>
    /// <para>
    /// If the new size of the vector is smaller than the old size, then the number
    /// of elements is set to elements and each element of the vector is set to its
    /// original value.
    /// </para>
    /// <para>
    /// If the new size of the vector is greater than the old size, then the
    /// dataBlock_ is redimensioned to hold the new number of elements, each element
    /// of the vector is set to its original value, and new elements in the vector
    /// are set to zero.
    /// </para>
    /// </remarks>
    public DoubleVector Resize( int elements )
    {
      // If we're shrinking the vector, we don't need to reallocate.
      if( elements <= numElements_ )
      {
        // Shrinking only lowers the count. The block, stride and values beyond the new length stay
        // in place and are not freed.
        numElements_ = elements;
        return this;
      }
      // Need to allocate.
      DoubleDataBlock tmp = new DoubleDataBlock( elements );
      // Existing elements are packed contiguously from the old strided layout. After this the
      // vector has stride one and offset zero.
      NMathKernel.Kernel.copy( numElements_, dataBlock_, stride_, tmp, 1 );
      dataBlock_ = tmp;
      numElements_ = elements;
      stride_ = 1;
      return this;
    }

    #endregion // Exposed


    #region PrivateStuff

    // private instance data...

    /// <summary>
    /// Data block that holds vector elements in memory.
    /// </summary>
    private DoubleDataBlock dataBlock_;       // memory for elements of vector

    /// <summary>
    /// Number of elements in this vector.
    /// </summary>
    private int numElements_;                 // number of elements in sequence

    /// <summary>
    /// Stride.
    /// </summary>
    private int stride_ = 1;                  // physical distance between elements in sequence

    /// <summary>
    /// Current position information used with enumerators.
    /// </summary>
    private int current_ = -1;                // for enumerator (used when vector acts like an enumerator).

    /// <summary>
    /// Constructs a vector from a TextReader.
    /// </summary>
    /// <param name="reader">TextReader from which to construct vector.</param>
    private void Init( TextReader reader )
    {
      // With useStyle false, the None value passed here is ignored.
      Init( reader, NumberStyles.None, false );
    }

    /// <summary>
    /// Constructs a vector from a TextReader using the given styles elements.
    /// </summary>
    /// <param name="reader">TextReader from which to construct vector.</param>
    /// <param name="styles">Allowable number styles when parsing the numbers in
    /// the TextReader.</param>
    private void Init( TextReader reader, NumberStyles styles )
    {
      Init( reader, styles, true );
    }

    /// <summary>
    /// Constructs a vector from a TextReader.
    /// </summary>
    /// <param name="reader">TextReader from which to construct vector.</param>
    /// <param name="styles">Allowable number styles when parsing the numbers in
    /// the TextReader.</param>
    /// <param name="useStyle">True if a styles argument was passed in, false otw.
    /// When false, Double.Parse() is called with its default number styles.</param>
    private void Init( TextReader reader, NumberStyles styles, bool useStyle )
    {
      int ch = reader.Read();
      // Leading whitespace of any kind is skipped before the opening bracket.
      while( ch > -1 && Char.IsWhiteSpace( (char)ch ) )
      {
        ch = reader.Read();
      }

      // Text that does not start with '[' after whitespace, or an empty reader, is rejected before
      // anything is allocated.
      if( ch < 0 || ch != '[' )
      {
        throw new NMathFormatException( Properties.Resources.ParseVectorFail );
      }

      ArrayList al = new ArrayList();

      StringBuilder sb = new StringBuilder();
      ch = reader.Read();
      while( ch > -1 )
      {
        // Only a space or ']' ends a number. Tabs and newlines between values become part of the
        // token and reach double.Parse.
        if( ch == ' ' || ch == ']' )
        {
          if( sb.Length > 0 )
          {
            if( useStyle )
            {
              // The styles argument is used only when the caller supplied one. Otherwise
              // double.Parse runs with its default styles.
              al.Add( double.Parse( sb.ToString(), styles ) );
            }
            else
            {
              al.Add( double.Parse( sb.ToString() ) );
            }
            sb = new StringBuilder();
          }
        }
        else
        {
          sb.Append( (char)ch );
        }

        // Reading stops at the first ']', and anything after it stays unread in the reader.
        if( ch == ']' )
        {
          break;
        }

        ch = reader.Read();
      }

      // The values are gathered first so the block can be sized exactly. For example, "[ 1 2.5 ]"
      // gives two elements.
      dataBlock_ = new DoubleDataBlock( al.Count );
      numElements_ = al.Count;
      for( int i = 0; i < al.Count; i++ )
      {
        this[i] = (double)al[i];
      }
    }

    /// <summary>
    /// Constructs a vector from a string.
    /// </summary>
    /// <param name="s">String from which to construct the vector.</param>
    private void Init( string s )
    {
      // With useStyle false, the None value passed here is ignored.
      Init( s, NumberStyles.None, false );
    }

    /// <summary>
    /// Constructs a vector from a string using the given styles
    /// elements.
    /// </summary>
    /// <param name="s">String from which to construct the vector.</param>
    /// <param name="styles">Allowable number styles used when parsing
    /// the numbers in the string.</param>
    private void Init( string s, NumberStyles styles )
    {
      Init( s, styles, true );
    }

    /// <summary>
    /// Constructs a vector from a string.
    /// </summary>
    /// <param name="s">String from which to construct the vector.</param>
    /// <param name="styles">Allowable number styles when parsing
    /// the numbers in the string.</param>
    /// <param name="useStyle">True if a styles argument was passed in, false otw.
    /// When false, Double.Parse() is called with its default number styles.</param>
    private void Init( string s, NumberStyles styles, bool useStyle )
    {
      // Reset the output string (eat the whitespace).
      string tmpString = s.Trim();

      // Find the number of elements in the string.
      string[] split = s.Split( ' ', '[', ']' );

      // From the number of elements in the string, create the vector.
      int count = 0;
      // Splitting on space and both brackets leaves empty pieces, and only nonempty ones count.
      // For example, "[ 1 2 ]" splits into "", "", "1", "2", "", "", which gives 2.
      for( int i = 0; i < split.Length; ++i )
      {
        string tmp = split[i].Trim();
        if( tmp.Length > 0 )
        {
          ++count;
        }
      }
      // The count pass comes first so the block is allocated once at the exact size before any
      // parsing.
      dataBlock_ = new DoubleDataBlock( count );
      numElements_ = count;

      // Using Double.Parse(), initialize each element of the vector based on the
      // data from the given string.
      int index = 0;
      for( int i = 0; i < split.Length; ++i )
      {
        string tmpString2 = split[i].Trim();
        if( tmpString2.Length > 0 )
        {
          if( useStyle )
          {
            // The index advances only for nonempty pieces, so the values fill the block in order
            // from slot 0.
            dataBlock_[index] = double.Parse( tmpString2, styles );
          }
          else
          {
            dataBlock_[index] = double.Parse( tmpString2 );
          }
          index++;
        }
      }
    }

    /// <summary>
    /// Returns a data table from this vector.
    /// </summary>
    /// <returns>DataTable representing this vector.</returns>
    public DataTable ToDataTable()
    {
      return ToDataTable( new DataTable() );
    }

    /// <summary>
    /// Returns a data table from this vector, with the specifed table name.
    /// </summary>
    /// <param name="name">Name of table.</param>
    /// <returns>DataTable representing this vector.</returns>
    public DataTable ToDataTable( string name )
    {
      return ToDataTable( new DataTable( name ) );
    }

    /// <summary>
    /// Fills the specified table with the contents of this vector.
    /// </summary>
    /// <param name="table">DataTable to fill with this vector's contents.</param>
    /// <returns>The filled table.</returns>
    private DataTable ToDataTable( DataTable table )
    {
      // The table gets one double column, with one row added per element in index order.
      table.Columns.Add( Properties.Resources.DataTableColumnHeader, typeof( double ) );

      object[] row = new object[1];
      for( int i = 0; i < numElements_; i++ )
      {
        row[0] = this[i];
        DataRow dr = table.Rows.Add( row );
      }

      return table;
    }

    /// <summary>
    /// Determines whether or not the area sliced out of this vector lies within
    /// the range of the array. Throws an exception if this is not the case;
    /// </summary>
    /// <param name="begin">Begin position of slice.</param>
    /// <param name="count">Length of slice.</param>
    /// <param name="stride">stride of slice.</param>
    private void ValidateIndices( int begin, int count, int stride )
    {
      // This is the physical index of the last element the slice would touch. With begin 2, count
      // 4 and stride 3, last is 2 + 3*3 = 11, so the vector needs at least 12 elements.
      var last = begin + (stride * (count - 1));
      if( begin >= numElements_ || last >= numElements_ )
      {
        throw new IndexOutOfRangeException( string.Format(
          Properties.Resources.BadVectorStride, begin, count, stride ) );
    }
    }

    /// <summary>
    /// Returns a double array containing the same values as the vector.
    /// </summary>
    /// <returns>Returns a double array containing the same values as the
    /// vector.</returns>
    public double[] ToArray()
    {
      double[] retArray = new double[numElements_];
      for( int index = 0; index < retArray.Length; ++index )
      {
        // Values are read through the indexer, so a strided slice produces only its own elements,
        // packed together.
        retArray[index] = this[index];
      }

      return retArray;
    }

    /// <summary>
    /// Reverses this vector.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Returns a slice of reversed elements from a vector.
    /// Reverses by calling the slice operator with a negative stride.
    /// </para>
    /// </remarks>
    public DoubleVector Reverse()
    {
      // The negative-stride slice shares storage, so writes to the reversed view change this
      // vector.
      return this[new Range( Position.End, Position.Start, -1 )];
    }

    #region XML Serialization Stuff

    /// <summary>
    /// Attribute specifier for the legnth attribute in the XML vector serialization.
    /// </summary>
    public const string XmlLengthAttribute = "length";

    /// <summary>
    /// XML tag elemement for the vector data.
    /// </summary>
    public const string XmlDataElement = "Data";

    /// <summary>
    /// XML tag element for an individual double value in the data element.
    /// </summary>
    public const string XmlDatumElement = "Datum";

    /// <summary>
    /// Event handler for binary serialization, so that serialization occurs on
    /// an "at rest" contiguous memory area.
    /// </summary>
    /// <param name="context">Streaming context (unused).</param>
    [OnSerializing]
    internal void PrepareForSerialization(
      StreamingContext context )
    {
      // Call the deepen the copy of this and make a copy of the
      // data into a contiguous block of data. This makes the final at-rest
      // product uniform and avoids non-documented behavior after
      // deserialization. It also allows everything to work fluidily in
      // the inhomogeneous serialization case.
      DeepenIfStrided();
    }

    /// <summary>
    /// Prepares this vector (and its data block) for serialization by making
    /// a contiguous block of memory that holds the data of the vector.
    /// </summary>
    internal void DeepenIfStrided()
    {
      if( dataBlock_ == null )
      {
        return;
      }
      // A nonzero offset also forces a copy, so the serialized block starts at its own first slot.
      // A vector with stride one and offset zero is left as it is.
      if( Stride != 1 || DataBlock.Offset != 0 )
      {
        // This call changes this vector in place and detaches it from any block it shared.
        DeepenThisCopy();
      }
    }

    /// <summary>
    /// Returns null, implementing IXmlSerializable requirement.
    /// </summary>
    /// <returns>null</returns>
    public XmlSchema GetSchema()
    {
      // Returning null is the expected result for IXmlSerializable.GetSchema.
      return null;
    }

    /// <summary>
    /// Read implementation of the IXmlSerializable interface.
    /// </summary>
    /// <param name="reader">XmlReader for input.</param>
    public void ReadXml( XmlReader reader )
    {
      reader.MoveToElement();
      // Only the first attribute is read, and it is taken to be the length.
      bool returnVal = reader.MoveToFirstAttribute();    // attribute length
      returnVal = reader.ReadAttributeValue();

      // The length read here sizes the block, and exactly that many Datum values are read below.
      numElements_ = reader.ReadContentAsInt();
      dataBlock_ = new DoubleDataBlock( numElements_ );

      if( reader.Read() ) // should be <Data> since our Read must have left off
                          // after the ">" of the length attribute.
      {
        if( reader.Name.Equals( XmlDataElement ) )
        {
          // contents of the Data element (the stuff between <Data> and </Data>
          // next
          returnVal = reader.Read();
          // All of the successive elements of the reader must be <Datum>, so we
          // just read the ones we know we have.
          for( int i = 0; i < dataBlock_.Length; ++i )
          {
            // Each call consumes one Datum element and moves the reader to the next one.
            double dtmp = reader.ReadElementContentAsDouble();
            dataBlock_[i] = dtmp;
          }
        }
      }

      // We have to read one last element (basically, we read the closing tag)
      // and then we have to read an extra element to bump the reader (no, this
      // is not a typo). Questionable elements: 1) we have to do the last read,
      // because in the loop, we're passed the closing data element (</data>).
      // 2) we have to bump the reader so when we're inside the class receiving
      // the DoubleVector members, we are not left off inside an inapropriate
      // place (for example, with strange combinations of </ and > separated
      // across lines, resulting in the reader being left off at what would appear
      // to be spurious characters).
      returnVal = reader.Read();
      // The second read moves the reader past the closing tags, so the containing class resumes at
      // its next member.
      returnVal = reader.Read();
    }

    /// <summary>
    /// Write implementation of the IXmlSerializable interface.
    /// </summary>
    /// <param name="writer">XmlWriter.</param>
    public void WriteXml( XmlWriter writer )
    {
      // Writing XML deepens this vector as a side effect, so it stops sharing its block with other
      // slices.
      DeepenIfStrided();

      // The length is written as an attribute of the enclosing element, ahead of the data. ReadXml
      // takes the first attribute as the length.
      writer.WriteStartAttribute( XmlLengthAttribute );
      writer.WriteValue( numElements_ );
      writer.WriteEndAttribute();

      writer.WriteStartElement( XmlDataElement );

      for( int i = 0; i < numElements_; ++i )
      {
        writer.WriteStartElement( XmlDatumElement );
        writer.WriteValue( this[i] );
        writer.WriteEndElement();
      }

      writer.WriteEndElement();
    }

    #endregion // XML Serialization Stuff
    #endregion // PrivateStuff

    #region Static Utility Functions

    /// <summary>
    /// Reads a <c>DoubleVector</c> from the specified input string.
    /// </summary>
    /// <param name="s">The string from which the vector is to be read.</param>
    /// <returns>A vector</returns>
    /// <remarks>
    /// <para>
    /// If the string doesn't represent a valid vector, then the call
    /// to Parse() will throw a <see cref="NMathFormatException"/>.
    /// </para>
    /// </remarks>
    public static DoubleVector Parse( string s )
    {
      return new DoubleVector( s );
    }

    /// <summary>
    /// Reads a <c>DoubleVector</c> from the specified input string.
    /// </summary>
    /// <param name="s">The string from which the DoubleVector is to be read.</param>
    /// <param name="styles">Number styles permitted in string.</param>
    /// <returns>A <c>DoubleVector</c>.</returns>
    /// <remarks>
    /// <para>
    /// If the string doesn't represent a valid vector, then the call
    /// to Parse() will throw a <see cref="NMathFormatException"/>.
    /// </para>
    /// </remarks>
    public static DoubleVector Parse( string s, NumberStyles styles )
    {
      return new DoubleVector( s, styles );
    }

    /// <summary>
    /// Reads a <c>DoubleVector</c> from the specified input <c>TextReader</c>.
    /// </summary>
    /// <param name="reader">The <c>TextReader</c> from which the
    /// <c>DoubleVector</c> is to be read.</param>
    /// <returns>A <c>DoubleVector</c>.</returns>
    /// <remarks>
    /// <para>
    /// If the string doesn't represent a valid vector, then the call
    /// to Parse() will throw a <see cref="NMathFormatException"/>.
    /// </para>
    /// </remarks>
    public static DoubleVector Parse( TextReader reader )
    {
      return new DoubleVector( reader );
    }

    /// <summary>
    /// Reads a <c>DoubleVector</c> from the specified input <c>TextReader</c>.
    /// </summary>
    /// <param name="reader">The <c>TextReader</c> from which the <c>DoubleVector</c>
    /// is to be read.</param>
    /// <param name="styles">Number styles permitted in string.</param>
    /// <returns>A <c>DoubleVector</c>.</returns>
    /// <remarks>
    /// <para>
    /// If the string doesn't represent a valid vector, then the call
    /// to Parse() will throw a <see cref="NMathFormatException"/>.
    /// </para>
    /// </remarks>
    public static DoubleVector Parse( TextReader reader, NumberStyles styles )
    {
      return new DoubleVector( reader, styles );
    }

    #endregion // Static Utility Functions

    #region Class Arthithmetic Operators

    /// <summary>
    /// Returns the negation of the specified vector.
    /// </summary>
    /// <param name="v"><c>DoubleVector</c> to negate.</param>
    public static DoubleVector Negate( DoubleVector v )
    {
      return -v;
    }

    /// <summary>
    /// Returns a vector by incrementing <c>v</c> by one.
    /// </summary>
    /// <param name="v"><c>DoubleVector</c> whose elements to increment.</param>
    /// <returns>v incremented by one.</returns>
    public static DoubleVector Increment( DoubleVector v )
    {
      // The ++ operator changes v in place and returns the same object, so temp refers to the
      // incremented vector.
      var temp = v;
      v = ++v;
      return temp;
    }

    /// <summary>
    /// Returns a vector by decrementing <c>v</c> by one.
    /// </summary>
    /// <param name="v"><c>DoubleVector</c> whose elements to decrement.</param>
    /// <returns>v decremented by one.</returns>
    public static DoubleVector Decrement( DoubleVector v )
    {
      // The -- operator changes v in place, so orig refers to the decremented vector.
      var orig = v;
      v = --v;
      return orig;
    }

    /// <summary>
    /// Returns a vector by adding the elements of one vector to another.
    /// </summary>
    /// <param name="v">First vector.</param>
    /// <param name="w">Second vector.</param>
    /// <exception cref="MismatchedSizeException">vectors don't have the same sizes.</exception>
    public static DoubleVector Add( DoubleVector v, DoubleVector w )
    {
      return v + w;
    }

    /// <summary>
    /// Returns a vector by adding a scalar to each element of a vector.
    /// </summary>
    /// <param name="v"><c>DoubleVector</c> to increment by s.</param>
    /// <param name="s">Value by which to increment each element in <c>v</c>.</param>
    public static DoubleVector Add( DoubleVector v, double s )
    {
      return v + s;
    }

    /// <summary>
    /// Returns a vector by adding a scalar to each element of a vector.
    /// </summary>
    /// <param name="s">Value by which to increment each element in <c>v</c>.</param>
    /// <param name="v"><c>DoubleVector</c> to increment by s.</param>
    public static DoubleVector Add( double s, DoubleVector v )
    {
      return s + v;
    }

    /// <summary>
    /// Adds the elements of two vectors and stores the results into a third.
    /// </summary>
    /// <param name="u">Result vector.</param>
    /// <param name="v">First vector to sum.</param>
    /// <param name="w">Second vector to sum.</param>
    /// <remarks>
    /// <para>
    /// Sometimes there are accuracy issues with this method when the vectors are
    /// garbage-collected uninitialized memory.
    /// </para>
    /// </remarks>
    public static void Add( DoubleVector u, DoubleVector v, DoubleVector w )
    {
      // The kernel runs over u's length and checks no size, so every mismatch is raised here.
      if( u.numElements_ != v.numElements_ || u.numElements_ != w.numElements_ )
      {
        throw new MismatchedSizeException(
          Properties.Resources.MisMatchedVectorSizes,
          u.numElements_, v.numElements_, w.numElements_ );
      }

      NMathKernel.Kernel.Add( u.Length, u.dataBlock_, u.stride_,
        v.dataBlock_, v.stride_, w.dataBlock_, w.stride_ );
    }

    /// <summary>
    /// Adds a scalar to each element of a vector and stores the result in a second
    /// vector. The vector into which to store the result is specifed first.
    /// </summary>
    /// <param name="u">Result vector.</param>
    /// <param name="v">Vector in which to place result.</param>
    /// <param name="s">Value to add to each element of input vector to create result.</param>
    public static void Add( DoubleVector u, double s, DoubleVector v )
    {
      if( u.numElements_ != v.numElements_ )
      {
        throw new MismatchedSizeException(
          Properties.Resources.MisMatchedVectorSizes,
          u.numElements_, v.numElements_ );
      }

      // If the input vector u is sufficiently strided, the calculations of the result
      // will clobber the input values, which are needed during the addition. So we
      // clone the input vector in this case.
      if( (object)u == (object)v )
      {
        // The result is built in v, and v is overwritten with s before u is read. When u and v are
        // the same object, u must first become an independent copy.
        u = (DoubleVector)u.Clone();
      }
      else if( u.dataBlock_.Data == v.dataBlock_.Data )
      {
        // Distinct vectors can still share one array, for example two slices of a single vector.
        // Deepening u gives it its own block before v is overwritten.
        u.DeepenThisCopy();
      }

      // This step is performed to avoid side effects between v and s if v is an
      // alias for s.
      v.Set( s );

      // v now holds s in every slot, and u is accumulated into it. The result is s + u[i] in v.
      NMathKernel.Kernel.Add( u.Length, u.dataBlock_, u.stride_, v.dataBlock_,
        v.stride_ );
    }

    /// <summary>
    /// Adds a scalar to each element of a vector and stores the result in a second
    /// vector. The vector into which to store the result is specifed first.
    /// </summary>
    /// <param name="s">Value to add to each element of input vector to create result.</param>
    /// <param name="u">Input vector.</param>
    /// <param name="v">Vector in which to place result.</param>
    /// <remarks>
    /// <para>
    /// Note that at least in .Net, ISliceable.operator + is commutative, but this
    /// static version is NOT commutative if
    /// </para>
    /// <code>
    /// DoubleVector.Add( double s, DoubleVector x) !=  DoubleVector.Add( DoubleVector x, double s)
    /// </code>
    /// </remarks>
    public static void Add( double s, DoubleVector u, DoubleVector v )
    {
      if( u.numElements_ != v.numElements_ )
      {
        throw new MismatchedSizeException(
          Properties.Resources.MisMatchedVectorSizes,
          u.numElements_, v.numElements_ );
      }

      // If the input vector u is sufficiently strided, the calculations of the result
      // will clobber the input values, which are needed during the addition. So we
      // clone the input vector in this case.
      if( (object)u == (object)v )
      {
        u = (DoubleVector)u.Clone();
      }
      else if( u.dataBlock_.Data == v.dataBlock_.Data )
      {
        // This is the same storage-sharing guard as in the other overload. Deepening u keeps the
        // later v.Set from overwriting u's inputs.
        DoubleVector tmp = u.DeepenThisCopy();
      }

      // This step is performed to avoid side effects between v and s if v is an
      // alias for s.
      DoubleVector tmp2 = v.Set( s );

      NMathKernel.Kernel.Add( u.Length, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_ );
    }

    /// <summary>
    /// Subtracts the elements of one vector from another.
    /// </summary>
    /// <param name="v">First vector to subtract.</param>
    /// <param name="w">Second vector to subtract.</param>
    /// <exception cref="MismatchedSizeException">Vectors don't have the same sizes.</exception>
    public static DoubleVector Subtract( DoubleVector v, DoubleVector w )
    {
      return v - w;
    }

    /// <summary>
    /// Subtracts a scalar from each element of a vector.
    /// </summary>
    /// <param name="v">Vector from which to subtract.</param>
    /// <param name="s">value to subtract from each element in v, which remains unmodified.</param>
    public static DoubleVector Subtract( DoubleVector v, double s )
    {
      return v - s;
    }

    /// <summary>
    /// Subtracts each element of a vector a scalar.
    /// </summary>
    /// <param name="s">Value from each element in v, which remains unmodified.</param>
    /// <param name="v">Vector from which to subtract.</param>
    public static DoubleVector Subtract( double s, DoubleVector v )
    {
      return s - v;
    }

    /// <summary>
    /// Multiplies the elements of two vectors.
    /// </summary>
    /// <param name="v">First vector.</param>
    /// <param name="w">Second vector.</param>
    /// <exception cref="MismatchedSizeException">Vectors don't have the same sizes.</exception>
    public static DoubleVector Multiply( DoubleVector v, DoubleVector w )
    {
      return v * w;
    }

    /// <summary>
    /// Multiplies a complex scalar by a double vector (point-wise).
    /// </summary>
    /// <param name="c"><c>DoubleComplex</c> scalar.</param>
    /// <param name="v">Vector to be multiplied by re(c) + im(c)*i elementwise.</param>
    public static DoubleComplexVector Multiply( DoubleComplex c, DoubleVector v )
    {
      return c * v;
    }

    /// <summary>
    /// Multiplies a complex variable by a vector on a point-by-point basis.
    /// </summary>
    /// <param name="v"><c>DoubleVector</c>.</param>
    /// <param name="c"><c>DoubleComplex</c> scalar to multiply by v.</param>
    public static DoubleComplexVector Multiply( DoubleVector v, DoubleComplex c )
    {
      return v * c;
    }

    /// <summary>
    /// Subtracts the elements of <c>v</c> and <c>w</c> and stores the result into
    /// <c>u</c>.
    /// </summary>
    /// <param name="u">Result vector.</param>
    /// <param name="v">First vector to subtract.</param>
    /// <param name="w">Second vector to subtract.</param>
    public static void Subtract( DoubleVector u, DoubleVector v, DoubleVector w )
    {
      // The kernel runs over u's length and checks no size, so every mismatch is raised here.
      if( u.numElements_ != v.numElements_ || u.numElements_ != w.numElements_ )
      {
        throw new MismatchedSizeException(
          Properties.Resources.MisMatchedVectorSizes,
          u.numElements_, v.numElements_, w.numElements_ );
      }

      NMathKernel.Kernel.Subtract( u.Length, u.dataBlock_, u.stride_,
        v.dataBlock_, v.stride_, w.dataBlock_, w.stride_ );
    }

    /// <summary>
    /// Subtracts a scalar to each element of a vector and stores the result in a second
    /// vector. The vector into which to store the result is specifed first.
    /// </summary>
    /// <param name="u">Result vector.</param>
    /// <param name="v">Vector in which to place result.</param>
    /// <param name="s">Value to add to each element of input vector to create result.</param>
    public static void Subtract( DoubleVector u, double s, DoubleVector v )
    {
      if( u.numElements_ != v.numElements_ )
      {
        throw new MismatchedSizeException(
          Properties.Resources.MisMatchedVectorSizes,
          u.numElements_, v.numElements_ );
    }

      // If the input vector u is sufficiently strided, the calculations of the result
      // will clobber the input values, which are needed during the subtraction. So we
      // clone the input vector in this case.
      if( (object)u == (object)v )
      {
        u = (DoubleVector)u.Clone();
      }
      else if( u.dataBlock_.Data == v.dataBlock_.Data )
      {
        // u gets its own block before v is overwritten with -s, because the two share one array.
        DoubleVector tmp = u.DeepenThisCopy();
      }

      // This step is performed to avoid side effects between v and s if v is an
      // alias for s.
      DoubleVector tmp2 = v.Set( -s );

      // v is preset to -s and u is added to it, so v[i] = u[i] - s. For example, u = 7 and s = 2
      // give 5.
      NMathKernel.Kernel.Add( u.Length, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_ );
    }

    /// <summary>
    /// Subtracts a scalar to each element of a vector and stores
    /// the result in a second vector. The vector into which to store
    /// the result is specifed first.
    /// </summary>
    /// <param name="s">Value to subtract from each element of input vector to create result.</param>
    /// <param name="u">Input vector.</param>
    /// <param name="v">Vector in which to place result.</param>
    public static void Subtract( double s, DoubleVector u, DoubleVector v )
    {
      if( u.numElements_ != v.numElements_ )
      {
        throw new MismatchedSizeException(
          Properties.Resources.MisMatchedVectorSizes,
          u.numElements_, v.numElements_ );
      }

      // If the input vector u is sufficiently strided, the calculations of the result
      // will clobber the input values, which are needed during the subtraction. So we
      // clone the input vector in this case.
      if( (object)u == (object)v )
      {
        u = (DoubleVector)u.Clone();
      }
      else if( u.dataBlock_.Data == v.dataBlock_.Data )
      {
        // u gets its own block before v is preset, because the two share one array.
        DoubleVector tmp = u.DeepenThisCopy();
      }

      // This step is performed to avoid side effects between v and s if v is an
      // alias for s.
      DoubleVector tmp2 = v.Set( -s );
      // This step leaves v[i] = u[i] - s.
      NMathKernel.Kernel.Add( u.Length, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_ );
      // Negating the previous result gives s - u[i]. With s = 5 and u = 2: -5 + 2 = -3, then
      // negated to 3.
      DoubleVector tmp3 = v.Scale( -1 );
    }

    /// <summary>
    /// Multiplies each element of a vector by a scalar.
    /// </summary>
    /// <param name="v">First vector.</param>
    /// <param name="s">Value by which to scale elements of first vector.</param>
    public static DoubleVector Multiply( DoubleVector v, double s )
    {
      return v * s;
    }

    /// <summary>
    /// Multiplies each element of a vector by a scalar.
    /// </summary>
    /// <param name="s">Value by which to scale elements of first vector.</param>
    /// <param name="v">First vector.</param>
    public static DoubleVector Multiply( double s, DoubleVector v )
    {
      return s * v;
    }

    /// <summary>
    /// Multiplies the elements of <c>v</c> and <c>w</c> and stores the result into
    /// <c>u</c>.
    /// </summary>
    /// <param name="u">Result vector.</param>
    /// <param name="v">First vector to multiply.</param>
    /// <param name="w">Second vector to mulitply.</param>
    public static void Multiply( DoubleVector u, DoubleVector v, DoubleVector w )
    {
      // The kernel runs over u's length and checks no size, so every mismatch is raised here.
      if( u.numElements_ != v.numElements_ || u.numElements_ != w.numElements_ )
      {
        throw new MismatchedSizeException(
          Properties.Resources.MisMatchedVectorSizes,
          u.numElements_, v.numElements_, w.numElements_ );
      }

      NMathKernel.Kernel.Multiply( u.Length, u.dataBlock_, u.stride_,
        v.dataBlock_, v.stride_, w.dataBlock_, w.stride_ );
    }

    /// <summary>
    /// Multiplies a scalar to each element of a vector and stores the result in a second
    /// vector. The vector into which to store the result is specifed first.
    /// </summary>
    /// <param name="u">Result vector.</param>
    /// <param name="v">Vector in which to place result.</param>
    /// <param name="s">Value to add to each element of input vector to create result.</param>
    public static void Multiply( DoubleVector u, double s, DoubleVector v )
    {
      if( u.numElements_ != v.numElements_ )
      {
        throw new MismatchedSizeException(
          Properties.Resources.MisMatchedVectorSizes,
          u.numElements_, v.numElements_ );
      }

      // The scaled values of v are written into u's slots using u's stride.
      NMathKernel.Kernel.Multiply( u.numElements_, s, u.dataBlock_, u.stride_,
        v.dataBlock_, v.stride_ );
    }

    /// <summary>
    /// Multiplies a scalar to each element of a vector and stores the result in a second
    /// vector. The vector into which to store the result is specifed first.
    /// </summary>
    /// <param name="s">Value to add to each element of input vector to create result.</param>
    /// <param name="u">Input vector.</param>
    /// <param name="v">Vector in which to place result.</param>
    public static void Multiply( double s, DoubleVector u, DoubleVector v )
    {
      // Argument order does not matter, so this delegates to the (u, s, v) overload.
      Multiply( u, s, v );
    }

    /// <summary>
    /// Divides the elements of one vector by another.
    /// </summary>
    /// <param name="v">First vector.</param>
    /// <param name="w">Second vector.</param>
    /// <exception cref="MismatchedSizeException">Vectors don't have the same sizes.</exception>
    public static DoubleVector Divide( DoubleVector v, DoubleVector w )
    {
      return v / w;
    }

    /// <summary>
    /// Divides each element of a vector by a scalar.
    /// </summary>
    /// <param name="v">First vector.</param>
    /// <param name="s">Value by which to divide elements in <c>v</c>.</param>
    /// <exception cref="DivideByZeroException">s equals zero.</exception>
    public static DoubleVector Divide( DoubleVector v, double s )
    {
      return v / s;
    }

    /// <summary>
    /// Divides a scalar by each element of a vector.
    /// </summary>
    /// <param name="s">Value first vector.</param>
    /// <param name="v">Vector by which to divide each element in <c>s</c> to create result.</param>
    /// <exception cref="DivideByZeroException">Some element in <c>v</c> contains zero.</exception>
    public static DoubleVector Divide( double s, DoubleVector v )
    {
      return s / v;
    }

    /// <summary>
    /// Divides the elements of <b>v</b> by the elements of <b>w</b> and stores the
    /// result into <b>u</b>.
    /// </summary>
    /// <param name="u">Result vector.</param>
    /// <param name="v">First vector to divide.</param>
    /// <param name="w">Second vector to divide.</param>
    public static void Divide( DoubleVector u, DoubleVector v, DoubleVector w )
    {
      // The kernel runs over u's length and checks no size, so every mismatch is raised here.
      if( u.numElements_ != v.numElements_ || u.numElements_ != w.numElements_ )
      {
        throw new MismatchedSizeException(
          Properties.Resources.MisMatchedVectorSizes,
          u.numElements_, v.numElements_, w.numElements_ );
      }

      NMathKernel.Kernel.Divide( u.Length, u.dataBlock_, u.stride_,
        v.dataBlock_, v.stride_, w.dataBlock_, w.stride_ );
    }

    /// <summary>
    /// Divides each element of <b>v</b> by a scalar and stores the result in
    /// <b>u</b>.
    /// </summary>
    /// <param name="u">Result vector.</param>
    /// <param name="s">Scalar to divide each element of <b>v</b>.</param>
    /// <param name="v">Input vector.</param>
    /// <exception cref="DivideByZeroException"><b>s</b> is zero.</exception>
    public static void Divide( DoubleVector u, double s, DoubleVector v )
    {
      if( u.numElements_ != v.numElements_ )
      {
        throw new MismatchedSizeException(
          Properties.Resources.MisMatchedVectorSizes,
          u.numElements_, v.numElements_ );
      }

      // The kernel function only has Scale, not Divide, so we have to use Multiply
      NMathKernel.Kernel.Multiply( u.numElements_, 1.0 / s, u.dataBlock_, u.stride_,
        v.dataBlock_, v.stride_ );
    }

    /// <summary>
    /// Divides a scalar by each element of <b>v</b> and stores the result in
    /// <b>u</b>.
    /// </summary>
    /// <param name="u">Result vector.</param>
    /// <param name="s">Scalar to divide by <b>v</b>.</param>
    /// <param name="v">Input vector.</param>
    /// <exception cref="DivideByZeroException">Some element in <b>v</b> is zero.</exception>
    public static void Divide( double s, DoubleVector u, DoubleVector v )
    {
      if( u.numElements_ != v.numElements_ )
      {
        throw new MismatchedSizeException(
          Properties.Resources.MisMatchedVectorSizes,
          u.numElements_, v.numElements_ );
      }

      // We need to create a vector that stores s at each value.
      DoubleVector scalarVect = new DoubleVector( u.numElements_, s );

      NMathKernel.Kernel.Divide( u.numElements_, scalarVect.dataBlock_, scalarVect.stride_,
        u.dataBlock_, u.stride_, v.dataBlock_, v.stride_ );
    }

    #endregion // Class arthithmetic operators

    #region Comparison, Conversion, and General Purpose Operators

    /// <summary>
    /// Returns a vector of type double that is a deep copy of the specified
    /// vector of type <c>FloatVector</c>.
    /// </summary>
    /// <param name="v">The vector to be converted.</param>
    /// <returns>
    /// A vector of type <c>double</c> that is a deep copy of the specified
    /// vector of type <c>FloatVector</c>.
    /// </returns>
    public static implicit operator DoubleVector( FloatVector v )
    {
      DoubleVector rv = new DoubleVector( v.Length );
      for( int i = 0; i < rv.Length; i++ )
      {
        // Each float is widened to double into a new stride-one vector.
        rv[i] = (double)v[i];
      }
      return rv;
    }

    /// <summary>
    /// Verifies that two <c>DoubleVector</c>s are equal (see <c>Equals</c>).
    /// </summary>
    /// <param name="v">First vector in comparison.</param>
    /// <param name="w">Second vector in comparison.</param>
    public static bool operator == ( DoubleVector v, DoubleVector w )
    {
      // The comparison is delegated to w.Equals. If w is null, the result is true only when v is
      // also null.
      if( (object)w != null )
      {
        return w.Equals( v );
      }
      else
      {
        return (object)v == null;
      }
    }

    /// <summary>
    /// Verifies that two <c>DoubleVector</c>s are not equal: NOT (v == w).
    /// </summary>
    /// <param name="v">First vector in comparison.</param>
    /// <param name="w">Second vector in comparison.</param>
    public static bool operator != ( DoubleVector v, DoubleVector w )
    {
      return !( v == w );
    }
    #endregion // Comparison, Conversion and General Purpose Operators.

    #region Datatype-specific Operators

    /// <summary>
    /// Unary plus operator.
    /// </summary>
    /// <param name="v">Vector to pass through plus operator.</param>
    public static DoubleVector operator + ( DoubleVector v )
    {
      // Unary plus returns the same instance, not a copy.
      return v;
    }

    /// <summary>
    /// Unary negation operator.
    /// </summary>
    /// <param name="v">Vector to negate.</param>
    public static DoubleVector operator - ( DoubleVector v )
    {
      DoubleVector tmp = new DoubleVector( v.numElements_ );
      // Negation writes into a new stride-one vector, and the source is left unchanged.
      NMathKernel.Kernel.Negate( v.numElements_, v.dataBlock_, v.stride_, tmp.dataBlock_,
        tmp.stride_ );
      return tmp;
    }

    /// <summary>
    /// Unary increment operator. Increments each element of the vector in
    /// place and returns the same vector.
    /// </summary>
    /// <param name="v">Vector to increment.</param>
    public static DoubleVector operator ++ ( DoubleVector v )
    {
      // The increment is done in place on the strided storage, with no new vector created.
      NMathKernel.Kernel.Increment( v.numElements_, v.dataBlock_, v.stride_ );
      return v;
    }

    /// <summary>
    /// Unary decrement operator. Decrements each element of the vector in
    /// place and returns the same vector.
    /// </summary>
    /// <param name="v">Vector to decrement.</param>
    public static DoubleVector operator -- ( DoubleVector v )
    {
      // The decrement is done in place on the strided storage.
      NMathKernel.Kernel.Decrement( v.numElements_, v.dataBlock_, v.stride_ );
      return v;
    }

    /// <summary>
    /// Returns a vector by adding the elements of one vector to another.
    /// </summary>
    /// <param name="v">First vector.</param>
    /// <param name="w">Second vector.</param>
    /// <exception cref="MismatchedSizeException">Vectors don't have the same sizes</exception>
    public static DoubleVector operator + ( DoubleVector v, DoubleVector w )
    {
      // check dimensions
      if( v.numElements_ != w.numElements_ )
      {
        throw new MismatchedSizeException(
          Properties.Resources.MisMatchedVectorSizes, v.numElements_, w.numElements_ );
      }

      DoubleVector tmp = new DoubleVector( v.numElements_ );
      // The sum is written into a new vector, and neither operand is modified.
      NMathKernel.Kernel.Add( v.numElements_,
        v.dataBlock_, v.stride_,
        w.dataBlock_, w.stride_,
        tmp.dataBlock_, tmp.stride_ );
      return tmp;
    }

    /// <summary>
    /// Addition assignment operator.
    /// </summary>
    /// <param name="v">Vector to be incremented.</param>
    /// <param name="s">Value by which to increment <c>v</c>.</param>
    /// <returns>A new vector of the same size as v, which hold the scalar plus
    /// each element of v.</returns>
    public static DoubleVector operator + ( DoubleVector v, double s )
    {
      // The result starts filled with s, and v is added into it. v itself is not modified.
      DoubleVector vs = new DoubleVector( v.numElements_, s );
      NMathKernel.Kernel.Add( v.numElements_, v.dataBlock_, v.stride_, vs.dataBlock_,
        vs.stride_ );
      return vs;
    }

    /// <summary>
    /// Addition assignment operator.
    /// </summary>
    /// <param name="s">Value by which to increment <c>v</c>.</param>
    /// <param name="v">Static class member to be incremented.</param>
    /// <returns>A new vector of the same size as v, which hold the scalar plus
    /// each element of v.</returns>
    public static DoubleVector operator + ( double s, DoubleVector v )
    {
      // The result starts filled with s, and v is added into it. Addition is symmetric, so this
      // matches v + s.
      DoubleVector vs = new DoubleVector( v.numElements_, s );
      NMathKernel.Kernel.Add( v.numElements_, v.dataBlock_, v.stride_, vs.dataBlock_,
        vs.stride_ );
      return vs;
    }

    /// <summary>
    /// Returns a vector by subtracting the elements of one vector from another.
    /// </summary>
    /// <param name="v">First vector in subtraction to subtract <c>w</c> from.</param>
    /// <param name="w">Second vector in subtraction subtracted from <c>v</c>.</param>
    /// <exception cref="MismatchedSizeException">Vectors don't have the same sizes.</exception>
    public static DoubleVector operator - ( DoubleVector v, DoubleVector w )
    {
      if( v.numElements_ != w.numElements_ )
      {
        throw new MismatchedSizeException(
          Properties.Resources.MisMatchedVectorSizes, v.numElements_, w.numElements_ );
      }

      DoubleVector tmp = new DoubleVector( v.numElements_ );
      NMathKernel.Kernel.Subtract( v.numElements_,
        v.dataBlock_, v.stride_,
        w.dataBlock_, w.stride_,
        tmp.dataBlock_, tmp.stride_ );
      return tmp;
    }

    /// <summary>
    /// Returns a vector by subtracting a scalar from the elements of a vector.
    /// </summary>
    /// <param name="v">Vector.</param>
    /// <param name="s">Scalar.</param>
    public static DoubleVector operator - ( DoubleVector v, double s )
    {
      // The result is filled with -s and v is added, giving v[i] - s. For example, v = 10 and s =
      // 3 give 7.
      DoubleVector vs = new DoubleVector( v.numElements_, -s );
      NMathKernel.Kernel.Add( v.numElements_, v.dataBlock_, v.stride_, vs.dataBlock_,
        vs.stride_ );
      return vs;
    }

    /// <summary>
    /// Returns a vector by subtracting the elements of a vector from a scalar.
    /// </summary>
    /// <param name="s">Scalar.</param>
    /// <param name="v">Vector.</param>
    public static DoubleVector operator - ( double s, DoubleVector v )
    {
      DoubleVector vs = new DoubleVector( v.numElements_, s );
      // The result starts as s and v is subtracted from it, giving s - v[i].
      NMathKernel.Kernel.Subtract( v.numElements_, vs.dataBlock_, vs.stride_,
        v.dataBlock_, v.stride_ );
      return vs;
    }

    /// <summary>
    /// Returns a vector by multiplying the elements of two vectors.
    /// </summary>
    /// <param name="v">First vector.</param>
    /// <param name="w">Second vector.</param>
    /// <exception cref="MismatchedSizeException">Vectors don't have the same sizes.</exception>
    public static DoubleVector operator * ( DoubleVector v, DoubleVector w )
    {
      if( v.numElements_ != w.numElements_ )
      {
        throw new MismatchedSizeException(
          Properties.Resources.MisMatchedVectorSizes, v.numElements_, w.numElements_ );
      }

      DoubleVector tmp = new DoubleVector( v.numElements_ );
      NMathKernel.Kernel.Multiply( v.numElements_,
        v.dataBlock_, v.stride_,
        w.dataBlock_, w.stride_,
        tmp.dataBlock_, tmp.stride_ );
      return tmp;
    }

    /// <summary>
    /// Returns a vector by multiplying a vector by a scalar.
    /// </summary>
    /// <param name="v">First vector.</param>
    /// <param name="s">Value to multiply to each element of <c>v</c>.</param>
    public static DoubleVector operator * ( DoubleVector v, double s )
    {
      DoubleVector tmp = new DoubleVector( v.numElements_ );
      NMathKernel.Kernel.Multiply( v.numElements_, s,
        v.dataBlock_, v.stride_, tmp.dataBlock_, tmp.stride_ );
      return tmp;
    }

    /// <summary>
    /// Returns a vector by multiplying a vector by a scalar.
    /// </summary>
    /// <param name="s">Value to multiply to each element of <c>v</c>.</param>
    /// <param name="v">First vector.</param>
    public static DoubleVector operator * ( double s, DoubleVector v )
    {
      DoubleVector tmp = new DoubleVector( v.numElements_ );
      NMathKernel.Kernel.Multiply( v.numElements_, s,
        v.dataBlock_, v.stride_, tmp.dataBlock_, tmp.stride_ );
      return tmp;
    }

    /// <summary>
    /// Multiplies a complex scalar by a double vector (point-wise).
    /// </summary>
    /// <param name="c"><c>DoubleComplex</c> scalar.</param>
    /// <param name="v">Vector to be multiplied by re(c) + im(c)*i elementwise.</param>
    public static DoubleComplexVector operator * ( DoubleComplex c, DoubleVector v )
    {
      DoubleComplexVector result = new DoubleComplexVector( v.numElements_ );

      // Turn vec into complex, vector and then do the complex mult, storing to the
      // result.
      DoubleComplexVector cmplxVec = new DoubleComplexVector( (DoubleComplexVector)v );
      NMathKernel.Kernel.Multiply( cmplxVec.Length, c, cmplxVec.DataBlock,
        cmplxVec.Stride, result.DataBlock, result.Stride );

      return result;
    }

    /// <summary>
    /// Multiplies a complex variable by a vector on a point-by-point basis.
    /// </summary>
    /// <param name="v"><c>DoubleVector</c>.</param>
    /// <param name="c"><c>DoubleComplex</c> scalar to multiply by v.</param>
    public static DoubleComplexVector operator * ( DoubleVector v, DoubleComplex c )
    {
      DoubleComplexVector result = new DoubleComplexVector( v.numElements_ );

      // Turn vec into complex vector and then do the complex mult,
      // storing it in the result.
      DoubleComplexVector cmplxVec = new DoubleComplexVector( (DoubleComplexVector)v );
      NMathKernel.Kernel.Multiply( cmplxVec.Length, c, cmplxVec.DataBlock,
        cmplxVec.Stride, result.DataBlock, result.Stride );

      return result;
    }

    /// <summary>
    /// Divides the elements of one vector by another.
    /// </summary>
    /// <param name="v">First vector.</param>
    /// <param name="w">Second vector.</param>
    /// <exception cref="MismatchedSizeException">Vectors don't have the same sizes.</exception>
    public static DoubleVector operator / ( DoubleVector v, DoubleVector w )
    {
      if( v.numElements_ != w.numElements_ )
      {
        throw new MismatchedSizeException(
          Properties.Resources.MisMatchedVectorSizes, v.numElements_, w.numElements_ );
      }

      DoubleVector tmp = new DoubleVector( v.numElements_ );
      NMathKernel.Kernel.Divide( v.Length, v.dataBlock_, v.stride_,
        w.dataBlock_, w.stride_, tmp.dataBlock_, tmp.stride_ );
      return tmp;
    }

    /// <summary>
    /// Divides the elements of a vector by a scalar.
    /// </summary>
    /// <param name="v">Vector to be divided.</param>
    /// <param name="s">Value to divide each element of <c>v</c>.</param>
    /// <exception cref="DivideByZeroException"><c>s</c> equals zero.</exception>
    public static DoubleVector operator / ( DoubleVector v, double s )
    {
      // Division by a scalar is done as multiplication by its reciprocal, which returns a new
      // stride-one vector.
      return ( 1.0 / s ) * v;
    }

    /// <summary>
    /// Divides a scalar by the elements of a vector.
    /// </summary>
    /// <param name="s">Scalar</param>
    /// <param name="v">Vector by which to divide.</param>
    /// <exception cref="DivideByZeroException">Zero exists as one of the divisors.</exception>
    public static DoubleVector operator / ( double s, DoubleVector v )
    {
      // The result starts as s and is divided element-wise by v, giving s / v[i].
      DoubleVector vs = new DoubleVector( v.numElements_, s );
      NMathKernel.Kernel.Divide( v.numElements_, vs.dataBlock_, vs.stride_,
        v.dataBlock_, v.stride_ );
      return vs;
    }

    #endregion // Datatype-specific operators




    #region INNER CLASSES

    /// <summary>
    /// An inner class that allows <il>foreach</il> loops over a 
    /// <c>DoubleVector</c>.
    /// </summary>
    internal struct DoubleEnumerator : IDoubleEnumerator, IEnumerator
    {

      #region Constructors

      /// <summary>
      /// Constructs an enumerator for the given vector.
      /// </summary>
      /// <param name="v">Vector for which to get the enumerator.</param>
      public DoubleEnumerator( DoubleVector v )
      {
        position_ = -1;
        array_ = v;
      }
      #endregion

      #region Implementation of Public Members
      /// <summary>
      /// Returns the enumerator current position as an object.
      /// </summary>
      object IEnumerator.Current
      {
        get
        {
          return Current;
        }
      }

      /// <summary>
      /// Returns the enumerator current position (current <c>DoubleVector</c>
      /// element).
      /// </summary>
      public double Current
      {
        get
        {
          // Reading Current before the first MoveNext is an error and throws.
          if( position_ < 0 )
          {
            throw new
              InvalidOperationException( "Use MoveNext before calling Current" );
          }
          return array_[position_];
        }
      }

      /// <summary>
      /// Advances enumerator to the next element of the collection.
      /// </summary>
      public bool MoveNext()
      {
        position_++;
        // Once the position passes the last element, it keeps rising on each further MoveNext,
        // which keeps returning false.
        if( position_ >= array_.numElements_ )
        {
          return false;
        }
        return true;
      }

      /// <summary>
      /// Normalizes the enumerator so that the underlying enumerator
      /// object can be used again (quasi-reset).
      /// </summary>
      public void Reset()
      {
        position_ = -1;
        // Reset also sets the vector's own current_ field, so it changes shared state on the
        // vector.
        array_.current_ = 0;
      }

      #endregion // Implementation of Public Members

      #region Protected Members

      /// <summary>
      /// Position of the enumerator (position in array).
      /// </summary>
      private int position_;            // position of enumerator on underlying vector.

      /// <summary>
      /// Array for the enumerator.
      /// </summary>
      private DoubleVector array_;         // the underlying vector.

      #endregion // Protected Members
    }

    /// <summary>
    /// An inner class that allows <il>foreach</il> loops over a 
    /// <c>DoubleVector</c>.
    /// </summary>
    /// <remarks>
    /// Though we could get by with just implementing IEnumerator (because our
    /// indexer is strongly typed), this would be a lazy man's solution, and
    /// doesn't achieve optimal performance when used inside required
    /// <il>foreach</il> statements.
    /// </remarks>
    internal struct ElementEnumerator : IEnumerator<double>
    {
      #region Constructors

      /// <summary>
      /// Constructs an enumerator for the given vector.
      /// </summary>
      /// <param name="v">Vector for which to get the enumerator.</param>
      public ElementEnumerator( DoubleVector v )
      {
        position_ = -1;
        array_ = v;
      }
      #endregion

      #region Implementation of Public Members
      /// <summary>
      /// Returns the enumerator current position (current <c>DoubleVector</c>
      /// element).
      /// </summary>
      object IEnumerator.Current
      {
        get
        {
          // Reading Current before the first MoveNext is an error and throws.
          if( position_ < 0 )
          {
            throw new
              InvalidOperationException( "Use MoveNext before calling Current" );
          }
          return array_[position_];
        }
      }

      /// <summary>
      /// Returns the enumerator current position as a conveniently typed value
      /// (current <c>DoubleVector</c> element).
      /// </summary>
      double IEnumerator<double>.Current
      {
        get
        {
          if( position_ < 0 )
          {
            throw new
              InvalidOperationException( "Use MoveNext before calling Current" );
          }
          return array_[position_];
        }
      }

      /// <summary>
      /// Advances enumerator to the next element of the collection.
      /// </summary>
      public bool MoveNext()
      {
        position_++;
        if( position_ >= array_.numElements_ )
        {
          return false;
        }
        return true;
      }

      /// <summary>
      /// Normalizes the enumerator so that the underlying enumerator
      /// object can be used again (quasi-reset).
      /// </summary>
      public void Reset()
      {
        position_ = -1;
        // Reset also sets the vector's own current_ field, so it changes shared state on the
        // vector.
        array_.current_ = 0;
      }

      /// <summary>
      /// Frees resources associated with the enumerator.
      /// </summary>
      public void Dispose()
      {
      }
      #endregion // Implementation of Public Members

      #region Protected Members

      /// <summary>
      /// Position of the enumerator (position in array).
      /// </summary>
      private int position_;            // position of enumerator on underlying vector.

      /// <summary>
      /// Array for the enumerator.
      /// </summary>
      private DoubleVector array_;         // the underlying vector.

      #endregion // Protected Members
    }

    #endregion // INNER CLASSES

  } // end public class DoubleVector

} // end namespace CenterSpace.NMath.Core
