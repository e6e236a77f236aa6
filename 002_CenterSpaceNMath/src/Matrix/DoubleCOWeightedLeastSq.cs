using System;
using System.Security.Permissions;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
/// <summary>
/// Computes the Complete Orthogonal Factorization (indirect communication) of 
/// a real weighted least squares system.
/// </summary>
/// <remarks>
/// <para>The weighted least squares system is represented by the triple, 
///     (<b><i>A</i></b> <b><i>b</i></b> <b>W</b>). <b><i>A</i></b> is a <i>m</i> x <i>n</i> matrix ot predictors,
///     <b><i>b</i></b> is a <i>m</i>-vector of dependent variables, and
///     <b>W</b> is a <i>m</i> x <i>m</i> diagonal matrix of weights.
///     The weighted least squares problem is to find the <i>n</i>-vector
///     <b><i>x</i></b> such that minimizes (<b><i>b</i></b> - <b><i>Ax</i></b>)<sup>T</sup>
///     <b>W</b> (<b><i>b</i></b> - <b><i>Ax</i></b>).</para>
/// <para>The COW decomposition of <b><i>A</i></b> is as follows:
///     <b>U<sup>T</sup>WAV =</b> <8>(</8> <b>R</b> <b>0</b><sup>T</sup><br/>
///     <b><i>0</i></b> <b><i>0</i></b>
///     <8>)</8>
/// </para>
/// <para>where <b>V</b> is an <i>n</i> x <i>n</i> orthogonal matrix,
///     <b>U</b> is a <i>m</i> x <i>m</i> orthogonal matrix, <b>R</b> is an
///     upper trapezoidal matrix with <i>p</i> rows. <b>0</b> is an <i>p</i> x
///     (<i>n</i> - <i>p</i>) zero matrix. <b><i>0</i></b> is an (<i>m</i> -
///     <i>p</i>) x <i>n</i> zero matrix."</para>
/// <para>See LAPACK's <c>dqrdcmp</c> routine for implementation details.</para>
/// </remarks>
[Serializable]
public class DoubleCOWeightedLeastSq
{
   /// <summary>Compute the Complete Orthogonal factorization.</summary>
   /// <param name="A"><see cref="DoubleMatrix"/> of observations to be factored.</param>
   /// <param name="weights"><see cref="DoubleVector"/> of weights.</param>
   public DoubleCOWeightedLeastSq( DoubleMatrix A, DoubleVector weights )
   {
      // Factors at once; the no-argument constructor leaves the object unfactored until Factor is
      // called.
      Factor( A, weights );
   }

   /// <summary>Compute the Complete Orthogonal factorization.</summary>
   /// <param name="A"><see cref="DoubleMatrix"/> of predictors to be factored.</param>
   /// <param name="weights"><see cref="DoubleVector"/> of weights.</param>
   /// <param name="addIntercept">If <c>true</c>, add intercept vector.</param>
   public DoubleCOWeightedLeastSq( DoubleMatrix A, DoubleVector weights,
                                   bool addIntercept )
   {
      Factor(A, weights, addIntercept);
   }

   /// <summary>Construct a <see cref="DoubleCOWeightedLeastSq"/> object.</summary>
   /// <remarks>The factorization is initialized to an unfactored state.</remarks>
   public DoubleCOWeightedLeastSq() {}

   /// <summary>The <see cref="DoubleMatrix"/> of predictors, <b><i>A</i></b>.</summary>
   public DoubleMatrix A
   {
      get { return A_; }
   }

   /// <summary> Factor a real weighted least squares system.</summary>
   /// <param name="A"><see cref="DoubleMatrix"/> of observations to be factored.</param>
   /// <param name="weights"><see cref="DoubleVector"/> of weights.</param>
   public void Factor( DoubleMatrix A, DoubleVector weights )
   {
      Factor(A, weights, false);
   }

