namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// Localizable text of the matrix classes; the text given is already plain and is returned as is.
  /// </summary>
  internal static class L
  {
    public static string _( string text )
    {
      return text;
    }
  }
}
