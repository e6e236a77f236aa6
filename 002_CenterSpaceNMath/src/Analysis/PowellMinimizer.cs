using System;
using ArnoldiSupport;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
  /// <summary>
  ///  Find the minimum of a n-dimensional function using Powell's method.
  /// </summary>
  /// <remarks>
  /// <para>
  /// Use the constructor to determine the maximum number of iterations, and 
  /// tolerance of the routine to be used by default.
  /// </para>
  /// <para>
  ///  The minimum is determined using Powell's methed.  Powell's method follows
  /// the steps below until either the maximum number of iterations, or the
  /// tolerance is reached:
  /// </para>
  /// <list type = "bullet">
  /// <item>method conjugate direction</item>
  /// <item>one-dimensional minimization of the direction of average movement</item>
  /// <item>replacement of direction of maximum movement with direction of
  /// average movement</item>
  /// </list>
  /// <para>
  ///  For more information regarding Powell's method see Numerical Recipes,
  /// section 10.5.
  /// </para>
  /// </remarks>
  /// <seealso cref="BrentMinimizer"/>
  [Serializable]
  public class PowellMinimizer : MinimizerBase, IMultiVariableMinimizer
  {
    #region Constructors

    /// <summary>
    /// Constructs PowellMinimizer with default tolerance and maximum number
    /// of iterations.
    /// </summary>
    public PowellMinimizer():base(DEFAULT_TOLERANCE,DEFAULT_MAX_ITER)
    {}

    /// <summary>
    /// Constructs PowellMinimizer with given tolerance and default maximum
    /// number of iterations.
    /// </summary>
    /// <param name="tolerance">tolerance</param>
    public PowellMinimizer(double tolerance):base(tolerance, DEFAULT_MAX_ITER)
    {}

    /// <summary>
    /// Constructs PowellMinimizer with given number of maximum iterations
    /// and default tolerance.
    /// </summary>
    /// <param name="maxIterations">maximum iterations</param>
    public PowellMinimizer(int maxIterations)
      :base(DEFAULT_TOLERANCE, maxIterations)
    {}

    /// <summary>
    /// Constructs PowellMinimizer with given tolerance and maximum number
    /// of iterations.
    /// </summary>
    /// <param name="tolerance">tolerance</param>
    /// <param name="maxIterations">maximum iterations</param>
    public PowellMinimizer(double tolerance, int maxIterations)
      :base(tolerance, maxIterations)
    {}

    #endregion

    #region methods
    private PowellMinimizer(bool dummy):base()
    {}

    /// <summary>
    ///  Make a copy (deep clone)
    /// </summary>
    /// <returns>PowellMinimizer</returns>
    public override object Clone()
    {
      return new PowellMinimizer(false)
      {
        error_ = this.error_,
        tolerance_ = this.tolerance_,
        iter_ = this.iter_,
        max_ = this.max_
      };
    }

    /// <summary>
    /// Return the coordinates of the minimum of given function, given an
    /// initial guess.
    /// </summary>
    /// <param name="f">function</param>
    /// <param name="x">initial guess</param>
    /// <returns>minimum</returns>
    public DoubleVector Minimize(MultiVariableFunction f, DoubleVector x)
    {
      // With no direction matrix given, the coordinate axes are the starting directions.
      return Minimize(f,x,DoubleMatrix.Identity(x.Length));
    }

    /// <summary>
    /// Return the coordinates of the mimimum of a given function, given an
    /// initial guess and initial direction matrix.
    /// </summary>
    /// <param name="f">function</param>
    /// <param name="p">initial guess</param>
    /// <param name="D">initial direction matrix</param>
    /// <returns>minimum</returns>
    /// <exception cref="MismatchedSizeException">
    /// matrix not same size as function's parameter space</exception>
    public DoubleVector Minimize(
      MultiVariableFunction f, 
      DoubleVector p,
      DoubleMatrix D)
    {

      if (D.Rows != p.Length || D.Cols != p.Length) 
      {
        throw new MismatchedSizeException(
          "Direction matrix must be same size as function's parameter space.");
      }

      // pt holds the point at the start of each sweep; it is used to form the extrapolated point
      // and the average direction.
      DoubleVector pt = (DoubleVector)p.Clone();
      DoubleVector ptt = new DoubleVector(p.Length);
      DoubleVector u = new DoubleVector(p.Length);
      double fp = f.Evaluate(p);

      error_ = double.MaxValue;
      iter_ = 0;
      while (error_ >= tolerance_ && iter_ < max_) 
      {
        double fold = fp;

        double delta;
        int imax = 0;
        {
          double fpt;
          delta = 0;
          // A single sweep minimizes along each direction in turn and records which direction gave
          // the largest drop in f, together with the size of that drop.
          for (int i = 0; i < p.Length; i++)
          {
            // u is the direction passed by ref, and the line search can change it.
            u = D[Slice.All, i];
            fpt = fp;
            // p and fp are updated in place to the minimum along the ray.
            LineSearchStepper.MinimizeAlongRay(f, ref p,
                ref u, out fp);
            if (Math.Abs(fpt - fp) > delta) 
            {
              delta = Math.Abs(fpt - fp);
              imax = i;
            }
          }
        }
        ++iter_;

        // Convergence is the relative drop in f over a whole sweep, not movement in x.
        error_ = MinimizerBase.RelativeError(fold, fp);

        for (int j = 0; j < p.Length; j++) 
        {
          // ptt is the reflection of the old point through the new one, 2p - pt. u becomes the net
          // displacement of the sweep.
          ptt[j] = 2*p[j] - pt[j];
          u[j] = p[j] - pt[j];
          pt[j] = p[j];
        }

        double fptt = f.Evaluate(ptt);
        // The test from Powell's method: the average direction replaces a current one only if
        // extrapolating along it helps and the directions stay independent.
        if (fptt < fold &&
          2*(fold - 2*fp + fptt)*((fold-fp-delta)*(fold-fp-delta))
          - delta*((fold-fptt)*(fold-fptt)) < 0) 
        {
          LineSearchStepper.MinimizeAlongRay(f, ref p, ref u, out fp);
          for (int i = 0; i < p.Length; i++) 
          {
            // The direction of largest decrease is dropped; the last column moves into its slot,
            // and the new average direction goes last.
            D[i, imax] = D[i, p.Length-1];
            D[i, p.Length-1] = u[i];
          }
        }
      }

      return p;
    }
    #endregion
  }
}
