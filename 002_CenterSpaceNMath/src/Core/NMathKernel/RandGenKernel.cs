/*
 * Keeps a registry of random number streams addressed by integer handles and draws uniform
 * deviates and distribution samples from them. Each stream wraps a raw uniform source, from a
 * basic generator or a user function, and counts every deviate it consumes. Copy, save and load
 * rebuild a stream by recreating its generator from type and parameters and then discarding that
 * many deviates. Leapfrog and skip-ahead also work only through a stride and that same discarding.
 * The distribution methods pass the stream as a System.Random to MathNet samplers, or invert a
 * distribution themselves, and write into a caller array from a start index.
 */
using System;
using System.Collections.Generic;
using System.IO;

using MathNet.Numerics.Distributions;
using MathNet.Numerics.Random;

namespace CenterSpace.NMath.Core
{
  public static partial class NMathKernel
  {
    /// <summary>
    /// Random number streams and distributions. A stream handle is a key into a registry of
    /// managed streams; the basic generators and most distributions come from MathNet.Numerics.
    /// </summary>
    public static partial class RandGenKernel
    {
      /// <summary>
      /// A stream: a source of uniform deviates in [0, 1) with the generator type and parameters
      /// it was made from and the count of deviates drawn, so that copy, save and load replay it.
      /// </summary>
      sealed class Stream : Random
      {
        /// <summary>
        /// Type and Params are what Create needs to rebuild the generator. Params is null for a
        /// stream on a user function, and save, leapfrog and skip-ahead refuse such streams.
        /// </summary>
        internal int Type;
        internal int[] Params;
        /// <summary>
        /// Counts every raw deviate consumed, skipped ones included, not the values returned.
        /// Replaying this count on a fresh generator reaches the same position.
        /// </summary>
        internal long Drawn;
        /// <summary>
        /// Raw deviates consumed per value returned: 1 normally, nstreams after a leapfrog.
        /// </summary>
        internal int Stride = 1;
        internal Func<double> Raw;

        /// <summary>
        /// Overridden along with NextDouble and Next so that the draws the MathNet samplers take
        /// from this Random all go through Raw and are counted. With Stride 3, each call takes one
        /// raw deviate and discards two, so Drawn grows by 3.
        /// </summary>
        protected override double Sample()
        {
          double u = Raw();
          Drawn++;
          Skip( Stride - 1 );
          return u;
        }

        public override double NextDouble() { return Sample(); }
        /// <summary>
        /// Scales to [0, int.MaxValue) and costs one stream step, like NextDouble.
        /// </summary>
        public override int Next() { return (int)( Sample() * int.MaxValue ); }

        /// <summary>
        /// Discards count raw deviates one at a time, so the cost grows linearly with count; a
        /// count of zero draws nothing.
        /// </summary>
        internal void Skip( long count )
        {
          Drawn += count;
          for( long i = 0; i < count; i++ )
            Raw();
        }

        internal Stream Copy()
        {
          // A stream on a user's generator has no parameters to replay and shares the generator.
          if( Params == null )
            return new Stream { Type = Type, Raw = Raw, Stride = Stride };
          // Rebuilds the generator from scratch and replays Drawn, so the copy continues at the
          // source's position without sharing state with it. Copying a long-used stream costs as
          // many raw draws as the source has consumed.
          Stream s = Create( Type, Params );
          s.Skip( Drawn );
          s.Stride = Stride;
          return s;
        }
      }

      /// <summary>
      /// Maps handles to streams; every access takes the dictionary itself as the lock.
      /// </summary>
      static readonly Dictionary<IntPtr, Stream> streams_ = new Dictionary<IntPtr, Stream>();
      /// <summary>
      /// Only grows, so handle values are not reused after deletion. The first handle is 1, never
      /// IntPtr.Zero.
      /// </summary>
      static long lastHandle_;

