using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core.Properties;

namespace CenterSpace.NMath.Core {
/// <summary>
/// Represents a (single precsion) float vector.
/// </summary>
/// <remarks>
/// <para>This class represents a mathematical vector. Data is stored in
/// <see cref="FloatDataBlock">FloatDataBlock</see>s.  
/// </para>
/// <para>
/// Specilized integer and complex versions
/// of <c>FloatVector</c> represent mathematical vectors of integral and complex
/// quantities, respectively.
/// <list type="bullet">
/// <item><description><see cref="IntVector">IntVector</see> represents a
/// vector of 32-bit signed integers</description></item>
/// <item><description><see cref="FloatComplexVector">FloatComplexVector</see>
/// represents a vector of (single precision floating-point) complex numbers </description></item>
/// <item><description><see cref="DoubleComplexVector">DoubleComplexVector</see>
/// represents a vector of (double precision floating-point) complex numbers </description></item>
/// </list>
/// </para>
/// <para>Vectors can be sliced which creates a new vector that is a view of parts
/// of other vector.  Slice a vector with a <see cref="Slice">Slice</see> object.</para>
/// </remarks>
/// <example>
/// The following example uses the indexer to set and read the elements of a vector.
/// <code language="cs">
/// FloatVector v = new FloatVector(10);
///
/// // set the elements of the vector
/// v[0] = 1;
/// v[1] = 4;
/// v[2] = 9;
/// v[3] = 16;
/// v[4] = 25;
/// v[5] = 36;
/// v[6] = 49;
/// v[7] = 64;
/// v[8] = 81;
/// v[9] = 100;
///
/// // read the elements of the vector
/// StringBuilder builder = new StringBuilder();
/// for ( int i = 0; i &lt; v.Length; i++ )
/// {
///    builder.Append( v[i] ).Append( ' ' );
/// }
/// Console.WriteLine( builder.ToString() );
/// </code>
/// </example>
/// <seealso cref="Slice">Slice Class</seealso>
/// <seealso cref="Position">Position Class</seealso>
/// <seealso cref="Range">Range Class</seealso>
/// <seealso cref="IntVector">IntVector Class</seealso>
/// <seealso cref="FloatComplexVector">FloatComplexVector Class</seealso>
/// <seealso cref="DoubleComplexVector">DoubleComplexVector Class</seealso>
/// <seealso cref="FloatMatrix">FloatMatrix Class</seealso>
/// <seealso cref="FloatDataBlock">FloatDataBlock Class</seealso>
[Serializable]
public class FloatVector 
        : ISliceable<FloatVector>, IEnumerable<float>, IEnumerable, ICloneable, IXmlSerializable
{
    /// <summary>
    /// Default constructor.
    /// </summary>
    public FloatVector() { }

    #region Constructors

    /// <summary>
    /// Construct a vector of length <paramref name="length"/> 
    /// with unitialized data.
    /// </summary>
    /// <param name="length">The length of the vector.</param>
    public FloatVector(Int32 length) 
    {
        dataBlock_ = new FloatDataBlock(length);
        numElements_ = length;
    }

    /// <summary>
    /// Constructs a vector of length <paramref name="length"/> and 
    /// initializes its elements to <paramref name="initVal"/>.
    /// </summary>
    /// <param name="length">The length of the vector.</param>
    /// <param name="initVal">Value to intialize the vector's elements.
    /// </param>
    public FloatVector( Int32 length, float initVal )
        : this(length)
    {
        Set(initVal);
    }

    /// <summary>
    /// Constructs vector of length <paramref name="length"/> by adding 
    /// <paramref name="increment"/> to each consecutive element, 
    /// starting with <paramref name="initVal"/>.
    /// </summary>
    /// 
    /// <param name="length">The length of the vector.</param>
    /// <param name="initVal">The initial vector element.</param>
    /// <param name="increment">Amount to increment each vector element.</param>
    public FloatVector( Int32 length, float initVal, float increment )
    {
        dataBlock_ = new FloatDataBlock(length);
        for (int i = 0; i < length; i++)
            dataBlock_.Data[i] = initVal + i * increment;
        numElements_ = length;
    }

    /// <summary>
    /// Constructs a vector and initializes its elements to passed in values.
    /// </summary>
    /// 
    /// <param name="data">An arbitrary length parameter list of single-precision
    /// floating-point numbers.</param>
    public FloatVector( params float[] data )
    {
        // An empty parameter list is rejected, so this constructor never makes a length-0 vector.
        if (data.Length < 1)
        {
            String message = Resources.VectorHasNoLength;
            throw new NMathException(message);
        }
        dataBlock_ = new FloatDataBlock(data.Length);
        Array.Copy(data, dataBlock_.Data, data.Length);
        numElements_ = data.Length;
    }

    /// <summary>
    /// Constructs vector of length <paramref name="length"/>
    /// with uninitialized data.  The vector data is filled with values produced 
    /// by a user-specified random number generator.
    /// </summary>
    ///
    /// <param name="length">The length of the vector.</param>
    /// <param name="random">The random number generator.</param>
    public FloatVector( Int32 length, RandomNumberGenerator random )
    {
        dataBlock_ = new FloatDataBlock(length);
        // The generator fills the whole new block, so every element gets a value.
        random.Fill(dataBlock_.Data);
        numElements_ = length;
    }

    /// <summary>
    /// Constructs vector of length <paramref name="length"/>
    /// with uninitialized data.  The vector data is filled with values produced 
    /// by a the indicated random number stream and distribution.
    /// </summary>
    /// 
    /// <param name="length">The length of the vector.</param>
    /// <param name="rngStream">The source of random numbers.</param>
    /// <param name="distribution">The distribution to generate random
    /// values from.</param>
    public FloatVector( Int32 length, RandomNumberStream rngStream, 
        IRandomNumberDistribution<float> distribution )
    {
        dataBlock_ = new FloatDataBlock(length);
        rngStream.Fill(distribution, dataBlock_.Data);
        numElements_ = length;
    }

    /// <summary>
    /// Copy constructor.  Provides a "deep" copy of the vector data.
    /// </summary>
    /// 
    /// <param name="other">The vector to copy.</param>
    public FloatVector(FloatVector other) // copy constructor
        : this(other.numElements_)
    {
        // The copy is contiguous. It reads the source through the source's stride, so copying a
        // view copies only its elements.
        NMathKernel.Kernel.copy(other.numElements_, other.dataBlock_,
            other.stride_, dataBlock_, stride_);
    }

    /// <summary>
    /// Constructs a <see cref="FloatVector"/> from its string representation.
    /// Does not ignore any white space while parsing.
    /// </summary>
    /// <param name="s">A string containing the vector to convert.</param>
    /// <exception cref="NMathFormatException">The string is not in a recognizable format.</exception>
    /// <seealso cref="Parse(String)"/>
    public FloatVector(string s)
    {
        Init(s);
    }

    /// <summary>
    /// Constructs a <see cref="FloatVector"/> from a <c>string</c> containing 
    /// its string representation, but ignores
    /// the specified white spaces.
    /// </summary>
    /// <param name="s">A string containing a <see cref="FloatVector"/> to convert.</param>
    /// <param name="styles">An enumeration of <see cref="NumberStyles"/> values. </param>
    /// <exception cref="NMathFormatException">The string is not in a recognizable format.</exception>
    /// <seealso cref="Parse(String, NumberStyles)"/>
    public FloatVector(string s, NumberStyles styles)
    {
        Init(s, styles);
    }

    /// <summary>
    /// Constructs a <see cref="FloatVector"/> from a <c>TextReader</c> containing 
    /// its string representation.
    /// Does not ignore any white space while parsing.
    /// </summary>
    /// <param name="reader">A <c>TextReader</c> containing a string 
    /// representing a <see cref="FloatVector"/>.</param>
    /// <exception cref="NMathFormatException">The string read from the <paramref name="reader"/> is not in a recognizable format.</exception>
    /// <seealso cref="Parse(TextReader)"/>
    public FloatVector(TextReader reader)
    {
        Init(reader);
    }

    /// <summary>
    /// Constructs a <see cref="FloatVector"/> from a <c>TextReader</c> containing 
    /// its string representation, but ignores
    /// the specified white spaces.
    /// </summary>
    /// <param name="reader">A <c>TextReader</c> containing a string 
    /// representing a <see cref="FloatVector"/>.</param> 
    /// <param name="styles">An enumeration of <see cref="NumberStyles"/> values. </param>
    /// <exception cref="NMathFormatException">The string read from the <paramref name="reader"/> is not in a recognizable format.</exception>
    /// <seealso cref="Parse(TextReader, NumberStyles)"/>
    public FloatVector(TextReader reader, NumberStyles styles)
    {
        Init(reader, styles);
    }

    /// <summary>
    /// Constructs a <see cref="FloatVector"/> from a <see cref="FloatDataBlock"/>.  
    /// The data <b>is not</b> copied; the data block specified is directly
    /// wrapped.  The vector has a stride.
    /// </summary>
    /// <param name="block">The block containing the vector's data.</param>
    /// <param name="length">The length of the vector.</param>
    /// <param name="stride">The distance between elements in the block.</param>
    public FloatVector(FloatDataBlock block, int length, int stride)
    {
        // The block is wrapped and not copied. Writes through this vector change the block for
        // everyone holding it.
        dataBlock_ = block;
        stride_ = stride;
        numElements_ = length;
        // The cursor starts one stride before the first element, so the first step forward lands
        // on element 0. For example, a stride of 3 gives -3.
        current_ = -stride;
    }

    /// <summary>
    /// Constructs a <see cref="FloatVector"/> from a <see cref="DataTable"/>.
    /// The new vector is a copy of the first column of data in the table.
    /// </summary>
    /// <param name="table"><see cref="DataTable"/> to convert to a vector.</param>
    public FloatVector(DataTable table)
        : this(new DataView(table))
    {
    }

    /// <summary>
    /// Constructs a <see cref="FloatVector"/> from a <see cref="DataView"/>.
    /// The new vector is a copy of the first column of data in the view.
    /// </summary>
    /// <param name="view"><see cref="DataView"/> to convert to a vector.</param>
    public FloatVector(DataView view)
        : this(view.Count)
    {
        // Only column 0 of each row is read. Convert.ToSingle throws on a DBNull or a non-numeric
        // value, after earlier rows have been written.
        for (int i = 0; i < numElements_; i++)
            this[i] = Convert.ToSingle(view[i][0]);
    }

    /// <summary>
    /// Constructs a <see cref="FloatVector"/> from a <see cref="DataRowCollection"/>. 
    /// The new vector is a copy of the first column of data in the rows.
    /// </summary>
    /// <param name="rows">The <see cref="DataRowCollection"/> to convert to a vector.</param>
    public FloatVector(DataRowCollection rows)
        : this(rows.Count)
    {
        for (int i = 0; i < numElements_; i++)
            this[i] = Convert.ToSingle(rows[i][0]);
    }

    /// <summary>
    /// Constructs a <see cref="FloatVector"/> from a <see cref="DataRow"/>[]. 
    /// The new vector is a copy of the first column of data in the rows.
    /// </summary>
    /// <param name="rows">The <see cref="DataRow"/>s to convert to a vector.</param>
    public FloatVector(DataRow[] rows)
        : this(rows.Length)
    {
        for (int i = 0; i < numElements_; i++)
            this[i] = Convert.ToSingle(rows[i][0]);
    }
    #endregion

    /// <summary>
    /// The distance between the elements of the vector in the block of data associated with it.
    /// </summary>
    public int Stride
    {
        get { return stride_; }
    }

    /// <summary>
    /// The length of the vector. This is the number of elements in the vector.
    /// </summary>
    public int Length
    {
        get { return numElements_; }
    }

    /// <summary>
    /// A reference to the data block.
    /// </summary>
    /// <remarks>
    /// It is possible for multiple FloatVectors to share parts of a single FloatDataBlock.
    /// This property is to support passing NMath data objects to a native backend that
    /// requires the raw data, for example, calling a BLAS native routine directly.
    /// </remarks>
    public FloatDataBlock DataBlock
    {
        get { return dataBlock_; }
        set { dataBlock_ = value; }
    }

    /// <summary>
    /// Returns the vector corresponds to <paramref name="slice"/>
    /// and is a view of the part of this one.  
    /// </summary>
    /// <param name="slice">The slice of the vector.</param>
    /// <returns>The sliced vector.</returns>
    /// <exception cref="IndexOutOfRangeException">A <paramref name="slice"/>
    /// element is out of range.</exception> 
    public FloatVector this[Slice slice]
    {
        get
        {
            int begin = slice.Begin(numElements_);
            int length = slice.Length(numElements_);
            int stride = slice.Stride;
            // This check runs before the view is built, so a view can never reach past the last
            // element. It is based on the last index the slice would touch.
            check_indices(begin, length, slice.Stride);

            // The slice is a view, not a copy. The new block reuses the same backing array with a
            // shifted offset, and the strides multiply. For example, with stride_ 2, a slice
            // beginning at 3 with stride 2 starts 6 entries further on and steps 4 entries at a
            // time. Writes through the slice change this vector.
            return new FloatVector(
                new FloatDataBlock(dataBlock_.Data, dataBlock_.Offset + begin * stride_),
                length, stride_*slice.Stride);
        }
        set
        {
            int begin = slice.Begin(numElements_);
            int length = slice.Length(numElements_);
            int stride = slice.Stride;
            // The source vector must hold at least as many elements as the slice selects. Any
            // extra elements in the source are left unread.
            if (value.Length < slice.Length(numElements_))
                throw new IndexOutOfRangeException(String.Format(Resources.WrongSizedVectorForSetOnSlice, slice.Length(numElements_)));
            check_indices(begin, length, slice.Stride);

            // This copies into the existing storage at begin * stride_ and steps slice.Stride *
            // stride_. Other views that share this block see the new values.
            NMathKernel.Kernel.copy(length, value.dataBlock_, 0, value.stride_, dataBlock_, begin * stride_, slice.Stride * stride_);
        }

    }

    /// <summary>
    /// Gets or sets an element in the vector.
    /// </summary>
    public float this[int position]
    {
        get
        {
            if ((position < 0) || (position >= numElements_))
                throw new IndexOutOfRangeException(String.Format(Resources.IndexNotInVector, position));
            // The element index is scaled by the stride. For example, with stride 3, position 2
            // reads entry 6 of the block.
            return dataBlock_[position * stride_];
        }
        set
        {
            if ((position < 0) || (position >= numElements_))
                throw new IndexOutOfRangeException(String.Format(Resources.IndexNotInVector, position));

            // The bounds check above uses the logical length, so a caller can never reach block
            // entries that lie between strided elements.
            dataBlock_[position*stride_] = value;
        }
    }

    /// <summary>
    /// Appends a single element to the end of this vector.
    /// </summary>
    /// <param name="x">The element to append.</param>
    /// <returns>This vector, for fluent-style code.</returns>
    public FloatVector Append(float x)
    {
        // Resize reallocates to a fresh block with stride 1 whenever the vector grows. Any slice
        // taken from this vector before the call no longer shares storage with it.
        Resize(Length + 1);
        this[Length - 1] = x;
        return this;
    }

    /// <summary>
    /// Appends a vector to the end of this vector.
    /// </summary>
    /// <param name="v">Vector to append.</param>
    /// <returns>This vector, for fluent-style code.</returns>
    public FloatVector Append(FloatVector v)
    {
        int this_length = Length;
        FloatVector new_this = Resize(this_length + v.Length);
        // The range from the old length to the end covers exactly the new tail. For example,
        // appending 2 elements to a length-3 vector fills positions 3 and 4.
        new_this[new Range(this_length, Position.End)] = v;
        return this;
    }

    /// <summary>
    /// Sets all elements to 0.
    /// </summary>
    /// <returns>This vector, for fluent-style code.</returns>
    public FloatVector Clear()  
    {
        if ( stride_ == 1 ) 
        {
            // Array.Clear works on one contiguous run, so it is used only for stride 1. The block
            // offset must be added because the view may start partway into the shared array.
            Array.Clear(dataBlock_.Data, dataBlock_.Offset, numElements_);
        }
        else
        {
            // One could also do an iterative array clear.
            FloatVector ignored = Scale(0);
        }
        return this;
    }

    /// <summary>
    /// Sets all elements indicated by <paramref name="slice"/> to 0.
    /// </summary>
    /// <returns>This vector, for fluent-style code.</returns>
    public FloatVector Clear( Slice slice )  
    {
        // The whole-vector case goes through Clear(), which already picks the fast path for
        // contiguous data.
        if ( slice == Slice.All ) 
        {
            FloatVector ignored = Clear();
        }
        else if ( (slice.Stride == 1) && (stride_ == 1) )
        {
            int begin = slice.Begin(numElements_);
            int length = slice.Length(numElements_);
            check_indices(begin, length, slice.Stride);
            // When both strides are 1, the selected elements form one run that starts at offset +
            // begin in the backing array.
            Array.Clear(dataBlock_.Data, dataBlock_.Offset + begin, length);
        }
        else
        {
            // One could also do an iterative array clear.
            FloatVector ignored = this[slice].Scale(0);
        }
        return this;
    }

    #region IEnumerable

    ///<summary>
    ///Returns a generic <see cref="System.Collections.Generic.IEnumerator{T}">IEnumerator&lt;float&gt;</see> that iterates through the vector.
    ///</summary>
    ///<remarks>Supports the <c>foreach ( float x in v )</c>
    ///        iteration construct.</remarks>
    ///<returns>An IEnumerator that iterates through the vector. </returns>
    ///<seealso cref="GetFloatEnumerator()">GetFloatEnumerator Method</seealso> 
    public IEnumerator<float> GetEnumerator() 
    {
        return new FloatSequenceEnumerator(this);
    }
        
    ///<summary>
    ///Returns an <see cref="System.Collections.IEnumerator">IEnumerator</see> that iterates through the vector.
    ///</summary>
    ///<remarks>Supports the <c>foreach ( Object o in v )</c>
    ///        iteration construct.</remarks>
    ///<returns>An IEnumerator that iterates through the vector. </returns>
    ///<seealso cref="GetFloatEnumerator()">GetFloatEnumerator Method</seealso> 
    IEnumerator IEnumerable.GetEnumerator() 
    {
        return new FloatSequenceEnumerator(this);
    }

    /// <summary>
    /// This enumerator reads through the vector's indexer, so it sees the current values and
    /// honours the stride. Iteration ends at the length the vector has on each MoveNext call.
    /// </summary>
    internal struct FloatSequenceEnumerator : IEnumerator<float>
    {
        private FloatVector v_;
        private int position_;
        private const string useMoveNextMsg = "Use MoveNext before calling Current";

        public FloatSequenceEnumerator(FloatVector v)
        {
            // A position of -1 means MoveNext has not been called yet. Current throws until it is.
            position_ = -1;
            v_ = v;
        }

        #region IEnumerator Members

        object IEnumerator.Current
        {
            get
            {
                if (position_ < 0)
                {
                    throw new InvalidOperationException(useMoveNextMsg);
                }
                // The indexer does the bounds checking. Reading Current after MoveNext has
                // returned false throws IndexOutOfRangeException.
                return v_[position_];
            }
        }

        float IEnumerator<float>.Current
        {
            get
            {
                if (position_ < 0)
                {
                    throw new InvalidOperationException(useMoveNextMsg);
                }
                return v_[position_];
            }
        }

        public bool MoveNext()
        {
            position_ = position_ + 1;
            // The position keeps growing past the end on repeated calls, and MoveNext keeps
            // returning false.
            if (position_ >= v_.numElements_)
            {
                return false;
            }
            return true;
        }

        public void Reset()
        {
            position_ = -1;
            // Reset also rewinds the vector's own cursor field, not just this enumerator.
            v_.current_ = 0;
        }


        #endregion

        #region IDisposable Members

        public void Dispose() {}

        #endregion
    }

    /// <summary>
    /// Returns an <see cref="IFloatEnumerator">IFloatEnumerator</see> that iterates through the vector.</summary>
    /// 
    /// <remarks>
    /// <para>
    /// It is more efficient to iterate through a <see cref="FloatVector">vector</see> with 
    /// an IFloatEnumerator than with the standard IEnumerator.
    /// </para>
    /// <para>The C# <c>foreach ( float x in v )</c>
    /// iteration uses the less efficient standard IEnumerator.  You can use <c>GetFloatEnumerator</c>
    /// instead to iterate through elements as follows:
    /// <code language="cs">
    /// FloatVector v;
    /// // fill vector as desired
    ///        .
    ///        .
    ///        .
    /// IFloatEnumerator enumerator = v.GetFloatEnumerator();
    /// while ( enumerator.MoveNext() )
    /// {  // do something with enumerator.Current
    ///    Console.WriteLine( enumerator.Current );
    /// }
    /// </code>
    /// </para>
    /// </remarks>
    /// <seealso cref="GetEnumerator()">GetEnumerator Method</seealso>
    /// 
    public IFloatEnumerator GetFloatEnumerator()
    {
        return new FloatEnumerator(this);
    }


    /// <summary>
    /// This enumerator behaves like the one above. It exposes Current as a float through
    /// IFloatEnumerator, which avoids boxing each element.
    /// </summary>
    internal struct FloatEnumerator : IFloatEnumerator
    {
        private FloatVector v_;
        private int position_;
        private const string useMoveNextMsg = "Use MoveNext before calling Current";

        public FloatEnumerator(FloatVector v)
        {
            position_ = -1;
            v_ = v;
        }

        #region IEnumerator Members

        object IEnumerator.Current
        {
            get
            {
                if (position_ < 0)
                {
                    throw new InvalidOperationException(useMoveNextMsg);
                }
                return v_[position_];
            }
        }

        public float Current
        {
            get
            {
                if (position_ < 0)
                {
                    throw new InvalidOperationException(useMoveNextMsg);
                }
                return v_[position_];
            }
        }

        public bool MoveNext()
        {
            position_ = position_ + 1;
            if (position_ >= v_.numElements_)
            {
                return false;
            }
            return true;
        }

        public void Reset()
        {
            position_ = -1;
            v_.current_ = 0;
        }


        #endregion
    }


    #endregion

    #region Computational methods

    /// <summary>
    /// The 1-Norm.
    /// </summary>
    public float OneNorm()
    {
        return NMathFunctions.AbsSum(this);
    }

    /// <summary>
    /// The 2-Norm.
    /// </summary>
    public float TwoNorm()
    {
        // The 2-norm is the square root of the dot product with itself. For example, [3 4] gives
        // sqrt(25) = 5. The square root is taken in double precision and then narrowed to float.
        return (float) Math.Sqrt(NMathFunctions.Dot(this, this));
    }

    /// <summary>
    /// The squared 2-Norm.
    /// </summary>
    public float TwoNormSquared()
    {
        // The same block and stride are passed as both operands, so the kernel computes the sum of
        // squares over the strided elements only.
        return NMathKernel.Kernel.dot(numElements_, dataBlock_, stride_, dataBlock_, stride_);
    }

    /// <summary>
    /// The infinity Norm.
    /// </summary>
    public float InfinityNorm()
    {
        return NMathFunctions.MaxAbsValue(this);
    }

    #endregion

    #region obj public methods

    /// <summary>
    /// Returns a shallow copy of this vector that shares its data block.
    /// </summary>
    ///
    /// <returns>A shallow copy of this vector.</returns>
    public FloatVector ShallowCopy()
    {
       // The copy shares the data block, the stride and the cursor. A write through either vector
       // shows in the other, but resizing one does not change the length of the other.
       return new FloatVector() {dataBlock_ = this.dataBlock_, stride_ = this.stride_,
           current_ = this.current_, numElements_ = this.numElements_};
    }

    ///<summary>Returns a deep copy of this vector as an object.</summary>
    ///<returns>A copy of this vector as an object.</returns>
    public object Clone()
    {
        FloatVector copy;
        // A vector made with the default constructor has no block. Its clone is another empty
        // vector with no block, which avoids allocating one.
        if (dataBlock_ == null)
        {
            // this is a case where construction using new is not 
            // sufficient; must clone recursively
           copy = new FloatVector();
        }
        else 
        {
            // The copy is always contiguous with stride 1, whatever the stride of the source.
            copy = new FloatVector(numElements_);
            if (numElements_ > 0)
            {
                if (stride_ == 1)
                {
                    // Contiguous source data is copied in one run starting at the block offset.
                    Array.Copy(dataBlock_.Data, dataBlock_.Offset, 
                               copy.dataBlock_.Data, 0, numElements_);
                }
                else
                {
                    NMathKernel.Kernel.copy(numElements_, dataBlock_, stride_, copy.dataBlock_, copy.stride_);
                }
            }
        }
        return copy;
    }

    /// <summary>
    /// Copys data, if necessary, to make this vector stand alone, nonslice,
    /// so that data can safely be freed.
    /// </summary>
    /// <returns>This vector, for fluent-style coding.</returns>
    public FloatVector DeepenThisCopy()
    {
        // The new block is always stride 1 with its own storage. After this call, writes no longer
        // reach other vectors that shared the old block, and theirs no longer reach this one.
        FloatDataBlock new_data = new FloatDataBlock(numElements_);
        if (numElements_ > 0)
        {
            if (stride_ == 1)
            {
                Array.Copy(dataBlock_.Data, dataBlock_.Offset,
                           new_data.Data, 0, numElements_);
            }
            else
            {
                NMathKernel.Kernel.copy(numElements_, dataBlock_, stride_, new_data, 1);
            }
        }
        // The length stays the same. Only the storage and stride change, so any view taken earlier
        // still points at the old data.
        dataBlock_ = new_data;
        stride_ = 1;
        return this;
    }

    /// <summary>
    /// Overridden. See <see cref="Object.GetHashCode()"/>.
    /// </summary>
    public override int GetHashCode()
    {
        // XOR of the element hashes makes the result ignore element order. For example, [1 2] and
        // [2 1] hash the same. Equal vectors always get equal hashes, and an empty vector hashes
        // to 1.
        Int32 hashCode= 1;
        for (int i = 0; i < Length; i++)
            hashCode = hashCode ^ this[i].GetHashCode();

        return hashCode;
    }

    /// <summary>
    /// Returns a <see cref="string">string</see> 
    /// representing the value of the vector, formatting the string using
    /// default formatting.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        return ToString(null);
    }

