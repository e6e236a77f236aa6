/*
 * Implements the IBlasLikeKernel operations in managed code: cross products of 3-vectors, and the
 * scaled, optionally transposed or conjugated, copying and summing of dense matrices. Each public
 * matrix overload unpacks its matrices into data array, offset, strides and shape. It passes
 * these, with lambdas for conjugation, multiplication and addition, to one generic helper, so the
 * four element types share a single loop. Elements are addressed as offset + i * rowStride + j *
 * colStride throughout. The At helper applies the transpose/conjugate option on every read.
 */
using System;

namespace CenterSpace.NMath.Core
{
  public static partial class NMathKernel
  {
    /// <summary>
    /// A single instance is created when the type is initialized and is shared by every caller. The
    /// kernel class declares no fields, so calls on it share no state.
    /// </summary>
    private static readonly IBlasLikeKernel blasLikeKernel_ = new ManagedBlasLikeKernel();

    /// <summary>
    /// Cross products and scaled (conjugate) transposition of matrices.
    /// </summary>
    public static IBlasLikeKernel BlasLikeKernel { get { return blasLikeKernel_; } }

    private class ManagedBlasLikeKernel : IBlasLikeKernel
    {
      #region Cross products

      /// <summary>
      /// These offset-only overloads assume unit stride and forward to the strided versions.
      /// </summary>
      public void cross( float[] u, int xOffset, float[] v, int yOffset, float[] result, int rOffset )
      { cross( u, 1, xOffset, v, 1, yOffset, result, 1, rOffset ); }

      public void cross( double[] u, int xOffset, double[] v, int yOffset, double[] result, int rOffset )
      { cross( u, 1, xOffset, v, 1, yOffset, result, 1, rOffset ); }

      public void cross( float[] u, int uStride, int uOffset, float[] v, int vStride, int vOffset, float[] result, int rStride, int rOffset )
      {
        // The three components are read at offset, offset + stride and offset + 2 * stride, and
        // the product is computed in double. For example, u = (1, 0, 0) and v = (0, 1, 0) give
        // (0*0 - 0*1, 0*0 - 1*0, 1*1 - 0*0) = (0, 0, 1).
        double[] r = Cross( u[ uOffset ], u[ uOffset + uStride ], u[ uOffset + 2 * uStride ], v[ vOffset ], v[ vOffset + vStride ], v[ vOffset + 2 * vStride ] );
        // The double results are narrowed back to float only as they are stored.
        for( int i = 0; i < 3; i++ )
          result[ rOffset + i * rStride ] = (float)r[ i ];
      }

      public void cross( double[] u, int uStride, int uOffset, double[] v, int vStride, int vOffset, double[] result, int rStride, int rOffset )
      {
        double[] r = Cross( u[ uOffset ], u[ uOffset + uStride ], u[ uOffset + 2 * uStride ], v[ vOffset ], v[ vOffset + vStride ], v[ vOffset + 2 * vStride ] );
        for( int i = 0; i < 3; i++ )
          result[ rOffset + i * rStride ] = r[ i ];
      }

      // u x v, computed before anything is written so that the result may share storage with u or v.
      private static double[] Cross( double u0, double u1, double u2, double v0, double v1, double v2 )
      {
        return new double[] { u1 * v2 - u2 * v1, u2 * v0 - u0 * v2, u0 * v1 - u1 * v0 };
      }

      #endregion Cross products

      #region Transposition and scaling

      // Element (i, j) of op( X ), where X is stored with the given offset and strides.
      private static T At<T>( T[] d, int o, int rs, int cs, int i, int j, ConjugateTransposeOption opt, Func<T, T> conj )
      {
        // Transpose and ConjugateTranspose swap the roles of i and j, while Conjugate and
        // ConjugateTranspose pass the value through conj. For real types conj is the identity, so
        // Conjugate acts like None and ConjugateTranspose acts like Transpose.
        bool transposed = opt == ConjugateTransposeOption.Transpose || opt == ConjugateTransposeOption.ConjugateTranspose;
        T v = transposed ? d[ o + j * rs + i * cs ] : d[ o + i * rs + j * cs ];
        return opt == ConjugateTransposeOption.ConjugateTranspose || opt == ConjugateTransposeOption.Conjugate ? conj( v ) : v;
      }

      // B (bRows x bCols) = alpha * op( A ).
      private static void OutOfPlace<T>( T alpha, T[] a, int ao, int ars, int acs, T[] b, int bo, int brs, int bcs, int bRows, int bCols,
        ConjugateTransposeOption opt, Func<T, T> conj, Func<T, T, T> mul )
      {
        // B's Rows and Cols set the loop bounds, so op(A) must cover at least that shape. A read
        // past A's array throws the runtime's IndexOutOfRangeException.
        for( int j = 0; j < bCols; j++ )
          for( int i = 0; i < bRows; i++ )
            b[ bo + i * brs + j * bcs ] = mul( alpha, At( a, ao, ars, acs, i, j, opt, conj ) );
      }

