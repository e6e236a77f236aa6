using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix {
  /// <summary>
  /// Provides methods for accessing the solution and status of the result
  /// of the Arnoldi solver.
  /// </summary>
  ///
  /// <remarks>
  /// This class provides the solution and status from the results of an
  /// Arnoldi eigenvalue solver.
  /// It provides detailed information about any failure of the solver.
  /// </remarks>
  public class ArnoldiEigenvalueSolution {
    #region Constructors

    /// <summary>
    /// Constructs a default instance.
    /// </summary>
    public ArnoldiEigenvalueSolution() {
      // Info starts at -1. This marks a solution that has not yet been filled in by a solve, which
      // is different from a successful result of 0.
      Info = -1;
      // All the result containers start empty rather than null, so callers can read their lengths
      // without checking for null.
      Eigenvectors = new DoubleMatrix();
      Eigenvalues = new DoubleVector();
      Residuals = new DoubleVector();
      EigenvectorsComputed = false;
      // Starts as an empty string so that ToString and message checks never run into null.
      Message = "";
    }
    #endregion // Constructors

    #region Properties

    /// <summary>
    /// Gets/Sets the error information number.
    /// </summary>
    /// <value>Info number from the ARPACK call.</value>
    public int Info {
      get { return _Info; }
      set { _Info = value; }
    }

    /// <summary>
    /// Solve status. Only code inside this library can set it.
    /// </summary>
    public ArnoldiSolveStatus Status {
      get { return _Status; }
      internal set { _Status = value; }
    }


    /// <summary>
    /// Gets/Sets the eigenvalues.
    /// </summary>
    /// <value>
    /// An <code>IDoubleVector</code> containing the computed eigenvalues.
    /// </value>
    /// <remarks>
    /// The computed eigenvalues can be unordered. Use
    /// <c>EigenvalueFunctions.Sort()</c> to sort them.
    /// </remarks>
    public DoubleVector Eigenvalues {
      get { return _Ritz; }
      set { _Ritz = value; }
    }


    /// <summary>
    /// Indicates whether eigenvectors were computed.
    /// </summary>
    /// <value>
    /// <c>Apply.True</c> if eigenvectors were computed.
    /// </value>
    public bool EigenvectorsComputed {
      get { return _RVec; }
      set { _RVec = value; }
    }


    /// <summary>
    /// Gets the eigenvectors.
    /// </summary>
    /// <value>
    /// An <code>DoubleMatrix</code> containing the computed eigenvectors.
    /// </value>
    /// <remarks>
    /// There is one eigenvector per row of this matrix. The computed
    /// eigenvectors can be unordered. If so, they will need to be sorted
    /// to correspond to the ordering of the eigenvalues. Use
    /// <c>EigenvalueFunctions.Sort()</c> to sort the values and
    /// <c>EigenvalueFunctions.Permute()</c> to permute the eigenvectors.
    /// </remarks>
    /// <seealso cref="EigenvalueFunctions"/>
    public DoubleMatrix Eigenvectors {
      get { return _Z; }
      set { _Z = value; }
    }


    /// <summary>
    /// Gets/Sets the number of Arnoldi update iterations.
    /// </summary>
    /// <value>
    /// Total number of Arnoldi update iterations.
    /// </value>
    public int ArnoldiUpdateIterations {
      get { return _Iter; }
      set { _Iter = value; }
    }


    /// <summary>
    /// Gets the number of converged Ritz values.
    /// </summary>
    /// <value>
    /// Total number of 'converged' Ritz values.
    /// </value>
    public int NumCovergedRitzValues {
      get { return _Nconv; }
      set { _Nconv = value; }
    }


    /// <summary>
    /// Gets/Sets the latest Arnoldi vector.
    /// </summary>
    /// <value>
    /// Latest Arnoldi vector.
    /// </value>
    public DoubleVector Residuals {
      get { return _Residuals; }
      set { _Residuals = value; }
    }

    /// <summary>
    /// GetsSets error message, when <c>Info</c> is nonzero.
    /// </summary>
    public string Message {
      get { return _Message; }
      set { _Message = value; }
    }
    #endregion // Properties

    #region Overrides

    ///
    /// <summary>
    /// Return a string representation of this solution,
    /// suitable for debugging.
    /// </summary>
    ///
    /// <returns>The string representation of this solution.</returns>
    ///
    public override string ToString() {
      // The text shows only the status. Info, Message and the counts are left out.
      return Status.ToString();
    }
    #endregion // Overrides

    #region Fields
    private int _Info;
    private ArnoldiSolveStatus _Status;
    private DoubleVector _Ritz;
    private bool _RVec;
    private DoubleMatrix _Z;
    private int _Iter;
    private int _Nconv;
    private DoubleVector _Residuals;
    private string _Message;

    #endregion
  } // end of class ArnoldiEigenvalueSolution
} // end of namespace CenterSpace.NMath.Matrix
