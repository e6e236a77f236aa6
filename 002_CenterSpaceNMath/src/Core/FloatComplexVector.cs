using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Represents a vector of single precision complex numbers.
  /// </summary>
  /// <seealso cref="FloatMatrix"/>
  [Serializable]
  public class FloatComplexVector : ISliceable<FloatComplexVector>, IEnumerable<FloatComplex>, ICloneable, IXmlSerializable
  {
    /// <summary>
    /// The <c>XmlAttribute</c> used to store the length of the vector.
    /// </summary>
    public const string XmlLengthAttribute = "length";
    /// <summary>
    /// The <c>XmlElement</c> that stores the data contents of the vector.
    /// </summary>
    public const string XmlDataElement = "Data";
    /// <summary>
    /// The <c>XmlElement</c> that stores each datum in the vector.
    /// </summary>
    public const string XmlDatumElement = "Datum";

    FloatComplexDataBlock dataBlock_;
    int numElements_;
    int stride_ = 1;
    /// <summary>
    /// Starts at -1 so that the enumeration position of an empty vector is never a valid index.
    /// </summary>
    int current_ = -1; // so that empty vector's current starts invalid

    #region Constructors
      /// <summary>
    /// Initializes a new instance of the <see cref="FloatComplexVector"/> class of size <c>0</c> (empty). 
    /// </summary>
    public FloatComplexVector()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FloatComplexVector"/> class of the given length.
    /// </summary>
    /// <param name="length">The length of the new vector.</param>
    public FloatComplexVector( int length )
    {
      dataBlock_ = new FloatComplexDataBlock( length );
      numElements_ = length;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FloatComplexVector"/> class 
    /// of the given length initializing all elements to a specified value.
    /// </summary>
    /// <param name="length">The length of the new vector.</param>
    /// <param name="initVal">All the elements in the new vector are initialized to this value.</param>
    public FloatComplexVector( int length, FloatComplex initVal )
      : this( length )
    {
      Set( initVal );
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FloatComplexVector"/> class
    /// of the specified length, starting at specified value, 
    /// incrementing by specified value.
    /// </summary>
    /// <param name="length">The length of the new vector.</param>
    /// <param name="initVal">The value to initialize the first elements to.</param>
    /// <param name="increment">The amount to increment successive elements by.</param>
    public FloatComplexVector( int length, FloatComplex initVal, FloatComplex increment )
    {
      dataBlock_ = new FloatComplexDataBlock( length );

      // Element i is initVal + i * increment. For length 3, init 1 and increment 2, the elements
      // are 1, 3, 5.
      for( int i = 0; i < length; ++i )
        dataBlock_.Data[i] = (initVal + i * increment);

      numElements_ = length;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FloatComplexVector"/> class using a params array.
    /// </summary>
    /// <param name="data">The rows to initialize the vector with.</param>
    public FloatComplexVector( params FloatComplex[] data )
    {
      // A params call with no arguments is rejected rather than producing an empty vector.
      if( data.Length < 1 )
          throw new NMathException("Vector length must be greater than 0.");
      
      dataBlock_ = new FloatComplexDataBlock( data.Length );
      Array.Copy( data, dataBlock_.Data, data.Length );
      numElements_ = data.Length;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FloatComplexVector"/> class from 
    /// <see cref="FloatVector"/> instances using a params array.
    /// </summary>
    /// <param name="real">The real parts of the vector.</param>
    /// <param name="imag">The imaginary parts of the vector.</param>
    public FloatComplexVector(FloatVector real, FloatVector imag)
    {
      // The two part vectors must have equal length. Element i pairs real[i] with imag[i].
      if (real.Length != imag.Length)
        throw new MismatchedSizeException("The real vector adn imaginary vectors must have the same length.", real.Length, imag.Length);

      dataBlock_ = new FloatComplexDataBlock(real.Length);
      
      for (int i = 0; i < real.Length; ++i)
        dataBlock_[i] = new FloatComplex(real[i], imag[i]);

      numElements_ = real.Length;
    }
    
    /// <summary>
    /// 	Initializes a new instance of the <see cref="FloatComplexVector" /> class
    ///   of the specified length using the <see cref="RandomNumberGenerator" />.
    /// </summary>
    /// <param name = "length">The length of the new vector.</param>
    /// <param name = "random">The random number generator instance.</param>
    public FloatComplexVector( int length, RandomNumberGenerator random )
    {
      dataBlock_ = new FloatComplexDataBlock( length );

      random.Fill( dataBlock_.Data );

      numElements_ = length;
    }

    /// <summary>
    /// 	Initializes a new instance of the <see cref="FloatComplexVector" /> class
    ///   of the specified length using the <see cref="RandomNumberStream" />.
    /// </summary>
    /// <param name = "length">The length of the new vector.</param>
    /// <param name = "rngStream">The <see cref="RandomNumberStream" />.</param>
    /// <param name = "distribution">The probability distribution function to use in sampling from the steam.</param>
    public FloatComplexVector( int length, RandomNumberStream rngStream, IRandomNumberDistribution<float> distribution )
    {
      // Draws two samples per element, real part first. For length 3 that is 6 samples, and
      // element 1 takes samples 2 and 3.
      float[] randomSample = rngStream.Next( distribution, 2 * length );
      dataBlock_ = new FloatComplexDataBlock( length );
      int j = 0;
      for( int i = 0; i < length; ++i )
      {
        // j always equals 2 * i, so j + 1 stays inside the 2 * length sample array.
        dataBlock_.Data[i] = new FloatComplex( randomSample[j], randomSample[j + 1] );
        j += 2;
      }

      numElements_ = length;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FloatComplexVector"/> that is a copy of the specified matrix.
    /// </summary>
    /// <param name="other">The other vector.</param>
    public FloatComplexVector( FloatComplexVector other )
      : this( other.numElements_ )
    {
      // The copy always gets its own contiguous stride-1 block, even when other is a strided view.
      NMathKernel.Kernel.copy( other.numElements_, other.dataBlock_, other.stride_, dataBlock_, stride_ );
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FloatComplexVector"/> class from string.
    /// </summary>
    /// <param name="s">
    ///  A <see cref="String"/> representing a vector. 
    ///  The format is the same as the output of ToString().
    /// </param>
    /// <remarks>
    ///  Assumes that the elements are in round brackets delimited by space characters.
    /// </remarks>
    public FloatComplexVector( string s )
    {
      Initialize( s );
    }
    
    /// <summary>
    /// Initializes a new instance of the <see cref="FloatComplexVector"/> class from 
    /// <see cref="String"/> containing a vector representation using the number style specified.
    /// </summary>
    /// <param name="s">
    ///  A string representing a vector.
    /// </param>
    /// <param name="styles">
    ///  The formatting style that the element strings are expected to follow.
    /// </param>
    /// <remarks>
    ///  Assumes that the elements of the vector representation are in round brackets
    ///  delimited by space characters.
    /// </remarks>
    public FloatComplexVector( string s, NumberStyles styles)
    {
      Initialize(s, styles);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FloatComplexVector"/> class from a <see cref="TextReader"/>,
    /// where the vector data is stored as in <see cref="ToString()"/>.
    /// </summary>
    /// <remarks>
    ///  Assumes that the elements are in round brackets delimited by space characters.
    /// </remarks>
    public FloatComplexVector( TextReader reader )
    {
      Initialize( reader );
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FloatComplexVector"/> class from <see cref="TextReader"/>
    /// containing a vector representation using the number style specified.
    /// </summary>
    /// <param name="reader">
    ///  A textReader containing the machine readable output of a <see cref="FloatComplexMatrix"/>.
    /// </param>
    /// <param name="styles">
    ///  The formatting style that the element strings are expected to follow.
    /// </param>
    /// <remarks>
    ///  Format is the same as it would appear from output of ToString().
    /// </remarks>
    public FloatComplexVector( TextReader reader, NumberStyles styles)
    {
      Initialize(reader, styles);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FloatComplexVector"/> class from the underlying
    /// datablock, the length of the vector, and the stride of the vector.
    /// <b>For library maintenance.</b>
    /// </summary>
    /// <param name="dataBlock">The underlying data for the vector.</param>
    /// <param name="numElements">The lenght of the vector.</param>
    /// <param name="stride">The stride of the vector.</param>
    internal FloatComplexVector( FloatComplexDataBlock dataBlock, int numElements, int stride )
    {
      dataBlock_ = dataBlock;
      stride_ = stride;
      numElements_ = numElements;
      // The enumeration position starts one stride before the first element, matching the -1 start
      // used for stride 1.
      current_ = -stride;
    }

    public FloatComplexVector(System.Data.DataTable reals, System.Data.DataTable imags)
      : this(new FloatVector(reals), new FloatVector(imags))
    { }

    public FloatComplexVector(System.Data.DataView reals, System.Data.DataView imags)
      : this(new FloatVector(reals), new FloatVector(imags))
    { }

    public FloatComplexVector(DataRowCollection reals, DataRowCollection imags)
      : this(new FloatVector(reals), new FloatVector(imags))
    { }

    public FloatComplexVector(DataRow[] reals, DataRow[] imags)
      : this(new FloatVector(reals), new FloatVector(imags))
    { }
    #endregion

    #region Public properties

    /// <summary>
    /// Gets the stride of the vector.
    /// </summary>
    /// <value>The stride of the vector.</value>
    public int Stride
    {
      get { return stride_; }
    }

    /// <summary>
    /// Gets the length of the vector.
    /// </summary>
    /// <value>The length of the vector.</value>
    public int Length
    {
      get { return numElements_; }
    }

    /// <summary>
    /// Gets the underlying data block.
    /// </summary>
    /// <value>The underlying data block.</value>
    public FloatComplexDataBlock DataBlock
    {
      get { return dataBlock_; }
    }
    #endregion

    #region Public indexers
    /// <summary>
    /// The value of the elements indexed by the <see cref="Slice"/>.
    /// </summary>
    public FloatComplexVector this[Slice slice]
    {
      get
      {
        int first = slice.Begin(numElements_);
        int len = slice.Length(numElements_);
        int str = slice.Stride;
        CheckParameters(first, len, str);
        // The result is a view, not a copy. It shares this vector's data array, and writes through
        // it show up here. For example, with offset 0, this stride 3, slice begin 2 and slice
        // stride 2, the view starts at array index 6 and steps by 6.
        return new FloatComplexVector(new FloatComplexDataBlock(dataBlock_.Data, dataBlock_.Offset + first * stride_),
          len, stride_ * slice.Stride);
      }

      set
      {
        int first = slice.Begin(numElements_);
        int len = slice.Length(numElements_);
        // The right-hand vector may be longer than the slice. Only its first len elements are
        // copied.
        if(value.Length < slice.Length(numElements_))
          throw new IndexOutOfRangeException( string.Format( "Right-hand vector must contain at least {0} elements.", slice.Length(numElements_) ) );
          
        // Checks that the last element the slice reaches is inside this vector before any element
        // is written.
        CheckParameters(first, len, slice.Stride);

        // Copies len elements, stepping through the target by slice stride times this vector's
        // stride.
        NMathKernel.Kernel.copy( len, value.dataBlock_, 0, value.stride_, dataBlock_, first * stride_, slice.Stride * stride_);
      }
    }

    /// <summary>
    /// The value of the <c>FloatComplex</c> element at position <c>i</c>..
    /// </summary>
    public FloatComplex this[int position]
    {
      get
      {
        // Positions are logical. Element p lives at p * stride in the data block, so the bound is
        // the length, not the block size.
        if( position < 0 || position >= numElements_ )
          throw new IndexOutOfRangeException( string.Format( "Element index {0} is out of range.", position ) );
        else
          return dataBlock_[position * stride_];
      }
      set
      {
        if( position < 0 || position >= numElements_ )
          throw new IndexOutOfRangeException( string.Format( "Element index {0} is out of range.", position ) );
        else
          dataBlock_[position * stride_] = value;
      }
    }
    #endregion

    #region Public methods
    #region Linear algebra
    /// <summary>
    /// Appends this vector a complex number.
    /// </summary>
    public FloatComplexVector Append(FloatComplex x)
    {
        // Resize may swap in a new contiguous block. The new element is written after it, through
        // the indexer, at the new last position.
        var v = Resize(Length + 1);
        this[Length - 1] = x;
        return this;
    }

    /// <summary>
    /// Appends this vector with a complex vector.
    /// </summary>
    public FloatComplexVector Append(FloatComplexVector v)
    {
        int len = Length;
        FloatComplexVector v2 = Resize(len + v.Length);
        // Fills the new tail, from the old length to the end, with v. The Resize above guarantees
        // room for exactly v.Length elements.
        this[new Range(len, Position.End)] = v;
        return this;
    }

    /// <summary>
    /// Clears the vector by setting all elements to zero.
    /// </summary>
    public FloatComplexVector Clear()
    {      
      // Array.Clear only works on a contiguous run. Strided vectors are zeroed element by element
      // through Scale.
      if( stride_ == 1 )
        Array.Clear( dataBlock_.Data, dataBlock_.Offset, numElements_ );        
      else
        Scale( new FloatComplex( 0, 0 ) );

      return this;
    }

    /// <summary>
    /// Clears the elements indexed by <see cref="Slice"/> by setting all the slice elements to zero.
    /// </summary>
    public FloatComplexVector Clear( Slice slice )
    {
      if( slice == Slice.All )
        Clear();        
      
      else if( slice.Stride == 1 && stride_ == 1 )
      {
        // This fast path is taken only when both this vector and the slice have stride 1, so the
        // cleared run is contiguous in the array.
        int first = slice.Begin(numElements_);
        int len = slice.Length(numElements_);
        int str = slice.Stride;
        CheckParameters( first, len, str );
        // The offset is added because this vector may be a view that starts part way into a shared
        // array.
        Array.Clear( dataBlock_.Data, dataBlock_.Offset + first, len );
      } else
        this[slice].Scale( new FloatComplex( 0, 0 ) );

      return this;
    }
    #endregion


    #region Enumerators

    /// <summary>
    /// Retrieves an enumerator to the elements of the vector.
    /// </summary>
    public IEnumerator<FloatComplex> GetEnumerator()
    {
      return new GenericEnumerator( this );
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return new GenericEnumerator( this );
    }

    /// <summary>
    /// Retrieves an enumerator to the elements of the vector.
    /// </summary>
    public IFloatComplexEnumerator GetFloatComplexEnumerator()
    {
      return new FloatComplexEnumerator( this );
    }
    #endregion

    #region Vector Properties

    /// <summary>
    /// Returns the 1-norm of this vector.
    /// </summary>
    public float OneNorm()
    {
      return NMathFunctions.Sum( NMathFunctions.Abs( this ) );
    }

    /// <summary>
    /// Returns the 2-norm of this vector.
    /// </summary>
    public float TwoNorm()
    {
      // The conjugate dot product of a vector with itself is the sum of |x|², which is real. The
      // imaginary part is therefore dropped. For example, [3+4i] gives 25, and the norm is 5.
      FloatComplex sum = NMathFunctions.ConjDot( this, this );
      return NMathFunctions.Sqrt( sum.Real );
    }
    
    /// <summary>
    /// Returns the inf-norm of this vector.
    /// </summary>
    public float InfinityNorm()
    {
      // The infinity norm is the largest element magnitude.
      return NMathFunctions.MaxAbsValue( this );
    }
    #endregion



    #region Public  copying methods (ICloneable implementation)

    /// <summary>
    /// Returns the shallow copy of this vector - it doesn't create new data block, but shares it with the original.
    /// </summary>
    public FloatComplexVector ShallowCopy()
    {
      // The new instance shares the data block, so writes through either vector are seen by both.
      // Stride and length are copied as they stand.
      return new FloatComplexVector() {
        dataBlock_ = dataBlock_,
        stride_ = stride_,
        current_ = current_,
        numElements_ = numElements_
      };
    }
    
    /// <summary>
    /// Creates a new vector that is a copy of this vector.
    /// </summary>
    public object Clone()
    {
      FloatComplexVector result;
      // A vector built with the parameterless constructor has no data block. Its clone is also an
      // empty vector with no block.
      if (dataBlock_ == null) result = new FloatComplexVector();
      else
      {
          result = new FloatComplexVector(numElements_);
          if (numElements_ > 0) 
          {
              // A stride-1 vector occupies a contiguous run starting at the block offset, so one
              // Array.Copy is enough. Other strides go through the kernel copy, which compacts to
              // stride 1.
              if (stride_ == 1)
              {
                  Array.Copy(dataBlock_.Data, dataBlock_.Offset, result.dataBlock_.Data, 0, numElements_);
              }
              else
              {
                  // copy same as in constructor that takes otherVector      
                  NMathKernel.Kernel.copy(numElements_, dataBlock_, stride_, result.dataBlock_, result.stride_);
              }
          }
      }
      return result;
    }

    /// <summary>
    /// Called before serialization; makes sure this vector owns contiguous data.
    /// </summary>
    [System.Runtime.Serialization.OnSerializing]
    internal void PrepareForSerialization(System.Runtime.Serialization.StreamingContext sc)
    {
        DeepenIfStrided();
    }

    /// <summary>
    /// Internal for serialization.
    /// </summary>
    internal void DeepenIfStrided()
    {
        // For serialization purposes, we need to ensure that this vector
        // is not a slice.   We do not want to serialize giant data blocks for tiny
        // slices.   And, when desrializing we can't count on the original offset.
        // If we have to do it, this method will deepen this vector.
        if (Stride != 1 || DataBlock.Offset != 0)
        {
            FloatComplexVector ignore = DeepenThisCopy();
        }
    }
    #endregion

    /// <summary>
    /// Return a 'deep' copy of this vector with the stride of 1.
    /// </summary>
    /// <remarks>
    /// <para>If this vector is not the owner of the underlying data block (it is a slice),
    /// the underlying data block is not only deep-copied, but also the stride is removed -  
    /// in resulting copy the stride is 1.</para>
    /// 
    /// <para>If, however, this vector is the owner of its data (for example, 
    /// when created by <code>A.Diagonal()</code>, where A is a matrix slice), then
    /// the underlying data block is not duplicated, but the "stride" is "removed" - 
    /// it is merely set to 1.</para>
    /// </remarks>
    public FloatComplexVector DeepenThisCopy()
    {
      if (dataBlock_ != null)
      {
        // Whenever a block exists, a fresh block is always allocated here, even when the data is
        // already contiguous. After this call the vector no longer shares storage with any other
        // vector.
        FloatComplexDataBlock dataBlock = new FloatComplexDataBlock(numElements_);

        if (numElements_ > 0)
        {
            if (stride_ == 1)
            {
                Array.Copy(dataBlock_.Data, dataBlock_.Offset, dataBlock.Data, 0, numElements_);
            }
            else
            {
                NMathKernel.Kernel.copy(numElements_,
                  dataBlock_,
                  stride_,
                  dataBlock,
                  1 );
            }
        }
        // Stride is reset only after the copy, because the copy above still has to step by the old
        // stride.
        stride_ = 1;
        dataBlock_ = dataBlock;
      }

      // When there is no data block, nothing changes and the vector stays empty.
      return this;
    }


    /// <summary>
    /// Returns the hash code of this vector.
    /// </summary>
    public override int GetHashCode()
    {
      // XOR of the element hashes ignores element order, so reordered vectors hash alike. Equal
      // vectors always hash alike because Equals compares element by element. An empty vector
      // hashes to 1.
      int hashCode = 1;

      for( int i = 0; i < Length; i++ )
         hashCode ^= this[i].GetHashCode();

      return hashCode;
    }

    /// <summary>
    /// Returns a <see cref="String"/> representing this vector.
    /// </summary>
    public override string ToString()
    {
      return ToString( null );
    }

    /// <summary>
    /// Returns a <see cref="String"/> representing this vector.
    /// </summary>
    public string ToString( string formatString )
    {
      StringBuilder sb = new StringBuilder();

      sb.Append( '[' );
      for( int i = 0; i < numElements_; i++ )
      {
        sb.Append( ' ' );
        sb.Append( dataBlock_[i * stride_].ToString( formatString ) );
      }

      // A length above 1 means at least one element was written. An empty vector prints as "[]",
      // and one element prints as "[ x ]".
      if( sb.Length > 1 )
        sb.Append( ' ' );

      sb.Append( ']' );

      return sb.ToString();
    }

    /// <summary>
    /// Writes a <see cref="String"/> representing this vector.
    /// </summary>
    public void Write( TextWriter writer )
    {
      Write( writer, null );
    }

    /// <summary>
    /// Writes a <see cref="String"/> representing this vector.
    /// </summary>
    public void Write( TextWriter writer, string formatString )
    {
      writer.Write( '[' );
      for( int i = 0; i < numElements_; i++ )
      {
        writer.Write( ' ' );
        writer.Write( dataBlock_[i * stride_].ToString( formatString ) );
      }

      // Keeps the output identical to ToString, including "[]" for an empty vector.
      if( numElements_ > 0 )  writer.Write( ' ' );

      writer.Write( ']' );
    }


    
    /// <summary>
    /// Sets all elements of the vector to the specified value.
    /// </summary>
    /// <returns>This vector after all elements are set.</returns>
    public FloatComplexVector Set( FloatComplex f )
    {
      // Zero is delegated to Clear, which uses Array.Clear on contiguous data.
      if( f == (FloatComplex)0.0f )
        Clear();
              
      else if (dataBlock_.Offset == 0 && stride_ == 1)
      {
        FloatComplex[] v = dataBlock_.Data;
        for (int i = 0; i < numElements_; i++)
          v[i] = f;
      }
      else
      {
        // The general path walks the array from the block offset in steps of the stride.
        int offset = dataBlock_.Offset;
        for (int i = 0; i < numElements_; i++)
        {
          dataBlock_.Data[offset] = f;
          offset += stride_;
        }
      }
      return this;
    }

    /// <summary>
    /// Sets all the values indexed by <see cref="Slice"/> to the specified value.
    /// </summary>
    /// <returns>This vector after the values have been set.</returns>
    public FloatComplexVector Set( Slice slice, FloatComplex f )
    {
      // Zero is handled by Clear(slice). This branch is checked before the Slice.All test.
      if( f == (FloatComplex)0 )
        Clear( slice );

      else if( slice == Slice.All )
        Set( f );        

      else
      {
        int first = slice.Begin(numElements_);
        int len = slice.Length(numElements_);
        int str = slice.Stride;
        CheckParameters(first, len, str);
        // Array step per slice element: this vector's stride times the slice stride. For example,
        // 2 * 3 = 6.
        var increment = stride_ * str;
        // The first slice element's array index includes the block offset, because this vector may
        // be a view.
        int index = dataBlock_.Offset + first * stride_;
        for( int i = 0; i < len; ++i )
        {
          dataBlock_.Data[index] = f;
          index += increment;
        }
      }

      return this;
    }
    
    /// <summary>
    /// Applies specified <see cref="Func{ T,TResult}"/> to each element of this vector 
    /// and returns a new vector containing the values returned by the function.
    /// </summary>
    public FloatComplexVector Apply(Func<FloatComplex, FloatComplex> function)
    {
      // Always returns a new stride-1 vector. This vector is not changed.
      var v = new FloatComplexVector(Length);
      for (int p = 0; p < Length; p++)
        v[p] = function(this[p]);
      return v;
    }

    /// <summary>
    /// Applies specified <see cref="Func{ T,TResult}"/> to each element of this vector 
    /// and returns a vector of real valued containing the values returned by the function
    /// </summary>
    public FloatVector Apply(Func<FloatComplex, float> function)
    {
      var v = new FloatVector(Length);
      for (int p = 0; p < Length; p++)
        v[p] = function(this[p]);
      return v;
    }

    /// <summary>
    /// Applies specified <see cref="Func{ T,T,TResult}"/> and a scalar to each element of this vector 
    /// and returns a new vector containing the values returned by the function.
    /// </summary>
    public FloatComplexVector Apply(Func<FloatComplex, FloatComplex, FloatComplex> function, FloatComplex x)
    {
      var v = new FloatComplexVector(Length);
      for (int p = 0; p < Length; p++)
        v[p] = function(this[p], x);
      return v;
    }

    /// <summary>
    /// Applies specified <see cref="Func{ T,int,TResult}"/> and a integer to each element of this vector 
    /// and returns a new vector containing the values returned by the function.
    /// </summary>
    public FloatComplexVector Apply(Func<FloatComplex, int, FloatComplex> function, int x)
    {
      var v = new FloatComplexVector(Length);
      for (int p = 0; p < Length; p++)
        v[p] = function(this[p], x);
      return v;
    }

    /// <summary>
    /// Applies specified <see cref="Func{ T, T,TResult}"/> and a vetor of the same type as this vector 
    /// to each pair of elements of this and x vectors, and returns a new vector containing the 
    /// values returned by the function.
    /// </summary>
    public FloatComplexVector Apply(Func<FloatComplex, FloatComplex, FloatComplex> function, FloatComplexVector v)
    {
      // Both vectors must have the same length. Elements are paired by logical position, whatever
      // their strides.
      if (Length != v.Length)
        throw new MismatchedSizeException("v must have the same size like this vector", Length, v.Length);

      var r = new FloatComplexVector(Length);
      for (int p = 0; p < Length; p++)
        r[p] = function(this[p], v[p]);
      return r;
    }

    /// <summary>
    /// 	Transforms each element of this vector by applying specified <see cref="Func{ T,TResult}" />
    ///   and returns this instance. The parameter of provided function is ignored.
    /// </summary>
    public FloatComplexVector Transform(Func<FloatComplex> function)
    {
      for (int p = 0; p < Length; p++)
        this[p] = function();

      return this;
    }

    /// <summary>
    /// 	Transforms each element of this vetor by applying specified <see cref="Func{ T,TResult}" />
    ///   and returns this instance.
    /// </summary>
    public FloatComplexVector Transform(Func<FloatComplex, FloatComplex> function)
    {
      for (int p = 0; p < Length; p++)
      {
          // Each element is read before its slot is overwritten, so the function always sees the
          // old value.
          FloatComplex input = this[p];
          this[p] = function(input);
      }

      return this;
    }

    /// <summary>
    /// 	Transforms each element of this vector by applying specified <see cref="Func{ T,T,TResult}" />
    ///   to the pair of each element of this vector and the provided scalar. Returns
    ///   this instance.
    /// </summary>
    public FloatComplexVector Transform(Func<FloatComplex, FloatComplex, FloatComplex> function, FloatComplex x)
    {
       for (int p = 0; p < Length; p++)
       {
            FloatComplex input = this[p];
            this[p] = function(input, x);
       }

      return this;
    }

    /// <summary>
    ///   Transforms each element of this vector by applying specified <see cref="Func{ T,int,TResult}" />
    ///   to the pair of each element of this vector and the provided integer. Returns
    ///   this instance.
    /// </summary>
    public FloatComplexVector Transform(Func<FloatComplex, int, FloatComplex> function, int x)
    {
      for (int p = 0; p < Length; p++)
      {
            FloatComplex input = this[p];
            this[p] = function(input, x);
      }

      return this;
    }

    /// <summary>
    /// 	Transforms each element of this vector by applying specified <see cref="Func{ T,T,TResult}" />
    ///   to the pair of each element of this vector and the provided vector. Returns
    ///   this instance. The provided vector must have same size like this vector.
    /// </summary>
    public FloatComplexVector Transform(Func<FloatComplex, FloatComplex, FloatComplex> function, FloatComplexVector v)
    {
      // v may be this vector itself. Element p of v is read before slot p is written, so each step
      // still sees the old value.
      if (Length != v.Length)
        throw new MismatchedSizeException("v must have the same size like this vector", Length, v.Length);

      for (int p = 0; p < Length; p++)
      {
          FloatComplex input = this[p];
          this[p] = function(input, v[p]);
      }
      return this;
    }

    /// <summary>
    /// Returns <c>true</c> if the specified object is equal to this vector.
    /// </summary>
    public override bool Equals( object o )
    {
      // Types must match exactly, so an instance of a derived type never equals a plain vector.
      if( o == null || o.GetType() != GetType() )
        return false;

      FloatComplexVector f = (FloatComplexVector)o;

      if( f.numElements_ != numElements_ ) return false;
      // Comparison is by logical position, so vectors with different strides or offsets can still
      // be equal.
      for( int i = 0; i < numElements_; ++i )
        if( this[i] != f[i] ) return false;

      return true;
    }

    /// <summary>
    /// Returns <c>true</c> if the specified object is equal to this vector, treating NaN elements as equal.
    /// </summary>
    public bool NaNEquals(object o)
    {
        if (o == null || o.GetType() != GetType()) return false;
        FloatComplexVector f = (FloatComplexVector)o;
        if (f.numElements_ != numElements_) return false;
        for (int i = 0; i < numElements_; ++i)
        {
            FloatComplex v = this[i];
            // Differs from Equals only in how NaN parts compare, which is decided by
            // FloatComplex.NaNEquals.
            if (!v.NaNEquals(f[i])) return false;
        }
        return true;
    }

    /// <summary>
    /// Increments each element of the vector by a <c>FloatComplex</c> value.
    /// </summary>
    /// <param name="s"><c>FloatComplex</c> value to increment by.</param>
    /// <returns>This vector after all elements are incremented.</returns>
    public FloatComplexVector Increment( FloatComplex s )
    {      
      for (int i = 0; i < Length; i++)
        this[i] += s;        

      return this;
    }

    /// <summary>
    /// Scales each element of the vector by<c>FloatComplex</c> value.
    /// </summary>
    /// <param name="s"><c>FloatComplex</c> scaling factor</param>
    /// <returns>This vector after all elements are scaled.</returns>
    public FloatComplexVector Scale( FloatComplex s )
    {
      for(int i = 0; i < Length; i++)    
        this[i] *= s;       

      return this;
    }


    /// <summary>
    /// Re size the vector - makes a vector of specified length, clears it and returns this instance.
    /// </summary>
    /// <param name="elements">new vector dimension.</param>
    /// <remarks><para>Creates a new data block of provided length. If the length provided 
    /// is shorter than current vector length, the remaining elements are cleared.
    /// Always returns a vector with stride 1.</para></remarks>
    public FloatComplexVector ResizeAndClear( int elements )
    {
        // The old data is dropped and nothing is copied. The new block starts zeroed, and the
        // vector is always contiguous afterwards.
        numElements_ = elements;
        
        dataBlock_ = new FloatComplexDataBlock( numElements_ );
        stride_ = 1;
        return this;
    }

     /// <summary>
    /// Re size the vector - preserving the elements and clearing the rest of the vector if longer - and returns this instance.
    /// </summary>
    /// <param name="elements">new vector dimension.</param>
    /// <remarks><para>Creates a new data block of provided length. If the length provided 
    /// is shorter than current vector length, the extra elements are cut.
    /// If the length provided is longer than current vector length, the remaining 
    /// elements are cleared. Always returns a vector with stride 1.</para></remarks>
    public FloatComplexVector Resize( int elements )
    {
      // Shrinking keeps the same block, offset and stride, and only lowers the length. A shrunk
      // view still shares storage with any vector it shared with before.
      if( elements <= numElements_ )
      {
        numElements_ = elements;
        return this;
      }

      // Growing always allocates a fresh block. The old elements are copied to its front, and the
      // tail stays zero.
      FloatComplexDataBlock dataBlock = new FloatComplexDataBlock( elements );
      
      NMathKernel.Kernel.copy( numElements_,
                       dataBlock_,
                       stride_,
                       dataBlock,
                       1 );
      dataBlock_ = dataBlock;              
      numElements_ = elements;
      // The new block is compact, so stride is 1 from here on.
      stride_ = 1;

      return this;
    }
    #endregion

    #region IO

    void Initialize( TextReader reader )
    {
      Initialize( reader, NumberStyles.None, false );
    }

    void Initialize( TextReader reader, NumberStyles style )
    {
      Initialize( reader, style, true );
    }

    // This could be a lot faster if FloatComplexVector was growable, but
    // it's not.
    void Initialize( TextReader reader, NumberStyles style, bool useStyle )
    {
      int c = reader.Read();
      // Leading whitespace before the opening bracket is skipped.
      while( c > -1 && Char.IsWhiteSpace( (char)c ) )
        c = reader.Read();

      // Input that is empty, or whose first non-space character is not '[', is rejected.
      if( c < 0 || (char)c != '[' )
        throw new NMathFormatException( "Missing vector element delimiter." );

      ArrayList al = new ArrayList();

      StringBuilder sb = new StringBuilder();
      
      c = reader.Read();
      while (c > -1)
      {
        // A space, ')' or ']' ends the current token. Every other character, '(' included, is kept
        // in the token text passed to FloatComplex.Parse.
        if ((char)c == ' ' || (char)c == ')' || (char)c == ']')
        {
          // Empty tokens, such as those from repeated spaces, add no element.
          if (sb.Length > 0)
          {
            if (useStyle)
                al.Add(FloatComplex.Parse(sb.ToString(), style));
            else
                al.Add(FloatComplex.Parse(sb.ToString()));
            sb = new StringBuilder();
          }
        }
        else sb.Append( (char)c );
        
        // Reading stops right after ']'. Anything after it stays unread in the reader. If ']'
        // never appears, the whole stream is consumed.
        if( (char)c == ']' ) break;
        c = reader.Read();
      }
      // The element count is known only after parsing, which is why values are collected in a list
      // first.
      dataBlock_ = new FloatComplexDataBlock( al.Count );
      numElements_ = al.Count;
      for( int i = 0; i < al.Count; ++i )
        this[i] = (FloatComplex)al[i];      
    }  



    void Initialize(string s)
    {
      Initialize(s, NumberStyles.None, false);
    }

    void Initialize(string s, NumberStyles styles)
    {
      Initialize(s, styles, true);
    }

    void Initialize( string s, NumberStyles styles, bool useStyles )
    {
      // Every bracket character splits the string. Each non-blank piece between them becomes one
      // element, so "[]" gives an empty vector.
      string[] split = s.Trim().Split(new char[] { '[', ']', '(', ')' });
      
      int count = 0;
      for (int i = 0; i < split.Length; i++)
      {
        split[i] = split[i].Trim();
        if (split[i].Length > 0) ++count;
      }

      // The first pass counts the pieces, so the array can be sized exactly before the second pass
      // parses them.
      FloatComplex[] cVals = new FloatComplex[count];
      int j = 0;
      for (int i = 0; i < split.Length; i++)
      {
        if (split[i].Length > 0)
        {
          if(useStyles)
            cVals[j] = FloatComplex.Parse(split[i], styles);
          else
            cVals[j] = FloatComplex.Parse(split[i]);
          ++j;
        }
      }

      dataBlock_ = new FloatComplexDataBlock(cVals.Length);
      Array.Copy(cVals, dataBlock_.Data, cVals.Length);
      // j ends equal to count, which is also the block length.
      numElements_ = j;
    }

    /// <summary>
    /// Returns a <c>System.Data.DataTable</c> of the real parts of the elements of this 
    /// vector.
    /// </summary>
    /// <returns>
    /// A <c>System.Data.DataTable</c> containing the real parts of the elements of this 
    /// vector.
    /// </returns>
    public DataTable ToRealDataTable()
    {
      // Real builds a separate vector, so the returned table does not share storage with this
      // vector.
      FloatVector real = NMathFunctions.Real( this );
      return real.ToDataTable();
    }

    /// <summary>
    /// Returns a <c>System.Data.DataTable</c> of the real parts of the elements of this 
    /// vector.
    /// </summary>
    /// <returns>
    /// A <c>System.Data.DataTable</c> containing the real parts of the elements of this 
    /// vector.
    /// </returns>
    public DataTable ToRealDataTable( string name )
    {
      FloatVector real = NMathFunctions.Real( this );
      return real.ToDataTable( name );
    }

    /// <summary>
    /// Returns a <c>System.Data.DataTable</c> of the imaginary parts of the elements of this 
    /// vector.
    /// </summary>
    /// <returns>
    /// A <c>System.Data.DataTable</c> containing the imaginary parts of the elements of this 
    /// vector.
    /// </returns>
    public DataTable ToImagDataTable()
    {
      FloatVector imag = NMathFunctions.Imag( this );
      return imag.ToDataTable();
    }

    /// <summary>
    /// Returns a <c>System.Data.DataTable</c> of the imaginary parts of the elements of this 
    /// vector.
    /// </summary>
    /// <returns>
    /// A <c>System.Data.DataTable</c> containing the imaginary parts of the elements of this 
    /// vector.
    /// </returns>
    public DataTable ToImagDataTable( string name )
    {
      FloatVector imag = NMathFunctions.Imag( this );
      return imag.ToDataTable( name );
    }
    #endregion

    #region Private helper methods

    private void CheckParameters( int first, int len, int str )
    {
      // Index of the last element the slice touches. For first 2, len 3 and stride 2, that is 2 +
      // 2 * 2 = 6, which must be below the length.
      int last = first + str * ( len - 1 );

      if( first >= numElements_ || last >= numElements_ )
        throw new IndexOutOfRangeException( string.Format( "Index out of range {0}:{1}:{2}.", first, len, str ) );
    }

    #endregion

    #region CollectionBase Members

    /// <summary>
    /// Returns the elements of this vector as an array.
    /// </summary>
    public FloatComplex[] ToArray()
    {
      // Always returns a fresh compact array in logical order.
      FloatComplex[] a = new FloatComplex[numElements_];
      for( int i = 0; i < a.Length; i++ )
        a[i] = this[i];

      return a;
    }

    /// <summary>
    /// Returns a view of this vector with the elements in reverse order.
    /// </summary>
    public FloatComplexVector Reverse()
    {
      // Returns a stride -1 view over the same data, not a copy. Writes through it change this
      // vector.
      return this[new Range( Position.End, Position.Start, -1 )];
    }

    #endregion

    #region IEnumerator

    /// <summary>
    /// Enumerators read through the vector's indexer. Changing the vector's contents during
    /// enumeration is seen on the next Current.
    /// </summary>
    internal struct FloatComplexEnumerator : IFloatComplexEnumerator, IEnumerator
    {
      private const string ERR_ENUM_NOT_STARTED = "Use MoveNext before calling Current";
      FloatComplexVector v;
      int i;

      public FloatComplexEnumerator(FloatComplexVector v)
      {
        i = -1;
        this.v = v;
      }

      #region IEnumerator Members

      public void Reset()
      {
        i = -1;
        // Reset also sets the vector's shared current_ field. That field is shared by every
        // enumerator of the vector.
        v.current_ = 0;
      }

      object IEnumerator.Current
      {
        get
        {
          if (i < 0) throw new InvalidOperationException(ERR_ENUM_NOT_STARTED);
          return v[i];
        }
      }

      public FloatComplex Current
      {
        get
        {
          if (i < 0) throw new InvalidOperationException(ERR_ENUM_NOT_STARTED);
          return v[i];
        }
      }

      public bool MoveNext()
      {
        // After MoveNext returns false, Current throws from the indexer, because i is then at the
        // length or past it.
        ++i;
        if (i >= v.numElements_) return false;
        return true;
      }

      #endregion
    }
  
  // This was added so that vector works with 
  // LINQ and foreach.
  #region IEnumerable Members

  internal struct GenericEnumerator : IEnumerator<FloatComplex>
  {
      private const string ERR_ENUM_NOT_STARTED = "Use MoveNext before calling Current";
      FloatComplexVector v;
      int i;

      public GenericEnumerator(FloatComplexVector v)
      {
          i = -1;
          this.v = v;
      }

      #region IEnumerator Members
      public void Reset()
      {
          i = -1;
          v.current_ = 0;
      }

      object IEnumerator.Current
      {
          get
          {
              if (i < 0) throw new InvalidOperationException(ERR_ENUM_NOT_STARTED);
              return v[i];
          }
      }

      FloatComplex IEnumerator<FloatComplex>.Current
      {
          get
          {
              if (i < 0) throw new InvalidOperationException(ERR_ENUM_NOT_STARTED);
              return v[i];
          }
      }

      public bool MoveNext()
      {
          ++i;
          if (i >= v.numElements_) return false;
          return true;
      }

      public void Dispose() 
      {
        
      }

      #endregion
  }    
    #endregion
  #endregion

    /// <summary>
    /// Returns the XML Schema for this instance.
    /// </summary>
    /// <returns>XML Schema</returns>
    /// <seealso cref="IXmlSerializable.GetSchema"/>
    public System.Xml.Schema.XmlSchema GetSchema()
    {
      return null;
    }

    /// <summary>
    /// Initializes a vector from an XML stream.
    /// </summary>
    /// <param name="reader">The <see cref="XmlReader"/> used to read the XML data for the vector.</param>
    /// <remarks><para>We parse the XML in this format: </para>
    /// <code>
    /// &lt;FloatComplexVector length="4"&gt;
    ///     &lt;Data&gt;
    ///         &lt;Datum&gt;1&lt;/Datum&gt;
    ///         &lt;Datum&gt;2&lt;/Datum&gt;
    ///         &lt;Datum&gt;3&lt;/Datum&gt;
    ///         &lt;Datum&gt;4&lt;/Datum&gt;
    ///     &lt;/Data&gt;
    /// &lt;/FloatComplexVector&gt;
    /// </code>
    /// <para>where the length attribute of the FloatComplexVector tag is the length
    /// of the vector, and each Datum tag represents one element of the vector.</para>
    /// </remarks>
    public void ReadXml(System.Xml.XmlReader reader)
    {
      // Reads the first attribute as the length. The length attribute must therefore come first on
      // the element.
      reader.MoveToElement();
      bool tick = reader.MoveToFirstAttribute();
      bool tock = reader.ReadAttributeValue();

      numElements_ = reader.ReadContentAsInt();

      // The block is sized from the attribute. Exactly that many Datum elements are then read.
      dataBlock_ = new FloatComplexDataBlock(numElements_);

      // Move to the Data start element
      if (reader.Read() && reader.Name.Equals(XmlDataElement))
      {
        // skip it
        bool tick1 = reader.Read();
        // A shorter Datum list makes the reader fail, and a longer one leaves the extra elements
        // unread.
        for (int i = 0; i < dataBlock_.Length; i++)
        {
          FloatComplex aDouble = new FloatComplex(reader.ReadElementContentAsString());
          dataBlock_[i] = aDouble;
        }
      }

      // These two reads assume the Data end tag and the vector end tag follow directly.
      bool tick2 = reader.Read(); // skip the data end element
      bool tick3 = reader.Read(); // skip the vector element end element
    }

    /// <summary>
    /// Writes an XML stream from this vector.
    /// </summary>
    /// <param name="writer">The <see cref="XmlWriter"/> that receives the vector.</param>
    /// <remarks><para>We create the XML in this format: </para>
    /// <code>
    /// &lt;FloatComplexVector length="4"&gt;
    ///     &lt;Data&gt;
    ///         &lt;Datum&gt;1&lt;/Datum&gt;
    ///         &lt;Datum&gt;2&lt;/Datum&gt;
    ///         &lt;Datum&gt;3&lt;/Datum&gt;
    ///         &lt;Datum&gt;4&lt;/Datum&gt;
    ///     &lt;/Data&gt;
    /// &lt;/FloatComplexVector&gt;
    /// </code>
    /// <para>where the length attribute of the FloatComplexVector tag is the length
    /// of the vector, and each Datum tag represents one element of the vector.</para>
    /// </remarks>
    public void WriteXml(System.Xml.XmlWriter writer)
    {
      // first, be sure this vector is not a slice - if it is, 
      // it will "deepen" this vector to be an owner of its data.
      DeepenIfStrided();

      // Write the length attribute
      writer.WriteStartAttribute(XmlLengthAttribute);
      // The caller has already written the enclosing element, so the length goes on it as an
      // attribute.
      writer.WriteValue(numElements_);
      writer.WriteEndAttribute();

      // Write the start vector tag
      writer.WriteStartElement(XmlDataElement);

      // Write each datum element
      for (int i = 0; i < numElements_; i++)
      {
        writer.WriteStartElement(XmlDatumElement);
        // Each element is written with its default ToString form, which ReadXml parses back
        // through the FloatComplex string constructor.
        writer.WriteValue(this[i].ToString());
        writer.WriteEndElement();
      }
      writer.WriteEndElement();  // ends the vector tag
    }

    #region Static methods

    /// <summary>
    /// Generates a vector from a string.
    /// </summary>
    /// <param name="s">
    ///  A string representing a vector. 
    ///  The format is the same as the output of ToString().
    /// </param>
    public static FloatComplexVector Parse( string s )
    {
      return new FloatComplexVector( s );
    }

    /// <summary>
    /// Generates a vector from a string using the specified <c>NumberStyles</c>.   
    /// </summary> 
    /// <param name="s">
    ///  A string representing a vector. 
    ///  The format is the same as the output of ToString().
    /// </param>
    /// <param name="styles">
    ///  The format that the elements of the vector must conform to.
    /// </param>
    public static FloatComplexVector Parse( string s, NumberStyles styles)
    {
      return new FloatComplexVector( s, styles );
    }


    /// <summary>
    /// Generates a vector from a <see cref="TextReader"/>.
    /// </summary>
    /// <param name="reader">
    ///  A textReader containing the machine readable output of a <see cref="FloatComplexVector"/>.
    /// </param>
    /// <remarks>
    ///  Format is the same as the output of ToString().
    /// </remarks>
    public static FloatComplexVector Parse( TextReader reader )
    {
      return new FloatComplexVector( reader );
    }

    /// <summary>
    /// Generates a vector from a <see cref="TextReader"/> using the specified <c>NumberStyles</c>.
    /// </summary>
    /// <param name="reader">
    ///  A textReader containing the machine readable output of a <see cref="FloatComplexVector"/>.
    /// </param>
    /// <param name="styles">
    ///  The format that the elements of the vector must conform to.
    /// </param>
    public static FloatComplexVector Parse( TextReader reader, NumberStyles styles)
    {
      return new FloatComplexVector( reader, styles );
    }

    public static FloatComplexVector Negate( FloatComplexVector v )
    {
      return -v;
    }

    public static FloatComplexVector Add( FloatComplexVector v, FloatComplexVector w ) { return v + w; }

    public static FloatComplexVector Add( FloatComplexVector v, FloatComplex s ) { return v + s; }

    public static FloatComplexVector Add( FloatComplex s, FloatComplexVector v ) { return s + v; }

    public static void Add( FloatComplexVector u, FloatComplexVector v, FloatComplexVector w )
    {
      if( u.numElements_ != v.numElements_ || u.numElements_ != w.numElements_ )
        throw new MismatchedSizeException( "Incompatible size vectors for Add.", u.numElements_, v.numElements_, w.numElements_ );

      NMathKernel.Kernel.Add( u.Length, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_, w.dataBlock_, w.stride_ );
    }

    public static void Add( FloatComplexVector u, FloatComplex s, FloatComplexVector v )
    {
      if( u.numElements_ != v.numElements_ )
        throw new MismatchedSizeException( "Incompatible size vectors for Add.", u.numElements_, v.numElements_ );

      // v is overwritten with s before u is read. If u and v are one object, u is cloned first so
      // the old values survive.
      if( ReferenceEquals( u, v ) )
        u = (FloatComplexVector)u.Clone();
      
      else if( u.dataBlock_.Data == v.dataBlock_.Data )
        u.DeepenThisCopy();

      // v is filled with s and then has u added into it, giving v = s + u.
      v.Set( s );
      NMathKernel.Kernel.Add( u.Length, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_ );
    }

    public static void Add( FloatComplex s, FloatComplexVector u, FloatComplexVector v )
    {
      if( u.numElements_ != v.numElements_ )
        throw new MismatchedSizeException( "Incompatible size vectors for Add.", u.numElements_, v.numElements_ );

      if( ReferenceEquals( u, v ) )
        u = (FloatComplexVector)u.Clone();

      else if( u.dataBlock_.Data == v.dataBlock_.Data )
        u.DeepenThisCopy();

      v.Set( s );
      NMathKernel.Kernel.Add( u.Length, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_ );
    }

    public static FloatComplexVector Subtract( FloatComplexVector v, FloatComplexVector w ) { return v - w; }

    public static FloatComplexVector Subtract( FloatComplexVector v, FloatComplex s ) { return v - s; }

    public static FloatComplexVector Subtract( FloatComplex s, FloatComplexVector v ) { return s - v; }

    public static void Subtract( FloatComplexVector u, FloatComplexVector v, FloatComplexVector w )
    {
      if( u.numElements_ != v.numElements_ || u.numElements_ != w.numElements_ )
        throw new MismatchedSizeException( "Incompatible size vectors for Subtract.", u.numElements_, v.numElements_, w.numElements_ );

      NMathKernel.Kernel.Subtract( u.Length, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_, w.dataBlock_, w.stride_ );
    }

    public static void Subtract( FloatComplexVector u, FloatComplex s, FloatComplexVector v )
    {
      if( u.numElements_ != v.numElements_ )
        throw new MismatchedSizeException( "Incompatible size vectors for Subtract.", u.numElements_, v.numElements_ );

      if( ReferenceEquals( u, v ) )
        u = (FloatComplexVector)u.Clone();
      
      else if( u.dataBlock_.Data == v.dataBlock_.Data )
        u.DeepenThisCopy();

      // v = -s + u, which is u - s. For example, u = 7 and s = 2 gives 5.
      v.Set( -s );
      NMathKernel.Kernel.Add( u.Length, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_ );
    }

    public static void Subtract( FloatComplex s, FloatComplexVector u, FloatComplexVector v )
    {
      if( u.numElements_ != v.numElements_ )
        throw new MismatchedSizeException( "Incompatible size vectors for Subtract.", u.numElements_, v.numElements_ );

      if( ReferenceEquals( u, v ) )
        u = (FloatComplexVector)u.Clone();
      
      else if( u.dataBlock_.Data == v.dataBlock_.Data )
        u.DeepenThisCopy();
      
      // This step gives v = -s + u, and the Scale(-1) below turns it into s - u. For example, s =
      // 5 and u = 2 gives -3, then 3.
      v.Set( -s );
      NMathKernel.Kernel.Add( u.Length, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_ );
      v.Scale( -1 );
    }

    public static FloatComplexVector Multiply( FloatComplexVector v, FloatComplexVector w ) { return v * w; }

    public static FloatComplexVector Multiply( FloatComplexVector v, FloatComplex s ) { return v * s; }

    public static FloatComplexVector Multiply( FloatComplex s, FloatComplexVector v ) { return s * v; }

    public static void Multiply( FloatComplexVector u, FloatComplexVector v, FloatComplexVector w )
    {
      if( u.numElements_ != v.numElements_ || u.numElements_ != w.numElements_ )
        throw new MismatchedSizeException( "Incompatible size vectors for Multiply.", u.numElements_, v.numElements_, w.numElements_ );

      NMathKernel.Kernel.Multiply( u.Length, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_, w.dataBlock_, w.stride_ );
    }

    public static void Multiply( FloatComplexVector u, FloatComplex s, FloatComplexVector v )
    {
      if( u.numElements_ != v.numElements_ )
        throw new MismatchedSizeException( "Incompatible size vectors for Multiply.", u.numElements_, v.numElements_ );

      NMathKernel.Kernel.Multiply( u.numElements_, s, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_ );
    }

    public static void Multiply( FloatComplex s, FloatComplexVector u, FloatComplexVector v )
    {
      if( u.numElements_ != v.numElements_ )
        throw new MismatchedSizeException( "Incompatible size vectors for Multiply.", u.numElements_, v.numElements_ );

      NMathKernel.Kernel.Multiply( u.numElements_, s, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_ );
    }

    public static FloatComplexVector Divide( FloatComplexVector v, FloatComplexVector w ) { return v / w; }

    public static FloatComplexVector Divide( FloatComplexVector v, FloatComplex s ) { return v / s; }

    public static FloatComplexVector Divide( FloatComplex s, FloatComplexVector v ) { return s / v; }

    public static void Divide( FloatComplexVector u, FloatComplexVector v, FloatComplexVector w )
    {
      if( u.numElements_ != v.numElements_ || u.numElements_ != w.numElements_ )
        throw new MismatchedSizeException( "Incompatible size vectors for Divide.", u.numElements_, v.numElements_, w.numElements_ );

      NMathKernel.Kernel.Divide( u.Length, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_, w.dataBlock_, w.stride_ );       
    }

    public static void Divide( FloatComplexVector u, FloatComplex s, FloatComplexVector v )
    {
      if( u.numElements_ != v.numElements_ )
        throw new MismatchedSizeException( "Incompatible size vectors for Divide.", u.numElements_, v.numElements_ );

      // Division by a scalar is carried out as multiplication by its reciprocal, which is computed
      // once.
      NMathKernel.Kernel.Multiply( u.numElements_, 1 / s, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_ );
    }

    public static void Divide( FloatComplex s, FloatComplexVector u, FloatComplexVector v )
    {
      if( u.numElements_ != v.numElements_ )
        throw new MismatchedSizeException( "Incompatible size vectors for Divide.", u.numElements_, v.numElements_ );

      // A stride-1 vector filled with s serves as the numerator for each element of u.
      FloatComplexVector temp = new FloatComplexVector( u.numElements_, s );
      
      NMathKernel.Kernel.Divide( u.numElements_, temp.dataBlock_, temp.stride_, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_ );
    }

        /// <summary>
        /// Map the FloatVector complex plane, where r vector represents absolute value and theta vector 
        /// represents phase.
        /// </summary>
        /// <param name="r">Absolute values of the complex values (must have non negative values)</param>
        /// <param name="theta">Phase angles of the complex values</param>
        /// <returns>The resulting complex valued vector</returns>
        public static FloatComplexVector FromPolar(FloatVector r, FloatVector theta)
        {
            if (r.Length != theta.Length)
                throw new MismatchedSizeException("The r and theta vectors must have the same length.", r.Length, theta.Length);

            FloatComplexVector result = new FloatComplexVector(r.Length);
            // Each iteration writes a distinct index of a freshly made result, so the loop bodies
            // do not overlap. The arithmetic is done in double and then narrowed to float.
            Parallel.For(0, r.Length, (i) => result[i] = new FloatComplex((float)(r[i] * Math.Cos(theta[i])), (float)(r[i] * Math.Sin(theta[i]))));

            return result;
        }       
    
    public static implicit operator FloatComplexVector( FloatVector v )
    {
      // Each real element becomes a complex element. The result is always a new contiguous vector.
      FloatComplexVector cv = new FloatComplexVector( v.Length );
      for( int i = 0; i < cv.Length; ++i )
        cv[i] = new FloatComplex( v[i] );

      return cv;     
    }
    
    public static bool operator == ( FloatComplexVector v, FloatComplexVector w )
    {
      // A non-null w decides through Equals. A null w is equal only to a null v.
      if( !ReferenceEquals( w, null ) )
        return w.Equals( v );

      else
        return ReferenceEquals( v, null );
    }

    public static bool operator != ( FloatComplexVector v, FloatComplexVector w )
    {
      return !( v == w );
    }

    public static FloatComplexVector operator - ( FloatComplexVector v )
    {
      // Every operator below returns a new contiguous vector and never changes its operands.
      FloatComplexVector u = new FloatComplexVector( v.numElements_ );
      NMathKernel.Kernel.Negate( v.numElements_, v.dataBlock_, v.stride_, u.dataBlock_, u.stride_ );
      return u;
    }

    public static FloatComplexVector operator + ( FloatComplexVector v, FloatComplexVector w )
    {
      if( v.numElements_ != w.numElements_ )
        throw new MismatchedSizeException( "Incompatible size vectors for +.", v.numElements_, w.numElements_ );

      FloatComplexVector u = new FloatComplexVector( v.numElements_ );
      NMathKernel.Kernel.Add( v.numElements_, v.dataBlock_, v.stride_, w.dataBlock_, w.stride_, u.dataBlock_, u.stride_ );
      return u;
    }

    public static FloatComplexVector operator + ( FloatComplexVector v, FloatComplex s )
    {
      // u starts filled with s, and v is added into it in place.
      FloatComplexVector u = new FloatComplexVector( v.Length, s );
      NMathKernel.Kernel.Add( u.Length, v.dataBlock_, v.stride_, u.dataBlock_, u.stride_ );
      return u;
    }

    public static FloatComplexVector operator + ( FloatComplex s, FloatComplexVector v )
    {
      FloatComplexVector u = new FloatComplexVector( v.Length, s );
      NMathKernel.Kernel.Add( u.Length, v.dataBlock_, v.stride_, u.dataBlock_, u.stride_ );
      return u;
    }

    public static FloatComplexVector operator - ( FloatComplexVector v, FloatComplexVector w )
    {
      if( v.numElements_ != w.numElements_ )
        throw new MismatchedSizeException( "Incompatible size vectors for -.", v.numElements_, w.numElements_ );

      FloatComplexVector u = new FloatComplexVector( v.numElements_ );
      NMathKernel.Kernel.Subtract( v.numElements_, v.dataBlock_, v.stride_, w.dataBlock_, w.stride_, u.dataBlock_, u.stride_ );
      return u;
    }

    public static FloatComplexVector operator - ( FloatComplexVector v, FloatComplex s )
    {
      // Subtracting s is done as adding v into a vector filled with -s.
      FloatComplexVector u = new FloatComplexVector( v.numElements_, -s );
      NMathKernel.Kernel.Add( v.numElements_, v.dataBlock_, v.stride_, u.dataBlock_, u.stride_ );
      return u;
    }

    public static FloatComplexVector operator - ( FloatComplex s, FloatComplexVector v )
    {
      // u starts at s, and v is subtracted from it in place, giving s - v.
      FloatComplexVector u = new FloatComplexVector( v.numElements_, s );
      NMathKernel.Kernel.Subtract( u.numElements_, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_ );
      return u;
    }

    public static FloatComplexVector operator * ( FloatComplexVector v, FloatComplexVector w )
    {
      if( v.numElements_ != w.numElements_ )
        throw new MismatchedSizeException( "Incompatible size vectors for *.", v.numElements_, w.numElements_ );

      FloatComplexVector u = new FloatComplexVector( v.numElements_ );
      NMathKernel.Kernel.Multiply( v.numElements_, v.dataBlock_, v.stride_, w.dataBlock_, w.stride_, u.dataBlock_, u.stride_ );
      return u;
    }

    public static FloatComplexVector operator * ( FloatComplexVector v, FloatComplex s )
    {
      FloatComplexVector u = new FloatComplexVector( v.numElements_ );
      NMathKernel.Kernel.Multiply( v.numElements_, s, v.dataBlock_, v.stride_, u.dataBlock_, u.stride_ );
      return u;
    }

    public static FloatComplexVector operator * ( FloatComplex s, FloatComplexVector v )
    {
      FloatComplexVector u = new FloatComplexVector( v.numElements_ );
      NMathKernel.Kernel.Multiply( v.numElements_, s, v.dataBlock_, v.stride_, u.dataBlock_, u.stride_ );
      return u;
    }

    public static FloatComplexVector operator / ( FloatComplexVector v, FloatComplexVector w )
    {
      if( v.numElements_ != w.numElements_ )
        throw new MismatchedSizeException( "Incompatible size vectors for /.", v.numElements_, w.numElements_ );

      FloatComplexVector u = new FloatComplexVector( v.numElements_ );
      NMathKernel.Kernel.Divide( v.numElements_, v.dataBlock_, v.stride_, w.dataBlock_, w.stride_, u.dataBlock_, u.stride_ );
      return u;
    }

    public static FloatComplexVector operator / ( FloatComplexVector v, FloatComplex s )
    {
      FloatComplexVector u = new FloatComplexVector( v.numElements_ );
      // v / s is computed as v times 1/s.
      NMathKernel.Kernel.Multiply( v.numElements_, 1 / s, v.dataBlock_, v.stride_, u.dataBlock_, u.stride_ );
      return u;
    }

    public static FloatComplexVector operator / ( FloatComplex s, FloatComplexVector v )
    {
      // u starts at s and is divided in place by v, element by element, giving s / v.
      FloatComplexVector u = new FloatComplexVector( v.numElements_, s );
      NMathKernel.Kernel.Divide( v.numElements_, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_ );
      return u;
    }
    #endregion
  }
}
