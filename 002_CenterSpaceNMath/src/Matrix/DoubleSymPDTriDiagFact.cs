using System;
using System.Diagnostics.CodeAnalysis;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
    /// <summary>
    /// Cholesky LL<SUP>T</SUP> factorization of a symmetric, positive 
    /// definite tri-diagonal matrix for solving symmetric, positive definite 
    /// tri-diagonal systems of equations.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This is a wrapper for the LAPACK routines
    /// DPTTRF and DPTTRS.
    /// </para>
    /// <para>
    /// The Cholesky factorization of a symmetric (Hermitian for complex 
    /// matrices), tri-diagonal matrix <I>A</I> is 
    /// <I>A</I> = <I>LDL</I><SUP>T</SUP>,
    /// where <I>L</I> is unit-lower-bidiagonal and <I>D</I> is diagonal. 
    /// </para>
    /// <para>
    /// See section 4.8.5 of the User's Guide
    /// for more information.
    /// </para>
    /// </remarks>
    /// <example>
    /// <para>
    /// The following example solves a symmetric, positive definite
    /// linear system <SMALL><I>Ax</I> = <I>b</I></SMALL> using Cholesky 
    /// factorization.
    /// </para>
    /// <code>
    /// DoubleVector d = { 2, 2, 2, 2, 2 },
    ///              o = { 1, 1, 1, 1 },
    ///              b = { 3, 0, 0, 0, 3 }; 
    /// DoubleTriDiagMatrix A = new DoubleTriDiagMatrix( d, o );
    ///
    /// DoubleSymPDTriDiagFact fact = new DoubleSymPDTriDiagFact( A );
    /// DoubleVector x = fact.Solve( b );
    /// </code>
    /// </example>
    [Serializable]
    public class DoubleSymPDTriDiagFact : ICloneable
    {
        #region Data Members

        /// <summary>
        /// Holds the diagonal of A until the native factorization overwrites it in place with the
        /// diagonal of D.
        /// </summary>
        DoubleVector d_;
        /// <summary>
        /// Holds the sub-diagonal of A until it is overwritten in place with the off-diagonal of
        /// the unit bidiagonal factor L. It is one element shorter than d_.
        /// </summary>
        DoubleVector e_;

        /// <summary>
        /// A negative value marks that no norm was recorded. ConditionNumber checks for this marker
        /// before it calls native code.
        /// </summary>
        double oneNorm_;   // needed for condition number computation
                           // make -1 if not keeping copy of original matrix

        int info_;

        #endregion

        #region Constructors

        /// <summary>
        /// Explicitly defined default constructor
        /// </summary>
        /// <remarks>
        /// Internal constructor exposed only to subclasses
        /// </remarks>
        internal DoubleSymPDTriDiagFact()
        {
        }

        /// <summary>
        /// Factors a general tri-diagonal matrix without estimating condition number
        /// </summary>
        /// <param name="A">A symmetric, positive definite, tri-diagonal matrix.</param>
        public DoubleSymPDTriDiagFact( DoubleTriDiagMatrix A )
        {
            // This overload records -1 as the norm, so calling ConditionNumber on this instance
            // throws NotImplementedException.
            Factor( A );
        }

        /// <summary>
        /// Factors a symmetric, positive definite, tri-diagonal matrix and
        /// estimates the condition number of <I>A</I>.
        /// </summary>
        /// <param name="A">A symmetric, positive definite, tri-diagonal matrix.</param>
        /// <param name="estimateConditionNumber">
        /// Not used; the condition number of <I>A</I> is always estimated.
        /// </param>
        public DoubleSymPDTriDiagFact( DoubleTriDiagMatrix A,
                                       bool estimateConditionNumber )
        {
            // Always keep a copy of the matrix for condition number calculation.
            Factor( A, true );
        }
        #endregion

        #region Properties

        /// <summary>
        /// The row dimension of <I>A</I>.
        /// </summary>
        public int Rows
        {
            // Rows and Cols both read the diagonal length because the factored matrix is square.
            get { return d_.Length; }
        }

        /// <summary>
        /// The column dimension of <I>A</I>.
        /// </summary>
        public int Cols
        {
            get { return d_.Length; }
        }

        /// <summary>
        /// True if matrix is positive definite.
        /// </summary>
        public bool IsPositiveDefinite
        {
            // Zero from the native factorization means success. A positive value means a leading
            // minor is not positive definite.
            get { return info_ <= 0; }
        }
        
        /// <summary>
        /// True if matrix is good and system can be solved. 
        /// </summary>
        public bool IsGood
        {
            // For this factorization, loss of positive definiteness is the only failure that can
            // be left after construction.
            get { return IsPositiveDefinite; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Factors a symmetric, positive definite, general tri-diagonal matrix.
        /// </summary>
        /// <param name="A">Matrix to factor.</param>
        public void Factor( DoubleTriDiagMatrix A )
        {
            Factor( A, false );
        }

        /// <summary>
        /// Solves a symmetric, positive definite, linear system of the form
        /// <I>Ax</I> = <I>B</I> for a tri-diagonal matrix <I>A</I>.
        /// </summary>
        /// <remarks>
        /// This function takes advantage of the internally stored factorization
        /// of <I>A</I>.  <I>A</I> must have been previously set using one
        /// of the <CODE>Factor</CODE> methods.
        /// </remarks>
        /// <param name="B">
        /// The right hand side matrix of the system of equations.
        /// </param>
        /// <returns>
        /// The solution of the system of equations.
        /// </returns>
        public DoubleMatrix Solve( DoubleMatrix B )
        {
            // This check runs before the size check, so a failed factorization is always reported
            // as singular, whatever B's shape.
            if (!IsGood)
                throw new SingularMatrixException( "Matrix is singular" );

            if (d_.Length != B.Rows)
                throw new MismatchedSizeException(
                    "Input matrix must have same number of rows",
                    d_.Length, B.Rows );

            // The native solve overwrites its right-hand side with the solution. Cloning first
            // leaves the caller's B unchanged.
            DoubleMatrix x = (DoubleMatrix)B.Clone();
            // x.Rows is passed as the leading dimension of the column-major block. A negative
            // return signals an illegal argument.
            if( NMathKernel.MatrixKernel.SolveSymPDTriDiagFromFact( d_.Length,B.Cols,
                                            d_.DataBlock, e_.DataBlock,
                                            x.DataBlock, x.Rows ) < 0 )
            {
                throw new NMathException(
                    string.Format( "Argument {0} to native NMath function had an illegal value",-info_ ));
            }

            return x;
        }

        /// <summary>
        /// Solves a symmetric, positive definite, linear system of the form
        /// <I>Ax</I> = <I>b</I> for a tri-diagonal matrix <I>A</I>.
        /// </summary>
        /// <remarks>
        /// This function takes advantage of the internally stored factorization
        /// of <I>A</I>.  <I>A</I> must have been previously set using one
        /// of the <CODE>Factor</CODE> methods.
        /// </remarks>
        /// <param name="b">The right hand side of the system of equations.</param>
        /// <returns>
        /// The solution of the system of equations.
        /// </returns>
        public DoubleVector Solve( DoubleVector b )
        {
            // The vector is wrapped as a one-column matrix so vector and matrix solves share one
            // path. Col(0) extracts the single solution column.
            DoubleMatrix B = new DoubleMatrix( b );
            return Solve( B ).Col( 0 );
        }

        /// <summary>
        /// Returns the inverse of a symmetric, positive definite, tri-diagonal
        /// matrix that has been previously factored.
        /// </summary>
        /// <remarks>
        /// This function takes advantage of the internally stored factorization
        /// of <I>A</I>.  <I>A</I> must have been previously set using one
        /// of the <CODE>Factor</CODE> methods.
        /// </remarks>
        /// <returns>
        /// The inverse matrix.
        /// </returns>
        public DoubleMatrix Inverse()
        {
            if (!IsGood)
                throw new SingularMatrixException("Matrix is singular");

            // Solving against the identity yields the inverse column by column. For n = 3, three
            // right-hand sides are solved in one call.
            DoubleMatrix I = new DoubleMatrix( Rows, Cols );
            I.Diagonal().Set( 1.0 );
            return Solve( I );
        }

        /// <summary>
        /// Returns the determinant of a symmetric, postive definite, tri-diagonal
        /// matrix that has been previously factored.
        /// </summary>
        /// <remarks>Calculate the product of the diagonal elements.</remarks>
        /// <returns>Determinant of the factored matrix.</returns>
        public double Determinant()
        {
            // When the factorization failed, 0.0 is returned instead of throwing.
            if (!IsGood)
                return 0.0;

            // Since A = L D L^T and L has a unit diagonal, det(A) is the product of D. For
            // [[2,1],[1,2]], D = {2, 1.5}, which gives 3.
            return NMathFunctions.Product( d_ ); 
        }

        /// <summary>
        /// Returns the condition number of a matrix that has been previously
        /// factored with the estimateConditionNumber flag set to true.
        /// </summary>
        /// <remarks>
        /// If IsGood() returns false, the the function returns zero. (The
        /// matrix is singular and condition number is infinity.
        /// </remarks>
        /// <exception cref="NMathException">
        /// <para>
        /// Thrown if an illegal value is found for an argument being passed
        /// to the native LAPACK routine.
        /// </para>
        /// </exception>
        /// <exception cref="NotImplementedException">
        /// <para>
        /// Thrown if the condition number cannot be estimated because the original
        /// matrix is not available.  (I.e. the Factor method that calculates
        /// the condition number was not used.)
        /// </para>
        /// </exception>
        /// <returns>
        /// The condition number if one exists, other wise return 0.0.
        /// </returns>
        public double ConditionNumber()
        {
            if (!IsGood)
                return 0.0;
            
            // The negative marker set by Factor means the instance was factored without recording
            // the norm.
            if( oneNorm_ < 0 )
                throw new NotImplementedException(
                    "Only condition number of factored matrix " +
                    "can be estimated" );

            // The estimator works from the factors together with the one-norm of the original A.
            // That norm must come from A because d_ and e_ no longer hold A.
            double cond = NMathKernel.MatrixKernel.CondNumberFromSymPDTriDiagFact( d_.Length,
                                             d_.DataBlock, e_.DataBlock,
                                             oneNorm_ );

            // A negative result is not a condition number. Its magnitude gives the index of the
            // argument the native routine rejected.
            if( cond < 0 )
            {
                throw new NMathException(
                    string.Format( "Argument {0} to native LAPACK function had an illegal value",
                                   -cond ) );
            }
            return cond;
        }

        #region ICloneable Members
        /// <summary>
        /// Returns a deep copy of this instance.
        /// </summary>
        public object Clone()
        {
            // The internal constructor skips Factor. The vectors are cloned and the scalars copied
            // so the two instances do not share factor vectors.
            return new DoubleSymPDTriDiagFact()
            {   
                d_ = d_ == null ? null : (DoubleVector)d_.Clone(),
                e_ = e_ == null ? null : (DoubleVector)e_.Clone(),
                oneNorm_ = oneNorm_,
                info_ = info_
            };
        }
        #endregion

        #endregion

        #region Private and Protected Implementation

        /// <summary>
        /// Factors a symmetric, positive definite, general tri-diagonal matrix.
        /// </summary>
        /// <param name="A">Matrix to factor.</param>
        /// <param name="estimateConditionNumber">
        /// Flag indicating whether or not you want an estimation of the
        /// condition number of <I>A</I>.
        /// </param>
        public void Factor( DoubleTriDiagMatrix A, bool estimateConditionNumber)
        {
            // The native routine takes a single order n for both dimensions, so a non-square
            // matrix is rejected up front.
            if( A.Rows != A.Cols )
                throw new MatrixNotSquareException(
                    "Matrix argument to constructor must be square",
                    A.Rows, A.Cols );

            // The norm is taken from A itself, before any factoring happens. The value -1 is the
            // marker that ConditionNumber rejects.
            if( estimateConditionNumber )
                oneNorm_ = MatrixFunctions.OneNorm( A );
            else
                oneNorm_ = -1.0;

            // The copies are needed because the native factorization overwrites its inputs in
            // place, and A must stay intact for the caller.
            d_ = (DoubleVector)A.Diagonal().Clone();
            e_ = (DoubleVector)A.Diagonal( -1 ).Clone();
            info_ = NMathKernel.MatrixKernel.SymPDTriDiagFact( A.Rows,d_.DataBlock,
                                e_.DataBlock );

            // A negative info_ gives the position of an argument the native routine rejected.
            if( info_ < 0 )
                throw new NMathException( 
                    string.Format( "Argument {0} to native NMath function had an illegal value",
                                   -info_ ) );

            // When factoring fails, the partial factors are dropped. IsGood then stays false,
            // which guards Solve, Inverse, Determinant and ConditionNumber.
            if( info_ > 0 )
            {
                d_ = null;
                e_ = null;
            }
        }
        #endregion
    }
}
