using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// A weighting function for iteratively reweighted least squares: it is initialized with the
  /// design matrix and turns residuals into weights.
  /// </summary>
  public interface IDoubleLeastSqWeightingFunction : ICloneable
  {
  }
}
