using System;
using ArnoldiSupport;

namespace CenterSpace.NMath.Core {
  /// <summary>
  /// An abstract base class for parameterized linear output functions, that is
  /// functionals with <c>DoubleVector</c> input and <c>double</c> output,
  /// that allows for computing the gradient of the function with respect to
  /// the function's parameters.
  /// </summary>
  /// <seealso cref="DoubleVectorParameterizedDelegate"/>
  [Serializable]
  public abstract class DoubleParameterizedFunctional : ICloneable {

    /// <summary>
    /// Evaluates the functional at the specified input vector <c>x</c>.
    /// </summary>
    /// <param name="parameters">
    /// A <c>DoubleVector</c> of size n, where <c>n</c> is specific
    /// to the function being evaluated.
    /// </param>
    /// <param name="x">The input vector.</param>
    /// <returns>The result of the evaluation.</returns>
    public abstract double Evaluate( DoubleVector parameters, DoubleVector x );

    /// <summary>
    /// Evaluates the functional at each row of the specified matrix.
    /// </summary>
    /// <param name="parameters">
    /// A <c>DoubleVector</c> of size n, where <c>n</c> is specific
    /// to the functional being evaluated.
    /// </param>
    /// <param name="X">The matrix whose rows are the input to the functional.</param>
    /// <param name="y">
    /// Return value. A <c>DoubleVector</c> whose length is the number of rows of
    /// <c>X</c> equal to to <c>f(x)</c> for the corresponding input vector in
    /// <c>X</c>.
    /// </param>
    public virtual void Evaluate( DoubleVector parameters, DoubleMatrix X, ref DoubleVector y ) {
      // Each row of X is one input, so the column count must equal XDimension, and y needs one
      // entry per row.
      if (xDimension_ != X.Cols) {
        throw new InvalidArgumentException( string.Format(
            ResourceLookup.GetString(40122), xDimension_, X.Cols ) );
      }

      if (X.Rows != y.Length) {
        throw new InvalidArgumentException( string.Format(
            ResourceLookup.GetString(40249), X.Rows, y.Length ) );
      }

      // y is filled in place. A matrix with no rows leaves y untouched.
      for (int i = 0; i < X.Rows; i++) {
        y[i] = Evaluate( parameters, X.Row( i ) );
      }
    }

    /// <summary>
    /// Computes the gradient of this functional with respect to its parameters.
    /// </summary>
    /// <param name="parameters">
    /// A <c>DoubleVector</c> of size n, where <c>n</c> is specific
    /// to the functional.
    /// </param>
    /// <param name="x">The argument for whom the gradient should be computed.</param>
    /// <param name="grad">Return value. The gradient of this functional with
    /// respect to its parameters. A <c>DoubleVector</c> of size n, where
    /// <c>n</c> is specific to the functional.</param>
    public virtual void GradientWithRespectToParams(
      DoubleVector parameters,
      DoubleVector x,
      ref DoubleVector grad ) { 
      // x is only checked, never perturbed. It is held fixed while the parameters vary.
      if (xDimension_ != x.Length) {
        throw new InvalidArgumentException( string.Format(
            ResourceLookup.GetString(40122), xDimension_, x.Length ) );
      }

      // The gradient has one entry per parameter, so grad must match the length of parameters.
      if (parameters == null || parameters.Length != grad.Length) {
        throw new InvalidArgumentException( string.Format(
            ResourceLookup.GetString(40459), grad.Length, parameters.Length ) );
      }

      for (int i = 0; i < parameters.Length; i++) {
        double origPt = parameters[i];

        // This is the same rule as for scalar functions: 1e-4 of |p|, floored at
        // CentralDifferenceDelta.
        double delta = 0.0001 * parameters[i];
        delta = Math.Abs( delta );
        if (delta < centralDifferenceDelta_) {
          delta = centralDifferenceDelta_;
        }

        // parameters is modified in place and restored after both evaluations. An exception from
        // Evaluate leaves the entry shifted.
        parameters[i] -= delta;
        double fm = Evaluate( parameters, x );

        parameters[i] = origPt + delta;
        double fp = Evaluate( parameters, x );

        parameters[i] = origPt; // restore orig parameter

        // Multiplying by 0.5/delta gives (f(p+d) - f(p-d)) / (2d).
        delta = 0.5 / delta;
        grad[i] = (fp - fm) * delta;
      }
    }

    /// <summary>
    /// Gets or sets the dimension of the functional's domain.
    /// </summary>
    /// <value>The dimension of the functional's domain.</value>
    public int XDimension {
      get {
        return xDimension_;
      }
      set {
        xDimension_ = value;
      }
    }
    private int xDimension_;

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
    private double centralDifferenceDelta_ = 1.0e-6;

    /// <summary>
    /// Creates a <c>DoubleParameterizedFunctional</c> object with <c>xDimension_ = xDimension</c>
    /// and <c>CentralDifferenceDelta = 1.0e-6</c>.
    /// </summary>
    /// <param name="xDimension">The dimension of the input vector this functional takes.</param>
    public DoubleParameterizedFunctional( int xDimension ) {
      xDimension_ = xDimension;
    }

    /// <summary>
    /// Creates a new <c>DoubleParameterizedFunctional</c> object
    /// that is a copy of an existing <c>DoubleParameterizedFunctional</c>
    /// object.
    /// </summary>
    /// <param name="other">Object to copy.</param>
    public DoubleParameterizedFunctional( DoubleParameterizedFunctional other ) {
      xDimension_ = other.xDimension_;
      centralDifferenceDelta_ = other.centralDifferenceDelta_;
    }

    /// <summary>
    /// Creates a copy of this <c>DoubleParameterizedFunctional</c> object.
    /// </summary>
    /// <returns>A copy of this <c>DoubleParameterizedFunctional</c> object</returns>
    /// <remarks>By default, <c>Clone()</c> throws a <c>System.NotImplementedException</c>.</remarks>
    public virtual object Clone() {
      throw new NotImplementedException();
    }
  }
}
