/*
 * Measures how long one matrix or FFT operation takes on a chosen compute device and bridge. Each
 * nested subclass overrides Setup to build random inputs for a given size and Do to run one
 * operation on them. The base class first runs Setup(10) and Do once as a warm-up, then calls
 * Setup at the requested size and times only Do with a Stopwatch. The device-aware Time overloads
 * temporarily switch the shared BridgeManager settings: the compute device for the current thread
 * and the bridge for the target device. A finally block restores both afterwards. A failed run is
 * logged and switches BridgeManager into CpuOnlyMode instead of throwing.
 */
using System;
using System.Diagnostics;
using System.Threading;
using CenterSpace.NMath.Matrix;
using CenterSpace.NMath.Analysis;

namespace CenterSpace.NMath.Core
{
   /// <summary>
   /// Time a function on a device (CPU or GPU)
   /// </summary>
   [Serializable]
   internal abstract class ProcessorTimer
   {
      /// <summary>
      /// Builds the inputs for one run at the given size and stores them in subclass fields for Do.
      /// Runs outside the stopwatch, so allocation and random fill are not counted; it is called
      /// twice per timing, first with 10 and then with the real size.
      /// </summary>
      internal abstract void Setup(int size);

      /// <summary>
      /// The single operation being measured; it reads only what the latest Setup stored.
      /// </summary>
      internal abstract void Do();

      /// <summary>
      /// Returns Stopwatch ticks for one run at one size on the given device and bridge.
      /// BridgeManager holds two settings, one keyed by thread and one keyed by device, so both are
      /// captured before being overwritten.
      /// </summary>
      internal long Time(IComputeDevice device, Bridge bridge, int size)
      {
         BridgeManager bm = BridgeManager.Instance;

         // Save the current ComputeDevice and Bridge for the current
         // thread and this device -- the ComputeDevice for this thread
         // may not match the one we've been asked to use for timing;
         // we want to save the old setting, restore it after timing finishes,
         // and run this test silently.
         IComputeDevice current = bm.GetComputeDevice( Thread.CurrentThread );
         // The bridge is looked up per device, not per thread, so the previous bridge for this
         // device is what must be put back.
         Bridge currentBridge = bm.GetBridge( device );

         // Now change the ComputeDevice and Bridge to the ones we've been
         // asked to use. 
         bm.SetComputeDevice( device );
         // The inner Time call runs with these settings, so the switch must happen before it.
         bm.SetBridge( device, bridge );

         // Run the test
         long time;
         // The inner Time already catches exceptions from Setup and Do, and this finally block
         // restores the previous settings whenever control leaves the try.
         try
         {
            time = Time( size );
         }
         finally
         {
            // Restore settings, also when the timing throws
            bm.SetBridge( device, currentBridge );
            // Restores the thread's original device by naming the thread explicitly; the bridge
            // for the device was put back on the line above.
            bm.SetComputeDevice( current, Thread.CurrentThread );
         }

         return time;
      }

      /// <summary>
      /// Times each size independently, with a full save, switch and restore around each one. The
      /// result index matches sizes, so sizes {100, 200} gives {ticks at 100, ticks at 200}. An
      /// empty array returns an empty array.
      /// </summary>
      internal long[] Time(IComputeDevice device, Bridge bridge, int[] sizes)
      {
         long[] tm = new long[sizes.Length];
         for (int i = 0; i < tm.Length; i++)
         {
            // Each call goes through the settings-switching overload, so the warm-up also runs
            // once per size.
            tm[i] = Time( device, bridge, sizes[i] );
         }
         return tm;
      }

      /// <summary>
      /// This attribute lets the catch below receive process-corrupting exceptions such as access
      /// violations from native code on .NET Framework; without it those would bypass the handler.
      /// </summary>
      [ System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions ]
      private long Time(int size) {
          Stopwatch sw = null;
         try
         {
            // The warm-up runs inside the try, so a failure there is handled the same way as a
            // failure in the timed run.
            Init();

            // Replaces the warm-up inputs with full-size ones before the stopwatch is created.
            Setup( size );
             sw = new Stopwatch();
             sw.Reset();

            // Only Do runs between Start and the Stop in the finally block, so the ticks cover the
            // operation alone.
            sw.Start();
            { Do(); }
         }
         catch (Exception e)
         {
            // Logs the failure instead of rethrowing, so callers of Time still get a tick count
            // back.
            NMathConfiguration.Log( e );
            // Sets a BridgeManager-wide flag, so one failed measurement affects later routing as
            // well as this measurement.
            BridgeManager.CpuOnlyMode = true;
         }
         finally
         {
             if (sw != null) {
               sw.Stop();
             }
         }

         // The value is in raw Stopwatch ticks, not milliseconds; divide by Stopwatch.Frequency to
         // get seconds.
         return sw.ElapsedTicks;
      }

