/*
 * Fits y ≈ A x under the constraint that every entry of x is nonnegative, optionally with a
 * leading intercept column. All state lives in result_, which every property reads. The
 * constructor stores the limit and tolerance in result_, runs privateSolveLsqnonneg, then computes
 * Yhat and calls calculateResiduals. The solver keeps two flag sets, P for columns free to be
 * nonzero and Z for columns held at zero. The outer loop moves the Z column with the largest
 * gradient entry into P. solveConstrainedSystem then repeatedly solves the unconstrained problem
 * on the P columns, stepping back toward feasibility and returning columns that reach zero to Z. A
 * kernel failure (UnexpectedError) ends all loops and makes Yhat, the residuals and the sum of
 * squares NaN.
 */
using System;
using System.Collections.Generic;
using ArnoldiSupport;

namespace CenterSpace.NMath.Core {

  [Serializable]
  /// <include file='Docs/FloatNonnegativeLeastSquares.xml' path='doc/class[@name="FloatNonnegativeLeastSquares"]/*'/>
  public class FloatNonnegativeLeastSquares : ICloneable
  {

    public FloatNonnegativeLeastSquares( FloatMatrix A, FloatVector y )
      : this( A, y, false, (float)DEFAULT_TOLERANCE )
    {
    }

    public FloatNonnegativeLeastSquares( FloatMatrix A, FloatVector y, bool addIntercept )
      : this( A, y, addIntercept, (float)DEFAULT_TOLERANCE )
    {
    }

    public FloatNonnegativeLeastSquares( FloatMatrix A, FloatVector y, 
      bool addIntercept, float tolerance )
      : this( A, y, addIntercept, tolerance, DEFAULT_MAX_ITERATIONS )
    {
    }

    public FloatNonnegativeLeastSquares( FloatMatrix A, FloatVector y, 
      bool addIntercept, float tolerance, int maxIterations ) 
    {
      // Each row of A must pair with one observation in y.
      if( A.Rows != y.Length ) {
        throw new MismatchedSizeException( "Mismatched sizes of A and y." );
      }

      // A zero or negative iteration limit is rejected before any work.
      if( maxIterations <= 0 ) {
        throw new ArgumentException(
          "Maximum number of iterations must be positive" );
      }

      // These must be set before solving, because the loop reads MaxIterations through result_.
      result_.MaxIterations = maxIterations;
      result_.Tolerance = tolerance;

      int n = y.Length;

      // If intercept is desired we add the appropriate columns to the 
      // 'design matrix' A. Otherwise we don't modify A.

      if( addIntercept ) {
        // B has an extra column 0 of ones, so Solution[0] is the intercept.
        FloatMatrix B = new FloatMatrix( A.Rows, A.Cols + 1 );

        DoubleVector ones = B.Col( 0 ).Set( 1.0f );

        B[Slice.All, new Range( 1, Position.End )] = A;

        privateSolveLsqnonneg( B, y );

        if( result_.AlgorithmTermination == 
          NonnegLeastSqTermination.UnexpectedError ) {
          // After a kernel failure Yhat has y's length and every entry is NaN.
          result_.Yhat = new FloatVector( y.Length, float.NaN );
        }
        else  {
          // Calculate yhat, the predicted value of y given our modeling assumption
          // y = A*x. Then calculate the residuals and the residual sum of squares.
          result_.Yhat = NMathFunctions.Product( A, result_.Solution[
            new Range( 1, Position.End )] );

          float constant = result_.Solution[0];

          for( int i = 0; i < n; i++ ) {
            result_.Yhat[i] += constant;
          }
        }
      }
      else {
        privateSolveLsqnonneg( A, y );

        if( result_.AlgorithmTermination ==
          NonnegLeastSqTermination.UnexpectedError ) {
          result_.Yhat = new FloatVector( y.Length, float.NaN );
        }
        else {
          result_.Yhat = NMathFunctions.Product( A, result_.Solution );
        }
      }

      // Must follow the solve and Yhat, since it reads AlgorithmTermination and result_.Yhat.
      calculateResiduals( y );
    }

