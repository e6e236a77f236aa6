using System;
using System.Security.Permissions;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
  // *************************************************************************

  /// <summary>
  /// A Hermitian matrix eigenvalue decomposition for double-precision complex matrices.
  /// </summary>
  /// 
  /// <remarks>
  /// <para>
  /// For a Hermitian matrix A, <c>DoubleHermitianEigDecomp</c> computes orthonormal vectors 
  /// X<sub>i</sub> and numbers λ<sub>i</sub> such that AX<sub>i</sub> = λ<sub>i</sub>X<sub>i</sub>.
  /// The λ<sub>i</sub> are real and are eigenvalues of A, and the X<sub>i</sub> are eigenvectors. 
  /// </para>
  /// <para>
  /// The <c>EigDecomp</c> class cannot be instantiated directly. You must 
  /// instantiate a <see cref="DoubleHermitianEigDecompServer"/> in order to 
  /// factor a Hermitian matrix. The <c>DoubleHermitianEigDecompServer</c> class can 
  /// return either an <c>DoubleHermitianEigDecomp</c> or an <see cref="DoubleHermitianEigDecompErr"/>.
  /// In the first case, the decomposition succeeded and the <c>EigDecomp</c> 
  /// instance can be used to query results. In the second case, the decomposition
  /// failed and the <c>EigDecompErr</c> instance can be used to querry the error.
  /// </para>
  /// </remarks>
  /// 
  /// <example>
  /// <para>
  /// In the following example an eigendecompisition is performed on an Hermitian matrix, and 
  /// the eigenvalues and eigenvectors are displayed.
  /// </para>
  /// <code language="C#">
  /// double[,] data = new double[,]{{ 6, 2+I, -1  }, 
  ///                                { 2-I,  7,  2+I},
  ///                                { -1,  2-I,  6 }};
  /// 
  /// HermitianMatrix A = new HermitianMatrix( data );
  /// DoubleHermitianEigDecompServer server = new DoubleHermitianEigDecompServer();
  /// DoubleHermitianEigDecomp eigdecomp = server.Factor( A );
  /// 
  /// DoubleVector eigenValues = eigdecomp.EigenValues();
  /// DoubleComplexMatrix eigenVectors = eigdecomp.EigenVectors();
  /// 
  /// for (int i = 0; i &lt; A.Order; i++)
  ///   WriteLine("Eigenvalue {0} = {1}", i, eigenValues[i]);
  /// WriteLine();
  /// 
  /// for (int i = 0; i &lt; A.Order; i++)
  ///   WriteLine("Eigenvector {0} = {1}", i, eigenVectors.Col(i));
  /// </code>
  /// </example>
  /// 
  /// <seealso cref="DoubleSymEigDecomp"/>
  /// <seealso cref="DoubleHermitianEigDecompServer"/>
  /// 
  [Serializable()]
  public class DoubleHermitianEigDecomp : ICloneable
  {

    #region Constructors

    /// <summary>
    /// Constructs a new unitialized DoubleHermitianEigDecomp.
    /// </summary>
    /// <remarks>
    /// This constructor is provided only to support serialization for this class.
    /// </remarks>
    public DoubleHermitianEigDecomp()
    {
      Init();
    }

    /// <summary>
    /// Performs an eigenvalue decomposition on an Hermitian matrix.
    /// </summary>
    /// <param name="A">An Hermitian matrix.</param>
    /// <remarks>
    /// <para>
    /// An eigenvalue decomposition solves the equation AX = λX for 
    /// X and λ, where X is an orthonormal vector and λ is a scalar.
    /// </para>
    /// <para>
    /// Using constructor <c>DoubleHermitianEigDecomp(DoubleHermitianMatrix A)</c> is equivalent 
    /// to <c>eigdecomp = new DoubleHermitianEigDecomp(); eigdecomp.Factor(A)</c>.
    /// It is advised that instances of <c>DoubleHermitianEigDecomp</c> be constructed using a 
    /// <see cref="DoubleHermitianEigDecompServer"/>.
    /// </para>
    /// <para>
    /// By default, eigenvalues and vectors are found for the entire range of 
    /// eigenvalues, and no absolute tolerance is used. The default is equivalent to
    /// <code>new DoubleHermitianEigDecompServer().Factor(A)</code> Use a 
    /// <see cref="DoubleHermitianEigDecompServer"/> to specify an eigenvalue 
    /// range, absolute tolerance or to suppress computation of vectors. Use an
    /// ill-conditioned matrix exception to customize error recovery.
    /// </para>
    /// </remarks>
    /// <exception cref="IllConditionedMatrixException">if matrix is ill-conditioned</exception>
    public DoubleHermitianEigDecomp( DoubleHermitianMatrix A )
    {
      Init();
      Factor( A );
    }

    /// <summary>
    /// Performs an eigenvalue decomposition on a complex matrix that is implicitly Hermitian.
    /// </summary>
    /// <param name="A">A complex matrix.</param>
    /// <remarks>
    /// <para>
    /// An eigenvalue decomposition solves the equation AX = λX for 
    /// X and λ, where X is an orthogonal vector and λ is a scalar.
    /// </para>
    /// <para>
    /// Using constructor <c>DoubleHermitianEigDecomp(DoubleComplexMatrix A)</c> is equivalent 
    /// to <c>eigdecomp = new DoubleHermitianEigDecomp(); eigdecomp.Factor(A)</c>.
    /// It is advised that instances of <c>DoubleHermitianEigDecomp</c> be constructed using a 
    /// <see cref="DoubleHermitianEigDecompServer"/>.
    /// </para>
    /// <para>
    /// By default, eigenvalues and vectors are found for the entire range of 
    /// eigenvalues, and no absolute tolerance is used. The default is equivalent to
    /// <code>new DoubleHermitianEigDecompServer().Factor(A)</code> Use a 
    /// <see cref="DoubleHermitianEigDecompServer"/> to specify an eigenvalue 
    /// range, absolute tolerance or to suppress computation of vectors. Use an
    /// ill-conditioned matrix exception to customize error recovery.
    /// </para>
    /// <note type="caution">The lower triangular part of <paramref name="A"/> is 
    /// assumed to consist of the conjugate transpose of the upper triangular part.</note>
    /// </remarks>
    /// <exception cref="IllConditionedMatrixException">if matrix is ill-conditioned</exception>
    public DoubleHermitianEigDecomp( DoubleComplexMatrix A )
    {
      Init();
      Factor( A );
    }

    #endregion Constructors

    #region Public Methods

    /// <summary>
    /// Performs an eigenvalue decomposition on a Hermitian matrix.
    /// </summary>
    /// <param name="A">An Hermitian matrix.</param>
    /// <remarks>
    /// Calling <c>eigdecomp.Factor(A)</c> is equivalent to 
    /// <c>eigdecomp = new DoubleHermitianEigDecomp(); DoubleHermitianEigDecomp(A)</c>.
    /// It is advised that instances of <c>DoubleHermitianEigDecomp</c> be constructed using a 
    /// <see cref="DoubleHermitianEigDecompServer"/>. See the constructor documentation for details.
    /// </remarks>
    public void Factor( DoubleHermitianMatrix A )
    {
      IntegralFactor( A, true );
    }

    /// <summary>
    /// Performs an eigenvalue decomposition on a complex matrix that is implicitly Hermitian.
    /// </summary>
    /// <param name="A">A complex matrix.</param>
    /// <remarks>
    /// Calling <c>eigdecomp.Factor(A)</c> is equivalent to 
    /// <c>eigdecomp = new DoubleHermitianEigDecomp(); eigdecomp.Factor(A)</c>.
    /// It is advised that instances of <c>DoubleHermitianEigDecomp</c> be constructed using a 
    /// <see cref="DoubleHermitianEigDecompServer"/>. See the constructor documentation for details.
    /// <note type="caution">The lower triangular part of <paramref name="A"/> is 
    /// assumed to consist of the conjugate transpose of the upper triangular part.</note>
    /// </remarks>
    public void Factor( DoubleComplexMatrix A )
    {
      // The general matrix is wrapped rather than copied and passed with makeCopy false, so the
      // kernel works on that wrapper's storage directly and skips the scrub.
      IntegralFactor( new DoubleHermitianMatrix( A ), false );
    }

    /// <summary>
    /// Returns the i'th eigenvalue.
    /// </summary>
    /// <param name="i">Index i-th eigenvalue.</param>
    /// <returns><c>i</c>'th eigenvalue</returns>
    /// <remarks>Eigenvalues are arranged in ascending order.</remarks>
    public double EigenValue( int i )
    {
      return EigenValues[i];
    }

    /// <summary>
    /// Returns the i'th eigenvector.
    /// </summary>
    /// <param name="i">i'th eigenvector.</param>
    /// <returns>i'th eigenvector</returns>
    /// <remarks>
    /// Eigenvectors are arranged in the same order as the eigenvalues.
    /// The i'th eigenvector is a DoubleComplexVector representing the i'th column of <see cref="DoubleHermitianEigDecomp.EigenVectors"/>.
    /// </remarks>
    public DoubleComplexVector EigenVector( int i )
    {
      return EigenVectors.Col( i );
    }

    /// <summary>
    /// Create a deep copy of an eigen decompostion.
    /// </summary>
    /// <returns>deep copy of an eigen decomposition</returns>
    public object Clone()
    {
      DoubleHermitianEigDecomp copy = new DoubleHermitianEigDecomp();
      copy.cols_ = cols_;
      copy.rows_ = rows_;
      copy.isGood_ = isGood_;
      copy.eigenValues_ = (DoubleVector)( eigenValues_.Clone() );
      copy.eigenVectors_ = (DoubleComplexMatrix)( eigenVectors_.Clone() );
      copy.absTolerance_ = absTolerance_;
      copy.range_ = range_;
      copy.rangeLower_ = rangeLower_;
      copy.rangeUpper_ = rangeUpper_;
      copy.indexLower_ = indexLower_;
      copy.indexUpper_ = indexUpper_;
      copy.jobz_ = jobz_;
      // ifail_ is copied element by element so the clone does not share the array. range_ and
      // jobz_ are copied too, so a later Factor on the copy uses the same settings.
      copy.ifail_ = new int[ifail_.Length];
      Array.Copy( ifail_, copy.ifail_, ifail_.Length );
      return copy;
    }

    #endregion Public Methods

    #region Internal Methods

    internal void SetIndexRange( int lowerBound, int upperBound )
    {
      if ( lowerBound < 0 || upperBound < 0 )
      {
        throw new InvalidArgumentException( Properties.Resources.MessageOutOfBounds );
      }
      // 'I' selects eigenvalues by their position in ascending order. The bounds are swapped if
      // they are given in reverse, so indexLower_ <= indexUpper_ always holds afterwards.
      range_ = 'I';
      if ( lowerBound < upperBound )
      {
        indexLower_ = lowerBound;
        indexUpper_ = upperBound;
      }
      else
      {
        indexLower_ = upperBound;
        indexUpper_ = lowerBound;
      }
    }

    internal void UseAllEigenValues()
    {
      range_ = 'A';
    }

    internal void SetEigenValueRange( double lowerBound, double upperBound )
    {
      // 'V' selects eigenvalues inside a value interval. The bounds are reordered so that
      // rangeLower_ <= rangeUpper_. If both are equal, the else branch stores that same value
      // twice.
      range_ = 'V';
      if ( lowerBound < upperBound )
      {
        rangeLower_ = lowerBound;
        rangeUpper_ = upperBound;
      }
      else
      {
        rangeLower_ = upperBound;
        rangeUpper_ = lowerBound;
      }
    }

    #endregion Internal Methods

    #region Private Methods

    /// <summary>
    /// Perform the decomposition routine.
    /// </summary>
    /// <param name="A"></param>
    private void IntegralFactor( DoubleHermitianMatrix A, bool makeCopy )
    {
      // negative zero may cause the decomposition routine to fail, so scrub
      // clean.
      int order = A.Order;
      rows_ = order;
      cols_ = order;

      DoubleHermitianMatrix workMatrix;

      // don't change A since it's a reference
      if ( makeCopy )
      {
        // MatrixFunctions.Scrub clears negative zeros before the kernel sees them; the copy also
        // keeps the caller's packed storage unchanged, since the kernel writes into the buffer it
        // is given.
        workMatrix = new DoubleHermitianMatrix( MatrixFunctions.Scrub( A.DataVector ) );
      }
      else
      {
        workMatrix = A;
      }

      eigenValues_ = new DoubleVector( order );

      // With 'V' the kernel writes one column of length order per eigenvalue, so the full
      // order-by-order matrix is allocated; with 'N' a 1-by-1 placeholder is enough, and its row
      // count of 1 is passed as the leading dimension.
      if ( jobz_ == 'V' )
      {
        eigenVectors_ = new DoubleComplexMatrix( order, order );
      }
      else
      {
        eigenVectors_ = new DoubleComplexMatrix( 1, 1 );
      }

      // The kernel fills ifail_ with the indices of eigenvectors that failed to converge; it needs
      // room for one entry per eigenvalue.
      ifail_ = new int[order];

      // jobz_ is 'V' or 'N', and range_ is 'A', 'V' or 'I'. The value bounds are read only for
      // 'V', and the index bounds only for 'I'.
      int info = NMathKernel.MatrixKernel.SymmetricPackedEigDecomp( jobz_, range_, order, workMatrix.DataVector.DataBlock,
          rangeLower_, rangeUpper_, indexLower_, indexUpper_, absTolerance_,
          eigenValues_.DataBlock, eigenVectors_.DataBlock, eigenVectors_.Rows,
          ifail_ );

      // info is 0 on success, negative when argument number -info was rejected, and positive when
      // info eigenvectors failed to converge.
      if ( info == 0 )
      {
        isGood_ = true;
        // in this case, we don't want ifail
        ifail_ = new int[0];

        if ( jobz_ == 'N' )
        {
          // The 1-by-1 placeholder is shrunk to 0-by-0, so callers asking only for values see no
          // eigenvectors at all.
          eigenVectors_.Resize( 0, 0 );
        }
        // For a value or index range the kernel may find fewer than order eigenvalues, which
        // leaves unused trailing slots.
        if ( range_ == 'V' || range_ == 'I' )
        {
          TrimArrays();
        }
      }
      else if ( info < 0 )
      {
        // The sign is flipped so the message names the rejected argument position as a positive
        // number.
        throw new InvalidArgumentException( String.Format( Properties.Resources.MessageArgNotValid, -info ) );
      }
      else
      {
        // ifail_ is kept on failure so that FixArrays can skip the entries that failed.
        isGood_ = false;
        // some evals did not converge, need to make a new eigenValues 
        // and eigenVectors that contains the evals and evecs that did
        // converge
        FixArrays( info );
      }
    }

    /// <summary>
    /// Arrays seem to be too long when using a range of values. TrimArrays really
    /// just makes them the correct size.
    /// </summary>
    private void TrimArrays()
    {
      // find the last nonzero eigenvalue
      int lastnz = eigenValues_.Length - 1;
      // Counting back from the end drops trailing zeros. A real eigenvalue of exactly 0 at the top
      // of the found range is dropped too, because it looks the same as an unused slot. If every
      // entry is zero, lastnz ends at -1 and both arrays are resized to length 0.
      for ( ; lastnz >= 0; lastnz-- )
      {
        if ( eigenValues_[lastnz] != 0 )
        {
          break;
        }
      }

      // now have last non zero index in lastnz
      eigenValues_.Resize( lastnz + 1 );

      if ( jobz_ == 'V' )
      {
        // Rows stay at order and only the columns are cut, so column k still matches eigenvalue k.
        eigenVectors_.Resize( eigenVectors_.Rows, lastnz + 1 );
      }
    }

    private void FixArrays( int numIncorrect )
    {
      // Example: Cols = 5 and numIncorrect = 2 gives room for 3 converged pairs. The loop below
      // reads every source index and skips the failed ones.
      int newLength = Cols - numIncorrect;
      var newVals = new DoubleVector( newLength );
      var newVecs = new DoubleComplexMatrix( Rows, newLength );
      int counter = 0;
      for ( int i = 0; i < Cols; i++ )
      {
        bool add = true;
        for ( int j = 0; j < numIncorrect; j++ )
        {
          // Only the first numIncorrect entries of ifail_ are meaningful. They are compared
          // directly with the zero-based column index i.
          if ( i == ifail_[j] )
          {
            add = false;
            break;
          }
        }
        if ( add )
        {
          newVals[counter] = eigenValues_[i];
          // The converged eigenvectors are packed into consecutive columns, keeping the same order
          // as newVals.
          newVecs.Col( counter )[Slice.All] = eigenVectors_.Col( i );
          counter++;
        }
      }
      eigenValues_ = newVals;
      eigenVectors_ = newVecs;
    }

    /// <summary>
    /// Initialize a new eigen decomposition object.
    /// </summary>
    private void Init()
    {
      isGood_ = false;
      rows_ = 0;
      cols_ = 0;
      eigenValues_ = new DoubleVector( 0 );
      eigenVectors_ = new DoubleComplexMatrix( 0, 0 );
      ifail_ = new int[0];
      indexUpper_ = 0;
      indexLower_ = 0;
      rangeUpper_ = 0.0;
      rangeLower_ = 0.0;
      // The defaults are 'V' and 'A', so a fresh instance computes all eigenvalues together with
      // their eigenvectors. Upper case is stored because the kernel is passed these single-letter
      // codes.
      jobz_ = char.ToUpper( jobz_default );
      range_ = char.ToUpper( range_default );
    }

    #endregion Private Methods

    #region Private Data

    private int cols_;
    private int rows_;
    private bool isGood_;
    private DoubleVector eigenValues_;
    private DoubleComplexMatrix eigenVectors_;

    // svd control variables
    private double absTolerance_;
    private int[] ifail_;
    private double rangeUpper_;
    private double rangeLower_;
    private int indexUpper_;
    private int indexLower_;
    private char jobz_;
    private char range_;

    #endregion Private Data

    #region Serialization

    // The various fields that must be serialized for this class.

    private const string RowsName = "rows";
    private const string ColsName = "cols";
    private const string IsGoodName = "isGood";
    private const string EigenValuesName = "eigenValues";
    private const string EigenVectorsName = "eigenVectors";

    private const string JobzName = "jobz";
    private const string RangeName = "range";
    private const string RangeUpperName = "rangeUpper";
    private const string RangeLowerName = "rangeLower";
    private const string IndexUpperName = "indexUpper";
    private const string IndexLowerName = "indexLower";
    private const string IFailName = "ifail";
    private const string AbsToleranceName = "absTolerance";

    #endregion Serialization

    internal char Jobz
    {
      get
      {
        return jobz_;
      }
      set
      {
        // Stored in upper case, so 'v' and 'n' select the same mode as 'V' and 'N'.
        jobz_ = char.ToUpper( value );
      }
    }

    internal double AbsTolerance
    {
      get
      {
        return absTolerance_;
      }
      set
      {
        absTolerance_ = value;
      }
    }

    private static char jobz_default = 'V';
    private static char range_default = 'A';


    /// <summary>
    /// The number of rows in <c>this</c>.
    /// </summary>
    /// <value>the number of rows in <c>this</c></value>
    public int Rows
    {
      get
      {
        return rows_;
      }
    }

    /// <summary>
    /// The number of columns in <c>this</c>.
    /// </summary>
    /// <value>the number of columns in <c>this</c></value>
    public int Cols
    {
      get
      {
        return cols_;
      }
    }

    /// <summary>
    /// Returns true if <c>this</c> decomposition succeeded.
    /// </summary>
    /// <value>true if <c>this</c> decomposition succeeded</value>
    /// <remarks>
    /// <c>IsGood</c> is <see langword="true"/> if the decomposition succeeded.
    /// If this happens, the <c>EigDecomp</c> instance can be used for results
    /// and analysis. If <c>IsGood = false</c>, then the
    /// the decomposition failed. Use the <see cref="DoubleHermitianEigDecompErr"/>  and
    /// <see cref="DoubleHermitianEigDecompServer.FactorErr"/> methods to query the 
    /// error.
    /// </remarks>
    public bool IsGood
    {
      get
      {
        return isGood_;
      }
    }

    /// <summary>
    /// Returns the total number of eigenvalues extracted.
    /// </summary>
    /// <value>Returns the total number of eigenvalues extracted.</value>
    public int NumberOfEigenValues
    {
      get
      {
        return eigenValues_.Length;
      }
    }

    /// <summary>
    /// Returns a vector containing the eigenvalues that were extracted, 
    /// arranged in ascending order.
    /// </summary>
    /// <value>a vector containing the eigenvalues that were extracted</value>
    /// <remarks>If the decomposition failed, the return value is the vector
    /// of eigenvalues that converged.</remarks>
    public DoubleVector EigenValues
    {
      get
      {
        return eigenValues_;
      }
    }

    /// <summary>
    /// Returns the total number of eigenvectors extracted.
    /// </summary>
    /// <value>Returns the total number of eigenvectors extracted.</value>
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
          // When the decomposition failed, the eigenvectors of the eigenvalues listed in ifail_
          // were already removed from the columns.
          return eigenVectors_.Cols;
        }
      }
    }

    /// <summary>
    /// Matrix whose columns contain the eigenvectors that were extracted, 
    /// arranged to correspond with the <see cref="EigenValues"/>.
    /// </summary>
    /// <value>matrix whose columns contain the eigenvectors</value>
    /// <remarks>
    /// <para>The <c>k</c>'th column is the eigenvector corresponding to the 
    /// <c>k</c>'th eigenvalue.</para>
    /// <para>If the decomposition failed, the return value is the matrix
    /// of eigenvectors corresponding to the eigenvalues that converged.</para>
    /// </remarks>
    public DoubleComplexMatrix EigenVectors
    {
      get
      {
        return eigenVectors_;
      }
    }
  }

  // *************************************************************************

  /// <summary>
  /// A server for finding the eigenvalue decomposition of a real Hermitian matrix.
  /// </summary>
  /// 
  /// <remarks>    
  /// <para>
  /// A <c>DoubleHermitianEigDecompServer</c> instance factors <see cref="DoubleHermitianMatrix"/>
  /// objects and returns instances of <see cref="DoubleHermitianEigDecomp"/>.
  /// Instances of <c>EigDecompServer</c> are  used to specify calculation parameters,
  /// such as, whether to calculate left eigenvectors, whether to calculate only part of
  /// the spectrum, and so forth. 
  /// </para>
  /// </remarks>
  /// <example>
  /// <para>
  /// In the following example an eigendecompisition is performed on an Hermitian matrix, and 
  /// the eigenvalues and eigenvectors are displayed.
  /// </para>
  /// <code language="C#">
  /// double[,] data = new double[,]{{ 6, 2+I, -1  }, 
  ///                                { 2-I,  7,  2+I},
  ///                                { -1,  2-I,  6 }};
  /// 
  /// HermitianMatrix A = new HermitianMatrix( data );
  /// DoubleHermitianEigDecompServer server = new DoubleHermitianEigDecompServer();
  /// DoubleHermitianEigDecomp eigdecomp = server.Factor( A );
  /// 
  /// DoubleVector eigenValues = eigdecomp.EigenValues();
  /// DoubleComplexMatrix eigenVectors = eigdecomp.EigenVectors();
  /// 
  /// for (int i = 0; i &lt; A.Order; i++)
  ///   WriteLine("Eigenvalue " + i + " = " + eigenValues[i]);
  /// WriteLine();
  /// 
  /// for (int i = 0; i &lt; A.Order; i++)
  ///   WriteLine("Eigenvector " + i + " = " + (DoubleVector) eigenVectors.Col(i));
  /// </code>
  /// </example>
  /// 
  /// <seealso cref="DoubleHermitianEigDecomp"/>
  ///
  [Serializable()]
  public class DoubleHermitianEigDecompServer : ICloneable
  {
    #region Public Methods

    /// <summary>
    /// Sets the server to compute all eigenvalues.
    /// </summary>
    /// <remarks>Invoking this method causes the server to compute all eigenvalues when factoring a 
    /// matrix. This is the default behavior.</remarks>
    public void ComputeAllEigenValues()
    {
      computeAllEigenValues_ = true;
    }

    /// <summary>
    /// Sets the server to compute only those eigenvalues within a specified range.
    /// </summary>
    /// <param name="lower">lower bound of the eigenvalue range</param>
    /// <param name="upper">upper bound of the eigenvalue range</param>
    /// <remarks>Invoking this method causes the server to compute only those 
    /// eigenvalues that lie in the range <c>[lower,upper]</c>.</remarks>
    public void ComputeEigenValueRange( double lower, double upper )
    {
      computeAllEigenValues_ = false;
      // The bounds are stored in ascending order whichever way they are passed. These are value
      // bounds only; this server never sets an index range.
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

    #endregion Public Methods

    #region Public Properties

    /// <summary>
    /// Returns/sets the server to compute only the eigenvalues, or eigenvalues plus eigenvectors.
    /// </summary>
    /// <value><c>true</c> if eigenvectors are to be computed; <c>false</c> otherwise.</value>
    public bool ComputeVectors
    {
      get
      {
        return computeVectors_;
      }
      set
      {
        computeVectors_ = value;
      }
    }

    /// <summary>
    /// Returns/sets the server to use a specific absolute tolerance when 
    /// computing eigenvalues.
    /// </summary>
    /// <value>The absolute tolerance to use when computing eigenvalues.</value>
    /// <remarks>
    /// Computing eigenvalues is an iterative process. Absolute tolerance
    /// specifies the smallest change in an eigenvalue that is acceptable
    /// before stopping an iteration. The default is to use no tolerance.
    /// </remarks>
    public double AbsTolerance
    {
      get
      {
        return absTolerance_;
      }
      set
      {
        absTolerance_ = value;
      }
    }

    #endregion Public Properties

    #region Internal Methods

    /// <summary>
    /// Factors a matrix without checking it.
    /// </summary>
    public DoubleHermitianEigDecomp Factor( DoubleComplexMatrix A )
    {
      DoubleHermitianEigDecomp eigdecomp = NewEigDecomp();
      eigdecomp.Factor( A );
      return eigdecomp;
    }

    /// <summary>
    /// Factors a matrix without checking it.
    /// </summary>
    public DoubleHermitianEigDecomp Factor( DoubleHermitianMatrix A )
    {
      DoubleHermitianEigDecomp eigdecomp = NewEigDecomp();
      eigdecomp.Factor( A );
      return eigdecomp;
    }

    #endregion Internal Methods

    #region Constructors

    /// <summary>
    /// Constructs a new <c>DoubleHermitianEigDecompServer</c> instance.
    /// </summary>
    public DoubleHermitianEigDecompServer()
    {
    }

    #endregion Constructors

    #region ICloneable Members

    /// <summary>
    /// Performs a deep copy of a DoubleHermitianEigDecompServer.
    /// </summary>
    /// <returns>Deep copy of a DoubleHermitianEigDecompServer</returns>
    /// <remarks>
    /// <para>
    /// Performs a deep copy of a DoubleHermitianEigDecompServer.
    /// </para>
    /// </remarks>
    public object Clone()
    {
      DoubleHermitianEigDecompServer copy = new DoubleHermitianEigDecompServer();
      copy.computeVectors_ = this.computeVectors_;
      copy.computeAllEigenValues_ = this.computeAllEigenValues_;
      copy.rangeLower_ = this.rangeLower_;
      copy.rangeUpper_ = this.rangeUpper_;
      copy.absTolerance_ = this.absTolerance_;
      return copy;
    }

    #endregion ICloneable Members

    #region Private Methods

    /// <summary>
    /// Create a new eigen decomposition based on this server.
    /// </summary>
    /// <returns>eigen decomposition</returns>
    private DoubleHermitianEigDecomp NewEigDecomp()
    {
      // Server settings are copied onto a new decomposition, so changes to the server do not
      // affect decompositions it has already produced.
      DoubleHermitianEigDecomp eigdecomp = new DoubleHermitianEigDecomp();
      if ( computeVectors_ )
      {
        eigdecomp.Jobz = 'V';
      }
      else
      {
        eigdecomp.Jobz = 'N';
      }
      if ( computeAllEigenValues_ )
      {
        eigdecomp.UseAllEigenValues();
      }
      else
      {
        eigdecomp.SetEigenValueRange( rangeLower_, rangeUpper_ );
      }

      eigdecomp.AbsTolerance = absTolerance_;
      return eigdecomp;
    }

    #endregion

    #region Private Data

    private bool computeVectors_ = true;
    private bool computeAllEigenValues_ = true;

    private double rangeUpper_;
    private double rangeLower_;
    private double absTolerance_;

    #endregion Private Data

    #region Serialization

    // The fields to be serialized
    private const string RangeUpperName = "rangeUpper";
    private const string RangeLowerName = "rangeLower";
    private const string AbsToleranceName = "absTolerance";
    private const string ComputeVectorsName = "computeVectors";
    private const string ComputeAllEigenValuesName = "computeAllEigenValues";

    #endregion Serialization
  }
}

namespace ArnoldiSupport
{
  internal class SemaphoreHandle : System.Threading.WaitHandle
  {
    internal SemaphoreHandle( int initialCount, int maximumCount, string name )
    {
      // The handle is assigned to the base WaitHandle, so WaitOne and disposal act on the native
      // semaphore. No check is made here for a failed create.
      IntPtr handle = NativeMethods.CreateSemaphore( IntPtr.Zero, initialCount, maximumCount, name );
      Handle = handle;
    }

    internal int Release()
    {
      return Release( 1 );
    }

    internal int Release( int releaseCount )
    {
      int previousCount = 0;
      // releaseCount must be positive, and the count after release must not exceed maximumCount,
      // or the native call returns false and this throws.
      if ( !NativeMethods.ReleaseSemaphore( Handle, releaseCount, out previousCount ) )
      {
        throw new Exception();
      }
      return previousCount;
    }
  }
}