      // A = alpha * op( A ). A transposed result is written column by column into A's storage as a
      // compact cols x rows matrix, the way an in-place transposition reuses one buffer.
      private static void InPlace<T>( T alpha, T[] a, int ao, int rows, int cols, int rs, int cs,
        ConjugateTransposeOption opt, Func<T, T> conj, Func<T, T, T> mul )
      {
        // Without a transposition, each element is read and rewritten at the same index before any
        // other element uses it. The loop can therefore run directly on A's storage and keep its
        // strides.
        if( opt == ConjugateTransposeOption.None || opt == ConjugateTransposeOption.Conjugate )
        {
          OutOfPlace( alpha, a, ao, rs, cs, a, ao, rs, cs, rows, cols, opt, conj, mul );
          return;
        }
        // Writing a transposed result into the same buffer would overwrite elements not yet read,
        // so A's elements are copied out first. The copy is then read with row stride 1 and column
        // stride rows, that is, as compact column-major.
        T[] copy = Kernel.Pack( a, ao, rows, cols, rs, cs, p => p );
        // The result is cols x rows, written with row stride 1 and column stride cols. For a 2 x 3
        // A, result element (2, 1) reads copy[1 + 2*2], which is A(1, 2), and lands at ao + 2 +
        // 1*3 = ao + 5.
        OutOfPlace( alpha, copy, 0, 1, rows, a, ao, 1, cols, cols, rows, opt, conj, mul );
      }

      // C = alpha * op( A ) + beta * op( B ).
      private static void Sum<T>( T alpha, T[] a, int ao, int ars, int acs, T beta, T[] b, int bo, int brs, int bcs,
        T[] c, int co, int crs, int ccs, int rows, int cols, ConjugateTransposeOption optA, ConjugateTransposeOption optB,
        Func<T, T> conj, Func<T, T, T> mul, Func<T, T, T> add )
      {
        // C's shape drives the loop, and each operand is read through its own option. With two 2 x
        // 2 operands, alpha = 2, beta = -1, optA = None and optB = Transpose, C(0, 1) = 2*A(0, 1)
        // - B(1, 0).
        for( int j = 0; j < cols; j++ )
          for( int i = 0; i < rows; i++ )
            c[ co + i * crs + j * ccs ] = add( mul( alpha, At( a, ao, ars, acs, i, j, optA, conj ) ), mul( beta, At( b, bo, brs, bcs, i, j, optB, conj ) ) );
      }

      /// <summary>
      /// Real overloads pass the identity as conj and ordinary multiplication as mul, so alpha only
      /// scales the elements.
      /// </summary>
      public void InPlaceTranspositionAndScaling( Double alpha, DoubleMatrix A, ConjugateTransposeOption conjTransOpt )
      { InPlace( alpha, A.DataBlock.Data, A.DataBlock.Offset, A.Rows, A.Cols, A.RowStride, A.ColStride, conjTransOpt, p => p, ( s, p ) => s * p ); }

      public void InPlaceTranspositionAndScaling( Single alpha, FloatMatrix A, ConjugateTransposeOption conjTransOpt )
      { InPlace( alpha, A.DataBlock.Data, A.DataBlock.Offset, A.Rows, A.Cols, A.RowStride, A.ColStride, conjTransOpt, p => p, ( s, p ) => s * p ); }

      /// <summary>
      /// Complex overloads pass Conj() as conj, so the Conjugate options take effect; alpha is
      /// applied after conjugation and is not itself conjugated.
      /// </summary>
      public void InPlaceTranspositionAndScaling( FloatComplex alpha, FloatComplexMatrix A, ConjugateTransposeOption conjTransOpt )
      { InPlace( alpha, A.DataBlock.Data, A.DataBlock.Offset, A.Rows, A.Cols, A.RowStride, A.ColStride, conjTransOpt, p => p.Conj(), ( s, p ) => s * p ); }

      public void InPlaceTranspositionAndScaling( DoubleComplex alpha, DoubleComplexMatrix A, ConjugateTransposeOption conjTransOpt )
      { InPlace( alpha, A.DataBlock.Data, A.DataBlock.Offset, A.Rows, A.Cols, A.RowStride, A.ColStride, conjTransOpt, p => p.Conj(), ( s, p ) => s * p ); }

      /// <summary>
      /// Only B's shape is passed on, so how much of A is read depends on B's Rows and Cols and on
      /// whether the option transposes.
      /// </summary>
      public void OutOfPlaceTranspositionAndScaling( Double alpha, DoubleMatrix A, DoubleMatrix B, ConjugateTransposeOption conjTransOpt )
      { OutOfPlace( alpha, A.DataBlock.Data, A.DataBlock.Offset, A.RowStride, A.ColStride, B.DataBlock.Data, B.DataBlock.Offset, B.RowStride, B.ColStride, B.Rows, B.Cols, conjTransOpt, p => p, ( s, p ) => s * p ); }

