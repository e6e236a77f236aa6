/*
 * Keeps a running damped BFGS approximation of the Hessian of the Lagrangian across successive
 * calls. The first call adopts the supplied Hessian as the starting matrix. Each later call forms
 * the step s (change in x) and y (change in the Lagrangian gradient), damps y toward B s when the
 * curvature is weak, and applies a rank-two update. B_, prevX_ and prevLagrangianGrad_ carry state
 * between calls, and Initialize restarts the sequence.
 */
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Analysis;

namespace CenterSpace.NMath.Analysis
{
    public class DampedBFGSHessianUpdater :
        SequentialQuadraticProgrammingSolver.ILagrangianHessianUpdater
    {
        DoubleMatrix B_;
        DoubleVector prevX_;
        DoubleVector prevLagrangianGrad_;
        DoubleVector s_;
        DoubleVector y_;

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public DampedBFGSHessianUpdater()
        {
        }


        /// <summary>
        /// Computes the damped BFGS approximation of the Hessian of the Lagrangian function.
        /// </summary>
        public DoubleMatrix LagrangianHessian(DoubleVector x, DoubleVector lambda, LagrangianFunction L,
            DoubleMatrix lagrangianHessian)
        {
            DoubleVector currentLambda = lambda;
            DoubleVector currentX = x;
            DoubleVector currentGrad = L.GradientWithRespectToX(currentLambda, currentX);

            if (B_ == null)
            {
                // B_ refers to the caller's matrix rather than a copy, and later calls replace B_
                // with a newly computed matrix.
                B_ = lagrangianHessian;

                int N = x.Length;
                s_ = new DoubleVector(N);
                y_ = new DoubleVector(N);
            }
            else
            {
                // Compute s_ and y_.

                DoubleVector.Subtract(currentX, prevX_, s_);
                // s_ and y_ are buffers allocated on the first call and overwritten in place on
                // each update.
                DoubleVector.Subtract(currentGrad, prevLagrangianGrad_, y_);


                double sArty = NMathFunctions.Dot(s_, y_);
                double sArtBs = NMathFunctions.Dot(s_, NMathFunctions.Product(B_, s_));

                double teta;

                // When s^T y falls below 0.2 s^T B s, y is blended with B s so that s^T r equals
                // 0.2 s^T B s. For example, s^T B s = 10 and s^T y = 1 give theta = 8/(10-1) ≈
                // 0.889, so s^T r = 0.889·1 + 0.111·10 = 2.
                if (sArty >= 0.2 * sArtBs)
                {
                    teta = 1;
                }
                else
                {
                    teta = (0.8 * sArtBs) / (sArtBs - sArty);
                }

                DoubleVector r = (teta * y_) + ((1.0 - teta) * NMathFunctions.Product(B_, s_));



                DoubleMatrix ssT = NMathFunctions.OuterProduct(s_, s_);

                // This is the BFGS formula B - B s s^T B / (s^T B s) + r r^T / (s^T r). Here r
                // stands in for y, so the denominator stays positive.
                DoubleMatrix newB = B_ - NMathFunctions.Product(B_, NMathFunctions.Product(ssT, B_))/sArtBs +
                                    NMathFunctions.OuterProduct(r, r)/NMathFunctions.Dot(s_, r);
                B_ = newB;

            }

            prevLagrangianGrad_ = currentGrad;
            // x is cloned so that the stored previous point does not depend on the caller's
            // vector.
            prevX_ = (DoubleVector) currentX.Clone();

            return B_;
        }

        /// <summary>
        /// Computes the Hessian of the Lagrangian function.
        /// </summary>
        /// <returns>The Hessian matrix.</returns>
        public DoubleMatrix LagrangianHessian(SequentialQuadraticProgrammingSolver.Iteration currentIteration)
        {
            return LagrangianHessian(currentIteration.CurrentSolution, currentIteration.LagrangianMultiplier,
                currentIteration.Lagrangian, currentIteration.LagrangianHession);
        }

        /// <summary>
        /// Resets the update iterator to its initial state.
        /// </summary>
        public void Initialize()
        {
            // With B_ null, the next call takes the first-call branch, which adopts a fresh
            // starting Hessian and reallocates s_ and y_.
            B_ = null;
            s_ = null;
            y_ = null;
        }
    }
}
