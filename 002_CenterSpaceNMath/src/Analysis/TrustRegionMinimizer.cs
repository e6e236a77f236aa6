/*
 * Wraps the trust-region least-squares kernel. Tolerances and the iteration limit live in fields.
 * Minimize copies the start point, hands everything to SolveWithBoundaryContraints and returns the
 * copy. The kernel writes the iteration count and the residuals back through ref arguments into
 * fields, which the read-only properties expose. These properties therefore describe only the most
 * recent Minimize call on this instance.
 */
using System;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
  /// <summary>
  /// Minimizes the sum of squares of a DoubleMultiVariableFunction by the trust-region method of
  /// NMathKernel.TrustRegionKernel, optionally within lower and upper bounds.
  /// </summary>
  [Serializable]
  public class TrustRegionMinimizer : IBoundedNonlinearLeastSqMinimizer
  {
    private const double DEFAULT_TOLERANCE = 1.0e-10;
    private const int DEFAULT_MAX_ITER = 1000;
    private const int DEFAULT_MAX_TRIAL_ITER = 100;
    private const double DEFAULT_STEP_BOUND = 100.0;

    /// <summary>
    /// All six kernel tolerances start as one value set through SetAllTolerances; the constructor
    /// sets 1e-10.
    /// </summary>
    private double[] eps_ = new double[6];
    private int maxIter_ = DEFAULT_MAX_ITER;
    private int iter_;
    private double initialResidual_;
    private double finalResidual_;

    public TrustRegionMinimizer()
    {
      SetAllTolerances( DEFAULT_TOLERANCE );
    }

    public object Clone()
    {
      TrustRegionMinimizer m = (TrustRegionMinimizer)MemberwiseClone();
      // MemberwiseClone alone would leave both instances sharing one tolerance array. Copying it
      // keeps a later SetAllTolerances on the clone from changing the original.
      m.eps_ = (double[])eps_.Clone();
      return m;
    }

    public void SetAllTolerances( double tolerance )
    {
      for( int i = 0; i < eps_.Length; i++ )
        eps_[i] = tolerance;
    }

    public double FinalResidual
    {
      get { return finalResidual_; }
    }

    public double InitialResidual
    {
      get { return initialResidual_; }
    }

    public int Iterations
    {
      get { return iter_; }
    }

    public int MaxIterations
    {
      get { return maxIter_; }
      set { maxIter_ = value; }
    }

    public bool MaxIterationsMet
    {
      // This is checked against the current limit, so changing MaxIterations after a run changes
      // the answer for that run.
      get { return iter_ >= maxIter_; }
    }

    public DoubleVector Minimize( DoubleMultiVariableFunction f, DoubleVector x0 )
    {
      return Minimize( f, x0, null, null );
    }

    public DoubleVector Minimize( DoubleMultiVariableFunction f,
      DoubleVector x0, DoubleVector lowerBounds, DoubleVector upperBounds )
    {
      // The kernel writes the solution into x. Working on a copy leaves the caller's x0 unchanged.
      DoubleVector x = new DoubleVector( x0 );
      int stop = 0;
      // A null bound is passed as a null array, and the two-argument overload passes both as null.
      // The stop code is received but not kept.
      NMathKernel.TrustRegionKernel.SolveWithBoundaryContraints( f.XDimension, f.YDimension, f, x,
        lowerBounds == null ? null : lowerBounds.ToArray(), upperBounds == null ? null : upperBounds.ToArray(),
        eps_, maxIter_, DEFAULT_MAX_TRIAL_ITER, DEFAULT_STEP_BOUND, ref iter_, ref stop,
        ref initialResidual_, ref finalResidual_ );
      return x;
    }
  }
}