      /// <summary>
      /// Builds a fresh stream, with Drawn 0 and Stride 1, from a generator type and its
      /// parameters. Returns null for an unknown type or for a quasi sequence of dimension below
      /// one; Put turns null into InvalidRNGType.
      /// </summary>
      static Stream Create( int type, int[] p )
      {
        // The first parameter is the seed, or the dimension for Sobol and Niederreiter; with no
        // parameters it is 1.
        int seed = p.Length > 0 ? p[0] : 1;
        Func<double> raw;
        switch( type )
        {
          // The congruential generators give their seed first; the stream starts with a x0 mod m.
          case (int)RandomNumberStream.BasicRandGenType.MultiplicativeCongruent31:
            // The warm-up draw here is not counted in Drawn. Every Create repeats it, so replay
            // still lines up.
            raw = new Mcg31m1( seed, false ).NextDouble; raw(); break;
          case (int)RandomNumberStream.BasicRandGenType.FeedbackShiftRegister:
            raw = new R250( seed ).Next; break;
          case (int)RandomNumberStream.BasicRandGenType.MultipleRecursive2x3:
            raw = new Mrg32k3a( seed, false ).NextDouble; break;
          case (int)RandomNumberStream.BasicRandGenType.MultipleCongruential59:
            raw = new Mcg59( seed, false ).NextDouble; raw(); break;
          case (int)RandomNumberStream.BasicRandGenType.WinchannHillCombined:
            raw = new WH2006( seed, false ).NextDouble; break;
          case (int)RandomNumberStream.BasicRandGenType.Sobol:
          case (int)RandomNumberStream.BasicRandGenType.Niederr:
            if( seed <= 0 )
              return null;
            raw = new QuasiSequence( type == (int)RandomNumberStream.BasicRandGenType.Sobol, p ).Next;
            break;
          // The set of Mersenne twisters is served by its first member, MT19937.
          case (int)RandomNumberStream.BasicRandGenType.MersenneTwister:
          case (int)RandomNumberStream.BasicRandGenType.MersenneTwisterSet:
            raw = new MersenneTwister( seed, false ).NextDouble; break;
          default:
            return null;
        }
        return new Stream { Type = type, Params = p, Raw = raw };
      }

      static Stream Get( IntPtr handle )
      {
        lock( streams_ )
        {
          Stream s;
          streams_.TryGetValue( handle, out s );
          return s;
        }
      }

      // A handle that already names a stream gets the new one in its place.
      static RandomNumberStream.StreamStatus Put( ref IntPtr handle, Stream s )
      {
        if( s == null )
          return RandomNumberStream.StreamStatus.InvalidRNGType;
        lock( streams_ )
        {
          // IntPtr.Zero or any unknown handle gets a fresh number. The caller's variable is
          // written only here, so a failed Create leaves it unchanged.
          if( !streams_.ContainsKey( handle ) )
            handle = new IntPtr( ++lastHandle_ );
          streams_[handle] = s;
        }
        return RandomNumberStream.StreamStatus.NoError;
      }

      public static RandomNumberStream.StreamStatus NewBasicRngStream( ref IntPtr stream, int brng, int seed )
      {
        return Put( ref stream, Create( brng, new int[] { seed } ) );
      }

      public static RandomNumberStream.StreamStatus NewBasicRngStream( ref IntPtr stream, int brng, int n, int[] parameters )
      {
        // Only the first n parameters are kept, in a private copy, so later changes to the
        // caller's array do not alter what copy and save replay. An n beyond parameters.Length
        // makes Array.Copy throw.
        int[] p = new int[n];
        Array.Copy( parameters, p, n );
        return Put( ref stream, Create( brng, p ) );
      }

      public static RandomNumberStream.StreamStatus CopyBasicRngStream( ref IntPtr newStream, IntPtr srcStream )
      {
        Stream s = Get( srcStream );
        if( s == null )
          return RandomNumberStream.StreamStatus.InvalidStream;
        // As in Put, a newStream that already names a stream has that stream replaced by the copy.
        return Put( ref newStream, s.Copy() );
      }

      public static RandomNumberStream.StreamStatus DeleteBasicRngStream( ref IntPtr stream )
      {
        lock( streams_ )
        {
          if( !streams_.Remove( stream ) )
            return RandomNumberStream.StreamStatus.InvalidStream;
        }
        // Zeroed only after a successful removal; an unknown handle returns InvalidStream and is
        // left as it is.
        stream = IntPtr.Zero;
        return RandomNumberStream.StreamStatus.NoError;
      }

