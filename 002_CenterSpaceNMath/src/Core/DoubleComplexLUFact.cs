using System;
using System.Runtime.CompilerServices;
namespace CenterSpace.NMath.Core
{
	// <summary>
	// Represents a decomposition of a complex, invertible matrix into the
	// product of lower and upper triangular matrices, __L__ &middot;
	// __U__.
	//
	// <para>
	// A permutation matrix, _P_, may also be returned.
	// </para>
	// 
	// <para>
	// <b>LAPACK</b>: getrf, getrs, getri, gecon.
	// </para>
	//
	// <preliminary/>
	[Serializable]
	public class DoubleComplexLUFact : ICloneable
	{
		// <overloads>
		// <summary>
		// Constructs a new LU factorization.
		// </summary>
		//
		// <seealso cref="Factor(DoubleComplexMatrix)"/>
		// </overloads>
		//
		// <summary>
		// Constructs a new LU factorization for the
		// matrix <paramref name="A"/>.
		// </summary>
		//
		// <remarks>
		// <para>
		// Constructs a LU factorization object and computes
		// the factorization.
		// </para>
		//
		// <para>
		// After the factorization has been computed, the
		// determinant of the factored matrix or the solution of a
		// linear system can be easily computed.
		// </para>
		// </remarks>
		//
		// <param name="A">Matrix to factor.</param>
		//
		public DoubleComplexLUFact( DoubleComplexMatrix A )
		{
			// Factor stores both norms already, and this stores them again from the same matrix.
			Factor( A );
			this.oneNorm_ = A.OneNorm();
			this.infNorm_ = A.InfinityNorm();
		}

		internal DoubleComplexLUFact( DoubleComplexMatrix A, bool calcNorms )
		{
			Factor( A );

			if ( calcNorms )
			{
				this.oneNorm_ = A.OneNorm();
				this.infNorm_ = A.InfinityNorm();
			}
			else
			{
				// -1 marks the norms as not computed. ConditionNumber reads these fields as they
				// are, so it should only be used on objects built with calcNorms true.
				this.oneNorm_ = -1;
				this.infNorm_ = -1;
			}
		}


		private DoubleComplexLUFact()
		{
		}

		#region Public Instance Properties

		// <summary>
		// Returns pivot indices array for partial pivoting during
		// factorization.
		// </summary>
		//
		// <seealso cref="P"/>
		//
		public int[] Pivots
		{
			get
			{
				return ipvt_;
			}
		}


		// <summary>
		// Returns number of rows of the factorized matrix.
		// </summary>
		//
		public int Rows
		{
			get
			{
				return LU_.Rows;
			}
		}

		// <summary>
		// Returns number of columns of the factorized matrix.
		// </summary>
		//
		public int Cols
		{
			get
			{
				return LU_.Cols;
			}
		}


		// <summary>
		// Returns the lower triangular matrix, _L_, from the
		// factorization
		// __P__ &middot; __L__ &middot; __U__.
		//
		// <seealso cref="P"/>
		// <seealso cref="U" />
		//
		public DoubleComplexMatrix L
		{
			get
			{
				if ( L_ == null )
				{
					// L is Rows x Rows with a unit diagonal that is set here, because the packed
					// LU_ stores only the multipliers below the diagonal. The loop copies each
					// sub-diagonal.
					L_ = new DoubleComplexMatrix( LU_.Rows, LU_.Rows );
					L_.Diagonal().Set((DoubleComplex)1);
					for ( int i = 1; i < LU_.Rows; i++ )
					{
						L_.Diagonal(-i)[Slice.All] = LU_.Diagonal(-i);
					}
				}

				return L_;
			}
		}


		// <summary>
		// Returns the upper triangular matrix, _U_, from the factorization
		// __P__ &middot; __L__ &middot; __U__.
		//
		// <seealso cref="P"/>
		// <seealso cref="L" />
		//
		public DoubleComplexMatrix U
		{
			get
			{
				if ( U_ == null )
				{
					// U is Rows x Cols and takes the main diagonal and the super-diagonals of LU_.
					// The lower part stays zero.
					U_ = new DoubleComplexMatrix( LU_.Rows, LU_.Cols );
					for ( int i = 0; i < LU_.Cols; i++ )
					{
						U_.Diagonal(i)[Slice.All] = LU_.Diagonal(i);
					}
				}

				return U_;
			}
		}


