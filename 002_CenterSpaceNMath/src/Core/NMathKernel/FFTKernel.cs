/*
 * Computes forward and backward discrete Fourier transforms of real and complex data, in single
 * and double precision and in one and two dimensions. Data is copied into System.Numerics.Complex
 * buffers and passed to MathNet's Fourier with no scaling of its own. The public IFFTKernel
 * methods are thin wrappers: OnSignal, On2D and OnRows gather the elements a manager describes
 * into a contiguous buffer, RealFFT or ComplexFFT transforms it, and the results are scattered
 * back. Real forward results are packed into as many reals as there were inputs, and real backward
 * transforms unpack that layout first.
 */
using System;
using System.Numerics;
using MathNet.Numerics.IntegralTransforms;

namespace CenterSpace.NMath.Core
{
  public static partial class NMathKernel
  {
    private static readonly IFFTKernel fftKernel_ = new ManagedFFTKernel();

    /// <summary>
    /// Fourier transforms of any length. MathNet.Numerics does the complex transforms; real
    /// results are written in the PACK layouts that the signal readers read: one dimension as
    /// [R0, R1, I1, ..., R(N/2)], two dimensions as DoublePack2DArrayIndexer reads them.
    /// </summary>
    public static IFFTKernel FFTKernel
    {
      get { return fftKernel_; }
    }

    /// <summary>
    /// Every transform works on the manager's shape: Length[0] points, or for two dimensions a
    /// row-major Length[0] x Length[1] block. Results are multiplied by the manager's scale.
    /// </summary>
    private sealed class ManagedFFTKernel : IFFTKernel
    {
      #region Transforms on contiguous blocks

      /// <summary>
      /// Example: a two-dimensional manager with Length 3 x 4 gives 12; any other dimension uses
      /// Length[0] alone.
      /// </summary>
      private static int Count( IFFTManager m )
      {
        return m.Dimension == 2 ? m.Length[0] * m.Length[1] : m.Length[0];
      }

      /// <summary>
      /// Two dimensions are transformed row by row, then column by column (MathNet's managed
      /// provider has no multidimensional transform).
      /// </summary>
      private static void Transform( IFFTManager m, Complex[] a, bool forward )
      {
        // Example for 2 x 3: the first pass transforms elements 0..2 and 3..5 (rows, step 3,
        // stride 1). The second pass transforms 0,3 then 1,4 then 2,5 (columns, step 1, stride 3).
        if( m.Dimension == 2 )
        {
          int rows = m.Length[0], cols = m.Length[1];
          Lines( a, rows, cols, cols, 1, forward );
          Lines( a, cols, rows, 1, cols, forward );
        }
        else Lines( a, 1, a.Length, 0, 1, forward );
        // MathNet is told not to scale, so the manager's factor is the only scaling applied. A
        // factor of exactly 1 skips the extra pass over the data.
        double scale = forward ? m.GetForwardScaleFactor() : m.GetBackwardScaleFactor();
        if( scale != 1.0 )
          for( int i = 0; i < a.Length; i++ ) a[i] *= scale;
      }

      /// <summary>
      /// Transforms count lines of the given length; line i starts at i * step, its elements
      /// stride apart.
      /// </summary>
      private static void Lines( Complex[] a, int count, int length, int step, int stride, bool forward )
      {
        // One buffer serves every line. It is filled from a, transformed in place by MathNet and
        // copied back before the next line is read.
        Complex[] line = new Complex[length];
        for( int i = 0; i < count; i++ )
        {
          for( int k = 0; k < length; k++ ) line[k] = a[i * step + k * stride];
          if( forward ) Fourier.Forward( line, FourierOptions.NoScaling );
          else Fourier.Inverse( line, FourierOptions.NoScaling );
          for( int k = 0; k < length; k++ ) a[i * step + k * stride] = line[k];
        }
      }

      private static void ComplexFFT( IFFTManager m, DoubleComplex[] x, int xoff, DoubleComplex[] y, int yoff, bool forward )
      {
        // The whole input is copied before anything is written, so x and y may be the same array
        // at the same offset, as the adapters pass them.
        Complex[] a = new Complex[Count( m )];
        for( int i = 0; i < a.Length; i++ ) a[i] = new Complex( x[xoff + i].Real, x[xoff + i].Imag );
        Transform( m, a, forward );
        for( int i = 0; i < a.Length; i++ ) y[yoff + i] = new DoubleComplex( a[i].Real, a[i].Imaginary );
      }

