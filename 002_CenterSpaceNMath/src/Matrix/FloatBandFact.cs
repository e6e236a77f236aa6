using System;


using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
	#region public class FloatBandFact

	/// <summary>
	///   <para>
	///     Stores a banded LU factorization of a
	///     <see cref="FloatBandMatrix"> FloatBandMatrix</see>.
	///   </para>
	/// </summary>
	/// 
	/// <remarks>
	///   <para>
	///      To create a <b>FloatBandFact</b>, pass a
	///      <see cref="FloatBandMatrix"/> to 
	///      <see cref="FloatBandFact(FloatBandMatrix)"/>.
	///   </para>
  /// </remarks>
  /// 
	/// <seealso cref="FloatBandMatrix"/>
	/// <seealso cref="FloatMatrix"/>

	[Serializable]
  public class FloatBandFact : 

    ICloneable
	{
		#region Construction

		/// <summary>
		///   <para>
		///     Constructs an empty banded LU matrix factorization.
		///   </para>
		///   <para>
		///     Useful only as a placeholder. Call
		///     <see cref="Factor(FloatBandMatrix)"/> to initialize.
		///   </para>
		/// </summary>

    internal FloatBandFact() {}

		/// <summary>
		///   <para>
		///     Constructs the banded LU factorization of matrix
		///     <paramref name="A"/>.
		///   </para>
		/// </summary>
		/// <param name="A">The <see cref="FloatBandMatrix"/> to factor.</param>

		public FloatBandFact(FloatBandMatrix A)
    { Factor(A); }

		/// <summary>
		///   <para>
		///     Constructs the banded LU factorization of 
		///     the matrix <paramref name="A"/> given a logical value of
		///     whether to use FloatBandFact.Factor(FloatBandMatrix, bool)
		///     when constructing this object.
		///   </para>
		/// </summary>
		/// <param name="A">The <see cref="FloatBandMatrix"/> to factor.</param>
		/// <param name="estimateConditionNumber">
		///   <para>
		///     If <c>true</c> this class will do a banded LU factorization using the
		///     LAPACK routine xGBTRF. Calculates the <see
		///     cref="ConditionNumber()">condition number</see> if the
		///     function is called.  If <c>false</c> no condition number 
		///     computations are performed. Calls to <see cref="ConditionNumber"/>
		///     will end in  errors.
		///   </para>
		/// </param>
    /// <remarks>
    ///   <para>
    ////   <see cref="ConditionNumber"/> will fail if this is <c>false</c>.
    ///   </para>
    /// </remarks>

		public FloatBandFact(FloatBandMatrix A, bool estimateConditionNumber)
    { Factor(A, estimateConditionNumber); }

		#endregion

		#region Public Properties

		/// <summary>
		///   <para>
		///     Number of rows.
		///   </para>
		/// </summary>

		public int Rows
    { get { return rows_; } }

		/// <summary>
		///   <para>
		///     Number of columns.
		///   </para>
		/// </summary>

		public int Cols
    { get { return rows_; } }

		/// <summary>
		///   <para>
		///     Lower bandwidth.
		///   </para>
		/// </summary>
		/// <value>The number of non-zero sub-diagonals.</value>

		public int LowerBandwidth
    { get { return lowerBandwidth_; } }

		/// <summary>
		///   <para>
		///     Upper bandwidth.
		///   </para>
		/// </summary>
		/// <value>The number of non-zero super-diagonals.</value>

		public int UpperBandwidth
    { get { return upperBandwidth_; } }

		/// <summary>
		///   <para>
		///     Is this factorization singular (i.e., non-invertible)?
		///   </para>
		/// </summary>
		/// <value><c>True</c> if the matrix that was factored is singular.</value>

		public bool IsSingular
    {
			get
			{
				// LAPACK xGBTRF returns info > 0 when U(info, info) is exactly zero; negative
				// values are turned into exceptions in Factor.
				if (info_ <= 0)
					return false;
				else
					return true;
			}
		}

      /// <summary>
      /// Is this factorization good (i.e., invertible)?
      /// </summary>
      /// <value><c>True</c> if the matrix that was factored if good.</value>

		public bool IsGood
    {
			get { return !IsSingular; }

		}

		#endregion

		#region Methods

		/// <summary>
		///   <para>
		///     Factors the <see cref="FloatBandMatrix"/>
		///     <paramref name="A"/> into L and U factors by Gaussian elimination.
		///   </para>
		/// </summary> 
		/// <remarks>
		///   <para>
		///     This method computes the LU factors using LAPACK routine 
		///     <c>SGBTRF</c>.
		///     The LU factors are stored in a packed format.  
		///     The multipliers (factors) used in elimination are permuted according 
		///     to an integer vector of pivot indices. A row interchange is done for 
		///     each pivot index <c>i</c>. Row <c>i</c> is moved up to become ith row 
		///     of the matrix, while the row that was previously ith row moves down to
		///     row <c>pivot[i]</c> of the matrix.
		///   </para>
		/// </remarks>
		/// <exception cref="NMathException">
		///   <para>
		///     An error occurred in the underlying LAPACK routine.
		///   </para>
		/// </exception>

		public void Factor(FloatBandMatrix A)
    {
      Factor(A, false);
    }

		/// <summary>
		///   <para>
		///     Solves the matrix equation <c>A.X = B</c> for matrix
		///     <b>X</b>.
		///   </para>
		/// </summary>
		/// <param name="B">Rhs matrix.</param>
		/// <returns>Solution matrix <b>X</b>.</returns>
		/// <exception cref="SingularMatrixException">Matrix is singular.</exception>
		/// <exception cref="MismatchedSizeException"> 
		///   <paramref name="B"/> has a different number of rows than 
		///   <see cref="Rows"/>.
		/// </exception>
		/// <exception cref="NMathException"> 
		///   An error occurred in the underlying LAPACK routine.
		/// </exception>

		public FloatMatrix Solve(FloatMatrix B)
		{
			// Singularity is checked first because Factor sets luFact_ to null for a singular
			// matrix.
			if ( IsSingular )
				throw new SingularMatrixException(NMathStringTable.SingularMatrix);

			if ( luFact_.Cols != B.Rows )
				throw new MismatchedSizeException(
          NMathStringTable.matrixAndVectorSameSize, luFact_.Cols, B.Rows);

			// The solve overwrites its right-hand side, so a copy of B is solved in place and B is
			// left unchanged.
			FloatMatrix result = (FloatMatrix) B.Clone();

			char cValue = 'N';
				if (NMathKernel.MatrixKernel.SolveFromBandFact(cValue, 
				     Rows, lowerBandwidth_, upperBandwidth_, B.Cols,
             luFact_.DataBlock, luFact_.Rows, 
             ipvt_,
             result.DataBlock, result.Rows) < 0) {
					// The message reports -info_ from the factorization, not the solve routine's
					// own return code.
					throw new NMathException(string.Format(NMathStringTable.InvalidArgumentAt, -info_));
				}
			return result;
		}

		/// <summary>
		///   <para>
		///     Solves the vector equation <c>A.x = b</c> for
		///     <b>x</b>.
		///   </para>
		/// </summary>
		/// <param name="b">Rhs vector.</param>
		/// <returns>Solution vector x.</returns>
		/// <exception cref="SingularMatrixException">
		///   <para>matrix is singular.</para>
		/// </exception>
		/// <exception cref="MismatchedSizeException">
		///   <para>
		///     <paramref name="b"/> has a different number of rows than 
		///     <see cref="Rows"/>.
		///   </para>
		/// </exception>
		/// <exception cref="NMathException">
		///   <para>An error occurred in the underlying LAPACK routine.</para>
		/// </exception>

		public FloatVector Solve(FloatVector b)
		{
			// The vector is wrapped as a one-column matrix so that the matrix solve can be reused.
			FloatMatrix bAsAMatrix = new FloatMatrix(b);
			return ( Solve(bAsAMatrix) . Col(0) );
		}

		/// <summary>
		///   <para>
		///     Returns the inverse of the matrix
		///     used to create the banded LU factorization.
		///   </para>
		/// </summary>
		/// <returns>Inverse of matrix.</returns>
		/// <exception cref="SingularMatrixException">
		///   <para>
		///     matrix is singular.
		///   </para>
		/// </exception>
		/// <exception cref="NMathException"> 
		///   An error occurred in the underlying LAPACK routine.
		/// </exception>

		public FloatMatrix Inverse()
		{
			if (IsSingular)
				throw new SingularMatrixException(NMathStringTable.SingularMatrix);
            FloatMatrix identity = new FloatMatrix(Rows, Cols);
            DoubleVector diag = identity.Diagonal().Set(1);
			return Solve(identity);
		}

		/// <summary>
		///   <para>
		///     Returns the determinant of matrix used to create 
		///     matrix factorization.
		///   </para>
		/// </summary>

		public float Determinant()
		{
			if ( IsSingular )
				return 0;

			int sign = 1;

			// Each pivot that differs from its own row is one row swap, and each swap flips the
			// sign of the determinant.
			for(int i = 0; i < ipvt_.Length; i++)
				if (i != ipvt_[i])
					sign = -sign;
			// In xGBTRF band storage the diagonal of U sits in row kl + ku, so the determinant is
			// the product of that row.
			int diagRow = ( lowerBandwidth_ + upperBandwidth_ );
			
			return ( sign * NMathFunctions.Product( luFact_.Row(diagRow) ) );
		}

		/// <summary>
		/// Estimates the condition number using a one-norm. Requires that the <see cref="FloatBandFact"/>
		/// constructor is called with estimateConditionNumber set to true.
		/// </summary>
		/// 
		/// <returns>An estimate of the condition number.  This evaluates as 0
		/// if the matrix is singular.</returns>

		public float ConditionNumber()
		{
			return ConditionNumber(NormType.OneNorm);
		}

    /// <summary>
		/// Estimates the condition number using the given NormType. Requires that the <see cref="FloatBandFact"/>
		/// constructor is called with estimateConditionNumber argument set to true.
		/// </summary>
		/// 
		/// <param name="norm">Norm to use.</param>
    /// 
		/// <returns>An estimate of the condition number.  This evaluates as 0
		/// if the matrix is singular.</returns>
		/// 
		/// <exception cref="InvalidArgumentException">
		/// A norm other than OneNorm or InfinityNorm was used as the norm argument.</exception>

    public float ConditionNumber(NormType norm)
		{
      // A singular factorization has no LU data, so the estimate returns 0 instead of calling
      // LAPACK.
      if ( this.IsSingular )
        return 0f;

      char normType;
      float input_norm;
      switch (norm)
      {
        case NormType.InfinityNorm:
          input_norm = this.infNorm_;
          normType = 'I';
          break;
        case NormType.OneNorm:
          input_norm = this.oneNorm_;
          normType = '1';
          break;
        default:
          throw new InvalidArgumentException(NMathStringTable.InvalidNormType);
      }
      // Norms of -1 mark a factorization made without estimateConditionNumber, and they cannot be
      // used for the estimate.
      if (input_norm < 0)
      {
        throw new NotImplementedException(NMathStringTable.NormNotCalculated);
      }

      float rcond = NMathKernel.MatrixKernel.CondNumberFromBandFact(
        normType, this.Rows,
        this.lowerBandwidth_, this.upperBandwidth_, 
        this.luFact_.DataBlock, this.luFact_.Rows,
        this.ipvt_, input_norm);
      // A negative return from the kernel signals an invalid argument, reported by its position.
      if( rcond < 0f )
        throw new NMathException(
          string.Format(NMathStringTable.InvalidArgumentAt, -rcond));
      // The value passed back is the kernel's estimate as returned.
      return rcond;
		}

    /// <summary>
    /// Create a deep copy of this object.
    /// </summary>
    /// <returns>A deep copy of this object.</returns>

		public object Clone()
		{
			// The parameterless constructor skips factoring, so every field is copied explicitly
			// below.
			FloatBandFact theClone = new FloatBandFact();

			// luFact_ is null after a singular factorization, so it is cloned only when present.
			theClone.luFact_ = luFact_ == null ? null : (FloatMatrix)luFact_.Clone();
			theClone.rows_ = rows_;
			theClone.upperBandwidth_ = upperBandwidth_;
			theClone.lowerBandwidth_ = lowerBandwidth_;
			// The pivot array is copied so that the clone does not share it with this object.
			theClone.ipvt_ = new int[ipvt_.Length];
			Array.Copy(ipvt_, theClone.ipvt_, ipvt_.Length);
			theClone.oneNorm_ = oneNorm_;
			theClone.infNorm_ = infNorm_;
			theClone.info_ = info_;
			return theClone;
		}
		#endregion

		#region Factorization

		/// <summary>
    ///   <para>
    ///     Factors the <see cref="FloatBandMatrix"/>
    ///     <paramref name="A"/> into L and U factors by Gaussian elimination.
    ///   </para>
    /// </summary> 
    /// <remarks>
    ///   <para>
    ///     This method computes the LU factors using LAPACK routines
    ///     <c>SGBTRF</c>.  If <paramref name="estimateConditionNumber"/> is 
    ///     <c>true</c> it will also compute the norm of the matrix using 
    ///     <c>SLANGB</c>, which will enable a call to <see cref="ConditionNumber()"/>
    ///     to estimate the condition number using the inverse norm.
    ///   </para>
    ///   <para>
    ///     The LU factors are stored in a packed format.  
    ///     The multipliers (factors) used in elimination are permuted according 
    ///     to an integer vector of pivot indices. A row interchange is done for 
    ///     each pivot index <c>i</c>. Row <c>i</c> is moved up to become ith row 
    ///     of the matrix, while the row that was previously ith row moves down to
    ///     row <c>pivot[i]</c> of the matrix.
    ///   </para>
    /// </remarks>
    /// <exception cref="MatrixNotSquareException"> 
    ///   <para>
    ///     The matrix that was passed in is not square.
    ///   </para>
    /// </exception>
    /// <exception cref="NMathException">
    ///   <para>
    ///     An error occured in the underlying LAPACK routine.
    ///   </para>
    /// </exception>

  	public void Factor(FloatBandMatrix A, bool estimateConditionNumber)
		{
			// Determinants, inverses and condition numbers need a square matrix, so non-square
			// input is rejected.
			if ( A.Rows != A.Cols )
				throw new MatrixNotSquareException(NMathStringTable.MatrixNotSquare, A.Rows, A.Cols);

			// Norms have to come from the original matrix, because the band storage is overwritten
			// by the factorization.
			if (estimateConditionNumber)
			{
				oneNorm_ = MatrixFunctions.OneNorm(A);
				infNorm_ = MatrixFunctions.InfinityNorm(A);
			}
			else
			{
				// -1 marks the norms as not computed; ConditionNumber checks for this value.
				oneNorm_ = - 1f;
				infNorm_ = - 1f;
			}

			upperBandwidth_ = A.UpperBandwidth;
			lowerBandwidth_  = A.LowerBandwidth;
			rows_ = A.Rows;
			ipvt_ = new int[A.Rows];

			// xGBTRF needs ldab = 2kl + ku + 1 rows; the top kl rows are workspace for fill-in
			// from pivoting. With kl=1 and ku=2 this is 5 rows.
			luFact_ = new FloatMatrix( (2*A.LowerBandwidth + A.UpperBandwidth +1), A.Cols);

			// Create packed storage. See LAPACK user manual (fourth edition) Table 5.5.

			CenterSpace.NMath.Core.Range r1 = new CenterSpace.NMath.Core.Range(0, 0);

			// The first kl rows are left empty for fill-in, so super-diagonals start at row kl,
			// with the highest diagonal first.
			int row = A.LowerBandwidth;
			for (int i = A.UpperBandwidth; i >= 1; i--)
			{
				FloatVector diag = A.Diagonal(i);
				// Super-diagonal i is right-aligned in its row, so element A(j-i, j) lands in
				// column j.
				r1.Set(A.Cols - diag.Length, Position.End, 1);
				luFact_.Row(row)[r1] = diag;
				row++;
			}

			// The main diagonal and the sub-diagonals follow. They are left-aligned, so A(j+|i|,
			// j) lands in column j.
			for(int i=0 ; i >= - A.LowerBandwidth ; i--)
			{
				FloatVector diag = A.Diagonal(i);
				r1.Set(0 , diag.Length - 1 , 1);
				luFact_.Row(row)[r1] = diag;
				row++;
			}

			// The LU factors replace the band storage in luFact_, and ipvt_ receives the pivots.
			info_ = NMathKernel.MatrixKernel.BandedFact(A.Rows, A.Cols,
				this.lowerBandwidth_, this.upperBandwidth_,
				this.luFact_.DataBlock, this.luFact_.Rows, this.ipvt_);

			// A negative info gives the position of an invalid argument.
			if ( info_ < 0 )
				throw new NMathException(string.Format(NMathStringTable.InvalidArgumentAt, -info_));

			// The LU data is discarded for a singular matrix, so any use of it must check
			// IsSingular first.
			if ( info_ > 0 )
			luFact_ = null;
		}
		#endregion 

		#region Private Data

    /// <summary>Constant string naming the pivot indices variable.</summary>
    private const string ipvt_Name = "Pivots";

    /// <summary>Constant string naming the info variable.</summary>
    private const string info_Name = "Info";

    /// <summary>Constant string naming the 1-norm variable.</summary>
    private const string oneNorm_Name = "OneNorm";

    /// <summary>Constant string naming the Infinity-norm variable.</summary>
    private const string infNorm_Name = "InfNorm";

    /// <summary>Constant string naming the LU factorization matrix variable.</summary>
    private const string luFact_Name = "LUFact";

    /// <summary>Constant string naming the row size variable.</summary>
    private const string rows_Name = "Rows";

    /// <summary>Constant string naming the upper bandwidth variable.</summary>
    private const string upperBandwidth_Name = "UpperBandwidth";

    /// <summary>Constant string naming the lower bandwidth variable.</summary>
    private const string lowerBandwidth_Name = "LowerBandwidth";

  /// <summary>Stores the factored matrix.</summary>
    private FloatMatrix luFact_;

    
  /// <summary>Number of rows.</summary>
		private int rows_;

  /// <summary>Upper bandwidth.</summary>
		private int upperBandwidth_;

  /// <summary>Lower bandwidth.</summary>
		private int lowerBandwidth_;

  /// <summary>Stores the pivot indices.</summary>
		private int[] ipvt_;

  /// <summary>Stores the one-norm of the matrix (used to estimate
  /// the condition number).</summary>
		private float oneNorm_;

  /// <summary>Stores the infinity-norm of the matrix (used to estimate
  /// the condition number).</summary>
		private float infNorm_;

  /// <summary>Contains information returned by the LAPACK 
  /// factorization routine.</summary>
		private int info_;

		#endregion
	}

	#endregion // public class FloatBandFact
}
