/*
 * Fits parameters by nonlinear least squares and estimates Jacobians by central differences, all
 * through one shared kernel instance exposed by a static property. The public Solve and
 * SolveWithBoundaryContraints overloads copy the starting point into a plain array where needed,
 * pass it to Minimize, and copy the result back. The unbounded DoubleMultiVariableFunction
 * overload goes through the bounded one with null bounds. Minimize runs the outer loop: it
 * evaluates residuals and the Jacobian, builds normal equations over the variables not pinned at a
 * bound, and asks TrialStep for a step that fits the trust region. TrialStep searches the damping
 * factor by bisection, solving each candidate with CholeskySolve and measuring it with ScaledNorm
 * under the column scaling that Minimize keeps across iterations.
 */
using System;

using CenterSpace.NMath.Analysis;

namespace CenterSpace.NMath.Core
{
  public static partial class NMathKernel
  {
    /// <summary>
    /// One instance is created once and shared by every caller. It holds no state between calls,
    /// because every working array is local to the method that uses it.
    /// </summary>
    private static readonly ITrustRegionKernel trustRegionKernel_ = new ManagedTrustRegionKernel();

    /// <summary>
    /// Nonlinear least squares by a scaled trust-region (Levenberg-Marquardt) method, and
    /// central-difference Jacobians. Jacobians are m x n, column-major.
    /// </summary>
    public static ITrustRegionKernel TrustRegionKernel
    {
      get { return trustRegionKernel_; }
    }

    private sealed class ManagedTrustRegionKernel : ITrustRegionKernel
    {
      // Stop criteria, numbered by the eps entry that ends the run (0: maximum iterations):
      // 1 trust region below eps[0], 2 residual norm below eps[1], 3 Jacobian entries all below
      // eps[2], 4 step below eps[3] relative to x, 5 relative decrease of the squared residual
      // below eps[4]. eps[5] is the relative precision of the trial step length.

      public void ComputeJacobian( int n, int m, TrustRegionFunction objective_function,
        double[] x, ref double[] jacx, double tolerance )
      {
        // The output is replaced only when it is null or too short. A longer array is reused, and
        // its entries past m * n keep their old values.
        if( jacx == null || jacx.Length < m * n )
          jacx = new double[m * n];
        // Works on a copy, so x is never written. Each column perturbs one coordinate and restores
        // it before the next, so the objective is called 2n times in all.
        double[] xt = (double[])x.Clone();
        for( int j = 0; j < n; j++ )
        {
          // For x[j] = 50 and tolerance 1e-6 the step is 0.005, so column j is (f(x + 0.005 e_j) -
          // f(x - 0.005 e_j)) / 0.01.
          double delta = Step( x[j], tolerance );
          xt[j] = x[j] - delta;
          double[] fm = objective_function( xt );
          xt[j] = x[j] + delta;
          double[] fp = objective_function( xt );
          xt[j] = x[j];
          // Entry (i, j) is stored at i + j * m, so each column of m derivatives is contiguous.
          for( int i = 0; i < m; i++ )
            jacx[i + j * m] = ( fp[i] - fm[i] ) * 0.5 / delta;
        }
      }

      public void ComputeJacobian( DoubleMultiVariableFunction f, DoubleVector x,
        ref DoubleMatrix jacx, double tolerance )
      {
        // Unlike the array overload, jacx is not allocated here. Its Rows and Cols decide how many
        // residuals and variables are differenced, so it must already have the right shape.
        DoubleVector xt = new DoubleVector( x.Length );
        for( int j = 0; j < x.Length; j++ )
          xt[j] = x[j];
        // Both output vectors are allocated once and refilled by Evaluate for every column.
        DoubleVector fm = new DoubleVector( f.YDimension );
        DoubleVector fp = new DoubleVector( f.YDimension );
        for( int j = 0; j < jacx.Cols; j++ )
        {
          double delta = Step( x[j], tolerance );
          xt[j] = x[j] - delta;
          f.Evaluate( xt, ref fm );
          xt[j] = x[j] + delta;
          f.Evaluate( xt, ref fp );
          xt[j] = x[j];
          for( int i = 0; i < jacx.Rows; i++ )
            jacx[i, j] = ( fp[i] - fm[i] ) * 0.5 / delta;
        }
      }

      public void Solve( int n, int m, DoubleMultiVariableFunction objective_function,
        DoubleVector x0, double[] eps, int max_iterations, int max_trial_step_iterations,
        double initial_step_bound, ref int num_iterations, ref int stop_criterion,
        ref double initial_residual, ref double final_residual )
      {
        // Null bounds make Minimize treat the problem as unbounded.
        SolveWithBoundaryContraints( n, m, objective_function, x0, null, null, eps, max_iterations,
          max_trial_step_iterations, initial_step_bound, ref num_iterations, ref stop_criterion,
          ref initial_residual, ref final_residual );
      }