      /// <summary>
      /// Forward: real data to its packed spectrum. Backward: packed spectrum to real data.
      /// </summary>
      private static void RealFFT( IFFTManager m, double[] x, int xoff, double[] y, int yoff, bool forward )
      {
        // rows and cols describe the shape in both cases; one dimension is a single row of n
        // points.
        int n = Count( m );
        int rows = m.Dimension == 2 ? m.Length[0] : 1;
        int cols = m.Dimension == 2 ? m.Length[1] : n;
        Complex[] a = new Complex[n];
        if( forward )
        {
          // Real input enters as complex with zero imaginary parts. The full complex spectrum is
          // computed, and packing then keeps only its non-redundant half.
          for( int i = 0; i < n; i++ ) a[i] = x[xoff + i];
          Transform( m, a, true );
          if( m.Dimension == 2 ) Pack2D( a, rows, cols, y, yoff );
          else Pack( i => a[i], n, ( i, v ) => y[yoff + i] = v );
          return;
        }
        // Backward: the packed input is expanded into the full n-point complex spectrum through
        // the PACK indexers, then inverse-transformed.
        if( m.Dimension == 2 )
        {
          double[,] v = new double[rows, cols];
          // v is a row-major copy of the packed block, with element i at row i / cols and column i
          // % cols. For cols 4, i = 9 lands at row 2, column 1.
          for( int i = 0; i < n; i++ ) v[i / cols, i % cols] = x[xoff + i];
          DoublePack2DArrayIndexer indexer = new DoublePack2DArrayIndexer( rows, cols );
          for( int i = 0; i < n; i++ )
          {
            DoubleComplex c = indexer.GetElement( i / cols, i % cols, v );
            a[i] = new Complex( c.Real, c.Imag );
          }
        }
        else
        {
          double[] v = new double[n];
          // Copying first keeps the indexer's reads apart from y, which may be the same array as
          // x.
          Array.Copy( x, xoff, v, 0, n );
          DoublePackVectorIndexer indexer = new DoublePackVectorIndexer( n );
          for( int i = 0; i < n; i++ )
          {
            DoubleComplex c = indexer.UnpackComplex( i, v );
            a[i] = new Complex( c.Real, c.Imag );
          }
        }
        Transform( m, a, false );
        // Only the real part of each point is kept.
        for( int i = 0; i < n; i++ ) y[yoff + i] = a[i].Real;
      }

      /// <summary>
      /// One-dimensional PACK: bin 0 real at 0, bin k at 2k-1 and 2k, and for even n the
      /// Nyquist bin real at n-1.
      /// </summary>
      private static void Pack( Func<int, Complex> bin, int n, Action<int, double> set )
      {
        set( 0, bin( 0 ).Real );
        // Example n = 4: slot 0 gets R0, slots 1 and 2 get R1 and I1, and slot 3 gets R2. For n =
        // 5 the loop ends after k = 2 (slots 3 and 4) with no Nyquist bin, so exactly n reals are
        // written either way.
        for( int k = 1; 2 * k < n; k++ )
        {
          set( 2 * k - 1, bin( k ).Real );
          set( 2 * k, bin( k ).Imaginary );
        }
        // The imaginary parts of bin 0 and of bin n/2 are not stored; for real input those bins
        // are real.
        if( n % 2 == 0 ) set( n - 1, bin( n / 2 ).Real );
      }

      /// <summary>
      /// Two-dimensional PACK of a rows x cols spectrum: columns 1 to (cols-1)/2 as complex pairs
      /// along each row; column 0 and, for even cols, the Nyquist column hold their
      /// one-dimensional PACK down packed columns 0 and cols-1.
      /// </summary>
      private static void Pack2D( Complex[] a, int rows, int cols, double[] y, int yoff )
      {
        // Only columns up to cols/2 are read; for real input the remaining columns follow from
        // these by conjugate symmetry.
        for( int r = 0; r < rows; r++ )
          for( int j = 1; 2 * j < cols; j++ )
          {
            // Example for cols 4: column 1 of each row goes to packed columns 1 and 2.
            y[yoff + r * cols + 2 * j - 1] = a[r * cols + j].Real;
            y[yoff + r * cols + 2 * j] = a[r * cols + j].Imaginary;
          }
        for( int c = 0; c < 2; c++ )
        {
          // Odd cols have no Nyquist column, so only column 0 is packed. For cols 4, column 2 goes
          // to packed column 3.
          if( c == 1 && cols % 2 != 0 ) break;
          int col = c == 0 ? 0 : cols / 2;
          int packed = c == 0 ? 0 : cols - 1;
          // For real input, columns 0 and cols/2 are conjugate-symmetric down the rows, so a
          // one-dimensional PACK of length rows fits each into a single packed column.
          Pack( r => a[r * cols + col], rows, ( r, v ) => y[yoff + r * cols + packed] = v );
        }
      }