    /// <summary>
    /// Returns a <see cref="string">string</see> 
    /// representing the value of the vector, formatting the string as 
    /// indicated by the format string.
    /// </summary>
    public string ToString( string formatString )
    {
        // The output looks like "[ 1 2 3 ]". An empty vector gives "[]" because the trailing space
        // is added only when something follows the opening bracket.
        StringBuilder builder = new StringBuilder();
        builder.Append('[');
        for (int i = 0; i < numElements_; i++)
            builder.Append(' ').Append(dataBlock_[i * stride_].ToString(formatString));
        if (builder.Length > 1) builder.Append(' ');
        builder.Append(']');
        return builder.ToString();
    }

    /// <summary>
    /// Write out the vector to a <see cref="TextWriter"/>, which can be
    /// either or a number of classes that write to a memory buffer, disk, a
    /// binary stream, the console window, a user interface element or a string
    /// decorator, thereby allowing you to format the output in a particular
    /// manner.
    /// </summary>
    /// <param name="writer">The output medium.</param>
    public void Write(TextWriter writer)
    {
        Write(writer, null);
    }

    /// <summary>
    /// Write out the vector to a <see cref="TextWriter"/>, which can be
    /// either or a number of classes that write to a memory buffer, disk, a
    /// binary stream, the console window, a user interface element or a string
    /// decorator, thereby allowing you to format the output in a particular
    /// manner.
    /// </summary>
    /// <param name="writer">The output medium.</param>
    /// <param name="formatString">The format string.</param>
    public void Write(TextWriter writer, string formatString)
    {
        writer.Write('[');
        for (int i = 0; i < numElements_; i++)
            writer.Write(' ' + dataBlock_[i * stride_].ToString(formatString));
        // This writes the same bracketed form as ToString, with no trailing space for an empty
        // vector.
        if ( numElements_ > 0 ) writer.Write(' ');
        writer.Write(']');
    }

