/*
 * Computes the eigenvalues, and optionally the eigenvectors, of a symmetric matrix through a
 * packed-storage kernel call, and provides a reusable server that configures such decompositions.
 * DoubleSymEigDecompServer holds the settings: vectors or not, all eigenvalues or a value range,
 * and the tolerance. Its private factor turns them into a fresh DoubleSymEigDecomp through the
 * internal Jobz, AbsTolerance and range setters, then calls Factor. DoubleSymEigDecomp.factor
 * reads jobz_, range_, the bounds and the tolerance, and fills eigenValues_, eigenVectors_ and
 * ifail_. It then trims or filters those results according to the returned info code. Settings
 * must be in place before Factor runs, because changing them later leaves stored results as they
 * are.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters;
using CenterSpace.NMath.Core;
using Microsoft.Win32;

namespace CenterSpace.NMath.Matrix
{
  [Serializable()]
  public class DoubleSymEigDecomp : ICloneable
  {
    #region Serialization Constants
    private const String colsTag_ = "cols";
    private const String rowsTag_ = "rows";
    private const String isGoodTag_ = "isGood";
    private const String eigenValuesTag_ = "eigenValues";
    private const String eigenVectorsTag_ = "eigenVectors";
    private const String jobzTag_ = "jobz";
    private const String rangeTag_ = "range";
    private const String rangeUpperTag_ = "rangeUpper";
    private const String rangeLowerTag_ = "rangeLower";
    private const String indexUpperTag_ = "indexUpper";
    private const String indexLowerTag_ = "indexLower";
    private const String ifailTag_ = "ifail";
    private const String absToleranceTag_ = "absTolerance";
    #endregion Serialization Constants

    [NonSerialized]
    private static readonly char jobzDefault_ = 'V';
    [NonSerialized]
    private static readonly char rangeDefault_ = 'A';

    #region Constructors

    /// <summary>
    /// Leaves an empty decomposition with default settings, so the results mean nothing until
    /// Factor is called.
    /// </summary>
    public DoubleSymEigDecomp()
    {
      Initialize();
    }

    /// <summary>
    /// Factors right away with the defaults from Initialize, so this form computes all eigenvalues
    /// together with their eigenvectors.
    /// </summary>
    public DoubleSymEigDecomp( DoubleSymmetricMatrix A )
    {
      Initialize();
      Factor( A );
    }

    public DoubleSymEigDecomp( DoubleMatrix A )
    {
      Initialize();
      Factor( A );
    }
    #endregion Constructors

    #region Properties

    public int Rows { get { return rows_; } }

    public int Cols { get { return cols_; } }

    public bool IsGood { get { return isGood_; } }

    /// <summary>
    /// This can be less than Rows after a value-range or index-range request, or after a run in
    /// which some eigenvalues did not converge.
    /// </summary>
    public int NumberOfEigenValues { get { return eigenValues_.Length; } }

    public DoubleVector EigenValues { get { return eigenValues_; } }

    /// <summary>
    /// Both branches read the column count of eigenVectors_. After a failed run, fixUpResults has
    /// already narrowed that count to the converged eigenvalues, and after a successful 'N' run it
    /// is 0.
    /// </summary>
    public int NumberOfEigenVectors
    {
      get
      {
        if ( IsGood )
        {
          return eigenVectors_.Cols;
        }
        else
        {
          return eigenVectors_.Cols;
        }
      }
    }

    public DoubleMatrix EigenVectors { get { return eigenVectors_; } }

    internal char Jobz
    {
      get { return jobz_; }
      // Upper-casing lets callers pass 'v' or 'n' while factor compares only against 'V' and 'N'.
      set { jobz_ = Char.ToUpper( value ); }
    }

    internal double AbsTolerance
    {
      get { return absTolerance_; }
      set { absTolerance_ = value; }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Passing overwriteA = true makes factor hand the kernel a matrix built from
    /// MatrixFunctions.Copy of A's data, instead of A itself.
    /// </summary>
    public void Factor( DoubleSymmetricMatrix A ) { this.factor( A, true ); }

    public void Factor( DoubleMatrix A )
    {
      // The DoubleSymmetricMatrix built here is a new object, so it goes to the kernel directly
      // with overwriteA = false.
      this.factor( new DoubleSymmetricMatrix( A ), false );
    }

    public double EigenValue( int i ) { return EigenValues[i]; }

    /// <summary>
    /// Column i pairs with EigenValue(i), including after fixUpResults has removed non-converged
    /// entries from both.
    /// </summary>
    public DoubleVector EigenVector( int i ) { return EigenVectors.Col( i ); }

    /// <summary>
    /// ifail_ gets a new array filled by Array.Copy, and the eigen data go through their own Clone
    /// methods.
    /// </summary>
    public Object Clone()
    {
      DoubleSymEigDecomp newEigDecomp = new DoubleSymEigDecomp();
      newEigDecomp.cols_ = cols_;
      newEigDecomp.rows_ = rows_;
      newEigDecomp.isGood_ = isGood_;
      newEigDecomp.eigenValues_ = (DoubleVector)eigenValues_.Clone();
      newEigDecomp.eigenVectors_ = (DoubleMatrix)eigenVectors_.Clone();
      newEigDecomp.absTolerance_ = absTolerance_;
      newEigDecomp.range_ = range_;
      newEigDecomp.rangeLower_ = rangeLower_;
      newEigDecomp.rangeUpper_ = rangeUpper_;
      newEigDecomp.indexLower_ = indexLower_;
      newEigDecomp.indexUpper_ = indexUpper_;
      newEigDecomp.jobz_ = jobz_;
      newEigDecomp.ifail_ = new int[ifail_.Length];
      Array.Copy( ifail_, newEigDecomp.ifail_, ifail_.Length );
      return newEigDecomp;
    }

    // Internal methods

    internal void SetIndexRange( int lower, int upper )
    {
      // Negative bounds are rejected. Bounds given in either order are stored with the smaller one
      // as indexLower_, so (5, 2) becomes 2..5, and equal bounds select a single index.
      if ( lower < 0 || upper < 0 )
      {
        throw new InvalidArgumentException(
          "You cannot have negative indices when you are\n" +
          "requesting you compute a subset of the eigenvalues." );
      }
      range_ = 'I';
      if ( lower < upper )
      {
        indexLower_ = lower;
        indexUpper_ = upper;
      }
      else
      {
        indexLower_ = upper;
        indexUpper_ = lower;
      }
    }

    internal void SetAllEigenValues() { range_ = 'A'; }

    /// <summary>
    /// Switches factor to range 'V' and stores the bounds in ascending order, so (3.0, -1.0)
    /// becomes -1.0..3.0.
    /// </summary>
    internal void SetValueRange( double lower, double upper )
    {
      range_ = 'V';
      if ( lower < upper )
      {
        rangeLower_ = lower;
        rangeUpper_ = upper;
      }
      else
      {
        rangeLower_ = upper;
        rangeUpper_ = lower;
      }
    }

    private void factor( DoubleSymmetricMatrix A, bool overwriteA )
    {
      // The packed matrix is square, so the order n gives both the row and the column count.
      int n = A.Order;
      rows_ = n;
      cols_ = n;

      DoubleSymmetricMatrix copyA;
      if ( overwriteA )
      {
        copyA = new DoubleSymmetricMatrix(
          MatrixFunctions.Copy( A.DataVector ) );
      }
      else
      {
        copyA = A;
      }

      eigenValues_ = new DoubleVector( n );
      // With 'V', the kernel gets a full n×n block for the vectors. Otherwise it gets a 1×1
      // placeholder, whose Rows value of 1 is passed as the leading dimension.
      if ( jobz_ == 'V' )
      {
        eigenVectors_ = new DoubleMatrix( n, n );
      }
      else
      {
        eigenVectors_ = new DoubleMatrix( 1, 1 );
      }

      // ifail_ is sized for the worst case of all n eigenvectors failing, and the kernel fills it
      // in.
      ifail_ = new int[n];
      int info = NMathKernel.MatrixKernel.SymmetricPackedEigDecomp(
        jobz_,
        range_,
        n,
        copyA.DataVector.DataBlock,
        rangeLower_,
        rangeUpper_,
        indexLower_,
        indexUpper_,
        absTolerance_,
        eigenValues_.DataBlock,
        eigenVectors_.DataBlock,
        eigenVectors_.Rows,
        ifail_ );

      // A zero info means success, a negative value gives the position of a bad argument, and a
      // positive value is the count of non-converged eigenvectors that fixUpResults uses.
      if ( info == 0 )
      {
        isGood_ = true;
        // A successful run has no failures.
        ifail_ = new int[0];
        // Drops the 1×1 placeholder so EigenVectors reports no vectors for a values-only run.
        if ( jobz_ == 'N' )
        {
          eigenVectors_.Resize( 0, 0 );
        }
        // A subset request leaves the n-long eigenValues_ partly unused, so resize is applied only
        // for 'V' and 'I'.
        if ( range_ == 'V' || range_ == 'I' )
        {
          // Free up unsused entries
          this.resize();
        }
      }
      else if ( info < 0 )
      {
        // For example, info = -3 produces "The 3-th argument has a bad value."
        throw new InvalidArgumentException(
          String.Format( "The {0}-th argument has a bad value.", -info ) );
      }
      else
      {
        // The decomposition is marked not good but is kept, and the non-converged pairs are
        // removed instead of an exception being thrown.
        isGood_ = false;
        this.fixUpResults( info );
      }
    }

    /// <summary>
    /// Scans backward for the last nonzero eigenvalue and calls Resize with the count up to it. For
    /// example, [1.5, 3.0, 0, 0] gives realSize 1 and a length of 2, and an all-zero vector gives
    /// realSize -1 and a length of 0.
    /// </summary>
    private void resize()
    {
      // The lapack call eigenValues_ with zeros in unused spots.
      int realSize = eigenValues_.Length - 1;
      for ( ; realSize >= 0; --realSize )
      {
        if ( eigenValues_[realSize] != 0 )
          break;
      }
      DoubleVector newEigenVals =
        eigenValues_.Resize( realSize + 1 );

      // We can't resize without the user losing some
      // eigenvectors, as free space is put after each
      // one, which means it shifts the eigenvectors location
      if ( jobz_ == 'V' )
      {
        DoubleMatrix newEigenVecs =
          eigenVectors_.Resize( eigenVectors_.Rows, realSize + 1 );
      }
    }

    /// <summary>
    /// Keeps every column index that is not listed in the first nonConverged entries of ifail_.
    /// With Cols = 4, nonConverged = 1 and ifail_[0] = 2, columns 0, 1 and 3 are copied into slots
    /// 0, 1 and 2.
    /// </summary>
    private void fixUpResults( int nonConverged )
    {
      int newSize = Cols - nonConverged;
      DoubleVector tmpVals = new DoubleVector( newSize );
      DoubleMatrix tmpVecs = new DoubleMatrix( Rows, newSize );

      int next = 0;
      for ( int i = 0; i < Cols; ++i )
      {
        bool found = true;
        for ( int j = 0; j < nonConverged; ++j )
        {
          if ( i == ifail_[j] )
          {
            found = false;
            break;
          }
        }
        if ( found )
        {
          tmpVals[next] = eigenValues_[i];
          // Copies the eigenvector into the slot that matches its eigenvalue, so EigenValue(k) and
          // EigenVector(k) stay paired.
          tmpVecs.Col( next )[Slice.All] = eigenVectors_.Col( i );
          ++next;
        }
      }
      eigenValues_ = tmpVals;
      eigenVectors_ = tmpVecs;
    }

    /// <summary>
    /// Sets up empty containers so the properties work before any Factor call. It also sets jobz
    /// 'V', range 'A' and zero bounds, which give a full decomposition by default.
    /// </summary>
    private void Initialize()
    {
      isGood_ = false;
      this.rows_ = 0;
      this.cols_ = 0;
      this.eigenValues_ = new DoubleVector( 0 );
      this.eigenVectors_ = new DoubleMatrix( 0, 0 );
      this.ifail_ = new int[0];
      indexUpper_ = 0;
      indexLower_ = 0;
      rangeUpper_ = 0;
      rangeLower_ = 0;
      jobz_ = Char.ToUpper( jobzDefault_ );
      range_ = Char.ToUpper( rangeDefault_ );
    }
    #endregion Methods

    #region Data Members

    private int cols_;
    private int rows_;
    private bool isGood_;
    private DoubleVector eigenValues_; // column vector of eigenvalues
    private DoubleMatrix eigenVectors_;
    private double absTolerance_; // absolute tolerance convergence criteria
    private int[] ifail_; // problem convergence failures
    private double rangeUpper_;
    private double rangeLower_;
    private int indexUpper_;
    private int indexLower_;
    private char jobz_; // options for eigenvalues and eigenvectors
    private char range_; // which eigenvalues to compute

    #endregion Data Members
  }


  /// <summary>
  /// Stores decomposition settings and stamps a new DoubleSymEigDecomp from them for each Factor
  /// call, so one server can be reused for many matrices.
  /// </summary>
  [Serializable()]
  public class DoubleSymEigDecompServer : ICloneable
  {
    #region Serialization Constants
    private const String rangeUpperTag_ = "rangeUpper";
    private const String rangeLowerTag_ = "rangeLower";
    private const String absToleranceTag_ = "absTolerance";
    private const String computeVectorsTag_ = "computeVectors";
    private const String computeAllEigenValuesTag_ = "computeAllEigenValues";
    #endregion Serialization Constants

    #region Constructors

    public DoubleSymEigDecompServer() { }

    #endregion Constructors

    #region Properties

    public bool ComputeVectors
    {
      get { return computeVectors_; }
      set { computeVectors_ = value; }
    }

    public double AbsTolerance
    {
      get { return absTolerance_; }
      set { absTolerance_ = value; }
    }

    #endregion Properties

    #region Methods

    public void ComputeAllEigenValues()
    {
      computeAllEigenValues_ = true;
    }

    /// <summary>
    /// Switches to value-range mode and stores the bounds in ascending order, for the same reason
    /// as SetValueRange.
    /// </summary>
    public void ComputeEigenValueRange( double lower, double upper )
    {
      computeAllEigenValues_ = false;
      if ( lower < upper )
      {
        rangeLower_ = lower;
        rangeUpper_ = upper;
      }
      else
      {
        rangeLower_ = upper;
        rangeUpper_ = lower;
      }
    }

    public DoubleSymEigDecomp Factor( DoubleMatrix A )
    {
      // Each call builds a new configured decomposition, so earlier results returned by this
      // server are not changed.
      DoubleSymEigDecomp luFactored = this.factor();
      luFactored.Factor( A );
      return luFactored;
    }

    public DoubleSymEigDecomp Factor( DoubleSymmetricMatrix A )
    {
      DoubleSymEigDecomp decomp = this.factor();
      decomp.Factor( A );
      return decomp;
    }

    public Object Clone()
    {
      DoubleSymEigDecompServer newf =
        new DoubleSymEigDecompServer();
      newf.computeVectors_ = computeVectors_;
      newf.computeAllEigenValues_ = computeAllEigenValues_;
      newf.rangeLower_ = rangeLower_;
      newf.rangeUpper_ = rangeUpper_;
      newf.absTolerance_ = absTolerance_;
      return newf;
    }

    // Private methods

    private DoubleSymEigDecomp factor()
    {
      // Maps the server settings onto the decomposition's codes: computeVectors_ becomes 'V' or
      // 'N', and computeAllEigenValues_ chooses range 'A' or 'V' with the stored bounds.
      DoubleSymEigDecomp decomp = new DoubleSymEigDecomp();
      if ( computeVectors_ )
      {
        decomp.Jobz = 'V';
      }
      else
      {
        decomp.Jobz = 'N';
      }
      if ( computeAllEigenValues_ )
      {
        decomp.SetAllEigenValues();
      }
      else
      {
        // Both bounds stay 0 unless ComputeEigenValueRange has been called, which leaves an empty
        // interval.
        decomp.SetValueRange( rangeLower_, rangeUpper_ );
      }
      decomp.AbsTolerance = absTolerance_;
      return decomp;
    }

    #endregion Methods

    #region Data Members

    /// <summary>
    /// These defaults make an untouched server request all eigenvalues along with their
    /// eigenvectors.
    /// </summary>
    private bool computeVectors_ = true;
    private bool computeAllEigenValues_ = true;
    private double rangeUpper_;
    private double rangeLower_;
    private double absTolerance_;

    #endregion Data Members
  }
}
