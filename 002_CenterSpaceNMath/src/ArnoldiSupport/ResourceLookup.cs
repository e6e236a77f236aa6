namespace ArnoldiSupport
{
  /// <summary>
  /// Looks up the library's hidden strings. Their texts are not part of this build: a lookup by id
  /// answers with the id in decimal, and a lookup by plain text answers with that text.
  /// </summary>
  internal static class ResourceLookup
  {
    public static string GetString( int id )
    {
      return id.ToString( System.Globalization.CultureInfo.InvariantCulture );
    }

    public static string _( string text )
    {
      return text;
    }
  }
}
