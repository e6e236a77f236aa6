using System;
using ArnoldiSupport;

namespace CenterSpace.NMath.Core {
  /// <summary>
  /// An abstract base class for a multi-variable mathematical function
  /// from double to double.
  /// </summary>
  [Serializable]
  public abstract class DoubleMultiVariableFunction : ICloneable {

    /// <summary>
    /// Evaluates the specified function at the domain specified by
    /// <c>x</c>, and returns the output in <c>y</c>.
    /// </summary>
    /// <remarks>The length of <c>x</c> must equal
    /// <c>XDimension</c> and the length of <c>y</c> must equal
    /// <c>YDimension</c>.</remarks>
    /// <param name="x">The domain of the function as a <c>DoubleVector</c>.</param>
    /// <param name="y">Return value. The range of the function as a <c>DoubleVector</c>.</param>
    public abstract void Evaluate( DoubleVector x, ref DoubleVector y );

    /// <summary>
    /// Evaluates the specified function at the domain specified by
    /// <c>x</c>, and returns the range of <c>f</c> as a double array.
    /// </summary>
    /// <remarks>The length of <c>x</c> must equal
    /// <c>XDimension</c>.</remarks>
    /// <param name="x">The domain of the function as a double array.</param>
    /// <returns>A <c>double[]</c> representing f(x).</returns>
    public virtual double[] Evaluate( double[] x ) {
      // The result is sized from YDimension, so x alone is checked against XDimension here.
      if (x.Length != xDimension_) {
        throw new InvalidArgumentException( string.Format(
            ResourceLookup.GetString(40584), x.Length, xDimension_ ) );
      }

      DoubleVector xVec = new DoubleVector( new DoubleDataBlock( x, 0 ), x.Length, 1 );
      // A fresh result vector is allocated on every call.
      DoubleVector yVec = new DoubleVector( yDimension_ );

      Evaluate( xVec, ref yVec );

      return yVec.DataBlock.Data;
    }

    /// <summary>
    /// Evaluates this function at each row of a matrix.
    /// </summary>
    /// <remarks>The number of rows of <c>Y</c> must equal
    /// the number of rows of <c>X</c>.</remarks>
    /// <param name="X">The matrix for whose rows the function should be evaluated.</param>
    /// <param name="Y">Return value. Each row is the evaluation of the corresponding row of <c>X</c>.</param>
    public virtual void Evaluate( DoubleMatrix X, ref DoubleMatrix Y ) {
      // X rows are inputs and Y rows are outputs. Both column counts and the row count must agree.
      if (X.Cols != xDimension_) {
        throw new InvalidArgumentException( string.Format(
            ResourceLookup.GetString(40810), xDimension_, X.Cols ) );
      }

      if (Y.Cols != yDimension_) {
        throw new InvalidArgumentException( string.Format(
            ResourceLookup.GetString(40986), yDimension_, Y.Cols ) );
      }

      if (Y.Rows != X.Rows) {
        throw new InvalidArgumentException( string.Format(
            ResourceLookup.GetString(41162), X.Rows, Y.Rows ) );
      }

      for (int i = 0; i < X.Rows; i++) {
        DoubleVector yRow = Y.Row( i );
        Evaluate( X.Row( i ), ref yRow );
      }
    }

