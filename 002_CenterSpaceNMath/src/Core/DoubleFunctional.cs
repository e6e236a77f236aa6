using System;

namespace CenterSpace.NMath.Core {
  /// <summary>Abstract base class representing a real-valued function of multiple
  /// variables.</summary>
  /// <remarks>
  /// <para>Real-valued functions of multiple variables are used in, e.g., finite-dimensional
  /// optimization. A function of <font face="Times New Roman"><i>n</i></font> variables is
  /// a mapping from an <font face="Times New Roman"><i>n</i></font>-dimensional space (&#x211d;<sup><font face="Times New Roman">
  /// <i>n</i></font></sup>) to a scalar. For example, the sphere function is given
  /// by</para>
  /// <para> <code>f(x<sub>0</sub>,x<sub>1</sub>,&#x2026;,x<sub>n-1</sub>) = x<sub>0</sub><sup>2</sup>
  /// + x<sub>1</sub><sup>2</sup> + &#x2026; + x<sub>n-1</sub><sup>2</sup></code></para>
  /// <para>The class <b>DoubleFunctional</b> represents functions of multiple variables. Its
  /// argument is a <see cref="DoubleVector"/> and its range is a <see cref="double"/>.
  /// It is declared <see langword="abstract"/>, and therefore can't be instantiated.</para>
  /// <para>To define a new kind of real-valued functions of multiple variables, simply
  /// derive a new class from <b>DoubleFunctional</b> and define the <see cref="Evaluate(DoubleVector)"/>
  /// function.</para>
  /// <para> <b>DoubleFunctional</b> also overrides the vector-valued <b>Evaluate</b> method,
  /// which stores the value of the function at <c>x</c> in <c>y[0]</c>. It also
  /// overrides the <b>Jacobian</b> method which computes the first partial derivatives
  /// of the function by means of <see cref="Gradient(DoubleVector, DoubleVector)"/>.</para>
  /// <para>The gradient is approximated by central differences. For each independent
  /// variable the step is <c>.0001 * x[i]</c> in absolute value, but no smaller than the
  /// central difference delta (1.0e-6 by default). The function is evaluated at
  /// <c>x[i] - delta</c> and <c>x[i] + delta</c>, and each position is restored after
  /// calculating the difference.</para>
  /// <para>The <b>DoubleFunctional</b> class also provides negation, addition, subtraction,
  /// multiplication, and division operators. These operators return
  /// <see cref="DoubleFunctionalDelegate"/> objects representing the new function.</para>
  /// </remarks>
  public abstract class DoubleFunctional : DoubleMultiVariableFunction {

    /// <summary>The vector-valued function to be implemented by classes derived from the
    /// abstract base class.</summary>
    public abstract double Evaluate( DoubleVector x );

    /// <summary>Constructs a functional with <paramref name="xDimension"/> independent variables.</summary>
    public DoubleFunctional( int xDimension )
      : base( xDimension, 1 ) {
      // The default lower bound on the finite-difference step. It keeps the step from being zero
      // at x[i] = 0.
      centralDifferenceDelta_ = 1e-6;
    }

    /// <summary>Copy constructor.</summary>
    public DoubleFunctional( DoubleFunctional other )
      : base( other ) {
    }

    internal DoubleFunctional() { }

    /// <summary>Evaluate function at a particular value.</summary>
    /// <param name="x">The value at which the function is evaluated.</param>
    public virtual double Evaluate( double[] x ) {
      DoubleVector theVector = new DoubleVector( new DoubleDataBlock( x, 0 ), x.Length, 1 );
      return Evaluate( theVector );
    }

    /// <summary>Evaluate function at a particular value.</summary>
    /// <param name="x">The value at which the function is evaluated.</param>
    /// <param name="y">On return, the value of the function at <paramref name="x"/>.</param>
    public override void Evaluate( DoubleVector x, ref DoubleVector y ) {
      // The base is built with a range dimension of 1, so only y[0] is written.
      y[0] = Evaluate( x );
    }


