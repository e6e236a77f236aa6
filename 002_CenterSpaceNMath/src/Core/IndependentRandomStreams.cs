using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Base class for independent random number stream objects.
  /// </summary>
  public class IndependentRandomStreams : ICloneable, IDisposable
  {
    /// <summary>
    /// The collection of independent streams.
    /// </summary>
    protected RandomNumberStream[] streams_;
    /// <summary>
    /// Indicates if this object has been disposed.
    /// </summary>
    protected bool disposed_;

    private int streamLength_;

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <b>IndependentRandomStreams</b> class.
    /// </summary>
    protected IndependentRandomStreams() {}

    /// <summary>
    /// Initializes a new instance of the <b>IndependentRandomStreams</b> class that is a deep copy of another.
    /// </summary>
    /// <param name="other">The instance to copy.</param>
    protected IndependentRandomStreams( IndependentRandomStreams other ) {
      // Each stream is cloned rather than shared, so drawing from the copy does not move the state
      // of the original.
      streams_ = new RandomNumberStream[other.streams_.Length];
      for (int i = 0; i < streams_.Length; i++) {
        streams_[i] = (RandomNumberStream)other.streams_[i].Clone();
      }
      StreamLength = other.StreamLength;
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// The length of each independent stream. 
    /// </summary>
    public int StreamLength {
      get { return streamLength_; }
      internal set { streamLength_ = value; }
    }

    /// <summary>
    /// The number of independent streams.
    /// </summary>
    public int NumberOfStreams {
      get { return streams_.Length; }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Returns the next block of random values using a given distribution.
    /// </summary>
    /// <typeparam name="T">The type of value.</typeparam>
    /// <param name="distribution">The probability distribution to draw from.</param>
    /// <returns>
    /// Returns an jagged array of values where each array
    /// is an independent stream of draws from the distribution. 
    /// </returns>
    public virtual T[][] Next<T>( IRandomNumberDistribution<T> distribution ) {
      T[][] result = new T[NumberOfStreams][];
      for (int i = 0; i < NumberOfStreams; i++) {
        // Each call moves every stream forward by StreamLength draws, so repeated calls return new
        // values rather than the same block.
        result[i] = new T[StreamLength];
        distribution.Fill( streams_[i], result[i], 0, StreamLength );
      }
      return result;
    }

    /// <summary>
    /// Returns the next block of random values where each stream may come from a
    /// different distribution.
    /// </summary>
    /// <typeparam name="T">The type of value.</typeparam>
    /// <param name="distributions">The array of probability distributions to draw from.</param>
    /// <returns>
    /// Returns an jagged array of values where each array
    /// is an independent stream of draws from the corresponding element of
    /// the <paramref name="distributions"/> array.
    /// </returns>
    /// <exception cref="InvalidArgumentException">
    /// <paramref name="distributions"/> does not have a distribution for each stream.
    /// </exception>
    public virtual T[][] Next<T>( IRandomNumberDistribution<T>[] distributions ) {
      // Extra distributions beyond NumberOfStreams are ignored; only too few is rejected.
      if (distributions.Length < NumberOfStreams) {
        throw new InvalidArgumentException( String.Format( "distributions has length {0}\n" +
          "Must provide a distribution for each stream.", NumberOfStreams ) );
      }
      T[][] result = new T[NumberOfStreams][];
      for (int i = 0; i < NumberOfStreams; i++) {
        result[i] = new T[StreamLength];
        distributions[i].Fill( streams_[i], result[i], 0, StreamLength );
      }
      return result;
    }

    /// <summary>
    /// Fills the given jagged array with values from the specified distribution.
    /// </summary>
    /// <typeparam name="T">The type of value.</typeparam>
    /// <param name="distribution">The distribution to draw independent streams from.</param>
    /// <param name="independentStreams">The jagged array to fill.</param>
    /// <exception cref="InvalidArgumentException">
    /// <paramref name="independentStreams"/> does not have an element for each stream.
    /// </exception>
    /// <exception cref="InvalidArgumentException"> An element
    /// of <paramref name="independentStreams"/> is shorter than
    /// <see cref="StreamLength"/>.
    /// </exception>
    /// <remarks>
    /// This method fills the first StreamLength entries of each array within independentStreams
    /// </remarks>
    public virtual void Fill<T>( IRandomNumberDistribution<T> distribution, T[][] independentStreams ) {
      if (independentStreams.Length < NumberOfStreams) {
        throw new InvalidArgumentException( String.Format( "NumberOfStreams:{0} rows:{1}\n" +
          "Must have an array for each of NumberOfStreams.", NumberOfStreams, independentStreams.Length ) );
      }
      for (int s = 0; s < NumberOfStreams; ++s) {
        // Rows longer than StreamLength are accepted, but only their first StreamLength entries
        // are written.
        if (independentStreams[s].Length < StreamLength) {
          throw new InvalidArgumentException( String.Format( "Element {0} is not of length StreamLength:{1}.\n"+
            "Must be of length of at least StreamLength for each stream.", s, StreamLength, independentStreams[s].Length ) );
        }
        distribution.Fill( streams_[s], independentStreams[s], 0, StreamLength );
      }
    }

    /// <summary>
    /// Fills the given jagged array with values where each array may be from a different distribution.
    /// </summary>
    /// <typeparam name="T">The type of value.</typeparam>
    /// <param name="distributions">The distributions to draw independent streams from.</param>
    /// <param name="independentStreams">The jagged array to fill.</param>
    /// <exception cref="InvalidArgumentException">
    /// <paramref name="distributions"/> does not have a distribution for each stream.
    /// </exception>
    /// <exception cref="InvalidArgumentException"> An element
    /// of <paramref name="independentStreams"/> is shorter than
    /// <see cref="StreamLength"/>.
    /// </exception>
    public virtual void Fill<T>( IRandomNumberDistribution<T>[] distributions, T[][] independentStreams ) {
      if (independentStreams.Length < NumberOfStreams) {
        throw new InvalidArgumentException( String.Format( "NumberOfStreams:{0} rows:{1}\n" +
          "Must have an array for each of NumberOfStreams.", NumberOfStreams, independentStreams.Length ) );
      }
      if (distributions.Length < NumberOfStreams) {
        throw new InvalidArgumentException( String.Format( "distributions has length {0}\n" +
          "Must provide a distribution for each stream.", NumberOfStreams ) );
      }
      for (int s = 0; s < NumberOfStreams; ++s) {
        if (independentStreams[s].Length < StreamLength) {
          throw new InvalidArgumentException( String.Format( "Element {0} is not of length StreamLength:{1}.\n" +
            "Must be of length of at least StreamLength for each stream.", s, StreamLength, independentStreams[s].Length ) );
        }
        distributions[s].Fill( streams_[s], independentStreams[s], 0, StreamLength );
      }
    }

    #region Double Methods

    /// <summary>
    /// Fill the given DoubleMatrix with values from the specified distribution.
    /// </summary>
    /// <param name="distribution">The distribution to draw independent streams from.</param>
    /// <param name="R">The matrix to fill.</param>
    /// <exception cref="InvalidArgumentException">
    /// <paramref name="R"/> does not have dimensions StreamLength-by-NumberOfStreams.
    /// </exception>
    /// <exception cref="InvalidArgumentException">
    /// <paramref name="R"/> does not have elements in column-major order.
    /// </exception>
    public void Fill(IRandomNumberDistribution<double> distribution, DoubleMatrix R) {
      // The matrix buffer is written directly as one flat array, so the storage must be compact
      // column-major. Otherwise the offsets below would not match columns.
      if (!R.IsCompactStride) {
        throw new InvalidArgumentException( "R must be a column-major matrix.\n" +
          "For example R = new DoubleMatrix(rows, cols)." );
      }
      if (R.Rows != StreamLength) {
        throw new InvalidArgumentException( String.Format( "R must have dimensions StreamLength x NumberOfStreams"+
          "StreamLength:{0} R.Rows:{1}", StreamLength, R.Rows ) );
      }
      if (R.Cols != NumberOfStreams) {
        throw new InvalidArgumentException( String.Format( "R must have dimensions StreamLength x NumberOfStreams"+
          "NumberOfStreams:{0} R.Cols:{1}", NumberOfStreams, R.Cols ) );
      }

      double[] px = R.DataBlock.Data;
      int streamLength = StreamLength;
      for (int i = 0; i < NumberOfStreams; i++) {
        // Column i starts at offset i*StreamLength in column-major storage; for example, with a
        // stream length of 1000, stream 2 fills elements 2000 to 2999.
        distribution.Fill( streams_[i], px, i * streamLength, streamLength );
      }
    }

    /// <summary>
    /// Fill the given DoubleMatrix with values where each column may be from a different distribution.
    /// </summary>
    /// <param name="distributions">The distributions to draw independent streams from.</param>
    /// <param name="R">The matrix to fill.</param>
    /// <exception cref="InvalidArgumentException">
    /// <paramref name="R"/> does not have dimensions StreamLength-by-NumberOfStreams.
    /// </exception>
    /// <exception cref="InvalidArgumentException">
    /// <paramref name="R"/> does not have elements in column-major order.
    /// </exception>
    /// <exception cref="InvalidArgumentException">
    /// <paramref name="distributions"/> does not have a distribution for each stream.
    /// </exception>
    public void Fill(IRandomNumberDistribution<double>[] distributions, DoubleMatrix R) {
      if (!R.IsCompactStride) {
        throw new InvalidArgumentException( "R must be a column-major matrix.\n" +
          "For example R = new DoubleMatrix(rows, cols)." );
      }
      if (R.Rows != StreamLength) {
        throw new InvalidArgumentException( String.Format( "R must have dimensions StreamLength x NumberOfStreams"+
          "StreamLength:{0} R.Rows:{1}", StreamLength, R.Rows ) );
      }
      if (R.Cols != NumberOfStreams) {
        throw new InvalidArgumentException( String.Format( "R must have dimensions StreamLength x NumberOfStreams"+
          "NumberOfStreams:{0} R.Cols:{1}", NumberOfStreams, R.Cols ) );
      }
      if (distributions.Length < NumberOfStreams) {
        throw new InvalidArgumentException( String.Format( "distributions has length {0}\n" +
          "Must provide a distribution for each stream.", NumberOfStreams ) );
      }
      double[] px = R.DataBlock.Data;
      int streamLength = StreamLength;
      for (int i = 0; i < NumberOfStreams; i++) {
        distributions[i].Fill( streams_[i], px, i * streamLength, streamLength );
      }
    }

    /// <summary>
    /// Returns the next block of random values using a given distribution.
    /// </summary>
    /// <param name="distribution">The probability distribution to draw from.</param>
    /// <returns>
    /// Returns a <see cref="DoubleMatrix"/> where each column
    /// is an independent stream of draws from the distribution. </returns>
    public DoubleMatrix Next( IRandomNumberDistribution<double> distribution ) {
      DoubleMatrix result = new DoubleMatrix( StreamLength, NumberOfStreams );
      Fill( distribution, result );
      return result;
    }

    /// <summary>
    /// Returns the next block of random values where each stream may come from a
    /// different distribution.
    /// </summary>
    /// <param name="distributions">The array of probability distributions to draw from.</param>
    /// <returns>
    /// Returns a <see cref="DoubleMatrix"/> where each column
    /// is an independent stream of draws from the corresponding element of
    /// the <paramref name="distributions"/> array.
    /// </returns>
    /// <exception cref="InvalidArgumentException">
    /// <paramref name="distributions"/> does not have a distribution for each stream.
    /// </exception>
    public DoubleMatrix Next( IRandomNumberDistribution<double>[] distributions ) {
      DoubleMatrix result = new DoubleMatrix( StreamLength, NumberOfStreams );
      Fill( distributions, result );
      return result;
    }

    #endregion Double Methods

    #region Single Methods

    /// <summary>
    /// Fill the given Float matrix with values from the specified distribution.
    /// </summary>
    /// <param name="distribution">The distribution to draw independent streams from.</param>
    /// <param name="R">The matrix to fill.</param>
    /// <exception cref="InvalidArgumentException">
    /// <paramref name="R"/> does not have dimensions StreamLength-by-NumberOfStreams.
    /// </exception>
    /// <exception cref="InvalidArgumentException"><paramref name="R"/> does not have elements in column-major order.
    /// </exception>
    public void Fill( IRandomNumberDistribution<float> distribution, FloatMatrix R ) {
      if (!R.IsCompactStride) {
        throw new InvalidArgumentException( "R must be a column-major matrix.\n" +
          "For example R = new FloatMatrix(rows, cols)." );
      }
      if (R.Rows != StreamLength) {
        throw new InvalidArgumentException( String.Format( "R must have dimensions StreamLength x NumberOfStreams"+
          "StreamLength:{0} R.Rows:{1}", StreamLength, R.Rows ) );
      }
      if (R.Cols != NumberOfStreams) {
        throw new InvalidArgumentException( String.Format( "R must have dimensions StreamLength x NumberOfStreams"+
          "NumberOfStreams:{0} R.Cols:{1}", NumberOfStreams, R.Cols ) );
      }

      float[] px = R.DataBlock.Data;
      int streamLength = StreamLength;
      for (int i = 0; i < NumberOfStreams; i++) {
        distribution.Fill( streams_[i], px, i * streamLength, streamLength );
      }
    }

    /// <summary>
    /// Fill the given FloatMatrix with values where each column may be from a different distribution.
    /// </summary>
    /// <param name="distributions">The distributions to draw independent streams from.</param>
    /// <param name="R">The matrix to fill.</param>
    /// <exception cref="InvalidArgumentException">
    /// <paramref name="R"/> does not have dimensions StreamLength-by-NumberOfStreams.
    /// </exception>
    /// <exception cref="InvalidArgumentException">
    /// <paramref name="R"/> does not have elements in column-major order.
    /// </exception>
    /// <exception cref="InvalidArgumentException">
    /// <paramref name="distributions"/> does not have a distribution for each stream.
    /// </exception>
    public void Fill( IRandomNumberDistribution<float>[] distributions, FloatMatrix R ) {
      if (!R.IsCompactStride) {
        throw new InvalidArgumentException( "R must be a column-major matrix.\n" +
          "For example R = new FloatMatrix(rows, cols)." );
      }
      if (R.Rows != StreamLength) {
        throw new InvalidArgumentException( String.Format( "R must have dimensions StreamLength x NumberOfStreams"+
          "StreamLength:{0} R.Rows:{1}", StreamLength, R.Rows ) );
      }
      if (R.Cols != NumberOfStreams) {
        throw new InvalidArgumentException( String.Format( "R must have dimensions StreamLength x NumberOfStreams"+
          "NumberOfStreams:{0} R.Cols:{1}", NumberOfStreams, R.Cols ) );
      }

      if (distributions.Length < NumberOfStreams) {
        throw new InvalidArgumentException( String.Format( "distributions has length {0}\n" +
          "Must provide a distribution for each stream.", NumberOfStreams ) );
      }
      float[] px = R.DataBlock.Data;
      int streamLength = StreamLength;
      for (int i = 0; i < NumberOfStreams; i++) {
        distributions[i].Fill( streams_[i], px, i * streamLength, streamLength );
      }
    }

    /// <summary>
    /// Returns the next block of random values using a given distribution.
    /// </summary>
    /// <param name="distribution">The probability distribution to draw from.</param>
    /// <returns>
    /// Returns a <see cref="FloatMatrix"/> where each column
    /// is an independent stream of draws from the distribution. </returns>
    public FloatMatrix Next( IRandomNumberDistribution<float> distribution ) {
      FloatMatrix result = new FloatMatrix( StreamLength, NumberOfStreams );
      Fill( distribution, result );
      return result;
    }

    /// <summary>
    /// Returns the next block of random values where each stream may come from a
    /// different distribution.
    /// </summary>
    /// <param name="distributions">The array of probability distributions to draw from.</param>
    /// <returns>
    /// Returns a <see cref="FloatMatrix"/> where each column
    /// is an independent stream of draws from the corresponding element of
    /// the <paramref name="distributions"/> array.
    /// </returns>
    /// <exception cref="InvalidArgumentException">
    /// <paramref name="distributions"/> does not have a distribution for each stream.
    /// </exception>
    public FloatMatrix Next( IRandomNumberDistribution<float>[] distributions ) {
      FloatMatrix result = new FloatMatrix( StreamLength, NumberOfStreams );
      Fill( distributions, result );
      return result;
    }
    #endregion Single Methods

    /// <summary>
    /// Deep copy.
    /// </summary>
    /// <returns> A copy of this IndependentRandomStreams.</returns>
    public virtual Object Clone() {
      // The result is always a base IndependentRandomStreams. Subclasses override this method to
      // return their own type.
      IndependentRandomStreams clone = new IndependentRandomStreams();
      clone.streams_ = new RandomNumberStream[streams_.Length];
      for (int i = 0; i < streams_.Length; i++) {
        clone.streams_[i] = (RandomNumberStream)streams_[i].Clone();
      }
      clone.StreamLength = StreamLength;
      return clone;
    }

    #endregion Methods

    #region IDisposable Members

    /// <summary>
    /// Releases all resources used by an <b>IndependentRandomStreams</b>.
    /// </summary>
    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Frees memory.
    /// </summary>
    /// <param name="disposing">Indicates if this method
    /// is being called from the Dispose() method.
    /// </param>
    protected virtual void Dispose(bool disposing) {
      if (!this.disposed_) {
        // The streams are disposed on both the Dispose and the finalizer paths. The array
        // reference is cleared only when Dispose is called explicitly.
        foreach (RandomNumberStream stream in streams_) {
          if (stream != null) stream.Dispose();
        }
        if (disposing) {
          streams_  = null;
        }
        disposed_ = true;
      }
    }

    /// <summary>
    /// Invoked by the garbage collector on an object
    /// when garbage collection determines that there
    /// are no more references to the object.
    /// </summary>
    /// <remarks>
    /// Invoking Dispose prevents this method from being called.
    /// </remarks>
    ~IndependentRandomStreams() {
      Dispose(false);
    }
    #endregion
  }
}
