/*
 * Contracts for a shift-invert Arnoldi eigenvalue solver, which works through an operations
 * object, and for a compute device that carries an assignable Bridge.
 */
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;

namespace ArnoldiSupport
{
  internal interface IArnoldiShiftInvertSolver
  {
    ArnoldiEigenvalueSolution ShiftInvertModeGeneral(IArnoldiShiftInvertOperations matrixOps,
      int numEigenvalues, double tolerance, int ncv, int maxIterations, bool computeEigenvectors,
      bool[] selectedEigenVectors, byte[] which, DoubleVector initialResiduals = null);
  }

  internal interface IBridgedComputeDevice : IComputeDevice
  {
    Bridge AssignedBridge { get; set; }
  }
}
