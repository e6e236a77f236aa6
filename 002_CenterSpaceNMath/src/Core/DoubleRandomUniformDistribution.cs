using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Represents a distribution of uniform random <see cref="double"/> values.
  /// </summary>
  public class DoubleRandomUniformDistribution : IRandomNumberDistribution<double>, ICloneable
  {
    private double lower;
    private double upper;
    private GenerationMethod method;

    /// <summary>
    /// Creates a uniform random distribution of <see cref="double"/> values 
    /// over the range [0,1] and using the fast generation method.
    /// </summary>
    public DoubleRandomUniformDistribution() : this(0.0, 1.0, GenerationMethod.Fast) { }

    /// <summary>
    /// Creates a uniform random distribution of <see cref="double"/> values
    /// over the range [<paramref name="lower"/>, <paramref name="upper"/>) 
    /// and using the fast generation method.
    /// </summary>
    /// <param name="lower">The lower bound of the range.</param>
    /// <param name="upper">The upper bound of the range.</param>
    public DoubleRandomUniformDistribution(double lower, double upper)
      : this(lower, upper, GenerationMethod.Fast)
    { }

    /// <summary>
    /// Creates a uniform random distribution of <see cref="double"/> values
    /// over the range [<paramref name="lower"/>, <paramref name="upper"/>) 
    /// and using the specified generation method.
    /// </summary>
    /// <param name="lower">The lower bound of the range.</param>
    /// <param name="upper">The upper bound of the range.</param>
    /// <param name="method">A <see cref="GenerationMethod"/>.</param>
    public DoubleRandomUniformDistribution(double lower, double upper, GenerationMethod method)
    {
      // SetRange orders the bounds and rejects equal ones before the method is stored.
      this.SetRange(lower, upper);
      this.Method = method;

    }

    /// <summary>
    /// Gets the lower bound of the range.
    /// </summary>
    public double Lower
    {
      get { return lower; }
      internal set { lower = value; }
    }

    /// <summary>
    /// Gets the upper bound of the range.
    /// </summary>
    public double Upper
    {
      get { return upper; }
      internal set { upper = value; }
    }

    /// <summary>
    /// The Fast and Accurate values are passed as the method argument to the native fill as an
    /// integer.
    /// </summary>
    [Flags]
    public enum GenerationMethod
    {
      /// <summary>
      /// The "fast" generation method. Values are generated faster, but floating point
      /// overflow can occur if the specified range is large.
      /// </summary>
      Fast = 0x00000000,
      /// <summary>
      /// The "accurate" generation method. Values are generated slower, but floating point
      /// overflow will not occur.
      /// </summary>
      Accurate = 0x40000000,
    }

    /// <summary>
    /// Gets the generation method currently used by this distribution.
    /// </summary>
    public GenerationMethod Method
    {
      get { return method; }
      internal set { method = value; }
    }

    /// <summary>
    /// Fills the specified portion of a <see cref="double"/> array with random 
    /// values distributed according to this distribution.
    /// </summary>
    /// <param name="stream">The <see cref="RandomNumberStream"/> used for this generation.</param>
    /// <param name="v">The <see cref="double"/> array to be filled.</param>
    /// <param name="start">The starting index in <paramref name="v"/>.</param>
    /// <param name="n">The number of array elements to fill.</param>
    /// <exception cref="InvalidArgumentException">
    /// The sum of <paramref name="start"/> and <paramref name="n"/> is greater than
    /// the length of <paramref name="v"/>.
    /// </exception>
    public void Fill(RandomNumberStream stream, double[] v, int start, int n)
    {
      // Only the upper end is checked; a negative start or n is passed to the native call
      // unchecked. n + start can also overflow int for very large arguments.
      if (n + start > v.Length)
        throw
          new InvalidArgumentException(NMathResources.InvalidInputLengthAndStartingIndex);
      // The returned status is stored but not checked, so a native failure does not raise here.
      int status = NMathKernel.RandGenKernel.DoubleUniform(
        (int)Method,
        stream.NativeStream,
        n, start,
        v, Lower, Upper);
    }

    /// <summary>
    /// Fills the specified portion of a <see cref="DoubleVector"/> with
    /// random values distributed accoring to this distribution.
    /// </summary>
    /// <param name="stream">The <see cref="RandomNumberStream"/> used for this generation.</param>
    /// <param name="v">The <see cref="DoubleVector"/> to be filled.</param>
    /// <param name="start">The starting index in <paramref name="v"/>.</param>
    /// <param name="n">The number of elements to fill.</param>
    /// <exception cref="InvalidArgumentException">
    /// <see cref="VectorD.Stride"/> for the input vector is not 1.
    /// </exception>
    public void Fill(RandomNumberStream stream, DoubleVector v, int start, int n)
    {
      // The native fill writes contiguously, so a strided view would receive values in the wrong
      // slots.
      if (v.Stride != 1)
        throw
          new InvalidArgumentException(NMathResources.RandomVectorView);
      // The start index is shifted by the data block offset because the vector may be a view into
      // a larger array.
      this.Fill(stream, v.DataBlock.Data, v.DataBlock.Offset + start, n);
    }

    /// <summary>
    /// Sets the range of this distribution.
    /// </summary>
    /// <param name="lower">The lower bound.</param>
    /// <param name="upper">The upper bound.</param>
    /// <remarks>The two values must be different. The smaller of the two is used as the
    /// lower bound.</remarks>
    public void SetRange(double lower, double upper)
    {
      // CompareTo treats NaN as equal to NaN, so two NaNs are rejected here, but one NaN with a
      // number is not.
      if (lower.CompareTo(upper) == 0)
       throw
          new InvalidArgumentException(NMathResources.UniformRandomBoundsEqual);

      // Both lines compare the original arguments, so the pair is swapped consistently; for
      // example (5, 2) gives Lower 2, Upper 5.
      Lower = (lower.CompareTo(upper) < 0) ? lower : upper;
      Upper = (lower.CompareTo(upper) < 0) ? upper : lower;
    }

    /// <summary>
    /// Creates a deep copy of this <see cref="IRandomNumberDistribution{T}"/>.
    /// </summary>
    /// <returns>A new, identical copy of this <see cref="IRandomNumberDistribution{T}"/>.</returns>
    public object Clone()
    {
      return new DoubleRandomUniformDistribution(Lower, Upper, Method);
    }
  }
}
