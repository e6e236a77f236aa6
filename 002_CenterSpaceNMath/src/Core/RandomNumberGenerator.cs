using System;
using System.Reflection;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Represents the abstract concept of a random number generator.
  /// </summary>
  /// <remarks>
  /// All random number generators can be cloned, so that other generators of the same configuration
  /// can be created from a base generator.  The <see cref="Reset()"/> method resets the random number
  /// generator to a new, arbitrary state of its period, or to a seed value.
  /// </remarks>
  [Serializable]
  [CenterSpace.NMath.Core.VersionAttribute( CenterSpace.NMath.Core.VersionAttribute.Value.v20 )]
  public abstract class RandomNumberGenerator : ICloneable
  {
    ///////////////////////////////////
    // Delegate: UniformRandomNumber
    ///////////////////////////////////

    /// <summary>
    /// A delegate to a uniform random number generator method.
    /// </summary>
    /// <returns>A random deviate from [0.0,1.0].</returns>
    public delegate double UniformRandomNumber();

    /// <summary>
    /// The delegate to the random generator. It returns a random number uniformly distributed over [0,1].
    /// </summary>
    protected UniformRandomNumber rand_;

    /// <summary>
    /// Gets or sets the uniform random number generator delegate.
    /// </summary>
    /// <value>The uniform random number generator.</value>
    [CenterSpace.NMath.Core.VersionAttribute( CenterSpace.NMath.Core.VersionAttribute.Value.v40 )]
    public UniformRandomNumber UniformDeviateMethod
    {
      // The delegate carries the whole uniform source, so replacing it changes both the random
      // values and what Reset reaches.
      get
      {
        return rand_;
      }
      set
      {
        rand_ = value;
      }
    }

    /// <summary>
    /// Creates an identical copy of this <see cref="RandomNumberGenerator"/>.
    /// </summary>
    /// <returns>An identical copy of this <see cref="RandomNumberGenerator"/>.</returns>
    public abstract object Clone();

    /// <summary>
    /// Fills the given vector with new realizations of random
    /// variates.
    /// </summary>
    public void Fill( float[] v )
    {
      for( int i = 0; i < v.Length; i++ )
        v[i] = this.NextFloat();
    }

    /// <summary>
    /// Fills the given vector with new realizations of random
    /// variates.
    /// </summary>
    public virtual void Fill( double[] v )
    {
      for( int i = 0; i < v.Length; i++ )
        v[i] = this.NextDouble();
    }

    /// <summary>
    /// Fills the given vector with new realizations of random variates.
    /// </summary>
    /// <param name="v">The <see cref="DoubleDataBlock"/> on which to set the new realizations.</param>
    public virtual void Fill( DoubleDataBlock v )
    {
      for( int i = 0; i < v.Length; i++ )
        v[i] = this.NextDouble();
    }

    /// <summary>
    /// Fills the given vector with new realizations of random
    /// variates.
    /// </summary>
    /// <remarks>
    /// Real and imaginary parts are independent.
    /// </remarks>
    public void Fill( FloatComplex[] v )
    {
      for( int i = 0; i < v.Length; i++ )
        v[i] = this.NextFloatComplex();
    }

    /// <summary>
    /// Fills this vector complex with new realizations of random
    /// variates.
    /// </summary>
    /// <remarks>
    /// Real and imaginary parts are independent.
    /// </remarks>
    public virtual void Fill( DoubleComplex[] v )
    {
      for( int i = 0; i < v.Length; i++ )
        v[i] = this.NextDoubleComplex();
    }

    /// <summary>
    /// Narrows the double variate to float, so values near a bound can round onto it.
    /// </summary>
    public virtual float NextFloat()
    {
      return (float) this.NextDouble();
    }

    /// <summary>
    /// Gets the next random number as a <see cref="FloatComplex"/>.
    /// </summary>
    /// <returns>A random number.</returns>
    public FloatComplex NextFloatComplex()
    {
      return new FloatComplex( NextFloat(), NextFloat() );
    }

    /// <summary>
    /// Generates a random variate, or realization, as a <see cref="Double"/>.
    /// </summary>
    /// <returns>
    /// A <see cref="Double"/> random variate, or realization.
    /// </returns>
    public abstract Double NextDouble();

    /// <summary>
    /// Gets the next random number as a <see cref="DoubleComplex"/>.
    /// </summary>
    /// <returns>A random number.</returns>
    public virtual DoubleComplex NextDoubleComplex()
    {
      return new DoubleComplex( this.NextDouble(), this.NextDouble() );
    }

    /// <summary>
    /// Resets the random number generator to a known arbitrary state.
    /// </summary>
    /// <param name="seed">The seed for the uniform random variate used by this random number
    /// generator.</param>
    /// <returns><c>true</c> if the random number generator is reset, otherwise
    /// <c>false</c>.</returns>
    public virtual bool Reset( int seed )
    {
      // Reset works only through the delegate's target object; a static method has a null target
      // and cannot be reset.
      object o = rand_.Target;
      if( o == null )
        return false;

      Type t = o.GetType();
      Type[] argTypes = { typeof( int ) };
      // The target is reset only if it has a public instance method named Initialize taking one
      // int and returning void; any other shape returns false without invoking anything.
      MethodInfo m = t.GetMethod( reset, argTypes );
      if( m == null )
        return false;

      if( !m.ReturnType.Equals( typeof( void ) ) )
        return false;

      Object[] args = { seed };
      // Exceptions thrown by Initialize reach the caller wrapped in a TargetInvocationException.
      m.Invoke( o, args );
      return true;
    }

    /// <summary>
    /// Resets the random number generator to a known arbitrary state.
    /// </summary>
    /// <returns><c>true</c> if the random number generator is reset, otherwise
    /// <c>false</c>.</returns>
    public virtual bool Reset()
    {
      // Same lookup as Reset(int), here for a parameterless Initialize.
      object o = rand_.Target;
      if( o == null )
        return false;

      Type t = o.GetType();
      Type[] argTypes = { };
      // An empty type array selects the overload with no parameters.
      MethodInfo m = t.GetMethod( reset, argTypes );
      if( m == null )
        return false;

      if( !m.ReturnType.Equals( typeof( void ) ) )
        return false;

      Object[] args = { };
      m.Invoke( o, args );
      return true;
    }

    ////////////////////////////
    // Protected
    ////////////////////////////
    #region Protected Implementation

    /// <summary>
    /// Initializes a new instance of the <see cref="RandomNumberGenerator"/> with a specified
    /// uniform random number generator deviate method.
    /// </summary>
    /// <param name="r">The uniform random number generator deviate method.</param>
    protected RandomNumberGenerator( RandomNumberGenerator.UniformRandomNumber r )
    {
      this.UniformDeviateMethod = r;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RandomNumberGenerator"/> class.
    /// </summary>
    protected RandomNumberGenerator() { }

    /// <summary>
    /// Returns a copy of the uniform deviate method. Where its target can be cloned, the copy is
    /// bound to a clone of the target, so a cloned generator draws independently of this one.
    /// Static methods and targets that cannot be cloned fall back to Delegate.Clone, which shares
    /// the target.
    /// </summary>
    protected UniformRandomNumber CloneUniformDeviateMethod()
    {
      ICloneable source = rand_.Target as ICloneable;
      if( source == null )
        return (UniformRandomNumber)rand_.Clone();
      return (UniformRandomNumber)Delegate.CreateDelegate( typeof( UniformRandomNumber ), source.Clone(), rand_.Method );
    }

    /// <summary>
    /// Series coefficients for the log-gamma approximation in gammln; their order matches the
    /// increasing x in the loop.
    /// </summary>
    private static double[] gammlnCoefficients = new double[] { 76.18009172947146,
                                                              -86.50532032941678,
                                                               24.01409824083091,
                                                              -1.231739572450155,
                                                               0.1208650973866179e-2,
                                                              -0.5395239384953e-5  };

    /// <summary>
    /// Returns the value ln[gamma(xx)] for xx positive. Numerical Recipes: The Art of
    /// Scientific Computing (2nd ed.), Cambridge University Press, 1992.
    /// </summary>
    protected static double gammln( double xx )
    {
      // x is advanced in the loop while xx keeps the original argument for the final division.
      double x = xx;
      double tmp = x;
      tmp += 5.5;
      // Together with the next line, tmp becomes (x + 5.5) - (x + 0.5) * ln(x + 5.5).
      tmp -= ( x + 0.5 ) * Math.Log( tmp );

      double ser = 1.000000000190015;
      for( int j = 0; j < 6; j++ )
        ser += gammlnCoefficients[j] / ++x;

      // The constant is sqrt(2 * pi). The argument must be positive, since Math.Log of a
      // non-positive value returns NaN.
      return -tmp + Math.Log( 2.5066282746310007 * ser / xx );
    }

    private const string reset = "Initialize";
    private const string random = "Random";

    #endregion
  }
}
