using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// The singular value decomposition A = U S V' of a <see cref="DoubleMatrix"/>: singular values in
  /// decreasing order, left vectors in the columns of U and right vectors in the columns of V.
  /// </summary>
  [Serializable]
  public class DoubleSVDecomp
  {
    public DoubleSVDecomp() { }

    public DoubleSVDecomp( DoubleMatrix A )
    {
      // Left and right vectors in condensed form (min(m,n) columns), on a copy of A.
      ComputeDecomposition( A, false, true, true, false, true );
    }

    public int Rows
    {
      get { return rows_; }
    }

    public int Cols
    {
      get { return cols_; }
    }

    public DoubleMatrix LeftVectors
    {
      get { return leftVectors_; }
    }

    public DoubleMatrix RightVectors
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

    // The number of leading singular values that are positive; truncated values are zero.
    public int Rank
    {
      get
      {
        int k = 0;
        while( k < singularValues_.Length && singularValues_[k] > 0 )
        {
          ++k;
        }
        return k;
      }
    }

    // true if the kernel's iteration did not converge.
    public bool Fail
    {
      get { return info_ != 0; }
    }

    // Factors A itself, which is overwritten.
    public void FactorInPlace( DoubleMatrix A )
    {
      ComputeDecomposition( A, true, true, true, false, true );
    }

    // Sets the singular values below tolerance to zero and drops their vectors.
    public void Truncate( double tolerance )
    {
      if( tolerance <= 0 ) return;
      for( int j = 0; j < singularValues_.Length; j++ )
      {
        if( singularValues_[j] < tolerance )
        {
          singularValues_.Set( new Range( j, Position.End ), 0 );
          leftVectors_.Resize( leftVectors_.Rows, j );
          rightVectors_.Resize( rightVectors_.Rows, j );
          return;
        }
      }
    }

    internal void ComputeDecomposition( DoubleMatrix A, bool destructive, bool computeLeftVectors,
      bool computeRightVectors, bool computeFull, bool divideAndConquer )
    {
      rows_ = A.Rows;
      cols_ = A.Cols;
      int k = ( A.Rows < A.Cols ? A.Rows : A.Cols );
      // The kernel overwrites the matrix it is given and takes Rows as its leading dimension.
      DoubleMatrix MAT = A;
      if( destructive )
        MAT.EnsureCompactStride();
      else
        MAT = (DoubleMatrix)A.Clone();
      // 'A' asks for all m (or n) vectors, 'S' for the first min(m,n), 'N' for none; a 1 x 1
      // placeholder stands for a side that is not computed.
      char jobu = computeLeftVectors ? ( computeFull ? 'A' : 'S' ) : 'N';
      char jobvt = computeRightVectors ? ( computeFull ? 'A' : 'S' ) : 'N';
      DoubleMatrix U = ( jobu == 'N' ) ? new DoubleMatrix( 1, 1 ) : new DoubleMatrix( A.Rows, computeFull ? A.Rows : k );
      DoubleMatrix VT = ( jobvt == 'N' ) ? new DoubleMatrix( 1, 1 ) : new DoubleMatrix( computeFull ? A.Cols : k, A.Cols );
      singularValues_ = new DoubleVector( k );
      if( divideAndConquer && jobu == jobvt )
        info_ = NMathKernel.MatrixKernel.SVDFromGeneralDC( jobu, MAT.Rows, MAT.Cols, MAT.DataBlock, MAT.Rows,
          singularValues_.DataBlock, U.DataBlock, U.Rows, VT.DataBlock, VT.Rows );
      else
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
    private DoubleMatrix leftVectors_;
    private DoubleMatrix rightVectors_;
    private DoubleVector singularValues_;
    private int info_;
  }

  /// <summary>
  /// Makes <see cref="DoubleSVDecomp"/> instances with the chosen vectors: none, condensed
  /// (min(m,n) of them) or, with ComputeFull, complete bases.
  /// </summary>
  [Serializable]
  public class DoubleSVDecompServer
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

    // Chooses the divide-and-conquer kernel when both sides ask for the same vectors.
    public bool UseDivideAndConquer
    {
      set { useDivideAndConquer_ = value; }
      get { return useDivideAndConquer_; }
    }

    public DoubleSVDecomp GetDecomp( DoubleMatrix A )
    {
      DoubleSVDecomp svd = new DoubleSVDecomp();
      svd.ComputeDecomposition( A, false, computeLeftVectors_, computeRightVectors_, computeFull_,
        useDivideAndConquer_ );
      return svd;
    }

    private bool computeLeftVectors_ = true;
    private bool computeRightVectors_ = true;
    private bool computeFull_;
    private bool useDivideAndConquer_ = true;
  }
}
