using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
  /// <summary>
  /// Newton-Raphson root finding algorithm.
  /// </summary>
  /// <remarks>
  /// <para>
  /// The Newton-Raphson algorithm implements an iterative search of a function
  /// root, given an initial guess.  This is typically used to quickly refine a
  /// prior estimate.  The function must be differentiable and non-constant.
  /// </para>
  /// <para>
  ///  A root is searched by repeating the following two steps until the
  /// tolerance is met or the maximum number of steps is reached:
  /// </para>
  /// <list type = "bullet">
  /// <item>Compute the tangent to the function at the current point.  The tangent
  /// is defined by the value of the function at the point, and the value of its 
  /// derivative at the point.</item>
  /// <item>Find the root of the tangent to define a new guess for the function
  /// root.
  /// </item>
  /// </list>
  /// <para>
  ///  Functions are specified using a <see cref="OneVariableFunction"/> delegate
  /// wrapped around a class or struct that provides a method evaluating the
  /// function at a given X value.  The function must be differentiable.  The
  /// derivative of the function may be supplied, otherwise the function's own
  /// derivative is used.
  /// </para> 
  /// <para>
  ///  An exception is thrown if a step leads outside of the provided interval,
  /// or if the derivative equals zero at the current estimate.  Otherwise the
  /// current estimate is returned when:
  /// <list type="number">
  /// <item>the specified function goes to zero at the current estimate.</item>
  /// <item>the specified tolerance is reached.</item>
  /// <item>the maximum number of iterations is reached.</item>
  /// </list>
  /// </para>
  /// </remarks>
  [Serializable]
  public class NewtonRaphsonRootFinder : RootFinderBase, IOneVariableDRootFinder
  {
    #region Constructors

    /// <summary>
    ///  Init a NewtonRaphsonRootFinder using default tolerance and max iterations.
    /// </summary>
    public NewtonRaphsonRootFinder():this(DEFAULT_TOLERANCE, DEFAULT_MAX_ITER)
    {}

    /// <summary>
    ///  Init a NewtonRaphsonRootFinder using specified tolerance and default
    /// maximum iterations
    /// </summary>
    /// <param name="tolerance">desired accuracy</param>
    public NewtonRaphsonRootFinder(double tolerance)
      :base(tolerance, DEFAULT_MAX_ITER)
    {}

    /// <summary>
    /// Constructs a NewtonRaphsonRootFinder using default tolerance and given
    /// number of maximum iterations
    /// </summary>
    /// <param name="maxIterations">maximum iterations allowed</param>
    public NewtonRaphsonRootFinder(int maxIterations)
      :base(DEFAULT_TOLERANCE, maxIterations)
    {}

    /// <summary>
    /// Constructs a NewtonRaphsonRootFinder using given tolerance, and maximum
    /// iterations
    /// </summary>
    /// <param name="tolerance">tolerance</param>
    /// <param name="maxIterations">maximum iterations</param>
    public NewtonRaphsonRootFinder(double tolerance, int maxIterations)
      :base(tolerance, maxIterations)
    {}
    #endregion

    #region Methods

    private NewtonRaphsonRootFinder(bool dummy):base()
    {}

    /// <summary>
    ///  Make a copy (deep clone)
    /// </summary>
    /// <returns>NewtonRaphsonRootFinder</returns>
    public override object Clone()
    {
      // The private constructor skips the tolerance and iteration setup, so all four fields are
      // copied here, including the state of the last run.
      return new NewtonRaphsonRootFinder(false)
      {
        error_ = this.error_,
        tolerance_ = this.tolerance_,
        iter_ = this.iter_,
        max_ = this.max_
      };
    }

    /// <summary>
    /// Return a root of a function, given an interval.
    /// </summary>
    ///  <param name="f">function</param>
    ///  <param name="interval">interval to search within</param>
    /// <returns>root</returns>
    public double Find( OneVariableFunction f, Interval interval)
    {
      // The derivative comes from the function itself; callers who have an exact derivative should
      // use the overload that takes df.
      return Find( f, f.Derivative(), interval );
    }

    /// <summary>
    ///  Return a root of a function, given its derivative, its function, and a
    /// search interval.
    /// </summary>
    /// <param name="f">function</param>
    /// <param name="df">function's derivative</param>
    /// <param name="interval">interval to search within</param>
    /// <returns>root</returns>
    public double Find(
      OneVariableFunction f, 
      OneVariableFunction df, 
      Interval interval)
    {
      return Find( f, df, interval.Min, interval.Max );
    }

    /// <summary>
    ///  Return a root of a function, given a function, its derivative, and a
    /// search interval.
    /// </summary>
    /// <param name="f">function</param>
    /// <param name="df">function's derivative</param>
    /// <param name="lower">lower end of interval</param>
    /// <param name="upper">upper end of interval</param>
    /// <returns>root</returns>
    public double Find( 
      OneVariableFunction f, 
      OneVariableFunction df, 
      double lower, 
      double upper )
    {
      // The search starts at the midpoint of the interval, so a single-root interval needs no
      // separate initial guess.
      double x = (lower+upper)/2;
      iter_ = 0;
      // Error starts at the largest double so ToleranceMet is false on entry and at least one step
      // is always taken.
      error_ = Double.MaxValue;

      // Each pass adds one to iter_, so the loop stops on tolerance or on the iteration cap; if
      // the cap is reached first, the last estimate is returned without an exception.
      while( !MaxIterationsMet && !ToleranceMet )
      {
        double dx;
        ++iter_;
        double f_x = f.Evaluate(x);
        // An exact zero of f ends the search at once: error becomes 0 and ToleranceMet stops the
        // loop without evaluating the derivative.
        if( f_x == 0 )
        {
          dx = 0;
          error_ = 0;
        }
        else
        {
          double df_x = df.Evaluate(x);
          if (df_x == 0)
          {
            throw new NMathException(
              "Since function's derivative equals zero, algorithm cannot continue." );
          }
          // Newton step: the tangent at x crosses zero at x - f(x)/f'(x). For example, f(x)=x*x-2
          // at x=1.5 gives dx=0.25/3, so the next x is about 1.4167.
          dx = f_x/df_x;
          // The step size serves as the error estimate, so tolerance is measured in x, not in
          // f(x).
          error_ = Math.Abs(dx);
          x -= dx;
          // The product is negative only when x lies outside the span between lower and upper,
          // whichever order the two are given in.
          if( (lower - x)*(x - upper) < 0 )
          {
            throw new NMathException( 
              "Algorithm has stepped outside of provided interval." );
          }
        }
      }
     
      return x;
    }

    /// <summary>
    ///  Return a root of a function, given an interval to search.
    /// </summary>
    /// <param name="f">the function</param>
    /// <param name="lower">lower end of interval</param>
    /// <param name="upper">upper end of interval</param>
    /// <returns>root</returns>
    public double Find( 
      OneVariableFunction f, 
      double lower, 
      double upper )
    {
      // The ends are passed as upper, lower. The midpoint and the range check do not depend on
      // their order, so the result is the same.
      return Find( f, f.Derivative(), upper, lower );
    }

    #endregion
  }
}