      public static RandomNumberStream.StreamStatus SaveStreamToFile( IntPtr stream, string filename )
      {
        Stream s = Get( stream );
        if( s == null || s.Params == null )
          return RandomNumberStream.StreamStatus.InvalidStream;
        try
        {
          // Layout, in BinaryWriter's little-endian encoding: type, parameter count, the
          // parameters, Drawn as a 64-bit count, then Stride. LoadStreamFromFile reads the same
          // order. Exceptions other than the two caught below reach the caller.
          using( BinaryWriter w = new BinaryWriter( File.Create( filename ) ) )
          {
            w.Write( s.Type );
            w.Write( s.Params.Length );
            foreach( int p in s.Params )
              w.Write( p );
            w.Write( s.Drawn );
            w.Write( s.Stride );
          }
        }
        catch( IOException )
        {
          return RandomNumberStream.StreamStatus.FileWriteError;
        }
        catch( UnauthorizedAccessException )
        {
          return RandomNumberStream.StreamStatus.FileOpenError;
        }
        return RandomNumberStream.StreamStatus.NoError;
      }

      public static RandomNumberStream.StreamStatus LoadStreamFromFile( ref IntPtr stream, string filename )
      {
        Stream s;
        try
        {
          using( BinaryReader r = new BinaryReader( File.OpenRead( filename ) ) )
          {
            int type = r.ReadInt32();
            int[] p = new int[r.ReadInt32()];
            for( int i = 0; i < p.Length; i++ )
              p[i] = r.ReadInt32();
            // A type or dimension that Create rejects is reported as a read error, before any
            // stream is registered.
            s = Create( type, p );
            if( s == null )
              return RandomNumberStream.StreamStatus.FileReadError;
            // Drawn is replayed before Stride is set, so the skip counts raw deviates, as Drawn
            // does. A file cut short throws EndOfStreamException, which is an IOException and so
            // becomes FileReadError.
            s.Skip( r.ReadInt64() );
            s.Stride = r.ReadInt32();
          }
        }
        catch( IOException )
        {
          return RandomNumberStream.StreamStatus.FileReadError;
        }
        catch( UnauthorizedAccessException )
        {
          return RandomNumberStream.StreamStatus.FileOpenError;
        }
        return Put( ref stream, s );
      }

      /// <summary>
      /// From here on the stream gives elements k, k + nstreams, k + 2 nstreams, ... of its
      /// sequence.
      /// </summary>
      public static RandomNumberStream.StreamStatus LeapfrogStream( IntPtr stream, int k, int nstreams )
      {
        Stream s = Get( stream );
        if( s == null || s.Params == null || k < 0 || nstreams < 1 || k >= nstreams )
          return RandomNumberStream.StreamStatus.InvalidStream;
        // Example: on a fresh stream, k = 1 and nstreams = 4 return raw deviates 1, 5, 9, ...
        // counting from 0. The new stride replaces any earlier one rather than combining with it.
        s.Skip( k );
        s.Stride = nstreams;
        return RandomNumberStream.StreamStatus.NoError;
      }

      /// <summary>
      /// Skips streamNumber * streamLength elements of the stream.
      /// </summary>
      public static RandomNumberStream.StreamStatus SkipAheadStream( IntPtr stream, int streamNumber, int streamLength )
      {
        Stream s = Get( stream );
        if( s == null || s.Params == null )
          return RandomNumberStream.StreamStatus.InvalidStream;
        // Multiplied by Stride so the skip counts values of this stream, not raw deviates: stride
        // 4 with 2 blocks of 1000 discards 8000. The product is formed in long so it does not wrap
        // at int range.
        s.Skip( (long)streamNumber * streamLength * s.Stride );
        return RandomNumberStream.StreamStatus.NoError;
      }

      /// <summary>
      /// A stream whose uniform deviates come from rand, mapped from [a, b] to [0, 1]. The
      /// managed stream needs no buffer, so no state is returned for FreeUnmanagedMemory.
      /// </summary>
      public static IntPtr NewAbstractStream( ref IntPtr stream, int n, double a, double b, Func<double> rand )
      {
        // Example: a = -1 and b = 1 map rand() = 0 to 0.5. Without Params, this stream can be
        // copied, but the copy shares rand; it cannot be saved, leapfrogged or skipped ahead.
        Put( ref stream, new Stream
        {
          Type = (int)RandomNumberStream.BasicRandGenType.DoubleAbstract,
          Raw = () => ( rand() - a ) / ( b - a )
        } );
        return IntPtr.Zero;
      }

      public static void FreeUnmanagedMemory( IntPtr p )
      {
      }

      #region Distributions