      /// <summary>
      /// Dummy call to funtion so timings will be correct.
      /// Running a function for the first time always
      /// takes much longer.
      /// </summary>
      private void Init()
      {
         // Setup(10) overwrites the subclass fields, and the caller's later Setup(size) overwrites
         // them again.
         Setup( 10 );
         Do();
      }

      #region Functions

      /// <summary>
      /// Times a real single-precision matrix product of two size-by-size random matrices. Dgemm,
      /// Cgemm and Zgemm follow the same pattern for double, complex float and complex double.
      /// </summary>
      internal class Sgemm : ProcessorTimer
      {
         public Sgemm() { }

         internal override void Setup( int size )
         {
            // One generator fills both matrices with uniform values in [-1, 1], so A_ and B_ get
            // different contents.
            RandGenUniform rnd = new RandGenUniform( -1.0, 1.0 );
            A_ = new FloatMatrix( size, size, rnd );
            B_ = new FloatMatrix( size, size, rnd );
         }

         internal override void Do()
         {
            // B_ is passed as both the second operand and the third argument.
            NMathFunctions.Product( A_, B_, B_ );
         }

         FloatMatrix A_;
         FloatMatrix B_;
      }

      internal class Dgemm : ProcessorTimer
      {
         public Dgemm() { }

         internal override void Setup( int size )
         {
            RandGenUniform rnd = new RandGenUniform( -1.0, 1.0 );
            A_ = new DoubleMatrix( size, size, rnd );
            B_ = new DoubleMatrix( size, size, rnd );
         }

         internal override void Do()
         {
            NMathFunctions.Product( A_, B_, B_ );
         }

         DoubleMatrix A_;
         DoubleMatrix B_;
      }

      internal class Cgemm : ProcessorTimer
      {
         public Cgemm() { }

         internal override void Setup( int size )
         {
            RandGenUniform rnd = new RandGenUniform( -1.0, 1.0 );
            A_ = new FloatComplexMatrix( size, size, rnd );
            B_ = new FloatComplexMatrix( size, size, rnd );
         }

         internal override void Do()
         {
            NMathFunctions.Product( A_, B_, B_ );
         }

         FloatComplexMatrix A_;
         FloatComplexMatrix B_;
      }

      internal class Zgemm : ProcessorTimer
      {
         public Zgemm() { }

         internal override void Setup( int size )
         {
            RandGenUniform rnd = new RandGenUniform( -1.0, 1.0 );
            A_ = new DoubleComplexMatrix( size, size, rnd );
            B_ = new DoubleComplexMatrix( size, size, rnd );
         }

         internal override void Do()
         {
            NMathFunctions.Product( A_, B_, B_ );
         }

         DoubleComplexMatrix A_;
         DoubleComplexMatrix B_;
      }

      /// <summary>
      /// Times an eigenvalue factorization. The decomposition object is created in Setup, so Do
      /// measures only FactorNoPreconditioning on A_. The D, C and Z variants differ only in
      /// element type.
      /// </summary>
      internal class Sgeev : ProcessorTimer
      {
         public Sgeev() { }

         internal override void Setup( int size )
         {
            A_   = new FloatMatrix( size, size, new RandGenUniform( -1.0, 1.0 ) );
            eig_ = new FloatEigDecomp();
         }

         internal override void Do()
         {
            eig_.FactorNoPreconditioning( A_ );
         }

         FloatMatrix    A_;
         FloatEigDecomp eig_;
      }

      internal class Dgeev : ProcessorTimer
      {
         public Dgeev() { }

         internal override void Setup( int size )
         {
            A_   = new DoubleMatrix( size, size, new RandGenUniform( -1.0, 1.0 ) );
            eig_ = new DoubleEigDecomp();
         }

         internal override void Do()
         {
            eig_.FactorNoPreconditioning( A_ );
         }

         DoubleMatrix    A_;
         DoubleEigDecomp eig_;
      }

      internal class Cgeev : ProcessorTimer
      {
         public Cgeev() { }

         internal override void Setup( int size )
         {
            A_   = new FloatComplexMatrix( size, size, new RandGenUniform( -1.0, 1.0 ) );
            eig_ = new FloatComplexEigDecomp();
         }

