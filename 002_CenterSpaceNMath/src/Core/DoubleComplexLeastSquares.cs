/*
 * Solves the complex linear least-squares problem A x ≈ y once, in the constructor, and keeps the
 * solution, fitted values, residuals, residual sum of squares and rank for the read-only
 * properties. The constructor builds decomp_ from A, optionally prefixed with a column of ones for
 * an intercept. It copies y into a buffer x_ as long as the larger dimension and passes both to
 * the kernel's LeastSquareCO, whose rank result it checks. Yhat is computed from the original A
 * and X, and calculateResiduals then fills the residuals and rss_.
 */
using System;

namespace CenterSpace.NMath.Core {

  /// <include file='Docs/DoubleComplexLeastSquares.xml' path='doc/class[@name="DoubleComplexLeastSquares" and 
  ///   not(contains(@path,"Examples"))]/*'/>
  [Serializable]
  public class DoubleComplexLeastSquares : ICloneable {
    #region Serialization constants

    private const string pivotSerializationString       = "pivots";
    private const string decompSerializationString      = "decomp";
    private const string yhatSerializationString        = "yhat";
    private const string xSerializationString           = "x";
    private const string tolerSerializationString       = "tolerance";
    private const string rssSerializationString         = "rss";
    private const string residualsSerializationString   = "residuals";
    private const string rankSerializationString        = "rank";

    #endregion

    #region Constructors

    /// <include file='Docs/DoubleComplexLeastSquares.xml' path='doc/constCtor[1]/*' />
    public DoubleComplexLeastSquares( DoubleComplexMatrix A, 
      DoubleComplexVector y ) : this( A, y, false, 0 ) {}

    /// <include file='Docs/DoubleComplexLeastSquares.xml' path='doc/constCtor[2]/*' />
    public DoubleComplexLeastSquares( DoubleComplexMatrix A, 
        DoubleComplexVector y, bool addIntercept ) 
      : this( A, y, addIntercept, 0 ) {}
 
    /// <include file='Docs/DoubleComplexLeastSquares.xml' path='doc/constCtor[3]/*' />
    public DoubleComplexLeastSquares( 
      DoubleComplexMatrix A, DoubleComplexVector y, double tolerance ) 
      : this( A, y, false, tolerance ) {}

    /// <include file='Docs/DoubleComplexLeastSquares.xml' path='doc/constCtor[4]/*' />
    public DoubleComplexLeastSquares( DoubleComplexMatrix A, 
        DoubleComplexVector y, bool addIntercept, double tolerance ) {

      // Each row of A must pair with one observation in y.
      if ( A.Rows != y.Length ) {
        throw new MismatchedSizeException( "Mismatched sizes of A and y." );
      }

      // A negative tolerance is stored as 0.
      tolerance_ = ( tolerance >= 0 ? tolerance : 0 );
      if( addIntercept ) {
        decomp_ = new DoubleComplexMatrix( A.Rows, A.Cols + 1 );

        // Column 0 becomes all ones, so X[0] is the intercept coefficient.
        decomp_.Col( 0 ).Set( new Range( 0, Position.End ), 1.0 );

        decomp_[Slice.All, new Range( 1, Position.End )] = NMathFunctions.CopyNonNaNDoubleComplex( A );
      }
      else {
        decomp_ = NMathFunctions.CopyNonNaNDoubleComplex( A );
      }

      pivots_ = new int[decomp_.Cols];

      // The buffer carries the right-hand side in and the solution out, so its length is max(rows,
      // cols). For example, a 5×3 system gives 5, and a 2×4 system gives 4, so all four
      // coefficients fit even though y has two entries.
      x_ = new DoubleComplexVector( decomp_.Rows > decomp_.Cols ? decomp_.Rows : decomp_.Cols );
      x_[new Slice( 0, y.Length )] = y;

      rank_ = NMathKernel.Kernel.LeastSquareCO(decomp_.Rows, decomp_.Cols, 1,
                                               decomp_.DataBlock,
                                               decomp_.Rows, x_.DataBlock,
                                               x_.Length, pivots_, tolerance_);
      // A negative rank is an error signal; the reported code is −rank_.
      if ( rank_ < 0 ) {
        throw new NMathException( String.Format(
          "Error in least squares computation. Error code raised by Linpack: {0}",
          -rank_ ) );
      }

      if ( addIntercept ) {
        // X[1..] multiplies the original A, and the intercept X[0] is then added to every fitted
        // value.
        yHat_ = NMathFunctions.Product( A, X[new Range( 1, Position.End )] );

        for ( int i = 0; i < yHat_.Length; i++ ) {
          yHat_[i] += X[0];
        }
      }
      else {
        yHat_ = NMathFunctions.Product( A, X );
      }

      calculateResiduals( y );
    }

