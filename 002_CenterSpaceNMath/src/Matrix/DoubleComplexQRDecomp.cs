using System;
using CenterSpace.NMath.Core;
using System.Collections;

namespace CenterSpace.NMath.Matrix
{

  /// <summary>
  /// Provides a QR factorization of a complex <see cref="DoubleComplexMatrix"/>,
  /// which is represented as <i>A = Q*R</i> or <i>A*P = Q*R</i>, depending if 
  /// pivoting has been performed.
  /// </summary>
  /// 
  /// <remarks>
  /// <para>
  /// <see cref="DoubleComplexQRDecomp"/> has methods to compute the factorization, 
  /// as well as methods to convert <i>Q</i> and <i>R</i> into matrices
  /// and extract the permutation matrix <i>P</i>.
  /// </para>
  /// <para>
  /// <see cref="DoubleComplexQRDecomp"/> has methods for efficiently performing
  /// unary matrix functions with data stored in the form of a QR factorization.
  /// For example, in order to compute <i>Qx</i> a user needs only perform
  /// a <see cref="Factor(DoubleComplexMatrix)"/> to compute the factorization and
  /// use the <see cref="Qx"/> method.
  /// </para>
  /// <para>
  /// The matrix/vector product routines take a vector and return a vector as the
  /// operation result.  Overloaded routines that work with matrices are also provided.
  /// </para>
  /// <para>
  /// Consider the following function:
  /// </para>
  /// <code>
  /// // Sample solution to overdetermined system of equations. 
  /// DoubleComplexVector SampleSolve(DoubleComplexMatrix A, DoubleComplexVector b)
  /// {
  ///    // use server to allow pivoting, m > n
  ///    DoubleComplexQRDecompServer server = new DoubleComplexQRDecompServer();
  ///    for (int j = 0; j &lt; A.Cols; j++)
  ///      server.SetInitialColumn( j );
  /// 
  ///    // Gend factorization object
  ///    DoubleComplexQRDecomp qr = server.GetDecomp( A );
  /// 
  ///    // Get r vector (squared residual errors are in r)
  ///    DoubleComplexVector r = qr.QTx( b );
  /// 
  ///    // Get solution vector x
  ///    DoubleComplexVector xHat = qr.RInvx( r[new Slice( 0, qr.Cols )] );
  /// 
  ///    // Rearrange x to match original permutation of A
  ///    return qr.Px( xHat );
  /// }
  /// </code>
  /// </remarks>
  ///
  /// <seealso cref="DoubleComplexQRLeastSq"/>
  /// <seealso cref="DoubleComplexQRDecompServer"/>

  [Serializable]
  public class DoubleComplexQRDecomp : ICloneable
  {
    /// <summary>
    /// Packed factorization with leading dimension Rows. R sits on and above the diagonal. Below it
    /// is the reflector data that, with tau_, the kernel routines use to build or apply Q.
    /// </summary>
    private DoubleComplexMatrix QR_;
    /// <summary>
    /// One scalar per elementary reflector, min(Rows, Cols) of them; a 5 x 3 matrix gives 3
    /// entries.
    /// </summary>
    private DoubleComplexVector tau_;
    /// <summary>
    /// Null unless pivoting. Before factoring, a nonzero entry marks a column to keep at the front.
    /// Afterwards jpvt_[i] is read as the zero-based original index of column i of A*P.
    /// </summary>
    private int[] jpvt_;
    /// <summary>
    /// When false, P is the identity and Px and PTx only copy.
    /// </summary>
    private bool pivoting_ = true;

    /// <summary>
    /// Lazily built caches. Factor clears them and Clone does not copy them, so each is rebuilt
    /// from QR_, tau_ and jpvt_ on first use.
    /// </summary>
    private DoubleComplexMatrix Q_;
    private DoubleComplexMatrix R_;
    private DoubleComplexMatrix P_;

