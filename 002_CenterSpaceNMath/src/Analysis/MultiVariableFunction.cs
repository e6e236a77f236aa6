using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis {
  /// <summary>
  /// Represents a multivariate real-valued function.
  /// </summary>
  /// <remarks>
  /// This class is used to pass a function into algorithms that expect
  /// a procedure to evaluate, such as an optimization procedure.  A
  /// <see cref="MultiVariableFunction"/> wraps a function that
  /// takes a <see cref="DoubleVector"/> and returns a double.
  /// </remarks>
  public class MultiVariableFunction : ICloneable {

    #region Persistence Constants

    private const string kFunctionName = "Function";

    #endregion Persistence Constants

    #region Private Fields

    /// <summary>
    /// Every arithmetic operator composes through this delegate.
    /// </summary>
    protected Func<DoubleVector, double> function_;

    #endregion Private Fields

    #region Constructors

    protected MultiVariableFunction() { }

    /// <summary>
    /// Initializes a new instance of the <see cref="MultiVariableFunction"/> class.
    /// </summary>
    public MultiVariableFunction( Func<DoubleVector, double> function ) {
      // A null delegate is stored as is; the failure only shows when the function is evaluated or
      // cloned.
      function_ = function;
    }

    #endregion Constructors

    #region Accessing

    public Func<DoubleVector, double> Func {
      get { return function_; }
    }

    /// <summary>
    /// Clone copies the delegate, so the copy keeps the same target object, and any state captured
    /// by the wrapped function is shared between the original and the copy.
    /// </summary>
    public virtual object Clone() {
      MultiVariableFunction f = new MultiVariableFunction();
      f.function_ = (Func<DoubleVector, double>)function_.Clone();
      return f;
    }

    #endregion Accessing

    #region Evaluation

    /// <summary>
    /// Evaluates this function.
    /// </summary>
    /// <param name="v">
    /// The <see cref="DoubleVector">vector</see> for which to evaluate the function.
    /// </param>
    /// <returns>
    /// The value of this function at <paramref name="v"/>.
    /// </returns>
    public virtual double Evaluate( DoubleVector v ) {
      return function_( v );
    }

    #endregion Evaluation

    #region Conversion

    /// <summary>
    /// The implicit conversion lets a plain delegate be used directly in the operators below, such
    /// as f + g.
    /// </summary>
    public static implicit operator MultiVariableFunction( Func<DoubleVector, double> f ) {
      return new MultiVariableFunction( f );
    }

    #endregion Conversion

    #region Operators

    /// <summary>
    /// Negates this function.
    /// </summary>
    /// <remarks>
    /// Returns a <see cref="MultiVariableFunction"/> instance that represents the
    /// negative of this function.
    /// </remarks>
    public static MultiVariableFunction Negate( MultiVariableFunction f ) {
      return -f;
    }

    /// <summary>
    /// Adds two <see cref="MultiVariableFunction"/> instances together.
    /// </summary>
    /// <returns>
    /// A <see cref="MultiVariableFunction"/> instance that represents the sum
    /// of <paramref name="f"/> and <paramref name="g"/>.
    /// </returns>
    public static MultiVariableFunction Add( MultiVariableFunction f, MultiVariableFunction g ) {
      return f + g;
    }

    /// <summary>
    /// Adds a scalar to a <see cref="MultiVariableFunction"/> instance.
    /// </summary>
    /// <returns>
    /// A <see cref="MultiVariableFunction"/> instance that represents the sum
    /// of f and s.
    /// </returns>
    public static MultiVariableFunction Add( MultiVariableFunction f, double s ) {
      return f + s;
    }

    /// <summary>
    /// Adds a scalar to a <see cref="MultiVariableFunction"/> instance.
    /// </summary>
    /// <returns>
    /// A <see cref="MultiVariableFunction"/> instance that represents the sum
    /// of f and s.
    /// </returns>
    public static MultiVariableFunction Add( double s, MultiVariableFunction f ) {
      return s + f;
    }

    /// <summary>
    /// Subtracts a <see cref="MultiVariableFunction"/> instance from another.
    /// </summary>
    /// <returns>
    /// A <see cref="MultiVariableFunction"/> instance that represents the difference
    /// of <paramref name="f"/> and <paramref name="g"/>.
    /// </returns>
    public static MultiVariableFunction Subtract( MultiVariableFunction f, MultiVariableFunction g ) {
      return f - g;
    }

    /// <summary>
    /// Subtracts a scalar from a <see cref="MultiVariableFunction"/> instance.
    /// </summary>
    /// <returns>
    /// A <see cref="MultiVariableFunction"/> instance that represents the difference
    /// of <paramref name="f"/> and <paramref name="s"/>.
    /// </returns>
    public static MultiVariableFunction Subtract( MultiVariableFunction f, double s ) {
      return f - s;
    }

    /// <summary>
    /// Subtracts a scalar from a <see cref="MultiVariableFunction"/> instance.
    /// </summary>
    /// <returns>
    /// A <see cref="MultiVariableFunction"/> instance that represents the difference
    /// of <paramref name="f"/> and <paramref name="s"/>.
    /// </returns>
    public static MultiVariableFunction Subtract( double s, MultiVariableFunction f ) {
      return s - f;
    }

    public static MultiVariableFunction Multiply( MultiVariableFunction f, MultiVariableFunction g ) {
      return f * g;
    }

    public static MultiVariableFunction Multiply( MultiVariableFunction f, double s ) {
      return f * s;
    }

    /// <summary>
    /// Multiplies a <see cref="MultiVariableFunction"/> instance by a scalar.
    /// </summary>
    /// <returns>
    /// A <see cref="MultiVariableFunction"/> instance that represents the product
    /// of <paramref name="f"/> and <paramref name="s"/>.
    /// </returns>
    public static MultiVariableFunction Multiply( double s, MultiVariableFunction f ) {
      return s * f;
    }

    /// <summary>
    /// Divides one <see cref="MultiVariableFunction"/> instance by another.
    /// </summary>
    /// <returns>
    /// A <see cref="MultiVariableFunction"/> instance that represents the quotient
    /// of <paramref name="f"/> and <paramref name="g"/>.
    /// </returns>
    public static MultiVariableFunction Divide( MultiVariableFunction f, MultiVariableFunction g ) {
      return f / g;
    }

    /// <summary>
    /// Divides one <see cref="MultiVariableFunction"/> instance by a scalar.
    /// </summary>
    /// <returns>
    /// A <see cref="MultiVariableFunction"/> instance that represents the quotient
    /// of <paramref name="f"/> and <paramref name="s"/>.
    /// </returns>
    public static MultiVariableFunction Divide( MultiVariableFunction f, double s ) {
      return f / s;
    }

    /// <summary>
    /// Divides a scalar by a <see cref="MultiVariableFunction"/> instance.
    /// </summary>
    /// <returns>
    /// A <see cref="MultiVariableFunction"/> instance that represents the quotient
    /// of <paramref name="f"/> and <paramref name="s"/>.
    /// </returns>
    public static MultiVariableFunction Divide( double s, MultiVariableFunction f ) {
      return s / f;
    }

    /// <summary>
    /// Negates this function.
    /// </summary>
    public static MultiVariableFunction operator -( MultiVariableFunction f ) {
      // Each composition captures the operands' current delegates through Func, not the wrapper
      // objects, so later changes in a subclass's Evaluate override are not seen by the combined
      // function.
      return new MultiVariableFunction( new NegatedFunction( f ).Evaluate9 );
    }

    /// <summary>
    /// Adds two <see cref="MultiVariableFunction"/> instances.
    /// </summary>
    public static MultiVariableFunction operator +( MultiVariableFunction f, MultiVariableFunction g ) {
      return new MultiVariableFunction( new SumOfFunctions( f, g ).Evaluate3 );
    }

    /// <summary>
    /// Adds a <see cref="MultiVariableFunction"/> instance to a scalar.
    /// </summary>
    /// <returns>
    /// A <see cref="MultiVariableFunction"/> instance that represents the sum
    /// of <paramref name="f"/> and <paramref name="s"/>.
    /// </returns>
    public static MultiVariableFunction operator +( MultiVariableFunction f, double s ) {
      return new MultiVariableFunction( new ConstantPlusFunction( f, s ).Evaluate8 );
    }

    /// <summary>
    /// Adds a <see cref="MultiVariableFunction"/> instance to a scalar.
    /// </summary>
    /// <returns>
    /// A <see cref="MultiVariableFunction"/> instance that represents the sum
    /// of <paramref name="f"/> and <paramref name="s"/>.
    /// </returns>
    public static MultiVariableFunction operator +( double s, MultiVariableFunction f ) {
      // Scalar addition commutes, so both operand orders share one implementation.
      return new MultiVariableFunction( new ConstantPlusFunction( f, s ).Evaluate8 );
    }


    /// <summary>
    /// Subtracts one <see cref="MultiVariableFunction"/> instance from another.
    /// </summary>
    public static MultiVariableFunction operator -( MultiVariableFunction f, MultiVariableFunction g ) {
      return new MultiVariableFunction( new DifferenceOfFunctions( f, g ).Evaluate2 );
    }

    /// <summary>
    /// Subtracts a scalar from a <see cref="MultiVariableFunction"/> instance.
    /// </summary>
    /// <returns>
    /// A <see cref="MultiVariableFunction"/> instance that represents the difference
    /// of <paramref name="f"/> and <paramref name="s"/>.
    /// </returns>
    public static MultiVariableFunction operator -( MultiVariableFunction f, double s ) {
      // Subtracting a scalar reuses the constant-plus form with the sign flipped: f - 3 evaluates
      // as -3 + f(v).
      return new MultiVariableFunction( new ConstantPlusFunction( f, -s ).Evaluate8 );
    }

    /// <summary>
    /// Subtracts a scalar from a <see cref="MultiVariableFunction"/> instance.
    /// </summary>
    /// <returns>
    /// A <see cref="MultiVariableFunction"/> instance that represents the difference
    /// of <paramref name="f"/> and <paramref name="s"/>.
    /// </returns>
    public static MultiVariableFunction operator -( double s, MultiVariableFunction f ) {
      // Here the scalar comes first, so f(v) is negated: 3 - f evaluates as 3 - f(v). The
      // constant-plus form cannot express this order.
      return new MultiVariableFunction( new ConstantMinusFunction( s, f ).Evaluate4 );
    }

    /// <summary>
    /// Multiplies two <see cref="MultiVariableFunction"/> instances.
    /// </summary>
    public static MultiVariableFunction operator *( MultiVariableFunction f, MultiVariableFunction g ) {
      return new MultiVariableFunction( new ProductOfFunctions( f, g ).Evaluate6 );
    }

    /// <summary>
    /// Multiplies a <see cref="MultiVariableFunction"/> instance by a scalar.
    /// </summary>
    /// <returns>
    /// A <see cref="MultiVariableFunction"/> instance that represents the product
    /// of <paramref name="f"/> and <paramref name="s"/>.
    /// </returns>
    public static MultiVariableFunction operator *( MultiVariableFunction f, double s ) {
      return new MultiVariableFunction( new ScaledFunction( f, s ).Evaluate10 );
    }

    /// <summary>
    /// Multiplies a <see cref="MultiVariableFunction"/> instance by a scalar.
    /// </summary>
    /// <returns>
    /// A <see cref="MultiVariableFunction"/> instance that represents the product
    /// of <paramref name="f"/> and <paramref name="s"/>.
    /// </returns>
    public static MultiVariableFunction operator *( double s, MultiVariableFunction f ) {
      return new MultiVariableFunction( new ScaledFunction( f, s ).Evaluate10 );
    }

    /// <summary>
    /// Divides one <see cref="MultiVariableFunction"/> instance by another.
    /// </summary>
    public static MultiVariableFunction operator /( MultiVariableFunction f, MultiVariableFunction g ) {
      return new MultiVariableFunction( new QuotientOfFunctions( f, g ).Evaluate5 );
    }

    /// <summary>
    /// Divides one <see cref="MultiVariableFunction"/> instance by a scalar.
    /// </summary>
    /// <returns>
    /// A <see cref="MultiVariableFunction"/> instance that represents the quotient
    /// of <paramref name="f"/> and <paramref name="s"/>.
    /// </returns>
    public static MultiVariableFunction operator /( MultiVariableFunction f, double s ) {
      // Division by a scalar becomes multiplication by its reciprocal, computed once; s = 0 gives
      // an infinite factor rather than an exception.
      return new MultiVariableFunction( new ScaledFunction( f, 1.0 / s ).Evaluate10 );
    }

    /// <summary>
    /// Divides a scalar by a <see cref="MultiVariableFunction"/> instance.
    /// </summary>
    /// <returns>
    /// A <see cref="MultiVariableFunction"/> instance that represents the quotient
    /// of <paramref name="f"/> and <paramref name="s"/>.
    /// </returns>
    public static MultiVariableFunction operator /( double s, MultiVariableFunction f ) {
      // Dividing by a function follows floating-point rules, so a zero f(v) yields an infinity or
      // NaN and not an exception.
      return new MultiVariableFunction( new ConstantDividedByFunction( s, f ).Evaluate7 );
    }

    #endregion Operators

    #region Nested Classes

    /// <summary>
    /// Each nested class holds the operand delegates taken at composition time, and its Evaluate
    /// method becomes the delegate of the new function.
    /// </summary>
    private class SumOfFunctions {
      private Func<DoubleVector, double> f_;
      private Func<DoubleVector, double> g_;

      internal SumOfFunctions( MultiVariableFunction f, MultiVariableFunction g ) {
        f_ = f.Func;
        g_ = g.Func;
      }

      internal double Evaluate3( DoubleVector v ) {
        return f_( v ) + g_( v );
      }
    }

    private class ConstantPlusFunction {
      private double s_;
      private Func<DoubleVector, double> f_;

      internal ConstantPlusFunction( MultiVariableFunction f, double s ) {
        f_ = f.Func;
        s_ = s;
      }

      internal double Evaluate8( DoubleVector v ) {
        return s_ + f_( v );
      }
    }

    private class DifferenceOfFunctions {
      private Func<DoubleVector, double> f_;
      private Func<DoubleVector, double> g_;

      internal DifferenceOfFunctions( MultiVariableFunction f, MultiVariableFunction g ) {
        f_ = f.Func;
        g_ = g.Func;
      }

      internal double Evaluate2( DoubleVector v ) {
        return f_( v ) - g_( v );
      }
    }

    private class ConstantMinusFunction {
      private double s_;
      private Func<DoubleVector, double> f_;

      internal ConstantMinusFunction( double s, MultiVariableFunction f ) {
        f_ = f.Func;
        s_ = s;
      }

      internal double Evaluate4( DoubleVector v ) {
        return s_ - f_( v );
      }
    }

    private class NegatedFunction {
      private Func<DoubleVector, double> f_;

      internal NegatedFunction( MultiVariableFunction f ) {
        f_ = f.Func;
      }

      internal double Evaluate9( DoubleVector v ) {
        return -1.0 * f_( v );
      }
    }

    private class ProductOfFunctions {
      private Func<DoubleVector, double> f_;
      private Func<DoubleVector, double> g_;

      internal ProductOfFunctions( MultiVariableFunction f, MultiVariableFunction g ) {
        f_ = f.Func;
        g_ = g.Func;
      }

      internal double Evaluate6( DoubleVector v ) {
        return f_( v ) * g_( v );
      }
    }

    private class ScaledFunction {
      private double s_;
      private Func<DoubleVector, double> f_;

      internal ScaledFunction( MultiVariableFunction f, double s ) {
        f_ = f.Func;
        s_ = s;
      }

      internal double Evaluate10( DoubleVector v ) {
        return s_ * f_( v );
      }
    }

    private class QuotientOfFunctions {
      private Func<DoubleVector, double> f_;
      private Func<DoubleVector, double> g_;

      internal QuotientOfFunctions( MultiVariableFunction f, MultiVariableFunction g ) {
        f_ = f.Func;
        g_ = g.Func;
      }

      internal double Evaluate5( DoubleVector v ) {
        // Both operands are evaluated at the same point, and floating-point division is used, so a
        // zero g(v) yields an infinity or NaN.
        return f_( v ) / g_( v );
      }
    }

    private class ConstantDividedByFunction {
      private double s_;
      private Func<DoubleVector, double> f_;

      internal ConstantDividedByFunction( double s, MultiVariableFunction f ) {
        f_ = f.Func;
        s_ = s;
      }

      internal double Evaluate7( DoubleVector v ) {
        return s_ / f_( v );
      }
    }

    #endregion Nested Classes
  }

}