    #endregion

    #region Setting Vector Elements Methods

    /// <summary>
    /// Sets all elements to <paramref name="f"/>.  
    /// </summary>
    /// <param name="f"> The value to assign to the all elements.</param>
    /// <returns>This vector converted to a <see cref="DoubleVector"/>.</returns>
    public DoubleVector Set(float f)
    {
        // A zero value goes through Clear, which uses Array.Clear on contiguous data.
        if ( f == 0 ) 
        {
            FloatVector ignored = Clear();
        } 
        else if ((dataBlock_.Offset == 0) && (stride_ == 1))
        {
            float[] data = dataBlock_.Data;
            for (int i = 0; i < numElements_; i++)
            {
                data[i] = f;
            }
        }
        else
        {
            // Otherwise the loop walks the backing array from the block offset in steps of
            // stride_.
            int index = dataBlock_.Offset;
            for (int i = 0; i < numElements_; i++)
            {
                dataBlock_.Data[index] = f;
                index += stride_;
            }
        }
        return (DoubleVector)this;
    }

    /// <summary>
    /// Sets the elements indicated by <paramref name="slice"/> to 
    /// <paramref name="f"/>.
    /// </summary>
    /// 
    /// <param name="slice">The slice to set.</param>
    /// <param name="f"> The value to assign to all of the selected elements.</param>
    /// <returns>This vector, for fluent-style code.</returns>
    public FloatVector Set(Slice slice, float f)
    {
        // Zero is delegated to Clear(slice) for the same fast paths.
        if ( f == 0 ) 
        {
            FloatVector ignored = Clear(slice);
        } 
        else if ( slice == Slice.All ) 
        {
            Set( f );
        }
        else
        {
            int begin = slice.Begin(numElements_);
            int length = slice.Length(numElements_);
            check_indices(begin, length, slice.Stride);
            // The step in the backing array is the product of both strides. For example, stride_ 2
            // with a slice stride 3 writes every 6th entry.
            int sliceStride = stride_ * slice.Stride;
            // The start position includes the block offset because this vector may itself be a
            // view.
            int index = dataBlock_.Offset + begin * stride_;

            for (int i = 0; i < length; i++)
            {
                dataBlock_.Data[index] = f;
                index += sliceStride;
            }
        }
        return this;
    }

    #endregion

    #region Apply Methods

    /// <summary>
    /// Returns a new <see cref="FloatVector"/> by applying <paramref name="function"/>
    /// to each element of this vector.
    /// </summary>
    /// <param name="function">The function to apply.</param>
    /// <returns>A new <see cref="FloatVector"/> with the applied function.</returns>
    public FloatVector Apply(Func<float, float> function)
    {
        // The result is a new contiguous vector, and this vector is left unchanged. Elements are
        // visited in index order.
        FloatVector result = new FloatVector(numElements_);
        for (int i = 0; i < numElements_; i++)
            result[i] = function(this[i]);
        return result;
    }

    /// <summary>
    /// Returns a new <see cref="FloatVector"/> by applying <paramref name="function"/>
    /// to each element of this vector along with a <see cref="Double"/> parameter.
    /// </summary>
    /// <param name="function">The function to apply.</param>
    /// <param name="x">The value to tell the function to use</param>
    /// <returns>A new <see cref="FloatVector"/> with the applied function.</returns>
    public FloatVector Apply(Func<float, float, float> function, float x)
    {
        FloatVector result = new FloatVector(numElements_);
        for (int i = 0; i < numElements_; i++)
            result[i] = function(this[i], x);
        return result;
    }

    /// <summary>
    /// Returns a new <see cref="FloatVector"/> by applying <paramref name="function"/>
    /// to each element of this vector along with an <see cref="Int32"/> parameter.
    /// </summary>
    /// <param name="function">The function to apply.</param>
    /// <param name="x">The value to tell the function to use</param>
    /// <returns>A new <see cref="FloatVector"/> with the applied function.</returns>
    public FloatVector Apply(Func<float, int, float> function, int x)
    {
        FloatVector result = new FloatVector(numElements_);
        for (int i = 0; i < numElements_; i++)
            result[i] = function(this[i], x);
        return result;
    }

    /// <summary>
    /// Returns a new <see cref="FloatVector"/> by applying <paramref name="function"/>
    /// to each element of this vector which is paired with its matching element
    /// from <paramref name="v"/>.
    /// </summary>
    /// <param name="function">The function to apply.</param>
    /// <param name="v">The vector whose parameters should be paired.</param>
    /// <returns>A new <see cref="FloatVector"/> with the applied function.</returns>
    /// <exception cref="MismatchedSizeException"><paramref name="v"/> is not the same length as this vector.</exception>
    public FloatVector Apply(Func<float, float, float> function, FloatVector v)
    {
        // Both vectors must have the same length. Their strides may differ.
        if (numElements_ != v.numElements_)
            throw new MismatchedSizeException(Resources.VectorsAreNotTheSameSize, numElements_, v.numElements_);

        FloatVector result = new FloatVector(numElements_);
        for (int i = 0; i < numElements_; i++)
            result[i] = function(this[i], v[i]);
        return result;
    }

    #endregion

    #region Transform Methods

    /// <summary>
    /// Modifies this vector by assigning each element a value based off the given method.
    /// </summary>
    /// <param name="function">Method to call to transform elements.</param>
    /// <returns>This vector, for fluent-style coding.</returns>
    public FloatVector Transform(Func<float> function)
    {
        // The function is called once per element, in index order, so a stateful generator fills
        // positions 0, 1, 2 and so on in sequence.
        for (int i = 0; i < numElements_; i++)
            this[i] = function();
        return this;
    }

    /// <summary>
    /// Modifies this vector by assigning each element a value based off the given method.
    /// </summary>
    /// <param name="function">Method to call to transform elements.</param>
    /// <returns>This vector, for fluent-style coding.</returns>
    public FloatVector Transform(Func<float, float> function)
    {
        float value;
        for (int i = 0; i < numElements_; i++)
        {
            value = this[i];
            // This overwrites in place. Other vectors that share this block see the new values.
            this[i] = function(value);
        }
        return this;
    }

    /// <summary>
    /// Modifies this vector by assigning each element a value based off the given method.
    /// </summary>
    /// <param name="function">Method to call to transform elements.</param>
    /// <param name="x">A value for the transform method to use.</param>
    /// <returns>This vector, for fluent-style coding.</returns>
    public FloatVector Transform(Func<float, float, float> function, float x)
    {
        float value;
        for (int i = 0; i < numElements_; i++)
        {
            value = this[i];
            this[i] = function(value, x);
        }
        return this;
    }

    /// <summary>
    /// Modifies this vector by assigning each element a value based off the given method.
    /// </summary>
    /// <param name="function">Method to call to transform elements.</param>
    /// <param name="x">A value for the transform method to use.</param>
    /// <returns>This vector, for fluent-style coding.</returns>
    public FloatVector Transform(Func<float, int, float> function, int x)
    {
        float value;
        for (int i = 0; i < numElements_; i++)
        {
            value = this[i];
            this[i] = function(value, x);
        }
        return this;
    }

    /// <summary>
    /// Modifies this vector by assigning each element a value based off the given method.
    /// </summary>
    /// <param name="function">Method to call to transform elements.</param>
    /// <param name="v">A vector to run through the given method along with this vector.</param>
    /// <returns>This vector, for fluent-style coding.</returns>
    public FloatVector Transform(Func<float, float, float> function, FloatVector v)
    {
        // This length check runs before any element is written, so a mismatch leaves this vector
        // untouched.
        if (numElements_ != v.numElements_)
            throw new MismatchedSizeException(Resources.VectorsAreNotTheSameSize, numElements_, v.numElements_);
        
        float value;
        for (int i = 0; i < numElements_; i++)
        {
            value = this[i];
            this[i] = (float)function(value, v[i]);
        }
        return this;
    }

    #endregion

    #region Equals Methods

