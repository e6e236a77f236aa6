namespace CenterSpace.NMath.Matrix
{
  using System;
  using CenterSpace.NMath.Core;

  // Need these to allow passing to native code.
  using CSNMathKernel = CenterSpace.NMath.Core.NMathKernel;

  /// <summary>
  /// Holds the banded Cholesky factor in band storage: halfBandwidth+1 rows, with the diagonal in
  /// the last row. After a failed factorization, luFact_ is null.
  /// </summary>
  [Serializable]
  public class FloatSymPDBandFact : ICloneable
  {
    //
    // Constructors
    //
    internal FloatSymPDBandFact() 
      { }

    // <summary>
    // Constructor for FloatSymPDBandFact.
    // </summary>
    // <param name="A">
    // The symmetric positive definite banded matrix to factor.
    // </param>
    public FloatSymPDBandFact( FloatSymBandMatrix A )
      { Factor( A ); }

    // <summary>
    // Constructor for FloatSymPDBandFact.
    // </summary>
    // <param name="A">
    // The symmetric positive definite banded matrix to factor.
    // </param>
    // <param name="estimateConditionNumber">
    // Flag indicating if the condition number of the matrix will need to be
    // estimated. If you intend to compute the condition number you must set
    // this flag to <c>true</c>. Computing the condition number requires extra
    // computation, so if you don't need the estimate, set this flag to 
    // <c>false</c>.
    // </param>
    public FloatSymPDBandFact( FloatSymBandMatrix A,
      bool estimateConditionNumber )
      { Factor( A, true ); }


    //
    //  Properties
    //

    // <summary>Returns the number of rows in the factored matrix.</summary>
    public int Rows 
      { get { return luFact_.Cols; } }

    // <summary>Returns the number of columns in the factored matrix.</summary>
    public int Cols 
      { get { return luFact_.Cols; } }
      
    // <summary>Return the halfbandwidth of the factored matrix.</summary>
    public int HalfBandwidth 
      { get { return halfBandwidth_;  } }
      
    // <summary>
    // Returns <c>true</c> if the factored matrix is positive definite.
    // </summary>
    public bool IsPositiveDefinite
      { get { return ( info_ <= 0 ); } }
      
    // <summary>
    // Returns <c>true</c> if the factored matrix is positive definite.
    // </summary>
    public bool IsGood
      { get { return IsPositiveDefinite; } }

    //
    // Methods
    //

    // <summary>
    // Computes the Cholesky factorization.
    // </summary>
    // <param name="A">
    // The symmetric positive definite banded matrix to factor.
    // </param>
    // <exception cref="CenterSpace.NMath.MatrixNotSquareException">
    // Thrown if <paramref name="A"/> is not a square matrix.
    // </exception>
    // <exception cref="CenterSpace.NMath.NMathException">
    // Thrown if an internal NMath exception occurs.
    // </exception>
    public void Factor( FloatSymBandMatrix A )
      { Factor( A, false ); }

    // <summary>
    // Solves a symmetric positive definite banded system of equations.
    // <c>this*X=B</c>.
    // </summary>
    // <param name="B">
    // <para>
    // The right hand side matrix.
    // </para>
    // </param>
    // <returns>
    // <para>
    // The solution matrix <c>X</c>. This means that <paramref name="B"/> is
    // unaltered by this method.
    // </para>
    // </returns>
    // <exception cref="SingularMatrixException">
    // Thrown if <c>this</c> is singular.
    // </exception>
    // <exception cref="MismatchedSizeException">
    // Thrown if the number of rows in <c>this</c> does not match the number of
    // columns in <paramref name="B"/>.
    // </exception>
    // <exception cref="NMathException">
    // Thrown if an internal NMath exception occurs.
    // </exception>
    public FloatMatrix Solve(FloatMatrix B)
    {
      if (!IsGood)
        throw new SingularMatrixException(NMathMatrixResourceStrings. MatrixInvalid);

      // The number of equations is the order of the matrix, which is luFact_.Cols, not
      // luFact_.Rows.
      if ( luFact_.Cols != B.Rows )
        throw new MismatchedSizeException(NMathResourceStrings. SystemOrdersMustMatch, luFact_.Cols, B.Rows);

      // The kernel overwrites x in place, so B is cloned first to leave it unchanged.
      FloatMatrix x = (FloatMatrix) B.Clone();

      int res = CSNMathKernel.MatrixKernel.SolveFromSymPDBandFact(
        Rows,
        halfBandwidth_,
        B.Cols, 
        luFact_.DataBlock,
        luFact_.Rows, 
        x.DataBlock, 
        x.Rows );

      if (res < 0)
        throw new NMathException(NMathResourceStrings.ArgMustBeValidArray(-info_));

      return x;
    }

    // <summary>
    // Solves a symmetric positive definite banded system of equations.
    // <c>this*x=b</c>.
    // </summary>
    // <param name="b">
    // <para>
    // The right hand side vector.
    // </para>
    // </param>
    // <returns>
    // <para>
    // The solution vector <c>x</c>. This means that <paramref name="b"/> is
    // unaltered by this method.
    // </para>
    // </returns>
    // <exception cref="SingularMatrixException">
    // Thrown if <c>this</c> is singular.
    // </exception>
    // <exception cref="MismatchedSizeException">
    // Thrown if the number of rows in <c>this</c> does not match the number of
    // columns in <paramref name="b"/>.
    // </exception>
    // <exception cref="NMathException">
    // Thrown if an internal NMath exception occurs.
    // </exception>
    public FloatVector Solve(FloatVector b)
    {
      FloatMatrix B = new FloatMatrix(b);
      return (Solve(B)).Col(0);
    }

     
    // <summary>
    // Returns a matrix containing the inverse of the symmetric positive
    // definite banded matrix.
    // </summary>
    // <returns>The inverse, as a <c>FloatMatrix</c>.</returns>
    // <exception cref="SingularMatrixException">
    // Thrown if the matrix is singular.
    // </exception>
    // <exception cref="NMathException">
    // Thrown if an internal NMath exception occurs.
    // </exception>
    public FloatMatrix Inverse()
    {
      if (!IsGood)
        throw new SingularMatrixException(NMathMatrixResourceStrings.MatrixInvalid);

      // The right-hand side is an identity matrix, so solving it gives the full, dense inverse.
      FloatMatrix inv = new FloatMatrix(Rows, Cols);

      FloatVector d = inv.Diagonal();
      d.Set(1);
      return Solve(inv);
    }

    // <summary>
    // Returns the determinant of the matrix.
    // </summary>
    public float Determinant()
    {
      if (!IsGood)
        return 0;

      // The diagonal of the upper half of the banded matrix is in row
      // halfBandwidth_.
      FloatVector d = luFact_.Row(halfBandwidth_);
      // det(A) = det(U)^2 = product of u_ii^2. For example, diagonal factors 2 and 3 give 36.
      // Single precision can overflow or underflow for large orders.
      float det = 1;
      for (int i = 0; i < d.Length; ++i)
        det = det * d[i] * d[i];
      return det;
    }

    // <summary>
    // Returns the condition number of the matrix.
    // </summary>
    // <exception cref="NMathException">
    // Thrown if there is an internal NMath error while estimating the
    // conditioning.
    // </exception>
    public float ConditionNumber()
    {
      if (!IsGood)
        return 0;

      // A negative oneNorm_ marks a factorization made without a request for the condition number.
      if (oneNorm_ < 0)
        throw new NotImplementedException(NMathResourceStrings.ConditionNumberNotGenerated);

      float result =
        CSNMathKernel.MatrixKernel.CondNumberFromSymPDBandFact(Cols, halfBandwidth_, 
          luFact_.DataBlock, 
          luFact_.Rows,
          oneNorm_ );

      if (result < 0)
        throw new NMathException(NMathResourceStrings.ArgMustBeValidArrayCond(-result));

      return result;
    }

    //
    // Cloneable interface
    //

    // <summary>
    // Returns a deep copy of the factorization.
    // </summary>
    public object Clone()
    {
      FloatSymPDBandFact clone = new FloatSymPDBandFact();
      // luFact_ is null after a failed factorization, so the null check is needed when cloning.
      clone.luFact_ = luFact_ == null ? null : (FloatMatrix) luFact_.Clone();
      clone.halfBandwidth_ = halfBandwidth_;
      clone.oneNorm_ = oneNorm_;
      clone.info_ = info_;
      return clone;
    }

    //
    // Helper methods
    //

    public void Factor( FloatSymBandMatrix A, bool estimateConditionNumber )
    {
      if ( A.Rows != A.Cols )
        throw new MatrixNotSquareException(NMathMatrixResourceStrings.MatrixMustBeSquare, A.Rows, A.Cols);

      // If they want the condition number, save the norm for later.
      if ( estimateConditionNumber )
        oneNorm_ = MatrixFunctions.OneNorm( A );
      else
        oneNorm_ = -1;

      // Copy A's data into luFact's structure.
      halfBandwidth_ = A.HalfBandwidth;
      // Row halfBandwidth - k holds the k-th superdiagonal, right-aligned, so that column j of the
      // storage lines up with column j of A.
      luFact_ = new FloatMatrix( A.HalfBandwidth+1, A.Cols );
      Range r = new Range( 0, 0 );
      int row = 0;
      for ( int k = A.HalfBandwidth; k >= 0; k-- )
        {
        FloatVector d = A.Diagonal( k );
        // The k-th diagonal has Cols-k entries, which fill the last Cols-k positions of its
        // storage row.
        r.Set( A.Cols - d.Length, CenterSpace.NMath.Core.Position.End, 1 );
        luFact_.Row( row )[ r ] = d;
        ++row;
        }

      // Now actually do the factorization.
      info_ = CSNMathKernel.MatrixKernel.SymPDBandFact( A.Rows, halfBandwidth_, luFact_.DataBlock, luFact_.Rows );

      // A negative info_ reports an invalid argument to the kernel. A positive info_ means the
      // matrix is not positive definite, and the partial factor is discarded.
      if (info_ < 0)
        throw new NMathException(NMathResourceStrings.ArgMustBeValidArrayLA(-info_));
      else if (info_ > 0) luFact_ = null; //we don't need this thing anymore!
    }

    //
    // Fields
    //
    private FloatMatrix luFact_;

    private int halfBandwidth_;
    private float oneNorm_;
    private int info_;

    //
    // Serialization keys
    //
    private const string 
      kInfo = "Info", 
      kOneNorm = "OneNorm",
      kLUFact = "LUFact",
      kHalfBandwidth = "HalfBandwidth";
  }
}
