/*
 * Fixed English messages: each property returns a constant sentence, and each method passes a base
 * phrase and its arguments to ResourceText.Join, which builds the text.
 */
namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// Plain messages of the library, one short text each in the words of its name.
  /// </summary>
  internal static class NMathMatrixResourceStrings
  {
    /// <summary>
    /// Properties return literals, so repeated reads give the same interned string.
    /// </summary>
    public static string MatrixInvalid { get { return "Matrix invalid."; } }
    public static string MatrixMustBeSquare { get { return "Matrix must be square."; } }
    public static string CanNotConvertGeneralMatrix { get { return "Can not convert general matrix."; } }
    public static string MatrixOrdersMismatch { get { return "Matrix orders mismatch."; } }
    public static string CholFactNotInitialized { get { return "Chol fact not initialized."; } }
    public static string CholeskyFactorFailed { get { return "Cholesky factor failed."; } }
    /// <summary>
    /// The base phrases hold no placeholders, so how the arguments appear in the message is decided
    /// by Join alone.
    /// </summary>
    public static string DataVectorLengthNotTriangleNumber( params object[] args ) { return CenterSpace.NMath.Core.ResourceText.Join( "Data vector length not triangle number", args ); }
    public static string DataVectorTooShort( params object[] args ) { return CenterSpace.NMath.Core.ResourceText.Join( "Data vector too short", args ); }
    public static string DataVectorTooShortPostDeserial( params object[] args ) { return CenterSpace.NMath.Core.ResourceText.Join( "Data vector too short post deserial", args ); }
    public static string IndexOutOfRange( params object[] args ) { return CenterSpace.NMath.Core.ResourceText.Join( "Index out of range", args ); }
    public static string SubmatrixOrderTooLarge( params object[] args ) { return CenterSpace.NMath.Core.ResourceText.Join( "Submatrix order too large", args ); }
    public static string SizeLabel( params object[] args ) { return CenterSpace.NMath.Core.ResourceText.Join( "Size label", args ); }
  }
}
