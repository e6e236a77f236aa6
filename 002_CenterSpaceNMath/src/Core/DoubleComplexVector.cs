using System;
using System.IO;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Text;
using System.Globalization;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Represents vectors of <see cref="DoubleComplex"/> floating point numbers.
  /// </summary>
  /// <remarks>
  /// <para>
  /// The NMath <c>DoubleComplexVector</c> class represents vectors of double
  /// precision <see cref="DoubleComplex"/> floating point numbers. Using this class is
  /// often more efficient than using an array of <c>DoubleComplex</c> objects.
  /// In particular, some mathematical operations using such vectors can be
  /// significantly faster due to the use of optimized BLAS and LAPACK
  /// function libraries.
  /// </para>
  /// <para>
  /// Full operators are supported, and vector slicing is supported as a
  /// convenient indexer operation.
  /// </para>
  /// <para>
  /// See also the discussion of
  /// <a href="../NMath_UserGuide.html#NMathArrays">Using NMath Arrays</a> in
  /// the <i>NMath User's Guide</i>.
  /// </para>
  /// </remarks>
  [Serializable]
  public class DoubleComplexVector : ISliceable<DoubleComplexVector>, IEnumerable<DoubleComplex>, IEnumerable, ICloneable, IXmlSerializable
  {
    #region Constructors

    /// <summary>
    /// Constructs an empty vector.
    /// </summary>
    public DoubleComplexVector()
    {
    }

    /// <summary>
    /// Constructs a vector of a given length.
    /// </summary>
    /// <param name="length">The length of the vector.</param>
    public DoubleComplexVector( int length )
    {
      dataBlock_ = new DoubleComplexDataBlock( length );
      numElements_ = length;
    }

    /// <summary>
    /// Constructs a vector of a given length, and initializes all the
    /// elements to a given value.
    /// </summary>
    /// <param name="length">The length of the vector.</param>
    /// <param name="initVal">The initial value of vector elements.</param>
    [CLSCompliant( false )]
    public DoubleComplexVector( int length, FloatComplex initVal )
    {
      dataBlock_ = new DoubleComplexDataBlock( length );
      for ( int i = 0; i < length; i++ )
      {
        dataBlock_[i] = (DoubleComplex) initVal;
      }
      numElements_ = length;
    }

    /// <summary>
    /// Constructs a vector of a given length, and initializes all the
    /// elements to a given value.
    /// </summary>
    /// <param name="length">The length of the vector.</param>
    /// <param name="initVal">The initial value of vector elements.</param>
    public DoubleComplexVector( int length, DoubleComplex initVal )
      : this( length )
    {
      Set( initVal );
    }

    /// <summary>
    /// Constructs an arithmetically increasing vector of a given length.
    /// </summary>
    /// <param name="length">The length of the vector.</param>
    /// <param name="initVal">The first element of the vector.</param>
    /// <param name="increment">The common difference between
    /// consecutive elements.</param>
    public DoubleComplexVector( int length,
                          DoubleComplex initVal,
                          DoubleComplex increment )
    {
      dataBlock_ = new DoubleComplexDataBlock( length );
      for ( int i = 0; i < length; i++ )
      {
        dataBlock_.Data[i] = initVal + ( i * increment );
      }
      numElements_ = length;
    }

    /// <summary>
    /// Constructs a vector from a given parameter array of numbers.
    /// </summary>
    /// <param name="data">Array of <see cref="DoubleComplex"/> numbers.</param>
    public DoubleComplexVector( params DoubleComplex[] data )
    {
      // An empty parameter array is rejected, unlike the length constructor, which accepts 0.
      if ( data.Length < 1 )
      {
        throw new NMathException( "Vector must contain at least one element." );
      }

      dataBlock_ = new DoubleComplexDataBlock( data.Length );
      Array.Copy( data, dataBlock_.Data, data.Length );
      numElements_ = data.Length;
    }

    /// <summary>
    /// Constructs a vector from two vectors of real and imaginary parts.
    /// </summary>
    /// <param name="real">The vector of real parts.</param>
    /// <param name="imag">The vector of imaginary parts.</param>
    public DoubleComplexVector( DoubleVector real, DoubleVector imag )
    {
      // Real and imaginary vectors must have equal length; their own strides are handled by their
      // indexers.
      if ( real.Length != imag.Length )
      {
        throw new MismatchedSizeException( "Incompatable vectors.",
                                           real.Length,
                                           imag.Length );
      }
      dataBlock_ = new DoubleComplexDataBlock( real.Length );
      for ( int i = 0; i < real.Length; i++ )
      {
        dataBlock_[i] = new DoubleComplex( real[i], imag[i] );
      }
      numElements_ = real.Length;
    }

    /// <summary>
    /// Constructs a vector of a given length, filled using a
    /// <see cref="RandomNumberGenerator"/>.
    /// </summary>
    /// <param name="length">Length of the vector.</param>
    /// <param name="random">Random number generator used to fill the
    /// vector.</param>
    [CLSCompliant( false )]
    public DoubleComplexVector( int length, RandomNumberGenerator random )
    {
      dataBlock_ = new DoubleComplexDataBlock( length );
      random.Fill( dataBlock_.Data );
      numElements_ = length;
    }

    /// <summary>
    /// Constructs a vector of a given length, filled using a
    /// <see cref="RandomNumberStream"/>.
    /// </summary>
    /// <param name="length">Length of the vector.</param>
    /// <param name="rngStream">Random number stream used to fill the
    /// vector.</param>
    /// <param name="distribution">The parameterized distribution the
    /// random numbers are drawn from.</param>
    /// <remarks>
    /// Two random numbers are drawn for each element: the first gives the
    /// real part and the second the imaginary part.
    /// </remarks>
    public DoubleComplexVector( int length,
                          RandomNumberStream rngStream,
                          IRandomNumberDistribution<double> distribution )
    {
      // Draws 2 * length numbers at once; pairs are taken in order, even positions as real parts
      // and odd ones as imaginary parts.
      double[] randomValues = rngStream.Next( distribution, 2 * length );
      dataBlock_ = new DoubleComplexDataBlock( length );
      int j = 0;
      for ( int i = 0; i < length; i++ )
      {
        dataBlock_.Data[i] = new DoubleComplex( randomValues[j], randomValues[j + 1] );
        j += 2;
      }
      numElements_ = length;
    }

    /// <summary>
    /// Constructs a vector as a deep copy of another vector.
    /// </summary>
    /// <param name="other">The vector to copy.</param>
    public DoubleComplexVector( DoubleComplexVector other )
      : this( other.numElements_ )
    {
      // Uses the source stride to read and this new vector's stride of 1 to write, so the copy is
      // contiguous even when the source is a slice.
      NMathKernel.Kernel.copy( other.numElements_, other.dataBlock_, other.stride_, dataBlock_, stride_);
    }

    /// <summary>
    /// Constructs a vector from the given string. The vector must be in the 
    /// form returned by <c>ToString()</c>.
    /// </summary>
    /// <param name="s">Vector stored as a string.</param>
    public DoubleComplexVector( String s )
    {
      Init( s );
    }

    /// <summary>
    /// Constructs a vector from the given string, specifying complex
    /// number styles. The vector must be in the 
    /// form returned by <c>ToString()</c>.
    /// </summary>
    /// <param name="s">Vector stored as a string.</param>
    /// <param name="styles">NumberStyles to use in converting complex 
    /// number strings to DoubleComplex numbers.</param>
    public DoubleComplexVector( String s, NumberStyles styles )
    {
      Init( s, styles );
    }

    /// <summary>
    /// Constructs a vector from the given TextReader. The vector must be in
    /// the form returned by <see cref="Write(TextWriter)"/>.
    /// </summary>
    /// <param name="reader">TextReader with vector in the form returned by
    /// <see cref="Write(TextWriter)"/>.</param>
    public DoubleComplexVector( TextReader reader )
    {
      Init( reader );
    }

    /// <summary>
    /// Constructs a vector from the given TextReader with the specified complex
    /// number styles. The vector must be in the 
    /// form returned by <see cref="DoubleComplexVector.Write(TextWriter)"/>
    /// </summary>
    /// <param name="reader">TextReader with vector in the form returned by
    /// <see cref="Write(TextWriter)"/>.</param>
    /// <param name="styles">NumberStyles to use in converting complex 
    /// number strings to DoubleComplex numbers.</param>
    public DoubleComplexVector( TextReader reader, NumberStyles styles )
    {
      Init( reader, styles );
    }

    /// <summary>
    /// Wraps an existing data block without copying, so the new vector shares storage with whatever
    /// else holds that block; the block's offset is the first element and each later element sits
    /// stride entries further on.
    /// </summary>
    internal DoubleComplexVector( DoubleComplexDataBlock data, int size, int stride )
    {
      dataBlock_ = data;
      stride_ = stride;
      numElements_ = size;
      // The enumerator position starts one stride before the first element, matching the default
      // of -1 when the stride is 1.
      current_ = -stride;
    }
    #endregion Constructors

    #region Cross-Language Constructors

    /// <summary>
    /// Constructs a <see cref="DoubleComplexVector"/> from a <see cref="DataTable"/>
    /// of real and imaginary parts.
    /// </summary>
    /// <param name="reals"><c>DataTable</c> of real parts of the complex numbers.</param>
    /// <param name="imags"><c>DataTable</c> of imaginary parts of the complex numbers.</param>
    /// <remarks>
    /// The tables must contain a single column of data.
    /// </remarks>
    [CLSCompliant( false )]
    public DoubleComplexVector( DataTable reals, DataTable imags )
      : this( new DoubleVector( reals ), new DoubleVector( imags ) )
    {
    }

    /// <summary>
    /// Constructs a <see cref="DoubleComplexVector"/> from a <see cref="DataView"/>
    /// of real and imaginary parts.
    /// </summary>
    /// <param name="reals"><c>DataView</c> of real parts of the numbers.</param>
    /// <param name="imags"><c>DataView</c> of imaginary parts of the numbers.</param>
    /// <remarks>
    /// The views must contain a single column of data.
    /// </remarks>
    [CLSCompliant( false )]
    public DoubleComplexVector( DataView reals, DataView imags )
      : this( new DoubleVector( reals ), new DoubleVector( imags ) )
    {
    }

    /// <summary>
    /// Constructs a <see cref="DoubleComplexVector"/> from a <see cref="DataRowCollection"/>
    /// of real and imaginary parts.
    /// </summary>
    /// <param name="reals">Collection of <c>DataRow</c>s of real parts.</param>
    /// <param name="imags">Collection of <c>DataRow</c>s of imaginary parts.</param>
    /// <remarks>
    /// The rows of data must be of type <see cref="Double"/>.
    /// </remarks>
    [CLSCompliant( false )]
    public DoubleComplexVector( DataRowCollection reals, DataRowCollection imags )
      : this( new DoubleVector( reals ), new DoubleVector( imags ) )
    {
    }

    /// <summary>
    /// Constructs a <see cref="DoubleComplexVector"/> from an array of <see cref="DataRow"/>s.
    /// </summary>
    /// <param name="reals">Array of <c>DataRow</c>s of real parts.</param>
    /// <param name="imags">Array of <c>DataRow</c>s of imaginary parts.</param>
    /// <remarks>
    /// The rows of data must be of type <see cref="Double"/>.
    /// </remarks>
    [CLSCompliant( false )]
    public DoubleComplexVector( DataRow[] reals, DataRow[] imags )
      : this( new DoubleVector( reals ), new DoubleVector( imags ) )
    {
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// The element-to-element stride in the vector.
    /// </summary>
    /// <remarks>
    /// The stride is normally 1, but can be other integers for vectors that
    /// represent rows or columns sliced out of a matrix, and certain vector
    /// views.
    /// </remarks>
    /// <seealso cref="Slice" />
    public int Stride
    {
      get
      {
        return stride_;
      }
    }

    /// <summary>
    /// The length of the vector.
    /// </summary>
    public int Length
    {
      get
      {
        return numElements_;
      }
    }

    /// <summary>
    /// The datablock containing the vector's data.
    /// </summary>
    public DoubleComplexDataBlock DataBlock
    {
      get
      {
        return dataBlock_;
      }
    }

    #endregion Properties

    #region Subscripting and Slicing

    /// <summary>
    /// Slicing operator. Returns a vector containing a slice of the
    /// original vector.
    /// </summary>
    /// <param name="slice">Specifies the slice of this vector to
    /// return.</param>
    /// <remarks>
    /// The returned vector is a shallow, not a deep, copy: it shares the original
    /// vector's underlying data
    /// </remarks>
    /// <seealso href="../UserGuide/Apx_A_ArraySlicingSemantics.html#VectSlicing">Vector Slicing Semantics</seealso>
    public DoubleComplexVector this[Slice slice]
    {
      set
      {
        int begin = slice.Begin(numElements_);
        int length = slice.Length(numElements_);
        // The value may be longer than the slice; only the first slice-length elements are copied.
        if (value.Length < slice.Length(numElements_))
        {
          throw new IndexOutOfRangeException(
            string.Format("Value too small to fill slice in assignment.",
                          slice.Length(numElements_)));
        }
        this.CheckSlice(begin, length, slice.Stride);
        // Source reads begin at the value's offset-free position 0 with its own stride;
        // destination starts at begin times this vector's stride and steps by slice stride times
        // this stride.
        NMathKernel.Kernel.copy(length, value.dataBlock_, 0, value.stride_,
                      dataBlock_, begin * stride_, slice.Stride * stride_);
      }

      get
      {
        int begin = slice.Begin(numElements_);
        int length = slice.Length(numElements_);
        int stride = slice.Stride;
        this.CheckSlice(begin, length, stride);
        // The new data block shares the same backing array and only shifts the offset, so writes
        // through the slice change this vector. The combined stride multiplies both strides, e.g.
        // a stride-2 slice of a stride-3 vector steps 6 array entries per element.
        return new DoubleComplexVector(new DoubleComplexDataBlock(dataBlock_.Data, dataBlock_.Offset + begin * stride_),
                                 length, stride_ * stride);
      }
    }

    /// <summary>
    /// Indexing operator.
    /// </summary>
    /// <param name="position">The position in the vector.</param>
    /// <remarks>
    /// <para>
    /// Gets or sets the element at a given position in the vector. 
    /// </para>
    /// <para>
    /// NMath Vectors are zero-based, meaning the first element of a vector is at position 0.
    /// </para>
    /// </remarks>
    public DoubleComplex this[int position]
    {
      get
      {
        if ( position < 0 || position >= numElements_ )
        {
          throw new IndexOutOfRangeException( string.Format( "Index {0} is out of range.", position ) );
        }

        // Physical position is the logical index times the stride; the block's indexer is expected
        // to add its own offset.
        return dataBlock_[position * stride_];
      }

      set
      {
        if ( position < 0 || position >= numElements_ )
        {
          throw new IndexOutOfRangeException( string.Format( "Index {0} is out of range.", position ) );
        }

        dataBlock_[position * stride_] = value;
      }
    }

    #endregion Subscripting and Slicing

    #region Methods

    /// <summary>
    /// Appends a <see cref="DoubleComplex"/> value <paramref name="x"/> to the vector.
    /// </summary>
    /// <param name="x">Number to append.</param>
    /// <returns>The reference to <c>this</c>, to support method chaining.</returns>
    public DoubleComplexVector Append( DoubleComplex x )
    {
      // Resize replaces the storage when growing, so this vector may stop sharing data with any
      // slice it came from.
      DoubleComplexVector d = Resize( Length + 1 );
      // Length already reflects the new size, so this writes the new last slot.
      this[Length - 1] = x;
      return this;
    }

    /// <summary>
    /// Appends a vector <paramref name="v"/> to an vector.
    /// </summary>
    /// <param name="v">Vector to append.</param>
    /// <returns>The reference to <c>this</c>, to support method chaining.
    /// </returns>
    public DoubleComplexVector Append( DoubleComplexVector v )
    {
      int mark = Length;
      DoubleComplexVector d = Resize( mark + v.Length );
      // Fills from the old length to the end, which after Resize is exactly v.Length elements.
      this[new Range( mark, Position.End )] = v;
      return this;
    }

    /// <summary>
    ///  Clear the vector.  Sets every element to zero.
    /// </summary>
    /// <returns>A reference to the modified vector.</returns>
    public DoubleComplexVector Clear()
    {
      // A contiguous vector can be zeroed in one array call starting at its offset; a strided one
      // must be visited element by element.
      if ( stride_ == 1 )
      {
        Array.Clear( dataBlock_.Data, dataBlock_.Offset, numElements_ );
      }
      else
      {
        Scale( (DoubleComplex) 0 );
      }
      return this;
    }

    /// <summary>
    /// Clears the given slice of the vector.  Sets every element in the
    /// slice to zero.
    /// </summary>
    /// <param name="slice">The slice to clear.</param>
    /// <returns>The reference to <c>this</c>, to support method chaining.</returns>
    public DoubleComplexVector Clear( Slice slice )
    {
      // Reference comparison, so only the shared Slice.All instance takes this path; an equivalent
      // but different slice goes through the checks below.
      if ( ReferenceEquals( slice, Slice.All ) )
      {
        this.Clear();
      }
      else if ( slice.Stride == 1 && stride_ == 1 )
      {
        int start = slice.Begin( numElements_ );
        int length = slice.Length( numElements_ );
        this.CheckSlice( start, length, slice.Stride );
        Array.Clear( dataBlock_.Data, dataBlock_.Offset + start, length );
      }
      else
      {
        // Scaling by zero through a slice view writes zeros into the shared storage.
        this[slice].Scale( (DoubleComplex) 0 );
      }
      return this;
    }
    #endregion Methods

    #region IEnumerable Members

    /// <summary>
    /// Returns an enumerator that iterates through the vector. 
    /// </summary>
    /// <returns>An enumerator object for the vector.</returns>
    public IEnumerator<DoubleComplex> GetEnumerator()
    {
      return new Enumerator( this );
    }

    /// <summary>
    /// Returns an enumerator that iterates through the vector. 
    /// </summary>
    /// <returns>An enumerator object for the vector.</returns>
    /// <remarks>
    /// This method is implicitly called in <c>foreach</c> loops. NMath
    /// vectors support <c>foreach</c> enumeration.
    /// </remarks>
    IEnumerator IEnumerable.GetEnumerator()
    {
      return new Enumerator( this );
    }

    /// <summary>
    /// Returns a <see cref="CenterSpace.NMath.Core.DoubleComplex"/> enumerator that iterates
    /// through the vector.
    /// </summary>
    /// <returns>An enumerator object for the vector.</returns>
    public IDoubleComplexEnumerator GetDoubleComplexEnumerator()
    {
      return new DoubleComplexEnumerator( this );
    }
    #endregion IEnumerable Members

    #region Norms

    /// <summary>
    /// Element-wise 1-norm.
    /// </summary>
    /// <returns>Element-wise 1-norm of the vector.</returns>
    /// <seealso href="../Glossary.html#VectorNorms1">Glossary: Vector Norms</seealso>
    public double OneNorm()
    {
      // Sum of element magnitudes, e.g. [3+4i, 1] gives 5 + 1 = 6.
      return NMathFunctions.Sum( NMathFunctions.Abs( this ) );
    }

    /// <summary>
    /// Element-wise 2-norm.
    /// </summary>
    /// <returns>Element-wise 2-norm of the vector.</returns>
    /// <seealso href="../Glossary.html#VectorNorms1">Glossary: Vector Norms</seealso>
    public double TwoNorm()
    {
      // The conjugate dot product of a vector with itself is the sum of squared magnitudes, which
      // is real, so only its real part is taken.
      DoubleComplex result = NMathFunctions.ConjDot( this, this );
      return NMathFunctions.Sqrt( result.Real );
    }

    /// <summary>
    /// Element-wise infinity-norm.
    /// </summary>
    /// <returns>Element-wise infinity-norm of the vector.</returns>
    /// <seealso href="../Glossary.html#VectorNorms1">Glossary: Vector Norms</seealso>
    public double InfinityNorm()
    {
      return NMathFunctions.MaxAbsValue( this );
    }
    #endregion Methods

    #region Copying

    /// <summary>
    /// Returns a shallow copy of this vector.
    /// </summary>
    /// <returns>A shallow copy of this vector.</returns>
    public DoubleComplexVector ShallowCopy()
    {
      // The copy shares the data block, so changes to elements are seen by both vectors, while
      // later Resize or DeepenThisCopy on one does not affect the other.
      DoubleComplexVector copy    = new DoubleComplexVector();
      copy.dataBlock_             = dataBlock_;
      copy.stride_                = stride_;
      copy.current_               = current_;
      copy.numElements_           = numElements_;
      
      return copy;
    }

    /// <summary>
    /// Returns a deep copy of this vector.
    /// </summary>
    /// <returns>A deep copy of this vector.</returns>
    public object Clone()
    {
      DoubleComplexVector copy;
      // A vector built with the parameterless constructor has no data block, and its clone keeps
      // that state.
      if ( dataBlock_ == null )
      {
        copy = new DoubleComplexVector();
      }
      else
      {
        // The clone is always contiguous with stride 1 and offset 0, whatever the layout of the
        // source.
        copy = new DoubleComplexVector( numElements_ );
        if ( numElements_ > 0 )
        {
          if ( stride_ == 1)
          {
            // Contiguous data can be copied with one array call starting at the source offset.
            Array.Copy(dataBlock_.Data, dataBlock_.Offset, copy.dataBlock_.Data, 0, numElements_);
          } else
          {
            NMathKernel.Kernel.copy(numElements_, dataBlock_, stride_, copy.dataBlock_, copy.stride_);
          }
        }
      }
      return copy;
    }

    /// <summary>
    /// If the vector is sliced, this method will replace the underlying
    /// data with a deep copy of the sliced data.
    /// </summary>
    public DoubleComplexVector DeepenThisCopy()
    {
      // With no data block nothing changes; otherwise the data is copied into a new contiguous
      // block and sharing with other vectors ends.
      if ( dataBlock_ != null )
      {
        DoubleComplexDataBlock d = new DoubleComplexDataBlock( numElements_ );
        if ( numElements_ > 0 )
        {
          if ( stride_ == 1 )
          {
            Array.Copy( dataBlock_.Data, dataBlock_.Offset, d.Data, 0, numElements_ );
          }
          else
          {
            NMathKernel.Kernel.copy( numElements_, dataBlock_, stride_, d, 1 );
          }
        }
        // The stride is reset only after the copy, because the copy reads with the old stride.
        stride_ = 1;
        dataBlock_ = d;
      }
      return this;
    }
    #endregion Copying

    #region Equals & Hashcode

    /// <summary>
    /// Returns a hash code for a vector.
    /// </summary>
    /// <returns>Hash code.</returns>
    public override int GetHashCode()
    {
      // XOR of element hashes ignores order, so vectors with the same elements in another order
      // hash alike; equal vectors still get equal hashes because Equals compares element by
      // element.
      int hashCode = 1;
      for ( int i = 0; i < Length; i++ )
      {
        hashCode ^= this[i].GetHashCode();
      }
      return hashCode;
    }
    #endregion Equals & Hashcode

    #region Formatting

    /// <summary>
    /// Returns a string representation of the vector.
    /// </summary>
    /// <returns>A string representation of the vector.
    /// </returns>
    /// <remarks>
    /// The string is of the form: <br/><br/>
    /// <c>[ c1</c>&nbsp;<c>c2</c>&nbsp;...&nbsp;<c>cn ]</c>
    /// </remarks>
    /// <seealso cref="Write(TextWriter)"/>
    /// <seealso cref="DoubleComplexVector(String)"/>
    /// <seealso cref="DoubleComplexVector(TextReader)"/>
    public override string ToString()
    {
      return ToString( null );
    }

    /// <summary>
    /// Returns a string representation of the vector.
    /// </summary>
    /// <param name="formatString">The format string for formatting
    /// the numbers in the vector.</param>
    /// <returns>A string representation of the vector.</returns>
    /// <remarks>
    /// The string is of the form: <br/><br/>
    /// <c>[ c1</c>&nbsp;<c>c2</c>&nbsp;...&nbsp;<c>cn ]</c>
    /// </remarks>
    /// <seealso cref="Write(TextWriter)"/>
    /// <seealso cref="DoubleComplexVector(String)"/>
    /// <seealso cref="DoubleComplexVector(TextReader)"/>
    public String ToString( string formatString )
    {
      StringBuilder buffer = new StringBuilder();
      buffer.Append( '[' );
      for ( int i = 0; i < numElements_; i++ )
      {
        buffer.Append( ' ' );
        buffer.Append( dataBlock_[i * stride_].ToString( formatString ) );
      }
      // Adds the trailing space only when there was at least one element, so an empty vector
      // prints as "[]" and a two-element one as "[ a b ]".
      if ( buffer.Length > 1 )
      {
        buffer.Append( ' ' );
      }
      buffer.Append( ']' );
      return buffer.ToString();
    }

    /// <summary>
    /// Writes a string representation of the vector to the given
    /// TextWriter.
    /// </summary>
    /// <param name="writer">The TextWriter to which the string will be 
    /// written.</param>
    /// <remarks>
    /// The vector is written as a string of the form: <br/><br/>
    /// <c>[ c1</c>&nbsp;<c>c2</c>&nbsp;...&nbsp;<c>cn ]</c>
    /// </remarks>
    /// <seealso cref="ToString()"/>
    /// <seealso cref="DoubleComplexVector(String)"/>
    /// <seealso cref="DoubleComplexVector(TextReader)"/>
    public void Write( TextWriter writer )
    {
      this.Write( writer, null );
    }

    /// <summary>
    /// Writes a string representation of the vector to the given
    /// TextWriter.
    /// </summary>
    /// <param name="writer">The TextWriter to which the string will be
    /// written.</param>
    /// <param name="formatString">The format string for formatting
    /// the numbers in the vector.</param>
    /// <remarks>
    /// The vector is written as a string of the form: <br/><br/>
    /// <c>[ c1</c>&nbsp;<c>c2</c>&nbsp;...&nbsp;<c>cn ]</c>
    /// </remarks>
    public void Write( TextWriter writer, string formatString )
    {
      writer.Write('[');
      for ( int i = 0; i < numElements_; i++ )
      {
        writer.Write(' ');
        writer.Write(dataBlock_[i * stride_].ToString(formatString));
      }
      // Mirrors ToString: an empty vector is written as "[]".
      if ( numElements_ > 0 )
      {
        writer.Write(' ');
      }
      writer.Write(']');
    }
    #endregion Formatting

    #region Set

    /// <summary>
    /// Sets all the elements in the vector to a value.
    /// </summary>
    /// <param name="d">The value to set.</param>
    /// <returns>The vector, so method cascading is supported.</returns>
    public DoubleComplexVector Set( DoubleComplex d )
    {
      // Zero is routed to Clear so that contiguous data can use the array clear.
      if ( d == 0.0 )
      {
        return Clear();
      }
      // Offset zero and stride 1 allow direct indexing of the backing array from 0; otherwise the
      // loop walks the array from the offset in steps of the stride.
      if ( dataBlock_.Offset == 0 && stride_ == 1 )
      {
        DoubleComplex[] data = dataBlock_.Data;
        for ( int i = 0; i < numElements_; i++ )
        {
          data[i] = d;
        }
      }
      else
      {
        int offset = dataBlock_.Offset;
        for ( int i = 0; i < numElements_; i++ )
        {
          dataBlock_.Data[offset] = d;
          offset += stride_;
        }
      }
      return this;
    }

    /// <summary>
    /// Sets the elements in the given slice of the vector to a value.
    /// </summary>
    /// <param name="slice">The slice to set.</param>
    /// <param name="d">The value to set.</param>
    /// <returns>The vector, so method cascading is supported.</returns>
    public DoubleComplexVector Set( Slice slice, DoubleComplex d )
    {
      // Zero is handled by Clear, which also covers Slice.All and contiguous slices.
      if ( d == 0.0 )
      {
        this.Clear( slice );
      }
      else if ( ReferenceEquals( slice, Slice.All ) )
      {
        this.Set( d );
      }
      else
      {
        int start = slice.Begin( numElements_ );
        int length = slice.Length( numElements_ );
        this.CheckSlice( start, length, slice.Stride );

        // Step in the backing array between slice elements is the vector stride times the slice
        // stride.
        int i_stride = stride_ * slice.Stride;
        // Start position in the backing array, e.g. offset 10, start 2, stride 3 gives 16.
        int data_offset = dataBlock_.Offset + start * stride_;

        for ( int i = 0; i < length; i++ )
        {
          dataBlock_.Data[data_offset] = d;
          data_offset += i_stride;
        }
      }
      return this;
    }
    #endregion

    #region Apply and Transform

    /// <summary>
    /// Returns a new vector of the results of applying <paramref name="function"/> to each element of the
    /// original vector.
    /// </summary>
    /// <param name="function">The function to apply to each element of the vector.</param>
    /// <returns>The function results as a vector.</returns>
    /// <example>
    /// Here we square the elements of a vector.
    /// <code>
    /// DoubleVector v = new DoubleVector( 1, 2, 3 );
    /// DoubleVector squares = v.Apply((x) => x * x);
    /// Matlab.disp( squares );   // ==> [ 1.0 4.0 9.0 ]
    /// </code>
    /// </example>
    public DoubleComplexVector Apply(Func<DoubleComplex, DoubleComplex> function)
    {
      DoubleComplexVector v = new DoubleComplexVector(this.numElements_);
      for (int i = 0; i < this.numElements_ ; i++ )
      {
        v[i] = function( this[i] );
      }
      return v;
    }

    /// <summary>
    /// Returns a new vector of the results of applying <paramref name="function"/> to each element of the original vector.
    /// This version specifically returns a vector of <see cref="Double"/> type, effectively called a projection 
    /// in functional programming.
    /// </summary>
    /// <param name="function">The function to apply to each element of the vector.</param>
    /// <returns>The function results as a <see cref="DoubleVector"/>.</returns>
    /// <example>
    /// Here we compute the magnitude of the vector's elements.
    /// <code>
    /// DoubleComplexVector v = new DoubleComplexVector( 1, 2, 3 );
    /// DoubleVector magnitudes = v.Apply((x) => NMathFunctions.Abs(x));
    /// Matlab.disp( magnitudes );   // ==> [ 1.0 2.0 3.0 ]
    /// </code>
    /// </example>
    public DoubleVector Apply(Func<DoubleComplex, double> function)
    {
      DoubleVector v = new DoubleVector(this.numElements_);
      for (int i = 0; i < this.numElements_; i++)
      {
        v[i] = function(this[i]);
      }
      return v;
    }

    /// <summary>
    /// Returns a new vector of the results of applying a scalar binary <paramref name="function"/> to each element of the 
    /// original vector. This is sometimes called a projection in functional programming.
    /// </summary>
    /// <param name="function">The binary function to apply.</param>
    /// <param name="x">The value to apply the function to.</param>
    /// <returns>The function results as a new vector.</returns>
    public DoubleComplexVector Apply(Func<DoubleComplex, DoubleComplex, DoubleComplex> function, DoubleComplex x)
    {
      DoubleComplexVector v = new DoubleComplexVector(this.numElements_);
      for (int i = 0; i < this.numElements_; i++)
      {
        v[i] = function(this[i], x);
      }
      return v;
    }

    /// <summary>
    /// Returns a new vector of the results of applying a scalar binary <paramref name="function"/> to each element of the 
    /// original vector. This is sometimes called a projection in functional programming.
    /// </summary>
    /// <param name="function">The binary function to apply.</param>
    /// <param name="x">The value to apply the function to.</param>
    /// <returns>The function results as a new vector.</returns>
    [CLSCompliant(false)]
    public DoubleComplexVector Apply(Func<DoubleComplex, int, DoubleComplex> function, int x)
    {
      DoubleComplexVector v = new DoubleComplexVector(this.numElements_);
      for (int i = 0; i < this.numElements_; i++)
      {
        v[i] = function(this[i], x);
      }
      return v;
    }

    /// <summary>
    /// Returns a new vector of the results of applying a binary <paramref name="function"/> to each corresponding element of 
    /// the original vector and the vector <paramref name="v"/>.
    /// </summary>
    /// <param name="function">The binary function to apply.</param>
    /// <param name="v">The vector to apply the function to.</param>
    /// <returns>The function results as a new vector.</returns>
    public DoubleComplexVector Apply(Func<DoubleComplex, DoubleComplex, DoubleComplex> function, DoubleComplexVector v)
    {
      if (this.numElements_ != v.numElements_)
      {
        throw new MismatchedSizeException("Vectors differ in size.", this.numElements_, v.numElements_);
      }
      DoubleComplexVector r = new DoubleComplexVector(this.numElements_);
      for (int i = 0; i < this.numElements_; i++)
      {
        r[i] = function(this[i], v[i]);
      }
      return r;
    }

    /// <summary>
    /// Invokes the <paramref name="function"/> for each element in the vector.
    /// </summary>
    /// <remarks>
    /// Implicitly uses the indexing operator to store the result of the function into each vector element.
    /// </remarks>
    /// <param name="function">The function to invoke.</param>
    /// <returns>A <c>DoubleComplexVector</c> of the function's values.</returns>
    public DoubleComplexVector Transform(Func<DoubleComplex> function)
    {
      for (int i = 0; i < this.numElements_; i++)
      {
        this[i] = function();
      }
      return this;
    }

    /// <summary>
    /// Transforms the vector by applying <paramref name="function"/> element-wise,
    /// i.e., <c>v[i] = function(v[i])</c>.
    /// </summary>
    /// <param name="function">The function to apply.</param>
    /// <returns>The transformed vector as a <c>DoubleComplexVector</c>.</returns>
    /// <example>
    /// <code>
    /// DoubleVector v = new DoubleVector(1, 2, 3 );
    /// DoubleVector squares = v.Transform( (x) => x * x );
    /// Matlab.disp(squares);  // ==> [ 1 4 9 ]
    /// </code>
    /// </example>
    public DoubleComplexVector Transform(Func<DoubleComplex, DoubleComplex> function)
    {
      for (int i = 0; i < this.numElements_; i++)
      {
        var temp = this[i];
        this[i] = function(temp);
      }
      return this;
    }

    /// <summary>
    /// Transforms the vector by applying <paramref name="function"/> element-wise,
    /// i.e., <c>v[i] = function(v[i],x)</c>.
    /// </summary>
    /// <param name="function">The function to apply.</param>
    /// <param name="x">The value to apply the function to.</param>
    /// <returns>The transformed vector as a <c>DoubleComplexVector</c>.</returns>
    /// <example>
    /// <code>
    /// DoubleVector v = new DoubleVector(3, 5, 7 );
    /// DoubleVector sums = v.Transform( (x, y) => x + y, 2 );
    /// Matlab.disp(sums);  // ==> [ 5 7 9 ]
    /// </code>
    /// </example>
    public DoubleComplexVector Transform(Func<DoubleComplex, DoubleComplex, DoubleComplex> function, DoubleComplex x)
    {
      for (int i = 0; i < this.numElements_; i++)
      {
        var temp = this[i];
        this[i] = function(temp, x);
      }
      return this;
    }

    /// <summary>
    /// Transforms the vector by applying <paramref name="function"/> element-wise,
    /// i.e., <c>v[i] = function(v[i],x)</c>.
    /// </summary>
    /// <param name="function">The function to apply.</param>
    /// <param name="x">The value to apply the function to.</param>
    /// <returns>The transformed vector as a <c>DoubleComplexVector</c>.</returns>
    /// <example>
    /// <code>
    /// DoubleVector v = new DoubleVector(3, 5, 7 );
    /// DoubleVector sums = v.Transform( (x, y) => x + y, 2 );
    /// Matlab.disp(sums);  // ==> [ 5 7 9 ]
    /// </code>
    /// </example>
    [CLSCompliant(false)]
    public DoubleComplexVector Transform(Func<DoubleComplex, int, DoubleComplex> function, int x)
    {
      for (int i = 0; i < this.numElements_; i++)
      {
        var temp = this[i];
        this[i] = function(temp, x);
      }
      return this;
    }

    /// <summary>
    /// Transforms the vector by applying a binary <paramref name="function"/> to each corresponding element of the original vector and the vector <paramref name="v"/>.
    /// </summary>
    /// <param name="function">The binary function to apply.</param>
    /// <param name="v">The vector to apply the function to.</param>
    /// <returns>The transformed vector.</returns>
    public DoubleComplexVector Transform(Func<DoubleComplex, DoubleComplex, DoubleComplex> function, DoubleComplexVector v)
    {
      if (this.numElements_ != v.numElements_)
      {
        throw new MismatchedSizeException("Vectors differ in size.", this.numElements_, v.numElements_);
      }
      for (int i = 0; i < this.numElements_; i++)
      {
        var temp = this[i];
        this[i] = function(temp, v[i]);
      }
      return this;
    }

    #endregion Apply and Transform

    #region Comparison

    /// <summary>
    /// Indicates whether this instance and a specified <see cref="Object"/> are equal.
    /// </summary>
    /// <param name="o">An <c>Object</c>.</param>
    /// <returns>True if <c>o</c> represents the same type and value 
    /// as this instance;  otherwise false.</returns>
    /// <remarks>
    /// <para>
    /// Returns <c>true</c> if the <c>Type</c>s and the values of the vectors are equal.
    /// NMath makes no attempt to determine if two vectors are structurally
    /// the same, so this method may return <c>false</c> for vectors with
    /// identical values but different sizes.
    /// </para>
    /// </remarks>
    public override bool Equals( Object o )
    {
      // Exact type match is required, so an instance of a derived type never equals a base
      // instance.
      if ( o == null || ( o.GetType() != GetType() ) )
      {
        return false;
      }
      else
      {
        DoubleComplexVector v = (DoubleComplexVector) o;
        if ( v.numElements_ != numElements_ )
        {
          return false;
        }
        for ( int i = 0; i < numElements_; i++ )
        {
          if ( this[i] != v[i] )
          {
            return false;
          }
        }
        return true;
      }
    }

    /// <summary>
    /// Indicates whether this instance and the specified complex vector are equal,
    /// including comparing corresponding elements that are
    /// <see cref="System.Double.NaN"/>.  This is different from the semantics of
    /// the <c>Equals( Object )</c> method (including the <c>==</c> operator),
    /// which return <c>false</c> if both elements have the value
    /// <c>System.Double.NaN</c>.
    /// </summary>
    /// <param name="o">Complex vector to compare.</param>
    /// <returns><c>true</c> if the vectors have the same dimensions and all 
    /// corresponding elements are equal or both <c>System.Double.NaN</c>.</returns>
    /// <remarks>
    /// NMath makes no attempt to determine if two vectors are structurally
    /// the same, so this method may return <c>false</c> for vectors with
    /// identical values but different sizes.
    /// </remarks>
    public bool NaNEquals( Object o )
    {
      if ( o == null || ( o.GetType() != GetType() ) )
      {
        return false;
      }
      else
      {
        DoubleComplexVector v = (DoubleComplexVector) o;
        if ( v.numElements_ != numElements_ )
        {
          return false;
        }
        for ( int i = 0; i < numElements_; i++ )
        {
          // NaNEquals treats two NaN parts as equal, unlike the != test used in Equals.
          DoubleComplex temp = this[i];
          if ( !temp.NaNEquals ( v[i]) )
          {
            return false;
          }
        }
        return true;
      }
    }
    #endregion Comparison

    #region Arithmetic

    #region Math Methods

    /// <summary>
    /// Increments the vector element-wise by s.
    /// </summary>
    /// <param name="s">The operand increment.</param>
    /// <returns>The incremented vector.</returns>
    public DoubleComplexVector Increment(DoubleComplex s)
    {
      int i = 0;
      while (i < this.Length)
      {
        int index = i;
        this[index] = this[index] + s;
        i += 1;
      }
      return this;
    }

    /// <summary>
    /// Scales the vector element-wise by a scalar.
    /// </summary>
    /// <param name="s">The scalar to scale the vector by.</param>
    /// <returns>The scaled vector.</returns>
    public DoubleComplexVector Scale(DoubleComplex s)
    {
      int i = 0;
      while (i < this.Length)
      {
        int index = i;
        this[index] = this[index] * s;
        i = i + 1;
      }
      return this;
    }
    #endregion
    #endregion Arithmetic

    #region Resize

    /// <summary>
    /// Resizes the vector, deep clearing it upon increase in size.
    /// </summary>
    /// <param name="elements">The number of elements the vector will have.</param>
    /// <returns>A reference to the modified vector.</returns>
    public DoubleComplexVector ResizeAndClear( Int32 elements )
    {
      // Always allocates a new block, even when shrinking or keeping the same size, so all old
      // values are dropped and sharing with other vectors ends.
      numElements_ = elements;
      // New dataBlock_ will be initialized to zeros
      dataBlock_ = new DoubleComplexDataBlock( numElements_ );
      stride_ = 1;
      return this;
    }

    /// <summary>
    /// Resizes the vector without zero clearing it upon increase in size.
    /// </summary>
    /// <param name="elements">The number of elements the vector will have.</param>
    /// <returns>A reference to the modified vector.</returns>
    public DoubleComplexVector Resize( Int32 elements )
    {
      // Shrinking only lowers the count and keeps the same storage, stride and any sharing with
      // other vectors.
      if ( elements <= numElements_ )
      {
        numElements_ = elements;
      }
      else
      {
        // Growing copies the current elements into a fresh contiguous block; the extra slots are
        // left as the new block was created.
        DoubleComplexDataBlock temp = new DoubleComplexDataBlock( elements );
        // Copying with the old stride packs a strided view into stride 1, so the stride is reset
        // below.
        NMathKernel.Kernel.copy( numElements_, dataBlock_, stride_, temp, 1 );
        dataBlock_ = temp;
        numElements_ = elements;
        stride_ = 1;
      }
      return this;
    }
    #endregion Resize

    #region Initialize

    private void Init( TextReader reader )
    {
      Init( reader, NumberStyles.None, false);
    }

    private void Init( TextReader reader, NumberStyles styles )
    {
      Init( reader, styles, true );
    }

    private void Init( TextReader reader, NumberStyles styles, Boolean doStyles )
    {
      int ch = reader.Read();
      // Leading whitespace before the opening bracket is skipped.
      while ( ch > -1 && Char.IsWhiteSpace( (char) ch ) )
      {
        ch = reader.Read();
      }

      // A reader that ends before any non-space character also fails here.
      if ( ch < 0 || ch != (ushort) '[' )
      {
        throw new NMathFormatException( "DoubleComplexVector must start with '['." );
      }

      ArrayList temp = new ArrayList();

      // Assume all we're left with are the elements
      StringBuilder buff = new StringBuilder();
      ch = reader.Read();
      while ( ch > -1 )
      {
        // A space, closing parenthesis or closing bracket ends the current token; an opening
        // parenthesis is kept in the token and handed to the element parser.
        if ( ( (ushort) ch == (ushort) ' ' ) || 
           ( (ushort) ch == (ushort) ')' ) || 
           ( (ushort) ch == (ushort) ']' ) )
        {
          // Several separators in a row produce empty tokens, which are skipped.
          if ( buff.Length > 0 )
          {
            if ( doStyles )
            {
              temp.Add( DoubleComplex.Parse( buff.ToString(), styles ) );
            }
            else
            {
              temp.Add( DoubleComplex.Parse( buff.ToString() ) );
            }
            buff = new StringBuilder();
          }
        }
        else
        {
          buff.Append( (char) ch );
        }

        // Reading stops at the first closing bracket so the reader is left just past the vector;
        // without it, reading continues to the end of input and any pending token is dropped.
        if ( (ushort) ch == (ushort) ']' )
        {
          break;
        }

        ch = reader.Read();
      }

      dataBlock_ = new DoubleComplexDataBlock( temp.Count );
      numElements_ = temp.Count;
      for ( int i = 0; i < temp.Count; i++ )
      {
        this[i] = (DoubleComplex) temp[i];
      }
    }

    private void Init( String s )
    {
      Init( s, NumberStyles.None, false );
    }

    private void Init( String s, NumberStyles styles )
    {
      Init( s, styles, true);
    }

    private void Init( String s, NumberStyles styles, Boolean doStyles )
    {
      // Splitting on brackets and parentheses leaves each element's text as one piece, e.g. "[
      // (1,2) (3,4) ]" gives pieces "1,2" and "3,4" among empty or space-only ones.
      String[] pieces = s.Trim().Split( new Char[] { '[', ']', '(', ')' } );
      int n_pieces = 0;
      for ( int i = 0; i < pieces.Length; i++ )
      {
        pieces[i] = pieces[i].Trim();
        // First pass counts non-empty pieces so the array can be sized exactly.
        if ( pieces[i].Length > 0 ) n_pieces++;
      }
      DoubleComplex[] temps = new DoubleComplex[n_pieces];
      int j = 0;
      for ( int i = 0; i < pieces.Length; i++ )
      {
        if ( pieces[i].Length > 0 )
        {
          if ( doStyles )
          {
            temps[j] = DoubleComplex.Parse( pieces[i], styles );
          }
          else
          {
            temps[j] = DoubleComplex.Parse( pieces[i] );
          }
          j++;
        }
      }

      dataBlock_ = new DoubleComplexDataBlock( temps.Length );
      Array.Copy( temps, dataBlock_.Data, temps.Length );
      // Every non-empty piece is parsed, so j equals the array length here.
      numElements_ = j;
    }
    #endregion Initialize

    #region Column Manipulation

    #region ToDataTable Overloads

    /// <summary>
    /// Converts a <see cref="DataTable"/> holding the real parts.
    /// </summary>
    /// <returns>A <see cref="DataTable"/> holding the real parts.</returns>
    /// <remarks>
    /// The table has a single column that is of type
    /// <see cref="Double"/> that holds the real parts of the elements. The
    /// table is given the name "Real". The column is given the
    /// name "Re". 
    /// </remarks>
    public DataTable ToRealDataTable()
    {
      return NMathFunctions.Real( this ).ToDataTable();
    }

    /// <summary>
    /// Converts a <see cref="DataTable"/> holding the real parts.
    /// </summary>
    /// <param name="name">The name given to the <see cref="DataTable"/>.</param>
    /// <returns>A <see cref="DataTable"/> holding the real parts.</returns>
    /// <remarks>
    /// The table has a single column that is of type
    /// <see cref="Double"/> that holds the real parts of the elements. The
    /// table is given the given name. The column is given the
    /// name "Re". 
    /// </remarks>
    public DataTable ToRealDataTable( String name )
    {
      return NMathFunctions.Real( this ).ToDataTable( name );
    }

    /// <summary>
    /// Converts a <see cref="DataTable"/> holding the imaginary parts.
    /// </summary>
    /// <returns>A <see cref="DataTable"/> holding the imaginary parts.</returns>
    /// <remarks>
    /// The table has a single column that is of type
    /// <see cref="Double"/> that holds the imaginary parts of the elements. The
    /// table is given the name "Imaginary". The column is given the
    /// name "Im". 
    /// </remarks>
    public DataTable ToImagDataTable()
    {
      return NMathFunctions.Imag( this ).ToDataTable();
    }

    /// <summary>
    /// Converts a <see cref="DataTable"/> holding the imaginary parts.
    /// </summary>
    /// <param name="name">The name of the <see cref="DataTable"/>.</param>
    /// <returns>A <see cref="DataTable"/> holding the imaginary parts.</returns>
    /// <remarks>
    /// The table has a single column that is of type
    /// <see cref="Double"/> that holds the imaginary parts of the elements. The
    /// table is given the given name. The column is given the
    /// name "Im". 
    /// </remarks>
    public DataTable ToImagDataTable( string name )
    {
      return NMathFunctions.Imag( this ).ToDataTable( name );
    }
    #endregion ToDataTable Overloads

    #endregion Column Manipulation

    #region Misc

    private void CheckSlice( int begin, int length, int stride )
    {
      // Index of the last element the slice would touch, e.g. begin 2, length 4, stride 3 gives 2
      // + 3*3 = 11, which must be below the length.
      int last = begin + stride * ( length - 1 );
      // Only the upper bound is tested here; a negative stride is checked through the last
      // element, and begin and last are both compared against the element count.
      if ( begin >= numElements_ || last >= numElements_ )
      {
        throw new IndexOutOfRangeException(
          string.Format( "Can't fit {0}+({1}-1)*{2} in array.",
                        begin, length, stride ) );
      }
    }

    /// <summary>
    /// Extracts the data and stores it in a <see cref="DoubleComplex">Array</see>.
    /// </summary>
    /// <returns><see cref="DoubleComplex">Array</see> of the vector data.</returns>
    public DoubleComplex[] ToArray()
    {
      // Copies through the indexer, so the array is always contiguous even when the vector is
      // strided.
      DoubleComplex[] d = new DoubleComplex[numElements_];
      for ( int i = 0; i < d.Length; i++)
      {
        d[i] = this[i];
      }
      return d;
    }

    /// <summary>
    /// Reverses the order of the elements of the vector.
    /// </summary>
    /// <returns>A view of the vector with the elements in reverse order.</returns>
    public DoubleComplexVector Reverse()
    {
      // Returns a view with negative step over the same storage, not a copy, so writes through it
      // change this vector.
      return this[ new Range(Position.End, Position.Start, -1) ];
    }
    #endregion Misc

    #region Fields, Data

    /// <summary>
    /// Name of the XML attribute holding the vector length.
    /// </summary>
    public const string XmlLengthAttribute = "length";

    /// <summary>
    /// Name of the XML element holding the vector data.
    /// </summary>
    public const string XmlDataElement = "Data";

    /// <summary>
    /// Name of the XML element holding a single vector element.
    /// </summary>
    public const string XmlDatumElement = "Datum";

    [OnSerializing]
    internal void OnSerializing( StreamingContext context )
    {
      // Before binary serialization a sliced or offset vector is copied into its own contiguous
      // block, so only its own elements are stored.
      EnsureContiguous();
    }

    internal void EnsureContiguous()
    {
      // A stride of 1 is not enough; a nonzero offset also means the block may hold elements
      // outside this vector.
      if ( Stride != 1 || DataBlock.Offset != 0 )
      {
        DeepenThisCopy();
      }
    }

    private DoubleComplexDataBlock dataBlock_;
    private int numElements_;

    private int stride_ = 1;
    private int current_ = -1;
    #endregion Fields

    #region IXmlSerializable Members

    /// <summary>
    /// Returns <c>null</c>; no XML schema is provided.
    /// </summary>
    /// <returns><c>null</c>.</returns>
    public XmlSchema GetSchema()
    {
      return null;
    }

    /// <summary>
    /// Reads the vector from its XML representation.
    /// </summary>
    /// <param name="reader">The reader to read from.</param>
    public void ReadXml( System.Xml.XmlReader reader )
    {
      // Positions on the element and its first attribute, which is taken to be the length
      // attribute written by WriteXml.
      bool tmp = reader.MoveToElement();
      bool tmp2 = reader.MoveToFirstAttribute();
      reader.ReadAttributeValue();
      numElements_ = reader.ReadContentAsInt();
      // The new block is sized from the stored length and the loop reads exactly that many datum
      // elements.
      dataBlock_ = new DoubleComplexDataBlock( numElements_ );
      if ( reader.Read() )
      {
        // The data loop runs only when the next node is the Data element; otherwise the block
        // stays at its default values.
        if ( reader.Name.Equals( XmlDataElement ) )
        {
          bool tmp3 = reader.Read();
          for ( int i = 0; i < dataBlock_.Length; i++ )
          {
            DoubleComplex d = new DoubleComplex( reader.ReadElementContentAsString() );
            dataBlock_[i] = d;
          }
        }
      }
      // Moves past the closing tags of the data and the vector element.
      bool tmp4 = reader.Read();
      reader.Read();
    }

    /// <summary>
    /// Writes the vector to its XML representation.
    /// </summary>
    /// <param name="writer">The writer to write to.</param>
    public void WriteXml( System.Xml.XmlWriter writer )
    {
      // The written length and the element loop both assume a stride of 1 from here on.
      EnsureContiguous();
      writer.WriteStartAttribute( XmlLengthAttribute );
      writer.WriteValue( numElements_ );
      writer.WriteEndAttribute();
      writer.WriteStartElement( XmlDataElement );
      for ( int i = 0; i < ( numElements_ ); i++ )
      {
        writer.WriteStartElement( XmlDatumElement );
        writer.WriteValue( this[i].ToString() );
        writer.WriteEndElement();
      }
      writer.WriteEndElement();
    }

    #endregion

    #region Static Functions

    /// <summary>
    /// Creates a new vector from the given string. The vector must be in the 
    /// form returned by <c>ToString()</c>.
    /// </summary>
    /// <param name="s">Vector stored as a <c>String</c>.</param>
    /// <returns>A new vector from the given <c>String</c>.</returns>
    public static DoubleComplexVector Parse( String s )
    {
      return new DoubleComplexVector( s );
    }

    /// <summary>
    /// Creates a new vector from the given string, specifying complex
    /// number styles. The vector must be in the 
    /// form returned by <c>ToString()</c>.
    /// </summary>
    /// <param name="s">Vector stored as a string.</param>
    /// <param name="styles">NumberStyles to use in converting complex 
    /// number strings to <c>DoubleComplex</c> numbers.</param>
    /// <returns>A new vector from the given <c>String</c>.</returns>
    public static DoubleComplexVector Parse( String s, NumberStyles styles )
    {
      return new DoubleComplexVector( s, styles );
    }

    /// <summary>
    /// Creates a new vector from the given TextReader. The vector must be in
    /// the form returned by <see cref="Write(TextWriter)"/>.
    /// </summary>
    /// <param name="reader">The vector in the form returned by
    /// <see cref="Write(TextWriter)"/>.</param>
    /// <returns>A new vector from the given TextReader.</returns>
    public static DoubleComplexVector Parse( TextReader reader )
    {
      return new DoubleComplexVector( reader );
    }

    /// <summary>
    /// Creates a new vector from the given TextReader with the specified complex
    /// number styles. The vector must be in the 
    /// form returned by <c>Write(TextWriter)</c>.
    /// </summary>
    /// <param name="reader">TextReader with the vector in the form returned by
    /// <see cref="Write(TextWriter)"/>.</param>
    /// <param name="styles">NumberStyles to use in converting complex 
    /// number strings to <c>DoubleComplex</c> numbers.</param>
    /// <returns>A new vector from the given TextReader.</returns>
    public static DoubleComplexVector Parse( TextReader reader, NumberStyles styles )
    {
      return new DoubleComplexVector( reader, styles );
    }

    /// <summary>
    /// Returns the additive inverse of a vector. Used by the compiler to
    /// support language negation operator.
    /// </summary>
    /// <param name="v">Vector to invert.</param>
    /// <returns>Additive inverse of <paramref name="v"/>.</returns>
    public static DoubleComplexVector Negate( DoubleComplexVector v )
    {
      return -v;
    }

    /// <summary>
    /// Returns the sum of two vectors. Used by the compiler to
    /// support language operators.
    /// </summary>
    /// <param name="v">First vector to add.</param>
    /// <param name="w">Second vector to add.</param>
    /// <returns>Sum of the two vectors.</returns>
    public static DoubleComplexVector Add( DoubleComplexVector v, DoubleComplexVector w )
    {
      return v + w;
    }

    /// <summary>
    /// Increments a vector by a scalar. Used by the compiler to
    /// support language operators.
    /// </summary>
    /// <param name="v">The vector to increment.</param>
    /// <param name="s">The scalar to add.</param>
    /// <returns>Vector incremented by scalar.</returns>
    public static DoubleComplexVector Add( DoubleComplexVector v, DoubleComplex s )
    {
      return v + s;
    }

    /// <summary>
    /// Increments a vector by a scalar. Used by the compiler to
    /// support language operators.
    /// </summary>
    /// <param name="s">The scalar to add.</param>
    /// <param name="v">The vector to increment.</param>
    /// <returns>Vector incremented by scalar.</returns>
    public static DoubleComplexVector Add( DoubleComplex s, DoubleComplexVector v )
    {
      return s + v;
    }

    /// <summary>
    /// Computes the element-wise sum of two vectors. Used by the compiler to
    /// support language operators.
    /// </summary>
    /// <param name="v">First vector to add.</param>
    /// <param name="w">Second vector to add.</param>
    /// <param name="u">Element-wise sum of <paramref name="v"/> and
    /// <paramref name="w"/></param>
    /// <remarks>
    /// <paramref name="u"/> will be resized, if necessary.
    /// </remarks>
    public static void Add( DoubleComplexVector u, DoubleComplexVector v, DoubleComplexVector w )
    {
      if ( u.numElements_ != v.numElements_ )
      {
        throw new MismatchedSizeException( "Vectors differ in size.",
                                           u.numElements_,
                                           v.numElements_,
                                           w.numElements_);
      }
      // The kernel runs over u's length, so the target w is resized to it, as documented.
      if ( u.numElements_ != w.numElements_ )
      {
        w.Resize( u.numElements_ );
      }
      NMathKernel.Kernel.Add(u.Length, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_, w.dataBlock_, w.stride_);
    }

    /// <summary>
    /// Computes the sum of a vector and a scalar. Used by the compiler to
    /// support language operators.
    /// </summary>
    /// <param name="u">Vector to add to.</param>
    /// <param name="s">Scalar to add.</param>
    /// <param name="v">Sum of <paramref name="u"/> and
    /// <paramref name="s"/></param>
    /// <remarks>
    /// <paramref name="u"/> will be resized, if necessary.
    /// </remarks>
    public static void Add( DoubleComplexVector u, DoubleComplex s, DoubleComplexVector v )
    {
      if (u.numElements_ != v.numElements_)
      {
        throw new MismatchedSizeException("Vectors differ in size.",
                                          u.numElements_,
                                          v.numElements_);
      }

      // When u and v are the same object, u is redirected to a copy so that filling v with the
      // scalar does not overwrite the input before it is added.
      if ( ReferenceEquals( u, v ) )
      {
        u = (DoubleComplexVector) u.Clone();
      }
      else if ( u.dataBlock_.Data == v.dataBlock_.Data )
      {
        u.DeepenThisCopy();
      }

      // v is filled with the scalar and then u is added into it, giving v = u + s.
      v.Set( s );
      NMathKernel.Kernel.Add( u.Length, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_ );
    }

    /// <summary>
    /// Computes the sum of a vector and a scalar. Used by the compiler to
    /// support language operators.
    /// </summary>
    /// <param name="s">Scalar to add.</param>
    /// <param name="u">Vector to add to.</param>
    /// <param name="v">Sum of <paramref name="u"/> and
    /// <paramref name="s"/></param>
    /// <remarks>
    /// <paramref name="u"/> will be resized, if necessary.
    /// </remarks>
    public static void Add( DoubleComplex s , DoubleComplexVector u, DoubleComplexVector v )
    {
      if (u.numElements_ != v.numElements_)
      {
        throw new MismatchedSizeException("Vectors differ in size.",
                                          u.numElements_,
                                          v.numElements_);
      }

      if ( ReferenceEquals( u, v ) )
      {
        u = (DoubleComplexVector)u.Clone();
      }
      else if ( u.dataBlock_.Data == v.dataBlock_.Data )
      {
        u.DeepenThisCopy();
      }

      v.Set(s);
      NMathKernel.Kernel.Add( u.Length, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_ );
    }

    /// <summary>
    /// Returns the difference between two vectors.
    /// </summary>
    /// <param name="v">First vector.</param>
    /// <param name="w">Second vector.</param>
    /// <returns>Difference between the two vectors.</returns>
    public static DoubleComplexVector Subtract( DoubleComplexVector v, DoubleComplexVector w )
    {
      return v - w;
    }

    /// <summary>
    /// Returns the difference between a vector and a scalar. Used by the compiler to
    /// support language operators.
    /// </summary>
    /// <param name="v">Vector to subtract from.</param>
    /// <param name="s">Scalar to subtract.</param>
    /// <returns>Difference between <paramref name="v"/> and
    /// <paramref name="s"/></returns>
    public static DoubleComplexVector Subtract( DoubleComplexVector v, DoubleComplex s )
    {
      return v - s;
    }

    /// <summary>
    /// Returns the difference between a scalar and a vector. Used by the compiler to
    /// support language operators.
    /// </summary>
    /// <param name="s">Scalar to subtract from.</param>
    /// <param name="v">Vector to subtract.</param>
    /// <returns>Difference between <paramref name="s"/> and
    /// <paramref name="v"/></returns>
    public static DoubleComplexVector Subtract( DoubleComplex s, DoubleComplexVector v )
    {
      return s - v;
    }

    /// <summary>
    /// Computes the element-wise difference between two vectors. Used by the
    /// compiler to support language operators.
    /// </summary>
    /// <param name="v">First vector.</param>
    /// <param name="w">Second vector.</param>
    /// <param name="u">Element-wise difference between <paramref name="v"/>
    /// and <paramref name="w"/></param>
    /// <remarks>
    /// <paramref name="u"/> will be resized, if necessary.
    /// </remarks>
    public static void Subtract( DoubleComplexVector u, DoubleComplexVector v, DoubleComplexVector w )
    {
      if ( u.numElements_ != v.numElements_ )
      {
        throw new MismatchedSizeException( "Vectors differ in size.",
                                           u.numElements_,
                                           v.numElements_,
                                           w.numElements_);
      }
      // The kernel runs over u's length, so the target w is resized to it, as documented.
      if ( u.numElements_ != w.numElements_ )
      {
        w.Resize( u.numElements_ );
      }
      NMathKernel.Kernel.Subtract(u.Length, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_, w.dataBlock_, w.stride_);
    }

    /// <summary>
    /// Computes the difference between a vector and a scalar. Used by the
    /// compiler to support language operators.
    /// </summary>
    /// <param name="u">Vector to subtract from.</param>
    /// <param name="s">Scalar to subtract.</param>
    /// <param name="v">Element-wise difference between <paramref name="u"/>
    /// and <paramref name="s"/></param>
    /// <remarks>
    /// <paramref name="u"/> will be resized, if necessary.
    /// </remarks>
    public static void Subtract( DoubleComplexVector u, DoubleComplex s, DoubleComplexVector v )
    {
      if (u.numElements_ != v.numElements_)
      {
        throw new MismatchedSizeException("Vectors differ in size.",
                                          u.numElements_,
                                          v.numElements_);
      }

      if ( ReferenceEquals( u, v ) )
      {
        u = (DoubleComplexVector)u.Clone();
      }
      else if ( u.dataBlock_.Data == v.dataBlock_.Data )
      {
        u.DeepenThisCopy();
      }

      // Filling with the negated scalar and adding u gives v = u - s.
      v.Set( -s );
      NMathKernel.Kernel.Add( u.Length, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_ );
    }

    /// <summary>
    /// Computes the difference between a scalar and a vector. Used by the
    /// compiler to support language operators.
    /// </summary>
    /// <param name="s">Scalar to subtract from.</param>
    /// <param name="u">Vector to subtract.</param>
    /// <param name="v">Element-wise difference between <paramref name="s"/>
    /// and <paramref name="u"/></param>
    /// <remarks>
    /// <paramref name="u"/> will be resized, if necessary.
    /// </remarks>
    public static void Subtract( DoubleComplex s, DoubleComplexVector u, DoubleComplexVector v )
    {
      if (u.numElements_ != v.numElements_)
      {
        throw new MismatchedSizeException("Vectors differ in size.",
                                          u.numElements_,
                                          v.numElements_);
      }

      if ( ReferenceEquals( u, v ) )
      {
        u = (DoubleComplexVector)u.Clone();
      }
      else if ( u.dataBlock_.Data == v.dataBlock_.Data )
      {
        u.DeepenThisCopy();
      }

      // First computes u - s into v, then the sign flip gives s - u.
      v.Set( -s );
      NMathKernel.Kernel.Add( u.Length, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_ );
      v.Scale( -1 );
    }

    /// <summary>
    /// Returns the product of two vectors.
    /// </summary>
    /// <param name="v">First vector.</param>
    /// <param name="w">Second vector.</param>
    /// <returns>Product of two vectors.</returns>
    public static DoubleComplexVector Multiply( DoubleComplexVector v, DoubleComplexVector w )
    {
      return v * w;
    }

    /// <summary>
    /// Returns the product of a vector and a scalar. Used by the compiler to
    /// support language operators.
    /// </summary>
    /// <param name="v">First vector.</param>
    /// <param name="s">Second vector.</param>
    /// <returns>Vector multiplied by scalar.</returns>
    public static DoubleComplexVector Multiply( DoubleComplexVector v, DoubleComplex s )
    {
      return v * s;
    }

    /// <summary>
    /// Returns the product of a scalar and a vector. Used by the compiler to
    /// support language operators.
    /// </summary>
    /// <param name="s">First vector.</param>
    /// <param name="v">Second vector.</param>
    /// <returns>Vector multiplied by scalar.</returns>
    public static DoubleComplexVector Multiply( DoubleComplex s, DoubleComplexVector v )
    {
      return s * v;
    }

    /// <summary>
    /// Computes the element-wise product of two vectors. Used by the compiler to
    /// support language operators.
    /// </summary>
    /// <param name="v">First vector.</param>
    /// <param name="w">Second vector.</param>
    /// <param name="u">Element-wise product of <paramref name="v"/> and
    /// <paramref name="w"/></param>
    /// <remarks>
    /// <paramref name="u"/> will be resized, if necessary.
    /// </remarks>
    public static void Multiply( DoubleComplexVector u, DoubleComplexVector v, DoubleComplexVector w )
    {
      if ( u.numElements_ != v.numElements_ )
      {
        throw new MismatchedSizeException( "Vectors differ in size.",
                                           u.numElements_,
                                           v.numElements_,
                                           w.numElements_);
      }
      // The kernel runs over u's length, so the target w is resized to it, as documented.
      if ( u.numElements_ != w.numElements_ )
      {
        w.Resize( u.numElements_ );
      }
      NMathKernel.Kernel.Multiply(u.Length, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_, w.dataBlock_, w.stride_);
    }

    /// <summary>
    /// Computes the product of a vector and a scalar. Used by the
    /// compiler to support language operators.
    /// </summary>
    /// <param name="u">Vector to multiply.</param>
    /// <param name="s">Scalar to multiply.</param>
    /// <param name="v">Element-wise product of <paramref name="u"/>
    /// and <paramref name="s"/></param>
    /// <remarks>
    /// <paramref name="u"/> will be resized, if necessary.
    /// </remarks>
    public static void Multiply( DoubleComplexVector u, DoubleComplex s, DoubleComplexVector v )
    {
      if (u.numElements_ != v.numElements_)
      {
        throw new MismatchedSizeException("Vectors differ in size.",
                                          u.numElements_,
                                          v.numElements_);
      }
      NMathKernel.Kernel.Multiply(u.numElements_, s, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_);
    }

    /// <summary>
    /// Computes the product of a scalar and a vector. Used by the
    /// compiler to support language operators.
    /// </summary>
    /// <param name="s">Scalar to multiply.</param>
    /// <param name="u">Vector to multiply.</param>
    /// <param name="v">Element-wise product of <paramref name="s"/>
    /// and <paramref name="u"/></param>
    /// <remarks>
    /// <paramref name="u"/> will be resized, if necessary.
    /// </remarks>
    public static void Multiply( DoubleComplex s, DoubleComplexVector u, DoubleComplexVector v )
    {      
      if (u.numElements_ != v.numElements_)
      {
        throw new MismatchedSizeException("Vectors differ in size.",
                                          u.numElements_,
                                          v.numElements_);
      }
      NMathKernel.Kernel.Multiply(u.numElements_, s, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_);
    }

    /// <summary>
    /// Returns the element-wise division of two vectors.
    /// </summary>
    /// <param name="v">Divisor vector.</param>
    /// <param name="w">Dividend vector.</param>
    /// <returns>The element-wise quotient of the vectors.</returns>
    public static DoubleComplexVector Divide( DoubleComplexVector v, DoubleComplexVector w )
    {
      return v / w;
    }

    /// <summary>
    /// Returns the division of a vector by a scalar. Used by the compiler to
    /// support language operators.
    /// </summary>
    /// <param name="v">Vector to divide.</param>
    /// <param name="s">Scalar to divide.</param>
    /// <returns>Quotient of <paramref name="v"/> divided by
    /// <paramref name="s"/></returns>
    public static DoubleComplexVector Divide( DoubleComplexVector v, DoubleComplex s )
    {
      return v / s;
    }

    /// <summary>
    /// Returns the division of a scalar by a vector. Used by the compiler to
    /// support language operators.
    /// </summary>
    /// <param name="s">Dividend.</param>
    /// <param name="v">Divisor</param>
    /// <returns>Quotient of <paramref name="s"/> divided by
    /// <paramref name="v"/></returns>
    public static DoubleComplexVector Divide( DoubleComplex s, DoubleComplexVector v )
    {
      return s / v;
    }

    /// <summary>
    /// Computes the element-wise quotient of two vectors. Used by the compiler
    /// to support language operators.
    /// </summary>
    /// <param name="v">Divisor vector.</param>
    /// <param name="w">Dividend vector.</param>
    /// <param name="u">The element-wise quotient of <paramref name="v"/> and
    /// <paramref name="w"/></param>
    /// <remarks>
    /// <paramref name="u"/> will be resized, if necessary.
    /// </remarks>
    public static void Divide( DoubleComplexVector u, DoubleComplexVector v, DoubleComplexVector w )
    {
      if ( u.numElements_ != v.numElements_ )
      {
        throw new MismatchedSizeException( "Vectors differ in size.",
                                           u.numElements_,
                                           v.numElements_,
                                           w.numElements_);
      }
      // The kernel runs over u's length, so the target w is resized to it, as documented.
      if ( u.numElements_ != w.numElements_ )
      {
        w.Resize( u.numElements_ );
      }
      NMathKernel.Kernel.Divide(u.Length, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_, w.dataBlock_, w.stride_);
    }

    /// <summary>
    /// Computes the quotient of a vector divided by a scalar. Used by the compiler
    /// to support language operators.
    /// </summary>
    /// <param name="u">Vector to divide.</param>
    /// <param name="s">Scalar to divide.</param>
    /// <param name="v">The quotient of <paramref name="u"/> divided by
    /// <paramref name="s"/></param>
    /// <remarks>
    /// <paramref name="u"/> will be resized, if necessary.
    /// </remarks>
    public static void Divide( DoubleComplexVector u, DoubleComplex s, DoubleComplexVector v )
    {
      if (u.numElements_ != v.numElements_)
      {
        throw new MismatchedSizeException("Vectors differ in size.",
                                          u.numElements_,
                                          v.numElements_);
      }
      // Division by a scalar is done as multiplication by its reciprocal, so a zero scalar gives
      // non-finite results rather than an exception.
      NMathKernel.Kernel.Multiply( u.numElements_, 1.0 / s, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_ );
    }

    /// <summary>
    /// Computes the element-wise product of a scalar divided by a vector.
    /// </summary>
    /// <param name="s">Dividend.</param>
    /// <param name="u">Divisor vector.</param>
    /// <param name="v">Element-wise quotient of<paramref name="u"/>
    /// and <paramref name="s"/></param>
    /// <remarks>
    /// <paramref name="u"/> will be resized, if necessary.
    /// </remarks>
    public static void Divide( DoubleComplex s, DoubleComplexVector u, DoubleComplexVector v )
    {
      if (u.numElements_ != v.numElements_)
      {
        throw new MismatchedSizeException("Vectors differ in size.",
                                          u.numElements_,
                                          v.numElements_);
      }
      // The dividend is spread into a full vector so the element-wise kernel divide can be used.
      DoubleComplexVector temp = new DoubleComplexVector(u.numElements_, s);
      NMathKernel.Kernel.Divide(u.numElements_, temp.dataBlock_, temp.stride_, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_);
    }

    /// <summary>
    /// Creates a vector of complex numbers from two vectors by using their values
    /// as the polar components of the complex vector.
    /// </summary>
    /// <param name="r">DoubleVector representing radii.</param>
    /// <param name="theta">DoubleVector representing angles.</param>
    /// <returns>A vector of complex numbers created by from the
    /// <paramref name="r"/> and <paramref name="theta"/>
    /// </returns>
    /// <remarks>
    /// The vectors must have the same length.
    /// </remarks>
    public static DoubleComplexVector FromPolar(DoubleVector r, DoubleVector theta)
    {
      if (r.Length != theta.Length)
      {
        throw new MismatchedSizeException( "Vectors must have the same length.", r.Length, theta.Length );
      }
      DoubleComplexVector result = new DoubleComplexVector(r.Length);
      // Each index writes a different element of the freshly created result, so the iterations do
      // not interfere.
      Parallel.For(0, r.Length,
                   i =>
                   {
                     result[i] = new DoubleComplex(r[i] * System.Math.Cos(theta[i]), r[i] * System.Math.Sin(theta[i]));
                   });
      return result;
    }
    #endregion Static Methods

    #region Operators

    #region Operators - Conversions

    /// <summary>
    /// Implicit conversion operator that converts a
    /// <see cref="DoubleVector"/> into a <see cref="DoubleComplexVector"/>.
    /// </summary>
    /// <param name="v"><see cref="DoubleVector"/> operand.</param>
    /// <returns>A <see cref="DoubleComplexVector"/> of the real elements.</returns>
    /// <remarks>
    ///  Each real <see cref="Double"/> element of the operand vector <paramref name="v"/> becomes
    ///  a complex number with 0 imaginary component in the result vector.
    /// </remarks>
    public static implicit operator DoubleComplexVector( DoubleVector v )
    {
      DoubleComplexVector new_v = new DoubleComplexVector( v.Length );
      for ( int i = 0; i < v.Length; i++ )
      {
        new_v[i] = new DoubleComplex( v[i] );
      }
      return new_v;
    }

    /// <summary>
    /// Implicit conversion operator that converts a
    /// <see cref="FloatComplexVector"/> into a <see cref="DoubleComplexVector"/>.
    /// </summary>
    /// <param name="v"><see cref="FloatComplexVector"/> operand.</param>
    /// <returns>A <see cref="DoubleComplexVector"/> of the complex elements.</returns>
    /// <remarks>
    ///  Each <see cref="FloatComplex"/> element of the operand vector <paramref name="v"/> becomes
    ///  the corresponding double precision complex number in the result vector.
    /// </remarks>
    public static implicit operator DoubleComplexVector( FloatComplexVector v )
    {
      DoubleComplexVector new_v = new DoubleComplexVector( v.Length );
      for ( int i = 0; i < v.Length; i++ )
      {
        new_v[i] = new DoubleComplex( v[i] );
      }
      return new_v;
    }
    #endregion Operators - Conversions

    #region Operators - Comparison

    /// <summary>
    /// Returns <c>true</c> if two vectors are equal by value.
    /// </summary>
    /// <param name="v">First vector.</param>
    /// <param name="w">Second vector.</param>
    /// <returns><c>true</c> if the vectors are equal;  otherwise
    /// returns <c>false</c>.</returns>
    /// <remarks>
    /// <c>NMath</c> makes no attempt to determine if two vectors are
    /// structurally the same, so this method may return
    /// <c>false</c> for vectors with identical values
    /// but different sizes.
    /// </remarks>
    public static bool operator ==( DoubleComplexVector v, DoubleComplexVector w )
    {
      // When w is null the result is true only if v is also null; otherwise w's Equals decides,
      // which returns false for a null v.
      if ( !ReferenceEquals( w, null ) )
      {
        return w.Equals( v );
      }

      return ReferenceEquals( v, null );
    }

    /// <summary>
    /// Returns <c>true</c> if two vectors are not equal by value.
    /// </summary>
    /// <param name="v">First vector.</param>
    /// <param name="w">Second vector.</param>
    /// <returns><c>true</c> if the vectors are not equal;  otherwise
    /// returns <c>false</c>.</returns>
    /// <remarks>
    /// <c>NMath</c> makes no attempt to determine if two vectors are
    /// structurally the same, so this method may return
    /// <c>true</c> for vectors with identical values
    /// but different sizes.
    /// </remarks>
    public static bool operator !=( DoubleComplexVector v, DoubleComplexVector w )
    {
      return !( v == w );
    }
    #endregion Operators - Comparison

    #region Operators - Unary Arithmetic

    /// <summary>
    /// Negation operator. Returns the additive inverse of a vector.
    /// </summary>
    /// <param name="v">Vector to invert.</param>
    /// <returns>Additive inverse of <paramref name="v"/>.</returns>
    public static DoubleComplexVector operator -( DoubleComplexVector v )
    {
      DoubleComplexVector u = new DoubleComplexVector( v.numElements_ );
      NMathKernel.Kernel.Negate( v.numElements_, v.dataBlock_, v.stride_, u.dataBlock_, u.stride_ );
      return u;
    }

    #endregion Operators - Unary Arithmetic

    #region Operators - Addition

    /// <summary>
    /// Returns the sum of two vectors.
    /// </summary>
    /// <param name="v">First vector to add.</param>
    /// <param name="w">Second vector to add.</param>
    /// <returns>Sum of the two vectors.</returns>
    /// <remarks>
    /// <paramref name="v"/> and  <paramref name="w"/> must have the same length or an exception will be thrown.
    /// </remarks>
    public static DoubleComplexVector operator +( DoubleComplexVector v, DoubleComplexVector w )
    {
      if ( v.numElements_ != w.numElements_ )
      {
        throw new MismatchedSizeException( "Vectors differ in size.",
                                           v.numElements_,
                                           w.numElements_ );
      }

      DoubleComplexVector u = new DoubleComplexVector( v.numElements_ );
      NMathKernel.Kernel.Add( v.numElements_, v.dataBlock_, v.stride_, w.dataBlock_, w.stride_, u.dataBlock_, u.stride_ );
      return u;
    }

    /// <summary>
    /// Increments a vector by a scalar.
    /// </summary>
    /// <param name="v">The vector to increment.</param>
    /// <param name="s">The scalar to add.</param>
    /// <returns>Vector incremented by scalar.</returns>
    public static DoubleComplexVector operator +( DoubleComplexVector v, DoubleComplex s )
    {
      // The result starts filled with the scalar and v is added into it, so v itself is never
      // modified.
      DoubleComplexVector u = new DoubleComplexVector( v.Length, s );
      NMathKernel.Kernel.Add( u.Length, v.dataBlock_, v.stride_, u.dataBlock_, u.stride_ );
      return u;
    }

    /// <summary>
    /// Increments a vector by a scalar.
    /// </summary>
    /// <param name="s">The scalar to add.</param>
    /// <param name="v">The vector to increment.</param>
    /// <returns>Vector incremented by scalar.</returns>
    public static DoubleComplexVector operator +( DoubleComplex s , DoubleComplexVector v )
    {
      DoubleComplexVector u = new DoubleComplexVector( v.Length, s );
      NMathKernel.Kernel.Add( u.Length, v.dataBlock_, v.stride_, u.dataBlock_, u.stride_ );
      return u;
    }

    #endregion Operators - Addition

    #region Operators - Subtraction

    /// <summary>
    /// Returns the difference between two vectors.
    /// </summary>
    /// <param name="v">First vector.</param>
    /// <param name="w">Second vector.</param>
    /// <returns>Difference between the two vectors.</returns>
    /// <remarks>
    /// <paramref name="v"/> and  <paramref name="w"/> must have the same length or an exception will be thrown.
    /// </remarks>
    public static DoubleComplexVector operator -( DoubleComplexVector v, DoubleComplexVector w )
    {
      if ( v.numElements_ != w.numElements_ )
      {
        throw new MismatchedSizeException( "Vectors differ in size.",
                                           v.numElements_,
                                           w.numElements_ );
      }

      DoubleComplexVector u = new DoubleComplexVector( v.numElements_ );
      NMathKernel.Kernel.Subtract( v.numElements_, v.dataBlock_, v.stride_, w.dataBlock_, w.stride_, u.dataBlock_, u.stride_ );
      return u;
    }

    /// <summary>
    /// Subtracts a scalar from a vector.
    /// </summary>
    /// <param name="v">Vector to subtract from.</param>
    /// <param name="s">Scalar to subtract.</param>
    /// <returns>Difference between <paramref name="v"/> and
    /// <paramref name="s"/></returns>
    public static DoubleComplexVector operator -( DoubleComplexVector v, DoubleComplex s )
    {
      // Starting from the negated scalar and adding v gives v - s.
      DoubleComplexVector u = new DoubleComplexVector( v.numElements_, -s );
      NMathKernel.Kernel.Add( v.numElements_, v.dataBlock_, v.stride_, u.dataBlock_, u.stride_ );
      return u;
    }

    /// <summary>
    /// Returns the difference between a scalar and a vector.
    /// </summary>
    /// <param name="s">Scalar to subtract from.</param>
    /// <param name="v">Vector to subtract.</param>
    /// <returns>Difference between <paramref name="s"/> and
    /// <paramref name="v"/></returns>
    public static DoubleComplexVector operator -( DoubleComplex s, DoubleComplexVector v )
    {
      // Starting from the scalar and subtracting v gives s - v.
      DoubleComplexVector u = new DoubleComplexVector( v.numElements_, s );
      NMathKernel.Kernel.Subtract( u.numElements_, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_ );
      return u;
    }
    #endregion Operators - Subtraction

    #region Operators - Multiplication

    /// <summary>
    /// Returns the element-wise product of two vectors.
    /// </summary>
    /// <param name="v">First vector.</param>
    /// <param name="w">Second vector.</param>
    /// <returns>Product of two vectors.</returns>
    /// <remarks>
    /// <paramref name="v"/> and  <paramref name="w"/> must have the same length or an exception will be thrown.
    /// </remarks>
    public static DoubleComplexVector operator *( DoubleComplexVector v, DoubleComplexVector w )
    {
      if ( v.numElements_ != w.numElements_ )
      {
        throw new MismatchedSizeException( "Vectors differ in size.",
                                           v.numElements_,
                                           w.numElements_ );
      }

      DoubleComplexVector u = new DoubleComplexVector( v.numElements_ );
      NMathKernel.Kernel.Multiply( v.numElements_, v.dataBlock_, v.stride_, w.dataBlock_, w.stride_, u.dataBlock_, u.stride_ );
      return u;
    }

    /// <summary>
    /// Multiplies a vector by a scalar.
    /// </summary>
    /// <param name="v">First vector.</param>
    /// <param name="s">Second vector.</param>
    /// <returns>Vector multiplied by scalar.</returns>
    public static DoubleComplexVector operator *( DoubleComplexVector v, DoubleComplex s )
    {
      DoubleComplexVector u = new DoubleComplexVector( v.numElements_ );
      NMathKernel.Kernel.Multiply( v.numElements_, s, v.dataBlock_, v.stride_, u.dataBlock_, u.stride_ );
      return u;
    }

    /// <summary>
    /// Multiplies a vector by a scalar.
    /// </summary>
    /// <param name="s">First vector.</param>
    /// <param name="v">Second vector.</param>
    /// <returns>Vector multiplied by scalar.</returns>
    public static DoubleComplexVector operator *( DoubleComplex s, DoubleComplexVector v )
    {
      DoubleComplexVector u = new DoubleComplexVector( v.numElements_ );
      NMathKernel.Kernel.Multiply( v.numElements_, s, v.dataBlock_, v.stride_, u.dataBlock_, u.stride_ );
      return u;
    }

    #endregion Operators - Multiplication

    #region Operators - Division

    /// <summary>
    /// Returns the element-wise division of two vectors.
    /// </summary>
    /// <param name="v">Divisor vector.</param>
    /// <param name="w">Dividend vector.</param>
    /// <returns>The element-wise quotient of the vectors.</returns>
    /// <remarks>
    /// <paramref name="v"/> and  <paramref name="w"/> must have the same length or an exception will be thrown.
    /// </remarks>
    public static DoubleComplexVector operator /( DoubleComplexVector v, DoubleComplexVector w )
    {
      if ( v.numElements_ != w.numElements_ )
      {
        throw new MismatchedSizeException( "Vectors differ in size.",
                                           v.numElements_,
                                           w.numElements_ );
      }

      DoubleComplexVector u = new DoubleComplexVector( w.numElements_ );
      NMathKernel.Kernel.Divide( v.numElements_, v.dataBlock_, v.stride_, w.dataBlock_, w.stride_, u.dataBlock_, u.stride_ );
      return u;
    }

    /// <summary>
    /// Returns the division of a vector by a scalar.
    /// </summary>
    /// <param name="v">Vector to divide.</param>
    /// <param name="s">Scalar to divide.</param>
    /// <returns>Quotient of <paramref name="v"/> divided by
    /// <paramref name="s"/></returns>
    public static DoubleComplexVector operator /( DoubleComplexVector v, DoubleComplex s )
    {
      DoubleComplexVector u = new DoubleComplexVector( v.numElements_ );
      // Multiplies by the reciprocal of the scalar, e.g. dividing by 2 multiplies by 0.5.
      NMathKernel.Kernel.Multiply( v.numElements_, 1.0 / s, v.dataBlock_, v.stride_, u.dataBlock_, u.stride_ );
      return u;
    }

    /// <summary>
    /// Returns the division of a scalar by a vector.
    /// </summary>
    /// <param name="s">Dividend.</param>
    /// <param name="v">Divisor</param>
    /// <returns>Quotient of <paramref name="s"/> divided by
    /// <paramref name="v"/></returns>
    public static DoubleComplexVector operator /( DoubleComplex s, DoubleComplexVector v )
    {
      // The result starts filled with the dividend and is divided by v element-wise, so v is left
      // unchanged.
      DoubleComplexVector u = new DoubleComplexVector( v.numElements_, s );
      NMathKernel.Kernel.Divide( v.numElements_, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_ );
      return u;
    }
    #endregion
    #endregion

    #region Enumerators

    /// <summary>
    /// A value-type enumerator over a vector; reading Current before the first MoveNext throws, and
    /// MoveNext returns false once the index reaches the length.
    /// </summary>
    internal struct DoubleComplexEnumerator : IDoubleComplexEnumerator, IEnumerator
    {
      private DoubleComplexVector vector_;
      private int index_;
      private const string NotStartedMessage = "Use MoveNext before calling Current";

      public DoubleComplexEnumerator( DoubleComplexVector vector )
      {
        index_ = -1;
        vector_ = vector;
      }

      object IEnumerator.Current
      {
        get
        {
          return Current;
        }
      }

      public DoubleComplex Current
      {
        get
        {
          if ( index_ < 0 )
          {
            throw new InvalidOperationException( NotStartedMessage );
          }
          // Goes through the range-checked indexer, so reading past the end throws rather than
          // returning stale data.
          return vector_[index_];
        }
      }

      public bool MoveNext()
      {
        index_++;
        if ( index_ >= vector_.numElements_ )
        {
          return false;
        }
        return true;
      }

      public void Reset()
      {
        index_ = -1;
        // Reset also writes the vector's shared position field, so resetting one enumerator
        // changes that field for the vector itself.
        vector_.current_ = 0;
      }
    }

    /// <summary>
    /// Generic enumerator returned by GetEnumerator; it reads through the indexer, so it follows
    /// the current length and stride of the vector on each access.
    /// </summary>
    internal struct Enumerator : IEnumerator<DoubleComplex>
    {
      private DoubleComplexVector vector_;
      private int index_;
      private const string NotStartedMessage = "Use MoveNext before calling Current";

      public Enumerator( DoubleComplexVector vector )
      {
        index_ = -1;
        vector_ = vector;
      }

      object IEnumerator.Current
      {
        get
        {
          if ( index_ < 0 )
          {
            throw new InvalidOperationException( NotStartedMessage );
          }
          return vector_[index_];
        }
      }

      DoubleComplex IEnumerator<DoubleComplex>.Current
      {
        get
        {
          if ( index_ < 0 )
          {
            throw new InvalidOperationException( NotStartedMessage );
          }
          return vector_[index_];
        }
      }

      public bool MoveNext()
      {
        index_++;
        if ( index_ >= vector_.numElements_ )
        {
          return false;
        }
        return true;
      }

      public void Reset()
      {
        index_ = -1;
        vector_.current_ = 0;
      }

      public void Dispose()
      {
      }
    }

    #endregion Enumerators
  }
}