      #endregion

      #region Adapters for single precision and two-dimensional arrays

      private static void RealFFT( IFFTManager m, float[] x, int xoff, float[] y, int yoff, bool forward )
      {
        // The widened copy is transformed with offsets 0. RealFFT copies its input before writing,
        // so passing d as both input and output gives the same result as two arrays.
        double[] d = new double[Count( m )];
        for( int i = 0; i < d.Length; i++ ) d[i] = x[xoff + i];
        RealFFT( m, d, 0, d, 0, forward );
        for( int i = 0; i < d.Length; i++ ) y[yoff + i] = (float)d[i];
      }

      private static void ComplexFFT( IFFTManager m, FloatComplex[] x, int xoff, FloatComplex[] y, int yoff, bool forward )
      {
        DoubleComplex[] d = new DoubleComplex[Count( m )];
        for( int i = 0; i < d.Length; i++ ) d[i] = x[xoff + i];
        ComplexFFT( m, d, 0, d, 0, forward );
        // The explicit cast narrows both parts back to single precision.
        for( int i = 0; i < d.Length; i++ ) y[yoff + i] = (FloatComplex)d[i];
      }

      /// <summary>
      /// Applies a transform of a contiguous block to the leading Length[0] x Length[1] block of
      /// a managed array.
      /// </summary>
      private static void On2D<T>( IFFTManager m, T[,] min, T[,] mout, Action<T[]> transform )
      {
        // The manager's lengths, not the array bounds, fix the block. Elements of min outside it
        // are not read, and those of mout are not written.
        int rows = m.Length[0], cols = m.Length[1];
        T[] flat = new T[rows * cols];
        for( int i = 0; i < flat.Length; i++ ) flat[i] = min[i / cols, i % cols];
        transform( flat );
        // Results are written only after the transform is done with its copy, so min and mout may
        // be one array, as the in-place overloads pass.
        for( int i = 0; i < flat.Length; i++ ) mout[i / cols, i % cols] = flat[i];
      }

      /// <summary>
      /// Applies a one-dimensional transform of Length[0] points to each row of the array.
      /// </summary>
      private static void OnRows<T>( IFFTManager m, T[,] a, Action<T[]> transform )
      {
        // Every row of the array is transformed, however many there are. Only the first Length[0]
        // elements of each row are read and written.
        int n = m.Length[0];
        T[] row = new T[n];
        for( int r = 0; r < a.GetLength( 0 ); r++ )
        {
          for( int i = 0; i < n; i++ ) row[i] = a[r, i];
          transform( row );
          for( int i = 0; i < n; i++ ) a[r, i] = row[i];
        }
      }

      /// <summary>
      /// Runs a transform for a one-dimensional entry point. Element i of the signal is read at
      /// offset + DataOffset + i * DataStride; in place the result goes back to the same elements
      /// (for each of SignalCount signals, SignalStride apart), out of place it is written
      /// compactly from the output offset. Two-dimensional managers use the block as it is.
      /// </summary>
      private static void OnSignal<T>( IFFTManager m, T[] x, int xoff, T[] y, int yoff, bool inPlace, Action<T[]> transform )
      {
        bool oneD = m.Dimension == 1;
        // Two-dimensional managers read the block contiguously from xoff and do not use the data
        // offset or stride.
        int n = Count( m ), stride = oneD ? m.DataStride : 1;
        // One buffer is reused for every signal; the transform overwrites it with the result.
        T[] a = new T[n];
        // Example: with DataOffset 1, DataStride 2, SignalCount 2, SignalStride 10, Length[0] 4
        // and xoff 0, an in-place call reads and rewrites elements 1, 3, 5, 7 and then 11, 13, 15,
        // 17.
        for( int s = 0; s < ( inPlace && oneD ? m.SignalCount : 1 ); s++ )
        {
          int o = xoff + ( oneD ? m.DataOffset + s * m.SignalStride : 0 );
          for( int i = 0; i < n; i++ ) a[i] = x[o + i * stride];
          transform( a );
          for( int i = 0; i < n; i++ ) y[inPlace ? o + i * stride : yoff + i] = a[i];
        }
      }

      #endregion

      #region IFFTKernel

