using System;

namespace CenterSpace.NMath.Analysis
{
    /// <summary>
    /// Pricing strategies for the dual simplex method.
    /// </summary>
    public enum DualSimplexCosting
    {
        /// <summary>
        /// Steepest edge pricing.
        /// </summary>
        SteepestEdge = 0,

        /// <summary>
        /// Best reduced cost pricing.
        /// </summary>
        BestReducedCost = 1
    }
}