      /// <summary>
      /// Writes n values into r[start] through r[start + n - 1] in draw order and returns 0. For an
      /// unknown handle it returns the InvalidStream code and leaves r untouched; an n of zero or
      /// less writes nothing. Each value uses as many deviates as its sampler takes.
      /// </summary>
      static int Fill<T>( IntPtr stream, int n, int start, T[] r, Func<Stream, T> draw )
      {
        Stream s = Get( stream );
        if( s == null )
          return (int)RandomNumberStream.StreamStatus.InvalidStream;
        for( int i = 0; i < n; i++ )
          r[start + i] = draw( s );
        return 0;
      }

      // 0 and 1 are Box-Muller, 2 is the inverse of the cumulative distribution.
      static double Gaussian( int method, Stream s, double mean, double sigma )
      {
        if( method == 2 )
          return Normal.InvCDF( mean, sigma, s.NextDouble() );
        return Normal.Sample( s, mean, sigma );
      }

      // Maximum Gumbel: F(x) = exp(-exp(-(x - a)/b)).
      static double Gumbel( Stream s, double a, double b )
      {
        // Inverts F: with u uniform, x = a - b ln(-ln(1 - u)), and 1 - u keeps the inner log's
        // argument in (0, 1]. For 1 - u = 1/e the inner value is 1 and x = a.
        return a - b * Math.Log( -Math.Log( 1.0 - s.NextDouble() ) );
      }

      public static int DoubleBeta( int method, IntPtr stream, int n, int start, double[] r, double p, double q, double a, double beta )
      {
        return Fill( stream, n, start, r, s => a + beta * Beta.Sample( s, p, q ) );
      }

      public static int DoubleCauchy( int method, IntPtr stream, int n, int start, double[] r, double a, double beta )
      {
        return Fill( stream, n, start, r, s => Cauchy.Sample( s, a, beta ) );
      }

      public static int DoubleExponential( int method, IntPtr stream, int n, int start, double[] r, double a, double beta )
      {
        // Draws a unit-rate exponential, then scales by beta and shifts by a. Beta, Gamma and
        // Lognormal are shifted and scaled the same way; Rayleigh and Weibull pass beta to the
        // sampler and only shift by a.
        return Fill( stream, n, start, r, s => a + beta * Exponential.Sample( s, 1.0 ) );
      }

      public static int DoubleGamma( int method, IntPtr stream, int n, int start, double[] r, double alpha, double a, double beta )
      {
        return Fill( stream, n, start, r, s => a + beta * Gamma.Sample( s, alpha, 1.0 ) );
      }

      public static int DoubleGaussian( int method, IntPtr stream, int n, int start, double[] r, double mean, double sigma )
      {
        return Fill( stream, n, start, r, s => Gaussian( method, s, mean, sigma ) );
      }

      public static int DoubleGumbel( int method, IntPtr stream, int n, int start, double[] r, double a, double beta )
      {
        return Fill( stream, n, start, r, s => Gumbel( s, a, beta ) );
      }

      public static int DoubleLaplace( int method, IntPtr stream, int n, int start, double[] r, double mean, double beta )
      {
        return Fill( stream, n, start, r, s => Laplace.Sample( s, mean, beta ) );
      }

      public static int DoubleLognormal( int method, IntPtr stream, int n, int start, double[] r, double mean, double sigma, double a, double beta )
      {
        return Fill( stream, n, start, r, s => a + beta * LogNormal.Sample( s, mean, sigma ) );
      }

      public static int DoubleRayleigh( int method, IntPtr stream, int n, int start, double[] r, double a, double beta )
      {
        return Fill( stream, n, start, r, s => a + Rayleigh.Sample( s, beta ) );
      }

      public static int DoubleUniform( int method, IntPtr stream, int n, int start, double[] r, double a, double b )
      {
        return Fill( stream, n, start, r, s => a + ( b - a ) * s.NextDouble() );
      }

      public static int DoubleWeibull( int method, IntPtr stream, int n, int start, double[] r, double alpha, double a, double beta )
      {
        return Fill( stream, n, start, r, s => a + Weibull.Sample( s, alpha, beta ) );
      }

      public static int FloatBeta( int method, IntPtr stream, int n, int start, float[] r, float p, float q, float a, float beta )
      {
        return Fill( stream, n, start, r, s => (float)( a + beta * Beta.Sample( s, p, q ) ) );
      }