    /// <summary>
    /// Overridden.  See <see cref="object.Equals(object)"/>.
    /// </summary>
    public override bool Equals(object o)
    {
        // The runtime types must match exactly. An instance of a derived type never equals a plain
        // FloatVector.
        if (o == null || o.GetType() != GetType())
            return false;

        FloatVector that = (FloatVector)o;

        if (that.numElements_ != numElements_)
            return false;

        // Comparison is exact and element by element. Because NaN never equals NaN, any vector
        // containing NaN is not equal to itself here. NaNEquals covers that case.
        for (int i = 0; i < numElements_; i++)
            if (this[i] != that[i])
                return false;

        return true;
    }

    /// <summary>
    /// Determines whether this instance and another specified <c>Object</c> have 
    /// the same value. A parameter specifies whether this method returns
    /// true if the two arrays contain NaN in for the same values.
    /// </summary>
    public bool NaNEquals(Object o)
    {
        if (o == null || o.GetType() != GetType())
            return false;

        FloatVector that = (FloatVector)o;

        if (that.numElements_ != numElements_)
            return false;

        for (int i = 0; i < numElements_; i++)
        {
            // A NaN in this vector matches only a NaN at the same position in the other. A NaN on
            // just one side falls through to the inequality test and returns false.
            if (Double.IsNaN(this[i]))
            {
                if (Double.IsNaN(that[i]))
                    continue;
            }
            if (this[i] != that[i])
                return false;
        }

        return true;
    }

    #endregion

    #region Static Methods

    /// <summary>
    /// Adds <paramref name="s"/> to each element of this vector.
    /// </summary>
    /// <param name="s">The value to increment.</param>
    /// <returns>This vector, for fluent-style coding.</returns>
    public FloatVector Increment(float s)
    {
        // This adds s in place through the indexer, so the stride is respected.
        int i = 0;
        while (i < Length)
            this[i++] += s;
        return this;
    }

    /// <summary>
    /// Multiplies every element in the vector by <paramref name="s"/>.
    /// </summary>
    /// <param name="s">The scalar to multiply by.</param>
    /// <returns>This vector, for fluent-style coding.</returns>
    public FloatVector Scale(float s)
    {
        // This scales in place over the strided elements. Other views of the same block see the
        // change.
        NMathKernel.Kernel.Scale(numElements_, s, dataBlock_, stride_);
        return this;
    }

    #endregion

    #region Resize Methods

    /// <summary>
    /// Resize the vector to have <paramref name="elements"/>
    /// number of elements.  
    /// If increasing the size, the new elements
    /// are *NOT* initialized to 0.
    /// </summary>
    /// 
    /// <param name="elements">The new size of the vector.</param>
    /// <returns>This vector, for fluent-style coding.</returns>
    public FloatVector ResizeAndClear(int elements)
    {
        // The old contents are dropped. The vector gets a new block of the given size with stride
        // 1.
        numElements_ = elements;
        dataBlock_ = new FloatDataBlock(numElements_);
        stride_ = 1;
        return this;
    }

    /// <summary>
    /// Resize the vector to have <paramref name="elements"/>
    /// number of elements.  
    /// If increasing the size, the new elements
    /// <b>are</b> initialized to 0.
    /// </summary>
    /// 
    /// <param name="elements">The new size of the vector.</param>
    /// <returns>This vector, for fluent-style code.</returns>
    public FloatVector Resize(int elements)
    {
        // Shrinking only lowers the length. The block and stride stay the same, and elements past
        // the new length remain in storage.
        if (elements <= numElements_)
        {
            numElements_ = elements;
            return this;
        }

        // Growing copies the current elements into a new contiguous block. The new elements come
        // after them.
        FloatDataBlock newDataBlock = new FloatDataBlock(elements);
        NMathKernel.Kernel.copy(numElements_, dataBlock_, stride_, newDataBlock, 1);
        dataBlock_ = newDataBlock;
        numElements_ = elements;
        stride_ = 1;
        return this;
    }

    #endregion

    #region Parse Methods

    /// <summary>Intialize this vector from a <c>TextReader</c> containing 
    /// its string representation.
    /// Does not ignore any white space while parsing.</summary>
    /// <param name="reader">The <see cref="TextReader">TextReader</see>.</param> 
    /// <exception cref="NMathFormatException">The string read from the
    /// <paramref name="reader"/> is not in a recognizable format.</exception>
    /// <remarks>Wrapper for constructor.</remarks>
    /// <seealso cref="FloatVector(TextReader)">Constructor</seealso>
    private void Init(TextReader reader)
    {
        Init(reader, NumberStyles.None, false);
    }

    /// <summary>Intializes this <see cref="FloatVector"/> from a <c>TextReader</c> containing 
    /// its string representation, but ignores
    /// the specified white spaces.</summary>
    /// <param name="reader">A <c>TextReader</c> containing a string 
    /// representing a <see cref="FloatVector"/>.</param> 
    /// <param name="styles">An enumeration of <see cref="NumberStyles"/> values. </param>
    /// <exception cref="NMathFormatException">The string read from the
    /// <paramref name="reader"/> is not in a recognizable format.</exception>
    /// <remarks>Wrapper for constructor.</remarks>
    /// <seealso cref="FloatVector(TextReader,NumberStyles)">Constructor</seealso>
    private void Init(TextReader reader, NumberStyles styles)
    {
        Init(reader, styles, true);
    }

    /// <summary>Intializes this <see cref="FloatVector"/> from a <c>TextReader</c> containing 
    /// its string representation, but ignores
    /// the specified white spaces.</summary>
    /// <param name="reader">A <c>TextReader</c> containing a string 
    /// representing a <see cref="FloatVector"/>.</param> 
    /// <param name="styles">An enumeration of <see cref="NumberStyles"/> values. </param>
    /// <exception cref="NMathFormatException">The string read from the
    /// <paramref name="reader"/> is not in a recognizable format.</exception>
    /// <seealso cref="FloatVector(TextReader,NumberStyles)">Constructor</seealso>
    private void Init(TextReader reader, NumberStyles styles, bool useStyles)
    {
        // read char til we find opening brace '['
        int ch = reader.Read();
        // Leading whitespace is skipped. The first character after it must be '[', otherwise a
        // format error is raised. Empty input also fails here.
        while (ch > -1 && Char.IsWhiteSpace((char) ch))
            ch = reader.Read();
        if ( ch<0 || (char)ch!='[' ) throw new NMathFormatException(Resources.ParsingError);

        // parse floats
        ArrayList list = new ArrayList();
        StringBuilder builder = new StringBuilder();
        ch = reader.Read();
        while (ch > -1)
        {
            // Numbers are separated only by spaces or the closing ']'. Any other character,
            // including a tab, becomes part of the current token.
            if (((char) ch == ' ') || ((char) ch == ']'))
            {
                if (builder.Length > 0)
                {
                    // Without styles, float.Parse uses the current culture's defaults. With
                    // styles, only the given NumberStyles are accepted.
                    if (useStyles)
                        list.Add(float.Parse(builder.ToString(), styles));
                    else
                        list.Add(float.Parse(builder.ToString()));

                    builder = new StringBuilder();
                }
            }
            else
                builder.Append((char) ch);
            // Reading stops at the first ']' and nothing after it is consumed. For example, "[1
            // 2.5 3]" gives three elements.
            if ((char) ch == ']') 
                break;
            ch = reader.Read();
        }

        // The block has exactly as many entries as numbers read. "[]" gives a length-0 vector.
        dataBlock_ = new FloatDataBlock(list.Count);
        numElements_ = list.Count;
        for (int i = 0; i < list.Count; i++)
            this[i] = (float) list[i];
    }

    /// <summary>Initialize this <see cref="FloatVector"/> from a string containing 
    /// its string representation.
    /// Does not ignore any white space while parsing.</summary>
    /// <param name="s">The string to parse.</param> 
    /// <exception cref="NMathFormatException">Parameter <paramref name="s"/> is not
    /// in a recognizable format.</exception>
    /// <remarks>Wrapper for constructor.</remarks>
    /// <seealso cref="FloatVector(String)">Constructor</seealso>
    private void Init(string s)
    {
        Init(s, NumberStyles.None, false);
    }

    /// <summary>Intializes this <see cref="FloatVector"/> from a string containing 
    /// its string representation, but ignores
    /// the specified white spaces.</summary>
    /// <param name="s">A string representing a <see cref="FloatVector"/>.</param> 
    /// <param name="styles">An enumeration of <see cref="NumberStyles"/> values. </param>
    /// <exception cref="NMathFormatException">Parameter <paramref name="s"/> is not
    /// in a recognizable format.</exception> 
    /// <remarks>Wrapper for constructor.</remarks>
    /// <seealso cref="FloatVector(String,NumberStyles)">Constructor</seealso>
    private void Init(string s, NumberStyles styles)
    {
        Init(s, styles, true);
    }

    /// <summary>Intializes this <see cref="FloatVector"/> from a string containing 
    /// its string representation, but ignores
    /// the specified white spaces.</summary>
    /// <param name="s">A string representing a <see cref="FloatVector"/>.</param> 
    /// <param name="styles">An enumeration of <see cref="NumberStyles"/> values. </param>
    /// <exception cref="NMathFormatException">Parameter <paramref name="s"/> is not
    /// in a recognizable format.</exception> 
    /// <seealso cref="FloatVector(String,NumberStyles)">Constructor</seealso>
    private void Init(string s, NumberStyles styles, bool useStyles)
    {
        string trimmed = s.Trim();
        // The string is split on spaces and both brackets, so runs of separators leave empty
        // pieces. For example, "[ 1 2 ]" splits into "", "", "1", "2", "", "".
        string[] split = s.Split(' ', '[', ']');

        // Initialize buffer
        int nonempty = 0;
        for (int i = 0; i < split.Length; i++)
        {
            string str = split[i].Trim();
            // Only non-empty pieces count toward the buffer size. In the example above that is 2.
            if (str.Length > 0) nonempty++;
        }

        float[] values = new float[nonempty];
        int at = 0;
        for (int i = 0; i < split.Length; i++)
        {
            split[i] = split[i].Trim();
            if (split[i].Length > 0)
            {
                if (useStyles)
                    values[at] = float.Parse(split[i],styles);
                else
                    values[at] = float.Parse(split[i]);
                at++;
            }
        }
        // The new block is sized to the parsed values, so the vector ends up contiguous with
        // offset 0.
        dataBlock_ = new FloatDataBlock(values.Length);
        Array.Copy(values, dataBlock_.Data, values.Length);
        numElements_ = at;
    }

    #endregion

    #region DataTable Methods

    /// <summary>
    /// Convert this vector to a <see cref="DataTable"/> with a single 
    /// column of data.  
    /// </summary>
    /// <returns>A <see cref="DataTable"/> with a copy of this vector's data.</returns>
    public DataTable ToDataTable()
    {
        return ToDataTable(new DataTable());
    }

    /// <summary>
    /// Convert this vector to a <see cref="DataTable"/> with a single 
    /// column of data.  
    /// </summary>
    /// <param name="name">The name of the table.</param>
    /// <returns>A <see cref="DataTable"/> with a copy of this vector's data.</returns>
    public DataTable ToDataTable(string name)
    {
        return ToDataTable(new DataTable(name));
    }

    private DataTable ToDataTable(DataTable table)
    {
        // The table has a single float column. The constructors from DataTable and DataView read
        // the first column back, so a round trip gives the same values.
        DataColumn column = table.Columns.Add(Resources.Column, typeof(float));

        object[] elements = new object[1];
        for (int i = 0; i < numElements_; i++)
        {
            // Reusing one array is fine because DataRowCollection.Add copies the values into the
            // new row.
            elements[0] = this[i];
            table.Rows.Add(elements);
        }
        return table;
    }

    #endregion

    #region Conversion Methods

    /// <summary>
    /// Returns a new array holding a copy of the elements of this vector.
    /// </summary>
    /// <returns>An array with a copy of this vector's data.</returns>
    public float[] ToArray()
    {
        // The result is always a new contiguous array, whatever the stride of this vector.
        float[] result = new float[numElements_];
        for (int i = 0; i < result.Length; i++)
            result[i] = this[i];
        return result;
    }

    /// <summary>
    /// Returns a view of this vector with the elements in reverse order.
    /// </summary>
    /// <returns>The reversed view of this vector.</returns>
    public FloatVector Reverse()
    {
        // The reversed vector is a view with a negative step over the same storage, not a copy.
        // Writes to it change this vector.
        return this[new Range(Position.End, Position.Start, -1)];
    }

