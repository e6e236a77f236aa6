/*
 * Contract for a sparse solver kernel with separate factor and solve steps, each overloaded for
 * float, double and their complex forms.
 */
using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
  public interface IMklPardisoSolverKernel
  {
    /// <summary>
    /// Produces a kernel for a given message level and matrix type, so the receiver acts as a
    /// factory.
    /// </summary>
    IMklPardisoSolverKernel GetInstance(int msgLevel, int matrixType);

    /// <summary>
    /// The overloads differ only in the element type of a; the index arrays ia and ja are int
    /// arrays in every overload.
    /// </summary>
    int Factor(int numEquations, FloatComplex[] a, int[] ia, int[] ja);
    int Factor(int numEquations, float[] a, int[] ia, int[] ja);
    int Factor(int numEquations, DoubleComplex[] a, int[] ia, int[] ja);
    int Factor(int numEquations, double[] a, int[] ia, int[] ja);

    /// <summary>
    /// nrhs counts the right-hand sides, and the caller supplies soln to receive the results; rhs
    /// can be a plain array or a data block.
    /// </summary>
    int Solve(int numEquations, FloatComplex[] a, int[] ia, int[] ja, 
      int nrhs, FloatComplex[] rhs, FloatComplex[] soln);

    int Solve(int numEquations, FloatComplex[] a, int[] ia, int[] ja,
      int nrhs, FloatComplexDataBlock rhs, FloatComplex[] soln);

    int Solve(int numEquations, float[] a, int[] ia, int[] ja,
      int nrhs, float[] rhs, float[] soln);

    int Solve(int numEquations, float[] a, int[] ia, int[] ja,
      int nrhs, FloatDataBlock rhs, float[] soln);

    int Solve(int numEquations, DoubleComplex[] a, int[] ia, int[] ja,
     int nrhs, DoubleComplex[] rhs, DoubleComplex[] soln);

    int Solve(int numEquations, DoubleComplex[] a, int[] ia, int[] ja,
      int nrhs, DoubleComplexDataBlock rhs, DoubleComplex[] soln);

    int Solve(int numEquations, double[] a, int[] ia, int[] ja,
      int nrhs, double[] rhs, double[] soln);

    int Solve(int numEquations, double[] a, int[] ia, int[] ja,
     int nrhs, DoubleDataBlock rhs, double[] soln);
  }
}
