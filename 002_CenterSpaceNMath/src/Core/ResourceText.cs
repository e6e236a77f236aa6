using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Builds the plain messages of the resource-string classes: the message, then its arguments.
  /// </summary>
  internal static class ResourceText
  {
    public static string Join( string message, object[] args )
    {
      if( args == null || args.Length == 0 )
      {
        return message + ".";
      }
      return message + ": " + String.Join( ", ", args ) + ".";
    }

    /// <summary>
    /// The words of a resource key written in camel case, as a sentence.
    /// </summary>
    public static string Words( string key )
    {
      System.Text.StringBuilder sb = new System.Text.StringBuilder();
      for( int i = 0; i < key.Length; i++ )
      {
        if( i > 0 && char.IsUpper( key[i] ) && !char.IsUpper( key[i - 1] ) )
        {
          sb.Append( ' ' );
        }
        sb.Append( i > 0 ? char.ToLowerInvariant( key[i] ) : key[i] );
      }
      return sb.ToString();
    }
  }

  /// <summary>
  /// Plain messages looked up by key.
  /// </summary>
  internal static class NMathCoreStrings
  {
    public static string Get( string key, params object[] args )
    {
      return ResourceText.Join( ResourceText.Words( key ), args );
    }
  }
}
