/*
 * Fixed messages; INVALID_ARGUMENT_TO_LAPACK is the only one with a placeholder, {0}, to fill
 * through string.Format.
 */
namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// Plain messages of the library, one short text each in the words of its name.
  /// </summary>
  internal static class NMathMessages
  {
    public static string MATRIX_MUST_HAVE_N_ROWS { get { return "Matrix must have n rows."; } }
    /// <summary>
    /// Matches the literal text that the upper triangular Solve passes to SingularMatrixException.
    /// </summary>
    public static string MATRIX_IS_SINGULAR { get { return "Matrix is singular."; } }
    public static string MATRIX_ROWS_NOT_EQ_LENGTH_OF_VECTOR { get { return "Matrix rows not eq length of vector."; } }
    /// <summary>
    /// Needs one argument; string.Format with none throws FormatException.
    /// </summary>
    public static string INVALID_ARGUMENT_TO_LAPACK { get { return "Invalid argument to lapack: {0}."; } }
    public static string INVALID_OPERATION_AS_NO_NORM_FOR_MATRIX { get { return "Invalid operation as no norm for matrix."; } }
    public static string MATLAB_DISALLOWS_SPARSE_COND { get { return "Matlab disallows sparse cond."; } }
    public static string MATRIX_MUST_BE_SQ_TO_BE_FACT { get { return "Matrix must be sq to be fact."; } }
    public static string CODE_SHOULD_NOT_BE_REACHED { get { return "Code should not be reached."; } }
  }
}