    /// <summary>
    /// Only Clone uses this constructor.
    /// </summary>
    private FloatNonnegativeLeastSquares()
    {
    }

    /// <include file='Docs/FloatNonnegativeLeastSquares.xml' path='doc/property[@name="MaxIterations"]/*'/>
    public int MaxIterations
    {
      get { return result_.MaxIterations; }
    }

    /// <include file='Docs/FloatNonnegativeLeastSquares.xml' path='doc/property[@name="Iterations"]/*'/>
    public int Iterations
    {
      get { return result_.Iterations; }
    }

    /// <include file='Docs/FloatNonnegativeLeastSquares.xml' path='doc/property[@name="Tolerance"]/*'/>
    public float Tolerance
    {
      get { return (float)result_.Tolerance; }
    }

    /// <include file='Docs/FloatNonnegativeLeastSquares.xml' path='doc/property[@name="X"]/*'/>
    public FloatVector X
    {
      get { return result_.Solution; }
    }

    /// <include file='Docs/FloatNonnegativeLeastSquares.xml' path='doc/property[@name="Result"]/*'/>
    public FloatNonnegativeLeastSqResult Result
    {
      get { return result_; }
    }

    /// <include file='Docs/FloatNonnegativeLeastSquares.xml' path='doc/property[@name="ResidualSumOfSquares"]/*'/>
    public float ResidualSumOfSquares
    {
      get { return (float)result_.ResidualSumOfSquares; }
    }

    /// <include file='Docs/FloatNonnegativeLeastSquares.xml' path='doc/property[@name="Residuals"]/*'/>
    public FloatVector Residuals
    {
      get { return result_.Residuals; }
    }

    /// <include file='Docs/FloatNonnegativeLeastSquares.xml' path='doc/property[@name="Yhat"]/*'/>
    public FloatVector Yhat
    {
      get { return result_.Yhat; }
    }

    /// <include file='Docs/FloatNonnegativeLeastSquares.xml' path='doc/property[@name="RankDeficiencyDetected"]/*'/>
    public bool RankDeficiencyDetected
    {
      get { return result_.RankDeficiencyDetected; }
    }

    public virtual object Clone()
    {
      // Since result_ holds the whole state, cloning it duplicates the object.
      FloatNonnegativeLeastSquares copy = new FloatNonnegativeLeastSquares() {
        result_ = (FloatNonnegativeLeastSqResult)this.result_.Clone(),
      };
      return copy;
    }

    private void privateSolveLsqnonneg( FloatMatrix C, FloatVector d ) 
    {
      // Reset for each solve; SolveUnconstrainedLeastSq sets the flag when the kernel rank is
      // below the column count.
      result_.RankDeficiencyDetected = false;

      #region Initialization

      int iter = 0;
      int m = C.Rows;
      int n = C.Cols;
      // z is the trial solution. ptmp is an m×n scratch matrix reused each inner pass, with the P
      // columns packed into its leading columns.
      FloatVector z = new FloatVector( n );
      FlagArray P = new FlagArray( n, true );
      FlagArray Z = new FlagArray( n, false );
      FloatMatrix ptmp = new FloatMatrix( m, n );

      result_.Solution = new FloatVector( n );
      #endregion

      while( true )
      {
        // Allows up to MaxIterations+1 passes. With MaxIterations = 3, passes at iter 0 to 3 run,
        // and at iter 4 the loop breaks and is later classified as MaxIterationsExceeded.
        if( iter > MaxIterations )
          break;

        // This is the gradient Cᵀ(d − C x); a positive entry means raising that coefficient lowers
        // the residual.
        FloatVector residual = NMathFunctions.TransposeProduct( C, 
          d - NMathFunctions.Product( C, result_.Solution ) );

        // Stops when no Z-flagged entry has a positive gradient, counting that final check as one
        // iteration.
        if( Z.Length == 0 || optimalityConditionSatisfied( residual, Z ) ) {
          iter++;
          break;
        }
        else {
          // The Z column with the largest gradient moves from Z to P.
          int t = selectLargestElement( residual, Z ); 
          P.Set( t );
          Z.Clear( t );

          solveConstrainedSystem( C, d, z, P, Z, ptmp );

          // A kernel failure leaves immediately. Because UnexpectedError is kept, the
          // classification below does not overwrite it.
          if( result_.AlgorithmTermination == 
            NonnegLeastSqTermination.UnexpectedError ) {
            break;
          }

          iter++;
        }
      }

      result_.Iterations = iter;

      if( result_.AlgorithmTermination != NonnegLeastSqTermination.UnexpectedError ) {
        // Determine why loop terminated
        if( iter > result_.MaxIterations ) {
          result_.AlgorithmTermination = NonnegLeastSqTermination.MaxIterationsExceeded;
        }
        else {
          result_.AlgorithmTermination = NonnegLeastSqTermination.Converged;
        }
      }
    }