    /// <summary>Evaluate the Jacobian (the first partial derivatives) of the function at a particular value.</summary>
    /// <remarks>
    /// <para><paramref name="jac"/> is a row vector that has the same length as the dimension of
    /// <paramref name="x"/>.</para>
    /// </remarks>
    /// <param name="x">At which the Jacobian is evaluated.</param>
    /// <param name="jac">On return, <paramref name="x"/> set to the value first partial derivatives of function valued at <paramref name="x"/>.</param>
    ///  <exception cref="InvalidArgumentException">Thrown if <paramref name="jac"/> does not have exactly one row.</exception>
    public override void Jacobian( DoubleVector x, ref DoubleMatrix jac ) {
      // A functional has a single output, so its Jacobian is one row holding the gradient.
      if (jac.Rows != 1) {
        throw new InvalidArgumentException(
          String.Format( "The jac input is a matrix with {0} rows and {1} columns. DoubleMultiVariateFunctionals " +
                         "have dimension {0}x1 Jacobians.", XDimension, jac.Rows, jac.Cols ) );
      }
      var _jac = jac.Row( 0 );
      this.Gradient( x, _jac );
    }


    /// <summary>Evaluate the Gradient of the function at a particular value.</summary>
    /// <remarks>
    /// <para><paramref name="grad"/> is a row vector with the same length as the dimensionality
    /// of the range of the function.</para>
    /// </remarks>
    /// <param name="x">The value at which the Gradient is evaluated.</param>
    /// <param name="grad">On return, The gradient of the function at <paramref name="x"/></param>
    /// <exception cref="InvalidArgumentException">Thrown if <paramref name="grad"/> is not the
    /// same length as <paramref name="x"/>.</exception>
    public virtual void Gradient( DoubleVector x, DoubleVector grad ) {
      // grad is validated before x, so a wrong grad length is reported first.
      if (grad.Length != XDimension) {
        throw new InvalidArgumentException(
          String.Format( "Length of gradient ({0}) must match dimension of x ({1}).",
                         XDimension, grad.Length ) );
      }
      if (x.Length != XDimension) {
        throw new InvalidArgumentException(
          String.Format( "Length of x ({1}) must match dimension of x defined in constructor ({0}).",
                         XDimension, x.Length ) );
      }
      double h2, h0, orig;
      double h;
      for (int i = 0; i < x.Length; i++) {
        // The step is relative, 1e-4 * |x[i]|, with centralDifferenceDelta_ as its lower bound.
        // For example, x[i] = 50 gives h = 0.005, and x[i] = 0 gives h = 1e-6.
        h = 1e-4 * x[i]; // multiply by a small factor.
        h = Math.Abs( h );
        if (h < this.centralDifferenceDelta_) h = this.centralDifferenceDelta_;
        // x itself is perturbed and then restored. If Evaluate throws before the restore, x keeps
        // the shifted coordinate.
        orig = x[i];
        x[i] -= h;
        h0 = Evaluate( x );
        x[i] = orig + h;
        h2 = Evaluate( x );
        x[i] = orig; // restore original coordinate.
        // This is the central difference (f(x+h) - f(x-h)) / (2h), whose truncation error shrinks
        // with h².
        h = 1.0/(2.0*h);
        grad[i] = (h2 - h0)*h;
      }
    }


    /// <summary>Compute the Gradient of the function at a particular value.</summary>
    /// <param name="x">The value at which the Gradient is computed.</param>
    public DoubleVector Gradient( DoubleVector x ) {
      DoubleVector grad = new DoubleVector( x.Length );
      Gradient( x, grad );
      return grad;
    }

    /// <summary>Negates a <see cref="DoubleFunctional"/> and returns a
    /// <see cref="DoubleFunctionalDelegate"/> representing the new function.</summary>
    /// <param name="f">The <see cref="DoubleFunctional"/> to negate.</param>
    /// <returns>A <see cref="DoubleFunctionalDelegate"/> representing the new function.</returns>
    public static DoubleFunctional operator -(DoubleFunctional f) {
      Func<DoubleVector, double> function = (v) => { return -f.Evaluate( v ); }; 
      Action<DoubleVector,DoubleVector> functionGradient = (v, g) => {
                                                         f.Gradient( v, g );
                                                         DoubleVector negativeGradient = g.Scale(-1);
                                                         };
      // The lambdas capture f, so the new functional follows any later state changes of f.
      return new DoubleFunctionalDelegate(f.XDimension, function, functionGradient);
    }

