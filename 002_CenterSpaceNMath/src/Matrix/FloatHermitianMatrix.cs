using System;
using System.Text;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;
using IndexOutOfRangeException = CenterSpace.NMath.Core.IndexOutOfRangeException;
using MatrixKernel = CenterSpace.NMath.Core.NMathKernel.MatrixKernel;

namespace CenterSpace.NMath.Matrix
{
	/// <summary>
	/// Single precision Hermitian matrix. 
	/// </summary>
	/// <remarks>
	/// <para>
	/// <see cref="FloatHermitianMatrix"/> and <see cref="DoubleHermitianMatrix"/>
	/// represent (n x n) Hermitian complex matrices.  Hermitian matrices are square matrices
	/// in which the element in the <i>i</i>th row and <i>j</i>th column is equal to the 
	/// complex conjugate of the element in the <i>j</i>th row and <i>i</i>th 
	/// column, <i>i.e.</i>, the matrices are their own conjugate transpose.  That is (using the 
	/// notation of the <see cref="Complex"/> class):  
	/// <code>
	/// A[i, j] = A[j, i].Conj()
	/// </code>
	/// Since the conjugate of any real number is the real number itself, a Hermitian matrix 
	/// with real elements is also a symmetric matrix, and vice-versa.  An Hermitian
	/// matrix <b>A</b> is said to be <i>positive definite</i> if for any 
	/// vector <b>x</b>, the matrix-vector product quantity <b>x</b><sup>*</sup><b>Ax</b> 
	/// =  <b>x</b><sup>T</sup><b>A</b><sup>-1</sup><b>x</b> &gt; 
	/// 0 (where the star superscript denotes the conjugate transpose).
	/// </para>
	/// <para>
	/// An <c>n x n</c> <see cref="FloatHermitianMatrix"/> is internally
	/// represented by a vector of length <c>n * (n + 1) / 2</c> which contains
	/// the elements of the upper triangle of the matrix ordered by column, so
	/// the elements of the matrix are stored with the following index
	/// mapping:  <c>(0, 0) -> 0, (0, 1) -> 1, (1, 1) -> 2, (0, 2) -> 3, (1,2)
	/// -> 4, (2, 2) -> 5, </c>and so on.  Note this
	/// is the same as LAPACK's packed symmetric matrix representation.
	/// </para>
	/// <para>
	/// An instance of <see cref="FloatHermitianMatrix"/> contains a reference to its internal
	/// vector data representation.  This vector can be retrived by the <see cref="DataVector"/> property.
	/// The vector can be manipulated directly, with the understanding that changing the
	/// contents of the vector also changes the Hermitian matrix.  Conversely, the
	/// vector can be replaced with another vector of length <c>n * (n + 1) / 2</c>.
	/// </para>
	/// </remarks>
	/// <example>
	/// <para>
	/// Create a 3 x 3 identity <see cref="FloatHermitianMatrix"/> and print it:
	///</para>
	///
	///<code>
	/// FloatHermitianMatrix I = new FloatHermitianMatrix(3);
	/// I.DiagonalVector.Set((FloatComplex)1.0f);
	/// I.WriteFormat(Console.Out);
	/// </code>
	///
	/// <para>
	/// This bit of code produces the output:
	/// </para>
	///
	///<code>
	/// 3 x 3 FloatHermitianMatrix
	/// [ 1+0i 0+0i 0+0i ; 
	///   0+0i 1+0i 0+0i ; 
	///   0+0i 0+0i 1+0i ]
	/// </code>
	///
	///
	/// <para>
	/// Create a 3 x 3  <see cref="FloatHermitianMatrix"/> and set individual elements:
	///</para>
	///
	///<code>
	/// FloatHermitianMatrix A = new FloatHermitianMatrix(3);
	/// A[0, 0] = 8;  A[0, 1] = 1;  A[0, 2] = 6;
	/// A[1, 1] = 3;  A[1, 2] = 5;
	/// A[2, 2] = 4;
	/// A.WriteFormat(Console.Out);
	/// </code>
	/// 
	/// <para>
	/// This example produces the output:
	/// </para>
	/// 
	/// <code>
	/// 3 x 3 FloatHermitianMatrix
	/// [ 8+0i 1+0i 6+0i ; 
	///   1+0i 3+0i 5+0i ; 
	///   6+0i 5+0i 4+0i ]
	/// </code>
	/// </example>
	/// <seealso cref="DoubleHermitianMatrix">DoubleHermitianMatrix</seealso>
	/// <seealso cref="FloatSymmetricMatrix">FloatSymmetricMatrix</seealso>
	/// <seealso cref="FloatHermitianBandMatrix">FloatHermitianBandMatrix</seealso>
	/// <seealso cref="FloatHermitianMatrix">FloatHermitianMatrix</seealso>
	/// 
	[Serializable]
	public class FloatHermitianMatrix : ICloneable
	{
        // For serialization