      /// <summary>
      /// In place: x is both input and output, and with a one-dimensional manager each of the
      /// SignalCount signals is transformed.
      /// </summary>
      public void Forward1DFFT( IFFTManager manager, double[] xinout, int offset ) { OnSignal( manager, xinout, offset, xinout, offset, true, a => RealFFT( manager, a, 0, a, 0, true ) ); }
      public void Forward1DFFT( IFFTManager manager, float[] xinout, int offset ) { OnSignal( manager, xinout, offset, xinout, offset, true, a => RealFFT( manager, a, 0, a, 0, true ) ); }
      public void Forward1DFFT( IFFTManager manager, DoubleComplex[] xinout, int offset ) { OnSignal( manager, xinout, offset, xinout, offset, true, a => ComplexFFT( manager, a, 0, a, 0, true ) ); }
      public void Forward1DFFT( IFFTManager manager, FloatComplex[] xinout, int offset ) { OnSignal( manager, xinout, offset, xinout, offset, true, a => ComplexFFT( manager, a, 0, a, 0, true ) ); }

      /// <summary>
      /// Out of place: one signal is read through the manager's offset and stride and written
      /// compactly from outoffset.
      /// </summary>
      public void Forward1DFFT( IFFTManager manager, double[] xin, int inoffset, double[] xout, int outoffset ) { OnSignal( manager, xin, inoffset, xout, outoffset, false, a => RealFFT( manager, a, 0, a, 0, true ) ); }
      public void Forward1DFFT( IFFTManager manager, float[] xin, int inoffset, float[] xout, int outoffset ) { OnSignal( manager, xin, inoffset, xout, outoffset, false, a => RealFFT( manager, a, 0, a, 0, true ) ); }
      public void Forward1DFFT( IFFTManager manager, DoubleComplex[] xin, int inoffset, DoubleComplex[] xout, int outoffset ) { OnSignal( manager, xin, inoffset, xout, outoffset, false, a => ComplexFFT( manager, a, 0, a, 0, true ) ); }
      public void Forward1DFFT( IFFTManager manager, FloatComplex[] xin, int inoffset, FloatComplex[] xout, int outoffset ) { OnSignal( manager, xin, inoffset, xout, outoffset, false, a => ComplexFFT( manager, a, 0, a, 0, true ) ); }

      /// <summary>
      /// f is the flattened block, transformed in place as one contiguous array.
      /// </summary>
      public void Forward2DFFT( IFFTManager manager, double[,] min, double[,] mout ) { On2D( manager, min, mout, f => RealFFT( manager, f, 0, f, 0, true ) ); }
      public void Forward2DFFT( IFFTManager manager, float[,] min, float[,] mout ) { On2D( manager, min, mout, f => RealFFT( manager, f, 0, f, 0, true ) ); }
      public void Forward2DFFT( IFFTManager manager, DoubleComplex[,] min, DoubleComplex[,] mout ) { On2D( manager, min, mout, f => ComplexFFT( manager, f, 0, f, 0, true ) ); }
      public void Forward2DFFT( IFFTManager manager, FloatComplex[,] min, FloatComplex[,] mout ) { On2D( manager, min, mout, f => ComplexFFT( manager, f, 0, f, 0, true ) ); }

      /// <summary>
      /// Passing one array as both min and mout makes On2D write the results over the block it
      /// copied.
      /// </summary>
      public void Forward2DFFT( IFFTManager manager, double[,] matrixinout ) { Forward2DFFT( manager, matrixinout, matrixinout ); }
      public void Forward2DFFT( IFFTManager manager, float[,] matrixinout ) { Forward2DFFT( manager, matrixinout, matrixinout ); }
      public void Forward2DFFT( IFFTManager manager, DoubleComplex[,] matrixinout ) { Forward2DFFT( manager, matrixinout, matrixinout ); }
      public void Forward2DFFT( IFFTManager manager, FloatComplex[,] matrixinout ) { Forward2DFFT( manager, matrixinout, matrixinout ); }

      /// <summary>
      /// Rows are transformed one at a time with this manager; with a one-dimensional manager each
      /// row is a separate signal of Length[0] points.
      /// </summary>
      public void Forward1DRowArrayFFT( IFFTManager manager, double[,] matrixinout ) { OnRows( manager, matrixinout, f => RealFFT( manager, f, 0, f, 0, true ) ); }
      public void Forward1DRowArrayFFT( IFFTManager manager, float[,] matrixinout ) { OnRows( manager, matrixinout, f => RealFFT( manager, f, 0, f, 0, true ) ); }
      public void Forward1DRowArrayFFT( IFFTManager manager, DoubleComplex[,] matrixinout ) { OnRows( manager, matrixinout, f => ComplexFFT( manager, f, 0, f, 0, true ) ); }
      public void Forward1DRowArrayFFT( IFFTManager manager, FloatComplex[,] matrixinout ) { OnRows( manager, matrixinout, f => ComplexFFT( manager, f, 0, f, 0, true ) ); }

