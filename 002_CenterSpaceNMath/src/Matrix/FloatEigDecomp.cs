using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// Eigenvalues and right eigenvectors of a general <see cref="FloatMatrix"/>.
  /// </summary>
  [Serializable]
  public class FloatEigDecomp
  {
    public FloatEigDecomp() { }

    // Factors A without balancing it first. Eigenvalues are wr + i wi; a complex pair keeps
    // the real and imaginary parts of its vector in two adjacent columns of VR.
    public void FactorNoPreconditioning( FloatMatrix A )
    {
      if( A.Rows != A.Cols )
      {
        throw new MatrixNotSquareException( Exceptions.SquareFactorizerNotSquare );
      }
      int n = A.Rows;
      FloatMatrix tempA = (FloatMatrix)A.Clone();
      wr_ = new FloatVector( n );
      wi_ = new FloatVector( n );
      VR_ = new FloatMatrix( n, n );
      FloatMatrix VL = new FloatMatrix( 1, 1 );
      int info = NMathKernel.MatrixKernel.EigDecompNoPreCondition( 'N', 'V', n, tempA.DataBlock, tempA.Rows,
        wr_.DataBlock, wi_.DataBlock, VL.DataBlock, VL.Rows, VR_.DataBlock, VR_.Rows );
      if( info < 0 )
      {
        throw new InvalidArgumentException( String.Format( Exceptions.BadLapack, -info ) );
      }
    }

    private FloatVector wr_;
    private FloatVector wi_;
    private FloatMatrix VR_;
  }
}
