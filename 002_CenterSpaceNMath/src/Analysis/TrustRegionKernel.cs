/*
 * Declares the delegate and interface through which a trust-region solver provider is reached.
 * TrustRegionFunction maps a point held in a plain double array to an array of function values.
 * The interface has two Jacobian overloads and four solve overloads: an array form driven by that
 * delegate and a DoubleVector form driven by DoubleMultiVariableFunction. Each solve reports its
 * iteration count, stop criterion and initial and final residuals back through ref parameters.
 */
using System;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
    /// <summary>
    /// A function evaluated by the trust region solver.
    /// </summary>
    /// <param name="x">The point of evaluation.</param>
    /// <returns>The function values at <paramref name="x"/>.</returns>
    public delegate double[] TrustRegionFunction( double[] x );

    /// <summary>
    /// Trust region solver provider interface.
    /// </summary>
    public interface ITrustRegionKernel
    {
        /// <summary>
        /// Fills jacx with the Jacobian of objective_function at x; jacx is passed by ref, so the
        /// provider may replace the array itself.
        /// </summary>
        void ComputeJacobian( int n, int m, TrustRegionFunction objective_function,
            double[] x, ref double[] jacx, double tolerance );

        /// <summary>
        /// Starts from x0 and reports its outcome only through the four trailing ref parameters.
        /// </summary>
        void Solve( int n, int m, DoubleMultiVariableFunction objective_function,
            DoubleVector x0, double[] eps, int max_iterations, int max_trial_step_iterations,
            double initial_step_bound, ref int num_iterations, ref int stop_criterion,
            ref double initial_residual, ref double final_residual );

        /// <summary>
        /// Array form with a caller-supplied jacobian_function; xOffset locates the first element
        /// of the point within x.
        /// </summary>
        void Solve( int n, int m, TrustRegionFunction objective_function,
            double[] x, int xOffset, TrustRegionFunction jacobian_function,
            double[] eps, int max_iterations, int max_trial_step_iterations,
            double initial_step_bound, ref int num_iterations, ref int stop_criterion,
            ref double initial_residual, ref double final_residual );

        /// <summary>
        /// Bounded array form; lower_bounds and upper_bounds constrain the variables.
        /// </summary>
        void SolveWithBoundaryContraints( int n, int m, TrustRegionFunction objective_function,
            double[] x, double[] lower_bounds, double[] upper_bounds,
            TrustRegionFunction jacobian_function, double[] eps, int max_iterations,
            int max_trial_step_iterations, double initial_step_bound, ref int num_iterations,
            ref int stop_criterion, ref double initial_residual, ref double final_residual );

        /// <summary>
        /// Bounded DoubleVector form, which takes no Jacobian delegate.
        /// </summary>
        void SolveWithBoundaryContraints( int n, int m, DoubleMultiVariableFunction objective_function,
            DoubleVector x, double[] lower_bounds, double[] upper_bounds,
            double[] eps, int max_iterations, int max_trial_step_iterations,
            double initial_step_bound, ref int num_iterations, ref int stop_criterion,
            ref double initial_residual, ref double final_residual );

        /// <summary>
        /// Matrix form of the Jacobian, written into jacx.
        /// </summary>
        void ComputeJacobian( DoubleMultiVariableFunction f, DoubleVector x,
            ref DoubleMatrix jacx, double tolerance );
    }
}
