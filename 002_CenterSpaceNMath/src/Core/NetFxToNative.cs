// The namespace that NMathFunctions_MatrixT.cs and NMathFunctions_MatrixTz.cs import. It held the
// marshalling from .NET arrays to the native kernel; the managed kernel layer (NMathKernel) needs
// none, so the namespace holds no types.
namespace CenterSpace.NMath.Core.NetFxToNative
{
}
