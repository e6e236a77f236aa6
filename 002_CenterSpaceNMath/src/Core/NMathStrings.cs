/*
 * Holds more fixed message texts as read-only properties, each returning a literal, with no lookup
 * or caching. Texts with {0} or {1} are String.Format templates needing that many arguments. The
 * rest are complete sentences usable as they stand.
 */
namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Plain messages of the library, one short text each in the words of its name.
  /// </summary>
  internal static class NMathStrings
  {
    /// <summary>
    /// Has two placeholders, so String.Format with 3 and 4 gives "Matrix vector not mod: 3, 4.".
    /// </summary>
    public static string MatrixVectorNotMod { get { return "Matrix vector not mod: {0}, {1}."; } }
    public static string MatrixVectorNotModOrder { get { return "Matrix vector not mod order: {0}, {1}."; } }
    public static string SquareExceptionMatrix { get { return "Square exception matrix."; } }
    public static string MatIndexOutOfRange { get { return "Mat index out of range: {0}, {1}."; } }
    public static string LeadingSubmatException { get { return "Leading submat exception: {0}, {1}."; } }
    public static string MatStringHeaderFormat { get { return "Mat string header format: {0}, {1}."; } }
    public static string MismatchedMatrixSizes { get { return "Mismatched matrix sizes."; } }
    public static string PDDecompositionDoesNotExist { get { return "Pd decomposition does not exist."; } }
    public static string MismatchedMatrixSizes2 { get { return "Mismatched matrix sizes2."; } }
    /// <summary>
    /// Has one placeholder. String.Format with no argument for it throws FormatException.
    /// </summary>
    public static string NRSolveSymPDError { get { return "Nr solve sym pd error: {0}."; } }
    public static string NIInverseSingular { get { return "Ni inverse singular."; } }
    public static string NRGeneralSolveError { get { return "Nr general solve error: {0}."; } }
    public static string ConditionNumberDocsError { get { return "Condition number docs error."; } }
    public static string NRFactorSymPDError { get { return "Nr factor sym pd error: {0}."; } }
    public static string NRSolveSymPDBandError { get { return "Nr solve sym pd band error: {0}."; } }
  }
}
