using System;

namespace CenterSpace.NMath.Core {
  /// <summary>
  /// Solves the linear least squares problem using QR decomposition.
  /// </summary>
  /// 
  /// <remarks>
  /// <para>
  /// Given the overdetermined (or under determined) system of equations
  /// <latex>A\bf{x} = \bf{y}</latex>, we want to find the <b>x</b> that minimizes the 
  /// residual sum of squares, <latex>\left(\bf{y} - \bf{A}\bf{x}\right)^{T}\left(\bf{y} - \bf{A}\bf{x}\right)</latex>. The matrix <b>A</b> is
  /// decomposed into its QR decomposition using column pivoting. The least squares solution 
  /// is obtained by solving the resulting triangular system. 
  /// </para>
  /// </remarks>
  [Serializable]
  public class FloatComplexLeastSquares : ICloneable {

    #region Serialization

    private const String pivsKey_ = "pivots";
    private const String decompKey_ = "decomp";
    private const String yHatKey_ = "yhat";
    private const String xKey_ = "x";
    private const String tolKey_ = "tolerance";
    private const String rssKey_ = "rss";
    private const String residKey_ = "residuals";
    private const String rankKey_ = "rank";
    private int[] pivots_;
    private FloatComplexMatrix decomp_;
    private FloatComplexVector yHat_;
    private FloatComplexVector x_;
    private float tolerance_;
    private double rss_ = -1;
    private FloatComplexVector residuals_;
    private int rank_;
    #endregion

    #region Constructors


    /// <summary>
    /// Constructs a linear least squares solution to the system of equations <latex>A\bf{x} = \bf{y}</latex>.
    /// </summary>
    /// 
    /// <remarks>
    /// <para>
    /// A tolerance of 0.0 is used.
    /// </para>
    /// <para>
    /// By default, an intercept is not included in the model.
    /// </para>
    /// </remarks>
    /// <param name="A">The matrix <b>A</b>.</param>
    /// <param name="y">The vector <b>y</b>.</param>
    public FloatComplexLeastSquares( FloatComplexMatrix A, FloatComplexVector y ) :
      this( A, y, false, 0.0f ) {
    }
    /// <summary>
    /// Constructs a linear least squares solution to the system of equations <latex>A\bf{x} = \bf{y}</latex>, 
    /// specifying whether an intercept is included in the model.
    /// </summary>
    /// 
    /// <remarks>
    /// <para>
    /// A tolerance of 0.0 is used.
    /// </para>
    /// </remarks>
    /// <param name="A">The matrix <b>A</b>.</param>
    /// <param name="y">The vector <b>y</b>.</param>
    /// <param name="addIntercept">Set to <b>true</b> to add an intercept to the model.</param>
    public FloatComplexLeastSquares( FloatComplexMatrix A, FloatComplexVector y, bool addIntercept ) :
      this( A, y, addIntercept, 0.0f ) {
    }

    /// <summary>
    /// Constructs a linear least squares solution to the system of equations <latex>A\bf{x} = \bf{y}</latex>, 
    /// specifying the tolerance.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The least squares solution is obtained by using a tolerance to select a linearly independent subset of columns
    /// from <b>A</b>. If the tolerance is too small, possibly `inadmissible' columns will be used, which adversely 
    /// effects the accuracy of the solution. If the tolerance is too large, candidate columns will be rejected.
    /// </para>
    /// <para>
    /// A negative tolerance is replaced by 0.0.
    /// </para>
    /// </remarks>
    /// <param name="A">The matrix <b>A</b>.</param>
    /// <param name="y">The vector <b>y</b>.</param>
    /// <param name="tolerance">The tolerance.</param>
    public FloatComplexLeastSquares( FloatComplexMatrix A, FloatComplexVector y, float tolerance ) :
      this( A, y, false, tolerance ) {
    }

