using System;
using System.Collections.Generic;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
    /// <summary>
    /// Defines a nonlinear programming (NLP) problem to be solved by
    /// a <see cref="ISolveNonlinearProgrammingProblem" />.  Nonlinear programming attempts
    /// to find the minimum of a nonlinear constrained multivariate objective function.
    /// </summary>
    /// 
    /// <remarks>
    /// <para>
    /// A typical nonlinear programming problem:
    /// </para>
    /// <blockquote>
    /// &nbsp;&nbsp;&nbsp;&nbsp;<b>Minimize</b>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;f(x)<br />
    /// &nbsp;&nbsp;&nbsp;&nbsp;<b>subject to</b>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;g(x) &gt;= g<sub>0</sub>, h(x) = h<sub>0</sub>, l &lt;= x &lt;= u.
    /// </blockquote>
    /// <para>
    /// where x, l, and u are vectors, and x is the 
    /// optimization variable; f, g, and h are smooth functions of x; and 
    /// g<sub>0</sub> and h<sub>0</sub> are vectors representing lower bounds and
    /// equality requirements.
    /// </para>
    /// <para>
    /// Use the various <c>Add...Constraint</c> methods to build up 
    /// the constraint function g(x).
    /// </para>
    /// <para>
    /// <b>WARNING</b>: Be careful not to modify the objective function or 
    /// the constraint functions after solving the system.  The <see cref="ISolveOptimizationProblem" />
    /// object maintains pointers to these objects as part of its internal
    /// state.  The results it returns may not be valid after they've
    /// been modified.
    /// </para>
    /// </remarks>
    public class NonlinearProgrammingProblem : BoundedVariableProblem
    {
        #region Properties

        /// <summary>
        /// Gets or sets the objective function.
        /// </summary>
        public DoubleFunctional ObjectiveFunction
        {
            get { return m_ObjectiveFunction; }
            set { m_ObjectiveFunction = value; }
        }

        /// <summary>
        /// Gets or sets the constraints.
        /// </summary>
        public IList<Constraint> Constraints
        {
            // Polymorphism is wanted here, so the analyzer warning about virtual calls from
            // constructors is suppressed: the constructors assign through this property.
            [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Usage", "CA2214", Justification="Polymorphism is desired" )]
            get { return m_Constraints; }
            [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Usage", "CA2214", Justification="Polymorphism is desired" )]
            internal set { m_Constraints = value; }
        }

        #endregion Properties

        #region Construction

        /// <summary>
        /// Creates a new empty <see cref="NonlinearProgrammingProblem"/> instance.
        /// </summary>
        /// <seealso cref="IsEmpty" />
        public NonlinearProgrammingProblem()
        {
            // Every constructor chains back here, so Constraints is never null after construction,
            // even if no constraints are ever added.
            Constraints = new List<Constraint>();
        }

        /// <summary>
        /// Creates a new <see cref="NonlinearProgrammingProblem"/> instance with 
        /// the specified objective function.
        /// </summary>
        public NonlinearProgrammingProblem( DoubleFunctional objective )
            : this()
        {
            ObjectiveFunction = objective;
        }

        /// <summary>
        /// Creates a new <see cref="NonlinearProgrammingProblem"/> instance with 
        /// the specified objective function and constraints.
        /// </summary>
        public NonlinearProgrammingProblem( DoubleFunctional objective, IEnumerable<Constraint> constraints )
            : this( objective )
        {
            // The constraints are copied into a new list, so later changes to the caller's
            // sequence do not reach this problem. The list from the chained constructor is
            // discarded.
            Constraints = new List<Constraint>( constraints );
        }

        /// <summary>
        /// Creates a new <see cref="NonlinearProgrammingProblem"/> instance with 
        /// the specified objective function.
        /// </summary>
        public NonlinearProgrammingProblem( int xDimension, Func<DoubleVector,double> objective )
            : this( new DoubleFunctionalDelegate(xDimension, objective) )
        {
        }

        /// <summary>
        /// Creates a new <see cref="NonlinearProgrammingProblem"/> instance with 
        /// the specified objective function and constraints.
        /// </summary>
        public NonlinearProgrammingProblem( int xDimension, Func<DoubleVector,double> objective, IEnumerable<Constraint> constraints )
            : this( xDimension, objective )
        {
            Constraints = new List<Constraint>( constraints );
        }

        #endregion Construction
        #region Public Methods

        /// <summary>
        /// Determines if the specified point <paramref name="x"/> is feasible
        /// or satisfies the constraints.
        /// </summary>
        public bool IsFeasiblePoint( DoubleVector x )
        {
            // Constraints are checked before the variable bounds, and the first failure returns
            // false. An empty constraint list with no bounds makes every point feasible.
            foreach ( Constraint constraint in Constraints )
                if ( !constraint.IsSatisfied( x ) )
                    return false;

            foreach ( var item in variableBounds_ )
            {
                // A bound index outside the length of x makes this indexer fail instead of
                // returning false, so x must cover every bounded variable.
                double value = x[item.Key];
                // Both bounds are inclusive, so a value exactly on a bound counts as feasible. An
                // infinite bound never rejects a value.
                if ( value < item.Value.LowerBound || value > item.Value.UpperBound )
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Adds a constraint of any type to the problem.
        /// </summary>
        /// <param name="constraint">A constraint representing a function constrained
        /// to be greater than,  less than, or equal to some constant</param>
        /// <exception cref="ArgumentNullException"><paramref name="constraint"/> is
        /// <see langword="null"/>.</exception>
        public void AddConstraint( Constraint constraint )
        {
            // This overload rejects null. The typed Add...Constraint methods below add their
            // argument without this check.
            if ( constraint == null )
            {
                throw new ArgumentNullException( "constraint" );
            }
            Constraints.Add( constraint );
        }

        /// <summary>
        /// Adds a linear constraint to the problem.
        ///
        /// </summary>
        public void AddLinearConstraint( LinearConstraint constraint )
        {
            // NaN marks a right-hand side that was never assigned, so such a constraint is
            // rejected before it reaches the list.
            if ( Double.IsNaN( constraint.RightHandSide ) )
                throw new InvalidArgumentException( "Constraint.RightHandSide not assigned a value." );

            Constraints.Add( constraint );
        }

        /// <summary>
        /// Adds a nonlinear constraint to the problem.
        /// </summary>
        public void AddNonlinearConstraint( NonlinearConstraint constraint )
        {
            AddConstraint( constraint );
        }

        /// <summary>
        /// Adds a lower bound constraint on the value of the specified function so that
        /// <c>constraintFunction(x) &gt;= lowerBound</c>.
        /// </summary>
        public void AddLowerBoundConstraint( DoubleFunctional constraintFunction, double lowerBound )
        {
            // Infinite or NaN bounds are refused, because the shift below would make the function
            // infinite or NaN.
            if ( Double.IsInfinity( lowerBound ) || Double.IsNaN( lowerBound ) )
            {
                throw new InvalidArgumentException( String.Format( "lowerBound={0}.  Use a specific " +
                    "'constraint type' method for equality or upper bounds.",  lowerBound ) );
            }
            // Everything is stored in the form f(x) >= 0. For example, f(x) >= 3 becomes f(x) - 3
            // >= 0. A zero bound keeps the caller's function object unchanged instead of wrapping
            // it.
            DoubleFunctional function = lowerBound == 0.0 ?
                constraintFunction : constraintFunction - lowerBound;
            Constraints.Add( new NonlinearConstraint( 
                function, ConstraintType.GreaterThanOrEqualTo ) );
        }

        /// <summary>
        /// Adds a lower bound constraint on the value of the specified linear function so that
        /// <c>coefficients*x &gt;= lowerBound</c>.
        /// </summary>
        public void AddLinearLowerBoundConstraint( DoubleVector coefficients, double lowerBound )
        {
            if ( Double.IsInfinity( lowerBound ) || Double.IsNaN( lowerBound ) )
            {
                throw new InvalidArgumentException( String.Format( "lowerBound={0}.  Use a specific " +
                    "'constraint type' method for equality or upper bounds.", lowerBound ) );
            }
            // A linear constraint keeps its right-hand side, so no shift is applied here, unlike
            // the nonlinear form.
            Constraints.Add( new LinearConstraint( 
                coefficients, lowerBound, ConstraintType.GreaterThanOrEqualTo ) );
        }

        /// <summary>
        /// Adds a lower bound constraint on the value of the specified function so that
        /// <c>constraintFunction(x) &gt;= lowerBound</c>.
        /// </summary>
        public void AddLowerBoundConstraint( int xDimension, Func<DoubleVector,double> constraintFunction, double lowerBound )
        {
            DoubleFunctional constraint = new DoubleFunctionalDelegate( xDimension, constraintFunction );
            AddLowerBoundConstraint( constraint, lowerBound );
        }

        /// <summary>
        /// Adds an upper bound constraint on the value of the specified function so that
        /// <c>constraintFunction(x) &lt;= upperBound</c>.
        /// </summary>
        public void AddUpperBoundConstraint( DoubleFunctional constraintFunction, double upperBound )
        {
            if ( Double.IsInfinity( upperBound ) || Double.IsNaN( upperBound ) )
            {
                throw new InvalidArgumentException( String.Format( "upperBound={0}.  Use a specific " +
                    "'constraint type' method for equality or lower bounds.", upperBound ) );
            }
            // An upper bound becomes a lower bound by negation. For example, f(x) <= 5 becomes
            // -f(x) + 5 >= 0, so every inequality shares one direction.
            DoubleFunctional function = upperBound == 0.0 ?
                -constraintFunction : -constraintFunction + upperBound;
            Constraints.Add( new NonlinearConstraint( 
                function, ConstraintType.GreaterThanOrEqualTo ) );
        }

        /// <summary>
        /// Adds an upper bound constraint on the value of the specified function so that
        /// <c>constraintFunction(x) &lt;= upperBound</c>.
        /// </summary>
        public void AddUpperBoundConstraint( int xDimension, Func<DoubleVector,double> constraintFunction, double upperBound )
        {
            DoubleFunctional constraint = new DoubleFunctionalDelegate( xDimension, constraintFunction );
            AddUpperBoundConstraint( constraint, upperBound );
        }

        /// <summary>
        /// Adds an upper bound constraint on the value of the specified linear function so that
        /// <c>coefficients*x &lt;= upperBound</c>.
        /// </summary>
        public void AddLinearUpperBoundConstraint( DoubleVector coefficients, double upperBound )
        {
            if ( Double.IsInfinity( upperBound ) || Double.IsNaN( upperBound ) )
            {
                throw new InvalidArgumentException( String.Format( "upperBound={0}.  Use a specific " +
                    "'constraint type' method for equality or lower bounds.", upperBound ) );
            }
            // Both sides are negated. For example, a·x <= 4 is stored as (-a)·x >= -4.
            Constraints.Add( new LinearConstraint( 
                -coefficients, -upperBound, ConstraintType.GreaterThanOrEqualTo ) );
        }

        /// <summary>
        /// Adds upper and lower bounds on the value of the specified function so that
        /// <c>lowerbound &lt;= constraintFunction(x) &lt;= upperBound</c>.
        /// </summary>
        public void AddConstraint( DoubleFunctional constraintFunction,
                                   double lowerBound, double upperBound )
        {
            // Min and Max let the bounds come in either order. For example, (7, 2) still adds f >=
            // 2 and f <= 7. Two separate constraints are added, so one range counts twice in
            // Constraints.
            AddLowerBoundConstraint( constraintFunction, Math.Min( lowerBound, upperBound ) );
            AddUpperBoundConstraint( constraintFunction, Math.Max( lowerBound, upperBound ) );
        }

        /// <summary>
        /// Adds upper and lower bounds on the value of the specified function so that
        /// <c>lowerbound &lt;= constraintFunction(x) &lt;= upperBound</c>.
        /// </summary>
        public void AddConstraint( int xDimension, Func<DoubleVector,double> constraintFunction, double lowerBound, double upperBound )
        {
            DoubleFunctional constraint = new DoubleFunctionalDelegate( xDimension, constraintFunction );
            AddConstraint( constraint, lowerBound, upperBound );
        }

        /// <summary>
        /// Adds upper and lower bounds on the value of the specified function so that
        /// <c>lowerbound &lt;= constraintFunction(x) &lt;= upperBound</c>.
        /// </summary>
        public void AddLinearConstraint( DoubleVector coefficients,
                                         double lowerBound, double upperBound )
        {
            // As with the nonlinear range, swapped bounds are reordered, and the range is stored
            // as two one-sided linear constraints.
            AddLinearLowerBoundConstraint( coefficients, Math.Min( lowerBound, upperBound ) );
            AddLinearUpperBoundConstraint( coefficients, Math.Max( lowerBound, upperBound ) );
        }

        /// <summary>
        /// Adds an equality constraint on the value of the specified function so that
        /// <c>constraintFunction(x) = rightHandSide</c>.
        /// </summary>
        public void AddEqualityConstraint( DoubleFunctional constraintFunction, double rightHandSide )
        {
            if ( Double.IsInfinity( rightHandSide ) || Double.IsNaN( rightHandSide ) )
            {
                throw new InvalidArgumentException( String.Format( "rightHandSide={0}.  Use a specific " +
                    "'constraint type' method for upper or lower bound.", rightHandSide ) );
            }
            // Equality is stored as f(x) - rhs = 0. A right-hand side of zero reuses the function
            // object unchanged.
            DoubleFunctional function = rightHandSide == 0.0 ?
                constraintFunction : constraintFunction - rightHandSide;
            Constraints.Add( new NonlinearConstraint( 
                function, ConstraintType.EqualTo ) );
        }

        /// <summary>
        /// Adds an equality constraint on the value of the specified function so that
        /// <c>constraintFunction(x) = rightHandSide</c>.
        /// </summary>
        public void AddEqualityConstraint( int xDimension, Func<DoubleVector,double> constraintFunction, double rightHandSide )
        {
            DoubleFunctional constraint = new DoubleFunctionalDelegate( xDimension, constraintFunction );
            AddEqualityConstraint( constraint, rightHandSide );
        }

        /// <summary>
        /// Adds an linear constraint on the value of the specified function so that
        /// <c>coefficients*x = rightHandSide</c>.
        /// </summary>
        public void AddLinearEqualityConstraint( DoubleVector coefficients, double rightHandSide )
        {
            if ( Double.IsInfinity( rightHandSide ) || Double.IsNaN( rightHandSide ) )
            {
                throw new InvalidArgumentException( String.Format( "rightHandSide={0}.  Use a specific " +
                    "'constraint type' method for upper or lower bound.", rightHandSide ) );
            }
            Constraints.Add( new LinearConstraint(
                coefficients, rightHandSide, ConstraintType.EqualTo ) );
        }

        /// <summary>
        /// Evaluates the constraint set at the point <paramref name="x"/>.
        /// </summary>
        public DoubleVector EvaluateConstraints( DoubleVector x )
        {
            // The result has one entry per constraint, in list order, so index i matches
            // Constraints[i], and a range constraint fills two entries.
            var result = new DoubleVector( Constraints.Count );

            for ( int i = 0; i < Constraints.Count; i++ )
            {
                result[i] = Constraints[i].EvaluateConstraintFunction( x );
            }

            return result;
        }

        #endregion Public Methods
        #region OptimizationProblem Members

        /// <summary>
        /// Gets the number of variables (x's) in this problem.
        /// </summary>
        public override int NumVariables
        {
            get
            {
                // With no objective set, the problem reports zero variables instead of throwing.
                if( ObjectiveFunction != null )
                    return ObjectiveFunction.XDimension;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Checks that the specified variable index is valid for this problem.
        /// </summary>
        /// <param name="variableIndex">The variable index to check.</param>
        protected override void CheckVariableIndex( int variableIndex )
        {
            if ( ObjectiveFunction == null )
                throw new NMathException( "Internal error: Null objective function." );

            int maxVariables = ObjectiveFunction.XDimension;
            // Valid indices run from 0 to XDimension - 1 of the objective.
            if ( variableIndex < 0 || variableIndex >= maxVariables )
            {
                throw new InvalidArgumentException( String.Format( "variableIndex={0}", variableIndex ) );
            }
        }
        #endregion OptimizationProblem Members
        #region Private Members

        private DoubleFunctional m_ObjectiveFunction;
        private IList<Constraint> m_Constraints;

        /// <summary>
        /// Function returning a single coordinate of x.
        /// </summary>
        private class CoordinateFunction : DoubleFunctional
        {
            /// <summary>
            /// Index of the coordinate returned. The parameterless constructor leaves it at 0.
            /// </summary>
            private int m_Index;

            public CoordinateFunction()
            {
            }

            public CoordinateFunction( int xDimension, int index )
                : base( xDimension )
            {
                m_Index = index;
            }

            public override double Evaluate( DoubleVector x )
            {
                return x[m_Index];
            }

            public override void Gradient( DoubleVector x, DoubleVector grad )
            {
                // The gradient is the unit vector for this coordinate, so the rest of grad must be
                // zeroed first, or stale entries would remain.
                grad.Clear();
                grad[m_Index] = 1.0;
            }
        }

        /// <summary>
        /// Function returning the negative of a single coordinate of x.
        /// </summary>
        private class NegatedCoordinateFunction : DoubleFunctional
        {
            private int m_Index;

            public NegatedCoordinateFunction()
            {
            }

            public NegatedCoordinateFunction( int xDimension, int index )
                : base( xDimension )
            {
                m_Index = index;
            }

            public override double Evaluate( DoubleVector x )
            {
                return -x[m_Index];
            }

            public override void Gradient( DoubleVector x, DoubleVector grad )
            {
                grad.Clear();
                // Negating the coordinate negates its unit gradient.
                grad[m_Index] = -1.0;
            }
        }

        #endregion Private Members
    }
}
