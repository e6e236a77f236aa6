using System;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
    /// <summary>
    /// Minimization methods that use the gradient to minimize.
    /// </summary>
    [Serializable]
    public class VariableMetricMinimizer : MinimizerBase, IMultiVariableDMinimizer
    {
        private const string HessianString = "hession";

        /// <summary>
        /// This matrix acts as an approximation to the inverse Hessian: each search direction is
        /// -hessian_ * g.
        /// </summary>
        private DoubleMatrix hessian_;

        /// <summary>
        /// Creates a new VariableMetricMinimizer with the default tolerance and maximum iterations.
        /// </summary>
        public VariableMetricMinimizer()
            : base( DEFAULT_TOLERANCE, DEFAULT_MAX_ITER ) {}

        /// <summary>
        /// Creates a VariableMetricMinimizer with the specified tolerance and the default maximum
        /// number of iterations
        /// </summary>
        /// <param name="tolerance">Tolerance for convergence.</param>
        public VariableMetricMinimizer( double tolerance )
            : base( tolerance, DEFAULT_MAX_ITER ) {}

        /// <summary>
        /// Creates a new VariableMetricMinimizer using the specified the maximum number of iterations and
        /// the default tolerance.
        /// </summary>
        /// <param name="maxIterations">Maximum mumber of iterations.</param>
        public VariableMetricMinimizer( int maxIterations )
            : base( DEFAULT_TOLERANCE, maxIterations ) {}

        /// <summary>
        /// Creates a new VariableMetricMinimizer using the specified tolerance and max iterations.
        /// </summary>
        /// <param name="tolerance">Tolerance for convergence.</param>
        /// <param name="maxIterations">Maximum number of iterations.</param>
        public VariableMetricMinimizer( double tolerance, int maxIterations )
            : base( tolerance, maxIterations ) {}

        // ---------- Private Constructor for Internal Use Only ----------

        private VariableMetricMinimizer( bool value )
            : base() {}

        /// <summary>
        /// Caps the line-search step at STP_MAX * max(|x|, n). For x = (3, 4): |x| = 5, n = 2, so
        /// stpmax = 100 * 5 = 500.
        /// </summary>
        private static double STP_MAX = 100.0;
        private static double EPS = 2e-323;

        // ---------- VariableMetricMinimize Specific Properties ----------

        /// <summary>
        /// Gets the Hessian matrix used during minimization of the function.
        /// </summary>
        public DoubleMatrix Hessian
        {
            get { return hessian_; }
        }

        // ---------- Additional Public Methods ----------

        /// <summary>
        /// Returns a deep copy of this object.
        /// </summary>
        /// <returns>An object that is a deep copy of self.</returns>
        public override object Clone()
        {
            // Copies the Hessian matrix so the clone and the original never share it.
            return new VariableMetricMinimizer( false ) { error_ = error_, tolerance_ = tolerance_, iter_ = iter_,
                max_ = max_, hessian_ = hessian_ == null ? null : (DoubleMatrix)hessian_.Clone() };
        }

        // ---------- Minimization Methods ---------

        /// <summary>
        /// Minimizes a function in N variables and returns the location of the minimum.
        /// </summary>
        /// <param name="f">Function to minimize.</param>
        /// <param name="df">Gradient of the function.</param>
        /// <param name="x">Starting location for the search.</param>
        /// <returns>The location of the minimum.</returns>
        public DoubleVector Minimize( MultiVariableFunction f,
            MultiVariableFunction[] df, DoubleVector x )
        {
            double sum;
            // If max_ is zero or less the loop never runs, and error_ stays at MaxValue to show
            // that no convergence test passed.
            error_ = double.MaxValue;
            iter_ = 0;
            DoubleVector xold = new DoubleVector();
            DoubleVector g = new DoubleVector( x.Length );
            DoubleVector dg = new DoubleVector( x.Length );
            xold = (DoubleVector)x.Clone();
            hessian_ = new DoubleMatrix( x.Length, x.Length );
            // The diagonal is set to one so the matrix starts as the identity, which makes the
            // first direction plain steepest descent (p = -g).
            DoubleVector fac = hessian_.Diagonal().Set( 1.0 );
            DoubleVector xi = new DoubleVector( x.Length );
            DoubleVector p = new DoubleVector( x.Length );
            double fp = f.Evaluate( x );
            // df needs one gradient component per coordinate of x; the later loop indexes df up to
            // x.Length.
            for( int i = 0; i < df.Length; i++ )
            {
                g[i] = df[i].Evaluate( x );
            }
            sum = 0.0;
            p = -g;
            sum = NMathFunctions.Sum( x * x );
            double stpmax = STP_MAX * Math.Max( Math.Sqrt( sum ), x.Length );
            while( iter_ < max_ )
            {
                iter_++;
                // Searches from x along p, limited by stpmax, writes the new point into xi and
                // returns f there.
                double fret = ArnoldiSupport.LineSearchStepper.lnsrch( x, fp, g, p, ref xi, stpmax, f );
                fp = fret;
                // p now holds the step actually taken, which the convergence test and the update
                // both use.
                p = xi - x;
                x = xi;
                double test = 0.0;
                double temp;

                int k;
                // This is the largest relative step. Dividing by max(|x|, 1) makes the test
                // absolute near zero. With dx = 1e-3, x = 0.5 gives 1e-3 and x = 200 gives 5e-6.
                for( k = 0; k < x.Length; k++ )
                {
                    temp = Math.Abs( p[k] ) / Math.Max( Math.Abs( x[k] ), 1.0 );
                    if( temp > test )
                    {
                        test = temp;
                    }
                }
                error_ = test;
                if( test < EPS )
                {
                    break;
                }
                else
                {
                    xold = (DoubleVector)g.Clone();
                }
                for( int i = 0; i < x.Length; i++ )
                {
                    g[i] = df[i].Evaluate( x );
                }
                test = 0.0;
                // The gradient test is scaled by max(f, 1), so for |f| below 1 it is effectively
                // absolute.
                double den = Math.Max( fret, 1.0 );
                for( int i = 0; i < x.Length; i++ )
                {
                    double temp2 = Math.Abs( g[i] ) * Math.Max( Math.Abs( x[i] ), 1.0 ) / den;
                    if( temp2 > test )
                    {
                        test = temp2;
                    }
                }
                error_ = test;
                if( test < tolerance_ )
                {
                    break;
                }
                else
                {
                    xold = g - xold;
                    for( int i = 0; i < dg.Length; i++ )
                    {
                        dg[i] = 0.0;
                        for( int j = 0; j < xold.Length; j++ )
                        {
                            dg[i] += hessian_[i, j] * xold[j];
                        }
                    }
                    sum = NMathFunctions.Sum( p * p );
                    double fac2 = NMathFunctions.Sum( xold * xold );
                    double fae = NMathFunctions.Sum( xold * p );
                    double sumdg = NMathFunctions.Sum( xold * dg );
                    // The matrix is updated only when the curvature term is large enough relative
                    // to the step and gradient-change norms; otherwise it is left unchanged for
                    // this iteration.
                    if( sumdg * sumdg > Double.Epsilon * fac2 * sum )
                    {
                        double sumxi = 1.0 / sumdg;
                        sumdg = 1.0 / fae;
                        fae = 1.0 / sumxi;
                        xold = sumdg * p - sumxi * dg;
                        for( int i = 0; i < p.Length; i++ )
                        {
                            for( int j = 0; j < p.Length; j++ )
                            {
                                hessian_[i, j] = hessian_[i, j]
                                    + ( sumdg * p[i] * p[j]
                                    - sumxi * dg[i] * dg[j]
                                    + fae * xold[i] * xold[j]);
                            }
                        }
                    }
                }
                // The next search direction is -hessian_ * g, using the freshly evaluated
                // gradient.
                for( int i = 0; i < p.Length; i++ )
                {
                    p[i] = 0.0;
                    for( int j = 0; j < xi.Length; j++ )
                    {
                        p[i] = p[i] - hessian_[i, j] * g[j];
                    }
                }
            }
            // Also returned when max_ is reached without convergence; check error_ and iter_ to
            // tell the two cases apart.
            return x;
        }
    }
}
