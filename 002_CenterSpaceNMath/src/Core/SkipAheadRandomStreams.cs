using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// An array of SkipAheadStream objects.
  /// </summary>
  /// <remarks>
  /// <para> Separate random number streams are needed for a number of different
  /// tasks in MC simulation. For example, an array of simulations may
  /// require a distinct random number stream for each simulation.
  /// A separate random number stream is required for each CPU for a
  /// parallel version of an MC simulation.
  /// </para>
  /// <para> 
  /// Use a <b>SkipAheadRandomStreams</b> when simulation of the application will require no more
  /// than <paramref name="streamLen"/> draws for a stream for each independent
  /// stream. This has the obvious advantage that each independent stream derived from a 
  /// base stream has no chance of overlapping stream positions (see the method
  /// SkipAhead) with a working stream.</para>
  /// <para>
  /// Generator types supported are:
  /// <list type="bullet">
  ///   <item>MultiplicativeCongruent31</item>
  ///   <item>MultipleRecursive2x3</item>
  ///   <item>MultipleCongruential59</item>
  ///   <item>WinchannHillCombined</item>
  /// </list>
  /// </para>
  /// </remarks>
  public class SkipAheadRandomStreams : IndependentRandomStreams
  {
    private RandomNumberStream rng_;
    /// <summary>
    /// Creates a new instance of <b>SkipAheadRandomStreams</b>.
    /// </summary>
    /// <param name="seed">The seed value.</param>
    /// <param name="randGenType">The generator type.</param>
    /// <param name="numStreams">The number of streams.</param>
    /// <param name="streamLen">The length of each stream.</param>
    /// <example>
    /// The following creates a collection of SkipAheadStreams that are of length 1000
    /// and for an application needing 8 independent streams.
    /// <code language="cs">
    /// int seed = 17318;
    /// int numStreams = 8;
    /// int streamLen = 1000;
    /// SkipAheadRandomStreams streams = new SkipAheadRandomStreams( seed, RandomNumberStream.BasicRandGenType.MultipleRecursive2x3,
    ///   numStreams, streamLen );
    /// </code>
    /// </example>
    public SkipAheadRandomStreams( int seed, RandomNumberStream.BasicRandGenType randGenType, int numStreams,
      int streamLen){
      // Stream i starts i*streamLen draws into the base sequence. A stream that draws more than
      // streamLen values runs into the start of the next stream.
      StreamLength  = streamLen;
      rng_          = new RandomNumberStream( seed, randGenType );
      streams_      = new SkipAheadStream[numStreams];
      for (int i = 0; i < streams_.Length; i++) {
        // Each SkipAheadStream copies the native state of rng_ before skipping, so rng_ itself is
        // left at its start.
        streams_[i] = new SkipAheadStream( rng_, i, streamLen );
      }
    }

    /// <summary>
    /// Creates a new instance of <b>SkipAheadRandomStreams</b> with a seed that comes from
    /// the system clock.
    /// </summary>
    /// <param name="randGenType">The generator type.</param>
    /// <param name="numStreams">The number of streams.</param>
    /// <param name="streamLen">The length of each stream.</param>
    /// <example>
    /// The following creates a collection of SkipAheadStreams that are of length 1000
    /// and for an application needing 8 independent streams.
    /// <code language="cs">
    /// int numStreams = 8;
    /// int streamLen = 1000;
    /// SkipAheadRandomStreams streams = new SkipAheadRandomStreams( RandomNumberStream.BasicRandGenType.MultipleRecursive2x3,
    ///   numStreams, streamLen );
    /// </code>
    /// </example>
    public SkipAheadRandomStreams( RandomNumberStream.BasicRandGenType randGenType, int numStreams,
      int streamLen )
      : this(DateTime.Now.Millisecond, randGenType, numStreams, streamLen ) {
    }

    /// <summary>
    /// The copy constructor.
    /// </summary>
    /// <param name="other">The <b>SkipAheadRandomStreams</b> to copy.</param>
    public SkipAheadRandomStreams( SkipAheadRandomStreams other )
      : base( other ) {
      rng_  = (RandomNumberStream)other.rng_.Clone();
    }

    #region ICloneable Members
    /// <summary>
    /// Do a deep copy of the SkipAheadRandomStreams.
    /// </summary>
    /// <returns> A copy of the SkipAheadRandomStreams.</returns>
    public override Object Clone() {
      return new SkipAheadRandomStreams( this );
    }
    #endregion ICloneable Members
  }

  /// <summary>
  /// A single independent random stream that provides random numbers with the the SkipAhead method.
  /// </summary>
  /// <remarks>
  /// <para>Use a <b>SkipAheadStream</b> when simulations of the application will require no more
  /// than <paramref name="streamLength"/> draws for a stream. 
  /// This has the obvious advantage that the standardized MC simulation scheme 
  /// has no chance of overlapping stream positions (see the method
  /// SkipAhead) with a working stream.</para>
  /// <para>
  /// Generator types supported are:
  /// <list type="bullet">
  ///   <item>MultiplicativeCongruent31</item>
  ///   <item>MultipleRecursive2x3</item>
  ///   <item>MultipleCongruential59</item>
  ///   <item>WinchannHillCombined</item>
  /// </list>
  /// </para>
  /// </remarks>
  public class SkipAheadStream : RandomNumberStream
  {
    /// <summary>
    /// The supported generator types.
    /// </summary>
    public static readonly System.Collections.Generic.IList<RandomNumberStream.BasicRandGenType> SupportedGeneratorTypes;
    static SkipAheadStream() {
      SupportedGeneratorTypes     = new System.Collections.Generic.List<RandomNumberStream.BasicRandGenType>();
      SupportedGeneratorTypes.Add( RandomNumberStream.BasicRandGenType.MultiplicativeCongruent31 );
      SupportedGeneratorTypes.Add( RandomNumberStream.BasicRandGenType.MultipleRecursive2x3 );
      SupportedGeneratorTypes.Add( RandomNumberStream.BasicRandGenType.MultipleCongruential59 );
      SupportedGeneratorTypes.Add( RandomNumberStream.BasicRandGenType.WinchannHillCombined );
    }

    /// <summary>
    /// Creates a skipahead stream.
    /// </summary>
    /// <param name="originalStream">The original stream to skip ahead from.</param>
    /// <param name="streamNumber">The stream number for this stream in the group of independent streams.</param>
    /// <param name="streamLength">The length of this stream.</param>
    /// <exception cref="InvalidArgumentException"> The generator type
    /// for <paramref name="originalStream"/> is not a supported type.
    /// </exception>
    public SkipAheadStream( RandomNumberStream originalStream, int streamNumber, int streamLength )
      : base( true ) {
      // MultipleRecursive2x3 is supported here but not by LeapfrogStream.
      if (!SkipAheadStream.SupportedGeneratorTypes.Contains( originalStream.RandGenType )) {
        throw new InvalidArgumentException( 
          String.Format( "SkipAheadStream only works with {0} streams.", originalStream.RandGenType ) );
      }
      RandomNumberStream.StreamStatus status = NMathKernel.RandGenKernel.CopyBasicRngStream(
        ref stream_, originalStream.NativeStream );
      if (status != RandomNumberStream.StreamStatus.Ok) {
        throw new InvalidArgumentException( String.Format( "There was a problem copying "+
          "the base stream.\n{0}", RandomNumberStream.GetErrorMessage( status ) ) );
      }
      type_         = originalStream.RandGenType;
      // The native call is given the stream number and the stream length; the skip offset it uses
      // is streamNumber*streamLength draws, which is in the long range rather than int.
      status        = NMathKernel.RandGenKernel.SkipAheadStream( stream_, streamNumber, streamLength );
      if (status != RandomNumberStream.StreamStatus.Ok) {
        throw new NMathException( "There was a problem skipping ahead.\n" +
          RandomNumberStream.GetErrorMessage( status ) );
      }
    }
  }
}
