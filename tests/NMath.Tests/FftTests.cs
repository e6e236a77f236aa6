/*
 * Checks the signal-processing classes: complex and real one- and two-dimensional FFTs, strided
 * and view-backed data, packed real spectra and their readers, moving-window and Savitzky-Golay
 * filters, convolution, correlation and discrete wavelet transforms. Expected spectra are worked
 * by hand from the forward definition with a negative exponent. Results are compared through Near
 * or the Tolerance comparer, never by exact equality.
 */
using System;
using CenterSpace.NMath.Core;
using Xunit;

namespace NMath.Tests
{
  public class FftTests
  {
    internal static void Near( DoubleComplex expected, DoubleComplex actual, double tolerance = 1e-9 )
    {
      // Complex values match when the modulus of their difference is below tolerance; the message
      // shows both values.
      Assert.True( DoubleComplex.Norm( expected - actual ) < tolerance, expected + " != " + actual );
    }

    [Fact]
    public void ComplexFFTOfADeltaIsFlat()
    {
      // A unit impulse at index 0 makes every DFT term e^0 = 1.
      DoubleComplex[] x = new DoubleComplexForward1DFFT( 4 ).FFT( new DoubleComplex[] { 1, 0, 0, 0 } );
      foreach( DoubleComplex c in x ) Near( 1, c );
    }

    [Fact]
    public void GeneralFFTHonoursTheConfiguredStrideAndOffset()
    {
      // Elements 1, 3, 5, 7 are (1, 0, 0, 0), whose transform is flat; a negative stride starts
      // at the far end, reading 7, 5, 3, 1 = (0, 0, 0, 1).
      DoubleComplex[] data = { 9, 1, 9, 0, 9, 0, 9, 0 };
      FFTConfiguration config = new FFTConfiguration( FFTDirection.FORWARD, FFTPrecision.DOUBLE, FFTDomain.COMPLEX, 1, 4 );
      config.DataStride = 2;
      config.DataOffset = 1;
      foreach( DoubleComplex c in new DoubleGeneral1DFFT( config ).FFT( data ) ) Near( 1, c );
      config.DataStride = -2;
      DoubleComplex[] x = new DoubleGeneral1DFFT( config ).FFT( data );
      // For the impulse at index 3, X[k] = e^(-2 pi i 3k/4), which is i at k = 1 and -1 at k = 2.
      Near( 1, x[0] ); Near( new DoubleComplex( 0, 1 ), x[1] ); Near( -1, x[2] );
    }

    [Fact]
    public void RealFFTUnpacksToTheFullSpectrumAndBackwardRestoresTheSignal()
    {
      // The program's path: FFT(vector, ref vector), then the reader over the packed result.
      DoubleForward1DFFT fft = new DoubleForward1DFFT( 4 );
      DoubleVector packed = new DoubleVector( 4 );
      fft.FFT( new DoubleVector( new double[] { 1, 2, 3, 4 } ), ref packed );
      DoubleComplex[] full = fft.GetSignalReader( packed ).UnpackFullToArray();
      // For 1, 2, 3, 4: X0 = 10, X1 = 1 - 2i - 3 + 4i = -2 + 2i, X2 = 1 - 2 + 3 - 4 = -2, and X3
      // is the conjugate of X1.
      DoubleComplex[] expected = { 10, new DoubleComplex( -2, 2 ), -2, new DoubleComplex( -2, -2 ) };
      for( int i = 0; i < 4; i++ ) Near( expected[i], full[i] );

      DoubleSymmetricBackward1DFFT backward = fft.CreateInverseFFT();
      // A scale of one over the length undoes the factor of 4 that a forward and backward pair of
      // length 4 leaves, restoring 1, 2, 3, 4.
      backward.SetScaleFactorByLength();
      DoubleVector back = new DoubleVector( 4 );
      backward.FFT( packed, ref back );
      for( int i = 0; i < 4; i++ ) Assert.Equal( i + 1, back[i], 9 );

      // A view at offset 4 of a larger block gets the result; the block's start stays as it was.
      DoubleVector block = new DoubleVector( 8 );
      DoubleVector upper = block[new Slice( 4, 4 )];
      fft.FFT( new DoubleVector( new double[] { 1, 2, 3, 4 } ), ref upper );
      // Element 0 of the view is X0 = 10.
      Assert.Equal( 10, upper[0], 9 );
      backward.FFT( packed, ref upper );
      // The backward result overwrites only the view's four elements.
      Assert.Equal( new double[] { 0, 0, 0, 0, 1, 2, 3, 4 }, block.ToArray(), new Tolerance() );

      // Row arrays use the same layout, the Nyquist bin last.
      double[,] rows = { { 1, 2, 3, 4 } };
      fft.FFTInPlaceArray( rows );
      // Index 2 of the reader is the Nyquist bin, -2.
      Near( -2, fft.GetSignalReaderForArray( rows )[2] );

      // The scale applies to the overload that returns a new vector too.
      fft.ForwardScaleFactor = 0.25;
      // With a forward scale of 0.25, X0 becomes 10 * 0.25 = 2.5.
      Assert.Equal( 2.5, fft.FFT( new DoubleVector( new double[] { 1, 2, 3, 4 } ) )[0], 9 );
    }

