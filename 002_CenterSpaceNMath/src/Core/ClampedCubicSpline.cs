/*
 * Builds and evaluates a cubic spline through tabulated points whose first derivative at the two
 * ends is fixed to two given slopes. The constructor, both slope setters, SetEndSlopes and
 * deserialization each store the slopes and then rerun ProcessTabulatedValues, which solves the
 * tridiagonal system for the second derivatives in yDoublePrime_ that the base class evaluation
 * reads. With two or three points the base class uses LinearInterpolation or
 * ParabolicInterpolation instead. Beyond the end points, those two methods extend in a straight
 * line with the clamped slopes.
 */
namespace CenterSpace.NMath.Core {

  /// <include file='Docs/ClampedCubicSpline.xml' path='doc/class[@name="ClampedCubicSpline"]/*'/>
  public class ClampedCubicSpline : CubicSpline
  {

    /// <include file='Docs/ClampedCubicSpline.xml' path='doc/constCtors[1]/*'/>
    public ClampedCubicSpline( DoubleVector x, DoubleVector y,
      double leftEndSlope, double rightEndSlope )
      : base( x, y ) 
    {
      leftEndSlope_ = leftEndSlope;
      rightEndSlope_ = rightEndSlope;

      // The first and last rows of the spline system read both slopes, so they must be stored
      // before the second derivatives are solved.
      ProcessTabulatedValues();
    }

    /// <include file='Docs/ClampedCubicSpline.xml' path='doc/constCtors[2]/*'/>
    public ClampedCubicSpline()
      : base()
    {
    }

    #region Search

    // Used during de-serialization
    [System.Runtime.Serialization.OnDeserialized]
    public void OnDeserialized( System.Runtime.Serialization.StreamingContext ctx )
    {
      // Rebuilds yDoublePrime_ from the restored points and slopes after deserialization.
      ProcessTabulatedValues();
    }

    #endregion

    #region Properties

    /// <include file='Docs/ClampedCubicSpline.xml' path='doc/property[@name="LeftEndSlope"]/*'/>
    public double LeftEndSlope
    {
      get { return leftEndSlope_; }
      set 
      { 
        leftEndSlope_ = value; 
        // Every slope change re-solves the whole system, which costs time proportional to the
        // number of points.
        ProcessTabulatedValues();
      }
    }

    /// <include file='Docs/ClampedCubicSpline.xml' path='doc/property[@name="RightEndSlope"]/*'/>
    public double RightEndSlope
    {
      get { return rightEndSlope_; }
      set 
      { 
        rightEndSlope_ = value; 
        ProcessTabulatedValues();
      }
    }

    /// <summary>
    /// Gets the second derivative of the evaluated instance method at the tabulated 
    /// points, y'' i = 0, 1, 2, ... , n-1
    /// </summary>
    public DoubleVector YDoublePrime
    {
      get { return yDoublePrime_; }
    }
    #endregion

    #region ICloneable interface 

    public override object Clone()
    {
      // The copy is filled field by field after the parameterless constructor, so
      // ProcessTabulatedValues does not run again and the existing second derivatives are cloned
      // instead.
      ClampedCubicSpline copy = new ClampedCubicSpline() {
        xi_ = (DoubleVector)this.xi_.Clone(),
        differentiator_ = (IDifferentiator)this.differentiator_.Clone(),
        integrator_ = (IIntegrator)this.integrator_.Clone(),
        leftEndSlope_ = this.leftEndSlope_,
        rightEndSlope_ = this.rightEndSlope_,
        yDoublePrime_ = (DoubleVector)this.yDoublePrime_.Clone(),
        yi_ = (DoubleVector)this.yi_.Clone()
      };

      return copy;
    }

    #endregion

    /// <summary>
    /// Sets both slopes with a single recomputation, where the two property setters would run it
    /// twice.
    /// </summary>
    public void SetEndSlopes( double leftEndSlope, double rightEndSlope )
    {
      leftEndSlope_ = leftEndSlope;
      rightEndSlope_ = rightEndSlope;

      ProcessTabulatedValues();
    }

