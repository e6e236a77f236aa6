using System;

namespace CenterSpace.NMath.Core
{
    /// <summary>
    /// Represents a mathematical function from R to R. 
    /// </summary>
    /// <include file='KeyRefs.xml' path='KeyRefs/SignedProbLib/*' />
    /// <include file='Examples/OneVariableFunctionEx.cs.xml'
    ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/ExampleOverview/*'/>
    public class OneVariableFunction : ICloneable
    {
        /// <summary>
        /// This name is not referenced in the code shown; the two protected names below are visible
        /// to subclasses.
        /// </summary>
        private const string FunctionName = "Function";
        protected const string IntegratorName = "Integrator";
        protected const string DifferentiatorName = "Differentiator";

        /// <summary>
        /// Subclasses built through the protected constructor start with this null, so Evaluate and
        /// Clone fail until a subclass assigns it.
        /// </summary>
        protected Func<double, double> function_ = null;
        /// <summary>
        /// Static defaults are shared by every instance built afterwards; an instance keeps the
        /// reference it was given at construction, so later changes to the default do not reach it.
        /// </summary>
        private static IIntegrator defaultIntegrator_ = new RombergIntegrator();
        private static IDifferentiator defaultDifferentiator_ = new RiddersDifferentiator();
        /// <summary>
        /// Instances hold references, not copies, so two functions built from the same default
        /// share one integrator object until one of them is given its own.
        /// </summary>
        protected IIntegrator integrator_ = null;
        protected IDifferentiator differentiator_ = null;

        /// <summary>
        /// Constructs a OneVariableFunction from a function.
        /// </summary>
        /// <param name="function">a function that takes a double and returns a double</param>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        /// path='NMathDocCodeExamples/OneVariableFunctionExamples/Constructor_Function/*'/>
        public OneVariableFunction( Func<double, double> function )
        {
            // Wrapping in a new delegate means a null argument throws here rather than at the
            // first evaluation.
            function_ = new Func<double, double>(function);
            // Both method objects are taken from the defaults at construction time; replacing a
            // default later leaves this instance on the old object.
            integrator_ = defaultIntegrator_;
            differentiator_ = defaultDifferentiator_;
        }

        /// <summary>
        /// Leaves function_ null; used by Clone and by subclasses that supply their own evaluation.
        /// </summary>
        protected OneVariableFunction()
        {
            integrator_ = defaultIntegrator_;
            differentiator_ = defaultDifferentiator_;
        }

        /// <summary>
        /// Gets the function that defines the OneVariableFunction.
        /// </summary>
        public Func<double, double> Func
        {
            get 
            { 
                return function_; 
            }
        }

        /// <summary>
        /// Gets and sets the instance Integrator.  
        /// Used to compute the integral of this instance of OneVariableFunction.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Input Integrators are not copied.
        /// </para>
        /// </remarks>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/Integrator/*'/>
        public IIntegrator Integrator
        {
            get
            {
                return integrator_;
            }
            set
            {
                // The value is stored as given, so null is accepted here and only fails when
                // Integrate is called.
                integrator_ = value;
            }
        }
        
        /// <summary>
        /// Gets and sets the instance Differentiator.  
        /// Used to compute the derivative of this instance of OneVariableFunction.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Input Differentiators are not copied.
        /// </para>
        /// </remarks>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/Differentiator/*'/>
        public IDifferentiator Differentiator
        {
            get
            {
                return differentiator_;
            }
            set
            {
                // Stored by reference and not checked; a null differentiator only fails when
                // Differentiate is called.
                differentiator_ = value;
            }
        }

        /// <summary>
        /// Gets and sets the class Integrator.  
        /// Used as the default integrator for all OneVariableFunction instances.
        /// </summary>
        /// <remarks>
        /// <para>When set, DefaultIntegrator stores a copy of the input Integrator.
        /// </para>
        /// </remarks>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/DefaultIntegrator/*'/>
        public static IIntegrator DefaultIntegrator
        {
            get
            {
                return defaultIntegrator_;
            }
            set
            {
                // Cloning keeps later changes to the caller's object from altering the shared
                // default, and a null value throws here.
                defaultIntegrator_ = (IIntegrator)value.Clone();
            }
        }

        /// <summary>
        /// Gets and sets the class Differentiator.  
        /// Used as the default differentiator for all OneVariableFunction instances.
        /// </summary>
        /// <remarks>
        /// <para>When set, DefaultDifferentiator stores a copy of the input Differentiator.
        /// </para>
        /// </remarks>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/DefaultDifferentiator/*'/>
        public static IDifferentiator DefaultDifferentiator
        {
            get
            {
                return defaultDifferentiator_;
            }
            set
            {
                // Cloning isolates the shared default from the caller's object; null throws when
                // Clone is called on it.
                defaultDifferentiator_ = (IDifferentiator)value.Clone();
            }
        }

        /// <summary>
        /// Returns a deep copy of a instance of OneVariableFunction.
        /// </summary>
        /// <remarks>
        /// Provided to support the ICloneable interface.
        /// </remarks>
        /// <returns>A deep copy of this instance of OneVariableFunction.
        /// </returns>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/Clone/*'/>
        public virtual object Clone()
        {
            // Always builds the base type, so a subclass that does not override Clone loses its
            // own type and state here.
            OneVariableFunction newOneVariableFunction = new OneVariableFunction();
            // Cloning a delegate copies its invocation list, not the objects its targets capture,
            // so state captured by the function is still shared.
            newOneVariableFunction.function_ = (Func<double, double>)function_.Clone();
            // The copy gets its own method objects, so changing their settings on the copy leaves
            // this instance alone.
            newOneVariableFunction.differentiator_ = (IDifferentiator)differentiator_.Clone();
            newOneVariableFunction.integrator_ = (IIntegrator)integrator_.Clone();

            return newOneVariableFunction;
        }
        
        /// <summary>
        /// Creates a new OneVariableFunction that wraps the derivative of this function.
        /// </summary>
        /// <returns>
        /// A new OneVariableFunction that wraps the derivative of this function.
        /// </returns>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/Derivative/*'/>
        public OneVariableFunction Derivative()
        {
            // The new function calls back into this instance, so it sees later changes to this
            // instance's Differentiator.
            return new OneVariableFunction( Differentiate );
        }

        /// <summary>
        /// Returns the derivative of this function at x.
        /// </summary>
        /// <param name="x">
        /// Point at which to compute the derivative of this function.
        /// </param>
        /// <returns>
        /// The derivative of this function at <c>x</c>
        /// </returns>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/Differentiate/*'/>
        public virtual double Differentiate( double x )
        {
            // Passes this instance so the differentiator can evaluate it at points near x; the
            // result depends on that method's step and accuracy.
            return differentiator_.Differentiate( this, x );
        }

        /// <summary>
        /// Returns the value of this function at x.
        /// </summary>
        /// <param name="x">
        /// Point at which to evaluate this function.
        /// </param>
        /// <returns>
        /// The value of this function at <c>x</c>
        /// </returns>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/Evaluate_double/*'/>
        public double Evaluate( double x )
        {
            // The delegate is called directly, so NaN and infinities pass through without checks.
            return function_( x );
        }

        /// <summary>
        /// Returns the composition of this function with another function.
        /// </summary>
        /// <remarks>
        /// If f = this, and <c>g</c> is a OneVariableFunction, the expression <c>f.Evaluate(g)</c> 
        /// is the same as the composition of function <c>f</c> and <c>g</c>.
        /// </remarks>
        /// <param name="g">
        /// The function to be composed with this function.  
        /// </param>
        /// <returns>
        /// The composition of the current function and <c>g</c>.
        /// </returns>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/Evaluate_OneVariableFunction/*'/>
        public OneVariableFunction Evaluate( OneVariableFunction g )
        {
            // The delegates are read now, so the result stays fixed even if a subclass later
            // changes function_ on either operand.
            Func<double, double> f1 = function_;
            Func<double, double> g1 = g.function_;

            // f is applied to the result of g: for f(x)=x*x and g(x)=x+1, the result at 2 is 9.
            // The result takes the default methods, not those of f or g.
            return new OneVariableFunction(
                ( double x ) => f1( g1( x ) )
            );
        }

        /// <summary>
        /// Applies this function to the elements of a DoubleVector.
        /// </summary>
        /// <remarks>
        /// Evaluates this function applied to each element of the DoubleVector <c>x</c>.
        /// </remarks>
        /// <param name="x">
        /// DoubleVector containing the points at which this function will be evaluated.
        /// </param>
        /// <returns>
        /// A DoubleVector containing the results of applying this function to the 
        /// elements of <c>x</c>.
        /// </returns>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/Evaluate_DoubleVector/*'/>
        public DoubleVector Evaluate( DoubleVector x )
        {
            // Uses only the stored delegate, so a subclass that overrides evaluation elsewhere is
            // bypassed here.
            return x.Apply( function_ );
        }

        /// <summary>
        /// Returns the integral of this function from <c>a</c> to <c>b</c>.
        /// </summary>
        /// <remarks>
        /// Integrates this function using the current Integrator.
        /// </remarks>
        /// <param name="a">The lower limit of intergration.</param>
        /// <param name="b">The upper limit of intergration.</param>
        /// <returns>The integral of this function from <c>a</c> to <c>b</c>.</returns>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/Integrate/*'/>
        public virtual double Integrate( double a, double b )
        {
            // The limits pass through unchecked, so their order and meaning for a > b are left to
            // the integrator.
            return integrator_.Integrate( this, a, b );
        }

        /// <summary>
        /// Negates the values of a OneVariableFunction.
        /// </summary>
        /// <param name="f">
        /// The OneVariableFunction to be negated.
        /// </param>
        /// <returns>
        /// A OneVariableFunction containing the negation of <c>f</c>.
        /// </returns>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/OpUnaryNegation/*'/>
        public static OneVariableFunction Negate( OneVariableFunction f )
        {
            return -f;
        }

        /// <summary>
        /// Adds two OneVariableFunctions.
        /// </summary>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/OpAdd_OneVariableFunction_OneVariableFunction/*'/>
        public static OneVariableFunction Add( OneVariableFunction f, OneVariableFunction g )
        {
            return f + g;
        }

        /// <summary>
        /// Adds a OneVariableFunction to a scalar.
        /// </summary>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/OpAdd_OneVariableFunction_Double/*'/>
        public static OneVariableFunction Add( OneVariableFunction f, double s )
        {
            return f + s;
        }

        /// <summary>
        /// Adds a scalar to a OneVariableFunction.
        /// </summary>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/OpAdd_Double_OneVariableFunction/*'/>
        public static OneVariableFunction Add( double s, OneVariableFunction f )
        {
            return s + f;
        }

        /// <summary>
        /// Subtracts one OneVariableFunction from another.
        /// </summary>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/OpSubtract_OneVariableFunction_OneVariableFunction/*'/>
        public static OneVariableFunction Subtract( OneVariableFunction f, OneVariableFunction g )
        {
            return f - g;
        }

        /// <summary>
        /// Subtracts a scalar from a OneVariableFunction.
        /// </summary>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/OpSubtract_OneVariableFunction_Double/*'/>
        public static OneVariableFunction Subtract( OneVariableFunction f, double s )
        {
            return f - s;
        }

        /// <summary>
        /// Subtracts a OneVariableFunction from a scalar.
        /// </summary>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/OpSubtract_Double_OneVariableFunction/*'/>
        public static OneVariableFunction Subtract( double s, OneVariableFunction f )
        {
            return s - f;
        }

        /// <summary>
        /// Multiplies two OneVariableFunctions.
        /// </summary>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/OpMultiply_OneVariableFunction_OneVariableFunction/*'/>
        public static OneVariableFunction Multiply( OneVariableFunction f, OneVariableFunction g )
        {
            return f * g;
        }

        /// <summary>
        /// Multiplies a OneVariableFunction by a scalar.
        /// </summary>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/OpMultiply_OneVariableFunction_Double/*'/>
        public static OneVariableFunction Multiply( OneVariableFunction f, double s )
        {
            return f * s;
        }

        /// <summary>
        /// Multiplies a scalar by a OneVariableFunction.
        /// </summary>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/OpMultiply_Double_OneVariableFunction/*'/>
        public static OneVariableFunction Multiply( double s, OneVariableFunction f )
        {
            return s * f;
        }

        /// <summary>
        /// Divdes two OneVariableFunctions.
        /// </summary>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/OpDivide_OneVariableFunction_OneVariableFunction/*'/>
        public static OneVariableFunction Divide( OneVariableFunction f, OneVariableFunction g )
        {
            return f / g;
        }

        /// <summary>
        /// Divides a OneVariableFunction by a scalar.
        /// </summary>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/OpDivide_OneVariableFunction_Double/*'/>
        public static OneVariableFunction Divide( OneVariableFunction f, double s )
        {
            return f / s;
        }

        /// <summary>
        /// Divides a scalar by a OneVariableFunction.
        /// </summary>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/OpDivide_Double_OneVariableFunction/*'/>
        public static OneVariableFunction Divide( double s, OneVariableFunction f )
        {
            return s / f;
        }

        /// <summary>
        /// Wraps an instance of Func&lt;double, double&gt; in a OneVariableFunction.
        /// </summary>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/ImplicitDoubleFuncToOneVariableFunction/*'/>
        public static implicit operator OneVariableFunction( Func<double, double> f )
        {
            return new OneVariableFunction( f );
        }

        /// <summary>
        /// Negates a OneVariableFunction.
        /// </summary>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/OpUnaryNegation/*'/>
        public static OneVariableFunction operator -( OneVariableFunction f )
        {
            // Each operator reads the operand delegates once, so the result does not follow later
            // changes to the operands, and its integrator and differentiator are the defaults
            // rather than the operands'.
            Func<double, double> f1 = f.function_;

            // Multiplying by -1.0 turns NaN into NaN and 0.0 into -0.0.
            return new OneVariableFunction( (double x) => -1.0 * f1( x ) );
        }


        /// <summary>
        /// Adds two OneVariableFunctions.
        /// </summary>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/OpAdd_OneVariableFunction_OneVariableFunction/*'/>
        public static OneVariableFunction operator +( OneVariableFunction f, OneVariableFunction g )
        {
            Func<double, double> f1 = f.function_;
            Func<double, double> g1 = g.function_;

            return new OneVariableFunction( ( double x ) => f1( x ) + g1( x ) );
        }

        /// <summary>
        /// Adds a OneVariableFunction to a scalar.
        /// </summary>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/OpAdd_OneVariableFunction_Double/*'/>
        public static OneVariableFunction operator +( OneVariableFunction f, double s )
        {
            Func<double, double> f1 = f.function_;

            return new OneVariableFunction( ( double x ) => s + f1( x ) );
        }

        /// <summary>
        /// Adds a scalar to a OneVariableFunction.
        /// </summary>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/OpAdd_Double_OneVariableFunction/*'/>
        public static OneVariableFunction operator +( double s, OneVariableFunction f )
        {
            Func<double, double> f1 = f.function_;

            return new OneVariableFunction( ( double x ) => s + f1( x ) );
        }

        /// <summary>
        /// Subtracts one OneVariableFunction from another.
        /// </summary>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/OpSubtract_OneVariableFunction_OneVariableFunction/*'/>
        public static OneVariableFunction operator -( OneVariableFunction f, OneVariableFunction g )
        {
            Func<double, double> f1 = f.function_;
            Func<double, double> g1 = g.function_;

            return new OneVariableFunction( ( double x ) => f1( x ) - g1( x ) );
        }
            
        /// <summary>
        /// Subtracts a scalar from a OneVariableFunction.
        /// </summary>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/OpSubtract_OneVariableFunction_Double/*'/>
        public static OneVariableFunction operator -( OneVariableFunction f, double s )
        {
            Func<double, double> f1 = f.function_;

            // Adding -s gives the same value as subtracting s: for s = 3 and f(x) = 5, the result
            // is 2.
            return new OneVariableFunction( ( double x ) => -s + f1( x ) );
        }

        /// <summary>
        /// Subtracts a OneVariableFunction from a scalar.
        /// </summary>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/OpSubtract_Double_OneVariableFunction/*'/>
        public static OneVariableFunction operator -( double s, OneVariableFunction f )
        {
            Func<double, double> f1 = f.function_;

            return new OneVariableFunction( ( double x ) => s - f1( x ) );
        }

        /// <summary>
        /// Multiplies two OneVariableFunctions.
        /// </summary>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/OpMultiply_OneVariableFunction_OneVariableFunction/*'/>
        public static OneVariableFunction operator *( OneVariableFunction f, OneVariableFunction g )
        {
            Func<double, double> f1 = f.function_;
            Func<double, double> g1 = g.function_;

            return new OneVariableFunction( ( double x ) => f1( x ) * g1( x ) );
        }

        /// <summary>
        /// Multiplies a OneVariableFunction by a scalar.
        /// </summary>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/OpMultiply_OneVariableFunction_Double/*'/>
        public static OneVariableFunction operator *( OneVariableFunction f, double s )
        {
            Func<double, double> f1 = f.function_;

            return new OneVariableFunction( ( double x ) => s * f1( x ) );
        }

        /// <summary>
        /// Multiplies a scalar by a OneVariableFunction.
        /// </summary>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/OpMultiply_Double_OneVariableFunction/*'/>
        public static OneVariableFunction operator *( double s, OneVariableFunction f )
        {
            Func<double, double> f1 = f.function_;

            return new OneVariableFunction( ( double x ) => s * f1( x ) );
        }

        /// <summary>
        /// Divdes two OneVariableFunctions.
        /// </summary>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/OpDivide_OneVariableFunction_OneVariableFunction/*'/>
        public static OneVariableFunction operator /( OneVariableFunction f, OneVariableFunction g )
        {
            Func<double, double> f1 = f.function_;
            Func<double, double> g1 = g.function_;

            // Where g1 is zero the result is an infinity or NaN under IEEE rules, not an
            // exception.
            return new OneVariableFunction( ( double x ) => f1( x ) / g1( x ) );
        }

        /// <summary>
        /// Divides a OneVariableFunction by a scalar.
        /// </summary>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/OpDivide_OneVariableFunction_Double/*'/>
        public static OneVariableFunction operator /( OneVariableFunction f, double s )
        {
            Func<double, double> f1 = f.function_;
            // The reciprocal is computed once, so s = 0 gives an infinite factor and a nonzero
            // value of f becomes an infinity. For s = 4 the factor is 0.25, and results may differ
            // in the last bit from dividing each value by s.
            double reciprocal = 1.0 / s;

            return new OneVariableFunction( ( double x ) => reciprocal * f1( x ) );
        }

        /// <summary>
        /// Divides a scalar by a OneVariableFunction.
        /// </summary>
        /// <include file='Examples/OneVariableFunctionEx.cs.xml'
        ///  path='NMathDocCodeExamples/OneVariableFunctionExamples/OpDivide_Double_OneVariableFunction/*'/>
        public static OneVariableFunction operator /( double s, OneVariableFunction f )
        {
            Func<double, double> f1 = f.function_;

            // Points where f1 is zero give an infinity or NaN, not an exception.
            return new OneVariableFunction( ( double x ) => s / f1( x ) );
        }
    }
}
