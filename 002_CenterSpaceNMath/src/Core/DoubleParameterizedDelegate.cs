using System;
using System.Linq;

namespace CenterSpace.NMath.Core {
  /// <summary>
  /// Wraps a C# delegate in a discrete parameterized function.
  /// </summary>
  /// <seealso cref="DoubleParameterizedFunction"/>
  [Serializable]
  public class DoubleParameterizedDelegate : DoubleParameterizedFunction {

    /// <summary>
    /// Instantiates an <c>Function</c> object
    /// from a delegate encapsulating a parameterized function.
    /// </summary>
    /// <param name="f">A delegate that evaluates the function.</param>
    public DoubleParameterizedDelegate( Func<DoubleVector, double, double> f ) {
      this.Function = f;
      // DefaultGradient calls the base finite-difference code. Setting Gradient to the overridden
      // GradientWithRespectToParams instead would recurse forever.
      Gradient = DefaultGradient;
    }

    /// <summary>
    /// Instantiates an <c>Function</c> object
    /// from delegates encapsulating a parameterized function.
    /// </summary>
    /// <param name="f">A delegate that evaluates the function.</param>
    /// <param name="gradient">A delegate that computes the gradient of the function.</param>
    public DoubleParameterizedDelegate( Func<DoubleVector, double, double> f, Action<DoubleVector, double, DoubleVector> gradient) {
      this.Function = f;
      // A null gradient is accepted, but GradientWithRespectToParams then throws
      // NullReferenceException.
      this.Gradient = gradient;
    }

    /// <summary>
    /// Gets or sets the parameterized function.
    /// </summary>
    public Func<DoubleVector, double, double> Function {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the gradient of the specified parameterized function.
    /// </summary>
    public Action<DoubleVector, double, DoubleVector> Gradient {
      get;
      set;
    }

    private void DefaultGradient( DoubleVector parameters, double x, DoubleVector grad ) {
      // The base qualifier is required. An unqualified call would dispatch to the override, which
      // invokes Gradient again.
      base.GradientWithRespectToParams( parameters, x, ref grad );
    }

    /// <summary>
    /// Evaluates the parameterized function at specified value.
    /// </summary>
    /// <param name="parameters">
    /// A <c>DoubleVector</c> of size n, where <c>n</c> is specific
    /// to the function being evaluated.
    /// </param>
    /// <param name="x">Where the function should be evaluated.</param>
    /// <returns>The function evaluated at <c>x</c>.</returns>
    public override double Evaluate(DoubleVector parameters, double x) {
      return Function(parameters, x);
    }

    /// <summary>
    /// Gets the gradient of the parameterized function.
    /// </summary>
    /// <param name="parameters">
    /// A <c>DoubleVector</c> of size n, where <c>n</c> is specific
    /// to the function being evaluated.
    /// </param>
    /// <param name="x">Where the gradient should be evaluated.</param>
    /// <param name="grad">The gradient of the function evaluated at <c>x</c>.</param>
    public override void GradientWithRespectToParams(DoubleVector parameters, double x, ref DoubleVector grad) {
      // grad is filled in place by the delegate and never replaced. Dimension checks happen only
      // when the default gradient is used.
      Gradient(parameters, x, grad);
    }

    /// <summary>
    /// Creates a deep copy of a <c>DoubleParameterizedDelegate</c> object.
    /// </summary>
    /// <returns>A deep copy of the object.</returns>
    public override object Clone() {
      if ( Gradient != null && Gradient.Equals( new Action<DoubleVector, double, DoubleVector>( DefaultGradient ) ) ) {
        return new DoubleParameterizedDelegate( (this.Function == null) ? null : (Func<DoubleVector, double, double>)this.Function.Clone() );
      }
      // Delegate cloning is shallow, so the copy calls the same targets.
      Action<DoubleVector, double, DoubleVector> clonedGradient = (this.Gradient == null) ? null : (Action<DoubleVector, double,DoubleVector>)this.Gradient.Clone();
      return new DoubleParameterizedDelegate((this.Function == null) ? null : (Func<DoubleVector, double, double>)this.Function.Clone(), clonedGradient);
    }
  }
}