    private DoubleComplexLeastSquares() {}

    #endregion

    #region Properties

    /// <include file='Docs/DoubleComplexLeastSquares.xml' path='doc/property[@name="X"]/*' />
    public DoubleComplexVector X {
      get {
        // Only the first Cols entries of the buffer are coefficients. Any remaining entries,
        // present when rows exceed columns, are not part of the solution.
        return x_[new Slice( 0, decomp_.Cols )];
      }
    }

    /// <include file='Docs/DoubleComplexLeastSquares.xml' path='doc/property[@name="Yhat"]/*' />
    public DoubleComplexVector Yhat {
        get {
          return yHat_;
        }
    }

    /// <include file='Docs/DoubleComplexLeastSquares.xml' path='doc/property[@name="Rank"]/*' />
    public int Rank {
        get {
          return rank_;
        }
    }

    /// <include file='Docs/DoubleComplexLeastSquares.xml' path='doc/property[@name="ResidualSumOfSquares"]/*' />
    public double ResidualSumOfSquares {
        get {
          return rss_;
        }
    }

    /// <include file='Docs/DoubleComplexLeastSquares.xml' path='doc/property[@name="Residuals"]/*' />
    public DoubleComplexVector Residuals {
      get { return residuals_; }
    }

    /// <include file='Docs/DoubleComplexLeastSquares.xml' path='doc/property[@name="Tolerance"]/*' />
    public double Tolerance {
        get {
          return tolerance_;
        }
    }

    #endregion

    /// <summary>
    /// Internal routine for calculating the residuals of the
    /// least squares problem.
    /// </summary>

     private void calculateResiduals( DoubleComplexVector y ) {
      // rss_ sums the squared modulus of each residual, so a residual of 3+4i adds 25.
      residuals_ = new DoubleComplexVector( y.Length );

      rss_ = 0.0;
      DoubleComplex diff;
      for ( int i = 0; i < y.Length; i++ ) {
        diff = y[i] - yHat_[i];
        residuals_[i] = diff;
        rss_ += diff.Real*diff.Real + diff.Imag*diff.Imag;
      }
    }

    #region ICloneable interface

    public virtual object Clone() {
      // Uses the private constructor and copies the pivots and every vector and matrix, so the
      // copy holds its own storage.
      DoubleComplexLeastSquares copy = new DoubleComplexLeastSquares();

      copy.pivots_ = new int[pivots_.Length];
      System.Array.Copy( pivots_, copy.pivots_, pivots_.Length );
      copy.decomp_ = (DoubleComplexMatrix)this.decomp_.Clone();
      copy.yHat_ = (DoubleComplexVector)this.yHat_.Clone();
      copy.x_ = (DoubleComplexVector)this.x_.Clone();
      copy.tolerance_ = this.tolerance_;
      copy.rss_ = this.rss_;
      copy.residuals_ = (DoubleComplexVector)this.residuals_.Clone();
      copy.rank_ = this.rank_;

      return copy;
    }

    #endregion

    #region Private storage

    private int[] pivots_;
    private DoubleComplexMatrix decomp_;
    private DoubleComplexVector yHat_;
    private DoubleComplexVector x_;
    private double tolerance_;
    /// <summary>
    /// Starts at −1 until calculateResiduals runs. The public constructor always runs it, and Clone
    /// copies the computed value.
    /// </summary>
    private double rss_ = -1;
    private DoubleComplexVector residuals_;
    private int rank_;
    
    #endregion
  }

}
