using System;
using System.Text;
using ArnoldiSupport;

namespace CenterSpace.NMath.Core {
  /// <summary>
  ///  TITLE: Wrapping a functional in a delegate
  /// 
  /// <para> DoubleFunctionalDelegate allows
  ///  you to create a DoubleFunctional out of functions. You must specify a delegate for evaluating
  ///  the functional and provide a method for computing the gradient, either by providing
  ///  a delegate for computing the gradient or by providing a delta value which will 
  ///  estimate the gradient using the central difference approximation. If you don't provide a delta value
  ///  the gradient through finite differences will be used.</para>
  /// 
  /// <para><b>Example:</b> This example creates functionals that evaluate the square of an
  /// input vector's two-norm. The functional objects also compute its gradient directly.
  /// </para>
  /// 
  /// <code>
  /// using System;
  /// using System.Diagnostics;
  /// using CenterSpace.NMath.Core;
  ///
  /// int xDimension = 4;
  /// 
  /// // Define the functional by passing its evaluation and the gradient delegates 
  /// // to the constructor.
  /// DoubleFunctionalDelegate functional1 = new DoubleFunctionalDelegate( xDimension,
  ///    delegate( DoubleVector x ) { return DoubleVectorFunctions.Dot( x, x ); },
  ///    delegate( DoubleVector x, DoubleVector grad ) { grad.Set( 2 * x ); } );
  ///  
  /// DoubleVector v = new DoubleVector( new double[] { 2, 3, 4, 5 } );
  /// double functionalEvaluage = functional1.Evaluate( v );
  /// DoubleVector grad = new DoubleVector( xDimension ); 
  /// functional1.Gradient( v, grad );
  ///
  /// Debug.Assert( functionalEvaluage == 54 );
  /// Debug.Assert( grad == new DoubleVector( new double[] { 4, 6, 8, 10 } ) );
  /// 
  /// 
  /// // Define the functional without passing a gradient evaluator.
  /// // The functional's gradient will be computed using finite differences.
  /// DoubleFunctionalDelegate functional2 = new DoubleFunctionalDelegate( xDimension,
  ///    delegate( DoubleVector x ) { return DoubleVectorFunctions.Dot( x, x ); } );
  /// functional2.Gradient( v, grad );
  ///
  /// Debug.Assert( grad == new DoubleVector( new double[] { 4, 6, 8, 10 } ) );
  /// 
  /// </code>
  /// </summary>
  /// 
  /// <seealso cref="DoubleFunctional"/>
  /// <seealso cref="NMathFunctions.Gradient(DoubleFunctional,DoubleVector,DoubleVector,double)"/>
  /// <seealso cref="NMathFunctions.CentralGradient(DoubleFunctional,DoubleVector,DoubleVector,double)"/>
  public class DoubleFunctionalDelegate : DoubleFunctional {

    /// <summary>
    /// Constructs a <c>DoubleFunctional</c> with the specified dimension
    /// that uses the specified functional delegate to compute the
    /// functional's value. The functional's gradient is estimated using
    /// finite differences by the base class.
    /// </summary>
    /// <param name="xDimension">The dimension of the input vectors. This
    /// is needed so the parameter may be checked in <c>Evaluate</c>
    /// and <c>Gradient</c>.</param>
    /// <param name="functional">Functional delegate.</param>
    public DoubleFunctionalDelegate(int xDimension, Func<DoubleVector, double> functional) : base(xDimension) {
      // With GradientFunction null, Gradient falls back to the base class's finite-difference
      // estimate.
      Function = functional;
      GradientFunction = null;
    }

    /// <summary>
    /// Constructs a <c>DoubleFunctional</c> with the specified dimension
    /// that uses the specified functional and gradient delegates to compute the
    /// functional's value and gradient respectively. The dimension of the output
    /// vector <c>grad</c> is assumed to be the same as that of the input
    /// vector <c>x</c>.
    /// </summary>
    /// <param name="xDimension">The dimension of the input vectors. This
    /// is needed so the parameter may be checked in <c>Evaluate</c>
    /// and <c>Gradient</c>.</param>
    /// <param name="functional">Functional delegate.</param>
    /// <param name="gradientFunction">Gradient delegate.</param>
    public DoubleFunctionalDelegate(int xDimension, Func<DoubleVector, double> functional, Action<DoubleVector, DoubleVector> gradientFunction) : this(xDimension, functional) {
      // This runs after the chained constructor has set GradientFunction to null, so the supplied
      // gradient replaces that default.
      GradientFunction = gradientFunction;
    }

