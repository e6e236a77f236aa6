/*
 * Holds one shared integer constant used by the random-number distribution code.
 */
namespace ArnoldiSupport
{
  internal class Constants
  {
    /// <summary>
    /// Backs IntRandomUniformDistribution.GenerationMethod.Accurate, whose value Fill passes to the
    /// native generator as the method.
    /// </summary>
    internal const int AccurateMethodFlag = 1073741824;
  }
}
