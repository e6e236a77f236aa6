/*
 * Holds fixed message texts as read-only properties, each returning a literal. The class shares
 * its name with the Resources class in CenterSpace.NMath.Core. Code inside that namespace that
 * writes Resources gets the Core class, even with a using for this namespace. Reaching this one
 * takes the Properties qualifier.
 */
namespace CenterSpace.NMath.Core.Properties
{
  /// <summary>
  /// Plain messages of the library, one short text each in the words of its name.
  /// </summary>
  internal static class Resources
  {
    public static string kArrayLengthMismatch { get { return "K array length mismatch: {0}, {1}."; } }
    public static string kArrayLengthLessThan { get { return "K array length less than: {0}."; } }
    public static string ConstructorEmptyVector { get { return "Constructor empty vector."; } }
    public static string IncorrectVectorSliceLength { get { return "Incorrect vector slice length: {0}."; } }
    public static string IncorrectVectorIndex { get { return "Incorrect vector index: {0}."; } }
    public static string MisMatchedVectorSizes { get { return "Mis matched vector sizes."; } }
    public static string ParseVectorFail { get { return "Parse vector fail."; } }
    public static string DataTableColumnHeader { get { return "Data table column header."; } }
    /// <summary>
    /// Has three placeholders. String.Format with 0, 5 and 2 gives "Bad vector stride: 0, 5, 2.".
    /// </summary>
    public static string BadVectorStride { get { return "Bad vector stride: {0}, {1}, {2}."; } }
    public static string FFT1dOnlyMessage { get { return "Fft1d only message."; } }
    public static string StrideOneInputError { get { return "Stride one input error."; } }
    public static string ArgumentMustBeMinFFTSizeMessage { get { return "Argument must be min fft size message."; } }
    public static string FFTOutputNotValidSizeMessage { get { return "Fft output not valid size message."; } }
  }
}
