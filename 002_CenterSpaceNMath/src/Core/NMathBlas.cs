// The namespace that FloatComplexMatrix.cs and the other dense matrices import. It held the
// native BLAS entry points; the managed kernel layer (NMathKernel) does that work now, so the
// namespace holds no types.
namespace CenterSpace.NMath.Core.NMathBlas
{
}
