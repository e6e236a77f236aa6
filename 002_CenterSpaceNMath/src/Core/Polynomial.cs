using System;
using System.Text;
using System.Runtime.Serialization;

namespace CenterSpace.NMath.Core
{
   /// <summary>
   /// Coefficients are stored lowest power first, so index i holds the coefficient of x^i; the
   /// arithmetic, evaluation and text output all rely on that order.
   /// </summary>
   [Serializable]
  public class Polynomial : OneVariableFunction, ISerializable
  {
    private DoubleVector coefficients_;

    //-------------------------------------------------------------
    #region Constructors

    public Polynomial() {
      coefficients_ = new DoubleVector(1);
      constructorHelper();
    }

    public Polynomial( DoubleVector coefficients ) {
      if (coefficients.Length == 0)
	throw new InvalidArgumentException("A polynomial constructed from an empty coefficient vector is not valid.");
      coefficients_ = (DoubleVector) coefficients.Clone();
      constructorHelper();
    }

    /// <summary>
    /// Builds the interpolating polynomial through the points (xCoord[k], yCoord[k]). The x values
    /// must be distinct, since equal x values make a divided difference divide by zero.
    /// </summary>
    public Polynomial( DoubleVector xCoord, DoubleVector yCoord ) {
      if (xCoord.Length == 0 || yCoord.Length == 0)
	throw new InvalidArgumentException("A polynomial constructed from an empty coordinate vector is not valid.");
      if (xCoord.Length != yCoord.Length)
	throw new InvalidArgumentException(String.Format(
					 "The x vector is of length {0} and the y vector is of length {1}.\n" +
					 "These vectors must be of equal length to construct this inteprolating polynomial.",
					 xCoord.Length, yCoord.Length));
      // The y values are cloned because dividedDifferenceCoefs overwrites the vector in place;
      // without the clone the caller's yCoord would be changed.
      coefficients_ = (DoubleVector) yCoord.Clone();
      constructorHelper();
      dividedDifferenceCoefs(xCoord, coefficients_);
    }

    public Polynomial(DoubleVector xCoord, OneVariableFunction function) {
      if (xCoord.Length == 0)
	throw new InvalidArgumentException("A polynomial constructed from an empty coordinate vector is not valid.");
      // Only the x vector is checked for emptiness here; the function's values at those points
      // become the y values that are then interpolated.
      coefficients_ = function.Evaluate(xCoord);
      constructorHelper();
      dividedDifferenceCoefs(xCoord, coefficients_);
    }

    #endregion

    //-------------------------------------------------------------
    #region Serialization

    public Polynomial(SerializationInfo si, StreamingContext ctx) {
      // Rebuilds the polynomial from the three values written by GetObjectData. The evaluation
      // delegate is not stored, so it is recreated here.
      integrator_  = (IIntegrator) si.GetValue("Integrator", typeof(IIntegrator));
      differentiator_ = (IDifferentiator) si.GetValue("Differentiator", typeof(IDifferentiator));
      coefficients_  = (DoubleVector) si.GetValue(COEFFICIENTS, typeof(DoubleVector));
      function_ = new Func<double, double>(EvaluatePoly);
    }
    
    private const string COEFFICIENTS = "Coefficients";

    #endregion

    //-------------------------------------------------------------
    #region Properties
    public DoubleVector Coeff {
      // Returns the stored vector itself and not a copy, so a caller that writes into it changes
      // this polynomial.
      get { return coefficients_;}
      set { coefficients_ = (DoubleVector) value.Clone(); }
    }
    /// <summary>
    /// Trailing zero coefficients are skipped, so {1, 2, 0, 0} has degree 1. An all-zero vector
    /// gives degree 0, because the loop stops before index 0.
    /// </summary>
    public int Degree {
      get {
	int n = coefficients_.Length - 1;
	int i = 1;
	while ((i < coefficients_.Length) && 
	       (coefficients_[coefficients_.Length - i++] == 0.0)) {
	  --n;
	}
       return n;
     }
    }
    #endregion

