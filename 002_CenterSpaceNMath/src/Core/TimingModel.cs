/*
 * Holds matched arrays of sizes and measured timings for one bridge function on one compute
 * device. It fits a four-coefficient polynomial of time against size, with bounded least squares.
 * The constructor enforces equal lengths and at least four points, one for each coefficient being
 * fitted. FittedPolynomial stays unset until FitModel runs. ToString prints the function, the
 * device and the raw data.
 */
using System;
using System.Text;
using CenterSpace.NMath.Matrix;
using CenterSpace.NMath.Analysis;

namespace CenterSpace.NMath.Core
{
   /// <summary>
   /// A TimingModel holds the measured processing times of a bridge function on
   /// one ComputeDevice for a set of matrix sizes, and the polynomial fitted to
   /// those times.
   /// </summary>
   [Serializable]
   internal class TimingModel
   {
      internal TimingModel( BridgeFunctions function, IComputeDevice device, int[] sizes, long[] timings )
      {
         // Each size must pair with exactly one timing, because the fit treats Sizes[i] and
         // Timings[i] as one point.
         if (sizes.Length != timings.Length)
         {
            throw new MismatchedSizeException( MsgText.MismatchedSizeException, sizes.Length, timings.Length );
         }

         // At least four points are required, matching the four unknown coefficients solved for in
         // FitModel.
         if (sizes.Length < 4)
         {
            throw new InvalidArgumentException( MsgText.VectorSizeMismatch );
         }

         Function = function;
         Device = device;
         Sizes = sizes;
         Timings = timings;
      }

      internal BridgeFunctions Function { get; set; }

      internal IComputeDevice Device { get; set; }

      internal int[] Sizes { get; set; }

      internal long[] Timings { get; set; }

      internal Polynomial FittedPolynomial { get; set; }

      internal DoubleVector GetSizesAsVec()
      {
         return new DoubleVector( Array.ConvertAll<int, double>( Sizes, i => i ) );
      }

      internal DoubleVector GetTimingsAsVec()
      {
         return new DoubleVector( Array.ConvertAll<long, double>( Timings, i => i ) );
      }

      internal void FitModel()
      {
         // Function is x-y: x is matrix size, y is expected time
         Polynomial poly = new Polynomial();
         // The lambda captures and reuses a single Polynomial, replacing its coefficients with the
         // fitter's trial vector on every evaluation at a size.
         Func<DoubleVector, double, double> f = ( coeff, size ) => { poly.Coeff = coeff; return poly.Evaluate( size ); };

         BoundedOneVariableFunctionFitter<TrustRegionMinimizer> fitter = new BoundedOneVariableFunctionFitter<TrustRegionMinimizer>( f );

         // Seed the fit
         DoubleVector initialGuess = new DoubleVector( 4 );

         // The coefficient at index 0 is the constant term. Lower bounds are 0.1 for the first
         // three coefficients and 1.0 for the cubic one.
         DoubleVector upper = new DoubleVector( new double[ 4 ] { double.MaxValue, double.MaxValue, double.MaxValue, double.MaxValue } );
         DoubleVector lower = new DoubleVector( new double[ 4 ] { 0.1, 0.1, 0.1, 1.0 } );      // Not zero; wind up with 1/0

         // x: matrix size, y: timing
         DoubleVector coeff = fitter.Fit( GetSizesAsVec(), GetTimingsAsVec(), lower, initialGuess, upper );
         // Takes absolute values, so every stored coefficient is nonnegative.
         coeff = NMathFunctions.Abs( coeff );

         FittedPolynomial = new Polynomial( coeff );
      }

      public override String ToString()
      {
         String NewLine = Environment.NewLine;
         StringBuilder sb = new StringBuilder();

         // Function
         sb.Append(
         String.Format(
            MsgText.VerifyTimingModelSuccess,
            Function, Device.DeviceName,
            Device.DeviceNumber ) );

         sb.Append( NewLine );

         // Matrix sizes
         sb.Append( MsgText.MatrixSize );
         foreach (int item in Sizes)
         {
            sb.Append( String.Format( MsgText.TimingItemString, item ) );
         }

         sb.Append( NewLine );

         // Execution times
         sb.Append( MsgText.TimingValues );
         foreach (long tm in Timings)
         {
            // Narrows each long timing to int before it is formatted.
            int tm_sec = ( int ) tm;
            sb.Append( String.Format( MsgText.TimingItemString, tm_sec ) );
         }

         sb.Append( NewLine );

         return sb.ToString();
      }
   }
}
