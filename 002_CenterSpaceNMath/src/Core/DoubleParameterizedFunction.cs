using System;
using ArnoldiSupport;

namespace CenterSpace.NMath.Core {
  /// <summary>
  /// An abstract base class for parameterized mathematical functions from double
  /// to double that allows for computing the gradient of the function with
  /// respect to the function's parameters.
  /// </summary>
  /// <seealso cref="DoubleParameterizedDelegate"/>
  [Serializable]
  public abstract class DoubleParameterizedFunction : ICloneable {

    /// <summary>
    /// Evaluates the function at a parameters specified by the <c>DoubleVector</c>
    /// <c>parameters</c>.
    /// </summary>
    /// <param name="parameters">
    /// A <c>DoubleVector</c> of size n, where <c>n</c> is specific
    /// to the function being evaluated.
    /// </param>
    /// <param name="x">Where the function should be evaluated.</param>
    /// <returns>The function evaluated at <c>x</c>.</returns>
    public abstract double Evaluate( DoubleVector parameters, double x );

    /// <summary>
    /// Evaluates the specified function at the x-values in the specified <c>DoubleVector</c>,
    /// and returns the result in the corresponding entries of <c>y</c>.
    /// </summary>
    /// <param name="parameters">
    /// A <c>DoubleVector</c> of size n, where <c>n</c> is specific
    /// to the function being evaluated.
    /// </param>
    /// <param name="x">
    /// The independent variables as a <c>DoubleVector</c>.
    /// </param>
    /// <param name="y">
    /// Return value. The dependent variables of the evaluation.
    /// </param>
    public virtual void Evaluate( DoubleVector parameters, DoubleVector x, ref DoubleVector y ) {
      // y must be preallocated to the length of x. It is filled in place and never replaced,
      // despite being passed by ref.
      if (x.Length != y.Length) {
        throw new InvalidArgumentException( string.Format(
            ResourceLookup.GetString(39574), x.Length, y.Length ) );
      }

      // An empty x leaves y untouched.
      for (int i = 0; i < x.Length; i++) {
        y[i] = Evaluate( parameters, x[i] );
      }
    }

    /// <summary>
    /// Computes the gradient of this function with respect to the parameters,
    /// evaluating the Functor at the specified <c>DoubleVector</c>
    /// returning the gradient in <c>grad</c>.
    /// </summary>
    /// <param name="parameters">
    /// A <c>DoubleVector</c> of size n, where <c>n</c> is specific
    /// to the function being evaluated.
    /// </param>
    /// <param name="x">The argument for whom the gradient should be computed.</param>
    /// <param name="grad">Return value. The gradient of this function with
    /// respect to its parameters. A <c>DoubleVector</c> of size n, where
    /// <c>n</c> is specific to the function being evaluated.</param>
    public virtual void GradientWithRespectToParams(
      DoubleVector parameters,
      double x,
      ref DoubleVector grad ) {
      if (parameters.Length != grad.Length) {
        throw new InvalidArgumentException( string.Format(
            ResourceLookup.GetString(39752), parameters.Length, grad.Length ) );
      }

      for (int i = 0; i < parameters.Length; i++) {
        double origPt = parameters[i];

        // The step is 1e-4 of the parameter's magnitude, but never below CentralDifferenceDelta.
        // With the default 1e-6, p = 50 gives 0.005, while p = 0.002 gives 2e-7, which is raised
        // to 1e-6.
        double delta = 0.0001 * parameters[i];
        delta = Math.Abs( delta );
        if (delta < centralDifferenceDelta_) {
          delta = centralDifferenceDelta_;
        }

        // The caller's parameters vector is changed in place during the two evaluations. If
        // Evaluate throws, the entry keeps its shifted value.
        parameters[i] -= delta;
        double fm = Evaluate( parameters, x );
        parameters[i] = origPt + delta;
        double fp = Evaluate( parameters, x );
        // Restoring the saved value, rather than subtracting delta, avoids rounding drift in the
        // parameter.
        parameters[i] = origPt; // restore orig parameter

        // grad = (f(p+d) - f(p-d)) / (2d). For f = p*p at p = 3 with d = 1e-6, the difference is
        // 1.2e-5, and 1.2e-5 * 0.5 / 1e-6 = 6.
        delta = 0.5 / delta;
        grad[i] = (fp - fm) * delta;
      }
    }

    /// <summary>
    /// Gets or sets the delta value used when calling the
    /// default to compute the gradient through finite differences.
    /// </summary>
    /// <value><c>CentralDifferenceDelta</c> = delta.</value>
    public double CentralDifferenceDelta {
      get {
        return centralDifferenceDelta_;
      }
      set {
        centralDifferenceDelta_ = value;
      }
    }

    /// <summary>
    /// Creates a <c>DoubleParameterizedFunction</c> object with <c>CentralDifferenceDelta = 1.0e-6</c>.
    /// </summary>
    public DoubleParameterizedFunction() {
    }

    /// <summary>
    /// Creates a <c>DoubleParameterizedFunction</c> object with <c>CentralDifferenceDelta = delta</c>.
    /// </summary>
    public DoubleParameterizedFunction( double centralDifferenceDelta ) {
      centralDifferenceDelta_ = centralDifferenceDelta;
    }

    /// <summary>
    /// Creates a new <c>DoubleParameterizedFunction</c> object
    /// that is a copy of an existing <c>DoubleParameterizedFunction</c>
    /// object.
    /// </summary>
    /// <param name="other">Object to copy.</param>
    public DoubleParameterizedFunction( DoubleParameterizedFunction other ) {
      centralDifferenceDelta_ = other.centralDifferenceDelta_;
    }

    /// <summary>
    /// Creates a copy of this <c>DoubleParameterizedFunction</c> object.
    /// </summary>
    /// <returns>A copy of this <c>DoubleParameterizedFunction</c> object</returns>
    /// <remarks>By default, <c>Clone()</c> throws a <c>System.NotImplementedException</c>.</remarks>
    public virtual object Clone() {
      throw new NotImplementedException(
          ResourceLookup.GetString(39968) );
    }

    /// <summary>
    /// This default serves both as the step and as the lower bound on the relative step.
    /// </summary>
    private double centralDifferenceDelta_ = 1.0e-6;
  }
}