    /// <summary>Adds a <see cref="DoubleFunctional"/> to another returning a
    /// <see cref="DoubleFunctionalDelegate"/>.</summary>
    /// <param name="f">The left hand <see cref="DoubleFunctional"/>.</param>
    /// <param name="g">The right hand <see cref="DoubleFunctional"/>.</param>
    /// <returns>A <see cref="DoubleFunctionalDelegate"/> representing the new functional.</returns>
    /// <exception cref="MismatchedSizeException">Thrown if <paramref name="f"/> and <paramref name="g"/>
    /// are different sizes.</exception>
    public static DoubleFunctional operator +(DoubleFunctional f, DoubleFunctional g) {
      // Dimensions are checked when the functionals are combined, not on each evaluation.
      if (f.XDimension != g.XDimension) {
        throw new MismatchedSizeException("Functional to add are different sizes.");
      }
      Func<DoubleVector, double> function = ( v ) => {
                                            return f.Evaluate( v ) + g.Evaluate( v );
                                          };
      // g's gradient is computed into a separate vector because g2 already holds f's gradient at
      // that point.
      Action<DoubleVector, DoubleVector> functionGradient = ( v, g2 ) => {
                                                          f.Gradient( v, g2 );
                                                          DoubleVector tempGradient = 
                                                            new DoubleVector(g.XDimension);
                                                          g.Gradient( v, tempGradient );
                                                          for (int i = 0; i < g2.Length; i++) {
                                                            g2[i] += tempGradient[i];
                                                          }
                                                          };
      return new DoubleFunctionalDelegate(f.XDimension, function, functionGradient);
    }

    /// <summary>Adds another a number to a <see cref="DoubleFunctional"/>.</summary>
    /// <param name="f">The left hand <see cref="DoubleFunctional"/>.</param>
    /// <param name="a">A right hand <see cref="double"/>.</param>
    /// <returns>A <see cref="DoubleFunctionalDelegate"/> representing the new functional.</returns>
    public static DoubleFunctional operator +(DoubleFunctional f, double a) {
      Func<DoubleVector, double> function = ( v ) => {
        return f.Evaluate( v ) + a;
      };
      // Adding a constant leaves the gradient unchanged.
      Action<DoubleVector, DoubleVector> functionGradient = ( v, g2 ) => {
        f.Gradient( v, g2 );
        };
      return new DoubleFunctionalDelegate( f.XDimension, function, functionGradient );
    }

    /// <summary>Adds another a <see cref="DoubleFunctional"/> to a  number.</summary>
    /// <param name="a">One of the numbers to add.</param>
    /// <param name="f">One of the <see cref="DoubleFunctional"/>s to add.</param>
    /// <returns>A <see cref="DoubleFunctionalDelegate"/> representing the new functional.</returns>
    public static DoubleFunctional operator +(double a, DoubleFunctional f) {
      return f + a;
    }

    /// <summary>Subtracts a <see cref="DoubleFunctional"/> to another returning a
    /// <see cref="DoubleFunctionalDelegate"/>.</summary>
    /// <param name="f">The left hand <see cref="DoubleFunctional"/>.</param>
    /// <param name="g">The right hand <see cref="DoubleFunctional"/>.</param>
    /// <returns>A <see cref="DoubleFunctionalDelegate"/> representing the new functional.</returns>
    /// <exception cref="MismatchedSizeException">Thrown if <paramref name="f"/> and <paramref name="g"/>
    /// are different sizes.</exception>
    public static DoubleFunctional operator -(DoubleFunctional f, DoubleFunctional g) {
      if (f.XDimension != g.XDimension) {
        throw new MismatchedSizeException("Functional to subtract are different sizes.");
      }
      Func<DoubleVector, double> function = ( v ) => {
        return f.Evaluate( v ) - g.Evaluate( v );
      };
      // The same scheme as addition, except g's gradient is subtracted entry by entry.
      Action<DoubleVector, DoubleVector> functionGradient = ( v, g2 ) => {
        f.Gradient( v, g2 );
        DoubleVector tempGradient = new DoubleVector( g.XDimension );
        g.Gradient( v, tempGradient );
        for (int i = 0; i < g2.Length; i++) {
          g2[i] -= tempGradient[i];
        }
      };
      return new DoubleFunctionalDelegate( f.XDimension, function, functionGradient );
    }

