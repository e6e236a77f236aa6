using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// The singular value decomposition A = U S V' of a <see cref="DoubleComplexMatrix"/>: singular values in
  /// decreasing order, left vectors in the columns of U and right vectors in the columns of V.
  /// </summary>
  [Serializable]
  public class DoubleComplexSVDecomp
  {
    public DoubleComplexSVDecomp() { }

    public DoubleComplexSVDecomp( DoubleComplexMatrix A )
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

    public DoubleComplexMatrix LeftVectors
    {
      get { return leftVectors_; }
    }

    public DoubleComplexMatrix RightVectors
    {
      get { return rightVectors_; }
    }

    public DoubleVector SingularValues
    {
      get { return singularValues_; }
    }

    public double SingularValue( int k )
    {
      return singularValues_[k];
    }

    internal void ComputeDecomposition( DoubleComplexMatrix A, bool destructive, bool computeLeftVectors,
      bool computeRightVectors, bool computeFull )
    {
      rows_ = A.Rows;
      cols_ = A.Cols;
      int k = ( A.Rows < A.Cols ? A.Rows : A.Cols );
      // The kernel overwrites the matrix it is given and takes Rows as its leading dimension.
      DoubleComplexMatrix MAT = A;
      if( destructive )
        MAT.EnsureCompactStride();
      else
        MAT = (DoubleComplexMatrix)A.Clone();
      // 'A' asks for all m (or n) vectors, 'S' for the first min(m,n), 'N' for none; a 1 x 1
      // placeholder stands for a side that is not computed.
      char jobu = computeLeftVectors ? ( computeFull ? 'A' : 'S' ) : 'N';
      char jobvt = computeRightVectors ? ( computeFull ? 'A' : 'S' ) : 'N';
      DoubleComplexMatrix U = ( jobu == 'N' ) ? new DoubleComplexMatrix( 1, 1 ) : new DoubleComplexMatrix( A.Rows, computeFull ? A.Rows : k );
      DoubleComplexMatrix VT = ( jobvt == 'N' ) ? new DoubleComplexMatrix( 1, 1 ) : new DoubleComplexMatrix( computeFull ? A.Cols : k, A.Cols );
      singularValues_ = new DoubleVector( k );
        info_ = NMathKernel.MatrixKernel.SVDFromGeneral( jobu, jobvt, MAT.Rows, MAT.Cols, MAT.DataBlock, MAT.Rows,
          singularValues_.DataBlock, U.DataBlock, U.Rows, VT.DataBlock, VT.Rows );
      if( info_ < 0 )
        throw new NMathException( String.Format( "Parameter {0} is out of bounds.", -info_ ) );
      if( !computeLeftVectors )
        U.ResizeAndClear( 0, 0 );
      if( !computeRightVectors )
        VT.ResizeAndClear( 0, 0 );
      leftVectors_ = U;
      rightVectors_ = VT.ConjTranspose();
    }

    private int rows_;
    private int cols_;
    private DoubleComplexMatrix leftVectors_;
    private DoubleComplexMatrix rightVectors_;
    private DoubleVector singularValues_;
    private int info_;
  }

  /// <summary>
  /// Makes <see cref="DoubleComplexSVDecomp"/> instances with the chosen vectors: none, condensed
  /// (min(m,n) of them) or, with ComputeFull, complete bases.
  /// </summary>
  [Serializable]
  public class DoubleComplexSVDecompServer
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

    public DoubleComplexSVDecomp GetDecomp( DoubleComplexMatrix A )
    {
      DoubleComplexSVDecomp svd = new DoubleComplexSVDecomp();
      svd.ComputeDecomposition( A, false, computeLeftVectors_, computeRightVectors_, computeFull_ );
      return svd;
    }

    private bool computeLeftVectors_ = true;
    private bool computeRightVectors_ = true;
    private bool computeFull_;
  }
}
