using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
    /// <summary>
    /// An abstract class describing a <c>Constraint</c> on an optimization problem.
    /// </summary>
    /// <remarks>
    /// A constraint can be either an inequality constraint or an equality constraint.
    /// Inequality constraints are assumed to be in the form a given constraint function
    /// is greater than or equal to zero, and equality constraints are assumed to be 
    /// in the form a given contraint function is equal to zero.
    /// </remarks>
    [Serializable]
    public abstract class Constraint : ICloneable
    {
        /// <summary>
        /// The default tolerance of constraints.
        /// </summary>
        public const double DEFAULT_TOLERANCE = 1e-12;



        /// <summary>
        /// Starts at DEFAULT_TOLERANCE, 1e-12, unless a constructor or the setter changes it.
        /// </summary>
        private double tolerance_ = DEFAULT_TOLERANCE;
        /// <summary>
        /// Gets and sets this constraint's tolerance.
        /// </summary>
        /// <value>Tolerance value.  Must be greater than or equal to zero.</value>
        public double Tolerance
        {
            get 
            {
                return tolerance_;
            }
            set
            {
                // Zero is allowed, despite the message. With zero, an equality check can never
                // pass because it uses a strict less-than.
                if (value < 0)
                {
                    throw new InvalidArgumentException("Constraint tolerance must be positive");
                }
                tolerance_ = value;
            }
        }

        /// <summary>
        /// Constructs a <c>Constraint</c> that uses <see cref="Tolerance">Tolerance</see> setting
        /// of <c>DEFAULT_TOLERANCE</c>.
        /// </summary>
        public Constraint()
        {
        }

        /// <summary>
        /// Constructs a constraint instance with type and the default tolerance.
        /// </summary>
        /// <param name="ctype">Constraint type.</param>
        public Constraint(ConstraintType ctype)
        {
            // The tolerance stays at its default here; the two-argument constructor sets it
            // afterwards through the validating setter.
            constraintType_ = ctype;
        }

        /// <summary>
        /// Constructs a constraint instance with type and tolerance.
        /// </summary>
        /// <param name="ctype">Constraint type.</param>
        /// <param name="tolerance">Constraint tolerance.</param>        
        public Constraint(ConstraintType ctype, double tolerance)
            : this(ctype)
        {
            Tolerance = tolerance;
        }

        /// <summary>
        /// Constructs a constraint with the type of another constraint.
        /// </summary>
        /// <param name="other">Object to copy.</param>
        public Constraint(Constraint other)
            : this(other.constraintType_)
        {            
        }


        /// <summary>
        /// Gets or sets the type of the constraint.
        /// </summary>
        /// <value>Constraint type.</value>
        public ConstraintType Type
        {
            get { return constraintType_; }
            set { constraintType_ = value; }
        }


        /// <summary>
        /// Evaluates the constraint function at the specified <code>x</code> value.
        /// </summary>        
        public abstract double EvaluateConstraintFunction(DoubleVector x);

        /// <summary>
        /// Evaluates the constraint function at the specified <code>x</code> value.
        /// </summary>        
        public virtual double EvaluateConstraintFunction(double[] x)
        {
            // Wraps the array without copying it, so the DoubleVector override sees the caller's
            // array directly.
            DoubleVector xx = new DoubleVector(new DoubleDataBlock(x, 0), x.Length, 1);
            return EvaluateConstraintFunction(xx);
        }

        /// <summary>
        /// Determines if an point <see paramref="x"/> satifies this constraint,
        /// that is, if an equality constraint evaluated equals 0 or within a given tolerance of 0,
        /// and if an inequality constraint evaluated is greater than or equal to zero 
        /// or within a given tolerance of zero.
        /// </summary>        
        public bool IsSatisfied(DoubleVector x)
        {
            return IsSatisfied(x, tolerance_);
        }

        /// <summary>
        /// Determines if an point <see paramref="x"/> satisified this constraint,
        /// that is, if an equality constraint evaluated equals 0 or within a tolerance of 0,
        /// and if an inequality constraint evaluated is greater than or equal to
        ///  0 or within a tolerance of 0.
        /// </summary>
        /// <param name="x">Location for constraint evaluations.</param>
        /// <param name="tolerance">IsSatisfied tolerance.</param>
        public bool IsSatisfied(DoubleVector x, double tolerance)
        {
            if (constraintType_ == ConstraintType.EqualTo)
            {
                // Equality uses a strict |g(x)| < tol, so a value of exactly tol fails. Inequality
                // accepts g(x) >= -tol, so, for example, with tol 1e-12 a value of -5e-13 still
                // counts as satisfied.
                return Math.Abs(EvaluateConstraintFunction(x)) < tolerance;
            }
            else
            {
                return EvaluateConstraintFunction(x) >= -tolerance;
            }
        }

        /// <summary>
        /// Gradient of constraint evaluated at <see paramref="x"/>
        /// </summary>
        /// <param name="x">X</param>
        public DoubleVector Gradient(DoubleVector x)
        {
            // The result vector is sized to x, which assumes the gradient has one entry per
            // variable.
            DoubleVector result = new DoubleVector(x.Length);
            Gradient(x, result);
            return result;
        }

        /// <summary>
        /// Abstract Method for computing gradient.
        /// </summary>
        /// <param name="x">X</param>
        /// <param name="grad">Result gradient.</param>
        public abstract void Gradient(DoubleVector x, DoubleVector grad);

        /// <summary>
        /// Creates a copy of this object.
        /// </summary>
        /// <returns>Copy of this object.</returns>
        public abstract object Clone();

        /// <summary>
        /// The constraint type.
        /// </summary>
        protected ConstraintType constraintType_;
    }
}