         internal override void Do()
         {
            eig_.FactorNoPreconditioning( A_ );
         }

         FloatComplexMatrix    A_;
         FloatComplexEigDecomp eig_;
      }

      internal class Zgeev : ProcessorTimer
      {
         public Zgeev() { }

         internal override void Setup( int size )
         {
            A_   = new DoubleComplexMatrix( size, size, new RandGenUniform( -1.0, 1.0 ) );
            eig_ = new DoubleComplexEigDecomp();
         }

         internal override void Do()
         {
            eig_.FactorNoPreconditioning( A_ );
         }

         DoubleComplexMatrix    A_;
         DoubleComplexEigDecomp eig_;
      }

      /// <summary>
      /// Times a singular value decomposition through a decomposition server configured in Setup.
      /// The result is kept in svd_.
      /// </summary>
      internal class Sgesvd : ProcessorTimer
      {
         public Sgesvd() { }

         internal override void Setup( int size )
         {
            A_     = new FloatMatrix( size, size, new RandGenUniform( -1.0, 1.0 ) );
            server_ = new FloatSVDecompServer();

            // Asks for right singular vectors only, and not the full form; these settings change
            // how much work GetDecomp does, and so change the measured time.
            server_.ComputeLeftVectors  = false;
            server_.ComputeRightVectors = true;
            server_.ComputeFull         = false;
         }

         internal override void Do()
         {
            // Stores the decomposition so that the work done by GetDecomp is kept as a result.
            svd_ = server_.GetDecomp( A_ );
         }

         FloatMatrix    A_;
         FloatSVDecomp  svd_;

         FloatSVDecompServer server_;
      }

      internal class Dgesvd : ProcessorTimer
      {
         public Dgesvd() { }

         internal override void Setup( int size )
         {
            A_     = new DoubleMatrix( size, size, new RandGenUniform( -1.0, 1.0 ) );
            server_ = new DoubleSVDecompServer();

            server_.ComputeLeftVectors  = false;
            server_.ComputeRightVectors = true;
            server_.ComputeFull         = false;
         }

         internal override void Do()
         {
            svd_ = server_.GetDecomp( A_ );
         }

         DoubleMatrix    A_;
         DoubleSVDecomp  svd_;

         DoubleSVDecompServer server_;
      }

      internal class Cgesvd : ProcessorTimer
      {
         public Cgesvd() { }

         internal override void Setup( int size )
         {
            A_      = new FloatComplexMatrix( size, size, new RandGenUniform( -1.0, 1.0 ) );
            server_ = new FloatComplexSVDecompServer();

            server_.ComputeLeftVectors  = false;
            server_.ComputeRightVectors = true;
            server_.ComputeFull         = false;
         }

         internal override void Do()
         {
            svd_ = server_.GetDecomp( A_ );
         }

         FloatComplexMatrix    A_;
         FloatComplexSVDecomp  svd_;

         FloatComplexSVDecompServer server_;
      }

      internal class Zgesvd : ProcessorTimer
      {
         public Zgesvd() { }

         internal override void Setup( int size )
         {
            A_      = new DoubleComplexMatrix( size, size, new RandGenUniform( -1.0, 1.0 ) );
            server_ = new DoubleComplexSVDecompServer();

            server_.ComputeLeftVectors  = false;
            server_.ComputeRightVectors = true;
            server_.ComputeFull         = false;
         }

         internal override void Do()
         {
            svd_ = server_.GetDecomp( A_ );
         }

         DoubleComplexMatrix    A_;
         DoubleComplexSVDecomp  svd_;

         DoubleComplexSVDecompServer server_;
      }

      /// <summary>
      /// Times reading Q from an existing QR decomposition rather than the factorization itself.
      /// </summary>
      internal class Sorgqr : ProcessorTimer
      {
         public Sorgqr() { }

         internal override void Setup( int size )
         {
            A_  = new FloatMatrix( size, size, new RandGenUniform( -1.0, 1.0 ) );
            // The QR factorization is built here, outside the stopwatch, so its cost is excluded
            // from the timing.
            qr_ = new FloatQRDecomp( A_ );
         }

         internal override void Do()
         {
            // Reading Q is the timed step, so its result is stored in Q_.
            Q_ = qr_.Q;
         }

         FloatMatrix    A_;
         FloatMatrix    Q_;
         FloatQRDecomp  qr_;
      }

      internal class Dorgqr : ProcessorTimer
      {
         public Dorgqr() { }