      public void Solve( int n, int m, TrustRegionFunction objective_function,
        double[] x, int xOffset, TrustRegionFunction jacobian_function,
        double[] eps, int max_iterations, int max_trial_step_iterations,
        double initial_step_bound, ref int num_iterations, ref int stop_criterion,
        ref double initial_residual, ref double final_residual )
      {
        // Only the n values starting at xOffset are optimized. The rest of x is untouched, and the
        // result is written back only after Minimize returns.
        double[] xs = new double[n];
        Array.Copy( x, xOffset, xs, 0, n );
        Minimize( n, m, objective_function, jacobian_function, xs, null, null, eps, max_iterations,
          max_trial_step_iterations, initial_step_bound, ref num_iterations, ref stop_criterion,
          ref initial_residual, ref final_residual );
        Array.Copy( xs, 0, x, xOffset, n );
      }

      public void SolveWithBoundaryContraints( int n, int m, TrustRegionFunction objective_function,
        double[] x, double[] lower_bounds, double[] upper_bounds,
        TrustRegionFunction jacobian_function, double[] eps, int max_iterations,
        int max_trial_step_iterations, double initial_step_bound, ref int num_iterations,
        ref int stop_criterion, ref double initial_residual, ref double final_residual )
      {
        // x is updated in place. Bounds apply only when both arrays are given, and x is then first
        // clamped into them.
        Minimize( n, m, objective_function, jacobian_function, x, lower_bounds, upper_bounds, eps,
          max_iterations, max_trial_step_iterations, initial_step_bound, ref num_iterations,
          ref stop_criterion, ref initial_residual, ref final_residual );
      }

      public void SolveWithBoundaryContraints( int n, int m, DoubleMultiVariableFunction objective_function,
        DoubleVector x, double[] lower_bounds, double[] upper_bounds,
        double[] eps, int max_iterations, int max_trial_step_iterations,
        double initial_step_bound, ref int num_iterations, ref int stop_criterion,
        ref double initial_residual, ref double final_residual )
      {
        double[] xs = new double[n];
        for( int j = 0; j < n; j++ )
          xs[j] = x[j];
        // The function's own Evaluate and Jacobian methods serve as the residual and Jacobian
        // callbacks.
        Minimize( n, m, objective_function.Evaluate, objective_function.Jacobian, xs,
          lower_bounds, upper_bounds, eps, max_iterations, max_trial_step_iterations,
          initial_step_bound, ref num_iterations, ref stop_criterion, ref initial_residual,
          ref final_residual );
        for( int j = 0; j < n; j++ )
          x[j] = xs[j];
      }

      private static double Step( double x, double tolerance )
      {
        // As in DoubleMultiVariableFunction.Jacobian: 1e-4 of |x|, at least the tolerance.
        return Math.Max( Math.Abs( 0.0001 * x ), tolerance );
      }

      private static double Norm( double[] v )
      {
        // Returns the Euclidean norm. Minimize squares it for the cost, so costs are squared
        // residual norms, while r1 and r2 report unsquared norms.
        return Math.Sqrt( Kernel.SumOfSquares( v ) );
      }

