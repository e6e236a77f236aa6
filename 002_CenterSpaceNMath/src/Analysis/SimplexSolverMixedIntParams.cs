using System;
using System.Text;

namespace CenterSpace.NMath.Analysis
{
    /// <summary>
    /// Contains parameters to be used by
    /// <see cref="RevisedSimplexSolver"/>
    /// when solving mixed-integer linear programs.
    /// </summary>
    [Serializable]
    public class SimplexSolverMixedIntParams : ICloneable
    {

        #region Enums

        /// <summary>
        /// Enumerates the branching strategies available to the <see cref="RevisedSimplexSolver"/> when
        /// solving mixed-integer linear problems.
        /// </summary>
        public enum BranchingStrategies
        {
            /// <summary>
            /// Used the built-in search strategy.
            /// </summary>
            Automatic,
            /// <summary>
            /// Uses pseudo-cost method to select value with smallest pseudo-cost for branching.
            /// </summary>
            SmallestPseudoCost,
            /// <summary>
            /// Uses pseudo-cost method to select values with largest pseudo-cost for branching.
            /// </summary>
            LargestPseudoCost,
            /// <summary>
            /// Uses the value with the least fractional remainder for branching.
            /// </summary>
            LeastFractional,
            /// <summary>
            /// Uses the value with the most fractional remainder for branching.
            /// </summary>
            MostFractional,
            /// <summary>
            /// Creates a direction vector based on an initial 
            /// solution and its integrality and uses this 
            /// vector to choose a value for branching.
            /// </summary>
            VectorLength,
            /// <summary>
            /// Uses strong branching to compute an estimate of integrality 
            /// for a limited set of values, and then uses the best
            /// from this set.
            /// </summary>
            StrongCost
        }

        /// <summary>
        /// Enumerates the search strategies available to the <see cref="RevisedSimplexSolver"/>
        /// </summary>
        public enum SearchStrategies
        {
            /// <summary>
            /// Uses a best-bound search strategy.
            /// </summary>
            BestBound,
            /// <summary>
            /// Uses a best-estimate strategy to rank open nodes.
            /// </summary>
            BestEstimate,
            /// <summary>
            /// Visits a solution that will satisfy the bounds of the next 
            /// integer variable encountered in the search.
            /// </summary>
            DepthFirst,
        }

        #endregion Enums

        #region Properties

        /// <summary>
        /// Gets or sets the branching strategy that is used by the 
        /// <see cref="RevisedSimplexSolver"/> after reaching a feasible solution.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Before the <see cref="RevisedSimplexSolver"/> finds the first feasible solution, it
        /// can use a different branching strategy (PreFeasiblityBranchingStrategy) 
        /// from that used once a feasible solution is found (PostFeasibilityBranchingStrategy). 
        /// </para>
        /// <para>
        /// The default setting for this property is
        /// <see cref="CenterSpace.NMath.Analysis.SimplexSolverMixedIntParams.BranchingStrategies.Automatic"/>.
        /// </para>
        /// </remarks>
        public BranchingStrategies PostFeasibilityBranchingStrategy { get; set; }

        /// <summary>
        /// Gets or sets the branching strategy that is used by the 
        /// <see cref="RevisedSimplexSolver"/> before reaching a feasible solution.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Before the <see cref="RevisedSimplexSolver"/> finds the first feasible solution, it
        /// can use a different branching strategy (PreFeasiblityBranchingStrategy) 
        /// from that used once a feasible solution is found (PostFeasibilityBranchingStrategy). 
        /// </para>
        /// <para>
        /// The default setting for this property is
        /// <see cref="CenterSpace.NMath.Analysis.SimplexSolverMixedIntParams.BranchingStrategies.Automatic"/>.
        /// </para>
        /// </remarks>
        public BranchingStrategies PreFeasibilityBranchingStrategy { get; set; }

        /// <summary>
        /// Gets or sets the gap tolerance parameter that
        /// <see cref="RevisedSimplexSolver"/> uses when solving mixed-integer linear programs.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The <see cref="RevisedSimplexSolver"/> returns either when the LP solution is optimal, 
        /// the LP solution is infeasible, or when the difference between the 
        /// lower- and upper-bounds on the mixed integer solution is within 
        /// the given tolerance.
        /// </para>
        /// <para>
        /// The default setting for this parameter is 1.0e-5.
        /// </para>
        /// </remarks>
        public double GapTolerance { get; set; }

        /// <summary>
        /// Gets or sets the setting
        /// that determines whether cuts are generated by the <see cref="RevisedSimplexSolver"/>
        /// </summary>
        /// <remarks>
        /// <para>
        /// After solving the current relaxation, the <see cref="RevisedSimplexSolver"/> tries
        /// to generate one more more cuts, if there are suitable ones and cutting
        /// is activated.
        /// </para>
        /// <para>
        /// The default setting for this parameter is <c>false</c>.
        /// </para>
        /// </remarks>
        public bool GenerateCuts { get; set; }

