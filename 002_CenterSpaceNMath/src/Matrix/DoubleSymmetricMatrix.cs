using System;
using CenterSpace.NMath.Core;
using IndexOutOfRangeException = CenterSpace.NMath.Core.IndexOutOfRangeException;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// Symmetric matrix of type double.
  /// </summary>
  /// <remarks>
  /// The symmetric matrix uses packed column storage: only diagonal and above
  /// elements are stored.
  /// </remarks>
  [Serializable]
  public class DoubleSymmetricMatrix : ICloneable
  {
    /// <summary>
    /// Order of the matrix; the packed vector holds order_ * (order_ + 1) / 2 elements, e.g. order
    /// 4 gives 10.
    /// </summary>
    private int order_;
    /// <summary>
    /// Upper triangle packed column by column: (0,0), (0,1), (1,1), (0,2), (1,2), (2,2), and so on.
    /// </summary>
    private DoubleVector dataVector_;

    #region Constructors

    /// <summary>
    /// Constructs a symmetric matrix of size <paramref name="order"/>.
    /// </summary>
    /// <remarks>
    /// The elements of a symmetric matrix default to 0.0.
    /// </remarks>
    /// <param name="order">The order of the new symmetric matrix.</param>
    /// <example>
    /// The following example creates a symmetric matrix of order 10:
    ///
    /// <code>
    /// DoubleSymmetricMatrix m = new DoubleSymmetricMatrix( 10 );
    /// </code>
    /// </example>
    public DoubleSymmetricMatrix( int order )
    {
      order_ = order;
      // Order 3 allocates 3 * 4 / 2 = 6 elements, all starting at 0.0.
      dataVector_ = new DoubleVector( order_ * ( order_ + 1 ) / 2 );
    }


    /// <summary>
    /// Constructs a symmetric matrix from the specified data and size.
    /// </summary>
    /// <remarks>
    /// The length of the <paramref name="data"/> vector must equal the length of a
    /// packed data vector:
    ///
    /// <code>
    /// (order * ( order + 1) / 2)
    /// </code>
    /// </remarks>
    /// <param name="data">The data.</param>
    /// <exception cref="MatrixNotSquareException">Thrown if the <paramref name="data"/>
    /// length does not match any square matrix.</exception>
    public DoubleSymmetricMatrix( DoubleVector data )
    {
      // Returns -1 when the length is not a triangular number, e.g. 7 fails while 6 gives order 3.
      order_ = OrderFromPackedDataLength( data.Length );
      // The message prints order_, which is -1 at this point, not the nearest order.
      if( order_ == -1 )
      {
        throw new MatrixNotSquareException(
          String.Format( "Data length of {0} does not match any square matrix " +
          "(order of {1} is closest)", data.Length, order_ ) );
      }
      // The vector is used as given, so the new matrix shares memory with the caller's vector.
      dataVector_ = data;
    }


    /// <summary>
    /// Constructs a symmetric matrix from the specified data and size.
    /// </summary>
    /// <remarks>
    /// The length of the <paramref name="data"/> vector must equal the length of a
    /// packed data vector:
    ///
    /// <code>
    /// (order * ( order + 1) / 2)
    /// </code>
    /// </remarks>
    /// <param name="data">The data.</param>
    /// <param name="order">The order of the matrix.</param>
    /// <exception cref="MatrixNotSquareException">Thrown if the <paramref name="data"/>
    /// length is less than the appropriate length of a packed data vector.</exception>
    public DoubleSymmetricMatrix( DoubleVector data, int order )
    {
      order_ = order;
      dataVector_ = data;
      // Only a lower bound: a longer vector is accepted and its extra tail is ignored.
      if( dataVector_.Length < GetRawIndex( order_ - 1, order_ - 1 ) + 1 )
      {
        throw new MatrixNotSquareException(
          String.Format( "Data length of {0} does not match any square matrix with " +
          "order specified: {1}", dataVector_.Length, order_ ) );
      }
    }


    /// <summary>
    /// Constructor for use by other Matrix classes.
    /// </summary>
    internal DoubleSymmetricMatrix( DoubleVector dataVector, int order, bool DeepCopy )
    {
      // No length check is made and the vector is shared, so callers must pass a vector that
      // already fits the order.
      dataVector_ = dataVector;
      order_ = order;
    }


    /// <summary>
    /// Constructs a symmetric matrix from the upper triangle of a square general matrix.
    /// </summary>
    /// <exception cref="MatrixNotSquareException">Thrown if the <paramref name="A"/> is
    /// not square.</exception>
    public DoubleSymmetricMatrix( DoubleMatrix A )
    {
      if( A.Rows != A.Cols )
      {
        throw new MatrixNotSquareException( "Can only use square matrix to construct a " +
          "symmetric matrix" );
      }
      // Same count as order * (order + 1) / 2, e.g. 4 * 3 / 2 + 4 = 10.
      dataVector_ = new DoubleVector( A.Rows * ( A.Rows - 1 ) / 2 + A.Cols );
      order_ = A.Rows;

      // copy data into symmetrix matrix
      int k = 0;
      // Copies column by column, top row down to the diagonal, matching the packed layout; the
      // strict lower triangle of A is ignored.
      for( int j = 0; j < A.Cols; ++j )
      {
        for( int i = 0; i <= j; ++i )
        {
          dataVector_[k++] = A[i, j];
        }
      }
    }


    /// <summary>
    /// Serialized data carries no length check of its own, so the packed length is checked against
    /// the order after loading.
    /// </summary>
    [System.Runtime.Serialization.OnDeserialized]
    void OnDeserialized( System.Runtime.Serialization.StreamingContext s )
    {
      // Check for consistency.
      if( dataVector_.Length != GetRawIndex( order_ - 1, order_ - 1 ) + 1 )
      {
        throw new MatrixNotSquareException(
          String.Format( "Data length of {0} does not match any square matrix with " +
          "order specified: {1}", dataVector_.Length, order_ ) );
      }
    }


    #endregion Constructors

    #region Properties

    /// <summary>
    /// Number of rows.
    /// </summary>
    public int Rows
    {
      get { return order_; }
    }


    /// <summary>
    /// Number of columns.
    /// </summary>
    public int Cols
    {
      get { return order_; }
    }


    /// <summary>
    /// Order of the matrix.
    /// </summary>
    public int Order
    {
      get { return order_; }
    }


    /// <summary>
    /// Packed data vector.
    /// </summary>
    public DoubleVector DataVector
    {
      get { return dataVector_; }
      // The setter does no length check, so the new vector must already fit the current order.
      set { dataVector_ = value; }
    }


    /// <summary>
    /// Accesses the element at the specified row and column.
    /// </summary>
    /// <param name="row">The row of the element.</param>
    /// <param name="col">The column of the element.</param>
    /// <returns>The element of the symmetric matrix at the specified row and column.
    /// </returns>
    /// <exception cref="IndexOutOfRangeException">Thrown if either of the
    /// specified indices are greater the the row or column dimensions.</exception>
    public double this[int row, int col]
    {
      get
      {
        // Only the upper bound is checked; a negative index reaches GetRawIndex and the vector's
        // own indexer.
        if( row >= order_ || col >= order_ )
        {
          throw new IndexOutOfRangeException( String.Format(
            "Index [{0},{1}] is out of range.", row, col ) );
        }
        // Either (i,j) or (j,i) maps to the same slot, so reading below the diagonal returns the
        // mirrored value.
        return dataVector_[GetRawIndex( row, col )];
      }
      set
      {
        if( row >= order_ || col >= order_ )
        {
          throw new IndexOutOfRangeException( String.Format(
            "Index [{0},{1}] is out of range.", row, col ) );
        }
        // Writing (i,j) also changes (j,i), since both share one stored element.
        dataVector_[GetRawIndex( row, col )] = value;
      }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Returns the specified row without row checking.
    /// </summary>
    /// <param name="row">The row.</param>
    /// <returns>The row.</returns>
    private DoubleVector rowNR( int row )
    {
      // Builds the row through the indexer, so entries below the diagonal come from the mirrored
      // upper elements.
      DoubleVector r = new DoubleVector( order_ );
      for( int i = 0; i < order_; ++i )
      {
        r[i] = this[row, i];
      }

      return r;
    }


    /// <summary>
    /// Deep copies the matrix.
    /// </summary>
    public object Clone()
    {
      // The data vector is cloned, so the copy does not share memory with this matrix.
      return new DoubleSymmetricMatrix( (DoubleVector)dataVector_.Clone(), order_, false );
    }


    /// <summary>
    /// Deep copies "this" matrix.
    /// </summary>
    public void DeepenThisCopy()
    {
      // Clone the data vector so that it refers to a new chunk of memory containing the
      // same data.
      dataVector_ = (DoubleVector)dataVector_.Clone();
    }


    /// <summary>
    /// Creates a new symmetric matrix that shares memory with "this" matrix.
    /// </summary>
    public DoubleSymmetricMatrix ShallowCopy()
    {
      // The data vector is not cloned, so changes through either matrix show in the other.
      return new DoubleSymmetricMatrix( dataVector_, order_, false );
    }


    /// <summary>
    /// Resizes the symmetric matrix.
    /// </summary>
    /// <param name="order">The order of the resized matrix.</param>
    public void Resize( int order )
    {
      order_ = order;
      // The returned vector is dropped and dataVector_ is not reassigned, so the stored data keeps
      // its length.
      DoubleVector temp =
        dataVector_.Resize( GetRawIndex( order_ - 1, order_ - 1 ) + 1 );
    }


    /// <summary>
    /// Returns a smaller symmetric submatrix with the same upper left corner as "this."
    /// </summary>
    /// <param name="k">The order of the submatrix.</param>
    /// <returns>A <paramref name="k"/> order submatrix with the same upper left corner
    /// as "this."</returns>
    /// <exception cref="IndexOutOfRangeException">Thrown if
    /// <paramref name="k"/> is greater than the order of the matrix.</exception>
    public DoubleSymmetricMatrix LeadingSubmatrix( int k )
    {
      if( k > order_ )
      {
        throw new IndexOutOfRangeException(
          String.Format( "Leading dimension {0} greater than matrix order {1}", k, order_ ) );
      }
      // The leading k x k block is the first k * (k + 1) / 2 packed elements, since columns are
      // stored in order; e.g. k = 2 takes elements 0..2.
      return new DoubleSymmetricMatrix( dataVector_[new Range( 0, GetRawIndex( k - 1, k - 1 ) )], k, false );
    }


    /// <summary>
    /// Creates a string consisting of a grid of data elements with comma
    /// character delimiters.
    /// </summary>
    public string ToCommaSeparated()
    {
      return ToCommaSeparated( null );
    }


    /// <summary>
    /// Creates a string consisting of a grid of data elements with comma
    /// character delimiters, using the specified format string to format the output.
    /// </summary>
    public string ToCommaSeparated( string formatString )
    {
      System.Text.StringBuilder sb = new System.Text.StringBuilder();
      for( int rowInd = 0; rowInd < order_; ++rowInd )
      {
        for( int colInd = 0; colInd < order_; ++colInd )
        {
          sb.Append( dataVector_[GetRawIndex( rowInd, colInd )].ToString( formatString ) );
          // The row test is always true inside the loop, so every row ends with a newline and the
          // last one has a trailing newline.
          if( colInd == order_ - 1 &&
              rowInd <= order_ - 1 )
          {
            sb.Append( '\n' );
          }
          else
          {
            sb.Append( ',' );
          }
        }
      }
      return sb.ToString();
    }


    /// <summary>
    /// Creates a general matrix from the symmetric matrix.
    /// </summary>
    public DoubleMatrix ToGeneralMatrix()
    {
      return MatrixFunctions.ToGeneralMatrix( this );
    }


    /// <summary>
    /// Creates a string consisting of a grid of data elements with tab
    /// character delimiters.
    /// </summary>
    public string ToTabDelimited()
    {
      return ToTabDelimited( null );
    }


    /// <summary>
    /// Creates a string consisting of a grid of data elements with tab
    /// character delimiters, using the specified format string to format the output.
    /// </summary>
    public string ToTabDelimited( string formatString )
    {
      System.Text.StringBuilder sb = new System.Text.StringBuilder();
      for( int rowInd = 0; rowInd < order_; ++rowInd )
      {
        for( int colInd = 0; colInd < order_; ++colInd )
        {
          sb.Append( dataVector_[GetRawIndex( rowInd, colInd )].ToString( formatString ) );
          // As in ToCommaSeparated, the row test is always true, so every row ends with a newline.
          if( colInd == order_ - 1 &&
              rowInd <= order_ - 1 )
          {
            sb.Append( '\n' );
          }
          else
          {
            sb.Append( '\t' );
          }
        }
      }
      return sb.ToString();
    }


    /// <summary>
    /// Returns a string describing this object.
    /// </summary>
    public override string ToString()
    {
      return ToString( null );
    }


    /// <summary>
    /// Returns a string describing this object, using the specified format string to
    /// format the output.
    /// </summary>
    /// <param name="formatString">The format string to be applied to each element.</param>
    public string ToString( string formatString )
    {
      System.Text.StringBuilder sb = new System.Text.StringBuilder();

      string head = String.Format( "symmetric_matrix[{0},{1}]\n", order_, order_ );
      sb.Append( head );

      for( int rowInd = 0; rowInd < order_; rowInd++ )
      {
        for( int colInd = 0; colInd < order_; ++colInd )
        {
          sb.Append( dataVector_[GetRawIndex( rowInd, colInd )].ToString( formatString ) );
          sb.Append( ' ' );
          // Rows are separated by a line break; the last row gets none before the closing bracket.
          if( colInd == order_ - 1 && rowInd < order_ - 1 )
          {
            sb.Append( "\n  " );
          }
        }
      }

      sb.Append( ']' );

      return sb.ToString();
    }


    /// <summary>
    /// Determines whether the specified <see cref="T:System.Object"/>
    /// is equal to the current <see cref="DoubleSymmetricMatrix"/>.
    /// </summary>
    /// <param name="o">The <see cref="T:System.Object"/> to compare with the
    /// current <see cref="T:System.Object"/>.</param>
    /// <returns>
    /// True if the specified <see cref="T:System.Object"/> is equal to the
    /// current <see cref="T:System.Object"/>; otherwise, false.
    /// </returns>
    public override bool Equals( object o )
    {
      // If object is null or is not an DoubleSymmetricMatrix return false;
      if( o == null || o.GetType() != GetType() )
      {
        return false;
      }

      DoubleSymmetricMatrix other = (DoubleSymmetricMatrix)o;

      if( other.order_ != order_ ) return false;
      // Equality compares the packed vectors, so two matrices of the same order compare equal
      // element by element.
      return dataVector_.Equals( other.DataVector );
    }


    /// <summary>
    /// Serves as a hash function for a particular type.
    /// </summary>
    /// <returns>
    /// A hash code for the current <see cref="DoubleSymmetricMatrix"/>.
    /// </returns>
    public override int GetHashCode()
    {
      // The order is mixed in as well as the data, so equal matrices always give equal hash codes.
      return dataVector_.GetHashCode() ^ order_;
    }


    #region Private Function

    /// <summary>
    /// Retrieve the index into packed symmetric matrix.
    /// </summary>
    private int GetRawIndex( int row, int col )
    {
      // The triangle is only stored with row <= col, so a lower-triangle index swaps to its
      // mirror. E.g. (1,2) gives 2 * 3 / 2 + 1 = 4, and (2,1) gives the same.
      return ( row <= col ) ? ( col * ( col + 1 ) / 2 + row ) : GetRawIndex( col, row );
    }


    private int OrderFromPackedDataLength( int dataLength )
    {
      // Solves n(n+1) = 2 * length. Flooring the square root gives the only candidate n, e.g.
      // length 6 gives 12, sqrt 3.46 floors to 3, and 3 * 4 = 12 matches.
      int tempLength = 2 * dataLength;
      int ret = (int)Math.Floor( Math.Sqrt( tempLength ) );
      if( ( ret * ( ret + 1 ) ) == tempLength )
      {
        return ret;
      }
      return -1;
    }

    #endregion Private Function

    #region Functional programming

    /// <summary>
    /// Returns a new matrix created by applying the specified function to each element
    /// of this matrix.
    /// </summary>
    public DoubleSymmetricMatrix Apply( Func<double, double> function )
    {
      // Acting on the packed vector gives each stored element once, and the mirrored entries
      // follow from it.
      return new DoubleSymmetricMatrix( dataVector_.Apply( function ), order_ );
    }


    /// <summary>
    /// Returns a new matrix created by applying the specified two argument function
    /// to this matrix and an integer.
    /// </summary>
    public DoubleSymmetricMatrix Apply( Func<double, int, double> function, int x )
    {
      return new DoubleSymmetricMatrix( dataVector_.Apply( function, x ), order_ );
    }


    /// <summary>
    /// Returns a new matrix created by applying the specified two argument function
    /// to this matrix and a double value.
    /// </summary>
    public DoubleSymmetricMatrix Apply( Func<double, double, double> function, double x )
    {
      return new DoubleSymmetricMatrix( dataVector_.Apply( function, x ), order_ );
    }


    /// <summary>
    /// Returns a new matrix created by applying the specified two argument function
    /// to this matrix and another symmetric matrix.
    /// </summary>
    public DoubleSymmetricMatrix Apply( Func<double, double, double> function, DoubleSymmetricMatrix B )
    {
      if( order_ != B.Order )
      {
        throw new MismatchedSizeException( "Mismatched sizes in Apply function",
          order_, B.Order );
      }
      // Both matrices use the same packed layout, so matching indices are matching (i,j)
      // positions.
      return new DoubleSymmetricMatrix( dataVector_.Apply( function, B.DataVector ), order_ );
    }


    /// <summary>
    /// Return a new vector created by applying the specified function to each
    /// row of the matrix.
    ///
    /// The function should take a <c>DoubleVector</c> and return a double.
    /// </summary>
    public DoubleVector Apply( Func<DoubleVector, double> function )
    {
      DoubleVector retVect = new DoubleVector( order_ );

      for( int i = 0; i < order_; i++ )
      {
        // Each row is rebuilt in full, including the mirrored entries, before the function is
        // called.
        retVect[i] = function( rowNR( i ) );
      }
      return retVect;
    }


    /// <summary>
    /// Transforms each element in "this" matrix by applying the specified function to the
    /// value of the element.
    /// </summary>
    public void Transform( Func<double, double> function )
    {
      // The vector is changed in place; the returned reference is not needed.
      DoubleVector ignored = dataVector_.Transform( function );
    }


    /// <summary>
    /// Transforms each element of "this" matrix by applying the specified two argument
    /// function to the value of the element and an integer.
    /// </summary>
    public void Transform( Func<double, int, double> function, int x )
    {
      DoubleVector ignored = dataVector_.Transform( function, x );
    }


    /// <summary>
    /// Transforms each element of "this" matrix by applying the specified two argument
    /// function to the value of the element and a double value.
    /// </summary>
    public void Transform( Func<double, double, double> function, double x )
    {
      DoubleVector ignored = dataVector_.Transform( function, x );
    }


    /// <summary>
    /// Transforms each element of "this" matrix by applying the specified two argument
    /// function to the value of the element and another symmetric matrix.
    /// </summary>
    public void Transform( Func<double, double, double> function, DoubleSymmetricMatrix B )
    {
      if( order_ != B.Order )
      {
        throw new MismatchedSizeException( "Mismatched sizes in Transform operation",
          order_, B.Order );
      }
      DoubleVector ignored = dataVector_.Transform( function, B.DataVector );
    }


    #endregion Functional programming

    #region Straight math functions

    /// <summary>
    /// Returns the matrix transpose.
    /// </summary>
    /// <returns>The matrix transpose.</returns>
    public DoubleSymmetricMatrix Transpose()
    {
      // A symmetric matrix equals its transpose, so this same object is returned, not a copy.
      return this;
    }


    /// <summary>
    /// Unary minus operator.
    /// </summary>
    public static DoubleSymmetricMatrix Negate( DoubleSymmetricMatrix A )
    {
      return -A;
    }


    /// <summary>
    /// Binary addition operator for symmetric matrices of type double.
    /// </summary>
    /// <param name="A">The symmetric matrix left hand argument of the addition.</param>
    /// <param name="B">The symmetric matrix right hand argument of the addition.</param>
    /// <returns>The symmetric matrix result of the addition.</returns>
    public static DoubleSymmetricMatrix Add( DoubleSymmetricMatrix A, DoubleSymmetricMatrix B )
    {
      return A + B;
    }


    /// <summary>
    /// Binary addition operator for symmetric matrices of type double.
    /// </summary>
    /// <param name="A">The symmetric matrix left hand argument of the addition.</param>
    /// <param name="s">The double right hand argument of the addition.</param>
    /// <returns>The symmetric matrix result of the addition.</returns>
    public static DoubleSymmetricMatrix Add( DoubleSymmetricMatrix A, double s )
    {
      return A + s;
    }


    /// <summary>
    /// Binary addition operator for symmetric matrices of type double.
    /// </summary>
    /// <param name="A">The symmetric matrix left hand argument of the addition.</param>
    /// <param name="s">The double left hand argument of the addition.</param>
    /// <returns>The symmetric matrix result of the addition.</returns>
    public static DoubleSymmetricMatrix Add( double s, DoubleSymmetricMatrix A )
    {
      return A + s;
    }


    /// <summary>
    /// Binary subtraction operator for symmetric matrices of type double.
    /// </summary>
    /// <param name="A">The symmetric matrix left hand argument of the subtraction.</param>
    /// <param name="B">The symmetric matrix right hand argument of the subtraction.</param>
    /// <returns>The symmetric matrix result of the subtraction.</returns>
    public static DoubleSymmetricMatrix Subtract( DoubleSymmetricMatrix A, DoubleSymmetricMatrix B )
    {
      return A - B;
    }


    /// <summary>
    /// Binary subtraction operator for symmetric matrices of type double.
    /// </summary>
    /// <param name="A">The symmetric matrix left hand argument of the subtraction.</param>
    /// <param name="s">The double right hand argument of the subtraction.</param>
    /// <returns>The symmetric matrix result of the subtraction.</returns>
    public static DoubleSymmetricMatrix Subtract( DoubleSymmetricMatrix A, double s )
    {
      return A - s;
    }


    /// <summary>
    /// Binary subtraction operator for symmetric matrices of type double.
    /// </summary>
    /// <param name="A">The symmetric matrix left hand argument of the subtraction.</param>
    /// <param name="s">The double left hand argument of the subtraction.</param>
    /// <returns>The symmetric matrix result of the subtraction.</returns>
    public static DoubleSymmetricMatrix Subtract( double s, DoubleSymmetricMatrix A )
    {
      return s - A;
    }


    /// <summary>
    /// Binary multiplication operator for symmetric matrices of type double.
    /// </summary>
    /// <param name="A">The symmetric matrix left hand argument of the multiplication.</param>
    /// <param name="B">The symmetric matrix right hand argument of
    /// the multiplication.</param>
    /// <returns>The symmetric matrix result of the multiplication.</returns>
    public static DoubleSymmetricMatrix Multiply( DoubleSymmetricMatrix A, DoubleSymmetricMatrix B )
    {
      return A * B;
    }


    /// <summary>
    /// Binary multiplication operator for symmetric matrices of type double.
    /// </summary>
    /// <param name="A">The symmetric matrix left hand argument of the multiplication.</param>
    /// <param name="s">The double right hand argument of the multiplication.</param>
    /// <returns>The symmetric matrix result of the multiplication.</returns>
    public static DoubleSymmetricMatrix Multiply( DoubleSymmetricMatrix A, double s )
    {
      return s * A;
    }


    /// <summary>
    /// Binary multiplication operator for symmetric matrices of type double.
    /// </summary>
    /// <param name="A">The symmetric matrix left hand argument of the multiplication.</param>
    /// <param name="s">The double left hand argument of the multiplication.</param>
    /// <returns>The symmetric matrix result of the multiplication.</returns>
    public static DoubleSymmetricMatrix Multiply( double s, DoubleSymmetricMatrix A )
    {
      return s * A;
    }


    /// <summary>
    /// Binary division operator for symmetric matrices of type double.
    /// </summary>
    /// <param name="A">The symmetric matrix left hand argument of the division.</param>
    /// <param name="B">The symmetric matrix right hand argument of the division.</param>
    /// <returns>The symmetric matrix result of the division.</returns>
    public static DoubleSymmetricMatrix Divide( DoubleSymmetricMatrix A, DoubleSymmetricMatrix B )
    {
      return A / B;
    }


    /// <summary>
    /// Binary division operator for symmetric matrices of type double.
    /// </summary>
    /// <param name="A">The symmetric matrix left hand argument of the division.</param>
    /// <param name="s">The double right hand argument of the division.</param>
    /// <returns>The symmetric matrix result of the division.</returns>
    public static DoubleSymmetricMatrix Divide( DoubleSymmetricMatrix A, double s )
    {
      return A / s;
    }


    /// <summary>
    /// Binary division operator for symmetric matrices of type double.
    /// </summary>
    /// <param name="A">The symmetric matrix left hand argument of the division.</param>
    /// <param name="s">The double left hand argument of the division.</param>
    /// <returns>The symmetric matrix result of the division.</returns>
    public static DoubleSymmetricMatrix Divide( double s, DoubleSymmetricMatrix A )
    {
      return s / A;
    }

    #endregion Straight math functions

    #endregion Methods

    #region Operators

    /// <summary>
    /// Implicit conversion from a symmetric matrix of type float.
    /// </summary>
    public static implicit operator DoubleSymmetricMatrix( FloatSymmetricMatrix A )
    {
      // The order is worked out from the packed length, so a bad length throws
      // MatrixNotSquareException.
      return new DoubleSymmetricMatrix( (DoubleVector)A.DataVector );
    }


    /// <summary>
    /// Unary plus operator.
    /// </summary>
    public static DoubleSymmetricMatrix operator +( DoubleSymmetricMatrix A )
    {
      // Returns the same object, not a copy.
      return A;
    }


    /// <summary>
    /// Unary minus operator.
    /// </summary>
    public static DoubleSymmetricMatrix operator -( DoubleSymmetricMatrix A )
    {
      return new DoubleSymmetricMatrix( -A.dataVector_, A.order_ );
    }


    /// <summary>
    /// Increments each element of the matrix.
    /// </summary>
    public static DoubleSymmetricMatrix operator ++( DoubleSymmetricMatrix A )
    {
      // Changes A in place and returns it, so both prefix and postfix forms see the changed
      // matrix.
      A.DataVector++;
      return A;
    }


    /// <summary>
    /// Decrements each element of the matrix.
    /// </summary>
    public static DoubleSymmetricMatrix operator --( DoubleSymmetricMatrix A )
    {
      A.DataVector--;
      return A;
    }


    /// <summary>
    /// Equality operator.
    /// </summary>
    public static bool operator ==( DoubleSymmetricMatrix A, DoubleSymmetricMatrix B )
    {
      // The cast to object avoids calling this operator again while testing for null.
      if( (object)A == null )
      {
        return (object)B == null;
      }
      return A.Equals( B );
    }


    /// <summary>
    /// Inequality operator.
    /// </summary>
    public static bool operator !=( DoubleSymmetricMatrix A, DoubleSymmetricMatrix B )
    {
      return !( A == B );
    }


    /// <summary>
    /// Element-wise addition of two symmetric matrices.
    /// </summary>
    public static DoubleSymmetricMatrix operator +( DoubleSymmetricMatrix A, DoubleSymmetricMatrix B )
    {
      if( A.order_ != B.order_ )
      {
        throw new MismatchedSizeException( "Mismatched sizes in addition operator",
          A.order_, B.order_ );
      }
      return new DoubleSymmetricMatrix( A.dataVector_ + B.dataVector_, A.order_ );
    }


    /// <summary>
    /// Adds a scalar to each element of a symmetric matrix.
    /// </summary>
    public static DoubleSymmetricMatrix operator +( DoubleSymmetricMatrix A, double s )
    {
      return new DoubleSymmetricMatrix( A.dataVector_ + s, A.order_ );
    }


    /// <summary>
    /// Adds a scalar to each element of a symmetric matrix.
    /// </summary>
    public static DoubleSymmetricMatrix operator +( double s, DoubleSymmetricMatrix A )
    {
      return new DoubleSymmetricMatrix( A.dataVector_ + s, A.order_ );
    }


    /// <summary>
    /// Element-wise subtraction of two symmetric matrices.
    /// </summary>
    public static DoubleSymmetricMatrix operator -( DoubleSymmetricMatrix A, DoubleSymmetricMatrix B )
    {
      if( A.order_ != B.order_ )
      {
        throw new MismatchedSizeException( "Mismatched sizes in subtraction operator",
          A.order_, B.order_ );
      }
      return new DoubleSymmetricMatrix( A.dataVector_ - B.dataVector_, A.order_ );
    }


    /// <summary>
    /// Subtracts a scalar from each element of a symmetric matrix.
    /// </summary>
    public static DoubleSymmetricMatrix operator -( DoubleSymmetricMatrix A, double s )
    {
      return new DoubleSymmetricMatrix( A.dataVector_ - s, A.order_ );
    }


    /// <summary>
    /// Subtracts each element of a symmetric matrix from a scalar.
    /// </summary>
    public static DoubleSymmetricMatrix operator -( double s, DoubleSymmetricMatrix A )
    {
      return new DoubleSymmetricMatrix( s - A.dataVector_, A.order_ );
    }


    /// <summary>
    /// Element-wise multiplication of two symmetric matrices.
    /// </summary>
    public static DoubleSymmetricMatrix operator *( DoubleSymmetricMatrix A, DoubleSymmetricMatrix B )
    {
      if( A.order_ != B.order_ )
      {
        throw new MismatchedSizeException( "Mismatched sizes in multiplication operator",
          A.order_, B.order_ );
      }
      // The product is element by element, not a matrix product, and it stays symmetric.
      return new DoubleSymmetricMatrix( A.dataVector_ * B.dataVector_, A.order_ );
    }


    /// <summary>
    /// Multiplies each element of a symmetric matrix by a scalar.
    /// </summary>
    public static DoubleSymmetricMatrix operator *( DoubleSymmetricMatrix A, double s )
    {
      return new DoubleSymmetricMatrix( A.dataVector_ * s, A.order_ );
    }


    /// <summary>
    /// Multiplies each element of a symmetric matrix by a scalar.
    /// </summary>
    public static DoubleSymmetricMatrix operator *( double s, DoubleSymmetricMatrix A )
    {
      return A * s;
    }


    /// <summary>
    /// Element-wise division of two symmetric matrices.
    /// </summary>
    public static DoubleSymmetricMatrix operator /( DoubleSymmetricMatrix A, DoubleSymmetricMatrix B )
    {
      if( A.order_ != B.order_ )
      {
        throw new MismatchedSizeException( "Mismatched sizes in division operator",
          A.order_, B.order_ );
      }
      return new DoubleSymmetricMatrix( A.dataVector_ / B.dataVector_, A.order_ );
    }


    /// <summary>
    /// Divides each element of a symmetric matrix by a scalar.
    /// </summary>
    public static DoubleSymmetricMatrix operator /( DoubleSymmetricMatrix A, double s )
    {
      return new DoubleSymmetricMatrix( A.dataVector_ / s, A.order_ );
    }


    /// <summary>
    /// Divides a scalar by each element of a symmetric matrix.
    /// </summary>
    public static DoubleSymmetricMatrix operator /( double s, DoubleSymmetricMatrix A )
    {
      return new DoubleSymmetricMatrix( s / A.dataVector_, A.order_ );
    }

    #endregion Operators
  }
}
