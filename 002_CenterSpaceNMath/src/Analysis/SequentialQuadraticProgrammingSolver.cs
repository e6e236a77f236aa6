using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;

namespace CenterSpace.NMath.Analysis
{
    /// <summary>
    /// Base class for sequential quadratic programming solvers. A subclass implements Solve and
    /// reports the result through OptimalX and OptimalObjectiveFunctionValue.
    /// </summary>
    public abstract class SequentialQuadraticProgrammingSolver
    {
        /// <summary>
        /// Protected constructor.
        /// </summary>
        protected SequentialQuadraticProgrammingSolver()
        {
        }

        /// <summary>
        /// Returns whether solving succeeded. The result properties describe the most recent call.
        /// </summary>
        public abstract bool Solve( NonlinearProgrammingProblem problem, DoubleVector startingPoint );
        /// <summary>
        /// The optimal x vector to the most recent <see cref="Solve" />.
        /// </summary>
        /// <exception cref="NMathException">If <see cref="Solve" /> has not been called.</exception>
        /// <exception cref="FailedConvergenceException">If <see cref="Solve" /> did not succeeded for some reason.</exception>
        public abstract DoubleVector OptimalX { get; }
        /// <summary>
        /// The value of the objective function at <see cref="OptimalX" />.
        /// </summary>
        /// <exception cref="NMathException">If <see cref="Solve" /> has not been called.</exception>
        /// <exception cref="FailedConvergenceException">If <see cref="Solve" /> did not succeeded for some reason.</exception>
        public abstract double OptimalObjectiveFunctionValue { get; }

        /// <summary>
        /// Determines if the matrix is positive semidefinite.
        /// </summary>
        internal static bool IsPositiveSemidefinite( DoubleMatrix matrix )
        {
            // Only the symmetric part of the matrix is kept for the eigen decomposition, so an
            // unsymmetric input is judged by that symmetric form.
            var matrix1 = new DoubleSymmetricMatrix( matrix );
            // The tolerance scales with the largest stored entry. For example, a largest entry of
            // 1e4 allows eigenvalues down to -1e-6. If the largest entry is zero or negative, the
            // tolerance is not positive.
            double tolerance = NMathFunctions.MaxValue( matrix1.DataVector ) * 1.0e-10;
            var evd = new DoubleSymEigDecomp( matrix1 );
            DoubleVector eigs = evd.EigenValues;
            for ( int i = 0; i < eigs.Length; i++ )
            {
                // Small negative eigenvalues within the tolerance are treated as zero, to absorb
                // rounding error.
                if ( eigs[i] < -tolerance )
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Contains information about the current iteration of SQP solver.
        /// </summary>
        public class Iteration
        {
            /// <summary>
            /// The quadratic programming subproblem given to the QP subsolver.
            /// </summary>
            public QuadraticProgrammingProblem QuadraticSubproblem { get; internal set; }

            /// <summary>
            /// The solution of the quadratic subproblem to use as a step direction.
            /// </summary>
            public DoubleVector StepDirection { get; internal set; }

            /// <summary>
            ///  The optimal step size.
            /// </summary>
            public double StepSize { get; internal set; }

            /// <summary>
            /// The current solution to the optimization problem.
            /// </summary>
            public DoubleVector CurrentSolution { get; internal set; }

            /// <summary>
            /// The original nonlinear optimization problem.
            /// </summary>
            public NonlinearProgrammingProblem Problem { get; internal set; }

            /// <summary>
            /// The Lagrangian function maintained between iterations.
            /// </summary>
            public LagrangianFunction Lagrangian { get; internal set; }

            /// <summary>
            /// Indices of the currently active constraints.
            /// </summary>
            public IList<int> ActiveSet { get; internal set; }

            /// <summary>
            /// Hessian of the Lagrangian function.
            /// </summary>
            public DoubleMatrix LagrangianHession { get; internal set; }

            /// <summary>
            /// Lagrangian multipliers.
            /// </summary>
            public DoubleVector LagrangianMultiplier { get; internal set; }

            public override string ToString()
            {
                StringBuilder buf = new StringBuilder();
                buf.Append( "Iteration:" );
                buf.Append( Environment.NewLine );
                buf.Append( QuadraticSubproblem );
                buf.Append( Environment.NewLine );
                buf.Append( "Step direction: \n" );
                buf.Append( StepDirection );
                buf.Append( Environment.NewLine );
                buf.Append( "Step size: " );
                buf.Append( StepSize );
                buf.Append( Environment.NewLine );
                buf.Append( "Current solution x: " );
                buf.Append( CurrentSolution );
                buf.Append( Environment.NewLine );
                buf.Append( "Current solution x: " );
                buf.Append( CurrentSolution );
                buf.Append( Environment.NewLine );
                buf.Append( "Active set: " );
                // Active set indices are written comma-separated with no trailing separator. An
                // empty set prints nothing after the label.
                for ( int i = 0; i < ActiveSet.Count; i++ )
                {
                    buf.Append( ActiveSet[i] );
                    if ( i < ActiveSet.Count - 1 )
                        buf.Append( ", " );
                }
                buf.Append( Environment.NewLine );

                buf.Append( "Lagrangian multipliers: " );
                buf.Append( LagrangianMultiplier );
                buf.Append( Environment.NewLine );

                buf.Append( "Lagrangian Hessian:\n" );
                buf.Append( LagrangianHession );
                buf.Append( Environment.NewLine );

                return buf.ToString();
            }
        }
        /// <summary>
        /// Interface to compute a step of step direction.
        /// </summary>
        public interface IStepSizeCalculator
        {
            /// <summary>
            /// Computes a single step of step direction.
            /// </summary>
            double ComputeStepSize( Iteration currentIteration );

            /// <summary>
            /// Called to reset calculator state before use.
            /// </summary>
            void Initialize();
        }

        /// <summary>
        /// Supplies the estimate of the Lagrangian Hessian used at each iteration.
        /// </summary>
        public interface ILagrangianHessianUpdater
        {
            /// <summary>
            /// Computes the next estimate of the Hessian based on current iteration
            /// information.
            /// </summary>
            DoubleMatrix LagrangianHessian( Iteration currentIteration );

            /// <summary>
            /// Called to reset updater state before use.
            /// </summary>
            void Initialize();
        }
    }
}
