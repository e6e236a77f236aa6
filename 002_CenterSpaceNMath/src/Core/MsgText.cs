/*
 * Holds the library's fixed message texts as static read-only string properties. Some texts carry
 * composite-format placeholders such as {0} and are meant to be filled in with String.Format.
 */
namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Plain messages of the library, one short text each in the words of its name.
  /// </summary>
  internal static class MsgText
  {
    public static string MismatchedSizeException { get { return "Mismatched size exception."; } }
    public static string VectorSizeMismatch { get { return "Vector size mismatch."; } }
    /// <summary>
    /// This text has three placeholders, {0} to {2}. A String.Format call that supplies fewer than
    /// three arguments throws a FormatException.
    /// </summary>
    public static string VerifyTimingModelSuccess { get { return "Verify timing model success: {0}, {1}, {2}."; } }
    public static string MatrixSize { get { return "Matrix size."; } }
    public static string TimingItemString { get { return "Timing item string: {0}."; } }
    public static string TimingValues { get { return "Timing values."; } }
    public static string ArrayLengthMismatch { get { return "Array length mismatch."; } }
    public static string VerifyComputationalModelSuccess { get { return "Verify computational model success: {0}."; } }
    public static string CrossoverMatrixSize { get { return "Crossover matrix size: {0}."; } }
    public static string PolynomialDegree { get { return "Polynomial degree."; } }
  }
}
