/*
 * Stores a complex tridiagonal matrix in a single packed vector with three entries per column: the
 * element above the diagonal, the diagonal element, then the element below it. Element access,
 * Diagonal, the string methods and the arithmetic reach that vector through DataVectorIndex or
 * stride-3 slices. They touch only the three bands and treat every other entry as zero. Arithmetic
 * works diagonal by diagonal into a new matrix, so matrix-by-matrix multiply and divide are
 * element-wise. Every constructor requires at least three rows.
 */
using System;
using System.Text;
using CenterSpace.NMath.Core;
using IndexOutOfRangeException = CenterSpace.NMath.Core.IndexOutOfRangeException;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// DoubleComplex tridiagonal matrix.
  /// </summary>
  [Serializable]
  public class DoubleComplexTriDiagMatrix : ICloneable
  {
    #region Constructors

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/constructor[@name="DoubleComplexVector"]/*' />
    public DoubleComplexTriDiagMatrix( int rows, int cols )
    {
      if( rows < 3 )
        throw new InvalidArgumentException(
          "Number of rows must be greater than 2." );

      rows_ = rows;
      cols_ = cols;
      // Column j uses indices 3j, 3j+1 and 3j+2. For a 4×4 matrix that is 12 entries, and index 0
      // (above row 0) and index 11 (below row 3) are never part of the matrix.
      dataVector_ = new DoubleComplexVector( cols_ * 3 );
    }

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/constructor[@name="DoubleComplexVector" and arg[@name="data"]]/*' />
    public DoubleComplexTriDiagMatrix( DoubleComplexVector data, int rows, int cols )
    {
      if( rows < 3 )
        throw new InvalidArgumentException(
          "Number of rows must be greater than 2." );

      // Only a length of at least three entries per column is required; any longer tail lies
      // beyond every index the band accessors reach.
      if( data.Length < cols * 3 )
        throw new InvalidArgumentException(
          "Data vector length must be at least: Rows * 3 + Cols * 3 + 2 * (Rows + Cols) - 6." );

      rows_ = rows;
      cols_ = cols;

      // The vector is kept, not copied, so the caller and this matrix share storage; Clone and
      // ShallowCopy both build on this.
      dataVector_ = data;
    }

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/constructor[@name="DoubleComplexMatrix"]/*' />
    public DoubleComplexTriDiagMatrix( DoubleComplexMatrix A )
    {
      // The general matrix only has to have three rows; its diagonals -1 to 1 are copied in, and
      // everything outside them is dropped.
      if( A.Rows < 3 )
        throw new InvalidArgumentException(
          "Number of rows must be greater than 2." );

      rows_ = A.Rows;
      cols_ = A.Cols;

      dataVector_ = new DoubleComplexVector( 3 * cols_ );

      // DiagonalVectorSlice gives each diagonal's stride-3 positions in dataVector_, for example
      // indices 3, 6, 9 for diagonal 1 of a 4×4 matrix.
      for( int diag = -1; diag <= 1; diag++ )
      {
        Slice slice = DiagonalVectorSlice( diag );
        dataVector_[slice] = A.Diagonal( diag );
      }
    }

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/constructor[@name="DoubleComplexBandMatrix"]/*' />
    public DoubleComplexTriDiagMatrix( DoubleComplexBandMatrix A )
    {
      if( A.Rows < 3 )
        throw new InvalidArgumentException(
          "Number of rows must be greater than 2." );

      rows_ = A.Rows;
      cols_ = A.Cols;

      dataVector_ = new DoubleComplexVector( 3 * cols_ );

      // A band matrix wider than tridiagonal loses its outer bands here, since only diagonals -1,
      // 0 and 1 are read.
      for( int diag = -1; diag <= 1; diag++ )
      {
        Slice slice = DiagonalVectorSlice( diag );
        dataVector_[slice] = A.Diagonal( diag );
      }
    }
    #endregion

    #region Properties

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/property[@name="Rows"]/*' />
    public int Rows
    {
      get{ return rows_; }
    }

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="IDoubleComplexTriDiagMatrix"]/property[@name="Cols"]/*' />
    public int Cols
    {
      get{ return cols_; }
    }

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/property[@name="DataVector"]/*' />
    public DoubleComplexVector DataVector
    {
      // Exposes the packed vector itself, so changing it changes the matrix.
      get{ return dataVector_; }
    }

    /// <summary>
    /// If the specified element is within the band of non-zero elements, then get or set the (row,col) element of the matrix; otherwise get returns 0. 
    /// </summary>
    /// <param name="row">The row.</param>
    /// <param name="col">The column.</param>
    public DoubleComplex this[int row, int col]
    {
      get
      {
        // Rows or columns past the end throw; inside the matrix, entries more than one place off
        // the diagonal read as zero.
        if(row >= rows_ || col >= cols_)
        {
          throw new IndexOutOfRangeException( string.Format(
            "Matrix element ({0},{1}) out of bounds.", row, col ) );
        }

        // The two comparisons together mean |row - col| <= 1; for example (2,3) passes and maps to
        // index 2*3 + 2 + 1 = 9, the slot above the diagonal in column 3.
        if( col - row <= 1 && row - col <= 1 )
          return dataVector_[DataVectorIndex( row, col )];
        else // outside the matrix band
          return 0.0;
      }
      set
      {
        if( row >= rows_ || col >= cols_ )
        {
          throw new IndexOutOfRangeException( string.Format(
            "Matrix element ({0},{1}) out of bounds.", row, col ) );
        }

        if( col - row <= 1 && row - col <= 1 )
          dataVector_[DataVectorIndex( row, col )] = value;
        else // outside the matrix band
        {
          // Writing zero outside the band is accepted and dropped, since those entries are zero
          // anyway; any other value throws.
          if( value != 0.0 )
          {
            throw new NonModifiableElementException( string.Format(
              "Matrix element ({0},{1}) outside matrix band; cannot be set.", row, col ) );
          }
        }
      }
    }
    #endregion

    #region Cloneable and ICloneable Members

    /// <include file='doc-includes/BandMatrix.xml'
    /// path='class[@name="DoubleComplexbandMatrix"]/method[@name="Clone"]/*' />
    public object Clone()
    {
      // Clones the packed vector first, so the copy has its own storage.
      return new DoubleComplexTriDiagMatrix( (DoubleComplexVector) dataVector_.Clone(), rows_, cols_ );
    }

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="ShallowCopy"]/*' />
    public DoubleComplexTriDiagMatrix ShallowCopy()
    {
      // Shares dataVector_ with this matrix, so element writes through either one are seen by both
      // until DeepenThisCopy or Resize gives one of them a new vector.
      return new DoubleComplexTriDiagMatrix( dataVector_, rows_, cols_ );
    }

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="DeepenThisCopy"]/*' />
    public void DeepenThisCopy()
    {
      // Replaces the shared vector with a private clone; the matrix values stay the same.
      dataVector_ = (DoubleComplexVector) dataVector_.Clone();
    }
    #endregion

    #region GeneralMatrix conversion
    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="ToGeneralMatrix"]/*' />
    public DoubleComplexMatrix ToGeneralMatrix()
    {
      return MatrixFunctions.ToGeneralMatrix( this );
    }
    #endregion

    #region Tab delimited string methods

    /// <include file='doc-includes/Matrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="ToTabDelimited"]/*' />
    public string ToTabDelimited()
    {
      // A null format string is passed through to each element's ToString.
      return ToTabDelimited( null );
    }

    /// <include file='doc-includes/Matrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="ToTabDelimited"]/*' />
    public string ToTabDelimited( string formatString )
    {
      // Entries outside the band are printed as this zero, formatted the same way as stored
      // entries.
      DoubleComplex zero = new DoubleComplex( 0.0f, 0.0f );

      StringBuilder sb = new StringBuilder();
      for( int i = 0; i < rows_; i++ )
      {
        for( int j = 0; j < cols_; j++ )
        {
          if( j - i > 1 || i - j > 1 ) // outside the super/sub diagonal band
          {
            sb.Append( zero.ToString( formatString ) );
          }
          else
          {
            sb.Append( dataVector_[DataVectorIndex( i, j )].ToString( formatString ) );
          }
          // i <= rows_ - 1 holds for every row, so each row, the last included, ends in a newline
          // and entries within a row are tab separated; a 3×3 matrix gives three lines, each with
          // two tabs.
          if( j == cols_ - 1 && i <= rows_ - 1 )
            sb.Append( '\n' );
          else sb.Append( '\t' );
        }
      }
      return sb.ToString();
    }
    #endregion

    #region ToString methods

    /// <include file='doc-includes/Matrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="ToString"]/*' />
    public override string ToString()
    {
      return ToString( null );
    }

    /// <include file='doc-includes/Matrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="ToString"]/*' />
    public string ToString( string formatString )
    {
      DoubleComplex zero = new DoubleComplex( 0.0f, 0.0f );

      StringBuilder sb = new StringBuilder();
      // Output starts with the size, for example "[3x3]:".
      sb.Append( string.Format( "[{0}x{1}]:", rows_, cols_ ) );

      for( int i = 0; i < rows_; i++ )
      {
        for( int j = 0; j < cols_; j++ )
        {
          if( j - i > 1 || i - j > 1 ) // outside the super/sub diagonal band
          {
            sb.Append( zero.ToString( formatString ) );
          }
          else
          {
            sb.Append( dataVector_[DataVectorIndex( i, j )].ToString( formatString ) );
          }
          // Every entry is followed by a space, and every row but the last gets a second one, so
          // rows are split by two spaces and the last entry's space comes just before the closing
          // bracket.
          sb.Append( ' ' );
          if( j == cols_ - 1 && i < rows_ - 1 )
            sb.Append( ' ' );
        }
      }
      sb.Append( ']' );

      return sb.ToString();
    }
    #endregion

    #region GetHashCode and Equals members

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="Equals" and arg[@name="o"]]/*' />
    public override bool Equals( object o )
    {
      // An exact type match is required, so an instance of a derived type never equals an instance
      // of this class.
      if( o == null || o.GetType() != this.GetType() )
      {
        return false;
      }

      DoubleComplexTriDiagMatrix A = (DoubleComplexTriDiagMatrix) o;
      // Sizes are compared first because the diagonal lengths depend on them.
      if( A.rows_ != rows_ || A.cols_ != cols_ )
      {
        return false;
      }

      // Only the three stored bands are compared; unused slots of the packed vector, such as index
      // 0, do not affect equality.
      for( int diag = -1; diag <= 1; diag++ )
      {
        if( this.Diagonal( diag ) != A.Diagonal( diag ) )
        {
          return false;
        }
      }

      return true;
    }

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="GetHashCode"]/*' />
    public override int GetHashCode()
    {
      // XOR of the three band hashes and both dimensions. For a square matrix the two dimensions
      // cancel (5 ^ 5 = 0), so only the bands count.
      int hashCode = 0;

      for( int diag = -1; diag <= 1; diag++ )
      {
        hashCode ^= this.Diagonal( diag ).GetHashCode();
      }

      hashCode ^= rows_;
      hashCode ^= cols_;

      return hashCode;
    }
    #endregion

    #region Diagonal operations

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="Diagonal" and arg[@name="k"]]/*' />
    public DoubleComplexVector Diagonal( int k )
    {
      int start;
      int len;
      // For k = 0 or 1, len = min(rows, cols - k) and the slice starts at 1 or 3 with stride 3; a
      // 4×4 matrix with k = 1 gives 3 entries at indices 3, 6 and 9.
      if( k >= 0 )
      {
        if( k > cols_ - 1 )
        {
          throw new IndexOutOfRangeException( string.Format(
            "Diagonal {0} is out of bounds for {1} column matrix",
            k, cols_ ) );
        }

        len = rows_ < (cols_ - k) ? rows_ : (cols_ - k);
        // Diagonals outside the band are not stored, so a new vector of the right length is
        // returned; writes to it never reach this matrix.
        if( k > 1 )
        {
          return new DoubleComplexVector( len );
        }

        start = k == 0 ? 1 : 3;
      }
      else
      {
        if( -k > rows_ - 1 )
        {
          throw new IndexOutOfRangeException( string.Format(
            "Diagonal {0} is out of bounds for {1} row matrix",
            k, rows_ ) );
        }

        // For negative k, rows_ + k is the row count minus the offset; for a 4×4 matrix and k = -1
        // that gives 3 entries at indices 2, 5 and 8.
        len = cols_ < (rows_ + k) ? cols_ : (rows_ + k);
        if( -k > 1 )
        {
          return new DoubleComplexVector( len );
        }

        start = 2;
      }

      // For k in -1..1 the result is a slice of dataVector_, which the arithmetic operators and
      // Transpose pass as destinations for their results.
      return dataVector_[new Slice( start, len, 3 )];
    }

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="Diagonal" and not(arg[@name="k"])]/*' />
    public DoubleComplexVector Diagonal()
    {
      return Diagonal( 0 );
    }

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="Transpose"]/*' />
    public DoubleComplexTriDiagMatrix Transpose()
    {
      // The transpose has its dimensions swapped, and the bands above and below the diagonal trade
      // places: diagonal i of this matrix goes into diagonal -i of the new one.
      DoubleComplexTriDiagMatrix transpose = new DoubleComplexTriDiagMatrix( cols_, rows_ );
      Slice all = Slice.All;
      for( int i = -1; i <= 1; i++ )
      {
        transpose.Diagonal( -i )[all] = Diagonal( i );
      }
      return transpose;
    }
    #endregion

    #region Other operations
    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="LeadingSubmatrix"]/*' />
    public DoubleComplexTriDiagMatrix LeadingSubmatrix( int k )
    {
      // Because storage runs column by column, the first k columns fill the first 3k entries,
      // which hold the leading k×k block. The below-diagonal slot of column k-1 comes along but
      // lies outside the new matrix. For k = 3 this takes indices 0 to 8, and k must be at least
      // 3.
      return new DoubleComplexTriDiagMatrix( 
        dataVector_[new Slice( 0, k*3 )], k, k );
    }
    #endregion


    #region Sizing Methods

    /// <summary>
    /// Alters the size of the matrix.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This method forces the matrix to take on the supplied row and column.
    /// If either dimension is decreased, elements that no longer fit are deleted.
    /// If either dimension is increased, new matrix elements are set to zero. The existing
    /// elements are copied into a newly created data vector.
    /// </para>
    /// </remarks>
    /// <param name="rows">The desired number of rows for the matrix.</param>
    /// <param name="cols">The desired number of columns for the matrix.</param>
    /// 
    public void Resize( int rows, int cols )
    {
      // The new matrix must have at least three rows; it receives the overlapping start of each
      // band, and entries beyond the old band length stay as the new matrix was created.
      DoubleComplexTriDiagMatrix A = new DoubleComplexTriDiagMatrix( rows, cols );
      DoubleComplexVector diag, data;
      Slice src = new Slice( 0, 1 );
      Slice all = Slice.All;
      for( int i = -1; i <= 1; i++ )
      {
        diag = A.Diagonal( i );
        data = Diagonal( i );
        // The shorter of the two lengths is copied from the front. Shrinking 5×5 to 3×3 keeps the
        // first 3 main-diagonal entries; growing 3×3 to 5×5 fills the first 3 of 5.
        if( diag.Length <= data.Length )
        {
          src.Set( 0, diag.Length, 1 );
          diag[all] = data[src];
        }
        else
        {
          src.Set( 0, data.Length, 1 );
          diag[src] = data[all];
        }
      }

      // Only this object's vector is replaced, so a ShallowCopy made earlier keeps the old data
      // and size.
      dataVector_ = A.dataVector_;
      rows_ = rows;
      cols_ = cols;
    }
    #endregion

    #region Implementation
    /// <summary>
    /// Maps a band element to its packed index: (j, j) goes to 3j+1, (j-1, j) to 3j and (j+1, j) to
    /// 3j+2; for example (1, 1) gives 2*1 + 1 + 1 = 4. Callers check |row - col| &lt;= 1 first,
    /// because other pairs land on another element's slot.
    /// </summary>
    int DataVectorIndex( int row, int col )
    {
      return 2 * col + row + 1;
    }

    /// <summary>
    /// The element-wise operators use this to require identical dimensions.
    /// </summary>
    bool SizesEqual( int rows, int cols )
    {
      return rows_ == rows && cols_ == cols;
    }

    /// <summary>
    /// Uses the same start and length rules as Diagonal but returns only the slice and rejects
    /// |diag| &gt; 1; the constructors then assign each copied diagonal into these positions.
    /// </summary>
    Slice DiagonalVectorSlice( int diag )
    {
      int start, len;
      if( diag >= 0 )
      {
        if( diag > 1 )
        {
          throw new IndexOutOfRangeException( string.Format(
            "Diagonal {0} is out of bounds for {1} column matrix",
            diag, cols_ ) );
        }

        len = rows_ < (cols_ - diag) ? rows_ : (cols_ - diag);
        start = diag == 0 ? 1 : 3;
      }
      else
      {
        if( -diag > 1 )
        {
          throw new IndexOutOfRangeException( string.Format(
            "Diagonal {0} is out of bounds for {1} row matrix",
            diag, rows_ ) );
        }

        len = cols_ < (rows_ + diag) ? cols_ : (rows_ + diag);
        start = 2;
      }

      return new Slice( start, len, 3 );
    }
    #endregion

    #region Unary operators

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="Negate"]/*' />
    public static DoubleComplexTriDiagMatrix Negate( DoubleComplexTriDiagMatrix A )
    {
      return -A;
    }

    #endregion

    #region Binary matrix-matrix operators

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="Add"]/*' />
    public static DoubleComplexTriDiagMatrix Add( DoubleComplexTriDiagMatrix A,
      DoubleComplexTriDiagMatrix B )
    {
      // The named methods forward to the operators below, which hold the size checks.
      return A + B;
    }

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="Subtract"]/*' />
    public static DoubleComplexTriDiagMatrix Subtract( DoubleComplexTriDiagMatrix A,
      DoubleComplexTriDiagMatrix B )
    {
      return A - B;
    }

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="Multiply" and arg[@name="A"] and arg[@name="B"]]/*' />
    public static DoubleComplexTriDiagMatrix Multiply( DoubleComplexTriDiagMatrix A,
      DoubleComplexTriDiagMatrix B )
    {
      return A * B;
    }

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="Divide" and arg[@name="A"] and arg[@name="B"]]/*' />
    public static DoubleComplexTriDiagMatrix Divide( DoubleComplexTriDiagMatrix A,
      DoubleComplexTriDiagMatrix B )
    {
      return A / B;
    }

    #endregion

    #region Binary matrix-scalar//vector-scalar operators

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="Add" and arg[@name="a"]]/*' />
    public static DoubleComplexTriDiagMatrix Add(
      DoubleComplex a,
      DoubleComplexTriDiagMatrix A )
    {
      return a + A;
    }

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="Add" and arg[@name="A"]]/*' />
    public static DoubleComplexTriDiagMatrix Add(
      DoubleComplexTriDiagMatrix A,
      DoubleComplex a )
    {
      return A + a;
    }

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="Subtract" and arg[@name="a"]]/*' />
    public static DoubleComplexTriDiagMatrix Subtract(
      DoubleComplex a,
      DoubleComplexTriDiagMatrix A )
    {
      return a - A;
    }

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="Subtract" and arg[@name="A"]]/*' />
    public static DoubleComplexTriDiagMatrix Subtract(
      DoubleComplexTriDiagMatrix A,
      DoubleComplex a )
    {
      return A - a;
    }

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="Multiply" and arg[@name="a"]]/*' />
    public static DoubleComplexTriDiagMatrix Multiply(
      DoubleComplex a,
      DoubleComplexTriDiagMatrix A )
    {
      return a * A;
    }

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="Multiply" and arg[@name="A"]]/*' />
    public static DoubleComplexTriDiagMatrix Multiply(
      DoubleComplexTriDiagMatrix A,
      DoubleComplex a )
    {
      return A * a;
    }

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="Divide" and arg[@name="a"]]/*' />
    public static DoubleComplexTriDiagMatrix Divide(
      DoubleComplex a,
      DoubleComplexTriDiagMatrix A )
    {
      return a / A;
    }

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="Divide" and arg[@name="A"]]/*' />
    public static DoubleComplexTriDiagMatrix Divide(
      DoubleComplexTriDiagMatrix A,
      DoubleComplex a )
    {
      return A / a;
    }

    #endregion

    #region Conversion operators

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="ImplicitConversion"]/*'
    ///	/>
    public static implicit operator DoubleComplexTriDiagMatrix(
      DoubleTriDiagMatrix A )
    {
      // A's packed vector is converted and then read with this class's three-per-column layout and
      // A's dimensions.
      return new DoubleComplexTriDiagMatrix(
        (DoubleComplexVector)A.DataVector, A.Rows, A.Cols);
    }
    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="IDoubleComplexTriDiagMatrix"]/method[@name="ImplicitConversion"]/*'
    ///	/>
    public static implicit operator DoubleComplexTriDiagMatrix(
      FloatComplexTriDiagMatrix A )
    {
      return new DoubleComplexTriDiagMatrix(
        (DoubleComplexVector)A.DataVector, A.Rows, A.Cols);
    }

    #endregion

    #region C# operator overloads

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="unaryPlus"]/*' />
    public static DoubleComplexTriDiagMatrix operator +
      ( DoubleComplexTriDiagMatrix A )
    {
      // Returns the same instance, not a copy.
      return A;
    }

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="unaryMinus"]/*' />
    public static DoubleComplexTriDiagMatrix operator -
      ( DoubleComplexTriDiagMatrix A )
    {
      // Only band entries are written, through the indexer; every other position of B is left as
      // created.
      DoubleComplexTriDiagMatrix B = new DoubleComplexTriDiagMatrix( A.Rows, A.Cols );
      for( int i = 0; i < A.Rows; i++ )
      {
        for( int j = 0; j < A.Cols; j++ )
        {
          if( j - i <= 1 && i - j <= 1 )
            B[i, j] = -A[i, j];
        }
      }
      return B;
    }

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="equal"]/*' />
    public static bool operator ==(
       DoubleComplexTriDiagMatrix A,
       DoubleComplexTriDiagMatrix B )
    {
      // The casts to object stop this operator from calling itself. Two nulls are equal, and null
      // is never equal to a matrix.
      if( (object)A == null )
        return (object)B == null;
      return A.Equals( B );
    }

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="notEqual"]/*' />
    public static bool operator !=(
       DoubleComplexTriDiagMatrix A,
       DoubleComplexTriDiagMatrix B )
    {
      return ( !( A == B ) );
    }

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="add"]/*' />
    public static DoubleComplexTriDiagMatrix operator +(
      DoubleComplexTriDiagMatrix A, DoubleComplexTriDiagMatrix B )
    {
      // Sizes must match exactly; each of the three bands is then added element by element into
      // the new matrix's bands.
      if( !( A.SizesEqual( B.rows_, B.cols_ ) ) )
      {
        throw new MismatchedSizeException(
          "Matrices must have same dimensions for addition.",
          A.rows_, A.cols_, B.rows_, B.cols_ );
      }

      DoubleComplexTriDiagMatrix sum = new DoubleComplexTriDiagMatrix( A.rows_, A.cols_ );
      for( int i = -1; i <= 1; i++ )
      {
        DoubleComplexVector.Add( A.Diagonal( i ), B.Diagonal( i ), sum.Diagonal( i ) );
      }

      return sum;
    }

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="add" and arg[@name="a"]]/*' />
    public static DoubleComplexTriDiagMatrix operator +(
      DoubleComplex a, DoubleComplexTriDiagMatrix A )
    {
      // The scalar is added only to band entries. In 2 + A every entry outside the band stays 0,
      // so the result is not A plus 2 everywhere.
      DoubleComplexTriDiagMatrix sum = new DoubleComplexTriDiagMatrix( A.rows_, A.cols_ );

      for( int i = -1; i <= 1; i++ )
      {
        DoubleComplexVector.Add( a, A.Diagonal( i ), sum.Diagonal( i ) );
      }

      return sum;
    }

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="add" and arg[@name="A"]]/*' />
    public static DoubleComplexTriDiagMatrix operator +(
      DoubleComplexTriDiagMatrix A, DoubleComplex a )
    {
      // Addition commutes, so this reuses a + A.
      return a + A;
    }

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="subtract"]/*' />
    public static DoubleComplexTriDiagMatrix operator -(
      DoubleComplexTriDiagMatrix A, DoubleComplexTriDiagMatrix B )
    {
      if( !( A.SizesEqual( B.rows_, B.cols_ ) ) )
      {
        throw new MismatchedSizeException(
          "Matrices must have same dimensions for subtraction.",
          A.rows_, A.cols_, B.rows_, B.cols_ );
      }

      // Same size check and per-band loop as addition.
      DoubleComplexTriDiagMatrix C = new DoubleComplexTriDiagMatrix( A.rows_, A.cols_ );
      for( int i = -1; i <= 1; i++ )
      {
        DoubleComplexVector.Subtract( A.Diagonal( i ), B.Diagonal( i ), C.Diagonal( i ) );
      }

      return C;
    }

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="subtract" and arg[@name="a"]]/*' />
    public static DoubleComplexTriDiagMatrix operator -(
      DoubleComplex a, DoubleComplexTriDiagMatrix A )
    {
      // Computes a minus each band entry; entries outside the band stay zero, not a.
      DoubleComplexTriDiagMatrix C = new DoubleComplexTriDiagMatrix( A.rows_, A.cols_ );
      for( int i = -1; i <= 1; i++ )
      {
        DoubleComplexVector.Subtract( a, A.Diagonal( i ), C.Diagonal( i ) );
      }
      return C;
    }

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="subtract" and arg[@name="A"]]/*' />
    public static DoubleComplexTriDiagMatrix operator -(
      DoubleComplexTriDiagMatrix A, DoubleComplex a )
    {
      DoubleComplexTriDiagMatrix C = new DoubleComplexTriDiagMatrix( A.rows_, A.cols_ );
      for( int i = -1; i <= 1; i++ )
      {
        DoubleComplexVector.Subtract( A.Diagonal( i ), a, C.Diagonal( i ) );
      }
      return C;
    }

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="Multiply" and arg[@name="A"] and arg[@name="B"]]/*' />
    public static DoubleComplexTriDiagMatrix operator *(
      DoubleComplexTriDiagMatrix A, DoubleComplexTriDiagMatrix B )
    {
      // This is the element-wise (Schur) product of the bands, not the matrix product, so the
      // result keeps the tridiagonal shape.
      if( !( A.SizesEqual( B.rows_, B.cols_ ) ) )
      {
        throw new MismatchedSizeException(
          "Matrices must have same dimensions for Schur product.",
          A.rows_, A.cols_, B.rows_, B.cols_ );
      }

      DoubleComplexTriDiagMatrix product = new DoubleComplexTriDiagMatrix( A.rows_, A.cols_ );
      for( int i = -1; i <= 1; i++ )
      {
        DoubleComplexVector.Multiply( A.Diagonal( i ), B.Diagonal( i ), product.Diagonal( i ) );
      }

      return product;
    }

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="Multiply" and arg[@name="a"]]/*' />
    public static DoubleComplexTriDiagMatrix operator *(
      DoubleComplex a, DoubleComplexTriDiagMatrix A )
    {
      DoubleComplexTriDiagMatrix product = new DoubleComplexTriDiagMatrix( A.rows_, A.cols_ );
      for( int i = -1; i <= 1; i++ )
      {
        DoubleComplexVector.Multiply( a, A.Diagonal( i ), product.Diagonal( i ) );
      }
      return product;
    }

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="Multiply" and arg[@name="A"]]/*' />
    public static DoubleComplexTriDiagMatrix operator *(
      DoubleComplexTriDiagMatrix A, DoubleComplex a )
    {
      // Scalar multiplication commutes, so this reuses a * A.
      return a * A;
    }

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="Divide" and arg[@name="A"] and arg[@name="B"]]/*' />
    public static DoubleComplexTriDiagMatrix operator /(
      DoubleComplexTriDiagMatrix A, DoubleComplexTriDiagMatrix B )
    {
      // Only band entries are divided, so the zeros outside B's band never appear as divisors.
      if( !( A.SizesEqual( B.rows_, B.cols_ ) ) )
      {
        throw new MismatchedSizeException(
          "Matrices must have same dimensions for Schur division.",
          A.rows_, A.cols_, B.rows_, B.cols_ );
      }

      DoubleComplexTriDiagMatrix quotient = new DoubleComplexTriDiagMatrix( A.rows_, A.cols_ );
      for( int i = -1; i <= 1; i++ )
      {
        DoubleComplexVector.Divide( A.Diagonal( i ), B.Diagonal( i ), quotient.Diagonal( i ) );
      }

      return quotient;
    }

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="Divide" and arg[@name="a"]]/*' />
    public static DoubleComplexTriDiagMatrix operator /(
      DoubleComplex a, DoubleComplexTriDiagMatrix A )
    {
      // a is divided by each band entry; entries outside the band stay zero instead of becoming a
      // / 0.
      DoubleComplexTriDiagMatrix quotient = new DoubleComplexTriDiagMatrix( A.rows_, A.cols_ );
      for( int i = -1; i <= 1; i++ )
      {
        DoubleComplexVector.Divide( a, A.Diagonal( i ), quotient.Diagonal( i ) );
      }
      return quotient;
    }

    /// <include file='doc-includes/TriDiagMatrix.xml'
    /// path='class[@name="DoubleComplexTriDiagMatrix"]/method[@name="Divide" and arg[@name="A"]]/*' />
    public static DoubleComplexTriDiagMatrix operator /(
      DoubleComplexTriDiagMatrix A, DoubleComplex a )
    {
      DoubleComplexTriDiagMatrix quotient = new DoubleComplexTriDiagMatrix( A.rows_, A.cols_ );
      for( int i = -1; i <= 1; i++ )
      {
        DoubleComplexVector.Divide( A.Diagonal( i ), a, quotient.Diagonal( i ) );
      }
      return quotient;
    }
    #endregion

    #region Fields

    /// <summary>
    /// Every packed position is derived from cols_ through the three-per-column layout, while rows_
    /// bounds access and diagonal lengths.
    /// </summary>
    int rows_;
    int cols_;
    /// <summary>
    /// Packed band storage with at least 3 * cols_ entries; it may be shared with matrices made by
    /// ShallowCopy or the data constructor.
    /// </summary>
    DoubleComplexVector dataVector_;

    #endregion

    #region Serialization

    const string rowsTag_ = "Rows";
    const string colsTag_ = "Cols";
    const string dataVectorTag_ = "DataVector";
    #endregion

  }
}
