/*
 * Holds the options for an interior-point QP solve; InteriorPointQPSolver converts them into
 * Solver Foundation parameters on each solve. The constructor sets every option, so a new object
 * can be used without further setup, and ToString lists the options one per line for display.
 */
using System;
using System.Text;

namespace CenterSpace.NMath.Analysis
{
    public class InteriorPointQPSolverParams
    {
        /// <summary>
        /// KKT form option enumeration.
        /// </summary>
        /// <remarks>
        /// <para>
        /// KKT form option enumeration.
        /// Options include 'Normal', 'Augmented', 'Blended'.
        /// </para>
        /// </remarks>
        public enum KktFormOption
        {
            /// <summary>
            /// Normal KKT form
            /// </summary>
            Normal = 0,

            /// <summary>
            /// Augmented KKT form
            /// </summary>
            Augmented = 1,

            /// <summary>
            /// Blended KKT form
            /// </summary>
            Blended = 2
        }

        /// <summary>
        /// Initializes a new instance of the InteriorPointQPSolverParams class.
        /// </summary>
        public InteriorPointQPSolverParams()
        {
            KktForm = KktFormOption.Blended;
            SymbolicOrdering = SymbolicOrderingOption.Automatic;
            MaxDenseColumnRatio = 0.8;
            PresolveLevel = PresolveLevelOption.Automatic;
            // CreateSolverParams passes this value straight into MaxIterationCount without
            // checking it.
            MaxIterations = -1; // -1 means automatic.
            Tolerance = 1e-8;
        }

        KktFormOption kktForm;
        /// <summary>
        /// The value must be one of the three named options; CreateSolverParams throws
        /// ArgumentException for any other integer cast to this type.
        /// </summary>
        public KktFormOption KktForm
        {
            get { return this.kktForm; }
            set { this.kktForm = value; }
        }

        /// <summary>
        /// Changing these numbers has no effect on the solver. CreateSolverParams switches on the
        /// names and writes its own codes: ApproximateMinDegree becomes 1, MinimumFill 0 and
        /// Automatic -1.
        /// </summary>
        public enum SymbolicOrderingOption
        {
            ApproximateMinDegree = 0,
            MinimumFill = 1,
            Automatic = 2
        }

        SymbolicOrderingOption symbolicOrdering;
        public SymbolicOrderingOption SymbolicOrdering
        {
            get { return this.symbolicOrdering; }
            set { this.symbolicOrdering = value; }
        }


        double maxDenseColumnRatio;
        /// <summary>
        /// Passed unchanged to the solver's MaxDenseColumnRatio; no range check is made here.
        /// </summary>
        public double MaxDenseColumnRatio
        {
            get { return this.maxDenseColumnRatio; }
            set { this.maxDenseColumnRatio = value; }
        }


        /// <summary>
        /// As with ordering, the solver receives the codes chosen in CreateSolverParams: Automatic
        /// becomes -1, Full 1 and None 0, whatever the enum numbers are.
        /// </summary>
        public enum PresolveLevelOption
        {
            Full = 0,
            None = 1,
            Automatic = 2
        }

        PresolveLevelOption presolveLevel;
        public PresolveLevelOption PresolveLevel
        {
            get { return this.presolveLevel; }
            set { this.presolveLevel = value; }
        }

        int maxIterations;
        public int MaxIterations
        {
            get { return this.maxIterations; }
            set { this.maxIterations = value; }
        }

        double tolerance;
        /// <summary>
        /// Becomes the solver's SolveTolerance.
        /// </summary>
        public double Tolerance
        {
            get { return this.tolerance; }
            set { this.tolerance = value; }
        }

        /// <summary>
        /// Returns a string that represents the current algorithm parameters object.
        /// </summary>
        /// <returns>A string representing the current <see cref="InteriorPointQPSolverParams"/> object.</returns>
        public override string ToString()
        {
            StringBuilder strBldr = new StringBuilder();

            strBldr.Append("Kkt Form: " + KktForm.ToString());
            strBldr.Append(Environment.NewLine);

            strBldr.Append("Dense Column Ratio: " + MaxDenseColumnRatio.ToString());
            strBldr.Append(Environment.NewLine);

            // Any value of zero or below prints as Automatic, not just the -1 default.
            string strMaxIters = MaxIterations > 0 ? MaxIterations.ToString() : "Automatic";
            strBldr.Append("Max Iterations: " + strMaxIters);
            strBldr.Append(Environment.NewLine);

            strBldr.Append("Presolve Level: " + PresolveLevel.ToString());
            strBldr.Append(Environment.NewLine);

            strBldr.Append("Symbolic Ordering: " + SymbolicOrdering.ToString() + Environment.NewLine);

            strBldr.Append("Tolerance: " + Tolerance.ToString());
            return strBldr.ToString();
        }
    }
}