    /// <summary>
    /// Constructs a linear least squares solution to the system of equations <latex>A\bf{x} = \bf{y}</latex>
    /// specifying whether an intercept is included in the model, and specifying
    /// tolerance.
    /// </summary>
    /// 
    /// <remarks>
    /// <para>
    /// The least squares solution is obtained by using a tolerance to select a linearly independent subset of columns
    /// from <b>A</b>. If the tolerance is too small, possibly `inadmissible' columns will be used, which adversely 
    /// effects the accuracy of the solution. If the tolerance is too large, candidate columns will be rejected.
    /// </para>
    /// <para>
    /// A negative tolerance is replaced by 0.0.
    /// </para>
    /// </remarks>
    /// <param name="A">The matrix <b>A</b>.</param>
    /// <param name="y">The vector <b>y</b>.</param>
    /// <param name="addIntercept">Set to <b>true</b> to add an intercept to the model.</param>
    /// <param name="tolerance">The tolerance.</param>
    public FloatComplexLeastSquares( FloatComplexMatrix A, FloatComplexVector y, bool addIntercept, float tolerance ) {

      if ( A.Rows != y.Length ) {
        throw new MismatchedSizeException( "Design matrix (A) and dependent variable (y) must have "
               + "the same number of rows." );
      }

      // A negative tolerance is clamped to zero, so the Tolerance property never reports a
      // negative value.
      tolerance_ = tolerance >= 0
      ? tolerance :
      0.0f;
      // With an intercept, column 0 of the working matrix is all ones and A fills columns 1
      // onward. For example, a 10x3 A becomes 10x4, and X[0] is the intercept.
      if ( addIntercept ) {
        decomp_ = new FloatComplexMatrix( A.Rows, A.Cols + 1 );
        decomp_.Col( 0 ).Set( new FloatComplex( 1.0f, 0.0f ) );
        // The working matrix is a copy because the factorization overwrites it in place. The
        // caller's A is left unchanged and is reused below to form the fitted values.
        decomp_[Slice.All, new Range( 1, Position.End )] = NMathFunctions.CopyNonNaNFloatComplex( A );
      } else {
        decomp_ = NMathFunctions.CopyNonNaNFloatComplex( A );
      }

      pivots_ = new int[decomp_.Cols];
      // The right-hand side buffer is overwritten with the solution, so it needs max(rows, cols)
      // entries. For a 3x5 system it holds 5 entries: y fills the first 3, and afterwards the
      // first 5 hold x.
      x_ = new FloatComplexVector( decomp_.Rows > decomp_.Cols ? decomp_.Rows : decomp_.Cols );
      x_[new Slice( 0, y.Length )] = y;

      // Returns the numerical rank on success and a negative code on failure. The pivots and the
      // factored matrix are written into pivots_ and decomp_.
      rank_ = NMathKernel.Kernel.LeastSquareCO(
        decomp_.Rows, decomp_.Cols, 1, decomp_.DataBlock, decomp_.Rows,
        x_.DataBlock, x_.Length, pivots_, tolerance_ );

      // A negative result is an argument error from the native routine, reported with its sign
      // flipped.
      if ( rank_ < 0 ) {
        throw new NMathException( String.Format(
                  "Fortran matrix routine dqrls returned error code {0} in FloatComplexLeastSquares.",
                    -rank_ ) );
      }
      // The fitted values use the original A, since decomp_ now holds factors. With an intercept,
      // only coefficients 1 onward multiply A, and x_[0] is added to every fitted value.
      if ( addIntercept ) {
        yHat_ = NMathFunctions.Product( A, X[new Range( 1, Position.End )] );
        for ( int i = 0; i < yHat_.Length; ++i )
          yHat_[i] += x_[0];
      } else {
        yHat_ = NMathFunctions.Product( A, X );
      }

      // Must run after yHat_ is set, because the residuals are y minus yHat.
      CalcResiduals( y );
    }

    private FloatComplexLeastSquares() {
    }
    #endregion


    #region Public Properties

    /// <summary>
    /// Gets the least squares solution <latex>\bf{x}</latex> of the system <latex>A\bf{x} = \bf{y}</latex>.
    /// </summary>
    public FloatComplexVector X {
      get {
        // Only the first Cols entries of the buffer are the solution. With an intercept, that
        // count includes the intercept coefficient.
        return x_[new Slice( 0, decomp_.Cols )];
      }
    }

    /// <summary>
    /// Gets the dependent variables <latex>\bf{\hat{y}}</latex> based on the fit <latex>\bf{\hat{y}}=A\bf{x}</latex>.
    /// </summary>
    public FloatComplexVector Yhat {
      get {
        return yHat_;
      }
    }
    /// <summary>
    /// Gets the rank of the fit.
    /// </summary>
    public int Rank {
      get {
        return rank_;
      }
    }
    /// <summary>
    /// Gets the residual sum of squares of the fit.
    /// </summary>
    public float ResidualSumOfSquares {
      get {
        // The sum is accumulated in double and narrowed to float only on read.
        return ( float )rss_;
      }
    }
    /// <summary>
    /// Gets the residuals of the fit.
    /// </summary>
    public FloatComplexVector Residuals {
      get {
        return residuals_;
      }
    }
    /// <summary>
    /// Gets the tolerance of the fit.
    /// </summary>
    public float Tolerance {
      get {
        return tolerance_;
      }
    }
    #endregion

    #region private methods

    /// <summary>
    /// Each residual contributes its squared modulus to the sum. For example, a residual of 3+4i
    /// adds 9+16=25. An empty y gives a sum of 0.
    /// </summary>
    private void CalcResiduals( FloatComplexVector y ) {
      residuals_ = new FloatComplexVector( y.Length );
      // Starts at 0 here, replacing the -1 the field is initialized with.
      rss_ = 0.0;
      FloatComplex temp;
      for ( int i = 0; i < y.Length; ++i ) {
        temp = y[i] - yHat_[i];
        residuals_[i] = temp;
        rss_ += (temp.Real * temp.Real) + (temp.Imag * temp.Imag);
      }
    }
    #endregion

    #region ICloneable Members

    /// <summary>
    /// Performs a deep (value) copy of the object.
    /// </summary>
    /// <returns>A copy of this <see cref="FloatComplexLeastSquares"/></returns>
    public virtual object Clone() {
      // The private constructor skips the fit. Every field is then copied, so the copy shares no
      // arrays or matrices with this instance.
      FloatComplexLeastSquares copy = new FloatComplexLeastSquares();

      copy.pivots_ = new int[pivots_.Length];
      Array.Copy( pivots_, copy.pivots_, pivots_.Length );

      copy.decomp_ = (FloatComplexMatrix)decomp_.Clone();
      copy.yHat_ = (FloatComplexVector)yHat_.Clone();
      copy.x_ = (FloatComplexVector)x_.Clone();
      copy.tolerance_ = tolerance_;
      copy.rss_ = rss_;
      copy.residuals_ = (FloatComplexVector)residuals_.Clone();
      copy.rank_ = rank_;

      return copy;
    }
    #endregion
  }
}
