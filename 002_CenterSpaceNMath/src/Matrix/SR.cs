using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// Plain messages looked up by key.
  /// </summary>
  internal static class SR
  {
    public static string GetString( string key )
    {
      return NMathCoreStrings.Get( key );
    }
  }
}