      public static int FloatCauchy( int method, IntPtr stream, int n, int start, float[] r, float a, float beta )
      {
        return Fill( stream, n, start, r, s => (float)Cauchy.Sample( s, a, beta ) );
      }

      public static int FloatExponential( int method, IntPtr stream, int n, int start, float[] r, float a, float beta )
      {
        return Fill( stream, n, start, r, s => (float)( a + beta * Exponential.Sample( s, 1.0 ) ) );
      }

      public static int FloatGamma( int method, IntPtr stream, int n, int start, float[] r, float alpha, float a, float beta )
      {
        return Fill( stream, n, start, r, s => (float)( a + beta * Gamma.Sample( s, alpha, 1.0 ) ) );
      }

      public static int FloatGaussian( int method, IntPtr stream, int n, int start, float[] r, float mean, float sigma )
      {
        return Fill( stream, n, start, r, s => (float)Gaussian( method, s, mean, sigma ) );
      }

      public static int FloatGumbel( int method, IntPtr stream, int n, int start, float[] r, float a, float beta )
      {
        return Fill( stream, n, start, r, s => (float)Gumbel( s, a, beta ) );
      }

      public static int FloatLaplace( int method, IntPtr stream, int n, int start, float[] r, float mean, float beta )
      {
        return Fill( stream, n, start, r, s => (float)Laplace.Sample( s, mean, beta ) );
      }

      public static int FloatLognormal( int method, IntPtr stream, int n, int start, float[] r, float mean, float sigma, float a, float beta )
      {
        return Fill( stream, n, start, r, s => (float)( a + beta * LogNormal.Sample( s, mean, sigma ) ) );
      }

      public static int FloatRayleigh( int method, IntPtr stream, int n, int start, float[] r, float a, float beta )
      {
        return Fill( stream, n, start, r, s => (float)( a + Rayleigh.Sample( s, beta ) ) );
      }

      public static int FloatUniform( int method, IntPtr stream, int n, int start, float[] r, float a, float b )
      {
        // Rounding to float may reach b itself, so such a value is drawn again.
        return Fill( stream, n, start, r, s =>
        {
          float x;
          // Example: with a = 0 and b = 1, a deviate of 0.99999999 rounds to 1.0f and is drawn
          // again. When b <= a, the first value is kept.
          do x = (float)( a + ( b - a ) * s.NextDouble() ); while( x >= b && b > a );
          return x;
        } );
      }

      public static int FloatWeibull( int method, IntPtr stream, int n, int start, float[] r, float alpha, float a, float beta )
      {
        return Fill( stream, n, start, r, s => (float)( a + Weibull.Sample( s, alpha, beta ) ) );
      }

      public static int IntBernoulli( int method, IntPtr stream, int n, int start, int[] r, double p )
      {
        return Fill( stream, n, start, r, s => s.NextDouble() < p ? 1 : 0 );
      }

      public static int IntBinomial( int method, IntPtr stream, int n, int start, int[] r, int ntrial, double p )
      {
        return Fill( stream, n, start, r, s => Binomial.Sample( s, p, ntrial ) );
      }

      // Failures before the first success; MathNet counts the trials.
      public static int IntGeometric( int method, IntPtr stream, int n, int start, int[] r, double p )
      {
        return Fill( stream, n, start, r, s => Geometric.Sample( s, p ) - 1 );
      }

      public static int IntHypergeometric( int method, IntPtr stream, int n, int start, int[] r, int l, int size, int m )
      {
        // MathNet's argument order is population, successes, draws, so l is the population, m the
        // number of successes in it and size the number drawn.
        return Fill( stream, n, start, r, s => Hypergeometric.Sample( s, l, m, size ) );
      }

      // A Poisson draw whose mean is gamma distributed, failures (1 - p) / p on average.
      // NegativeBinomial.Sample takes p as the gamma rate, which gives failures / p.
      public static int IntNegbinomial( int method, IntPtr stream, int n, int start, int[] r, int failures, double p )
      {
        return Fill( stream, n, start, r, s =>
        {
          // Gamma.Sample takes shape and rate, so lambda has mean failures (1 - p) / p: failures =
          // 3 and p = 0.5 give rate 1 and mean 3. Zero failures, or p of 1 or more, give 0 without
          // drawing.
          double lambda = failures > 0 && p < 1 ? Gamma.Sample( s, failures, p / ( 1 - p ) ) : 0;
          return lambda > 0 ? Poisson.Sample( s, lambda ) : 0;
        } );
      }

