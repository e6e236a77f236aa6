using System;
using System.Runtime.Serialization;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// Solves complex least-squares problems via SVD.
  /// </summary>
  /// <remarks>
  /// An object that solves complex least-squares problems via SVD.
  /// </remarks>
  /// <see cref="FloatComplexSVDecomp"/>
  [Serializable]
  public class FloatComplexSVDLeastSq : ICloneable
  {
    /// <summary>Creates an empty least-squares object</summary>
    public FloatComplexSVDLeastSq()
    {
      decomp_ = new FloatComplexSVDecomp();
    }

    /// <summary>Constructs a least-squares object using matrix <paramref name="A"/>.</summary>
    /// <param name="A">The matrix.</param>
    public FloatComplexSVDLeastSq( FloatComplexMatrix A )
    {
      Factor( A, 0 );
    }

    /// <summary>Constructs a least-squares object using matrix <paramref name="A"/>, truncating
    /// singular values less than than <paramref name="tolerance"/>.</summary>
    /// <param name="A">The matrix.</param>
    /// <param name="tolerance">The truncation value for singular values.</param>
    public FloatComplexSVDLeastSq( FloatComplexMatrix A, float tolerance )
    {
      Factor( A, tolerance );
    }

    #region Public Properties

    /// <summary>Gets the number of rows of the matrix.</summary>
    public int Rows
    {
      get
      {
        return decomp_.Rows;
      }
    }

    /// <summary>Gets the number of columns of the matrix.</summary>
    public int Cols
    {
      get
      {
        return decomp_.Cols;
      }
    }

    /// <summary>Gets the rank of the matrix.</summary>
    public int Rank
    {
      get { return decomp_.Rank; }
    }

    /// <summary>Indicates whether the factorization is good.</summary>
    public bool IsGood
    {
      get
      {
        // Solve needs a tall or square matrix with full column rank; this reports the same rule
        // without throwing.
        if ( Rows < Cols || Rank < Cols )
        {
          return false;
        }
        return true;
      }
    }

    /// <summary>Indicates factorization failure if true.</summary>
    public bool Fail
    {
      get
      {
        return decomp_.Fail;
      }
    }

    #endregion Public Properties

    /// <summary>Called when serializing</summary>
    [OnSerializing]
    public void OnSerializing( StreamingContext ctx )
    {
      // soln_ stays non-null after serialization, so Clone, which reads soln_.Length, can run on
      // the deserialized object.
      if ( soln_ == null )
      {
        // Necessary so that default constructor can work with binary serializer
        soln_ = new FloatComplexVector( 0 );
      }
    }

    /// <summary>Factors matrix <paramref name="A"/>, truncating singular values less than <paramref name="tolerance"/>.</summary>
    /// <param name="A">The matrix.</param>
    /// <param name="tolerance">The truncation value for singular values.</param>
    public void Factor( FloatComplexMatrix A, float tolerance )
    {
      // Always condensed, with both vector sets, so U is m x k and V is n x k, as Solve and
      // ResidualVector expect.
      decomp_ = new FloatComplexSVDecomp( A );

      if ( tolerance > 0 )
      {
        decomp_.Truncate( tolerance );
      }
    }

    /// <summary>Factors matrix <paramref name="A"/>.</summary>
    /// <param name="A">The matrix.</param>
    public void Factor( FloatComplexMatrix A )
    {
      Factor( A, 0 );
    }

    /// <summary>
    /// Solves the linear system <i>Ax = b</i> over all values of <i>x</i>.
    /// </summary>
    /// <returns>
    /// The least squares approximate solution.
    /// </returns>
    /// <param name="b">The right-hand side vector.</param>
    /// <exception cref="MismatchedSizeException"> when <paramref name="b"/> is not the same
    /// length as the number of rows in the factored matrix.</exception>
    /// <exception cref="SingularMatrixException">when matrix is singular.</exception>
    /// <requirements>
    /// <para>In addition to the pre- and post-conditions for this operation, there are
    /// metacondition requirements for the size and the singularity of the factored
    /// matrix.  Specifically, Rows() >= Cols() and Rank() == Cols().</para>
    /// </requirements>
    public FloatComplexVector Solve( FloatComplexVector b )
    {
      if ( b.Length != this.Rows )
      {
        throw new MismatchedSizeException( NMathMessages.MATRIX_MUST_HAVE_N_ROWS,
          this.Rows, this.Cols, b.Length );
      }

      // Every value divided by in Solve must be nonzero; after truncation, Rank < Cols also
      // catches values that were zeroed.
      if ( Rank < Cols )
      {
        throw new SingularMatrixException( NMathMessages.MATRIX_IS_SINGULAR );
      }

      FloatComplexVector temp = NMathFunctions.ConjTransposeProduct( decomp_.LeftVectors, b );
      // x = V * (U^H b ./ s), which is the pseudo-inverse solution. The element-wise division
      // needs k == Cols, and the rank check above makes sure of that.
      soln_ = NMathFunctions.Product( decomp_.RightVectors, temp / (FloatComplexVector)decomp_.SingularValues );
      return soln_;
    }



    /// <summary>Returns the residual vector.</summary>
    /// <param name="b">the right-hand side vector.</param>
    /// <returns>the residual vector.</returns>
    public FloatComplexVector ResidualVector( FloatComplexVector b )
    {
      // Rebuilds A x as U * (s .* (V^H x)) from the last Solve result, so Solve must run first.
      // Before that soln_ is empty and the sizes will not match.
      FloatComplexVector vec = NMathFunctions.ConjTransposeProduct( decomp_.RightVectors, soln_ )
        * (FloatComplexVector)decomp_.SingularValues;
      return ( ( NMathFunctions.Product( decomp_.LeftVectors, vec ) ) - b );
    }

    /// <summary>Returns the square of the residual norm.</summary>
    /// <returns>the square of the residual norm.</returns>
    /// <param name="b">the right-hand side of the system of equations.</param>
    public float ResidualNormSqr( FloatComplexVector b )
    {
      FloatComplexVector resVector = this.ResidualVector( b );
      // The sum is kept in double so that many squared float terms add up with less rounding loss;
      // it is narrowed only when returned.
      double norm = 0.0;

      for ( int i = 0; i < resVector.Length; ++i )
      {
        norm += ( resVector[i].Real * resVector[i].Real ) + ( resVector[i].Imag * resVector[i].Imag );
      }
      return (float)norm;
    }

    #region Cloning

    /// <summary>Creates an exact copy of this SVDLeastSq object.</summary>
    /// <remarks>This methods implements the ICloneable interface.</remarks>
    /// <returns>An exact copy of this SVDLeastSq object.</returns>
    public object Clone()
    {
      FloatComplexSVDLeastSq obj = new FloatComplexSVDLeastSq();

      obj.decomp_ = (FloatComplexSVDecomp)decomp_.Clone();
      // An empty solution gets a fresh empty vector and is not cloned.
      if ( soln_.Length > 0 )
      {
        obj.soln_ = (FloatComplexVector)soln_.Clone();
      }
      else
      {
        obj.soln_ = new FloatComplexVector( 0 );
      }

      return obj;
    }

    #endregion Cloning

    #region Serialization props (for internal use only)

    private FloatComplexSVDecomp decomp_;

    private FloatComplexVector soln_ = new FloatComplexVector( 0 );

    private const string solnTag_ = "Solution";
    private const string decompTag_ = "SVDecomp";

    #endregion

  }
}
