using System;
using System.Diagnostics.CodeAnalysis;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
    /// <summary>
    /// LU factorization of a tri-diagonal matrix for solving tri-diagonal systems 
    /// of equations.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This is a wrapper for the LAPACK routines DGTTRF and DGTTRS.
    /// </para>
    /// <para>
    /// The LU factorization of a tri-diagonal matrix <I>A</I> is 
    /// <I>A</I> = <I>PLU</I>, where <I>P</I> is a permutation matrix, 
    /// <I>L</I> is lower bidiagonal with unit diagonal elements and
    /// <I>U</I> is upper tri-diagonal. 
    /// </para>
    /// <para>
    /// See section 4.8.5 of the User's Guide
    /// for more information.
    /// </para>
    /// </remarks>
    /// <example>
    /// The following example solves a linear system <SMALL><I>Ax</I> = 
    /// <I>b</I></SMALL> using <B>DoubleTriDiagFact</B>.
    /// <code>
    /// DoubleVector lower = { 1, 1, 1, 1, 1 },
    ///              mid = { 2, 2, 2, 2, 2, 2 },
    ///              upper = { 3, 3, 3, 3, 3 },
    ///              b = { 5, 7, 7, 7, 7, 5 }; 
    /// DoubleTriDiagMatrix A = new DoubleSymTriDiagMatrix( lower, mid,
    ///                                                     upper );
    ///
    /// DoubleTriDiagFact fact = new DoubleTriDiagFact( A );
    /// DoubleVector x = fact.Solve( b );
    /// </code>
    /// </example>
    [Serializable]
    public class DoubleTriDiagFact : ICloneable
    {
        #region Member Data

        /// <summary>
        /// Holds the main diagonal of A, which the factorization overwrites in place with the
        /// diagonal of U.
        /// </summary>
        DoubleVector d_;
        /// <summary>
        /// Holds the sub-diagonal of A, which is overwritten with the multipliers of the unit lower
        /// bidiagonal L.
        /// </summary>
        DoubleVector dl_;
        /// <summary>
        /// Holds the first super-diagonal of A, which is overwritten with the first super-diagonal
        /// of U.
        /// </summary>
        DoubleVector du_;
        /// <summary>
        /// Receives the second super-diagonal of U, which is created by row interchanges during
        /// factoring.
        /// </summary>
        DoubleVector du2_;

        /// <summary>
        /// Both norms use a negative value to mean "not recorded". ConditionNumber checks the one
        /// it needs before calling native code.
        /// </summary>
        double oneNorm_;  // needed for condition number computation
        double infNorm_;  // make both -1 if not keeping copy of original matrix

        int info_;

        /// <summary>
        /// Holds one pivot index per row, written by the native factorization. Solve, Determinant
        /// and ConditionNumber all read it.
        /// </summary>
        int[] ipvt_;

        #endregion

        #region Constructors
        /// <summary>
        /// Explicitly defined default constructor
        /// </summary>
        /// <remarks>
        /// Internal constructor exposed only to subclasses
        /// </remarks>
        internal DoubleTriDiagFact()
        {
        }

        /// <summary>
        /// Factors the matrix <I>A</I> as <I>PLU</I>.
        /// </summary>
        /// <param name="A">Tri-diagonal matrix to factor.</param>
        /// <param name="estimateConditionNumber">
        /// Flag indicating whether or not you want an estimation of the
        /// condition number of <I>A</I>.
        /// </param>
        public DoubleTriDiagFact( DoubleTriDiagMatrix A,
                                      bool estimateConditionNumber )
        {
            // When the flag is true, both norms are recorded so that either norm can be used
            // later.
            Factor( A, estimateConditionNumber );
        }

        /// <summary>
        /// Factors the matrix <I>A</I> as <I>PLU</I> without estimating condition number.
        /// </summary>
        /// <param name="A">Tri-diagonal matrix to factor.</param>
        public DoubleTriDiagFact( DoubleTriDiagMatrix A )
        {
            // This overload records -1 for both norms, so ConditionNumber on this instance throws
            // NotImplementedException.
            Factor( A );
        }
        #endregion

        #region Properties

        /// <summary>
        /// Number of rows of original matrix.
        /// </summary>
        public int Rows
        {
            // Rows and Cols both read the pivot count, one per row, because the factored matrix is
            // square. The pivots are kept after a singular factorization, unlike the bands.
            get { return ipvt_.Length; }
        }

        /// <summary>
        /// Number of columns of original matrix.
        /// </summary>
        public int Cols
        {
            get { return ipvt_.Length; }
        }

        /// <summary>
        /// True if matrix is singular.
        /// </summary>
        public bool IsSingular
        {
            // A positive info_ means an exactly zero pivot was found in U.
            get { return info_ > 0; }
        }

        /// <summary>
        /// True if matrix is good and system can be solved. 
        /// </summary>
        public bool IsGood
        {
            get { return !IsSingular; }
        }

        #endregion

        #region Methods
        #region Public Members

        /// <summary>
        /// Factors the supplied matrix without estimating condition number.
        /// </summary>
        public void Factor( DoubleTriDiagMatrix A )
        {
            Factor( A, false );
        }

        /// <summary>
        /// Solves a tri-diagonal linear system of the form <I>Ax</I> = 
        /// <I>B</I>.
        /// </summary>
        /// <remarks>
        /// This function takes advantage of the internally stored factorization
        /// of <I>A</I>. <I>A</I> must have been previously set using one
        /// of the <CODE>Factor</CODE> methods.
        /// </remarks>
        /// <param name="B">
        /// Right hand side of the system of equations.
        /// </param>
        /// <returns>
        /// The solution of the system of equations.
        /// </returns>
        public DoubleMatrix Solve( DoubleMatrix B )
        {
            // The singularity check comes before the size check, so a singular matrix is reported
            // as singular whatever B's shape.
            if (IsSingular)
                throw new SingularMatrixException( "Matrix is singular" );

            if (d_.Length != B.Rows)
                throw new MismatchedSizeException(
                    "Input matrix must have same number of rows",
                    d_.Length, B.Rows );

            // The native solve overwrites its right-hand side with the solution. The clone keeps
            // the caller's B unchanged.
            DoubleMatrix x = (DoubleMatrix)B.Clone();
            // The factors and pivots must come from the same Factor call. A negative return
            // signals an illegal argument.
            if (NMathKernel.MatrixKernel.SolveTriDiagFromLUFact( d_.Length,B.Cols,
                            dl_.DataBlock, d_.DataBlock,
                            du_.DataBlock, du2_.DataBlock, ipvt_,
                            x.DataBlock, x.Rows ) < 0)
            {
                throw new NMathException(
                    string.Format( "Argument {0} to native NMath function had an illegal value",
                                   -info_ ) );
            }
            return x;
        }

        /// <summary>
        /// Solves a tri-diagonal linear system of the form <I>Ax</I> = 
        /// <I>b</I>.
        /// </summary>
        /// <remarks>
        /// This function takes advantage of the internally stored factorization
        /// of <I>A</I>. <I>A</I> must have been previously set using one
        /// of the <CODE>Factor</CODE> methods.
        /// </remarks>
        /// <param name="b">
        /// Right hand side of the system of equations.
        /// </param>
        /// <returns>
        /// The solution of the system of equations.
        /// </returns>
        public DoubleVector Solve( DoubleVector b )
        {
            // The vector is wrapped as a one-column matrix so both overloads share one path.
            // Col(0) returns the solution.
            DoubleMatrix B = new DoubleMatrix( b );
            return Solve( B ).Col( 0 );
        }

        /// <summary>
        /// Returns the inverse of a matrix that has been previously factored.
        /// </summary>
        /// <remarks>
        /// This function takes advantage of the internally stored factorization
        /// of <I>A</I>. <I>A</I> must have been previously set using one
        /// of the <CODE>Factor</CODE> methods.
        /// </remarks>
        /// <returns>
        /// The inverse matrix.
        /// </returns>
        public DoubleMatrix Inverse()
        {
            if (IsSingular)
                throw new SingularMatrixException( "Matrix is singular" );

            // Each column of the identity, solved, gives one column of the inverse. An n-by-n
            // matrix needs n right-hand sides in one call.
            DoubleMatrix I = new DoubleMatrix( Rows, Cols );
            I.Diagonal().Set( 1.0 );
            return Solve( I );
        }

        /// <summary>
        /// Returns the determinant of a factored tri-diagonal matrix.
        /// </summary>
        /// <remarks>
        /// Calculate the product of the necessary diagonal elements. 
        /// </remarks>
        /// <returns>Determinant of the factored matrix.</returns>
        public double Determinant()
        {
            // A singular factorization yields 0.0 rather than an exception.
            if (IsSingular)
                return 0.0;

            // Each row interchange flips the determinant's sign. Every pivot entry that differs
            // from its own index is counted as one swap.
            int sign = 1;
            for (int i = 0; i < ipvt_.Length; i++)
            {
                if (i != ipvt_[i])
                    sign = -sign;
            }

            // With L unit lower triangular, det(A) is the permutation sign times the product of
            // U's diagonal. For example, two swaps and d_ = {2, 3} give 6.
            return sign * NMathFunctions.Product( d_ );
        }

        /// <summary>
        /// Returns the condition number of a matrix that has been previously
        /// factored with the <I>estimateConditionNumber</I> flag set to true.
        /// </summary>
        /// <remarks>
        /// If IsGood is false, return zero.  (The matrix is singular and 
        /// condition number is infinity.)
        /// </remarks>
        /// <exception cref="NMathException">
        /// <para>
        /// Thrown if an illegal value is found for an argument being passed
        /// to the native LAPACK routine.</para>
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
            // The one norm is the default for the condition number.
            return this.ConditionNumber(NormType.OneNorm);
        }

        /// <summary>
        /// Returns the condition number of a matrix that has been previously
        /// factored with the <I>estimateConditionNumber</I> flag set to true.
        /// </summary>
        /// <remarks>
        /// If IsGood is false, return zero.  (The matrix is singular and 
        /// condition number is infinity.)
        /// </remarks>
        /// <exception cref="NMathException">
        /// <para>
        /// Thrown if an illegal value is found for an argument being passed
        /// to the native LAPACK routine.</para>
        /// </exception>
        /// <exception cref="NotImplementedException">
        /// <para>
        /// Thrown if the condition number cannot be estimated because the original
        /// matrix is not available.  (I.e. the Factor method that calculates
        /// the condition number was not used.)
        /// </para>
        /// </exception>
        /// <exception cref="InvalidArgumentException">
        /// <para>
        /// Thrown if norm is not NormType.OneNorm or NormType.InfNorm.
        /// </para>
        /// </exception>
        /// <param name="norm">
        /// Whether to calculate the condition number in the one norm 
        /// (NormType.OneNorm) or the infinity norm (NormType.InfNorm).
        /// </param>
        /// <returns>
        /// The condition number if one exists, other wise return 0.0.
        /// </returns>
        public double ConditionNumber( NormType norm )
        {
            // A singular factorization returns 0.0 before the norm argument is even inspected.
            if (IsSingular)
                return 0.0;

            char c;
            double Anorm;
            // The character c selects the norm for the native estimator: 'I' for infinity and '1'
            // for one. It must match the norm stored in Anorm.
            if (norm == NormType.InfNorm)
            {
                Anorm = infNorm_;
                c = 'I';
            }
            else if (norm == NormType.OneNorm)
            {
                Anorm = oneNorm_;
                c = '1';
            }
            else
            {
                throw new InvalidArgumentException( "The norm parameter to ConditionNumber must " +
                                    "be either NormType.InfNorm or NormType.OneNorm" );
            }

            // A negative Anorm is the marker set when Factor ran without recording norms.
            if (Anorm < 0.0)
            {
                throw new NotImplementedException( "Only condition number of factored matrix " +
                                    "can be estimated" );
            }

            // The estimate uses the LU factors, the pivots and the norm of the original A. The
            // norm cannot be recovered from the factors.
            double cond = NMathKernel.MatrixKernel.CondNumberFromTriDiagLU( c, d_.Length, 
                                       dl_.DataBlock, d_.DataBlock, 
                                       du_.DataBlock, du2_.DataBlock, 
                                       ipvt_, Anorm);

            // A negative result encodes the index of a rejected argument rather than a condition
            // number.
            if (cond < 0)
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
            // The internal constructor skips Factor, so every field must be copied here. Any field
            // left out would stay at its default in the copy.
            DoubleTriDiagFact fact = new DoubleTriDiagFact();
            fact.d_ = d_ == null ? null : (DoubleVector)d_.Clone();
            fact.dl_ = dl_ == null ? null : (DoubleVector)dl_.Clone();
            fact.du_ = du_ == null ? null : (DoubleVector)du_.Clone();
            fact.du2_ = du2_ == null ? null : (DoubleVector)du2_.Clone();
            // A fresh pivot array is allocated and filled with Array.Copy, so the copy and the
            // original never share pivots.
            fact.ipvt_ = new int[ipvt_.Length];
            Array.Copy( ipvt_, fact.ipvt_, ipvt_.Length );
            fact.oneNorm_ = oneNorm_;
            fact.infNorm_ = infNorm_;
            fact.info_ = info_;

            return fact;
        }
        #endregion
        #endregion
        #region Private and Protected Implementation

        /// <summary>
        /// Factors the matrix <I>A</I> as <I>PLU</I>. 
        /// </summary>
        /// <param name="A">Tri-diagonal matrix to factor.</param>
        /// <param name="estimateConditionNumber">
        /// Flag indicating whether or not you want an estimation of the
        /// condition number of <I>A</I>.
        /// </param>
        public void Factor( DoubleTriDiagMatrix A, bool estimateConditionNumber)
        {
            if( A.Rows != A.Cols )
                throw new MatrixNotSquareException(
                    "Matrix argument to constructor must be square",
                    A.Rows, A.Cols );

            // Both norms must be recorded before factoring because the diagonals are overwritten
            // afterwards.
            if( estimateConditionNumber )
            {
                oneNorm_ = MatrixFunctions.OneNorm( A );
                infNorm_ = MatrixFunctions.InfinityNorm( A );
            }
            else
            {
                oneNorm_ = -1.0;
                infNorm_ = -1.0;
            }

            // The diagonals are cloned because the native factorization overwrites them in place
            // and A must stay intact.
            dl_ = (DoubleVector)A.Diagonal( -1 ).Clone();    // copy diagonals
            d_ = (DoubleVector)A.Diagonal().Clone();
            du_ = (DoubleVector)A.Diagonal( 1 ).Clone();
            // du2_ is passed to the native call, which writes the second super-diagonal fill-in of
            // U into it.
            du2_ = (DoubleVector)A.Diagonal( 2 ).Clone();

            // One pivot slot is allocated for each of the n rows.
            ipvt_ = new int[A.Rows];   // allocate pivots

            // Factor
            info_ = NMathKernel.MatrixKernel.TriDiagLUFact( A.Rows, 
                                dl_.DataBlock, d_.DataBlock, 
                                du_.DataBlock, du2_.DataBlock, ipvt_ );

            // A negative info_ is the position of the rejected argument.
            if( info_ < 0 )
            {
                throw new NMathException(
                    string.Format( "Argument {0} to native NMath function had an illegal value",
                                   -info_ ) );
            }

            // On singularity the factors are dropped. IsSingular stays true and guards every
            // method that reads them.
            if( info_ > 0 )
            {
                dl_ = null;
                d_ = null;
                du_ = null;
                du2_ = null;
            }
        }
        #endregion
        #endregion
    }
}
