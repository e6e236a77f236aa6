using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix {
  /// <summary>
  /// Provides a set of Arnoldi eigenvalue solver options.
  /// </summary>
  ///
  /// <remarks>
  /// <para>
  /// The Arnoldi algorithm can be used to solve the nonsymmetric eigenvalue
  /// problem
  /// <blockquote>
  ///   <c>Ax = x\nu</c>
  /// </blockquote>
  /// or the generalized nonsymmetric eigenvalue problem
  /// <blockquote>
  ///   <c>Ax = Mx\nu</c>
  /// </blockquote>
  /// for a few eigenvalues of A with the user-specified characteristics. The
  /// Arnoldi algorithm is a Krylov method.
  /// </para>
  /// <para>
  /// The options for the Arnoldi eigenvalue solver are compatible with the
  /// Lanczos eigenvalue solver options.
  /// </para>
  /// <para>By default, eigenvectors will be computed and the largest number
  /// of Arnoldi update iterations is 300. The number of computed eigenvalues
  /// is set to the problem size.
  /// </para>
  /// <para>
  /// See the <a href="http://arpack.rice.edu">ARPACK home page</a> for
  /// detailed information on the Arnoldi algorithm.
  /// </para>
  /// </remarks>
  public class ArnoldiEigenvalueOptions:System.ICloneable {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of this class with the default property
    /// values.
    /// </summary>
    public ArnoldiEigenvalueOptions() {
      // Initialize to defaults
      NumEigenvalues = -1;
      Tolerance = -1.0;
      ComputeEigenvectors = true;
      NumLanczosVectors = 0;
      // The default is an empty selection array rather than null. Clone copies it in either case.
      SelectedEigenvectors = new bool[0];
      InitialResiduals = new DoubleVector();

      // By default the largest-magnitude eigenvalues are requested with a shift of 0. This is the
      // same setting that FindEigenvaluesOfLargestMagnitude produces.
      _What = 0.0;
      // The selection code is kept as two ASCII bytes, one character each, so it can be passed on
      // as a raw two-character code.
      _Which = new byte[2];
      _Which[0] = Convert.ToByte('L');
      _Which[1] = Convert.ToByte('M');
      MaxNumArnoldiUpdates = 300;
      _LowerBoundInterestWindow = 0.0;
      _UpperBoundInterestWindow = 0.0;
      _UseWindow = false;
    }
    #endregion // Constructors

    #region Properties

    /// <summary>
    /// Gets or sets the number of eigenvalues to compute.
    /// </summary>
    ///
    /// <remarks>
    /// <para>
    /// This is the <c>nev</c> parameter of the Arnoldi algorithm.
    /// </para>
    /// <para>
    /// This value must be greater then 0 and smaller than the dimension of
    /// the problem. The default value is the problem size.
    /// </para>
    /// </remarks>
    public int NumEigenvalues {
      get { return _Nev; }
      set { _Nev = value; }
    }


    /// <summary>
    /// Gets or sets the tolerance controling convergence of the
    /// Arnoldi algorithm.
    /// </summary>
    ///
    /// <details>
    /// The default behavior is to use double-precision
    /// roudoff for all calculations.
    /// </details>
    ///
    /// <value>Tolerance controling convergence of the EV solver.</value>
    ///
    /// <remarks>
    /// <para>
    /// The Arnoldi algorithm to converge to an eigenvalue when
    /// the error bound
    /// </para>
    /// <blockquote>
    ///   <c>|Ax - x\nu| &lt; tolerance&#183;|\nu|</c>.
    /// </blockquote>
    /// <para>
    /// is satisfied.
    /// </para>
    /// <para>
    /// When <c>tolerance</c> is <c>0</c>, Arnoldi computes
    /// eigenvalues to an accuracy close to <c>eps</c>, where <c>eps</c>
    /// is the machine precision.
    /// </para>
    /// </remarks>
    public double Tolerance {
      get { return _Tol; }
      set { _Tol = value; }
    }


    /// <summary>
    /// Gets or sets whether eigenvectors should be computed in addition
    /// to eigenvalues.
    /// </summary>
    ///
    /// <value><c>Apply.True</c> if eigevectors should be computed.
    /// </value>
    public bool ComputeEigenvectors {
      get { return _RVec; }
      set { _RVec = value; }
    }


    /// <summary>
    /// Gets or sets the number of Arnoldi vectors used in solving the
    /// generalized eigenvalue problem.
    /// </summary>
    ///
    /// <details>
    /// The default behavior is to automatically set the number of Arnoldi
    /// vectors. 
    /// </details>
    ///
    /// <remarks>
    /// <para>
    /// More specifically, <c>M</c> specifies the number of
    /// <c>n</c>-vectors used in the iteration, where <c>n</c> is the
    /// dimension of problem. In the current implementation, <c>m</c>
    /// must be strictly less than <c>n</c>; otherwise the default
    /// will be used.
    /// </para>
    /// <para>
    /// This parameter is the <c>NCV</c> variable in Arnoldi.
    /// </para>
    /// </remarks>
    public int NumLanczosVectors {
      get { return _NCV; }
      set { _NCV = value; }
    }


    /// <summary>
    /// Gets or sets the maximum number of Arnoldi update iterations.
    /// </summary>
    /// <value>
    /// The maximum number of Arnoldi update iterations. The default is 300.
    /// </value>
    public int MaxNumArnoldiUpdates {
      get { return _MaxIter; }
      set { _MaxIter = value; }
    }


    /// <summary>
    /// Gets or sets selection of Ritz vectors to be calculated.
    /// </summary>
    ///
    /// <remarks>
    /// <para>
    /// Arnoldi computes the Ritz vectors only for selected Ritz values.
    /// </para>
    /// <para>
    /// <c>SelectedEigenvectors.Length</c> must be greater than 0 and cannot
    /// exceed <c>NumEigenvalues</c>. Moreover <c>SelectedEigenvectors
    /// </c> must have room for <c>NumEigenvalues + 1</c> logicals when
    /// <c>IArnoldiEigenvalueProblem.ArnoldiType</c> is
    /// <c>ArnoldiProblemType.Generalized</c> and room for
    /// <c>NumEigenvalues</c> logicals when
    /// <c>ILanczosEigenvalueProblem.ArnoldiType</c> is
    /// <c>ArnoldiProblemType.Standard</c>.
    /// </para>
    /// <para>
    /// If <c>ArnoldiType</c> is <c>Standard</c>, the spectrum or
    /// part of the spectrum is revealed by a vector <c>p</c>
    /// of length <c>n == Rows</c>. Specifically, the
    /// eigenvalues
    /// <blockquote>
    ///   <c>lambda_i</c>, <c>i=1,...,n</c>
    /// </blockquote>
    ///  and the
    /// corresponding eigenvectors
    /// <blockquote>
    ///   <c>x_i</c>, <c>i=1,...,n</c>
    /// </blockquote>
    /// are of the system <c>Ax=x\lambda</c>. None of these lambda and x
    /// are computed unless <c>p[i] = true</c>.
    /// </para>
    /// <para>
    /// If <c>ArnoldiType</c> is <c>Generalized</c>, the spectrum or or part
    /// of the spectrum is revealed by a vector <c>p</c> of length <c>n+1</c>.
    /// Specifically, the eigenvalues
    /// <blockquote>
    ///   <c>\lambda_i</c>, <c>i=1,...,n</c>
    /// </blockquote>
    /// and the corresponding eigenvectors
    /// <blockquote>
    ///   <c>x_i</c>, <c>i=1,...,n</c>
    /// </blockquote>
    /// are of the system <c>Ax=Mx\nu</c>. None of these \nu and x are computed
    /// unless
    /// <blockquote>
    ///  <c>p[i] = true</c>.
    /// </blockquote>
    /// If <c>p</c> has <c>n+1</c> elements, then <c>p[n]</c> corresponds to
    /// the residual at which convergence was declared.
    /// </para>
    /// <para>The default behavior is to compute all eigenvectors.</para>
    /// </remarks>
    public bool[] SelectedEigenvectors {
      get { return _SelectEV; }
      set { _SelectEV = value; }
    }


    /// <summary>
    /// Gets or sets the initial residuals for the Arnoldi iterations.
    /// </summary>
    ///
    /// <remarks>
    /// <para>
    /// The initial vector can be used to specify an initial guess.
    /// </para>
    /// <para>
    /// The length of the initial vector must be equal to the problem size.
    /// The default is to set the initial vector equal to the zero vector.
    /// </para>
    /// <para>
    /// This corresponds to the parameter RESID in ARPACK routines.
    /// </para>
    /// </remarks>
    public DoubleVector InitialResiduals {
      get { return _Residuals; }
      set { _Residuals = value; }
    }
    #endregion // Properties

    #region Methods

    /// <summary>
    /// Specifies that eigenvalues contained in the algebraic interval
    /// [\textit{lowerBound},~\infty) should be found.
    /// </summary>
    ///
    /// <param name="lowerBound">
    /// The algebraic lower bound of the interval in which eigenvalues
    /// should be found.
    /// </param>
    ///
    /// <remarks>
    /// This corresponds to the <c>which=LA</c> parameter in Arnoldi.
    /// </remarks>
    public void FindEigenvaluesGreaterThan(double lowerBound) {
      // Each Find* method overwrites the selection code and the shift together. Only the last call
      // made has any effect.
      _Which[0] = Convert.ToByte('L');
      _Which[1] = Convert.ToByte('A');
      _What = lowerBound;
      // Choosing a one-sided bound switches off any interval set earlier by FindEigenvalueInRange.
      _UseWindow = false;
    }


    /// <summary>
    /// Specifies that eigenvalues contained in the algebraic interval
    /// (-\infty,~~ \textit{upperBound}) should be found.
    /// </summary>
    ///
    /// <param name="upperBound">
    /// The algebraic upper bound of the interval in which eigenvalues
    /// should be found.
    /// </param>
    ///
    /// <remarks>
    /// This corresponds to the <c>which=SA</c> parameter in Arnoldi.
    /// </remarks>
    public void FindEigenvaluesLessThan(double upperBound) {
      // The shift is set before the code bytes here, unlike in the sibling methods. Because all
      // the fields are independent, the order does not matter.
      _What = upperBound;
      _Which[0] = Convert.ToByte('S');
      _Which[1] = Convert.ToByte('A');
      _UseWindow = false;
    }


    /// <summary>
    /// Specifies that <c>NumEigenvalues</c> of the eigenvalues nearest in
    /// value to the parameter <c>ev</c> should be found.
    /// </summary>
    ///
    /// <param name="ev">The value of interest.</param>
    ///
    /// <remarks>
    /// This option cannot be used in the standard EV problem where A
    /// is not full rank. Therefore, this option cannot be used
    /// in the standard EV problem with A Hermitian and positive definite.
    /// </remarks>
    public void FindEigenvaluesNear(double ev) {
      _Which[0] = Convert.ToByte('B');
      _Which[1] = Convert.ToByte('E');
      _What = ev;
      _UseWindow = false;
    }


    /// <summary>
    /// Specifies that eigenvalues contained in the algebraic interval
    /// [\textit{lowerBound},~\textit{upperBound}] should be found.
    /// </summary>
    ///
    /// <param name="lowerBound">
    /// The algebraic lower bound of the interval in which eigenvalues
    /// should be found.
    /// </param>
    ///
    /// <param name="upperBound">
    /// The algebraic upper bound of the interval in which eigenvalues
    /// should be found.
    /// </param>
    ///
    /// <remarks>
    /// This option cannot be used in the standard EV problem
    /// where A is not full rank. Therefore, this option cannot be used in the
    /// standard EV problem with A Hermitian and positive definite.
    /// </remarks>
    public void FindEigenvalueInRange(double lowerBound, double upperBound) {
      // The bounds are sorted, so FindEigenvalueInRange(5, 1) gives the window [1, 5].
      _LowerBoundInterestWindow = System.Math.Min(lowerBound, upperBound);
      _UpperBoundInterestWindow = System.Math.Max(lowerBound, upperBound);
      // Only the window fields and the flag are set. The code bytes and the shift from any earlier
      // Find* call stay as they were.
      _UseWindow = true;
    }


    /// <summary>
    /// Specifies that <c>NumEigenvalues</c> eigenvalues with largest
    /// magnitude should be found.
    /// </summary>
    ///
    /// <remarks>
    /// This corresponds to the <c>which=LM</c> parameter in Arnoldi.
    /// </remarks>
    ///
    public void FindEigenvaluesOfLargestMagnitude() {
      _Which[0] = Convert.ToByte('L');
      _Which[1] = Convert.ToByte('M');
      // The shift is reset to 0 because magnitude-based selection does not use it.
      _What = 0.0;
      _UseWindow = false;
    }


    /// <summary>
    /// Specifies that <c>NumEigenvalues</c> eigenvalues with smallest
    /// magnitude should be found.
    /// </summary>
    ///
    /// <remarks>
    /// This corresponds to the <c>which=SM</c> parameter in Arnoldi.
    /// </remarks>
    ///
    public void FindEigenvaluesOfSmallestMagnitude() {
      _Which[0] = Convert.ToByte('S');
      _Which[1] = Convert.ToByte('M');
      _What = 0.0;
      _UseWindow = false;
    }
    #endregion // Methods

    #region ICloneable Members

    /// <summary>
    /// Return a deep clone of this options instance.
    /// </summary>
    ///
    /// <returns>A new clone of this options instance.</returns>
    public object Clone() {
      // Clone builds the copy through the default constructor and then overwrites every field. Any
      // new field therefore has to be copied here too, or it will silently keep its default value.
      ArnoldiEigenvalueOptions lanczosOptions =
        new ArnoldiEigenvalueOptions();

      lanczosOptions._What = _What;
      // The copy gets a new byte array, so calling Find* on either object leaves the other's code
      // unchanged.
      lanczosOptions._Which = new byte[2];
      lanczosOptions._Which[0] = _Which[0];
      lanczosOptions._Which[1] = _Which[1];
      lanczosOptions._LowerBoundInterestWindow =
        _LowerBoundInterestWindow;
      lanczosOptions._UpperBoundInterestWindow =
        _UpperBoundInterestWindow;
      lanczosOptions._UseWindow = _UseWindow;
      lanczosOptions.NumEigenvalues = NumEigenvalues;
      lanczosOptions.Tolerance = Tolerance;
      lanczosOptions.ComputeEigenvectors = ComputeEigenvectors;
      lanczosOptions.NumLanczosVectors = NumLanczosVectors;
      lanczosOptions.MaxNumArnoldiUpdates = MaxNumArnoldiUpdates;
      // A null selection array is not copied, so the clone keeps the default empty array instead
      // of null.
      if (SelectedEigenvectors != null) {
        lanczosOptions.SelectedEigenvectors =
          new bool[SelectedEigenvectors.Length];
        Array.Copy(
          SelectedEigenvectors,
          lanczosOptions.SelectedEigenvectors,
          SelectedEigenvectors.Length);
      }
      // A null starting vector is likewise replaced in the clone by the default empty vector.
      if (InitialResiduals != null) {
        lanczosOptions.InitialResiduals =
          (DoubleVector)InitialResiduals.Clone();
      }

      return lanczosOptions;
    }
    #endregion // ICloneable Members

    #region Nmath Internal Use Only

    /// <summary>
    /// Code indicating what should be found.
    /// </summary>
    internal double ShiftValue {
      get { return _What; }
      set { _What = value; }
    }


    /// <summary>
    /// Code indicating what should be found.
    /// </summary>
    internal byte[] WhichCode {
      // The getter exposes the internal array itself. Writing to it changes this options object
      // directly.
      get { return _Which; }
      set { _Which = value; }
    }


    /// <summary>
    /// If <c>true</c> find eigenvalues contained in the algebraic interval
    /// <c>(_LowerBoundInterestWindow, _UpperBoundInterestWindow]</c>.
    /// </summary>
    internal bool InRange {
      get { return _UseWindow; }
      set { _UseWindow = value; }
    }


    /// <summary>
    /// The algebraic lower bound of the interval in which eigenvalues
    /// should be found.
    /// </summary>
    internal double RangeLow {
      get { return _LowerBoundInterestWindow; }
      set { _LowerBoundInterestWindow = value; }

    }


    /// <summary>
    /// The algebraic upper bound of the interval in which eigenvalues
    /// should be found.
    /// </summary>
    internal double RangeHigh {
      get { return _UpperBoundInterestWindow; }
      set { _UpperBoundInterestWindow = value; }
    }
    #endregion // NMath Use Only


    #region Private Fields
    private double _What;
    private byte[] _Which;
    private double _LowerBoundInterestWindow;
    private double _UpperBoundInterestWindow;
    private bool _UseWindow;
    private int _Nev;
    private int _MaxIter;
    private int _NCV;
    private bool[] _SelectEV;
    private DoubleVector _Residuals;
    private bool _RVec;
    private double _Tol;
    #endregion // Private Fields
  } // end of class ArnoldiEigenvalueOptions
} // end of namespace CenterSpace.NMath.Matrix