      public static int IntPoisson( int method, IntPtr stream, int n, int start, int[] r, double lambda )
      {
        return Fill( stream, n, start, r, s => Poisson.Sample( s, lambda ) );
      }

      public static int IntPoissonV( int method, IntPtr stream, int n, int start, int[] r, double[] lambda )
      {
        int i = 0;
        // The counter lives in the closure and starts at 0, so the value written to r[start + k]
        // uses lambda[k], not lambda[start + k].
        return Fill( stream, n, start, r, s => Poisson.Sample( s, lambda[i++] ) );
      }

      // Closed interval [a, b].
      public static int IntUniform( int method, IntPtr stream, int n, int start, int[] r, int a, int b )
      {
        // Formed in long because b - a + 1 overflows int for wide ranges: a = int.MinValue and b =
        // int.MaxValue give 2^32.
        long width = (long)b - a + 1;
        // Min keeps the index below width if the product rounds up to width. Example: a = 1, b = 6
        // and deviate 0.5 give index 3 and the value 4.
        return Fill( stream, n, start, r, s => (int)( a + Math.Min( width - 1, (long)( s.NextDouble() * width ) ) ) );
      }

      public static int IntUniformBits( int method, IntPtr stream, int n, int start, int[] r )
      {
        // Scales to [0, 2^32) as a uint and then reinterprets the bits, so values from 2^31 upward
        // come out negative.
        return Fill( stream, n, start, r, s => (int)(uint)( s.NextDouble() * 4294967296.0 ) );
      }

      #endregion

      /// <summary>
      /// R250 feedback shift register generator: x[n] = x[n-103] xor x[n-250], seeded by a
      /// linear congruential generator.
      /// </summary>
      sealed class R250
      {
        readonly uint[] x_ = new uint[250];
        int i_;

        internal R250( int seed )
        {
          // Each of the 250 words is the next state of s = 69069 s + 1 modulo 2^32, starting from
          // the seed's bits.
          uint s = (uint)seed;
          for( int k = 0; k < 250; k++ )
          {
            s = 69069 * s + 1;
            x_[k] = s;
          }
          // Make 32 of the words linearly independent.
          for( int k = 0; k < 32; k++ )
          {
            int j = 7 * k + 3;
            // Word 7k + 3 has its top k bits cleared and bit 31 - k set, so these 32 words have
            // distinct leading bits and form a triangular set.
            x_[j] = ( x_[j] & ( 0xFFFFFFFFu >> k ) ) | ( 0x80000000u >> k );
          }
        }

        internal double Next()
        {
          // j is (i_ + 103) mod 250, computed without a division. The buffer is overwritten in
          // place, so it holds the last 250 outputs, with x_[i_] the oldest.
          int j = i_ >= 147 ? i_ - 147 : i_ + 103;
          uint v = x_[i_] ^= x_[j];
          i_ = ( i_ + 1 ) % 250;
          return v / 4294967296.0;
        }
      }

      /// <summary>
      /// Sobol and Niederreiter (base 2) sequences in Gray-code order, the zero point left out.
      /// Each draw gives the next coordinate, so a d-dimensional point takes d draws. Parameters:
      /// the dimension, then optionally 1, the flags (1: polynomials given, 4: direction numbers
      /// given), the polynomials, the number of bits and 32 direction numbers per dimension, for
      /// the last dimensions.
      /// </summary>
      sealed class QuasiSequence
      {
        readonly uint[][] v_;
        readonly uint[] x_;
        int d_;
        uint count_;