    // Internal constructor that wraps a factorization.
    internal DoubleComplexQRDecomp( DoubleComplexMatrix A, bool inPlace, bool doPivoting, 
      int[] initialIndices )
    {
      pivoting_ = doPivoting;
      tau_ = ( A.Cols >= A.Rows ) ? new DoubleComplexVector( A.Rows ) : new DoubleComplexVector( A.Cols );
      if ( inPlace )
      {
        // The caller's matrix is overwritten with the packed factorization and stays shared with
        // this object. The kernels address DataBlock with leading dimension Rows, so its storage
        // must be contiguous.
        QR_ = A;
        QR_.EnsureContiguous();
      }
      else
        QR_ = NMathFunctions.CopyFiniteDoubleComplex( A );  // makes a copy

      // Factorize replaces the initial flags with the pivot order. Without pivoting, jpvt_ stays
      // null.
      if( pivoting_ ) jpvt_ = initialIndices;
      Factorize( pivoting_ );
    }

    // Internal constructor that factors a copy of the matrix.
    internal DoubleComplexQRDecomp( DoubleComplexMatrix A, bool doPivoting, int[] initialIndices ) 
      : this( A, false, doPivoting, initialIndices ) { }

    /// <summary>
    /// Default constructor.
    /// </summary>
    /// <remarks>
    /// <para>
    /// A <see cref="DoubleComplexQRDecomp"/> constructed with default constructor does
    /// not hold any data until calls to <see cref="Factor(DoubleComplexMatrix)"/>, which
    /// initializes, or reinitializes a decomposition object.
    /// </para>
    /// </remarks>

    public DoubleComplexQRDecomp() { }

    /// <summary>
    /// Constructor.
    /// Constructs the pivoted QR decomposition of a copy of the given matrix.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The decomposition can be reinitialized with subsequent calls to
    /// <see cref="Factor(DoubleComplexMatrix)"/>.
    /// </para>
    /// </remarks>
    /// 
    /// <param name="A">Matrix on which to computer factorization.</param>

    public DoubleComplexQRDecomp( DoubleComplexMatrix A ) : this( A, true, new int[A.Cols] ) { }

    /// <summary>
    /// The number of rows.
    /// </summary>

    public int Rows
    {
      get { return QR_.Rows; }
    }

    /// <summary>
    /// The number of columns.
    /// </summary>

    public int Cols
    {
      get { return QR_.Cols; }
    }

    /// <summary>
    /// Returns the permuation matrix in the QR factorization.
    /// </summary>
    /// <remarks>
    /// If pivoting was not performed in the factorization, the
    /// permutation matrix will be the identity.
    /// <para>
    /// Note: The the first call to <see cref="P"/> computes and copies the 
    /// permutation matrix.  Subsequent calls will be inexpensive.  Calls to
    /// <see cref="Factor(DoubleComplexMatrix)"/> will reset <c>P</c> so the
    /// next call to <see cref="P"/> will again compute the permutation matrix.
    /// </para>
    /// </remarks>

    public DoubleComplexMatrix P
    {
      get
      {
        if( P_ == null )
        {
          // Cols x Cols. Column i has its 1 in row jpvt_[i]; with jpvt_ = {2, 0, 1}, column 0
          // holds a 1 in row 2.
          P_ = new DoubleComplexMatrix( Cols, Cols );
          if( pivoting_ )
          {
            for( int i = 0; i < jpvt_.Length; i++ )
              P_.Col( i )[jpvt_[i]] = 1.0;
          }
          else
            P_.Diagonal().Set( 1.0 );
        }
        return P_;
      }
    }

    // return Q as a Matrix
    /// <summary>
    /// The orthogonal Q matrix in the QR factorization.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Note: The the first call to <see cref="Q"/> computes and copies the 
    /// <i>Q</i> matrix.  Subsequent calls will be inexpensive.  Calls to
    /// <see cref="Factor(DoubleComplexMatrix)"/> will reset <i>Q</i> so the
    /// next call to <see cref="Q"/> will again compute the <i>Q</i> matrix.
    /// </para>
    /// </remarks>