    //-------------------------------------------------------------
    #region Methods

    public Polynomial AntiDerivative() {
      // Integrating raises every power by one and leaves the constant term zero; for example {1,
      // 6, 3} becomes {0, 1, 3, 1}.
      DoubleVector newCoefs = new DoubleVector(coefficients_.Length + 1);
      newCoefs[0] = 0.0;
      for (int i = 1; i < newCoefs.Length; ++i) {
	newCoefs[i] = 1.0/i * coefficients_[i-1];
      }
      return new Polynomial(newCoefs);
    }

    public override Object Clone() {
      return new Polynomial(coefficients_);
    }

    public Polynomial Derivative() {
      DoubleVector newCoefs;
      // A constant polynomial has derivative zero, kept as a single zero coefficient so the
      // coefficient vector is never empty.
      if (coefficients_.Length == 1)
	newCoefs = new DoubleVector(1);
      else {
	newCoefs = new DoubleVector(coefficients_.Length - 1);
	for (int i = 1; i < coefficients_.Length; ++i) {
	  // The coefficient of x^i times i becomes the coefficient of x^(i-1); for example {1, 6, 3}
	  // becomes {6, 6}.
	  newCoefs[i-1] = coefficients_[i]*i;
	}
      }     
      return new Polynomial(newCoefs);
    }

    public override bool Equals( Object o ) {
      if ( o == null || o.GetType() != GetType()) return false;
      // Equality compares coefficient vectors, so the same polynomial stored with and without
      // trailing zeros may not compare equal; Reduce first if that matters.
      return ((Polynomial) o).Coeff == coefficients_;
    }

    public override int GetHashCode() {
      return coefficients_.GetHashCode();
    }

    public Polynomial Reduce() {
      // Trims trailing zero coefficients in place and returns this same instance, not a new
      // polynomial.
      coefficients_ = coefficients_[new Slice(0,Degree+1)];
      return this;
    }

    public override String ToString() {
      return ToString(null);
    }

    /// <summary>
    /// The format string is passed to double.ToString. With a null format, coefficients of 1 and -1
    /// on x terms are shortened to "x" and "-x"; with any format they are printed in full.
    /// </summary>
    public String ToString( string format ) {
      StringBuilder sb = new StringBuilder();
      for (int i = coefficients_.Length-1; i >= 0; --i) {
	if (coefficients_[i] != 0.0) {
	  // The highest nonzero term has index Degree and takes no leading separator; every later term
	  // is joined with " + ".
	  if (i != Degree) sb.Append(" + ");
	  if (i > 0 && coefficients_[i] == -1.0 && format == null) {
	    sb.Append("-");
	  } else if (i <= 0 || coefficients_[i] != 1.0 || format != null) {
	    sb.Append(coefficients_[i].ToString(format));
	  }
	  if (i > 1) {
	    sb.Append("x^" + i.ToString());
	  } else if (i == 1) {
	    sb.Append("x");
	  }
	}
      }
      // Negative coefficients first come out as " + -3x" and are rewritten here as " - 3x".
      sb = sb.Replace(" + -"," - ");
      // Every coefficient is zero, so nothing was appended above.
      if (sb.Length == 0) sb.Append("0");
      return sb.ToString();
    }

    #endregion

    #region Serialization Methods

    public void GetObjectData( SerializationInfo si, StreamingContext ctx)
    {
        si.AddValue("Differentiator", differentiator_, typeof(IDifferentiator));
        si.AddValue("Integrator", integrator_, typeof(IIntegrator));
        si.AddValue(COEFFICIENTS, coefficients_, typeof(DoubleVector));
    }
      #endregion

      #region Polynomial Evaluation
      /// <summary>
      /// Horner's rule, working from the highest coefficient down; for {1, 6, 3} at x = 0.5,
      /// ((3)*0.5 + 6)*0.5 + 1 = 4.75.
      /// </summary>
      protected double EvaluatePoly(double x)
      {
          double result = coefficients_[coefficients_.Length - 1];
          for (int i = coefficients_.Length - 2; i >= 0; --i)
          {
              result = result * x + coefficients_[i];
          }
          return result;
    }
    #endregion
    //-------------------------------------------------------------
    #region Coded Helpers

