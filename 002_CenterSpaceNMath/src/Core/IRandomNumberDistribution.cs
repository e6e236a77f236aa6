namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// A distribution that fills arrays with random deviates drawn from a stream.
  /// </summary>
  public interface IRandomNumberDistribution<T> : System.ICloneable
  {
    void Fill( RandomNumberStream stream, T[] r, int start, int n );
  }
}