    public DoubleComplexMatrix Q
    {
      get
      {
        // Q has min(Rows, Cols) columns: a 5 x 3 input gives a 5 x 3 Q, and a 3 x 5 input gives a
        // 3 x 3 Q.
        int k = ( QR_.Rows < QR_.Cols ) ? QR_.Rows : QR_.Cols;
        if( Q_ == null )
        {
          // copy the vectors in QR_ into a pre-allocated area of memory for Q,
          // then compute the correct Q vectors in-place
          Q_ = (DoubleComplexMatrix) QR_.Clone();
          // GetQFromQR overwrites the first k columns of the clone with Q itself, leaving QR_
          // intact for the products below.
          NMathKernel.MatrixKernel.GetQFromQR( Q_.Rows, k, tau_.Length, Q_.DataBlock, Q_.Rows, tau_.DataBlock );
        }
        // Only the first k columns are Q; any further columns in the cache are not part of it.
        return Q_[new Slice( 0, Q_.Rows ), new Slice( 0, k )];
      }
    }
    /// <summary>
    /// The upper triangular R matrix in the QR factorization.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The <i>R</i> matrix for M x N matrix with M &lt; N is M x N.  For M &gt;= N matrices,
    /// the <i>R</i> matrix is N x N.
    /// </para>
    /// <para>
    /// Note: The the first call to <see cref="R"/> computes and copies the 
    /// <i>R</i> matrix.  Subsequent calls will be inexpensive.  Calls to
    /// <see cref="Factor(DoubleComplexMatrix)"/> will reset <i>R</i> so the
    /// next call to <see cref="R"/> will again compute the <i>R</i> matrix.
    /// </para>
    /// </remarks>

    public DoubleComplexMatrix R
    {
      get
      {
        if( R_ == null )
        {
          int k;
          // Tall or square: R is the top Cols x Cols block. It gets its own storage before the
          // loop below clears entries that in QR_ hold reflector data.
          if( QR_.Rows >= QR_.Cols )
          {
            k = QR_.Cols;
            Slice sl = new Slice( 0, QR_.Cols );
            R_ = QR_[sl, sl];
            R_.DeepenThisCopy();
          }
          else  // rows < cols
          {
            // Wide: R keeps all Cols columns, so a 3 x 5 input gives a 3 x 5 R.
            k = QR_.Rows;
            R_ = (DoubleComplexMatrix) QR_.Clone();
          }
          // zero out the sub-triangular area - note the offset by 1 to start
          Slice sl2 = Slice.All;
          // Clears subdiagonals -1 through -(k-1); for k = 3 that is diagonals -1 and -2. Starting
          // at 1 keeps the main diagonal.
          for( int i = 1; i < k; i++ )
          {
            DoubleComplexVector result = R_.Diagonal( -i ).Set( sl2, 0.0 );
          }
        }
        return R_;
      }
    }

    /// <summary>
    /// Multiplies a vector by the permutation matrix.
    /// </summary>
    /// <param name="x"><see cref="DoubleComplexVector"/> to mutiply.</param>
    /// <returns>The product of <c>P*x</c>.</returns>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if the size of <paramref name="x"/> does not equal
    /// the number of columns in the <see cref="DoubleComplexQRDecomp"/> matrix.</exception>

    public DoubleComplexVector Px( DoubleComplexVector x )
    {
      if( x.Length != QR_.Cols )
        throw new MismatchedSizeException( "Input vector must have size equal to the number of QR colums." ,
          QR_.Cols, QR_.Cols, x.Length );

      // Computes P*x into a new vector, returning entries to the original column order: with jpvt_
      // = {2, 0, 1}, (a, b, c) becomes (b, c, a).
      DoubleComplexVector xPrime = new DoubleComplexVector( x.Length );
      if( pivoting_ )
      {
        for( int i = 0; i < xPrime.Length; i++ )
          xPrime[jpvt_[i]] = x[i];
      }
      else
        xPrime[Slice.All] = x;

      return xPrime;
    }

    /// <summary>
    /// Multiplies a vector by the transpose of the permutation matrix.
    /// </summary>
    /// <param name="x"><see cref="DoubleComplexVector"/> to mutiply.</param>
    /// <returns>The product of <c>x*P<sup>T</sup></c>.</returns>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if the size of <paramref name="x"/> does not equal
    /// the number of columns in the <see cref="DoubleComplexQRDecomp"/> matrix.</exception>

