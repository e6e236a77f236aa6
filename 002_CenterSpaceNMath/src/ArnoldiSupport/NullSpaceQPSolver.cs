/*
 * Solves the KKT system of an equality-constrained QP and returns the new point followed by one
 * Lagrange multiplier per constraint. SolveKkt first tries a symmetric factorization of the full
 * KKT matrix. If that throws and the constraint rows are rank-deficient, it drops the dependent
 * rows and solves the smaller system. As a last resort it applies an SVD pseudo-inverse.
 * droppedConstraints_ records the removed rows so the multipliers can be mapped back to the
 * original constraint order.
 */
using System;
using System.Collections.Generic;
using CenterSpace.NMath.Analysis;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;

namespace ArnoldiSupport
{
  internal class NullSpaceQPSolver : KktSystemBuilder
  {
    private EqualityConstrainedQPProblem problem_;
    /// <summary>
    /// Original indices of the rows removed as dependent. The list is cleared on each call and
    /// again before the pseudo-inverse, whose solution covers every row.
    /// </summary>
    private List<int> droppedConstraints_ = new List<int>();

    public NullSpaceQPSolver()
    {
    }

    public override DoubleVector SolveKkt(EqualityConstrainedQPProblem problem, DoubleVector x)
    {
      droppedConstraints_.Clear();
      problem_ = problem;
      int nequal = problem_.ConstraintMatrix.Rows;
      DoubleMatrix kktMatrix = KktSystemBuilder.BuildKktMatrix(problem_.HessianMatrix, problem_.ConstraintMatrix);
      DoubleVector kktVector = KktSystemBuilder.BuildKktVector(problem_, x);
      DoubleSymFact fact = new DoubleSymFact(new DoubleSymmetricMatrix(kktMatrix));
      DoubleVector solution = null;
      try
      {
        solution = fact.Solve(kktVector);
      }
      catch (Exception)
      {
        const double tolerance = 1e-10;
        // SolveReduced runs only when the constraint rows are rank-deficient. A full-rank matrix,
        // or a reduced solve that also fails, goes to the pseudo-inverse.
        if (!HasFullRowRank(problem_.ConstraintMatrix, tolerance))
          solution = SolveReduced(x, tolerance);
        if (solution == null)
        {
          droppedConstraints_.Clear();
          solution = SolvePseudoInverse(kktMatrix, kktVector, tolerance);
        }
      }

      DoubleVector result = new DoubleVector(x.Length + nequal);
      Slice csl = new Slice(0, x.Length);
      // The first x.Length entries of the solution are a step, which is subtracted from x to give
      // the new point.
      result[csl] = x - solution[csl];
      if (nequal > 0)
      {
        csl.Set(x.Length, nequal, 1);
        if (droppedConstraints_.Count == 0)
        {
          result[csl] = solution[csl];
        }
        else
        {
          // Rebuilds the multipliers in original row order, writing 0 for each dropped row. With
          // x.Length = n, nequal = 3 and row 1 dropped, the result holds solution[n], 0,
          // solution[n+1].
          int ineed = x.Length;
          int isolution = x.Length;
          for (int icheck = 0; icheck < nequal; icheck++)
          {
            if (droppedConstraints_.Contains(icheck))
            {
              result[ineed] = 0;
            }
            else
            {
              result[ineed] = solution[isolution++];
            }
            ++ineed;
          }
        }
      }
      return result;
    }

    private DoubleVector SolveReduced(DoubleVector x, double tolerance)
    {
      EqualityConstrainedQPProblem reduced = RemoveDependentConstraints(problem_, tolerance);
      DoubleMatrix kktMatrix = KktSystemBuilder.BuildKktMatrix(reduced.HessianMatrix, reduced.ConstraintMatrix);
      DoubleVector kktVector = KktSystemBuilder.BuildKktVector(reduced, x);
      DoubleSymFact fact = new DoubleSymFact(new DoubleSymmetricMatrix(kktMatrix));
      DoubleVector solution = null;
      problem_ = reduced;
      try
      {
        solution = fact.Solve(kktVector);
      }
      catch (Exception)
      {
        solution = null;
      }
      return solution;
    }