    [Fact]
    public void OddLengthRealFFTMatchesTheComplexFFT()
    {
      double[] x = { 1, 2, 3, 4, 5 };
      DoubleForward1DFFT fft = new DoubleForward1DFFT( 5 );
      // Length 5 has no Nyquist bin. The unpacked spectrum must still equal the complex FFT of the
      // same real samples.
      DoubleComplex[] full = fft.GetSignalReader( fft.FFT( x ) ).UnpackFullToArray();
      DoubleComplex[] complex = new DoubleComplexForward1DFFT( 5 ).FFT( Array.ConvertAll( x, v => (DoubleComplex)v ) );
      for( int i = 0; i < 5; i++ ) Near( complex[i], full[i] );
    }

    [Fact]
    public void ShortInputIsRejected()
    {
      DoubleVector result = new DoubleVector( 4 );
      // A 3-element input to a length-4 transform is rejected.
      Assert.Throws<InvalidArgumentException>( () => new DoubleForward1DFFT( 4 ).FFT( new DoubleVector( 3 ), ref result ) );
      DoubleComplexVector head = new DoubleComplexVector( 6 )[new Slice( 0, 3 )];
      // The slice has 3 elements although its block holds 6, so its own length is what gets
      // checked.
      Assert.Throws<MismatchedSizeException>( () => new DoubleComplexForward1DFFT( 4 ).FFT( head ) );
    }

    [Fact]
    public void SavitzkyGolayAndMovingAverageCoefficients()
    {
      DoubleVector sg = MovingWindowFilter.SavitzkyGolayCoefficients( 2, 2, 2 );
      double[] expected = { -3, 12, 17, 12, -3 };
      // For a quadratic over 2 points on each side, these are the textbook weights -3, 12, 17, 12,
      // -3 over 35.
      for( int i = 0; i < 5; i++ ) Assert.Equal( expected[i] / 35, sg[i], 12 );
      DoubleVector ma = MovingWindowFilter.MovingAverageCoefficients( 1, 1 );
      for( int i = 0; i < 3; i++ ) Assert.Equal( 1.0 / 3, ma[i], 12 );
    }

    [Fact]
    public void MovingWindowBoundaryOptions()
    {
      MovingWindowFilter filter = new MovingWindowFilter( 1, 1, MovingWindowFilter.MovingAverageCoefficients( 1, 1 ) );
      DoubleVector x = new DoubleVector( new double[] { 3, 6, 9, 12 } );
      // With zero padding the ends average to (0 + 3 + 6)/3 = 3 and (9 + 12 + 0)/3 = 7. The
      // interior points give 6 and 9.
      Assert.Equal( new double[] { 3, 6, 9, 7 }, filter.Filter( x, MovingWindowFilter.BoundaryOption.PadWithZeros ).ToArray(), new Tolerance() );
      // Left unfiltered, the ends stay 3 and 12, and the interior is the same average as above.
      Assert.Equal( new double[] { 3, 6, 9, 12 }, filter.Filter( x, MovingWindowFilter.BoundaryOption.DoNotFilterBoundaryPoints ).ToArray(), new Tolerance() );
    }

    [Fact]
    public void SavitzkyGolayFilterKeepsAQuadraticAwayFromTheEnds()
    {
      DoubleVector q = new DoubleVector( 10 );
      for( int i = 0; i < 10; i++ ) q[i] = i * i - 3 * i + 2;
      // A window of 3 points left and 1 right must stay aligned with its point as well.
      foreach( int left in new[] { 2, 3 } )
      {
        // A degree-2 fit reproduces a quadratic exactly wherever the full window fits. With left
        // points before and 4 - left after, that is indices left through 5 + left.
        DoubleVector smooth = new SavitzkyGolayFilter( left, 4 - left, 2 ).Filter( q );
        for( int i = left; i < 6 + left; i++ ) Assert.Equal( q[i], smooth[i], 9 );
      }
    }

    [Fact]
    public void TwoDimensionalFFTs()
    {
      DoubleComplex[,] m = { { 1, 2 }, { 3, 4 } };
      new DoubleComplexForward2DFFT( 2, 2 ).FFTInPlace( m );
      // The sum is 10. The column difference is (1 - 2) + (3 - 4) = -2, the row difference is (1 +
      // 2) - (3 + 4) = -4, and 1 - 2 - 3 + 4 = 0.
      Near( 10, m[0, 0] ); Near( -2, m[0, 1] ); Near( -4, m[1, 0] ); Near( 0, m[1, 1] );

      // A real 3 x 4 transform read back through its reader matches the complex transform.
      double[,] x = { { 1, 2, 0, 5 }, { 3, 4, 1, 1 }, { 7, 0, 2, 6 } };
      DoubleComplex[,] c = new DoubleComplex[3, 4];
      for( int i = 0; i < 3; i++ ) for( int j = 0; j < 4; j++ ) c[i, j] = x[i, j];
      new DoubleComplexForward2DFFT( 3, 4 ).FFTInPlace( c );
      DoubleForward2DFFT fft = new DoubleForward2DFFT( 3, 4 );
      fft.FFTInPlace( x );
      // The reader unpacks the in-place real result to the full 3 x 4 complex spectrum for
      // comparison.
      DoubleComplex[,] full = fft.GetSignalReader( ref x ).UnpackFullToArray();
      for( int i = 0; i < 3; i++ ) for( int j = 0; j < 4; j++ ) Near( c[i, j], full[i, j] );
    }

