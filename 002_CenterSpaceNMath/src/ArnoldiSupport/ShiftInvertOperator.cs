using System;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;

namespace ArnoldiSupport {

  /// <summary>
  /// Solves the shifted eigensystem Ax = nu*Mx using a user provided
  /// shift and an LU factorization.
  /// </summary>
  internal class ShiftInvertOperator :IArnoldiShiftInvertOperations
  {
    #region Public Constructors

    /// <summary>
    /// Creates the shifted eigenproblem (A - sigma*M)x = ny*Mx.
    /// </summary>
    ///
    /// <param name="A">A matrix.</param>
    ///
    /// <param name="M">M matrix.</param>
    ///
    /// <param name="sigma">shift scalar.</param>
    public ShiftInvertOperator(
      DoubleSymmetricMatrix A,
      DoubleSymmetricMatrix M,
      double sigma) {
      _A = A;
      _M = M;
      _sigma = sigma;
      // Factoring in the constructor means the object can solve shifted systems immediately.
      // IsGood must be checked before solving.
      Factor();
    }
    #endregion Constructors

    #region Public Properties

    /// <summary>
    /// <c>true</c> if factorization was good.
    /// </summary>
    public bool IsGood {
      get; private set;
    }


    /// <summary>
    /// Problem size.
    /// </summary>
    public int ProblemSize {
      get { return _A.Cols; }
    }


    /// <summary>
    /// Shift scalar.
    /// </summary>
    public double Sigma {
      get { return _sigma; }
      // Any change to the shift triggers a full refactorization, so setting sigma repeatedly costs
      // one factorization per assignment.
      set { _sigma = value; Factor(); }
    }


    /// <summary>
    /// A matrix.
    /// </summary>
    public DoubleSymmetricMatrix OperatorMatrix {
      // The matrix is assigned before Factor runs, so the new factorization is built from the new
      // A.
      get { return _A; } set { _A = value; Factor(); }
    }


    /// <summary>
    /// M matrix.
    /// </summary>
    public DoubleSymmetricMatrix MassMatrix {
      get { return _M; }
      set { _M = value; Factor(); }
    }
    #endregion Properties

    #region Methods

    /// <summary>
    /// Performs the matrix-vector product y = Mv.
    /// </summary>
    /// <param name="v">Input vector.</param>
    /// <param name="y">Output vector.</param>
    public void MatrixVectorProduct(DoubleVector v, DoubleVector y) {
      MatrixFunctions.Product(_M, v, y); // y = M*v
    }


    /// <summary>
    /// Solves the systems (A - \sigma M)w = v.
    /// </summary>
    ///
    /// <param name="v">Input vector containing the right-hand side.</param>
    ///
    /// <param name="w">
    /// Output vector containing the solution of the shifted systems.
    /// </param>
    public void SolveShiftedSystem(DoubleVector v, DoubleVector w) {
      // Solve returns a new vector, and its contents are copied into the caller's w. This lets w
      // be an offset view into a larger buffer.
      DoubleVector sol = _AMluFactorization.Solve(v);
      // The copy takes v.Length elements. This assumes w has at least as many elements as v.
      Array.Copy(sol.DataBlock.Data, sol.DataBlock.Offset, w.DataBlock.Data, w.DataBlock.Offset, v.Length);
    }
    #endregion Public Methods

    #region Private Methods
    private void Factor() {
      // The shifted matrix is built fresh on each call, and A and M themselves are not modified.
      DoubleSymmetricMatrix AMShifted =
        _A - _sigma*_M;

      _AMluFactorization = new DoubleSymFact(AMShifted);
      // A singular or failed factorization shows up only through IsGood. No exception is thrown
      // here.
      IsGood = _AMluFactorization.IsGood;
    }
    #endregion Private Methods

    #region Private Fields
    private DoubleSymmetricMatrix _A;
    private DoubleSymmetricMatrix _M;
    private double _sigma;
    private DoubleSymFact _AMluFactorization;
    #endregion Private Fields
  } // end of class ShiftInvertOperator
} // end namespace ArnoldiSupport
