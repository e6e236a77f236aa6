/*
 * Tests the NMath random generators. Seeded streams must replay, clone and save their state, and
 * distributions must stay in their support and average near their mean. Leapfrog and skip-ahead
 * streams must split one base stream, and the RandGen wrappers, the Sobol and Niederreiter
 * quasi-random points and the argument checks are exercised too. Unit is one shared uniform
 * distribution on 0 to 1, used wherever raw stream values are compared across generators.
 */
using System;
using System.IO;
using System.Linq;
using CenterSpace.NMath.Core;
using Xunit;

namespace NMath.Tests
{
  public class RandomTests
  {
    static readonly DoubleRandomUniformDistribution Unit = new DoubleRandomUniformDistribution( 0, 1 );

    [Fact]
    public void StreamsReplayTheirSequence()
    {
      var a = new RandomNumberStream( 42, RandomNumberStream.BasicRandGenType.MersenneTwister );
      var first = a.Next( Unit, 5 );
      Assert.Equal( first, new RandomNumberStream( 42, RandomNumberStream.BasicRandGenType.MersenneTwister ).Next( Unit, 5 ) );
      a.Reset( 42 );
      Assert.Equal( first, a.Next( Unit, 5 ) );
      // MCG31 begins with x1 = a x0 mod (2^31 - 1), a = 1132489760, not with the seed itself.
      Assert.Equal( 1132489760 / 2147483647.0, new RandomNumberStream( 1, RandomNumberStream.BasicRandGenType.MultiplicativeCongruent31 ).Next( Unit, 1 )[0], 12 );

      // A clone and a stream loaded from a saved state continue where the original stands.
      string file = Path.GetTempFileName();
      // The state is saved after the replayed draws. Cloning and then reloading the file therefore
      // both resume at the same point and must yield the same next five values.
      a.SaveStreamToFile( file );
      var copy = (RandomNumberStream)a.Clone();
      var next = a.Next( Unit, 5 );
      Assert.Equal( next, copy.Next( Unit, 5 ) );
      a.LoadStreamFromFile( file );
      File.Delete( file );
      Assert.Equal( next, a.Next( Unit, 5 ) );
    }

    [Fact]
    public void DistributionsKeepTheirSupportAndMean()
    {
      var stream = new RandomNumberStream( 7 );
      // With p = 1 every Bernoulli draw is 1.
      Assert.All( stream.Next( new IntRandomBernoulliDistribution( 1 ), 100 ), x => Assert.Equal( 1, x ) );
      Assert.All( stream.Next( new DoubleRandomUniformDistribution( 2, 3 ), 1000 ), x => Assert.True( x >= 2 && x < 3 ) );
      // With 100000 standard normal draws the mean has a standard error of about 0.0032, so the
      // window of 0.02 either side is about six of them.
      Assert.InRange( stream.Next( new DoubleRandomGaussianDistribution( 0, 1 ), 100000 ).Average(), -0.02, 0.02 );
      // Prob{X = k} is proportional to p^r (1-p)^k, with mean r (1-p) / p = 7.5.
      Assert.InRange( stream.Next( new IntRandomNegativeBinomialDistribution( 5, 0.4 ), 20000 ).Average(), 7.3, 7.7 );
      // 10000 draws of mean 5 and spread 1 give a standard error of 0.01, so the window of 0.05
      // either side is five of them.
      var buffered = new RandomNumbers<double, DoubleRandomGaussianDistribution>( 7, new DoubleRandomGaussianDistribution( 5, 1 ), 10 );
      Assert.InRange( Enumerable.Range( 0, 10000 ).Select( i => buffered.Next() ).Average(), 4.95, 5.05 );
    }

    [Fact]
    public void LeapfrogAndSkipAheadStreamsSplitTheBaseStream()
    {
      var type = RandomNumberStream.BasicRandGenType.MultiplicativeCongruent31;
      var b = new RandomNumberStream( 11, type ).Next( Unit, 12 );
      // Three leapfrog streams of four values each: stream k takes base values k, k + 3, k + 6 and
      // k + 9.
      var leap = new LeapfrogRandomStreams( 11, type, 3, 4 ).Next<double>( Unit );
      for( int k = 0; k < 3; k++ )
        for( int i = 0; i < 4; i++ )
          Assert.Equal( b[k + 3 * i], leap[k][i] );
      // Two skip-ahead streams of six values: the second starts at base index 6, so it equals the
      // last six base values.
      var skip = new SkipAheadRandomStreams( 11, type, 2, 6 ).Next<double>( Unit );
      Assert.Equal( b.Skip( 6 ), skip[1] );
    }

    [Fact]
    public void RandGenUniformStaysInRangeAndResetReplays()
    {
      var r = new RandGenUniform( 2, 3, 5 );
      var v = new double[1000];
      r.Fill( v );
      Assert.All( v, x => Assert.True( x >= 2 && x < 3 ) );
      // Reset with the same seed returns true and replays from the first value, and the clone then
      // continues in step.
      Assert.True( r.Reset( 5 ) );
      Assert.Equal( v[0], r.Next() );
      var copy = (RandGenUniform)r.Clone();
      Assert.Equal( r.Next(), copy.Next() );
      var w = new double[20000];
      new RandGenLogNormal( 2, 0.5, 5 ).Fill( w );
      Assert.InRange( w.Average(), 1.95, 2.05 );
    }

    [Fact]
    public void QuasiRandomPointsSpreadEvenly()
    {
      Assert.Equal( new[] { 0.5, 0.75, 0.25 }, new SobolQuasiRandomGenerator( 1 ).Next<double>( Unit, 3 ) );
      var M = new DoubleMatrix( 1, 4 );
      // Filling a two-column slice that starts at column 2 writes only columns 2 and 3; columns 0
      // and 1 keep their zeros.
      new SobolQuasiRandomGenerator( 1 ).Fill( M[Slice.All, new Slice( 2, 2 )] );
      Assert.Equal( new[] { 0, 0, 0.5, 0.75 }, new[] { M[0, 0], M[0, 1], M[0, 2], M[0, 3] } );
      foreach( QuasiRandomNumberGenerator q in new QuasiRandomNumberGenerator[] { new SobolQuasiRandomGenerator( 2 ), new NiederreiterQuasiRandomGenerator( 2 ) } )
      {
        var p = q.Next<double>( Unit, 4 );
        // Points come interleaved as (p[2i], p[2i+1]). Doubling and truncating each coordinate
        // gives a quadrant index from 0 to 3, and four distinct indices mean one point per
        // quadrant.
        var cells = Enumerable.Range( 0, 4 ).Select( i => (int)( 2 * p[2 * i] ) * 2 + (int)( 2 * p[2 * i + 1] ) );
        Assert.Equal( 4, cells.Distinct().Count() );
      }
    }

    [Fact]
    public void InvalidParametersThrow()
    {
      // A probability above 1, an empty uniform interval and zero dimensions are all rejected, and
      // so is leapfrog splitting with MersenneTwister.
      Assert.Throws<InvalidArgumentException>( () => new IntRandomBernoulliDistribution( 1.5 ) );
      Assert.Throws<InvalidArgumentException>( () => new RandGenUniform( 1, 1 ) );
      Assert.Throws<InvalidArgumentException>( () => new SobolQuasiRandomGenerator( 0 ) );
      Assert.Throws<InvalidArgumentException>( () => new LeapfrogRandomStreams( 1, RandomNumberStream.BasicRandGenType.MersenneTwister, 2, 3 ) );
    }
  }
}