    public DoubleComplexVector PTx( DoubleComplexVector x )
    {
      if( x.Length != QR_.Cols )
        throw new MismatchedSizeException( "Input vector must have size equal to the number of QR colums." ,
          QR_.Cols, QR_.Cols, x.Length );

      // Inverse of Px: with jpvt_ = {2, 0, 1}, (b, c, a) becomes (a, b, c).
      DoubleComplexVector xPrime = new DoubleComplexVector( x.Length );
      if( pivoting_ )
      {
        for( int i = 0; i < xPrime.Length; i++ )
          xPrime[i] = x[jpvt_[i]];
      }
      else
        xPrime[Slice.All] = x;

      return xPrime;
    }

    /// <summary>
    /// Multiplies a matrix by the <i>Q</i> matrix.
    /// </summary>
    /// <param name="M"><see cref="DoubleComplexMatrix"/> to mutiply.</param>
    /// <returns>The product of <c>Q*M</c>.</returns>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if the rows of <paramref name="M"/> is not equal to the 
    /// smaller of the number of rows or columns of the QR decomposition.</exception>
    
    public DoubleComplexMatrix QM( DoubleComplexMatrix M )
    {
      int k = ( QR_.Cols < QR_.Rows ) ? QR_.Cols : QR_.Rows;
      if( M.Rows != k )
        throw new MismatchedSizeException( "Number of rows in input " +
          "matrix must equal smaller of rows or columns in QR decomp",
          QR_.Rows, k, M.Rows, M.Cols );

      // The kernel applies the full Rows x Rows Q from the left, so M is padded below with zero
      // rows. With that padding the result equals the first k columns of Q times M.
      DoubleComplexMatrix prod = new DoubleComplexMatrix( QR_.Rows, M.Cols );
      prod[new Slice( 0, M.Rows ), Slice.All] = M;
      DoubleComplexMultiplyByQ( prod, 'N' );
      return prod;
    }

    /// <summary>
    /// Multiplies a matrix by the transpose of the <i>Q</i> matrix.
    /// </summary>
    /// <param name="M"><see cref="DoubleComplexMatrix"/> to mutiply.</param>
    /// <returns>The product of <c>Q<sup>T</sup>*M</c>.</returns>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if the rows of <paramref name="M"/> is not equal to the 
    /// the number of rows of the QR decomposition.</exception>
    
    public DoubleComplexMatrix QTM( DoubleComplexMatrix M )
    {
      if( M.Rows != QR_.Rows )
        throw new MismatchedSizeException( "Number of rows in input matrix " +
          "matrix must equal number of rows in QR decomp",
          QR_.Rows, QR_.Cols, M.Rows, M.Cols );

      int k = ( QR_.Rows < QR_.Cols ) ? QR_.Rows : QR_.Cols;
      DoubleComplexMatrix prod = (DoubleComplexMatrix) M.Clone();
      // In the LAPACK convention 'C' selects the conjugate transpose, which for complex data is
      // the inverse of Q.
      DoubleComplexMultiplyByQ( prod, 'C' );
      // Only the first k rows are kept; the remaining Rows - k rows hold the part of M outside the
      // range of A and are dropped.
      return prod[new Slice( 0, k ), Slice.All];
    }

    /// <summary>
    /// Multiplies a vector by the <i>Q</i> matrix.
    /// </summary>
    /// <param name="x"><see cref="DoubleComplexVector"/> to mutiply.</param>
    /// <returns>The product of <c>Q*x</c>.</returns>
    /// <seealso cref="QM(DoubleComplexMatrix)"/>
    
    public DoubleComplexVector Qx( DoubleComplexVector x )
    {
      // x becomes a one-column matrix, so x.Length must be min(Rows, Cols) and the result has Rows
      // entries.
      DoubleComplexMatrix M = new DoubleComplexMatrix( x );
      return QM( M ).Col( 0 );
    }

    /// <summary>
    /// Multiplies a vector by the transpose of the <i>Q</i> matrix.
    /// </summary>
    /// <param name="x"><see cref="DoubleComplexVector"/> to mutiply.</param>
    /// <returns>The product of <c>Q<sup>T</sup>*x</c>.</returns>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if the size of <paramref name="x"/> is not equal to the 
    /// the number of rows in the QR decomposition.</exception>
    /// <seealso cref="QTM(DoubleComplexMatrix)"/>
    
