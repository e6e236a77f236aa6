namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// The hidden error messages of the matrix functions. Their texts are not part of this build: a
  /// lookup by id answers with the id in decimal.
  /// </summary>
  internal static class ErrorMessages
  {
    internal static class ResourceLookup
    {
      public static string GetString( int id )
      {
        return id.ToString( System.Globalization.CultureInfo.InvariantCulture );
      }
    }
  }
}
