using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.ConstrainedExecution;

using ArnoldiSupport;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Random number generation stream class.
  /// </summary>
  /// <remarks>
  /// <para>
  /// This class encapsulates the NMathCore generation routines.  Each 
  /// RandomNumberStream object contains a generator structure and is its own 
  /// independent generator.  New RandomNumberStream objects may be created 
  /// either at create time, or by copying existing stream objects.
  /// RandomNumberStream is a wrapper for the NMathCore generator functions.
  /// </para>
  /// <para>
  /// This class does everything from creating an instance, reading state from
  /// a file, saving states to a file, generating variates, and destroying an
  /// instance.  More C# oriented generator methods can be found in 
  /// <see cref="RandomNumbers{T, D}"/>.  That class contains a buffer of
  /// generated variates with a specified distribution which the user can make
  /// calls to.  Users will find the buffered generator methods in the
  /// RandomNumbers class to be more useful in cases where only moderate
  /// amounts of generated variates are required by standard calls.  
  /// Otherwise, users should use the unbuffered approaches.
  /// </para>
  /// </remarks>
  public class RandomNumberStream : IDisposable, ICloneable
  {
    #region Enumerations
    /// <summary>
    /// The basic random number generators available in RandomNumberStream.
    /// </summary>
    public enum BasicRandGenType
    {
      /// <summary>
      /// Multiplicative congruential generator, modulus = 2<sup>31</sup> -1.
      /// </summary>
      MultiplicativeCongruent31 = 1048576,

      /// <summary>
      /// Feedback shift register generator, modulus = 2<sup>32</sup>.
      /// </summary>
      FeedbackShiftRegister = 2097152,

      /// <summary>
      /// Combined multiple recursive generator.
      /// </summary>
      MultipleRecursive2x3 = 3145728,

      /// <summary>
      /// Multiplicative congruential generator, modulus = 2<sup>59</sup>.
      /// </summary>
      MultipleCongruential59 = 4194304,

      /// <summary>
      /// Winchann-Hill generator, modulus m<sub>1</sub> = 2<sup>31</sup> - 85, m<sub>2</sub> = 2<sup>31</sup> - 249, m<sub>3</sub> = 2<sup>31</sup> - 329.
      /// </summary>
      WinchannHillCombined = 5242880,

      /// <summary>
      /// Sobol low discrepancy sequence.
      /// </summary>
      Sobol = 6291456,

      /// <summary>
      /// Niederreiter low discrepancy sequence.
      /// </summary>
      Niederr = 7340032,

      /// <summary>
      /// Mersenne twister with period length 2<sup>19937</sup>- 1.
      /// </summary>
      MersenneTwister = 8388608,

      /// <summary>
      /// Mersenne twister set of different period lengths.
      /// </summary>
      MersenneTwisterSet = 9437184,

      /// <summary>
      /// Setup uniform integer variates from the users generator.
      /// </summary>
      IntAbstract = 10485760,

      /// <summary>
      /// Setup uniform double variates from the users generator.
      /// </summary>
      DoubleAbstract = 11534336,

      /// <summary>
      /// Setup uniform float variates from the users generator.
      /// </summary>
      FloatAbstract = 12582912,
    }

    /// <summary>
    /// Stream error codes.
    /// </summary>
    public enum StreamStatus
    {
      /// <summary>
      /// No error.
      /// </summary>
      NoError = 0,
      /// <summary>Same as NoError; the stream classes test for this name.</summary>
      Ok = NoError,
      /// <summary>
      /// A memory problem was encountered when creating a
      /// RandomNumberStream object.
      /// </summary>
      MemoryAllocationError = 1,

      /// <summary>
      /// An invalid random number distribution type was requested.
      /// </summary>
      InvalidRNGType = 2,

      /// <summary>
      /// An invalid random number stream was encountered.
      /// </summary>
      InvalidStream = 3,

      /// <summary>
      /// An error occurred while closing a state file associated with a
      /// random number stream.
      /// </summary>
      FileCloseError = 4,

      /// <summary>
      /// An error occurred opening a state file associated with a random
      /// number stream.
      /// </summary>
      FileOpenError = 5,

      /// <summary>
      /// An error occurred writing a state file.
      /// </summary>
      FileWriteError = 6,

      /// <summary>
      /// An error occurred reading a state file.
      /// </summary>
      FileReadError = 7,

      /// <summary>
      /// An unknown error occurred.
      /// </summary>
      UnknownError = 8,
    }
    #endregion // Enumerations

    /// <summary>
    /// Maps each status code to its message. NoError has no entry, so looking it up gives the
    /// generic fallback text.
    /// </summary>
    static readonly Dictionary<StreamStatus, string> errorEnumSwitch =
        new Dictionary<StreamStatus, string>();

    /// <summary>
    /// The default basic random number generator.  
    /// This defaults to <see name="BasicRandGenType.MersenneTwister"/>.
    /// </summary>
    public const BasicRandGenType DEFAULT_BASIC_RNG =
        BasicRandGenType.MersenneTwister;

    /// <summary>
    /// These flag constants are used nowhere in this class.
    /// </summary>
    internal const int FlagLevelOne = 1;
    internal const int FlagLevelTwo = 1;
    internal const int FlagLevelThree = 2;
    internal const int FlagLevelFour = 1;
    internal const int FlagLevelFive = 4;
    internal const int FlagLevelSix = 8;

    #region Protected fields
    /// <summary>
    /// Memory pointer to random number generation structure.
    /// </summary>
    protected IntPtr stream_;

    /// <summary>
    /// The basic generator type.
    /// </summary>
    protected BasicRandGenType type_;

    /// <summary>
    /// Tracks whether this RandomNumberStream has been disposed.
    /// </summary>
    protected bool disposed_;
    #endregion 


    #region Constructors, Finalizer, and Helper Methods
    /// <summary>
    /// Runs once per type, before first use, so the message table is complete before any
    /// constructor can report an error.
    /// </summary>
    static RandomNumberStream()
    {
      errorEnumSwitch.Add( StreamStatus.InvalidStream,
          "Random number stream is not valid." );

      errorEnumSwitch.Add( StreamStatus.MemoryAllocationError,
          "Encountered problem allocating memory." );

      errorEnumSwitch.Add( StreamStatus.UnknownError,
          "Unknown error type." );

      errorEnumSwitch.Add( StreamStatus.FileCloseError,
          "Unable to close a file associated with this generator." );

      errorEnumSwitch.Add( StreamStatus.FileOpenError,
          "Unable to open a file associated with this generator." );

      errorEnumSwitch.Add( StreamStatus.FileReadError,
          "Unable to read a file associated with this generator." );

      errorEnumSwitch.Add( StreamStatus.FileWriteError,
          "Unable to write a file associated with this generator." );

      errorEnumSwitch.Add( StreamStatus.InvalidRNGType,
          "Invalid random number generator type." );
    }


    /// <summary>
    /// Create a RandomNumberStream object with the specified generator and a
    /// random seed.
    /// </summary>
    /// <param name="type">
    /// Specifies the RandomNumberStream type to create.
    /// </param>
    /// <exception cref="NMathException">
    /// Error allocating or manipulating the underlying generator structure.
    /// Use <see cref="GetErrorMessage"/> to translate the error code.
    /// </exception>
    public RandomNumberStream( BasicRandGenType type )
      : this( DateTime.Now.Millisecond, type )
    {
    }

    /// <summary>
    /// Create a RandomNumberStream object using the specified seed and 
    /// Generator.
    /// </summary>
    /// <param name="seedOrDimension">The seed, or the dimension for
    /// low discrepancy sequences.</param>
    /// <param name="type">The generator type.</param>
    /// <exception cref="NMathException">
    /// Error allocating or manipulating the underlying generator structure.
    /// Use <see cref="GetErrorMessage"/> to translate the error code.
    /// </exception>
    public RandomNumberStream( int seedOrDimension, BasicRandGenType type )
    {
      // The kernel writes the new handle into stream_ through the ref argument. For
      // low-discrepancy types the integer is the dimension rather than a seed.
      StreamStatus stat = NMathKernel.RandGenKernel.NewBasicRngStream(
          ref stream_, (int)type, seedOrDimension );
      // Any status other than NoError throws, so an object is never left holding a failed stream.
      if( stat != StreamStatus.NoError )
      {
        throw new NMathException( "Error initializing random number stream:\n" + GetErrorMessage( stat ) );
      }

      // The type is recorded only after the native stream exists. Reset reuses it when it
      // recreates the stream.
      type_ = type;
    }

    /// <summary>
    /// Construct a RandomNumberStream of the 
    /// <see cref="BasicRandGenType.MersenneTwister"/> 
    /// type with the given seed.
    /// </summary>
    /// <param name="seed">
    /// The seed to be used.
    /// </param>
    /// <exception cref="NMathException">
    /// Error allocating or manipulating the underlying generator structure.
    /// Use <see cref="GetErrorMessage"/> to translate the error code.
    /// </exception>
    public RandomNumberStream( int seed )
      : this( seed, BasicRandGenType.MersenneTwister )
    {
    }


    /// <summary>
    /// Construct a RandomNumberStream of the 
    /// <see cref="BasicRandGenType.MersenneTwister"/>
    /// type with a 
    /// random seed.
    /// </summary>
    /// <exception cref="NMathException">
    /// Error allocating or manipulating the underlying generator structure.
    /// Use <see cref="GetErrorMessage"/> to translate the error code.
    /// </exception>
    public RandomNumberStream()
      : this( DateTime.Now.Millisecond )
    {
    }


    /// <summary>
    /// Create a RandomNumberStream object with the specified generator and
    /// starting seed vector.
    /// </summary>
    /// <param name="type">
    /// BasicRandGenType of generator to create.
    /// </param>
    /// <param name="seed">
    /// A vector of seed values.
    /// </param>
    /// <exception cref="NMathException">
    /// Error allocating or manipulating the underlying generator structure.
    /// Use <see cref="GetErrorMessage"/> to translate the error code.
    /// </exception>
    internal RandomNumberStream( BasicRandGenType type, int[] seed )
    {
      // The seed array is passed with its length, so the kernel reads exactly seed.Length values.
      StreamStatus stat = NMathKernel.RandGenKernel.NewBasicRngStream(
          ref stream_, (int)type, seed.Length, seed );
      if( stat != StreamStatus.NoError )
      {
        throw new NMathException( "Error initializing random number stream:\n" + GetErrorMessage( stat ) );
      }

      type_ = type;
    }


    /// <summary>
    /// Copy constructor.
    /// </summary>
    /// <remarks>
    /// Create a new stream that has an identical stream as stream, but is
    /// independent.  The new stream may be advanced independently from the
    /// original.
    /// </remarks>
    /// <param name="other">The random number stream to copy.</param>
    protected RandomNumberStream( RandomNumberStream other )
    {
      // The native copy carries the full generator state, so both streams produce the same values
      // from here on but advance independently.
      StreamStatus stat = NMathKernel.RandGenKernel.CopyBasicRngStream(
          ref stream_, other.stream_ );
      if( stat != StreamStatus.NoError )
      {
        throw new InvalidArgumentException( string.Format( "Internal error copying random number stream: {0}", GetErrorMessage( stat ) ) ); //NOXLATE
      }

      // The type is copied so that a later Reset on the copy recreates the same generator.
      type_ = other.type_;
    }

    /// <summary>
    /// Constructor without initializing the internal stream_ pointer.
    /// </summary>
    /// <param name="uninitialized">A dummy parameter.</param>
    protected RandomNumberStream( bool uninitialized )
    {
      // The handle stays zero, so Dispose skips native deletion for this object until a handle is
      // assigned.
      stream_ = new IntPtr( 0 );
    }


    /// <summary>
    /// Translate a <see cref="StreamStatus"/> enumerator error code to a  
    /// string error message.
    /// </summary>
    protected static string GetErrorMessage( StreamStatus status )
    {
      string v = null;

      // Codes missing from the table, including NoError, give the generic message instead of
      // throwing.
      if( !errorEnumSwitch.TryGetValue( status, out v ) )
      {
        return "Invalid NMath generator error type.";
      }

      return v;
    }
    #endregion

    #region Properties
    /// <summary>
    /// The basic random number generator type of this stream.
    /// </summary>
    public BasicRandGenType RandGenType { get { return type_; } }
    #endregion


    #region ICloneable Members

    /// <summary>
    /// Create a copy of a RandomNumberStream object.
    /// </summary>
    /// <returns>A copy of the RandomNumberStream object.</returns>
    public object Clone()
    {
      return new RandomNumberStream( this );
    }

    #endregion


    #region Stream file I/O Methods and Properties


    /// <summary>
    /// Save the current state of the random number stream to a binary file.
    /// </summary>
    /// <param name="filename">
    /// Name of file to create to store the state.
    /// </param>
    /// <exception cref="NMathException">
    /// Error encountered creating the file or writing the stream state.
    /// </exception>
    public void SaveStreamToFile( string filename )
    {
      // The kernel writes the state of the current native stream to the file.
      StreamStatus stat = NMathKernel.RandGenKernel.SaveStreamToFile( stream_, filename );
      if( stat != StreamStatus.NoError )
      {
        // The message includes the full path, so a relative filename can be traced to the actual
        // location.
        throw new NMathException( string.Format( "Error saving random number stream to file: {0}\n{1}", System.IO.Path.GetFullPath( filename ), GetErrorMessage( stat ) ) ); //NOXLATE
      }
    }


    /// <summary>
    /// Load the state into the random number stream from a binary file.
    /// </summary>
    /// <param name="filename">
    /// Name of file containing the generator stream state data.
    /// </param>
    /// <exception cref="NMathException">
    /// Error encountered loading from file.  The error message is composed of
    /// a description of the error type and the filename string requested.
    /// </exception>
    public void LoadStreamFromFile( string filename )
    {
      // A missing file is reported here, with its full path, before the native loader is called.
      if( !File.Exists( filename ) )
      {
        throw new NMathException( string.Format( "Requested generator load file does not exist: {0}", System.IO.Path.GetFullPath( filename ) ) ); //NOXLATE
      }

      // The loader may replace the handle through the ref argument. The recorded generator type is
      // not updated from the file.
      StreamStatus stat =
          NMathKernel.RandGenKernel.LoadStreamFromFile( ref stream_, filename );

      if( stat != StreamStatus.NoError )
      {
        throw new NMathException( string.Format( "Error encountered loading random number stream from file: {0}\n{1}", System.IO.Path.GetFullPath( filename ), GetErrorMessage(stat) ) ); //NOXLATE
      }
    }

    #endregion

    #region Random Number Generation Methods

    /// <summary>
    /// Generate random numbers and place them in an array.
    /// </summary>
    /// <typeparam name="T">The type of random number to be drawn.</typeparam>
    /// <param name="distribution">The IRandomNumberDistribution 
    /// providing the distribution of the random number.</param>
    /// <param name="r">
    /// The array in which to store the random numbers.
    /// </param>
    /// <param name="startIndex">
    /// The position in the array to store the first random number.
    /// </param>
    /// <param name="n">
    /// The number of random numbers to generate.
    /// </param>
    public void Fill<T>(
        IRandomNumberDistribution<T> distribution, T[] r,
        int startIndex, int n )
    {
      // The distribution checks the bounds and makes the native call; this method only forwards.
      distribution.Fill( this, r, startIndex, n );
    }


    /// <summary>
    /// Generate random numbers and place them in an array.
    /// </summary>
    /// <typeparam name="T">The type of random number to be drawn.</typeparam>
    /// <param name="distribution">The IRandomNumberDistribution 
    /// providing the distribution of the random number.</param>
    /// <param name="r">
    /// The array in which to store the random numbers.  
    /// </param>
    public void Fill<T>( IRandomNumberDistribution<T> distribution, T[] r )
    {
      // Fills the entire array, starting at index 0.
      Fill( distribution, r, 0, r.Length );
    }


    /// <summary>
    /// Generate random numbers and return them in an array.
    /// </summary>
    /// <typeparam name="T">The type of random number to be drawn.</typeparam>
    /// <param name="distribution">The IRandomNumberDistribution 
    /// providing the distribution of the random number.</param>
    /// <param name="n">The number of random numbers to generate.</param>
    /// <returns>Returns a new array with n random numbers.</returns>
    public T[] Next<T>( IRandomNumberDistribution<T> distribution, int n )
    {
      // With n = 0 the result is an empty array. A negative n throws from array creation.
      var result = new T[n];
      Fill( distribution, result );
      return result;
    }

    /// <summary>
    /// Reset the generator seed.
    /// </summary>
    /// <param name="seed">
    /// The seed to be used.
    /// </param>
    public void Reset( int seed )
    {
      // The old native stream is deleted before a new one is created, so an existing handle is
      // released first.
      StreamStatus stat = NMathKernel.RandGenKernel.DeleteBasicRngStream( ref stream_ );
      if( stat != StreamStatus.NoError )
      {
        throw new NMathException( "Error deleting random number stream:\n" + GetErrorMessage( stat ) );
      }

      // The stream is recreated with the recorded type and the new seed, which restarts the
      // sequence.
      stat = NMathKernel.RandGenKernel.NewBasicRngStream(
            ref stream_, (int)type_, seed );

      if( stat != StreamStatus.NoError )
      {
        throw new NMathException( "Error initializing random number stream:\n" + GetErrorMessage( stat ) );
      }
    }
    #endregion


    #region IDisposable Members

    /// <summary>
    /// Implement the Disposable Pattern
    /// </summary>
    public void Dispose()
    {
      // SuppressFinalize stops the finalizer from running after an explicit dispose.
      Dispose( true );
      GC.SuppressFinalize( this );
    }


    /// <summary>
    /// Dispose of this instance.
    /// </summary>
    /// <param name="disposing">Whether this instance is disposing.</param>
    protected virtual void Dispose( bool disposing )
    {
      // The flag makes repeated calls, explicit or from the finalizer, release the native stream
      // only once.
      if( !this.disposed_ )
      {
        // A zero handle means nothing was allocated, so the delete call is skipped.
        if( stream_ != IntPtr.Zero )
        {
          StreamStatus stat =
              NMathKernel.RandGenKernel.DeleteBasicRngStream( ref stream_ );
        }

        // Indicate that the instance has been disposed.
        this.disposed_ = true;
      }
    }

    #endregion


    /// <summary>
    /// Handle passed to kernel calls by the distributions; it is valid only until Dispose.
    /// </summary>
    internal IntPtr NativeStream { get { return stream_; } }


    #region Destructor
    /// <summary>
    /// Finalizes an instance of the <see cref="RandomNumberStream"/> class.
    /// </summary>
    ~RandomNumberStream()
    {
      // Releases the native stream if Dispose was never called. Managed objects are not touched
      // here.
      Dispose( false );
    }
    #endregion


  } // End RandomNumberStream
}
