using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Computes the least squares solution of the linear system <c>Ax = y</c>.
  /// </summary>
  [Serializable]
  public class DoubleLeastSquares : ICloneable
  {
    #region Construction

    /// <summary>
    /// Computes the least squares solution of the linear system <c>Ax = y</c>
    /// with a tolerance of 0.
    /// </summary>
    /// <param name="A">The m x n design matrix of the system.</param>
    /// <param name="y">The dependent variables in the system (length <c>m</c>).</param>
    /// <exception cref="MismatchedSizeException">
    ///   The number of rows in <paramref name="A" /> does not equal the
    ///   length of <paramref name="y" />.
    /// </exception>
    /// <remarks>
    /// <para>
    /// The least squares problem is to minimize <c>Ax - y</c>, where
    /// <c>&middot;</c> is the Euclidean norm.
    /// </para> 
    /// <para>
    /// The system is solved using LINPACK's dqrsl. This solution makes use of
    /// the QR decomposition of <c>A</c>.
    /// </para>
    /// </remarks>
    public DoubleLeastSquares( DoubleMatrix A, DoubleVector y ) :
      this( A, y, false, 0 )
    {
    }

    /// <summary>
    /// Computes the least squares solution of the linear system <c>Ax = y</c>
    /// with a tolerance of 0, optionally adding an intercept (an initial column
    /// of ones) to <paramref name="A" />.
    /// </summary>
    /// <param name="A">The m x n matrix for least squares analysis.</param>
    /// <param name="y">The dependent variables in the system (length <c>m</c>).</param>
    /// <param name="addIntercept">
    /// A <c>bool</c> that indicates whether to add a column of ones (an
    /// intercept) to the design matrix <paramref name="A" />.
    /// </param>
    /// <exception cref="MismatchedSizeException">
    ///   The number of rows in <paramref name="A" /> does not equal the
    ///   length of <paramref name="y" />.
    /// </exception>
    /// <remarks>
    /// <para>
    /// The least squares problem is to minimize <c>Ax - y</c>, where
    /// <c>&middot;</c> is the Euclidean norm.
    /// </para> 
    /// <para>
    /// The system is solved using LINPACK's dqrsl. This solution makes use of
    /// the QR decomposition of <c>A</c>.
    /// </para>
    /// </remarks>
    public DoubleLeastSquares( DoubleMatrix A, DoubleVector y, bool addIntercept ) :
      this( A, y, addIntercept, 0 )
    {
    }

    /// <summary>
    /// Computes the least squares solution of the linear system <c>Ax = y</c>.
    /// </summary>
    /// <param name="A">The m x n matrix for least squares analysis.</param>
    /// <param name="y">The dependent variables in the system (length <c>m</c>).</param>
    /// <param name="tolerance">
    /// The tolerance to use when deciding singularity. Only used in rank determination.
    /// </param>
    /// <exception cref="MismatchedSizeException">
    ///   The number of rows in <paramref name="A" /> does not equal the
    ///   length of <paramref name="y" />.
    /// </exception>
    /// <remarks>
    /// <para>
    /// The least squares problem is to minimize <c>Ax - y</c>, where
    /// <c>&middot;</c> is the Euclidean norm.
    /// </para> 
    /// <para>
    /// The system is solved using LINPACK's dqrsl. This solution makes use of
    /// the QR decomposition of <c>A</c>.
    /// </para>
    /// </remarks>
    public DoubleLeastSquares( DoubleMatrix A, DoubleVector y, double tolerance ) :
      this( A, y, false, tolerance )
    {
    }

    /// <summary>
    /// Computes the least squares solution of the linear system <c>Ax = y</c>,
    /// optionally adding an intercept (an initial column of ones) to
    /// <paramref name="A" />.
    /// </summary>
    /// <param name="A">The m x n matrix for least squares analysis.</param>
    /// <param name="y">The dependent variables in the system (length <c>m</c>).</param>
    /// <param name="addIntercept">
    /// A <c>bool</c> that indicates whether to add a column of ones (an
    /// intercept) to the design matrix <paramref name="A" />.
    /// </param>
    /// <param name="tolerance">
    /// The tolerance to use when deciding singularity. Only used in rank determination.
    /// </param>
    /// <exception cref="MismatchedSizeException">
    ///   The number of rows in <paramref name="A" /> does not equal the
    ///   length of <paramref name="y" />.
    /// </exception>
    /// <remarks>
    /// <para>
    /// The least squares problem is to minimize <c>Ax - y</c>, where
    /// <c>&middot;</c> is the Euclidean norm.
    /// </para> 
    /// <para>
    /// The system is solved using LINPACK's dqrsl. This solution makes use of
    /// the QR decomposition of <c>A</c>.
    /// </para>
    /// </remarks>
    public DoubleLeastSquares( DoubleMatrix A, DoubleVector y, bool addIntercept, double tolerance )
    {
      // This check runs before any allocation, so a size mismatch leaves no partially built
      // object.
      if( A.Rows != y.Length )
        throw new MismatchedSizeException( "Length of y does not match number of rows in A." );

      // Negative tolerances become 0, so Tolerance never reports a negative value. A zero
      // tolerance leaves rank detection to the kernel's own exact-zero test.
      tolerance_ = (tolerance >= 0) ? tolerance : 0.0;
      // y is cloned so that later changes to the caller's vector cannot alter the stored
      // right-hand side.
      y_ = (DoubleVector)y.Clone();

      if( addIntercept )
      {
        // The intercept adds one extra column in front of A. For a 5 x 2 A this gives a 5 x 3
        // matrix, and X then has 3 entries, with the intercept at index 0.
        decomp_ = new DoubleMatrix( A.Rows, A.Cols + 1 );
        // Column 0 is set to all ones so that its coefficient acts as a constant offset in every
        // fitted value.
        decomp_.Col( 0 ).Set( Slice.All, 1.0 );
        decomp_[ Slice.All, new Range(1, Position.End) ] = NMathFunctions.CopyNonNaNDouble( A );
      }
      else
      {
        decomp_ = NMathFunctions.CopyNonNaNDouble( A );
      }

      // The pivot array needs one entry per column of the matrix actually solved, so it is sized
      // after any intercept column has been added.
      pivots_ = new int[ decomp_.Cols ];

      // Since x has to fit y, it must have at least as many rows as y. If,
      // however, A has more columns than y has rows, x also needs those
      // additional rows. In either case, x should have the
      // larger of those numbers.
      x_ = new DoubleVector( (decomp_.Rows > decomp_.Cols) ? decomp_.Rows : decomp_.Cols );
      // Only the first y.Length slots receive y. When there are more columns than rows, the
      // remaining slots stay zero and give the kernel room to write the longer solution.
      x_[ new Slice( 0, y.Length ) ] = y;

      // The kernel overwrites decomp_ with its factored form and x_ with the solution, so both
      // must be freshly allocated before this call. It returns the numerical rank, or a negative
      // value naming the bad parameter by position.
      rank_ = NMathKernel.Kernel.LeastSquareCO( decomp_.Rows, decomp_.Cols, 1, 
        decomp_.DataBlock, decomp_.Rows, x_.DataBlock, x_.Length,
        pivots_, tolerance_ );

      // A negative rank is the kernel's error code, so its magnitude is reported as the offending
      // parameter index.
      if( rank_ < 0 )
        throw new NMathException( String.Format( "Parameter {0} is out of bounds.", -rank_ ) );

      if( addIntercept )
      {
        // A has no ones column of its own, so it is multiplied by the coefficients after the
        // intercept. x_[0] is then added to every row, which equals multiplying by the augmented
        // matrix.
        yHat_ = NMathFunctions.Product( A, X[new Range( 1, Position.End )] );
        for( int i = 0; i < yHat_.Length; i++ )
          yHat_[i] += x_[0];
      }
      else
      {
        // Without an intercept, X has exactly A.Cols entries, which matches A for the product.
        yHat_ = NMathFunctions.Product( A, X );
      }

      // Residuals and RSS depend on yHat_, so this call must come after the fitted values are set.
      CalculateAdditionalResults( y );
    }

    /// <summary>
    /// This constructor is used for cloning.
    /// </summary>
    private DoubleLeastSquares() 
    {
    }
    #endregion

    #region Public Properties

    /// <summary>
    /// The coefficients in the linear system.
    /// </summary>
    /// <remarks>
    /// X is the least squares solution to the linear system <c>Ax = y</c>.
    /// That is, it minimizes the Euclidean norm <c>|Ax - y|</c>.
    /// </remarks>
    public DoubleVector X
    {
      // x_ may be longer than the number of columns when there are more rows than columns. Only
      // the first decomp_.Cols entries are coefficients; the slice excludes the tail the kernel
      // used as workspace.
      get { return x_[new Slice( 0, decomp_.Cols )]; }
    }

    /// <summary>
    /// The fitted values in the linear system, <c>Ax</c>.
    /// </summary>
    public DoubleVector Yhat
    {
      get { return yHat_; }
    }

    /// <summary>
    /// The rank of the linear system.
    /// </summary>
    public int Rank
    {
      get { return rank_; }
    }

    /// <summary>
    /// A <c>double</c> containing the residual sum of squares, <c>RSS</c>, for the fit. 
    /// </summary>
    public double ResidualSumOfSquares 
    {
      get { return rss_; }
    }

    /// <summary>
    /// Gets a <see cref="DoubleVector"/> of the model residuals,
    /// <c>y - Yhat = y - Ax</c>. 
    /// </summary>
    public DoubleVector Residuals
    {
      get { return residuals_; }
    }

    /// <summary>
    /// The numerical tolerance used when computing the least squares
    /// solution to the linear system. If a negative tolerance was given,
    /// 0 is used.
    /// </summary>
    public double Tolerance
    {
      get { return tolerance_; }
    }

    #endregion

    #region Private Helpers

    /// <summary>
    /// Fills residuals_ with y - yHat_ and accumulates their squares into rss_. The loop runs over
    /// y.Length, which the constructor has matched to A.Rows and hence to yHat_.Length.
    /// </summary>
    private void CalculateAdditionalResults( DoubleVector y )
    {
      residuals_ = new DoubleVector( y.Length );
      // rss_ starts at -1 in its field initializer, so it must be reset to 0 before the sum is
      // accumulated.
      rss_ = 0;

      double tmp;
      for( int i = 0; i < y.Length; i++ )
      {
        tmp = y[i] - yHat_[i];
        residuals_[i] = tmp;
        // For example, residuals 1 and -2 give an RSS of 1 + 4 = 5.
        rss_ += tmp * tmp;
      }
    }

    #endregion

    #region Private members

    private int[] pivots_;
    private DoubleMatrix decomp_;
    private DoubleVector y_;
    private DoubleVector yHat_;
    private DoubleVector x_;
    private double tolerance_;
    private double rss_ = -1;
    private DoubleVector residuals_;
    private int rank_;

    #endregion

    #region Serialization

    private const string pivotsName = "pivots";
    private const string decompName = "decomp";
    private const string yhatName = "yhat";
    private const string xName = "x";
    private const string tolName = "tolerance";
    private const string rssName = "rss";
    private const string residualsName = "residuals";
    private const string rankName = "rank";

    #endregion // Serialization

    #region ICloneable Members

    /// <summary>
    /// Creates a deep copy of this <see cref="DoubleLeastSquares"/>.
    /// </summary>
    /// <returns>A deep copy of this <see cref="DoubleLeastSquares"/>.</returns>
    public virtual object Clone()
    {
      // The private constructor skips the solve, so every field below must be copied or it keeps
      // its default value.
      DoubleLeastSquares copy = new DoubleLeastSquares();

      // A fresh pivot array is allocated so that the copy and the original never share pivot
      // storage.
      copy.pivots_ = new int[pivots_.Length];
      System.Array.Copy( pivots_, copy.pivots_, pivots_.Length );
      
      copy.decomp_ = (DoubleMatrix)decomp_.Clone();
      copy.yHat_ = (DoubleVector)yHat_.Clone();
      copy.x_ = (DoubleVector)x_.Clone();
      copy.tolerance_ = tolerance_;
      copy.rss_ = rss_;
      copy.residuals_ = (DoubleVector)residuals_.Clone();
      copy.rank_ = rank_;
            
      return copy;
    }

    #endregion // ICloneable Members
  }
}
