/*
 * Holds the outcome of a double precision nonnegative least-squares solve. Its setters are
 * internal, so it is filled inside the library and read by callers. A new instance reports
 * UnexpectedError with empty vectors until a solver overwrites these values. Clone copies each
 * vector, so a clone does not share vector storage with the source.
 */
using System;
using CenterSpace.NMath.Core;
namespace CenterSpace.NMath.Core
{
    [Serializable]
    public class DoubleNonnegativeLeastSqResult : System.ICloneable
    {
        /// <summary>
        /// Iterations and MaxIterations are not set here and stay at 0.
        /// </summary>
        public DoubleNonnegativeLeastSqResult()
        {

            Tolerance = 0;
            AlgorithmTermination = NonnegLeastSqTermination.UnexpectedError;
            RankDeficiencyDetected = false;
            Solution = new DoubleVector();
            Residuals = new DoubleVector();
            Yhat = new DoubleVector();
            ResidualSumOfSquares = 0;
        }
        public double Tolerance { get; internal set; }
        public NonnegLeastSqTermination AlgorithmTermination { get; internal set; }
        public bool RankDeficiencyDetected { get; internal set; }
        public DoubleVector Solution { get; internal set; }
        public DoubleVector Yhat { get; internal set; }
        public DoubleVector Residuals { get; internal set; }
        public double ResidualSumOfSquares { get; internal set; }
        public int Iterations { get; internal set; }
        public int MaxIterations { get; internal set; }
        public object Clone()
        {
            // Each vector is cloned while the scalars are copied, so changing a clone's vectors
            // leaves the source unchanged.
            return new DoubleNonnegativeLeastSqResult
            {
                Tolerance = Tolerance,
                AlgorithmTermination = AlgorithmTermination,
                RankDeficiencyDetected = RankDeficiencyDetected,
                Solution = (DoubleVector)Solution.Clone(),
                Yhat = (DoubleVector)Yhat.Clone(),
                Residuals = (DoubleVector)Residuals.Clone(),
                ResidualSumOfSquares = ResidualSumOfSquares,
                MaxIterations = MaxIterations,
                Iterations = Iterations,
            };
        }

    }
}
