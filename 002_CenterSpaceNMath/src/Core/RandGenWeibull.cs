using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Represents a Weibull random number generator.
  /// </summary>
  /// <remarks>
  /// <para>The distribution is defined over the field of positive double precision
  /// real numbers.
  /// </para>
  /// <para>A Weibull random variate, X, with a shape parameter, a, and scale parameter, b, has the cumulative distribution
  /// function: P[X &lt;= x] = 1 - exp( -(x/b)^a ).
  /// </para>
  /// <para>Weibull's distribution is commonly used to model lifetime distributions, or their	modes of failure in
  /// industrial systems. It can, for example, be used for modelling the time to failure of mechanical or electrical
  /// components, ball	bearings or structural members, the time to cure of an adhesive, or the tensile	strength
  /// of an artificial fibre.
  /// </para>
  /// To use this generator, first use a constructor to create this generator.  Then call <see cref="Clone"/>
  /// to create an instance of the <see cref="RandomNumberGenerator" /> with the desired configuration. Or use
  /// <see cref="RandomNumberGenerator.Fill(double[] )"/> directly to fill an array.
  /// </remarks>
  [Serializable]
  [VersionAttribute( VersionAttribute.Value.v41 )]
  public class RandGenWeibull : RandomNumberGenerator
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="RandGenWeibull"/> class with a given shape and scale parameter, and
    /// a specified uniform deviate method.
    /// </summary>
    /// <param name="shape">The shape parameter of this random number generator's distribution.
    /// Must be a positive real number.</param>
    /// <param name="scale">The scale parameter of this random number generator's distribution.
    /// Must be a positive real number.</param>
    /// <param name="rand">The uniform deviate generator.</param>
    /// <exception cref="InvalidArgumentException">Thrown if a invalid parameter is given.</exception>
    public RandGenWeibull( double shape, double scale, UniformRandomNumber rand )
      : base(rand) {
      // SetParameters validates both values, so an instance never holds a non-positive shape or
      // scale.
      SetParameters( shape, scale );
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RandGenWeibull"/> class with the given shape
    /// and scale parameter.
    /// </summary>
    /// <param name="shape">The shape parameter of this random number generator's distribution.
    /// Must be a positive real number.</param>
    /// <param name="scale">The scale parameter of this random number generator's distribution.
    /// Must be a positive real number.</param>
    /// <exception cref="InvalidArgumentException">Thrown if a invalid parameter is given.</exception>
    /// <remarks>
    /// The uniform deviate used is a <see cref="RandGenMTwist"/>, with its default seed.
    /// </remarks>
    public RandGenWeibull( double shape, double scale )
      : this( shape, scale, new UniformRandomNumber( new RandGenMTwist().NextDouble ) ) {}

    /// <summary>
    /// Initializes a new instance of the <see cref="RandGenWeibull"/> class with the given shape
    /// and scale parameter, and the specified seed.
    /// </summary>
    /// <param name="shape">The shape parameter of this random number generator's distribution.
    /// Must be a positive real number.</param>
    /// <param name="scale">The scale parameter of this random number generator's distribution.
    /// Must be a positive real number.</param>
    /// <param name="seed">The seed to use for initialization of this random number generator's
    /// deviate.</param>
    /// <exception cref="InvalidArgumentException">Thrown if a invalid parameter is given.</exception>
    /// <remarks>
    /// The uniform deviate used is a <see cref="RandGenMTwist"/>.
    /// </remarks>
    public RandGenWeibull( double shape, double scale, int seed )
      : this( shape, scale, new UniformRandomNumber( new RandGenMTwist( seed ).NextDouble ) ) {}

    /// <summary>
    /// Initializes a new instance of the <see cref="RandGenWeibull"/> class with the given shape parameter
    /// and the default scale parameter, and a specified uniform deviate method.
    /// </summary>
    /// <param name="shape">The shape parameter of this random number generator's distribution.
    /// Must be a positive real number.</param>
    /// <param name="rand">The uniform deviate generator.</param>
    /// <exception cref="InvalidArgumentException">Thrown if a invalid parameter is given.</exception>
    public RandGenWeibull( double shape, UniformRandomNumber rand )
      : this( shape, DefaultScale, rand ) {}

    /// <summary>
    /// Initializes a new instance of the <see cref="RandGenWeibull"/> class with the given shape
    /// parameter and the default scale parameter.
    /// </summary>
    /// <param name="shape">The shape parameter of this random number generator's distribution.
    /// Must be a positive real number.</param>
    /// <exception cref="InvalidArgumentException">Thrown if a invalid parameter is given.</exception>
    /// <remarks>
    /// The uniform deviate used is a <see cref="RandGenMTwist"/>, with its default seed.
    /// </remarks>
    public RandGenWeibull( double shape )
      : this( shape, DefaultScale ) {}

    /// <summary>
    /// Initializes a new instance of the <see cref="RandGenWeibull"/> class with the given shape
    /// parameter and the default scale, and the specified seed.
    /// </summary>
    /// <param name="shape">The shape parameter of this random number generator's distribution.
    /// Must be a positive real number.</param>
    /// <param name="seed">The seed to use for initialization of this random number generator's
    /// deviate.</param>
    /// <exception cref="InvalidArgumentException">Thrown if a invalid parameter is given.</exception>
    /// <remarks>
    /// The uniform deviate used is a <see cref="RandGenMTwist"/>.
    /// </remarks>
    public RandGenWeibull( double shape, int seed )
      : this( shape, new UniformRandomNumber( new RandGenMTwist( seed ).NextDouble ) ) {}

    /// <summary>
    /// The current value of the default scale parameter. Default value is 1.0.
    /// </summary>
    /// <value>Must be a positive real number.</value>
    /// <exception cref="InvalidArgumentException">Thrown when setting this value
    /// to a non-positive number.</exception>
    public static double DefaultScale
    {
      // DefaultScale is static, so changing it affects every later constructor call that omits a
      // scale, across all instances and threads.
      get
      {
        return defaultScale;
      }
      set
      {
        // check parameter
        if( value <= 0 )
          throw new InvalidArgumentException( NMathResources.PositiveRealNumberExpected );

        defaultScale = value;
      }
    }

    /// <summary>
    /// The shape parameter of this random number generator's distribution.
    /// </summary>
    /// <value>Must be a positive real number.</value>
    /// <exception cref="InvalidArgumentException">Thrown if a invalid parameter is given.</exception>
    public double Shape
    {
      get { return shape_; }
      [VersionAttribute( VersionAttribute.Value.v60 )]
      set
      {
        // check parameter
        if( value <= 0 )
          throw new InvalidArgumentException( NMathResources.PositiveRealNumberExpected );

        shape_ = value;
      }
    }

    /// <summary>
    /// The scale parameter of this random number generator's distribution.
    /// </summary>
    /// <value>Must be a positive real number.</value>
    /// <exception cref="InvalidArgumentException">Thrown if a invalid parameter is given.</exception>
    public double Scale
    {
      get { return scale_; }
      [VersionAttribute( VersionAttribute.Value.v60 )]
      set
      {
        // check parameter
        if( value <= 0 )
          throw new InvalidArgumentException( NMathResources.PositiveRealNumberExpected );

        scale_ = value;
      }
    }

    /// <summary>
    /// Sets the parameters of this random number generator's distribution.
    /// </summary>
    /// <param name="shape">The shape parameter of this random number generator's distribution.
    /// Must be a positive real number.</param>
    /// <param name="scale">The scale parameter of this random number generator's distribution.
    /// Must be a positive real number.</param>
    /// <exception cref="InvalidArgumentException">Thrown if a invalid parameter is given.</exception>
    public void SetParameters( double shape, double scale )
    {
      // check parameter
      if( shape <= 0 )
        throw new InvalidArgumentException( NMathResources.PositiveRealNumberExpected );

      // check parameter
      if( scale <= 0 )
        throw new InvalidArgumentException( NMathResources.PositiveRealNumberExpected );

      shape_ = shape;
      scale_ = scale;
    }

    /// <summary>
    /// Creates a deep copy of this random number generator.
    /// </summary>
    /// <returns>A new, identical copy of this random number generator.</returns>
    public override object Clone()
    {
      // The constructor re-runs parameter validation on values that are already valid.
      UniformRandomNumber rand = CloneUniformDeviateMethod();
      return new RandGenWeibull( shape_, scale_, rand );
    }

    /// <summary>
    /// Generates a Weibull random variate, or realization, as a <see cref="System.Double"/>.
    /// </summary>
    /// <returns>
    /// A <see cref="System.Double"/> random variate, or realization.
    /// </returns>
    public override double NextDouble()
    {
      return Next();
    }

    /// <summary>
    /// Generates a Weibull random variate, or realization, as a <see cref="System.Double"/>.
    /// </summary>
    /// <returns>
    /// A <see cref="System.Double"/> random variate, or realization.
    /// </returns>
    public Double Next()
    {
      // Zero is redrawn because -Math.Log(0) is infinity, which would make the result infinite.
      double u = rand_();
      while( u == 0 )
        u = rand_();
      // Inverse-transform sampling: for u uniform, scale * (-ln u)^(1/shape) follows the Weibull
      // CDF. For example u = e^-1 with shape 2 and scale 3 gives 3 * 1^0.5 = 3.
      double c = 1 / shape_;
      // u in (0,1] makes r non-negative; u equal to 1 gives r = 0 and a result of 0.
      double r = -Math.Log( u );
      return scale_ * Math.Pow( r, c );
    }

    /// <summary>
    /// The current value of the default scale parameter.
    /// </summary>
    private static double defaultScale = 1.0;
    private const string shapeString = "Shape";
    private const string scaleString = "Scale";
    private double shape_;
    private double scale_;
  }
}
