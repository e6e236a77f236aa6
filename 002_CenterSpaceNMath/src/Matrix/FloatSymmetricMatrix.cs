namespace CenterSpace.NMath.Matrix
{

  using System;
  using System.Text;
  using CenterSpace.NMath.Core;

  // Need these to allow passing to native code.
  using CSNMathKernel = CenterSpace.NMath.Core.NMathKernel;

  //
  // <summary>Symmetric matrix implemented using LAPACK packed symmetric storage format.</summary>
  //
  // <remarks>
  // <para>See the User's Guide for a complete description of LAPACK packed symmetric
  // matrix storage format.</para>
  //
  // <para>Only the upper triangle of the matrix is stored, columnwise. Element
  // (i, j) with i &lt;= j is stored at index j * (j + 1) / 2 + i of the
  // data vector.</para>
  //
  // </remarks>
  //
  //
  [Serializable]
  public class FloatSymmetricMatrix :
    ICloneable
  {
    //
    // Construction
    //

    // <summary> Construct a zero symmetric matrix of the specified order. </summary> 
    public FloatSymmetricMatrix(int order)
    {
      // order is not validated here; a negative order makes the packed length order*(order+1)/2
      // either negative or wrong, and the vector constructor receives it as is.
      order_ = order;

      // The packed upper triangle holds order*(order+1)/2 elements, for example 10 for order 4.
      dataVector_ = new FloatVector(order_ * (order_ + 1) / 2);
    }

    // <summary> Construct a symmetric matrix of order n from a vector for LAPACK packed symmetric storage format. </summary> 
    public FloatSymmetricMatrix(FloatVector data)
    {
      // The length must be a triangle number. For example, length 10 gives order 4, and length 7
      // gives -1 and throws.
      order_ = computeOrder(data.Length);
      if (order_ == -1)
        throw new MatrixNotSquareException(NMathMatrixResourceStrings.DataVectorLengthNotTriangleNumber(data.Length, order_));
      // The vector is kept by reference, so later changes made through the caller's vector show up
      // in this matrix.
      dataVector_ = data;
    }

    // <summary> 
    // Construct a symmetric matrix from a vector for LAPACK packed symmetric storage format. 
    // unly using the leading order x order part of the vector.
    // </summary> 
    public FloatSymmetricMatrix(FloatVector data, int order)
    {
      order_ = order;
      dataVector_ = data;

      // sanIndex(order-1, order-1)+1 equals order*(order+1)/2, the smallest length that holds the
      // leading order x order triangle. Longer vectors are accepted and their tail is ignored.
      if (dataVector_.Length < sanIndex(order_ - 1, order_ - 1) + 1)
        throw new MatrixNotSquareException(NMathMatrixResourceStrings.DataVectorTooShort(dataVector_.Length, order_));

    }

    // <summary> Constructs a symmetric matrix directly from a FloatVector </summary> 
    // The length of the data vector is not checked.
    internal FloatSymmetricMatrix(FloatVector data, Int32 order, Boolean safety)
    {
      // The length is not checked; callers must pass a vector of at least order*(order+1)/2
      // elements.
      dataVector_ = data;
      order_ = order;
    }

    // <summary> Construct a symmetric matrix from a square FloatMatrix </summary>
    public FloatSymmetricMatrix(FloatMatrix A)
    {
      if (A.Rows != A.Cols)
        throw new MatrixNotSquareException(NMathMatrixResourceStrings.CanNotConvertGeneralMatrix);
      // Rows*(Rows-1)/2 + Cols equals n*(n+1)/2 for a square matrix, for example 3 + 3 = 6 for n =
      // 3.
      dataVector_ = new FloatVector(A.Rows * (A.Rows - 1) / 2 + A.Cols);
      order_ = A.Rows;
      // Copies the upper triangle column by column into the packed layout, so the packed index
      // increases by one each step. Entries below the diagonal of A are ignored, even if A is not
      // symmetric.
      int j = 0;
      for (int k = 0; k < A.Cols; k++)
        for (int i = 0; i <= k; i++)
          dataVector_[j++] = A[i, k];
    }

    //
    // <summary> Method invoked after deserialization. </summary>
    //
    [System.Runtime.Serialization.OnDeserialized]
    public void OnDeserialized(System.Runtime.Serialization.StreamingContext ctx)
    {
      // After deserialization the length must exactly equal the packed size for order_, unlike the
      // public constructor, which accepts longer vectors.
      if (dataVector_.Length != sanIndex(order_ - 1, order_ - 1) + 1)
        throw new MatrixNotSquareException(NMathMatrixResourceStrings.DataVectorTooShortPostDeserial(dataVector_.Length, order_));
    }

    //
    // Properties
    //

    // Rows in this matrix
    public int Rows
    { get { return order_; } }

    // Columns in this matrix
    public int Cols
    { get { return order_; } }

    // The order of this matrix
    public int Order
    { get { return order_; } }

    // A FloatVector of the symmetric matrix data stored in LAPACK packed storage format
    public FloatVector DataVector
    { get { return dataVector_; } set { dataVector_ = value; } }

    // <summary> Get/Set an element</summary>
    public float this[int row, int col]
    {
      get
      {
        // Only the upper bounds are checked here; a negative row or column is passed on to
        // sanIndex and the vector indexer.
        if (row >= order_ || col >= order_) throw new CenterSpace.NMath.Core.IndexOutOfRangeException(NMathMatrixResourceStrings.IndexOutOfRange(row, col));
        // (row, col) and (col, row) map to the same stored element, so writing one entry changes
        // its mirror as well.
        return dataVector_[sanIndex(row, col)];
      }
      set
      {
        if (row >= order_ || col >= order_) throw new CenterSpace.NMath.Core.IndexOutOfRangeException(NMathMatrixResourceStrings.IndexOutOfRange(row, col));
        dataVector_[sanIndex(row, col)] = value;
      }
    }

    //
    // Helper methods
    //

    private FloatVector columnVector(int column)
    {
      // Because of symmetry, reading row 'column' gives the same values as reading column
      // 'column'.
      FloatVector temp = new FloatVector(order_);
      for (int i = 0; i < order_; i++)
        temp[i] = this[column, i];
      return temp;
    }

    private FloatVector orderedColumnVector(int j)
    {
      return columnVector(j);
    }

    //
    // Methods
    //

    //
    // Cloneable interface
    //

    // <summary>Create a deep copy of a FloatSymmetricMatrix.</summary>
    // <remarks>Returns an object that is a deep copy of the FloatSymmetricMatrix.</remarks>
    // <seealso cref="ShallowCopy"/>
    public object Clone()
    {
      // The data vector is cloned, so the copy and this matrix do not share storage.
      return new FloatSymmetricMatrix((FloatVector)dataVector_.Clone(), order_, false);
    }

    // <summary> Turns a shallow copy into a deep copy.</summary>
    public void DeepenThisCopy()
    {
      dataVector_ = (FloatVector)dataVector_.Clone();
    }

    // <summary>Returns a shallow copy of the FloatSymmetricMatrix.</summary>
    public FloatSymmetricMatrix ShallowCopy()
    {
      // The two matrices share one data vector; element writes through either one show up in both.
      return new FloatSymmetricMatrix(dataVector_, order_, false);
    }

    // <summary>Resize FloatSymmetricMatrix.</summary>
    // <remarks>Does not necessarily create a copy.</remarks>
    public void Resize(int order)
    {
      order_ = order;
      // The return value of Resize is discarded, so whether dataVector_ reflects the new size
      // depends on FloatVector.Resize working in place.
      FloatVector _= dataVector_.Resize((sanIndex(order_ - 1, order_ - 1) + 1));
    }


    // <summary> Extract a submatrix consisting of the elements [0 : k, 0 : k]. </summary>
    public FloatSymmetricMatrix LeadingSubmatrix(int k)
    {
      // k = 0 is not rejected, and sanIndex(-1, -1) then gives index 0, which yields a range of
      // one element.
      if (k > order_) throw new CenterSpace.NMath.Core.IndexOutOfRangeException(NMathMatrixResourceStrings.SubmatrixOrderTooLarge(k, order_));

      // Packed storage makes the leading k x k block a prefix of the data, for example 6 elements
      // for k = 3. The slice is a view, so no data is copied.
      return new FloatSymmetricMatrix(dataVector_[new Range(0, sanIndex(k - 1, k - 1))], k, false);

    }


    //
    // Output to strings
    //

    // <summary>Write this matrix to a comma separated values string.</summary>
    public string ToCommaSeparated()
    {
      return ToCommaSeparated(null);
    }

    // <summary>Write this matrix to a comma separated values string using the
    // indicated element format.</summary>
    public string ToCommaSeparated(string formatString)
    {
      StringBuilder sb = new StringBuilder();
      for (int i = 0; i < order_; i++)
      {
        for (int j = 0; j < order_; j++)
        {
          sb.Append(dataVector_[sanIndex(i, j)].ToString(formatString));
          // i <= order_-1 always holds, so a newline ends every row, including the last.
          if (j == (order_ - 1) && i <= (order_ - 1))
            sb.Append('\n');
          else
            sb.Append(',');
        }
      }
      return sb.ToString();
    }

    // <summary>Convert a FloatSymmetricMatrix to a FloatMatrix</summary>
    public FloatMatrix ToGeneralMatrix()
    {
      return MatrixFunctions.ToGeneralMatrix(this);
    }


    // <summary>Write this matrix to a tab delimited values string.</summary>
    public string ToTabDelimited()
    {
      return ToTabDelimited(null);
    }

    // <summary>Write this matrix to a tab delimited values string using the
    // indicated element format.</summary>
    public string ToTabDelimited(String formatString)
    {
      StringBuilder buffer = new StringBuilder();
      for (int i = 0; i < order_; i++)
      {
        for (int j = 0; j < order_; j++)
        {
          buffer.Append(dataVector_[sanIndex(i, j)].ToString(formatString));
          // The same row termination as in the comma-separated output: every row ends with a
          // newline.
          if (j == (order_ - 1) && i <= (order_ - 1))
            buffer.Append('\n');
          else
            buffer.Append('\t');
        }
      }

      return buffer.ToString();
    }

    // <summary>Return a string containing this symmetric matrix in Matlab
    // format.</summary>
    public override string ToString()
    {
      return this.ToString(null);
    }

    // <summary>
    // Return a string containing this matrix in Matlab format. Each
    // element is formated using <paramref name="formatString"/>. See Format.RealFormatString
    // for a description of a format string.
    // </summary>
    public string ToString(string formatString)
    {
      StringBuilder buffer = new StringBuilder();
      string sizes = NMathMatrixResourceStrings.SizeLabel(order_, order_);
      buffer.Append(sizes);
      for (int r = 0; r < order_; r++)
      {
        for (int c = 0; c < order_; c++)
        {
          buffer.Append(dataVector_[sanIndex(r, c)].ToString(formatString));
          buffer.Append(' ');
          // Inside the Matlab-style text, rows are separated by an extra space rather than a
          // newline, and the last row gets no extra separator before ']'.
          if (c == (order_ - 1) && r < (order_ - 1))
            buffer.Append(' ');
        }
      }
      buffer.Append(']');

      return buffer.ToString();
    }

    //
    // Object
    //

    public override Boolean Equals(Object o)
    {
      if (o == null || o.GetType() != this.GetType()) return false;

      FloatSymmetricMatrix p = (FloatSymmetricMatrix)o;
      if (p.order_ != order_) return false;
      // Equality is exact, element by element on the packed data, after the orders have been
      // checked.
      return dataVector_.Equals(p.DataVector);
    }

    public override int GetHashCode()
    {
      // XOR-ing in the order keeps hashes consistent with Equals, which compares order and data.
      return dataVector_.GetHashCode() ^ order_;
    }

    //
    // Helper methods
    //

    // Map 2D index (row, column) into 1D index of packed storage
    private int sanIndex(int row, int col)
    {
      // Only the upper triangle is stored, so a lower-triangle index is mirrored. Examples: (1,2)
      // gives 2*3/2+1 = 4, and (2,1) gives the same 4.
      if (row <= col)
        return col * (col + 1) / 2 + row;
      else
        return sanIndex(col, row);
    }

    // invert sanIndex
    private int computeOrder(int n)
    {
      // Solves m(m+1) = 2n using floor(sqrt(2n)). For n = 6, k = 12, m = 3 and 3*4 = 12, so the
      // order is 3; for n = 7, k = 14, m = 3 and 12 != 14, so -1 is returned.
      int k = 2 * n;
      int m = (int)System.Math.Floor(System.Math.Sqrt(k));
      if ((m * (m + 1)) == k)
        return m;
      else
        return -1;
    }

    //
    // Operators
    //
    // elementwise function application methods

    // <summary> Apply a function elementwise to a symmetric matrix to obtain a new one. </summary>
    public FloatSymmetricMatrix Apply(Func<float, float> function)
    {
      // Applying the function to the packed data keeps the result symmetric, because each
      // off-diagonal element is stored once.
      return new FloatSymmetricMatrix(dataVector_.Apply(function), order_);
    }

    // <summary> Apply a paramterized function to a matrix using the (element, int) overload for function. </summary>
    public FloatSymmetricMatrix Apply(Func<float, int, float> function, int x)
    {
      return new FloatSymmetricMatrix(dataVector_.Apply(function, x), order_);
    }

    // <summary> Apply a paramterized function to a matrix using the (float, float) overload for function. </summary>
    public FloatSymmetricMatrix Apply(Func<float, float, float> function, float x)
    {
      return new FloatSymmetricMatrix(dataVector_.Apply(function, x), order_);
    }

    // <summary> Apply a function to two matrices elementwise to obtain a new one. </summary>
    public FloatSymmetricMatrix Apply(Func<float, float, float> function, FloatSymmetricMatrix B)
    {
      if (order_ != B.Order)
        throw new MismatchedSizeException(NMathMatrixResourceStrings.MatrixOrdersMismatch, order_, B.Order);
      return new FloatSymmetricMatrix(dataVector_.Apply(function, B.DataVector), order_);
    }

    // <summary> Apply a function to the columns of this matrix to obtain a FloatVector. </summary>
    public FloatVector Apply(Func<FloatVector, float> function)
    {
      FloatVector temp = new FloatVector(order_);
      for (int j = 0; j < order_; j++)
        temp[j] = function(orderedColumnVector(j));
      return temp;
    }

    // in-place elementwise function application methods
    // <summary> Applies the function in-place elementwise to this matrix.
    // </summary>
    public void Transform(Func<float, float> function)
    {
      FloatVector newData = dataVector_.Transform(function);
    }

    // <summary>
    // Applies the function elementwise with the (element, int) overload and
    // int value to this matrix.
    // </summary> 
    public void Transform(Func<float, int, float> function, int x)
    {
      FloatVector newData = dataVector_.Transform(function, x);
    }

    // <summary>
    // Applies the function elementwise with the (float, float) overload and
    // float value, partially evaluated in the inner float to this matrix.
    // </summary> 
    public void Transform(Func<float, float, float> function, float x)
    {
      FloatVector newData = dataVector_.Transform(function, x);
    }

    // <summary>
    // Applies the function elementwise with the (float, float) overload and
    // FloatSymmetricMatrix to this matrix.
    // </summary> 
    public void Transform(Func<float, float, float> function, FloatSymmetricMatrix B)
    {
      if (order_ != B.Order)
        throw new MismatchedSizeException(NMathMatrixResourceStrings.MatrixOrdersMismatch, order_, B.Order);
      FloatVector newData = dataVector_.Transform(function, B.DataVector);
    }

    // <summary>Transpose</summary>
    public FloatSymmetricMatrix Transpose()
    {
      // A symmetric matrix equals its transpose, so the same instance is returned, not a copy.
      return this;
    }

    // binary matrix operations as instance methods

    //
    // Overloaded Operators

    // <summary>Negates a FloatSymmetricMatrix. </summary>
    public static FloatSymmetricMatrix Negate(FloatSymmetricMatrix A) { return -A; }

    // <summary>Addition method for FloatSymmetricMatrix.</summary>
    public static FloatSymmetricMatrix Add(FloatSymmetricMatrix A, FloatSymmetricMatrix B) { return A + B; }

    // <summary>Addition method for FloatSymmetricMatrix, with float.</summary>
    public static FloatSymmetricMatrix Add(FloatSymmetricMatrix A, float s) { return A + s; }

    // <summary>Addition method for FloatSymmetricMatrix, with float.</summary>
    public static FloatSymmetricMatrix Add(float s, FloatSymmetricMatrix A) { return A + s; }

    // <summary>Subtraction method for FloatSymmetricMatrix.</summary>
    public static FloatSymmetricMatrix Subtract(FloatSymmetricMatrix A, FloatSymmetricMatrix B) { return A - B; }

    // <summary>Subtraction method for FloatSymmetricMatrix, with float.</summary>
    public static FloatSymmetricMatrix Subtract(FloatSymmetricMatrix A, float s) { return A - s; }

    // <summary>Subtraction method for FloatSymmetricMatrix, with float.</summary>
    public static FloatSymmetricMatrix Subtract(float s, FloatSymmetricMatrix A) { return s - A; }

    // <summary>Multiplication method for FloatSymmetricMatrix.</summary>
    public static FloatSymmetricMatrix Multiply(FloatSymmetricMatrix A, FloatSymmetricMatrix B) { return A * B; }

    // <summary>Multiplication method for FloatSymmetricMatrix, with float.</summary>
    public static FloatSymmetricMatrix Multiply(FloatSymmetricMatrix A, float s) { return s * A; }

    // <summary>Multiplication method for FloatSymmetricMatrix, with float.</summary>
    public static FloatSymmetricMatrix Multiply(float s, FloatSymmetricMatrix A) { return s * A; }

    // <summary>Elementwise division method for FloatSymmetricMatrix.</summary>
    public static FloatSymmetricMatrix Divide(FloatSymmetricMatrix A, FloatSymmetricMatrix B) { return A / B; }

    // <summary>Elementwise division method for FloatSymmetricMatrix, with float.</summary>
    public static FloatSymmetricMatrix Divide(FloatSymmetricMatrix A, float s) { return A / s; }

    // <summary>Elementwise division method for FloatSymmetricMatrix, with float.</summary>
    public static FloatSymmetricMatrix Divide(float s, FloatSymmetricMatrix A) { return s / A; }

    // <summary>FloatSymmetricMatrix unary identity operator.</summary>
    public static FloatSymmetricMatrix operator +(FloatSymmetricMatrix A)
    {
      return A;
    }

    // <summary>FloatSymmetricMatrix unary negation operator.</summary>
    public static FloatSymmetricMatrix operator -(FloatSymmetricMatrix A)
    {
      // This uses the length-checking constructor, so a vector longer than the packed size is kept
      // whole.
      return new FloatSymmetricMatrix(-A.dataVector_, A.order_);
    }

    // <summary>Elementwise increment operator for FloatSymmetricMatrix.</summary>
    public static FloatSymmetricMatrix operator ++(FloatSymmetricMatrix A)
    {
      // This changes A in place and returns the same instance, so every reference to A sees the
      // increment.
      A.DataVector++;
      return A;
    }

    // <summary>Elementwise Decrement operator for FloatSymmetricMatrix.</summary>
    public static FloatSymmetricMatrix operator --(FloatSymmetricMatrix A)
    {
      A.DataVector--;
      return A;
    }

    // NB. It is a very bad idea to use == to compare floats  -- rounding error.

    // <summary>Equality operator for FloatSymmetricMatrix.</summary>
    // <remarks>
    // Exact equality.  Use ApproxEquals for a test that allows for rounding error.
    // </remarks>
    public static bool operator ==(FloatSymmetricMatrix A, FloatSymmetricMatrix B)
    {
      // The cast to object avoids calling this operator again recursively.
      if ((object)A == null)
        return ((object)B == null);
      return A.Equals(B);
    }

    // <summary>Not equal operator for FloatSymmetricMatrix.</summary>
    public static bool operator !=(FloatSymmetricMatrix A, FloatSymmetricMatrix B)
    {
      return !(A == B);
    }

    // <summary>Addition operator method for FloatSymmetricMatrix.</summary>
    public static FloatSymmetricMatrix operator +(FloatSymmetricMatrix A, FloatSymmetricMatrix B)
    {
      if (A.order_ != B.order_)
        throw new MismatchedSizeException(NMathMatrixResourceStrings.MatrixOrdersMismatch, A.order_, B.order_);

      return new FloatSymmetricMatrix(A.dataVector_ + B.dataVector_, A.order_);
    }

    // <summary>Addition operator for FloatSymmetricMatrix, with s.</summary>
    public static FloatSymmetricMatrix operator +(FloatSymmetricMatrix A, float s)
    {
      return new FloatSymmetricMatrix(A.dataVector_ + s, A.order_);
    }

    // <summary>Addition operator for FloatSymmetricMatrix, with s.</summary>
    public static FloatSymmetricMatrix operator +(float s, FloatSymmetricMatrix A)
    {
      return new FloatSymmetricMatrix(A.dataVector_ + s, A.order_);
    }

    // <summary>Subtract operator method for FloatSymmetricMatrix.</summary>
    public static FloatSymmetricMatrix operator -(FloatSymmetricMatrix A, FloatSymmetricMatrix B)
    {
      if (A.order_ != B.order_)
        throw new MismatchedSizeException(NMathMatrixResourceStrings.MatrixOrdersMismatch, A.order_, B.order_);

      return new FloatSymmetricMatrix(A.dataVector_ - B.dataVector_, A.order_);
    }

    // <summary>Subtract operator for FloatSymmetricMatrix, with s.</summary>
    public static FloatSymmetricMatrix operator -(FloatSymmetricMatrix A, float s)
    {
      return new FloatSymmetricMatrix(A.dataVector_ - s, A.order_);
    }

    // <summary>Subtract operator for FloatSymmetricMatrix, with s.</summary>
    public static FloatSymmetricMatrix operator -(float s, FloatSymmetricMatrix A)
    {
      return new FloatSymmetricMatrix(s - A.dataVector_, A.order_);
    }

    // <summary>Multiplication operator method for FloatSymmetricMatrix. -> Elementwise.</summary>
    public static FloatSymmetricMatrix operator *(FloatSymmetricMatrix A, FloatSymmetricMatrix B)
    {
      if (A.order_ != B.order_)
        throw new MismatchedSizeException(NMathMatrixResourceStrings.MatrixOrdersMismatch, A.order_, B.order_);

      // This is an elementwise product, not a matrix product.
      return new FloatSymmetricMatrix(A.dataVector_ * B.dataVector_, A.order_);
    }

    // <summary>Multiplication operator for FloatSymmetricMatrix, with s.</summary>
    public static FloatSymmetricMatrix operator *(FloatSymmetricMatrix A, float s)
    {
      return new FloatSymmetricMatrix(A.dataVector_ * s, A.order_);
    }

    // <summary>Multiplication operator for FloatSymmetricMatrix, with s.</summary>
    public static FloatSymmetricMatrix operator *(float s, FloatSymmetricMatrix A)
    {
      // Scalar multiplication commutes, so this reuses the matrix*scalar operator.
      return A * s;
    }

    // <summary>Elementwise division operator method for FloatSymmetricMatrix.</summary>
    public static FloatSymmetricMatrix operator /(FloatSymmetricMatrix A, FloatSymmetricMatrix B)
    {
      if (A.order_ != B.order_)
        throw new MismatchedSizeException(NMathMatrixResourceStrings.MatrixOrdersMismatch, A.order_, B.order_);

      return new FloatSymmetricMatrix(A.dataVector_ / B.dataVector_, A.order_);
    }

    // <summary>Elementwise division operator for FloatSymmetricMatrix, with s.</summary>
    public static FloatSymmetricMatrix operator /(FloatSymmetricMatrix A, float s)
    {
      return new FloatSymmetricMatrix(A.dataVector_ / s, A.order_);
    }

    // <summary>Elementwise division operator for FloatSymmetricMatrix, with s.</summary>
    public static FloatSymmetricMatrix operator /(float s, FloatSymmetricMatrix A)
    {
      // The scalar is divided by each element; a zero element gives an infinity or NaN under float
      // rules.
      return new FloatSymmetricMatrix(s / A.dataVector_, A.order_);
    }

    //
    // Fields
    //
    private int order_;
    private FloatVector dataVector_;

    //
    // Serialization keys
    //
    private const string
      kDataVector = "DataVector",
      kOrder = "Order";
  }
}