        internal QuasiSequence( bool sobol, int[] p )
        {
          // The stream's seed parameter is the dimension; Create has already rejected values below
          // one.
          int dim = p[0];
          v_ = new uint[dim][];
          x_ = new uint[dim];
          d_ = dim;
          // Flags are read only when p[1] is 1 and p[2] exists; otherwise every dimension uses
          // built-in polynomials.
          int flags = p.Length > 2 && p[1] == 1 ? p[2] : 0;
          int rows = 0, polys = 3, numbers = 3;
          if( ( flags & 4 ) != 0 )
          {
            // With both flags the layout is dimension, 1, flags, one polynomial per row, the bit
            // count, then 32 numbers per row, giving length 4 + 33 rows. For 2 rows, 70 parameters
            // give rows = 66 / 33 = 2, polynomials at p[3] and p[4], and numbers from p[6].
            rows = ( flags & 1 ) != 0 ? ( p.Length - 4 ) / 33 : ( p.Length - 4 ) / 32;
            numbers = ( flags & 1 ) != 0 ? 4 + rows : 3;
          }
          else if( ( flags & 1 ) != 0 )
          {
            // Polynomials only: everything after the flags is one polynomial per user row.
            rows = p.Length - 3;
          }

          int poly = 1;
          // Both values are shared across dimensions. poly keeps rising, so each built dimension
          // gets a different polynomial, and lcg keeps stepping, so each Sobol dimension gets
          // different initial numbers. lcg always starts at 12345, so the direction numbers do not
          // depend on anything but the dimension and parameters.
          uint lcg = 12345;
          for( int i = 0; i < dim; i++ )
          {
            // User rows fill the last dimensions: with dim 5 and 2 rows, dimensions 3 and 4 use
            // the parameters and dimensions 0 to 2 are built here.
            int user = i - ( dim - rows );
            if( user >= 0 && ( flags & 4 ) != 0 )
            {
              v_[i] = new uint[32];
              for( int k = 0; k < 32; k++ )
                v_[i][k] = (uint)p[numbers + 32 * user + k];
              continue;
            }
            if( user >= 0 )
            {
              v_[i] = sobol ? SobolNumbers( p[polys + user], ref lcg ) : NiederreiterNumbers( p[polys + user] );
              continue;
            }
            if( sobol && i == 0 )
            {
              // The first Sobol dimension uses the degree 0 polynomial, which gives van der
              // Corput.
              v_[i] = SobolNumbers( 1, ref lcg );
              continue;
            }
            // Searches upward from the last polynomial used for the next primitive one (Sobol) or
            // irreducible one (Niederreiter). The first Sobol search stops at 3, x + 1; the first
            // Niederreiter search stops at 2, x.
            do poly++; while( !( sobol ? Primitive( poly ) : Irreducible( poly ) ) );
            v_[i] = sobol ? SobolNumbers( poly, ref lcg ) : NiederreiterNumbers( poly );
          }
        }

        internal double Next()
        {
          // d_ starts at the dimension, so the first call builds a point at once. A new point is
          // built only after all coordinates of the previous one have been returned.
          if( d_ == x_.Length )
          {
            int c = 0;
            // c is the number of trailing one bits of count_, which is the bit that changes in
            // Gray code from point count_ to count_ + 1. For van der Corput, v[k] = 2^(31 - k):
            // count 0 flips v[0] giving 0.5, count 1 flips v[1] giving 0.75, and count 2 flips
            // v[0] giving 0.25.
            for( uint n = count_; ( n & 1 ) != 0; n >>= 1 )
              c++;
            for( int i = 0; i < x_.Length; i++ )
              x_[i] ^= v_[i][c & 31];
            count_++;
            d_ = 0;
          }
          // Divides by 2^32, so coordinates lie in [0, 1).
          return x_[d_++] / 4294967296.0;
        }

        static int Degree( ulong poly )
        {
          // Index of the highest set bit, -1 for 0: Degree(11) is 3, for x^3 + x + 1.
          int d = -1;
          for( ; poly != 0; poly >>= 1 )
            d++;
          return d;
        }

        // Product over GF(2).
        static ulong Multiply( ulong a, ulong b )
        {
          // Carry-less shift and xor: 3 times 3 gives 3 xor 6 = 5, that is, (x + 1)^2 = x^2 + 1.
          ulong r = 0;
          for( ; b != 0; b >>= 1, a <<= 1 )
            if( ( b & 1 ) != 0 )
              r ^= a;
          return r;
        }

        static ulong Remainder( ulong a, ulong b )
        {
          int db = Degree( b );
          // Long division by xor: the divisor, shifted to a's leading term, is cancelled until a's
          // degree falls below b's.
          for( int da = Degree( a ); da >= db; da = Degree( a ) )
            a ^= b << ( da - db );
          return a;
        }

        static bool Irreducible( int poly )
        {
          int d = Degree( (ulong)poly );
          // Trial division by every polynomial of degree 1 up to half of d; d > 0 rules out 0 and
          // 1. Example: 7, x^2 + x + 1, leaves remainder 1 when divided by 2 and by 3, so it is
          // irreducible.
          for( int f = 2; Degree( (ulong)f ) <= d / 2; f++ )
            if( Remainder( (ulong)poly, (ulong)f ) == 0 )
              return false;
          return d > 0;
        }

