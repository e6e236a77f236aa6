using System;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
    /// <summary>
    /// Implements integration of two variable functions using one variable numerical integrators.
    /// </summary>
    /// <remarks>
    /// Integration of two variable functions can be represented as a series of one
    /// variable functions of the y variable which are then evalauted by integrator on
    /// the x variable.
    /// 
    /// <para>The user can choose to use two instances of the same integrator, neither 
    /// or which will change their error_ value when they compute.</para>
    /// 
    /// <para>The TwoVariableIntegrator will also allow the user to specify different
    /// integrators for the x and y variables.</para>
    /// 
    /// <para>You can access information about any errors that occurred during
    /// integration of the individual integrators.</para>
    /// </remarks>
    public class TwoVariableIntegrator : ICloneable
    {
        // parameter names
        private const string FunctionString = "Function";
        private const string DXString = "DX";
        private const string DYString = "DY";
        private const string DXIntegratorString = "DXIntegrator";
        private const string DYIntegratorString = "DYIntegrator";
        private const string YLowerFunctionString = "YLowerFunction";
        private const string YLowerString = "YLower";
        private const string YUpperFunctionString = "YUpperFunction";
        private const string YUpperString = "YUpper";
        private const string XSaveString = "XSave";

        private MultiVariableFunction function;
        private OneVariableFunction yFunction;
        private OneVariableFunction ySubFunction;
        private IIntegrator dxIntegrator;
        private IIntegrator dyIntegrator;
        private OneVariableFunction yLowerFunction;
        private OneVariableFunction yUpperFunction;
        private double yLower;
        private double yUpper;
        private double xSave;

        /// <summary>
        /// Constructs a TwoVariableIntegrator using default integrators for the x and 
        /// y dimensions.
        /// </summary>
        /// <seealso cref="DefaultDyIntegrator"/>
        /// <seealso cref="DefaultDxIntegrator"/>
        public TwoVariableIntegrator()
            : this( DefaultDxIntegrator, DefaultDyIntegrator ) {}

        /// <summary>
        /// Constructs a TwoVariableIntegrator using one integrator for both the x and y 
        /// variables.
        /// </summary>
        /// <param name="integrator">an integrator to be used for both variables.</param>
        /// <remarks>
        /// Note that the TwoVariableIntegrator uses Clone to create a copy of 
        /// <paramref name="integrator"/> for use as the DYIntegrator.
        /// </remarks>
        /// <seealso cref="DefaultDyIntegrator"/>
        public TwoVariableIntegrator( IIntegrator integrator)
            : this( integrator, integrator.Clone() as IIntegrator ) {}

        /// <summary>
        /// Constructs a TwoVariableIntegrator which uses different integrators for 
        /// the x and y dimensions.
        /// </summary>
        /// <param name="dxIntegrator">an integrator to be used to integrate the x 
        /// dimension.</param>
        /// <param name="dyIntegrator">an integrator to be used to integrate the y 
        /// dimension.</param>
        public TwoVariableIntegrator( IIntegrator dxIntegrator, IIntegrator dyIntegrator )
        {
            // The y integration runs inside every x evaluation, so one object in both roles would
            // be re-entered mid-integration. Any two integrators that Object.Equals reports as
            // equal are rejected, not only the same reference.
            if( Object.Equals( dxIntegrator, dyIntegrator ) )
            {
                throw new InvalidArgumentException( Properties.Resources.TwoDIntNotSame );
            }

            this.dxIntegrator = dxIntegrator;
            this.dyIntegrator = dyIntegrator;

            // Each x evaluation is a full integration over y between yLowerFunction(x) and
            // yUpperFunction(x). xSave must be assigned before the inner Integrate starts, because
            // ySubFunction reads it on every y evaluation.
            yFunction = new OneVariableFunction(
                x => 
                {
                    xSave = x;
                    return this.dyIntegrator.Integrate( ySubFunction,
                        yLowerFunction.Evaluate( x ),
                        yUpperFunction.Evaluate( x ) );
                } );
            // The function always receives the point as { x, y }, with x at index 0 and y at index
            // 1.
            ySubFunction = new OneVariableFunction( y => { 
                return function.Evaluate( new DoubleVector( new double[] { xSave, y } ) ); }
            );
        }
        
        /// <summary>
        /// The two defaults start as distinct instances, and both setters keep them distinct. The
        /// default constructor passes these objects without cloning, so every default-constructed
        /// instance shares the same pair.
        /// </summary>
        private static IIntegrator defaultDxIntegrator =
            new GaussKronrodIntegrator();

        private static IIntegrator defaultDyIntegrator =
            new GaussKronrodIntegrator();

        /// <summary>
        /// Returns the integrator used for the x variable.
        /// </summary>
        /// <value>The integrator used for the x variable.</value>
        public IIntegrator DxIntegrator
        {
            get { return dxIntegrator; }
            set 
            {
                // Same rule as the constructor: the x integrator may never equal the current y
                // integrator.
                if( Object.Equals( value, dyIntegrator ) )
                {
                    throw new InvalidArgumentException( Properties.Resources.TwoDIntNotSame );
                }
                dxIntegrator = value;
            }
        }

        /// <summary>
        /// Returns the integrator used for the y variable.
        /// </summary>
        /// <value>The integrator used for the y variable.</value>
        public IIntegrator DyIntegrator
        {
            get { return dyIntegrator; }
            set 
            {
                // Same rule as the constructor: the y integrator may never equal the current x
                // integrator.
                if( Object.Equals( value, dxIntegrator ) )
                {
                    throw new InvalidArgumentException( Properties.Resources.TwoDIntNotSame );
                }
                dyIntegrator = value;
            }
        }


        /// <summary>
        /// Gets or sets the default integrator for the x dimension.
        /// </summary>
        /// <value>The default integrator for the x dimension.</value>
        public static IIntegrator DefaultDxIntegrator 
        {
            get { return defaultDxIntegrator; }
            set 
            {
                // The defaults must stay distinct too, otherwise the default constructor would
                // throw on its own arguments.
                if( Object.Equals( value, defaultDyIntegrator ) )
                {
                    throw new InvalidArgumentException( Properties.Resources.TwoDIntNotSame );
                }
                defaultDxIntegrator = value; 
            }
        }

        /// <summary>
        /// Gets or sets the default integrator for the y dimension.
        /// </summary>
        /// <value>The default integrator for the y dimension.</value>
        public static IIntegrator DefaultDyIntegrator
        {
            get { return defaultDyIntegrator; }
            set 
            {
                if( Object.Equals( value, defaultDxIntegrator ) )
                {
                    throw new InvalidArgumentException( Properties.Resources.TwoDIntNotSame );
                }
                defaultDyIntegrator = value; 
            }
        }

        /// <summary>
        /// Returns an identical TwoVariableIntegrator via deep copy.
        /// </summary>
        /// <returns>A copy of this instance.</returns>
        public object Clone()
        {
            // The new instance gets fresh closures bound to itself. Function and bounds are not
            // copied; every Integrate call assigns them before use.
            return new TwoVariableIntegrator( 
                (IIntegrator)dxIntegrator.Clone(), (IIntegrator)dyIntegrator.Clone() );
        }

        /// <summary>
        /// Integrates a two variable function <paramref name="function"/> over a rectangular
        /// region <paramref name="xLower"/> &lt;= x &lt;= <paramref name="xUpper"/> and
        /// <paramref name="yLower"/> &lt;= y &lt;= <paramref name="yUpper"/>.
        /// </summary>
        /// <param name="function">The function to be integrated.</param>
        /// <param name="xLower">The lower bound, on the x dimension, to integrate the function.</param>
        /// <param name="xUpper">The upper bound, on the hte x dimension, to integrate the function.</param>
        /// <param name="yLower">The lower bound, on the y dimension, to integrate the function.</param>
        /// <param name="yUpper">The upper bound, on the y dimension, to integrate the function.</param>
        /// <returns>The value of the integrated <paramref name="function"/>.</returns>
        public double Integrate( MultiVariableFunction function,
            double xLower, double xUpper, double yLower, double yUpper )
        {
            this.yLower = yLower;
            this.yUpper = yUpper;

            // Constant bounds are wrapped as functions so every overload reaches the general
            // four-argument Integrate. The lambdas capture the parameters, not the fields.
            yLowerFunction = new OneVariableFunction( x => yLower );
            yUpperFunction = new OneVariableFunction( x => yUpper);

            return Integrate( function, xLower, xUpper, yLowerFunction, yUpperFunction );
        }

        /// <summary>
        /// Integrates the two variable function <paramref name="function"/> over a region defined
        /// by <paramref name="xLower"/> &lt;= x &lt;= <paramref name="xUpper"/>,
        /// <paramref name="yLowerFunction"/>(x) &lt;= y &lt;= <paramref name="yUpper"/>.
        /// </summary>
        /// <param name="function">The two variable function to be integrated.</param>
        /// <param name="xLower">The lower bound on the x dimension.</param>
        /// <param name="xUpper">The upper bound on the x dimension.</param>
        /// <param name="yLowerFunction">The lower bound for y, <c>y &gt;= yLowerFunction(x) </c>.</param>
        /// <param name="yUpper">The upper bound for y.</param>
        /// <returns>The value of the integrated <paramref name="function"/>.</returns>
        public double Integrate( MultiVariableFunction function, 
            double xLower, double xUpper, OneVariableFunction yLowerFunction, double yUpper )
        {
            this.yUpper = yUpper;
            // Only the upper bound is constant here; the caller's lower-bound function is passed
            // through unchanged.
            yUpperFunction = new OneVariableFunction( x => yUpper );

            return Integrate( function, xLower, xUpper, yLowerFunction, yUpperFunction );
        }

        /// <summary>
        /// Integrates the two variable <paramref name="function"/> over a rectangular region
        /// defined by <paramref name="xLower"/> &lt;= x &lt;= <paramref name="xUpper"/> and
        /// <paramref name="yLower"/> &lt;= y &lt;= <paramref name="yUpperFunction"/>(x).
        /// </summary>
        /// <param name="function">The two variable function to be integrated.</param>
        /// <param name="xLower">The lower bound of the integration in the x dimension.</param>
        /// <param name="xUpper">The upper bound of the integration in the x dimension.</param>
        /// <param name="yLower">The lower bound of the integration in the y dimension.</param>
        /// <param name="yUpperFunction">The upper bound of the integration in the y dimension,
        /// <c>y &lt;= yUpperFunction(x)</c>.</param>
        /// <returns>The value of the <paramref name="function"/> integrated.</returns>
        public double Integrate( MultiVariableFunction function,
            double xLower, double xUpper, double yLower, OneVariableFunction yUpperFunction )
        {
            this.yLower = yLower;

            // Only the lower bound is constant here; the caller's upper-bound function is passed
            // through unchanged.
            yLowerFunction = new OneVariableFunction( x => yLower );
            
            return Integrate( function, xLower, xUpper, yLowerFunction, yUpperFunction );
        }

        /// <summary>
        /// Integrates <paramref name="function"/> over the region defined by
        /// <paramref name="xLower"/> &lt;= x &lt; = <paramref name="xUpper"/>,
        /// <paramref name="yLowerFunction"/>(x) &lt;= y &lt;= <paramref name="yUpperFunction"/>(x).
        /// </summary>
        /// <param name="function">The two variable function to be integrated.</param>
        /// <param name="xLower">The lower bound of the integration on the x dimension.</param>
        /// <param name="xUpper">The upper bound of the integration on the x dislension.</param>
        /// <param name="yLowerFunction">The lower bound of the y dimension,
        /// <c>y &gt;= yLowerFunction(x)</c>.</param>
        /// <param name="yUpperFunction">The upper bound of the y dimension,
        /// <c>y &lt;=yUpperFunction(x).</c></param>
        /// <returns>The integral of <paramref name="function"/> over the given bounds.</returns>
        public double Integrate( MultiVariableFunction function,
            double xLower, double xUpper, OneVariableFunction yLowerFunction, OneVariableFunction yUpperFunction )
        {
            // These fields are read by yFunction and ySubFunction, so they must be assigned before
            // dxIntegrator runs. A later call overwrites them.
            this.function = function;
            this.yLowerFunction = yLowerFunction;
            this.yUpperFunction = yUpperFunction;

            // Cost multiplies: each x evaluation made by dxIntegrator triggers a complete y
            // integration.
            return dxIntegrator.Integrate( yFunction, xLower, xUpper );
        }
    }
}