        /// <summary>
        /// Gets or sets the setting
        /// that determines the limit on the maximum number of rounds of Gomory cuts
        /// that are generated by the <see cref="RevisedSimplexSolver"/>.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The default setting for this parameter is 200.
        /// </para>
        /// </remarks>
        public int GomoryCutRoundLimit { get; set; }

        /// <summary>
        /// Gets or sets the setting
        /// that determines whether presolve is run on each node in the tree.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The default setting for this parameter is false.
        /// </para>
        /// </remarks>
        public bool NodePresolve { get; set; }

        /// <summary>
        /// Gets or sets the setting that 
        /// determines whether pre- and post-solution
        /// processing is applied to the top-level model.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The default value for this parameter is <c>true</c>.
        /// </para>
        /// </remarks>
        public bool Presolve { get; set; }

        /// <summary>
        /// Gets or sets the search strategy that 
        /// <see cref="RevisedSimplexSolver"/>
        /// uses when traversing the branch-and-bound tree.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The <see cref="RevisedSimplexSolver"/> continually solves a variety of LP subproblems
        /// that comprise the original LP problem. The search strategy property determines
        /// how the algorithm should rank the open LP subproblems, and determine which one
        /// to solve first.
        /// </para>
        /// <para>
        /// The default setting for this property is
        /// <see cref="CenterSpace.NMath.Analysis.SimplexSolverMixedIntParams.SearchStrategies.BestBound"/>.
        /// </para>
        /// </remarks>
        public SimplexSolverMixedIntParams.SearchStrategies SearchStrategy { get; set; }

        #endregion Properties

        #region Construction

        /// <summary>
        /// Constructs a default instance of a <see cref="SimplexSolverMixedIntParams"/>.
        /// </summary>
        public SimplexSolverMixedIntParams()
        {
            // Defaults mirror those documented on each property.
            PostFeasibilityBranchingStrategy = BranchingStrategies.Automatic;
            PreFeasibilityBranchingStrategy = BranchingStrategies.Automatic;
            GapTolerance = 1.0e-5;
            GenerateCuts = false;
            GomoryCutRoundLimit = 200;
            NodePresolve = false;
            Presolve = true;
            SearchStrategy = SearchStrategies.BestBound;
        }

        #endregion Construction

        #region ICloneable Members

        /// <summary>
        /// Creates a deep copy of this instance.
        /// </summary>
        /// <returns>A deep copy of a <see cref="SimplexSolverMixedIntParams"/></returns>
        public object Clone()
        {
            // All members are value types, so copying each one gives an independent copy.
            return new SimplexSolverMixedIntParams
            {
                PreFeasibilityBranchingStrategy = PreFeasibilityBranchingStrategy,
                PostFeasibilityBranchingStrategy = PostFeasibilityBranchingStrategy,
                GapTolerance = GapTolerance,
                GenerateCuts = GenerateCuts,
                GomoryCutRoundLimit = GomoryCutRoundLimit,
                NodePresolve = NodePresolve,
                Presolve = Presolve,
                SearchStrategy = SearchStrategy,
            };
        }

        #endregion

        #region Object overrides

        /// <summary>
        /// Converts the value of this instance to its equivalent <see cref="System.String"/> representation.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents the current <see cref="System.Object"/>.</returns>
        public override string ToString()
        {
            // One setting per line, separated by Environment.NewLine, with no trailing newline.
            StringBuilder sb = new StringBuilder();

            sb.Append( "Pre-feasibility branching strategy: " + PreFeasibilityBranchingStrategy.ToString() );
            sb.Append( Environment.NewLine );
            sb.Append( "Post-feasibility branching strategy: " + PostFeasibilityBranchingStrategy.ToString() );
            sb.Append( Environment.NewLine );
            sb.Append( "Gap tolerance: " + GapTolerance.ToString() );
            sb.Append( Environment.NewLine );
            sb.Append( "Generate cuts: " + GenerateCuts.ToString() );
            sb.Append( Environment.NewLine );
            sb.Append( "Number of Gomory cut rounds: " + GomoryCutRoundLimit.ToString() );
            sb.Append( Environment.NewLine );
            sb.Append( "Node presolve: " + NodePresolve.ToString() );
            sb.Append( Environment.NewLine );
            sb.Append( "Presolve: " + Presolve.ToString() );
            sb.Append( Environment.NewLine );
            sb.Append( "Search strategy: " + SearchStrategy.ToString() );

            return sb.ToString();
        }

        #endregion Object overrides
    }
}