    public DoubleComplexVector QTx( DoubleComplexVector x )
    {
      // x.Length must equal Rows; the result has min(Rows, Cols) entries.
      DoubleComplexMatrix M = new DoubleComplexMatrix( x );
      return QTM( M ).Col( 0 );
    }

    /// <summary>
    /// Multiply a vector by the <i>R</i> matrix.
    /// </summary>
    /// <param name="x"><see cref="DoubleComplexVector"/> to mutiply.</param>
    /// <returns>The product of <c>R*x</c>.</returns>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if the size of <paramref name="x"/> does not equal
    /// number of columns of the QR decomposition.</exception>
    /// <remarks>
    /// If the QR factorization is of a matrix with more rows than
    /// columns, only the upper triangular block of R is referenced.
    /// </remarks>
    
    public DoubleComplexVector Rx( DoubleComplexVector x )
    {
      if( x.Length != Cols )
        throw new MismatchedSizeException( "Input vector must have size equal to the number of R colums." ,
          Rows, Cols, x.Length );

      DoubleComplexVector prod;
      // Tall or square: the kernel reads only the upper triangle of the leading Cols x Cols block,
      // skipping the reflector data below it.
      if( QR_.Cols <= QR_.Rows )
      {
        prod = (DoubleComplexVector) x.Clone();
        NMathKernel.MatrixKernel.TriangularProduct( 
          'U', 'N', QR_.Cols, QR_.DataBlock, QR_.Rows, prod.DataBlock, prod.Stride );
      }
      else   // more columns than rows - need custom code
      {
        prod = new DoubleComplexVector( Rows );
        int j = 0;
        Range r = new Range( 0, 0 );
        // Row i of R is zero before column i, so entry i sums columns i through the end. For a 2 x
        // 4 matrix, prod[0] uses columns 0-3 and prod[1] uses columns 1-3.
        for( int i = 0; i < prod.Length; i++ )
        {
          r.Set( j, Position.End, 1 );
          prod[i] = NMathFunctions.Dot( QR_.Row( i )[r], x[r] );
          ++j;
        }
      }
      return prod;
    }

    /// <summary>
    /// Multiplies a vector by the transpose of the <i>R</i> matrix.
    /// </summary>
    /// <param name="x"><see cref="DoubleComplexVector"/> to mutiply.</param>
    /// <returns>The product of <c>R<sup>T</sup>*x</c>.</returns>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if the size of <paramref name="x"/> does not equal
    /// the smaller of the number of rows or columns of the QR decomposition.</exception>
    /// <remarks>
    /// If the QR factorization is of a matrix with more rows than
    /// columns, only the upper triangular block of R is referenced.
    /// </remarks>

    public DoubleComplexVector RTx( DoubleComplexVector x )
    {
      int xLength = x.Length;
      int k = QR_.Rows < QR_.Cols ? QR_.Rows : QR_.Cols;
      if( xLength != k )
        throw new MismatchedSizeException( "Input vector must have size equal to the number of tranposed R colums." ,
          Rows, Cols, x.Length );

      DoubleComplexVector prod;
      if( QR_.Cols <= QR_.Rows )
      {
        // only the upper triangular block of R is referenced
        prod = (DoubleComplexVector) x.Clone();
        // 'T' is the plain transpose, not the conjugate one.
        NMathKernel.MatrixKernel.TriangularProduct( 
          'U', 'T', QR_.Cols, QR_.DataBlock, QR_.Rows, prod.DataBlock, prod.Stride );
      }
      else // more columns than rows
      {
        // Row i of RT is column i of QR_. Only its entries in rows 0 through min(i, Rows - 1)
        // belong to R.
        DoubleComplexMatrix RT = QR_.Transpose();
        prod = new DoubleComplexVector( RT.Rows );
        int j = 0;
        Range r = new Range( 0, 0 );
        // j grows with i until it reaches Rows - 1 and then stays. For a 2 x 4 matrix, prod[0]
        // uses x[0], while prod[1] to prod[3] use x[0] and x[1].
        for( int i = 0; i < prod.Length; i++ )
        {
          r.Set( 0, j, 1 );
          prod[i] = NMathFunctions.Dot( RT.Row( i )[r], x[r] );
          if( j < RT.Cols - 1 ) ++j;
        }
      }
      return prod;
    }

