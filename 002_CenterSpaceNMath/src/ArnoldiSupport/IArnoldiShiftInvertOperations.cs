using CenterSpace.NMath.Core;

namespace ArnoldiSupport
{
  /// <summary>
  /// The operations a shift-invert Arnoldi solver needs of the problem: y = M v for the mass matrix,
  /// and the solution w of (A - sigma M) w = v.
  /// </summary>
  internal interface IArnoldiShiftInvertOperations
  {
  }
}
