using System;
using System.Text;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// Implements the double-precision, complex, lower triangular matrix class for 
  /// the NMath DoubleComplexMatrix library.
  /// </summary>
  [Serializable]public class DoubleComplexLowerTriMatrix : ICloneable
  {

    #region Constructors

    /// <summary>
    /// Creates a <c>DoubleComplexLowerTriMatrix</c>.
    /// </summary>
    /// <param name="order">The order of the square matrix.</param>
    ///	<remarks>
    ///   <para>Creates a <c>DoubleComplexLowerTriMatrix</c> of the given order, with
    ///   all elements initialized to zero. 
    ///   </para>
    /// </remarks>
    public DoubleComplexLowerTriMatrix( int order )
    {
      // The storage length is index(n-1, n-1) + 1 = n(n+1)/2, so order 4 needs 10 elements. Order
      // 0 gives index -1 and therefore an empty vector.
      order_ = order;
      dataVector_ = new DoubleComplexVector( 
        GetElementStorageIndex( order_-1, order_-1 ) + 1 );
    }

    /// <summary>
    /// Creates a <c>DoubleComplexLowerTriMatrix</c> using the given 
    /// <c>DoubleComplexVector</c> as its data.
    /// </summary>
    /// <param name="data">The <c>DoubleComplexVector</c> to use as the data in 
    /// this triangular matrix.</param>
    /// <exception cref="MatrixNotSquareException">If the length of the given vector 
    /// is not a triangular number.</exception>
    /// <remarks>
    ///   <para>
    ///   This constructor uses the
    ///   vector's buffer in the DoubleComplexLowerTriMatrix without copying its data.
    ///   Altering vector data through the vector will alter the matrix data, and 
    ///   vice versa.
    ///    </para>
    /// </remarks>
    public DoubleComplexLowerTriMatrix( DoubleComplexVector data )
    {
      order_ = GetOrder( data.Length );
      if ( order_ == -1 )
      {
        throw new MatrixNotSquareException( String.Format(
        NMathMatrixResources.TriangularStorageVectorIndexInvalid, 
        data.Length, order_ ) );
      }
      dataVector_ = data;
    }

    /// <summary>
    /// Creates a <c>DoubleComplexLowerTriMatrix</c> using the given 
    /// <c>DoubleComplexVector</c> as its data.
    /// </summary>
    /// <param name="data">The <c>DoubleComplexVector</c> to use as the data in 
    /// this triangular matrix.</param>
    /// <param name="order">The order of the square matrix.</param>
    /// <exception cref="MatrixNotSquareException">If the length of the given vector 
    /// is insufficiently long for a <paramref name="order"/> by <paramref name="order"/>
    /// triangular matrix.</exception>
    /// <remarks>
    ///   <para>
    ///   This constructor uses the
    ///   vector's buffer in the <c>DoubleComplexLowerTriMatrix</c> without copying its data.
    ///   Altering vector data through the vector will alter the matrix data, and 
    ///   vice versa.
    ///    </para>
    /// </remarks>
    public DoubleComplexLowerTriMatrix( DoubleComplexVector data, 
      int order )
    {
      // Unlike the single-argument constructor, a vector longer than n(n+1)/2 is accepted here.
      // Only the leading n(n+1)/2 elements are addressed.
      order_ = order;
      dataVector_ = data;
      if ( dataVector_.Length < GetElementStorageIndex(order_-1, order_-1)+1 )
      {
        throw new MatrixNotSquareException( String.Format(
          NMathMatrixResources.TriangularStorageVectorTooShort, 
          dataVector_.Length, order_ ) );
      }
    }


    /// <summary>
    /// The bool only selects this overload. No length check is made, so the caller must pass a
    /// vector already laid out for this order. The operators below rely on this for vectors
    /// computed from valid operands.
    /// </summary>
    internal DoubleComplexLowerTriMatrix( DoubleComplexVector data, 
                                   int order, bool ignored )
    {
      dataVector_ = data;
      order_ = order;
    }

    /// <summary>
    /// Creates a <c>DoubleComplexLowerTriMatrix</c> out of the lower triangle of a
    /// general matrix.
    /// </summary>
    /// <param name="A">The general <c>DoubleComplexMatrix</c> whose lower triangular portion 
    /// defines the returned <c>DoubleComplexLowerTriMatrix</c>. Must be square. </param>
    /// <exception cref="MatrixNotSquareException">If the given <paramref name="A"/> is
    /// not square.</exception>
    public DoubleComplexLowerTriMatrix( DoubleComplexMatrix A )
    {

      // must be square
      if ( A.Rows != A.Cols )
      {
        throw new MatrixNotSquareException( 
          NMathMatrixResources.ConversionArgMustBeSquare );
      }

      // A is square at this point, so n(n-1)/2 + n = n(n+1)/2. The row-by-row, left-to-right fill
      // matches GetElementStorageIndex.
      dataVector_ = new DoubleComplexVector( 
        A.Rows*(A.Rows-1)/2 + A.Cols );
      order_ = A.Rows;
      int j=0;
      for ( int i = 0; i < A.Rows; i++ )
      {
        for ( int k = 0; k <= i; k++ )
        {
          dataVector_[ j++ ] = A[ i, k ];
        }
      }
    }

    /// <summary>
    /// Creates a <c>DoubleComplexLowerTriMatrix</c> of a given size by extracting the
    /// lower triangle of a general matrix.
    /// </summary>
    /// <param name="A">The general <c>DoubleComplexMatrix</c> whose lower triangular portion 
    /// defines the returned <c>DoubleComplexLowerTriMatrix</c>.</param>
    /// <param name="order">The order of the square matrix. Must be less than or
    /// or equal to the smallest dimension of the given <paramref name="A"/> 
    /// matrix. </param>
    /// <exception cref="CenterSpace.NMath.Core.IndexOutOfRangeException">If <paramref name="order"/> 
    /// is larger than the smallest dimension of the given
    /// <paramref name="A"/> matrix.</exception>
    public DoubleComplexLowerTriMatrix( DoubleComplexMatrix A, int order )
    {
      // order_ first holds the smaller dimension of A only for the range check. It is then
      // replaced by the requested order, and the top-left triangle of that size is copied.
      order_ = A.Rows >= A.Cols ? A.Cols : A.Rows;
      if (order > order_)
      {
        throw new CenterSpace.NMath.Core.IndexOutOfRangeException(String.Format(
          NMathMatrixResources.InvalidMatrixOrder, order) );
      }
      this.order_ = order;
      dataVector_ = new DoubleComplexVector(order_*(order_-1)/2 + order_);
      int stor_ix = 0;
      // The outer index is the row of A and the inner index its column (<= row), giving the same
      // row-major packing as GetElementStorageIndex.
      for (int col_ix = 0; col_ix < order_; col_ix++)
      {
        for (int row_ix = 0; row_ix <= col_ix; row_ix++)
        {
          dataVector_[stor_ix++] = A[col_ix, row_ix];
        }
      }
    }

    /// <summary>
    /// Creates a <c>DoubleComplexLowerTriMatrix</c> from the conjugated data of a
    /// Hermitian matrix, keeping the diagonal as it is.
    /// </summary>
    /// <param name="A">The Hermitian matrix.</param>
    public DoubleComplexLowerTriMatrix( DoubleHermitianMatrix A )
      : this( NMathFunctions.Conj( A.DataVector ), A.Order )
    {
      // The whole stored data was conjugated, so conjugating the diagonal again leaves it equal to
      // A's diagonal.
      for ( int i = 0; i < order_; i++ )
      {
        this[ i, i ] = NMathFunctions.Conj( this[ i, i ] );
      }
    }
#endregion Constructors

  

    #region Public Indexers and Properties

    /// <summary>
    /// Gets the number of rows of this matrix.
    /// </summary>
    /// <value>The order of this triangular matrix. 
    /// Number of rows = number of columns.</value>
    public int Rows
    {
      get
      {
        return order_;
      }
    }

    /// <summary>
    /// Gets the number of columns of this matrix.
    /// </summary>
    /// <value>The order of this triangular matrix. 
    /// Number of rows = number of columns.</value>
    public int Cols 
    {
      get
      {
        return order_;
      }
    }

    /// <summary>
    /// Gets the number of rows/columns of this square matrix.
    /// </summary>
    /// <value>The order of this triangular matrix. 
    /// Number of rows = number of columns.</value>
    public int Order
    {
      get
      {
        return order_;
      }
    }

    /// <summary>
    /// Accesses the underlying linear data storage.
    /// </summary>
    /// <value>The underlying linear data storage.</value>
    /// <remarks>
    ///   <para>Accessing this property allows you to modify the underlying
    ///   vector elements in any desired way. However it is important to do
    ///   so in a manner consistent with the packed storage scheme of this
    ///   triangular matrix.
    ///   </para>
    /// </remarks>
    public DoubleComplexVector DataVector
    {
      get
      {
        return dataVector_;
      }
    }

    /// <summary>
    /// Gets or sets the element at the given <paramref name="row"/> and
    /// <paramref name="col"/>.
    /// </summary>
    /// <exception cref="CenterSpace.NMath.Core.IndexOutOfRangeException">If <paramref name="row"/> or
    /// <paramref name="col"/> is out-of-range.</exception>
    /// <remarks>
    /// <para>NOTE: You cannot alter elements from the upper
    /// triangular half of the matrix, i.e., where <paramref name="col"/> 
    /// is greater than <paramref name="row"/>. If you attempt to set an
    /// upper triangular element to other than zero, an exception will be thrown.
    /// </para>
    /// </remarks>
    public DoubleComplex this[ int row, int col ]
    {
      get
      {
        if( row >= order_ || col >= order_ )
        {
          throw new CenterSpace.NMath.Core.IndexOutOfRangeException( string.Format(
            NMathMatrixResources.ElementIndicesInvalid, row, col ) );
        }
       
        // The upper triangle has no storage; it always reads as zero.
        if( col > row )
        {
          // return zero for upper triangular part
          return default( DoubleComplex );
        }
        else
        {
          return dataVector_[ GetElementStorageIndex( row, col ) ];
        }
      } 
      set
      {
        if ( row >= order_ || col >= order_ )
        {
          throw new CenterSpace.NMath.Core.IndexOutOfRangeException( string.Format(
            NMathMatrixResources.ElementIndicesInvalid, row, col ) );
        }
        
        // Writing zero above the diagonal is accepted and has no effect, because the element
        // already reads as zero. Any other value throws.
        if ( col > row )
        {
          // don't let them edit the upper triangle
          if ( value != default( DoubleComplex ) )
          {
            throw new NonModifiableElementException( string.Format(
              NMathMatrixResources.CannotModifyUpperTriMatrixElement, 
              row, col ) );
          }
        }
        else
        {
          dataVector_[ GetElementStorageIndex( row, col ) ] = value;
        }

      }
    }
    #endregion  Public Indexers and Properties

    #region Public Methods

    /// <summary>
    /// Creates an independent copy of this matrix.
    /// </summary>
    /// <returns>An independent copy of this matrix.</returns>
	  public object Clone()
    {
      // The data vector is cloned, so later writes to either matrix are not seen by the other.
      return new DoubleComplexLowerTriMatrix( 
        (DoubleComplexVector)dataVector_.Clone(),  order_, false );
    }

    /// <summary>
    /// Gives this matrix its own copy of any data it shares with other matrices.
    /// </summary>
    public void DeepenThisCopy()
    {
      // Replaces the data vector with a clone, so writes after this call no longer reach matrices
      // or vectors that shared the old one.
      dataVector_ = (DoubleComplexVector)dataVector_.Clone();
    }

    /// <summary>
    ///   Returns a
    ///   matrix sharing this matrix's data.
    /// </summary>
    /// <returns>A matrix of complex numbers sharing this matrix's data.</returns>
    public DoubleComplexLowerTriMatrix ShallowCopy()
    {
      // The data vector is shared: element writes through either matrix are visible in both.
      return new DoubleComplexLowerTriMatrix(dataVector_, order_, false);
    }

    /// <summary>
    /// Changes the number of rows and columns of this matrix to the given
    /// <paramref name="order"/>.
    /// </summary>
    /// <param name="order">The new order of this matrix.</param>
    public void Resize( int order )
    {
      // order_ must be set before the length is computed. Rows are stored one after another, so
      // the leading rows keep their storage indices when the order changes.
      order_ = order;
      dataVector_.Resize( GetElementStorageIndex( order_-1, order_-1 ) + 1 );
    }

    /// <summary>
    /// Returns the leading principal <paramref name="k"/>x<paramref name="k"/> submatrix
    /// of this triangular matrix.
    /// </summary>
    public DoubleComplexLowerTriMatrix LeadingSubmatrix( int k )
    {
      if (k > order_)
      {
        throw new CenterSpace.NMath.Core.IndexOutOfRangeException(String.Format(
          NMathMatrixResources.IndexOutOfRange, k, order_) );
      }

      // The returned matrix is built from a slice of this matrix's packed storage, because the
      // leading k rows occupy the front of the vector.
      return new DoubleComplexLowerTriMatrix( dataVector_[ new Range( 0, 
        GetElementStorageIndex( k-1, k-1 ) ) ], k, false );
    }

    /// <summary>
    /// Converts the specialized <c>DoubleComplexLowerTriMatrix</c> to a 
    /// <c>DoubleComplexMatrix</c>.</summary>
    /// <returns>A general <c>DoubleComplexMatrix</c> of the same size as 
    /// this <c>DoubleComplexLowerTriMatrix</c>, with this <c>DoubleComplexLowerTriMatrix</c>
    /// as the lower triangular part and zeroes elsewhere.</returns>
    public DoubleComplexMatrix ToGeneralMatrix()
    {
      return Matrix.MatrixFunctions.ToGeneralMatrix(this);
    }

    /// <summary>
    /// Returns a tab delimited version of the matrix. 
    /// </summary>
    /// <remarks>
    ///   <para>This function returns a string of the matrix this was called on. 
    ///   The rows are separated by the newline character "\n". The elements in
    ///   each row are separated by the tab character "\t".
    ///   </para>
    /// </remarks>
    /// <returns>A string representation of this triangular matrix.</returns>
    public string ToTabDelimited()
    {
      return ToTabDelimited(null);
    }

    /// <summary>
    /// Returns a tab delimited version of the matrix using the given format
    /// string.
    /// </summary>
    /// <param name="formatString">A standard .NET format string specifying how
    /// to format elements in this matrix.</param>   
    public string ToTabDelimited( string formatString )
    {
      DoubleComplex zero = new DoubleComplex();
      StringBuilder sb = new StringBuilder();
      for ( int i = 0; i < order_; i++ )
      {
        for ( int j = 0; j < order_; j++ )
        {
          // Upper elements print a formatted zero so every row has exactly order_ fields.
          if ( j > i )
          {
            sb.Append( zero.ToString(formatString) );
          }
          else
          {
            sb.Append( dataVector_[GetElementStorageIndex(i,j)].
              ToString(formatString) );
          }

          // The second test always holds inside the loop, so every row, including the last, ends
          // with '\n'. Fields within a row are separated by '\t'.
          if ( j == order_ - 1 && i <= order_ - 1 )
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
    /// Returns a string representation of this matrix.
    /// </summary>
    /// <returns>A string representation of this triangular matrix.</returns>
    public override string ToString()
    {
      return ToString(null);
    }

    /// <summary>
    /// Returns a string representation of this matrix using the given
    /// format string.
    /// </summary>
    /// <param name="formatString">A standard .NET format string specifying how
    /// to format elements in this matrix.</param>
    public string ToString( string formatString )
    {
      DoubleComplex zero = new DoubleComplex();
      StringBuilder sb = new StringBuilder();
      // The layout is "[nxn", a newline, each element followed by a space, one extra space after
      // every row except the last, then "]". Rows are not separated by newlines.
      sb.Append( "["+order_ + "x" + order_ + "\n");
      for ( int i = 0; i < order_; i++ )
      {
        for ( int j = 0; j < order_; j++ )
        {
          if ( j > i )
          {
            sb.Append( zero.ToString(formatString) );
          }
          else
          {
            sb.Append( dataVector_[GetElementStorageIndex(i,j)].
              ToString(formatString) );
          }
          sb.Append( ' ');

          if ( j == order_ - 1 && i < order_ - 1 )
          {
            sb.Append( ' ');
          }
        }
      }
      sb.Append( ']' );
      return sb.ToString();     
    }

    /// <summary>
    /// Determines whether the given object and this <c>DoubleComplexLowerTriMatrix</c> 
    /// are equal.
    /// </summary>
    /// <param name="o">The object to compare this <c>DoubleComplexLowerTriMatrix</c>,
    /// <paramref name="o"/>, to.</param>
    /// <returns>True if the two are equal; false otherwise.</returns>
    public override bool Equals( object o )
    {
      // If parameter is null return false.
      if ( ( o == null ) || ( o.GetType() != GetType() ) )
      {
        return false;
      }

      DoubleComplexLowerTriMatrix m = (DoubleComplexLowerTriMatrix)o;

      // Order is compared first. The data vectors are then compared as a whole.
      if ( m.order_ != order_ )
      {
        return false;
      }

      return this.dataVector_.Equals( m.DataVector );
    }

    /// <summary>
    /// Serves as a hash function.
    /// </summary>
    /// <returns>A hash code for the <c>DoubleComplexLowerTriMatrix</c>.</returns>
    public override int GetHashCode()
    {
      // Combines the vector's hash with the order, so equal matrices give equal hashes.
      return this.dataVector_.GetHashCode() ^ this.order_;
    }

    /// <summary>
    /// Returns the transpose of this <c>DoubleComplexLowerTriMatrix</c>.
    /// </summary>
    /// <returns>The transpose of this <c>DoubleComplexLowerTriMatrix</c>.</returns>
    public DoubleComplexUpperTriMatrix Transpose()
    {
      // The transpose is built on the same data vector without cloning it, so the two matrices
      // share storage.
      return new DoubleComplexUpperTriMatrix( dataVector_, order_, false );
    }
    #endregion Public Methods

    #region Private Methods

    /// <summary>
    /// Packed row-major index of lower element (i, j), with j &lt;= i. Row i starts at i(i+1)/2, so
    /// (2, 1) maps to 3 + 1 = 4, and the order is (0,0), (1,0), (1,1), (2,0) and so on.
    /// </summary>
    private int GetElementStorageIndex( int i, int j ) 
    {
      return i*(i+1)/2 + j;
    }

    /// <summary>
    /// Solves n(n+1) = 2 * vecLength for n and returns -1 when the length is not triangular. For
    /// length 6: floor(sqrt(12)) = 3 and 3*4 = 12, so the order is 3. For length 7: floor(sqrt(14))
    /// = 3 and 12 != 14, so the result is -1. A length of 0 gives order 0.
    /// </summary>
    private int GetOrder( int vecLength )
    {
      int len = 2*vecLength;
      int order = (int) Math.Floor( Math.Sqrt( len ) );

      return ( order*(order+1) == len ) ? order : -1;
    }
    #endregion Private Methods

    #region Static Methods and Operators

    public static DoubleComplexLowerTriMatrix Negate( DoubleComplexLowerTriMatrix A )
    {
      return -A;
    }

    public static DoubleComplexLowerTriMatrix Add( DoubleComplexLowerTriMatrix A,
      DoubleComplexLowerTriMatrix B )
    {
      return A + B;
    }

    public static DoubleComplexLowerTriMatrix Add( DoubleComplexLowerTriMatrix A,
      DoubleComplex s )
    {
      return A + s;
    }

    public static DoubleComplexLowerTriMatrix Add( DoubleComplex s,
      DoubleComplexLowerTriMatrix A )
    {
      return A + s;
    }

    public static DoubleComplexLowerTriMatrix Subtract( DoubleComplexLowerTriMatrix A,
      DoubleComplexLowerTriMatrix B )
    {
      return A - B;
    }

    public static DoubleComplexLowerTriMatrix Subtract( DoubleComplexLowerTriMatrix A,
      DoubleComplex s )
    {
      return A - s;
    }

    public static DoubleComplexLowerTriMatrix Subtract( DoubleComplex s,
      DoubleComplexLowerTriMatrix A )
    {
      return s - A;
    }

    public static DoubleComplexLowerTriMatrix Multiply( DoubleComplexLowerTriMatrix A,
      DoubleComplexLowerTriMatrix B )
    {
      return A * B;
    }

    public static DoubleComplexLowerTriMatrix Multiply( DoubleComplexLowerTriMatrix A,
      DoubleComplex s )
    {
      return s * A;
    }

    public static DoubleComplexLowerTriMatrix Multiply( DoubleComplex s,
      DoubleComplexLowerTriMatrix A )
    {
      return s * A;
    }

    public static DoubleComplexLowerTriMatrix Divide( DoubleComplexLowerTriMatrix A,
      DoubleComplexLowerTriMatrix B )
    {
      return A / B;
    }

    public static DoubleComplexLowerTriMatrix Divide( DoubleComplexLowerTriMatrix A,
      DoubleComplex s )
    {
      return A / s;
    }

    public static DoubleComplexLowerTriMatrix Divide( DoubleComplex s,
      DoubleComplexLowerTriMatrix A )
    {
      return s / A;
    }
    
    public static implicit operator DoubleComplexLowerTriMatrix( FloatComplexLowerTriMatrix A)
    {
      return new DoubleComplexLowerTriMatrix( A.DataVector, A.Rows, false );
    }
    
    public static implicit operator DoubleComplexLowerTriMatrix( DoubleLowerTriMatrix A)
    {
      return new DoubleComplexLowerTriMatrix( A.DataVector, A.Rows, false );
    }

    public static bool operator ==( DoubleComplexLowerTriMatrix A, 
      DoubleComplexLowerTriMatrix B )
    {
      // If A is null, they are equal only when B is null too.
      if ( ( ( object )A == null ) )
      {
        return( ( object )B == null );
      }
      return A.Equals( B );
    }
      
    public static bool operator !=( DoubleComplexLowerTriMatrix A, 
      DoubleComplexLowerTriMatrix B )
    {
      return !( A == B );
    }

    public static DoubleComplexLowerTriMatrix operator +(
      DoubleComplexLowerTriMatrix A )
    {
      return A;
    }

    public static DoubleComplexLowerTriMatrix operator -(
      DoubleComplexLowerTriMatrix A )
    {
      // Negation builds a new matrix from the negated data vector and leaves A unchanged.
      return new DoubleComplexLowerTriMatrix( -A.dataVector_, A.order_, false );
    }

    public static DoubleComplexLowerTriMatrix operator +( 
      DoubleComplexLowerTriMatrix A, DoubleComplexLowerTriMatrix B )
    {
      if ( A.order_ != B.order_ )
      {
        throw new MismatchedSizeException(
          ArnoldiSupport.ResourceLookup.GetString( 6273 ),
          A.order_, B.order_ );
      } 

      // All the binary operators work element by element on the packed storage. * and / are
      // element-wise, not a matrix product or an inverse. Matrix operands must have the same
      // order.
      return new DoubleComplexLowerTriMatrix( A.dataVector_ + B.dataVector_, 
          A.order_, false );
    }

    public static DoubleComplexLowerTriMatrix operator + (
      DoubleComplexLowerTriMatrix A, DoubleComplex s )
    {
      // The scalar reaches only stored elements. The upper triangle still reads as zero, so only
      // the lower triangle and the diagonal are shifted.
      return new DoubleComplexLowerTriMatrix( A.dataVector_ + s, 
        A.order_, false );
    }

    public static DoubleComplexLowerTriMatrix operator + ( DoubleComplex s,
      DoubleComplexLowerTriMatrix A )
    {
      return A + s;
    }

    public static DoubleComplexLowerTriMatrix operator -( 
      DoubleComplexLowerTriMatrix A, DoubleComplexLowerTriMatrix B )
    {
      if ( A.order_ != B.order_ )
      {
        throw new MismatchedSizeException(
          ArnoldiSupport.ResourceLookup.GetString( 6338 ),
          A.order_, B.order_ );
      } 
      return new DoubleComplexLowerTriMatrix( A.dataVector_ - B.dataVector_, 
         A.order_, false );
    }

    public static DoubleComplexLowerTriMatrix operator - ( 
      DoubleComplexLowerTriMatrix A, DoubleComplex s )
    {
      return new DoubleComplexLowerTriMatrix( A.dataVector_ - s, 
         A.order_, false );
    }

    public static DoubleComplexLowerTriMatrix operator - ( DoubleComplex s,
      DoubleComplexLowerTriMatrix A )
    {
      return new DoubleComplexLowerTriMatrix( s - A.dataVector_, A.order_, false );
    }

    public static DoubleComplexLowerTriMatrix operator *(
      DoubleComplexLowerTriMatrix A, DoubleComplexLowerTriMatrix B )
    {
      if ( A.order_ != B.order_ )
      {
        throw new MismatchedSizeException(
          ArnoldiSupport.ResourceLookup.GetString( 6413 ),
          A.order_, B.order_ );
      } 
      return new DoubleComplexLowerTriMatrix( A.dataVector_ * B.dataVector_, 
        A.order_, false );
    }

    public static DoubleComplexLowerTriMatrix operator *(
      DoubleComplexLowerTriMatrix A, DoubleComplex s )
    {
      return new DoubleComplexLowerTriMatrix( A.dataVector_ * s, 
        A.order_, false );
    }

    public static DoubleComplexLowerTriMatrix operator *( DoubleComplex s,
      DoubleComplexLowerTriMatrix A )
    {
      return A * s;
    }

    public static DoubleComplexLowerTriMatrix operator /( 
      DoubleComplexLowerTriMatrix A, DoubleComplexLowerTriMatrix B )
    {
      if ( A.order_ != B.order_ )
      {
        throw new MismatchedSizeException(
          ArnoldiSupport.ResourceLookup.GetString( 6488 ),
          A.order_, B.order_ );
      } 
      return new DoubleComplexLowerTriMatrix( A.dataVector_ / B.dataVector_, 
        A.order_, false );
    }

    public static DoubleComplexLowerTriMatrix operator /( 
      DoubleComplexLowerTriMatrix A, DoubleComplex s )
    {
      return new DoubleComplexLowerTriMatrix( A.dataVector_ / s,
        A.order_, false );
    }

    public static DoubleComplexLowerTriMatrix operator /( DoubleComplex s,
      DoubleComplexLowerTriMatrix A )
    {
      // s is divided by each stored element. The upper triangle is unaffected and still reads as
      // zero.
      return new DoubleComplexLowerTriMatrix( s / A.dataVector_, A.order_, false );
    }
    #endregion Static Methods and Operators

    #region ISerializable Implementation
      
    [OnDeserialized]
      public void OnDeserialized(StreamingContext ctx)
    {
      // check that the data vector is in a valid storage format
      if (dataVector_.Length < GetElementStorageIndex(order_-1, order_-1)+1)
      {
        throw new MatrixNotSquareException( String.Format(
          NMathMatrixResources.TriangularStorageVectorTooShort, 
          dataVector_.Length, order_ ) );
      }
    }

    #endregion ISerializable Implementation

    #region Instance Variables
    private int order_;
    private DoubleComplexVector dataVector_;
    #endregion  Instance Variables
 
    #region Serialization Data

    private const string Serialization_DataVector = "DataVector";
    private const string Serialization_Order = "Order";
    #endregion Serialization Data
  }
}
