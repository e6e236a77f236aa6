/*
 * Stores a complex Hermitian matrix of order n as a DoubleComplexVector that holds only the upper
 * triangle, packed column by column, which takes n(n+1)/2 entries instead of n². The private Index
 * method maps any (row, col) pair to its slot. The indexer conjugates values on the way in and on
 * the way out whenever row > col, so the lower triangle is never stored. The data-vector
 * constructors, Resize, LeadingSubmatrix and OnDeserialized tie the vector length to the order
 * through Index or OrderFromPackedStorageLength. Arithmetic, transposition and diagonal handling
 * work directly on the packed vector. The only per-instance state is order_ and dataVector_, and
 * shallow copies share the vector object.
 */
using System;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
/// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/DoubleComplexHermitianMatrixClass/*' />
  [ Serializable ]
public class DoubleHermitianMatrix : ICloneable
{
  
  #region Constructors

  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/DoubleHermitianMatrixClass/DoubleComplexHermitianMatrixNewOrder/*' />
  public DoubleHermitianMatrix( int order )
  {
    order_ = order;
    // Order n needs n(n+1)/2 packed slots, so order 4 allocates 4·5/2 = 10 entries and order 0
    // allocates none.
    dataVector_ 
      = new DoubleComplexVector( order_ * ( order_ + 1 ) / 2 );
  }

  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/DoubleHermitianMatrixClass/DoubleComplexHermitianMatrixNewData/*' />
  public DoubleHermitianMatrix( DoubleComplexVector data )
  {
    // The order is recovered from the length alone. A length that is not a triangular number gives
    // -1 and is rejected just below: 6 entries give order 3, while 7 entries are refused.
    order_ = OrderFromPackedStorageLength( data.Length );
    if ( order_ == -1 )
    {
      throw new MatrixNotSquareException( 
        String.Format( NMathStrings.MatrixVectorNotMod, 
          data.Length, 
          order_
          )
        );
    }
    // The passed vector object itself becomes the storage, so writes made through it afterwards
    // are seen by this matrix.
    dataVector_ = data;
  }

  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/DoubleHermitianMatrixClass/DoubleComplexHermitianMatrixNewDataOrder/*' />
  public DoubleHermitianMatrix( DoubleComplexVector data, int order )
  {
    // The minimum length is Index(n-1, n-1) + 1, which equals n(n+1)/2. For order 3 that is 3 + 2
    // + 1 = 6. A longer vector passes this check, and its extra tail slots are never reached by
    // the indexer.
    order_ = order;
    dataVector_ = data;
    // check that the data vector has at least enough elements
    // to accomadate the order given
    if ( dataVector_.Length 
      < Index( order_ - 1, order_ - 1 ) + 1 )
    {
      throw new MatrixNotSquareException( 
        String.Format( NMathStrings.MatrixVectorNotModOrder, 
          dataVector_.Length, 
          order_
          )
        );
    }
  }

  // internal constructor for shallow copy
  // the extra dummy argument is to distinguish this constructor
  // from the one that takes data vector & order
  internal DoubleHermitianMatrix( 
    DoubleComplexVector dataVector,
    int order,
    bool shallow
    )
  {
    // No length check is done here, so the callers (Clone, ShallowCopy, LeadingSubmatrix) must
    // pass a vector that already fits the order.
    dataVector_ = dataVector;
    order_ = order;
  }

	/// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/DoubleHermitianMatrixClass/DoubleComplexHermitianMatrixNewMat/*' />
	public DoubleHermitianMatrix( DoubleComplexMatrix A )
	{
		// Only the upper triangle of A, including the diagonal, is read below. Entries under the
		// diagonal are ignored, so A is not checked for being Hermitian.
		if (A.Rows != A.Cols)
			throw new MatrixNotSquareException( NMathStrings.SquareExceptionMatrix );

		// For a square A, A.Rows*(A.Rows-1)/2 + A.Cols equals n(n+1)/2; for example, 3·2/2 + 3 =
		// 6.
		dataVector_ = (DoubleComplexVector)new FloatComplexVector( A.Rows * (A.Rows - 1)/2 + A.Cols );
		order_ = A.Rows;
		//note: only the upper triangle of the matrix is stored

		for ( int i = 0, j = 0; j < A.Cols; j++ )
		{
			// Column j contributes rows 0..j in that order, which is exactly the slot order Index
			// produces. For order 3 the writes go (0,0), (0,1), (1,1), (0,2), (1,2), (2,2) into
			// slots 0 through 5.
			for ( int k = 0; k <= j; k++ )
				dataVector_[ i++ ] = A[ k, j ];
		}
	}
  #endregion

  #region Properties

  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/Common/_CommonProperties.xml' 
  ///          path='NMathDocs/Matrix/Common/RowsProp/*' />  
  public int Rows 
  {
    get { return order_; }
  }

  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/Common/_CommonProperties.xml' 
  ///          path='NMathDocs/Matrix/Common/ColsProp/*' />  
  public int Cols
  {
    get { return order_; }
  }

  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/DoubleHermitianMatrixClass/DoubleComplexHermitianMatrixOrderProp/*' />
  public int Order
  {
    get { return order_; }
  }

  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/DoubleHermitianMatrixClass/DoubleComplexHermitianMatrixDataVectorProp/*' />
  public DoubleComplexVector DataVector
  {
    get { return dataVector_; }
    // The setter swaps in a new storage vector without checking its length against order_, so the
    // caller must supply at least n(n+1)/2 entries.
    set { dataVector_ = value; }
  }

  #endregion

  #region Operators
  
  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/DoubleHermitianMatrixClass/DoubleComplexHermitianMatrixIndexer/*' />
  public DoubleComplex this[ int row, int col ]
  {
    get
    {
      if( row >= order_ || col >= order_ )
        throw new CenterSpace.NMath.Core.IndexOutOfRangeException( 
          String.Format(
            NMathStrings.MatIndexOutOfRange,
            row,
            col
            )
          );

      // Both triangles resolve to the same slot through Index, and a read below the diagonal
      // returns the conjugate. For example, this[2,0] reads slot Index(0,2) = 3 and conjugates it.
      if ( row <= col )
        return dataVector_[ Index( row, col ) ];
      else
        return NMathFunctions.Conj( dataVector_[ Index( row, col ) ] );
    }
    set
    {
      if( row >= order_ || col >= order_ )
        throw new CenterSpace.NMath.Core.IndexOutOfRangeException( 
          String.Format(
            NMathStrings.MatIndexOutOfRange,
            row,
            col
            )
          );

      // A write below the diagonal stores the conjugate in the mirror slot, so after this[i,j] = v
      // the element this[j,i] reads back conj(v). A diagonal write stores v as given, including
      // any imaginary part.
      if ( row <= col )
        dataVector_[ Index( row, col ) ] = value;
      else
        dataVector_[ Index( row, col ) ] = NMathFunctions.Conj( value );
    }
  }
  #endregion

  #region Utilities
  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/Common/_CommonMembers.xml' 
  ///          path='NMathDocs/Matrix/Common/ResizeBase/*' />  
  public void Resize( int order )
  {
    // The new packed length n(n+1)/2 comes from Index. Because the storage runs column by column
    // over the upper triangle, the leading k×k block always occupies the first k(k+1)/2 slots, so
    // a smaller order still indexes a prefix of the vector.
    order_ = order;
    dataVector_.Resize( Index( order_ - 1, order_ - 1 ) + 1 );
  }

  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/Common/_CommonMembers.xml' 
  ///          path='NMathDocs/Matrix/Common/CloneBase/*' />  
  public object Clone()
  {
    // The copy is built around a clone of the packed vector through the unchecked internal
    // constructor, because the length already matches order_.
    return new DoubleHermitianMatrix( 
      (DoubleComplexVector) dataVector_.Clone(), 
      order_,
      false
      );
  }

  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/Common/_CommonMembers.xml' 
  ///          path='NMathDocs/Matrix/Common/DeepenThisCopyBase/*' />  
  public void DeepenThisCopy()
  {
    // After this call the instance holds its own vector object. Writes through this instance no
    // longer reach a matrix obtained from it by ShallowCopy, and writes through that matrix no
    // longer reach this one.
    dataVector_ = (DoubleComplexVector)dataVector_.Clone();
  }

  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/Common/_CommonMembers.xml' 
  ///          path='NMathDocs/Matrix/Common/ShallowCopyBase/*' />  
  public DoubleHermitianMatrix ShallowCopy()
  {
    // Both matrices hold the same vector object, so a write through either indexer is seen by the
    // other until one of them replaces its storage.
    return new DoubleHermitianMatrix( dataVector_, order_, false );
  }

	/// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/DoubleHermitianMatrixClass/DoubleComplexHermitianMatrixLeadingSubmatrix/*' />
	public DoubleHermitianMatrix LeadingSubmatrix( int k )
	{
		// k may equal order_, which yields the whole matrix. The leading block is the prefix of
		// the packed vector ending at Index(k-1, k-1). For k = 2 that ends at slot 2 and covers
		// (0,0), (0,1) and (1,1).
		if ( k > order_ )
			throw new CenterSpace.NMath.Core.IndexOutOfRangeException( 
				String.Format( NMathStrings.LeadingSubmatException, k, order_ ) );
    return new DoubleHermitianMatrix( 
      dataVector_[ new Range( 0, Index( k - 1, k - 1 ) ) ], k, false);
	}

	/// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/DoubleHermitianMatrixClass/DoubleComplexHermitianMatrixToGeneralMatrix/*' />
	public DoubleComplexMatrix ToGeneralMatrix()
	{
		return MatrixFunctions.ToGeneralMatrix( this );
	}

  #region GetString
  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/Common/_CommonMembers.xml' 
  ///          path='NMathDocs/Matrix/Common/ToTabDelimited/*' />
  public string ToTabDelimited()
  {
    return ToTabDelimited( null );
  }

  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/Common/_CommonMembers.xml' 
  ///          path='NMathDocs/Matrix/Common/ToTabDelimited/*' />
  public string ToTabDelimited( string formatString )
  {
    // use member of complex matrix that does tab delimited formating
    System.Text.StringBuilder buf = new System.Text.StringBuilder();

    // Elements are read through the indexer, so the lower triangle appears conjugated. Entries in
    // a row are separated by tabs, and each row, including the last, ends with a newline. Order 2
    // gives a, tab, b, newline, c, tab, d, newline.
    for ( int i = 0; i < order_; i++ )
    {
      for ( int j = 0; j < order_; j++ )
      {
        buf.Append( this[ i, j ].ToString( formatString ) );
        if ( j == order_ - 1 && i <= order_ - 1 )
          buf.Append( '\n' ); // newline
        else
          buf.Append( '\t' ); // tab
      }
    }
    return buf.ToString();
  }
  #endregion
  #region ToString
  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/Common/_CommonMembers.xml' 
  ///          path='NMathDocs/Matrix/Common/ToStringBase/*' />
  public override string ToString()
  {
    return ToString( null ); 
  }

  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/Common/_CommonMembers.xml' 
  ///          path='NMathDocs/Matrix/Common/ToStringFormat/*' />
  public string ToString( string formatString )
  {
    System.Text.StringBuilder buf = new System.Text.StringBuilder();

    // header
    string header = String.Format(NMathStrings.MatStringHeaderFormat,
      order_,  // number of rows
      order_   // number of columns
      );
    buf.Append( header );

    // Each element is followed by one space, and the last element of every row except the final
    // row gets a second space. A closing bracket ends the string, so order 2 yields the header
    // followed by a b, two spaces, c d and ].
    for ( int i = 0; i < order_; i++ )
    {
      for ( int j = 0; j < order_; j++ )
      {
        buf.Append( this[ i, j ].ToString( formatString ) );
        buf.Append( ' ' );
        if ( j == order_ - 1 && i < order_ - 1 )
        {
          buf.Append( ' ' );  // extra space for formatting
        }

      }
    }

    buf.Append( ']' ); // terminate
    return buf.ToString();
  }
  #endregion
  #endregion

  #region object method overrides
	/// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/Common/_CommonMembers.xml' 
	///          path='NMathDocs/Matrix/Common/Equals/*' />  
	public override bool Equals( object o )
	{
		// The runtime types must match exactly, so an instance of a derived type never equals a
		// base instance. When the orders are equal, the result comes from comparing the packed
		// vectors with their own Equals.
		if ( o == null || o.GetType() != this.GetType() )
			return false;

    DoubleHermitianMatrix M = (DoubleHermitianMatrix)o;
    if ( M.order_ != order_ )
      return false;
    else
      return dataVector_.Equals( (object) M.DataVector ); 
	}

	/// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/Common/_CommonMembers.xml' 
	///          path='NMathDocs/Matrix/Common/GetHashCode/*' />  
	public override int GetHashCode() 
	{
		// The hash combines, by XOR, the same two values that Equals compares: the packed vector
		// and the order.
		return dataVector_.GetHashCode() ^ order_;
	}
  #endregion

  #region Utilities
  // Calculate the index of the data vector for element [i,j]
  // To store a Hermitian matrix, we need only store 
  // about half the matrix. This version of the routine
  // saves the upper triangular part of the matrix by 
  // columns. 
  // 
  //  [ 1 2 3 ]
  //  | 2 4 5 |
  //  [ 3 5 6 ]
  //  
  //  stored as 1 2 3 4 5 6
	int Index( int i, int j )
	{
		// For i <= j the slot is j(j+1)/2, the count of entries in columns 0..j-1, plus the row i.
		// A lower-triangle pair swaps to its mirror, so the recursion goes at most one level deep.
		// For example, (1,2) and (2,1) both give 3 + 1 = 4.
		if ( i <= j )
			return (j*(j+1)/2) + i;
		return Index( j, i );
	}

  // Returns the order of a matrix, given the length of the matrix
  // strored in packed vector form.
  // The vector represents the upper triangular part of the matrix
  // stored by columns. If the length corresponds to a valid
  // matrix, the matrix order is returned, otherwise -1 is
  // returned.
  int OrderFromPackedStorageLength( int dataLength )
  {
    // Solves L = k(k+1)/2 by taking k = floor(sqrt(2L)) and then verifying it exactly. L = 6 gives
    // sqrt(12) ≈ 3.46, so k = 3 and 3·4 = 12, giving order 3. L = 7 also gives k = 3, but 12 ≠ 14,
    // so the result is -1. L = 0 gives order 0.
    int tmp = 2 * dataLength;
    int k = (int)Math.Floor( Math.Sqrt( tmp ) );
    if ( k * ( k+1 ) == tmp )
    {
      return k;
    }
    else
    {
      return -1;
    }
  }
  #endregion

  /// <summary>
  /// Hands the kernel the order together with the vector's raw block and stride. The diagonal sits
  /// at slots Index(i,i) = i(i+3)/2, which are 0, 2 and 5 for order 3.
  /// </summary>
  public void MakeDiagonalReal()
  {
    NMathKernel.MatrixKernel.PackedMakeDiagonalReal( order_,
      dataVector_.DataBlock, dataVector_.Stride );
  }

  /// <summary>
  /// Passes the kernel the same inputs as MakeDiagonalReal and returns the kernel's answer as is.
  /// </summary>
  internal bool IsDiagonalReal()
  {
    return NMathKernel.MatrixKernel.PackedIsDiagonalReal( order_,
      dataVector_.DataBlock, dataVector_.Stride );
  }

  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/Common/_CommonMembers.xml' 
  ///          path='NMathDocs/Matrix/Common/TransposeBase/*' />  
  public DoubleHermitianMatrix Transpose()
  {
    // The destination vector has the same packed length and is filled by the kernel from the
    // source block and stride. Wrapping it with the checked constructor confirms that length
    // against order_ again.
    DoubleComplexVector dv = new DoubleComplexVector( dataVector_.Length );
    NMathKernel.MatrixKernel.Transpose(
      dataVector_.Length,
      dataVector_.DataBlock, dataVector_.Stride,
      dv.DataBlock );

    return new DoubleHermitianMatrix( dv, order_ );
  }

  // arithmetic operations

  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/Common/_CommonMembers.xml' 
  ///          path='NMathDocs/Matrix/Common/NegateBase/*' />  
  public static DoubleHermitianMatrix Negate( DoubleHermitianMatrix A )
  {
    // The named static methods here forward to the overloaded operators, so their size checks and
    // results are identical to those of the operators.
    return -(A);
  }

  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/Common/_CommonMembers.xml' 
  ///          path='NMathDocs/Matrix/Common/AddMatrixMatrix/*' />  
  public static DoubleHermitianMatrix Add( DoubleHermitianMatrix A,
    DoubleHermitianMatrix B )
  {
    return (A + B);
  }

  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/Common/_CommonMembers.xml' 
  ///          path='NMathDocs/Matrix/Common/SubtractMatrixMatrix/*' />  
  public static DoubleHermitianMatrix Subtract( DoubleHermitianMatrix A,
    DoubleHermitianMatrix B )
  {
    return (A - B);
  }

  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/Common/_CommonMembers.xml' 
  ///          path='NMathDocs/Matrix/Common/MatrixColonMultiplyMatrix/*' />  
  public static DoubleHermitianMatrix Multiply( DoubleHermitianMatrix A,
    DoubleHermitianMatrix B )
  {
    return (A * B);
  }

  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/Common/_CommonMembers.xml' 
  ///          path='NMathDocs/Matrix/Common/MultiplyMatrixScalar/*' />  
  public static DoubleHermitianMatrix Multiply( DoubleHermitianMatrix A,
    DoubleComplex s )
  {
    // Both scalar argument orders reduce to A * s.
    return s * A;
  }

  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/Common/_CommonMembers.xml' 
  ///          path='NMathDocs/Matrix/Common/MultiplyScalarMatrix/*' />  
  public static DoubleHermitianMatrix Multiply( DoubleComplex s, 
    DoubleHermitianMatrix A )
  {
    return s * A;
  }

  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/Common/_CommonMembers.xml' 
  ///          path='NMathDocs/Matrix/Common/DivideMatrixMatrix/*' />  
  public static DoubleHermitianMatrix Divide( DoubleHermitianMatrix A,
    DoubleHermitianMatrix B )
  {
    return (A / B);
  }

  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/Common/_CommonMembers.xml' 
  ///          path='NMathDocs/Matrix/Common/DivideMatrixScalar/*' />  
  public static DoubleHermitianMatrix Divide( DoubleHermitianMatrix A,
    DoubleComplex s )
  {
    return (A / s);
  }

  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/Common/_CommonMembers.xml' 
  ///          path='NMathDocs/Matrix/Common/DivideScalarMatrix/*' />  
  public static DoubleHermitianMatrix Divide( DoubleComplex s,
    DoubleHermitianMatrix A )
  {
    return (s / A);
  }


  #region Conversion
  
  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/Common/_CommonMembers.xml' 
  ///          path='NMathDocs/Matrix/Common/ConvertSymm/*' />  
  public static implicit operator DoubleHermitianMatrix( 
    DoubleSymmetricMatrix A )
  {
    // The order is derived from the source's packed length through the length-only constructor. A
    // source vector whose length is not a triangular number is therefore rejected with
    // MatrixNotSquareException.
    return new DoubleHermitianMatrix( (DoubleComplexVector)A.DataVector );
  }

  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/Common/_CommonMembers.xml' 
  ///          path='NMathDocs/Matrix/Common/ConvertFloat/*' />  
  public static implicit operator DoubleHermitianMatrix( 
    FloatHermitianMatrix A )
  {
    // Follows the same route as the symmetric conversion, deriving the order from the packed
    // length.
    return new DoubleHermitianMatrix( (DoubleComplexVector)A.DataVector );
  }
  #endregion

  #region Operator Overloads
  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/Common/_CommonMembers.xml' 
  ///          path='NMathDocs/Matrix/Common/UnaryPlus/*' />  
  public static DoubleHermitianMatrix operator+ ( DoubleHermitianMatrix A )
  {
    // Unary plus returns the same instance, not a copy, so changes to the result also change A.
    return A;
  }

  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/Common/_CommonMembers.xml' 
  ///          path='NMathDocs/Matrix/Common/UnaryMinus/*' />  
  public static DoubleHermitianMatrix operator- ( DoubleHermitianMatrix A )
  {
    // Negates every packed entry. The lower triangle is read as the conjugate of its stored entry,
    // and conj(-a) = -conj(a), so it comes out negated as well.
    return new DoubleHermitianMatrix( -(A.dataVector_), A.order_ );
  }

  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/Common/_CommonMembers.xml' 
  ///          path='NMathDocs/Matrix/Common/EqualMatrixMatrix/*' />  
  public static bool operator==( DoubleHermitianMatrix A,
    DoubleHermitianMatrix B )
  {
    // Casting to object makes these null checks reference comparisons and avoids re-entering this
    // operator. Two nulls are equal; a null and a non-null are not, since Equals returns false for
    // null.
    if ( (object) A == null )
    {
      return (object) B == null;
    }
    return A.Equals( B );
  }

  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/Common/_CommonMembers.xml' 
  ///          path='NMathDocs/Matrix/Common/NotEqualMatrixMatrix/*' />  
  public static bool operator!=( DoubleHermitianMatrix A, 
    DoubleHermitianMatrix B )
  {
    return !(A == B);
  }

  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/Common/_CommonMembers.xml' 
  ///          path='NMathDocs/Matrix/Common/AddMatrixMatrix/*' />  
  public static DoubleHermitianMatrix operator+( DoubleHermitianMatrix A,
    DoubleHermitianMatrix B )
  {
    // The orders must match. The packed vectors are then combined with the vector operator into a
    // new matrix of the same order, going through the checked constructor.
    if ( A.order_ != B.order_ )
      throw new MismatchedSizeException( NMathStrings.MismatchedMatrixSizes,
        A.order_, B.order_);
    return new DoubleHermitianMatrix( 
      A.dataVector_ + B.dataVector_, A.order_ );
  }

  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/Common/_CommonMembers.xml' 
  ///          path='NMathDocs/Matrix/Common/SubtractMatrixMatrix/*' />  
  public static DoubleHermitianMatrix operator- ( DoubleHermitianMatrix A,
    DoubleHermitianMatrix B )
  {
    if ( A.order_ != B.order_ )
      throw new MismatchedSizeException( NMathStrings.MismatchedMatrixSizes,
        A.order_, B.order_);
    return new DoubleHermitianMatrix( 
      A.dataVector_ - B.dataVector_, A.order_ );
  }

  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/Common/_CommonMembers.xml' 
  ///          path='NMathDocs/Matrix/Common/MatrixColonMultiplyMatrix/*' />  
  public static DoubleHermitianMatrix operator* ( DoubleHermitianMatrix A, 
    DoubleHermitianMatrix B )
  {
    if ( A.order_ != B.order_ )
      throw new MismatchedSizeException( NMathStrings.MismatchedMatrixSizes,
        A.order_, B.order_);
    // The packed vectors are combined with the vector * operator, and the result is read back as
    // packed Hermitian storage of the same order.
    return new DoubleHermitianMatrix( 
      A.dataVector_ * B.dataVector_, A.order_ );
  }

  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/Common/_CommonMembers.xml' 
  ///          path='NMathDocs/Matrix/Common/MultiplyMatrixScalar/*' />  
  public static DoubleHermitianMatrix operator* ( DoubleHermitianMatrix A,
    DoubleComplex s )
  {
    // Scaling the stored upper entries by s makes a lower entry read conj(s·a) = conj(s)·conj(a).
    // With s = i, a stored 1 becomes i above the diagonal and reads as -i below it.
    return new DoubleHermitianMatrix( A.dataVector_ * s, A.order_ );
  }

  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/Common/_CommonMembers.xml' 
  ///          path='NMathDocs/Matrix/Common/MultiplyScalarMatrix/*' />  
  public static DoubleHermitianMatrix operator* ( DoubleComplex s, 
    DoubleHermitianMatrix A )
  {
    return A * s;
  }

  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/Common/_CommonMembers.xml' 
  ///          path='NMathDocs/Matrix/Common/DivideMatrixMatrix/*' />  
  public static DoubleHermitianMatrix operator/( DoubleHermitianMatrix A,
    DoubleHermitianMatrix B )
  {
    if ( A.order_ != B.order_ )
      throw new MismatchedSizeException( NMathStrings.MismatchedMatrixSizes,
        A.order_, B.order_);
    return new DoubleHermitianMatrix( A.dataVector_ / B.dataVector_, A.order_ );
  }

  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/Common/_CommonMembers.xml' 
  ///          path='NMathDocs/Matrix/Common/DivideMatrixScalar/*' />  
  public static DoubleHermitianMatrix operator/( DoubleHermitianMatrix A, 
    DoubleComplex s )
  {
    return new DoubleHermitianMatrix( A.dataVector_ / s, A.order_ );
  }

  /// <include file='Doc/DoubleHermitianMatrix.xml' path='NMathDocs/Matrix/Common/_CommonMembers.xml' 
  ///          path='NMathDocs/Matrix/Common/DivideScalarMatrix/*' />  
  public static DoubleHermitianMatrix operator/( DoubleComplex s, 
    DoubleHermitianMatrix A )
  {
    // The scalar-over-matrix form applies the vector operator s / dataVector_ to the packed
    // entries and keeps the order.
    return new DoubleHermitianMatrix( s / A.dataVector_, A.order_ );
  }
  #endregion

  #region MemberData
  /// <exclude />
  [OnDeserialized]
  public void OnDeserialized( StreamingContext ctx )
  {
    // check that the data vector has at least enough elements
    // to accomadate the order given
    if ( dataVector_.Length 
      != Index( order_ - 1, order_ - 1 ) + 1 )
    {
      // This is reached for any length other than exactly n(n+1)/2. Unlike the data-and-order
      // constructor, a deserialized matrix with a longer vector is rejected as well.
      throw new MatrixNotSquareException(
        String.Format(
        NMathStrings.MatrixVectorNotModOrder,
        dataVector_.Length,
        order_
        )
        );
    }
  }
  #endregion

    #region MemberFields
    private const string DataVectorKey = "DataVector";
    private const string OrderKey = "Order";
    /// <summary>
    /// The number of rows and of columns, which fixes the required packed length at n(n+1)/2.
    /// </summary>
    private int order_;
    private DoubleComplexVector dataVector_; // stores only the upper half of the
          // matrix in compressed form: Column wise
    #endregion

}
}
