using System;
using System.Security.Permissions;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
  // *************************************************************************

  /// <summary>
  /// Represents an LDL' factorization of a real symmetric or complex Hermitian matrix.
  /// </summary>
  /// 
  /// <remarks>
  /// <para>
  /// For a matrix <paramref name="A"/>, where 
  /// LDU = A(P, P), <paramref name="A"/> is symmetric if 
  /// and only if <paramref name="L"/> is the transpose of <paramref name="U"/>, 
  /// and <paramref name="A"/> is Hermitian if and only if 
  /// <paramref name="L"/> is the conjugate transpose of <paramref name="U"/>, 
  /// P is a permutation matrix, <paramref name="L"/> is lower triangular, 
  /// and <paramref name="D"/> is a diagonal matrix with 1-by-1 or 2-by-2 diagnonal
  /// blocks.
  /// </para>
  /// <para>
  /// <c>DoubleHermitianFact</c> provides a way to solve systems of equations
  /// and invert matrices that are real symmetric or complex Hermitian, that is, where
  /// A = U'DU or A = U*DU, where <c>U</c> is the conjugate transpose of <c>L</c>.
  /// </para>
  /// <para>
  /// To solve a system of equations given a right-hand side, B,
  /// we first decompose U such that LDU = A(P, P), and then</para>
  /// <list type="number">
  ///   <item>
  ///     <description>
  ///     Use LAPACK to compute X such that UX = B(P, :)<sup>*</sup>.
  ///     </description>
  ///   </item>
  ///   <item>
  ///     <description>
  ///     Use LAPACK to compute Y such that DY = X.
  ///     </description>
  ///   </item>
  ///   <item>
  ///     <description>
  ///     Use LAPACK to compute L'X = Y
  ///     </description>
  ///   </item>
  ///   <item>
  ///     <description>
  ///     Then F<sup>-1</sup>B = X(P<sup>-1</sup>, :), where
  ///     F<sup>-1</sup> is the inverse of matrix F that solves AX = B.
  ///     </description>
  ///   </item>
  /// </list>
  /// </remarks>
  /// <seealso cref="DoubleHermitianFactServer"/>
  [Serializable()]
  public class DoubleHermitianFact : ICloneable
  {
    #region Constructors

    /// <summary>
    /// Computes an LDL' factorization of a square matrix.
    /// </summary>
    /// <param name="A">A square matrix.</param>
    /// <remarks>
    /// <para>
    /// Using constructor <c>DHermitianFact( DHermitianMatrix A )</c> is equivalent to 
    /// <code>fact = new DHermitianFact(); fact.Factor(A);</code>
    /// It is advised that instances of <c>DHermitianFact</c> be constructed using a 
    /// <see cref="DoubleHermitianFactServer"/>.
    /// </para>
    /// <para>
    /// By default, the <see cref="DoubleHermitianFactServer"/> class uses exceptions to signal
    /// errors encountered while computing and solving an LDL' factorization. When
    /// the default error behavior is in effect, computing a factorization will
    /// throw an appropriate exception, such as when you attempt to factor a
    /// singluar matrix.
    /// </para>
    /// <para>
    /// You can use <see cref="DoubleHermitianFactServer"/> class to make a factorization
    /// and use an <see cref="DoubleHermitianFactErrServer"/> class to set
    /// the error posting behavior and to provide an error handler that 
    /// will be used to recover from certain kinds of factorization errors,
    /// such as when a matrix is singular.
    /// </para>
    /// </remarks>
    public DoubleHermitianFact( DoubleHermitianMatrix A )
    {
      // just do the decomposition, don't find condition                                                
      Factor( A );
    }

    public DoubleHermitianFact( DoubleHermitianMatrix A, bool estimateConditionNumber )
    {
      Factor( A, estimateConditionNumber );
    }

    

    #endregion Constructors

    #region Public Methods

    /// <summary>
    /// Computes an LDL' factorization of a square matrix.
    /// </summary>
    /// <param name="A">A square matrix.</param>
    /// <remarks>
    /// Calling <c>fact.Factor(A)</c> is equivalent to 
    /// <c>fact = new DHermitianFact(A)</c>.
    /// It is advised that instances of <c>DHermitianFact</c> be constructed using a 
    /// <see cref="DoubleHermitianFactServer"/>. See the constructor documentation for details.
    /// </remarks>
    public void Factor( DoubleHermitianMatrix A )
    {
      // just do the decomposition, don't find condition                                                
      Factor( A, false );
    }

    /// <summary>
    /// Solves the set of equations X * A = B for X, where the 
    /// square matrix A is represented by its LDL' factorization.
    /// </summary>
    /// <param name="B">Matrix of the right</param>
    /// <returns>Matrix X such that X * A = B.</returns>
    /// <exception cref="SingularMatrixException">if the matrix being factored is singular.</exception>
    /// <exception cref="NMathException">if solving failed due to a compuatational error; catch
    /// the exception to determine the error; see your LAPACK documentataion for a description
    /// of LAPACK error reporting.</exception>
    public DoubleComplexMatrix Solve(DoubleComplexMatrix B)
    {
        // A singular factorization leaves factorization_ null, so this check must come before any
        // access to it.
        if (!IsGood)
            throw new SingularMatrixException(Properties.Resources.ExcSingularMatrix);

        if (factorization_.Rows != B.Rows)
            throw new MismatchedSizeException(Properties.Resources.ExcMatrixSizeMismatch,
              factorization_.Rows, B.Rows);

        // The kernel overwrites the right-hand side with the solution, so it works on a clone and
        // B is left unchanged.
        DoubleComplexMatrix X = (DoubleComplexMatrix)B.Clone();

        int retVal = NMathKernel.MatrixKernel.SolveSymFromFact(factorization_.Order,
                 B.Cols, factorization_.DataVector.DataBlock, ipiv_,
                 X.DataBlock, X.Rows);

        if (retVal < 0)
            throw new NMathException(
              String.Format(Properties.Resources.ExcSliceFunctionCallFailed, -info_));

        return X;
    }

    public DoubleComplexVector Solve(DoubleComplexVector b)
    {
        // b becomes a one-column matrix, and the solution is read back from column 0.
        DoubleComplexMatrix B = new DoubleComplexMatrix(b);
        return Solve(B).Col(0);
    }

    /// <summary>
    /// Computes the inverse of a matrix.
    /// </summary>
    /// <returns>the inverse of the matrix being factored</returns>
    /// <exception cref="SingularMatrixException">if the matrix being factored is singular.</exception>
    /// <remarks>
    /// The inverse of a matrix A is a matrix F such that F * A = A * F = I.
    /// </remarks>
    public  DoubleHermitianMatrix Inverse()
    {
        if (!IsGood)
            throw new SingularMatrixException(Properties.Resources.ExcSingularMatrix);

        // The inverse is computed in place, so the stored factors are cloned first and remain
        // usable for later calls.
        DoubleHermitianMatrix X = (DoubleHermitianMatrix)(factorization_.Clone());

        int info = NMathKernel.MatrixKernel.InverseFromSymFact(X.Order, X.DataVector.DataBlock,
          ipiv_);

        if (info > 0)
            throw new CenterSpace.NMath.Core.SingularMatrixException(Properties.Resources.ExcSingularMatrix);
        else if (info < 0)
            throw new NMathException(String.Format(
              Properties.Resources.ExcSliceFunctionCallFailed, -info_));

        return X;
    }

    /// <summary>
    /// Computes the determinate of a square matrix.
    /// </summary>
    /// <returns>The determinant of matrix.</returns>
    public DoubleComplex Determinant()
    {
        if (!IsGood)
            return 0.0;

        DoubleComplex det = 1.0;
        for (int i = 0; i < factorization_.Order; i++)
        {
            // A positive pivot marks a 1-by-1 block, which contributes its diagonal entry.
            if (ipiv_[i] > 0)
            {
                det *= factorization_[i, i];
            }
            else
            {
                // A negative pivot starts a 2-by-2 block on rows i and i+1, which contributes its
                // determinant. This is computed from the off-diagonal entry times its conjugate.
                // The loop then steps past row i+1, since adjacent blocks may share a pivot value.
                det *= factorization_[i, i] * factorization_[i + 1, i + 1] - factorization_[i, i + 1] * factorization_[i + 1, i];
                i++;
            }
        }

        return det;
    }

    /// <summary>
    /// Computes the condition number of a square matrix.
    /// </summary>
    /// <returns>The condition number of the factored matrix.</returns>
    /// <remarks>
    /// If a factorization has been performed and <c>IsGood == false</c>, then <c>0.0</c> is returned.
    /// </remarks>
    /// <exception cref="NotImplementedException">condition number not computed</exception>
    public double ConditionNumber()
    {
        if (!IsGood)
            return 0.0;

        // A negative oneNorm_ means the norm was not taken when factoring, and the condition
        // estimate needs it.
        if (oneNorm_ < 0.0)
            throw new NotImplementedException(Properties.Resources.ExcMatrixNotGoodCond);

        double condNumber = NMathKernel.MatrixKernel.CondNumberFromSymFact(factorization_.Order,
          factorization_.DataVector.DataBlock, ipiv_, oneNorm_);

        if (condNumber < 0.0)
            throw new NMathException(
              String.Format(Properties.Resources.ExcSliceFunctionCallFailed, -condNumber));

        return condNumber;
    }

    /// <summary>
    /// Creates a deep copy of an LDL' factorization.
    /// </summary>
    /// <returns>A deep copy of the LDL' factorization.</returns>
    public object Clone()
    {
      // clone must be used here, because clean constructor doesn't make a copy of LU
      DoubleHermitianFact copy = new DoubleHermitianFact();
      copy.factorization_ = factorization_ == null ? null : (DoubleHermitianMatrix)factorization_.Clone();
      copy.oneNorm_ = oneNorm_;
      copy.info_ = info_;
      // The pivots are copied into a new array so the clone never shares them with the original.
      copy.ipiv_ = new int[ipiv_.Length];
      Array.Copy( ipiv_, copy.ipiv_, ipiv_.Length );
      return copy;
    }

    #endregion Public Methods

    /// <summary>
    /// Computes an LDL' factorization of a square matrix.
    /// </summary>
    /// <param name="A">A square matrix.</param>
    /// <param name="estimateConditionNumber">Flag indicating whether to estimate condition number.</param>
    /// <remarks>
    /// Calling <c>fact.Factor(A)</c> is equivalent to 
    /// <c>fact = new DHermitianFact(A)</c>.
    /// It is advised that instances of <c>DHermitianFact</c> be constructed using a 
    /// <see cref="DoubleHermitianFactServer"/>. See the constructor documentation for details.
    /// </remarks>
    public void Factor( DoubleHermitianMatrix A, bool estimateConditionNumber )
    {
      if ( estimateConditionNumber )
      {
        // The one-norm must be taken from A before factoring, because the factored copy no longer
        // holds A's entries.
        oneNorm_ = MatrixFunctions.OneNorm( A );
      }
      else
      {
        // -1 marks that no norm was taken, and ConditionNumber checks for this value.
        oneNorm_ = -1.0;
      }

      // The factorization runs in place on a clone, so the caller's matrix is never overwritten.
      factorization_ = (DoubleHermitianMatrix)A.Clone();
      ipiv_ = new int[factorization_.Order];

      info_ = NMathKernel.MatrixKernel.SymFact(factorization_.Order, factorization_.DataVector.DataBlock,
        ipiv_);

      // A positive info_ means a zero pivot was found. factorization_ is dropped, so IsGood turns
      // false. Rows and Cols would then dereference null.
      if (info_ < 0)
          throw new NMathException(string.Format(Properties.Resources.ExcSliceFunctionCallFailed, -info_));
      else if (info_ > 0)
          factorization_ = null;
    }

    #region Private Data

    private DoubleHermitianMatrix factorization_;
    private double oneNorm_;
    private int[] ipiv_;
    private int info_;

    #endregion Private Data

    #region Serialization

    // The members to serialize for this class
    private const string InfoName = "Info";
    private const string OneNormName = "OneNorm";
    private const string FactorizationName = "Factorization";
    private const string PivotsName = "Pivots";

    #endregion Serialization

    #region Internal Methods
    internal DoubleHermitianFact()
    {
        // empty constructor for DoubleSymFactServer        
    }

    #endregion Internal Methods

    #region Public Properties

    /// <overloads>
    /// <summary>
    /// Solves a system of linear equations.
    /// </summary>
    /// 
    /// <remarks>
    /// <para>
    /// Solve systems of equations of the form A*x = b, where x and
    /// b are matrices or vectors.
    /// </para>
    /// 
    /// <example>
    /// How to solve system A * x = b, where A is a matrix and b and x are vectors.
    /// <code language="C#">
    /// double[,] data = new double[,]{{11, 3}, {18, 3}};
    /// DoubleMatrix A = new DoubleMatrix(data);
    /// DoubleVector b = new DoubleVector(11.0, 18.0);
    /// DoubleLUFactServer server = new DoubleLUFactServer();
    /// DoubleLUFact fact = server.Factor(A);
    /// DoubleVector x = fact.solve(b);
    /// WriteLine("x = " + x);
    /// </code>
    /// <para>The output from this example is</para>
    /// <code>
    ///   x = (0.5, 3)
    /// </code>
    /// </example>
    /// </remarks>
    /// </overloads>

    /// <summary>
    /// Returns the number of rows in the factorized matrix.
    /// </summary>
    public int Rows
    {
      get
      {
        return ipiv_.Length;
      }
    }

    /// <summary>
    /// Returns the number of columns in the factorized matrix.
    /// </summary>
    public int Cols
    {
      get
      {
        return ipiv_.Length;
      }
    }

    /// <summary>
    /// Returns <see langword="true"/> if a computationally singular value is encountered. 
    /// </summary>
    /// <remarks>
    /// <para>
    /// IsSingular returns <see langword="true"/> if a computationally singular value is
    /// encountered during factorization.</para>
    /// <para>Check the value of <see cref="IsGood"/> for decompositions that 
    /// don't throw an exception to signal a singular matrix.</para>
    /// </remarks>
    public bool IsSingular
    {
      get
      {
        // Only a positive info_ marks the matrix as singular. Negative values never reach this
        // point, because Factor throws on them.
        if ( info_ > 0 )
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
    /// Returns <see langword="true"/> if <c>this</c> matrix A is not singular.
    /// </summary>
    /// <value>Returns <see langword="true"/> if <c>this</c> matrix A is not singular.</value>
    /// <remarks>
    /// <c>IsGood</c> returns <see langword="true"/> if <c>this</c> matrix A is not singular
    /// and the LDL' factorization succeeded.  If <c>false</c> then A is singular.
    /// In this case, the <c>DHermitianFact</c> instance should not be used for 
    /// inversion or to solve systems of equation. This is true when 
    /// <see cref="IsSingular"/> returns <see langword="true"/>.
    /// </remarks>
    public bool IsGood
    {
      get
      {
        return ( !( IsSingular ) );
      }
    }

    #endregion Public Properties
  }
}
