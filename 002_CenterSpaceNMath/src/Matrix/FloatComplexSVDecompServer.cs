using System;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{

  /// <summary>
  /// An object that returns a singular-value decomposition (<see cref="FloatComplexSVDecomp"/>)
  /// of a complex rectangular matrix.
  /// </summary>
  /// <remarks>
  /// <para>A singular-value decomposition factors an <i>m</i> x <i>n</i> matrix <i>A</i> into
  /// the product of three matrices: <i>A = U D V<sup>H</sup></i>, where <i>D</i> is an <i>m</i> x <i>n</i> diagonal
  /// matrix whose diagonal elements are the singular values of <i>A</i>. Also, <i>U</i> is an <i>m</i> x <i>m</i> unitary
  /// matrix whose columns are the left singular vectors of <i>A</i>, and <i>V<sup>H</sup></i> is an <i>n</i>
  /// x <i>n</i> unitary matrix whose rows, when transposed, constitute the right singular vectors of <i>A</i>.
  /// Only the singular values and singular vectors are stored in the
  /// <see cref="FloatComplexSVDecomp"/> class.
  /// </para>
  /// <para>The singular-value decomposition of a complex rectangular matrix <i>A</i> is computed using the
  /// <see cref="M:GetDecomp(FloatComplexMatrix)"/> method. Three properties
  /// control various options.</para>
  /// <para>The first flag (default: true) controls whether the left singular vectors are computed. If the
  /// left vectors are not needed, this should be set to false to avoid unnecessary computation.</para>
  /// <para>The second flag (default: true) controls whether the right singular vectors are computed. If they
  /// are not needed, this should be set to false to avoid unnecessary computation.</para>
  /// <para>The third flag (default: false) controls whether the decomposition is full. When <i>m</i>
  /// <i>&gt;</i> <i>n</i> by setting this flag to true, one has the option of requesting the full <i>m</i> x
  /// <i>m</i> matrix <i>U</i>. Also, when <i>m</i> <i>&gt;</i> <i>n</i> one can request the full <i>n</i> x
  /// <i>n</i> matrix <i>V<sup>T</sup></i>. These flags are important for storage efficiency when <i>m</i>
  /// and <i>n</i> are large. When <i>m</i> <i>&lt;</i> <i>n</i> the flag simply requests that all singular vectors
  /// are computed.</para>
  /// <para>Passing a matrix to the GetDecomp() method with <see cref="P:InPlace"/> set to true
  /// overwrites the user's matrix.</para>
  /// </remarks>
  /// <seealso cref="FloatComplexSVDecomp"/>
  /// <seealso cref="FloatComplexMatrix"/>
  /// <seealso cref="FloatComplexSVDLeastSq"/>
  [Serializable]
  public class FloatComplexSVDecompServer : ICloneable
  {
    /// <summary>Creates a singular-value decomposition server.</summary>
    public FloatComplexSVDecompServer() { }

    #region Public Properties

    /// <summary>
    /// Indicates whether left singular vectors are computed.
    /// </summary>
    /// <value>
    /// The default value of ComputeLeftVectors is true.
    /// </value>
    /// <remarks>
    /// The singular-value decomposition of a complex <i>m x n</i> matrix <i>A</i> is computed using the
    /// <see cref="M:GetDecomp(FloatComplexMatrix)"/> method.  By default, the left singular vectors will be
    /// computed when GetDecomp is called.  The ComputeLeftVectors property provides
    /// the option to suspend the computing of the left singular vectors, thus
    /// reducing the number of computational steps.
    /// </remarks>
    public bool ComputeLeftVectors
    {
      set { computeLeftVectors_ = value; }
      get { return computeLeftVectors_; }
    }

    /// <summary>
    /// Indicates whether right singular vectors are computed.
    /// </summary>
    /// <value>
    /// The default value of ComputeRightVectors is true.
    /// </value>
    /// <remarks>
    /// The singular-value decomposition of an <i>m x n</i> matrix <i>A</i> is computed using the
    /// <see cref="M:GetDecomp(FloatComplexMatrix)"/> method.  By default, the right singular vectors will be
    /// computed when GetDecomp is called.  The ComputeRightVectors property provides
    /// the option to suspend the computing of the right singular vectors, thus
    /// reducing the number of computational steps.
    /// </remarks>
    public bool ComputeRightVectors
    {
      set { computeRightVectors_ = value; }
      get { return computeRightVectors_; }
    }

    /// <summary>
    /// Indicates whether the decomposition is full.
    /// </summary>
    /// <remarks>
    /// <para>When the decomposition is full and <i>m</i> <i>&gt;</i> <i>n</i>, the singular value decomposition
    /// computes the full <i>m x m</i>
    /// left singular vector matrix and the full <i>n x n</i> right singular vector matrix. Similarly
    /// when the decomposition is full and <i>m</i> <i>&lt;</i> <i>n</i>, the singular value decomposition
    /// computes the full <i>n x n</i>
    /// right singular vector matrix and the full <i>m x m</i> left singular vector matrix.
    /// These options are important for storage efficiency when <i>m</i> and <i>n</i> are large. When
    /// <i>m</i> <i>&lt;</i> <i>n</i> setting this flag simply requests that all the singular vectors are
    /// computed, nothing else is changed.</para>
    /// <para>The default value is false.</para></remarks>
    public bool ComputeFull
    {
      set { computeFull_ = value; }
      get { return computeFull_; }
    }

    /// <summary>
    /// The tolerance value.
    /// </summary>
    public float Tolerance
    {
      get
      {
        return tolerance_;
      }
      set
      {
        tolerance_ = value;
      }
    }

    /// <summary>The singular value decomposition is performed in place.</summary>
    /// <remarks>
    /// <para>When InPlace is false (the default value), the singular-value decomposition is
    /// performed on a copy of the original matrix.</para>
    /// <para>When InPlace is true, the singular-value decomposition function will overwrite
    /// the original matrix.  This option can be used for large
    /// matrices to improve memory utilization.</para></remarks>
    public bool InPlace
    {
      set { inPlace_ = value; }
      get { return inPlace_; }
    }

    #endregion Public Properties

    /// <summary>Performs a singular-value decomposition.</summary>
    /// <remarks>
    /// Performs a singular-value decomposition on matrix <paramref name="A"/>
    /// using the current settings.
    /// </remarks>
    /// <param name="A">The matrix to decompose.</param>
    /// <returns>Singular value decomposition of type <see cref="FloatComplexSVDecomp"/>.</returns>
    public FloatComplexSVDecomp GetDecomp( FloatComplexMatrix A )
    {
      // Unlike the public constructors, this honours InPlace, the vector flags and ComputeFull,
      // and it truncates only when the tolerance is positive.
      FloatComplexSVDecomp svd = new FloatComplexSVDecomp();

      svd.ComputeDecomposition( A, inPlace_, computeLeftVectors_, computeRightVectors_,
        computeFull_ );

      if ( tolerance_ > 0 )
      {
        // Passing computeFull_ as keepAllVectors keeps full bases square: truncation then zeros
        // values only, while condensed results also lose their vector columns.
        svd.TruncateSingularValues( tolerance_, computeFull_ );
      }

      return svd;
    }

    /// <summary>Returns a copy of the singular-value decomposition server.</summary>
    /// <returns>A copy of the singular-value decomposition server.</returns>
    public object Clone()
    {
      FloatComplexSVDecompServer obj = new FloatComplexSVDecompServer();

      obj.computeLeftVectors_ = computeLeftVectors_;
      obj.computeRightVectors_ = computeRightVectors_;
      obj.computeFull_ = computeFull_;
      obj.tolerance_ = tolerance_;
      obj.inPlace_ = inPlace_;

      return obj;
    }

    private bool computeLeftVectors_ = true;
    private bool computeRightVectors_ = true;
    private bool computeFull_;
    /// <summary>
    /// Negative means truncation is off by default; any value of 0 or less has the same effect.
    /// </summary>
    private float tolerance_ = -1;
    /// <summary>
    /// When true, the matrix passed to GetDecomp is overwritten by the kernel and holds no useful
    /// data afterwards.
    /// </summary>
    private bool inPlace_;

  }

}