    /// <summary>
    /// Constructs a <c>DoubleFunctional</c> of dimension <c>xDimension</c>
    /// that uses the specified functional delegate to evaluate the function
    /// that uses the central difference approximation of the gradient
    /// using the specified step length for the central differencing.
    /// </summary>
    /// <param name="xDimension">The dimension of the input vectors. This
    /// is needed so the parameter may be checked in <c>Evaluate</c>
    /// and <c>Gradient</c>.</param>
    /// <param name="functional">Functional delegate.</param>
    /// <param name="gradientCenteralDiffDelta">The step length for the central differencing.</param>
    public DoubleFunctionalDelegate(int xDimension, Func<DoubleVector, double> functional, double gradientCenteralDiffDelta)
      : this(xDimension, functional) {
        // The step goes into the inherited delta field. GradientFunction stays null from the
        // chained constructor, so Gradient defers to the base class rather than to a delegate.
        centralDifferenceDelta_ = gradientCenteralDiffDelta;
    }

    /// <summary>
    /// Creates a new <c>DoubleFunctionalDelegate</c> object
    /// that is a copy of an existing <c>DoubleFunctionalDelegate</c>
    /// object.
    /// </summary>
    /// <param name="other">Object to copy.</param>
    public DoubleFunctionalDelegate(DoubleFunctionalDelegate other) : base(other) {
      // A null other leaves both delegates null, as they start out.
      if (other != null) {
        // Delegate.Clone is shallow: the copy invokes the same targets, so state captured by the
        // delegates is shared with the original.
        Function = (other.Function == null) ? null : (Func<DoubleVector, double>)other.Function.Clone();
        GradientFunction = (other.GradientFunction == null) ? null : (Action<DoubleVector, DoubleVector>)other.GradientFunction.Clone();
      }
    }

    /// <summary>
    /// Creates a new <c>DoubleFunctionalDelegate</c> object.
    /// </summary>
    public DoubleFunctionalDelegate() {
      // A functional returns a single value, so the output dimension is one. Function stays null
      // until set, and Evaluate throws NullReferenceException until then.
      YDimension = 1;
      Function = null;
      GradientFunction = null;
    }

    /// <summary>
    /// Gets or sets the functional delegate function.
    /// </summary>
    public Func<DoubleVector, double> Function { get; set; }

    /// <summary>
    /// Gets or sets the gradient delegate function.
    /// </summary>
    public Action<DoubleVector, DoubleVector> GradientFunction { get; set; }

    /// <summary>
    /// Evaluates the functional at the specified input.
    /// </summary>
    /// <param name="x">Input value for the functional.</param>
    /// <returns>returns the result of the delegate.</returns>
    public override double Evaluate(DoubleVector x) {
      // Unlike Gradient, this does no dimension check. The delegate receives x exactly as given.
      return Function(x);
    }

    /// <summary>
    /// Evaluates the gradient of the functional at the specified input.
    /// </summary>
    /// <param name="x">Input value for the functional.</param>
    /// <param name="grad">
    /// Return value. Gradient of the functional at <c>x</c>.
    /// A <c>DoubleVector</c> of length n, where n is the dimension
    /// of <c>x</c>.
    /// </param>
    public override void Gradient(DoubleVector x, DoubleVector grad) {
      // grad must already be allocated with XDimension entries. It is filled in place and never
      // resized. grad is checked before x.
      if (grad.Length != XDimension) {
        throw new InvalidArgumentException( string.Format(
             ResourceLookup.GetString(38985), XDimension, grad.Length ) );
      }

      if (x.Length != XDimension) {
        throw new InvalidArgumentException( string.Format(
            ResourceLookup.GetString(39090), XDimension, x.Length ) );
      }

      // The supplied delegate must write every entry of grad itself. Nothing is cleared
      // beforehand.
      if (GradientFunction != null) {
        GradientFunction(x, grad);
      } else {
        base.Gradient(x, grad);
      }
    }

    /// <summary>
    /// Creates a deep copy of a <c>DoubleFunctionalDelegate</c> object.
    /// </summary>
    /// <returns>A deep copy of the object.</returns>
    public override object Clone() {
      // The copy shares the targets of the delegates, because delegate cloning is shallow.
      return new DoubleFunctionalDelegate(this);
    }
  }
}
