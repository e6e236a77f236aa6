/*
 * Double-only sparse solver kernel contract, with a factory method and separate factor-setup and
 * solve calls that take the same matrix arrays.
 */
using System;

namespace CenterSpace.NMath.Matrix
{
  public interface ISparseSolverKernel
  {
    ISparseSolverKernel GetInstance(int msgLevel, int matrixType);
    int SetupFactor(int numEquations, double[] a, int[] ia, int[] ja);
    int Solve(int numEquations, double[] a, int[] ia, int[] ja, int nrhs,
      double[] rhs, double[] soln);

  }
}
