using System;
using System.IO;
using System.Runtime.InteropServices;


namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// A Random Number generation class for generating buffered arrays of random 
  /// variates.
  /// </summary>
  /// <typeparam name="T">The type of random number generated.</typeparam>
  /// <typeparam name="D">
  /// An IRandomNumberDistribution class providing the distribution of the 
  /// random numbers.
  /// </typeparam>
  /// <seealso cref="IRandomNumberDistribution{T}"/>
  [ComVisible( false )]
  public class RandomNumbers<T, D> : ICloneable where D : IRandomNumberDistribution<T>, new()
  {
    /// <summary>
    /// The default buffer size.
    /// </summary>
    public const int DEFAULT_BUFFER_SIZE = 100;

    /// <summary>
    /// Pointer to the array of random numbers;
    /// </summary>
    protected T[] buffer_;

    /// <summary>
    /// Position within the array of random numbers.
    /// </summary>
    protected int bufferPos_;

    /// <summary>
    /// RandomNumberStream object.
    /// </summary>
    protected RandomNumberStream stream_;

    /// <summary>
    /// The distribution of the random number.
    /// </summary>
    protected D distribution_;

    #region Construction

    /// <summary>
    /// Construct a RandomNumbers object using a  RandomNumberStream 
    /// of given type and a random number distribution.    Use the  specified 
    /// <paramref name="bufferSize"/>.
    /// </summary>
    /// <param name="stream">A RandomNumberStream object to draw 
    /// variates from.</param>
    /// <param name="distribution">A random number distribution to draw 
    /// variates from.</param>
    /// <param name="bufferSize">Buffer size to use.</param>
    public RandomNumbers(
        RandomNumberStream stream,
        D distribution, int bufferSize )
    {
      // The caller's stream is stored as is, not cloned, so draws made elsewhere on the same
      // stream advance this sequence too.
      stream_ = stream;
      // The buffer length is the number of variates drawn per native call, and BufferSize reports
      // it.
      buffer_ = new T[bufferSize];
      // Setting the position to the buffer length marks the buffer as empty, so the first Next
      // triggers a fill.
      bufferPos_ = bufferSize;
      distribution_ = distribution;
    }

    /// <summary>
    /// Construct a RandomNumbers object using a  RandomNumberStream 
    /// of given type and a random number distribution.    Use the specified 
    /// <paramref name="bufferSize"/>.
    /// </summary>
    /// <param name="randGenType">RandomNumberStream.BasicRandGenType to use.</param>
    /// <param name="distribution">A random number distribution to draw 
    /// variates from.</param>
    /// <param name="bufferSize">Buffer size to use.</param>
    public RandomNumbers( RandomNumberStream.BasicRandGenType randGenType,
        D distribution, int bufferSize )
      : this( new RandomNumberStream( RandomSeed(), randGenType ),
             distribution, bufferSize )
    {
    }

    /// <summary>
    /// Construct a RandomNumbers object using a  RandomNumberStream 
    /// of given type and a random number distribution.  Use the <see name="DEFAULT_BUFFER_SIZE"/> 
    /// buffer size.
    /// </summary>
    /// <param name="randGenType">RandomNumberStream.BasicRandGenType to use.</param>
    /// <param name="distribution">A random number distribution to draw 
    /// variates from.</param>
    public RandomNumbers( RandomNumberStream.BasicRandGenType randGenType,
        D distribution )
      : this( new RandomNumberStream( RandomSeed(), randGenType),
             distribution, DEFAULT_BUFFER_SIZE )
    {
    }

    /// <summary>
    /// Construct a RandomNumbers object using a  RandomNumberStream 
    /// of given type and specified seed and a random number distribution.  
    /// Use the <see name="DEFAULT_BUFFER_SIZE"/> 
    /// buffer size.
    /// </summary>
    /// <param name="seed">Seed to use.</param>
    /// <param name="randGenType">RandomNumberStream.BasicRandGenType to use.</param>
    /// <param name="distribution">A random number distribution to draw 
    /// variates from.</param>
    public RandomNumbers( int seed, RandomNumberStream.BasicRandGenType randGenType,
        D distribution )
      : this( new RandomNumberStream( seed, randGenType ),
             distribution, DEFAULT_BUFFER_SIZE )
    {
    }

    /// <summary>
    /// Construct an RandomNumbers default random number distribution.  
    /// <see cref="RandomNumberStream.BasicRandGenType.MersenneTwister"/> 
    /// RandomNumberStream and random seed is 
    /// used.  Use the <see name="DEFAULT_BUFFER_SIZE"/> buffer size;
    /// </summary>
    /// <param name="distribution">A random number distribution to draw 
    /// variates from.</param>
    public RandomNumbers( D distribution )
      : this( new RandomNumberStream( RandomSeed() ),
             distribution, DEFAULT_BUFFER_SIZE )
    {
    }


    /// <summary>
    /// Construct an RandomNumbers object using a D 
    /// random number distribution.  RandomNumberStream with
    /// <see cref="RandomNumberStream.BasicRandGenType.MersenneTwister"/> 
    /// type and random seed is 
    /// used.  Use the <see name="DEFAULT_BUFFER_SIZE"/> buffer size;
    /// </summary>
    public RandomNumbers()
      : this( new RandomNumberStream( RandomSeed() ),
             new D(), DEFAULT_BUFFER_SIZE )
    {
    }


    /// <summary>
    /// Construct a RandomNumbers object using a  RandomNumberStream 
    /// with the given seed 
    /// and buffer size and a random number distribution.  
    /// <see cref="
    /// RandomNumberStream.BasicRandGenType.MersenneTwister"/> 
    /// RandomNumberStream is 
    /// used. 
    /// </summary>
    /// <param name="seed">Seed to use.</param>
    /// <param name="distribution">A random number distribution to draw 
    /// variates from.</param>
    /// <param name="bufferSize">Buffer size to use.</param>
    public RandomNumbers( int seed, D distribution, int bufferSize )
      : this( new RandomNumberStream( seed ), distribution, bufferSize )
    {
    }


    /// <summary>
    /// Construct a RandomNumbers 
    /// object using a D random number 
    /// distribution.  
    /// <see cref="
    /// RandomNumberStream.BasicRandGenType.MersenneTwister"/> 
    /// RandomNumberStream with the given seed is 
    /// used. Use <paramref name="bufferSize"/> as the buffer size;
    /// </summary>
    /// <param name="seed">Seed to use.</param>
    /// <param name="bufferSize">Buffer size to use.</param>
    public RandomNumbers( int seed, int bufferSize )
      : this( new RandomNumberStream( seed ),
             new D(), bufferSize )
    {
    }


    /// <summary>
    /// New RandomNumbers object equivalent to 
    /// <paramref name="other"/>.
    /// </summary>
    /// <param name="other">The RandomNumbers object to copy.</param>
    protected RandomNumbers( RandomNumbers<T, D> other )
    {
      // The stream is cloned, so the copy continues the same sequence but advances on its own.
      stream_ = (RandomNumberStream)other.stream_.Clone();
      buffer_ = new T[other.buffer_.Length];
      // Copying the buffer contents together with the position makes the copy return the same
      // pending variates as the original.
      Array.Copy( other.buffer_, buffer_, buffer_.Length );
      bufferPos_ = other.bufferPos_;
      // The distribution is cloned so that parameter changes on one object do not affect the
      // other.
      distribution_ = (D)other.distribution_.Clone();
    }
    #endregion

    /// <summary>
    /// Helper to store a random seed for initializing RandomNumberStreams.
    /// </summary>
    protected static int RandomSeed()
    {
      // The result is always in 0..999, so objects created within the same millisecond get the
      // same seed and produce identical sequences.
      return DateTime.Now.Millisecond;
    }


    #region Properties
    /// <summary>
    /// The number of variates that are buffered at a time.
    /// </summary>
    public int BufferSize { get { return buffer_.Length; } }

    /// <summary>
    /// The distribution of the random numbers drawn from this
    /// RandomNumbers object.
    /// </summary>
    public D Distribution { get { return distribution_; } }

    /// <summary>
    /// The RandomNumberStream object used by this RandomNumbers
    /// object.
    /// </summary>
    public RandomNumberStream Stream { get { return stream_; } }
    #endregion

    #region Random Number Generation Methods

    /// <summary>
    /// Return the next variate in the sequence.
    /// </summary>
    /// <returns>The next random variate.</returns>
    public T Next()
    {
      // The buffer is refilled only once every buffered variate has been returned.
      if( bufferPos_ == buffer_.Length )
      {
        FillBuffer();
      }

      // The post-increment returns the current element and then moves to the next one.
      return buffer_[bufferPos_++];
    }

    /// <summary>
    /// Reset the generator seed.
    /// </summary>
    /// <param name="seed">
    /// The seed for the NMathCore generator algorithm.
    /// </param>
    public void Reset( int seed )
    {
      // A new stream of the same generator type replaces the current one. The old stream object is
      // not disposed here.
      stream_ = new RandomNumberStream( seed, stream_.RandGenType );
      // The buffer is refilled at once, so no variates drawn from the previous seed are returned
      // after a reset.
      FillBuffer();
    }

    /// <summary>
    /// Reset the generator seed and buffer size.
    /// </summary>
    /// <param name="seed">
    /// The seed for the NMathCore generator algorithm.
    /// </param>
    /// <param name="bufferSize">
    /// The new buffer size.
    /// </param>
    public void Reset( int seed, int bufferSize )
    {
      // The new buffer must exist before Reset fills it, so this line has to come first.
      buffer_ = new T[bufferSize];
      Reset( seed );
    }
    #endregion

    #region ICloneable Members

    /// <summary>
    /// Create a copy of a RandomNumbers object.
    /// </summary>
    /// <returns>A copy of the RandomNumbers object.</returns>
    public object Clone()
    {
      return new RandomNumbers<T, D>( this );
    }
    #endregion


    #region Protected methods
    /// <summary>
    /// Clear all variates in buffer.
    /// </summary>
    protected void ClearBuffer()
    {
      // The variates are left in place but skipped, because the next Next call refills the buffer.
      bufferPos_ = buffer_.Length;
    }


    /// <summary>
    /// Generate random numbers and fill the buffer.
    /// </summary>
    protected void FillBuffer()
    {
      // The whole buffer is filled from index 0, which is why the position restarts at 0.
      stream_.Fill( distribution_, buffer_ );
      bufferPos_ = 0;
    }
    #endregion
  }

}
