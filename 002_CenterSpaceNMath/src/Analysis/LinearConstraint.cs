/*
 * Three constraint and Lagrangian types: LinearConstraint and NonlinearConstraint each give a
 * constraint value and gradient at x through the Constraint overrides, and LagrangianFunction
 * combines the problem's objective gradient with those constraint gradients. LagrangianFunction
 * then builds its Hessian only by calling its own gradient at nudged points, so both results
 * depend on the order of problem_.Constraints matching the order of the entries in lambda.
 */
using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
    /// <summary>
    /// A linear constraint on x: coefficients*x &gt;= rhs or = rhs, as its type says. The
    /// constraint function is coefficients*x - rhs, so that a satisfied inequality is nonnegative.
    /// </summary>
    [Serializable]
    public class LinearConstraint : Constraint
    {
        public LinearConstraint( DoubleVector coefficients, double rightHandSide, ConstraintType constraintType )
            : base( constraintType )
        {
            Coefficients = coefficients;
            RightHandSide = rightHandSide;
        }

        public LinearConstraint( DoubleVector coefficients, double rightHandSide, ConstraintType constraintType,
            double tolerance )
            : base( constraintType, tolerance )
        {
            Coefficients = coefficients;
            RightHandSide = rightHandSide;
        }

        /// <summary>
        /// The ILinearConstraintCoefficients overloads turn the coefficients into a vector with
        /// AsDoubleVector and then run the DoubleVector constructors, so every constructor path
        /// stores its coefficients the same way.
        /// </summary>
        public LinearConstraint( ILinearConstraintCoefficients coefficients, double rightHandSide,
            ConstraintType constraintType )
            : this( coefficients.AsDoubleVector(), rightHandSide, constraintType )
        {
        }

        public LinearConstraint( ILinearConstraintCoefficients coefficients, double rightHandSide,
            ConstraintType constraintType, double tolerance )
            : this( coefficients.AsDoubleVector(), rightHandSide, constraintType, tolerance )
        {
        }

        public DoubleVector Coefficients { get; set; }

        public double RightHandSide { get; set; }

        /// <summary>
        /// Example: coefficients (1,2), right-hand side 3. At x = (1,1) this gives 1 + 2 - 3 = 0,
        /// which lies on the boundary. At x = (2,1) it gives 1, which satisfies the inequality.
        /// </summary>
        public override double EvaluateConstraintFunction( DoubleVector x )
        {
            return NMathFunctions.Dot( Coefficients, x ) - RightHandSide;
        }

        /// <summary>
        /// The gradient of a linear function does not depend on x, so only the coefficients are
        /// copied. The length of grad sets how many are copied, so grad must not be longer than
        /// Coefficients.
        /// </summary>
        public override void Gradient( DoubleVector x, DoubleVector grad )
        {
            for( int i = 0; i < grad.Length; i++ )
            {
                grad[i] = Coefficients[i];
            }
        }

        public override object Clone()
        {
            // The copy gets its own vector from Coefficients.Clone(). NonlinearConstraint's Clone,
            // by contrast, hands the same Function object to its copy.
            return new LinearConstraint( (DoubleVector)Coefficients.Clone(), RightHandSide, constraintType_, Tolerance );
        }

        public override string ToString()
        {
            // Only EqualTo prints "="; every other constraint type prints ">=".
            string op = constraintType_ == ConstraintType.EqualTo ? "=" : ">=";
            return Coefficients.ToString() + " * x " + op + " " + RightHandSide;
        }
    }

    /// <summary>
    /// A constraint f(x) &gt;= 0 or f(x) = 0 on a nonlinear function f.
    /// </summary>
    [Serializable]
    public class NonlinearConstraint : Constraint
    {
        public NonlinearConstraint( DoubleFunctional function, ConstraintType constraintType )
            : base( constraintType )
        {
            Function = function;
        }

        public DoubleFunctional Function { get; private set; }

        public override double EvaluateConstraintFunction( DoubleVector x )
        {
            return Function.Evaluate( x );
        }

        public override void Gradient( DoubleVector x, DoubleVector grad )
        {
            Function.Gradient( x, grad );
        }

        public override object Clone()
        {
            // Tolerance is set by the initializer after the two-argument base constructor has run,
            // so the copy keeps the original's tolerance.
            return new NonlinearConstraint( Function, constraintType_ ) { Tolerance = Tolerance };
        }
    }

    /// <summary>
    /// The Lagrangian L(x, lambda) = f(x) - sum lambda_i c_i(x) of a nonlinear programming problem.
    /// </summary>
    public class LagrangianFunction
    {
        private readonly NonlinearProgrammingProblem problem_;

        public LagrangianFunction( NonlinearProgrammingProblem problem )
        {
            problem_ = problem;
        }

        public DoubleVector GradientWithRespectToX( DoubleVector lambda, DoubleVector x )
        {
            // The result starts from the objective gradient. Then lambda[i] times the gradient of
            // constraint i is subtracted, so lambda needs at least Constraints.Count entries.
            DoubleVector grad = problem_.ObjectiveFunction.Gradient( x );
            DoubleVector cgrad = new DoubleVector( x.Length );
            for( int i = 0; i < problem_.Constraints.Count; i++ )
            {
                // cgrad is one buffer reused for every constraint. Each constraint's Gradient call
                // must therefore write every entry, or values left over from the previous
                // constraint leak in.
                problem_.Constraints[i].Gradient( x, cgrad );
                for( int j = 0; j < x.Length; j++ )
                {
                    // Example: objective gradient (5,5), one constraint with gradient (1,2) and
                    // lambda = (2). The result is (5 - 2, 5 - 4) = (3,1).
                    grad[j] -= lambda[i] * cgrad[j];
                }
            }
            return grad;
        }

        /// <summary>
        /// The Hessian in x, by central differences of the gradient.
        /// </summary>
        public DoubleMatrix HessianWithRespectToX( DoubleVector lambda, DoubleVector x )
        {
            int n = x.Length;
            DoubleMatrix hessian = new DoubleMatrix( n, n );
            for( int j = 0; j < n; j++ )
            {
                // The step scales with large coordinates. For x[j] = 0.3 the step is h = 1e-5, and
                // for x[j] = 200 it is h = 2e-3.
                double h = 1e-5 * Math.Max( 1.0, Math.Abs( x[j] ) );
                DoubleVector xp = (DoubleVector)x.Clone();
                DoubleVector xm = (DoubleVector)x.Clone();
                xp[j] += h;
                xm[j] -= h;
                // Each column costs two full gradient evaluations, so an n-variable Hessian costs
                // 2n gradients, and each gradient in turn evaluates every constraint gradient.
                DoubleVector gp = GradientWithRespectToX( lambda, xp );
                DoubleVector gm = GradientWithRespectToX( lambda, xm );
                for( int i = 0; i < n; i++ )
                {
                    hessian[i, j] = ( gp[i] - gm[i] ) / ( 2 * h );
                }
            }
            // Symmetrize.
            for( int i = 0; i < n; i++ )
            {
                for( int j = 0; j < i; j++ )
                {
                    // Differencing leaves small mismatches between [i,j] and [j,i]. Averaging the
                    // pair makes the matrix exactly symmetric.
                    hessian[i, j] = hessian[j, i] = 0.5 * ( hessian[i, j] + hessian[j, i] );
                }
            }
            return hessian;
        }
    }
}