		// <summary>
		// Returns the permutation matrix, _P_, from the factorization
		// __P__ &middot; __L__ &middot; __U__.
		//
		// <seealso cref="Pivots" />
		// <seealso cref="L" />
		// <seealso cref="U" />
		//
		public DoubleComplexMatrix P
		{
			get
			{
				if ( P_ == null )
				{
					P_ = new DoubleComplexMatrix( LU_.Rows, LU_.Rows );
					P_.Diagonal().Set((DoubleComplex)1);
					DoubleComplexVector temp = new DoubleComplexVector( P_.Cols );
					// The pivots are 0-based row swaps with L U = S(k)...S(0) A, so P = S(0)...S(k)
					// and the swaps are applied to the identity last one first. The last entry is
					// skipped.
					for ( int i = ipvt_.Length - 2; i >= 0; i-- )
					{
						temp[Slice.All] = P_.Row(i);
						P_.Row(i)[Slice.All] = P_.Row(ipvt_[i]);
						P_.Row(ipvt_[i])[Slice.All] = temp;
					}

				}
				return P_;
			}
		}


		// <summary>
		// Tests factored matrix for singularity.
		// </summary>
		//
		// <seealso cref="IsGood"/>
		//
		public bool IsSingular
		{
			get
			{
				// Singular means the kernel returned a positive info_, that is, an exactly zero
				// pivot in U.
				return info_ > 0 ? true : false;
			}
		}


		// <summary>
		// Tests factored matrix for singularity.
		// </summary>
		//
		// <seealso cref="IsSingular"/>
		//
		public bool IsGood
		{
			get
			{
				return !IsSingular;
			}
		}
		#endregion

		#region Public Instance Methods

		// <summary>
		// Computes the determinant of the factored matrix: the sign of the row permutation times
		// the product of U's diagonal, or 0 if the matrix is singular.
		// </summary>
		//
		public DoubleComplex Determinant()
		{
			if ( LU_.Cols != LU_.Rows )
				throw new MatrixNotSquareException( "Determinant only defined for square matrices.",
					LU_.Rows, LU_.Cols );
			if ( IsSingular )
				return 0;
			int sign = 1;
			for ( int i = 0; i < ipvt_.Length; i++ )
				if ( i != ipvt_[i] ) sign = -sign;
			return sign * NMathFunctions.Product( LU_.Diagonal() );
		}

		// <overloads>
		// <summary>
		// Factors the given matrix, <paramref name="A"/>.
		// </summary>
		// </overloads>
		//
		// <summary>
		// Factors the matrix, <paramref name="A"/>.
		// </summary>
		//
		// <param name="A">
		// Matrix to factor.
		// </param>
		//
		public void Factor( DoubleComplexMatrix A )
		{
			// The kernel overwrites its input with the packed factors, so A is cloned to leave the
			// caller's matrix unchanged.
			LU_ = (DoubleComplexMatrix)A.Clone();

			// ipvt_ has one entry per row of A, as P is Rows x Rows; the kernel leaves those past
			// the last column as the identity.
			ipvt_ = new int[A.Rows];

			// Factor the matrix:
			info_ = NMathKernel.Kernel.LUFactorization( LU_.Rows, LU_.Cols, 
				LU_.DataBlock, ipvt_ );

			// A positive info_ is not an error here. It means a zero pivot was found, and
			// IsSingular reports it later.
			if ( info_ < 0 )
			{
				// Should not get here
				throw new NMathException( string.Format( "The {0}-th argument had an illegal value.", -info_ ) );
			}

			oneNorm_ = A.OneNorm();
			infNorm_ = A.InfinityNorm();

			// The cached L, U and P were built from the previous factors. They are cleared so the
			// getters rebuild them.
			P_ = null;
			L_ = null;
			U_ = null;
		}


		// <summary>
		// Solve a matrix-matrix system of linear equations.
		// </summary>
		//
		// <remarks>
        //<para>Solves X in the matrix-matrix equation A*X = <paramref name="B"/>.</para>
		//</remarks>
		//
		// <returns>
		// A new matrix, X, containing the solution of the system.
		// </returns>
		//
		// <seealso cref="Inverse()"/>
		//
		public DoubleComplexMatrix Solve (DoubleComplexMatrix B)
		{
			int n = LU_.Rows;
			if ( LU_.Cols != n )
				throw new MatrixNotSquareException( "Solve", n, LU_.Cols );

			if ( IsSingular )
				throw new SingularMatrixException( "Solve" );

			if ( n != B.Rows )
				throw new MismatchedSizeException( "Solve", n, B.Rows );

			// The kernel writes the solution over its right-hand side, so B is copied first and X
			// is returned.
			DoubleComplexMatrix X = (DoubleComplexMatrix)B.Clone();
			int success = NMathKernel.Kernel.LUSolve( n, X.Cols,
				LU_.DataBlock, n, ipvt_, X.DataBlock, X.Rows );

			if ( success < 0 )
				// Should not get here
				throw new NMathException(
					string.Format( "The {0}-th argument had an illegal value.", -success ) );

			return X;
		}