    /// <summary>
    /// Multiply inverse of the <i>R</i> matrix by a vector.
    /// </summary>
    /// <param name="x"><see cref="DoubleComplexVector"/> to mutiply.</param>
    /// <returns>The product of <c>R<sup>-1</sup>*x</c>.</returns>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if the size of <paramref name="x"/> does not equal
    /// number of columns of the QR decomposition.</exception>
    /// <exception cref="SingularMatrixException">
    /// Thrown if the rows of the QR decomposision are less than the columns.</exception>
    /// <seealso cref="RTInvx(DoubleComplexVector)"/>

    public DoubleComplexVector RInvx( DoubleComplexVector x )
    {
      // With fewer rows than columns there is no square triangle to solve with.
      if( QR_.Rows < QR_.Cols ) throw new SingularMatrixException( 
        "R is singular, and a linear system cannot be solved with it." );
      return InvTmatx( x, 'N' );
    }

    /// <summary>
    /// Multiply inverse of the transpose of the <i>R</i> matrix by a vector.
    /// </summary>
    /// <param name="x"><see cref="DoubleComplexVector"/> to mutiply.</param>
    /// <returns>The product of <c>R<sup>-T</sup>*x</c>.</returns>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if the size of <paramref name="x"/> does not equal
    /// number of columns of the QR decomposition.</exception>
    /// <exception cref="SingularMatrixException">
    /// Thrown if the rows of the QR decomposision are less than the columns.</exception>
    /// <seealso cref="RInvx(DoubleComplexVector)"/>

    public DoubleComplexVector RTInvx( DoubleComplexVector x )
    {
      if( QR_.Rows < QR_.Cols ) throw new SingularMatrixException(
        "R is singular, and a linear system cannot be solved with it." );
      return InvTmatx( x, 'T' );
    }

    /// <summary>
    /// Returns a copy of the R-diagonal.
    /// </summary>
    /// <returns>A <see cref="DoubleComplexVector"/> of length <c>n</c>, where <c>n</c>
    /// is the smaller of the number of rows or columns of the QR decomposition.</returns>

    public DoubleComplexVector RDiagonal()
    {
      // The diagonal of QR_ is the diagonal of R. The clone keeps callers from writing into the
      // factorization.
      return (DoubleComplexVector) QR_.Diagonal().Clone();
    }
    /// <summary>
    /// Creates the QR decomposition of a matrix.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Pivoting is always performed.
    /// </para>
    /// <para>
    /// Calling <see cref="Factor(DoubleComplexMatrix)"/> resets the current
    /// <see cref="DoubleComplexQRDecomp"/> instance.  It is equivalent to creating
    /// a new decomp using <see cref="DoubleComplexQRDecomp.DoubleComplexQRDecomp(DoubleComplexMatrix)"/>
    /// except it reuses the instance.
    /// </para>
    /// </remarks>
    /// <param name="A">The matrix to decompose.</param>

    public void Factor( DoubleComplexMatrix A )
    {
      // Always pivots with every column free and never works in place, unlike the server.
      pivoting_ = true;
      jpvt_ =  new int[A.Cols];
      // Without this, caches describing the previous matrix would be returned.
      Q_ = null;
      R_ = null;
      P_ = null;
      tau_ = ( A.Cols >= A.Rows ) ? new DoubleComplexVector( A.Rows ) : new DoubleComplexVector( A.Cols );
      QR_ = NMathFunctions.CopyNonNaNDoubleComplex( A ); // makes a copy
      Factorize( pivoting_ );
    }

    /// <summary>
    /// Creates a new copy of this decomposition.
    /// </summary>
    /// <returns>A copy of this decomposition.</returns>
    
