using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// The LU factorization of a <see cref="DoubleMatrix"/> <c>A</c>.
  /// </summary>
  /// <overloads>
  /// <para>
  /// Computes the LU factorization of a <see cref="DoubleMatrix"/> <c>A</c>. That is,
  /// <c>A = PLU</c>.
  /// </para>
  /// <para>
  /// Once factored, <c>A</c> can be reconstructed:
  /// </para>
  /// <code lang="VB" title="[New Example]">
  /// Dim A, P, L, U As New DoubleMatrix(M, N)
  /// A.SetRandomUniform()
  /// Dim lu As New DoubleLUFact(A)
  /// P = lu.PermutationMatrix
  /// L = lu.LowerFactor
  /// U = lu.UpperFactor
  /// Console.WriteLine(A.ToString("G3"))
  /// Console.WriteLine((P * L * U).ToString("G3"))
  /// </code>
  /// <code lang="C#" title="[New Example]">
  /// DoubleMatrix A, P, L, U = new DoubleMatrix(M, N);
  /// A.SetRandomUniform();
  /// DoubleLUFact lu = new DoubleLUFact(A);
  /// P = lu.PermutationMatrix;
  /// L = lu.LowerFactor;
  /// U = lu.UpperFactor;
  /// Console.WriteLine(A.ToString("G3"));
  /// Console.WriteLine((P * L * U).ToString("G3"));
  /// </code>
  /// </overloads>
  [Serializable]
  public class DoubleLUFact : ICloneable 
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="A">The rectangular <see cref="DoubleMatrix"/> to factor.</param>
    /// <remarks>
    /// <para>
    /// Computes the LU factorization of a <see cref="DoubleMatrix"/> <c>A</c>. That is,
    /// <c>A = PLU</c>.
    /// </para>
    /// <para>
    /// Once factored, <c>A</c> can be reconstructed:
    /// </para>
    /// <code lang="VB" title="[New Example]">
    /// Dim A, P, L, U As New DoubleMatrix(M, N)
    /// A.SetRandomUniform()
    /// Dim lu As New DoubleLUFact(A)
    /// P = lu.PermutationMatrix
    /// L = lu.LowerFactor
    /// U = lu.UpperFactor
    /// Console.WriteLine(A.ToString("G3"))
    /// Console.WriteLine((P * L * U).ToString("G3"))
    /// </code>
    /// <code lang="C#" title="[New Example]">
    /// DoubleMatrix A, P, L, U = new DoubleMatrix(M, N);
    /// A.SetRandomUniform();
    /// DoubleLUFact lu = new DoubleLUFact(A);
    /// P = lu.PermutationMatrix;
    /// L = lu.LowerFactor;
    /// U = lu.UpperFactor;
    /// Console.WriteLine(A.ToString("G3"));
    /// Console.WriteLine((P * L * U).ToString("G3"));
    /// </code>
    /// </remarks>
    public DoubleLUFact( DoubleMatrix A )
    {
      // Factor already computes both norms, so these two lines repeat that work with the same
      // result.
      Factor(  A );
      oneNorm_ = A.OneNorm();
      infNorm_ = A.InfinityNorm();
    }

    /// <summary>
    /// When computeNorms is false, the norms are set to -1 after Factor has run, which overrides
    /// the values Factor computed.
    /// </summary>
    internal DoubleLUFact( DoubleMatrix A, bool computeNorms )
    {
      Factor(  A );
      if( computeNorms )
      {
        oneNorm_ = A.OneNorm();
        infNorm_ = A.InfinityNorm();
      }
      else
      {
        // The -1 marks the norms as absent. ConditionNumber would use this value as it stands, so
        // this instance should not be used for condition numbers.
        oneNorm_ = -1;
        infNorm_ = -1;
      }
    }

    private DoubleLUFact() 
    {
    }

    #region Public Properties
    /// <summary>
    /// Gets the pivoting permuatation vector.
    /// </summary>
    public int[] Pivots
    {
      get { return ipvt_; }
    }

    /// <summary>
    /// Gets the number of rows in the factored <see cref="DoubleMatrix"/>.
    /// </summary>
    public int Rows
    {
      get { return LU_.Rows; }
    }

    /// <summary>
    /// Gets the number of columns in the factored <see cref="DoubleMatrix"/>.
    /// </summary>
    public int Cols
    {
      get { return LU_.Cols; }
    }

    /// <summary>
    /// Gets the lower triangular matrix L.
    /// </summary> 
    public DoubleMatrix LowerFactor
    {
      get
      {
        // L, U and P are built lazily and cached. Factor clears them, so they always reflect the
        // latest factorization.
        if( L_ == null )
        {
          // L is square with as many rows as the factored matrix. For an m x n input with m > n,
          // the columns beyond n stay zero apart from the unit diagonal.
          L_ = new DoubleMatrix( LU_.Rows, LU_.Rows );
          
          // Set the unit diagonal
          L_.Diagonal().Set( Slice.All, 1.0 );

          // Copy over the lower trapezoid part
          for( int i = 1; i < LU_.Rows; i++ )
          {
            // Only the strict lower diagonals are copied from LU_. The unit diagonal of L is
            // implicit in the packed storage and is set separately above.
            L_.Diagonal( -i )[Slice.All] = LU_.Diagonal( -i );
          }
        }
        return L_;
      }
    }

    /// <summary>
    /// Gets the upper triangular matrix U.
    /// </summary>
    public DoubleMatrix UpperFactor
    {
      get
      {
        // m x n
        if( U_ == null )
        {
          // U has the same shape as the input. Copying diagonals 0 through Cols-1 fills the upper
          // trapezoid and leaves everything below the main diagonal zero.
          U_ = new DoubleMatrix( LU_.Rows, LU_.Cols );
          
          // Copy over the upper triangular part
          for( int i = 0; i < LU_.Cols; i++ )
          {
            // Each copy brings over the upper diagonal of the packed LU_ at the same offset; the
            // lengths match because both matrices are Rows x Cols.
            U_.Diagonal( i )[Slice.All] = LU_.Diagonal( i );
          }       
        }
        return U_;
      }
    }

    /// <summary>
    /// Gets the row permutation matrix P.
    /// </summary>
    public DoubleMatrix PermutationMatrix
    {
      get
      {
        if( P_ == null )
        {
          P_ = new DoubleMatrix( LU_.Rows, LU_.Rows );

          // Initialize to an identity permuation
          P_.Diagonal().Set( Slice.All, 1.0 );

          // Row permute the identity matrix
          DoubleVector temp = new DoubleVector( P_.Cols );
          // The factors satisfy L U = S(k)...S(0) A for the row swaps S(i) of row i with row
          // ipvt_[i], so P = S(0)...S(k): the swaps are applied to the identity last one first.
          for( int i = ipvt_.Length-2; i >= 0; i-- )
          {
            temp[Slice.All] = P_.Row( i );
            P_.Row( i )[Slice.All] = P_.Row( ipvt_[i] );
            P_.Row( ipvt_[i] )[Slice.All] = temp;
          }
        }
        return P_;
      }
    }

    /// <summary>
    /// A <c>bool</c> that is <c>true</c> if the factored
    /// <see cref="DoubleMatrix"/> is singular.
    /// </summary>
    public bool IsSingular
    {
      get
      {
        // A positive info code from the kernel indicates an exactly zero pivot on U's diagonal.
        // Only that case counts as singular; a tiny nonzero pivot does not.
        if( info_ > 0 ) 
        {
          return true;
        }
        else
        {
          return false;
        }
      }
    }

    /// <summary>
    /// A <c>bool</c> that is <c>true</c> if the factored
    /// <see cref="DoubleMatrix"/> is nonsingular.
    /// </summary> 
    public bool IsGood
    {
      get
      {
        return !IsSingular;
      }
    }
    #endregion


    #region ICloneable Members

    /// <summary>
    /// Creates a deep copy of this <see cref="DoubleLUFact"/>.
    /// </summary>
    /// <returns>A deep copy of this <see cref="DoubleLUFact"/>.</returns>
    public object Clone()
    {
      DoubleLUFact copy = new DoubleLUFact();
      
      // The cached L, U and P are not copied; the clone rebuilds them on demand from LU_ and
      // ipvt_.
      copy.LU_ = (DoubleMatrix)LU_.Clone();

      copy.ipvt_ = new int[ ipvt_.Length ];
      System.Array.Copy( ipvt_, copy.ipvt_, ipvt_.Length );

      copy.oneNorm_ = oneNorm_;
      copy.infNorm_ = infNorm_;
      copy.info_ = info_;

      return copy;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Computes the condition of the original matrix.
    /// </summary>
    /// <param name="norm">
    /// A <see cref="NormType"/> specifying the norm of the matrix to use
    /// to compute the condition number.
    /// </param>
    /// <param name="estimate">
    /// If this parameter is <c>true</c>, then the condition number is
    /// estimated. Otherwise, computes the exact conditon number of the
    /// original matrix.
    /// </param>
    /// <exception cref="NMathException">
    /// The factored <see cref="DoubleMatrix"/> is not square.
    /// </exception>
    /// <returns>
    /// A <c>double</c> containing the condition number of the factored
    /// matrix in the specified norm.
    /// </returns>
    /// <remarks>
    /// <para>
    /// Condition estimation is based on LAPACK's dgecon. The condition of a 
    /// matrix is defined as:
    /// </para>
    /// <code>
    /// condition = || A ||<sub>1</sub> * || A<sup>-1</sup> ||<sub>1</sub>
    /// </code>
    /// <para>
    /// or 
    /// </para>
    /// <code>
    /// condition = || A ||<sub><font size="-1">&infin;</font></sub> * || A<sup>-1</sup> ||<sub><font size="-1">&infin;</font></sub>
    /// </code>
    /// </remarks>
    public double ConditionNumber( NormType norm, bool estimate )
    {
      // Both the exact and the estimated paths need a square factorization, so the shape is
      // checked before the norm type is examined.
      if( LU_.Rows != LU_.Cols )
        throw new MatrixNotSquareException( "Condition number only defined for square matrices.",
          LU_.Rows, LU_.Cols );

      int n = LU_.Rows;
      double cond = 0;

      if( norm == NormType.OneNorm )
      {
        if( !estimate )
        {
          // A singular matrix has no inverse, so this check must run before Inverse(), which would
          // otherwise throw.
          if( IsSingular )
          {
            cond = 0;
          }
          else
          {
            // The value stored is the reciprocal of the norm of A times the norm of its inverse,
            // so it falls between 0 and 1. A value of 0 corresponds to the singular case above.
            cond = 1/( oneNorm_ * Inverse().OneNorm() );
          }
        }
        else
        {
          // The estimate uses the 1-norm of the original matrix that was saved at factor time, so
          // the matrix does not need to be refactored.
          cond = NMathKernel.Kernel.LUCond( '1', n, oneNorm_, LU_.DataBlock, n );
        }
      }
      else if( norm == NormType.InfinityNorm )
      {
        if( !estimate )
        {
          if( IsSingular )
          {
            cond = 0;
          }
          else
          {
            cond = 1/( infNorm_ * Inverse().InfinityNorm() );
          }
        }
        else
        {
          cond = NMathKernel.Kernel.LUCond( 'I', n, infNorm_, LU_.DataBlock, n );
        }
      }
      else
      {
        // Only the 1-norm and the infinity norm are handled; any other NormType is rejected.
        throw new NMathException( "Invalid value for norm type parameter, NMath.NormType.TwoNorm," 
          + "not supported for this method." );
      }
      return cond;
    }

    /// <summary>
    /// Computes the determinant of the factored matrix.
    /// </summary>
    /// <exception cref="NMathException">
    /// The factored <see cref="DoubleMatrix"/> is not square.
    /// </exception>
    /// <returns>
    /// A <c>double</c> containing the determinate of the factored matrix.
    /// </returns>
    /// <remarks>
    /// <para>
    /// The determinant is computed by taking the product of the diagonal
    /// elements of the upper triangular matrix <c>U</c> in the left <c>LU</c>
    /// factorization of the original matrix.
    /// </para>
    /// <para>
    /// If the matrix is singular, 0 is returned.
    /// </para>
    /// </remarks>
    public double Determinant()
    {
      if( LU_.Cols != LU_.Rows )
        throw new MatrixNotSquareException( "Determinant only defined for square matrices.",
          LU_.Rows, LU_.Cols );

      // A zero pivot makes the product of U's diagonal zero, so 0 is returned directly without
      // computing the sign.
      if( IsSingular ) 
        return 0;

      int sign = 1;
      // Each position whose pivot differs from its own index is one row swap, and each swap flips
      // the sign. For example, pivots {1, 1, 2} contain one swap, giving a sign of -1.
      for( int i = 0; i < ipvt_.Length; i++ )
      {
        // Now that we are counting from 0, instead of 1,
        // the pivot loop needs to be modified to compensate    
        if( i != ipvt_[i] )         
        {
          sign = -sign;
        }
      }
      // Since L has a unit diagonal, the determinant is the permutation sign times the product of
      // U's diagonal.
      return sign * NMathFunctions.Product( LU_.Diagonal() );
    }

    /// <summary>
    /// Factors the specified <see cref="DoubleMatrix"/>.
    /// </summary>
    /// <param name="A">The <see cref="DoubleMatrix"/> to factor.</param>
    public void Factor( DoubleMatrix A )
    {
      // The input is cloned because the kernel overwrites its argument in place with the packed L
      // and U factors. The caller's matrix is left unchanged.
      LU_ = (DoubleMatrix)A.Clone();
      // One pivot per row of A, as P is Rows x Rows; the kernel leaves those past the last
      // column as the identity.
      ipvt_ = new int[ A.Rows ];
      info_ = NMathKernel.Kernel.LUFactorization( LU_.Rows, LU_.Cols, LU_.DataBlock, ipvt_ );
      // A negative info value is a parameter error and causes a throw. A positive value means
      // singular and is kept so that IsSingular can report it.
      if( info_ < 0 )
        throw new NMathException( String.Format( "Parameter {0} is out of bounds.", -info_ ) );

      // The norms are taken from the unfactored input A. LU_ has already been overwritten by this
      // point, so its norms would be different.
      oneNorm_ = A.OneNorm();
      infNorm_ = A.InfinityNorm();

      // Invalidate cache
      P_ = null;
      L_ = null;
      U_ = null;
    }

    /// <summary>
    /// Computes the inverse of the factored <see cref="DoubleMatrix"/>.
    /// </summary>
    /// <exception cref="MatrixNotSquareException">
    /// The factored <see cref="DoubleMatrix"/> is not square.
    /// </exception>
    /// <exception cref="SingularMatrixException">
    /// The factored <see cref="DoubleMatrix"/> is singular.
    /// </exception>
    /// <returns>
    /// A <see cref="DoubleMatrix"/> containing the inverse of the factored
    /// <see cref="DoubleMatrix"/>.
    /// </returns>
    public DoubleMatrix Inverse()
    {
      int m = LU_.Rows;
      if( LU_.Cols != m )
        throw new MatrixNotSquareException( "Only square matrices are invertible.", m, LU_.Cols );

      if( IsSingular ) 
        throw new SingularMatrixException( "Matrix is singular." );

      // The kernel builds the inverse in place from the packed factors, so it works on a copy to
      // keep LU_ intact for later solves.
      DoubleMatrix inverseMatrix = (DoubleMatrix)LU_.Clone();
      int errorCode = NMathKernel.Kernel.LUInverse( m, inverseMatrix.DataBlock,
        inverseMatrix.Rows, ipvt_ );
      if( errorCode < 0 )
        throw new NMathException( String.Format( "Parameter {0} is out of bounds.", -errorCode ) );

      return inverseMatrix;
    }

    /// <summary>
    /// Solves for <c>x</c> in <c>Ax = b</c> using a factored <see cref="DoubleMatrix"/>.
    /// </summary>
    /// <param name="b">The <see cref="DoubleVector"/> <c>b</c>.</param>
    /// <returns>
    /// A <see cref="DoubleVector"/> containing the solution <c>x</c>.
    /// </returns>
    /// <exception cref="MatrixNotSquareException">
    /// The factored <see cref="DoubleMatrix"/> is not square.
    /// </exception>
    /// <exception cref="SingularMatrixException">
    /// The factored <see cref="DoubleMatrix"/> is singular.
    /// </exception>
    /// <exception cref="MismatchedSizeException">
    /// The length of <c>b</c> does not equal the rows in the factored
    /// <see cref="DoubleMatrix"/>.
    /// </exception>
    /// <remarks>
    /// The right hand vector <c>b</c> is not modified.
    /// </remarks>
    public DoubleVector Solve( DoubleVector b )
    {
      // The vector is wrapped as a one-column matrix so that a single matrix solve handles both
      // overloads.
      DoubleMatrix m = new DoubleMatrix( b );
      return Solve( m ).Col(0);
    }

    /// <summary>
    /// Solves for <c>X</c> in the <c>AX = B</c> problem using a factored
    /// <see cref="DoubleMatrix"/>.
    /// </summary>
    /// <param name="B">The <see cref="DoubleMatrix"/> <c>B</c>.</param>
    /// <returns>
    /// A <see cref="DoubleMatrix"/> containing the solution <c>X</c>.
    /// </returns>
    /// <exception cref="MatrixNotSquareException">
    /// The factored <see cref="DoubleMatrix"/> is not square.
    /// </exception>
    /// <exception cref="SingularMatrixException">
    /// The factored <see cref="DoubleMatrix"/> is singular.
    /// </exception>
    /// <exception cref="MismatchedSizeException">
    /// The rows of <c>B</c> does not equal the rows in the factored
    /// <see cref="DoubleMatrix"/>.
    /// </exception> 
    /// <remarks>
    /// The right hand matrix <c>B</c> is not modified.
    /// </remarks>
    public DoubleMatrix Solve( DoubleMatrix B )
    {
      int m = LU_.Rows;
      if( LU_.Cols != m )
        throw new MatrixNotSquareException( "Only square matrices are invertible.", m, LU_.Cols );

      if( IsSingular ) 
        throw new SingularMatrixException( "Matrix is singular." );

      if( m != B.Rows )
        throw new MismatchedSizeException( "Only square matrices are invertible.", m, B.Rows );

      // B is cloned because the kernel overwrites its right-hand side with the solution. This is
      // what leaves the caller's B unmodified.
      DoubleMatrix solutions = (DoubleMatrix)B.Clone();

      int errorCode = NMathKernel.Kernel.LUSolve( m, solutions.Cols, LU_.DataBlock, m, ipvt_,
        solutions.DataBlock, solutions.Rows );

      if( errorCode < 0 )
        throw new NMathException( String.Format( "Parameter {0} is out of bounds.", -errorCode ) );
      
      return solutions;
    }

    /// <summary>
    /// Solves for <c>x</c> in <c>Ax = b</c> using a factored <see cref="DoubleMatrix"/>.
    /// </summary>
    /// <param name="b">The <see cref="DoubleVector"/> <c>b</c>.</param>
    /// <exception cref="MatrixNotSquareException">
    /// The factored <see cref="DoubleMatrix"/> is not square.
    /// </exception>
    /// <exception cref="SingularMatrixException">
    /// The factored <see cref="DoubleMatrix"/> is singular.
    /// </exception>
    /// <exception cref="MismatchedSizeException">
    /// The length of <c>b</c> does not equal the rows in the factored
    /// <see cref="DoubleMatrix"/>.
    /// </exception>
    /// <remarks>
    /// The right hand <see cref="DoubleVector"/> <c>b</c> is overwritten by the solution.
    /// </remarks>
    public void SolveInPlace( DoubleVector b )
    {
      // The solution is written through the wrapping matrix, so it reaches b only if the matrix
      // shares b's storage.
      DoubleMatrix m = new DoubleMatrix( b );
      SolveInPlace( m );
    }

    /// <summary>
    /// Solves for <c>X</c> in the <c>AX = B</c> problem using a factored
    /// <see cref="DoubleMatrix"/>.
    /// </summary>
    /// <param name="B">The <see cref="DoubleMatrix"/> <c>B</c>.</param>
    /// <exception cref="MatrixNotSquareException">
    /// The factored <see cref="DoubleMatrix"/> is not square.
    /// </exception>
    /// <exception cref="SingularMatrixException">
    /// The factored <see cref="DoubleMatrix"/> is singular.
    /// </exception>
    /// <exception cref="MismatchedSizeException">
    /// The rows of <c>B</c> does not equal the rows in the factored
    /// <see cref="DoubleMatrix"/>.
    /// </exception> 
    /// <remarks>
    /// The right hand <see cref="DoubleMatrix"/> <c>B</c> is overwritten by the solution.
    /// </remarks>
    public void SolveInPlace( DoubleMatrix B )
    {
      int m = LU_.Rows;
      if( LU_.Cols != m )
        throw new MatrixNotSquareException( "Only square matrices are invertible.", m, LU_.Cols );

      if( IsSingular ) 
        throw new SingularMatrixException( "Matrix is singular." );

      if( m != B.Rows )
        throw new MismatchedSizeException( "Only square matrices are invertible.", m, B.Rows );

      // The kernel receives the raw data block with B.Rows as the leading dimension, so a
      // non-contiguous view would be read and written at the wrong places.
      if( !B.IsCompactStride) 
        throw new InvalidArgumentException( "Matrix must have compact stride in all dimensions." );

      // LU_'s leading dimension is given as m, which relies on LU_ being a compact m x m copy
      // created by Factor.
      int errorCode = NMathKernel.Kernel.LUSolve( m, B.Cols, LU_.DataBlock, m, ipvt_,
        B.DataBlock, B.Rows );
      if( errorCode < 0 )
        throw new NMathException( String.Format( "Parameter {0} is out of bounds.", -errorCode ) );
    }

    #endregion

    #region Private Members

    DoubleMatrix LU_;
    DoubleMatrix U_;
    DoubleMatrix P_;
    DoubleMatrix L_;
    double oneNorm_;
    double infNorm_;
    int info_;
    int[] ipvt_;
    #endregion

    #region Serialization

    private const string luName = "LU";
    private const string ipvtName = "Pivots";
    private const string infoName = "Info";
    private const string oneNormName = "OneNorm";
    private const string infNormName = "InfNorm";
    #endregion
  }
}