    private void constructorHelper() {
      function_     = new Func<double, double>(EvaluatePoly);
      integrator_   = new PolynomialIntegrator();
      differentiator_ = new PolynomialDifferentiator();
    }
    #endregion

    //-------------------------------------------------------------
    #region Math Functions

    public static Polynomial Negate( Polynomial p ) {
      return -p;
    }

    public static Polynomial Add( Polynomial p, Polynomial q ) {
      return p + q;
    }

    public static Polynomial Add( double s, Polynomial p ) {
      return s + p;
    }

    public static Polynomial Add( Polynomial p, double s ) {
      return p + s;
    }

    public static Polynomial Subtract( Polynomial p, Polynomial q ) {
      return p - q;
    }

    public static Polynomial Subtract( double s, Polynomial p ) {
      return s - p;
    }

    public static Polynomial Subtract( Polynomial p, double s ) {
      return p - s;
    }

    public static Polynomial Multiply( Polynomial p, Polynomial q ) {
      return p * q;
    }

    public static Polynomial Multiply( double s, Polynomial p ) {
      return s * p;
    }

    public static Polynomial Multiply( Polynomial p, double s ) {
      return p * s;
    }

    public static Polynomial Divide( Polynomial p, double s ) {
      return p / s;
    }

    /// <summary>
    /// Newton divided differences, computed in place, followed by conversion from the Newton form
    /// to power-basis coefficients. On return y holds the coefficients lowest power first. Both
    /// vectors must have the same length.
    /// </summary>
    static private void dividedDifferenceCoefs( DoubleVector x, DoubleVector y ) {
      int i, j;
      int xlen = y.Length-1;
      // After pass i, y[j] holds the divided difference over x[j-i]..x[j]. Going from the top
      // index down keeps y[j-1] at its value from the previous pass.
      for (i = 1; i <= xlen ; ++i) {
    	for (j = xlen; j >= i; --j) {
    	  y[j] = (y[j] - y[j-1])/(x[j] - x[j-i]);
    	}
      }
      // Expands the nested Newton form by multiplying in one factor (x - x[k]) at a time, which
      // gives ordinary power coefficients.
      for (j = 1; j <= xlen; ++j) 
    	for (i = xlen; i >= j; --i) {
    	  y[i-1] = y[i-1] - x[i-j]*y[i];
      }
    }

    #endregion
    //-------------------------------------------------------------
    #region Overloaded Operators

    public static Polynomial operator - (Polynomial p) {
      return new Polynomial(-p.Coeff);
    }

    public static bool operator == (Polynomial p, Polynomial q) {
      if ( (object) p == null ) return (object) q == null;
      return p.Equals( (object) q );
    }

    public static bool operator != (Polynomial p, Polynomial q) {
      return ! (p == q);
    }

    public static Polynomial operator + (Polynomial p, Polynomial q) {
      Polynomial s;
      // The shorter coefficient vector is zero-padded to the longer length so the two can be added
      // element by element.
      if (p.Coeff.Length >= q.Coeff.Length) {
	DoubleVector pCoefsLargerQ = new DoubleVector(p.Coeff.Length);
	pCoefsLargerQ[new Range(0,q.Coeff.Length-1)] = q.Coeff;
	s = new Polynomial(pCoefsLargerQ + p.Coeff); 
      } else {
	DoubleVector qCoefsLargerP = new DoubleVector(q.Coeff.Length); 
	qCoefsLargerP[new Range(0,p.Coeff.Length-1)] = p.Coeff;
	s = new Polynomial(qCoefsLargerP + q.Coeff);
      } 
      return s.Reduce();
    }

    public static Polynomial operator + (Polynomial p, double s) {
      DoubleVector coefs = (DoubleVector) p.Coeff.Clone();
      coefs[0] += s;
      return new Polynomial(coefs);
    }

