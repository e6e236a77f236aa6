using System;

namespace CenterSpace.NMath.Core
{
  // Working copies handed to the LAPACK kernels, which overwrite what they are given.
  public partial class NMathFunctions
  {
    internal static DoubleVector Copy( DoubleVector v )
    {
      return (DoubleVector)v.Clone();
    }

    // A is returned as it stands when it is already compact column-major.
    internal static FloatComplexMatrix EnsureFortranMatrix( FloatComplexMatrix A )
    {
      return A.IsCompactStride ? A : (FloatComplexMatrix)A.Clone();
    }

    // A copy with negative zeros in either part replaced by positive zeros.
    internal static DoubleComplexVector Scrub( DoubleComplexVector v )
    {
      DoubleComplexVector copy = (DoubleComplexVector)v.Clone();
      for( int i = 0; i < copy.Length; i++ )
        copy[i] = new DoubleComplex( copy[i].Real + 0.0, copy[i].Imag + 0.0 );
      return copy;
    }
  }
}
