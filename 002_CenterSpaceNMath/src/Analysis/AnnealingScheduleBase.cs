using System;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis {
  /// <summary>
  /// Base of the annealing schedules: a number of steps, each with a temperature and a number of
  /// iterations, handed out one step at a time by CreateStep.
  /// </summary>
  [Serializable]
  public abstract class AnnealingScheduleBase : ICloneable {

    protected static double DEFAULT_TOLERANCE = 1.0E-07;

    protected int steps_;
    protected int totalIters_;
    protected double tolerance_;
    protected int currentStep_;

    public abstract int TotalIterations { get; set; }

    public abstract Object Clone();

    internal abstract AnnealingHistory.Step CreateStep( AnnealingHistory.Step prevStep );
  }
}
