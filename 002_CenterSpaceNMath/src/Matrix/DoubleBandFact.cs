using CenterSpace.NMath.Core;
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security.Permissions;


namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// Stores and performs calculations from an LU factorization for a banded
  /// matrix.
  /// </summary>
  /// <remarks>
  /// <para>A <see cref="DoubleBandFact"/> object is created from a
  /// <see cref="DoubleBandMatrix"/>.</para>
  /// </remarks>
  [Serializable]
  public class DoubleBandFact : ICloneable
  {

    #region Private members

    // Serialize as SerializationInfo name-value pairs

    // Pivots
    private const string pivotsTag_ = "Pivots";

    // Info
    private const string infoTag_ = "Info";

    // OneNorm
    private const string oneNormTag_ = "OneNorm";

    // InfNorm
    private const string infNormTag_ = "InfNorm";

    // The LUFact
    private const string luFactTag_ = "LUFact";

    // Rows
    private const string rowsTag_ = "Rows";

    // UpperBandwidth
    private const string upperBandwidthTag_ = "UpperBandwidth";

    // LowerBandwidth
    private const string lowerBandwidthTag_ = "LowerBandwidth";

    private DoubleMatrix luFact_;
    private int rows_;
    private int upperBandwidth_;
    private int lowerBandwidth_;
    /// <summary>
    /// A negative value means the norm was not cached, and ConditionNumber refuses to work without
    /// it.
    /// </summary>
    private double oneNorm_ = -1.0;
    private double infNorm_ = -1.0;
    /// <summary>
    /// A value above zero means the factorization found a singularity. In that case luFact_ is set
    /// to null.
    /// </summary>
    private int info_;
    /// <summary>
    /// Pivot indices are written by BandedFact, one per row.
    /// </summary>
    private int[] ipvt_;

    #endregion Private member variables

    #region Constructors

    // private contstructor for cloning
    internal DoubleBandFact()
    {
      // Empty
    }
    /// <summary>
    /// Constructs a <see cref="DoubleBandFact"/> object from  band matrix
    /// <paramref name="A"/>. If <paramref name="estimateConditionNumber"/> is
    /// <see langword="true"/>, calculates and stores the 1-norm and inf-norm
    /// of <paramref name="A"/>, which are used in subsequent
    /// calculations of the condition number.
    /// </summary>
    /// <param name="A">The matrix to factor. Will not be modified.</param>
    /// <param name="estimateConditionNumber">
    /// If <see langword="true"/>, calculates and stores the 1-norm and
    /// inf-norm of <paramref name="A"/>.</param>
    public DoubleBandFact( DoubleBandMatrix A, bool estimateConditionNumber )
    {
      Factor( A, estimateConditionNumber );
    }

    /// <summary>
    /// Constructs a <see cref="DoubleBandFact"/> object
    /// from  band matrix <paramref name="A"/>.
    /// </summary>
    /// <param name="A">The matrix to factor. Will not be modified.</param>
    public DoubleBandFact( DoubleBandMatrix A )
      : this( A, false )
    {
      // Empty
    }
    #endregion Constructors

    #region Public methods and properties

    /// <summary>
    /// Number of rows.
    /// </summary>
    public int Rows
    {
      get { return rows_; }
    }

    /// <summary>
    /// Number of columns.
    /// </summary>
    public int Cols
    {
      get { return rows_; }
    }

    /// <summary>
    /// Lower bandwidth.
    /// </summary>
    /// <seealso cref="UpperBandwidth"/>
    public int LowerBandwidth
    {
      get { return lowerBandwidth_; }
    }

    /// <summary>
    /// Upper bandwidth.
    /// </summary>
    /// <seealso cref="LowerBandwidth"/>
    public int UpperBandwidth
    {
      get { return upperBandwidth_; }
    }

    /// <summary>
    /// Indicates whether the original matrix was singular.
    /// </summary>
    public bool IsSingular
    {
      get
      {
        // Only a positive info_ counts as singular. Negative codes are thrown in Factor and never
        // stored.
        if ( info_ > 0 )
          return true;
        else
          return false;
      }
    }

    /// <summary>
    /// Indicates whether the original matrix is non-singular.
    /// </summary>
    public bool IsGood
    {
      get { return !IsSingular; }
    }

    /// <summary>
    /// Performs a new LU factorization for banded matrix <paramref name="A"/>.
    /// </summary>
    /// <param name="A">The matrix to factor. Will not be modified.</param>
    public void Factor( DoubleBandMatrix A )
    {
      Factor( A, false );
    }


    /// <summary>
    /// Solves the set of linear equations <c>AX = B</c>. The matrix A is
    /// represented by this factorization. <paramref name="B"/> must have the
    /// same number of rows as the factored matrix and will not be
    /// modified. An exception is thrown if the factored matrix is
    /// singular.
    /// </summary>
    /// <remarks>
    /// A <see cref="NMathException"/> exception is thrown on error.
    /// </remarks>
    /// <param name="B">The matrix of right-hand-sides.</param>
    /// <returns>The solution matrix <b>X</b>.</returns>
    public DoubleMatrix Solve( DoubleMatrix B )
    {
      // Checked first, since luFact_ is null for a singular factorization.
      if ( IsSingular )
        throw new SingularMatrixException(
          L._( "Cannot call DoubleBandFact.Solve() on singular matrix." ) );

      // The factored matrix is square, so Cols equals the system's row count.
      if ( luFact_.Cols != B.Rows )
        throw new MismatchedSizeException(
          L._( "Right hand side matrix does not conform to system matrix." ),
          luFact_.Cols, B.Rows );

      // The kernel overwrites its right-hand-side array with the solution, so a copy keeps B
      // unchanged.
      DoubleMatrix X = (DoubleMatrix)B.Clone();
      char transA = 'N';
      int result = CenterSpace.NMath.Core.NMathKernel.MatrixKernel.SolveFromBandFact( transA, Rows, lowerBandwidth_,
        upperBandwidth_, B.Cols, luFact_.DataBlock, luFact_.Rows, ipvt_,
        X.DataBlock, X.Rows );

      if ( result < 0 )
        throw new NMathException( String.Format(
          CultureInfo.CurrentCulture, L._( "{0}-th argument had an illegal value" ), -info_ ) );

      return X;
    }

    /// <summary>
    /// Solves the set of linear equations <c>Ax = b</c>. The matrix A is
    /// represented by this factorization. <paramref name="b"/> must have the
    /// same number of rows as the factored matrix and will not be
    /// modified. An exception is thrown if the factored matrix is singular.
    /// </summary>
    /// <remarks>
    /// A <see cref="NMathException"/> exception is thrown on error.
    /// </remarks>
    /// <param name="b">The right-hand-side.</param>
    /// <returns>The solution vector <b>x</b>.</returns>
    public DoubleVector Solve( DoubleVector b )
    {
      // The vector is wrapped as a one-column matrix, and column 0 of the result is x.
      DoubleMatrix B = new DoubleMatrix( b );
      return Solve( B ).Col( 0 );
    }

    /// <summary>
    /// Compute inverse of band matrix using previously stored factorization.
    /// </summary>
    /// <remarks>You should almost never use this.</remarks>
    public DoubleMatrix Inverse()
    {
      if ( IsSingular )
        throw new SingularMatrixException(
          L._( "Cannot call DoubleBandFact.Inverse() on singular matrix." ) );

      // Rows equals Cols because Factor accepts only square matrices. The identity is stored
      // densely, so this costs n*n memory.
      DoubleMatrix I = new DoubleMatrix( Rows, Cols ); // Identity matrix.
      DoubleVector diag = I.Diagonal().Set( 1.0 );

      return Solve( I );
    }

    /// <summary>
    /// Computes determinant of factored matrix using
    /// previously stored factorization. This calculation
    /// relies on the fact that the determinant of the
    /// upper triangular part of an LU factorization of a
    /// square matrix is the product all the elements on the
    /// main diagonal of that factorization.
    /// </summary>
    public double Determinant()
    {
      // Returning early here avoids touching the null luFact_.
      if ( IsSingular )
        return 0.0;

      // Determine sign by counting number of interchanges
      int sign = 1; // P's sign.
      // Each pivot that differs from its position counts as one row interchange, and each
      // interchange flips the sign.
      for ( int i = 0; i < ipvt_.Length; i++ )
        if ( i != ipvt_[i] )
          sign = -sign;

      // Multiplies diagonal elements.
      int rowToUse = lowerBandwidth_ + upperBandwidth_;
      // In the packed layout, row kl+ku holds U's main diagonal. For kl=1, ku=2 that is row 3.
      return sign * NMathFunctions.Product( luFact_.Row( rowToUse ) );
    }

    /// <summary>
    /// Computes 1-norm condition number for matrix represented
    /// by this factorization.
    /// </summary>
    public double ConditionNumber()
    {
      return ConditionNumber( NormType.OneNorm );
    }


    /// <summary>
    /// Computes the condition number for matrix represented
    /// by this factorization, using the specified <paramref name="norm"/>.
    /// </summary>
    public double ConditionNumber( NormType norm )
    {
      if ( IsSingular )
        return 0.0;

      char normType;
      double matrixNorm;
      if ( norm == NormType.OneNorm )
      {
        matrixNorm = oneNorm_;
        normType = '1';
      }
      else if ( norm == NormType.InfinityNorm )
      {
        matrixNorm = infNorm_;
        normType = 'I';
      }
      else
        throw new InvalidArgumentException(
          L._( "Invalid norm type argument passed to ConditionNumber" ) );

      // The norms exist only if estimateConditionNumber was true when factoring, because the
      // original matrix is not kept.
      if ( matrixNorm < 0.0 )
        throw new System.NotImplementedException(
          L._( "Cannot compute condition number. Original matrix norm not cached with this " +
          "DoubleBandFact object. Try constructing with NormStrategy.Cache." ) );

      // The estimate combines the packed factors with the cached norm of the original matrix.
      double cond = CenterSpace.NMath.Core.NMathKernel.MatrixKernel.CondNumberFromBandFact( normType, Rows, lowerBandwidth_,
        upperBandwidth_, luFact_.DataBlock, luFact_.Rows, ipvt_, matrixNorm );

      if ( cond < 0.0 )
        throw new NMathException( String.Format(
          CultureInfo.CurrentCulture, L._( "{0}-th argument had an illegal value" ), -cond ) );

      return cond;
    }

    #endregion Public methods and properties

    #region ICloneable

    /// <summary>
    /// Creates a new object that is a copy of the current instance.
    /// </summary>
    /// <returns>
    /// A new object that is a copy of this instance.
    /// </returns>
    public Object Clone()
    {
      DoubleBandFact fact = new DoubleBandFact();

      // Factors and pivots are deep-copied so the clone can be refactored or solved independently.
      fact.luFact_ = luFact_ == null ? null : (DoubleMatrix)luFact_.Clone();
      fact.rows_ = rows_;
      fact.upperBandwidth_ = upperBandwidth_;
      fact.lowerBandwidth_ = lowerBandwidth_;
      fact.ipvt_ = new int[ipvt_.Length];
      Array.Copy( ipvt_, fact.ipvt_, ipvt_.Length );
      fact.oneNorm_ = oneNorm_;
      fact.infNorm_ = infNorm_;
      fact.info_ = info_;

      return fact;
    }
    #endregion ICloneable

    #region Private methods

    /// <summary>
    /// Actual work of the constructor. Copies the bands of <paramref name="A"/>
    /// into packed band storage and calls the internal fact
    /// routine.
    /// </summary>
    public void Factor( DoubleBandMatrix A, bool estimateConditionNumber )
    {
      // Banded LU here requires a square matrix; the pivot array and Solve both assume Rows ==
      // Cols.
      if ( A.Rows != A.Cols )
        throw new MatrixNotSquareException(
          L._( "Band matrix passed to DoubleBandFact was not square." ),
          A.Rows, A.Cols );

      // Norms must be taken now, since only the factors remain after this call.
      if ( estimateConditionNumber )
      {
        oneNorm_ = MatrixFunctions.OneNorm( A );
        infNorm_ = MatrixFunctions.InfinityNorm( A );
      }
      else
      {
        oneNorm_ = -1.0;
        infNorm_ = -1.0;
      }

      upperBandwidth_ = A.UpperBandwidth;
      lowerBandwidth_ = A.LowerBandwidth;

      rows_ = A.Rows;
      // One pivot slot per row, filled by the kernel.
      ipvt_ = new int[A.Rows];

      // Create LUFact_ matrix that will store the factorization. It has
      // greater  memory requirements than the original matrix because fill-in
      // will occur.
      // The bands are copied into the LUFact_ matrix starting at row
      // LowerBandwidth, then the MKL fortran subroutine performs the LU
      // factorization.

      luFact_ = new DoubleMatrix( 2 * A.LowerBandwidth + A.UpperBandwidth + 1, A.Cols );
      // The buffer has 2*kl + ku + 1 rows: kl for fill-in plus kl + ku + 1 for the bands. For
      // kl=1, ku=2 that gives 5 rows.
      var shiftedDiagonal = new Range(0, 0);

      int diag;
      // Writing starts at row kl, so the top kl rows stay zero to receive fill-in during pivoting.
      int luFactDiag = A.LowerBandwidth;

      // Superdiagonals go in highest first, right-aligned. Diagonal d has Cols-d entries ending at
      // the last column; with Cols=5 and d=2 they fill columns 2..4.
      for ( diag = A.UpperBandwidth; diag >= 1; diag-- )
      {
        var origDiag = A.Diagonal( diag );
        shiftedDiagonal.Set( A.Cols - origDiag.Length, Position.End, 1 );
        luFact_.Row( luFactDiag )[shiftedDiagonal] = origDiag;
        luFactDiag++;
      }

      // The main diagonal and then the subdiagonals go in left-aligned from column 0, continuing
      // down the packed rows.
      for ( diag = 0; diag >= -A.LowerBandwidth; diag-- )
      {
        var origDiag = A.Diagonal( diag );
        shiftedDiagonal.Set( 0, origDiag.Length - 1, 1 );
        luFact_.Row( luFactDiag )[shiftedDiagonal] = origDiag;
        luFactDiag++;
      }

      // The kernel factors luFact_ in place and fills ipvt_, returning zero, a positive
      // singularity code or a negative argument code.
      info_ = CenterSpace.NMath.Core.NMathKernel.MatrixKernel.BandedFact( A.Rows, A.Cols, lowerBandwidth_,
                                       upperBandwidth_, luFact_.DataBlock, luFact_.Rows, ipvt_ );

      // A negative code names the offending argument, whose position is the absolute value.
      if ( info_ < 0 )
        throw new NMathException( String.Format(
          CultureInfo.CurrentCulture, L._( "{0}-th argument had an illegal value" ),
          -info_ ) );

      // If a singularity is indicated clear the factorization, to free memory and free
      // callers from worrying about the contents of a singular factorization
      if ( info_ > 0 )
        luFact_ = null;
    }

    #endregion Private methods
  }
}