      /// <summary>
      /// Backward real transforms expect each signal in the packed layout that the forward ones
      /// produce.
      /// </summary>
      public void Backward1DFFT( IFFTManager manager, double[] xinout, int offset ) { OnSignal( manager, xinout, offset, xinout, offset, true, a => RealFFT( manager, a, 0, a, 0, false ) ); }
      public void Backward1DFFT( IFFTManager manager, float[] xinout, int offset ) { OnSignal( manager, xinout, offset, xinout, offset, true, a => RealFFT( manager, a, 0, a, 0, false ) ); }
      public void Backward1DFFT( IFFTManager manager, DoubleComplex[] xinout, int offset ) { OnSignal( manager, xinout, offset, xinout, offset, true, a => ComplexFFT( manager, a, 0, a, 0, false ) ); }
      public void Backward1DFFT( IFFTManager manager, FloatComplex[] xinout, int offset ) { OnSignal( manager, xinout, offset, xinout, offset, true, a => ComplexFFT( manager, a, 0, a, 0, false ) ); }

      public void Backward1DFFT( IFFTManager manager, double[] xin, int inoffset, double[] xout, int outoffset ) { OnSignal( manager, xin, inoffset, xout, outoffset, false, a => RealFFT( manager, a, 0, a, 0, false ) ); }
      public void Backward1DFFT( IFFTManager manager, float[] xin, int inoffset, float[] xout, int outoffset ) { OnSignal( manager, xin, inoffset, xout, outoffset, false, a => RealFFT( manager, a, 0, a, 0, false ) ); }
      public void Backward1DFFT( IFFTManager manager, DoubleComplex[] xin, int inoffset, DoubleComplex[] xout, int outoffset ) { OnSignal( manager, xin, inoffset, xout, outoffset, false, a => ComplexFFT( manager, a, 0, a, 0, false ) ); }
      public void Backward1DFFT( IFFTManager manager, FloatComplex[] xin, int inoffset, FloatComplex[] xout, int outoffset ) { OnSignal( manager, xin, inoffset, xout, outoffset, false, a => ComplexFFT( manager, a, 0, a, 0, false ) ); }

      public void Backward1DRowArrayFFT( IFFTManager manager, double[,] matrixinout ) { OnRows( manager, matrixinout, f => RealFFT( manager, f, 0, f, 0, false ) ); }
      public void Backward1DRowArrayFFT( IFFTManager manager, float[,] matrixinout ) { OnRows( manager, matrixinout, f => RealFFT( manager, f, 0, f, 0, false ) ); }
      public void Backward1DRowArrayFFT( IFFTManager manager, FloatComplex[,] matrixinout ) { OnRows( manager, matrixinout, f => ComplexFFT( manager, f, 0, f, 0, false ) ); }
      public void Backward1DRowArrayFFT( IFFTManager manager, DoubleComplex[,] matrixinout ) { OnRows( manager, matrixinout, f => ComplexFFT( manager, f, 0, f, 0, false ) ); }

      /// <summary>
      /// The real overloads read a packed block and write real values back into the same positions
      /// of mout.
      /// </summary>
      public void Backward2DFFT( IFFTManager manager, double[,] min, double[,] mout ) { On2D( manager, min, mout, f => RealFFT( manager, f, 0, f, 0, false ) ); }
      public void Backward2DFFT( IFFTManager manager, float[,] min, float[,] mout ) { On2D( manager, min, mout, f => RealFFT( manager, f, 0, f, 0, false ) ); }
      public void Backward2DFFT( IFFTManager manager, FloatComplex[,] min, FloatComplex[,] mout ) { On2D( manager, min, mout, f => ComplexFFT( manager, f, 0, f, 0, false ) ); }
      public void Backward2DFFT( IFFTManager manager, DoubleComplex[,] min, DoubleComplex[,] mout ) { On2D( manager, min, mout, f => ComplexFFT( manager, f, 0, f, 0, false ) ); }

      public void Backward2DFFT( IFFTManager manager, double[,] matrixinout ) { Backward2DFFT( manager, matrixinout, matrixinout ); }
      public void Backward2DFFT( IFFTManager manager, float[,] matrixinout ) { Backward2DFFT( manager, matrixinout, matrixinout ); }
      public void Backward2DFFT( IFFTManager manager, FloatComplex[,] matrixinout ) { Backward2DFFT( manager, matrixinout, matrixinout ); }
      public void Backward2DFFT( IFFTManager manager, DoubleComplex[,] matrixinout ) { Backward2DFFT( manager, matrixinout, matrixinout ); }

      #endregion
    }
  }
}
