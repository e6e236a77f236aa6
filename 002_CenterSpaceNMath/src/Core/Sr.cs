/*
 * Holds composite format strings for String.Format, each read from a property that returns the
 * same literal on every call; the numbered placeholders are filled by the callers' arguments.
 */
namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Plain messages and layouts of the exception and interval classes.
  /// </summary>
  internal static class Sr
  {
    /// <summary>
    /// With arguments "[", 1, 5, ")" this yields "[1, 5)": the two outer slots bracket the
    /// comma-separated ends.
    /// </summary>
    public static string FormatInterval { get { return "{0}{1}, {2}{3}"; } }
    public static string MismatchedSizeException { get { return "{0}: mismatched sizes {1} and {2}."; } }
    public static string MismatchedSizeException3 { get { return "{0}: mismatched sizes {1}, {2} and {3}."; } }
    public static string MismatchedVectorSizeException { get { return "{0}: mismatched vector lengths {1} and {2}."; } }
    public static string MismatchedSizeExceptionRowsCols { get { return "{0}: mismatched sizes {1}x{2} and {3}x{4}."; } }
    public static string MismatchedMatrixSizeException { get { return "{0}: mismatched matrix sizes {1}x{2} and {3}x{4}."; } }
    public static string InvalidArgumentException { get { return "{0}: invalid argument for a {1}x{2} matrix."; } }
  }
}