   /// <summary> Factor a real weighted least squares system.</summary>
   /// <param name="A"><see cref="DoubleMatrix"/> of predictors to be factored.</param>
   /// <param name="weights"><see cref="DoubleVector"/> of weights.</param>
   /// <param name="addIntercept">If <c>true</c>, add intercept vector.</param>
   public void Factor( DoubleMatrix A, DoubleVector weights, bool addIntercept )
   {
      if( addIntercept )
      {
         // A_ gets one extra column with every entry set to 1. The next assignment copies A into
         // columns 1 onward, so column 0 stays all ones as the intercept. A 5 x 2 A gives a 5 x 3
         // A_.
         A_ = new DoubleMatrix(A.Rows, A.Cols+1, 1);
         Range second = new Range(1, Position.End);

         A_[Range.All,second] = A;
      }
      else
      {
         // A is copied so that later changes to the caller's matrix do not alter A_, which
         // Reweight and ResidualVector read again.
         A_ = (DoubleMatrix) A.Clone();
      }

      // These buffers are sized to the row count of A_ and reused by ResidualVector, so each
      // Factor call resizes them to match.
      yhat_      = new DoubleVector(A_.Rows);
      residuals_ = new DoubleVector(A_.Rows);

      DoubleMatrix Winvsqrt = 
         new DoubleMatrix(weights.Length, weights.Length);

      // Builds an m x m diagonal matrix from the square root of each weight; a weight of 4 puts 2
      // on the diagonal. weights must have one entry per row of A_. Negative weights throw before
      // Math.Sqrt would return NaN; a weight of zero passes this check.
      for (int i = 0; i < weights.Length; i++) 
      {
         if (weights[i] < 0) 
         {
            throw new InvalidArgumentException( Exceptions.NonpositiveWeights );
         }
         Winvsqrt.Diagonal()[i] = Math.Sqrt(weights[i]);
      }

      // Pivoting is switched on only for the first QR, of the product formed from A_ and the
      // diagonal, and switched off before the second. The server keeps the setting between calls,
      // so this order must be kept.
      decompServer_.Pivoting = true;
      DoubleMatrix shat = NMathFunctions.TransposeProduct(A_, Winvsqrt);
      QDecomp_ = decompServer_.GetDecomp(shat);
      decompServer_.Pivoting = false;
      // The unpivoted QR of R transposed gives the complete orthogonal form; Solve reads
      // ZDecomp_.Q and ZDecomp_.R from it.
      ZDecomp_ = decompServer_.GetDecomp(QDecomp_.R.Transpose());
      // P and the weight diagonal are combined once here, so Solve needs only one product with b
      // for each right-hand side.
      PDsqrtInv_ = NMathFunctions.TransposeProduct(QDecomp_.P, Winvsqrt);
   }

   /// <summary> Reweight a real weighted least squares system.</summary>
   /// <param name="weights"><see cref="DoubleVector"/> of weights.</param>
   /// <remarks>
   /// <para>Allows new weights to be applied to a system that has already
   ///   been factored. This method makes use of the already computed
   ///   orthogonal factorization.</para>
   /// </remarks>
   public void Reweight( DoubleVector weights )
   {
      // Reweight refactors from the stored A_, so a prior Factor is required. The default
      // constructor leaves A_ as an empty matrix, which this check rejects.
      if( A_ == null || A_.Rows == 0 || A_.Cols == 0 )
      {
         throw new NMathException( Exceptions.QRDSNotFactored );
      }

      // addIntercept is false because A_ already holds any intercept column. Passing true would
      // add a second column of ones.
      Factor( A_, weights );
   }

   /// <summary>
   /// Solve the weighted least squares system for the given right-hand side(s).
   /// </summary>
   /// <remarks> Solves the weighted least squares system
   ///    <u><b>W</b><b><i>Ax</i></b> = <b>W</b><i>b</i></u> </remarks>
   /// <param name="b"><see cref="DoubleVector"/> <i>b</i>.</param>
   /// <returns><see cref="DoubleVector"/> containing solution to the weighted
   /// least squares problem.</returns>
   public DoubleVector Solve( DoubleVector b )
   {
      // v = Z^T * P * D^-1/2 b

      DoubleVector v = NMathFunctions.TransposeProduct(ZDecomp_.Q,
         NMathFunctions.Product(PDsqrtInv_,b));

      // solve R v = v
      DoubleVector y = MatrixFunctions.Solve(new DoubleUpperTriMatrix(ZDecomp_.R),
         v);
      // soln_ is kept because ResidualVector reads it, so Solve must run for a given b before
      // residuals are asked for.
      soln_ = NMathFunctions.Product( QDecomp_.QFull, y);

      return soln_;
   }