    /// <summary>Subtracts another a number to a <see cref="DoubleFunctional"/>.</summary>
    /// <param name="f">The left hand <see cref="DoubleFunctional"/>.</param>
    /// <param name="a">A right hand <see cref="double"/>.</param>
    /// <returns>A <see cref="DoubleFunctionalDelegate"/> representing the new functional.</returns>
    public static DoubleFunctional operator -(DoubleFunctional f, double a) {
      Func<DoubleVector, double> function = ( v ) => {
        return f.Evaluate( v ) - a;
      };
      Action<DoubleVector, DoubleVector> functionGradient = ( v, g2 ) => {
        f.Gradient( v, g2 );
      };
      return new DoubleFunctionalDelegate( f.XDimension, function, functionGradient );
    }

    /// <summary>Subtracts a <see cref="DoubleFunctional"/> from a number.</summary>
    /// <param name="a">The number to subtract from.</param>
    /// <param name="f">The <see cref="DoubleFunctional"/> to subtract.</param>
    /// <returns>A <see cref="DoubleFunctionalDelegate"/> representing the new functional.</returns>
    public static DoubleFunctional operator -(double a, DoubleFunctional f) {
      Func<DoubleVector, double> function = ( v ) => {
        return a - f.Evaluate( v );
      };
      Action<DoubleVector, DoubleVector> functionGradient = ( v, g2 ) => {
        f.Gradient( v, g2 );
        // The derivative of a - f is the negated gradient of f.
        g2.Scale( -1.0 );
      };
      return new DoubleFunctionalDelegate( f.XDimension, function, functionGradient );
    }

    /// <summary>Multiplies a scalar against a functional.</summary>
    /// <param name="f">The functional to multiply.</param>
    /// <param name="a">The scalar to multiply against the functional.</param>
    /// <returns>A <see cref="DoubleFunctionalDelegate"/> representing the new functional.</returns>
    public static DoubleFunctional operator *(DoubleFunctional f, double a) {
      Func<DoubleVector, double> function = ( v ) => {
        return f.Evaluate( v ) * a;
      };
      Action<DoubleVector, DoubleVector> functionGradient = ( v, g2 ) => {
        f.Gradient( v, g2 );
        DoubleVector scaledGradient = g2.Scale( a );
      };
      return new DoubleFunctionalDelegate( f.XDimension, function, functionGradient );
    }

    /// <summary>Multiplies a scalar against a functional.</summary>
    /// <param name="a">The scalar to multiply against the functional.</param>
    /// <param name="f">The functional to multiply.</param>
    /// <returns>A <see cref="DoubleFunctionalDelegate"/> representing the new functional.</returns>
    public static DoubleFunctional operator *(double a, DoubleFunctional f) {
      return f * a;
    }

    /// <summary>Divides a functional by a scalar.</summary>
    /// <param name="f">The functional to divide.</param>
    /// <param name="a">The scalar to divide the functional by.</param>
    /// <returns>A <see cref="DoubleFunctionalDelegate"/> representing the new functional.</returns>
    /// <exception cref="InvalidArgumentException">Thrown if <paramref name="a"/> is 0.</exception>
    public static DoubleFunctional operator /(DoubleFunctional f, double a) {
      // This check makes division by zero throw. Otherwise the reciprocal would silently become
      // infinity.
      if(a == 0.0) throw new InvalidArgumentException("Tried to divide by zero.");
      // Dividing by a is done as multiplying by 1/a, so the result is built by the
      // scalar-multiplication operator.
      return (1.0 / a) * f;
    }
  }
} // eof namespace CenterSpace.NMath.Core
