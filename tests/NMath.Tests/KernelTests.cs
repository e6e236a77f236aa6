/*
 * Tests NMath on views and kernels: arithmetic and Delta over a reversed slice, NaN-skipping
 * statistics over a strided slice, and a matrix product plus a constant.
 */
using CenterSpace.NMath.Core;
using Xunit;
using static NMath.Tests.StructuredMatrixTests;

namespace NMath.Tests
{
  public class KernelTests
  {
    [Fact]
    public void ReversedViewKeepsOperandOrderAndDeltaConvention()
    {
      var v = new DoubleVector( 1, 2, 4, 8 );
      var r = v[ new Slice( 3, 4, -1 ) ];
      Assert.Equal( new DoubleVector( 8, 4, 2, 1 ), r );
      Assert.Equal( new DoubleVector( 2, 6, 8, 9 ), 10 - r );
      Assert.Equal( new DoubleVector( 2, 4, 8, 16 ), 16 / r );
      Assert.Equal( new DoubleVector( 9, 6, 6, 9 ), v + r );
      // SmoothCubicSpline reads Delta( x )[1..End]: the differences start at index 1.
      Assert.Equal( new DoubleVector( 8, -4, -2, -1 ), NMathFunctions.Delta( r ) );
    }

    [Fact]
    public void NaNStatisticsOfAStridedViewSkipNaNs()
    {
      // Positions 0, 2, 4, 6 and 8 give 1, NaN, 2, 3, 4. The mean 2.5 and the variance 5/3
      // (divisor 3) come from the four numbers, and the max index 4 still counts the NaN's
      // position.
      var w = new DoubleVector( 1, 99, double.NaN, 99, 2, 99, 3, 99, 4 )[ new Slice( 0, 5, 2 ) ];
      Assert.Equal( 4, NMathFunctions.NaNCount( w ) );
      Assert.Equal( 2.5, NMathFunctions.NaNMean( w ), 12 );
      Assert.Equal( 5.0 / 3.0, NMathFunctions.NaNVariance( w ), 12 );
      Assert.Equal( 4, NMathFunctions.NaNMaxIndex( w ) );
      Assert.Equal( 1, NMathFunctions.NaNMinValue( w ) );
    }

    [Fact]
    public void ProductPlusConstKeepsTheConstant()
    {
      var A = Dense( new double[,] { { 1, 2 }, { 3, 4 } } );
      var I = Dense( new double[,] { { 1, 0 }, { 0, 1 } } );
      Assert.Equal( Dense( new double[,] { { 2, 3 }, { 4, 5 } } ), NMathFunctions.ProductPlusConst( A, I, 1 ) );
    }
  }
}
