/*
 * Message texts and format templates; those with {0} or {1} are filled through string.Format, and
 * the rest are whole sentences.
 */
namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// Plain messages of the library, one short text each in the words of its name.
  /// </summary>
  internal static class NMathStringTable
  {
    /// <summary>
    /// FloatUpperTriMatrix fills it with the vector length and an order of -1, since it formats
    /// only after GetOrder fails: a length of 5 gives "Vector not square: 5, -1."
    /// </summary>
    public static string VectorNotSquare { get { return "Vector not square: {0}, {1}."; } }
    public static string MatrixNotSquare { get { return "Matrix not square."; } }
    public static string IndexArgumentNotAllowed { get { return "Index argument not allowed: {0}."; } }
    public static string IndicesOutOfRange { get { return "Indices out of range: {0}, {1}."; } }
    public static string ElementIsNonModifiable { get { return "Element is non modifiable: {0}, {1}."; } }
    public static string IndexNotInRange { get { return "Index not in range: {0}, {1}."; } }
    /// <summary>
    /// Takes two arguments; with fewer, string.Format throws FormatException.
    /// </summary>
    public static string MatrixStringHeader { get { return "Matrix string header: {0}, {1}."; } }
    public static string MatricesNotSameSize { get { return "Matrices not same size."; } }
    public static string SingularMatrix { get { return "Singular matrix."; } }
    public static string matrixAndVectorSameSize { get { return "Matrix and vector same size."; } }
    public static string InvalidArgumentAt { get { return "Invalid argument at: {0}."; } }
    public static string InvalidNormType { get { return "Invalid norm type."; } }
    public static string NormNotCalculated { get { return "Norm not calculated."; } }
  }
}
