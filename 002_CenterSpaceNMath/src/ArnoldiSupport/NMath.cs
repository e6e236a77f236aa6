namespace ArnoldiSupport
{
  /// <summary>
  /// Library-wide state shared with the configuration class.
  /// </summary>
  internal static class NMath
  {
    /// <summary>
    /// Set once NMathConfiguration has read its settings; until then thread settings are only stored.
    /// </summary>
    public static bool ConfigurationLoaded { get; set; }
  }
}
