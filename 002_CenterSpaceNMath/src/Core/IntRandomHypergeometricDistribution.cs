using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Represents a distribution of hypergeometric random values.
  /// </summary>
  public class IntRandomHypergeometricDistribution : IRandomNumberDistribution<int>, ICloneable
  {
    private int lotSize;
    private int samplingSize;
    private int markedElements;

    /// <summary>
    /// Creates a hypergeometric distribution of random <see cref="int"/>s.
    /// </summary>
    /// <param name="lotSize">The <c>N</c> parameter of the distribution.</param>
    /// <param name="samplingSize">The <c>n</c> parameter of the distribution.</param>
    /// <param name="markedElements">The <c>m</c> parameter of the distribution.</param>
    /// <exception cref="InvalidArgumentException">
    /// If any of the parameters is out of range.
    /// </exception>
    public IntRandomHypergeometricDistribution(int lotSize, int samplingSize, int markedElements)
    {
      // lotSize is checked first because the next two checks compare against it.
      if (lotSize < 0)
        throw
          new InvalidArgumentException(NMathResources.HyperGeomLotSizeOutOfRange);
      // Both sampling size and marked elements may equal the lot size or be zero; for example (10,
      // 10, 0) is accepted.
      if (samplingSize < 0 || samplingSize > lotSize)
        throw
          new InvalidArgumentException(NMathResources.HyperGeomSamplingSizeOutOfRange);
      if (markedElements < 0 || markedElements > lotSize)
        throw
          new InvalidArgumentException(NMathResources.HyperGeomMarkedElementsOutOfRange);

      LotSize = lotSize;
      SamplingSize = samplingSize;
      MarkedElements = markedElements;
    }

    /// <summary>
    /// Gets the total number of distinct elements in the lot.
    /// </summary>
    public int LotSize
    {
      get { return lotSize; }
      internal set { lotSize = value; }
    }

    /// <summary>
    /// Gets the number of elements to be sampled without replacement from the lot.
    /// </summary>
    public int SamplingSize
    {
      get { return samplingSize; }
      internal set { samplingSize = value; }
    }

    /// <summary>
    /// Gets the number of distguished elements in the lot.
    /// </summary>
    public int MarkedElements
    {
      get { return markedElements; }
      internal set { markedElements = value; }
    }

    /// <summary>
    /// Fills the specified portion of a <see cref="int"/> array with random 
    /// values distributed according to this distribution.
    /// </summary>
    /// <param name="stream">The <see cref="RandomNumberStream"/> used for this generation.</param>
    /// <param name="v">The <see cref="int"/> array to be filled.</param>
    /// <param name="start">The starting index in <paramref name="v"/>.</param>
    /// <param name="n">The number of array elements to fill.</param>
    /// <exception cref="InvalidArgumentException">
    /// The sum of <paramref name="start"/> and <paramref name="n"/> is greater than
    /// the length of <paramref name="v"/>.
    /// </exception>
    public void Fill(RandomNumberStream stream, int[] v, int start, int n)
    {
      // Only the upper end is checked; negative start or n reaches the native call unchecked.
      if (n + start > v.Length)
        throw
          new InvalidArgumentException(NMathResources.InvalidInputLengthAndStartingIndex);

      // Arguments go to the native fill in the order lot size, sampling size, marked elements.
      NMathKernel.RandGenKernel.IntHypergeometric(
        0,
        stream.NativeStream,
        n, start, v, LotSize, SamplingSize, MarkedElements);
    }

    /// <summary>
    /// Creates a deep copy of this <see cref="IRandomNumberDistribution{T}"/>.
    /// </summary>
    /// <returns>A new, identical copy of this <see cref="IRandomNumberDistribution{T}"/>.</returns>
    public object Clone()
    {
      return new IntRandomHypergeometricDistribution(LotSize, SamplingSize, MarkedElements);
    }
  }
}