    public object Clone()
    {
      // Caches stay null in the copy and are rebuilt from the copied arrays when first used.
      DoubleComplexQRDecomp decomp = new DoubleComplexQRDecomp();
      decomp.pivoting_ = pivoting_;
      decomp.QR_ = (DoubleComplexMatrix) QR_.Clone();
      decomp.jpvt_ = ( jpvt_ == null ) ? null : (int[]) jpvt_.Clone();
      decomp.tau_ = (DoubleComplexVector) tau_.Clone();
      return decomp;
    }

    // Private methods

    private DoubleComplexVector InvTmatx( DoubleComplexVector x, char uplo )
    {
      if ( Rows < Cols )
        throw new SingularMatrixException( "R is singular, and a linear system cannot be solved with it." );

      if ( x.Length != Cols )
        throw new MismatchedSizeException( "Input vector must have size" +
          "equal to the number of columns in R", Rows, Cols, x.Length );

      char upper = 'U';
      DoubleComplexVector result = (DoubleComplexVector) x.Clone();
      // Solves with the upper Cols x Cols triangle of QR_ (leading dimension Rows) for one
      // right-hand side, using result.Length as its leading dimension. The second argument passes
      // 'N' or 'T' through unchanged.
      NMathKernel.Kernel.SolveTriSystem( upper, uplo, result.Length, 1, QR_.DataBlock, QR_.Rows, result.DataBlock, result.Length );
      return result;
    }

    private void DoubleComplexMultiplyByQ( DoubleComplexMatrix c, char trans )
    {
      char left = 'L';
      // Applies Q or its conjugate transpose from the left, overwriting c. c.Rows serves as both
      // row count and leading dimension, and must equal QR_.Rows.
      int info = NMathKernel.MatrixKernel.MultiplyByQFromQR( left, trans, c.Rows, c.Cols, tau_.Length,
        QR_.DataBlock, QR_.Rows, tau_.DataBlock, c.DataBlock, c.Rows );
    }

    internal void Factorize( bool doPivoting )
    {
      // Overwrites QR_ and tau_ in place. The pivoting path also needs jpvt_ allocated with Cols
      // entries, and rewrites it.
      if( doPivoting )
      {
        int iNull = NMathKernel.MatrixKernel.QRDecompWithPivoting( 
          QR_.Rows, QR_.Cols, QR_.DataBlock, QR_.Rows, jpvt_, tau_.DataBlock );
      }
      else
      {
        int iNull = NMathKernel.MatrixKernel.QRDecomp(
          QR_.Rows, QR_.Cols, QR_.DataBlock, QR_.Rows, tau_.DataBlock );
      }
    }
  }



  /// <summary>
  /// A <see cref="DoubleComplexQRDecomp"/> factory class.
  /// </summary>
  /// 
  /// <remarks>
  /// <para>
  /// <see cref="DoubleComplexQRDecompServer"/> is a <see cref="SerializableAttribute"/> <see cref="ICloneable"/>
  /// factory class that generates <see cref="DoubleComplexQRDecomp"/> 
  /// instances.  <see cref="DoubleComplexQRDecompServer"/>
  /// allows a client to specify properties such as pivoting which can have
  /// an affect on algorithmic efficiency.  Pivoting can reduce the effects of 
  /// computational roundoff when the columns of <c>A</c> are of substantially 
  /// different size or are nearly linearly dependant.  
  /// </para>
  /// <para>
  /// When pivoting is performed, and certain columns need not be re-ordered,
  /// it is possible to use <see cref="SetInitialColumn"/> to specify that certain 
  /// columns be at the front of the decomposition order.  Calling
  /// <see cref="SetInitialColumn"/> automatically turns pivoting on.
  /// </para>
  /// <para>
  /// Memory usage can also be optimzed by performing a QR factorization in place,
  /// and not making a copy of the matrix.  This is done using the 
  /// <see cref="InPlace"/> property.
  /// </para>
  /// </remarks>
  /// <example>
  /// Solving an overdetermined system is an example where the above factors come 
  /// into play.
  /// <code>
  /// [Test] public void TestDoubleComplexQR()
  /// {
  ///   Random rand = new Random( 42 );
  ///   int sz = 200;
  ///   
  ///   DoubleComplexMatrix A = new DoubleComplexMatrix( sz, sz, 0, 100, rand );
  ///   DoubleComplexVector b = new DoubleComplexVector( sz, -100, 100, rand );
  ///
  ///   DoubleComplexVector xHat = SampleSolve( A, b ); // defined above
  /// }
  /// </code>
  /// </example>

