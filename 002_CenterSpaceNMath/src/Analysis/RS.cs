/*
 * Fixed English messages for argument checks on bound vectors, the objective vector, the
 * constraint matrix and the right-hand side, and for the counts that must match among them. Each
 * property returns a constant literal, with no resource lookup and no culture handling, so callers
 * get the same text in every locale.
 */
namespace CenterSpace.NMath.Analysis
{
  /// <summary>
  /// Plain messages of the library, one short text each in the words of its name.
  /// </summary>
  internal static class RS
  {
    /// <summary>
    /// These are getter-only properties rather than constants. Callers read them like fields, and
    /// every read returns the same literal.
    /// </summary>
    public static string NullUpperBoundsVector { get { return "Null upper bounds vector."; } }
    public static string VectorSizeMismatch { get { return "Vector size mismatch."; } }
    public static string NullBoundVectors { get { return "Null bound vectors."; } }
    public static string MismatchBoundLengths { get { return "Mismatch bound lengths."; } }
    public static string InvertedLowerUpperBounds { get { return "Inverted lower upper bounds."; } }
    public static string NullObjVector { get { return "Null obj vector."; } }
    public static string ObjVectorZeroLength { get { return "Obj vector zero length."; } }
    public static string NullConstraintsMatrix { get { return "Null constraints matrix."; } }
    public static string ConstraintsMatrixZeroRows { get { return "Constraints matrix zero rows."; } }
    public static string NullRHSVector { get { return "Null rhs vector."; } }
    public static string RHSVectorZeroLength { get { return "Rhs vector zero length."; } }
    public static string NumLessThanNeg { get { return "Num less than neg."; } }
    public static string NumGreaterThanNeg { get { return "Num greater than neg."; } }
    public static string NumEqualsNeg { get { return "Num equals neg."; } }
    /// <summary>
    /// The three mismatch messages for rows, right-hand side and columns only supply text. The
    /// comparison itself is made by the caller that throws.
    /// </summary>
    public static string ConstraintsNumRowMismatch { get { return "Constraints num row mismatch."; } }
    public static string ConstraintsNumRHSMismatch { get { return "Constraints num rhs mismatch."; } }
    public static string ConstraintsNumColMismatch { get { return "Constraints num col mismatch."; } }
  }
}