    #endregion

    #region IXmlSerializable Members

    /// <summary>
    /// Strided or offset views are made contiguous before serialization, so the serialized block
    /// holds exactly this vector's elements in order.
    /// </summary>
    [OnSerializing()]
    internal void HandleSerializing(StreamingContext context)
    {
        EnsureContiguous();
    }

    internal void EnsureContiguous()
    {
        // This copies only when the data is not already a stride-1 run starting at index 0.
        if (Stride != 1 || DataBlock.Offset != 0)
            DeepenThisCopy();
    }

    /// <summary>
    /// Not implemented.  
    /// </summary>
    public XmlSchema GetSchema()      
    {
        return null;
    }

    /// <summary>
    /// Read an object from the XML stream.
    /// </summary>
    public void ReadXml(XmlReader reader)
    {
        bool moveToElemStatus = reader.MoveToElement();
        bool moveToFirstAttributeStatus = reader.MoveToFirstAttribute();
        bool readAttributeValueStatus = reader.ReadAttributeValue();
        // The length attribute is read first and sets the block size before any data is read. The
        // Datum loop expects that many elements.
        numElements_ = reader.ReadContentAsInt();
        dataBlock_ = new FloatDataBlock(numElements_);

        if (reader.Read())
        {
            // Elements are read only if a "Data" element follows. Otherwise the vector keeps a
            // block of the declared length with no values read in.
            if (reader.Name.Equals(XmlDataElement))
            {
                bool readStatus = reader.Read();
                for (int i = 0; i < dataBlock_.Length; i++)
                {
                    // ReadElementContentAsFloat moves past each Datum element, so the loop
                    // advances without extra Read calls.
                    float datum = reader.ReadElementContentAsFloat();
                    dataBlock_[i] = datum;
                }
            }
        }
        // read EndElement of Data
        reader.Read(); 
        // read EndElement of FloatVector
        bool readerStatus = reader.Read(); 
    }

    /// <summary>Write this vector to an XML stream.</summary>
    /// <remarks>Does not write XML version or namespace.</remarks>
    /// <param name="writer">The <see cref="XmlWriter">XmlWriter</see>.</param>
    public void WriteXml(XmlWriter writer)
    {
        // Writing from a contiguous block keeps the written element order equal to the logical
        // order. This call may replace the block of a view.
        EnsureContiguous();
        // The caller has already opened this vector's element, so the length attribute goes on
        // that element. It has to be written before any child element.
        writer.WriteStartAttribute(XmlLengthAttribute);
        writer.WriteValue(numElements_);
        writer.WriteEndAttribute();
        // start element for data
        writer.WriteStartElement(XmlDataElement);
        for (int i = 0; i < numElements_; i++)
        {
            writer.WriteStartElement(XmlDatumElement);
            writer.WriteValue(this[i]);
            writer.WriteEndElement();
        }
        writer.WriteEndElement(); // data end
    }

    /// <summary>
    /// The vector length.
    /// </summary>
    public const string XmlLengthAttribute = "length";

    /// <summary>
    /// The name of the XML element containing the data.
    /// </summary>
    public const string XmlDataElement = "Data";

    /// <summary>
    /// The name of the XML element contain a datum.
    /// </summary>
    public const string XmlDatumElement = "Datum";

    #endregion

    /// <summary>
    /// Creates a <see cref="FloatVector"/> from its string representation.
    /// </summary>
    /// <param name="s">A string containing the vector to convert.</param>
    /// <exception cref="NMathFormatException">The string is not in a recognizable format.</exception>
    public static FloatVector Parse(string s)
    {
        return new FloatVector(s);
    }

    /// <summary>
    /// Creates a <see cref="FloatVector"/> from a <c>String</c> containing its 
    /// string representation, but ignores the specified white spaces.
    /// </summary>
    /// <param name="s">A string representing a <see cref="FloatVector"/>.</param>
    /// <param name="styles">An enumeration of <c>NumberStyles</c> values. </param>
    /// <exception cref="NMathFormatException">The string read from the
    /// <paramref name="s"/> is not in a recognizable format.</exception>
    public static FloatVector Parse(string s, NumberStyles styles)
    {
        return new FloatVector(s, styles);
    }

    /// <summary>
    /// Creates a <see cref="FloatVector"/> from a <c>TextReader</c> containing its 
    /// string representation.  Does not ignore any white space while parsing.
    /// </summary>
    /// <param name="reader">A <c>TextReader</c> containing a string 
    /// representing a <see cref="FloatVector"/>.</param>
    /// <exception cref="NMathFormatException">The string read from the
    /// <paramref name="reader"/> is not in a recognizable format.</exception>
    public static FloatVector Parse(TextReader reader)
    {
        return new FloatVector(reader);
    }

    /// <summary>
    /// Creates a <see cref="FloatVector"/> from a <c>TextReader</c> containing its 
    /// string representation, but ignores the specified white spaces.
    /// </summary>
    /// <param name="reader">A <c>TextReader</c> containing a string 
    /// representing a <see cref="FloatVector"/>.</param>
    /// <param name="styles">An enumeration of <see cref="NumberStyles"/> values. </param>
    /// <exception cref="NMathFormatException">The string read from the
    /// <paramref name="reader"/> is not in a recognizable format.</exception>
    public static FloatVector Parse(TextReader reader, NumberStyles styles)
    {
        return new FloatVector(reader, styles);
    }

    /// <summary>
    /// Returns a new <see cref="FloatVector"/> that is negative 
    /// of vector <paramref name="v"/>.
    /// </summary>
    /// <param name="v">The vector to negate.</param>
    /// <returns>A new vector in which the elements have been negated.</returns>
    public static FloatVector Negate( FloatVector v )
    {
        return -v;
    }

    /// <summary>
    /// Increments each element of vector <paramref name="v"/> by one
    /// and returns that vector.
    /// </summary>
    /// <param name="v">The vector to increment.</param>
    /// <returns>The vector in which the elements have been incremented.</returns>
    public static FloatVector Increment( FloatVector v )
    {
        // The operator changes v in place and returns the same instance, so temp refers to the
        // incremented vector.
        FloatVector temp = v;
        v++;
        return (temp);
    }

    /// <summary>
    /// Decrements each element of vector <paramref name="v"/> by one
    /// and returns that vector.
    /// </summary>
    /// <param name="v">The vector to decrement.</param>
    /// <returns>The vector in which the elements have been decremented</returns>
    public static FloatVector Decrement( FloatVector v )
    {
        FloatVector temp = v;
        v--;
        return (temp);
    }

    /// <summary>
    /// Returns a new <see cref="FloatVector"/> that is the sum of
    /// vectors <paramref name="w"/> and <paramref name="v"/>. 
    /// That is, each element of <paramref name="w"/> is added to the
    /// corresponding element of <paramref name="v"/>.
    /// </summary>
    /// <param name="v">The first vector.</param>
    /// <param name="w">The second vector.</param>
    /// <returns>The sum of the two vectors.</returns>
    /// <exception cref="MismatchedSizeException"> 
    /// vectors <paramref name="v"/> and <paramref name="w"/> do not have the same size.
    /// </exception>
    public static FloatVector Add( FloatVector v, FloatVector w )
    {
        return (v + w);
    }

    /// <summary>
    /// Returns a new <see cref="FloatVector"/> that is the sum of vector
    /// <paramref name="v"/> and the scalar <paramref name="s"/>. 
    /// That is, the <paramref name="s"/> is added to
    /// each element of <paramref name="v"/>.
    /// </summary>
    /// <param name="v">The vector.</param>
    /// <param name="s">The scalar.</param>
    /// <returns>The sum of the vector and scalar.</returns>
    public static FloatVector Add( FloatVector v, float s )
    {
        return (v + s);
    }

    /// <summary>
    /// Returns a new <see cref="FloatVector"/> that is the sum of vector
    /// <paramref name="v"/> and the scalar <paramref name="s"/>. 
    /// That is, the <paramref name="s"/> is added to
    /// each element of <paramref name="v"/>.
    /// </summary>
    /// <param name="s">The scalar.</param>
    /// <param name="v">The vector.</param>
    /// <returns>The sum of the vector and scalar.</returns>
    public static FloatVector Add( float s, FloatVector v )
    {
        return (s + v);
    }
    
   
    /// <summary>
    /// Sets the target vector <para><paramref name="w"/></para> equal to the sum 
    /// of the vectors  <para><paramref name="u"/></para> and <para><paramref name="v"/></para>. 
    /// Each element in <para><paramref name="w"/></para> is set equal to the sum 
    /// of the corresponding elements of <para><paramref name="u"/></para> and <para><paramref name="v"/></para>.
    /// </summary>
    /// <param name="u">The first vector.</param>
    /// <param name="v">The second vector.</param>
    /// <param name="w">The target vector.</param>
    /// <exception cref="MismatchedSizeException"> <para><paramref name="u"/></para> and 
    /// <para><paramref name="v"/></para> must have the same number of elements. Furthermore, 
    /// <para><paramref name="u"/></para> and <para><paramref name="w"/></para> must have
    /// have the same number of elements; If the latter is not true, then <para><paramref name="w"/></para> 
    /// is resized to have the same number of elements as <para><paramref name="u"/></para>.</exception>
    public static void Add(FloatVector u, FloatVector v, FloatVector w)
    {
        if (u.numElements_ != v.numElements_)
        {
            throw new MismatchedSizeException(Resources.VectorsAreNotTheSameSize,
                u.numElements_, v.numElements_, w.numElements_);
        }

        if (u.numElements_ != w.numElements_)
        {
            w.Resize(u.numElements_);
        }

        NMathKernel.Kernel.Add(u.Length, u.dataBlock_,  u.stride_, v.dataBlock_, v.stride_,
            w.dataBlock_, w.stride_);
    }

    /// <summary>
    /// Sets the target vector, <para><paramref name="v"/></para>,
    /// equal to the sum of the vector  <para><paramref name="u"/></para> and 
    /// scalar <para><paramref name="s"/></para>. Each element in 
    /// <para><paramref name="v"/></para> is set equal to the sum of
    /// the corresponding element of <para><paramref name="u"/></para> and  
    /// <para><paramref name="s"/></para>.
    /// </summary>
    /// <param name="u">The vector.</param>
    /// <param name="s">The scalar.</param>
    /// <param name="v">The target vector.</param>
    /// <exception cref="MismatchedSizeException">If <para><paramref name="v"/></para>,
    /// does not have the same number of elements as <para><paramref name="u"/></para>,
    /// <para><paramref name="v"/></para> is resized.</exception>
    public static void Add(FloatVector u, float s, FloatVector v)
    {
        if (u.numElements_ != v.numElements_)
            throw new MismatchedSizeException(Resources.VectorsAreNotTheSameSize,
                u.numElements_, v.numElements_);

        // The target is first overwritten with s. If u is the same object, or shares the backing
        // array with v, u is copied first so its values survive. The result is v = s + u.
        if (Object.ReferenceEquals(u, v))
            u = (FloatVector) u.Clone();
        else if (u.dataBlock_.Data == v.dataBlock_.Data)
            u.DeepenThisCopy();

        // This fills v with s, and the kernel then adds u to it element by element.
        DoubleVector ignored = v.Set(s);
        NMathKernel.Kernel.Add(u.Length, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_);
    }

    /// <summary>
    /// Sets the target vector <para><paramref name="v"/></para>,
    /// equal to the sum of the vector  <para><paramref name="u"/></para> and 
    /// scalar <para><paramref name="s"/></para>. Each element in 
    /// <para><paramref name="v"/></para> is set equal to the sum of
    /// the corresponding element of <para><paramref name="u"/></para> and  
    /// <para><paramref name="s"/></para>.
    /// </summary>
    /// <param name="s">The scalar.</param>
    /// <param name="u">The first vector.</param>
    /// <param name="v">The target vector.</param>
    /// <exception cref="MismatchedSizeException">If <para><paramref name="v"/></para>,
    /// does not have the same number of elements as <para><paramref name="u"/></para>,
    /// <para><paramref name="v"/></para> is resized.</exception>
    public static void Add(float s, FloatVector u, FloatVector v)
    {
        if (u.numElements_ != v.numElements_)
            throw new MismatchedSizeException(Resources.VectorsAreNotTheSameSize,
                u.numElements_, v.numElements_);

        // This is the same aliasing guard as the overload above. The operand order does not change
        // the sum.
        if (Object.ReferenceEquals(u, v))
            u = (FloatVector) u.Clone();
        else if (u.dataBlock_.Data == v.dataBlock_.Data)
            u.DeepenThisCopy();

        DoubleVector ignored = v.Set(s);
        NMathKernel.Kernel.Add(u.Length, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_);
    }