  [Serializable]
  public class DoubleComplexQRDecompServer : ICloneable
  {
    /// <summary>
    /// SetInitialColumn turns this back on.
    /// </summary>
    private bool pivoting_ = true;
    /// <summary>
    /// Column indices without duplicates. GetDecomp uses only membership, so the order of insertion
    /// does not matter.
    /// </summary>
    private System.Collections.ArrayList initialIndices_ = 
      System.Collections.ArrayList.Synchronized( new System.Collections.ArrayList() );

    /// <summary>Default constructor.</summary>
    public DoubleComplexQRDecompServer()
    {
      InPlace = false;
    }

    /// <summary>
    /// True if pivoting should be performed to reduce roundoff error, false otherwise.
    /// </summary>
    /// <remarks>
    /// Default is <c>true</c>.
    /// </remarks>

    public bool Pivoting
    {
      get { return pivoting_; }
      set { pivoting_ = value; }
    }

    /// <summary>
    /// True if in-place factorizations are preferred.
    /// </summary>
    /// <remarks>
    /// <para>Default is <c>false</c>.</para>
    /// <para>
    /// When performing an in-place factorization of a matrix, a server
    /// can optimize for either memory or performance, but cannot do both.
    /// In-place factorizations will not retain the input matrix, but
    /// will conserve memory.  Otherwise the input matrix will be retained,
    /// but at the expense of the memory required to make its copy.  This flag
    /// tells the server how to optimize.
    /// </para>
    /// </remarks>

    public bool InPlace { get; set; }

    /// <summary>
    /// Specify the index of a column that should have an early processing order.
    /// </summary>
    /// <remarks>
    /// <para>Call this method multiple times to specify the processing order
    /// of multiple column indices.
    /// </para>
    /// </remarks>
    /// <param name="j">The column index to set an early order.</param>

    public void SetInitialColumn( int j )
    {
      pivoting_ = true;
      // A repeated index is skipped, so calling again with it has no further effect.
      if( !initialIndices_.Contains( j ) ) { int ii = initialIndices_.Add( j ); }
    }

    /// <summary>
    /// Specify the the processing order of a column can be chosen freely.
    /// </summary>
    /// <param name="j">The column index to remove from the list of initial columns.</param>

    public void SetFreeColumn( int j )
    {
      // An index not in the list is ignored. Pivoting stays on even when the list becomes empty.
      initialIndices_.Remove( j );
    }

    /// <summary>
    /// Factors a matrix and returns a <see cref="DoubleComplexQRDecomp"/> instance.
    /// </summary>
    /// <param name="A">Matrix to factor.</param>
    /// <returns>The QR decomposition instance.</returns>

    public DoubleComplexQRDecomp GetDecomp( DoubleComplexMatrix A )
    {
      // decode the initial columns

      int[] jpvt = new int[A.Cols];

      // With pivoting off the list is ignored, and the constructor does not keep the array.
      if( pivoting_ )
      {
        int index;
        for( int i = 0; i < initialIndices_.Count; i++ )
        {
          // A 1 marks a column to move to the front; for 4 columns and index 2 the array is {0, 0,
          // 1, 0}. Indices at or beyond A.Cols are skipped, so one server can serve matrices of
          // different widths.
          index = (int) initialIndices_[i];
          if( index < A.Cols ) jpvt[index] = 1;
        }
      }

      // With InPlace set, A itself is overwritten by the factorization.
      return new DoubleComplexQRDecomp( A, InPlace, pivoting_, jpvt );
    }

    /// <summary>
    /// A copy of this <see cref="DoubleComplexQRDecompServer"/>.
    /// </summary>
    /// <returns>A copy of <c>this</c>.</returns>
    
    public object Clone()
    {
      DoubleComplexQRDecompServer server = new DoubleComplexQRDecompServer();
      server.pivoting_ = pivoting_;
      server.initialIndices_ = (ArrayList) initialIndices_.Clone();
      server.InPlace = InPlace;
      return server;
    }
  }
}
