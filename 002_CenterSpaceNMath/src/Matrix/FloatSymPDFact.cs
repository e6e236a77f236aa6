namespace CenterSpace.NMath.Matrix
{
  using System;
  using CenterSpace.NMath.Core;

  // Need these to allow passing to native code.
  using CSNMathKernel = CenterSpace.NMath.Core.NMathKernel;

  /// <summary>
  /// Holds the packed upper Cholesky factor U with A = U'U. After a failed factorization, u_ is
  /// null.
  /// </summary>
  [Serializable]
  public class FloatSymPDFact : ICloneable
  {
    //
    // Construction
    //
    internal FloatSymPDFact() 
      { }

    // <summary>
    // Constructs a FloatSymPDFact.
    // </summary> 
    public FloatSymPDFact( FloatSymmetricMatrix A )
      { Factor(A); }
      
    // <summary>
    // Constructs a FloatSymPDFact.
    // </summary> 
    public FloatSymPDFact(FloatSymmetricMatrix A, bool estimateConditionNumber)
      { Factor(A, estimateConditionNumber); }
      
    //
    // Properties
    //
    
    // <summary>
    // Number of rows in the factored matrix.
    // </summary> 
    public int Rows
      { get { return u_.Rows; } }
      
    // <summary>
    // Number of columns in the factored matrix.
    // </summary> 
    public int Cols 
      { get { return u_.Cols; } }
      
    // <summary>
    // The Cholesky factor of the factored symmetric positive definite matrix.
    // </summary> 
    public FloatUpperTriMatrix CholeskyFactor
      { get { 
          // The triangular view is built lazily from the packed data. Factor resets it so that a
          // stale factor is never returned.
          if ( choleskyFactor_ == null )
            choleskyFactor_ = new FloatUpperTriMatrix( u_.DataVector );
          return choleskyFactor_;
          } }

      // Is the CholeskyFactor valid?
    public bool IsPositiveDefinite
      { get { return ( info_ <= 0 ); } }
      
      // Is the CholeskyFactor valid?
    public bool IsGood
      { get { return IsPositiveDefinite; } }
    //
    // Methods
    //

    // <summary>
    // Computes the Cholesky factorization. Assumes the matrix
    // <c>A</c> is not tested for symmetry or for positive definiteness.
    // </summary>
    // <param name="A">
    // The symmetric positive definite matrix to factor.
    // </param>
    // <exception cref="CenterSpace.NMath.MatrixNotSquareException">
    // Thrown if <paramref name="A"/> is not a square matrix.
    // </exception>
    // <exception cref="CenterSpace.NMath.NMathException">
    // Thrown if an internal NMath exception occurs.
    public void Factor(FloatSymmetricMatrix A)
      { Factor(A, false); }

    // <summary>
    // Solves the symmetric positive definite system of equations <c>AX=B</c>.
    // </summary> 
    // <param name="B">
    // The right hand side matrix.
    // </param>
    //
    // <returns>
    // The solution matrix <c>X</c>.  This means that <paramref name="B"/> is
    // unaltered by this method.
    // </returns> 
    // <exception cref="SingularMatrixException">
    // Thrown if the matrix is singular.
    // </exception>
    // <exception cref="MismatchedSizeException">
    // Thrown if <paramref name="B"/> has a number of rows not equal to the
    // number of columns of this factored matrix.
    // </exception>
    // <exception cref="NMathException">
    // Thrown if an internal NMath exception occurs.
    public FloatMatrix Solve(FloatMatrix B)
    {
      if (!IsGood)
        throw new SingularMatrixException(NMathMatrixResourceStrings.CholFactNotInitialized);

      // u_ is non-null here only because IsGood has passed; after a failed factorization, u_ is
      // null.
      if ( u_.Rows != B.Rows )
        throw new MismatchedSizeException(NMathResourceStrings. SystemOrdersMustMatch, u_.Rows, B.Rows);

      // The kernel overwrites x in place, so B is cloned first to leave it unchanged.
      FloatMatrix x = (FloatMatrix) B.Clone();

      int res = CSNMathKernel.MatrixKernel.SolveSymPDFromFact(
        u_.Rows,
        B.Cols, 
        u_.DataVector.DataBlock,
        x.DataBlock, 
        x.Rows );

      if ( res < 0 )
        throw new NMathException(NMathResourceStrings.ArgMustBeValidArray(-info_));

      return x;
    }

    // <summary>
    // Solves a system of linear equations, <c>A*x=b</c>.
    // </summary>
    // <param name="b">
    // The vector representing the right hand side. It is unaltered by this
    // method.
    // </param>
    // <returns>
    // The solution vector, <c>x</c>.
    // </returns>
    // <exception cref="SingularMatrixException">
    // Thrown if <c>A</c> is singular.
    // </exception>
    // <exception cref="NMathException">
    // Thrown if an internal NMath exception occurs.
    public FloatVector Solve(FloatVector b)
    {
      FloatMatrix B = new FloatMatrix(b);
      return (Solve(B)).Col(0);
    }

    // <summary>
    // Returns a matrix containing the inverse of the factored symmetric
    // positive definite matrix.
    // </summary>
    // <returns>The inverse, as a  FloatSymmetricMatrix.</returns>
    // <exception cref="SingularMatrixException">
    // Thrown if <c>U</c> is singular.
    // </exception>
    // <exception cref="NMathException">
    // Thrown if an internal NMath exception occurs.
    public FloatSymmetricMatrix Inverse()
    {
      if (!IsGood)
        throw new SingularMatrixException(NMathMatrixResourceStrings.CholFactNotInitialized);

      // u_ is cloned so that inverting in place does not destroy the stored factor.
      FloatSymmetricMatrix invU = (FloatSymmetricMatrix) u_.Clone();
      int res = CSNMathKernel.MatrixKernel.InverseFromSymPDFact(
        invU.Order, 
        invU.DataVector.DataBlock);

      if ( res > 0 )
        throw new SingularMatrixException(NMathMatrixResourceStrings.CholeskyFactorFailed);

      if ( res < 0 )
        throw new NMathException(NMathResourceStrings.ArgMustBeValidArrayLA(-info_));

      return invU;
    }

    // <summary>
    // Returns the determinant of the factored symmetric positive definite
    // matrix.
    // </summary>
    public float Determinant()
    {
      if (!IsGood)
        return 0;

      float det = 1.0f;

      // det(A) = product of u_ii^2. For example, factor diagonals 2 and 0.5 give 4 * 0.25 = 1.
      for ( int i = 0; i < u_.Order; i++ )
        det *= ( u_[ i, i ] * u_[ i, i ] );

      return det;
    }

    // <summary>
    // Returns the condition number of the factored symmetric positive definite
    // matrix.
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
      if ( oneNorm_ < 0 )
        throw new NotImplementedException(NMathResourceStrings.ConditionNumberNotGenerated);     

      float result =
        CSNMathKernel.MatrixKernel.CondNumberFromSymPDFact(
          u_.Order,
          u_.DataVector.DataBlock,
          oneNorm_ );

      if ( result < 0 )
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
      FloatSymPDFact clone = new FloatSymPDFact();
      // u_ is null after a failed factorization, so the null check is needed when cloning.
      clone.u_ = u_ == null ? null : (FloatSymmetricMatrix) u_.Clone();
      clone.oneNorm_ = oneNorm_; 
      clone.info_ = info_; 
      return clone;
    }
    
    //
    // Helper methods
    //

    // <summary>
    // Computes the Cholesky factorization.
    // </summary>
    public void Factor( FloatSymmetricMatrix A, bool estimateConditionNumber )
    {
      // If they want the condition number, save the norm for later.
      if ( estimateConditionNumber )
        oneNorm_ = MatrixFunctions.OneNorm( A );
      else
        oneNorm_ = -1;

      // A is cloned because the kernel overwrites the packed data with the factor, which would
      // otherwise destroy A.
      u_ = (FloatSymmetricMatrix) A.Clone();
      info_ = CSNMathKernel.MatrixKernel.SymPDFact( u_.Order, u_.DataVector.DataBlock );

      if ( info_ < 0 )
        throw new NMathException(NMathResourceStrings.ArgMustBeValidArrayLA(-info_));
      else if ( info_ > 0 ) u_ = null;

      // Clears the cached triangular view so that it is rebuilt from the new factor.
      choleskyFactor_ = null;
    }

    //
    // Fields
    //
    private FloatSymmetricMatrix u_;
    private FloatUpperTriMatrix choleskyFactor_;

    private float oneNorm_;
    private int info_;

    //
    // Serialization keys
    //
    private const string 
      kInfo = "Info", 
      kOneNorm = "OneNorm", 
      kU = "U";
  }
}