		private const string kDataVectorStr = "DataVector";
		private const string kOrderStr = "Order";
		#region Fields

		private int order_;
		private FloatComplexVector dataVector_;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructs a <see cref="FloatHermitianMatrix"/> of the specified order.
		/// </summary>
		public FloatHermitianMatrix(int order)
		{
			order_ = order;
			// The packed upper triangle holds order(order+1)/2 elements, for example 6 for order 3
			// and 0 for order 0.
			dataVector_ = new FloatComplexVector(order_ * (order_ + 1) / 2);
		}

		/// <summary>
		/// Constructs a <see cref="FloatHermitianMatrix"/> from a vector.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Constructs an upper triangle <see cref="FloatHermitianMatrix"/> (packed storage) from
		/// the elements of <paramref name="data"/>.  The data element in position (0, 0)
		/// becomes the the value of the (0, 0) element of the Hermitian matrix, the 2nd data element
		/// becomes the (0, 1) element of the matrix, and so on.
		/// </para>
		/// <para>
		/// Note: This vector constructor constructs a matrix that <b>shares</b> the data object
		/// with <paramref name="data"/>.  This means that any changes to the Hermitian matrix, 
		/// <i>e.g.</i>, setting individual elements, changes the elements of 
		/// <paramref name="data"/>, and vice-versa.  Consequently the resulting Hermitian matrix
		/// must be no larger than the vector.
		/// </para>
		/// </remarks>
		/// <param name="data">The vector that holds the elements of the matrix.</param>
		/// <exception cref="CenterSpace.NMath.Core.MatrixNotSquareException">
		/// <paramref name="data"/> can't be used to construct a square matrix.</exception>
		public FloatHermitianMatrix(FloatComplexVector data)
		{
			// The order is derived from the length, so only triangular lengths (1, 3, 6, 10, ...)
			// are accepted. The vector is then shared, not copied.
			order_ = SquareOrder(data.Length);
			if (order_ == -1)
			{
				throw new MatrixNotSquareException(String.Format( SR.GetString("GotVectorTooShortInFloatHermitianMatrixConstructor"), data.Length, order_));
			}
		    
			dataVector_ = data;
		}

		/// <summary>
		/// Constructs an <see cref="FloatHermitianMatrix"/> of the given order from a vector of
		/// <see cref="FloatComplex"/>. The matrix shares the data with the vector.
		/// </summary>
		/// <param name="data">Vector that holds the elements of the matrix.</param>
		/// <param name="order">The order of the matrix.</param>
		public FloatHermitianMatrix( FloatComplexVector data, int order )
		{
			order_ = order;
			dataVector_ = data;

			// V_ij(order-1, order-1) + 1 equals order(order+1)/2, so order 3 needs at least 6
			// elements. A longer vector is accepted, and only its leading part is used.
			if (dataVector_.Length < V_ij(order_-1, order_-1) + 1)
			{
				throw new MatrixNotSquareException(String.Format( SR.GetString("GotVectorTooShortInFloatHermitianMatrixConstructor"), dataVector_.Length, order_));
			}
		}

		/// <summary>
		/// Constructs an <see cref="FloatHermitianMatrix"/> of the given order that uses
		/// <paramref name="vec"/> as its data without checking its length.
		/// </summary>
		/// <param name="vec">Vector whose data will be shared.</param>
		/// <param name="order">The order of the matrix.</param>
		/// <param name="copy">Not used.</param>
		internal FloatHermitianMatrix(FloatComplexVector vec, int order, bool copy)
		{		
			// No length check is done here. Callers must pass a vector already holding at least
			// order(order+1)/2 elements.
			dataVector_ = vec;
			order_ = order;
		}