    /// <summary>
    /// Returns a new <see cref="FloatVector"/> that is the difference of the vectors
    /// <paramref name="v"/> and <paramref name="w"/>. That is, each element of
    /// <paramref name="w"/> is subtracted from the corresponding element of
    /// <paramref name="v"/>.
    /// </summary>
    /// <param name="v">The first vector.</param>
    /// <param name="w">The second vector.</param>
    /// <returns>The difference of the two vectors.</returns>
    /// <exception cref="MismatchedSizeException"> 
    /// vectors <paramref name="v"/> and <paramref name="w"/> do not have the same size.
    /// </exception>
    public static FloatVector Subtract( FloatVector v, FloatVector w )
    {
        return (v - w);
    }

    /// <summary>
    /// Returns a new <see cref="FloatVector"/> that is the difference of vector
    /// <paramref name="v"/> and the scalar <paramref name="s"/>. That is,
    /// <paramref name="s"/> is subtracted from each element of <paramref name="v"/>.
    /// </summary>
    /// <param name="v">The vector.</param>
    /// <param name="s">The scalar.</param>
    /// <returns>The difference of the vector and scalar.</returns>
    public static FloatVector Subtract(FloatVector v, float s)
    {
        return (v - s);
    }

    /// <summary>
    /// Returns a new <see cref="FloatVector"/> that is the difference of vector
    /// <paramref name="v"/> and the scalar <paramref name="s"/>. That is,
    /// <paramref name="s"/> is subtracted from each element of <paramref name="v"/>.
    /// </summary>
    /// <param name="s">The scalar.</param>
    /// <param name="v">The vector.</param>
    /// <returns>The difference of the vector and scalar.</returns>
    public static FloatVector Subtract( float s, FloatVector v )
    {
        return (s - v);
    }

    /// <summary>
    /// Sets the target vector <para><paramref name="w"/></para> equal to the 
    /// difference of the vectors  <para><paramref name="u"/></para> and 
    /// <para><paramref name="v"/></para>. Each element in <para><paramref name="w"/></para> 
    /// is set equal to the difference of the corresponding elements of 
    /// <para><paramref name="u"/></para> and <para><paramref name="v"/></para>.
    /// </summary>
    /// <param name="u">The first vector.</param>
    /// <param name="v">The second vector.</param>
    /// <param name="w">The target vector.</param>
    /// <exception cref="MismatchedSizeException"> <para><paramref name="u"/></para> and 
    /// <para><paramref name="v"/></para> must have the same number of elements. Furthermore, 
    /// <para><paramref name="u"/></para> and <para><paramref name="w"/></para> must have
    /// have the same number of elements; If the latter is not true, then <para><paramref name="w"/></para> 
    /// is resized to have the same number of elements as <para><paramref name="u"/></para>.</exception>
    public static void Subtract(FloatVector u, FloatVector v, FloatVector w)
    {
        if (u.numElements_ != v.numElements_)
        {
            throw new MismatchedSizeException(Resources.VectorsAreNotTheSameSize,
                u.numElements_, v.numElements_, w.numElements_);
        }

        if (u.numElements_ != w.numElements_)
        {
            w.Resize(u.numElements_);
        }

        NMathKernel.Kernel.Subtract(u.Length, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_,
            w.dataBlock_, w.stride_);
    }

    /// <summary>
    /// Sets the target vector, <para><paramref name="v"/></para> 
    /// equal to the difference of the vector <para><paramref name="u"/></para> and 
    /// scalar <para><paramref name="s"/></para>. Each element in 
    /// <para><paramref name="v"/></para> is set equal to the difference of 
    /// the corresponding element of <para><paramref name="u"/></para> and  
    /// <para><paramref name="s"/></para>.
    /// </summary>
    /// <param name="u">The first vector.</param>
    /// <param name="s">The scalar.</param>
    /// <param name="v">The target vector.</param>
    /// <exception cref="MismatchedSizeException">If <para><paramref name="v"/></para>,
    /// does not have the same number of elements as <para><paramref name="u"/></para>,
    /// <para><paramref name="v"/></para> is resized.</exception>
    public static void Subtract(FloatVector u, float s, FloatVector v)
    {
        if (u.numElements_ != v.numElements_)
            throw new MismatchedSizeException(Resources.VectorsAreNotTheSameSize,
                u.numElements_, v.numElements_);

        // Subtracting s is done as adding -s, after the same aliasing guard as in Add.
        if (Object.ReferenceEquals(u, v))
            u = (FloatVector) u.Clone();
        else if (u.dataBlock_.Data == v.dataBlock_.Data)
            u.DeepenThisCopy();

        DoubleVector ignored = v.Set(-s);
        NMathKernel.Kernel.Add(u.Length, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_);
    }

    /// <summary>
    /// Sets the target vector <para><paramref name="v"/></para> 
    /// equal to the difference of the scalar <para><paramref name="s"/></para> 
    /// and vector <para><paramref name="v"/></para>. Each element of 
    /// <para><paramref name="v"/></para> is set equal to the difference of 
    /// the  <para><paramref name="s"/></para> and the value of the corresponding element 
    /// of <para><paramref name="u"/></para>.
    /// </summary>
    /// <param name="s">The scalar.</param>
    /// <param name="u">The first vector.</param>
    /// <param name="v">The target vector.</param>
    /// <exception cref="MismatchedSizeException">If <para><paramref name="v"/></para>,
    /// does not have the same number of elements as <para><paramref name="u"/></para>,
    /// <para><paramref name="v"/></para> is resized.</exception>
    public static void Subtract(float s, FloatVector u, FloatVector v)
    {
        if (u.numElements_ != v.numElements_)
            throw new MismatchedSizeException(Resources.VectorsAreNotTheSameSize,
                u.numElements_, v.numElements_);

        if (Object.ReferenceEquals(u, v))
            u = (FloatVector) u.Clone();
        else if (u.dataBlock_.Data == v.dataBlock_.Data)
            u.DeepenThisCopy();

        // This computes -s + u first. The Scale(-1) that follows turns it into s - u. For example,
        // s = 5 and u = 2 give -3, then 3.
        DoubleVector ignored = v.Set(-s);
        NMathKernel.Kernel.Add(u.Length, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_);
        v.Scale(-1);
    }

    /// <summary>
    /// Returns a new <see cref="FloatVector"/> that is the pairwise 
    /// product of vectors <para><paramref name="v"/></para>
    /// and <para><paramref name="w"/></para>. That is, the 
    /// <para><paramref name="i"/></para><sup>th</sup> element of the result
    /// is the product of the <para><paramref name="i"/></para><sup>th</sup> elements
    /// of <para><paramref name="v"/></para> and <para><paramref name="w"/></para>, respectively.
    /// </summary>
    /// <param name="v">The first vector.</param>
    /// <param name="w">The second vector.</param>
    /// <returns>The product of the two vectors.</returns>
    /// <exception cref="MismatchedSizeException"> <para><paramref name="v"/></para> and 
    /// <para><paramref name="w"/></para> do not have the same number of elements.</exception>
    public static FloatVector Multiply(FloatVector v, FloatVector w)
    {
        return (v * w);
    }

    /// <summary>
    /// Returns a new <see cref="FloatVector"/> that is the 
    /// product of vector <para><paramref name="v"/></para> and scalar 
    /// <para><paramref name="s"/></para>. That is <para><paramref name="s"/></para> is 
    /// multiplied by each element of <para><paramref name="v"/></para>.
    /// </summary>
    /// <param name="v">The vector.</param>
    /// <param name="s">The scalar.</param>
    /// <returns>The product of the vector and scalar.</returns>
    public static FloatVector Multiply(FloatVector v, float s)
    {
        return (v * s);
    }

    /// <summary>
    /// Returns a new <see cref="FloatVector"/> that is the product of 
    /// vector <para><paramref name="v"/></para> and scalar 
    /// <para><paramref name="s"/></para>. That is <para><paramref name="s"/></para> is 
    /// multiplied by each element of <para><paramref name="v"/></para>.
    /// </summary>
    /// <param name="s">The scalar.</param>
    /// <param name="v">The vector.</param>
    /// <returns>The product of the vector and scalar.</returns>
    public static FloatVector Multiply(float s, FloatVector v)
    {
        return (s * v);
    }

    /// <summary>
    /// Returns a new <see cref="FloatComplexVector"/> that is the product of 
    /// <see cref="FloatComplex"/> number <para><paramref name="c"/></para> and 
    /// vector <para><paramref name="v"/></para>. That is <para><paramref name="c"/></para>
    /// is multiplied by each element of <para><paramref name="v"/></para>.
    /// </summary>
    /// <param name="c">The scalar.</param>
    /// <param name="v">The vector.</param>
    /// <returns>The product of the complex number and vector.</returns>
    public static FloatComplexVector Multiply(FloatComplex c, FloatVector v)
    {
        return (c * v);
    }

    /// <summary>
    /// Returns a new <see cref="FloatComplexVector"/> that is the product of 
    /// vector <para><paramref name="v"/></para> and the complex number <para><paramref name="c"/></para>.
    /// That is <para><paramref name="c"/></para> is multiplied by each element of 
    /// <para><paramref name="v"/></para>.
    /// </summary>
    /// <param name="c">The complex number.</param>
    /// <param name="v">The vector.</param>
    /// <returns>The product of the complex number and vector.</returns>
    public static FloatComplexVector Multiply(FloatVector v, FloatComplex c)
    {
        return (v * c);
    }

    /// <summary>
    /// Sets the target vector <para><paramref name="w"/></para> equal to the pairwise
    /// product of vectors <para><paramref name="u"/></para>  and 
    /// <para><paramref name="v"/></para>. Each element of the target vector,
    /// <para><paramref name="w"/></para> is set equal to the product of the corresponding 
    /// elements of <para><paramref name="u"/></para> and <para><paramref name="v"/></para>.
    /// </summary>
    /// <param name="u">The first vector.</param>
    /// <param name="v">The second vector.</param>
    /// <param name="w">The target vector.</param>
    /// <exception cref="MismatchedSizeException"> <para><paramref name="u"/></para> and 
    /// <para><paramref name="v"/></para> must have the same number of elements. Furthermore, 
    /// <para><paramref name="u"/></para> and <para><paramref name="w"/></para> must have
    /// have the same number of elements; If the latter is not true, then <para><paramref name="w"/></para> 
    /// is resized to have the same number of elements as <para><paramref name="u"/></para>.</exception>
    public static void Multiply(FloatVector u, FloatVector v, FloatVector w)
    {
        if (u.numElements_ != v.numElements_)
        {
            throw new MismatchedSizeException(Resources.VectorsAreNotTheSameSize,
                u.numElements_, v.numElements_, w.numElements_);
        }

        if (u.numElements_ != w.numElements_)
        {
            w.Resize(u.numElements_);
        }

        NMathKernel.Kernel.Multiply(u.Length, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_,
            w.dataBlock_, w.stride_);
    }

    /// <summary>
    /// Sets the target vector <para><paramref name="v"/></para> equal to the 
    /// product of vector <para><paramref name="u"/></para>.
    /// and scalar <para><paramref name="s"/></para>. The value of each element 
    /// in the target vector <para><paramref name="v"/></para> is set equal to 
    /// the product of scalar <para><paramref name="s"/></para> and the value of 
    /// the corresponding elements in <para><paramref name="u"/></para>.
    /// </summary>
    /// <param name="u">The vector.</param>
    /// <param name="v">The target vector.</param>
    /// <param name="s">The second vector.</param>
    /// <exception cref="MismatchedSizeException"> <para><paramref name="u"/></para>
    /// and <para><paramref name="v"/></para> must have the same number of elements.</exception>
    public static void Multiply(FloatVector u, float s, FloatVector v)
    {
        if (u.numElements_ != v.numElements_)
            throw new MismatchedSizeException(Resources.VectorsAreNotTheSameSize,
                u.numElements_, v.numElements_);

        // The kernel writes s * u into v in place and reads u through its own stride.
        NMathKernel.Kernel.Multiply(u.numElements_, s, u.dataBlock_, u.stride_,
            v.dataBlock_, v.stride_);
    }