    public static Polynomial operator + (double s, Polynomial p) {
      DoubleVector coefs = (DoubleVector) p.Coeff.Clone();
      coefs[0] += s;
      return new Polynomial(coefs);
    }

    public static Polynomial operator - (Polynomial p, Polynomial q) {
      Polynomial r;
      if (p.Coeff.Length >= q.Coeff.Length) {
	DoubleVector pCoefsLargerQ = new DoubleVector(p.Coeff.Length);
	pCoefsLargerQ[new Range(0,q.Coeff.Length-1)] = q.Coeff;
	// The padded vector is the shorter operand. When q is the longer one, p is padded and q is
	// still subtracted from it, so the order p - q is kept.
	r = new Polynomial(p.Coeff - pCoefsLargerQ);
      } else {
	DoubleVector qCoefsLargerP = new DoubleVector(q.Coeff.Length); 
	qCoefsLargerP[new Range(0,p.Coeff.Length-1)] = p.Coeff;
	r = new Polynomial(qCoefsLargerP - q.Coeff);
      }
      return r.Reduce();
    }

    public static Polynomial operator - (Polynomial p, double s) {
      DoubleVector coefs = (DoubleVector) p.Coeff.Clone();
      coefs[0] -= s;
      return new Polynomial(coefs);
    }

    public static Polynomial operator - (double s, Polynomial p) {
      DoubleVector coefs = -p.Coeff;
      coefs[0] += s;
      return new Polynomial(coefs);
    }

    public static Polynomial operator * (Polynomial p, Polynomial q) {
      // The product of lengths m and n has m + n - 1 coefficients. Both operands are zero-padded
      // to that length so every slice taken below stays in range.
      DoubleVector pCoefs = new DoubleVector(p.Coeff.Length + q.Coeff.Length - 1);
      pCoefs[new Range(0,p.Coeff.Length-1)] = p.Coeff;
      DoubleVector qCoefs = new DoubleVector(p.Coeff.Length + q.Coeff.Length - 1);
      qCoefs[new Range(0,q.Coeff.Length-1)] = q.Coeff;
      DoubleVector newCoefs = new DoubleVector(p.Coeff.Length + q.Coeff.Length - 1);
      Range ri_ = new Range(Position.Start, Position.Start);
      Range rj_ = new Range(Position.Start, Position.Start);
      for (int k = 0; k < newCoefs.Length; ++k) {
	// Coefficient k is the convolution sum of p[i]*q[k-i], taken as a dot product of p ascending
	// against q read backwards. The ranges are moved after each use so that they cover index k+1
	// on the next pass.
	newCoefs[k] = NMathFunctions.Dot(pCoefs[ri_], qCoefs[rj_]);
	ri_.Set(Position.Start, k+1,1);
	rj_.Set(k+1, Position.Start, -1);
      }
      Polynomial s = new Polynomial(newCoefs);
      return s.Reduce();
    }

    public static Polynomial operator * (Polynomial p, double s) {
      return new Polynomial(p.Coeff * s);
    }

    public static Polynomial operator * (double s, Polynomial p) {
      return new Polynomial(p.Coeff * s);
    }

    public static Polynomial operator / (Polynomial p, double s) {
      return new Polynomial(p.Coeff / s);
    }
 
    #endregion

  }

  /// <summary>
  /// Evaluates the derivative of a <see cref="Polynomial"/> instance.
  /// </summary>
  /// <remarks>
  /// <para>
  /// Use this class to compute the derivative of a <see cref="Polynomial"/> instance.
  /// </para>
  /// </remarks>
  /// <example>
  /// <code language="cs">
  /// Polynomial p = new Polynomial( new DoubleVector( 1, 6, 3 ) ); // p(x) = 3x^2 + 6x + 1 
  /// 
  /// Polynomial pPrime = p.Derivative(); // pPrime(x) = 6x + 6
  /// 
  /// 9 == pPrime.Evaluate(0.5);
  /// </code></example>
  /// <seealso cref="Polynomial.Derivative()"/>
  [Serializable]
public class PolynomialDifferentiator : IDifferentiator, ICloneable
{
  /// <summary>
  /// Creates a new <see cref="PolynomialDifferentiator"/> instance.
  /// </summary>
  public PolynomialDifferentiator() {}

