/*
 * Hands an SQP solver the Lagrangian Hessian by asking the iteration's Lagrangian for its Hessian
 * in x at the current multipliers and solution.
 */
using CenterSpace.NMath.Core;
namespace CenterSpace.NMath.Analysis {

#region CentralDifferenceHessianUpdater

public class CentralDifferenceHessianUpdater : SequentialQuadraticProgrammingSolver.ILagrangianHessianUpdater {
  public CentralDifferenceHessianUpdater() {
  }

  public DoubleMatrix LagrangianHessian(SequentialQuadraticProgrammingSolver.Iteration currentIteration) {
    return currentIteration.Lagrangian.HessianWithRespectToX(currentIteration.LagrangianMultiplier, currentIteration.CurrentSolution);
  }

  /// <summary>
  /// Nothing to reset, since the class keeps no state between calls.
  /// </summary>
  public void Initialize() { }
}
#endregion
}