        // x has order 2^d - 1 modulo the polynomial.
        static bool Primitive( int poly )
        {
          int d = Degree( (ulong)poly );
          // An even polynomial has x as a factor and is rejected at once.
          if( ( poly & 1 ) == 0 || !Irreducible( poly ) )
            return false;
          // Multiplies by x modulo poly until the result is 1 again, counting the steps. For 3, x
          // + 1, one step gives 2 mod 3 = 1, and order 1 = 2^1 - 1, so it is primitive. An odd
          // irreducible poly makes x invertible, so the loop ends.
          ulong r = 1;
          long order = 0;
          do
          {
            r = Remainder( r << 1, (ulong)poly );
            order++;
          } while( r != 1 );
          return order == ( 1L << d ) - 1;
        }

        // Direction numbers from the primitive polynomial by Sobol's recurrence, with odd initial
        // numbers m_k < 2^k taken from a fixed congruential sequence; degree 0 gives the
        // van der Corput sequence.
        static uint[] SobolNumbers( int poly, ref uint lcg )
        {
          int s = Degree( (ulong)poly );
          uint[] v = new uint[32];
          for( int k = 0; k < 32; k++ )
          {
            if( s <= 0 )
            {
              // Degree 0 gives van der Corput: only bit k is set, worth 2^-(k+1).
              v[k] = 1u << ( 31 - k );
            }
            else if( k < s )
            {
              lcg = 1664525 * lcg + 1013904223;
              // Takes the bits of lcg above the low 8, masks them to k + 1 bits and makes them
              // odd, so m < 2^(k+1). Shifting left by 31 - k stores m / 2^(k+1) as a binary
              // fraction.
              uint m = ( ( lcg >> 8 ) & ( ( 1u << ( k + 1 ) ) - 1 ) ) | 1;
              v[k] = m << ( 31 - k );
            }
            else
            {
              // The polynomial's leading and constant terms give v[k - s] xor its shift by s, and
              // each set middle coefficient of x^(s - j) adds v[k - j]. For x + 1 (s = 1): v[0] =
              // 2^31 and v[1] = v[0] xor v[0] >> 1 = 0xC0000000.
              v[k] = v[k - s] ^ ( v[k - s] >> s );
              for( int j = 1; j < s; j++ )
                if( ( ( poly >> ( s - j ) ) & 1 ) != 0 )
                  v[k] ^= v[k - j];
            }
          }
          return v;
        }

        // Generator matrix of the irreducible polynomial p of degree e: output bit j (j = 0, 1,
        // ...; weight 2^-(j+1)) with j = eQ + u takes input bit r with the coefficient of
        // x^-(r+1) in x^(e-u-1) / p^(Q+1), which is s_(r-j) of the series 1 / reverse(p^(Q+1)).
        static uint[] NiederreiterNumbers( int poly )
        {
          int e = Degree( (ulong)poly );
          uint[] v = new uint[32];
          // A constant polynomial gives all-zero direction numbers.
          if( e <= 0 )
            return v;
          ulong power = 1;
          int[] s = new int[32];
          for( int j = 0; j < 32; j++ )
          {
            // Q rises by one every e output bits: power becomes poly^(Q + 1), and s is recomputed
            // from it.
            if( j % e == 0 )
            {
              power = Multiply( power, (ulong)poly );
              int dd = Degree( power );
              for( int k = 0; k < 32; k++ )
              {
                // s is built term by term: s[0] = 1, and s[k] is the xor of s[k - m] over each m
                // from 1 to min(k, dd) whose coefficient of x^(dd - m) in power is set.
                int c = k == 0 ? 1 : 0;
                for( int m = 1; m <= k && m <= dd; m++ )
                  c ^= (int)( ( power >> ( dd - m ) ) & 1 ) & s[k - m];
                s[k] = c;
              }
            }
            // v[r] is column r of the generator matrix, the bits xor-ed into a coordinate when
            // input bit r flips. Because s[0] is 1, output bit j is always set in v[j], so the
            // matrix is triangular with a unit diagonal.
            for( int r = j; r < 32; r++ )
              if( s[r - j] != 0 )
                v[r] |= 1u << ( 31 - j );
          }
          return v;
        }
      }
    }
  }
}
