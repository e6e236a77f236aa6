/*
 * Fits y to the columns of A by linear least squares, optionally with a leading column of ones for
 * an intercept. All the work happens in the constructor, through one rank-revealing kernel call
 * that takes a tolerance. The coefficients, fitted values, residuals and residual sum of squares
 * are computed once and then exposed read-only, and Clone deep-copies them.
 */
using System;

namespace CenterSpace.NMath.Core
{
  [Serializable]
  public class FloatLeastSquares : System.ICloneable
  {
    private const string pivotsName = "pivots";
    private const string decompName = "decomp";
    private const string yhatName = "yhat";
    private const string xName = "x";
    private const string tolName = "tolerance";
    private const string rssName = "rss";
    private const string residualsName = "residuals";
    private const string rankName = "rank";

    public FloatLeastSquares( FloatMatrix A, FloatVector y )
      : this( A, y, false, 0.0f )
    {
    }

    public FloatLeastSquares( FloatMatrix A, FloatVector y, bool addIntercept )
      : this( A, y, addIntercept, 0.0f )
    {
    }

    public FloatLeastSquares( FloatMatrix A, FloatVector y, float tolerance )
      : this( A, y, false, tolerance )
    {
    }

    /// <summary>
    /// Throws unless A has one row per entry of y. A negative tolerance is clamped to 0.
    /// </summary>
    public FloatLeastSquares(
      FloatMatrix A,
      FloatVector y,
      bool addIntercept,
      float tolerance )
    {
      if( A.Rows != y.Length )
        throw new MismatchedSizeException( "Number of columns in A is not the same as the length of y." );

      tolerance_ = tolerance >= 0.0f ? tolerance : 0.0f;

      y_ = (FloatVector)y.Clone();

      // With an intercept, decomp_ gets an extra first column of ones and A fills columns 1
      // onward, so coefficient 0 is the intercept. Example: a 5x2 A gives a 5x3 decomp_ and an X
      // of length 3.
      if( addIntercept )
      {
        decomp_ = new FloatMatrix( A.Rows, A.Cols + 1 );

        // Add intercept terms
        FloatVector intercepts = decomp_.Col( 0 ).Set( new Range( 0, Position.End ), 1.0f );

        // Copy other terms
        decomp_[Slice.All, new Range( 1, Position.End )] = NMathFunctions.CopyNonNaNFloat( A );
      }
      else
      {
        decomp_ = NMathFunctions.CopyNonNaNFloat( A );
      }

      // One pivot slot for each column of the design matrix, filled by the kernel.
      pivots_ = new int[decomp_.Cols];

      // Big enough to hold solution and residuals
      x_ = new FloatVector( decomp_.Rows > decomp_.Cols ? decomp_.Rows : decomp_.Cols );
      // Put y in the first n entries of x.
      x_[new Slice( 0, y.Length )] = y;

      // x_ holds max(Rows, Cols) entries with y at the front. The kernel overwrites the first Cols
      // entries with the coefficients and returns the rank, which is negative for a bad argument.
      rank_ = NMathKernel.Kernel.LeastSquareCO(
        decomp_.Rows, decomp_.Cols, 1, decomp_.DataBlock, decomp_.Rows, x_.DataBlock,
        x_.Length, pivots_, tolerance_ );

      if( rank_ < 0 )
        throw new NMathException( string.Format("Invalid argument {0} passed to Lapack", -rank_ ) );

      // The intecept is included in X if one was added.
      if( addIntercept )
      {
        // Fitted values use the original A rather than decomp_, so the intercept x_[0] is added to
        // each entry afterward.
        yHat_ = NMathFunctions.Product( A, X[new Range( 1, Position.End )] );
        for( int i = 0; i < yHat_.Length; i++ )
           yHat_[i] = yHat_[i] + x_[0];   // add intercept
      }
      else
      {
        yHat_ = NMathFunctions.Product( A, X );
      }

      computeResiduals( y );
    }

    public FloatVector X
    {
      get
      {
        // Only the first Cols entries are coefficients. For tall systems x_ is longer, and the
        // entries past Cols are left out.
        return x_[new Slice( 0, decomp_.Cols )];
      }
    }

    public FloatVector Yhat
    {
      get
      {
        return yHat_;
      }
    }

    public int Rank
    {
      get
      {
        return rank_;
      }
    }

    public float ResidualSumOfSquares
    {
      get
      {
        return (float)rss_;
      }
    }

    public FloatVector Residuals
    {
      get
      {
        return residuals_;
      }
    }

    public double Tolerance
    {
      get
      {
        return tolerance_;
      }
    }

    private FloatLeastSquares()
    {
    }

    /// <summary>
    /// Each residual y[i] - yHat[i] is stored as a float, while the sum of squares is kept in
    /// double. Example: y = {3, 1} and yHat = {2, 2} give residuals {1, -1} and an rss of 2.
    /// </summary>
    private void computeResiduals( FloatVector y )
    {
      residuals_ = new FloatVector( y.Length );
      rss_ = 0.0;
      for( int i = 0; i < y.Length; ++i )
      {
        double residual = y[i] - yHat_[i];
        residuals_[i] = (float)residual;
        rss_ += residual * residual;
      }
    }

    /// <summary>
    /// Copies the pivots, the factored design matrix, the solution buffer, the fitted values, the
    /// residuals and the scalar results into a new instance.
    /// </summary>
    public virtual object Clone()
    {
      FloatLeastSquares newObj = new FloatLeastSquares();
      newObj.pivots_ = new int[pivots_.Length];
      Array.Copy( pivots_, 0, newObj.pivots_, 0, pivots_.Length );
      newObj.decomp_ = (FloatMatrix)decomp_.Clone();
      newObj.yHat_ = (FloatVector)yHat_.Clone();
      newObj.x_ = (FloatVector)x_.Clone();
      newObj.tolerance_ = tolerance_;
      newObj.rss_ = rss_;
      newObj.residuals_ = (FloatVector)residuals_.Clone();
      newObj.rank_ = rank_;
      return newObj;
    }

    private int[] pivots_;
    private FloatMatrix decomp_;
    private FloatVector y_;
    private FloatVector yHat_;
    private FloatVector x_;
    private float tolerance_;

    private double rss_ = -1;
    private FloatVector residuals_;
    private int rank_;
  }

}
