/*
 * Computes the eigenvalues, and optionally the left and right eigenvectors, of a square complex
 * matrix by handing a copy of it to a kernel routine, with or without balancing first. The
 * internal Balance, Jobvl and Jobvr settings are read during Factor, so they must be set before it
 * is called. Each Factor replaces all results; before any call they are empty and IsGood is false.
 */
using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// Eigenvalues and left and right eigenvectors of a general <see cref="DoubleComplexMatrix"/>.
  /// Each eigenvector has unit length and its largest component real.
  /// </summary>
  [Serializable]
  public class DoubleComplexEigDecomp
  {
    public DoubleComplexEigDecomp() { }

    // Factors A with the balancing chosen by Balance.
    public void Factor( DoubleComplexMatrix A )
    {
      Factor( A, true );
    }

    // Factors A without balancing it first.
    public void FactorNoPreconditioning( DoubleComplexMatrix A )
    {
      Factor( A, false );
    }

    public bool IsGood
    {
      get { return isGood_; }
    }

    public DoubleComplexVector EigenValues
    {
      get { return eigenValues_; }
    }

    public DoubleComplexMatrix LeftEigenVectors
    {
      get { return leftEigenVectors_; }
    }

    public DoubleComplexMatrix RightEigenVectors
    {
      get { return rightEigenVectors_; }
    }

    internal char Balance
    {
      get { return balance_; }
      // Stored upper-case so that Factor's tests against 'N' also catch a lower-case 'n'; the same
      // holds for Jobvl and Jobvr.
      set { balance_ = char.ToUpper( value ); }
    }

    internal char Jobvl
    {
      get { return jobvl_; }
      set { jobvl_ = char.ToUpper( value ); }
    }

    internal char Jobvr
    {
      get { return jobvr_; }
      set { jobvr_ = char.ToUpper( value ); }
    }

    private void Factor( DoubleComplexMatrix A, bool precondition )
    {
      if( A.Rows != A.Cols )
      {
        throw new MatrixNotSquareException( Exceptions.SquareFactorizerNotSquare );
      }
      int n = A.Rows;
      // LAPACK overwrites its input, so a copy is passed; a 1 x 1 placeholder stands for
      // vectors that are not asked for.
      DoubleComplexMatrix tempA = (DoubleComplexMatrix)A.Clone();
      DoubleComplexVector w = new DoubleComplexVector( n );
      DoubleComplexMatrix VL = ( jobvl_ == 'N' ) ? new DoubleComplexMatrix( 1, 1 ) : new DoubleComplexMatrix( n, n );
      DoubleComplexMatrix VR = ( jobvr_ == 'N' ) ? new DoubleComplexMatrix( 1, 1 ) : new DoubleComplexMatrix( n, n );
      // The balanced path passes the balancing choice and two length-n scratch vectors whose
      // contents are discarded; the other path takes only the vector choices.
      int info = precondition
        ? NMathKernel.MatrixKernel.GeneralEigDecomp( balance_, jobvl_, jobvr_, 'N', n, tempA.DataBlock, tempA.Rows,
          w.DataBlock, VL.DataBlock, VL.Rows, VR.DataBlock, VR.Rows, new DoubleVector( n ).DataBlock,
          new DoubleVector( n ).DataBlock )
        : NMathKernel.MatrixKernel.EigDecompNoPreCondition( jobvl_, jobvr_, n, tempA.DataBlock, tempA.Rows,
          w.DataBlock, VL.DataBlock, VL.Rows, VR.DataBlock, VR.Rows );
      if( info < 0 )
      {
        throw new InvalidArgumentException( String.Format( Exceptions.BadLapack, -info ) );
      }
      // A positive info is not thrown: results are still stored and only IsGood reports the
      // failure.
      isGood_ = ( info == 0 );
      eigenValues_ = w;
      // Sides not requested are reported as 0 x 0 matrices instead of the 1 x 1 placeholder.
      leftEigenVectors_ = ( jobvl_ == 'N' ) ? new DoubleComplexMatrix( 0, 0 ) : VL;
      rightEigenVectors_ = ( jobvr_ == 'N' ) ? new DoubleComplexMatrix( 0, 0 ) : VR;
    }

    private bool isGood_;
    private DoubleComplexVector eigenValues_ = new DoubleComplexVector( 0 );
    private DoubleComplexMatrix leftEigenVectors_ = new DoubleComplexMatrix( 0, 0 );
    private DoubleComplexMatrix rightEigenVectors_ = new DoubleComplexMatrix( 0, 0 );
    /// <summary>
    /// By default the balancing choice is 'B' and both eigenvector sets are computed.
    /// </summary>
    private char balance_ = 'B';
    private char jobvl_ = 'V';
    private char jobvr_ = 'V';
  }
}