   /// <summary>
   /// Given a Right Hand Side <i>b</i> and a solution, compute the vector of
   /// residuals.
   /// </summary>
   /// <param name="b"><see cref="DoubleVector"/> containing right hand side of
   /// the weighted least squares problem.</param>
   /// <returns>The vector of residuals (<b><i>Ax</i></b> - <i>b</i>), for
   /// the weighted least squares problem
   /// <b><i>x</i></b><sup>T</sup> <b>W</b>
   /// <b><i>x</i></b>.</returns>
   public DoubleVector ResidualVector(DoubleVector b)
   {
      // yhat_ and residuals_ are shared buffers. The vector returned here is overwritten by the
      // next call.
      yhat_.Clear();
      NMathKernel.Kernel.Product(A_.Rows, A_.Cols, A_.DataBlock, A_.RowStride,
         A_.ColStride, soln_.DataBlock, soln_.Stride,
         yhat_.DataBlock, yhat_.Stride);
      // Residuals are fitted minus observed and carry no weights. A fitted value of 3 against b =
      // 5 gives -2.
      DoubleVector.Subtract( yhat_, b, residuals_);
      return residuals_;
   }

   /// <summary>
   /// Given a Right Hand Side <i>b</i> and a solution, compute the norm of
   /// the vector of residuals.
   /// </summary>
   /// <param name="b"><see cref="DoubleVector"/> containing right hand side of
   /// the weighted least squares problem.</param>
   /// <returns>The norm of the residuals vector for the weighted least squares
   /// problem <b><i>x</i></b><sup>T</sup> <b>W</b>
   /// <b><i>x</i></b>.</returns>
   public double ResidualNormSqr( DoubleVector b )
   {
      // Plain sum of squares of the unweighted residuals. Residuals -2 and 1 give 5; the square
      // root is not taken.
      DoubleVector res = ResidualVector( b );
      double sum = 0.0;
      for(int i=0; i<res.Length; i++)
      {
          sum += res[i] * res[i];
      }
      return sum;
   }


    /// <summary>Create a <see cref="DoubleCOWeightedLeastSq"/> object that
    ///     is a deep copy of this <see cref="DoubleCOWeightedLeastSq"/>
    ///     object.</summary>
    /// <returns>The deep copy <see cref="DoubleCOWeightedLeastSq"/>.</returns>
    public object Clone()
    {
        // The solution and work buffers are copied as well, so the copy can compute residuals
        // without solving again.
        return new DoubleCOWeightedLeastSq()
        {
            A_ = (DoubleMatrix)A_.Clone(),
            soln_ = (DoubleVector)soln_.Clone(),
            ZDecomp_ = (DoubleQRDecomp)ZDecomp_.Clone(),
            QDecomp_ = (DoubleQRDecomp)QDecomp_.Clone(),
            PDsqrtInv_ = PDsqrtInv_,
            decompServer_ = (DoubleQRDecompServer)decompServer_.Clone(),
            yhat_ = (DoubleVector)yhat_.Clone(),
            residuals_ = (DoubleVector)residuals_.Clone(),
        };
    }

   private const string cA = "A";
   private const string cZQRDecomp = "ZQRDecomp";
   private const string cQQRDecomp = "QQRDecomp";
   private const string cQRDecompServer = "QRDecompServer";
   private const string cPDsqrtInv = "PDsqrtInv";
   private const string cSoln = "Soln";

   
   private DoubleMatrix
      A_ = new DoubleMatrix(),
      PDsqrtInv_ = new DoubleMatrix();

   private DoubleQRDecomp
      ZDecomp_ = new DoubleQRDecomp(),
      QDecomp_ = new DoubleQRDecomp();

   private DoubleQRDecompServer
      decompServer_ = new DoubleQRDecompServer();

   private DoubleVector 
      soln_ = new DoubleVector(),
      residuals_ = new DoubleVector(),
      yhat_ = new DoubleVector();

}

}
