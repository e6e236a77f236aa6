/*
 * Holds the English texts the matrix code gives its exceptions, each a get-only property returning
 * a literal; some get an index appended, others are filled through string.Format.
 */
namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Plain messages of the library, one short text each in the words of its name.
  /// </summary>
  internal static class ExceptionMessages
  {
    public static string MismatchedSizesMatrixVector { get { return "Mismatched sizes matrix vector."; } }
    public static string MismatchedSizesMatrix { get { return "Mismatched sizes matrix."; } }
    public static string IndexOutOfRangeJ { get { return "Index out of range j."; } }
    public static string IndexOutOfRangeI { get { return "Index out of range i."; } }
    /// <summary>
    /// Six placeholders, filled in order with start row, length and row step, then start column,
    /// length and column step.
    /// </summary>
    public static string IndexOutOfRangeMatrixExtractVector { get { return "Index out of range matrix extract vector: {0}, {1}, {2}, {3}, {4}, {5}."; } }
    public static string IndexOutOfRangeIJ { get { return "Index out of range ij: {0}, {1}."; } }
    public static string IndexOutOfRangeMatrixSliceVector { get { return "Index out of range matrix slice vector: {0}, {1}, {2}, {3}."; } }
    public static string IndexOutOfRangeMatrixSlice { get { return "Index out of range matrix slice: {0}, {1}, {2}, {3}, {4}, {5}."; } }
  }
}
