using System;
using MathNet.Numerics.LinearAlgebra;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Savitzky-Golay smoothing: the value at each point is that of the polynomial of the given
  /// degree fitted by least squares to the window of numberLeft points before it, the point and
  /// numberRight points after it.
  /// </summary>
  [Serializable]
  public class SavitzkyGolay
  {
    private readonly int numberLeft_;
    private readonly int numberRight_;
    private readonly int degree_;

    public SavitzkyGolay( int numberLeft, int numberRight, int degree )
    {
      if ( numberLeft < 0 || numberRight < 0 || degree < 0 || degree > numberLeft + numberRight )
        throw new InvalidArgumentException( String.Format( "numberLeft={0}, numberRight={1}, degree={2}: " +
          "the window must hold more points than the polynomial degree.", numberLeft, numberRight, degree ) );
      numberLeft_ = numberLeft;
      numberRight_ = numberRight;
      degree_ = degree;
    }

    /// <summary>
    /// The window weights, leftmost first: weight n is the n-th entry of the first row of
    /// (AᵀA)⁻¹Aᵀ, where A[n, j] = (n - numberLeft)^j. For (2, 2, 2) they are (-3, 12, 17, 12, -3)/35.
    /// </summary>
    public DoubleVector SavitzkyGolaySmoothingCoefficients()
    {
      int width = numberLeft_ + numberRight_ + 1;
      Matrix<double> a = Matrix<double>.Build.Dense( width, degree_ + 1, ( n, j ) => Math.Pow( n - numberLeft_, j ) );
      Vector<double> b = ( a.TransposeThisAndMultiply( a ) ).Solve( Vector<double>.Build.Dense( degree_ + 1, j => j == 0 ? 1.0 : 0.0 ) );
      DoubleVector coefficients = new DoubleVector( width );
      for ( int n = 0; n < width; n++ )
        coefficients[n] = a.Row( n ) * b;
      return coefficients;
    }
  }
}
