using System;
using System.Text;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;
using ArnoldiSupport;
using IndexOutOfRangeException = CenterSpace.NMath.Core.IndexOutOfRangeException;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// Represents a matrix that has double precision elements in the upper or lower triangle
  /// and zeros in the other triangle.
  /// </summary>
  /// <example>
  ///   <para>The following code creates several matrices and shows their contents.  Notice
  ///   the zeros in the upper-right triangle of the matrices.
  ///   </para>
  ///   <code lang="C#">
  ///     double[,] L = { 
  ///                     { 2.0, 0.0, 0.0, 0.0 },
  ///                     { 1.0, 3.0, 0.0, 0.0 },
  ///                     { 0.5, 1.5, 1.0, 0.0 },
  ///                     { 0.3, 0.9, 0.5, 0.5 }
  ///                   };
  ///     DoubleLowerTriMatrix lowerTri = new DoubleLowerTriMatrix( L );
  ///     Console.WriteLine( lowerTri );
  ///     Console.WriteLine();
  /// 
  ///     DoubleUpperTriMatrix upperTri = (DoubleUpperTriMatrix)lowerTri.Transpose();
  ///     Console.WriteLine( upperTri );
  ///     Console.WriteLine();
  /// 
  ///     DoubleSymmetricMatrix sym = new DoubleSymmetricMatrix(
  ///                        lowerTri * upperTri );
  ///     Console.WriteLine( sym );
  ///     
  ///     // This code produces the following output:
  ///     //
  ///     // [ 4 4:
  ///     //   2 0 0 0
  ///     //   1 3 0 0
  ///     //   0.5 1.5 1 0
  ///     //   0.3 0.9 0.5 0.5 ]
  ///     //
  ///     // [ 4 4:
  ///     //   2 1 0.5 0.3
  ///     //   0 3 1.5 0.9
  ///     //   0 0 1 0.5
  ///     //   0 0 0 0.5 ]
  ///     //
  ///     // [ 4 4:
  ///     //   4 2 1 0.6
  ///     //   2 10 4.5 2.7
  ///     //   1 4.5 3.5 2
  ///     //   0.6 2.7 2 1.34 ]
  ///   </code>
  /// </example>
  [Serializable] public class DoubleLowerTriMatrix : ICloneable
  {
    #region Embedded Types

    private const string DataVectorKey = "DataVector";
    private const string OrderKey = "Order";
    #endregion // Embedded types

    private int order_;
    private DoubleVector dataVector_;

    /// <summary>
    /// Constructs a DoubleLowerTriMatrix object with the given order.
    /// </summary>
    /// <param name="order">The order (number of rows = number of columns) of the matrix.</param>
    public DoubleLowerTriMatrix( int order )
    {
      order_ = order;
      // Index2D(n-1,n-1)+1 = n(n+1)/2 packed elements; order 4 gives 10. An order of 0 gives 0.
      dataVector_ = new DoubleVector( Index2D( order_-1, order_-1 ) + 1 );
    }


    /// <summary>
    /// Constructs a new DoubleLowerTriMatrix from the given DoubleVector.
    /// </summary>
    /// <param name="data">
    /// The input vector, in row-major storage.
    /// </param>
    /// <exception cref="MatrixNotSquareException">
    /// <paramref name="data"/> can not fill the lower triangle.
    /// </exception>
    public DoubleLowerTriMatrix( DoubleVector data )
    {
      // The packed length must be a triangular number; 6 gives order 3, while 7 yields -1 and
      // throws. An empty vector gives order 0.
      order_ = Is2CompleteTrangle( data.Length );
      if( order_ == -1 )
      {
        throw new MatrixNotSquareException(
          string.Format( ResourceLookup.GetString(6711), data.Length, order_ ) );
      }
      // The vector is kept by reference, so changes made through the matrix are visible to the
      // caller and the reverse.
      dataVector_ = data;
    }

    /// <summary>
    /// Constructs a new DoubleLowerTriMatrix from the given DoubleVector and order.
    /// </summary>
    /// <param name="data">
    /// The input vector, in row-major storage.
    /// </param>
    /// <param name="order">
    /// The order of the matrix.
    /// </param>
    /// <exception cref="MatrixNotSquareException">
    /// <paramref name="data"/> is insufficient to fill the lower triangle of a matrix 
    /// of order <paramref name="order"/>.
    /// </exception>
    public DoubleLowerTriMatrix( DoubleVector data, int order )
    {
      order_ = order;
      dataVector_ = data;
      // A longer vector is allowed; elements past n(n+1)/2 are never indexed, but they still take
      // part in Equals and the element-wise operators.
      if( dataVector_.Length < Index2D( order_-1, order_-1 ) + 1 )
      {
        throw new MatrixNotSquareException(
          string.Format( ResourceLookup.GetString(6557), dataVector_.Length, order_ ) );
      }
    }

    // For internal shallow-copy functions
    internal 
    DoubleLowerTriMatrix( DoubleVector doubleVector, int order, bool dummy )
    {
      dataVector_ = doubleVector;
      order_ = order;
    }

    /// <summary>
    /// Constructs a DoubleLowerTriMatrix object from the given DoubleMatrix.
    /// </summary>
    /// <param name="A">
    /// The DoubleMatrix to be used to create the new DoubleLowerTriMatrix.
    /// </param>
    public DoubleLowerTriMatrix( DoubleMatrix A )
    {
      if( A.Rows != A.Cols )
      {
        throw new MatrixNotSquareException(
          ResourceLookup.GetString(6849) );
      }

      // n(n-1)/2 + n equals n(n+1)/2, the packed size for a square n-by-n matrix.
      dataVector_ = new DoubleVector(
        A.Rows*(A.Rows-1)/2 + A.Cols );
      order_ = A.Rows;

      int k = 0;
      for( int i=0; i<A.Rows; i++ )
      {
        for( int j=0; j<=i; j++ )
        {
          // Rows are stored one after another, so row i starts at i(i+1)/2 — the same layout that
          // Index2D expects.
          dataVector_[k++] = A[i,j];     // (i,j)-element of a lower triangular matrix
        }
      }
    }

    /// <summary>
    /// Constructs a new <c>DoubleLowerTriMatrix</c>
    /// from the given leading <c>order x order</c> submatrix of the 
    /// given <c>DoubleMatrix</c> <paramref name="A"/>.
    /// </summary>
    /// <param name="A">
    /// The <see cref="DoubleMatrix"/> to be used to create the new
    /// <see cref="DoubleLowerTriMatrix"/>.
    /// </param>
    /// <param name="order">
    /// <para>
    /// The order of the matrix to construct.
    /// </para>
    /// <para>
    /// <paramref name="order"/> must not exceed 
    /// Math.Min( <paramref name="A"/>.Rows, <paramref name="A"/>.Cols ).
    /// </para>
    /// </param>
    public DoubleLowerTriMatrix( DoubleMatrix A, int order )
    {
      // The order is first bounded by the smaller dimension of A, so a rectangular A is accepted
      // as long as order fits.
      order_ = (A.Rows < A.Cols) ? A.Rows : A.Cols;
      if( order > order_ )
      {
        throw new IndexOutOfRangeException(
          string.Format( ResourceLookup.GetString(6981), order ) );
      }
      order_ = order;

      dataVector_ = new DoubleVector(
        order_*(order_-1)/2 + order_ );

      int k = 0;
      for( int i=0; i<order_; i++ )
      {
        for( int j=0; j<=i; j++ )
        {
          dataVector_[k++] = A[i,j];     // (i,j)-element of a lower triangular matrix

        }
      }
    }



    /// <summary>
    /// Construct a new DoubleLowerTriMatrix from the lower triangle,
    /// including the diagonal, of a DoubleSymmetricMatrix.
    /// </summary>
    /// <param name="A">
    /// DoubleSymmetricMatrix used to construct the DoubleLowerTriMatrix.
    /// </param>
    public DoubleLowerTriMatrix( DoubleSymmetricMatrix A )
      :
      this( A.DataVector, A.Order )
    {}

    #region Properties

    /// <include file='codedoc/comments.xml' path='comments/rows/*' />
    public int Rows
    {
      get { return order_; }
    }

    /// <include file='codedoc/comments.xml' path='comments/cols/*' />
    public int Cols
    {
      get { return order_; }
    }

    /// <summary>
    /// The order (number rows = number of columns) of the matrix.
    /// </summary>
    public int Order
    {
      get { return order_; }
    }

    /// <summary>
    /// Access to the underlying data vector.
    /// </summary>
    /// <remarks>
    ///   This vector contains the elements of the matrix, stored 
    ///   in a row-major format. For example, the lower-triangular matrix
    ///   <c align="left"><![CDATA[ [   1 0 0:
    ///              2 3 0:
    ///              4 5 6 ] ]]></c> would be stored 
    ///   in the data vector as the following sequence of numbers: <c>1 2 3 4 5 6</c>.
    /// </remarks>
    public DoubleVector DataVector { get { return dataVector_; } }

    #endregion // Properties

    #region Indexers

    /// <include file='codedoc/comments.xml' path='comments/indexer[@name="1"]/*' />
    public double this[int row, int col]
    {
      get
      {
        // Only the upper bounds are checked here; negative indices reach the data vector's own
        // indexer.
        if( row >= order_ || col >= order_ )
        {
          throw new IndexOutOfRangeException(
            string.Format( ResourceLookup.GetString(4586),
              row, col ) );
        }

        // Entries above the diagonal are not stored and always read as zero.
        if( col > row ) return 0;

        return dataVector_[Index2D( row, col )];
      }
      set
      {
        if( row >= order_ || col >= order_ )
        {
          throw new IndexOutOfRangeException(
            string.Format( ResourceLookup.GetString(4586),
              row, col ) );
        }
        if( col > row )
        {
          // Writing zero above the diagonal is accepted silently, so generic code that clears a
          // whole matrix still works; any nonzero value throws.
          if( value != 0 )
          {
            throw new NonModifiableElementException( string.Format( ResourceLookup.GetString(6018), row, col ) );
          }
          // else, don't set element
        }
        else
        {
          dataVector_[Index2D( row, col )] = value;
        }
      }
    }
    #endregion

    #region ICloneable Members

    /// <include file='codedoc/cloneable.xml' path='cloneable/object/*' />
    public object Clone()
    {
      // The bool constructor is used so the clone keeps the same order even if the data vector is
      // longer than the packed size.
      return new DoubleLowerTriMatrix(
        (DoubleVector)dataVector_.Clone(), order_, false );
    }

    /// <summary>
    /// Gives this DoubleLowerTriMatrix its own copy of the underlying data.
    /// </summary>
    /// <remarks>
    /// After calling this method Clients can be certain they have unique
    /// read-write data access.  This method is called internally when we need
    /// to enforce pass-by-value semantics.
    /// </remarks>
    public void DeepenThisCopy()
    {
      dataVector_ = (DoubleVector)dataVector_.Clone();
    }

    /// <summary>
    /// Creates a new DoubleLowerTriMatrix that shares a reference to the same data
    /// as the original.
    /// </summary>
    /// <returns>
    /// New DoubleLowerTriMatrix that references the same data.
    /// </returns>
    /// <remarks>
    /// <para>A shallow copy of a DoubleLowerTriMatrix is another 
    /// DoubleLowerTriMatrix that references the same data.</para>
    /// </remarks>
    public DoubleLowerTriMatrix ShallowCopy()
    {
      return new DoubleLowerTriMatrix( dataVector_, order_, false );
    }

    #endregion

    /// <summary>
    /// Returns a new DoubleLowerTriMatrix of order <c>k</c> containing the leading
    /// <c>k x k</c> submatrix of this DoubleLowerTriMatrix.
    /// </summary>
    /// <param name="k">Order of the desired submatrix.</param>
    /// <returns>The desired leading submatrix.</returns>
    public DoubleLowerTriMatrix LeadingSubmatrix( int k )
    {
      if( k > order_ )
      {
        throw new IndexOutOfRangeException(
          string.Format( ResourceLookup.GetString(6145),
            k, order_ ) );
      }
      // Because storage is row-major packed, the leading k-by-k triangle is a prefix of the data:
      // entries 0 through Index2D(k-1,k-1). For k=2 that is elements 0..2. The result is a view
      // over the same data.
      return new DoubleLowerTriMatrix(
        dataVector_[new Range( 0, Index2D( k-1, k-1 ) )], k, false );
    }

    /// <summary>
    /// Resize the lower triangular matrix.
    /// </summary>
    /// <param name="order">New order (number rows = number of columns) of the matrix.</param>
    /// <remarks>
    /// No assumptions can be made about the contents of the matrix
    /// after a resize, due to reallocation of the underlying storage.
    /// </remarks>
    public void Resize( int order )
    {
      order_ = order;
      // Growing or shrinking keeps the row-major prefix, but the remark above makes no promise
      // about contents after a resize.
      dataVector_.Resize( Index2D( order_-1, order_-1 ) + 1 );
    }

    /// <summary>
    /// Converts the matrix to a string in comma-separated form.
    /// </summary>
    public string ToCommaSeparated()
    {
      return this.ToCommaSeparated( null );
    }

    /// <summary>
    /// Converts the matrix to a string in comma-separated form, using the specified
    /// format for each element.
    /// </summary>
    /// <param name="formatString">Format passed to the DoubleToString() function for
    /// each element of the matrix.</param>
    /// <returns>String representing the matrix.</returns>
    public string ToCommaSeparated( string formatString )
    {
      double zero = 0.0;

      StringBuilder sb = new StringBuilder();
      for( int i=0; i<order_; i++ )
      {
        for( int j=0; j<order_; j++ )
        {
          if( j>i )
            sb.Append( zero.ToString( formatString ) );
          else
            sb.Append( dataVector_[Index2D( i, j )].ToString( formatString ) );
          // The condition i<=order_-1 is always true inside the loop, so every row ends with a
          // newline, including the last one.
          if( j==order_-1 && i<=order_-1 )
            sb.Append( '\n' );
          else
            sb.Append( ',' );
        }
      }
      return sb.ToString();
    }
    /// <summary>
    /// Returns a DoubleMatrix containing the elements of this triangular matrix.
    /// </summary>
    public DoubleMatrix ToGeneralMatrix()
    {
      return MatrixFunctions.ToGeneralMatrix( this );
    }
    /// <summary>
    /// Converts the matrix to a string in tab-delimited form.
    /// </summary>
    public string ToTabDelimited()
    {
      return this.ToTabDelimited( null );
    }
    /// <summary>
    /// Converts the matrix to a string in tab-delimited form, using the specified
    /// format for each element.
    /// </summary>
    /// <param name="formatString">Format passed to the DoubleToString() function for
    /// each element of the matrix.</param>
    /// <returns>String representing the matrix.</returns>
    public string ToTabDelimited( string formatString )
    {
      double zero = 0.0;

      StringBuilder sb = new StringBuilder();
      for( int i=0; i<order_; i++ )
      {
        for( int j=0; j<order_; j++ )
        {
          if( j>i )
            sb.Append( zero.ToString( formatString ) );
          else
            sb.Append( dataVector_[Index2D( i, j )].ToString( formatString ) );
          if( j==order_-1 && i<=order_-1 )
            sb.Append( '\n' );
          else
            sb.Append( '\t' );
        }
      }
      return sb.ToString();
    }

    /// <summary>
    /// Returns the matrix converted to a string.
    /// </summary>
    public override string ToString()
    {
      return ToString( null );
    }

    /// <summary>
    /// Returns the matrix converted to a string using the specified
    /// format for each element.
    /// </summary>
    /// <param name="formatString">Format passed to the ToString() function for
    /// each element of the matrix.</param>
    /// <returns>String representing the matrix.</returns>
    public string ToString( string formatString )
    {
      double zero = 0.0;
      StringBuilder sb = new StringBuilder();

      string txt = string.Format( ResourceLookup.GetString(6252), order_, order_ );
      sb.Append( txt );

      for( int i = 0; i < order_; i++ )
      {
        for( int j = 0; j < order_; j++ )
        {
          if( j > i )
            sb.Append( zero.ToString( formatString ) );
          else
            sb.Append( dataVector_[Index2D( i, j )].ToString( formatString ) );
          sb.Append( ' ' );
          // The line break goes only between rows, not after the last row, before the closing
          // bracket.
          if( j == order_ - 1 && i < order_ - 1  )
            sb.Append( "\n  " );
        }
      }
      sb.Append( ']' );
      return sb.ToString();
    }

    /// <summary>
    /// Returns true if this DoubleLowerTriMatrix is the same size, 
    /// and has the same elements as the given DoubleLowerTriMatrix o.
    /// </summary>
    public override bool Equals( object o )
    {
      if( o == null || o.GetType() != this.GetType() )
      {
        return false;
      }

      DoubleLowerTriMatrix that = (DoubleLowerTriMatrix)o;
      if( that.order_ != order_ )
      {
        return false;
      }

      // Equality compares the whole data vector, so any surplus elements beyond the packed size
      // affect the result.
      return dataVector_.Equals( that.DataVector );
    }

    /// <summary>
    /// Returns a hash code for this DoubleMatrix.
    /// </summary>
    public override int GetHashCode()
    {
      // The hash mixes the order with the data's hash, so matrices that compare equal produce the
      // same value.
      return dataVector_.GetHashCode() ^ order_;
    }

    /// <summary>
    /// Returns a lazy evaluation of the transpose of the upper-triangular 
    /// matrix.
    /// </summary>
    public DoubleUpperTriMatrix Transpose()
    {
      // The upper-triangular result reuses the same packed vector; row-major lower storage is read
      // as column-major upper storage, so no data is copied.
      return new DoubleUpperTriMatrix( dataVector_, order_, false );
    }

    // convert row & column indexes into 1D index
    private int Index2D( int row, int col )
    {
      // Row r begins after 1+2+...+r = r(r+1)/2 elements. For example, (2,1) maps to 3+1 = 4. The
      // method assumes col <= row.
      return row*(row+1)/2 + col;
    }

    // If an input scalar is a complete triangle number, return that number.
    // Otherwise, return -1
    private int Is2CompleteTrangle( int n )
    {
      int n2 = 2*n;
      // For n = k(k+1)/2, sqrt(2n) lies between k and k+1, so its floor recovers k. For n=10,
      // sqrt(20)≈4.47 gives k=4, and 4*5=20 matches.
      int k = (int)Math.Floor( Math.Sqrt( n2 ) );
      if( k*(k+1) == n2 )        // k*(k+1)/2 = n
        return k;
      else
        return -1;
    }

    #region Operators

    #region Unary Operators

    /// <summary>
    /// Return the negation of a specified DoubleLowerTriMatrix.
    /// </summary>
    /// <param name="A">Specified DoubleLowerTriMatrix</param>
    /// <returns>
    /// DoubleLowerTriMatrix that is the negation of <paramref name="A"/>.
    /// </returns>
    public static DoubleLowerTriMatrix Negate( DoubleLowerTriMatrix A )
    {
      return -A;
    }

    #endregion // Unary Operators

    #region Addition Operators

    /// <summary>
    /// Compute the sum of two matrices.
    /// </summary>
    /// <param name="A">First DoubleLowerTriMatrix.</param>
    /// <param name="B">Second DoubleLowerTriMatrix.</param>
    /// <returns>
    /// DoubleLowerTriMatrix that is the sum of <paramref name="A"/> and 
    /// <paramref name="B"/>.
    /// </returns>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if the matrices are not the same size.
    /// </exception>
    public static DoubleLowerTriMatrix Add( DoubleLowerTriMatrix A, DoubleLowerTriMatrix B )
    {
      return A+B;
    }

    /// <summary>
    /// Add a scalar to every element of a matrix.
    /// </summary>
    /// <param name="A">DoubleLowerTriMatrix giving the value of the left-hand side of the sum.</param>
    /// <param name="s">Scalar giving the right-hand side of the sum.</param>
    /// <returns>
    /// DoubleLowerTriMatrix containing the sum of <paramref name="A"/> and 
    /// <paramref name="s"/>.
    /// </returns>
    public static DoubleLowerTriMatrix Add( DoubleLowerTriMatrix A, double s )
    {
      return A+s;
    }

    /// <summary>
    /// Add a scalar to every element of a matrix.
    /// <param name="s">Scalar giving the left-hand side of the sum.</param>
    /// <param name="A">DoubleLowerTriMatrix giving the value of the right-hand side of the sum.</param>
    /// </summary>
    /// <returns>
    /// DoubleLowerTriMatrix containing the sum of <paramref name="A"/> and 
    /// <paramref name="s"/>.
    /// </returns>
    public static DoubleLowerTriMatrix Add( double s, DoubleLowerTriMatrix A )
    {
      return A+s;
    }

    #endregion // Addition Operators

    #region Subtraction Operators

    /// <summary>
    /// Return the difference between two matrices.
    /// </summary>
    /// <param name="A">First DoubleLowerTriMatrix.</param>
    /// <param name="B">Second DoubleLowerTriMatrix.</param>
    /// <returns>
    /// DoubleLowerTriMatrix containing the difference between 
    /// <paramref name="A"/> and <paramref name="B"/>.
    /// </returns>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if the matrices are not the same size.
    /// </exception>
    public static DoubleLowerTriMatrix Subtract( DoubleLowerTriMatrix A, DoubleLowerTriMatrix B )
    {
      return A-B;
    }

    /// <summary>
    /// Subtract a scalar from every element of a matrix, or vice-versa.
    /// </summary>
    /// <param name="A">DoubleLowerTriMatrix to subtracted from.</param>
    /// <param name="s">Scalar to be subtracted.</param>
    /// <returns>
    /// DoubleLowerTriMatrix containing the difference between <paramref name="A"/> and <paramref name="s"/>.
    /// </returns>
    public static DoubleLowerTriMatrix Subtract( DoubleLowerTriMatrix A, double s )
    {
      return A-s;
    }

    /// <summary>
    /// Subtract a scalar from every element of a matrix, or vice-versa.
    /// <param name="s">Scalar to be subtracted from.</param>
    /// <param name="A">DoubleLowerTriMatrix to be subtracted.</param>
    /// </summary>
    /// <returns>
    /// DoubleLowerTriMatrix containing the difference between <paramref name="A"/> and <paramref name="s"/>.
    /// </returns>
    public static DoubleLowerTriMatrix Subtract( double s, DoubleLowerTriMatrix A )
    {
      return s-A;
    }

    #endregion // Subtraction Operators

    #region Multiplication Operators

    /// <summary>
    /// Return the product of two matrices.
    /// </summary>
    /// <param name="A">First DoubleLowerTriMatrix.</param>
    /// <param name="B">Second DoubleLowerTriMatrix.</param>
    /// <returns>
    /// DoubleLowerTriMatrix containing the product of <paramref name="A"/> 
    /// (postmultiplied) by <paramref name="B"/>.
    /// </returns>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if the matrices are not the same size.
    /// </exception>
    public static DoubleLowerTriMatrix Multiply( DoubleLowerTriMatrix A, DoubleLowerTriMatrix B )
    {
      return A*B;
    }

    /// <summary>
    /// Return the product of a matrix and a scalar.
    /// </summary>
    /// <param name="A">DoubleLowerTriMatrix to be scaled.</param>
    /// <param name="s">Scale.</param>
    /// <returns>
    /// DoubleLowerTriMatrix containing <paramref name="A"/> scaled by <paramref name="s"/>.
    /// </returns>
    public static DoubleLowerTriMatrix Multiply( DoubleLowerTriMatrix A, double s )
    {
      return s*A;
    }

    /// <summary>
    /// Return the product of a matrix and a scalar.
    /// </summary>
    /// <param name="s">Scale.</param>
    /// <param name="A">DoubleLowerTriMatrix to be scaled.</param>
    /// <returns>
    /// DoubleLowerTriMatrix containing <paramref name="A"/> scaled by <paramref name="s"/>.
    /// </returns>
    public static DoubleLowerTriMatrix Multiply( double s, DoubleLowerTriMatrix A )
    {
      return s*A;
    }

    #endregion // Multiplication Operators

    #region Division Operators

    /// <summary>
    /// Divide two matrices.
    /// </summary>
    /// <param name="A">DoubleLowerTriMatrix doing the dividing.</param>
    /// <param name="B">Denominator matrix.</param>
    /// <returns>
    /// DoubleLowerTriMatrix containing <paramref name="A"/> divided by <paramref name="B"/>.
    /// </returns>
    public static DoubleLowerTriMatrix Divide( DoubleLowerTriMatrix A, DoubleLowerTriMatrix B )
    {
      return A/B;
    }

    /// <summary>
    /// Divide a matrix by a scalar.
    /// </summary>
    /// <param name="A">DoubleLowerTriMatrix to be divided.</param>
    /// <param name="s">Denominator scalar.</param>
    /// <returns>
    /// DoubleLowerTriMatrix containing <paramref name="A"/> divided by <paramref name="s"/>.
    /// </returns>
    public static DoubleLowerTriMatrix Divide( DoubleLowerTriMatrix A, double s )
    {
      return A/s;
    }

    /// <summary>
    /// Divide a scalar by a matrix.
    /// </summary>
    /// <param name="s">Scalar doing the dividing.</param>
    /// <param name="A">Denominator Matrix.</param>
    /// <returns>
    /// DoubleLowerTriMatrix containing <paramref name="s"/> divided by <paramref name="A"/>.
    /// </returns>
    public static DoubleLowerTriMatrix Divide( double s, DoubleLowerTriMatrix A )
    {
      return s/A;
    }

    #endregion // Division Operators

    #region Cast Operators

    /// <summary>
    /// Converts a <see cref="FloatLowerTriMatrix"/> into a
    /// <see cref="DoubleLowerTriMatrix"/>.
    /// </summary>
    /// <param name="A">
    /// <see cref="FloatLowerTriMatrix"/> to be converted.
    /// </param>
    /// <returns>
    /// A <see cref="FloatLowerTriMatrix"/> with values converted to a
    /// <see cref="DoubleLowerTriMatrix"/>.
    /// </returns>
    /// <remarks>
    /// The conversion operates on the private data vector.
    /// This saves a slight amount of calculation time converting between the
    /// two.
    /// </remarks>
    public static implicit operator DoubleLowerTriMatrix ( FloatLowerTriMatrix A )
    {
      // The conversion shares nothing with A; the cast builds a new double vector from the float
      // data.
      return new DoubleLowerTriMatrix(
        (DoubleVector)A.DataVector, A.Rows, false );
    }

    #endregion // Cast Operators

    #region Relational Operators (more or less) 

    /// <summary>
    /// Tests for equality between the DoubleLowerTriMatrix A and 
    /// DoubleLowerTriMatrix B.
    /// </summary>
    /// <param name="A">The first DoubleLowerTriMatrix.</param>
    /// <param name="B">The second DoubleLowerTriMatrix.</param>
    /// <returns>
    /// True if <paramref name="A"/> and <paramref name="B"/> are the same size and
    /// have the same elements.  False otherwise.
    /// </returns>
    public static bool operator ==( DoubleLowerTriMatrix A, DoubleLowerTriMatrix B )
    {
      if( (object)A == null )
      {
        // These casts force a reference check; using == on the typed values would call this
        // operator again and recurse forever.
        return (object)B == null;
      }
      return A.Equals( B );
    }

    /// <summary>
    /// Tests for inequality between the DoubleLowerTriMatrix A and 
    /// DoubleLowerTriMatrix B.
    /// </summary>
    /// <param name="A">The first DoubleLowerTriMatrix.</param>
    /// <param name="B">The second DoubleLowerTriMatrix.</param>
    /// <returns>
    /// True if <paramref name="A"/> and <paramref name="B"/> are not the same size
    /// OR do not have the same elements.  False otherwise.
    /// </returns>
    public static bool operator !=( DoubleLowerTriMatrix A, DoubleLowerTriMatrix B )
    {
      return !( A == B );
    }

    #endregion // Relational Operators (more or less) 

    #region C# arithmetic operators
    /// <summary>
    /// Compute the unary plus of a specified DoubleLowerTriMatrix.  
    /// </summary>
    /// <param name="A">Specified DoubleLowerTriMatrix.</param>
    /// <returns>Specified unchanged DoubleLowerTriMatrix <paramref name="A"/>.</returns>
    public static DoubleLowerTriMatrix operator +( DoubleLowerTriMatrix A )
    {
      return A;
    }

    /// <summary>
    /// Compute the unary minus of a specified DoubleLowerTriMatrix.  
    /// </summary>
    /// <param name="A">Specified DoubleLowerTriMatrix.</param>
    /// <returns>
    /// DoubleLowerTriMatrix that is the negation of <paramref name="A"/>.
    /// </returns>
    public static DoubleLowerTriMatrix operator -( DoubleLowerTriMatrix A )
    {
      return new DoubleLowerTriMatrix( -A.dataVector_, A.order_, false );
    }

    /// <summary>
    /// Compute the sum of two matrices.
    /// </summary>
    /// <param name="A">First DoubleLowerTriMatrix.</param>
    /// <param name="B">Second DoubleLowerTriMatrix.</param>
    /// <returns>
    /// DoubleMatrix that is the sum of <paramref name="A"/> and 
    /// <paramref name="B"/>.
    /// </returns>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if <paramref name="A"/> and <paramref name="B"/> are not the same size.
    /// </exception>
    public static DoubleLowerTriMatrix operator +( DoubleLowerTriMatrix A, DoubleLowerTriMatrix B )
    {
      if( A.order_ != B.order_ )
      {
        throw new MismatchedSizeException( ResourceLookup.GetString(6273), A.order_, B.order_ );
      }
      // Packed element-wise addition matches matrix addition because the zero upper triangles add
      // to zero.
      return new DoubleLowerTriMatrix( A.dataVector_+B.dataVector_, A.order_, false );
    }

    /// <summary>
    /// Add a scalar to every element of a matrix.
    /// </summary>
    /// <param name="A">DoubleLowerTriMatrix giving the value of the left-hand side of the sum.</param>
    /// <param name="s">Scalar giving the right-hand side of the sum.</param>
    /// <returns>
    /// DoubleLowerTriMatrix containing the sum of <paramref name="A"/> and 
    /// <paramref name="s"/>.
    /// </returns>
    public static DoubleLowerTriMatrix operator +( DoubleLowerTriMatrix A, double s )
    {
      // Only the stored lower triangle is shifted; entries above the diagonal still read as zero,
      // not as s.
      return new DoubleLowerTriMatrix( A.dataVector_+s, A.order_, false );
    }

    /// <summary>
    /// Add a scalar to every element of a matrix.
    /// </summary>
    /// <param name="s">Scalar giving the left-hand side of the sum.</param>
    /// <param name="A">DoubleLowerTriMatrix giving the value of the right-hand side of the sum.</param>
    /// <returns>
    /// DoubleLowerTriMatrix containing the sum of <paramref name="A"/> and 
    /// <paramref name="s"/>.
    /// </returns>
    public static DoubleLowerTriMatrix operator +( double s, DoubleLowerTriMatrix A )
    {
      return A+s;
    }

    /// <summary>
    /// Compute the difference between two matrices.
    /// </summary>
    /// <param name="A">Left-hand side DoubleLowerTriMatrix.</param>
    /// <param name="B">Right-hand side DoubleLowerTriMatrix.</param>
    /// <returns>
    /// DoubleLowerTriMatrix that is the difference between <paramref name="A"/> and <paramref name="B"/>.
    /// </returns>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if <paramref name="A"/> and <paramref name="B"/> are not the same size.
    /// </exception>
    public static DoubleLowerTriMatrix operator -( DoubleLowerTriMatrix A, DoubleLowerTriMatrix B )
    {
      if( A.order_ != B.order_ )
      {
        throw new MismatchedSizeException( ResourceLookup.GetString(6338), A.order_, B.order_ );
      }

      return new DoubleLowerTriMatrix( A.dataVector_-B.dataVector_, A.order_ , false );
    }

    /// <summary>
    /// Subtract a scalar from every element of a matrix.
    /// </summary>
    /// <param name="A">Left-hand side DoubleLowerTriMatrix.</param>
    /// <param name="s">Right-hand side scalar.</param>
    /// <returns>
    /// DoubleLowerTriMatrix containing the difference between <paramref name="A"/> and <paramref name="s"/>.
    /// </returns>
    public static DoubleLowerTriMatrix operator -( DoubleLowerTriMatrix A, double s )
    {
      return new DoubleLowerTriMatrix( A.dataVector_-s, A.order_ , false );
    }

    /// <summary>
    /// Subtract every element of a matrix from a scalar.
    /// </summary>
    /// <param name="A">Right-hand side DoubleLowerTriMatrix.</param>
    /// <param name="s">Left-hand side scalar.</param>
    /// <returns>
    /// DoubleLowerTriMatrix containing the difference between <paramref name="s"/> and <paramref name="A"/>.
    /// </returns>
    public static DoubleLowerTriMatrix operator -( double s, DoubleLowerTriMatrix A )
    {
      return new DoubleLowerTriMatrix( s-A.dataVector_, A.order_ , false );
    }



    /// <summary>
    /// Compute the product of two matrices.
    /// </summary>
    /// <param name="A">First DoubleLowerTriMatrix.</param>
    /// <param name="B">Second DoubleLowerTriMatrix.</param>
    /// <returns>
    /// DoubleLowerTriMatrix that is the product of <paramref name="A"/> 
    /// (postmultiplied) by <paramref name="B"/>.
    /// </returns>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if <paramref name="A"/> and <paramref name="B"/> are not the same size.
    /// </exception>
    public static DoubleLowerTriMatrix operator *( DoubleLowerTriMatrix A, DoubleLowerTriMatrix B )
    {
      if( A.order_ != B.order_ )
      {
        throw new MismatchedSizeException( ResourceLookup.GetString(6413), A.order_, B.order_ );
      }
      // This is an element-wise product of the packed entries, not a matrix product.
      return new DoubleLowerTriMatrix(
        A.dataVector_* B.dataVector_, A.order_, false );
    }


    /// <summary>
    /// Compute the product of a matrix and a scalar.
    /// </summary>
    /// <param name="A">DoubleLowerTriMatrix to be scaled.</param>
    /// <param name="s">Scale.</param>
    /// <returns>
    /// DoubleLowerTriMatrix containing <paramref name="A"/> scaled by <paramref name="s"/>.
    /// </returns>
    public static DoubleLowerTriMatrix operator *( DoubleLowerTriMatrix A, double s )
    {
      // This overload checks the length, unlike the other operators, and the result is a fresh
      // vector.
      return new DoubleLowerTriMatrix( A.dataVector_ * s, A.order_ );
    }

    /// <summary>
    /// Return the product of a matrix and a scalar.
    /// </summary>
    /// <param name="s">Scale.</param>
    /// <param name="A">DoubleLowerTriMatrix to be scaled.</param>
    /// <returns>
    /// DoubleLowerTriMatrix containing <paramref name="A"/> scaled by <paramref name="s"/>.
    /// </returns>
    public static DoubleLowerTriMatrix operator *( double s, DoubleLowerTriMatrix A )
    {
      return A*s;
    }

    /// <summary>
    /// Divide two matrices.
    /// </summary>
    /// <param name="A">DoubleLowerTriMatrix doing the dividing.</param>
    /// <param name="B">Denominator DoubleLowerTriMatrix.</param>
    /// <returns>
    /// DoubleLowerTriMatrix containing <paramref name="A"/> divided by <paramref name="B"/>.
    /// </returns>
    public static DoubleLowerTriMatrix operator /( DoubleLowerTriMatrix A, DoubleLowerTriMatrix B )
    {
      if( A.order_ != B.order_ )
      {
        throw new MismatchedSizeException( ResourceLookup.GetString(6488), A.order_, B.order_ );
      }
      // The division is element-wise on stored entries, so a zero on or below the diagonal of B
      // gives an infinity or NaN.
      return new DoubleLowerTriMatrix( A.dataVector_/B.dataVector_, A.order_ , false );
    }

    /// <summary>
    /// Divide a matrix by a scalar.
    /// </summary>
    /// <param name="A">DoubleLowerTriMatrix to be divided.</param>
    /// <param name="s">Denominator scalar.</param>
    /// <returns>
    /// DoubleLowerTriMatrix containing <paramref name="A"/> divided by <paramref name="s"/>.
    /// </returns>
    public static DoubleLowerTriMatrix operator /( DoubleLowerTriMatrix A, double s )
    {
      return new DoubleLowerTriMatrix( A.dataVector_/s, A.order_ , false );
    }
    /// <summary>
    /// Divide a scalar by a matrix.
    /// </summary>
    /// <param name="s">Scalar doing the dividing.</param>
    /// <param name="A">Denominator DoubleLowerTriMatrix.</param>
    /// <returns>
    /// DoubleLowerTriMatrix containing <paramref name="s"/> divided by <paramref name="A"/>.
    /// </returns>
    public static DoubleLowerTriMatrix operator /( double s, DoubleLowerTriMatrix A )
    {
      // The result stores s divided by each stored entry; positions above the diagonal still read
      // as zero.
      return new DoubleLowerTriMatrix( s/A.dataVector_, A.order_ , false );
    }

 

  #endregion // C# arithmetic operators

    #endregion // Operators

    #region Deserialization Callback

    [OnDeserialized]
    public void OnDeserialized( StreamingContext ctx )
    {
      // The packed length must cover the order, as in the constructor that takes a vector and an
      // order.
      if( dataVector_.Length < Index2D( order_-1, order_-1 ) + 1 )
      {
        throw new MatrixNotSquareException(
          string.Format( ResourceLookup.GetString(6557), dataVector_.Length, order_ ) );
      }
    }

    #endregion

  }
}
