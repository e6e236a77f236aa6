/*
 * Checks vector norms, slicing and parsing, descriptive statistics, matrix and vector products,
 * products written into views and over their own operands, complex conjugate transpose, norms and
 * clearing, and size checks. Range takes an inclusive start and end, while Slice takes a start and
 * a count: Range(0,1) and Slice(0,2) both cover the first two elements.
 */
using CenterSpace.NMath.Core;
using Xunit;
using static NMath.Tests.StructuredMatrixTests;

namespace NMath.Tests
{
  public class MatrixTests
  {
    [Fact]
    public void VectorNormsAndSlices()
    {
      var v = new DoubleVector( 3.0, 4.0 );
      // For (3,4) the two-norm is 5, the one-norm 3 + 4 = 7 and the infinity norm max(3,4) = 4.
      Assert.Equal( 5, v.TwoNorm(), 12 );
      Assert.Equal( 7, v.OneNorm(), 12 );
      Assert.Equal( 4, v.InfinityNorm(), 12 );
      Assert.Equal( new DoubleVector( 6.0, 8.0 ), v + v );
      // Range(1,1) runs from 1 to 1 inclusive, so it selects the single element 4.
      Assert.Equal( new DoubleVector( 4.0 ), v[ new Range( 1, 1 ) ] );
      // A range given by positions keeps them when cloned.
      Assert.Equal( new DoubleVector( 4.0, 3.0 ), v[ (Range)new Range( Position.End, Position.Start ).Clone() ] );
    }

    [Fact]
    public void DoubleVectorParsesItsText()
    {
      var v = DoubleVector.Parse( "[1 2 3]" );
      Assert.Equal( new DoubleVector( 1.0, 2.0, 3.0 ), v );
      // Parsing must read back the vector's own ToString output unchanged.
      Assert.Equal( v, DoubleVector.Parse( v.ToString() ) );
      // Text read from a file ends with a newline.
      Assert.Equal( new DoubleVector( 1.0, 2.0 ), DoubleVector.Parse( "1 2 \n" ) );
    }

    [Fact]
    public void DescriptiveStatistics()
    {
      var v = new DoubleVector( 3.0, 1.0, 2.0 );
      // For (3,1,2) the mean and the median are both 2, the running sums are 3, 4, 6, and sorting
      // gives 1, 2, 3.
      Assert.Equal( 2, NMathFunctions.Mean( v ), 12 );
      Assert.Equal( 2, NMathFunctions.Median( v ), 12 );
      Assert.Equal( new DoubleVector( 3.0, 4.0, 6.0 ), NMathFunctions.CumulativeSum( v ) );
      Assert.Equal( new DoubleVector( 1.0, 2.0, 3.0 ), NMathFunctions.Sort( v ) );
      // The mean of 1..4 is 2.5, the squared deviations sum to 2.25 + 0.25 + 0.25 + 2.25 = 5, and
      // dividing by n - 1 = 3 gives 5/3.
      Assert.Equal( 5.0 / 3.0, NMathFunctions.Variance( new DoubleVector( 1.0, 2.0, 3.0, 4.0 ) ), 12 );
    }

    [Fact]
    public void MatrixVectorAndVectorProducts()
    {
      var A = Dense( new double[,] { { 1, 2 }, { 3, 4 } } );
      // Products: (1 + 2, 3 + 4) = (3, 7); 4 + 10 + 18 = 32; and (1,2) outer (3,4) =
      // [[3,4],[6,8]].
      Assert.Equal( new DoubleVector( 3.0, 7.0 ), NMathFunctions.Product( A, new DoubleVector( 1.0, 1.0 ) ) );
      Assert.Equal( 32, NMathFunctions.Dot( new DoubleVector( 1.0, 2.0, 3.0 ), new DoubleVector( 4.0, 5.0, 6.0 ) ), 12 );
      Assert.Equal( Dense( new double[,] { { 3, 4 }, { 6, 8 } } ),
        NMathFunctions.OuterProduct( new DoubleVector( 1.0, 2.0 ), new DoubleVector( 3.0, 4.0 ) ) );
    }