      private static void Minimize( int n, int m, TrustRegionFunction fn, TrustRegionFunction jacFn,
        double[] x, double[] lower, double[] upper, double[] eps, int maxIter, int maxTrial,
        double stepBound, ref int iterations, ref int stop, ref double r1, ref double r2 )
      {
        // If either bound array is null, both are ignored.
        bool bounded = lower != null && upper != null;
        if( bounded )
          for( int j = 0; j < n; j++ )
            x[j] = Math.Min( Math.Max( x[j], lower[j] ), upper[j] );

        double[] r = fn( x );
        double[] jac = jacFn( x );
        double cost = Norm( r );
        r1 = cost;
        cost *= cost;
        double[] d = new double[n];
        // A negative delta marks the trust radius as unset. It is sized on the first pass, once
        // the scaling d is known.
        double delta = -1.0;
        iterations = 0;
        stop = 0;

        while( iterations < maxIter )
        {
          // The counter rises before the checks, so a run that stops on its first pass reports one
          // iteration.
          iterations++;
          if( Math.Sqrt( cost ) < eps[1] )
          {
            stop = 2;
            break;
          }

          // Gradient g = J'r, scaling d = column norms of J (never decreasing), Jacobian size.
          double[] g = new double[n];
          double jmax = 0.0;
          for( int j = 0; j < n; j++ )
          {
            double cn = 0.0;
            for( int i = 0; i < m; i++ )
            {
              double a = jac[i + j * m];
              g[j] += a * r[i];
              cn += a * a;
              jmax = Math.Max( jmax, Math.Abs( a ) );
            }
            // Taking the maximum with the previous value keeps scales from shrinking. A zero
            // column gets scale 1, so TrialStep's divisions by d stay finite.
            d[j] = Math.Max( d[j], Math.Sqrt( cn ) );
            if( d[j] == 0.0 )
              d[j] = 1.0;
          }
          if( jmax < eps[2] )
          {
            stop = 3;
            break;
          }
          // With d = (2, 1), x = (3, 4) and stepBound 100, |D x| = sqrt(52) ≈ 7.21 and delta ≈
          // 721. At x = 0, delta falls back to stepBound.
          if( delta < 0.0 )
          {
            double dx = 0.0;
            for( int j = 0; j < n; j++ )
              dx += d[j] * x[j] * d[j] * x[j];
            delta = Math.Sqrt( dx ) * stepBound;
            if( delta == 0.0 )
              delta = stepBound;
          }

          // Variables held at a bound that the descent direction -g pushes outward stay fixed.
          int[] free = new int[n];
          int k = 0;
          for( int j = 0; j < n; j++ )
            if( !bounded || !( ( x[j] <= lower[j] && g[j] > 0.0 ) || ( x[j] >= upper[j] && g[j] < 0.0 ) ) )
              free[k++] = j;
          // If every variable is pinned, no step is possible, and this is reported as stop
          // criterion 4.
          if( k == 0 )
          {
            stop = 4;
            break;
          }
          // A = J_F' J_F and b = -g_F, restricted to the free columns, are the Gauss-Newton normal
          // equations. Index p in them maps to variable free[p].
          double[,] A = new double[k, k];
          double[] b = new double[k];
          for( int p = 0; p < k; p++ )
          {
            b[p] = -g[free[p]];
            for( int q = 0; q < k; q++ )
            {
              double s = 0.0;
              int cp = free[p] * m, cq = free[q] * m;
              for( int i = 0; i < m; i++ )
                s += jac[cp + i] * jac[cq + i];
              A[p, q] = s;
            }
          }

          bool accepted = false;
          double stepNorm = 0.0, ared = 0.0, pred = 0.0, oldCost = cost;
          // At least one trial runs even when maxTrial is zero or negative. Each rejected trial
          // tries again with the smaller radius set below.
          for( int trial = 0; trial < Math.Max( maxTrial, 1 ) && !accepted; trial++ )
          {
            double[] s = TrialStep( A, b, d, free, k, delta, eps[5] );
            double[] xt = new double[n];
            Array.Copy( x, xt, n );
            for( int p = 0; p < k; p++ )
              xt[free[p]] += s[p];
            // Clamping can shorten the step, so the model and the step length are measured on xt -
            // x rather than on s.
            if( bounded )
              for( int j = 0; j < n; j++ )
                xt[j] = Math.Min( Math.Max( xt[j], lower[j] ), upper[j] );

            // Predicted decrease from the linear model with the step actually taken.
            double[] lin = (double[])r.Clone();
            double sn = 0.0;
            for( int j = 0; j < n; j++ )
            {
              double st = xt[j] - x[j];
              sn += d[j] * st * d[j] * st;
              for( int i = 0; i < m; i++ )
                lin[i] += jac[i + j * m] * st;
            }
            stepNorm = Math.Sqrt( sn );
            double linNorm = Norm( lin );
            pred = cost - linNorm * linNorm;
            double[] rt = fn( xt );
            double costT = Norm( rt );
            costT *= costT;
            ared = cost - costT;
            // A non-positive predicted decrease gives rho = -1, which counts as a failed trial.
            double rho = pred > 0.0 ? ared / pred : -1.0;

            // The negated test also treats a NaN rho as poor. rho = -1 shrinks delta to a quarter
            // of min(delta, stepNorm) and rejects the step. rho = 0.1 shrinks delta but still
            // accepts. rho = 0.5 keeps delta. rho = 0.9 raises delta to at least twice the step
            // length.
            if( !( rho >= 0.25 ) )
              delta = 0.25 * Math.Min( delta, stepNorm );
            else if( rho > 0.75 )
              delta = Math.Max( delta, 2.0 * stepNorm );

            if( rho > 1.0e-4 )
            {
              accepted = true;
              Array.Copy( xt, x, n );
              r = rt;
              cost = costT;
              // The Jacobian is refreshed only after an accepted step. The gradient and normal
              // matrix are rebuilt on the next outer pass.
              jac = jacFn( x );
            }
            else if( delta < eps[0] )
            {
              break;
            }
          }

          // This check runs after the trial loop whether or not a step was accepted, so shrinking
          // the radius on an accepted step can also end the run.
          if( delta < eps[0] )
          {
            stop = 1;
            break;
          }
          if( accepted )
          {
            double xn = 0.0;
            for( int j = 0; j < n; j++ )
              xn += d[j] * x[j] * d[j] * x[j];
            // Step length is compared in the scaled norm, relative to |D x| plus eps[3], so a
            // point at zero still has a threshold.
            if( stepNorm <= eps[3] * ( Math.Sqrt( xn ) + eps[3] ) )
            {
              stop = 4;
              break;
            }
            // Both the actual and the predicted relative decrease of the squared residual must be
            // small.
            if( Math.Abs( ared ) <= eps[4] * oldCost && pred <= eps[4] * oldCost )
            {
              stop = 5;
              break;
            }
          }
        }
        // If the loop ran out of iterations, stop is still 0.
        r2 = Math.Sqrt( cost );
      }

