using System;

namespace CenterSpace.NMath.Analysis
{
    /// <summary>
    /// The base class for simplex solver parameters. Contains parameters
    /// relevant to all simplex LP solver types.
    /// </summary>
    /// <remarks>
    /// <para>The <see cref="PrimalSimplexSolverParams"/> and <see cref="DualSimplexSolverParams"/> 
    /// add the ability to specify the pivot rule that the solver should use.</para> 
    /// </remarks>
    public class SimplexSolverParamsBase
    {
        /// <summary>
        /// Creates a default instance of <see cref="SimplexSolverParamsBase"/>.
        /// </summary>
        public SimplexSolverParamsBase()
        {
            // MaxPivotCount defaults to int.MaxValue here, as in the derived constructors.
            MaxPivotCount = Int32.MaxValue;
            Minimize = false;
        }

        /// <summary>
        /// Gets or sets the maximum number of pivots after
        /// which the the algorithm should stop.
        /// </summary>
        /// <remarks>
        /// <para>The default value for this parameter is <c>int.MaxValue</c></para>
        /// </remarks>
        public int MaxPivotCount
        {
            get { return maxPivotCount_; }
            set { maxPivotCount_ = value; }
        }

        /// <summary>
        /// Gets or sets the minimize flag.
        /// </summary>
        /// <value>
        /// <c>true</c> if we should minimize, and <c>false</c> if we should maximize.
        /// </value>
        /// <remarks>
        /// <para> The default value is <c>false</c>.</para>
        /// </remarks>
        public bool Minimize
        {
            get { return minimize_; }
            set { minimize_ = value; }
        }

        private int maxPivotCount_;
        private bool minimize_;
    }

    /// <summary>
    /// A class containing parameters for the <see cref="PrimalSimplexSolver"/>.
    /// </summary>
    /// <remarks>
    /// <para>The parameters for the <see cref="PrimalSimplexSolver"/> include the 
    /// pivot rule, the ability to define a maximal number of pivots, and the
    /// minimize flag.</para>
    /// </remarks>
    public class PrimalSimplexSolverParams : SimplexSolverParamsBase
    {
        /// <summary>
        /// Creates a default instance of <see cref="PrimalSimplexSolverParams"/>.
        /// </summary>
        public PrimalSimplexSolverParams()
        {
            // Delegated to by the other constructors through this(), so these defaults apply
            // before any explicit argument is set.
            Costing = PrimalSimplexCosting.SteepestEdge;
            MaxPivotCount = Int32.MaxValue;
            Minimize = false;
        }

        /// <summary>
        /// Constructs an instance of <see cref="PrimalSimplexSolverParams"/>
        /// using an explicitly given costing method.
        /// </summary>
        /// <param name="costing">The primal simplex costing method.</param>
        public PrimalSimplexSolverParams(PrimalSimplexCosting costing) : this()
        {
            // Runs after the default constructor, so MaxPivotCount stays int.MaxValue.
            Costing = costing;
        }

        /// <summary>
        /// Constructs an instance of <see cref="PrimalSimplexSolverParams"/>
        /// using an explicitly given maximum number of pivots.
        /// </summary>
        /// <param name="maxPivotCount">The maximum number of pivots.</param>
        public PrimalSimplexSolverParams( int maxPivotCount ) : this()
        {
            // Runs after the default constructor, so costing stays SteepestEdge.
            MaxPivotCount = maxPivotCount;
        }

        /// <summary>
        /// Constructs an instance of the <see cref="PrimalSimplexSolverParams"/>
        /// using explicitly given maximum number of pivots and costing method.
        /// </summary>
        /// <param name="maxPivotCount">The maximum number of pivots.</param>
        /// <param name="costing">The primal simplex costing method.</param>
        public PrimalSimplexSolverParams( int maxPivotCount, PrimalSimplexCosting costing ) : this()
        {
            MaxPivotCount = maxPivotCount;
            Costing = costing;
        }

        /// <summary>
        /// Gets or sets the primal simplex costing method.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The default costing method for the <see cref="PrimalSimplexSolverParams"/> is
        /// <see cref="PrimalSimplexCosting.SteepestEdge"/>.
        /// </para>
        /// </remarks>
        public PrimalSimplexCosting Costing
        {
            get { return costing_; }
            set { costing_ = value; }
        }

        private PrimalSimplexCosting costing_;
    }

    /// <summary>
    /// A class containing parameters for the <see cref="DualSimplexSolver"/>.
    /// </summary>
    /// <remarks>
    /// <para>The parameters for the <see cref="DualSimplexSolver"/> include the pivot rule,
    /// the ability to define a maximal number of pivots, and the minimize flag.</para>
    /// </remarks>
    public class DualSimplexSolverParams : SimplexSolverParamsBase
    {
        /// <summary>
        /// Construct an instance of <see cref="DualSimplexSolverParams"/>.
        /// </summary>
        public DualSimplexSolverParams()
        {
            // Unlike the primal type these constructors do not chain, so each one sets all three
            // values itself.
            Costing = DualSimplexCosting.SteepestEdge;
            MaxPivotCount = Int32.MaxValue;
            Minimize = false;
        }

        /// <summary>
        /// Construct an instance of <see cref="DualSimplexSolverParams"/>
        /// using an explicitly given costing method.
        /// </summary>
        /// <param name="costing">The dual simplex costing method.</param>
        public DualSimplexSolverParams( DualSimplexCosting costing )
        {
            // Each constructor must assign every field; a field added later would otherwise keep
            // its type default.
            Costing = costing;
            MaxPivotCount = Int32.MaxValue;
            Minimize = false;
        }

        /// <summary>
        /// Construct an instance of <see cref="DualSimplexSolverParams"/>
        /// using an explicitly given maximum number of pivots.
        /// </summary>
        /// <param name="maxPivotCount">The maximum number of pivots.</param>
        public DualSimplexSolverParams( int maxPivotCount )
        {
            // No range check: zero or negative values are accepted as given.
            MaxPivotCount = maxPivotCount;
            Costing = DualSimplexCosting.SteepestEdge;
            Minimize = false;
        }

        /// <summary>
        /// Construct an instance of <see cref="DualSimplexSolverParams"/>
        /// using explicitly given maximum number of pivots and costing method.
        /// </summary>
        /// <param name="maxPivotCount">The maximum number of pivots.</param>
        /// <param name="costing">The dual simplex costing method.</param>
        public DualSimplexSolverParams( int maxPivotCount, DualSimplexCosting costing )
        {
            MaxPivotCount = maxPivotCount;
            Costing = costing;
            Minimize = false;
        }

        /// <summary>
        /// Gets or sets the dual simplex costing method.
        /// </summary>
        /// <remarks>
        /// <para>The default costing method for the <see cref="DualSimplexSolverParams"/> is
        /// <see cref="DualSimplexCosting.SteepestEdge"/>.</para>
        /// </remarks>
        public DualSimplexCosting Costing
        {
            get { return costing_; }
            set { costing_ = value; }
        }

        private DualSimplexCosting costing_;
    }
}
