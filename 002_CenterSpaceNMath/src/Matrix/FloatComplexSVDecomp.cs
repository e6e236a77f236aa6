using System;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>Factorization of a complex rectangular matrix by singular value decomposition.</summary>
  /// <remarks>
  ///   <para>This class performs a singular value decomposition on a floating-point complex matrix
  ///   <i>A</i>.</para>
  ///   <para>The decomposition is performed by passing the matrix to a constructor or to
  ///   the <see cref="M:Factor(FloatComplexMatrix)"/> method. The factorization can then be queried with
  ///   various methods. The <see cref="P:Fail"/> property indicates whether the
  ///   singular-value decomposition algorithm failed.</para>
  ///   <para>FloatComplexSVDecomp objects are reference types with copy semantics. They
  ///  are also serializable.</para>
  /// </remarks>
  /// <seealso cref="M:MatrixFunctions.SVDecomp(FloatComplexMatrix)"/>
  /// <seealso cref="FloatComplexSVDecompServer"/>
  /// <seealso cref="FloatComplexMatrix"/>
  /// <seealso cref="FloatComplexSVDLeastSq"/>
  [Serializable]
  public class FloatComplexSVDecomp : ICloneable
  {
    /// <summary>Create an empty singular-value decomposition.</summary>
    public FloatComplexSVDecomp() { }

    /// <summary>
    /// Used by the server path only; always copies A because destructive is false, so the caller's
    /// matrix is left intact.
    /// </summary>
    internal FloatComplexSVDecomp( FloatComplexMatrix A,
                        bool computeLeftVectors,
                        bool computeRightVectors,
                        bool computeFull )
    {
      // Vectors are computed only if the flags ask for them; the full flag picks m x m and n x n
      // bases over the condensed min(m,n) columns.
      ComputeDecomposition( A, false, computeLeftVectors, computeRightVectors, computeFull );
    }

    /// <summary>Performs a singular-value decomposition.</summary>
    /// <remarks>
    /// Performs a singular-value decomposition on matrix <paramref name="A"/>.
    /// </remarks>
    /// <param name="A">The matrix to decompose.</param>
    public FloatComplexSVDecomp( FloatComplexMatrix A )
    {
      // Same as Factor: left and right vectors in condensed form, the input copied, no truncation.
      Factor( A );
    }

    /// <summary>The number of rows in the decomposed matrix.</summary>
    public int Rows 
    {
      get { return rows_; }
    }

    /// <summary>The number of columns in the decomposed matrix.</summary>
    public int Cols 
    {
      get { return cols_; }
    }

    /// <summary>
    /// Gets the number of left singular vectors.
    /// </summary>
    /// <value>
    /// Gets the number of left singular vectors.
    /// </value>
    public int NumberLeftVectors
    {
      // After Truncate this drops to the cut index j; when no vectors were asked for the matrix is
      // 0 x 0 and this is 0.
      get { return leftVectors_.Cols; }
    }

    /// <summary>
    /// Gets the number of right singular vectors.
    /// </summary>
    /// <value>
    /// Gets the number of right singular vectors.
    /// </value>
    public int NumberRightVectors
    {
      get { return rightVectors_.Cols; }
    }

    /// <summary>Gets the left singular vectors.</summary>
    /// <remarks>
    ///   Returns the left singular vectors as the columns of a matrix.  The vectors are stored
    /// sequentially by column: the <i>i</i>th column holds vector <i>i</i>.
    /// </remarks>
    /// <seealso cref="M:SingularValue(int)"/>
    public FloatComplexMatrix LeftVectors 
    {
      get { return leftVectors_; }
    }

    /// <summary>Gets the right singular vectors.</summary>
    /// <remarks>
    ///   Returns the right singular vectors as the columns of a matrix.  The vectors are
    /// sequentially by column: the <i>i</i>th column holds vector <i>i</i>.
    /// </remarks>
    /// <seealso cref="M:SingularValue(int)"/>
    public FloatComplexMatrix RightVectors 
    {
      get { return rightVectors_; }
    }

    /// <summary>Returns the singular values in decreasing magnitude.</summary>
    /// <seealso cref="M:SingularValue(int)"/>
    public FloatVector SingularValues
    {
      get { return singularValues_; }
    }

    /// <summary>Returns the number of non-zero singular values.</summary>
    /// <remarks>The number of non-zero singular values is less than or equal
    /// to the minimum of the number of rows and number of columns of the
    /// decomposed matrix.</remarks>
    public int Rank 
    {
      // Counts singular values until the first one that is not positive. Because the values are
      // sorted in decreasing order, this gives the rank, and zeros written by truncation are left
      // out of it. For example, values {5, 2, 0, 0} give a rank of 2.
      get 
      { 
        int k = 0;
        while (k < singularValues_.Length 
          && this.singularValues_[k] > 0)
        {
          ++k;
        }
        return k;
      }
    }

    /// <summary>Indicates failure if true.</summary>
    public bool Fail
    {
      get
      {
        // info_ is the kernel status. Negative values throw inside ComputeDecomposition, so any
        // nonzero value that reaches this point is positive and means the iteration did not
        // converge.
        if (info_ == 0)
        {
          return false; // success
        }
        return true; // failure
      }
    }

    /// <summary>Gets the kth left singular vector.</summary>
    public FloatComplexVector LeftVector(int k) 
    { 
      return leftVectors_.Col(k); 
    }

    /// <summary>Gets the kth right singular vector.</summary>
    public FloatComplexVector RightVector(int k) 
    {
      return rightVectors_.Col(k);
    }

    /// <summary>Gets the kth singular value.</summary>
    public float SingularValue(int k) 
    { 
      return singularValues_[k]; 
    }

    /// <summary>Truncates singular values smaller than a tolerance.</summary>
    /// <remarks>
    ///   Truncate the singular values and singular vectors, setting all singular values less
    /// than the given tolerance to zero, and truncating the singular vectors.
    /// </remarks>
    /// <param name="tolerance">
    /// All singular values less than this value are set to zero.
    /// </param>
    public void Truncate( float tolerance )
    {
      // Passes false, so the vector matrices are cut to the same column count as the values that
      // survive.
      TruncateSingularValues( tolerance, false );
    }

    /// <summary>Computes a singular-value decomposition.</summary>
    /// <remarks>Returns in place a singular-value decomposition on matrix <paramref name="A"/>.</remarks>
    /// <param name="A">The matrix to decompose.</param>
    public void Factor( FloatComplexMatrix A )
    {
      // Left and right vectors, condensed (k = min(m,n) columns), on a copy of A.
      ComputeDecomposition( A, false, true, true, false );
    }

    /// <summary>Creates an exact copy of this FloatComplexSVDecomp object.</summary>
    /// <returns>An exact copy of this FloatComplexSVDecomp object.</returns>
    public object Clone()
    {
      // Deep copy: matrices and values are cloned, so truncating the copy leaves this object
      // alone. A default-constructed object has null matrices and would throw here.
      FloatComplexSVDecomp obj = new FloatComplexSVDecomp();

      obj.rows_      = rows_;
      obj.cols_      = cols_;
      obj.leftVectors_    = (FloatComplexMatrix)leftVectors_.Clone();
      obj.rightVectors_    = (FloatComplexMatrix)rightVectors_.Clone();
      obj.singularValues_ = (FloatVector)singularValues_.Clone();
      obj.info_ = info_;

      return obj;
    }

    /// <summary>
    /// Picks the kernel job codes from the three flags. The combinations cover every case, so the
    /// final else is defensive. On return, rightVectors_ holds V and not V^H.
    /// </summary>
    internal void ComputeDecomposition( FloatComplexMatrix A,
                           bool destructive,
                           bool computeLeftVectors, 
                           bool computeRightVectors, 
                           bool computeFull )
    {
      rows_ = A.Rows;
      cols_ = A.Cols;
      // k = min(m,n) is the number of singular values; for example 5 x 3 gives k = 3.
      int k = ( A.Rows < A.Cols ? A.Rows : A.Cols );

      FloatComplexMatrix U, VT;
      FloatComplexMatrix MAT;
      if ( destructive )
      {
        // In-place mode works on the caller's matrix, which the kernel overwrites; a compact
        // stride is needed because the kernel takes the data block with leading dimension Rows.
        MAT = A;
        MAT.EnsureCompactStride();
      }
      else
      { 
        // The non-destructive path passes the kernel a column-major matrix with a compact stride
        // to overwrite instead of A; a copy is made when A is not already in that form.
        MAT = NMathFunctions.EnsureFortranMatrix( A );
      }

      singularValues_ = new FloatVector( k );

      if ( computeLeftVectors && computeRightVectors && !computeFull )
      {
        char jobz = 'S'; // Singular vectors are computed using a 
                         // divide and conquer approach in condensed form.
                         // [min(m,n) reconstructions]  
        U = new FloatComplexMatrix( A.Rows, k );
        // VT is k x n, so after the conjugate transpose V is n x k and has as many columns as
        // there are singular values.
        VT = new FloatComplexMatrix( k, A.Cols );
        info_ = NMathKernel.MatrixKernel.SVDFromGeneralDC( jobz, MAT.Rows,
          MAT.Cols, MAT.DataBlock,
          MAT.Rows, singularValues_.DataBlock,
          U.DataBlock, U.Rows,
          VT.DataBlock, VT.Rows );
      }
      else if ( computeLeftVectors && !computeRightVectors && !computeFull )
      {
        // When m < n, left vectors alone also go through the divide-and-conquer routine that
        // computes both sides. The extra right vectors are cleared further down.
        if ( rows_ < cols_ )
        {
          char jobz = 'S'; // Singular vectors are computed using a 
                           // divide and conquer approach in condensed form.
                           // [min(m,n) reconstructions]  
          U = new FloatComplexMatrix( A.Rows, k );
          VT = new FloatComplexMatrix( k, A.Cols );
          info_ = NMathKernel.MatrixKernel.SVDFromGeneralDC( jobz, MAT.Rows,
            MAT.Cols, MAT.DataBlock,
            MAT.Rows, singularValues_.DataBlock,
            U.DataBlock, U.Rows,
            VT.DataBlock, VT.Rows );
        }
        else
        {
          char jobu = 'S'; // Left Vectors are computed and are returned by U
                           // which is m x min(m,n)
          char jobvt = 'N'; // VT is not computed
          U = new FloatComplexMatrix( A.Rows, k );
          // A 1 x 1 placeholder keeps the leading-dimension argument at least 1 when VT is not
          // referenced.
          VT = new FloatComplexMatrix( 1, 1 );
          info_ = NMathKernel.MatrixKernel.SVDFromGeneral( jobu, jobvt, MAT.Rows,
            MAT.Cols, MAT.DataBlock,
            MAT.Rows, singularValues_.DataBlock,
            U.DataBlock, U.Rows,
            VT.DataBlock, VT.Rows );
        }
      }
      else if ( !computeLeftVectors && computeRightVectors && !computeFull )
      {
        char jobu = 'N'; // Left Vectors are not computed

        char jobvt = 'S'; // Right Vectors are computed and are returned by VT
                          // which is min(m,n) x n
        U = new FloatComplexMatrix( 1, 1 );
        VT = new FloatComplexMatrix( k, A.Cols );
        info_ = NMathKernel.MatrixKernel.SVDFromGeneral( jobu, jobvt, MAT.Rows,
          MAT.Cols, MAT.DataBlock,
          MAT.Rows, singularValues_.DataBlock,
          U.DataBlock, U.Rows,
          VT.DataBlock, VT.Rows );
      }
      else if ( computeLeftVectors && computeRightVectors && computeFull )
      {
        char jobu = 'A'; // All m left singular vectors are computed
                         // U = m x m
        char jobvt = 'A'; // All n right singular vectors are computed
                          // VT = n x n
        U = new FloatComplexMatrix( A.Rows, A.Rows );
        VT = new FloatComplexMatrix( A.Cols, A.Cols );
        info_ = NMathKernel.MatrixKernel.SVDFromGeneral( jobu, jobvt, MAT.Rows,
          MAT.Cols, MAT.DataBlock,
          MAT.Rows, singularValues_.DataBlock,
          U.DataBlock, U.Rows,
          VT.DataBlock, VT.Rows );
      }
      else if ( computeLeftVectors && !computeRightVectors && computeFull )
      {
        if ( rows_ < cols_ )
        {
          char jobz = 'A'; // All left and right singular vectors are computed
          U = new FloatComplexMatrix( A.Rows, A.Rows );
          VT = new FloatComplexMatrix( A.Cols, A.Cols );
          info_ = NMathKernel.MatrixKernel.SVDFromGeneralDC( jobz, MAT.Rows,
            MAT.Cols, MAT.DataBlock,
            MAT.Rows, singularValues_.DataBlock,
            U.DataBlock, U.Rows,
            VT.DataBlock, VT.Rows );
          // Only U was requested, so the n x n right basis computed as a side effect is thrown
          // away.
          VT.ResizeAndClear( 0, 0 );
        }
        else
        {
          char jobu = 'A'; // All m left singular vectors are computed
                           // U = m x m
          char jobvt = 'N'; // No right singular vectors are computed.
          U = new FloatComplexMatrix( A.Rows, A.Rows );
          VT = new FloatComplexMatrix( 1, 1 );
          info_ = NMathKernel.MatrixKernel.SVDFromGeneral( jobu, jobvt, MAT.Rows,
            MAT.Cols, MAT.DataBlock,
            MAT.Rows, singularValues_.DataBlock,
            U.DataBlock, U.Rows,
            VT.DataBlock, VT.Rows );
        }
      }
      else if ( !computeLeftVectors && computeRightVectors && computeFull )
      {
        char jobu = 'N'; // No left singular vectors computed
        char jobvt = 'A'; // All n right singular vectors are computed

        U = new FloatComplexMatrix( 1, 1 );
        VT = new FloatComplexMatrix( A.Cols, A.Cols );
        info_ = NMathKernel.MatrixKernel.SVDFromGeneral( jobu, jobvt, MAT.Rows,
          MAT.Cols, MAT.DataBlock,
          MAT.Rows, singularValues_.DataBlock,
          U.DataBlock, U.Rows,
          VT.DataBlock, VT.Rows );
      }
      else if ( !computeLeftVectors && !computeRightVectors )
      {
        char jobz = 'N'; // No singular vectors will be computed

        // Both 1 x 1 placeholders meet the kernel's rule that the leading dimension is at least 1
        // even though nothing is written.
        U = new FloatComplexMatrix( 1, 1 );
        VT = new FloatComplexMatrix( 1, 1 );
        info_ = NMathKernel.MatrixKernel.SVDFromGeneralDC( jobz, MAT.Rows,
          MAT.Cols, MAT.DataBlock,
          MAT.Rows, singularValues_.DataBlock,
          U.DataBlock, U.Rows,
          VT.DataBlock, VT.Rows );
      }
      else
      {
        throw new NMathException( NMathMessages.CODE_SHOULD_NOT_BE_REACHED );
      }

      // A negative info_ names the bad argument by its position, -info_. A positive value is kept
      // and reported through Fail, not thrown.
      if ( info_ < 0 )
      {
        throw new NMathException( String.Format( NMathMessages.INVALID_ARGUMENT_TO_LAPACK, -info_ ) );
      }

      if ( !computeLeftVectors )
      {
        // Clearing to 0 x 0 keeps unrequested vectors from exposing a placeholder or side-effect
        // data; NumberLeftVectors then reports 0.
        U.ResizeAndClear( 0, 0 ); // U is not of use, clear it
      }

      if ( !computeRightVectors )
      {
        VT.ResizeAndClear( 0, 0 ); // VT is not of use, clear it
      }

      leftVectors_ = U;
      // Stored as V, which is (VT)^H, so column i is the ith right singular vector, matching
      // LeftVectors.
      rightVectors_ = VT.ConjTranspose();
    }

    internal void TruncateSingularValues( float tolerance, bool keepAllVectors )
    {
      // A zero or negative tolerance means no truncation; the server's default of -1 relies on
      // this.
      if ( tolerance <= 0 ) return;

      int j = -1;
      for ( int i = 0; i < this.singularValues_.Length; i++ )
      {
        // Values are in decreasing order, so the first one below tolerance marks where the tail
        // starts, and every later value is below it too.
        if ( singularValues_[i] < tolerance )
        {
          j = i;
          break;
        }
      }

      if ( j >= 0 )
      {
        // Zeros the tail in place, so the length stays k but Rank drops to j. For example, values
        // {5, 2, 0.1} with tolerance 0.5 become {5, 2, 0} with j = 2.
        singularValues_.Set( new Range( j, Position.End ), 0 );
        // In full mode the bases are kept whole (m x m and n x n) and only the values are zeroed.
        if ( !keepAllVectors )
        {
          // Keeps the first j columns so the vector count matches the nonzero values. If j is 0 no
          // vectors remain.
          leftVectors_.Resize( leftVectors_.Rows, j );
          rightVectors_.Resize( rightVectors_.Rows, j );
        }
      }
    }

    #region Serialization props (for internal use only)

    private int rows_ = 0;

    private int cols_ = 0;

    private FloatComplexMatrix leftVectors_;

    private FloatComplexMatrix rightVectors_;

    private FloatVector singularValues_;

    private int info_;

    private const string leftVectorsTag_ = "LeftVectors";
    private const string rightVectorsTag_ = "RightVectors";
    private const string singularValuesTag_ = "SingularValues";
    private const string colsTag_ = "Cols";
    private const string rowsTag_ = "Rows";
    private const string infoTag_ = "Info";

    #endregion

  }
}
