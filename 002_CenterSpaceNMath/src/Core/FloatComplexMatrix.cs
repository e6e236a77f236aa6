using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Data;
using System.Linq;

using CenterSpace.NMath.Core.NMathBlas;

namespace CenterSpace.NMath.Core
{
  [Serializable]
  public class FloatComplexMatrix :
    IEnumerable<FloatComplex>,
    ICloneable,
    IXmlSerializable
  {
    //
    // XML serialization constants
    //
    public const string XmlColumnsAttribute = "columns";
    public const string XmlRowsAttribute = "rows";
    public const string XmlDataElement = "Data";
    public const string XmlDatumElement = "Datum";

    //
    // Private variables.
    //
    private FloatComplexDataBlock dataBlock_;
    private int rows_;
    private int cols_;
    private int rowStride_;
    private int colStride_;

    //
    // Constructors.
    //
    public FloatComplexMatrix()
    {
    }

    public FloatComplexMatrix( int rows, int cols )
    {
      this.rows_ = rows;
      this.cols_ = cols;
      this.rowStride_ = 1;
      this.colStride_ = rows;
      this.dataBlock_ = new FloatComplexDataBlock( this.rows_ * this.cols_ );
    }

    public FloatComplexMatrix( int rows, int cols, FloatComplex initialValue )
      : this( rows, cols )
    {
      int N = rows * cols;
      for( int i = 0; i < N; i++ )
        this.dataBlock_[ i ] = initialValue;
    }

    public FloatComplexMatrix(
      int rows,
      int cols,
      FloatComplex initialValue,
      FloatComplex increment )
      : this( rows, cols )
    {
      int N = rows * cols;
      for( int i = 0; i < N; i++ )
      {
        this.dataBlock_.Data[ i ] = initialValue;
        // The running value advances in storage order, which is column-major. A 2x2 matrix started
        // at 0 with step 1 holds 0 and 2 in its first row and 1 and 3 in its second.
        initialValue += increment;
      }
    }


    public FloatComplexMatrix(
      int rows,
      int cols,
      FloatComplex[] data,
      StorageType storage )
      : this( rows, cols )
    {
      int i, j;
      int k = 0;
      for( i = 0; i < this.rows_; i++ )
      {
        for( j = 0; j < this.cols_; j++ )
        {
          // A data array shorter than rows*cols fills only the first elements in row-major
          // visiting order. The rest keep their fresh values.
          if( k < data.Length )
          {
            if( storage == StorageType.ColumnMajor )
              this[ i, j ] = data[ i + j * this.rows_ ];
            else
              this[ i, j ] = data[ k ];

            k++;
          }
        }
      }
    }


    public FloatComplexMatrix( FloatComplex[,] data )
      : this( data.GetUpperBound( 0 ) + 1, data.GetUpperBound( 1 ) + 1 )
    {
      for( int i = 0; i < this.rows_; i++ )
      {
        for( int j = 0; j < this.cols_; j++ )
          this.dataBlock_[ i + j * this.rows_ ] = data[ i, j ];
      }
    }

    public FloatComplexMatrix( FloatComplexVector v )
    {
      // The matrix wraps the vector's block without copying. It becomes a single column whose row
      // stride equals the vector stride.
      this.dataBlock_ = v.DataBlock;
      this.rows_ = v.Length;
      this.cols_ = 1;
      this.rowStride_ = v.Stride;
      this.colStride_ = v.Length;
    }

    /// <summary>
    /// Creates a matrix with given real matrix as its real component and
    /// given matrix as its imaginary component.
    /// </summary>
    /// <param name="A">
    /// The matrix with values to be used as the real part of the
    /// complex matrix.
    /// </param>
    /// <param name="B">
    /// The matrix with values to be used as the imaginary part of the
    /// complex matrix.
    /// </param>
    public FloatComplexMatrix( FloatMatrix A, FloatMatrix B )
      : this( A.Rows, A.Cols )
    {
      // The size check runs after the base constructor has allocated A.Rows by A.Cols, so a
      // mismatch throws after that allocation.
      if( !A.IsSameSize( B.Rows, B.Cols ) )
        throw new MismatchedSizeException(
          ExceptionMessages.MismatchedSizesMatrix,
          A.Rows,
          A.Cols,
          B.Rows,
          B.Cols );

      for( int i = 0; i < A.Rows; i++ )
      {
        for( int j = 0; j < A.Cols; j++ )
          this[ i, j ] = new FloatComplex( A[ i, j ], B[ i, j ] );
      }
    }

    /// <summary>
    /// The real parts are drawn first and then the imaginary parts, both from the same generator.
    /// </summary>
    public FloatComplexMatrix( int rows, int cols, RandomNumberGenerator random )
      : this( new FloatMatrix( rows, cols, random ), new FloatMatrix( rows, cols, random ) )
    {
    }

    public FloatComplexMatrix( int rows, int cols, FloatComplexDataBlock data )
    {
      // The length must equal rows*cols exactly. The strided constructor below also runs this
      // check, so its block must have that length too.
      if( (rows * cols) != data.Length )
        throw new MismatchedSizeException( ExceptionMessages.MismatchedSizesMatrixVector );

      this.rows_ = rows;
      this.cols_ = cols;
      this.rowStride_ = 1;
      this.colStride_ = rows;
      this.dataBlock_ = data;
    }

    /// <summary>
    /// Constructs a matrix from a an existing data block.
    /// </summary>
    /// <remarks>
    /// The data block can have an offset into the memory contained in the data
    /// block (that is, many instances of the NMath classes can share the same
    /// memory).  Also, a stride other than 1 can be passed in, allowing you to
    /// exploit regular patterns in memory.  When constructed with a data block,
    /// the matrix will share the memory with the data block.
    /// 
    /// </remarks>
    /// <param name="rows">The number of rows in the matrix.</param>
    /// <param name="cols">The number of columns in the matrix.</param>
    /// <param name="data">The data in the matrix.</param>
    /// <param name="rowStride">The number of memory locations to skip between each
    /// row element in the matrix.  Negative values are allowed; the matrix
    /// elements will be laid out back to front in that case.
    /// </param>
    /// <param name="colStride">The number of memory locations to skip between each
    /// column element in the matrix.  Negative values are allowed; the matrix
    /// elements will be laid out back to front in that case.
    /// </param>
    public FloatComplexMatrix(
      int rows,
      int cols,
      FloatComplexDataBlock data,
      int rowStride,
      int colStride )
      : this( rows, cols, data )
    {
      // The strides are stored as given and no range check is made against the block length.
      this.rowStride_ = rowStride;
      this.colStride_ = colStride;
    }

    /// <summary>
    /// Copy constructor, performs a deep copy.
    /// </summary>
    /// <param name="other">The matrix to copy.</param>
    public FloatComplexMatrix( FloatComplexMatrix other )
      : this( other.rows_, other.cols_ )
    {
      // Copy2 reads through the source strides and writes into this new compact block, so the copy
      // never shares memory with the original.
      NMathKernel.Kernel.Copy2(
        other.rows_,
        other.cols_,
        other.dataBlock_,
        other.rowStride_,
        other.colStride_,
        this.dataBlock_,
        this.rowStride_,
        this.colStride_ );
    }

    public FloatComplexMatrix( string s )
    {
      Initialize( s );
    }

    public FloatComplexMatrix( string s, NumberStyles styles )
    {
      Initialize( s, styles );
    }

    public FloatComplexMatrix( TextReader reader )
    {
      Initialize( reader );
    }

    public FloatComplexMatrix( TextReader reader, NumberStyles styles )
    {
      Initialize( reader, styles );
    }

    public FloatComplexMatrix( DataTable reals, DataTable imags )
      : this( new FloatMatrix( reals ), new FloatMatrix( imags ) )
    {
    }

    public FloatComplexMatrix( DataView reals, DataView imags )
      : this( new FloatMatrix( reals ), new FloatMatrix( imags ) )
    {
    }

    public FloatComplexMatrix( DataRowCollection reals, DataRowCollection imags )
      : this( new FloatMatrix( reals ), new FloatMatrix( imags ) )
    {
    }

    public FloatComplexMatrix( DataRow[] reals, DataRow[] imags )
      : this( new FloatMatrix( reals ), new FloatMatrix( imags ) )
    {
    }

    /// <summary>
    /// True if this matrix has a compact stride (stride == 1, and
    /// lda == rows ).
    /// </summary>
    public bool IsCompactStride
    {
      get
      {
        // A compact layout is column-major with no gaps. The block offset is not part of this
        // test.
        return rowStride_ == 1 && colStride_ == rows_;
      }
    }

    /// <include file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/MatrixBaseClass/MatrixRows/*'/>
    public int Rows
    {
      get
      {
        return rows_;
      }
    }

    /// <include file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/MatrixBaseClass/MatrixCols/*'/>
    public int Cols
    {
      get
      {
        return cols_;
      }
    }

    /// <include file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/MatrixBaseClass/MatrixRowStride/*'/>
    public int RowStride
    {
      get
      {
        return rowStride_;
      }
    }

    /// <include file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/MatrixBaseClass/MatrixColStride/*'/>
    public int ColStride
    {
      get
      {
        return colStride_;
      }
    }


    public FloatComplexDataBlock DataBlock
    {
      get
      {
        return this.dataBlock_;
      }
    }

    public override int GetHashCode()
    {
      int hashValue = 1;

      for( int i = 0; i < this.rows_; i++ )
      {
        for( int j = 0; j < this.cols_; j++ )
          hashValue = hashValue ^ this[ i, j ].GetHashCode();
      }

      return hashValue;
    }

    public string ToTabDelimited()
    {
      return this.ToTabDelimited( null );
    }

    public string ToTabDelimited( string formatString )
    {
      StringBuilder buf = new StringBuilder();

      for( int i = 0; i < this.rows_; i++ )
      {
        for( int j = 0; j < this.cols_; j++ )
        {
          buf.Append( this.dataBlock_[ i * rowStride_ + j * colStride_ ].ToString( formatString ) );
          // Since i <= rows_-1 always holds inside the loop, every row ends with '\n', including
          // the last one.
          if( j == this.cols_ - 1 && i <= this.rows_ - 1 )
            buf.Append( '\n' );
          else
            buf.Append( '\t' );
        }
      }

      return buf.ToString();
    }

    public override string ToString()
    {
      return this.ToString( null );
    }

    public string ToString( string formatString )
    {
      StringBuilder buf = new StringBuilder();
      buf.Append( this.rows_.ToString() + "x" + this.cols_.ToString() + " [" );

      for( int i = 0; i < this.rows_; i++ )
      {
        for( int j = 0; j < this.cols_; j++ )
        {
          buf.Append( this.dataBlock_[ i * rowStride_ + j * colStride_ ].ToString( formatString ) );
          buf.Append( ' ' );
          // The output looks like "2x2 [a b  c d ]". Rows are separated by one extra space, and
          // the matching Initialize readers accept this text.
          if( j == this.cols_ - 1 && i < this.rows_ - 1 )
            buf.Append( ' ' );
        }
      }

      buf.Append( ']' );
      return buf.ToString();
    }

    public override bool Equals( object o )
    {
      // Check for null values and compare run-time types.
      if( o == null || o.GetType() != this.GetType() )
        return false;

      FloatComplexMatrix m = (FloatComplexMatrix) o;

      if( m.rows_ != this.rows_ || m.cols_ != this.cols_ )
        return false;

      for( int i = 0; i < this.rows_; i++ )
      {
        for( int j = 0; j < this.cols_; j++ )
        {
          // Only the shapes and the element values are compared, not the strides or the sharing. A
          // transpose view equals a compact copy holding the same values.
          if( this[ i, j ] != m[ i, j ] )
            return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Tests equality of matrix elements, but treats NaNs as equal.
    /// Two matrices A and B are NaNEqual if every element of A
    /// NaNEquals the corresponding element of B
    /// </summary>
    /// <param name="o">
    /// The object (matrix) to which to compare the this matrix.
    /// </param>
    /// <returns>True if 'o' NaNEquals this matrix, false otherwise.</returns>
    public bool NaNEquals( object o )
    {
      // Check for null values and compare run-time types.
      if( o == null || o.GetType() != this.GetType() )
        return false;

      FloatComplexMatrix m = (FloatComplexMatrix) o;

      if( m.rows_ != this.rows_ || m.cols_ != this.cols_ )
        return false;

      for( int i = 0; i < this.rows_; i++ )
      {
        for( int j = 0; j < this.cols_; j++ )
        {
          // NaNEquals on each element lets two matrices with NaN in the same places compare equal,
          // which Equals does not.
          if( !this[ i, j ].NaNEquals( m[ i, j ] ) )
            return false;
        }
      }

      return true;
    }
        
    public FloatComplexMatrix Apply( Func< FloatComplex, FloatComplex > function )
    {
      FloatComplexMatrix result = new FloatComplexMatrix( rows_, cols_ );
      for( int i = 0; i < rows_; i++ )
        for( int j = 0; j < cols_; j++ )
          result[ i, j ] = function( this[ i, j ] );

      return result;
    }

    /// <summary>
    /// This overload maps each element to a float and returns a real matrix of the same shape.
    /// </summary>
    public FloatMatrix Apply( Func< FloatComplex, float > function ) {            
      var result = new FloatMatrix( rows_, cols_ );
      for( var i = 0; i < rows_; i++ ) {
        for( var j = 0; j < cols_; j++ ) {
          result[ i, j ] = function( this[ i, j ] );
        }
      }
      return result;
    }

    public FloatComplexMatrix Apply(
      Func< FloatComplex, FloatComplex, FloatComplex > function,
      FloatComplex x )
    {
      FloatComplexMatrix result = new FloatComplexMatrix( rows_, cols_ );
      for( int i = 0; i < rows_; i++ )
        for( int j = 0; j < cols_; j++ )
          result[ i, j ] = function( this[ i, j ], x );

      return result;
    }
    
    public FloatComplexMatrix Apply( Func< FloatComplex, Int32, FloatComplex > function, Int32 x )
    {
      FloatComplexMatrix result = new FloatComplexMatrix( rows_, cols_ );
      for( int i = 0; i < rows_; i++ )
        for( int j = 0; j < cols_; j++ )
          result[ i, j ] = function( this[ i, j ], x );

      return result;
    }
        
    public FloatComplexMatrix Apply(
      Func< FloatComplex, FloatComplex, FloatComplex > function,
      FloatComplexMatrix B )
    {
      if( !this.IsSameSize( B.rows_, B.cols_ ) )
        throw new MismatchedSizeException(
          ExceptionMessages.MismatchedSizesMatrix,
          this.rows_,
          this.cols_,
          B.rows_,
          B.cols_ );

      FloatComplexMatrix result = new FloatComplexMatrix( rows_, cols_ );
      for( int i = 0; i < rows_; i++ )
        for( int j = 0; j < cols_; j++ )
          result[ i, j ] = function( this[ i, j ], B[ i, j ] );

      return result;
    }
    
    /// <summary>
    /// Each column is passed to the function as a shared view, so a function that writes to it
    /// changes this matrix.
    /// </summary>
    public FloatComplexVector ApplyColumns( Func< FloatComplexVector, FloatComplex > function )
    {
      FloatComplexVector result = new FloatComplexVector( cols_ );
      for( int j = 0; j < cols_; j++ )
        result[ j ] = function( this.Col( j ) );

      return result;
    }

    /// <summary>
    /// The Transform overloads write the results back into this matrix and return it. They modify
    /// shared views, unlike Apply, which allocates.
    /// </summary>
    public FloatComplexMatrix Transform( Func< FloatComplex > function )
    {
      for( int i = 0; i < rows_; i++ )
        for( int j = 0; j < cols_; j++ )
          this[ i, j ] = function();

      return this;
    }

    public FloatComplexMatrix Transform( Func< FloatComplex, FloatComplex > function )
    {
      FloatComplex value;
      for( int i = 0; i < rows_; i++ )
      {
        for( int j = 0; j < cols_; j++ )
        {
          value = this[ i, j ];
          this[ i, j ] = function( value );
        }
      }
      return this;
    }

    public FloatComplexMatrix Transform(
      Func< FloatComplex, FloatComplex, FloatComplex > function,
      FloatComplex x )
    {
      FloatComplex value;
      for( int i = 0; i < rows_; i++ )
      {
        for( int j = 0; j < cols_; j++ )
        {
          value = this[ i, j ];
          this[ i, j ] = function( value, x );
        }
      }
      return this;
    }
    
    public FloatComplexMatrix Transform( Func< FloatComplex, Int32, FloatComplex > function, Int32 x )
    {
      FloatComplex value;
      for( int i = 0; i < rows_; i++ )
      {
        for( int j = 0; j < cols_; j++ )
        {
          value = this[ i, j ];
          this[ i, j ] = function( value, x );
        }
      }
      return this;
    }
        
    public FloatComplexMatrix Transform(
      Func< FloatComplex, FloatComplex, FloatComplex > function,
      FloatComplexMatrix B )
    {
      if( !this.IsSameSize( B.rows_, B.cols_ ) )
        throw new MismatchedSizeException(
          ExceptionMessages.MismatchedSizesMatrix,
          rows_,
          cols_,
          B.rows_,
          B.cols_ );

      FloatComplex value;
      for( int i = 0; i < rows_; i++ )
      {
        for( int j = 0; j < cols_; j++ )
        {
          value = this[ i, j ];
          this[ i, j ] = function( value, B[ i, j ] );
        }
      }
      return this;
    }
    
    //
    // Implementation of ICloneable.
    //

    /// <summary>
    /// Returns a deep copy of this matrix.
    /// </summary>
    /// <returns>The new matrix.</returns>
    public object Clone()
    {
      FloatComplexMatrix copy;
      // A matrix made with the parameterless constructor has no block, and its clone keeps that
      // state.
      if( this.dataBlock_ == null )
        copy = new FloatComplexMatrix();
      else
      {
        copy = new FloatComplexMatrix( this.rows_, this.cols_ );

        // With zero rows there is nothing to copy, but the copy still has its own empty block.
        if( rows_ > 0 )
        {
          // A compact source is one contiguous run starting at its block offset, so Array.Copy can
          // move rows*cols elements at once.
          if( this.IsCompactStride )
            Array.Copy(
              this.dataBlock_.Data, this.dataBlock_.Offset,
              copy.dataBlock_.Data, 0,
              rows_ * cols_ );
          else
            NMathKernel.Kernel.Copy2(
              this.rows_,
              this.cols_,
              this.dataBlock_,
              this.rowStride_,
              this.colStride_,
              copy.dataBlock_,
              copy.rowStride_,
              copy.colStride_ );
        }
      }

      return copy;
    }


    /// <summary>
    /// Copies the elements of this matrix into a new data block with a
    /// compact stride.
    /// </summary>
    public FloatComplexMatrix DeepenThisCopy()
    {
      if( this.dataBlock_ != null )
      {
        // A new block is allocated even when the source is compact. The point is to end sharing
        // with other views and to drop any offset.
        FloatComplexDataBlock data = new FloatComplexDataBlock( this.rows_ * this.cols_ );
        if( this.rows_ > 0 )
        {
          if( this.IsCompactStride )
            Array.Copy(
              this.dataBlock_.Data, this.dataBlock_.Offset,
              data.Data, 0,
              rows_ * cols_ );
          else
            NMathKernel.Kernel.Copy2(
              this.rows_,
              this.cols_,
              this.dataBlock_,
              this.rowStride_,
              this.colStride_,
              data,
              1,
              this.rows_ );
        }
        // The strides are switched only after the copy, because Copy2 reads through the old
        // strides.
        rowStride_ = 1;
        colStride_ = rows_;
        this.dataBlock_ = data;
      }

      return this;
    }

    /// <summary>
    /// Returns a shallow copy of this matrix.
    /// </summary>
    /// <remarks>
    /// "Shallow" here means the new matrix shares its rows, columns and
    /// values with this matrix.  Changes to shared values in either matrix
    /// will be reflected in the other.  However, the rows and columns of
    /// the matrices are independent, and so can change without affecting
    /// the other matrix.
    /// </remarks>
    /// <returns>The new matrix.</returns>
    public FloatComplexMatrix ShallowCopy()
    {
      // Only the block reference is shared. Later resizing of either matrix does not change the
      // other's dimensions or strides.
      return new FloatComplexMatrix()
      {
        rows_ = rows_,
        cols_ = cols_,
        rowStride_ = rowStride_,
        colStride_ = colStride_,
        dataBlock_ = dataBlock_
      };
    }

    // Other Methods

    public FloatComplexMatrix Clear()
    {
      // On compact storage the view is one contiguous run from the block offset, so Array.Clear
      // can zero it directly. Strided views are scaled by zero instead.
      if( this.rowStride_ == 1 && this.colStride_ == this.rows_ )
        Array.Clear(
          this.dataBlock_.Data, this.dataBlock_.Offset,
          rows_ * cols_ );
      else
        this.Scale( FloatComplex.Zero );

      return this;
    }

    /// <include file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/Matrix/MatrixClear/*'/>
    public FloatComplexMatrix Clear( int row, Slice colSlice )
    {
      // A full column slice delegates to Row, which shares memory, so this clears the row in
      // place. A row's elements form one contiguous run only when the column stride is 1.
      if( colSlice == CenterSpace.NMath.Core.Slice.All )
        Row( row ).Clear();
      else if( colSlice.Stride == 1 && colStride_ == 1 )
      {
        int begin = colSlice.Begin( cols_ );
        int length = colSlice.Length( cols_ );
        CheckSliceRanges( row, 1, 1, begin, length, colSlice.Stride );

        Array.Clear(
          dataBlock_.Data,
          dataBlock_.Offset + row * rowStride_ + begin * colStride_,
          length );
      }
      else
        this[ row, colSlice ].Scale( FloatComplex.Zero );

      return this;
    }

    /// <include file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/Matrix/MatrixClear/*'/>
    public FloatComplexMatrix Clear( Slice rowSlice, int col )
    {
      // A full row slice delegates to Col, which shares memory, so this clears the column in
      // place.
      if( rowSlice == CenterSpace.NMath.Core.Slice.All )
        Col( col ).Clear();
      else if( rowSlice.Stride == 1 && rowStride_ == 1 )
      {
        int begin = rowSlice.Begin( rows_ );
        int length = rowSlice.Length( rows_ );
        CheckSliceRanges( begin, length, rowSlice.Stride, col, 1, 1 );

        Array.Clear(
          dataBlock_.Data,
          dataBlock_.Offset + begin * rowStride_ + col * colStride_,
          length );
      }
      else
        this[ rowSlice, col ].Scale( FloatComplex.Zero );

      return this;
    }

    /// <include file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/Matrix/MatrixClear/*'/>
    public FloatComplexMatrix Clear( Slice rowSlice, Slice colSlice )
    {
      if( rowSlice == CenterSpace.NMath.Core.Slice.All && colSlice == CenterSpace.NMath.Core.Slice.All )
        this.Clear();
      // The block is one contiguous run only when it spans every row of compact storage.
      else if( rowSlice.Stride == 1 && rowStride_ == 1 && rowSlice.Length( rows_ ) == rows_
        && colSlice.Stride == 1 && colStride_ == rows_ )
      {
        int rowBegin = rowSlice.Begin( rows_ );
        int rowLength = rowSlice.Length( rows_ );
        int colBegin = colSlice.Begin( cols_ );
        int colLength = colSlice.Length( cols_ );
        CheckSliceRanges( rowBegin, rowLength, rowSlice.Stride, colBegin,
            colLength, colSlice.Stride );

        Array.Clear(
          dataBlock_.Data,
          dataBlock_.Offset + rowBegin * rowStride_ + colBegin * colStride_,
          rowLength * colLength );
      }
      else
        this[ rowSlice, colSlice ].Scale( FloatComplex.Zero );

      return this;
    }

    #region IEnumerable Members

    /// <summary>
    /// Returns an enumerator to enumerate the elements of the matrix.
    /// </summary>
    /// <includesection file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/IndexerExamples/*'/>    
    IEnumerator IEnumerable.GetEnumerator()
    {
      return new RowMajorEnumerator( this );
    }
    #endregion

    #region IEnumerable< Complex > Members

    public IEnumerator< FloatComplex > GetEnumerator()
    {
      return new RowMajorEnumerator( this );
    }

    #endregion

    public IFloatComplexEnumerator GetFloatComplexEnumerator()
    {
      return new FloatComplexEnumerator( this );
    }

    #region Indexers

    //
    // Sub-matrix extraction methods.
    //
    /// <summary>
    /// Extracts the j_th column as a vector.
    /// </summary>
    /// <remarks>
    /// Unlike many other methods which create new vectors, this method
    /// creates a vector that shares its values with the column.  Changes
    /// to shared values in either the column or the vector will be
    /// reflected in the other.
    /// </remarks>
    /// <param name="j">The column index.</param>
    /// <exception cref="System.IndexOutOfRangeException">
    /// If <paramref name="j" /> is out of range.
    /// </exception>
    /// <returns>A vector.</returns>
    public FloatComplexVector Col( int j )
    {
      if( ( j < 0 ) || ( j >= cols_ ) )
        throw new IndexOutOfRangeException(
          ExceptionMessages.IndexOutOfRangeJ + j.ToString() );

      return new FloatComplexVector(
        new FloatComplexDataBlock( this.dataBlock_, j * this.colStride_ ),
        this.rows_,
        this.rowStride_ );
    }

    /// <summary>
    /// Extracts the i_th row as a vector.
    /// </summary>
    /// <remarks>
    /// Unlike many other methods which create new vectors, this method
    /// creates a vector that shares its values with the row.  Changes
    /// to shared values in either the row or the vector will be
    /// reflected in the other.
    /// </remarks>
    /// <param name="i">The row index.</param>
    /// <exception cref="System.IndexOutOfRangeException">
    /// If <paramref name="i" /> is out of range.
    /// </exception>
    /// <returns>A vector.</returns>
    public FloatComplexVector Row( int i )
    {
      if( ( i < 0 ) || ( i >= rows_ ) )
        throw new IndexOutOfRangeException(
          ExceptionMessages.IndexOutOfRangeI + i.ToString() );

      return new FloatComplexVector(
        new FloatComplexDataBlock( this.dataBlock_, i * this.rowStride_ ),
        this.cols_,
        this.colStride_ );
    }

    /// <summary>
    /// Extracts an arbitrary vector from this matrix.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Unlike many other methods which create new vectors, this method
    /// creates a vector that shares its values with the matrix.
    /// Changes to shared values in either matrix or vector will be
    /// reflected in the other.
    /// </para>
    /// <para>
    /// The vector elements are the matrix elements starting from index <paramref name="i"/>,
    /// <paramref name="j"/> with stride <paramref name="rowStride"/>, <paramref name="colStride"/>.
    /// The first <paramref name="n"/> - 1
    /// elements are used to create the vector.
    /// </para>
    /// </remarks>
    /// <param name="i">The row index of the first element.</param>
    /// <param name="j">The column index of the first element.</param>
    /// <param name="n">The length of the vector.</param>
    /// <param name="rowStride">The row stride of the vector.</param>
    /// <param name="colStride">The column stride of the vector.</param>
    /// <exception cref="System.IndexOutOfRangeException">
    /// If the resulting vector is out of the range of the matrix.
    /// </exception>
    /// <returns>A vector.</returns>
    public FloatComplexVector Slice( int i, int j, int n, int rowStride, int colStride )
    {
      // These are the row and column of the last vector element. Both must fall inside the matrix,
      // and the checks allow negative slice strides as long as every element stays in range.
      int vLastRow = i + rowStride * ( n - 1 );
      int vLastCol = j + colStride * ( n - 1 );
      if( ( vLastCol >= cols_ ) || ( vLastRow >= rows_ ) || ( vLastCol < 0 ) || ( vLastRow < 0 ) )
        throw new IndexOutOfRangeException(
          string.Format( ExceptionMessages.IndexOutOfRangeMatrixExtractVector,
            i, n, rowStride, j, n, colStride ) );

      return new FloatComplexVector(
        new FloatComplexDataBlock( dataBlock_, i * rowStride_ + j * colStride_ ),
        n,
        rowStride_ * rowStride + colStride_ * colStride );
    }

    /// <summary>
    /// The matrix transpose.
    /// </summary>
    /// <remarks>
    /// This method returns the matrix transpose.  It does not modify this
    /// matrix.  The submatrix shares values with this matrix.  Changes
    /// to shared values in either submatrix or this matrix will be
    /// reflected in the other.
    /// </remarks>
    /// <returns>A matrix.</returns>
    public FloatComplexMatrix Transpose()
    {
      // The transpose is a view: rows and columns swap, and so do the strides, over the same
      // block. Writes through it change this matrix.
      return new FloatComplexMatrix()
      {
        dataBlock_ = dataBlock_,
        rows_ = cols_,
        cols_ = rows_,
        colStride_ = rowStride_,
        rowStride_ = colStride_
      };
    }

    public FloatComplexMatrix ConjTranspose()
    {
      // Apply allocates a new matrix, so unlike Transpose the conjugate transpose does not share
      // memory.
      return this.Transpose().Apply( NMathFunctions.FloatComplexConjFunc );
    }

    public FloatComplexVector Diagonal( int k )
    {
      int length, row, col;

      if( k >= 0 )
      {
        row = 0;
        col = k;
        // For k >= 0 the diagonal starts at (0,k) and has length min(rows, cols-k). On a 3x5
        // matrix with k=1 that is min(3,4) = 3.
        length = (rows_ < cols_ - k ? rows_ : cols_ - k);
      }
      else
      {
        row = -k;
        col = 0;
        // For k < 0 the diagonal starts at (-k,0) and has length min(cols, rows+k). On a 5x3
        // matrix with k=-1 that is min(3,4) = 3.
        length = (cols_ < rows_ + k ? cols_ : rows_ + k);
      }

      return this.Slice( row, col, length, 1, 1 );
    }

    public FloatComplexVector Diagonal()
    {
      return this.Diagonal( 0 );
    }

    /// <summary>
    /// The 1-norm, or column sum norm.
    /// </summary>
    /// <remarks>
    /// This norm is defined as
    /// <code>
    /// for i in 1..rows
    ///   for j in 1..cols
    ///   sum_{ij} = |a_{ij}|
    /// norm = max( sum_{ij})
    /// </code>
    /// </remarks>
    public float OneNorm()
    {
      float norm = 0.0f;

      for( int i = 0; i < cols_; i++ )
      {
        // Each column sum of moduli is computed on a shared column view, so no data is copied. The
        // norm is the largest such sum.
        float sum = NMathFunctions.AbsSum( this.Col( i ) );
        norm = (sum > norm ? sum : norm);
      }

      return norm;
    }

    /// <summary>
    /// The Frobenius Matrix norm.
    /// </summary>
    /// <remarks>
    /// This is the square root of the sum of the squared elements.
    /// </remarks>
    public float FrobeniusNorm()
    {
      // The kernel is used only when the data is compact and starts at array index 0, with the row
      // count as the leading dimension.
      if( this.IsCompactStride && dataBlock_.Offset == 0 )
        return NMathKernel.Kernel.FrobNorm(
          rows_,
          cols_,
          rows_,
          dataBlock_ );

      // The sum of squares is accumulated in double to limit rounding across many float terms
      // before the square root.
      double norm = 0.0;
      float im, re;
      for( int i = 0; i < this.rows_; i++ )
      {
        for( int j = 0; j < this.cols_; j++ )
        {
          FloatComplex a = this[ i, j ];
          im = a.Imag;
          re = a.Real;
          norm += re * re + im * im;
        }
      }

      return (float) Math.Sqrt( norm );
    }

    /// <summary>
    /// The infinity or row sum norm.
    /// </summary>
    /// <remarks>
    /// This norm is defined as
    /// <code>
    /// for i in 1..rows
    ///   for j in 1..cols
    ///   sum_{ij} = |a_{ij}|
    /// norm = max( sum_{ij})
    /// </code>
    /// </remarks>
    public float InfinityNorm()
    {
      float norm = 0.0f;

      for( int i = 0; i < this.rows_; i++ )
      {
        // This is the same as OneNorm but over rows. An empty matrix gives 0.
        float sum = NMathFunctions.AbsSum( this.Row( i ) );
        norm = (sum > norm ? sum : norm);
      }

      return norm;
    }

    /// <include file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/Matrix/MatrixIncrement/*'/>
    public FloatComplexMatrix Increment( FloatComplex s )
    {
      for( int i = 0; i < Rows; i++ )
      {
        for( int j = 0; j < Cols; j++ )
          this[ i, j ] += s;
      }

      return this;
    }

    public FloatComplexMatrix Scale( FloatComplex s )
    {
      // The compact path uses the in-place kernel. Any other layout goes through the strided
      // kernel so that views write back into the shared block.
      if( this.IsCompactStride )
        NMathKernel.BlasLikeKernel.InPlaceTranspositionAndScaling(
          s, this, ConjugateTransposeOption.None );
      else
        NMathKernel.Kernel.Scale(
          this.rows_,
          this.cols_,
          s,
          this.dataBlock_,
          this.rowStride_,
          this.colStride_ );
      return this;
    }

    /// <summary>
    /// Adjusts the number of rows and columns to new settings.
    /// </summary>
    /// <remarks>
    /// Extra elements are filled with zeros.
    /// </remarks>
    /// <param name="rows">The new number of rows.</param>
    /// <param name="cols">The new number of columns.</param>
    /// <returns>This matrix, for convenience.</returns>
    public FloatComplexMatrix ResizeAndClear( int rows, int cols )
    {
      // The old block is dropped without copying. Other views keep the old data, and this matrix
      // gets a fresh block.
      rows_ = rows;
      cols_ = cols;
      rowStride_ = 1;
      colStride_ = rows_;
      dataBlock_ = new FloatComplexDataBlock( rows_ * cols_ );
      return this;
    }

    /// <summary>
    /// Adjusts the number of rows and columns to new settings.
    /// </summary>
    /// <remarks>
    /// <para>
    /// In its current incarnation, this method can only preserve the matrix
    /// elements for certain valid settings of the row stride and column stride.
    /// </para>
    /// </remarks>
    /// <param name="rows">The new number of rows.</param>
    /// <param name="cols">The new number of columns.</param>
    /// <returns>This matrix, for convenience.</returns>
    public FloatComplexMatrix Resize( int rows, int cols )
    {
      // Don't resize if no resizing is necessary.
      if( rows == rows_ && cols == cols_ )
        return this;

      // Swapped dimensions: swap the strides as well.

      if( rows == cols_ && cols == rows_ )
      {
        // Swapping the dimensions together with the strides turns this matrix into its transpose
        // view over the same block. No values are moved.
        int tmp = rows_;
        rows_ = cols_;
        cols_ = tmp;
        tmp = rowStride_;
        rowStride_ = colStride_;
        colStride_ = tmp;
      }

      else if( rows * cols == rows_ * cols_ )
      {

        // The reshape cases only rewrite strides and offsets, so the matrix keeps sharing its
        // block with any other views of it. Only the last fallback and the size-changing branch
        // allocate new storage.
        if( rowStride_ == 1 && colStride_ == rows_ )
        {
          // No need to re-layout values at all.
          colStride_ = rows;
        }

        else if( rowStride_ == 1 && colStride_ == -rows_ )
        {
          colStride_ = -rows;
          // Reshaping with the row stride at 1 and the column stride at minus the old row count
          // keeps the same elements. The block start moves by the difference in row counts (old
          // rows minus new rows) so that element (0,0) lines up with the new negative column
          // stride.
          dataBlock_ = new FloatComplexDataBlock( dataBlock_, rows_ - rows );
        }

        else if( rowStride_ == -1 && colStride_ == rows_ )
        {
          colStride_ = rows;
          // This is the mirror of the case above for a row stride of -1. The block start moves the
          // other way by the same difference in row counts.
          dataBlock_ = new FloatComplexDataBlock( dataBlock_, -(rows_ - rows) );
        }

        else if( rowStride_ == -1 && colStride_ == -rows_ )
        {
          colStride_ = -rows;
        }

        else if( colStride_ == 1 && rowStride_ == cols_ )
        {
          // No need to re-layout values at all.
          rowStride_ = cols;
        }

        else if( colStride_ == 1 && rowStride_ == -cols_ )
        {
          rowStride_ = -cols;
          // In the row-major layout with a negative row stride, the block start moves by the
          // difference in column counts (old cols minus new cols).
          dataBlock_ = new FloatComplexDataBlock( dataBlock_, cols_ - cols );
        }

        else if( colStride_ == -1 && rowStride_ == cols_ )
        {
          rowStride_ = cols;
          // Mirror of the case above for a column stride of -1. The offset shift changes sign.
          dataBlock_ = new FloatComplexDataBlock( dataBlock_, -(cols_ - cols) );
        }

        else if( colStride_ == -1 && rowStride_ == -cols_ )
        {
          rowStride_ = -cols;
        }

        // All other strides: make a compact copy first.
        else
        {
          // DeepenThisCopy already leaves a compact layout for the old shape. The strides are then
          // reset so that the column stride follows the new row count.
          DeepenThisCopy();

          rowStride_ = 1;
          colStride_ = rows;
        }

      }

      // Different number of elements: copy the overlapping part into new storage.

      else
      {
        FloatComplexDataBlock data = new FloatComplexDataBlock( rows * cols );

        // Only the overlapping top-left block of k rows by l columns is copied. Going from 3x4 to
        // 2x5, for example, copies a 2x4 block.
        int k = ( rows < rows_ ? rows : rows_ );
        int l = ( cols < cols_ ? cols : cols_ );

        // A zero-sized overlap skips the copy, so resizing to or from an empty matrix only
        // allocates.
        if( l > 0 && k > 0 )
          NMathKernel.Kernel.Copy2(
            k,
            l,
            this.dataBlock_,
            this.rowStride_,
            this.colStride_,
            data,
            1,
            rows );

        dataBlock_ = data;
        rowStride_ = 1;
        colStride_ = rows;
      }

      // The new dimensions are assigned last because every branch above still reads the old rows_
      // and cols_.
      rows_ = rows;
      cols_ = cols;

      return this;
    }

    /// <summary>
    /// Assigns all elements of the matrix to the given value.
    /// </summary>
    /// <param name="f">The value to assign to the elements of the matrix.</param>
    /// <returns>This matrix, for method chaining convenience.</returns>
    public FloatComplexMatrix Set( FloatComplex f )
    {
      // Zero is routed to Clear, which can use Array.Clear on compact storage.
      if( f == FloatComplex.Zero )
        this.Clear();
      else if( this.dataBlock_.Offset == 0
        && this.rowStride_ == 1
        && this.colStride_ == this.rows_ )
      {
        // The fast path applies only when the view starts at array index 0 and is column-major
        // compact. It then fills the first rows*cols entries of the raw array in one pass.
        FloatComplex[] data = dataBlock_.Data;
        for( int i = 0; i < (this.rows_ * this.cols_); i++ )
          data[ i ] = f;
      }
      else
      {
        // The general path walks the raw array from the view's offset using the strides, so it
        // also works for transposed and sliced views.
        int k = this.dataBlock_.Offset;
        for( int i = 0; i < this.rows_; i++ )
        {
          for( int j = 0; j < this.cols_; j++ )
          {
            this.dataBlock_.Data[ k ] = f;
            k += this.colStride_;
          }
          // After a row is written, k has moved cols*colStride past the row start. This line steps
          // back to the row start and then one row stride forward. For a 2x3 matrix with row
          // stride 3 and column stride 1, k goes 0,1,2 and then back to 3.
          k += -this.cols_ * this.colStride_ + this.rowStride_;
        }
      }
      return this;
    }

    /// <summary>
    /// Assigns the submatrix, represented by the row and column slices, to the
    /// specified value.
    /// </summary>
    /// <param name="rowSlice">The row slice.</param>
    /// <param name="colSlice">The column slice.</param>
    /// <param name="f">The value to assign to the submatrix.</param>
    /// <returns>This matrix, for method chaining convenience.</returns>
    public FloatComplexMatrix Set( Slice rowSlice, Slice colSlice, FloatComplex f )
    {
      if( f == FloatComplex.Zero )
        this.Clear( rowSlice, colSlice );
      else if( rowSlice == CenterSpace.NMath.Core.Slice.All && colSlice == CenterSpace.NMath.Core.Slice.All )
        this.Set( f );
      else
      {
        int rowBegin = rowSlice.Begin( rows_ );
        int rowLength = rowSlice.Length( rows_ );
        int rowStride = rowSlice.Stride;
        int colBegin = colSlice.Begin( cols_ );
        int colLength = colSlice.Length( cols_ );
        int colStride = colSlice.Stride;
        CheckSliceRanges( rowBegin, rowLength, rowStride, colBegin, colLength, colStride );

        int zfRowStride = rowStride * this.rowStride_;
        int zfColStride = colStride * this.colStride_;

        // zfInd is an absolute index into the raw array, so the block offset is added here. The
        // loop writes through Data directly, not through the indexer.
        int zfInd = this.dataBlock_.Offset
          + rowBegin * this.rowStride_
          + colBegin * this.colStride_;

        for( int i = 0; i < rowLength; i++ )
        {
          for( int j = 0; j < colLength; j++ )
          {
            this.dataBlock_.Data[ zfInd ] = f;
            zfInd += zfColStride;
          }
          // This rewinds by colLength slice steps and then advances one slice row. It is the same
          // walk as the whole-matrix Set, scaled by the slice strides.
          zfInd += -colLength * zfColStride + zfRowStride;
        }
      }

      return this;
    }

    public FloatComplexMatrix Set( Slice rowSlice, int col, FloatComplex f )
    {
      if( f == FloatComplex.Zero )
        this.Clear( rowSlice, col );
      else if( rowSlice == CenterSpace.NMath.Core.Slice.All )
        this.Col( col ).Set( f );
      else
      {
        int rowBegin = rowSlice.Begin( rows_ );
        int rowLength = rowSlice.Length( rows_ );
        int rowStride = rowSlice.Stride;
        CheckRowSliceRanges( rowBegin, rowLength, rowStride, col );

        int zfRowStride = rowStride * this.rowStride_;
        // This is an absolute array index that includes the block offset, because the loop writes
        // Data directly.
        int zfInd = this.dataBlock_.Offset
          + rowBegin * this.rowStride_
          + col * this.colStride_;
        for( int i = 0; i < rowLength; i++ )
        {
          this.dataBlock_.Data[ zfInd ] = f;
          zfInd += zfRowStride;
        }
      }

      return this;
    }

    public FloatComplexMatrix Set( int row, Slice colSlice, FloatComplex f )
    {
      if( f == FloatComplex.Zero )
        this.Clear( row, colSlice );
      else if( colSlice == CenterSpace.NMath.Core.Slice.All )
        this.Row( row ).Set( f );
      else
      {
        int colBegin = colSlice.Begin( cols_ );
        int colLength = colSlice.Length( cols_ );
        int colStride = colSlice.Stride;
        CheckColSliceRanges( row, colBegin, colLength, colStride );

        // This is an absolute array index that includes the block offset, because the loop writes
        // Data directly.
        int vInd = this.dataBlock_.Offset
          + row * this.rowStride_
          + colBegin * this.colStride_;
        int zfColStride = colStride * this.colStride_;
        for( int i = 0; i < colLength; i++ )
        {
          this.dataBlock_.Data[ vInd ] = f;
          vInd += zfColStride;
        }
      }

      return this;
    }

    /// <summary>
    /// The indexing operator.
    /// </summary>
    /// <includesection file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/IndexerExamples/*'/>    
    /// <param name="row">The row index.</param>
    /// <param name="col">The column index.</param>
    /// <returns>The (i, j)-th element of the matrix.</returns>
    /// <exception cref="System.IndexOutOfRangeException">
    /// If <paramref name="row" /> or <paramref name="col" /> are out of range.
    /// </exception>
    public FloatComplex this[ int row, int col ]
    {
      get
      {
        if( ( row >= this.rows_ ) || ( col >= this.cols_ ) || ( row < 0 ) || ( col < 0 ) )
          throw new IndexOutOfRangeException(
            string.Format( ExceptionMessages.IndexOutOfRangeIJ, row, col ) );
        return dataBlock_[ row * this.rowStride_ + col * this.colStride_ ];
      }
      set
      {
        // This setter checks only the upper bounds.
        if( ( row >= this.rows_ ) || ( col >= this.cols_ ) )
          throw new IndexOutOfRangeException(
            string.Format( ExceptionMessages.IndexOutOfRangeIJ, row, col ) );
        dataBlock_[ row * this.rowStride_ + col * this.colStride_ ] = value;
      }
    }

    /// <summary>
    /// Provides an indexer and setter for single columns of the matrix.
    /// </summary>
    /// <includesection file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/Indexer_Slice/*'/>
    /// <param name="rowSlice">The row slice.</param>
    /// <param name="col">The column index.</param>
    /// <returns>The resulting vector.</returns>
    /// <exception cref="System.IndexOutOfRangeException">
    /// Thrown if any value of the sub column indices or <paramref name="col" />
    /// is out of range.
    /// </exception>
    public FloatComplexVector this[ Slice rowSlice, int col ]
    {
      get
      {
        int rowBegin = rowSlice.Begin( rows_ );
        int rowLength = rowSlice.Length( rows_ );
        int rowStride = rowSlice.Stride;
        CheckRowSliceRanges( rowBegin, rowLength, rowStride, col );
        return new FloatComplexVector(
          new FloatComplexDataBlock(
            this.dataBlock_,
            this.colStride_ * col + rowBegin * this.rowStride_ ),
          rowLength,
          rowStride * this.rowStride_ );
      }
      set
      {
        int rowBegin = rowSlice.Begin( rows_ );
        int rowLength = rowSlice.Length( rows_ );
        int rowStride = rowSlice.Stride;
        CheckRowSliceRanges( rowBegin, rowLength, rowStride, col );

        // The source vector is read from its own block at its own stride. It must hold at least
        // rowLength elements.
        NMathKernel.Kernel.copy(
          rowLength,
          value.DataBlock,
          0,
          value.Stride,
          this.dataBlock_,
          rowBegin * this.rowStride_ + col * this.colStride_,
          rowStride * this.rowStride_ );
      }
    }

    /// <summary>
    /// Provides an indexer and setter for submatrices of the matrix.
    /// </summary>
    /// <includesection file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/Indexer_Slice/*'/>
    /// <includesection file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/IndexerSubMatrixExample/*'/>
    /// <param name="rowSlice">The row slice.</param>
    /// <param name="colSlice">The column slice.</param>
    /// <returns>The resulting submatrix.</returns>
    /// <exception cref="System.IndexOutOfRangeException">
    /// Thrown if any value of the sub matrix indices
    /// is out of range.
    /// </exception>
    public FloatComplexMatrix this[ Slice rowSlice, Slice colSlice ]
    {
      get
      {
        int rowBegin = rowSlice.Begin( rows_ );
        int rowLength = rowSlice.Length( rows_ );
        int rowStride = rowSlice.Stride;
        int colBegin = colSlice.Begin( cols_ );
        int colLength = colSlice.Length( cols_ );
        int colStride = colSlice.Stride;
        CheckSliceRanges(
          rowBegin, rowLength, rowStride, colBegin, colLength, colStride );

        return new FloatComplexMatrix()
        {
          dataBlock_ = new FloatComplexDataBlock( dataBlock_, colStride_ * colBegin + rowStride_ * rowBegin ),
          cols_ = colLength,
          rows_ = rowLength,
          rowStride_ = rowStride_ * rowStride,
          colStride_ = colStride_ * colStride
        };
      }
      set
      {
        int rowBegin = rowSlice.Begin( rows_ );
        int rowLength = rowSlice.Length( rows_ );
        int rowStride = rowSlice.Stride;
        int colBegin = colSlice.Begin( cols_ );
        int colLength = colSlice.Length( cols_ );
        int colStride = colSlice.Stride;
        CheckSliceRanges(
          rowBegin, rowLength, rowStride, colBegin, colLength, colStride );

        // The value matrix must cover rowLength by colLength elements. Its elements are copied
        // into the slice positions of this matrix through both sets of strides.
        NMathKernel.Kernel.Copy2( rowLength, colLength,
          value.dataBlock_, 0, 0, value.rowStride_, value.colStride_,
          this.dataBlock_, rowBegin * this.rowStride_, colBegin * this.colStride_,
          rowStride * this.rowStride_, colStride * this.colStride_ );
      }
    }

    /// <summary>
    /// Provides an indexer and setter for single rows of the matrix.
    /// </summary>
    /// <includesection file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/Indexer_Slice/*'/>
    /// <param name="row">The row index.</param>
    /// <param name="colSlice">The column slice.</param>
    /// <returns>The resulting vector.</returns>
    /// <exception cref="System.IndexOutOfRangeException">
    /// Thrown if any value of the sub row indices or <paramref name="row" />
    /// is out of range.
    /// </exception>
    public FloatComplexVector this[ int row, Slice colSlice ]
    {
      get
      {
        int colBegin = colSlice.Begin( cols_ );
        int colLength = colSlice.Length( cols_ );
        int colStride = colSlice.Stride;
        CheckColSliceRanges( row, colBegin, colLength, colStride );
        return new FloatComplexVector(
          new FloatComplexDataBlock(
            dataBlock_,
            this.rowStride_ * row + colBegin * this.colStride_ ),
          colLength,
          colStride * this.colStride_ );
      }
      set
      {
        int colBegin = colSlice.Begin( cols_ );
        int colLength = colSlice.Length( cols_ );
        int colStride = colSlice.Stride;
        CheckColSliceRanges( row, colBegin, colLength, colStride );
        NMathKernel.Kernel.copy(
          colLength,
          value.DataBlock,
          0,
          value.Stride,
          dataBlock_,
          row * this.rowStride_ + colBegin * this.colStride_,
          this.colStride_ * colStride );
      }
    }
    #endregion

    public void Write( TextWriter writer ) {
      Write( writer, null );
    }

    public void Write( TextWriter writer, string formatString ) {
      writer.Write( rows_ );
      writer.Write( "x" );
      writer.Write( cols_ );
      writer.Write( " [" );
      for( int i = 0; i < rows_; i++ ) {
        for( int j = 0; j < cols_; j++ ) {
          writer.Write(
            dataBlock_[ i * rowStride_ + j * colStride_].ToString( formatString ) );
          writer.Write( ' ' );
          // The output has the same layout as ToString, so the reader-based Initialize can read it
          // back.
          if( j == cols_ - 1 && i < rows_ - 1 ) {
            writer.Write( ' ' );
          }
        }
      }

      writer.Write( ']' );
    }

    private void Initialize( TextReader reader ) {
      Initialize( reader, NumberStyles.None, false );
    }

    private void Initialize( TextReader reader, NumberStyles styles ) {
      Initialize( reader, styles, true );
    }

    private void Initialize( TextReader reader, NumberStyles styles, bool useStyles ) {
      int ch = reader.Read( );

      // Skip all leading white space.
      while( ch > -1 && Char.IsWhiteSpace( (char)ch ) ) {
        ch = reader.Read( );
      }

      // Read the number of rows.
      StringBuilder str = new StringBuilder( );
      // The first non-blank character is taken unconditionally and the loop collects the remaining
      // digits. This handles a row count of one or more digits.
      str.Append( (char)ch );
      ch = reader.Read( );

      while( Char.IsDigit( (char)ch ) ) {
        str.Append( (char)ch );
        ch = reader.Read( );
      }

      // The character that ended the digit run is kept so that ParseDimensions sees the separator.
      str.Append( (char)ch );

      // Read the "x" between the dimensions
      ch = reader.Read( );

      // Everything up to the first digit of the column count is treated as the separator,
      // including surrounding blanks.
      while( !Char.IsDigit( (char)ch ) ) {
        str.Append( (char)ch );
        ch = reader.Read( );
      }

      str.Append( (char)ch );

      // Read the number of columns.
      ch = reader.Read( );

      while( Char.IsDigit( (char)ch ) ) {
        str.Append( (char)ch );
        ch = reader.Read( );
      }

      // ParseDimensions sets rows_ and cols_ from the text collected so far. Its returned index is
      // not needed here because the reader is already positioned.
      int elementStart = ParseDimensions( str.ToString( ) );

      rowStride_ = 1;
      colStride_ = rows_;

      dataBlock_ = new FloatComplexDataBlock( rows_ * cols_ );

      // Reposition reader and read first character of first matrix element
      ch = reader.Read( );

      for( int i = 0; i < rows_; i++ ) {
        for( int j = 0; j < cols_; j++ ) {
          // Skip all leading white space
          // We consider '[' to be a delimited.
          str = new StringBuilder( );
          // '[' is skipped like white space, so the first element can follow the bracket directly.
          while( ch > -1 && ( Char.IsWhiteSpace( (char)ch ) || ch == '[' ) ) {
            ch = reader.Read( );
          }

          // Append characters to buffer until we get white space or ']'.
          while( !Char.IsWhiteSpace( (char)ch ) && ch != ']' ) {
            str.Append( (char)ch );
            ch = reader.Read( );
          }

          if( useStyles ) {
            // Parse a complex
            this[ i, j ] = FloatComplex.Parse( str.ToString( ), styles );
          } else {
            // Parse a complex
            this[ i, j ] = FloatComplex.Parse( str.ToString( ) );
          }
        }
      }

      // This statement is purely to consume the last character so a subsequent
      // call of Initialize on this reader will work correctly.
      ch = reader.Read( );
    }

    /// <summary>
    /// The overloads without styles pass useStyles=false, so the plain Parse is used instead of
    /// NumberStyles.None.
    /// </summary>
    private void Initialize( string s ) {
      Initialize( s, NumberStyles.None, false );
    }

    private void Initialize( string s, NumberStyles styles ) {
      Initialize( s, styles, true );
    }

    private void Initialize(
      string s,
      NumberStyles styles,
      bool useStyles ) {
      // Parse the rows and columns
      int elementStart = ParseDimensions( s );

      // If either rows_ == 0 or cols_ == 0, then we're done.
      if( rows_ == 0 || cols_ == 0 ) {
        return;
      }

      rowStride_ = 1;
      colStride_ = rows_;

      // Parse element values.
      string substr = s.Substring( elementStart ).Trim( );

      // Trim a trailing ']' if it exists
      int closingBracket = substr.IndexOf( ']' );
      // Only the text before the first ']' is parsed, so anything after the closing bracket is
      // ignored.
      if( closingBracket >= 0 ) {
        substr = substr.Substring( 0, closingBracket );
      }

      // When parenthesized values are present, the split is on ')' so that the spaces inside one
      // value do not break it apart. The remaining '(' stays with each piece for
      // FloatComplex.Parse.
      if( substr.Contains( ")" ) ) {
        Initialize( substr.Split( new char[ ] {')', '['}), styles, useStyles );
      } else {
        Initialize( substr.Split( new char[ ] {' ', '['}), styles, useStyles );
      }
    }

    private void Initialize(
      string[ ] elementStrings,
      NumberStyles styles,
      bool useStyles ) {
      string eltStr = null;
      dataBlock_ = new FloatComplexDataBlock( rows_ * cols_ );

      int col = 0;
      int row = 0;
      for( int i = 0; i < elementStrings.Length; i++ ) {
        eltStr = elementStrings[ i ].Trim( );

        // Skip empty strings
        if( eltStr.Length == 0 ) {
          continue;
        }

        FloatComplex elt;

        // Parse the string to create a complex value.
        if( useStyles ) {
          elt = FloatComplex.Parse( eltStr, styles );
        } else {
          elt = FloatComplex.Parse( eltStr );
        }

        // Advance columns and rows.
        if( col >= cols_ ) {
          col = 0;
          row++;
        }

        // Input elements are consumed in row-major order, but storage is column-major. For a 2x2
        // matrix the inputs a b c d land at indices 0, 2, 1, 3.
        dataBlock_[ row + rows_ * col++ ] = elt;
      }
    }

    private bool IsSameSize( int rows, int cols )
    {
      return rows == rows_ && cols == cols_;
    }

    private void CheckRowSliceRanges( int rowBegin, int rowLength, int rowStride, int col )
    {
      // rowEnd is the index of the last selected row. Negative slice steps are checked by this
      // same end index.
      int rowEnd = rowBegin + rowStride * ( rowLength - 1 );
      if( rowBegin >= rows_ || rowEnd >= rows_ || col >= cols_ || col < 0 )
        throw new IndexOutOfRangeException(
          string.Format( ExceptionMessages.IndexOutOfRangeMatrixSliceVector,
            rowBegin, rowLength, rowStride, col ) );
    }

    private void CheckColSliceRanges( int row, int colBegin, int colLength, int colStride )
    {
      int colEnd = colBegin + colStride * ( colLength - 1 );
      if( colBegin >= cols_ || colEnd >= cols_ || row >= rows_ || row < 0 )
        throw new IndexOutOfRangeException(
          string.Format( ExceptionMessages.IndexOutOfRangeMatrixSliceVector,
            row, colBegin, colLength, colStride ) );
    }

    private void CheckSliceRanges( int rowBegin, int rowLength, int rowStride,
      int colBegin, int colLength, int colStride )
    {
      int rowEnd = rowBegin + rowStride * ( rowLength - 1 );
      int colEnd = colBegin + colStride * ( colLength - 1 );
      // The start and end of each range are checked against the upper bounds only.
      if( colBegin >= cols_ || rowBegin >= rows_ || rowEnd >= rows_ || colEnd >= cols_ )
        throw new IndexOutOfRangeException(
          string.Format( ExceptionMessages.IndexOutOfRangeMatrixSlice,
            rowBegin, rowLength, rowStride, colBegin, colLength, colStride ) );
    }

    /// <summary>
    /// Parses a string of form "RxC" returning new rows_ and cols_ and
    /// and index into the passed string after 'R' and 'C' are
    /// read.
    /// </summary>
    /// <param name="s">The string to parse.</param>
    /// <returns>Index of the start of element data.</returns>
    private int ParseDimensions( string s ) {
      int start, end, length;
      string substr;

      // Skip leading white space.
      start = 0;

      // White space is skipped before the first digit. A string made only of blanks reads past its
      // end here.
      while( Char.IsWhiteSpace( s, start ) ) {
        start++;
      }

      // Check for premature end of string.
      if( !Char.IsDigit( s, start ) || start >= s.Length ) {
        // When no row count is found, rows_ and cols_ are left as they were and parsing continues
        // from this index.
        return start;
      }

      // Read the number of rows.
      end = start;

      while( Char.IsDigit( s, end ) ) {
        end++;
      }

      length = end - start;
      substr = s.Substring( start, length );
      rows_ = Int32.Parse( substr );

      // Skip white space before 'x'.
      start = end;

      while( Char.IsWhiteSpace( s, start ) ) {
        start++;
      }

      // Skip the separator.
      if( !Char.IsDigit( s, start ) ) {
        // Check for premature end of string.
        if( start >= s.Length ) {
          return start;
        }

        start++;
      }

      // Skip white space after 'x'.
      while( Char.IsWhiteSpace( s, start ) ) {
        start++;
      }

      // Check for premature end of string.
      if( !Char.IsDigit( s, start ) || start >= s.Length ) {
        return start;
      }

      // Read the number of columns.
      end = start;

      while( end < s.Length && Char.IsDigit( s, end ) ) {
        end++;
      }

      length = end - start;
      substr = s.Substring( start, length );
      cols_ = Int32.Parse( substr );

      // The return value is the index just past the column digits, where element text begins.
      return end;
    }

    /// <summary>
    /// Returns a <see cref="System.Data.DataTable"/> of the real part of this
    /// <see cref="CenterSpace.NMath.Core.FloatComplexMatrix"/> 
    /// </summary>
    /// <returns>A <see cref="System.Data.DataTable"/>.</returns>
    public DataTable ToRealDataTable( ) {
      return NMathFunctions.Real( this ).ToDataTable( );
    }

    /// <summary>
    /// Returns a <see cref="System.Data.DataTable"/> of the real part of this
    /// <see cref="CenterSpace.NMath.Core.FloatComplexMatrix"/> 
    /// with the given name.
    /// </summary>
    /// <param name="name">New name for the DataTable to be returned.</param>
    /// <returns>A <see cref="System.Data.DataTable"/>.</returns>
    public DataTable ToRealDataTable( string name ) {
      return NMathFunctions.Real( this ).ToDataTable( name );
    }

    /// <summary>
    /// Returns a <see cref="System.Data.DataTable"/> of the imaginary part of
    /// this <see cref="CenterSpace.NMath.Core.FloatComplexMatrix"/> 
    /// </summary>
    /// <returns>A <see cref="System.Data.DataTable"/>.</returns>
    public DataTable ToImagDataTable( ) {
      return NMathFunctions.Imag( this ).ToDataTable( );
    }

    /// <summary>
    /// Returns a <see cref="System.Data.DataTable"/> of the imaginary part of
    /// this <see cref="CenterSpace.NMath.Core.FloatComplexMatrix"/> 
    /// with the given name.
    /// </summary>
    /// <param name="name">New name for the DataTable to be returned.</param>
    /// <returns>A <see cref="System.Data.DataTable"/>.</returns>
    public DataTable ToImagDataTable( string name ) {
      return NMathFunctions.Imag( this ).ToDataTable( name );
    }

    /// <summary>
    /// Returns a 2D array of this matrix's elements.
    /// </summary>
    /// <returns>An array of arrays.</returns>
    public FloatComplex[, ] ToArray( ) {
      // The array is filled through the indexer, so the result is independent of the strides and
      // of any sharing.
      var result = new FloatComplex[ rows_, cols_ ];
      for( int i = 0; i < rows_; i++ ) {
        for( int j = 0; j < cols_; j++ ) {
          result[ i, j ] = this[ i, j ];
        }
      }

      return result;
    }

    // Used during serialization of the matrix.
    [OnSerializing]
    internal void PrepareForSerialization( StreamingContext context ) {
      EnsureCompactStride( );
    }

    internal void EnsureCompactStride( ) {
      // A copy is made whenever the offset is nonzero or either stride is not 1. This leaves a
      // fresh column-major block before the elements are written out.
      if( ColStride != 1 || RowStride != 1 || DataBlock.Offset != 0 ) {
        DeepenThisCopy( );
      }
    }

    public XmlSchema GetSchema( ) {
      return null;
    }

    public void ReadXml( XmlReader reader ) {
      bool moved = reader.MoveToElement( );

      // The attributes are read by position: the first one as rows and the next one as columns.
      // This matches the order WriteXml emits.
      moved = reader.MoveToFirstAttribute( );
      bool readValue = reader.ReadAttributeValue( );
      rows_ = reader.ReadContentAsInt( );
      reader.MoveToNextAttribute( );
      readValue = reader.ReadAttributeValue( );
      cols_ = reader.ReadContentAsInt( );

      rowStride_ = 1;
      colStride_ = rows_;

      dataBlock_ = new FloatComplexDataBlock( rows_ * cols_ );

      // Reposition reader and read first character of first matrix element.
      if( reader.Read( ) ) {
        if( reader.Name.Equals( XmlDataElement ) ) {
          moved = reader.Read( );

          // The Datum values fill the block sequentially, which is column-major. This matches the
          // column-outer loop in WriteXml.
          for( int i = 0; i < dataBlock_.Length; ++i ) {
            var value = new FloatComplex( reader.ReadElementContentAsString( ) );
            dataBlock_[ i ] = value;
          }
        }
      }

      // These two reads step past the Data end tag and the matrix end tag, leaving the reader
      // after this element.
      bool read = reader.Read( ); // Matrix element end tag.
      read = reader.Read( ); // Matrix end tag.
    }

    public void WriteXml( XmlWriter writer ) {
      // Compacting first also changes this matrix's own storage. After a write it no longer shares
      // a block with other views.
      EnsureCompactStride( );

      writer.WriteStartAttribute( XmlRowsAttribute );
      writer.WriteValue( rows_ );
      writer.WriteEndAttribute( );
      writer.WriteStartAttribute( XmlColumnsAttribute );
      writer.WriteValue( cols_ );
      writer.WriteEndAttribute( );
      writer.WriteStartElement( XmlDataElement );

      // The columns form the outer loop, so elements are written in column-major order, the order
      // ReadXml stores them.
      for( int j = 0; j < cols_; ++j ) {
        for( int i = 0; i < rows_; ++i ) {
          writer.WriteStartElement( XmlDatumElement );
          writer.WriteValue( this[ i, j ].ToString( ) );
          writer.WriteEndElement( );
        }
      }

      writer.WriteEndElement( );
    }

    /// <include file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/VectorParse/*'/>
    public static FloatComplexMatrix Parse( string s ) {
      return new FloatComplexMatrix( s );
    }

    /// <include file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/VectorParseFormats/*'/>
    public static FloatComplexMatrix Parse( string s, NumberStyles styles ) {
      return new FloatComplexMatrix( s, styles );
    }

    /// <include file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/VectorParseTextReader/*'/>
    public static FloatComplexMatrix Parse( TextReader reader ) {
      return new FloatComplexMatrix( reader );
    }

    /// <include file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/VectorParseTextReaderFormats/*'/>
    public static FloatComplexMatrix Parse( TextReader reader, NumberStyles styles ) {
      return new FloatComplexMatrix( reader, styles );
    }

    //
    // Math functions
    //

    /// <include file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/MatrixNegate/*'/>
    public static FloatComplexMatrix Negate( FloatComplexMatrix A ) {
      return -A;
    }

    /// <include file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/MatrixAddMatrix/*'/>
    public static void Add( FloatComplexMatrix A, FloatComplexMatrix B, FloatComplexMatrix C ) {
      if( !A.IsSameSize( B.rows_, B.cols_ ) ) {
        throw new MismatchedSizeException(
          ExceptionMessages.MismatchedSizesMatrix,
          A.rows_,
          A.cols_,
          B.rows_,
          B.cols_ );
      }

      if( !A.IsSameSize( C.rows_, C.cols_ ) ) {
        throw new MismatchedSizeException(
          ExceptionMessages.MismatchedSizesMatrix,
          A.rows_,
          A.cols_,
          C.rows_,
          C.cols_ );
      }

      // The transposition-and-scaling kernel with both scales 1 is used only when all three
      // matrices are compact. The strided kernel handles every other layout.
      if( A.IsCompactStride && B.IsCompactStride && C.IsCompactStride ) {
        var scale1 = new FloatComplex( 1.0 );
        var scale2 = new FloatComplex( 1.0 );

        NMathKernel.BlasLikeKernel.SumOutOfPlaceTranspositionAndScaling(
          scale1, A,
          scale2, B, C,
          ConjugateTransposeOption.None, ConjugateTransposeOption.None );
      } else {
        NMathKernel.Kernel.Add(
          A.rows_, A.cols_,
          A.dataBlock_, A.rowStride_, A.colStride_,
          B.dataBlock_, B.rowStride_, B.colStride_,
          C.dataBlock_, C.rowStride_, C.colStride_ );
      }
    }

    /// <include file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/MatrixAddMatrix/*'/>
    public static FloatComplexMatrix Add( FloatComplexMatrix A, FloatComplexMatrix B ) {
      return A + B;
    }

    /// <include file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/MatrixAddScalar/*'/>
    public static FloatComplexMatrix Add( FloatComplexMatrix A, FloatComplex s ) {
      return A + s;
    }

    /// <include file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/MatrixAddScalar/*'/>
    public static void Add( FloatComplexMatrix A, FloatComplex s, FloatComplexMatrix B ) {
      if( !A.IsSameSize( B.rows_, B.cols_ ) ) {
        throw new MismatchedSizeException(
          ExceptionMessages.MismatchedSizesMatrix,
          A.rows_,
          A.cols_,
          B.rows_,
          B.cols_ );
      }

      // B is filled with s first, and then A is added into B elementwise, giving B = A + s.
      B.Set( s );
      NMathKernel.Kernel.Add(
        A.rows_, A.cols_,
        A.dataBlock_, A.rowStride_, A.colStride_,
        B.dataBlock_, B.rowStride_, B.colStride_ );
    }

    /// <include file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/MatrixAddScalar/*'/>
    public static FloatComplexMatrix Add( FloatComplex s, FloatComplexMatrix A ) {
      return A + s;
    }

    /// <include file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/MatrixAddScalar/*'/>
    public static void Add( FloatComplex s, FloatComplexMatrix A, FloatComplexMatrix B ) {
      Add( A, s, B );
    }

    /// <include file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/MatrixSubtractMatrix/*'/>
    public static FloatComplexMatrix Subtract( FloatComplexMatrix A, FloatComplexMatrix B ) {
      return A - B;
    }

    /// <include file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/MatrixSubtractMatrix/*'/>
    public static void Subtract( FloatComplexMatrix A, FloatComplexMatrix B, FloatComplexMatrix C ) {
      if( !A.IsSameSize( B.rows_, B.cols_ ) ) {
        throw new MismatchedSizeException(
          ExceptionMessages.MismatchedSizesMatrix,
          A.rows_,
          A.cols_,
          B.rows_,
          B.cols_ );
      }

      if( !A.IsSameSize( C.rows_, C.cols_ ) ) {
        throw new MismatchedSizeException(
          ExceptionMessages.MismatchedSizesMatrix,
          A.rows_,
          A.cols_,
          C.rows_,
          C.cols_ );
      }

      NMathKernel.Kernel.Subtract(
        A.rows_, A.cols_,
        A.dataBlock_, A.rowStride_, A.colStride_,
        B.dataBlock_, B.rowStride_, B.colStride_,
        C.dataBlock_, C.rowStride_, C.colStride_ );
    }

    /// <include file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/MatrixSubtractScalar/*'/>
    public static FloatComplexMatrix Subtract( FloatComplexMatrix A, FloatComplex s ) {
      return A - s;
    }

    /// <include file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/MatrixSubtractScalar/*'/>
    public static void Subtract( FloatComplexMatrix A, FloatComplex s, FloatComplexMatrix B ) {
      if( !A.IsSameSize( B.rows_, B.cols_ ) ) {
        throw new MismatchedSizeException(
          ExceptionMessages.MismatchedSizesMatrix,
          A.rows_,
          A.cols_,
          B.rows_,
          B.cols_ );
      }

      // B is filled with -s and then A is added in, giving B = A - s.
      B.Set( -s );
      NMathKernel.Kernel.Add(
        A.rows_, A.cols_,
        A.dataBlock_, A.rowStride_, A.colStride_,
        B.dataBlock_, B.rowStride_, B.colStride_ );
    }

    /// <include file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/MatrixSubtractScalar/*'/>
    public static FloatComplexMatrix Subtract( FloatComplex s, FloatComplexMatrix A ) {
      return s - A;
    }

    /// <include file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/MatrixSubtractScalar/*'/>
    public static void Subtract( FloatComplex s, FloatComplexMatrix A, FloatComplexMatrix B ) {
      if( !A.IsSameSize( B.rows_, B.cols_ ) ) {
        throw new MismatchedSizeException(
          ExceptionMessages.MismatchedSizesMatrix,
          A.rows_,
          A.cols_,
          B.rows_,
          B.cols_ );
      }

      // B is filled with s and then A is subtracted in place, giving B = s - A.
      B.Set( s );
      NMathKernel.Kernel.Subtract(
        B.rows_, B.cols_,
        B.dataBlock_, B.rowStride_, B.colStride_,
        A.dataBlock_, A.rowStride_, A.colStride_ );
    }

    /// <include file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/MatrixMultiplyMatrix/*'/>
    public static FloatComplexMatrix Multiply( FloatComplexMatrix A, FloatComplexMatrix B ) {
      return A * B;
    }

    /// <include file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/MatrixMultiplyMatrix/*'/>
    public static void Multiply( FloatComplexMatrix A, FloatComplexMatrix B, FloatComplexMatrix C ) {
      if( !A.IsSameSize( B.rows_, B.cols_ ) ) {
        throw new MismatchedSizeException(
          ExceptionMessages.MismatchedSizesMatrix,
          A.rows_,
          A.cols_,
          B.rows_,
          B.cols_ );
      }

      if( !A.IsSameSize( C.rows_, C.cols_ ) ) {
        throw new MismatchedSizeException(
          ExceptionMessages.MismatchedSizesMatrix,
          A.rows_,
          A.cols_,
          C.rows_,
          C.cols_ );
      }

      NMathKernel.Kernel.Multiply(
        A.rows_, A.cols_,
        A.dataBlock_, A.rowStride_, A.colStride_,
        B.dataBlock_, B.rowStride_, B.colStride_,
        C.dataBlock_, C.rowStride_, C.colStride_ );
    }

    /// <include file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/MatrixMultiplyScalar/*'/>
    public static FloatComplexMatrix Multiply( FloatComplexMatrix A, FloatComplex s ) {
      return s * A;
    }

    /// <include file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/MatrixMultiplyScalar/*'/>
    public static void Multiply( FloatComplexMatrix A, FloatComplex s, FloatComplexMatrix B ) {
      Multiply( s, A, B );
    }

    /// <include file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/MatrixMultiplyScalar/*'/>
    public static FloatComplexMatrix Multiply( FloatComplex s, FloatComplexMatrix A ) {
      return s * A;
    }

    /// <include file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/MatrixMultiplyScalar/*'/>
    public static void Multiply( FloatComplex s, FloatComplexMatrix A, FloatComplexMatrix B ) {
      if( !A.IsSameSize( B.rows_, B.cols_ ) ) {
        throw new MismatchedSizeException(
          ExceptionMessages.MismatchedSizesMatrix,
          A.rows_,
          A.cols_,
          B.rows_,
          B.cols_ );
      }

      NMathKernel.Kernel.Scale(
        A.rows_, A.cols_,
        s,
        A.dataBlock_, A.rowStride_, A.colStride_,
        B.dataBlock_, B.rowStride_, B.colStride_ );
    }

    /// <include file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/MatrixDivideMatrix/*'/>
    public static FloatComplexMatrix Divide( FloatComplexMatrix A, FloatComplexMatrix B ) {
      return A / B;
    }

    /// <include file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/MatrixDivideMatrix/*'/>
    public static void Divide( FloatComplexMatrix A, FloatComplexMatrix B, FloatComplexMatrix C ) {
      if( !A.IsSameSize( B.rows_, B.cols_ ) ) {
        throw new MismatchedSizeException(
          ExceptionMessages.MismatchedSizesMatrix,
          A.rows_,
          A.cols_,
          B.rows_,
          B.cols_ );
      }

      if( !A.IsSameSize( C.rows_, C.cols_ ) ) {
        throw new MismatchedSizeException(
          ExceptionMessages.MismatchedSizesMatrix,
          A.rows_,
          A.cols_,
          C.rows_,
          C.cols_ );
      }

      NMathKernel.Kernel.Divide(
        A.rows_, A.cols_,
        A.dataBlock_, A.rowStride_, A.colStride_,
        B.dataBlock_, B.rowStride_, B.colStride_,
        C.dataBlock_, C.rowStride_, C.colStride_ );
    }

    /// <include file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/MatrixDivideScalar/*'/>
    public static FloatComplexMatrix Divide( FloatComplexMatrix A, FloatComplex s ) {
      return A / s;
    }

    /// <include file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/MatrixDivideScalar/*'/>
    public static void Divide( FloatComplexMatrix A, FloatComplex s, FloatComplexMatrix B ) {
      // The scalar division is done as one reciprocal followed by a scale, so there is one
      // division instead of one per element.
      FloatComplex recip = 1.0f / s;
      Multiply( A, recip, B );
    }

    /// <include file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/MatrixDivideScalar/*'/>
    public static FloatComplexMatrix Divide( FloatComplex s, FloatComplexMatrix A ) {
      return s / A;
    }

    /// <include file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/MatrixDivideScalar/*'/>
    public static void Divide( FloatComplex s, FloatComplexMatrix A, FloatComplexMatrix B ) {
      if( !A.IsSameSize( B.rows_, B.cols_ ) ) {
        throw new MismatchedSizeException(
          ExceptionMessages.MismatchedSizesMatrix,
          A.rows_,
          A.cols_,
          B.rows_,
          B.cols_ );
      }

      // B is filled with s and then divided elementwise by A, giving B = s / A.
      B.Set( s );
      NMathKernel.Kernel.Divide(
        A.rows_, A.cols_,
        B.dataBlock_, B.rowStride_, B.colStride_,
        A.dataBlock_, A.rowStride_, A.colStride_ );
    }

    /// <include file='documentation.xml' path='CenterSpace.NMath.Overview.Doc/MatrixIdentity/*'/>
    public static FloatComplexMatrix Identity( int order ) {
      var result = new FloatComplexMatrix( order, order );
      // The diagonal is a view over the new matrix, so setting it to 1 writes the ones in place.
      result.Diagonal( ).Set( CenterSpace.NMath.Core.Slice.All, new FloatComplex( 1.0 ) );
      return result;
    }

    /// <summary>
    /// Converts a <see cref="CenterSpace.NMath.Core.FloatMatrix" />
    /// into a <see cref="CenterSpace.NMath.Core.FloatComplexMatrix" />
    /// with the same elements.
    /// </summary>
    public static implicit operator FloatComplexMatrix( FloatMatrix A ) {
      // Each real element becomes a complex value with a zero imaginary part, stored in a new
      // compact matrix.
      FloatComplexMatrix result = new FloatComplexMatrix( A.Rows, A.Cols );
      for( int i = 0; i < result.Rows; i++ ) {
        for( int j = 0; j < result.Cols; j++ ) {
          result[ i, j ] = new FloatComplex( A[ i, j ] );
        }
      }

      return result;
    }
    #region Overloaded Operators

    //
    // Overloaded operators.
    //
    public static bool operator ==( FloatComplexMatrix A, FloatComplexMatrix B ) {
      // If A is not null, compare by value.
      if( (object)A != null ) {
        // Comparison by value goes through Equals, and a null B there returns false. Two null
        // references compare equal.
        return A.Equals( B );
      }

      // If A is null, then return true if B is null.
      return (object)B == null;
    }

    public static bool operator !=( FloatComplexMatrix A, FloatComplexMatrix B ) {
      return !(A == B);
    }

    //
    // Unary operators.
    //
    public static FloatComplexMatrix operator +( FloatComplexMatrix A ) {
      // Unary plus returns the same instance, not a copy.
      return A;
    }

    public static FloatComplexMatrix operator -( FloatComplexMatrix A ) {
      FloatComplexMatrix result = new FloatComplexMatrix( A.rows_, A.cols_ );
      for( int i = 0; i < result.rows_; i++ ) {
        for( int j = 0; j < result.cols_; j++ ) {
          result[ i, j ] = -A[ i, j ];          
        }
      }
      return result;
    }

    //
    // Matrix operators.
    //
    public static FloatComplexMatrix operator +( FloatComplexMatrix A, FloatComplexMatrix B ) {
      if( !A.IsSameSize( B.rows_, B.cols_ ) ) {
        throw new MismatchedSizeException(
          ExceptionMessages.MismatchedSizesMatrix,
          A.rows_,
          A.cols_,
          B.rows_,
          B.cols_ );
      }

      FloatComplexMatrix result = new FloatComplexMatrix( A.rows_, A.cols_ );

      if( A.IsCompactStride && B.IsCompactStride ) {
        var scale1 = new FloatComplex( 1.0f );
        var scale2 = new FloatComplex( 1.0f );
        NMathKernel.BlasLikeKernel.SumOutOfPlaceTranspositionAndScaling(
          scale1, A,
          scale2, B, result,
          ConjugateTransposeOption.None, ConjugateTransposeOption.None );
      } else {
        NMathKernel.Kernel.Add(
          A.rows_, A.cols_,
          A.dataBlock_, A.rowStride_, A.colStride_,
          B.dataBlock_, B.rowStride_, B.colStride_,
          result.dataBlock_, result.rowStride_, result.colStride_ );
      }

      return result;
    }

    public static FloatComplexMatrix operator +( FloatComplexMatrix A, FloatComplex s ) {
      // The result starts filled with s, and A is added into it. The result is always compact
      // whatever A's layout is.
      FloatComplexMatrix result = new FloatComplexMatrix( A.rows_, A.cols_, s );
      NMathKernel.Kernel.Add(
        A.rows_, A.cols_,
        A.dataBlock_, A.rowStride_, A.colStride_,
        result.dataBlock_, result.rowStride_, result.colStride_ );
      return result;
    }

    public static FloatComplexMatrix operator +( FloatComplex s, FloatComplexMatrix A ) {
      return A + s;
    }

    public static FloatComplexMatrix operator -( FloatComplexMatrix A, FloatComplexMatrix B ) {
      if( !A.IsSameSize( B.rows_, B.cols_ ) ) {
        throw new MismatchedSizeException(
          ExceptionMessages.MismatchedSizesMatrix,
          A.rows_,
          A.cols_,
          B.rows_,
          B.cols_ );
      }

      FloatComplexMatrix result = new FloatComplexMatrix( A.rows_, A.cols_ );
      NMathKernel.Kernel.Subtract(
        A.rows_, A.cols_,
        A.dataBlock_, A.rowStride_, A.colStride_,
        B.dataBlock_, B.rowStride_, B.colStride_,
        result.dataBlock_, result.rowStride_, result.colStride_ );
      return result;
    }

    public static FloatComplexMatrix operator -( FloatComplexMatrix A, FloatComplex s ) {
      // The result starts filled with -s and then A is added, giving A - s.
      FloatComplexMatrix result = new FloatComplexMatrix( A.rows_, A.cols_, -s );
      NMathKernel.Kernel.Add(
        A.rows_, A.cols_,
        A.dataBlock_, A.rowStride_, A.colStride_,
        result.dataBlock_, result.rowStride_, result.colStride_ );
      return result;
    }

    public static FloatComplexMatrix operator -( FloatComplex s, FloatComplexMatrix A ) {
      // The result starts filled with s and then A is subtracted, giving s - A.
      FloatComplexMatrix result = new FloatComplexMatrix( A.rows_, A.cols_, s );
      NMathKernel.Kernel.Subtract(
        result.rows_, result.cols_,
        result.dataBlock_, result.rowStride_, result.colStride_,
        A.dataBlock_, A.rowStride_, A.colStride_ );
      return result;
    }

    /// <summary>
    /// The * operator between matrices is elementwise, and both matrices must have the same shape.
    /// </summary>
    public static FloatComplexMatrix operator *( FloatComplexMatrix A, FloatComplexMatrix B ) {
      if( !A.IsSameSize( B.rows_, B.cols_ ) ) {
        throw new MismatchedSizeException(
          ExceptionMessages.MismatchedSizesMatrix,
          A.rows_,
          A.cols_,
          B.rows_,
          B.cols_ );
      }

      FloatComplexMatrix result = new FloatComplexMatrix( A.rows_, A.cols_ );
      NMathKernel.Kernel.Multiply(
        A.rows_, A.cols_,
        A.dataBlock_, A.rowStride_, A.colStride_,
        B.dataBlock_, B.rowStride_, B.colStride_,
        result.dataBlock_, result.rowStride_, result.colStride_ );
      return result;
    }

    //
    // Scalar operators
    //
    public static FloatComplexMatrix operator *( FloatComplexMatrix A, FloatComplex s ) {
      return s * A;
    }

    public static FloatComplexMatrix operator *( FloatComplex s, FloatComplexMatrix A ) {
      FloatComplexMatrix result = new FloatComplexMatrix( A.rows_, A.cols_ );

      if( A.IsCompactStride ) {
        NMathKernel.BlasLikeKernel.OutOfPlaceTranspositionAndScaling( s, A, result, ConjugateTransposeOption.None );
      }
      else {
        NMathKernel.Kernel.Scale(
          A.rows_, A.cols_,
          s,
          A.dataBlock_, A.rowStride_, A.colStride_,
          result.dataBlock_, result.rowStride_, result.colStride_ );
      }
      return result;
    }

    public static FloatComplexMatrix operator /( FloatComplexMatrix A, FloatComplexMatrix B ) {
      if( !A.IsSameSize( B.rows_, B.cols_ ) ) {
        throw new MismatchedSizeException(
          ExceptionMessages.MismatchedSizesMatrix,
          A.rows_,
          A.cols_,
          B.rows_,
          B.cols_ );
      }

      FloatComplexMatrix result = new FloatComplexMatrix( A.rows_, A.cols_ );
      NMathKernel.Kernel.Divide(
        A.rows_, A.cols_,
        A.dataBlock_, A.rowStride_, A.colStride_,
        B.dataBlock_, B.rowStride_, B.colStride_,
        result.dataBlock_, result.rowStride_, result.colStride_ );
      return result;
    }

    public static FloatComplexMatrix operator /( FloatComplexMatrix A, FloatComplex s ) {
      // This is the reciprocal followed by a scale, the same as Divide(A, s, B).
      return (1.0f / s) * A;
    }

    public static FloatComplexMatrix operator /( FloatComplex s, FloatComplexMatrix A ) {
      // The result starts filled with s and is divided elementwise by A.
      FloatComplexMatrix result = new FloatComplexMatrix( A.rows_, A.cols_, s );
      NMathKernel.Kernel.Divide(
        A.rows_, A.cols_,
        result.dataBlock_, result.rowStride_, result.colStride_,
        A.dataBlock_, A.rowStride_, A.colStride_ );
      return result;
    }
    #endregion

    /// <summary>
    /// This enumerator walks row-major through the indexer, so it follows the current strides of
    /// the matrix. col_ = -1 marks the state before the first MoveNext.
    /// </summary>
    private struct FloatComplexEnumerator : IFloatComplexEnumerator,
      IEnumerator {
      private FloatComplexMatrix matrix_;

      private int row_;

      private int col_;

      private const string NotStartedMessage =
        "Use MoveNext before calling Current";

      #region IEnumerator Members
      public FloatComplexEnumerator( FloatComplexMatrix matrix ) {
        row_ = 0;
        col_ = -1;
        matrix_ = matrix;
      }

      object IEnumerator.Current {
        get {
          return Current;
        }
      }

      public FloatComplex Current {
        get {
          if( col_ < 0 ) {
            throw new System.InvalidOperationException(
              NotStartedMessage );
          }

          return matrix_[ row_, col_ ];
        }
      }

      public bool MoveNext( ) {
        if( row_ >= matrix_.Rows ) {
          return false;
        }

        // At the end of a row the enumerator moves to the next row. Once row_ reaches Rows it
        // stays there and MoveNext keeps returning false.
        if( col_ >= matrix_.Cols - 1 ) {
          if( ++row_ >= matrix_.Rows ) {
            return false;
          }

          col_ = 0;
        } else {
          ++col_;
        }

        return true;
      }

      public void Reset( ) {
        row_ = 0;
        col_ = -1;
      }
      #endregion
    }

    /// <summary>
    /// This is the same row-major walk as FloatComplexEnumerator, used for the generic IEnumerable
    /// interface. For a matrix with zero columns, the first MoveNext returns true once before rows
    /// run out.
    /// </summary>
    private struct RowMajorEnumerator :
      IEnumerator<FloatComplex> {
      private FloatComplexMatrix matrix_;

      private int row_;

      private int col_;

      private const string NotStartedMessage =
        "Use MoveNext before calling Current";

      #region IEnumerator Members
      public RowMajorEnumerator( FloatComplexMatrix matrix ) {
        row_ = 0;
        col_ = -1;
        matrix_ = matrix;
      }

      object IEnumerator.Current {
        get {
          if( col_ < 0 ) {
            throw new System.InvalidOperationException(
              NotStartedMessage );
          }

          return matrix_[ row_, col_ ];
        }
      }

      FloatComplex IEnumerator<FloatComplex>.Current {
        get {
          if( col_ < 0 ) {
            throw new System.InvalidOperationException(
              NotStartedMessage );
          }

          return matrix_[ row_, col_ ];
        }
      }

      public bool MoveNext( ) {
        if( row_ >= matrix_.Rows ) {
          return false;
        }

        // When there are zero columns, Cols-1 is -1, so this branch runs on the first call and
        // moves to the next row.
        if( col_ >= matrix_.Cols - 1 ) {
          if( ++row_ >= matrix_.Rows ) {
            return false;
          }

          col_ = 0;
        } else {
          ++col_;
        }

        return true;
      }

      public void Reset( ) {
        row_ = 0;
        col_ = -1;
      }

      public void Dispose( ) {
      }
      #endregion
    }
  }
}
