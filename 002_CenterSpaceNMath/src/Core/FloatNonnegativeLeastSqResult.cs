/*
 * Holds the outcome of a single precision nonnegative least-squares solve. Callers can read its
 * properties, but only library code can set them. A new instance starts as Uninitialized, unlike
 * the double precision result, which starts as UnexpectedError. Clone copies each vector, so a
 * clone does not share vector storage with the source.
 */
using System;
using CenterSpace.NMath.Core;
namespace CenterSpace.NMath.Core
{
    [Serializable]
    public class FloatNonnegativeLeastSqResult : System.ICloneable
    {
        /// <summary>
        /// Iterations and MaxIterations keep their default of 0.
        /// </summary>
        public FloatNonnegativeLeastSqResult()
        {

            Tolerance = 0;
            AlgorithmTermination = NonnegLeastSqTermination.Uninitialized;
            RankDeficiencyDetected = false;
            Solution = new FloatVector();
            Residuals = new FloatVector();
            Yhat = new FloatVector();
            ResidualSumOfSquares = 0;
        }
        public float Tolerance { get; internal set; }
        public NonnegLeastSqTermination AlgorithmTermination { get; internal set; }
        public bool RankDeficiencyDetected { get; internal set; }
        public FloatVector Solution { get; internal set; }
        public FloatVector Yhat { get; internal set; }
        public FloatVector Residuals { get; internal set; }
        public float ResidualSumOfSquares { get; internal set; }
        public int Iterations { get; internal set; }
        public int MaxIterations { get; internal set; }
        public object Clone()
        {
            // The three vectors are cloned, not shared, while the scalars are copied.
            return new FloatNonnegativeLeastSqResult
            {
                Tolerance = Tolerance,
                AlgorithmTermination = AlgorithmTermination,
                RankDeficiencyDetected = RankDeficiencyDetected,
                Solution = (FloatVector)Solution.Clone(),
                Yhat = (FloatVector)Yhat.Clone(),
                Residuals = (FloatVector)Residuals.Clone(),
                ResidualSumOfSquares = ResidualSumOfSquares,
                MaxIterations = MaxIterations,
                Iterations = Iterations,
            };
        }

    }
}