		// <summary>
		// Solves the system of equations __A__ __x__ = <b>b</b>.
		// </summary>
		//
		public DoubleComplexVector Solve( DoubleComplexVector b )
		{
			// The vector becomes a one-column matrix, and column 0 of the result is the solution.
			DoubleComplexMatrix bMat = new DoubleComplexMatrix( b );
			return Solve( bMat ).Col(0);
		}
		
		// <summary>
		// Computes the inverse of the factored matrix.
		// </summary>
		//
		// <returns>
		// The inverse of the factored matrix.
		// </returns>
		//
		// <seealso cref="Solve(DoubleComplexMatrix)"/>
		//
		public DoubleComplexMatrix Inverse()
		{

			int n = LU_.Rows;
			if ( LU_.Cols != n )
				throw new
					MatrixNotSquareException( "Inverse", n, LU_.Cols );

			if ( IsSingular )
				throw new SingularMatrixException( "Inverse" );

			// The inverse is computed in place from the packed factors, so LU_ must be copied or
			// the factorization would be lost.
			DoubleComplexMatrix invMat = (DoubleComplexMatrix)LU_.Clone();
			
			int success = NMathKernel.Kernel.LUInverse( n,
				invMat.DataBlock, invMat.Rows, ipvt_ );

			if ( success < 0 )
				throw new NMathException( string.Format( "The {0}-th argument had an illegal value.", -success ) );

			return invMat;
		}

		// <summary>
		// Computes the reciprocal condition number of the factored matrix
		// in the given norm, either exactly or as an estimate.
		// </summary>
		//
		// <preliminary/>
		//
		public double ConditionNumber( NormType norm, bool estimate )
		{
			if ( LU_.Rows != LU_.Cols )
				throw new MatrixNotSquareException( "ConditionNumber", 
					LU_.Rows, LU_.Cols );

			int lda = LU_.Rows;

			// The result is a reciprocal. If the norm of A is 4 and the norm of its inverse is
			// 0.5, cond is 1 / (4 * 0.5) = 0.5. Values near 0 mean ill-conditioned.
			double cond = 0;

			if ( norm == NormType.OneNorm )
			{
				if ( !estimate )
				{
					if ( IsSingular )
					{
						// A singular matrix gives 0 rather than forming the inverse, which would
						// throw.
						cond = 0;
					}
					else
					{
						// The exact path builds the full inverse, which costs more than the
						// estimate.
						cond = 1 / ( oneNorm_ * Inverse().OneNorm() );
					}
				}
				else
				{
					// The estimate works from the packed factors and the stored norm of A, not the
					// norm of the factors.
					cond = NMathKernel.Kernel.LUCond( '1', lda,
						oneNorm_, LU_.DataBlock, lda );
				}
			}
			else if ( norm == NormType.InfNorm )
			{
				if ( !estimate )
				{
					if ( IsSingular )
					{
						cond = 0;
					}
					else
					{
						cond = 1 / ( infNorm_ * Inverse().InfinityNorm() );
					}
				}
				else
				{
					cond = NMathKernel.Kernel.LUCond( 'I', lda,
						infNorm_, LU_.DataBlock, lda );
				}
			}
			else
			{
				throw new NMathException
					( "Unsupported norm type passed to ConditionNumber." );
			}

			return cond;
		}
		#endregion

		#region ICloneable Interface

		public object Clone()
		{
			// The cached L, U and P are not copied. The clone rebuilds them on first access.
			DoubleComplexLUFact clone = new DoubleComplexLUFact();
			clone.LU_ = (DoubleComplexMatrix)LU_.Clone();
			clone.ipvt_ = new int[ipvt_.Length];
			Array.Copy( ipvt_, clone.ipvt_, ipvt_.Length );
			clone.oneNorm_ = oneNorm_;
			clone.infNorm_ = infNorm_;
			clone.info_ = info_;

			return clone;
		}
		#endregion

		#region Private LU Factorization Data and Methods

		private const string luName = "LU";
		private const string pivotsName = "Pivots";
		private const string infoName = "Info";
		private const string oneNormName = "OneNorm";
		private const string infNormName = "InfNorm";

		private DoubleComplexMatrix LU_;
		private DoubleComplexMatrix U_;
		private DoubleComplexMatrix P_;
		private DoubleComplexMatrix L_;

		private double oneNorm_;
		private double infNorm_;

		private int info_;
		private int[] ipvt_;
		#endregion

	}
}
