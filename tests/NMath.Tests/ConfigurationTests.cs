/*
 * Tests library-wide settings and small services: the log file's location and name, the bridge
 * that keeps work on the CPU and its save and load, a cubic timing fit, CSR sparse storage and
 * products, Arnoldi eigenvalue selection codes, and licence checking. Each test builds its
 * temporary files under names made unique by a GUID and deletes them in a finally block. The
 * static log settings are put back at the end, so later tests run with the default file name and
 * no location.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using ArnoldiSupport;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;
using Xunit;

namespace NMath.Tests
{
  public class ConfigurationTests
  {
    [Fact]
    public void SettingTheLogLocationWritesTheLogFile()
    {
      // The "N" format writes the GUID as bare hex digits, so each run gets a folder name of its
      // own.
      string dir = Path.Combine( Path.GetTempPath(), "nmath-log-" + Guid.NewGuid().ToString( "N" ) );
      Directory.CreateDirectory( dir );
      try
      {
        NMathConfiguration.LogLocation = dir;
        NMathConfiguration.Log( "a line for the log" );
        // The location is cleared before the file is read, and the test expects the line to be in
        // the file by then.
        NMathConfiguration.LogLocation = null;
        string log = File.ReadAllText( Path.Combine( dir, "NMath.log.txt" ) );
        Assert.Contains( "a line for the log", log );
        // An empty file name turns logging off, so a location set afterwards opens nothing.
        NMathConfiguration.LogFilename = "";
        NMathConfiguration.LogLocation = dir;
      }
      finally
      {
        // The static settings are restored even when an assert fails; the recursive delete also
        // removes the log file written inside the folder.
        NMathConfiguration.LogFilename = "NMath.log.txt";
        NMathConfiguration.LogLocation = null;
        Directory.Delete( dir, true );
      }
    }

    [Fact]
    public void TheBridgeStaysOnTheCpu()
    {
      BridgeManager manager = BridgeManager.Instance;
      // No GPU is expected, so every bridge made here can only target the CPU.
      Assert.Equal( 0, manager.GPUCount );
      Bridge bridge = manager.NewDefaultBridge( manager.CPU );
      bridge.SetCrossover( BridgeFunctions.dgemm, 1234 );
      // A forced-CPU function is expected to print a crossover of int.MaxValue, next to the 1234
      // set for dgemm.
      bridge.ForceCpu( BridgeFunctions.zgemm );
      string text = bridge.ToString();
      Assert.Contains( "dgemm : 1234", text );
      Assert.Contains( "zgemm : " + int.MaxValue, text );
      // Tuning is expected to throw InvalidArgumentException here, where the CPU is the only
      // device.
      Assert.Throws<InvalidArgumentException>( () => bridge.Tune( BridgeFunctions.dgemm, manager.CPU, 100 ) );

      // A saved bridge loads back; a file holding another type is refused before an object of it is made.
      string file = Path.Combine( Path.GetTempPath(), "nmath-bridge-" + Guid.NewGuid().ToString( "N" ) + ".bin" );
      try
      {
        bridge.SaveBridge( file );
        Assert.Contains( "dgemm : 1234", manager.LoadBridge( file ).ToString() );
        using ( Stream stream = File.Create( file ) )
          new BinaryFormatter().Serialize( stream, new NotABridge() );
        Assert.Throws<SerializationException>( () => manager.LoadBridge( file ) );
        // Made is set only by NotABridge's OnDeserialized hook, so while it stays false no
        // NotABridge was rebuilt before the load threw.
        Assert.False( NotABridge.Made );
      }
      finally
      {
        File.Delete( file );
      }
    }

    /// <summary>
    /// A serializable decoy whose deserialization callback records in a static flag that an
    /// instance was rebuilt.
    /// </summary>
    [Serializable]
    class NotABridge
    {
      internal static bool Made;
      [OnDeserialized]
      void Loaded( StreamingContext context ) { Made = true; }
    }

    [Fact]
    public void TimingModelFitsACubic()
    {
      int[] sizes = { 10, 20, 40, 80, 120, 160 };
      // Timings follow the exact cubic 5 + 2n + 0.5n^2 + 1.5n^3: for example n = 10 gives 5 + 20 +
      // 50 + 1500 = 1575.
      long[] timings = Array.ConvertAll( sizes, n => (long)( 5 + 2.0 * n + 0.5 * n * n + 1.5 * n * n * n ) );
      var model = new TimingModel( BridgeFunctions.dgemm, BridgeManager.Instance.CPU, sizes, timings );
      model.FitModel();
      Assert.Equal( 1.5, model.FittedPolynomial.Coeff[3], 2 );
      // timings[3] is the value at n = 80: 5 + 160 + 3200 + 768000 = 771365, and the fit must
      // match it within 0.1%.
      Assert.InRange( model.FittedPolynomial.Evaluate( 80 ) / timings[3], 0.999, 1.001 );
    }

    [Fact]
    public void SparseStorageAndTheCsrProductAgreeWithDense()
    {
      // A is the 2 x 3 matrix [[1,0,0],[0,2,3]]; unlisted entries read back as 0.
      var values = new Dictionary<IntPair, double> { { new IntPair( 0, 0 ), 1 }, { new IntPair( 1, 1 ), 2 }, { new IntPair( 1, 2 ), 3 } };
      var A = new DoubleCsrSparseMatrix( values, 2, 3 );
      Assert.Equal( 2.0, A[1, 1] );
      Assert.Equal( 0.0, A[0, 1] );
      // 'N' gives A x = (1, 2*2 + 3*3) = (1, 13), and 'T' at 387 gives A' (1,1) = (1, 2, 3).
      DoubleVector y = MatrixFunctions.MultiplyVector( A, 'N', new[] { 'G' }, new DoubleVector( 1.0, 2.0, 3.0 ) );
      Assert.Equal( new[] { 1.0, 13.0 }, y.ToArray() );
      DoubleVector yt = MatrixFunctions.MultiplyVector( A, 'T', new[] { 'G' }, new DoubleVector( 1.0, 1.0 ) );
      Assert.Equal( new[] { 1.0, 2.0, 3.0 }, yt.ToArray() );
      // The int constructor gives a vector of length 2, which does not match A's 3 columns.
      Assert.Throws<MismatchedSizeException>( () => MatrixFunctions.MultiplyVector( A, 'N', new[] { 'G' }, new DoubleVector( 2 ) ) );
      // An empty 2x3 matrix plus 2 B' (B 3x2) is 2 B', and an element outside the shape is refused.
      var empty = new DoubleCsrSparseMatrix( new Dictionary<IntPair, double>(), 2, 3 );
      var B = new DoubleCsrSparseMatrix( new Dictionary<IntPair, double> { { new IntPair( 2, 0 ), 1 } }, 3, 2 );
      // B' holds a single 1 at (0,2), so twice it puts 2.0 there.
      DoubleCsrSparseMatrix sum = MatrixFunctions.AddScaled( empty, B, 2.0, 'T' );
      Assert.Equal( 3, sum.Cols );
      Assert.Equal( 2.0, sum[0, 2] );
      // Column index 3 is past the last of the 3 columns.
      Assert.Throws<CenterSpace.NMath.Core.IndexOutOfRangeException>( () => sum[0, 3] = 1 );
    }

    [Fact]
    public void ArnoldiOptionsSelectTheDocumentedEigenvalues()
    {
      var options = new ArnoldiEigenvalueOptions();
      options.FindEigenvaluesNear( 2.5 );
      // Each Find call replaces the earlier selection: the near-a-value call sets code "BE" and
      // shift 2.5, and the largest-magnitude call at 408 sets "LM" and clears InRange.
      Assert.Equal( "BE", System.Text.Encoding.ASCII.GetString( options.WhichCode ) );
      Assert.Equal( 2.5, options.ShiftValue );
      options.FindEigenvalueInRange( 1, 3 );
      Assert.True( options.InRange );
      options.FindEigenvaluesOfLargestMagnitude();
      Assert.Equal( "LM", System.Text.Encoding.ASCII.GetString( options.WhichCode ) );
      Assert.False( options.InRange );
    }

    [Fact]
    public void ALicenceFromAnyStringIsNotUsable()
    {
      // An arbitrary string is expected to give a licence that is not usable.
      Assert.False( new License( Product.NMath, "not a licence" ).IsUsable );
    }
  }
}