    protected override void ProcessTabulatedValues()
    {
      // With fewer than four points yDoublePrime_ is left as it is, because the base class routes
      // two and three points to the linear and parabolic paths.
      if( xi_.Length < 4 ) {
        return;
      }

      int i, k;
      double p, qn, sig, un;
      int n = xi_.Length;
      DoubleVector u = new DoubleVector( n - 1 );

      yDoublePrime_ = new DoubleVector( n );
      // Clamped first row of the forward sweep: u[0] = 3/h0 times (secant slope minus left slope),
      // e.g. x 0→1, y 0→2 and left slope 1 give u[0] = 3·(2−1) = 3.
      yDoublePrime_[0] = -0.5;
      u[0] = ( 3.0 / ( xi_[1] - xi_[0] ) ) * 
        ( ( yi_[1] - yi_[0] ) / ( xi_[1] - xi_[0] ) - leftEndSlope_ );

      // Interior rows: during the sweep yDoublePrime_ holds elimination factors and u holds the
      // reduced right-hand side.
      for( i = 1; i < n - 1; i++ ) {
        // sig is the share of the two-interval span taken by the left interval, e.g. x = 0, 1, 3
        // gives sig = 1/3.
        sig = ( xi_[i] - xi_[i - 1] ) / ( xi_[i + 1] - xi_[i - 1] );
        p = sig * yDoublePrime_[i - 1] + 2.0;
        yDoublePrime_[i] = ( sig - 1.0 ) / p;

        u[i] = ( yi_[i + 1] - yi_[i] ) / ( xi_[i + 1] - xi_[i] ) -
          ( yi_[i] - yi_[i - 1] )/( xi_[i] - xi_[i - 1] );
        u[i] = ( 6.0 * u[i] / ( xi_[i + 1] - xi_[i - 1] ) - sig * u[i - 1] ) / p;
      }

      // qn and un form the clamped last row, mirroring the left end with the right slope.
      qn = 0.5;

      un =  ( 3.0/( xi_[n - 1] - xi_[n - 2] ) ) * 
        ( rightEndSlope_ - ( yi_[n - 1] - yi_[n - 2] ) / 
        ( xi_[n - 1] - xi_[n - 2] ) );

      yDoublePrime_[n - 1] = ( un - qn * u[n - 2] ) / 
        ( qn * yDoublePrime_[n - 2] + 1.0 );

      // Back substitution turns the stored factors into the second derivatives, going from n−2
      // down to 0.
      for( k = n - 2; k >= 0; k-- ) {
        yDoublePrime_[k] = yDoublePrime_[k] * yDoublePrime_[k + 1] + u[k];
      }
    }

    protected override double LinearInterpolation( double x )
    {
      return doBandLinear( x, 0, 1 );
    }

    /// <summary>
    /// Inside [xi_[i], xi_[k]] it returns the chord value with weights c and d that sum to 1 (xi 0
    /// and 2 with x = 0.5 give c = 0.75, d = 0.25). Outside that range it extends from the nearer
    /// end with the clamped slope.
    /// </summary>
    private double doBandLinear( double x, int i, int k ) 
    {
      if( x <= xi_[i] ) {
        return yi_[i] + leftEndSlope_ * ( x - xi_[i] );
      }

      if( x >= xi_[k] ) {
        return yi_[k] + rightEndSlope_ * ( x - xi_[k] );
      }

      double c = ( xi_[k] - x )/( xi_[k] - xi_[i] ); 
      double d = ( x - xi_[i])/( xi_[k] - xi_[i] ); 

      return c * yi_[i] + d * yi_[k];
    }

    /// <summary>
    /// Left of the first point it uses segment 0–1 with the left slope, and right of the last point
    /// it uses segment 1–2 with the right slope. Between them it evaluates the Polynomial built
    /// from the tabulated points.
    /// </summary>
    protected override double ParabolicInterpolation( double x )
    {
      if( x <= xi_[0] ) {
        return doBandLinear( x, 0, 1 );
      }
      else if ( x >= xi_[2] ) {
        return doBandLinear( x, 1, 2 );
      }

      Polynomial poly = new Polynomial( xi_, yi_ );
      return poly.Evaluate( x );
    }

    #region Serialization Constants

    private const string leftEndSlopeSerializationString  = "leftEndSlope";
    private const string rightEndSlopeSerializationString = "rightEndSlope";

    #endregion

    #region Fields
    
    private double leftEndSlope_;
    private double rightEndSlope_;

    #endregion
  }

}
