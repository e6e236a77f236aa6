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
  public class FloatMatrix :
    IEnumerable<float>,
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
    private FloatDataBlock dataBlock_;
    private int rows_;
    private int cols_;
    private int rowStride_;
    private int colStride_;

    //
    // Constructors.
    //
    public FloatMatrix()
    {
    }

    public FloatMatrix( int rows, int cols )
    {
      this.rows_ = rows;
      this.cols_ = cols;
      this.rowStride_ = 1;
      this.colStride_ = rows;
      this.dataBlock_ = new FloatDataBlock( this.rows_ * this.cols_ );
    }

    public FloatMatrix( FloatVector v )
    {
      // The matrix wraps the vector's block without copying. It becomes a single column whose row
      // stride equals the vector stride.
      this.dataBlock_ = v.DataBlock;
      this.rows_ = v.Length;
      this.cols_ = 1;
      this.rowStride_ = v.Stride;
      this.colStride_ = v.Length;
    }

    public FloatMatrix( int rows, int cols, RandomNumberGenerator random )
      : this( rows, cols )
    {
      // The generator fills the new compact block in storage order, which is column-major.
      random.Fill( this.dataBlock_.Data );
    }

    public FloatMatrix( DataTable table )
      : this( new DataView( table ) )
    {
    }

    public FloatMatrix( DataView view )
      : this( view.Count, view.Table.Columns.Count )
    {
      for( int i = 0; i < rows_; i++ )
        for( int j = 0; j < cols_; j++ )
          this[ i, j ] = Convert.ToSingle( view[ i ][ j ] );
    }

    public FloatMatrix( DataRowCollection rows )
      : this( rows.Cast<DataRow>().ToArray() )
    {
    }

    public FloatMatrix( DataRow[] rows )
      : this( rows.Length, rows.Length > 0 ? rows[ 0 ].ItemArray.Length : 0 )
    {
      for( int i = 0; i < rows_; i++ )
        for( int j = 0; j < cols_; j++ )
          this[ i, j ] = Convert.ToSingle( rows[ i ][ j ] );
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


    public FloatDataBlock DataBlock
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

      FloatMatrix m = (FloatMatrix) o;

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
        
    public FloatMatrix Apply( Func< float, float > function )
    {
      FloatMatrix result = new FloatMatrix( rows_, cols_ );
      for( int i = 0; i < rows_; i++ )
        for( int j = 0; j < cols_; j++ )
          result[ i, j ] = function( this[ i, j ] );

      return result;
    }

    public FloatMatrix Apply(
      Func< float, float, float > function,
      float x )
    {
      FloatMatrix result = new FloatMatrix( rows_, cols_ );
      for( int i = 0; i < rows_; i++ )
        for( int j = 0; j < cols_; j++ )
          result[ i, j ] = function( this[ i, j ], x );

      return result;
    }
    
    public FloatMatrix Apply( Func< float, Int32, float > function, Int32 x )
    {
      FloatMatrix result = new FloatMatrix( rows_, cols_ );
      for( int i = 0; i < rows_; i++ )
        for( int j = 0; j < cols_; j++ )
          result[ i, j ] = function( this[ i, j ], x );

      return result;
    }
        
    public FloatMatrix Apply(
      Func< float, float, float > function,
      FloatMatrix B )
    {
      if( !this.IsSameSize( B.rows_, B.cols_ ) )
        throw new MismatchedSizeException(
          ExceptionMessages.MismatchedSizesMatrix,
          this.rows_,
          this.cols_,
          B.rows_,
          B.cols_ );

      FloatMatrix result = new FloatMatrix( rows_, cols_ );
      for( int i = 0; i < rows_; i++ )
        for( int j = 0; j < cols_; j++ )
          result[ i, j ] = function( this[ i, j ], B[ i, j ] );

      return result;
    }
    
    /// <summary>
    /// Each column is passed to the function as a shared view, so a function that writes to it
    /// changes this matrix.
    /// </summary>
    public FloatVector ApplyColumns( Func< FloatVector, float > function )
    {
      FloatVector result = new FloatVector( cols_ );
      for( int j = 0; j < cols_; j++ )
        result[ j ] = function( this.Col( j ) );

      return result;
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
      FloatMatrix copy;
      // A matrix made with the parameterless constructor has no block, and its clone keeps that
      // state.
      if( this.dataBlock_ == null )
        copy = new FloatMatrix();
      else
      {
        copy = new FloatMatrix( this.rows_, this.cols_ );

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
    public FloatMatrix DeepenThisCopy()
    {
      if( this.dataBlock_ != null )
      {
        // A new block is allocated even when the source is compact. The point is to end sharing
        // with other views and to drop any offset.
        FloatDataBlock data = new FloatDataBlock( this.rows_ * this.cols_ );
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

    #region IEnumerable< float > Members

    public IEnumerator< float > GetEnumerator()
    {
      return new RowMajorEnumerator( this );
    }

    #endregion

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
    public FloatVector Col( int j )
    {
      if( ( j < 0 ) || ( j >= cols_ ) )
        throw new IndexOutOfRangeException(
          ExceptionMessages.IndexOutOfRangeJ + j.ToString() );

      return new FloatVector(
        new FloatDataBlock( this.dataBlock_, j * this.colStride_ ),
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
    public FloatVector Row( int i )
    {
      if( ( i < 0 ) || ( i >= rows_ ) )
        throw new IndexOutOfRangeException(
          ExceptionMessages.IndexOutOfRangeI + i.ToString() );

      return new FloatVector(
        new FloatDataBlock( this.dataBlock_, i * this.rowStride_ ),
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
    public FloatVector Slice( int i, int j, int n, int rowStride, int colStride )
    {
      // These are the row and column of the last vector element. Both must fall inside the matrix,
      // and the checks allow negative slice strides as long as every element stays in range.
      int vLastRow = i + rowStride * ( n - 1 );
      int vLastCol = j + colStride * ( n - 1 );
      if( ( vLastCol >= cols_ ) || ( vLastRow >= rows_ ) || ( vLastCol < 0 ) || ( vLastRow < 0 ) )
        throw new IndexOutOfRangeException(
          string.Format( ExceptionMessages.IndexOutOfRangeMatrixExtractVector,
            i, n, rowStride, j, n, colStride ) );

      return new FloatVector(
        new FloatDataBlock( dataBlock_, i * rowStride_ + j * colStride_ ),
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
    public FloatMatrix Transpose()
    {
      // The transpose is a view: rows and columns swap, and so do the strides, over the same
      // block. Writes through it change this matrix.
      return new FloatMatrix()
      {
        dataBlock_ = dataBlock_,
        rows_ = cols_,
        cols_ = rows_,
        colStride_ = rowStride_,
        rowStride_ = colStride_
      };
    }

    public FloatVector Diagonal( int k )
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

    public FloatVector Diagonal()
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

    /// <summary>
    /// Adjusts the number of rows and columns to new settings.
    /// </summary>
    /// <remarks>
    /// Extra elements are filled with zeros.
    /// </remarks>
    /// <param name="rows">The new number of rows.</param>
    /// <param name="cols">The new number of columns.</param>
    /// <returns>This matrix, for convenience.</returns>
    public FloatMatrix ResizeAndClear( int rows, int cols )
    {
      // The old block is dropped without copying. Other views keep the old data, and this matrix
      // gets a fresh block.
      rows_ = rows;
      cols_ = cols;
      rowStride_ = 1;
      colStride_ = rows_;
      dataBlock_ = new FloatDataBlock( rows_ * cols_ );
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
    public float this[ int row, int col ]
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
    public FloatMatrix this[ Slice rowSlice, Slice colSlice ]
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

        return new FloatMatrix()
        {
          dataBlock_ = new FloatDataBlock( dataBlock_, colStride_ * colBegin + rowStride_ * rowBegin ),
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
    public FloatVector this[ int row, Slice colSlice ]
    {
      get
      {
        int colBegin = colSlice.Begin( cols_ );
        int colLength = colSlice.Length( cols_ );
        int colStride = colSlice.Stride;
        CheckColSliceRanges( row, colBegin, colLength, colStride );
        return new FloatVector(
          new FloatDataBlock(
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

    internal bool IsSameSize( int rows, int cols )
    {
      return rows == rows_ && cols == cols_;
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

    public DataTable ToDataTable( ) {
      return ToDataTable( new DataTable( ) );
    }

    public DataTable ToDataTable( string name ) {
      return ToDataTable( new DataTable( name ) );
    }

    private DataTable ToDataTable( DataTable table ) {
      // One column per matrix column, one row per matrix row.
      for( int j = 0; j < cols_; j++ ) {
        table.Columns.Add( Properties.Resources.DataTableColumnHeader + j, typeof( float ) );
      }

      for( int i = 0; i < rows_; i++ ) {
        object[ ] row = new object[ cols_ ];
        for( int j = 0; j < cols_; j++ ) {
          row[ j ] = this[ i, j ];
        }
        table.Rows.Add( row );
      }

      return table;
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

      dataBlock_ = new FloatDataBlock( rows_ * cols_ );

      // Reposition reader and read first character of first matrix element.
      if( reader.Read( ) ) {
        if( reader.Name.Equals( XmlDataElement ) ) {
          moved = reader.Read( );

          // The Datum values fill the block sequentially, which is column-major. This matches the
          // column-outer loop in WriteXml.
          for( int i = 0; i < dataBlock_.Length; ++i ) {
            var value = Single.Parse( reader.ReadElementContentAsString( ) );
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

    #region Overloaded Operators

    //
    // Overloaded operators.
    //
    public static bool operator ==( FloatMatrix A, FloatMatrix B ) {
      // If A is not null, compare by value.
      if( (object)A != null ) {
        // Comparison by value goes through Equals, and a null B there returns false. Two null
        // references compare equal.
        return A.Equals( B );
      }

      // If A is null, then return true if B is null.
      return (object)B == null;
    }

    public static bool operator !=( FloatMatrix A, FloatMatrix B ) {
      return !(A == B);
    }

    //
    // Matrix operators.
    //
    public static FloatMatrix operator +( FloatMatrix A, FloatMatrix B ) {
      if( !A.IsSameSize( B.rows_, B.cols_ ) ) {
        throw new MismatchedSizeException(
          ExceptionMessages.MismatchedSizesMatrix,
          A.rows_,
          A.cols_,
          B.rows_,
          B.cols_ );
      }

      FloatMatrix result = new FloatMatrix( A.rows_, A.cols_ );

      if( A.IsCompactStride && B.IsCompactStride ) {
        var scale1 = 1.0f;
        var scale2 = 1.0f;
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

    public static FloatMatrix operator *( float s, FloatMatrix A ) {
      FloatMatrix result = new FloatMatrix( A.rows_, A.cols_ );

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

    public static FloatMatrix operator /( FloatMatrix A, float s ) {
      // This is the reciprocal followed by a scale, the same as Divide(A, s, B).
      return (1.0f / s) * A;
    }

    #endregion

    /// <summary>
    /// This is the same row-major walk as FloatEnumerator, used for the generic IEnumerable
    /// interface. For a matrix with zero columns, the first MoveNext returns true once before rows
    /// run out.
    /// </summary>
    private struct RowMajorEnumerator :
      IEnumerator<float> {
      private FloatMatrix matrix_;

      private int row_;

      private int col_;

      private const string NotStartedMessage =
        "Use MoveNext before calling Current";

      #region IEnumerator Members
      public RowMajorEnumerator( FloatMatrix matrix ) {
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

      float IEnumerator<float>.Current {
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
