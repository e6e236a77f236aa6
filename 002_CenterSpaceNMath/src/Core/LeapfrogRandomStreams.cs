using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// A array of LeapfrogStream objects.
  /// </summary>
  /// <remarks>
  /// <para> Separate random number streams are needed for a number of different
  /// tasks in MC simulation. For example, an array of simulations may
  /// require a distinct random number stream for each simulation.
  /// A separate random number stream is required for each CPU for a
  /// parallel version of an MC simulation.
  /// </para>
  /// <para>Leapfrog streams are presented in
  /// W.A. Khan, L.E. Moses, and W.H. Marlow,
  /// M/M/c Service System Speedup Study, Proceedings of the Winter
  /// Simulation Conference, Arlington, VA, December 1991.
  ///</para>
  /// </remarks>
  public class LeapfrogRandomStreams : IndependentRandomStreams
  {
    private RandomNumberStream rng_;

    /// <summary>
    /// Creates a new instance of <b>LeapfrogRandomStreams</b>.
    /// </summary>
    /// <param name="seed">The seed value.</param>
    /// <param name="randGenType">The generator type.</param>
    /// <param name="numStreams">The number of streams.</param>
    /// <param name="streamLen">The length of each stream.</param>
    /// <example>
    /// The following creates a collection of LeapfrogStreams that are of length 1000
    /// and for an application needing 8 independent streams.
    /// <code language="cs">
    /// int seed = 17318;
    /// int numStreams = 8;
    /// int streamLen = 1000;
    /// LeapfrogRandomStreams streams = new LeapfrogRandomStreams( seed, RandomNumberStream.BasicRandGenType.MultipleCongruential59,
    ///   numStreams, streamLen );
    /// </code>
    /// </example>
    public LeapfrogRandomStreams( int seed, RandomNumberStream.BasicRandGenType randGenType,
      int numStreams, int streamLen ) {
      // Every leapfrog stream is taken from the same base generator. Stream i yields elements i,
      // i+numStreams, i+2*numStreams and so on, so the streams do not overlap.
      StreamLength = streamLen;
      rng_       = new RandomNumberStream( seed, randGenType );
      streams_   = new LeapfrogStream[numStreams];
      for (int i = 0; i < numStreams; i++) {
        // LeapfrogStream copies the native state of rng_, so each stream advances independently of
        // rng_ and of the other streams.
        streams_[i] = new LeapfrogStream( rng_, i, numStreams );
      }
    }

    /// <summary>
    /// Creates a new instance of <b>LeapfrogRandomStreams</b> with a seed based
    /// on the system clock.
    /// </summary>
    /// <param name="randGenType">The generator type.</param>
    /// <param name="numStreams">The number of streams.</param>
    /// <param name="streamLen">The length of each stream.</param>
    /// <example>
    /// The following creates a collection of LeapfrogStreams that are of length 1000
    /// and for an application needing 8 independent streams.
    /// <code language="cs">
    /// int numStreams = 8;
    /// int streamLen = 1000;
    /// LeapfrogRandomStreams streams = new LeapfrogRandomStreams( RandomNumberStream.BasicRandGenType.MultipleCongruential59,
    ///   numStreams, streamLen );
    /// </code>
    /// </example>
    public LeapfrogRandomStreams( RandomNumberStream.BasicRandGenType randGenType, int numStreams,
      int streamLen )
      : this(DateTime.Now.Millisecond, randGenType, numStreams, streamLen ) {
    }

    /// <summary>
    /// The copy constructor.
    /// </summary>
    /// <param name="other">The <b>LeapfrogRandomStreams</b> to copy.</param>
    public LeapfrogRandomStreams( LeapfrogRandomStreams other )
      : base( other ) {
        rng_ = (RandomNumberStream)other.rng_.Clone();
    }

    #region ICloneable Members
    /// <summary>
    /// Do a deep copy of the LeapfrogRandomStreams.
    /// </summary>
    /// <returns> A copy of the LeapfrogRandomStreams.</returns>
    public override Object Clone() {
      return new LeapfrogRandomStreams( this );
    }
    #endregion
  }

  /// <summary>
  /// A single independent random stream that provides random numbers with the leapfrog method.
  /// </summary>
  /// <remarks>
  /// <para>Random number streams are needed for a number of different
  /// tasks in MC simulation. For example, an array of simulations may
  /// require a distinct random number stream for each simulation.
  /// A separate random number stream is required for each CPU for a
  /// parallel version of an MC simulation.
  /// </para>
  /// <para>Leapfrog streams are presented in
  /// W.A. Khan, L.E. Moses, and W.H. Marlow,
  /// M/M/c Service System Speedup Study, Proceedings of the Winter
  /// Simulation Conference, Arlington, VA, December 1991.
  ///</para>
  /// </remarks>
  public class LeapfrogStream : RandomNumberStream
  {
    /// <summary>
    /// The supported generator types.
    /// </summary>
    public static readonly System.Collections.Generic.IList<RandomNumberStream.BasicRandGenType> SupportedGeneratorTypes;
    static LeapfrogStream() {
      SupportedGeneratorTypes     = new System.Collections.Generic.List<RandomNumberStream.BasicRandGenType>();
      SupportedGeneratorTypes.Add( RandomNumberStream.BasicRandGenType.MultiplicativeCongruent31 );
      SupportedGeneratorTypes.Add( RandomNumberStream.BasicRandGenType.MultipleCongruential59 );
      SupportedGeneratorTypes.Add( RandomNumberStream.BasicRandGenType.WinchannHillCombined );
    }
   
    /// <summary>
    /// Creates a leapfrog stream.
    /// </summary>
    /// <param name="originalStream">The original stream to leapfrog.</param>
    /// <param name="streamNumber">The stream number for this stream in the group of independent streams.</param>
    /// <param name="numberOfStreams">The number of streams in the group of independent streams.</param>
    /// <exception cref="InvalidArgumentException"> The generator type
    /// for <paramref name="originalStream"/> is not a supported type.
    /// </exception>
    public LeapfrogStream( RandomNumberStream originalStream, int streamNumber, int numberOfStreams ) :
      base( true ) {
      // Only the generator types listed in SupportedGeneratorTypes can be leapfrogged; any other
      // type is rejected here, before any native state is copied.
      if (!LeapfrogStream.SupportedGeneratorTypes.Contains( originalStream.RandGenType )) {
        throw new InvalidArgumentException( String.Format(
          "LeapfrogStream only works with {0} " + "streams.", originalStream.RandGenType ) );
      }
      // Copies the native state so the original stream is never advanced or changed by the
      // leapfrog.
      RandomNumberStream.StreamStatus status = NMathKernel.RandGenKernel.CopyBasicRngStream(
        ref stream_, originalStream.NativeStream );
      if (status != RandomNumberStream.StreamStatus.Ok) {
        throw new InvalidArgumentException( String.Format( "There was a problem copying "+
          "the base stream.\n{0}", RandomNumberStream.GetErrorMessage( status ) ) );
      }
      // The type is recorded before leapfrogging, so it is already set if the native leapfrog call
      // fails and an exception is thrown.
      type_ = originalStream.RandGenType;
      status = NMathKernel.RandGenKernel.LeapfrogStream( stream_, streamNumber, numberOfStreams );
      if (status != RandomNumberStream.StreamStatus.Ok) {
        throw new NMathException( "There was a problem leapfrogging.\n" + RandomNumberStream.GetErrorMessage( status ) );
      }
    }
  }
}