      public void OutOfPlaceTranspositionAndScaling( Single alpha, FloatMatrix A, FloatMatrix B, ConjugateTransposeOption conjTransOpt )
      { OutOfPlace( alpha, A.DataBlock.Data, A.DataBlock.Offset, A.RowStride, A.ColStride, B.DataBlock.Data, B.DataBlock.Offset, B.RowStride, B.ColStride, B.Rows, B.Cols, conjTransOpt, p => p, ( s, p ) => s * p ); }

      public void OutOfPlaceTranspositionAndScaling( FloatComplex alpha, FloatComplexMatrix A, FloatComplexMatrix B, ConjugateTransposeOption conjTransOpt )
      { OutOfPlace( alpha, A.DataBlock.Data, A.DataBlock.Offset, A.RowStride, A.ColStride, B.DataBlock.Data, B.DataBlock.Offset, B.RowStride, B.ColStride, B.Rows, B.Cols, conjTransOpt, p => p.Conj(), ( s, p ) => s * p ); }

      public void OutOfPlaceTranspositionAndScaling( DoubleComplex alpha, DoubleComplexMatrix A, DoubleComplexMatrix B, ConjugateTransposeOption conjTransOpt )
      { OutOfPlace( alpha, A.DataBlock.Data, A.DataBlock.Offset, A.RowStride, A.ColStride, B.DataBlock.Data, B.DataBlock.Offset, B.RowStride, B.ColStride, B.Rows, B.Cols, conjTransOpt, p => p.Conj(), ( s, p ) => s * p ); }

      /// <summary>
      /// One conj lambda serves both operands, while optA and optB choose independently whether
      /// each operand is transposed or conjugated.
      /// </summary>
      public void SumOutOfPlaceTranspositionAndScaling( Double alpha, DoubleMatrix A, Double beta, DoubleMatrix B, DoubleMatrix C, ConjugateTransposeOption conjTransOptA, ConjugateTransposeOption conjTransOptB )
      {
        Sum( alpha, A.DataBlock.Data, A.DataBlock.Offset, A.RowStride, A.ColStride, beta, B.DataBlock.Data, B.DataBlock.Offset, B.RowStride, B.ColStride,
          C.DataBlock.Data, C.DataBlock.Offset, C.RowStride, C.ColStride, C.Rows, C.Cols, conjTransOptA, conjTransOptB, p => p, ( s, p ) => s * p, ( p, q ) => p + q );
      }

      public void SumOutOfPlaceTranspositionAndScaling( Single alpha, FloatMatrix A, Single beta, FloatMatrix B, FloatMatrix C, ConjugateTransposeOption conjTransOptA, ConjugateTransposeOption conjTransOptB )
      {
        Sum( alpha, A.DataBlock.Data, A.DataBlock.Offset, A.RowStride, A.ColStride, beta, B.DataBlock.Data, B.DataBlock.Offset, B.RowStride, B.ColStride,
          C.DataBlock.Data, C.DataBlock.Offset, C.RowStride, C.ColStride, C.Rows, C.Cols, conjTransOptA, conjTransOptB, p => p, ( s, p ) => s * p, ( p, q ) => p + q );
      }

      public void SumOutOfPlaceTranspositionAndScaling( FloatComplex alpha, FloatComplexMatrix A, FloatComplex beta, FloatComplexMatrix B, FloatComplexMatrix C, ConjugateTransposeOption conjTransOptA, ConjugateTransposeOption conjTransOptB )
      {
        Sum( alpha, A.DataBlock.Data, A.DataBlock.Offset, A.RowStride, A.ColStride, beta, B.DataBlock.Data, B.DataBlock.Offset, B.RowStride, B.ColStride,
          C.DataBlock.Data, C.DataBlock.Offset, C.RowStride, C.ColStride, C.Rows, C.Cols, conjTransOptA, conjTransOptB, p => p.Conj(), ( s, p ) => s * p, ( p, q ) => p + q );
      }

      public void SumOutOfPlaceTranspositionAndScaling( DoubleComplex alpha, DoubleComplexMatrix A, DoubleComplex beta, DoubleComplexMatrix B, DoubleComplexMatrix C, ConjugateTransposeOption conjTransOptA, ConjugateTransposeOption conjTransOptB )
      {
        Sum( alpha, A.DataBlock.Data, A.DataBlock.Offset, A.RowStride, A.ColStride, beta, B.DataBlock.Data, B.DataBlock.Offset, B.RowStride, B.ColStride,
          C.DataBlock.Data, C.DataBlock.Offset, C.RowStride, C.ColStride, C.Rows, C.Cols, conjTransOptA, conjTransOptB, p => p.Conj(), ( s, p ) => s * p, ( p, q ) => p + q );
      }

      #endregion Transposition and scaling
    }
  }
}
