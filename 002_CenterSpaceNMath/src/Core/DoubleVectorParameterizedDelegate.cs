using System;
using System.Linq;

namespace CenterSpace.NMath.Core {
  /// <summary>
  /// Wraps a function delegate in a DoubleParameterizedVectorFunction
  /// </summary>
  [Serializable]
  public class DoubleVectorParameterizedDelegate : DoubleParameterizedFunctional {

    /// <summary>
    /// Instantiates an DoubleParameterizedVectorFunction object
    /// from a function delegate.
    /// </summary>
    /// <param name="function">Function delegate.</param>
    /// <param name="gradient">Gradient function delegate.</param>
    /// <param name="xDimension">The dimension of the input vector passed
    /// to function and gradient.</param>
    public DoubleVectorParameterizedDelegate( Func<DoubleVector, DoubleVector, double> function,
      Action<DoubleVector, DoubleVector, DoubleVector> gradient, int xDimension ) : base( xDimension ) {
      Function = function;
      // Arguments come in the order function, gradient, dimension. The dimension is stored by the
      // base class.
      Gradient = gradient;
    }

    /// <summary>
    /// Instantiates a DoubleParameterizedVectorFunction object
    /// from a function delegate, using the default gradient with respect to parameters.
    /// </summary>
    /// <param name="function">Function delegate.</param>
    /// <param name="xDimension">The dimension of the input vector passed
    /// to function.</param>
    public DoubleVectorParameterizedDelegate( Func<DoubleVector, DoubleVector, double> function, int xDimension )
      : base( xDimension ) {

      Function = function;
      // The default routes to the base finite-difference gradient, which checks x against
      // XDimension and grad against parameters.
      Gradient = DefaultGradient;
    }

    /// <summary>
    /// Gets or sets the function delegate held by this object.
    /// </summary>
    public Func<DoubleVector, DoubleVector, double> Function {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the gradient function delegate held by this object.
    /// </summary>
    public Action<DoubleVector, DoubleVector, DoubleVector> Gradient {
      get;
      set;
    }

    private void DefaultGradient( DoubleVector parameters, DoubleVector x, DoubleVector grad ) {
      // The base qualifier is required. An unqualified call would reach the override and invoke
      // Gradient again, recursing without end.
      base.GradientWithRespectToParams( parameters, x, ref grad );
    }
   
    /// <summary>
    /// Evaluates held function delegate.
    /// </summary>
    /// <param name="parameters">
    /// A <c>DoubleVector</c> of size n, where <c>n</c> is specific
    /// to the function being evaluated.
    /// </param>
    /// <param name="x">The vector input to function.</param>    
    /// <returns>Result of evaluating function.</returns>
    public override double Evaluate( DoubleVector parameters, DoubleVector x ) {
      return Function( parameters, x );
    }

    /// <summary>
    /// This forwards straight to the delegate. A user-supplied gradient gets no dimension checks.
    /// </summary>
    public override void GradientWithRespectToParams(
      DoubleVector parameters, DoubleVector x, ref DoubleVector grad) {
      Gradient( parameters, x, grad );
    }

    /// <summary>
    /// Creates a deep copy of a <c>DoubleVectorParameterizedDelegate</c> object.
    /// </summary>
    /// <returns>A deep copy of the object.</returns>
    public override object Clone() {
      // XDimension is passed explicitly because the constructor does not copy it from this object.
      if ( Gradient != null && Gradient.Equals( new Action<DoubleVector, DoubleVector, DoubleVector>( DefaultGradient ) ) ) {
        return new DoubleVectorParameterizedDelegate(
          (Function != null) ? (Func<DoubleVector, DoubleVector, double>)Function.Clone() : null,
          XDimension );
      }
      return new DoubleVectorParameterizedDelegate(
        (Function != null) ? (Func<DoubleVector, DoubleVector, double>)Function.Clone() : null,
        (Gradient != null) ? (Action< DoubleVector, DoubleVector, DoubleVector>)Gradient.Clone() : null,
        XDimension);
    }
  }
}
