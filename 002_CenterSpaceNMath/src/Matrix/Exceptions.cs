namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// Plain messages of the library, one short text each in the words of its name.
  /// </summary>
  internal static class Exceptions
  {
    public static string NonpositiveWeights { get { return "Nonpositive weights."; } }
    public static string QRDSNotFactored { get { return "Qrds not factored."; } }
    public static string SquareFactorizerNotSquare { get { return "Square factorizer not square."; } }
    public static string BadLapack { get { return "Bad lapack: {0}."; } }
  }
}
