/*
 * Fits nonnegative least squares: it finds coefficients x that minimise the squared error of A·x
 * against y while keeping coefficients from going negative, optionally with a leading column of
 * ones for an intercept. The constructor does all the work: it checks sizes, runs fit, builds Yhat
 * from the solution and then the residuals, so the properties are filled once construction
 * returns. fit runs an active-set loop that moves the index with the largest gradient into P, and
 * solveForActiveSet solves an unconstrained problem over the columns flagged in P, stepping back
 * with calculateAlpha whenever a coefficient turns nonpositive. All settings and results live in
 * result_, which Clone copies.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using static CenterSpace.NMath.Core.NMathKernel;
using ArnoldiSupport;

#endregion

namespace CenterSpace.NMath.Core
{
  [Serializable]
  public class DoubleNonnegativeLeastSquares : ICloneable
  {
    
    public const double DEFAULT_TOLERANCE = 1e-12;
    public const int DEFAULT_MAX_ITERATIONS = 100000;

    public DoubleNonnegativeLeastSquares( DoubleMatrix A, DoubleVector y )
      : this( A, y, false, DEFAULT_TOLERANCE ) { }

    public DoubleNonnegativeLeastSquares( DoubleMatrix A, DoubleVector y,
      bool addIntercept )
      : this( A, y, addIntercept, DEFAULT_TOLERANCE ) { }

    public DoubleNonnegativeLeastSquares( DoubleMatrix A, DoubleVector y,
      bool addIntercept, double tolerance )      
      : this( A, y, addIntercept, tolerance, DEFAULT_MAX_ITERATIONS )
    {}

    /// <summary>
    /// Initialised here so that every constructor, including the private one used by Clone, starts
    /// with a result object to fill.
    /// </summary>
    private DoubleNonnegativeLeastSqResult result_ =
      new DoubleNonnegativeLeastSqResult();

    public DoubleNonnegativeLeastSquares( DoubleMatrix A, DoubleVector y,
      bool addIntercept, double tolerance, int maxIterations )
    {
      // Each row of A is one observation, so y needs one entry per row.
      if( A.Rows != y.Length ) 
      { 
        throw new MismatchedSizeException( 
          NMathResources.NMathFunctionIncompatibleXY );
      }
      if( maxIterations <= 0 )
      {
        throw new ArgumentException( NMathResources.InvalidMaximum );
      }

      result_.MaxIterations = maxIterations;
      result_.Tolerance = tolerance;

      int n = y.Length; // no. of observations
      if( addIntercept )
      {
        // Add column of 1's to the front of design matrix A
        DoubleMatrix X = new DoubleMatrix( A.Rows, A.Cols + 1 );
        // Column 0 holds ones so Solution[0] becomes the intercept; it is fitted like any other
        // coefficient and so gets the same nonnegativity handling.
        X.Col( 0 ).Set( 1.0 );
        X[ Slice.All, new Range( 1, Position.End ) ] = A;

        // Do fit
        fit( X, y );

        // Yhat is rebuilt from the original A and the coefficients after the first, then shifted
        // by the intercept; with Solution [2, 1, 3], a row [4, 5] gives 1·4 + 3·5 + 2 = 21.
        if( result_.AlgorithmTermination != 
          NonnegLeastSqTermination.UnexpectedError )
        {
          // Calulate yhat, the least squares solution with x = A (not X)
          result_.Yhat = (DoubleVector)
            NMathFunctions.Product( A, result_.Solution[
              new Range( 1, Position.End ) ] );
          // Add intercept
          double b0 = result_.Solution[ 0 ];
          for( int i = 0; i < n; i++ ) result_.Yhat[ i ] += b0;
        }
        else
        {
          result_.Yhat = new DoubleVector( y.Length, Double.NaN );
        }
      }
      else
      {
        fit( A, y );
        if( result_.AlgorithmTermination != 
          NonnegLeastSqTermination.UnexpectedError )
        {
          result_.Yhat = 
            (DoubleVector) NMathFunctions.Product( A, result_.Solution );
        }
        else
        {
          result_.Yhat = new DoubleVector( y.Length, Double.NaN );
        }
      }

      // Runs after Yhat is set in both branches, because each residual is y minus Yhat.
      calculateResiduals( y );
    }

    // Clone constructor
    private DoubleNonnegativeLeastSquares()
    {}

    public int  MaxIterations
    {
      get { return result_.MaxIterations; }
    }

    public DoubleVector X
    {
      get { return result_.Solution; }
    }

    public double ResidualSumOfSquares
    {
      get { return result_.ResidualSumOfSquares; }
    }

    public DoubleNonnegativeLeastSqResult Result
    {
      get { return result_; }
    }

    public DoubleVector Residuals
    {
      get { return result_.Residuals; }
    }

    public DoubleVector Yhat
    {
      get { return result_.Yhat; }
    }

    public bool RankDeficiencyDetected
    {
      get { return result_.RankDeficiencyDetected; }
    }

    public double Tolerance
    {
      get { return result_.Tolerance; }
    }

    public int Iterations
    {
      get { return result_.Iterations; }
    }

    /// <summary>
    /// The private constructor leaves a fresh result object, which is then replaced by a clone of
    /// this instance's result.
    /// </summary>
    public virtual object Clone()
    {
      DoubleNonnegativeLeastSquares dnnls = 
        new DoubleNonnegativeLeastSquares();
      dnnls.result_ = (DoubleNonnegativeLeastSqResult) result_.Clone();
      return dnnls;
    }

    private void fit( DoubleMatrix A, DoubleVector y )
    {
      result_.RankDeficiencyDetected = false;

      result_.AlgorithmTermination = NonnegLeastSqTermination.Uninitialized;
      int iteration = 0;

      int m = A.Rows;
      int n = A.Cols;

      DoubleVector w = new DoubleVector( n );

      FlagArray P = new FlagArray( n, true );
      FlagArray Z = new FlagArray( n, false );
      DoubleMatrix AP = new DoubleMatrix( m, n );

      result_.Solution = new DoubleVector( n );

      // Each pass recomputes w = Aᵀ(y − A·x) from the current solution, picks the index flagged in
      // Z with the largest w, flags it in P and clears it in Z, then lets solveForActiveSet update
      // the solution.
      while( true )
      {
        // Check stopping criteria, maximum iterations reached
        if( iteration > MaxIterations ) break; 

        // Compute gradient
        w = (DoubleVector) NMathFunctions.TransposeProduct( A, y - 
          NMathFunctions.Product( A, result_.Solution ) );

        // Check stopping criteria, empty active set or solution optimal
        if( Z.Length == 0 || isSolutionOptimal( w, Z ) ) 
        {
          ++iteration;
          break; 
        }

        int j = findMaxIndex( w, Z );

        P.Set( j );
        Z.Clear( j );

        solveForActiveSet( A, y, w, P, Z, AP );

        if( result_.AlgorithmTermination == 
          NonnegLeastSqTermination.UnexpectedError ) break;

        ++iteration;
      }

      result_.Iterations = iteration;

      if( result_.AlgorithmTermination != 
        NonnegLeastSqTermination.UnexpectedError )
      {
        // A count above MaxIterations is reported as MaxIterationsExceeded and any other count as
        // Converged; an UnexpectedError set by the solver is kept.
        if( iteration > result_.MaxIterations ) 
        {
          result_.AlgorithmTermination =
            NonnegLeastSqTermination.MaxIterationsExceeded;
        }
        else
        {
          result_.AlgorithmTermination =
            NonnegLeastSqTermination.Converged;
        }
      }
    }

    //        k        n-k        k        n-k
    //    ----------------------------------------
    //  m | positive |         | zero |           |
    //    |          |         |      |           |
    //    |          |         |      |           |
    //  n |          |         |      |           |
    //     ----------------------------------------
    private void solveForActiveSet( DoubleMatrix A, DoubleVector b, 
      DoubleVector w, FlagArray P, FlagArray Z, DoubleMatrix AP )
    {
      // Repeats until every coefficient flagged in P comes out strictly positive, each pass
      // removing from P the indices whose coefficient has dropped to zero or below.
      while( true )
      {
        // Make AP look like the matrix on the right above
        int kInc = 0;
        // Packs the flagged columns of A to the left of AP in index order, so column k of AP
        // matches the k-th flagged index.
        for( int i = 0; i < P.Length; i++ )
        {
          if( P.Get( i ) )
          {
            AP.Col( kInc++ )[ Slice.All ] = A.Col( i );
          }
        }
        Slice kSlice = new Slice( 0, kInc );

        // Solve least squares problem Ax=y for the active indexes in x.
        DoubleVector xActive =
          SolveUnconstrainedLeastSq( AP[ Slice.All, kSlice ], b,
          result_.Tolerance );
        
        if( result_.AlgorithmTermination == 
          NonnegLeastSqTermination.UnexpectedError ) return;

        // Assign xActive values to inner x vector based on indexes in P      
        int kk = 0;
        // Scatters the packed solution back to full length, with zeros at the indices not flagged
        // in P.
        DoubleVector xInner = w; 
        for( int i = 0; i < xInner.Length; i++ )
        {
          if( P.Get( i ) )
          {
            xInner[ i ] = xActive[ kk++ ];
          }
          else
          {
            xInner[ i ] = 0.0;
          }
        }

        // Check nonegativity
        if( areAllActiveIndexesPositive( xInner, P ) )
        {
          result_.Solution[ Slice.All ] = xInner;
          return;
        }

        // alpha is the fraction of the step toward xInner at which the first flagged coefficient
        // reaches zero.
        double alpha = 
          calculateAlpha( result_.Solution, xInner, P );

        DoubleVector xWork = xInner - result_.Solution;

        result_.Solution = result_.Solution + alpha * xWork;

        // Calculate indexes where x_j <= 0
        List<int> x0Indexes = new List<int>();
        // Scans every index, not only the flagged ones, and moves each one at or below zero into
        // Z.
        for( int i = 0; i < P.Length; i++ )
        {
          if( result_.Solution[ i ] <= 0.0 )
          {
            x0Indexes.Add( i );
          }
        }
        
        // Move indexes from P to Z
        foreach( int k in x0Indexes )
        {
          P.Clear( k );
          Z.Set( k );
        }
      }      
    }
    
    protected virtual DoubleVector SolveUnconstrainedLeastSq( DoubleMatrix A, 
      DoubleVector y, double tolerance )
    {
      int[] smidx = new int[ A.Cols ];

      // Sized max(Rows, Cols) with y copied to the front; after the kernel call the caller reads
      // one entry per packed column from the front, for example the first 2 when AP has 2 columns.
      DoubleVector result = new DoubleVector( 
        ( A.Rows > A.Cols ) ? A.Rows : A.Cols );

      // y might be shorter than A.Rows, so copy to a working array
      result[ new Slice( 0, y.Length ) ] = y;

      int rank =
        Kernel.LeastSquareCO( A.Rows, A.Cols, 1, A.DataBlock, A.Rows,
          result.DataBlock, result.Length, smidx, tolerance );

      // A negative rank marks a kernel failure: UnexpectedError stops both loops and makes the
      // constructor fill Yhat and the residuals with NaN.
      if( rank < 0 )
      {
        result_.AlgorithmTermination = NonnegLeastSqTermination.UnexpectedError;
        result.Set( Double.NaN );
        return result;
      }

      if( rank < A.Cols )
      {
        result_.RankDeficiencyDetected = true;
      }

      return result;
    }

    private void calculateResiduals( DoubleVector y )
    {
      result_.Residuals = new DoubleVector( y.Length );

      if( result_.AlgorithmTermination == 
        NonnegLeastSqTermination.UnexpectedError )
      {
        result_.ResidualSumOfSquares = Double.NaN;
        result_.Residuals.Set( Double.NaN );
        return;
      }

      result_.ResidualSumOfSquares = 0.0;
      double r;
      // Residual i is y[i] − Yhat[i], and the sum adds their squares; y = [3, 1] with Yhat = [2,
      // 1] gives residuals [1, 0] and a sum of 1.
      for( int i = 0; i < y.Length; i++ )
      {
        r = y[ i ] - result_.Yhat[ i ];
        result_.Residuals[ i ] = r;
        result_.ResidualSumOfSquares += r * r;
      }
    }

    private static double calculateAlpha( DoubleVector x0, DoubleVector x1,
      FlagArray P )
    {
      // Double.MaxValue is returned if no flagged entry of x1 is zero or below; solveForActiveSet
      // calls this only after finding such an entry.
      double min = Double.MaxValue;
      for( int i = 0; i < P.Length; i++ )
      {
        if( P.Get( i ) )
        {
          int ip = i;
          if( !( x1[ ip ] > 0.0 ) )
          {
            // This is where this coordinate reaches zero on the way from x0 to x1: x0 = 0.5 and x1
            // = −0.5 give 0.5 / 1.0 = 0.5, halfway.
            double d = x0[ ip ] / ( x0[ ip ] - x1[ ip ] );  
            if( d < min ) min = d;
          }
        }
      }
      return min;
    }

    private static bool isSolutionOptimal( DoubleVector x,
      FlagArray P )
    {
      for( int i = 0; i < P.Length; i++ ) 
      {
        if( P.Get( i ) )
        {            
          if( x[ i ] > 0.0 ) return false;
        }
      }

      return true;
    }

    private static bool areAllActiveIndexesPositive( DoubleVector x, 
      FlagArray P )
    {
      for( int i = 0; i < P.Length; i++ )
      {
        if( P.Get( i ) )
        {
          if( x[ i ] <= 0.0 ) return false;
        }
       
      }
      return true;
    }

    private static int findMaxIndex( DoubleVector x, FlagArray P ) 
    {
      int maxIndex = -1;
      // Double.MinValue is the most negative finite double, so any finite flagged value beats it;
      // ties keep the lowest index, and -1 comes back when nothing is flagged.
      double max = Double.MinValue;
      for( int i = 0; i < P.Length; i++ )
      {
        if( P.Get( i ) && x[ i ] > max )
        {
          maxIndex = i;
          max = x[ i ];
        }
      }
      return maxIndex;
    }
  }
}