    private void solveConstrainedSystem( FloatMatrix C, FloatVector d, 
        FloatVector z, FlagArray P, FlagArray Z, FloatMatrix ptmp )
    {
      while( true ) {
        #region Get columns corresponding to P set

        // Packs the P-flagged columns contiguously into ptmp, leaving j as their count.
        int j = 0;
        for( int i = 0; i < P.Length; i++ ) {
          if( P.Get( i ) ) {
            ptmp.Col( j++ )[Slice.All] = C.Col( i );
          }
        }

        #endregion

        // Perform least squares solution to problem:
        // C[P] z[P] = d
        Slice indexRange = new Slice( 0, j );

        // The returned buffer has length max(m, j), and only its first j entries are coefficients,
        // in P index order.
        FloatVector qslice = SolveUnconstrainedLeastSq( ptmp[Slice.All, indexRange], 
          d, (float)result_.Tolerance );

        if( result_.AlgorithmTermination == 
          NonnegLeastSqTermination.UnexpectedError ) {
          break;
        }

        // Set all elements of z[Z] to zero and set z[P] to solution 
        // found by least-square step
        int k = 0;
        // k walks qslice in step with the P flags, scattering coefficients back to their column
        // positions and zeroing the rest.
        for( int i = 0; i < z.Length; i++ ) {
          if( P.Get( i ) ) {
            z[i] = qslice[k++];
          }
          else {
            z[i] = 0.0f;
          }
        }

        // Iterate over possible exit conditions remaining in algorithm
        if( isTempSolutionFeasible( z, P ) ) {
          result_.Solution[Slice.All] = z;
          break;
        }

        // At this point, some elements of set P are negative
        float alpha = calculateAlpha( result_.Solution, z, P );

        // x moves toward z by alpha, the largest step keeping P entries nonnegative. For example,
        // x_j = 0.2 and z_j = −0.3 give alpha = 0.4, and x_j becomes 0.2 + 0.4·(−0.5) = 0.
        FloatVector Ax = z - result_.Solution;
        result_.Solution = result_.Solution + alpha * Ax;

        // Find zero values in x and add to Z set
        List<int> P_null = new List<int>();

        // Every index whose value is now zero or below, not only those in P, is moved to Z before
        // the next inner pass.
        for( int i = 0; i < P.Length; i++ ) {
          if( result_.Solution[i] <= 0.0 ) {
            P_null.Add( i );
          }
        }

        foreach( int index in P_null ) {
          int idx = index;
          P.Clear( idx );
          Z.Set( idx );
        }
      }
    }