    /// <summary>
    /// Sets the target vector <para><paramref name="v"/></para> equal to the 
    /// product of vector <para><paramref name="u"/></para>.
    /// and scalar <para><paramref name="s"/></para>. The value of each element 
    /// in the target vector <para><paramref name="v"/></para> is set equal to 
    /// the product of scalar <para><paramref name="s"/></para> and the value of 
    /// the corresponding elements in <para><paramref name="u"/></para>.
    /// </summary>
    /// <param name="s">The scalar.</param>
    /// <param name="u">The vector.</param>
    /// <param name="v">The target vector.</param>
    /// <exception cref="MismatchedSizeException"> <para><paramref name="u"/></para>,
    /// and <para><paramref name="v"/></para> must have the same number of elements.</exception>
    public static void Multiply(float s, FloatVector u, FloatVector v)
    {
        if (u.numElements_ != v.numElements_)
            throw new MismatchedSizeException(Resources.VectorsAreNotTheSameSize,
                u.numElements_, v.numElements_);

        NMathKernel.Kernel.Multiply(u.numElements_, s, u.dataBlock_, u.stride_,
            v.dataBlock_, v.stride_);
    }

    /// <summary>
    /// Returns a new <see cref="FloatVector"/> that is the pairwise 
    /// quotient of vectors <para><paramref name="v"/></para>
    /// and <para><paramref name="w"/></para>.  Each element of the result
    /// is equal to <error>the value of the corresponding element of 
    /// vector <para><paramref name="v"/></para> divided by the value of the 
    /// corresponding element of vector <para><paramref name="w"/></para>.
    /// </error>
    /// </summary>
    /// <param name="v">The first vector.</param>
    /// <param name="w">The second vector .</param>
    /// <returns>The pairwise quotient of the two vectors.</returns>
    /// <exception cref="MismatchedSizeException"> <para><paramref name="v"/></para> and 
    /// <para><paramref name="w"/></para> do not have the same number of elements.</exception>
    public static FloatVector Divide( FloatVector v, FloatVector w )
    {
	    return ( v / w );
    }

    /// <summary>
    /// Returns a new <see cref="FloatVector"/> that is the quotient of vector 
    /// <para><paramref name="v"/></para> and scalar <para><paramref name="s"/></para>.
    /// That is, the value of each element of the vector <para><paramref name="v"/></para>
    /// is dividing the scalar <para><paramref name="s"/></para>.
    /// </summary>
    /// <param name="v">The vector .</param>
    /// <param name="s">The scalar .</param>
    /// <returns>The quotient of vector and scalar.</returns>
    public static FloatVector Divide( FloatVector v, float s )
    {
        return ( v / s );
    }

    /// <summary>
    /// Returns a new <see cref="FloatVector"/> that is the quotient of the scalar 
    /// <para><paramref name="s"/></para> to the vector <para><paramref name="v"/></para>.  
    /// That is, the value of each element of the vector <para><paramref name="v"/></para> is dividing 
    /// the scalar <para><paramref name="s"/></para>.
    /// </summary>
    /// <param name="s">The scalar .</param>
    /// <param name="v">The vector .</param>
    /// <returns>The quotient of the vector and scalar.</returns>
    public static FloatVector Divide( float s, FloatVector v )
    {
        return ( s / v );
    }

    ///<summary>
    /// Sets the target vector <para><paramref name="w"/></para> equal to the pairwise
    /// quotient of vectors <para><paramref name="u"/></para>  and 
    /// <para><paramref name="v"/></para>. Each element of the target vector,
    /// <para><paramref name="w"/></para> is set equal to the quotient of the corresponding 
    /// elements of <para><paramref name="u"/></para> and <para><paramref name="v"/></para>.
    /// </summary>
    /// <param name="u">The first vector.</param>
    /// <param name="v">The second vector.</param>
    /// <param name="w">The target vector.</param>
    /// <exception cref="MismatchedSizeException">  and <para><paramref name="v"/></para> must have the same number
    /// of elements. Furthermore, <para><paramref name="u"/></para> and <para><paramref name="w"/></para> 
    /// must have have the same number of elements; If the latter is not true, then 
    /// <para><paramref name="w"/></para> is resized to have the same number of elements as
    /// <para><paramref name="u"/></para>.</exception>
    public static void Divide(FloatVector u, FloatVector v, FloatVector w)
    {
        if (u.numElements_ != v.numElements_)
        {
            throw new MismatchedSizeException(Resources.VectorsAreNotTheSameSize, 
                u.numElements_, v.numElements_, w.numElements_);
        }

        if (u.numElements_ != w.numElements_)
        {
            w.Resize(u.numElements_);
        }

        NMathKernel.Kernel.Divide(u.Length, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_,
            w.dataBlock_, w.stride_);
    }

    /// <summary>
    /// Sets the target vector <para><paramref name="v"/></para> equal to the quotient
    /// of vector <para><paramref name="u"/></para> and scalar <para><paramref name="s"/></para>. 
    /// Each element in the target vector <para><paramref name="v"/></para> is set equal to 
    /// the quotient of scalar <para><paramref name="s"/></para> and the value of the corresponding
    /// element in vector <para><paramref name="u"/></para>.
    /// </summary>
    /// <param name="u">The vector.</param>
    /// <param name="v">The target vector.</param>
    /// <param name="s">The scalar.</param>
    /// <exception cref="MismatchedSizeException">
    /// <para><paramref name="u"/></para> and <para><paramref name="v"/></para> must have the
    /// same number of elements.</exception>
    public static void Divide(FloatVector u, float s, FloatVector v)
    {
        if (u.numElements_ != v.numElements_)
            throw new MismatchedSizeException(Resources.VectorsAreNotTheSameSize,
                u.numElements_, v.numElements_);

        // Division is done as multiplication by the reciprocal. An s of 0 gives infinities, or NaN
        // for zero elements, and the last bit can differ from true division.
        NMathKernel.Kernel.Multiply(u.numElements_, 1 / s, u.dataBlock_, u.stride_, v.dataBlock_, v.stride_);
    }

    /// <summary>
    /// Sets the target vector <para><paramref name="v"/></para> equal to the quotient
    /// of scalar <para><paramref name="s"/></para> and vector <para><paramref name="u"/></para>. 
    /// Each element in the target vector <para><paramref name="v"/></para> is set equal to 
    /// the quotient of scalar <para><paramref name="s"/></para> and the value of the  
    /// corresponding element in vector <para><paramref name="u"/></para>.
    /// </summary>
    /// <param name="s">The scalar.</param>
    /// <param name="u">The vector.</param>
    /// <param name="v">The target vector.</param>
    /// <exception cref="MismatchedSizeException">
    /// <para><paramref name="u"/></para> and <para><paramref name="v"/></para> must have the
    /// same number of elements.</exception>
    public static void Divide(float s, FloatVector u, FloatVector v)
    {
        if (u.numElements_ != v.numElements_)
            throw new MismatchedSizeException(Resources.VectorsAreNotTheSameSize,
                u.numElements_, v.numElements_);

        // s is spread into a full vector so the element-wise divide kernel can compute s / u[i]
        // into v.
        FloatVector denom = new FloatVector(u.numElements_, s);
        NMathKernel.Kernel.Divide(u.numElements_, denom.dataBlock_, denom.stride_,
            u.dataBlock_, u.stride_, v.dataBlock_, v.stride_);
    }

    #region Operators
    /// <summary>
    /// Returns <c>true</c> if the values of vectors <paramref name="v"/> 
    /// and <paramref name="w"/> are equal, <c>false</c> otherwise.
    /// </summary>
    /// <param name="v">The first vector.</param>
    /// <param name="w">The second vector.</param>
    /// <returns>True if the arrays are equal.</returns>
    public static bool operator ==(FloatVector v, FloatVector w)
    {
        // w is tested for null before its Equals is called. Two nulls compare equal, and a null
        // compared with a non-null compares unequal.
        if (!Object.ReferenceEquals(w, null))
            return w.Equals(v);
        else
            return Object.ReferenceEquals(v, null);
    }

    /// <summary>
    /// Returns <c>true</c> if the values of vectors <paramref name="v"/> 
    /// and <paramref name="w"/> are different, <c>false</c> otherwise.
    /// </summary>
    /// <param name="v">The first vector.</param>
    /// <param name="w">The second vector.</param>
    /// <returns>True if the arrays are not equal.</returns>
    public static bool operator !=(FloatVector v, FloatVector w)
    {
        return !(v == w);
    }

    /// <summary>
    /// Returns <paramref name="v"/> since the operator has no effect.
    /// </summary>
    /// <param name="v">The vector.</param>
    /// <returns>The vector.</returns>
    public static FloatVector operator +( FloatVector v )
    {
        return (v);
    }

    /// <summary>
    /// Returns a new <see cref="FloatVector"/> that is negative 
    /// of vector <para><paramref name="v"/></para>.
    /// </summary>
    /// <param name="v">The vector.</param>
    /// <returns>A new vector in which the elements have been negated.</returns>
    public static FloatVector operator -( FloatVector v )
    {
        // Negation writes into a new contiguous vector, and v is left unchanged.
        FloatVector result = new FloatVector(v.Length);
        NMathKernel.Kernel.Negate(v.numElements_, v.dataBlock_, v.stride_,
            result.dataBlock_, result.stride_);
        return (result);
    }

    /// <summary>
    /// Returns vector <paramref name="v"/>; each element of <paramref name="v"/>
    /// has been incremented by one.
    /// </summary>
    /// <param name="v">The vector.</param>
    /// <returns>The vector.</returns>
    public static FloatVector operator ++( FloatVector v )
    {
        // ++ and -- change the operand in place and return the same instance, unlike the binary
        // operators.
        NMathKernel.Kernel.Increment(v.numElements_, v.dataBlock_, v.stride_);

        return (v);
    }

    /// <summary>
    /// Returns vector <paramref name="v"/> each element of <paramref name="v"/>
    /// has been decremented by one.
    /// </summary>
    /// <param name="v">The vector.</param>
    /// <returns>The vector.</returns>
    public static FloatVector operator --( FloatVector v )
    {
        NMathKernel.Kernel.Decrement(v.numElements_, v.dataBlock_, v.stride_);

        return (v);
    }

    /// <summary>
    /// Returns a new <see cref="FloatVector"/> that is the sum of
    /// vectors <paramref name="v"/> and <paramref name="w"/>. 
    /// That is, each element of <paramref name="w"/> is added to the
    /// corresponding element of <paramref name="v"/>.
    /// </summary>
    /// <exception cref="MismatchedSizeException">
    /// vectors <paramref name="v"/> and <paramref name="w"/> do not have the same size
    /// </exception>
    public static FloatVector operator +( FloatVector v, FloatVector w )
    {
        if ( v.numElements_ != w.numElements_ )
        {
            throw new MismatchedSizeException(Resources.VectorsAreNotTheSameSize,
                v.numElements_, w.numElements_);
        }
        FloatVector result = new FloatVector(v.numElements_);

        NMathKernel.Kernel.Add(v.Length, v.dataBlock_, v.stride_, w.dataBlock_, w.stride_,
            result.dataBlock_, result.stride_);

        return (result);
    }

    /// <summary>
    /// Returns a new <see cref="FloatVector"/> that is the sum of vector
    /// <paramref name="v"/> and scalar <paramref name="s"/>. 
    /// That is, <paramref name="s"/> is added to
    /// each element of <paramref name="v"/>.
    /// </summary>
    /// <param name="v">The vector.</param>
    /// <param name="s">The scalar.</param>
    /// <returns>The sum of the vector and scalar.</returns>
    public static FloatVector operator +( FloatVector v, float s )
    {
        // The result is first filled with s, then v is added in place. For example, [1 2] + 3
        // gives [4 5].
        FloatVector result = new FloatVector(v.numElements_, s);
        NMathKernel.Kernel.Add(v.numElements_, v.dataBlock_, v.stride_, result.dataBlock_, result.stride_);

        return (result);
    }

