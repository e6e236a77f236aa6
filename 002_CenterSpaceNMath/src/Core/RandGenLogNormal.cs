using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Generates random log normal deviates.
  /// </summary>
  [Serializable]
  public class RandGenLogNormal : RandomNumberGenerator
  {
    // Pararameter names for serialization
    private const string NormalParam = "Normal";

    private double mean_;
    private RandGenNormal normal_;
    private double variance_;

    #region Constructors

    /// <summary>
    /// Constructs an instance with mean 1 and variance .1, using a new MersenneTwister
    /// as its base uniform deviate generator and an arbitrarily chosen
    /// initial seed.
    /// </summary>
    public RandGenLogNormal()
      : this( mean, variance )
    {}

    /// <summary>
    /// Constructs an instance with mean 1 and variance .1, using a new MersenneTwister
    /// as its base uniform deviate generator and the given initial seed.
    /// </summary>
    /// <param name="seed">The seed.</param>
    public RandGenLogNormal( int seed )
      : this( mean, variance, seed )
    {}

    /// <summary>
    /// Constructs an instance with the given mean and variance, using a new MersenneTwister
    /// as its base uniform deviate generator and an arbitrarily chosen
    /// initial seed.
    /// </summary>
    public RandGenLogNormal( double mean, double variance )
    {
      normal_ = new RandGenNormal();
      // These are the moment-matching formulas. For mean 1 and variance 0.1, the normal variance
      // is ln(1.1), about 0.0953, and the normal mean is ln(1 / sqrt(1.1)), about -0.0477. A mean
      // of zero gives a division by zero.
      normal_.Mean = Math.Log( ( mean * mean ) / Math.Sqrt( mean * mean + variance ) );
      normal_.Variance = Math.Log( Math.Sqrt( variance ) / mean * ( Math.Sqrt( variance ) / mean ) + 1 );
      // rand_ is aliased to the normal's delegate so that the base class and the inner normal
      // generator share one uniform source.
      rand_ = normal_.UniformDeviateMethod;
      // mean_ and variance_ are always derived back from the normal parameters rather than stored
      // as given, so every setter must end with this call.
      calculateQuantities();
    }

    /// <summary>
    /// Constructs an instance with the given mean and variance, using a new MersenneTwister
    /// as its base uniform deviate generator and the given initial seed.
    /// </summary>
    /// <param name="seed">The seed.</param>
    public RandGenLogNormal( double mean, double variance, int seed )
    {
      normal_ = new RandGenNormal( seed );
      normal_.Mean = Math.Log( ( mean * mean ) / Math.Sqrt( mean * mean + variance ) );
      normal_.Variance = Math.Log( Math.Sqrt( variance ) / mean * ( Math.Sqrt( variance ) / mean ) + 1 );
      rand_ = normal_.UniformDeviateMethod;
      calculateQuantities();
    }

    /// <summary>
    /// Constructs an instance with mean 1.0 and variance 0.1, with the given uniform random number 
    /// delegate as its base uniform deviate generator.
    /// </summary>
    /// <param name="rand">The base uniform random
    /// number generator delegate.</param>
    public RandGenLogNormal( UniformRandomNumber rand )
    : this( mean, variance, rand )
    {}

    /// <summary>
    /// Constructs an instance with the given mean and variance, with the given uniform random 
    /// number delegate as its base uniform deviate generator.
    /// </summary>
    /// <param name="rand">The base uniform random
    /// number generator delegate.</param>
    public RandGenLogNormal( double mean, double variance, RandomNumberGenerator.UniformRandomNumber rand )
    {
      normal_ = new RandGenNormal();
      // The delegate must be installed through the overriding property so that the inner normal
      // generator is the one that actually uses it.
      this.UniformDeviateMethod = rand;
      normal_.Mean = Math.Log( ( mean * mean ) / Math.Sqrt( mean * mean + variance ) );
      normal_.Variance = Math.Log( Math.Sqrt( variance ) / mean * ( Math.Sqrt( variance ) / mean ) + 1 );
      calculateQuantities();
    }

    /// <summary>
    /// This constructor leaves normal_ null, so any property access or draw on such an instance
    /// throws.
    /// </summary>
    private RandGenLogNormal( bool b )
    {}

    #endregion

    private static double mean = 1.0;
    private static double variance = 0.1;

    #region Properties

    /// <summary>
    /// Gets or sets the mean of this distribution.
    /// </summary>
    public double Mean
    {
      get
      {
        return mean_;
      }
      set
      {
        // The new mean is combined with the current variance_, and the public mean is then
        // recomputed from the normal parameters.
        normal_.Mean = Math.Log( ( value * value ) / Math.Sqrt( value * value + variance_ ) );
        normal_.Variance = Math.Log( Math.Sqrt( variance_ ) / value * ( Math.Sqrt( variance_ ) / value ) + 1 );
        calculateQuantities();
      }
    }

    /// <summary>
    /// Gets or sets the variance of this distribution.
    /// </summary>
    public double Variance
    {
      get
      {
        return variance_;
      }
      set
      {
        // The variance is combined with the current mean_, so the mean stays fixed while the
        // spread changes.
        normal_.Mean = Math.Log( ( mean_ * mean_ ) / Math.Sqrt( mean_ * mean_ + value ) );
        normal_.Variance = Math.Log( Math.Sqrt( value ) / mean_ * ( Math.Sqrt( value ) / mean_ ) + 1 );
        calculateQuantities();
      }
    }

    /// <summary>
    /// Gets or sets the mean of the underlying normal distribution.
    /// </summary>
    public double NormalMean
    {
      get
      {
        return normal_.Mean;
      }
      set
      {
        normal_.Mean = value;
        calculateQuantities();
      }
    }

    /// <summary>
    /// Gets or sets the variance of the underlying normal distribution.
    /// </summary>
    public double NormalVariance
    {
      get
      {
        return normal_.Variance;
      }
      set
      {
        normal_.Variance = value;
        calculateQuantities();
      }
    }

    /// <summary>
    /// Gets or sets the uniform random number generator routine.
    /// </summary>
    /// <remarks>
    /// This property delegates to the uniform random number generator routine
    /// of the underlying normal distribution random number generator.
    /// </remarks>
    public new RandomNumberGenerator.UniformRandomNumber UniformDeviateMethod
    {
      get
      {
        return rand_;
      }
      set
      {
        // The inner generator owns the uniform source, and rand_ is read back from it so that both
        // always refer to the same delegate.
        normal_.UniformDeviateMethod = value;
        rand_ = normal_.UniformDeviateMethod;
      }
    }

    private RandGenNormal Normal
    {
      get
      {
        return normal_;
      }

      set
      {
        normal_ = value;
        calculateQuantities();
      }
    }

    #endregion

    #region RandomNumberGenerator interface

    /// <summary>
    /// Create a copy of this instance.
    /// </summary>
    /// <returns>A copy of this instance.</returns>
    /// <remarks>
    /// As the type of the value returned by this method is object, you will probably
    /// want to box the value to this type in client code.
    /// </remarks>
    public override object Clone()
    {
      RandGenLogNormal rng = new RandGenLogNormal();
      // The normal generator is cloned and then given a cloned uniform delegate. Its mean and
      // variance are then re-derived from this instance's mean_ and variance_.
      rng.normal_ = (RandGenNormal)normal_.Clone();
      rng.UniformDeviateMethod = CloneUniformDeviateMethod();
      rng.normal_.Mean = Math.Log( ( mean_ * mean_ ) / Math.Sqrt( mean_ * mean_ + variance_ ) );
      rng.normal_.Variance = Math.Log( Math.Sqrt( variance_ ) / mean_ * ( Math.Sqrt( variance_ ) / mean_ ) + 1 );
      rng.calculateQuantities();
      return rng;
    }

    /// <summary>
    /// Fills the given vector with random numbers.
    /// </summary>
    /// <param name="v">The vector to fill.</param>
    public override void Fill( double[] v )
    {
      for ( int i = 0; i < v.Length; i++ )
      {
        v[ i ] = Next();
      }
    }

    /// <summary>
    /// Fills the given vector with random numbers.
    /// </summary>
    /// <param name="v">The vector to fill.</param>
    public override void Fill( DoubleComplex[] v )
    {
      for ( int i = 0; i < v.Length; i++ )
      {
        v[ i ] = new DoubleComplex( Next(), Next() );
      }
    }

    #endregion

    /// <summary>
    /// Next random number.
    /// </summary>
    public double Next()
    {
      // Exponentiating a normal draw yields a positive log-normal value whose mean and variance
      // equal mean_ and variance_.
      return Math.Exp( normal_.Next() );
    }

    #region RandomNumberGenerator overrides

    /// <summary>
    /// Next pseudo-random number with a log normal distribution.
    /// </summary>
    public override double NextDouble()
    {
      return Next();
    }

    /// <summary>
    /// Next pseudo-random number. Delegates to <see cref="NextDouble()"/>,
    /// assigning the results to the complex's real component, imaginary
    /// component being a call to <see cref="NextDouble()"/>.
    /// </summary>
    public override DoubleComplex NextDoubleComplex()
    {
      return new DoubleComplex( Next(), Next() );
    }

    /// <summary>
    /// Reinitializes the instance with the given initial seed.
    /// </summary>
    /// <param name="seed">The seed.</param>
    /// <returns>true if the number generator was successfully reset; false otherwise.</returns>
    public bool Reset( int seed )
    {
      // Only the inner normal generator is reseeded. A user-supplied delegate is reseeded only if
      // the normal generator's Reset affects it.
      return normal_.Reset( seed );
    }

    #endregion

    private void calculateQuantities()
    {
      // These are the standard log-normal moments: mean = e^(mu + s^2/2) and variance = e^(2mu +
      // s^2)(e^(s^2) - 1).
      mean_ = Math.Exp( normal_.Mean + normal_.Variance / 2 );
      variance_ = Math.Exp( 2 * normal_.Mean + normal_.Variance ) * ( Math.Exp( normal_.Variance ) - 1 );
    }
  }
}
