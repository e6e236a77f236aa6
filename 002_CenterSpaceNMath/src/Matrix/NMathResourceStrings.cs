namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// Plain messages of the library, one short text each in the words of its name.
  /// </summary>
  internal static class NMathResourceStrings
  {
    public static string ConditionNumberNotGenerated { get { return "Condition number not generated."; } }
    public static string SystemOrdersMustMatch { get { return "System orders must match."; } }
    public static string ArgMustBeValidArray( params object[] args ) { return CenterSpace.NMath.Core.ResourceText.Join( "Arg must be valid array", args ); }
    public static string ArgMustBeValidArrayCond( params object[] args ) { return CenterSpace.NMath.Core.ResourceText.Join( "Arg must be valid array cond", args ); }
    public static string ArgMustBeValidArrayLA( params object[] args ) { return CenterSpace.NMath.Core.ResourceText.Join( "Arg must be valid array la", args ); }
  }
}