      /// <summary>
      /// Solves (A + lambda D^2) s = b for the smallest lambda &gt;= 0 with |D s| &lt;= delta, by
      /// bisection on lambda.
      /// </summary>
      private static double[] TrialStep( double[,] A, double[] b, double[] d, int[] free, int k,
        double delta, double precision )
      {
        // The undamped Gauss-Newton step is used as it is when A factors and the step fits the
        // region.
        double[] s = CholeskySolve( A, b, d, free, k, 0.0 );
        if( s != null && ScaledNorm( s, d, free, k ) <= delta )
          return s;
        // Bisection invariant: lambda = hi yields a step inside the region, while lo yields one
        // outside it or no factorization.
        double lo = 0.0;
        double hi = 0.0;
        for( int p = 0; p < k; p++ )
          hi = Math.Max( hi, Math.Abs( b[p] ) / d[free[p]] );
        // |D s| <= |D^-1 b| / lambda, so this lambda keeps the step inside the region.
        hi = 2.0 * hi * Math.Sqrt( k ) / delta + 1.0e-300;
        // This starts as the fallback result, so a step inside the region is available even if no
        // bisection pass lands inside.
        double[] sHi = CholeskySolve( A, b, d, free, k, hi );
        for( int iter = 0; iter < 200; iter++ )
        {
          double mid = 0.5 * ( lo + hi );
          double[] sm = CholeskySolve( A, b, d, free, k, mid );
          // A failed factorization counts as a step that is too long, which moves lo up.
          double nm = sm == null ? double.MaxValue : ScaledNorm( sm, d, free, k );
          if( nm > delta )
          {
            lo = mid;
          }
          else
          {
            hi = mid;
            sHi = sm;
            // Stops early once the step lies within the relative precision below delta. That
            // precision is never taken below 1e-12.
            if( nm >= delta * ( 1.0 - Math.Max( precision, 1.0e-12 ) ) )
              break;
          }
          // The search also ends when the interval is relatively narrower than 1e-15, or after 200
          // halvings. sHi then holds the last step found inside the region.
          if( hi - lo <= 1.0e-15 * hi )
            break;
        }
        return sHi;
      }

      /// <summary>
      /// Computes the scaled length |D_F s|, where step entry p belongs to variable free[p].
      /// </summary>
      private static double ScaledNorm( double[] s, double[] d, int[] free, int k )
      {
        double n = 0.0;
        for( int p = 0; p < k; p++ )
          n += d[free[p]] * s[p] * d[free[p]] * s[p];
        return Math.Sqrt( n );
      }

      /// <summary>
      /// Factors A + lambda D_F^2 as L L' row by row, then solves by forward and back substitution.
      /// A null result means a pivot failed.
      /// </summary>
      private static double[] CholeskySolve( double[,] A, double[] b, double[] d, int[] free, int k,
        double lambda )
      {
        double[,] L = new double[k, k];
        for( int i = 0; i < k; i++ )
        {
          for( int j = 0; j <= i; j++ )
          {
            double s = A[i, j];
            if( i == j )
              s += lambda * d[free[i]] * d[free[i]];
            for( int p = 0; p < j; p++ )
              s -= L[i, p] * L[j, p];
            if( i == j )
            {
              // A pivot that is not above 1e-14 times its diagonal entry, or is NaN, marks the
              // matrix as numerically not positive definite.
              if( !( s > 1.0e-14 * ( A[i, i] + lambda * d[free[i]] * d[free[i]] ) ) )
                return null;
              L[i, i] = Math.Sqrt( s );
            }
            else
            {
              L[i, j] = s / L[j, j];
            }
          }
        }
        double[] y = new double[k];
        for( int i = 0; i < k; i++ )
        {
          double s = b[i];
          for( int p = 0; p < i; p++ )
            s -= L[i, p] * y[p];
          y[i] = s / L[i, i];
        }
        // Back substitution with L' reads L by columns and overwrites y in place, giving s in
        // free-index order.
        for( int i = k - 1; i >= 0; i-- )
        {
          double s = y[i];
          for( int p = i + 1; p < k; p++ )
            s -= L[p, i] * y[p];
          y[i] = s / L[i, i];
        }
        return y;
      }
    }
  }
}
