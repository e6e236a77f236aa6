using System;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis {
  /// <summary>
  /// The course of an annealing run, step by step.
  /// </summary>
  [Serializable]
  public class AnnealingHistory {

    /// <summary>
    /// One annealing step: its temperature, its number of iterations and the simplex (one vertex
    /// per row) that the step starts from.
    /// </summary>
    [Serializable]
    public class Step {
      public int Iterations { get; set; }

      public double Temperature { get; set; }

      public DoubleMatrix Simplex { get; set; }
    }
  }
}
