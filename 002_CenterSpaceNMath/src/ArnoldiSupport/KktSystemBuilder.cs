/*
 * Provides shared building blocks for solving an equality-constrained QP through its KKT system,
 * and subclasses supply the actual solve in SolveKkt. BuildKktVector stacks the objective gradient
 * H x + c over the constraint residual A x - b. BuildKktMatrix assembles the block matrix [[H,
 * A^T], [A, 0]]. NullSpaceBasis returns an orthonormal basis for the null space of A, taken from
 * its SVD.
 */
using CenterSpace.NMath.Analysis;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;

namespace ArnoldiSupport
{
    abstract class KktSystemBuilder
    {
        protected KktSystemBuilder()
        {
        }

        public abstract DoubleVector SolveKkt(EqualityConstrainedQPProblem eq, DoubleVector x);

        public static DoubleVector BuildKktVector(EqualityConstrainedQPProblem eq,
            DoubleVector x)
        {
            DoubleVector V = eq.LinearTerm + NMathFunctions.Product(eq.HessianMatrix, x);

            // if there are no constraints then we are done
            if (eq.ConstraintMatrix.Rows == 0 || eq.ConstraintMatrix.Cols == 0)
            {
                // When A has no rows or columns, there is no constraint residual to append, so the
                // vector has length n only.
                return V;
            }

            DoubleVector b = NMathFunctions.Product(eq.ConstraintMatrix, x) - eq.ConstraintVector;

            DoubleVector result = new DoubleVector(b.Length + V.Length);

            Slice slice = new Slice(0, V.Length);
            result[slice] = V;

            slice.Set(V.Length, b.Length, 1);
            result[slice] = b;

            return result;
        }

        public static DoubleMatrix BuildKktMatrix(DoubleMatrix H, DoubleMatrix A)
        {
            // For an n x n H and an m x n A, the KKT matrix is (n+m) x (n+m). For example, a 3x3 H
            // with a 2x3 A gives a 5x5 matrix.
            int rO = H.Rows + A.Rows;
            int cO = H.Cols + A.Rows;

            DoubleMatrix kktMatrix = new DoubleMatrix(rO, cO);

            Slice rowSlice = new Slice(0, H.Rows);
            Slice colSlice = new Slice(0, H.Cols);
            kktMatrix[rowSlice, colSlice] = H;

            if (A.Rows > 0)
            {
                rowSlice.Set(H.Rows, A.Rows, 1);
                colSlice.Set(0, A.Cols, 1);
                kktMatrix[rowSlice, colSlice] = A;

                // A^T fills the top-right block; the bottom-right m x m block is not written.
                rowSlice.Set(0, A.Cols, 1);
                colSlice.Set(H.Cols, A.Rows, 1);
                kktMatrix[rowSlice, colSlice] = A.Transpose();
            }

            return kktMatrix;
        }

        public static DoubleMatrix NullSpaceBasis(DoubleMatrix A)
        {
            int M = A.Rows;
            int N = A.Cols;

            // Compute SVD
            DoubleSVDecompServer svdServer = new DoubleSVDecompServer
            {
                ComputeLeftVectors = true,
                ComputeRightVectors = true,
                ComputeFull = true
            };
            DoubleSVDecomp svd = svdServer.GetDecomp(A);

            // Find number of nullspace column vectors
            DoubleVector sVals = svd.SingularValues;
            // Singular values above max(M,N)·σmax·ε count toward the rank k. ComputeFull supplies
            // all N right vectors, so columns k..N-1 span the null space. For example, a rank-2
            // 2x3 A yields a 3x1 basis.
            double max = System.Math.Max(M, N) * NMathFunctions.MaxValue(sVals) * NMathFunctions.DoubleMachineEpsilon;
            int k = 0;
            for (int i = 0; i < sVals.Length; ++i)
            {
                if (sVals[i] > max)
                {
                    ++k;
                }
            }

            // Extract the nullspace column vectors
            return svd.RightVectors[Range.All, new Range(k, Position.End)];
        }
    }
}