    [Fact]
    public void ConvolutionAndCorrelation()
    {
      // Full convolution of (1, 1) with (1, 2, 3) has length 3 + 2 - 1 = 4: 1, 1+2, 2+3, 3.
      // Correlating with the single tap 1 returns the input.
      Assert.Equal( new double[] { 1, 3, 5, 3 }, new Double1DConvolution( new double[] { 1, 1 }, 3 ).Convolve( new double[] { 1, 2, 3 } ) );
      Assert.Equal( new double[] { 1, 2, 3 }, new Double1DCorrelation( new double[] { 1 }, 3 ).Correlate( new double[] { 1, 2, 3 } ) );
      // A kernel that is a view into a longer vector convolves with the view's elements only.
      FloatVector kernel = new FloatVector( 5f, 1f, 1f, 5f )[new Range( 1, 2 )];
      Assert.Equal( new float[] { 1, 3, 5, 3 }, new Float1DConvolution( kernel, 3 ).Convolve( new float[] { 1, 2, 3 } ) );
    }

    [Fact]
    public void HaarWaveletTransformsAndReconstructs()
    {
      double h = 1 / Math.Sqrt( 2 );
      DoubleWavelet haar = new DoubleWavelet( new[] { h, h }, new[] { -h, h } );
      double[] approx, details;
      DoubleDWT dwt = new DoubleDWT( haar );
      dwt.DWT( new double[] { 1, 1, 1, 1 }, out approx, out details );
      // Each pair of ones gives h + h = 2h in the approximation and -h + h = 0 in the detail.
      Assert.Equal( new[] { 2 * h, 2 * h }, approx, new Tolerance() );
      Assert.Equal( new double[] { 0, 0 }, details, new Tolerance() );
      Assert.Equal( new double[] { 1, 1, 1, 1 }, dwt.IDWT( approx, details ), new Tolerance() );

      double[] x = { 4, 1, 3, 4, 0, 8, 2, 5 };
      DoubleDWT levels = new DoubleDWT( x, haar );
      levels.Decompose( 2 );
      Assert.Equal( x, levels.Reconstruct(), new Tolerance() );
      // At level 1 the second pair, 3 and 4, has a detail of magnitude h, about 0.707. That is
      // below the hard threshold of 1, so the detail is set to 0.
      levels.ThresholdLevel( DiscreteWaveletTransform.ThresholdPolicy.Hard, 1.0, 1 );
      Assert.Equal( 0, levels.WaveletCoefficients( DiscreteWaveletTransform.WaveletCoefficientType.Details, 1 )[1] );
    }

    [Fact]
    public void WaveletsThresholdDetailsAndReconstructOddAndShortSignals()
    {
      float h = (float)( 1 / Math.Sqrt( 2 ) );
      FloatDWT f = new FloatDWT( new float[] { 4, 1, 3, 4, 0, 8, 2 }, new FloatWavelet( new[] { h, h }, new[] { -h, h } ) );
      f.Decompose( 2 );
      float[] back = f.Reconstruct();
      // An odd signal of 7 samples comes back at its own length, ending with its last sample, 2.
      Assert.Equal( 7, back.Length );
      Assert.Equal( 2, back[6], 5 );
      f.ThresholdLevel( DiscreteWaveletTransform.ThresholdPolicy.Hard, 1.0, 1 );
      Assert.Equal( 0, f.WaveletCoefficients( DiscreteWaveletTransform.WaveletCoefficientType.Details, 1 )[1] );

      // Daubechies 4-tap filters on a signal of four samples.
      double r = Math.Sqrt( 3 ), k = 4 * Math.Sqrt( 2 );
      double[] lo = { ( 1 - r ) / k, ( 3 - r ) / k, ( 3 + r ) / k, ( 1 + r ) / k };
      // The high-pass taps are the low-pass taps reversed with alternating signs.
      DoubleDWT db2 = new DoubleDWT( new DoubleWavelet( lo, new[] { -lo[3], lo[2], -lo[1], lo[0] } ) );
      double[] approx, details;
      db2.DWT( new double[] { 1, 2, 3, 4 }, out approx, out details );
      Assert.Equal( new double[] { 1, 2, 3, 4 }, db2.IDWT( approx, details ), new Tolerance() );
    }

    class Tolerance : System.Collections.Generic.IEqualityComparer<double>
    {
      /// <summary>
      /// Doubles match within an absolute 1e-9.
      /// </summary>
      public bool Equals( double a, double b ) { return Math.Abs( a - b ) < 1e-9; }
      /// <summary>
      /// A constant hash puts every value in one bucket, so comparisons fall through to Equals.
      /// </summary>
      public int GetHashCode( double a ) { return 0; }
    }
  }
}
