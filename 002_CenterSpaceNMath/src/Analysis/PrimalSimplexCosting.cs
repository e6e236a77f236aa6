using System;

namespace CenterSpace.NMath.Analysis
{
    /// <summary>
    /// Pricing strategies for the primal simplex method.
    /// </summary>
    public enum PrimalSimplexCosting
    {
        /// <summary>
        /// Steepest edge pricing.
        /// </summary>
        SteepestEdge = 0,

        /// <summary>
        /// Best reduced cost pricing.
        /// </summary>
        BestReducedCost = 1,

        /// <summary>
        /// Partial pricing.
        /// </summary>
        Partial = 2
    }
}