         internal override void Setup( int size )
         {
            A_  = new DoubleMatrix( size, size, new RandGenUniform( -1.0, 1.0 ) );
            qr_ = new DoubleQRDecomp( A_ );
         }

         internal override void Do()
         {
            Q_ = qr_.Q;
         }

         DoubleMatrix    A_;
         DoubleMatrix    Q_;
         DoubleQRDecomp  qr_;
      }

      /// <summary>
      /// Times building a QR decomposition of A_ inside Do, using the constructor overload that
      /// takes flags and an int array. The complex variants pass the same kinds of arguments in a
      /// different order.
      /// </summary>
      internal class Sgeqrf : ProcessorTimer
      {
         public Sgeqrf() { }

         internal override void Setup( int size )
         {
            A_  = new FloatMatrix( size, size, new RandGenUniform( -1.0, 1.0 ) );
         }

         internal override void Do()
         {
            // The int array is freshly allocated inside Do with length A_.Cols, so its allocation
            // is part of the measured time.
            qr_ = new FloatQRDecomp( A_, false, new int[ A_.Cols ], false, false );
         }

         FloatMatrix    A_;
         FloatQRDecomp  qr_;
      }

      internal class Dgeqrf : ProcessorTimer
      {
         public Dgeqrf() { }

         internal override void Setup( int size )
         {
            A_  = new DoubleMatrix( size, size, new RandGenUniform( -1.0, 1.0 ) );
         }

         internal override void Do()
         {
            qr_ = new DoubleQRDecomp( A_, false, new int[ A_.Cols ], false, false );
         }

         DoubleMatrix    A_;
         DoubleQRDecomp  qr_;
      }

      internal class Cgeqrf : ProcessorTimer
      {
         public Cgeqrf() { }

         internal override void Setup( int size )
         {
            A_  = new FloatComplexMatrix( size, size, new RandGenUniform( -1.0, 1.0 ) );
         }

         internal override void Do()
         {
            qr_ = new FloatComplexQRDecomp( A_, false, false, new int[ A_.Cols ] );
         }

         FloatComplexMatrix    A_;
         FloatComplexQRDecomp  qr_;
      }

      internal class Zgeqrf : ProcessorTimer
      {
         public Zgeqrf() { }

         internal override void Setup( int size )
         {
            A_  = new DoubleComplexMatrix( size, size, new RandGenUniform( -1.0, 1.0 ) );
         }

         internal override void Do()
         {
            qr_ = new DoubleComplexQRDecomp( A_, false, false, new int[ A_.Cols ] );
         }

         DoubleComplexMatrix    A_;
         DoubleComplexQRDecomp  qr_;
      }

      /// <summary>
      /// Times LU factorization: constructing the factorization object is itself the operation, so
      /// it happens in Do and the input matrix is built in Setup.
      /// </summary>
      internal class Sgetrf : ProcessorTimer
      {
         public Sgetrf() { }

         internal override void Setup( int size )
         {
            A_  = new FloatMatrix( size, size, new RandGenUniform( -1.0, 1.0 ) );
         }

         internal override void Do()
         {
            fact_ = new FloatLUFact( A_ );
         }

         FloatMatrix  A_;
         FloatLUFact  fact_;
      }

      internal class Dgetrf : ProcessorTimer
      {
         public Dgetrf() { }

         internal override void Setup( int size )
         {
            A_  = new DoubleMatrix( size, size, new RandGenUniform( -1.0, 1.0 ) );
         }

         internal override void Do()
         {
            fact_ = new DoubleLUFact( A_ );
         }

         DoubleMatrix  A_;
         DoubleLUFact  fact_;
      }

      internal class Cgetrf : ProcessorTimer
      {
         public Cgetrf() { }

         internal override void Setup( int size )
         {
            A_  = new FloatComplexMatrix( size, size, new RandGenUniform( -1.0, 1.0 ) );
         }

         internal override void Do()
         {
            fact_ = new FloatComplexLUFact( A_ );
         }

         FloatComplexMatrix  A_;
         FloatComplexLUFact  fact_;
      }

      internal class Zgetrf : ProcessorTimer
      {
         public Zgetrf() { }

         internal override void Setup( int size )
         {
            A_  = new DoubleComplexMatrix( size, size, new RandGenUniform( -1.0, 1.0 ) );
         }

         internal override void Do()
         {
            fact_ = new DoubleComplexLUFact( A_ );
         }

         DoubleComplexMatrix  A_;
         DoubleComplexLUFact  fact_;
      }

