using System;
using ArnoldiSupport;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
  /// <summary>
  /// Find the root of a one-dimensional function using Ridders' algorithm.
  /// </summary>
  /// <remarks>
  /// <para>
  /// Ridders' algorithm is a modification of the Regula Falsi algorithm.  At
  /// each step the function is evaluated at the midpoint of the current
  /// bracket, and a new estimate is computed from the values at the bracket
  /// ends and the midpoint.  The bracket is then narrowed so that it still
  /// contains a root.
  /// </para>
  /// <para>
  /// Functions are specified using a 
  /// <see cref="OneVariableFunction"/> 
  /// delegate wrapped around a class or struct that provides a method
  /// evaluating the function at a given X value.  The function does not
  /// have to be strictly differential.
  /// </para>
  /// <para>
  /// Use the constructor to determine the necessary tolerance of the desired
  /// result, and the maximum number of function evaluations.  The algorithm
  /// will attempt to find an approximation to the root to such accuracy within
  /// a given number of iterations.  The <see cref="RootFinderBase.ToleranceMet">tolerance</see>
  /// test is the main criterion for success while the
  /// <see cref="RootFinderBase.MaxIterations">maximum iterations</see>
  /// test is provided to give a cap on the amount of time spent trying
  /// to satisfy the tolerance test.
  /// </para>
  /// </remarks>
  [Serializable]
  public class RiddersRootFinder : RootFinderBase, IOneVariableRootFinder
  {
    #region Constructors

    /// <summary>
    /// Init a RiddersRootFinder using default tolerance and max iterations.
    /// </summary>
    public RiddersRootFinder():this(DEFAULT_TOLERANCE, DEFAULT_MAX_ITER)
    {}

    /// <summary>
    /// Init a RiddersRootFinder using specified tolerance and default maximum
    /// iterations.
    /// </summary>
    /// <param name="tolerance">desired accuracy for root</param>
    public RiddersRootFinder(double tolerance ):base(tolerance, DEFAULT_MAX_ITER)
    {}

    /// <summary>
    /// Init a RiddersRootFinder using default tolerance and given maximum
    /// iterations.
    /// </summary>
    /// <param name="maxIterations">maximum iterations</param>
    public RiddersRootFinder(int maxIterations)
      :base(DEFAULT_TOLERANCE, maxIterations)
    {}

    /// <summary>
    /// Init a RiddersRootFinder using given tolerance and maximum iterations.
    /// </summary>
    /// <param name="tolerance">tolerance</param>
    /// <param name="maxIterations">maximum iterations</param>
    public RiddersRootFinder(double tolerance, int maxIterations)
      :base(tolerance, maxIterations)
    {}
    #endregion
 
    #region methods
    private RiddersRootFinder(bool dummy):base()
    {}

    /// <summary>
    ///  Make a copy (deep clone)
    /// </summary>
    /// <returns>RiddersRootFinder</returns>
    public override object Clone()
    {
      return new RiddersRootFinder(false)
      {
        error_ = this.error_,
        tolerance_ = this.tolerance_,
        iter_ = this.iter_,
        max_ = this.max_
      };
    }

    /// <summary>
    ///  Return a root of a function, given a search interval.
    /// </summary>
    /// <param name="f">the function</param>
    /// <param name="interval">interval</param>
    /// <returns>root</returns>
    public double Find( OneVariableFunction f, Interval interval)
    {
      return Find( f, interval.Min, interval.Max );
    }

    /// <summary>
    ///  Return a root of a function, given an interval to search.
    /// </summary>
    /// <param name="f">the function</param>
    /// <param name="lower">lower end of interval</param>
    /// <param name="upper">upper end of interval</param>
    /// <returns>root</returns>
    public double Find(OneVariableFunction f, double lower, double upper )
    {
      double flow = f.Evaluate(lower);
      double fhigh = f.Evaluate(upper);

      // A root is bracketed only if the ends have strictly opposite signs; an end exactly at zero
      // is handled in the else branch.
      if( (flow > 0 && fhigh < 0) || (flow < 0 && fhigh > 0) )
      {
        double a = lower;
        double b = upper;
        double x = double.MaxValue;
        iter_ = 0;
        error_ = double.MaxValue;

        while( !MaxIterationsMet )
        {
          ++iter_;
          double fnew;
          double m = 0.5*(a + b);
          double fm = f.Evaluate( m );
          // s is real because flow*fhigh < 0 while the bracket holds. It is zero only if fm and
          // the product are both zero.
          double s = Math.Sqrt( fm*fm - flow*fhigh );

          if( s == 0 )
          {
            // In the first pass x is still double.MaxValue, so that value is what is returned.
            return x;
          }
          else if( flow > fhigh )
          {
            // Ridders' update: m ± (m-a)*fm/s, with the sign chosen so the step moves toward the
            // sign change. The step never exceeds half the bracket.
            fnew = m + (m - a)*(fm/s);
          }
          else
          {
            fnew = m + (m - a)*(-fm/s);
          }

          // Error here is the change between successive estimates. The first pass compares against
          // MaxValue and so never passes the tolerance test.
          error_ = Math.Abs( fnew - x );
          if( ToleranceMet )
          {
            break;
          }
          else
          {
            x = fnew;
          }

          double fnext = f.Evaluate( x );
          if( fnext == 0 )
          {
            error_ = 0;
            break;
          }

          // Sign(fm, fnext) returns fm with the sign of fnext; a mismatch means m and x bracket
          // the root, which is the tightest choice.
          if( LineSearchStepper.Sign( fm, fnext ) != fm )
          {
            a = m;
            flow = fm;
            b = x;
            fhigh = fnext;
          }
          else if( LineSearchStepper.Sign( flow, fnext ) != flow )
          {
            b = x;
            fhigh = fnext;
          }
          else if( LineSearchStepper.Sign( fhigh, fnext ) != fhigh )
          {
            a = x;
            flow = fnext;
          }
          else
          {
            // Only reachable when the function values are not consistent with a sign change, for
            // example NaN.
            throw new NMathException( "Cannot find root." );
          }

          // After narrowing, the error is the bracket width, a second exit test within the same
          // pass.
          error_ = Math.Abs(b - a);
          if(ToleranceMet)
          {
            break;
          }
        }

        return x;
      }
      else
      {
        // check whether an endpoint is a root
        if( flow == 0 )
        {
          error_ = 0;
          return lower;
        }
        else if( fhigh == 0 )
        {
          error_ = 0;
          return upper;
        }
        else
        {
          throw new NMathException( "Root is not bracketed." );
        }
      }
    }
    #endregion
  }
}
