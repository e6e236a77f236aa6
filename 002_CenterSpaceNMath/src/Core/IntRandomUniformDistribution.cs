using System;
using ArnoldiSupport;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  ///  A random number distribution that draws integers from a uniform 
  /// distribution with finite integer <see cref="Lower"/> and <see cref="Upper"/> 
  /// bounds.
  /// </summary>
  /// <seealso cref="IRandomNumberDistribution{T}"/>
  /// <seealso cref="RandomNumbers{T, D}"/>
  public class IntRandomUniformDistribution : IRandomNumberDistribution<int>
  {
    /// <summary>
    /// Validated through SetRange, which always leaves Lower below Upper.
    /// </summary>
    int lower_;
    int upper_;
    /// <summary>
    /// Sent to the kernel as its integer value: 0 for Fast, or the Accurate flag constant.
    /// </summary>
    GenerationMethod method_;

    /// <summary>
    /// Methods for generating uniform variates.
    /// </summary>
    public enum GenerationMethod
    {
      /// <summary>
      /// Uses bit shifting and casting to generate variates.
      /// This method is faster, but has slightly worse statistical 
      /// characteristics.
      /// </summary>
      Fast = 0,

      /// <summary>
      /// The integer in the interval 
      /// [<see cref="Lower"/>, <see cref="Upper"/>] is the one closest to the 
      /// generator's output when considered as real number in the interval 
      /// [0, 1), after a translation and rescaling.
      /// </summary>
      Accurate = ArnoldiSupport.Constants.AccurateMethodFlag
    }

    /// <summary>
    /// Construct an integer Uniform distribution with limits set to 
    /// [<paramref name="lower"/>, <paramref name="upper"/>] and the method  
    /// <paramref name="method"/>.
    /// </summary>
    /// <param name="lower">The lower limit.</param>
    /// <param name="upper">The upper limit.</param>
    /// <param name="method">The Uniform generation method.</param>
    public IntRandomUniformDistribution(
        int lower, int upper,
        GenerationMethod method )
    {
      // SetRange runs first and throws when lower equals upper, so no instance ever has a
      // single-point range.
      SetRange( lower, upper );
      Method = method;
    }

    /// <summary>
    /// Construct an integer Uniform distribution with limits set to 
    /// [<paramref name="lower"/>, <paramref name="upper"/>].  The "Fast" 
    /// bit shifting variate generation method is used.
    /// </summary>
    /// <param name="lower">The lower limit.</param>
    /// <param name="upper">The upper limit.</param>
    public IntRandomUniformDistribution( int lower, int upper )
      : this( lower, upper, GenerationMethod.Fast )
    {
    }

    /// <summary>
    /// Construct an integer Uniform distribution with the limits [0, 100].
    /// The "Fast" method of variate generation is used.
    /// </summary>
    public IntRandomUniformDistribution()
      : this( 0, 100 )
    {
    }

    /// <summary>
    /// The lower limit of the integer uniform distribution.
    /// </summary>
    public int Lower
    {
      get { return lower_; }
      internal set { lower_ = value; }
    }

    /// <summary>
    /// The upper limit of the integer uniform distribution.
    /// </summary>
    public int Upper
    {
      get { return upper_; }
      internal set { upper_ = value; }
    }

    /// <summary>
    /// The Uniform generation method.
    /// </summary>
    public GenerationMethod Method
    {
      get { return method_; }
      internal set { method_ = value; }
    }

    #region IRandomNumberDistribution<T> Members

    /// <summary>
    /// Fills an integer array v with <paramref name="n"/> uniformly distributed 
    /// random variables, using the algorithm implemented in
    /// <paramref name="stream"/>.  The variables are bounded in the closed 
    /// interval [<see cref="Lower"/>, <see cref="Upper"/>].  The array v must be 
    /// at least <paramref name="n"/> + <paramref name="start"/> elements long. 
    /// Elements  
    /// <paramref name="start"/> through <paramref name="start"/> + <paramref name="n"/>
    /// - 1 of vector are filled with the generated numbers.
    /// </summary>
    /// <exception cref="InvalidArgumentException">
    /// Vector length is insufficient to hold the number of variates
    /// requested, when combined with the starting index.
    /// </exception>
    public void Fill( RandomNumberStream stream, int[] v, int start, int n )
    {
      if( n + start > v.Length )
      {
        throw new InvalidArgumentException( "Vector length is insufficient to hold the number of variates requested." );
      }

      // Lower and Upper go to the kernel as the closed bounds, and Method goes as its integer
      // code.
      var stat = NMathKernel.RandGenKernel.IntUniform(
          (int)Method,
          stream.NativeStream,
          n, start,
          v, Lower, Upper );
    }

    /// <summary>
    /// Set the lower and upper bounds of the distribution.  If the value of 
    /// lower is bigger than the value of upper, these values are swapped.
    /// </summary>
    /// <param name="lower">The lower limit.</param>
    /// <param name="upper">The upper limit.</param>
    /// <exception cref="InvalidArgumentException">
    /// <paramref name="lower"/> and <paramref name="upper"/> are equal.
    /// </exception>
    public void SetRange( int lower, int upper )
    {
      // For int, CompareTo returning 0 is the same as lower == upper.
      if( lower.CompareTo( upper ) == 0 )
      {
        throw new InvalidArgumentException(
            "Lower and upper bounds must be different." );
      }

      // Both lines compare the arguments, not the properties, so assigning Lower first does not
      // change the result. For example, SetRange(10, 3) gives Lower = 3 and Upper = 10.
      Lower = ( lower.CompareTo( upper ) < 0 ) ? lower : upper;
      Upper = ( lower.CompareTo( upper ) < 0 ) ? upper : lower;
    }

    #endregion

    #region ICloneable Members

    /// <summary>
    /// Create a copy of an integer Uniform distribution.
    /// </summary>
    /// <returns>A copy of the distribution.</returns>
    public object Clone()
    {
      // The copy is built from the already ordered bounds, so SetRange keeps them unchanged.
      return new IntRandomUniformDistribution( Lower, Upper, Method );
    }

    #endregion
  }
}
