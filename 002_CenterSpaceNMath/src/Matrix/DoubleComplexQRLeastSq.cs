using System;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{

  /// <summary>
  /// This class is used to solve linear least squares problems.
  /// <para>States that the least squares problem <i>min&nbsp;||Ax -&nbsp;b||</i>
  /// can be solved by transforming <i>A</i> into <i>Q<sup>T</sup>A=R</i>, where
  /// <i>Q</i> is orthonormal and <i>R</i> is upper triangular.  The least squares
  /// solution is then computed by solving <i>Rx=Q<sup>T</sup>b</i> by backward
  /// sustitution.
  /// </para>
  /// <para>
  /// The <see cref="DoubleComplexQRLeastSq"/> is specialized to provide the QR least squares
  /// solution and the residual vector.
  /// </para>
  /// </summary>
  /// 
  /// <seealso cref="DoubleComplexQRDecomp"/>
  /// <seealso cref="DoubleComplexQRDecompServer"/>

  [Serializable]
  public class DoubleComplexQRLeastSq : ICloneable
  {

    /// <summary>
    /// Always a pivoted factorization, so every solution must be mapped back through P.
    /// </summary>
    private DoubleComplexQRDecomp decomp_;
    private int rank_;
    /// <summary>
    /// Empty until Solve runs; the residual methods use whatever solution Solve stored last.
    /// </summary>
    private DoubleComplexVector soln_ = new DoubleComplexVector( 0 );

    /// <summary>
    /// Default constructor.
    /// </summary>
    /// <remarks>
    /// <para>
    /// For an uninitialized object no data is initialized.  The data
    /// is computed and initialized as needed, when
    /// <see cref="Factor(DoubleComplexMatrix)"/> is called.
    /// </para>
    /// </remarks>

    public DoubleComplexQRLeastSq()
    {
      decomp_ = new DoubleComplexQRDecomp();
    }
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="A">Matrix <i>A</i> of system to solve.</param>

    public DoubleComplexQRLeastSq( DoubleComplexMatrix A )
    {
      Factor( A, 0.0 );
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="A">Matrix <i>A</i> of system to solve.</param>
    /// <param name="tolerance">The singularity tolerance.</param>

    public DoubleComplexQRLeastSq( DoubleComplexMatrix A, double tolerance )
    {
      Factor( A, tolerance );
    }

    /// <summary>
    /// Number of rows of <i>A</i> matrix.
    /// </summary>

    public int Rows { get { return decomp_.Rows; } }

    /// <summary>
    /// Number of columns of <i>A</i> matrix.
    /// </summary>

    public int Cols { get { return decomp_.Cols; } }

    /// <summary>
    /// The rank of <c>A</c> computed by <see cref="Factor(DoubleComplexMatrix,double)"/>.
    /// </summary>

    public int Rank { get { return rank_; } }

    /// <summary>
    /// If <c>true</c>, the data structure represents a valid solution.
    /// </summary>
    /// <remarks>
    /// <para>
    /// <see cref="IsGood"/> returns false if:
    /// </para>
    /// <list type="bullet">
    /// <item><description>There are more columns than rows.</description></item>
    /// <item><description>A is rank deficient.</description></item>
    /// </list>
    /// <para>In which case, <see cref="Factor(DoubleComplexMatrix,double)"/>
    /// should be recalled with a different matrix.</para>
    /// </remarks>

    public bool IsGood
    {
      get
      {
        // Fewer rows than columns also makes Solve throw, since RInvx rejects that shape.
        if( Rows < Cols || Rank < Cols ) return false;
        return true;
      }
    }

    [OnSerializing]
    public void OnSerializing(StreamingContext ctx)
    {
      // Clone reads soln_.Length, so soln_ is kept non-null.
      if( soln_ == null ){ soln_ = new DoubleComplexVector( 0 ); }
    }


    /// <summary>
    /// Performs the QR factorization with a given tolerance for singularity.
    /// </summary>
    /// <remarks>
    /// <para>
    /// After performing a factorization with a non-zero tolerance value,
    /// individual columns which decrease <see cref="Rank"/> rather than
    /// the entire matrix can be removed and the 
    /// <see cref="DoubleComplexQRLeastSq"/> can be recalled with the modified matrix.
    /// </para>
    /// </remarks>
    /// <param name="A">Matrix <i>A</i> of system to solve.</param>
    /// <param name="tolerance">The singularity tolerance.</param>
    /// <seealso cref="Factor(DoubleComplexMatrix)"/>

    public void Factor( DoubleComplexMatrix A, double tolerance )
    {
      decomp_ = new DoubleComplexQRDecomp( A );
      // Reading R here builds the cached R once.
      DoubleComplexMatrix R = decomp_.R;  // Compute R if needed
      int upperB = ( Rows < Cols ) ? Rows : Cols;
      // Rank counts the leading diagonal entries of R whose magnitude exceeds tolerance and stops
      // at the first that does not. Magnitudes 5, 2, 1e-12, 3 with tolerance 1e-10 give rank 2.
      // With tolerance 0, only an exact zero stops the count.
      for( rank_ = 0; rank_ < upperB; rank_++ )
      {
        if( NMathFunctions.Abs( R[rank_, rank_] ) <= tolerance ) break;
      }
    }
    /// <summary>
    /// Performs the QR factorization without regard for singularity.
    /// </summary>
    /// <param name="A">Matrix <i>A</i> of system to solve.</param>
    /// <seealso cref="Factor(DoubleComplexMatrix,double)"/>

    public void Factor( DoubleComplexMatrix A )
    {
      Factor( A, 0.0 );
    }

    /// <summary>
    /// Uses a QR factorization of matrix <c>A</c> to solve the least
    /// squares problem.
    /// </summary>
    /// <remarks>
    /// The solution vector that minimizes the norm of the residual-error <c>Ax - b</c> is
    /// computed by solving:
    ///
    /// <center><i>Rx = Q<sup>T</sup>b</i></center>
    ///
    /// <para>
    /// where the QR factorization of <c>A</c> computed using <see cref="DoubleComplexQRDecomp"/>.
    /// </para>
    /// </remarks>
    /// <param name="b">RHS vector to solve for.</param>
    /// <returns>Solution vector, <c>x</c>, to <c>Ax = b</c>.</returns>

    public DoubleComplexVector Solve( DoubleComplexVector b )
    {
      if( b.Length != Rows )
        throw new MismatchedSizeException(
          "Input vector b length must equal number of rows in A.",
          Rows, Cols, b.Length );

      // Q^H*b is cut to its first Cols entries, the length RInvx requires.
      DoubleComplexVector qtB = decomp_.QTx( b );
      // R^-1 gives the solution for A*P, and Px restores the original column order. The result is
      // stored for the residual methods.
      soln_ = decomp_.Px( decomp_.RInvx( qtB ) );
      return soln_;
    }
    /// <summary>
    /// Compute a vector of the residual errors.
    /// </summary>
    /// <param name="b">The RHS vector used to solve least squares problem.</param>
    /// <returns>The vector of residual errors.</returns>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if the size of the vector does not equal
    /// the number of rows in A matrix.</exception>
    
    public DoubleComplexVector ResidualVector( DoubleComplexVector b )
    {
      // Since A*P = Q*R, A*x equals Q*R*P^T*x, so A itself is not needed. Called before Solve,
      // soln_ is empty and PTx throws MismatchedSizeException. The sign is A*x - b.
      return decomp_.Qx( decomp_.Rx( decomp_.PTx( soln_ ) ) ) - b;
    }

    /// <summary>
    /// Computes the squared norm the vector of the residual errors.
    /// </summary>
    /// <param name="b">The RHS vector used to solve least squares problem.</param>
    /// <returns>The sum of the vector squared residual errors.</returns>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if the size of the vector does not equal
    /// the number of rows in QR matrix.</exception>
    
    public double ResidualNormSqr( DoubleComplexVector b )
    {
      DoubleComplexVector residVector = ResidualVector( b );
      double sum = 0.0;
      // Squared modulus per entry: a residual of 3+4i adds 25.
      for( int i = 0; i < residVector.Length; i++ )
        sum += ( residVector[i].Real * residVector[i].Real ) + ( residVector[i].Imag * residVector[i].Imag );
      return sum;
    }

    /// <summary>
    /// Clones this <see cref="DoubleComplexQRLeastSq"/>
    /// </summary>
    /// <returns>A copy of <c>this</c>.</returns>

    public object Clone()
    {
      DoubleComplexQRLeastSq lsq = new DoubleComplexQRLeastSq();
      lsq.decomp_ = (DoubleComplexQRDecomp) decomp_.Clone();
      lsq.rank_ = rank_;
      if( soln_.Length > 0 )
        lsq.soln_ = (DoubleComplexVector) soln_.Clone();
      else
        lsq.soln_ = new DoubleComplexVector( 0 );
      return lsq;
    }
  }
}