    /// <summary>
    /// Computes V·Σ⁺·Uᵀ·b. Singular values below tolerance count as zero instead of being inverted,
    /// so the values 5 and 1e-12 give factors 0.2 and 0. This yields an answer even when the KKT
    /// matrix is singular.
    /// </summary>
    private DoubleVector SolvePseudoInverse(DoubleMatrix kktMatrix, DoubleVector kktVector, double tolerance)
    {
      SingularValueInverter inverter = new SingularValueInverter();
      inverter.tolerance = tolerance;
      DoubleSVDecomp decomp = new DoubleSVDecomp();
      decomp.FactorInPlace(kktMatrix);
      DoubleVector inverseSingularValues = decomp.SingularValues.Apply(new Func<double, double>(inverter.InvertSingularValue));
      DoubleMatrix rightVectors = decomp.RightVectors;
      for (int col = 0; col < rightVectors.Cols; col++)
        rightVectors.Col(col).Scale(inverseSingularValues[col]);
      DoubleVector projected = NMathFunctions.Product(decomp.LeftVectors.Transpose(), kktVector);
      return NMathFunctions.Product(rightVectors, projected);
    }

    /// <summary>
    /// A matrix and its transpose have the same rank. Comparing the truncated rank of Aᵀ with the
    /// row count therefore shows whether every constraint row is independent.
    /// </summary>
    private bool HasFullRowRank(DoubleMatrix constraintMatrix, double tolerance)
    {
      DoubleSVDecomp decomp = new DoubleSVDecomp(constraintMatrix.Transpose());
      decomp.Truncate(tolerance);
      return decomp.Rank == constraintMatrix.Rows;
    }

    /// <summary>
    /// Keeps row 0, then keeps each later row only if its least-squares fit against the rows kept
    /// so far leaves a relative residual of at least tolerance; every other row is added to
    /// droppedConstraints_. For rows (1,0), (2,0), (0,1), the second fits exactly and is dropped,
    /// while the third has relative residual 1 and is kept. Kept rows are stored as columns, and
    /// basis and rhs view only the first irank of them.
    /// </summary>
    private EqualityConstrainedQPProblem RemoveDependentConstraints(EqualityConstrainedQPProblem problem, double tolerance)
    {
      DoubleMatrix constraintMatrix = problem.ConstraintMatrix;
      DoubleVector constraintVector = problem.ConstraintVector;
      if (constraintMatrix.Rows <= 1)
        return problem;
      DoubleMatrix independentCols = new DoubleMatrix(constraintMatrix.Cols, constraintMatrix.Rows);
      DoubleVector independentRhs = new DoubleVector(problem.ConstraintVector.Length);
      Slice csl0 = Slice.All;
      Slice csl1 = new Slice(0, 1);
      int irank = 1;
      independentCols[csl0, 0] = constraintMatrix.Row(0);
      DoubleMatrix basis = independentCols[csl0, csl1];
      independentRhs[0] = constraintVector[0];
      DoubleVector rhs = independentRhs[csl1];
      for (int irow = 1; irow < constraintMatrix.Rows; irow++)
      {
        DoubleQRLeastSq leastSq = new DoubleQRLeastSq(basis);
        DoubleVector row = constraintMatrix.Row(irow);
        DoubleVector coefficients = leastSq.Solve(row);
        // For an all-zero row this gives 0/0 = NaN, the comparison is false, and the row is
        // dropped.
        if (Math.Sqrt(leastSq.ResidualNormSqr(row) / row.TwoNormSquared()) >= tolerance)
        {
          independentCols[csl0, irank] = row;
          independentRhs[irank] = problem.ConstraintVector[irow];
          irank++;
          csl1.Set(0, irank, 1);
        }
        else
        {
          droppedConstraints_.Add(irow);
        }
        basis = independentCols[csl0, csl1];
        rhs = independentRhs[csl1];
      }
      return new EqualityConstrainedQPProblem
      {
        ConstraintMatrix = basis.Transpose(),
        ConstraintVector = rhs,
        HessianMatrix = problem.HessianMatrix,
        LinearTerm = problem.LinearTerm
      };
    }

    private sealed class SingularValueInverter
    {
      public double tolerance;

      public SingularValueInverter()
      {
      }

      internal double InvertSingularValue(double singularValue)
      {
        if (!(singularValue < tolerance))
          return 1 / singularValue;
        return 0;
      }
    }
  }
}