  #region IDifferentiator Members

  /// <summary>
  /// Returns a clone of this PolynomialDifferentiator.
  /// </summary>
  /// <returns>A clone of this PolynomialDifferentiator.</returns> 
  /// <remarks>
  /// This method performs a deep copy.
  /// </remarks>
  public Object Clone() {
    return new PolynomialDifferentiator(); 
  }

  /// <summary>
  /// Evaluates the derivative of the specified function at the specified value.
  /// </summary>
  /// <param name="f">The function whose derivative is to be computed.</param>
  /// <param name="x">The value to evaluate the derivative at.</param>
  /// <returns>The derivative of <paramref name="f"/> at the value <paramref name="x"/>.</returns> 
  /// <exception cref="InvalidArgumentException">
  /// <paramref name="f"/> must be a <see cref="Polynomial"/>.</exception>
  public double Differentiate( OneVariableFunction f, double x ) {
    if ( f is Polynomial ) {
      return ( f as Polynomial ).Derivative().Evaluate( x );
    } 
    throw new InvalidArgumentException( "PolynomialDifferentiator only supports Polynomial functions." );
  }
  #endregion
}

  /// <summary>
  /// Evaluates the integral of a <see cref="Polynomial"/> instance.
  /// </summary>
  /// <remarks>
  /// <para>
  /// Use this class to compute the integral of a <see cref="Polynomial"/> instance.
  /// </para>
  /// <para>
  /// Note that using a <see cref="PolynomialIntegrator"/> to find indefinite integrals or definite integrals over an infinite
  /// range does not provide a constant of integration.
  /// </para>
  /// </remarks>
  /// <example>
  /// <code language="cs">
  /// Polynomial p = new Polynomial( new DoubleVector( 0, 1, 0 ) ); // p(x) = x
  /// 
  /// PolynomialIntegrator integrator = new PolynomialIntegrator();
  /// 
  /// // Integrate p over the interval from 0 to 2
  /// double result = integrator.Integrate( p, 0, 2 );
  /// 
  /// result == 2; // true
  /// </code></example>
  /// <seealso cref="Polynomial.AntiDerivative()"/>
  [Serializable]
public class PolynomialIntegrator : IIntegrator, ICloneable
{
  /// <summary>
  /// Creates a new <see cref="PolynomialIntegrator"/> instance.
  /// </summary>
  public PolynomialIntegrator() {}

  #region IIntegrator Members

  /// <summary>
  /// Evaluates the integral of the specified function over the specified interval.
  /// </summary>
  /// <param name="function">The function whose integral is to be computed.</param>
  /// <param name="a">The lower limit of integration.</param>
  /// <param name="b">The upper limit of integration.</param>
  /// <returns>The integral of <paramref name="function"/> from a to b.</returns>
  /// <exception cref="InvalidArgumentException">
  /// <paramref name="function"/> must be a <see cref="Polynomial"/>.</exception>
  public double Integrate( OneVariableFunction function, double a, double b ) {
    if ( function is Polynomial ) {
      Polynomial ap = ( function as Polynomial ).AntiDerivative();
      return ap.Evaluate( b ) - ap.Evaluate( a );
    } 
    throw new InvalidArgumentException( "PolynomialIntegrator only supports Polynomial functions." );
  }

  /// <summary>
  /// Returns a clone of this PolynomialIntegrator.
  /// </summary>
  /// <returns>A clone of this PolynomialIntegrator.</returns>
  /// <remarks>
  /// This method performs a deep copy.
  /// </remarks>
  public Object Clone() {
    return new PolynomialIntegrator();
  }
  #endregion
}
}
