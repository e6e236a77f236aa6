using System;

using System.Text;
using System.Runtime.Serialization;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
	#region public class DoubleUpperTriMatrix

	/// <summary>
	/// Double-precision upper triangular matrix.
	/// </summary>
	/// 
	/// <remarks>
	///
	///   <para>
	///     This class defines an upper triangular matrix of double-precision values.  
	///     The matrix is stored using packed storage, which means that only the elements
	///     on or above the diagonal are actually stored.  This leads to a factor of almost two
	///     savings in space over the full matrix representation.
	///   </para>
	///
	///   <para>
	///     Because the elements of this matrix are immutable once initialized (assignment of 
	///     a non-zero value to an element under the diagonal generates an exception) the 
	///     <see cref="IMutableDoubleMatrixElements">IMutableDoubleMatrixElements</see> interface is
	///     not implemented for this class.
	///   </para>
  /// </remarks>
  /// 
	/// <seealso cref="DoubleLowerTriMatrix"/>
	/// <seealso cref="DoubleMatrix"/>

	[Serializable]
  public class DoubleUpperTriMatrix : 

    ICloneable
	{
		#region Construction
		/// <summary>
		///   <para>
		///     Constructs a <see cref="DoubleUpperTriMatrix">DoubleUpperTriMatrix</see>
		///     of a specified order.
		///   </para>
		/// </summary>
		/// <param name="order">Order of the upper triangular matrix.</param>
		/// <remarks>
		///   <para>
		///     A matrix of this order is a square matrix with rank
		///     <c><paramref name="order"/> x 
		///     <paramref name="order"/></c>.
		///   </para>
		/// </remarks>

		public DoubleUpperTriMatrix(int order)
		{
			order_ = order;
			// Packed column-major storage holds n(n+1)/2 values; order 4 needs 4*3/2 + 4 = 10
			// elements.
			dataVector_ = new DoubleVector( ( order_*(order_-1)/2 ) + order_ );
		}

		/// <summary>
		///   <para>
		///     Constructs an upper triangular matrix from a vector of data storing the
		///     non-redundant elements.
		///   </para>
		/// </summary>
		/// <param name="data">
		///   <para>
		///     A vector containing non-redundant element values of the data.
		///   </para>
		/// </param>
		/// <exception cref="MatrixNotSquareException">
		///   <para>
		///     <paramref name="data"/> does not represent a square matrix.
		///   </para>
		/// </exception>
		/// 

		public DoubleUpperTriMatrix(DoubleVector data)
		{
			// GetOrder inverts the packed length n(n+1)/2, so a length of 10 gives order 4 and a
			// length of 7 gives -1.
			order_ = GetOrder(data.Length);

			// A length that is not a triangular number cannot be packed storage for any order and
			// is rejected.
			if (order_ == -1)
				throw new MatrixNotSquareException(string.Format(NMathStringTable.VectorNotSquare, data.Length, order_));
			
			// The vector is kept by reference, so later changes made through it show up in this
			// matrix.
			dataVector_ = data;
		}

		/// <summary>
		///   <para>
		///     Constructs a matrix from a vector of data and a matrix order.
		///   </para>
		/// </summary>
		/// <param name="data">
		///   <para>
		///     A vector containing non-redundant element values of the data.
		///   </para>
		/// </param>
		/// <param name="order">
		///   <para>
		///     The order of this matrix.
		///   </para>
		/// </param>
		/// <exception cref="MatrixNotSquareException">
		///   <para>
		///     <paramref name="data"/> does not correspond to a square matrix.
		///   </para>
		/// </exception>
		/// 

		public DoubleUpperTriMatrix(DoubleVector data, int order)
		{
			order_ = order;
			dataVector_ = data;

			// Only a lower bound is checked: a longer vector is accepted and its trailing elements
			// are ignored by the indexer.
			if ( dataVector_.Length < (order_*(order_-1)/2 ) + order_)
				throw new MatrixNotSquareException(string.Format(NMathStringTable.VectorNotSquare, dataVector_.Length, order_));
		}

		/// <summary>Constructs a matrix that uses the given data vector without copying it.</summary>

		internal DoubleUpperTriMatrix(DoubleVector B, int order, bool dummyArgument)
		{
			// The vector is stored without copying and its length is not checked; callers must
			// pass a vector of exactly order*(order+1)/2 elements.
			dataVector_ = B;
			order_ = order;
		}

		/// <summary>
		///   <para>
		///     Constructs a matrix from a
		///     <see cref="DoubleMatrix">DoubleMatrix</see> by storing the
		///     elements on and above the diagonal; all other elements are 
		///     assumed to be zero.
		///   </para>
		/// </summary>
		/// <param name="A"><see cref="DoubleMatrix">DoubleMatrix</see> to copy.</param>
		/// <exception cref="MatrixNotSquareException">
		///   <para>
		///     <paramref name="A"/> is not a square matrix.
		///   </para>
		/// </exception>
		/// 

		public DoubleUpperTriMatrix(DoubleMatrix A)
		{
			if (A.Rows != A.Cols)
				throw new MatrixNotSquareException(NMathStringTable.MatrixNotSquare);

			// Rows equals Cols here, so this is the packed length n(n-1)/2 + n.
			dataVector_ = new DoubleVector(A.Rows*(A.Rows-1)/2 + A.Cols);
			order_ = A.Rows;

			// Columns are copied in order with rows 0..j of each, matching GetLinearIndex; for
			// order 3 the layout is (0,0),(0,1),(1,1),(0,2),(1,2),(2,2).
			int k = 0;
			for (int j = 0; j < A.Cols; j++)
			{
				for (int i = 0; i <= j; i++)
				{
					dataVector_[k++] = A[i, j];
				}
			}
		}

		/// <summary>
		///   <para>
		///     Constructs a matrix from the leading
		///     <paramref name="order"/> x <paramref name="order"/> submatrix of
		///     <paramref name="A"/>.
		///   </para>
		/// </summary>
		/// <param name="A"><see cref="DoubleMatrix">DoubleMatrix</see> to copy.</param>
		/// <param name="order">Order of this matrix.</param>
		/// <exception cref="CenterSpace.NMath.Core.IndexOutOfRangeException">
		///   <para>
		///     <paramref name="order"/> is larger than the smaller dimension of <paramref name="A"/>.
		///   </para>
		/// </exception>
		/// 

		public DoubleUpperTriMatrix(DoubleMatrix A, int order)
		{
			// The order is capped by the smaller dimension so that A[i, j] stays in range for
			// every i <= j < order.
			order_ = ( A.Rows >= A.Cols ? A.Cols : A.Rows );

			if (order > order_)
        throw new CenterSpace.NMath.Core.IndexOutOfRangeException(string.Format(NMathStringTable.IndexArgumentNotAllowed, order));

			order_ = order;

			dataVector_ = new DoubleVector(order_*(order_-1)/2 + order_);

			int k = 0;
			for (int j = 0; j < order_; j++)
			{
				for (int i = 0; i <= j; i++)
				{
					dataVector_[k++] = A[i, j];
				}
			}
		}

  /// <summary>
	///   <para>
  ///     Constructs an upper triangular matrix from an upper triangular 
  ///     double-precision symmetric matrix.
	///   </para>
	/// </summary>
	/// <param name="A">
  ///   <para>
  ///     An upper triangular double-precision symmetric matrix
  ///     to be copied into the upper triangular matrix.
  ///   </para>
	/// </param>
	/// <seealso cref="DoubleSymmetricMatrix"/>

		public DoubleUpperTriMatrix(DoubleSymmetricMatrix A)
      : this(A.DataVector, A.Order)
    { }

		#endregion

		#region Public Properties

		/// <summary>
		///   <para>
		///     Number of rows in the matrix.
		///   </para>
		/// </summary>

		public int Rows 
    {
			get 
      { return order_; }
		}

		/// <summary>
		///   <para>
		///     Number of columns in the matrix.
		///   </para>
		/// </summary>

		public int Cols
    { 
      get 
      { return order_; } 
    }

		/// <summary>
		///   <para>
		///     The order of this matrix.
		///   </para>
		/// </summary>

		public int Order
    { 
      get 
      { return order_; } 
    }

		/// <summary>
		///   <para>
		///     Underlying vector that stores the data.
		///   </para>
		/// </summary>

		public DoubleVector DataVector
    {
			get 
			{ return dataVector_; }
		}

	/// <summary>
	/// Reference element indexed accessor of this upper triangular matrix.
	/// </summary>
  /// <remarks>
  /// <para>
  /// The row and column indices must be a valid element of this upper triangular matrix
  /// (on or above the diagonal) when the element is referenced. Out-of-range accesses below the 
  /// diagonal are legal and return a zero element.
  /// </para>
  /// <para>
  /// Modification to an element is only allowed on or above the diagonal.
  /// An elements that is modified below the diagonal must be modified to zero. An
  /// attempt to modify an element below the diagonal to a non-zero value, or an attempt to
  /// modify an out-of-range element will throw an exception.
  /// </para>
  /// </remarks>
	/// <param name="row">Row index.</param>
	/// <param name="col">Column index.</param>

		public double this[int row, int col]
		{
			get
			{
				// Only the upper bounds are checked here; a negative index is not caught by this
				// test.
				if ( (row >= order_) || (col >= order_) )
					throw new CenterSpace.NMath.Core.IndexOutOfRangeException( string.Format(NMathStringTable.IndicesOutOfRange, row, col) );

				// Elements below the diagonal have no storage and always read as zero.
				if (row > col)
					return 0;

				return (dataVector_[GetLinearIndex(row, col)]);
			}

			set
			{
				if ( (row >= order_) || (col >= order_) )
					throw new CenterSpace.NMath.Core.IndexOutOfRangeException( string.Format(NMathStringTable.IndicesOutOfRange, row, col) );

				// Writing zero below the diagonal is accepted as a no-op so that generic code can
				// clear the whole square; any other value throws.
				if (row > col)
          if (value == 0)
            return;
          else
						throw new NonModifiableElementException(string.Format(NMathStringTable.ElementIsNonModifiable, row, col));

				dataVector_[GetLinearIndex(row, col)] = value;
			}
		}
		#endregion
		#region Public methods

		/// <summary>
		///   <para>
		///     Create a new <see cref="DoubleUpperTriMatrix">DoubleUpperTriMatrix</see>
		///     that is a deep copy (clone) of this matrix.
		///   </para>
		/// </summary>
		/// <returns>
		///   <para>
		///     A new <see cref="DoubleUpperTriMatrix">DoubleUpperTriMatrix</see>
		///     that is a deep copy of this matrix.
		///   </para>
		/// </returns>

    public object Clone()
		{
			// The data vector is cloned, so the copy shares no storage with this matrix.
			return new DoubleUpperTriMatrix(
        (DoubleVector)dataVector_.Clone(),
        order_,
        false);
		}

		/// <summary>
		///   <para>
		///     Replace this matrix's data vector with a deep copy (clone) 
		///     of itself.
		///   </para>
		///   <para>
		///     Call this if you want to guarantee that the matrix you 
		///     have is the only copy of the data.  This is useful for 
		///     scratch variables.
		///   </para>
		/// </summary>

		public void DeepenThisCopy()
		{
			// After this call, matrices that shared the old vector no longer see changes made
			// here.
			dataVector_ = (DoubleVector)dataVector_.Clone();
		}

	/// <summary>
	/// Create a <see cref="DoubleUpperTriMatrix">DoubleUpperTriMatrix</see> that shares this matrix's data.
	/// </summary>
	/// <returns> A <see cref="DoubleUpperTriMatrix">DoubleUpperTriMatrix</see> that shares this matrix's data.</returns>

		public DoubleUpperTriMatrix ShallowCopy()
		{
			// The new matrix uses the same vector, so writes through either one are seen by both.
			return new DoubleUpperTriMatrix(dataVector_, order_, false);
		}

	/// <summary>
	/// Returns the leading submatrix whose order is <paramref name="k"/>.
	/// </summary>
	/// <param name="k">Order of the leading submatrix.</param>
	/// <returns>The leading submatrix whose order is <paramref name="k"/>.</returns>
	/// <exception cref="CenterSpace.NMath.Core.IndexOutOfRangeException">
	///   <para> <paramref name="k"/> is not in the range 
	///     <c>[</c>0, <c>this.Order]</c>.</para>
	/// </exception>

		public DoubleUpperTriMatrix LeadingSubmatrix(int k)
		{
			
			// Packed storage is column-major, so the leading k x k block is a prefix of the vector
			// and can be a view rather than a copy; GetLinearIndex(k-1, k-1) is its last element,
			// index k(k+1)/2 - 1.
			if (k > order_)
				throw new CenterSpace.NMath.Core.IndexOutOfRangeException(string.Format(NMathStringTable.IndexNotInRange, k, order_));

			// The returned matrix shares storage with this one.
			return new DoubleUpperTriMatrix(dataVector_[new CenterSpace.NMath.Core.Range(0, GetLinearIndex(k-1, k-1))], k, false);
		}

		/// <summary>
		/// Resizes this upper triangular matrix to have order <paramref name="order"/>.
		/// </summary>
		/// <param name="order">Order of the resized matrix.</param>

		public void Resize(int order)
		{
			// The order changes before the resize is computed, so GetLinearIndex uses the new
			// order.
			order_ = order;
			// The resized vector is assigned to a local only, and dataVector_ is left unchanged.
			DoubleVector resizedData = dataVector_.Resize(GetLinearIndex(order_-1, order_-1) + 1);
		}

#region Conversion

		/// <summary>
		/// Converts this matrix to a comma-delimited string.
		/// </summary>
		/// <returns>A comma-delimited string representation of this matrix.</returns>
		/// <seealso cref="ToCommaSeparated(string)"/>
		/// <seealso cref="ToTabDelimited()"/>
		/// <seealso cref="ToString()"/>

		public string ToCommaSeparated()
		{ return ToCommaSeparated(null); }

		/// <summary>
		/// Converts this matrix to a comma-delimited string, using a specified 
		/// format string.
		/// </summary>
		/// <param name="formatString">Format for formatting elements as strings.</param>
		/// <returns>A comma-delimited string representation of this matrix.</returns>
		/// <seealso cref="ToCommaSeparated()"/>
		/// <seealso cref="ToTabDelimited(string)"/>
		/// <seealso cref="ToString(string)"/>
    /// <seealso cref="IFormattable">System.IFormattable</seealso>

		public string ToCommaSeparated( string formatString )
		{
      // Elements below the diagonal are written as a formatted zero so that every row has order_
      // fields.
      double zeroValue = 0;
			StringBuilder sb = new StringBuilder();

			for (int i=0; i < order_; i++)
			{
				for (int j=0; j < order_; j++)
				{
					if (j < i)
						sb.Append(zeroValue.ToString(formatString));
					else
						sb.Append(dataVector_[GetLinearIndex(i, j)].ToString(formatString));

					// Each row, the last one included, ends with a newline, so the text ends in
					// '\n'; the i test always holds inside the loop.
					if ((j == order_-1) && (i <= (order_-1)))
						sb.Append('\n');
					else
						sb.Append(',');
 				}
			}

			return sb.ToString();
		}

    /// <summary>
    ///   <para>
    ///     Converts this triangular matrix to a
    ///     <see cref="DoubleMatrix">DoubleMatrix</see>.
    ///   </para>
    /// </summary>
    /// <returns>
    ///   <para>
    ///     A <see cref="DoubleMatrix">DoubleMatrix</see> equivalent to this matrix.
    ///   </para>
    /// </returns>

    public DoubleMatrix ToGeneralMatrix()
    {
      // Conversion to a full square matrix is handed to MatrixFunctions.
      return MatrixFunctions.ToGeneralMatrix( this );
    }

		/// <summary>
		/// Converts this matrix to a tab-delimited string.
		/// </summary>
		/// <returns>A tab-delimited string representation of this matrix.</returns>
		/// <seealso cref="ToCommaSeparated()"/>
		/// <seealso cref="ToTabDelimited(string)"/>
		/// <seealso cref="ToString()"/>

		public string ToTabDelimited() 
    { return ToTabDelimited(null); }
		
		/// <summary>
		/// Converts this matrix to a tab-delimited string, using a specified format 
		/// string.
		/// </summary>
		/// <param name="formatString">Format for formatting elements as strings.</param>
		/// <returns>A tab-delimited string representation of this matrix.</returns>
		/// <seealso cref="ToCommaSeparated()"/>
		/// <seealso cref="ToTabDelimited(string)"/>
		/// <seealso cref="ToString()"/>
		/// <seealso cref="ToString(string)"/>
    /// <seealso cref="IFormattable">System.IFormattable</seealso>

		public string ToTabDelimited(string formatString)
		{
      // Elements below the diagonal are written as a formatted zero so that every row has order_
      // fields.
      double zeroValue = 0.0;
			StringBuilder sb = new StringBuilder();

			for (int i=0; i < order_; i++)
			{
				for (int j=0; j < order_; j++)
				{
					if (j < i)
						sb.Append(zeroValue.ToString(formatString));
					else
						sb.Append(dataVector_[GetLinearIndex(i, j)].ToString(formatString));

					// Each row, the last one included, ends with a newline, so the text ends in
					// '\n'; the i test always holds inside the loop.
					if ((j == order_-1) && (i <= (order_-1)))
						sb.Append('\n');
					else
						sb.Append('\t');
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Converts this matrix to its string representation.
		/// </summary>
		/// <returns>The string representation of this matrix.</returns>
		/// <seealso cref="ToString(string)"/>
		/// <seealso cref="ToCommaSeparated()"/>
		/// <seealso cref="ToTabDelimited()"/>

		public override string ToString() 
    { return ToString(null); }

		/// <summary>
		/// Converts this matrix to its string representation, using a special format
		/// for each element.
		/// </summary>
		/// <param name="formatString">Format for formatting elements as strings.</param>
		/// <returns>A the string representation of this matrix.</returns>
		/// <seealso cref="ToString()"/>
		/// <seealso cref="ToCommaSeparated()"/>
		/// <seealso cref="ToTabDelimited()"/>
    /// <seealso cref="IFormattable">System.IFormattable</seealso>

		public string ToString(string formatString)
		{
			double zeroValue = 0.0;
			StringBuilder sb = new StringBuilder();
			// The header comes from the string table, and the closing ']' is appended after the
			// loop.
			string header = string.Format(NMathStringTable.MatrixStringHeader, order_, order_);
			sb.Append(header);
			for (int i=0; i < order_; i++)
			{
				for (int j=0; j < order_; j++)
				{
					if (j < i)
						sb.Append(zeroValue.ToString(formatString));
					else
						sb.Append(dataVector_[GetLinearIndex(i, j)].ToString(formatString));

					sb.Append(' ');

					// A line break separates rows, and it is left out after the last row.
					if ((j == order_-1) && (i < (order_ - 1)))
						sb.Append("\n  ");
				}
			}
			sb.Append(']');
			return sb.ToString();
		}
#endregion
		/// <summary>
		///   <para>
		///     Determines whether two objects are equal.
		///   </para>
		/// </summary>
		/// <param name="o">Object to compare.</param>
		/// <returns>
		///   <c>true</c> if <paramref name="o"/> is a 
		///   <see cref="DoubleUpperTriMatrix">DoubleUpperTriMatrix</see>
		///   object that has the same data vector and order as this matrix,
		///   <c>false</c> otherwise.
		/// </returns>

		public override bool Equals(object o)
		{
			// An exact type match is required, so a subclass instance never compares equal to this
			// class.
			if( o == null || o.GetType() != this.GetType() )
				return false;

			DoubleUpperTriMatrix matrix = (DoubleUpperTriMatrix)o;

			if ( matrix.order_ != order_ )
				return false;

			// Equality is decided by the data vectors, so equal matrices must have packed vectors
			// that compare equal.
			return(dataVector_.Equals(matrix.DataVector));
		}


		/// <summary>
		///   <para>
		///     Hash function.
		///   </para>
		/// </summary>
		/// <returns>
		///   <para>
		///     An integer that should uniquely identify the value of the object, 
		///     such that if two objects are equal (in the sense of the <see cref="Equals"/>
		///     method), the hash code for the two objects is the same.
		///   </para>
		/// </returns>

		public override int GetHashCode()
		{
			// The order is mixed into the hash because equal matrices have equal orders.
			return (dataVector_.GetHashCode() ^ order_);
		}
		#endregion
		#region Transpose

		/// <summary>
		///   <para>
		///     Returns a <see cref="DoubleLowerTriMatrix">DoubleLowerTriMatrix</see> 
		///     that is the transpose of this matrix.
		///   </para>
		/// </summary>

		public DoubleLowerTriMatrix Transpose()
		{
			// The same packed vector serves as the transpose, and the two matrices share storage.
			return new DoubleLowerTriMatrix(dataVector_, order_, false);
		}

		#endregion

		#region private methods

		/// <summary>Linear index of element in packed upper triangular storage.</summary>

		private int GetLinearIndex(int i, int j)
		{
			// Column j starts after j(j+1)/2 stored elements; for (1,2) that is 3 + 1 = 4. The
			// result is valid only for i <= j.
			return( (j*(j+1))/2 + i );
		}

		/// <summary>Compute order from length of the underlying data vector.</summary>

		private int GetOrder(int length)
		{
			int tmp = 2*length;
			// For a triangular length L, floor(sqrt(2L)) is n, because n^2 <= n(n+1) < (n+1)^2;
			// for L = 10, floor(sqrt(20)) = 4.
			int order = (int)Math.Floor(Math.Sqrt(tmp));
			// The product check rejects lengths that are not triangular, such as 7, for which 3*4
			// is not 14.
			if (order*(order+1) == tmp)
				return order;
			else
				return -1;
		}
		#endregion
		#region NMath Operator Equivalents


		/// <summary>Negates the matrix A.</summary>

		public static DoubleUpperTriMatrix Negate(DoubleUpperTriMatrix A)
		{ return -A; }

		/// <summary>Adds two matrices A and B and returns the result as a new matrix.</summary>

		public static DoubleUpperTriMatrix Add(DoubleUpperTriMatrix A, DoubleUpperTriMatrix B)
		{ return (A + B); }
		
		/// <summary>Adds the scalar s to every element of matrix A.</summary>

		public static DoubleUpperTriMatrix Add(DoubleUpperTriMatrix A, double s)
		{ return (A + s); }

		/// <summary>Adds the scalar s to every element of matrix A.</summary>

		public static DoubleUpperTriMatrix Add(double s, DoubleUpperTriMatrix A)
		{ return (A + s); }

		/// <summary>Subtracts two matrices A and B and returns the result as a new matrix.</summary>

		public static DoubleUpperTriMatrix Subtract(DoubleUpperTriMatrix A, DoubleUpperTriMatrix B)
		{ return (A - B); }

		/// <summary>Subtracts the scalar s from every element of matrix A.</summary>

		public static DoubleUpperTriMatrix Subtract(DoubleUpperTriMatrix A, double s)
		{ return (A - s); }

		/// <summary>Subtracts every element of matrix A from scalar s.</summary>

		public static DoubleUpperTriMatrix Subtract(double s, DoubleUpperTriMatrix A)
		{ return (s - A); }

		/// <summary>
		///   <para>
		///     Element by element multiplication of two matrices A and B.
		///   </para>
		/// </summary>
		/// <remarks>
		///   <para>
		///     Multiply does <b>not</b> compute the
		///     <see href="NMathFunctions.MatrixMultiply(DoubleUpperTriMatrix, DoubleUpperTriMatrix)">
		///     matrix product</see>
		///     of the two matrices. For the matrix product, see the
		///     <see cref="NMathFunctions.MatrixMultiply(DoubleUpperTriMatrix, DoubleUpperTriMatrix)">
		///     MatrixMultiply</see> function.
		///   </para>
		/// </remarks>
		/// <param name="A">First matrix.</param>
		/// <param name="B">Second matrix.</param>
		/// <returns>The element by element product of matrices A and B.</returns>
		///

	 	public static DoubleUpperTriMatrix Multiply(DoubleUpperTriMatrix A, DoubleUpperTriMatrix B)
		{ return (A * B); }

		/// <summary>Multiplies each value in matrix A by the scalar s.</summary>

		public static DoubleUpperTriMatrix Multiply(DoubleUpperTriMatrix A, double s)
		{ return (s * A); }

		/// <summary>Multiplies each value in matrix A by the scalar s.</summary>

		public static DoubleUpperTriMatrix Multiply(double s, DoubleUpperTriMatrix A)
		{ return (s * A); }

	  	/// <summary>
	  	///   <para>Element-wise division of two matrices.</para>  
	  	/// </summary>
	  	/// <returns>Element by element A/B.</returns>

		public static DoubleUpperTriMatrix Divide(DoubleUpperTriMatrix A, DoubleUpperTriMatrix B) 
		{ return (A / B); }

		/// <summary>Divides each value in matrix A by the scalar s.</summary>

		public static DoubleUpperTriMatrix Divide(DoubleUpperTriMatrix A, double s)
		{ return (A / s); }

		/// <summary>Divides each value in matrix A by the scalar s.</summary>

		public static DoubleUpperTriMatrix Divide(double s, DoubleUpperTriMatrix A)
		{ return (s / A); }

		/// <summary>Matrix-to-matrix type conversion.</summary>

		public static implicit operator DoubleUpperTriMatrix(FloatUpperTriMatrix A)
		{ return new DoubleUpperTriMatrix(A.DataVector, A.Rows, false); }

		#endregion
		#region Operator Overloads

		/// <summary>Array equality operator.</summary>

		public static bool operator ==(DoubleUpperTriMatrix A, DoubleUpperTriMatrix B)
		{
			// If both are null, or both are same instance, return true.

			if (Object.Equals(A, null))
			{ return Object.Equals(B, null); }
			// A is known not to be null here, and Equals returns false when B is null.
			return (A.Equals(B));
		}

		/// <summary>Array in-equality operator.</summary>

		public static bool operator !=(DoubleUpperTriMatrix A, DoubleUpperTriMatrix B)
		{ return !(A == B); }

		/// <summary>Unary plus operator.</summary>

		public static DoubleUpperTriMatrix operator +(DoubleUpperTriMatrix A)
		{	return A; }

		/// <summary>Negation operator.</summary>

		public static DoubleUpperTriMatrix operator -(DoubleUpperTriMatrix A)
		{ return new DoubleUpperTriMatrix(-A.dataVector_, A.order_, false); }
		
		/// <summary>Matrix addition.</summary>

		public static DoubleUpperTriMatrix operator +(DoubleUpperTriMatrix A, DoubleUpperTriMatrix B)
		{
			// Operands are compared by order only, since equal orders give packed vectors of the
			// same length.
			if (A.order_ != B.order_)
				throw new MismatchedSizeException(NMathStringTable.MatricesNotSameSize, A.order_, B.order_);

			// Adding packed vectors element by element is matrix addition, because zeros below the
			// diagonal stay zero.
			return new DoubleUpperTriMatrix( (A.dataVector_ + B.dataVector_), A.order_, false );
		}

		/// <summary>Matrix-scalar addition.</summary>

		public static DoubleUpperTriMatrix operator +(DoubleUpperTriMatrix A, double s)
		{ return new DoubleUpperTriMatrix(A.dataVector_ + s, A.order_, false); }

		/// <summary>Matrix-scalar addition.</summary>

		public static DoubleUpperTriMatrix operator +(double s, DoubleUpperTriMatrix A)
		{ return A + s; }


		/// <summary>Matrix subtraction.</summary>

		public static DoubleUpperTriMatrix operator -(DoubleUpperTriMatrix A, DoubleUpperTriMatrix B)
		{
			if (A.order_ != B.order_)
				throw new MismatchedSizeException(NMathStringTable.MatricesNotSameSize, A.order_, B.order_);

			// Subtracting packed vectors element by element is matrix subtraction, because zeros
			// below the diagonal stay zero.
			return new DoubleUpperTriMatrix( (A.dataVector_ - B.dataVector_), A.order_, false );
		}

		/// <summary>Matrix-scalar subtraction.</summary>

		public static DoubleUpperTriMatrix operator -(DoubleUpperTriMatrix A, double s)
		{ return new DoubleUpperTriMatrix(A.dataVector_ - s, A.order_, false); }
		
		/// <summary>Matrix-scalar subtraction.</summary>

		public static DoubleUpperTriMatrix operator -(double s, DoubleUpperTriMatrix A)
		{ return new DoubleUpperTriMatrix(s - A.dataVector_, A.order_, false); }

		/// <summary>Array multiply operator.</summary>

		public static DoubleUpperTriMatrix operator *(DoubleUpperTriMatrix A, DoubleUpperTriMatrix B)
		{
			if (A.order_ != B.order_)
				throw new MismatchedSizeException(NMathStringTable.MatricesNotSameSize, A.order_, B.order_);

			// This is an element-wise product of packed vectors, not the matrix product.
			return new DoubleUpperTriMatrix( (A.dataVector_ * B.dataVector_), A.order_, false );
		}

		/// <summary>Array-scalar multiply operator.</summary>

		public static DoubleUpperTriMatrix operator *(DoubleUpperTriMatrix A, double s)
		{ return new DoubleUpperTriMatrix(A.dataVector_ * s, A.order_, false); }

		/// <summary>Array-scalar multiply operator.</summary>

		public static DoubleUpperTriMatrix operator *(double s, DoubleUpperTriMatrix A)
		{ return (A * s); }

		/// <summary>Array element wise divide operator.</summary>

		public static DoubleUpperTriMatrix operator /(DoubleUpperTriMatrix A, DoubleUpperTriMatrix B)
		{
			if (A.order_ != B.order_)
				throw new MismatchedSizeException(
					NMathStringTable.MatricesNotSameSize, A.order_, B.order_);
			// Division is element-wise over stored elements only; the implied zeros below the
			// diagonal are not divided.
			return new DoubleUpperTriMatrix( 
        ( A.dataVector_ / B.dataVector_ ), A.order_, false );
		}

		/// <summary>Array element wise divide operator.</summary>

		public static DoubleUpperTriMatrix operator /(DoubleUpperTriMatrix A, double s)
		{ return new DoubleUpperTriMatrix(A.dataVector_ / s, A.order_, false); }

		/// <summary>Array-scalar divide operator.</summary>

		public static DoubleUpperTriMatrix operator /(double s, DoubleUpperTriMatrix A)
		{ return new DoubleUpperTriMatrix(s / A.dataVector_ , A.order_, false); }

		/// <summary>
    /// Handle object deserialization. Verify that this object is valid.
    /// </summary>
    /// <param name="ctx">Streaming context.</param>

   	[OnDeserialized]
    public void OnDeserialized(StreamingContext ctx)
    {
      // Verify that the data vector has at least the length the order requires.

      if( dataVector_.Length < (order_*(order_-1)/2 ) + order_)
        throw new MatrixNotSquareException(string.Format(NMathStringTable.VectorNotSquare, dataVector_.Length, order_));
    }

    #endregion
		#region Private data
		/// <summary>Constant string naming the data vector variable.</summary>
    private const string dataVector_Name = "DataVector";

		/// <summary>Constant string naming the order variable.</summary>
    private const string order_Name = "Order";

	///<summary>Orders.</summary>

  	private int order_;

	///<summary>Data.</summary>

  	private DoubleVector dataVector_;
		#endregion

	}

	#endregion // public class DoubleUpperTriMatrix
}
