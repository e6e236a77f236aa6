using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// The QR decomposition A P = Q R of a <see cref="DoubleMatrix"/>, kept in LAPACK's compact
  /// form: R in the upper triangle, the Householder reflectors below it, their scalars in tau.
  /// </summary>
  [Serializable]
  public class DoubleQRDecomp : ICloneable
  {
    private DoubleMatrix QR_;
    private DoubleVector tau_;
    private int[] jpvt_;
    private bool pivoting_ = true;

    private DoubleMatrix Q_;
    private DoubleMatrix QFull_;
    private DoubleMatrix R_;
    private DoubleMatrix P_;

    // Factors a copy of A, or A itself when inPlace is set. With pivoting, nonzero entries of
    // initialIndices mark columns moved to the front. computeQ forms Q at once.
    internal DoubleQRDecomp( DoubleMatrix A, bool doPivoting, int[] initialIndices, bool inPlace, bool computeQ )
    {
      pivoting_ = doPivoting;
      tau_ = new DoubleVector( Math.Min( A.Rows, A.Cols ) );
      if( inPlace )
      {
        QR_ = A;
        QR_.EnsureCompactStride();
      }
      else
        QR_ = NMathFunctions.CopyNonNaNDouble( A );
      if( pivoting_ ) jpvt_ = initialIndices;
      Factorize( pivoting_ );
      if( computeQ ) Q_ = Q;
    }

    public DoubleQRDecomp() { }

    public DoubleQRDecomp( DoubleMatrix A ) : this( A, true, new int[A.Cols], false, false ) { }

    public int Rows
    {
      get { return QR_.Rows; }
    }

    public int Cols
    {
      get { return QR_.Cols; }
    }

    public DoubleMatrix P
    {
      get
      {
        if( P_ == null )
        {
          // Column i has its 1 in row jpvt_[i].
          P_ = new DoubleMatrix( Cols, Cols );
          if( pivoting_ )
          {
            for( int i = 0; i < jpvt_.Length; i++ )
              P_.Col( i )[jpvt_[i]] = 1.0;
          }
          else
            P_.Diagonal().Set( Slice.All, 1.0 );
        }
        return P_;
      }
    }

    // The first min(Rows, Cols) columns of Q.
    public DoubleMatrix Q
    {
      get
      {
        int k = ( QR_.Rows < QR_.Cols ) ? QR_.Rows : QR_.Cols;
        if( Q_ == null )
        {
          Q_ = (DoubleMatrix)QR_.Clone();
          NMathKernel.MatrixKernel.GetQFromQR( Q_.Rows, k, tau_.Length, Q_.DataBlock, Q_.Rows, tau_.DataBlock );
        }
        return Q_[new Slice( 0, Q_.Rows ), new Slice( 0, k )];
      }
    }

    // The whole Rows x Rows orthogonal matrix Q.
    public DoubleMatrix QFull
    {
      get
      {
        if( QFull_ == null )
        {
          int k = ( QR_.Rows < QR_.Cols ) ? QR_.Rows : QR_.Cols;
          QFull_ = new DoubleMatrix( QR_.Rows, QR_.Rows );
          QFull_[Slice.All, new Slice( 0, k )] = QR_[Slice.All, new Slice( 0, k )];
          NMathKernel.MatrixKernel.GetQFromQR( QR_.Rows, QR_.Rows, tau_.Length, QFull_.DataBlock, QFull_.Rows,
            tau_.DataBlock );
        }
        return QFull_;
      }
    }

    public DoubleMatrix R
    {
      get
      {
        if( R_ == null )
        {
          int k;
          // Tall or square: R is the top Cols x Cols block; wide: R keeps all Cols columns.
          if( QR_.Rows >= QR_.Cols )
          {
            k = QR_.Cols;
            Slice sl = new Slice( 0, QR_.Cols );
            R_ = QR_[sl, sl];
            R_.DeepenThisCopy();
          }
          else
          {
            k = QR_.Rows;
            R_ = (DoubleMatrix)QR_.Clone();
          }
          // zero out the reflector data below the diagonal
          for( int i = 1; i < k; i++ )
            R_.Diagonal( -i ).Set( Slice.All, 0.0 );
        }
        return R_;
      }
    }

    public DoubleVector Px( DoubleVector x )
    {
      if( x.Length != QR_.Cols )
        throw new MismatchedSizeException( "Input vector must have size equal to the number of QR colums.",
          QR_.Cols, QR_.Cols, x.Length );

      DoubleVector xPrime = new DoubleVector( x.Length );
      if( pivoting_ )
      {
        for( int i = 0; i < xPrime.Length; i++ )
          xPrime[jpvt_[i]] = x[i];
      }
      else
        xPrime[Slice.All] = x;

      return xPrime;
    }

    public DoubleVector PTx( DoubleVector x )
    {
      if( x.Length != QR_.Cols )
        throw new MismatchedSizeException( "Input vector must have size equal to the number of QR colums.",
          QR_.Cols, QR_.Cols, x.Length );

      DoubleVector xPrime = new DoubleVector( x.Length );
      if( pivoting_ )
      {
        for( int i = 0; i < xPrime.Length; i++ )
          xPrime[i] = x[jpvt_[i]];
      }
      else
        xPrime[Slice.All] = x;

      return xPrime;
    }

    public DoubleMatrix QM( DoubleMatrix M )
    {
      int k = ( QR_.Cols < QR_.Rows ) ? QR_.Cols : QR_.Rows;
      if( M.Rows != k )
        throw new MismatchedSizeException( "Number of rows in input " +
          "matrix must equal smaller of rows or columns in QR decomp",
          QR_.Rows, k, M.Rows, M.Cols );

      // M is padded below with zero rows, so applying the full Q gives the first k columns of Q
      // times M.
      DoubleMatrix prod = new DoubleMatrix( QR_.Rows, M.Cols );
      prod[new Slice( 0, M.Rows ), Slice.All] = M;
      DoubleMultiplyByQ( prod, 'N' );
      return prod;
    }

    public DoubleMatrix QTM( DoubleMatrix M )
    {
      if( M.Rows != QR_.Rows )
        throw new MismatchedSizeException( "Number of rows in input matrix " +
          "matrix must equal number of rows in QR decomp",
          QR_.Rows, QR_.Cols, M.Rows, M.Cols );

      int k = ( QR_.Rows < QR_.Cols ) ? QR_.Rows : QR_.Cols;
      DoubleMatrix prod = (DoubleMatrix)M.Clone();
      DoubleMultiplyByQ( prod, 'T' );
      return prod[new Slice( 0, k ), Slice.All];
    }

    public DoubleVector Qx( DoubleVector x )
    {
      DoubleMatrix M = new DoubleMatrix( x );
      return QM( M ).Col( 0 );
    }

    public DoubleVector QTx( DoubleVector x )
    {
      DoubleMatrix M = new DoubleMatrix( x );
      return QTM( M ).Col( 0 );
    }

    public DoubleVector Rx( DoubleVector x )
    {
      if( x.Length != Cols )
        throw new MismatchedSizeException( "Input vector must have size equal to the number of R colums.",
          Rows, Cols, x.Length );

      DoubleVector prod;
      if( QR_.Cols <= QR_.Rows )
      {
        // Only the upper triangle of the leading Cols x Cols block is read.
        prod = (DoubleVector)x.Clone();
        NMathKernel.MatrixKernel.TriangularProduct(
          'U', 'N', QR_.Cols, QR_.DataBlock, QR_.Rows, prod.DataBlock, prod.Stride );
      }
      else
      {
        // Row i of R is zero before column i.
        prod = new DoubleVector( Rows );
        Range r = new Range( 0, 0 );
        for( int i = 0; i < prod.Length; i++ )
        {
          r.Set( i, Position.End, 1 );
          prod[i] = NMathFunctions.Dot( QR_.Row( i )[r], x[r] );
        }
      }
      return prod;
    }

    public DoubleVector RInvx( DoubleVector x )
    {
      if( QR_.Rows < QR_.Cols ) throw new SingularMatrixException(
        "R is singular, and a linear system cannot be solved with it." );
      if( x.Length != Cols )
        throw new MismatchedSizeException( "Input vector must have size" +
          "equal to the number of columns in R", Rows, Cols, x.Length );

      DoubleVector result = (DoubleVector)x.Clone();
      NMathKernel.Kernel.SolveTriSystem( 'U', 'N', result.Length, 1, QR_.DataBlock, QR_.Rows, result.DataBlock,
        result.Length );
      return result;
    }

    public object Clone()
    {
      DoubleQRDecomp decomp = new DoubleQRDecomp();
      decomp.pivoting_ = pivoting_;
      decomp.QR_ = (DoubleMatrix)QR_.Clone();
      decomp.jpvt_ = ( jpvt_ == null ) ? null : (int[])jpvt_.Clone();
      decomp.tau_ = (DoubleVector)tau_.Clone();
      return decomp;
    }

    private void DoubleMultiplyByQ( DoubleMatrix c, char trans )
    {
      // Applies Q or its transpose from the left, overwriting c; c.Rows must equal QR_.Rows.
      NMathKernel.MatrixKernel.MultiplyByQFromQR( 'L', trans, c.Rows, c.Cols, tau_.Length,
        QR_.DataBlock, QR_.Rows, tau_.DataBlock, c.DataBlock, c.Rows );
    }

    private void Factorize( bool doPivoting )
    {
      if( doPivoting )
        NMathKernel.MatrixKernel.QRDecompWithPivoting(
          QR_.Rows, QR_.Cols, QR_.DataBlock, QR_.Rows, jpvt_, tau_.DataBlock );
      else
        NMathKernel.MatrixKernel.QRDecomp( QR_.Rows, QR_.Cols, QR_.DataBlock, QR_.Rows, tau_.DataBlock );
    }
  }

  /// <summary>
  /// Makes <see cref="DoubleQRDecomp"/> instances, with or without column pivoting.
  /// </summary>
  [Serializable]
  public class DoubleQRDecompServer : ICloneable
  {
    private bool pivoting_ = true;

    public bool Pivoting
    {
      get { return pivoting_; }
      set { pivoting_ = value; }
    }

    public DoubleQRDecomp GetDecomp( DoubleMatrix A )
    {
      return new DoubleQRDecomp( A, pivoting_, new int[A.Cols], false, false );
    }

    public object Clone()
    {
      DoubleQRDecompServer server = new DoubleQRDecompServer();
      server.pivoting_ = pivoting_;
      return server;
    }
  }
}