    /// <summary>
    /// Computes the Jacobian of this function returning it in <c>jac</c>.
    /// </summary>
    /// <param name="x">The point where the Jacobian is being evaluated.</param>
    /// <param name="jac">Return value. The Jacobian of the function. A matrix of size 
    /// <c>YDimension</c> by <c>XDimension</c>.</param>
    public virtual void Jacobian( DoubleVector x, ref DoubleMatrix jac ) {
      // Only the column count is checked against x. The loop below writes jac.Rows entries from
      // vectors of YDimension, so jac.Rows must not exceed YDimension.
      if (x == null || x.Length != jac.Cols) {
        throw new InvalidArgumentException( string.Format(
            ResourceLookup.GetString(41340), jac.Cols, x.Length ) );
      }

      // If the jacobian and x are compact
      if (jac.IsCompactStride && x.Stride == 1) {
        // The compact layout is handed to the kernel together with the same central-difference
        // step.
        NMathKernel.TrustRegionKernel.ComputeJacobian( this, x, ref jac, centralDifferenceDelta_ );
      } else {

        // Lazily initialize temporary vectors:
        f_xPlusDelta_ = f_xPlusDelta_ ?? new DoubleVector( yDimension_ );
        // The temporaries are cached on the instance and reused by every later call. They keep the
        // YDimension they were created with, and concurrent Jacobian calls on one instance share
        // them.
        f_xMinusDelta_ = f_xMinusDelta_ ?? new DoubleVector( yDimension_ );

        double origPt;
        double delta;
        for (int j = 0; j < jac.Cols; j++) {        
          // The step is 1e-4 of |x[j]|, floored at CentralDifferenceDelta. For x[j] = 200 that
          // gives 0.02, and for x[j] = 0 it gives the floor.
          delta = 0.0001 * x[j];
          delta = Math.Abs( delta );
          if (delta < centralDifferenceDelta_) {
            delta = centralDifferenceDelta_;
          }

          origPt = x[j];

          // x is modified in place. Each entry is put back before the next column, but an
          // exception from Evaluate leaves it shifted.
          x[j] -= delta;
          Evaluate( x, ref f_xMinusDelta_ );

          x[j] =  origPt + delta;
          Evaluate( x, ref f_xPlusDelta_ );

          x[j] = origPt;  // restore orig x

          // Column j holds (f(x+d e_j) - f(x-d e_j)) / (2d) for every output i.
          delta = 0.5 / delta;

          for (int i = 0; i < jac.Rows; i++) {
            jac[ i, j ] = (f_xPlusDelta_[i] - f_xMinusDelta_[i]) * delta;
          }
        }
      }
    }

    /// <summary>
    /// Computes the Jacobian of this function returning it in <c>jac</c>.
    /// </summary>
    /// <param name="x">The point where the Jacobian is being evaluated.</param>
    /// <returns>A double array representing the jacobian.</returns>
    public virtual double[] Jacobian( double[] x ) {
      DoubleVector xVec = new DoubleVector( new DoubleDataBlock( x, 0 ), x.Length, 1 );
      // jac is sized YDimension by XDimension, so an array x of any other length fails the check
      // in Jacobian.
      DoubleMatrix jac = new DoubleMatrix( yDimension_, xDimension_ );

      Jacobian( xVec, ref jac );

      return jac.DataBlock.Data;
    }

    /// <summary>
    /// Gets or sets the dimension of the function's domain.
    /// </summary>
    /// <value>The dimension of the function's domain.</value>
    public int XDimension {
      get {
        return xDimension_;
      }
      set {
        xDimension_ = value;
      }
    }

    /// <summary>
    /// Gets or sets the dimension of the function's range.
    /// </summary>
    /// <value>The dimension of the function's range.</value>
    public int YDimension {
      get {
        return yDimension_;
      }
      set {
        yDimension_ = value;
      }
    }

    /// <summary>
    /// Gets or sets the delta value used when calling the <c>Jacobian</c>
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
    /// Creates a <c>DoubleMultiVariableFunction</c> object with
    /// initial <c>CentralDifferenceDelta</c> of 1.0e-6.
    /// </summary>
    public DoubleMultiVariableFunction( int xDimension, int yDimension ) {
      xDimension_ = xDimension;
      yDimension_ = yDimension;
    }

    /// <summary>
    /// Creates a new <c>DoubleMultiVariableFunction</c> object
    /// that is a copy of an existing <c>DoubleMultiVariableFunction</c>
    /// object.
    /// </summary>
    /// <param name="other">Object to copy.</param>
    public DoubleMultiVariableFunction( DoubleMultiVariableFunction other ) {
      xDimension_ = other.xDimension_;
      yDimension_ = other.yDimension_;
      centralDifferenceDelta_ = other.centralDifferenceDelta_;
    }

    /// <summary>
    /// Creates a copy of this <c>DoubleMultiVariableFunction</c> object.
    /// </summary>
    /// <returns>A copy of this <c>DoubleMultiVariableFunction</c> object.</returns>
    /// <remarks>By default, <c>Clone()</c> throws a <c>System.NotImplementedException</c>.</remarks>
    public virtual object Clone() {
      throw new NotImplementedException();
    }

    /// <summary>
    /// Creates a new <c>DoubleMultiVariableFunction</c> object.
    /// </summary>
    protected DoubleMultiVariableFunction() {
      // empty
    }

    /// <value>The delta value used in central finite differences.</value>
    protected double centralDifferenceDelta_ = 1.0e-6;

    /// <value>The dimension of the function's domain.</value>
    protected int xDimension_;

    /// <value>The dimension of the function's range.</value>
    protected int yDimension_;

    private DoubleVector f_xMinusDelta_;
    private DoubleVector f_xPlusDelta_;
  }
}
