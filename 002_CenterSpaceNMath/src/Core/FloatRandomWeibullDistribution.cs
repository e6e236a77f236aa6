using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Represents a distribution of weibull random values.
  /// </summary>
  /// <remarks>
  /// <para>The Weibull distribution is controlled by a spread parameter lambda and 
  /// a shape parameter k, with the property P(x >= t) = e^[-(t/lambda)^k].</para>
  /// </remarks>
  public class FloatRandomWeibullDistribution : IRandomNumberDistribution<float>, ICloneable
  {
    private float shape;
    private float displacement;
    private float scale;
    private GenerationMethod method;

    /// <summary>
    /// Creates a weibull distribution of random <see cref="float"/>s with 
    /// a shape of 1, a displacement of 0, and a scale of 1.
    /// </summary>
    public FloatRandomWeibullDistribution() : this(1, 0, 1, GenerationMethod.Fast) { }

    /// <summary>
    /// Creates a weibull distribution of random <see cref="float"/>s with
    /// the specified <paramref name="shape"/>, <paramref name="displacement"/>, and 
    /// <paramref name="scale"/>.
    /// </summary>
    /// <param name="shape">The shape.</param>
    /// <param name="displacement">The displacement</param>
    /// <param name="scale">The scale.</param>
    public FloatRandomWeibullDistribution(float shape, float displacement, float scale)
      : this(shape, displacement, scale, GenerationMethod.Fast)
    { }

    /// <summary>
    /// Creates a weibull distribution of random <see cref="float"/>s with
    /// the specified <paramref name="shape"/>, <paramref name="displacement"/>, and 
    /// <paramref name="scale"/>, using the specified <see cref="GenerationMethod"/>.
    /// </summary>
    /// <param name="shape">The shape.</param>
    /// <param name="displacement">The displacement</param>
    /// <param name="scale">The scale.</param>
    /// <param name="method">A <see cref="GenerationMethod"/>.</param>
    public FloatRandomWeibullDistribution(float shape, float displacement, float scale, GenerationMethod method)
    {
      // Shape and scale must be strictly positive; displacement is not checked and may be any
      // value.
      if (shape <= 0)
        throw
          new InvalidArgumentException(NMathResources.ShapeShouldBePositive);
      if (scale <= 0)
        throw new InvalidArgumentException(NMathResources.ScaleShouldBePositive);

      // Fields are assigned only after both checks pass.
      Shape = shape;
      Displacement = displacement;
      Scale = scale;
      Method = method;
    }

    /// <summary>
    /// Gets the shape of this distribution.
    /// </summary>
    public float Shape
    {
      get { return shape; }
      internal set { shape = value; }
    }

    /// <summary>
    /// Gets the displacement of this distribution.
    /// </summary>
    public float Displacement
    {
      get { return displacement; }
      internal set { displacement = value; }
    }

    /// <summary>
    /// Gets the scale of this distribution.
    /// </summary>
    public float Scale
    {
      get { return scale; }
      internal set { scale = value; }
    }

    [Flags]
    public enum GenerationMethod
    {
      /// <summary>
      /// The "fast" generation method. Values are generated faster, but floating point
      /// overflow can occur if the specified lambda is extremely small.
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
    /// Fills the specified portion of a <see cref="float"/> array with random 
    /// values distributed according to this distribution.
    /// </summary>
    /// <param name="stream">The <see cref="RandomNumberStream"/> used for this generation.</param>
    /// <param name="v">The <see cref="float"/> array to be filled.</param>
    /// <param name="start">The starting index in <paramref name="v"/>.</param>
    /// <param name="n">The number of array elements to fill.</param>
    /// <exception cref="InvalidArgumentException">
    /// The sum of <paramref name="start"/> and <paramref name="n"/> is greater than
    /// the length of <paramref name="v"/>.
    /// </exception>
    public void Fill(RandomNumberStream stream, float[] v, int start, int n)
    {
      // Only the upper end is checked; a negative start or n reaches the native call unchecked.
      if (n + start > v.Length)
        throw
          new InvalidArgumentException(NMathResources.InvalidInputLengthAndStartingIndex);
      // Parameters go to the native fill in the order shape, displacement, scale.
      NMathKernel.RandGenKernel.FloatWeibull((int)Method, stream.NativeStream,
        n, start, v, Shape, Displacement, Scale);
    }

    /// <summary>
    /// Fills the specified portion of a <see cref="FloatVector"/> with
    /// random values distributed accoring to this distribution.
    /// </summary>
    /// <param name="stream">The <see cref="RandomNumberStream"/> used for this generation.</param>
    /// <param name="v">The <see cref="FloatVector"/> to be filled.</param>
    /// <param name="start">The starting index in <paramref name="v"/>.</param>
    /// <param name="n">The number of elements to fill.</param>
    /// <exception cref="InvalidArgumentException">
    /// <see cref="VectorD.Stride"/> for the input vector is not 1.
    /// </exception>
    public void Fill(RandomNumberStream stream, FloatVector v, int start, int n)
    {
      // The native fill writes contiguously, so views with a stride other than 1 are rejected.
      if (v.Stride != 1)
        throw
          new InvalidArgumentException(NMathResources.RandomVectorView);
      // The data block offset is added so start counts from the view's first element.
      this.Fill(stream, v.DataBlock.Data, v.DataBlock.Offset + start, n);
    }

    /// <summary>
    /// Creates a deep copy of this <see cref="IRandomNumberDistribution{T}"/>.
    /// </summary>
    /// <returns>A new, identical copy of this <see cref="IRandomNumberDistribution{T}"/>.</returns>
    public object Clone()
    {
      return new FloatRandomWeibullDistribution(Shape, Displacement, Scale, Method);
    }
  }
}
