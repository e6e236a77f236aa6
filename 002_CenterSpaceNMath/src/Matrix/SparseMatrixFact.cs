using System;
using System.Runtime.InteropServices;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>An abstract base class for sparse direct
  /// factorizations.</summary>
  /// <typeparam name="T">The type of the matrix.</typeparam>
  [ComVisible(false)]
  public abstract class SparseMatrixFact<T>
  {
    /// <summary>The Pardiso kernel.</summary>
    protected IMklPardisoSolverKernel solverKernel_;

    /// <summary>The original coefficient matrix.</summary>
    protected SparseMatrixData<CompressedSparseRow<T>, T> matrixData_;

    /// <summary>The factorization error flag.  Must test after construction or
    /// Factor().</summary>
    protected Error errorStatus_;

    /// <summary>This abstract method does the actual factorzation.</summary>
    protected abstract void Factor();
    

    /// <summary>
    /// Constructs a factorization of the given square sparse matrix.
    /// </summary>
    /// <param name="S">The sparse matrix data to factor.</param>
    public SparseMatrixFact(
      CenterSpace.NMath.Matrix.SparseMatrixData
      < CenterSpace.NMath.Matrix.CompressedSparseRow< T >, T >
      S )
    {
      // Factor(S) ends in the abstract Factor(), so the derived override runs before the derived
      // constructor body. It can rely only on what this base has set.
      if( S.Rows != S.Cols )
        throw new MismatchedSizeException( L._( "Matrix is not square." ),
          S.Rows, S.Cols );
      Factor( S );
    }

    /// <summary>Status of factorization.<see cref="Error"/></summary>
    public Error ErrorStatus => errorStatus_;

    /// <summary>
    /// Factors the given square sparse matrix.
    /// </summary>
    /// <param name="S">The sparse matrix data to factor.</param>
    public void Factor( SparseMatrixData
      < CompressedSparseRow< T >, T > S )
    {
      if( S.Rows != S.Cols )
        throw new MismatchedSizeException( L._( "Matrix is not square." ),
          S.Rows, S.Cols );
      // This must be assigned before Factor(), because the override works from matrixData_.
      matrixData_ = S;
      // Failure is not thrown here. Derived classes report it through SetError, so callers must
      // check ErrorStatus afterwards.
      Factor();
    }

    /// <summary>
    /// Sets the error status in the class member from the error flag
    /// passed in from Mkl.
    /// </summary>
    /// <param name="mklError">
    /// The MKL error code, mapped to <see cref="Error"/>.</param>
    protected void SetError( int mklError )
    {
      // Codes 0 through -11 map one-to-one. Any other value, positive ones included, becomes
      // Unclassified, as -5 does.
      switch( mklError )
      {
        case ( 0 ):
          errorStatus_ = Error.NoError;
          break;
        case ( -1 ):
          errorStatus_ = Error.InputInconsistent;
          break;
        case ( -2 ):
          errorStatus_ = Error.NotEnoughMemory;
          break;
        case ( -3 ):
          errorStatus_ = Error.ReorderingProblem;
          break;
        case ( -4 ):
          errorStatus_ = Error.ZeroPivot;
          break;
        case ( -5 ):
          errorStatus_ = Error.Unclassified;
          break;
        case ( -6 ):
          errorStatus_ = Error.PreorderingFailed;
          break;
        case ( -7 ):
          errorStatus_ = Error.DiagonalMatrixProblem;
          break;
        case ( -8 ):
          errorStatus_ = Error.OverFlowProblem32bit;
          break;
        case ( -9 ):
          errorStatus_ = Error.NotEnoughMemoryForOOC;
          break;
        case ( -10 ):
          errorStatus_ = Error.ProblemsOpeningOOCFiles;
          break;
        case ( -11 ):
          errorStatus_ = Error.ReadWriteProblemsOOCFiles;
          break;
        default:
          errorStatus_ = Error.Unclassified;
          break;
      }
    }
    /// <summary>
    /// Some functions in the Pardiso library want a matrix type to help
    /// them navigate the calls.  These are the numerical factorizations
    /// implemented in this library.
    /// </summary>
    protected enum MatrixType
    {
      /// <summary>Real and unsymmetric matrix</summary>
      RealUnsymmetric = 11,
      /// <summary>Real symmetric (probably not positive definite)</summary>
      RealSymmetric = -2,
      /// <summary>Complex and Unsymmetric</summary>
      ComplexUnsymmetric = 13,
      /// <summary>Conjugate symmetric, donesn't have to be positive-definite</summary>
      ComplexHermitian = -4,
      /// <summary>Complex and symmetric positive definite</summary>
      ComplexHermitianPd = 4,
      /// <summary>Real and symmetric positive definite</summary>
      RealSymmetricPd = 2
    }

    /// <summary>Error codes from factorization.</summary>
    [ComVisible(false)]
    public enum Error
    {
      /// <summary>No errors</summary>
      NoError = 0,
      /// <summary>The input arrays were inconsistent.</summary>
      InputInconsistent,
      /// <summary>There was not enough virtual memory to store the factorization</summary>
      NotEnoughMemory,
      /// <summary>A problem reordering the matrix</summary>
      ReorderingProblem,
      /// <summary>A zero pivot during factorization</summary>
      ZeroPivot,
      /// <summary>Unclassified error, MKL documentation lists this error as "other".</summary>
      Unclassified,
      /// <summary>There was an issue with the matrix perordering</summary>
      PreorderingFailed,
      /// <summary>Some issue regarding the diagonal of the matrix</summary>
      DiagonalMatrixProblem,
      /// <summary>An overflow on one of the 32-bit integer values used by MKL.</summary>
      OverFlowProblem32bit,
      /// <summary>Not enough memory for out-of-core mode.</summary>
      NotEnoughMemoryForOOC,
      /// <summary>Problems opening out-of-core files.</summary>
      ProblemsOpeningOOCFiles,
      /// <summary>Read/write problems with out-of-core files.</summary>
      ReadWriteProblemsOOCFiles
    }
  }
}
