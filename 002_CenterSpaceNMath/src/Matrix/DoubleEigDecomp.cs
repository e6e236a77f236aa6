using System;
using System.Security.Permissions;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix 
{
/// <summary>
/// Represents the eigenvalue decomposition of a matrix with real entries.
/// </summary>
/// <remarks>
/// <para>Suppose <i><b>A</b></i> be a real matrix with eigenvalues
/// <i>λ<sub>1</sub></i>,&nbsp;<i>λ<sub>2</sub></i>,&nbsp;&#8230;,&nbsp;<i>λ<sub>n</sub></i>,
/// which are either all real or come in complex conjugate pairs.
/// Suppose that <i><b>A</b></i> has
/// n linearly independent <i>right</i> eigenvectors
/// <i><b>v</b></i><sub>1</sub>,&nbsp;<i><b>v</b></i><sub>2</sub>,&nbsp;&#8230;,&nbsp;<i><b>v</b></i><sub><i>n</i></sub>,
/// which we make the columns of a matrix
/// <i><b>V</b></i> =  [<i><b>v</b></i><sub>1</sub>&nbsp;<i><b>v</b></i><sub>2</sub>&nbsp;&nbsp;&#8230;&nbsp;<i><b>v</b></i><sub><i>n</i></sub>].
/// We also construct a matrix
/// <i><b>Λ</b></i> = diag(<i>λ<sub>1</sub></i>,&nbsp;<i>λ<sub>2</sub></i>,&nbsp;&#8230;,&nbsp;<i>λ<sub>n</sub></i>)
/// with the eigenvalues on the diagonal, and 0s elsewhere.
/// Since the eigenvalue/eigenvector equation
/// </para>
/// <para>
/// <i><b>Av</b></i><sub><i>k</i></sub> =  <i>λ<sub>k</sub></i><i><b>v</b></i><sub><i>k</i></sub>
/// </para>
/// <para>
/// is just the <i>k</i>th column of the matrix equation
/// </para>
/// <para>
/// <i><b>AV</b></i> = <i><b>VΛ</b></i>.
/// </para>
/// <para>
/// Thus 
/// </para>
/// <para>
/// <i><b>A</b></i> = <i><b>VΛV</b></i><sup>-1</sup>.
/// </para>
/// <para>
/// The decomposition can also be written:
/// <i><b>V</b></i><sup>-1</sup><i><b>A</b></i><i><b>V</b></i> = <i><b>Λ</b></i>.
/// </para>
/// <para>
/// which explains why we say that <i><b>V</b></i><sup>-1</sup>
/// "diagonalizes" <i><b>A</b></i>.
/// </para>
/// <para>
/// This allows us to compute any function f of <i><b>A</b></i> as
/// </para>
/// <para>
/// <i>f</i>(<i><b>A</b></i>) = <i><b>V</b>f</i>(<i><b>Λ</b></i>)<i><b>V</b></i><sup>-1</sup>,
/// </para>
/// <para>
/// because for any positive integer k,
/// </para>
/// <para>
/// <i><b>A</b></i><sup><i>k</i></sup> = <i><b>VΛ</b></i><sup><i>k</i></sup><i><b>V</b></i><sup>-1</sup>.
/// </para>
/// <para>
/// See LAPACK's <c>DGEEV</c> for implementation details.</para>
/// </remarks>
///
[Serializable]
public class DoubleEigDecomp : ICloneable 
{
   /// <summary>Constructor.</summary> 
   /// <remarks>Constructs an empty <see cref="DoubleEigDecomp"/>.</remarks> 
   public DoubleEigDecomp() 
   {
      // Initialize to an empty state.
      Construct();
   }

   /// <summary>Constructor.</summary> 
   /// <remarks>Computes the eigen value decomposition of the given matrix.  
   ///   Eigen vectors are always computed.
   /// </remarks> 
   /// <param name="A">
   ///      <see cref="DoubleMatrix"/> with real entries.
   /// </param>
   public DoubleEigDecomp(DoubleMatrix A) 
   {
      // Initialize to an empty state.
      Construct();
      // Then factor the matrix.
      this.Factor(A);
   }

   /// <summary>
   /// Solves the eigenvalue problem for an
   /// <i>n</i>-by-<i>n</i> nonsymmetric real matrix.
   /// </summary>
   /// <remarks><para>
   /// The eigenvalue decomposition consists of a diagonal matrix of
   /// eigenvalues and optionally left and right matrices of
   /// eigenvectors.  Either the left or right eigenvectors may be
   /// skipped based upon the settings of <see cref="Jobvl"/> and
   /// <see cref="Jobvr"/>.
   /// <seealso cref="LeftEigenVectors"/>
   /// <seealso cref="RightEigenVectors"/>
   /// </para></remarks>
   /// <param name="A">
   ///    A <see cref="DoubleMatrix"/> containing an <i>n</i>-by-<i>n</i>
   ///    matrix.
   /// </param>
   public void FactorNoPreconditioning(DoubleMatrix A) 
   {
      // The check runs before any field changes, so a non-square input leaves the previous results
      // in place.
      if(A.Rows != A.Cols)
      {
         throw new MatrixNotSquareException(Exceptions.SquareFactorizerNotSquare);
      }

      int n = A.Rows;
      // rows_ and cols_ are updated before the kernel call, so they hold n even when the call
      // below fails.
      this.rows_ = n;
      this.cols_ = n;

      // LAPACK overwrites the matrix it is given. A copy is passed so the caller's A stays
      // unchanged.
      DoubleMatrix tempA = (DoubleMatrix) A.Clone();

      DoubleVector eigReal = new DoubleVector(n);
      DoubleVector eigImag = new DoubleVector(n);

      // When a side is not requested, a 1 x 1 placeholder is passed. Its Rows value gives a
      // leading dimension of 1, the minimum LAPACK accepts for an array it does not reference.
      DoubleMatrix VL = 
         ( jobvl_ == 'N' ) ? new DoubleMatrix(1,1) : new DoubleMatrix(n,n);
      DoubleMatrix VR = 
         ( jobvr_ == 'N' ) ? new DoubleMatrix(1,1) : new DoubleMatrix(n,n);

      // info follows the LAPACK convention: 0 on success, -k when argument k is invalid, and
      // positive when the eigenvalue iteration did not converge.
      int info = NMathKernel.MatrixKernel.EigDecompNoPreCondition(
         jobvl_, jobvr_, n, tempA.DataBlock, tempA.Rows, eigReal.DataBlock, eigImag.DataBlock,
         VL.DataBlock, VL.Rows, VR.DataBlock, VR.Rows );

      if(info == 0) 
      {
         // Only a full success rebuilds the eigenvector matrices.
         this.isGood_ = true;
      
         Construct(eigReal, eigImag, VL, VR);
      }
      else if(info < 0)
      {
         // -info is the position of the rejected argument; for info = -5 the message reports 5.
         throw new InvalidArgumentException(String.Format(Exceptions.BadLapack,-info));
      }
      else
      {
         // On this path only eigenValues_ is replaced. The eigenvector matrices and their counts
         // keep whatever they held before, so callers must check IsGood before using them.
         this.isGood_ = false;
         DoubleVector goodEigReal = eigReal.Resize(info);
         DoubleVector goodEigImag = eigImag.Resize(info);
         this.eigenValues_ = new DoubleComplexVector(eigReal,eigImag);
      }
   }

   /// <summary>
   /// Solves the eigenvalue problem for an
   /// <i>n</i>-by-<i>n</i> nonsymmetric real matrix with preconditioning.
   /// </summary>
   /// <remarks><para>
   /// The eigenvalue decomposition consists of a diagonal matrix of
   /// eigenvalues and optionally left and right matrices of
   /// eigenvectors.  Either the left or right eigenvectors may be
   /// skipped based upon the settings of <see cref="Jobvl"/> and
   /// <see cref="Jobvr"/>.  Furthermore, various settings of the
   /// <see cref="Balance"/> setting may improve results of the factorization.
   /// For details about preconditioning, please see LAPACK's
   /// <c>DGEEV</c>.
   /// <seealso cref="LeftEigenVectors"/>
   /// <seealso cref="RightEigenVectors"/>
   /// </para></remarks>
   /// <param name="A">
   ///    A <see cref="DoubleMatrix"/> containing an <i>n</i>-by-<i>n</i>
   ///    matrix.
   /// </param>
   public void Factor(DoubleMatrix A) 
   {
      if(A.Rows != A.Cols)
      {
         throw new MatrixNotSquareException(Exceptions.SquareFactorizerNotSquare);
      }

      int n = A.Rows;
      this.rows_ = n;
      this.cols_ = n;
      // The condition vectors are reallocated at length n on every call, so their size always
      // follows the latest matrix.
      this.eigenvalueRCond_ = new DoubleVector(n);
      this.eigenvalueLCond_ = new DoubleVector(n);

      // Same copy as in FactorNoPreconditioning: LAPACK overwrites its input.
      DoubleMatrix tempA = (DoubleMatrix) A.Clone();

      DoubleVector eigReal = new DoubleVector(n);
      DoubleVector eigImag = new DoubleVector(n);

      DoubleMatrix VL = 
         ( jobvl_ == 'N' ) ? new DoubleMatrix(1,1) : new DoubleMatrix(n,n);
      DoubleMatrix VR = 
         ( jobvr_ == 'N' ) ? new DoubleMatrix(1,1) : new DoubleMatrix(n,n);

      // Unlike FactorNoPreconditioning, this call passes balance_ and the two condition vectors.
      // The result codes are handled the same way below.
      int info = NMathKernel.MatrixKernel.GeneralEigDecomp( 
         balance_, jobvl_, jobvr_, 'N', n, tempA.DataBlock, tempA.Rows, eigReal.DataBlock,
         eigImag.DataBlock, VL.DataBlock, VL.Rows, VR.DataBlock, VR.Rows,
         eigenvalueRCond_.DataBlock, eigenvalueLCond_.DataBlock );

      if(info == 0) 
      {
         this.isGood_ = true;
      
         Construct(eigReal,eigImag,VL,VR);
      }
      else if(info < 0)
      {
         throw new InvalidArgumentException(String.Format(Exceptions.BadLapack,-info));
      }
      else
      {
         // Same partial-result rule as FactorNoPreconditioning: eigenvectors are not rebuilt, and
         // IsGood reports false.
         this.isGood_ = false;
         DoubleVector goodEigReal = eigReal.Resize(info);
         DoubleVector goodEigImag = eigImag.Resize(info);
         this.eigenValues_ = new DoubleComplexVector(eigReal,eigImag);
      }
   }

   /// <summary>
   /// The number of rows in the decomposed matrix.
   /// </summary>
   public int Rows
   {
      get { return rows_; }
   }

   /// <summary>
   /// The number of columns in the decomposed matrix.
   /// </summary>
   public int Cols
   {
      get { return cols_; }
   }  

   /// <summary>
   /// True if and only if decomposition was successful.
   /// </summary>
   /// <remarks>If false, only partial eigenvalues are computed; see
   /// <see cref="EigenValues"/>.</remarks>
   public bool IsGood
   {
      get { return isGood_; }
   }

   /// <summary>
   /// The number of eigenvalues in the vector of eigenvalues.
   /// </summary>
   public int NumberOfEigenValues
   {
      // 0 before any Factor call, otherwise the matrix order n.
      get { return eigenValues_.Length; }
   }

   /// <summary>
   /// Returns the computed eigenvalues.
   /// </summary>
   public DoubleComplexVector EigenValues
   {
      get { return eigenValues_; }
   }

   /// <summary>
   /// Returns the number of left eigenvectors computed.
   /// </summary>
   /// <remarks>
   /// <seealso cref="LeftEigenVectors"/>
   /// </remarks>
   public int NumberOfLeftEigenVectors
   { 
      // Stays 0 while left eigenvectors have never been built, for example when Jobvl has been 'N'
      // on every factorization.
      get { return leftEigenVectors_.Cols; }
   }

   /// <summary>
   /// Returns the left eigenvectors.
   /// </summary>
   /// <remarks><para>Each column of the returned matrix contains a eigenvector.  The
   /// eigenvector corresponding to the <i>j</i>th eigenvalue can be obtained by calling
   /// <c>decomp.LeftEigenVectors.Col(j)</c>.
   /// </para></remarks>
   public DoubleComplexMatrix LeftEigenVectors
   {
      get { return leftEigenVectors_; }
   }

   /// <summary>
   /// Returns the number of right eigenvectors computed.
   /// </summary>
   /// <remarks>
   /// <seealso cref="RightEigenVectors"/>
   /// </remarks>
   public int NumberOfRightEigenVectors
   { 
      // Stays 0 while right eigenvectors have never been built, for example when Jobvr has been
      // 'N' on every factorization.
      get { return rightEigenVectors_.Cols; }
   }

   /// <summary>
   /// Returns the right eigenvectors.
   /// </summary>
   /// <remarks><para>Each column of the returned matrix contains a eigenvector.  The
   /// eigenvector corresponding to the <i>j</i>th eigenvalue can be obtained by calling
   /// <c>decomp.RightEigenVectors.Col(j)</c>.
   /// </para></remarks>
   public DoubleComplexMatrix RightEigenVectors
   { 
      get { return rightEigenVectors_; }
   }

   /// <summary>
   /// Sets the preconditioning type: none, permutation only,
   /// balance only, both permutation and balance.
   /// </summary>
   internal char Balance 
   {
      get { return balance_; }
      // Stored in upper case so lower-case input works. The comparisons with 'N' in this class are
      // case-sensitive.
      set { balance_ = char.ToUpper(value); }
   }

   /// <summary>
   /// Sets whether or not to solve for left eigenvectors.
   /// </summary>
   internal char Jobvl
   {
      get { return jobvl_; }
      // Upper-cased for the same reason as Balance: Construct compares against 'N' exactly.
      set { jobvl_ = char.ToUpper(value); }
   }

   /// <summary>
   /// Sets whether or not to solve for right eigenvectors.
   /// </summary>
   internal char Jobvr
   {
      get { return jobvr_; }
      set { jobvr_ = char.ToUpper(value); }
   }
   
   /// <summary>
   /// Get the <i>i</i>th eigenvalue.
   /// </summary>
   /// <remarks>Eigenvalues are, in general, stored as a vector of
   /// complex numbers, regardless of whether the problem is real or
   /// complex.</remarks>
   /// <param name="i">index of the eigenvalue.</param>
   /// <returns>
   ///    a <see cref="DoubleComplex"/> containing the eigenvalue.
   /// </returns>
   public DoubleComplex EigenValue( int i )
   {
      // i must lie in 0 to NumberOfEigenValues - 1.
      return EigenValues[i];
   }

   /// <summary>
   /// Get the right eigenvector corresponding to the <i>i</i>th
   /// eigenvalue.
   /// </summary>
   /// <remarks>
   /// <para>
   /// Remember that some of the eigenvalues may be complex: that is
   /// because they come in complex conjugate pairs.  Therefore, the
   /// right eigenvectors always come in complex conjugate pairs.
   /// </para>
   /// <para>
   /// The following example computes the eigenvalues and right
   /// eigenvectors of a 3x3 real nonsymmetric matrix, starting from a
   /// good preconditioning state. It then checks to make sure that A
   /// v_i is approximately equal to lambda_i v_i, for each pair
   /// (lambda_i,v_i).
   /// </para>
   /// <para>
   /// <code>
   /// int n = 3;
   /// DoubleMatrix A = new DoubleMatrix(n,n);
   /// 
   /// double tiny = Math.Pow(2,-1022);
   /// double epsilon = Math.Pow(2,-52);
   /// 
   /// A[0,0] = tiny;
   /// A[1,0] = 1/epsilon;
   /// A[2,0] = 1/epsilon;
   /// 
   /// A[0,1] = epsilon;
   /// A[1,1] = 1/epsilon;
   /// A[2,1] = 1/epsilon;
   /// 
   /// A[0,2] = epsilon;
   /// A[1,2] = 1/epsilon;
   /// A[2,2] = 1;
   /// 
   /// DoubleEigDecomp eig = new DoubleEigDecomp();
   /// eig.Balance = 'N';
   /// 
   /// eig.Factor(A);
   /// if(!eig.IsGood)
   /// {
   ///   // For some reason the eigenvalue decomposition did not
   ///   // go too well!
   /// }
   /// 
   /// 
   /// int numEigenValues = eig.NumberOfEigenValues;
   /// 
   /// for(int i=0; i&lt;numEigenValues; i++)
   /// {
   ///   DoubleComplex lambda = eig.EigenValue(i);
   ///   
   ///   DoubleComplexVector computedV = eig.RightEigenVector(i);
   ///   DoubleComplexVector computedAv =
   ///      NMathFunctions.Product(eig.RightEigenVector(i),computedV);
   /// 
   ///   DoubleComplexVector AtimesV(3);
   ///   for(int i=0; i&lt;3; i++)
   ///   {
   ///     AtimesV(i) = A(i,0)*computedV(0) + A(i,1)*computedV(1) + A(i,2)*computedV(2);
   ///     
   ///     // Check the difference between A*v and lambda * v.
   ///     // This difference should be small:
   ///     DoubleComplex diff = AtimesV(i) - lambda * computedV(i);
   ///   }
   /// }
   /// </code>
   /// </para>
   /// </remarks>
   /// <param name="i">index of the eigenvector.</param>
   /// <returns>
   ///    a <see cref="DoubleComplexVector"/> containing the eigenvector.
   /// </returns>
   public DoubleComplexVector RightEigenVector( int i )
   {
      // The matrix is 0 x 0 until right eigenvectors have been built, so no index is valid before
      // then.
      return RightEigenVectors.Col( i );
   }

   /// <summary>
   /// Get the <i>i</i>th left eigenvector.
   /// </summary>
   /// <remarks>
   /// Please see <see cref="RightEigenVector"/> for details.
   /// </remarks>
   /// <param name="i">index of the eigenvector.</param>
   /// <returns>
   ///    a <see cref="DoubleComplexVector"/> containing the eigenvector.
   /// </returns>
   public DoubleComplexVector LeftEigenVector( int i )
   {
      // Same rule as RightEigenVector, depending on Jobvl instead of Jobvr.
      return LeftEigenVectors.Col( i );
   }

   /// <summary>Create a <see cref="DoubleEigDecomp"/> object that
   ///    is a deep copy of this <see cref="DoubleEigDecomp"/>
   ///    object.</summary>    
   /// <returns>The deep copy.</returns>
   public object Clone()
   {
      // Starts from the empty state and then sets every field, including the balance and job
      // settings. A copy that is factored again uses the same options.
      return new DoubleEigDecomp()
      {
         cols_ = this.cols_,
         rows_ = this.rows_,
         isGood_ = this.isGood_,
         eigenValues_ = (DoubleComplexVector) this.eigenValues_.Clone(),
         leftEigenVectors_ = (DoubleComplexMatrix) this.leftEigenVectors_.Clone(),
         rightEigenVectors_ = (DoubleComplexMatrix) this.rightEigenVectors_.Clone(),
         eigenvalueRCond_ = (DoubleVector) this.eigenvalueRCond_.Clone(),
         eigenvalueLCond_ = (DoubleVector) this.eigenvalueLCond_.Clone(),
         balance_ = this.balance_,
         jobvl_ = this.jobvl_,
         jobvr_ = this.jobvr_
      };
   }

   /// <summary>
   /// Turns the packed real LAPACK output into complex form. A side whose job is 'N' keeps its
   /// previous matrix.
   /// </summary>
   private void Construct(DoubleVector
      eigReal, DoubleVector eigImag, DoubleMatrix VL, DoubleMatrix VR)
   {
      this.eigenValues_ = 
         new DoubleComplexVector(eigReal,eigImag);

      int n = eigenValues_.Length;

      if(jobvr_ != 'N') 
      {
         this.rightEigenVectors_ = new DoubleComplexMatrix(n,n);
         MakeEigenVector(rightEigenVectors_,VR);
      }

      if(jobvl_ != 'N') 
      {
         this.leftEigenVectors_ = new DoubleComplexMatrix(n,n);
         MakeEigenVector(leftEigenVectors_,VL);
      }
   }

   /// <summary>
   /// LAPACK stores a real eigenvalue's vector in one real column. A conjugate pair shares two
   /// adjacent columns: column i holds the real part and column i+1 the imaginary part. The member
   /// with the positive imaginary part comes first, at i.
   /// </summary>
   private void MakeEigenVector(DoubleComplexMatrix VV, DoubleMatrix V) 
   {
      int n = eigenValues_.Length;
      
      for(int i=0; i < n; i++) 
      {
         DoubleComplex eigRealImag = eigenValues_[i];
         // The exact zero test is used because LAPACK returns an imaginary part of exactly zero
         // for real eigenvalues. Any nonzero value marks the first member of a pair.
         if(eigRealImag.Imag == 0) 
         {
            for(int j = 0; j < n; j++) 
            {
               VV[j,i] = 
                  new DoubleComplex(V[j,i],0);
            }
         }
         else 
         {
            // Example: with V[j,i] = 3 and V[j,i+1] = 4, column i gets 3+4i and column i+1 gets
            // 3-4i. Column i+1 belongs to the conjugate eigenvalue, so it is not visited again.
            for(int j = 0; j < n; j++) 
            {
               VV[j,i] = 
                  new DoubleComplex(V[j,i],V[j,i+1]);
               VV[j,i+1] = 
                  new DoubleComplex(V[j,i],-V[j,i+1]);
            }
            // complex conjugate pair since we advance
            // two columns at a time.
            i += 1;
         }
      }
   }

   private int rows_;
   private int cols_;
   private bool isGood_;
   private DoubleComplexVector   eigenValues_;
   private DoubleComplexMatrix   leftEigenVectors_;
   private DoubleComplexMatrix   rightEigenVectors_;
   private DoubleVector   eigenvalueRCond_;
   private DoubleVector   eigenvalueLCond_;
   /// <summary>
   /// Defaults: 'B' asks for both permutation and scaling, and 'V' for each eigenvector side, so
   /// both left and right vectors are computed.
   /// </summary>
   private char balance_ = char.ToUpper('B');
   private char jobvl_ = char.ToUpper('V');
   private char jobvr_ = char.ToUpper('V');
   
   private const string cRows = "rows";
   private const string cCols = "cols";
   private const string cIsGood = "isGood";
   private const string cBalance  = "balance";
   private const string cEigenValues = "eigenValues";
   private const string cLeftEigenVectors = "leftEigenVectors";
   private const string cRightEigenVectors = "rightEigenVectors";
   private const string cJobvl = "jobvl";
   private const string cJobvr = "jobvr";
   private const string cEigenvalueRCond = "eigenvalueRCond";
   private const string cEigenvalueLCond = "eigenvalueLCond";

   /// <summary>
   /// Empty state uses zero-length objects rather than null, so the count properties return 0
   /// before any Factor call.
   /// </summary>
   private void Construct()
   {
      this.isGood_ = false;
      this.rows_ = 0;
      this.cols_ = 0;

      this.isGood_ = false;
      this.eigenValues_ = new DoubleComplexVector(0);
      this.leftEigenVectors_ = new DoubleComplexMatrix(0,0);
      this.rightEigenVectors_ = new DoubleComplexMatrix(0,0);
      this.eigenvalueRCond_ = new DoubleVector(0);
      this.eigenvalueLCond_ = new DoubleVector(0);
   }

}

}
