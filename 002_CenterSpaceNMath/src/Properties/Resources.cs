/*
 * Messages for bound and constraint checks and for matrix errors; the Fmt templates,
 * MessageArgNotValid and ExcSliceFunctionCallFailed take placeholders filled through
 * string.Format, and the rest are plain sentences.
 */
namespace CenterSpace.NMath.Properties
{
  /// <summary>
  /// Plain messages of the library, one short text each in the words of its name.
  /// </summary>
  internal static class Resources
  {
    public static string LowerBoundNaNForLinearConstraint { get { return "Lower bound na n for linear constraint."; } }
    /// <summary>
    /// Part1 and Part2 are two separate fixed texts, each ending in a period, and carry no
    /// placeholders.
    /// </summary>
    public static string LowerBoundLargerThanUpperBoundPart1 { get { return "Lower bound larger than upper bound part1."; } }
    public static string LowerBoundLargerThanUpperBoundPart2 { get { return "Lower bound larger than upper bound part2."; } }
    public static string UpperBoundOutOfRangeFmt { get { return "Upper bound out of range: {0}."; } }
    public static string LowerBoundOutOfRangeFmt { get { return "Lower bound out of range: {0}."; } }
    /// <summary>
    /// Needs two arguments; string.Format with fewer throws FormatException.
    /// </summary>
    public static string LowerBoundLargerThanUpperBoundFmt { get { return "Lower bound larger than upper bound: {0}, {1}."; } }
    public static string UnexpectedSolverResultExceptionFmt { get { return "Unexpected solver result exception: {0}."; } }
    public static string UnknownRowConstraintTypeExceptionFmt { get { return "Unknown row constraint type exception: {0}."; } }
    public static string TwoDIntNotSame { get { return "Two d int not same."; } }
    public static string MessageOutOfBounds { get { return "Message out of bounds."; } }
    /// <summary>
    /// Has one placeholder, though its name lacks the Fmt ending the other templates share.
    /// </summary>
    public static string MessageArgNotValid { get { return "Message arg not valid: {0}."; } }
    public static string ExcSingularMatrix { get { return "Exc singular matrix."; } }
    public static string ExcMatrixSizeMismatch { get { return "Exc matrix size mismatch."; } }
    public static string ExcSliceFunctionCallFailed { get { return "Exc slice function call failed: {0}."; } }
    public static string ExcMatrixNotGoodCond { get { return "Exc matrix not good cond."; } }
  }
}
