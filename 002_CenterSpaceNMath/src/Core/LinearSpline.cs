using System;

namespace CenterSpace.NMath.Core {
  /// <summary>
  /// Piecewise linear interpolation of tabulated data.
  /// </summary>
  public class LinearSpline : TabulatedFunction {

    /// <summary>
    /// Instantiates an empty <c>LinearSpline</c> object.
    /// </summary>
    public LinearSpline()
      : base() {

      // Outside the tabulated range the end values are returned, so the spline is constant beyond
      // both ends.
      function_ = delegate( double x ) {
        if (x <= xi_[0]) {
          return yi_[0];
        } else if (x >= xi_[xi_.Length - 1]) {
          return yi_[xi_.Length - 1];
        }

        // This is a linear scan that stops at the first knot with x <= xi_[i]. It assumes
        // ascending xi_. Since x is below the last knot, i stays in range, and xi_[i] > xi_[i-1],
        // so the divisor below is never zero.
        int i = 1;
        while (i < xi_.Length && x > xi_[i]) {
          ++i;
        }

        // t and tc add up to 1. For knots 0 and 2 with values 10 and 20, x = 0.5 gives t = 0.75
        // and tc = 0.25, which yields 12.5.
        double t = (xi_[i] - x) / (xi_[i] - xi_[i - 1]);
        double tc = (x - xi_[i - 1]) / (xi_[i] - xi_[i - 1]);

        return t * yi_[i - 1] + tc * yi_[i];
      };
    }

    /// <summary>
    /// Instantiates an <c>LinearSpline</c> object.
    /// </summary>
    /// <param name="x">The x interpolation values.</param>
    /// <param name="y">The y interpolation values.</param>
    public LinearSpline( DoubleVector x, DoubleVector y )
      : base( x, y ) {

      // Same clamping and scan as the empty constructor. The delegate reads the fields on each
      // call, so later changes to the data are seen.
      function_ = delegate( double x1 ) {
        if (x1 <= xi_[0])
          return yi_[0];
        else if (x1 >= xi_[xi_.Length - 1])
          return yi_[xi_.Length - 1];
        else {
          int i = 1;
          while (i < xi_.Length && x1 > xi_[i])
            ++i;
          double t = (xi_[i] - x1) / (xi_[i] - xi_[i - 1]);
          double tc = (x1 - xi_[i - 1]) / (xi_[i] - xi_[i - 1]);
          return t * yi_[i - 1] + tc * yi_[i];
        }
      };
    }

    /// <summary>
    /// Creates a deep copy of a <c>LinearSpline</c> object.
    /// </summary>
    /// <returns>A deep copy of the object.</returns>
    public override object Clone() {
      // The interpolating delegate is rebuilt by the constructor and reads the new object's
      // fields, so the copy uses its own cloned data.
      return new LinearSpline() { 
          xi_ = (DoubleVector)xi_.Clone(),
          yi_ = (DoubleVector)yi_.Clone(),             
          differentiator_ = (IDifferentiator)differentiator_.Clone(), 
          integrator_ = (IIntegrator)integrator_.Clone() };
    }
  }
}