      /// <summary>
      /// Times an in-place forward 1D FFT. The signal length is size squared so that it has as many
      /// elements as a size-by-size matrix; for example, size 64 gives 4096 points.
      /// </summary>
      internal class Sfft1d : ProcessorTimer
      {
         public Sfft1d() { }

         internal override void Setup( int size )
         {
            // Squaring in int means the product must stay within int range; size 1000 gives
            // 1,000,000 points.
            int sz = size * size;
            fft_ = new FloatForward1DFFT( sz );
            signal_ = new FloatVector( sz, new RandGenUniform( -1.0, 1.0 ) );
         }

         internal override void Do()
         {
            // The FFT runs in place, so signal_ is overwritten.
            fft_.FFTInPlace( signal_ );
         }

         FloatForward1DFFT  fft_;

         FloatVector        signal_;
      }

      internal class Dfft1d : ProcessorTimer
      {
         public Dfft1d() { }

         internal override void Setup( int size )
         {
            int sz = size * size;
            fft_ = new DoubleForward1DFFT( sz );
            signal_ = new DoubleVector( sz, new RandGenUniform( -1.0, 1.0 ) );
         }

         internal override void Do()
         {
            fft_.FFTInPlace( signal_ );
         }

         DoubleForward1DFFT  fft_;

         DoubleVector        signal_;

      }

      internal class Cfft1d : ProcessorTimer
      {
         public Cfft1d() { }

         internal override void Setup( int size )
         {
            int sz = size * size;
            fft_ = new FloatComplexForward1DFFT( sz );
            signal_ = new FloatComplexVector( sz, new RandGenUniform( -1.0, 1.0 ) );
         }

         internal override void Do()
         {
            fft_.FFTInPlace( signal_ );
         }

         FloatComplexForward1DFFT  fft_;

         FloatComplexVector        signal_;
      }

      internal class Zfft1d : ProcessorTimer
      {
         public Zfft1d() { }

         internal override void Setup( int size )
         {
            // need to do the squaring with an int
            int sz = size * size;
            fft_ = new DoubleComplexForward1DFFT( sz );
            signal_ = new DoubleComplexVector( sz, new RandGenUniform( -1.0, 1.0 ) );
         }

         internal override void Do()
         {
            fft_.FFTInPlace( signal_ );
         }

         DoubleComplexForward1DFFT  fft_;

         DoubleComplexVector        signal_;
      }

      /// <summary>
      /// Times an in-place forward 2D FFT on a size-by-size real matrix. The plan object and the
      /// random signal are both created in Setup.
      /// </summary>
      internal class Sfft2d : ProcessorTimer
      {
         public Sfft2d() { }

         internal override void Setup( int size )
         {
            // The plan dimensions must match the matrix built on the next line, because FFTInPlace
            // is applied to that matrix.
            fft_ = new FloatForward2DFFT( size, size );
            signal_ = new FloatMatrix( size, size, new RandGenUniform( -1.0, 1.0 ) );
         }

         internal override void Do()
         {
            fft_.FFTInPlace( signal_ );
         }

         FloatForward2DFFT  fft_;

         FloatMatrix        signal_;
      }

      internal class Dfft2d : ProcessorTimer
      {
         public Dfft2d() { }

         internal override void Setup( int size )
         {
            fft_ = new DoubleForward2DFFT( size, size );
            signal_ = new DoubleMatrix( size, size, new RandGenUniform( -1.0, 1.0 ) );
         }

         internal override void Do()
         {
            fft_.FFTInPlace( signal_ );
         }

         DoubleForward2DFFT  fft_;

         DoubleMatrix        signal_;

      }

      internal class Cfft2d : ProcessorTimer
      {
         public Cfft2d() { }

         internal override void Setup( int size )
         {
            fft_ = new FloatComplexForward2DFFT( size, size );
            signal_ = new FloatComplexMatrix( size, size, new RandGenUniform( -1.0, 1.0 ) );
         }

         internal override void Do()
         {
            fft_.FFTInPlace( signal_ );
         }

         FloatComplexForward2DFFT  fft_;

         FloatComplexMatrix        signal_;
      }

      internal class Zfft2d : ProcessorTimer
      {
         public Zfft2d() { }

         internal override void Setup( int size )
         {
            fft_ = new DoubleComplexForward2DFFT( size, size );
            signal_ = new DoubleComplexMatrix( size, size, new RandGenUniform( -1.0, 1.0 ) );
         }

         internal override void Do()
         {
            fft_.FFTInPlace( signal_ );
         }

         DoubleComplexForward2DFFT  fft_;

         DoubleComplexMatrix        signal_;
      }
      #endregion
   }
}
