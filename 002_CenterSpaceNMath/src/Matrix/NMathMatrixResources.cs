/*
 * Composite format templates for string.Format: callers fill {0} and {1}, while
 * ConversionArgMustBeSquare has no placeholder and any arguments given with it are ignored.
 */
namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// Plain messages of the library, one short text each in the words of its name.
  /// </summary>
  internal static class NMathMatrixResources
  {
    /// <summary>
    /// Needs two arguments; string.Format with fewer throws FormatException.
    /// </summary>
    public static string TriangularStorageVectorIndexInvalid { get { return "Triangular storage vector index invalid: {0}, {1}."; } }
    public static string TriangularStorageVectorTooShort { get { return "Triangular storage vector too short: {0}, {1}."; } }
    public static string ConversionArgMustBeSquare { get { return "Conversion arg must be square."; } }
    /// <summary>
    /// Takes one argument only.
    /// </summary>
    public static string InvalidMatrixOrder { get { return "Invalid matrix order: {0}."; } }
    public static string ElementIndicesInvalid { get { return "Element indices invalid: {0}, {1}."; } }
    public static string CannotModifyUpperTriMatrixElement { get { return "Cannot modify upper tri matrix element: {0}, {1}."; } }
    public static string IndexOutOfRange { get { return "Index out of range: {0}, {1}."; } }
  }
}