		/// <summary>
		/// Construct an <see cref="FloatHermitianMatrix"/> from a general
		/// <see cref="FloatComplexMatrix"/>.  Assuming the matrix is Hermitian, the general matrix
		/// is assumed to be Hermitian stored in the upper triangle as is done
		/// by LAPACK.  If the matrix is not in this form, the results will be
		/// incorrect!
		/// </summary>
		/// <remarks>
		/// For speed, this constructor assumes that the argument is a valid
		/// Hermitian matrix.  It does not check to make sure that the upper
		/// triangle and the lower triangle match.  If the argument is
		/// not a valid Hermitian matrix, the result is undefined.
		/// </remarks>
		public FloatHermitianMatrix(FloatComplexMatrix A)
		{
			// Only the square shape is checked. The lower triangle of A is never read.
			if( A.Rows != A.Cols )
			{
				throw new MatrixNotSquareException( SR.GetString("MatrixNotSquareHermiticianGot") );
			}

			// For a square A this equals n(n+1)/2, because n(n-1)/2 + n = n(n+1)/2. For example n
			// = 3 gives 3 + 3 = 6.
			dataVector_ = new FloatComplexVector( A.Rows * (A.Rows-1) / 2 + A.Cols );
			order_ = A.Rows;

			// Copies the upper triangle column by column, i from 0 to j. This fills the vector in
			// the same order V_ij expects, so k ends at n(n+1)/2.
			int k = 0;
			for( int j=0; j<A.Cols; j++ )
			{
				for( int i=0; i<=j; i++ )
				{
					dataVector_[k++] = A[i,j];
				}
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the number of rows of matrix. (Synonym for <see cref="Order"/>).
		/// </summary>
		/// <value>Number of rows of the matrix.</value>
		public int Rows
		{
			get { return order_; }
		}

		/// <summary>
		/// Gets the number of columns of matrix. (Synonym for <see cref="Order"/>).
		/// </summary>
		/// <value>Number of columns of the matrix.</value>
		public int Cols
		{
			get { return order_; }
		}

		/// <summary>
		/// Gets the number of rows of matrix. (Synonym for <see cref="Rows"/>).
		/// </summary>
		/// <value>Number of rows of the matrix.</value>
		public int Order
		{
			get { return order_; }
		}

		/// <summary>
		/// Gets and sets the vector data array.
		/// </summary>
		public FloatComplexVector DataVector
		{
			get { return dataVector_; }
			set { dataVector_ = value; }
		}

		#endregion

		#region Indexers

	    /// <summary>
		/// Gets or sets the elements of the matrix.
		/// </summary>
		/// <param name="row">Row index of element.</param>
		/// <param name="col">Column index of element.</param>
		/// <returns>
		/// The element at the given row and column.
		/// </returns>
		/// <exception cref="CenterSpace.NMath.Core.IndexOutOfRangeException">
		/// Row or column parameter is out of range.
		/// </exception>
		public FloatComplex this[int row, int col]
		{
			get
			{
                if (row >= order_ || col >= order_)
                {
					throw new IndexOutOfRangeException(String.Format( SR.GetString("RowOrColOutOfRangeRowColAre"), row, col));
				}
				
				// Only the upper triangle is stored. A lower element is read as the conjugate of
				// its mirror, which keeps A[i, j] == Conj(A[j, i]).
				if( row <= col )
					return dataVector_[ V_ij(row, col) ];
				else
					return NMathFunctions.Conj( dataVector_[ V_ij(row, col) ] );
			}
			
			set
			{
                if (row >= order_ || col >= order_)
                {
                    throw new IndexOutOfRangeException(String.Format(SR.GetString("RowOrColOutOfRangeRowColAre"), row, col));
				}

				// A write to the lower triangle stores the conjugate in the mirrored upper slot.
				// Reading back [row, col] then returns the written value.
				if( row <= col )
					dataVector_[ V_ij( row, col ) ] = value;
				else
					dataVector_[ V_ij( row, col ) ] = NMathFunctions.Conj( value );
			}
		}
	
		#endregion

		#region Copying

		/// <summary>
		/// Returns a copy of this <see cref="FloatHermitianMatrix"/>.
		/// </summary>
		/// <returns>
		/// A copy of the <see cref="FloatHermitianMatrix"/>.
		/// </returns>
		public object Clone()
		{
			// The cloned vector has the same length as the original, so the unchecked constructor
			// is enough. The copy shares nothing with this matrix.
			return new FloatHermitianMatrix( (FloatComplexVector) dataVector_.Clone(), order_, false );
		}

		/// <summary>
		/// Replace this matrix object with a copy, <i>i.e.</i>, this matrix is
		/// forced to create its own memory block rather than sharing it with
		/// other objects.
		/// </summary>
		public void DeepenThisCopy()
		{
			// After this call, edits to this matrix are no longer seen by any vector or matrix
			// that shared the old data, and the reverse also holds.
			dataVector_ = (FloatComplexVector) dataVector_.Clone();
		}

		/// <summary>
		/// Return a shallow copy the <see cref="FloatHermitianMatrix"/>.
		/// </summary>
		/// <returns>
		/// A copy of the <see cref="FloatHermitianMatrix"/>.
		/// </returns>
		/// <remarks>
		/// <para>
		/// A shallow copy creates a new <see cref="FloatHermitianMatrix"/> object but
		/// shares matrix data with the original matrix.  This means that
		/// changes to the elements of the original matrix are also reflected
		/// in the copy and <i>vice-versa</i>.
		/// </para>
		/// </remarks>
		public FloatHermitianMatrix ShallowCopy()
		{
			// The same vector instance is passed, so element writes through either object are seen
			// by both.
			return new FloatHermitianMatrix(dataVector_, order_, false);
		}

		#endregion

		/// <summary>
		/// Resize an <see cref="FloatHermitianMatrix"/>.
		/// </summary>
		/// <param name="order">The new order of the matrix.</param>
		public void Resize(int order)
		{
			order_ = order;

			FloatComplexVector result = dataVector_.Resize(V_ij(order_-1, order_-1) + 1);
		}

		/// <summary>
		/// Return the leading principal submatrix of a <see cref="FloatHermitianMatrix"/> as a new
		/// matrix.
		/// </summary>
		/// <param name="k">The order of the submatrix.</param>
		/// <returns>A new matrix, <i>i.e.</i>, the leading principal submatrix of the current
		/// <see cref="FloatHermitianMatrix"/>.</returns>
		/// <exception cref="CenterSpace.NMath.Core.IndexOutOfRangeException">
		/// <paramref name="k"/> is greater than the order of this matrix.
		/// </exception>
		public FloatHermitianMatrix LeadingSubmatrix(int k)
		{
			// Only k greater than the order is rejected here.
			if (k > order_)
			{
				throw new IndexOutOfRangeException(String.Format( SR.GetString("TrailingOrderOfLeadingOutOfRangeTrailingAre"), k, order_ ));
			}

			// Because storage is column ordered, the first k(k+1)/2 packed elements are exactly
			// the leading k x k block. For example k = 2 uses indices 0..2, which hold (0,0),
			// (0,1) and (1,1). The range is inclusive. The result shares this matrix's data.
			return new FloatHermitianMatrix(
			    dataVector_[
			        new Range(0, V_ij(k-1, k-1))
			    ],
			    k,
			    false);
		}

		/// <summary>
		/// Convert an <see cref="FloatHermitianMatrix"/> to a general <see cref="FloatComplexMatrix"/>.
		/// </summary>
		/// <returns>General matrix filled with the elements of the upper triangle of 
		/// the Hermitian matrix stored by column, note the LAPACK convention for 
		/// packed storage.</returns>
		public FloatComplexMatrix ToGeneralMatrix()
		{
			// We return a matrix filled with the elements of the upper
			// triangle of the Hermitian matrix, stored by column (note the
			// LAPACK convention for packed storage).

			return MatrixFunctions.ToGeneralMatrix( this );
		}


        /// <summary>
        /// Returns Tab delimited <see cref="string"/> with the contents of the
        /// matrix that is suitable for pasting into a Excel.
        /// </summary>
        /// <returns>
        /// Tab delimited <see cref="string"/>.
        /// </returns>
        public string ToTabDelimited()
        {
            return ToTabDelimited(null);
        }

		/// <summary>
		/// Returns Tab delimited <see cref="string"/> with the contents of the
		/// matrix suitable for pasting into a spreadsheet.  The matrix
		/// entries are written in scientific notation with the specified
		/// format.
		/// </summary>
		/// <returns>
		/// Tab delimited <see cref="string"/>.
		/// </returns>
		public string ToTabDelimited(string formatString)
		{
			StringBuilder s = new StringBuilder(String.Empty);
			
			// Every element is written, including the lower triangle, which comes from the
			// conjugating indexer. Each row ends with a newline, and the elements within a row are
			// separated by tabs.
			for( int i=0; i<this.order_; i++)
			{   
				for(int j=0; j<this.order_; j++)
				{
                    StringBuilder sb = s.Append(this[i, j].ToString(formatString));
                    if (j == order_-1 && i <= order_ - 1)
					{
						s.Append('\n');
					}
					else
					{
						s.Append('\t');
					}
				}
			}
			
			return s.ToString();
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			return ToString(null);
		}

		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <param name="formatString">The format string.</param>
		/// <returns>
		/// A <see cref="System.String" /> that represents this instance.
		/// </returns>
		public string ToString(string formatString)
		{
			StringBuilder s = new StringBuilder(String.Empty);

			// The header gives the order twice, followed by the runtime type name.
			string typeName = String.Format( "{0} x {1} {2}", order_, order_, GetType().Name);
            
            StringBuilder sb = s.Append(typeName);

			for(int i=0; i<this.order_; i++)
			{   
				for(int j=0; j<this.order_; j++)
				{
                    StringBuilder sb1 = s.Append(this[i, j].ToString(formatString));
                    StringBuilder sb2 = s.Append(' ');
					if (j == order_ - 1 && i < order_ - 1)
						s.Append(' ');
				}
			}
            
            StringBuilder sb3 = s.Append(']');
				
			return s.ToString();
		}


		/// <summary>
		/// An element-by-element equality comparison of two FloatHermitianMatrices
		/// for use in determining ordering.
		/// </summary>
		/// <param name="o">The object to which to compare.</param>
		/// <returns>true if equal, false if not.</returns>
		public override bool Equals(object o)
		{
			// A subclass instance never equals a base instance, because the exact runtime types
			// must match.
			if (o == null || o.GetType() != GetType())
			{
				return false;
			}

			FloatHermitianMatrix ohm = (FloatHermitianMatrix) o;

			// The order is compared first, because two vectors can be equal while the orders
			// differ.
			if (ohm.order_ != order_)
			{
				return false;
			}

			return dataVector_.Equals(ohm.DataVector);
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>A hash code for the current <see cref="T:System.Object"/></returns>
		public override int GetHashCode()
		{
			// The vector hash is combined with the order, matching the two fields Equals compares.
			return dataVector_.GetHashCode() ^ order_;
		}

		/// <summary>
		/// Maps (i, j) to its index in the column-ordered packed upper triangle: j(j+1)/2 + i. For
		/// example (1, 2) gives 3 + 1 = 4 and (2, 2) gives 5. A lower-triangle pair is swapped
		/// first, so (2, 1) also gives 4.
		/// </summary>
		private int V_ij(int i, int j)
		{
			// Packed storage upper triangle (data stored by column)

			if (i <= j)
				return j*(j+1)/2 + i;
			else
				return V_ij( j, i );
		}


		/// <summary>
		/// Inverts length = s(s+1)/2 and returns -1 when the length is not a triangular number.
		/// Length 6 gives nn = 12, s = 3 and 3*4 = 12, so the order is 3. Length 5 gives nn = 10
		/// and s = 3, and 12 does not equal 10, so the result is -1. Length 0 gives order 0.
		/// </summary>
		private int SquareOrder(int n)
		{
			int nn = 2 * n;
			int s = (int) Math.Floor( Math.Sqrt(nn) );

			if (s*(s+1) == nn)
				return s;
			else
				return -1;
		}
 
		/// <summary>
		/// Make the diagonal of a <see cref="FloatHermitianMatrix"/> purely real, <i>i.e.</i>, 
		/// sets the imaginary part of the diagonal to 0.
		/// </summary>
		public void MakeDiagonalReal()
		{
			// A Hermitian diagonal must be real, because A[i,i] equals its own conjugate. This
			// clears the imaginary parts in place in the packed data.
			MatrixKernel.PackedMakeDiagonalReal(order_, dataVector_.DataBlock, dataVector_.Stride);
		}

		/// <summary>
		/// Determine if an <see cref="FloatHermitianMatrix"/> is diagonal and real.
		/// </summary>
		internal bool IsDiagonalReal()
		{
			return MatrixKernel.PackedIsDiagonalReal(order_, dataVector_.DataBlock, dataVector_.Stride);
		}

		#region Structure modifying operations

		/// <summary>
		/// Transpose a <see cref="FloatHermitianMatrix"/>. 
		/// </summary>
		/// <returns>A new matrix containing transpose.</returns>
		public FloatHermitianMatrix Transpose()
		{
			FloatComplexVector B = new FloatComplexVector( dataVector_.Length );
			// The operation runs over the whole packed vector length, not the order. The result
			// gets a new vector and is validated by the length-checking constructor.
			MatrixKernel.Transpose( dataVector_.Length, dataVector_.DataBlock, dataVector_.Stride, B.DataBlock );
			return new FloatHermitianMatrix( B, order_ );
		}

		#endregion

		#region Unary methods

		// Negate
		/// <summary>
		/// Negate the elements of a matrix and return the result as a new matrix. 
		/// </summary>
		/// <param name="A">Matrix whose elements are to be negated.</param>
		/// <returns>A matrix containing negated elements.</returns>
		public static FloatHermitianMatrix Negate( FloatHermitianMatrix A)
		{ 
			// overloaded unary minus operator calls FloatComplexVector unary - operator directly

			return -A;
		}

		#endregion

		#region Binary methods

		// Addition

		/// <summary>
		/// Add the elements of a <see cref="FloatHermitianMatrix"/> to those of another matrix, returning
		/// the result as a new matrix.  Neither of the original matrices are
		/// modified.
		/// </summary>
		/// <param name="A">The first matrix to add.</param>
		/// <param name="B">The second matrix to add.</param>
		/// <returns>A new matrix containing the sum.</returns>
		public static FloatHermitianMatrix Add( FloatHermitianMatrix A , FloatHermitianMatrix B )
		{ 
			return A + B;
		}

		/// <summary>
		/// Add a scalar to the elements of a <see cref="FloatHermitianMatrix"/>, returning
		/// the result as a new matrix. The matrix on which this method is called is
		/// not modified.
		/// </summary>
		/// <param name="A">The matrix to add.</param>
		/// <param name="s">The scalar to add.</param>
		/// <returns>A new matrix containing the sum.</returns>
		public static FloatHermitianMatrix Add( FloatHermitianMatrix A , FloatComplex s )
		{ 
        	return A + s;
		}

		/// <summary>
		/// Add a <see cref="FloatHermitianMatrix"/> to a scalar, returning
		/// the result as a new matrix.  The matrix is not modified.
		/// </summary>
		/// <param name="s">The scalar to add.</param>
		/// <param name="A">The matrix to add.</param>
		/// <returns>A new matrix containing the sum.</returns>
		public static FloatHermitianMatrix Add( FloatComplex s, FloatHermitianMatrix A )
		{ 
        	return A + s;
		}

		// Subtraction

		/// <summary>
		/// Compute the difference of two <see cref="FloatHermitianMatrix"/>s, returning
		/// the result as a new matrix.  Neither of the original matrices are
		/// modified.
		/// </summary>
		/// <param name="A">The matrix from which to subtract.</param>
		/// <param name="B">The matrix to subtract.</param>
		/// <returns>A new matrix containing the difference.</returns>
		public static FloatHermitianMatrix Subtract( FloatHermitianMatrix A, FloatHermitianMatrix B )
		{ 
			return A - B;
		}

		/// <summary>
		/// Subtract a scalar from a <see cref="FloatHermitianMatrix"/>, returning
		/// the result as a new matrix.  The matrix is not modified.
		/// </summary>
		/// <param name="A">The matrix.</param>
		/// <param name="s">The scalar.</param>
		/// <returns>A new matrix containing the difference.</returns>
		public static FloatHermitianMatrix Subtract( FloatHermitianMatrix A, FloatComplex s )
		{ 
 			return A - s;
		}

		/// <summary>
		/// Subtract a <see cref="FloatHermitianMatrix"/> from a scalar, returning
		/// the result as a new matrix.  The matrix is not modified.
		/// </summary>
		/// <param name="s">The scalar.</param>
		/// <param name="A">The matrix.</param>
		/// <returns>A new matrix containing the difference.</returns>
		public static FloatHermitianMatrix Subtract( FloatComplex s, FloatHermitianMatrix A )
		{ 
   			return s - A;
   		}

		// Multiplication

		/// <summary>
		/// Element-wise multiply the elements of two <see cref="FloatHermitianMatrix"/>, returning
		/// the result as a new matrix.  Neither of the original matrices are
		/// modified.
		/// </summary>
		/// <param name="A">The first matrix to multiply.</param>
		/// <param name="B">The second matrix to multiply.</param>
		/// <returns>A new matrix containing the product.</returns>
		public static FloatHermitianMatrix Multiply( FloatHermitianMatrix A , FloatHermitianMatrix B )
		{ 
			return A * B;
		}

		/// <summary>
		/// Multiply a <see cref="FloatHermitianMatrix"/> with a scalar, returning
		/// the result as a new matrix. The matrix is not modified.
		/// </summary>
		/// <param name="A">The matrix to multiply.</param>
		/// <param name="s">The scalar to multiply.</param>
		/// <returns>A new matrix containing the product.</returns>
		public static FloatHermitianMatrix Multiply( FloatHermitianMatrix A , FloatComplex s )
		{ 
			return s * A;
		}

		/// <summary>
		/// Multiply a scalar with a <see cref="FloatHermitianMatrix"/>, returning
		/// the result as a new matrix.  The matrix is not modified.
		/// </summary>
		/// <param name="s">The scalar to multiply.</param>
		/// <param name="A">The matrix to multiply.</param>
		/// <returns>A new matrix containing the product.</returns>
		public static FloatHermitianMatrix Multiply( FloatComplex s, FloatHermitianMatrix A )
		{ 
			return s * A;
		}

		// Division
 
		/// <summary>
		/// Element-wise divide the elements of a <see cref="FloatHermitianMatrix"/> with those of another matrix, returning
		/// the result as a new matrix.  Neither of the original matrices are
		/// modified.
		/// </summary>
		/// <param name="A">The matrix dividend.</param>
		/// <param name="B">The matrix divisor.</param>
		/// <returns>A new matrix containing the quotient.</returns>
		public static FloatHermitianMatrix Divide( FloatHermitianMatrix A , FloatHermitianMatrix B )
		{ 
			return A / B;
		}

		/// <summary>
		/// Divide the elements of a <see cref="FloatHermitianMatrix"/> by a scalar, returning
		/// the result as a new matrix.  Neither of the original matrices are
		/// modified.
		/// </summary>
		/// <param name="A">The matrix dividend.</param>
		/// <param name="s">The scalar divisor.</param>
		/// <returns>A new matrix containing the quotient.</returns>
		public static FloatHermitianMatrix Divide( FloatHermitianMatrix A , FloatComplex s )
		{ 
			return A/s;
		}

		/// <summary>
		/// Divide a scalar by the the elements of <see cref="FloatHermitianMatrix"/>, returning
		/// the result as a new matrix.  The matrix is not modified.
		/// </summary>
		/// <param name="s">The scalar dividend.</param>
		/// <param name="A">The matrix divisor.</param>
		/// <returns>A new matrix containing the quotient.</returns>
		public static FloatHermitianMatrix Divide( FloatComplex s , FloatHermitianMatrix A)
		{ 
			return s/A;
		}

		#endregion

		#region Conversion Operators to FloatHermitianMatrix
 
		/// <summary>
		/// Convert a <see cref="FloatSymmetricMatrix"/> to a <see cref="FloatHermitianMatrix"/>.
		/// </summary>
		/// <param name="A">The symmetric matrix to convert.</param>
		public static implicit operator FloatHermitianMatrix( FloatSymmetricMatrix A )
		{
			// The symmetric matrix's data vector must have a triangular length, or the vector
			// constructor throws.
			return new FloatHermitianMatrix( (FloatComplexVector) A.DataVector );
		}
 
		#endregion

		#region Unary Operators 

		/// <summary>
		/// Unary plus operator, returns its argument.
		/// </summary>
		/// <param name="A">Matrix.</param>
		/// <returns>The matrix <paramref name="A"/>.</returns>
		public static FloatHermitianMatrix operator +( FloatHermitianMatrix A )
		{ 
			return A;
		}

		/// <summary>
		/// Unary minus operator, negates its argument.
		/// </summary>
		/// <param name="A">Matrix.</param>
		/// <returns>A matrix with elements of <paramref name="A"/> negated.</returns>
		public static FloatHermitianMatrix operator -( FloatHermitianMatrix A )
		{ 
            // The negated vector is new, so the result does not share data with A.
            return new FloatHermitianMatrix(-A.dataVector_, A.order_);
		}

		#endregion

		#region Equality Operators
        
		/// <summary>
		/// Test for equality.  Compare each elements of the two matrices and
		/// returns <c>true</c> if they are all equal, <c>false</c>
		/// otherwise.
		/// </summary>
		/// <param name="A">Vector to compare.</param>
		/// <param name="B">Vector to compare.</param>
		/// <returns>
		/// <c>true</c> if the two vectors are equal,
		/// <c>false</c> otherwise.
		/// </returns>
		public static bool operator ==( FloatHermitianMatrix A, FloatHermitianMatrix B )
		{
			// The cast to object avoids calling this operator again. Two nulls compare equal, and
			// null never equals a non-null matrix.
			if ((object)A == null)
			{
				return (object)B == null;
			}

			return A.Equals(B);
		}
		
		/// <summary>
		/// Test for inequality.  Compare each of the two vectors and returns
		/// <c>false</c> if they are all equal, <c>true</c> otherwise.
		/// </summary>
		/// <param name="A">Vector to compare.</param>
		/// <param name="B">Vector to compare.</param>
		/// <returns>
		/// <c>true</c> if the two vectors are not equal,
		/// <c>false</c> otherwise.
		/// </returns>
		public static bool operator !=( FloatHermitianMatrix A, FloatHermitianMatrix B )
		{
			return !(A == B);
		}

		#endregion

		#region Binary Operators

		/// <summary>
		/// Addition operator returns the sum of two matrices.
		/// </summary>
		/// <param name="A">The first matrix to add.</param>
		/// <param name="B">The second matrix to add.</param>
		/// <returns>A new matrix containing the sum.</returns>
		public static FloatHermitianMatrix operator +( FloatHermitianMatrix A , FloatHermitianMatrix B )
		{ 
            // Both packed vectors must come from the same order. Otherwise their lengths differ
            // and the element-wise operation has no meaning.
            if (A.order_ != B.order_)
            {
				throw new MismatchedSizeException( SR.GetString("MatricesMustBeSameSizeToAddAre"), A.order_, B.order_ );
			}

            return new FloatHermitianMatrix(A.dataVector_ + B.dataVector_, A.order_);
		}

		/// <summary>
		/// Addition operator returns the the result of adding a matrix and a scalar.
		/// </summary>
		/// <param name="A">The first matrix to add.</param>
		/// <param name="s">The scalar to add.</param>
		/// <returns>A new matrix containing the sum.</returns>
		public static FloatHermitianMatrix operator +( FloatHermitianMatrix A , FloatComplex s )
		{ 
			// The scalar is applied to every stored element, including the diagonal.
			return new FloatHermitianMatrix(A.dataVector_ + s, A.order_);
		}

		/// <summary>
		/// Addition operator returns the the result of adding a scalar and
		/// a matrix.
		/// </summary>
		/// <param name="s">The scalar to add.</param>
		/// <param name="A">The matrix to add.</param>
		/// <returns>A new matrix containing the sum.</returns>
		public static FloatHermitianMatrix operator +( FloatComplex s, FloatHermitianMatrix A )
		{ 
			return new FloatHermitianMatrix(A.dataVector_ + s, A.order_);
		}

		/// <summary>
		/// Subtraction operator returns the the difference of two
		/// <see cref="FloatHermitianMatrix"/>.
		/// </summary>
		/// <param name="A">The matrix from which to subtract.</param>
		/// <param name="B">The matrix to subtract.</param>
		/// <returns>A new matrix containing the difference.</returns>
		public static FloatHermitianMatrix operator -( FloatHermitianMatrix A, FloatHermitianMatrix B )
		{ 
            if (A.order_ != B.order_)
            {
				throw new MismatchedSizeException( SR.GetString("MatricesMustBeSameSizeToSubtractAre"), A.order_, B.order_ );
			}

			return new FloatHermitianMatrix(A.dataVector_ - B.dataVector_, A.order_);
		}

		/// <summary>
		/// Subtraction operator returns the the result of subtracting a
		/// scalar from <see cref="FloatHermitianMatrix"/>.
		/// </summary>
		/// <param name="A">The matrix.</param>
		/// <param name="s">The scalar.</param>
		/// <returns>A new matrix containing the difference.</returns>
		public static FloatHermitianMatrix operator -( FloatHermitianMatrix A, FloatComplex s )
		{ 
			return new FloatHermitianMatrix(A.dataVector_ - s, A.order_);
		}

		/// <summary>
		/// Subtraction operator returns the the result of subtracting a
		/// <see cref="FloatHermitianMatrix"/> from a scalar.
		/// </summary>
		/// <param name="s">The scalar.</param>
		/// <param name="A">The matrix.</param>
		/// <returns>A new matrix containing the difference.</returns>
		public static FloatHermitianMatrix operator -( FloatComplex s, FloatHermitianMatrix A )
		{ 
			return new FloatHermitianMatrix(s - A.dataVector_, A.order_);
		}

		/// <summary>
		/// Multiply operator returns the the element-wise product of two
		/// <see cref="FloatHermitianMatrix"/>.
		/// </summary>
		/// <param name="A">The first matrix to multiply.</param>
		/// <param name="B">The second matrix to multiply.</param>
		/// <returns>A new matrix containing the product.</returns>
		public static FloatHermitianMatrix operator *( FloatHermitianMatrix A , FloatHermitianMatrix B )
		{ 
            if (A.order_ != B.order_)
            {
				throw new MismatchedSizeException( SR.GetString("MatricesMustBeSameSizeToElementwiseMultiply"), A.order_, B.order_ );
			}

			return new FloatHermitianMatrix(A.dataVector_ * B.dataVector_, A.order_);
		}

		/// <summary>
		/// Multiply operator returns the result of multiplying a
		/// <see cref="FloatHermitianMatrix"/> and a scalar.
		/// </summary>
		/// <param name="A">The matrix.</param>
		/// <param name="s">The scalar.</param>
		/// <returns>A new matrix containing the product.</returns>
		public static FloatHermitianMatrix operator *( FloatHermitianMatrix A , FloatComplex s )
		{ 
			return new FloatHermitianMatrix(A.dataVector_ * s, A.order_);
		}

		/// <summary>
		/// Multiply operator returns the result of multiplying a scalar and a
		/// <see cref="FloatHermitianMatrix"/>.
		/// </summary>
		/// <param name="s">The scalar.</param>
		/// <param name="A">The matrix.</param>
		/// <returns>A new matrix containing the product.</returns>
		public static FloatHermitianMatrix operator *( FloatComplex s, FloatHermitianMatrix A )
		{ 
			return A * s;
		}

		/// <summary>
		/// Divide operator returns the the element-wise quotient of two
		/// <see cref="FloatHermitianMatrix"/>.
		/// </summary>
		/// <param name="A">The matrix dividend.</param>
		/// <param name="B">The matrix divisor.</param>
		/// <returns>A new matrix containing the quotient.</returns>
		public static FloatHermitianMatrix operator /( FloatHermitianMatrix A , FloatHermitianMatrix B )
		{ 
            if (A.order_ != B.order_)
            {
				throw new MismatchedSizeException( SR.GetString("MatricesMustBeSameSizeToElementwiseDivide"), A.order_, B.order_);
			}

			return new FloatHermitianMatrix(A.dataVector_ / B.dataVector_, A.order_);
		}

		/// <summary>
		/// Divide operator returns the result of dividing a
		/// <see cref="FloatHermitianMatrix"/> by a scalar.
		/// </summary>
		/// <param name="A">The matrix dividend.</param>
		/// <param name="s">The scalar divisor.</param>
		/// <returns>A new matrix containing the quotient.</returns>
		public static FloatHermitianMatrix operator /( FloatHermitianMatrix A , FloatComplex s )
		{ 
			return new FloatHermitianMatrix(A.dataVector_ / s, A.order_);
		}

		/// <summary>
		/// Divide operator returns the result of dividing a scalar by a
		/// <see cref="FloatHermitianMatrix"/>.
		/// </summary>
		/// <param name="s">The scalar dividend.</param>
		/// <param name="A">The matrix divisor.</param>
		/// <returns>A new matrix containing the quotient.</returns>
		public static FloatHermitianMatrix operator /( FloatComplex s, FloatHermitianMatrix A)
		{ 
			return new FloatHermitianMatrix(s / A.dataVector_, A.order_);
		}

		#endregion

		#region Serialization

		/// <summary>
		/// Runs after deserialization. It rejects a matrix whose stored vector length does not
		/// equal order(order+1)/2 exactly, so order 3 needs length 6. This is stricter than the
		/// order-taking constructor, which accepts a longer vector.
		/// </summary>
		[OnDeserialized]
		public void OnDeserialized( StreamingContext ctx )
		{
			if (dataVector_.Length != V_ij(order_-1, order_-1) + 1)
			{
				throw new MatrixNotSquareException(String.Format( SR.GetString("GotVectorTooShortInFloatHermitianMatrixConstructor"), dataVector_.Length, order_));
			}
		}

		#endregion
	}
}