    /// <summary>
    /// Returns a new <see cref="FloatVector"/> that is the sum of vector
    /// <paramref name="v"/> and scalar <paramref name="s"/>. 
    /// That is, <paramref name="s"/> is added to
    /// each element of <paramref name="v"/>.
    /// </summary>
    /// <param name="s">The scalar.</param>
    /// <param name="v">The vector.</param>
    /// <returns>The sum of the vector and scalar.</returns>
    public static FloatVector operator +( float s, FloatVector v )
    {
        FloatVector result = new FloatVector(v.numElements_, s);
        NMathKernel.Kernel.Add(v.numElements_, v.dataBlock_, v.stride_, result.dataBlock_, result.stride_);

        return (result);
    }

    /// <summary>
    /// Returns a new <see cref="FloatVector"/> that is the difference of the vectors
    /// <paramref name="w"/> and <paramref name="v"/>. That is, each element of
    /// <paramref name="w"/> is subtracted from the corresponding element of
    /// <paramref name="v"/>.
    /// </summary>
    /// <exception cref="MismatchedSizeException">
    /// vectors <paramref name="v"/> and <paramref name="w"/> do not have the same size
    /// </exception>
    public static FloatVector operator -( FloatVector v, FloatVector w )
    {
        if ( v.numElements_ != w.numElements_ )
        {
            throw new MismatchedSizeException(Resources.VectorsAreNotTheSameSize,
                v.numElements_, w.numElements_);
        }
        FloatVector result = new FloatVector(v.numElements_);
        NMathKernel.Kernel.Subtract(v.numElements_, v.dataBlock_, v.stride_,
            w.dataBlock_, w.stride_, result.dataBlock_, result.stride_);

        return (result);
    }

    /// <summary>
    /// Returns a new <see cref="FloatVector"/> that is the difference of vector
    /// <paramref name="v"/> and scalar <paramref name="s"/> in each element. 
    /// That is, <paramref name="s"/> is subtracted from each element of 
    /// <paramref name="v"/>.
    /// </summary>
    /// <param name="v">The vector.</param>
    /// <param name="s">The scalar.</param>
    /// <returns>The difference of the vector and scalar.</returns>
    public static FloatVector operator -( FloatVector v, float s )
    {
        // Subtracting s is done as filling with -s and adding v.
        FloatVector result = new FloatVector(v.numElements_, -s);
        NMathKernel.Kernel.Add(v.numElements_, v.dataBlock_, v.stride_, result.dataBlock_, result.stride_);

        return (result);
    }

    /// <summary>
    /// Returns a new <see cref="FloatVector"/> that is the difference of
    /// the scalar <paramref name="s"/> and vector <paramref name="v"/>. 
    /// That is, the value of each element of <paramref name="v"/> is subtracted 
    /// from <paramref name="s"/>.
    /// </summary>
    /// <param name="s">The scalar.</param>
    /// <param name="v">The vector.</param>
    /// <returns>The difference of the scalar and vector.</returns>
    public static FloatVector operator -( float s, FloatVector v )
    {
        // The result is filled with s, then v is subtracted from it in place, giving s - v[i].
        FloatVector result = new FloatVector(v.numElements_, s);
        NMathKernel.Kernel.Subtract(v.numElements_, result.dataBlock_, result.stride_,
            v.dataBlock_, v.stride_);

        return (result);
    }

    /// <summary>
    /// Returns a new <see cref="FloatVector"/> that is the pairwise 
    /// product of vectors <paramref name="v"/>
    /// and <paramref name="w"/>. That is, the <paramref name="i"/><sup>th</sup>
    /// element of the result is the product of the <paramref name="i"/><sup>th</sup> 
    /// elements of <paramref name="v"/> and <paramref name="w"/>, respectively.
    /// </summary>
    /// <param name="v">The first vector.</param>
    /// <param name="w">The second vector.</param>
    /// <returns>The product of the two vectors.</returns>
    /// <exception cref="MismatchedSizeException"><paramref name="v"/> and 
    /// <para><paramref name="w"/></para> do not have the same number of elements.</exception>
    public static FloatVector operator *( FloatVector v, FloatVector w )
    {
        if ( v.numElements_ != w.numElements_ )
        {
            throw new MismatchedSizeException(Resources.VectorsAreNotTheSameSize,
                v.numElements_, w.numElements_);
        }
        FloatVector result = new FloatVector(v.numElements_);
        NMathKernel.Kernel.Multiply(v.numElements_, v.dataBlock_, v.stride_,
            w.dataBlock_, w.stride_, result.dataBlock_, result.stride_);

        return (result);
    }


    /// <summary>
    /// Returns a new <see cref="FloatVector"/> that is the 
    /// product of vector <paramref name="v"/> and scalar 
    /// <paramref name="s"/>. That is <paramref name="s"/> is 
    /// multiplied by each element of <paramref name="v"/>.
    /// </summary>
    /// <param name="v">The vector.</param>
    /// <param name="s">The scalar.</param>
    /// <returns>The product of the vector and scalar.</returns>
    public static FloatVector operator *( FloatVector v, float s )
    {
        FloatVector result = new FloatVector(v.numElements_);
        NMathKernel.Kernel.Multiply(v.numElements_, s, v.dataBlock_, v.stride_,
            result.dataBlock_, result.stride_);

        return (result);
    }

    /// <summary>
    /// Returns a new <see cref="FloatVector"/> that is the product of 
    /// vector <paramref name="v"/> and scalar 
    /// <paramref name="s"/>. That is <paramref name="s"/> is 
    /// multiplied by each element of <paramref name="v"/>.
    /// </summary>
    /// <param name="s">The scalar.</param>
    /// <param name="v">The vector.</param>
    /// <returns>The product of the vector and scalar.</returns>
    public static FloatVector operator *( float s, FloatVector v )
    {
        FloatVector result = new FloatVector(v.numElements_);
        NMathKernel.Kernel.Multiply(v.numElements_, s, v.dataBlock_, v.stride_,
            result.dataBlock_, result.stride_);

        return (result);
    }

    /// <summary>
    /// Returns a new <see cref="FloatComplexVector"/> that is the product of 
    /// <see cref="FloatComplex"/> number <paramref name="c"/> and 
    /// vector <paramref name="v"/>. That is <paramref name="c"/> is 
    /// multiplied by each element of <paramref name="v"/>.
    /// </summary>
    /// <param name="c">The scalar.</param>
    /// <param name="v">The vector.</param>
    /// <returns>The product of the complex number and vector.</returns>
    public static FloatComplexVector operator *(FloatComplex c, FloatVector v)
    {
        // v is converted to a complex vector with zero imaginary parts before the complex scale.
        // The result is a new vector.
        FloatComplexVector result = new FloatComplexVector(v.numElements_);
        FloatComplexVector temp = new FloatComplexVector((FloatComplexVector)v);
        NMathKernel.Kernel.Multiply(temp.Length, c, temp.DataBlock, temp.Stride,
            result.DataBlock, result.Stride);

        return (result);
    }

    /// <summary>
    /// Returns a new <see cref="FloatComplexVector"/> that is the product of 
    /// vector <paramref name="v"/> and the complex number <paramref name="c"/>.
    /// That is, <paramref name="c"/>
    /// is multiplied by each element of <paramref name="v"/>
    /// </summary>
    /// <param name="c">The complex number.</param> 
    /// <param name="v">The vector.</param>
    /// <returns>The product of the complex number and vector.</returns>
    public static FloatComplexVector operator *(FloatVector v, FloatComplex c)
    {
        FloatComplexVector result = new FloatComplexVector(v.numElements_);
        FloatComplexVector temp = new FloatComplexVector((FloatComplexVector)v);
        NMathKernel.Kernel.Multiply(temp.Length, c, temp.DataBlock, temp.Stride,
            result.DataBlock, result.Stride);

        return (result);
    }
    /// <summary>
    /// Returns a new <see cref="FloatVector"/> that is the 
    /// pairwise quotient of vectors <paramref name="v"/>
    /// and <paramref name="w"/>.  Each element of the result
    /// is equal to the value of the corresponding element of 
    /// vector <paramref name="v"/> divided by the value of the 
    /// corresponding element of vector <paramref name="w"/>.
    /// </summary>
    /// <param name="v">The first vector.</param>
    /// <param name="w">The second vector .</param>
    /// <returns>The pairwise quotient of the two vectors.</returns>
    /// <exception cref="MismatchedSizeException"><paramref name="v"/> and 
    /// <paramref name="w"/> do not have the same number 
    /// of elements
    /// </exception>
    public static FloatVector operator /( FloatVector v, FloatVector w )
    {
        if ( v.numElements_ != w.numElements_ )
        {
            throw new MismatchedSizeException(Resources.VectorsAreNotTheSameSize,
                v.numElements_, w.numElements_);
        }
        FloatVector result = new FloatVector(v.numElements_);
        NMathKernel.Kernel.Divide(v.Length, v.dataBlock_, v.stride_,
            w.dataBlock_, w.stride_, result.dataBlock_, result.stride_);

        return (result);
    }

    /// <summary>
    /// Returns a new <see cref="FloatVector"/> that is the quotient of 
    /// vector <paramref name="v"/> and 
    /// scalar <paramref name="s"/>. That is, the value of each element 
    /// of the vector <paramref name="v"/> is dividing the 
    /// scalar <paramref name="s"/>. 
    /// </summary>
    /// <param name="v">The vector .</param>
    /// <param name="s">The scalar .</param>
    /// <returns>The quotient of vector and scalar.</returns>
    public static FloatVector operator /( FloatVector v, float s )
    {
        FloatVector result = new FloatVector(v.numElements_);
        // Scalar division is done as multiplying by 1 / s, with the same precision and zero
        // behaviour as the static Divide.
        NMathKernel.Kernel.Multiply(v.numElements_, (1 / s), v.dataBlock_, v.stride_,
            result.dataBlock_, result.stride_);

        return (result);
    }

    /// <summary>
    /// Returns a new <see cref="FloatVector"/> that is the quotient of the scalar 
    /// <paramref name="s"/> to the vector <paramref name="v"/>.  
    /// That is, the value of each element of the vector 
    /// <paramref name="v"/> is dividing the scalar <paramref name="s"/>.
    /// </summary>
    /// <param name="s">The scalar .</param>
    /// <param name="v">The vector .</param>
    /// <returns>The quotient of the vector and scalar.</returns>
    public static FloatVector operator /( float s, FloatVector v )
    {
        // The result is filled with s, then divided in place by v, giving s / v[i]. A zero in v
        // gives an infinity or NaN at that position.
        FloatVector result = new FloatVector(v.numElements_, s);
        NMathKernel.Kernel.Divide(v.numElements_, result.dataBlock_, result.stride_,
            v.dataBlock_, v.stride_);

        return (result);
    }
    #endregion

    #region Private methods
    private void check_indices(int beg, int len, int str)
    {
        // This is the index of the last element the slice touches. For example, begin 2, length 3
        // and stride 2 give 6, so the vector needs at least 7 elements.
        int last = beg + str * (len - 1);
        // The slice check compares only against the upper end, using the first and last indices
        // touched.
        if ((beg >= numElements_) || (last >= numElements_))
            throw new IndexOutOfRangeException(String.Format(Resources.SliceOutOfRange, beg, len, str));
    }
    #endregion

    #region private fields
    private FloatDataBlock dataBlock_;
    private int numElements_;
    /// <summary>
    /// New vectors are contiguous by default. Only the block-wrapping constructor, ShallowCopy and
    /// direct field setting produce other strides.
    /// </summary>
    private int stride_ = 1;
    /// <summary>
    /// The cursor starts before the first element. Only the enumerators' Reset and the copy and
    /// view constructors change it.
    /// </summary>
    private int current_ = -1;
    #endregion
}

} // end namespace