    [Fact]
    public void ProductIntoAViewLeavesTheRestOfItsBlock()
    {
      var A = Dense( new double[,] { { 1, 2 }, { 3, 4 } } );
      var w = new DoubleVector( 9.0, 9.0, 9.0, 9.0, 9.0 );
      // Only the first two elements of w form the output view, so the three 9s after it must stay.
      NMathFunctions.Product( A, new DoubleVector( 1.0, 1.0 ), w[ new Range( 0, 1 ) ] );
      Assert.Equal( new DoubleVector( 3.0, 7.0, 9.0, 9.0, 9.0 ), w );
      // A copy of the last column reads it, not the first.
      Assert.Equal( A.Col( 1 ), NMathFunctions.CopyOnlyReal( A[ Slice.All, new Slice( 1, 1 ) ] ).Col( 0 ) );
      // A column of a complex matrix shares its block with the columns after it.
      var one = new DoubleComplex( 1, 0 );
      var M = new DoubleComplexMatrix( new DoubleMatrix( 2, 2, 9.0 ), new DoubleMatrix( 2, 2 ) );
      // M.Col(0) serves as the output, and column 1 must keep its 9s.
      NMathFunctions.Product( new DoubleComplexMatrix( A, new DoubleMatrix( 2, 2 ) ), new DoubleComplexVector( one, one ), M.Col( 0 ) );
      Assert.Equal( new DoubleComplexVector( 3 * one, 7 * one ), M.Col( 0 ) );
      Assert.Equal( new DoubleComplexVector( 9 * one, 9 * one ), M.Col( 1 ) );
      // A product written over its own first operand.
      var Z = new DoubleComplexMatrix( A, new DoubleMatrix( 2, 2 ) );
      // Multiplying by the swap matrix exchanges the columns, [[1,2],[3,4]] into [[2,1],[4,3]],
      // with Z as both input and output.
      NMathFunctions.Product( Z, new DoubleComplexMatrix( Dense( new double[,] { { 0, 1 }, { 1, 0 } } ), new DoubleMatrix( 2, 2 ) ), Z );
      Assert.Equal( new DoubleComplexMatrix( Dense( new double[,] { { 2, 1 }, { 4, 3 } } ), new DoubleMatrix( 2, 2 ) ), Z );
    }

    [Fact]
    public void ComplexMatrixConjugateTransposeAndNorms()
    {
      var A = new FloatComplexMatrix( new FloatComplex[ , ] {
        { new FloatComplex( 1, 1 ), new FloatComplex( 2 ) },
        { new FloatComplex( 3 ), new FloatComplex( 4 ) } } );
      var expected = new FloatComplexMatrix( new FloatComplex[ , ] {
        { new FloatComplex( 1, -1 ), new FloatComplex( 3 ) },
        { new FloatComplex( 2 ), new FloatComplex( 4 ) } } );
      Assert.Equal( expected, A.ConjTranspose() );
      // The squared magnitudes are 2, 4, 9 and 16, which sum to 31; the column sums are about
      // 1.414 + 3 = 4.414 and 2 + 4 = 6, so the one-norm is 6.
      Assert.Equal( System.Math.Sqrt( 31 ), A.FrobeniusNorm(), 5 );
      Assert.Equal( 6, A.OneNorm(), 5 );

      // Clearing part of a row, then a block of rows 0 and 1, of a 3 x 3 matrix of ones.
      var one = new FloatComplex( 1 );
      var C = new FloatComplexMatrix( 3, 3, one );
      // Clear returns the matrix, so calls chain: first row 2, columns 0 and 1, then rows 0 and 1,
      // columns 1 and 2.
      C.Clear( 2, new Slice( 0, 2 ) ).Clear( new Slice( 0, 2 ), new Slice( 1, 2 ) );
      Assert.Equal( new FloatComplexMatrix( new FloatComplex[ , ] { { one, 0, 0 }, { one, 0, 0 }, { 0, 0, one } } ), C );
    }

    [Fact]
    public void MismatchedSizesThrow()
    {
      // A 2 x 2 plus a 2 x 3 matrix, and vectors of lengths 2 and 3, must each throw
      // MismatchedSizeException.
      Assert.Throws<MismatchedSizeException>( () => new DoubleMatrix( 2, 2 ) + new DoubleMatrix( 2, 3 ) );
      Assert.Throws<MismatchedSizeException>( () => new DoubleVector( 1.0, 2.0 ) + new DoubleVector( 1.0, 2.0, 3.0 ) );
    }
  }
}