    protected virtual FloatVector SolveUnconstrainedLeastSq( FloatMatrix A, 
      FloatVector y, float tolerance ) 
    {
      int[] pivots = new int[A.Cols];
      // The buffer length is max(rows, cols), because the kernel returns the solution in the same
      // vector that carries y.
      FloatVector x = new FloatVector( A.Rows > A.Cols ? A.Rows : A.Cols );
      x[new Slice( 0, y.Length )] = y;

      int rank = NMathKernel.Kernel.LeastSquareCO(A.Rows, A.Cols, 1, A.DataBlock,
        A.Rows, x.DataBlock, x.Length, pivots, tolerance);

      // A negative rank marks the failure in result_ and returns the buffer filled with NaN.
      if ( rank < 0 ) {
        result_.AlgorithmTermination = NonnegLeastSqTermination.UnexpectedError;

        DoubleVector dataVec = x.Set( float.NaN );
        return x;
      }

      // A rank below the column count only sets the flag; the solution is still returned.
      if ( rank < A.Cols ) {
        result_.RankDeficiencyDetected = true;
      }

      return x;
    }

    private void calculateResiduals( FloatVector y )
    {
      FloatVector r = new FloatVector( y.Length );

      // After a failure the residuals and the sum of squares become NaN, and the fitted values are
      // not compared.
      if( result_.AlgorithmTermination == NonnegLeastSqTermination.UnexpectedError ) {
        DoubleVector dataVec = result_.Residuals.Set( float.NaN );
        result_.ResidualSumOfSquares = float.NaN;
        return;
      }

      double diff;
      // The sum is accumulated in double and cast to float once at the end.
      double rss = 0.0;
      FloatVector yhat = result_.Yhat;
      for( int i = 0; i < y.Length; i++ ) {
        diff = y[i] - yhat[i];
        r[i] = (float)diff;
        rss += diff * diff;
      }

      result_.Residuals = r;
      result_.ResidualSumOfSquares = (float)rss;
    }

    private static float calculateAlpha( FloatVector x, FloatVector z, FlagArray P )
    {
      // Only P entries with z not above zero, including NaN through the negated test, are
      // considered. x/(x − z) is the fraction of the way from x to z at which that entry reaches
      // zero.
      double alpha = Double.MaxValue;

      for( int i = 0; i < P.Length; i++ ) {
        if( P.Get( i ) ) {
          int j = i;
          if( !( z[j] > 0.0 ) ) {
            double alphaTemp = x[j] / ( x[j] - z[j] );
            if( alphaTemp < alpha ) {
              alpha = alphaTemp;
            }
          }
        }
      }
      return (float)alpha;
    }

    private static bool optimalityConditionSatisfied( FloatVector residual, FlagArray Z )
    {
      // Returns false at the first Z-flagged entry with a positive gradient.
      for( int i = 0; i < Z.Length; i++ ) {
        if( Z.Get( i ) ) {
          if( residual[i] > 0.0 ) {
            return false;
          }
        }
      }
      return true;
    }

    private static bool isTempSolutionFeasible( FloatVector z, FlagArray P )
    {
      for( int i = 0; i < P.Length; i++ ) {
        if( P.Get( i ) ) {
          // A value of exactly zero counts as infeasible, so it forces a step back.
          if( z[i] <= 0.0 ) {
            return false;
          }
        }
      }
      return true;
    }

    private static int selectLargestElement( FloatVector x, FlagArray Z )
    {
      // Returns −1 when no Z flag is set. The caller only calls this when some Z entry has a
      // positive gradient, so a valid index is found there.
      int t = -1;
      double mx = -Double.MaxValue;
      for( int i = 0; i < Z.Length; i++ ) {
        if( Z.Get( i ) ) {
          if( x[i] > mx ) {
            t = i;
            mx = x[i];
          }
        }
      }
      return t;
    }

    /// <summary>
    /// Default maximum number of iterations the algorithm is allowed to
    /// perform 
    /// </summary>
    public const int DEFAULT_MAX_ITERATIONS = 100000;

    /// <summary> Default tolerance value used in least squares procedure </summary>
    public const float DEFAULT_TOLERANCE = 1e-5f;

    /// <summary>
    /// Created at declaration so the constructor can write the limit and tolerance into it before
    /// solving.
    /// </summary>
    private FloatNonnegativeLeastSqResult result_ = new FloatNonnegativeLeastSqResult();
  }

}
