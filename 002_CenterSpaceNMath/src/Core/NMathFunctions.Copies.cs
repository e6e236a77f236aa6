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
      return v.Apply( c => new DoubleComplex( c.Real + 0.0, c.Imag + 0.0 ) );
    }
  }
}
