using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// The singular value decomposition A = U S V' of a <see cref="FloatMatrix"/>: singular values in
  /// decreasing order, left vectors in the columns of U and right vectors in the columns of V.
  /// </summary>
  [Serializable]
  public class FloatSVDecomp
  {
    public FloatSVDecomp() { }

    public FloatSVDecomp( FloatMatrix A )
    {
      // Left and right vectors in condensed form (min(m,n) columns), on a copy of A.
      ComputeDecomposition( A, false, true, true, false );
    }

    public int Rows
    {
      get { return rows_; }
    }

    public int Cols
    {
      get { return cols_; }
    }

    public FloatMatrix LeftVectors
    {
      get { return leftVectors_; }
    }

    public FloatMatrix RightVectors
    {
      get { return rightVectors_; }
    }

    public FloatVector SingularValues
    {
      get { return singularValues_; }
    }

    public float SingularValue( int k )
    {
      return singularValues_[k];
    }

    internal void ComputeDecomposition( FloatMatrix A, bool destructive, bool computeLeftVectors,
      bool computeRightVectors, bool computeFull )
    {
      rows_ = A.Rows;
      cols_ = A.Cols;
      int k = ( A.Rows < A.Cols ? A.Rows : A.Cols );
      // The kernel overwrites the matrix it is given and takes Rows as its leading dimension.
      FloatMatrix MAT = A;
      if( destructive )
        MAT.EnsureCompactStride();
      else
        MAT = (FloatMatrix)A.Clone();
      // 'A' asks for all m (or n) vectors, 'S' for the first min(m,n), 'N' for none; a 1 x 1
      // placeholder stands for a side that is not computed.
      char jobu = computeLeftVectors ? ( computeFull ? 'A' : 'S' ) : 'N';
      char jobvt = computeRightVectors ? ( computeFull ? 'A' : 'S' ) : 'N';
      FloatMatrix U = ( jobu == 'N' ) ? new FloatMatrix( 1, 1 ) : new FloatMatrix( A.Rows, computeFull ? A.Rows : k );
      FloatMatrix VT = ( jobvt == 'N' ) ? new FloatMatrix( 1, 1 ) : new FloatMatrix( computeFull ? A.Cols : k, A.Cols );
      singularValues_ = new FloatVector( k );
        info_ = NMathKernel.MatrixKernel.SVDFromGeneral( jobu, jobvt, MAT.Rows, MAT.Cols, MAT.DataBlock, MAT.Rows,
          singularValues_.DataBlock, U.DataBlock, U.Rows, VT.DataBlock, VT.Rows );
      if( info_ < 0 )
        throw new NMathException( String.Format( "Parameter {0} is out of bounds.", -info_ ) );
      if( !computeLeftVectors )
        U.ResizeAndClear( 0, 0 );
      if( !computeRightVectors )
        VT.ResizeAndClear( 0, 0 );
      leftVectors_ = U;
      rightVectors_ = VT.Transpose();
    }

    private int rows_;
    private int cols_;
    private FloatMatrix leftVectors_;
    private FloatMatrix rightVectors_;
    private FloatVector singularValues_;
    private int info_;
  }

  /// <summary>
  /// Makes <see cref="FloatSVDecomp"/> instances with the chosen vectors: none, condensed
  /// (min(m,n) of them) or, with ComputeFull, complete bases.
  /// </summary>
  [Serializable]
  public class FloatSVDecompServer
  {
    public bool ComputeLeftVectors
    {
      set { computeLeftVectors_ = value; }
      get { return computeLeftVectors_; }
    }

    public bool ComputeRightVectors
    {
      set { computeRightVectors_ = value; }
      get { return computeRightVectors_; }
    }

    public bool ComputeFull
    {
      set { computeFull_ = value; }
      get { return computeFull_; }
    }

    public FloatSVDecomp GetDecomp( FloatMatrix A )
    {
      FloatSVDecomp svd = new FloatSVDecomp();
      svd.ComputeDecomposition( A, false, computeLeftVectors_, computeRightVectors_, computeFull_ );
      return svd;
    }

    private bool computeLeftVectors_ = true;
    private bool computeRightVectors_ = true;
    private bool computeFull_;
  }
}
