using System;
using System.Diagnostics;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;

namespace CenterSpace.NMath.Core
{
    /// <summary>
    /// Static class containing advanced math functions and function extensions.
    /// </summary>
    public partial class NMathFunctions
    {
        /* NMathFunctions is a class of static (Shared) methods that combine
         * vectors and matrices in advanced mathematically defined ways. Other
         * operations on vectors and matrices are implemented as methods on the
         * Vector and Matrix classes themselves.*/

        /// <summary>
        /// Computes the outer product of two vectors.
        /// </summary>
        /// <param name="v">The first vector.</param>
        /// <param name="w">The second vector.</param>
        /// <param name="M">On return M is the outer product of the input vectors.</param>
        public static void OuterProduct( FloatComplexVector v, FloatComplexVector w,
          FloatComplexMatrix M )
        {
            // Preconditions: M must be v.Length x w.Length and is filled in place. Nothing is
            // returned, and M is not resized.
            if ( ( M.Rows != v.Length ) || ( M.Cols != w.Length ) )
            {
                throw new MismatchedSizeException( "Output matrix must be M x N, where M is the length of the first vector (" +
                  v.Length + ") and N is the length of the second vector (" + w.Length + ")." );
            }

            // Row i of M is written through a row view as v[i] times w. With v = [1, 2] and w =
            // [3, 4, 5], row 1 becomes [6, 8, 10]. The size check above ensures each row view has
            // exactly w.Length entries.
            for ( int i = 0; i < M.Rows; i++ )
                FloatComplexVector.Multiply( v[i], w, M[i, Slice.All] );
        }

        /// <summary>
        /// Returns a vector composed of the real parts of the input vector elements.
        /// </summary>
        /// <param name="v">The input vector.</param>
        /// <returns>A vector composed of the real parts of the input vector elements.</returns>
        public static FloatVector Real( FloatComplexVector v )
        {
            return v.Apply( FloatComplexRealFunc );
        }

        /// <summary>
        /// Computes the element by element sine of a vector.
        /// </summary>
        /// <param name="v">The input vector.</param>
        /// <returns>A vector containing the element by element sine values of the input vector elements.</returns>
        public static FloatComplexVector Sin( FloatComplexVector v )
        {
            return v.Apply( FloatComplexSinFunc );
        }

        /// <summary>
        /// Computes the element by element hyperbolic sine of a vector.
        /// </summary>
        /// <param name="v">The input vector.</param>
        /// <returns>A vector containing the element by element hyperbolic sine values of the input vector elements.</returns>
        public static FloatComplexVector Sinh( FloatComplexVector v )
        {
            return v.Apply( FloatComplexSinhFunc );
        }

        /// <summary>
        /// Computes the element by element tangent of a vector.
        /// </summary>
        /// <param name="v">The input vector.</param>
        /// <returns>A vector containing the element by element tangent values of the input vector elements.</returns>
        public static FloatComplexVector Tan( FloatComplexVector v )
        {
            return v.Apply( FloatComplexTanFunc );
        }

        /// <summary>
        /// Computes the element by element hyperbolic tangent of a vector.
        /// </summary>
        /// <param name="v">The input vector.</param>
        /// <returns>A vector containing the element by element hyperbolic tangent values of the input vector elements.</returns>
        public static FloatComplexVector Tanh( FloatComplexVector v )
        {
            return v.Apply( FloatComplexTanhFunc );
        }

        /// <summary>
        /// Computes the element by element square root of a vector.
        /// </summary>
        /// <param name="v">The input vector.</param>
        /// <returns>A vector containing the element by element square root values of the input vector elements.</returns>
        public static FloatComplexVector Sqrt( FloatComplexVector v )
        {
            return v.Apply( FloatComplexSqrtFunc );
        }

        /// <summary>
        /// Raises vector elements to a real power.
        /// </summary>
        /// <param name="v">The vector.</param>
        /// <param name="x">A number representing the power to which to raise the vector elements.</param>
        /// <returns>A vector containing element by element x power of the source vector elements.</returns>
        public static FloatComplexVector Pow( FloatComplexVector v, Single x )
        {
            return v.Apply( FloatComplexPowFunc, x );
        }

        /// <summary>
        /// Raises vector elements to an integer power.
        /// </summary>
        /// <param name="v">The vector.</param>
        /// <param name="x">An int representing the power to which to raise the vector elements.</param>
        /// <returns>A vector containing element by element x power of the source vector elements.</returns>
        public static FloatComplexVector Pow( FloatComplexVector v, int x )
        {
            // Overload resolution picks this method for an int argument such as Pow(v, 2). Pow(v,
            // 2f) goes to the Single overload instead.
            return v.Apply( FloatComplexPow2Func, x );
        }

        /// <summary>The index of the element with maximum L1 norm.</summary>
        /// <param name="v">The vector.</param>
        /// <returns>Index of maximum abs1 element.</returns>
        /// <remarks>
        /// <para>
        /// For the complex vector,
        /// this function finds the element with maximum L1 norm, which is the sum
        /// of the absolute values of the real and imaginary parts of the element.
        /// </para>
        /// </remarks> 
        public static int MaxAbs1Index( FloatComplexVector v )
        {
            // This uses the L1 measure. For [3+4i, -6i] the L1 values are 7 and 6, so the index is
            // 0. MaxAbsIndex, which uses the L2 measure, gives 5 and 6 and so returns 1 for the
            // same vector.
            return NMathKernel.Kernel.amax( v.Length, v.DataBlock, v.Stride );
        }

        /// <summary>The index of the element with given norm.</summary>
        /// <param name="v">The vector.</param>
        /// <param name="norm">The function defining the norm.</param>
        /// <remarks>
        /// <para>
        ///  This function calculates a norm for each vector element and returns the index
        ///  of the element with the largest value.
        /// </para>
        /// </remarks>
        public static int MaxAbsIndex( FloatComplexVector v, Func<FloatComplex, Single> norm )
        {
            // Apply first builds a full vector of norm values, one allocation of v.Length, and
            // MaxIndex then picks from it. norm is called once per element.
            return MaxIndex( v.Apply( norm ) );
        }

        /// <summary>Index of maximum absolute value element</summary>
        /// <param name="v">The vector.</param>
        /// <remarks>
        /// <para>
        /// This function finds the element with the largest L2 norm, which is the square
        /// root of the sum of squares of the real and imaginary parts of the element.
        /// </para>
        /// </remarks>        
        public static int MaxAbsIndex( FloatComplexVector v )
        {
            // The L2 kernels amaxL2 and aminL2 receive twice the element stride, while the L1
            // kernels amax and amin receive v.Stride unchanged. The two kernel families use
            // different stride conventions, so a stride value must not be shared between them.
            int stride2 = v.Stride * 2;
            int n = v.Length;
            // This uses the L2 measure. For [3+4i, -6i] the moduli are 5 and 6, so the index is 1,
            // while MaxAbs1Index returns 0.
            return NMathKernel.Kernel.amaxL2( n, v.DataBlock, stride2 );
        }

        /// <summary>Index of element with smallest L1 norm.</summary>
        /// <param name="v">The vector.</param>
        /// <returns>The index of the element with smallest L1 norm.</returns>
        /// <remarks>
        /// <para>
        /// This function finds the element with the minimum L1 norm, which is the sum
        /// of the absolute values of the real and imaginary parts of the element.
        /// </para>
        /// </remarks>        
        public static int MinAbs1Index( FloatComplexVector v )
        {
            // This uses the L1 measure. For [1+2i, -2.5] the L1 values are 3 and 2.5, so the index
            // is 1, even though the L2 minimum is at index 0 (about 2.24 against 2.5).
            return NMathKernel.Kernel.amin( v.Length, v.DataBlock, v.Stride );
        }

        /// <summary>The index of the element with minimum from given norm.</summary>
        /// <param name="v">The vector.</param>
        /// <param name="norm">The function defining the norm.</param>
        public static int MinAbsIndex( FloatComplexVector v, Func<FloatComplex, Single> norm )
        {
            return MinIndex( v.Apply( norm ) );
        }

        /// <summary>Index of element with minimum absolute value</summary>
        /// <param name="v">The vector.</param>
        /// <returns>The index of the element with smallest L2 norm.</returns>
        /// <remarks>
        /// <para>
        /// This function finds the element with the smallest L2 norm, which is the
        /// square root of the sum of squares of the real and imaginary parts of the element.
        /// </para>
        /// </remarks>        
        public static int MinAbsIndex( FloatComplexVector v )
        {
            int stride2 = v.Stride * 2;
            int n = v.Length;
            // The doubled stride follows the same convention as in MaxAbsIndex. For [3+4i, -6i]
            // the L2 minimum is at index 0, with modulus 5.
            return NMathKernel.Kernel.aminL2( n, v.DataBlock, stride2 );
        }

        /// <summary>Largest absolute value of the vector elements.</summary>
        /// <param name="v">The vector.</param>
        /// <remarks>
        /// <para>
        /// For the complex vector, this function finds the element with maximum L1 norm, which
        /// is the sum of the absolute values of the real and imaginary parts of the element.
        /// </para>
        /// </remarks> 
        public static Single MaxAbs1Value( FloatComplexVector v )
        {
            if ( v.Length <= 0 )
                throw new InvalidArgumentException( "Vector is empty." );

            // The empty check above must come before this lookup, since the element is read at the
            // kernel's index. For the element 3-4i the result is 3 + 4 = 7.
            FloatComplex zi = v[MaxAbs1Index( v )];
            return ( Single )( Math.Abs( zi.Real ) + Math.Abs( zi.Imag ) );
        }

        /// <summary>Maximum absolute value of vector elements.</summary>
        /// <param name="v">The vector.</param>
        public static Single MaxAbsValue( FloatComplexVector v )
        {
            if ( v.Length <= 0 )
                throw new InvalidArgumentException( "Vector is empty." );

            // The value is the modulus of the element chosen by the L2 kernel, so the index and
            // the value use the same measure. For 3-4i this gives 5, where MaxAbs1Value would give
            // 7.
            return Abs( v[MaxAbsIndex( v )] );
        }

        /// <summary>Maximum absolute value of vector elements under given norm.</summary>
        /// <param name="v">The vector.</param>
        /// <param name="norm">The function defining the norm.</param>
        public static Single MaxAbsValue( FloatComplexVector v, Func<FloatComplex, Single> norm )
        {
            if ( v.Length <= 0 )
                throw new InvalidArgumentException( "Vector is empty." );

            // norm runs for every element inside MaxAbsIndex and once more here for the chosen
            // element. It must return the same value for the same input, or the returned value may
            // differ from the one used to pick the index.
            return norm( v[MaxAbsIndex( v, norm )] );
        }

        /// <summary>Smallest absolute value of the vector elements.</summary>
        /// <param name="v">The vector.</param>
        /// <remarks>
        /// <para>
        /// For the complex vector, this function finds the element with minimum L1 norm, which
        /// is the sum of the absolute values of the real and imaginary parts of the element.
        /// </para>
        /// </remarks> 
        public static Single MinAbs1Value( FloatComplexVector v )
        {
            if ( v.Length <= 0 )
                throw new InvalidArgumentException( "Vector is empty." );

            // For the element 1+2i this returns 3, the L1 value, not its modulus of about 2.24.
            FloatComplex zi = v[MinAbs1Index( v )];
            return ( Single )( Math.Abs( zi.Real ) + Math.Abs( zi.Imag ) );
        }

        /// <summary>Minimum of the absolute value of the vector elements.</summary>
        /// <param name="v">The vector.</param>
        public static Single MinAbsValue( FloatComplexVector v )
        {
            if ( v.Length <= 0 )
                throw new InvalidArgumentException( "Vector is empty." );

            return Abs( v[MinAbsIndex( v )] );
        }

        /// <summary>Minimum absolute value of the vector elements under a given norm.</summary>
        /// <param name="v">The vector.</param>
        /// <param name="norm">The function defining the norm.</param>
        public static Single MinAbsValue( FloatComplexVector v, Func<FloatComplex, Single> norm )
        {
            if ( v.Length <= 0 )
                throw new InvalidArgumentException( "Vector is empty." );

            // As in MaxAbsValue, norm is evaluated once more for the chosen element and must give
            // the same value it gave during the search.
            return norm( v[MinAbsIndex( v, norm )] );
        }

        /// <summary>Computes the mean of all elements in a vector.</summary>
        /// <param name="v">The vector.</param>
        /// <returns>The mean.</returns>
        public static FloatComplex Mean( FloatComplexVector v )
        {
            if ( v.Length <= 0 )
                throw new InvalidArgumentException( "Vector is empty." );

            // The empty check above keeps this division from using a zero length. For [1+i, 3+3i]
            // the sum is 4+4i and the mean is 2+2i.
            return Sum( v ) / ( Single )v.Length;
        }

        /// <summary>Computes the product of all elements in a vector.</summary>
        /// <param name="v">The vector.</param>
        /// <returns>The product of the elements in the vector.</returns>
        public static FloatComplex Product( FloatComplexVector v )
        {
            if ( v.Length <= 0 )
                throw new InvalidArgumentException( "Vector is empty." );

            // An empty vector is rejected above instead of being handed to the kernel.
            return NMathKernel.Kernel.Product( v.Length, v.DataBlock, v.Stride );
        }

        /// <summary>Computes the sum of all elements in a vector..</summary>
        /// <param name="v">The vector.</param>
        /// <returns>The sum of the elements in the vector.</returns>
        public static FloatComplex Sum( FloatComplexVector v )
        {
            // There is no length check here, so an empty vector reaches the kernel with n = 0.
            // Mean relies on its own check before calling this method.
            return NMathKernel.Kernel.Sum( v.Length, v.DataBlock, v.Stride );
        }

        /// <summary>Computes the sum of squares of all elements in a vector.</summary>
        /// <param name="v">The vector.</param>
        /// <returns>The sum of squares of the elements in the vector.</returns>
        public static FloatComplex SumOfSquares( FloatComplexVector v )
        {
            return NMathKernel.Kernel.SumOfSquares( v.Length, v.DataBlock, v.Stride );
        }

        /// <summary>
        /// Computes the variance of all elements in a vector.
        /// </summary>
        /// <param name="v">The vector.</param>
        /// <returns>The variance.</returns>
        public static FloatComplex Variance( FloatComplexVector v )
        {
            if ( v.Length <= 0 )
                throw new InvalidArgumentException( "Vector is empty." );

            // An empty vector is rejected above, so the kernel always sees at least one element.
            return NMathKernel.Kernel.Variance( v.Length, v.DataBlock, v.Stride );
        }

        /// <summary>
        /// Returns the asum of a vector, defined as the sum of the absolute
        /// values of a vector's real and imaginary parts
        /// </summary>
        /// <param name="v">The vector.</param>
        /// <returns>dasum the asum of vector</returns>
        public static Single AbsSum( FloatComplexVector v )
        {
            // This sums the absolute real and imaginary parts, not the moduli. For [3-4i, 1+2i] it
            // gives 3 + 4 + 1 + 2 = 10, whereas the sum of moduli would be 5 + √5.
            return NMathKernel.Kernel.asum( v.Length, v.DataBlock, v.Stride );
        }

        /// <summary>
        /// Computes the inner dot product of two vectors.
        /// </summary>
        /// <param name="v">The first vector.</param>
        /// <param name="w">The second vector.</param>
        /// <returns>The dot product of the vectors.</returns>
        /// <remarks>
        /// <para>
        /// The dot product is defined as the sum of the products of corresponding elements
        /// of the two vectors.
        /// </para>
        /// </remarks>        
        public static FloatComplex Dot( FloatComplexVector v, FloatComplexVector w )
        {
            // Emptiness is tested before the length match. Two empty vectors, or one empty and one
            // not, therefore raise InvalidArgumentException, not MismatchedSizeException.
            if ( v.Length <= 0 || w.Length <= 0 )
                throw new InvalidArgumentException( "Vector is empty." );

            if ( v.Length != w.Length )
                throw new MismatchedSizeException( "Vector sizes do not match.", v.Length, w.Length );

            // No element is conjugated here. For v = [i] and w = [i] the result is i*i = -1.
            return NMathKernel.Kernel.dot( v.Length, v.DataBlock, v.Stride, w.DataBlock, w.Stride );
        }

        /// <summary>
        /// Computes the inner dot product of the conjugate of a complex vector and another vector.
        /// </summary>
        /// <param name="v">The first vector.</param>
        /// <param name="w">The second vector.</param>
        /// <returns>The dot product.</returns>
        /// <remarks>
        /// <para>
        /// The conjugate dot product is defined as the sum of the products of the conjugate of
        /// the first vector's elements with the elements of the second vector.
        /// </para>
        /// </remarks>
        public static FloatComplex ConjDot( FloatComplexVector v, FloatComplexVector w )
        {
            if ( v.Length <= 0 || w.Length <= 0 )
                throw new InvalidArgumentException( "Vector is empty." );

            if ( v.Length != w.Length )
                throw new MismatchedSizeException( "Vector sizes do not match.", v.Length, w.Length );

            // The first vector is conjugated. For v = [i] and w = [i] the result is conj(i)*i = 1.
            // Swapping v and w conjugates the other vector and returns the complex conjugate of
            // this result.
            return NMathKernel.Kernel.conjdot( v.Length, v.DataBlock, v.Stride, w.DataBlock, w.Stride );
        }

        /// <summary>
        /// Returns a DoubleVector composed of the absolute values of the input DoubleComplexVector elements.
        /// </summary>
        /// <param name="v">The input DoubleComplexVector.</param>
        /// <returns>A DoubleVector composed of the absolute values of the input DoubleComplexVector elements.</returns>
        /// <remarks>
        /// <para>
        /// See <a href="CenterSpace.NMath.Core.html#ComplexAbsValue">Complex Absolute Value</a>
        /// for a description on how the absolute values of the complex elements are calculated.
        /// </para>
        /// </remarks>
        public static DoubleVector Abs( DoubleComplexVector v )
        {
            // For vectors that are not "huge", we'll use the complex Apply function directly.
            if ( v.Length < VML_CUTOFF || v.Stride != 1 )
                return v.Apply( DoubleComplexAbsFunc );

            // For huge complex vectors with unit stride use the VML to get the absolute value.
            var result = new DoubleVector( v.Length );
            // The vector math kernel takes an offset and a data array but no stride, which is why
            // this branch needs v.Stride == 1. The output offset is 0 because result was created
            // just above for this call. Below VML_CUTOFF, or for any other stride, the
            // element-wise Apply path is used instead.
            NMathKernel.VectorMathKernel.Abs( v.Length, v.DataBlock.Offset, v.DataBlock.Data,
              0, result.DataBlock.Data );

            return result;
        }

        /// <summary>
        /// Returns a DoubleVector composed of the arguments of the input DoubleComplexVector elements.
        /// </summary>
        /// <param name="v">The input DoubleComplexVector.</param>
        /// <returns>A DoubleVector composed of the arguments of the input DoubleComplexVector elements.</returns>
        /// <remarks>
        /// <para>
        /// See <a href="CenterSpace.NMath.Core.html#ComplexAbsValue">Complex Absolute Value</a>
        /// for a description on how the argument of the complex elements are calculated.
        /// </para>
        /// </remarks>
        public static DoubleVector Arg( DoubleComplexVector v )
        {
            return v.Apply( DoubleComplexArgFunc );
        }

        /// <summary>
        /// Returns a DoubleComplexVector composed of the conjugates of the input DoubleComplexVector elements.
        /// </summary>
        /// <param name="v">The input DoubleComplexVector.</param>
        /// <returns>A DoubleComplexVector composed of the conjugates of the input DoubleComplexVector elements.</returns>
        public static DoubleComplexVector Conj( DoubleComplexVector v )
        {
            return v.Apply( DoubleComplexConjFunc );
        }

        /// <summary>
        /// Computes the element by element cosine of a vector.
        /// </summary>
        /// <param name="v">The input DoubleComplexVector.</param>
        /// <returns>A DoubleComplexVector containing element by element cosine of the input DoubleComplexVector elements.</returns>
        public static DoubleComplexVector Cos( DoubleComplexVector v )
        {
            // A fresh output of v's length is allocated, so the two-argument overload's length
            // check always passes.
            var result = new DoubleComplexVector( v.Length );
            return Cos( v, result );
        }

        /// <summary>
        /// Computes the element by element cosine of a vector.
        /// </summary>
        /// <param name="v">The input DoubleComplexVector.</param>
        /// <param name="u">On return u contains element by element cosine of the input DoubleComplexVector elements.</param>
        /// <returns>A DoubleComplexVector containing element by element cosine of the input DoubleComplexVector elements.</returns>
        public static DoubleComplexVector Cos( DoubleComplexVector v, DoubleComplexVector u )
        {
            int n = v.Length;

            // The length check runs before either path, so both paths can assume u holds n
            // elements. The caller's u is filled and returned as is, so a buffer can be reused
            // across calls.
            if ( n != u.Length )
            {
                throw new MismatchedSizeException(
                  "Result vector must have same length as source vector.", v.Length, u.Length );
            }

            // For vectors that are not "huge", use the Apply convenience function instead.
            if ( n < VML_CUTOFF || v.Stride != 1 || u.Stride != 1 )
            {
                // This is the element-by-element fallback through the scalar Cos overload. It
                // works for any stride, because every access goes through the indexers.
                for ( int i = 0; i < n; ++i )
                    u[i] = Cos( v[i] );
            }

            // Use optimized VML functionality for huge vectors.
            else
            {
                // Both v and u must have unit stride to reach this branch, because the kernel
                // receives only offsets and arrays. The offsets are passed so that a sub-vector
                // view still starts at its own first element.
                NMathKernel.VectorMathKernel.Cos( n, v.DataBlock.Offset, v.DataBlock.Data,
                  u.DataBlock.Offset, u.DataBlock.Data );
            }

            return u;
        }

        /// <summary>
        /// Computes the element by element hyperbolic cosine of a vector.
        /// </summary>
        /// <param name="v">The input DoubleComplexVector.</param>
        /// <returns>A DoubleComplexVector containing element by element hyperbolic cosine of the input DoubleComplexVector elements.</returns>
        public static DoubleComplexVector Cosh( DoubleComplexVector v )
        {
            return v.Apply( DoubleComplexCoshFunc );
        }

        /// <summary>
        /// Computes the unit step of the element of a vector.
        /// </summary>
        /// <param name="v">The input vector.</param>
        /// <returns>The unit step of the elements of the input vector.</returns>
        /// <remarks>
        /// <para>
        /// The unit step (also known as the Kronecker Delta or Dirac delta) is 0
        /// for the elements not equal to zero and 1 for elements equal to zero. 
        /// </para>
        /// </remarks>
        public static DoubleComplexVector Delta( DoubleComplexVector v )
        {
            // The output u comes from a clone of v, so it already has v's length and type. The
            // kernel below is given u's data block as its destination, not v's.
            var u = (DoubleComplexVector)v.Clone();

            NMathKernel.Kernel.Delta( v.Length, v.DataBlock, v.Stride, u.DataBlock );

            return u;
        }

        /// <summary>
        /// Computes the element by element exponent of a vector.
        /// </summary>
        /// <param name="v">The source vector.</param>
        /// <returns>A vector containing the element by element exponent of the source vector.</returns>
        public static DoubleComplexVector Exp( DoubleComplexVector v )
        {
            var tmp = new DoubleVector( v.Length );
            return Exp( v, (DoubleComplexVector)tmp );
        }

        /// <summary>
        /// Computes the element by element exponent of a vector.
        /// </summary>
        /// <param name="v">The source vector.</param>
        /// <param name="u">On return, the result of element by element exponent of the source vector.</param>
        /// <returns>A vector containing the element by element exponent of the source vector.</returns>
        public static DoubleComplexVector Exp( DoubleComplexVector v, DoubleComplexVector u )
        {
            int n = v.Length;

            // Length mismatch is rejected before any element of u is written, so a failing call
            // leaves u unchanged.
            if ( n != u.Length )
            {
                throw new MismatchedSizeException(
                  "Result vector must have same length as source vector.", v.Length, u.Length );
            }

            // The same rule as in Cos applies: the kernel branch needs unit stride on both input
            // and output, and everything else goes element by element.
            if ( n < VML_CUTOFF || v.Stride != 1 || u.Stride != 1 )
            {
                for ( int i = 0; i < n; ++i )
                    u[i] = Exp( v[i] );
            }
            else
            {
                NMathKernel.VectorMathKernel.Exp( n, v.DataBlock.Offset, v.DataBlock.Data,
                  u.DataBlock.Offset, u.DataBlock.Data );
            }

            return u;
        }

        /// <summary>
        /// Returns a DoubleVector of the imaginary parts of a vector of complex numbers.
        /// </summary>
        /// <param name="v">The input vector.</param>
        /// <returns>>A DoubleVector of the imaginary parts of the complex elements of the input DoubleComplexVector.</returns>
        /// <remarks>
        /// <para>
        /// See the <a href="CenterSpace.NMath.Core.html#sEV_CenterSpace_NMath_Core_Conventions_NotesOnComplexVectorsAndMatrices">
        /// Notes on Complex Vectors and Matrices</a> for a discussion on how Lapack handles
        /// the imaginary parts of complex arrays internally.
        /// </para>
        /// </remarks>        
        public static DoubleVector Imag( DoubleComplexVector v )
        {
            return v.Apply( DoubleComplexImagFunc );
        }

        /// <summary>
        /// Computes the element by element natural logarithm of a vector.
        /// </summary>
        /// <param name="v">The vector.</param>
        /// <returns>A vector of element by element natural logarithmic values of the input vector elements.</returns>
        public static DoubleComplexVector Log( DoubleComplexVector v )
        {
            // A fresh output of v's length is allocated, and the two-argument overload fills and
            // returns it.
            var result = new DoubleComplexVector( v.Length );
            return Log( v, result );
        }

        /// <summary>
        /// Computes the element by element natural logarithm of a vector.
        /// </summary>
        /// <param name="v">The vector.</param>
        /// <param name="u">On return u is a vector of element by element natural logarithmic values of the input vector elements.</param>
        /// <returns>A vector of element by element natural logarithmic values of the input vector elements.</returns>
        public static DoubleComplexVector Log( DoubleComplexVector v, DoubleComplexVector u )
        {
            int n = v.Length;
            // Length mismatch is rejected before any element of u is written.
            if ( n != u.Length )
            {
                throw new MismatchedSizeException(
                  "Result vector must have same length as source vector.", v.Length, u.Length );
            }

            // The same rule as in Cos applies: the kernel branch (Ln) needs unit stride on both
            // vectors and a length of at least VML_CUTOFF.
            if ( n < VML_CUTOFF || v.Stride != 1 || u.Stride != 1 )
            {
                for ( int i = 0; i < n; ++i )
                    u[i] = Log( v[i] );
            }
            else
            {
                NMathKernel.VectorMathKernel.Ln( n, v.DataBlock.Offset, v.DataBlock.Data,
                  u.DataBlock.Offset, u.DataBlock.Data );
            }

            return u;
        }

        /// <summary>
        /// Computes the outer product of two vectors.
        /// </summary>
        /// <param name="v">First vector.</param>
        /// <param name="w">Second vector.</param>
        /// <returns>A DoubleComplexMatrix which is the outer product of the input vectors.</returns>
        public static DoubleComplexMatrix OuterProduct( DoubleComplexVector v,
          DoubleComplexVector w )
        {
            // M is sized from the vectors, so no size check is needed. An empty v gives a matrix
            // with no rows, and the loop below does nothing.
            var M = new DoubleComplexMatrix( v.Length, w.Length );

            for ( int i = 0; i < M.Rows; i++ )
                DoubleComplexVector.Multiply( v[i], w, M[i, Slice.All] );

            return M;
        }

        /// <summary>
        /// Computes the outer product of two vectors.
        /// </summary>
        /// <param name="v">The first vector.</param>
        /// <param name="w">The second vector.</param>
        /// <param name="M">On return M the outer product of the input vectors.</param>
        public static void OuterProduct( DoubleComplexVector v, DoubleComplexVector w,
          DoubleComplexMatrix M )
        {
            // The same precondition as the FloatComplex overload: M is caller-owned, written in
            // place, and must match both vector lengths.
            if ( ( M.Rows != v.Length ) || ( M.Cols != w.Length ) )
            {
                throw new MismatchedSizeException( "Output matrix must be M x N, where M is " +
                  "the length of the first vector (" + v.Length + ") and N is the " +
                  "length of the second vector (" + w.Length + ")." );
            }

            // Row i receives v[i]·w. For v = [i] and w = [1, 2] the single row is [i, 2i].
            for ( int i = 0; i < M.Rows; i++ )
                DoubleComplexVector.Multiply( v[i], w, M[i, Slice.All] );
        }

        /// <summary>
        /// Returns a DoubleVector composed of the real parts of the input DoubleComplexVector elements.
        /// </summary>
        /// <param name="v">The input DoubleComplexVector.</param>
        /// <returns>A DoubleVector composed of the real parts of the input DoubleComplexVector elements.</returns>
        public static DoubleVector Real( DoubleComplexVector v )
        {
            return v.Apply( DoubleComplexRealFunc );
        }

        /// <summary>
        /// Computes the element by element sine of a vector.
        /// </summary>
        /// <param name="v">The input DoubleComplexVector.</param>
        /// <returns>A DoubleComplexVector containing element by element sine values of the input DoubleComplexVector elements.</returns>
        public static DoubleComplexVector Sin( DoubleComplexVector v )
        {
            return v.Apply( DoubleComplexSinFunc );
        }

        /// <summary>
        /// Computes the element by element hyperbolic sine of a vector.
        /// </summary>
        /// <param name="v">The input DoubleComplexVector.</param>
        /// <returns>A DoubleComplexVector containing element by element hyperbolic sine values of the input DoubleComplexVector elements.</returns>
        public static DoubleComplexVector Sinh( DoubleComplexVector v )
        {
            return v.Apply( DoubleComplexSinhFunc );
        }

        /// <summary>
        /// Computes the element by element tangent of a vector.
        /// </summary>
        /// <param name="v">The input DoubleComplexVector.</param>
        /// <returns>A DoubleComplexVector containing element by element tangent values of the input DoubleComplexVector elements.</returns>
        public static DoubleComplexVector Tan( DoubleComplexVector v )
        {
            return v.Apply( DoubleComplexTanFunc );
        }

        /// <summary>
        /// Computes the element by element inverse tangent of a vector.
        /// </summary>
        /// <param name="v">The input DoubleComplexVector.</param>
        /// <returns>A DoubleComplexVector containing element by element inverse tangent values of the input DoubleComplexVector elements.</returns>
        public static DoubleComplexVector Atan( DoubleComplexVector v )
        {
            return v.Apply( DoubleComplexAtanFunc );
        }

        /// <summary>
        /// Computes the element by element hyperbolic tangent of a vector.
        /// </summary>
        /// <param name="v">The input DoubleComplexVector.</param>
        /// <returns>A DoubleComplexVector containing element by element hyperbolic tangent values of the input DoubleComplexVector elements.</returns>
        public static DoubleComplexVector Tanh( DoubleComplexVector v )
        {
            return v.Apply( DoubleComplexTanhFunc );
        }

        /// <summary>
        /// Computes the element by element square root of a vector.
        /// </summary>
        /// <param name="v">The input DoubleComplexVector.</param>
        /// <returns>A DoubleComplexVector containing element by element square root values of the input DoubleComplexVector elements.</returns>
        public static DoubleComplexVector Sqrt( DoubleComplexVector v )
        {
            return v.Apply( DoubleComplexSqrtFunc );
        }

        /// <summary>
        /// Raises vector elements to a real power.
        /// </summary>
        /// <param name="v">The input DoubleComplexVector.</param>
        /// <param name="x">A number representing the power to which to raise the vector elements.</param>
        /// <returns>A DoubleComplexVector containing element by element x power of the source DoubleComplexVector elements.</returns>
        public static DoubleComplexVector Pow( DoubleComplexVector v, double x )
        {
            return v.Apply( DoubleComplexPowFunc, x );
        }

        /// <summary>
        /// Raises vector elements to an integer power.
        /// </summary>
        /// <param name="v">The input DoubleComplexVector.</param>
        /// <param name="x">An int representing the power to which to raise the vector elements.</param>
        /// <returns>A DoubleComplexVector containing element by element x power of the source DoubleComplexVector elements.</returns>
        public static DoubleComplexVector Pow( DoubleComplexVector v, int x )
        {
            // An int exponent such as Pow(v, 3) selects this overload. Pow(v, 3.0) selects the
            // double overload.
            return v.Apply( DoubleComplexPow2Func, x );
        }

        /// <summary>The index of the element with maximum L1 norm.</summary>
        /// <param name="v">The input vector.</param>
        /// <returns>Index of maximum abs1 element.</returns>
        /// <remarks>
        /// <para>
        /// For the complex vector,
        /// this function finds the element with maximum L1 norm, which is the sum
        /// of the absolute values of the real and imaginary parts of the element.
        /// </para>
        /// </remarks> 
        public static int MaxAbs1Index( DoubleComplexVector v )
        {
            return NMathKernel.Kernel.amax( v.Length, v.DataBlock, v.Stride );
        }

        /// <summary>The index of the element with given norm.</summary>
        /// <param name="v">The input vector.</param>
        /// <param name="norm">The function defining the norm.</param>
        /// <remarks>
        /// <para>
        ///  This function calculates a norm for each vector element and returns the index
        ///  of the element with the largest value.
        /// </para>
        /// </remarks>
        public static int MaxAbsIndex( DoubleComplexVector v, Func<DoubleComplex, double> norm )
        {
            return MaxIndex( v.Apply( norm ) );
        }

        /// <summary>Index of maximum absolute value element</summary>
        /// <param name="v">The input vector.</param>
        /// <returns>Index of maximum absolute value element.</returns>
        /// <remarks>
        /// <para>
        /// This function finds the element with the largest L2 norm, which is the square
        /// root of the sum of squares of the real and imaginary parts of the element.
        /// </para>
        /// </remarks>        
        public static int MaxAbsIndex( DoubleComplexVector v )
        {
            int stride2 = v.Stride * 2;
            int n = v.Length;
            return NMathKernel.Kernel.amaxL2( n, v.DataBlock, stride2 );
        }

        /// <summary>Index of element with smallest L1 norm.</summary>
        /// <param name="v">The input vector.</param>
        /// <returns>The index of the element with smallest L1 norm.</returns>
        /// <remarks>
        /// <para>
        /// This function finds the element with the minimum L1 norm, which is the sum
        /// of the absolute values of the real and imaginary parts of the element.
        /// </para>
        /// </remarks>        
        public static int MinAbs1Index( DoubleComplexVector v )
        {
            return NMathKernel.Kernel.amin( v.Length, v.DataBlock, v.Stride );
        }

        /// <summary>The index of the element with minimum from given norm.</summary>
        /// <param name="v">The input vector.</param>
        /// <param name="norm">The function defining the norm.</param>
        public static int MinAbsIndex( DoubleComplexVector v, Func<DoubleComplex, double> norm )
        {
            return MinIndex( v.Apply( norm ) );
        }

        /// <summary>Index of element with minimum absolute value</summary>
        /// <param name="v">The input vector.</param>
        /// <returns>The index of the element with smallest L2 norm.</returns>
        /// <remarks>
        /// <para>
        /// This function finds the element with the smallest L2 norm, which is the
        /// square root of the sum of squares of the real and imaginary parts of the element.
        /// </para>
        /// </remarks>        
        public static int MinAbsIndex( DoubleComplexVector v )
        {
            int stride2 = v.Stride * 2;
            int n = v.Length;
            return NMathKernel.Kernel.aminL2( n, v.DataBlock, stride2 );
        }

        /// <summary>Largest absolute value of the vector elements.</summary>
        /// <param name="v">The input vector.</param>
        /// <remarks>
        /// <para>
        /// For the complex vector, this function finds the element with maximum L1 norm, which
        /// is the sum of the absolute values of the real and imaginary parts of the element.
        /// </para>
        /// </remarks> 
        public static double MaxAbs1Value( DoubleComplexVector v )
        {
            if ( v.Length <= 0 )
                throw new InvalidArgumentException( "Vector is empty." );

            // For the element 3-4i the result is 7. MaxAbsValue gives 5 for the same element.
            DoubleComplex zi = v[MaxAbs1Index( v )];
            return ( Math.Abs( zi.Real ) + Math.Abs( zi.Imag ) );
        }

        /// <summary>Maximum absolute value of vector elements.</summary>
        /// <param name="v">The input vector.</param>
        public static double MaxAbsValue( DoubleComplexVector v )
        {
            if ( v.Length <= 0 )
                throw new InvalidArgumentException( "Vector is empty." );

            // The index and the value both come from the L2 measure: 3-4i gives 5.
            return Abs( v[MaxAbsIndex( v )] );
        }

        /// <summary>Maximum absolute value of vector elements under given norm.</summary>
        /// <param name="v">The input vector.</param>
        /// <param name="norm">The function defining the norm.</param>
        public static double MaxAbsValue( DoubleComplexVector v, Func<DoubleComplex, double> norm )
        {
            if ( v.Length <= 0 )
                throw new InvalidArgumentException( "Vector is empty." );

            return norm( v[MaxAbsIndex( v, norm )] );
        }

        /// <summary>Smallest absolute value of the vector elements.</summary>
        /// <param name="v">The input vector.</param>
        /// <remarks>
        /// <para>
        /// For the complex vector, this function finds the element with minimum L1 norm, which
        /// is the sum of the absolute values of the real and imaginary parts of the element.
        /// </para>
        /// </remarks> 
        public static double MinAbs1Value( DoubleComplexVector v )
        {
            if ( v.Length <= 0 )
                throw new InvalidArgumentException( "Vector is empty." );

            DoubleComplex zi = v[MinAbs1Index( v )];
            return ( Math.Abs( zi.Real ) + Math.Abs( zi.Imag ) );
        }

        /// <summary>Minimum of the absolute value of the vector elements.</summary>
        /// <param name="v">The input vector.</param>
        public static double MinAbsValue( DoubleComplexVector v )
        {
            if ( v.Length <= 0 )
                throw new InvalidArgumentException( "Vector is empty." );

            return Abs( v[MinAbsIndex( v )] );
        }

        /// <summary>Minimum absolute value of the vector elements under a given norm.</summary>
        /// <param name="v">The input vector.</param>
        /// <param name="norm">The function defining the norm.</param>
        public static double MinAbsValue( DoubleComplexVector v, Func<DoubleComplex, double> norm )
        {
            if ( v.Length <= 0 )
                throw new InvalidArgumentException( "Vector is empty." );

            return norm( v[MinAbsIndex( v, norm )] );
        }

        /// <summary>Computes the mean of all elements in a vector.</summary>
        /// <param name="v">The input vector.</param>
        /// <returns>The mean of all elements of the input vector.</returns>
        public static DoubleComplex Mean( DoubleComplexVector v )
        {
            if ( v.Length <= 0 )
                throw new InvalidArgumentException( "Vector is empty." );

            // The length is converted to double before dividing. For [2, 4+2i] the mean is 3+i.
            return Sum( v ) / ( double )v.Length;
        }

        /// <summary>
        /// Computes the inner dot product of two vectors.
        /// </summary>
        /// <param name="v">The first vector.</param>
        /// <param name="w">The second vector.</param>
        /// <returns>The dot product of the vectors.</returns>
        /// <remarks>
        /// <para>
        /// The dot product is defined as the sum of the products of corresponding elements
        /// of the two vectors.
        /// </para>
        /// </remarks>        
        public static DoubleComplex Dot( DoubleComplexVector v, DoubleComplexVector w )
        {
            if ( v.Length <= 0 || w.Length <= 0 )
                throw new InvalidArgumentException( "Vector is empty." );

            if ( v.Length != w.Length )
                throw new MismatchedSizeException( "Vector sizes do not match.", v.Length, w.Length );

            // The plain product of corresponding elements, with the same empty-before-mismatch
            // order of checks as in ConjDot.
            return NMathKernel.Kernel.dot( v.Length, v.DataBlock, v.Stride, w.DataBlock, w.Stride );
        }

        /// <summary>
        /// Computes the inner dot product of the conjugate of a complex vector and another vector.
        /// </summary>
        /// <param name="v">The first vector.</param>
        /// <param name="w">The second vector.</param>
        /// <returns>The dot product.</returns>
        /// <remarks>
        /// <para>
        /// The conjugate dot product is defined as the sum of the products of the conjugate of
        /// the first vector's elements with the elements of the second vector.
        /// </para>
        /// </remarks>
        public static DoubleComplex ConjDot( DoubleComplexVector v, DoubleComplexVector w )
        {
            if ( v.Length <= 0 || w.Length <= 0 )
                throw new InvalidArgumentException( "Vector is empty." );

            if ( v.Length != w.Length )
                throw new MismatchedSizeException( "Vector sizes do not match.", v.Length, w.Length );

            // The first vector is conjugated: ConjDot([i], [i]) = 1, while Dot([i], [i]) = -1.
            return NMathKernel.Kernel.conjdot( v.Length, v.DataBlock, v.Stride, w.DataBlock, w.Stride );
        }

        /// <summary>
        /// Computes the product of all elements in a vector.
        /// </summary>
        /// <param name="v">The vector.</param>
        /// <returns>The product of the vector elements.</returns>
        public static DoubleComplex Product( DoubleComplexVector v )
        {
            if ( v.Length <= 0 )
                throw new InvalidArgumentException( "Vector is empty." );

            return NMathKernel.Kernel.Product( v.Length, v.DataBlock, v.Stride );
        }

        /// <summary>Computes the sum of all elements in a vector..</summary>
        /// <param name="v">The vector.</param>
        /// <returns>The sum of the vector elements.</returns>
        public static DoubleComplex Sum( DoubleComplexVector v )
        {
            return NMathKernel.Kernel.Sum( v.Length, v.DataBlock, v.Stride );
        }

        /// <summary>
        /// Returns the asum of a vector, defined as the sum of the absolute values of a vector's
        /// real and imaginary parts.
        /// </summary>
        /// <param name="v">The vector.</param>
        /// <returns>The asum of the vector.</returns>
        public static double AbsSum( DoubleComplexVector v )
        {
            // This is the sum of |Re| + |Im| over all elements: [3-4i] gives 7, not 5.
            return NMathKernel.Kernel.asum( v.Length, v.DataBlock, v.Stride );
        }

        /// <summary>Computes the sum of squares of all elements in a vector.</summary>
        /// <param name="v">The vector.</param>
        /// <returns>The sum of squares of the vector elements.</returns>
        public static DoubleComplex SumOfSquares( DoubleComplexVector v )
        {
            return NMathKernel.Kernel.SumOfSquares( v.Length, v.DataBlock, v.Stride );
        }

        /// <summary>
        /// Computes the variance of all elements in a vector.
        /// </summary>
        /// <param name="v">The vector.</param>
        /// <returns>The variance of the vector elements.</returns>
        public static DoubleComplex Variance( DoubleComplexVector v )
        {
            if ( v.Length <= 0 )
                throw new InvalidArgumentException( "Vector is empty." );

            return NMathKernel.Kernel.Variance( v.Length, v.DataBlock, v.Stride );
        }

        /// <summary>
        /// Computes the trace of a matrix.
        /// </summary>
        /// <param name="A">The source matrix.</param>
        /// <returns>The trace of the source matrix.</returns>
        /// <remarks>
        /// <para>
        /// The trace of a matrix is defined as the sum of the diagonal elements of
        /// the matrix.
        /// </para>
        /// </remarks>
        public static float Trace( FloatMatrix A )
        {
            // Non-square input is rejected with both dimensions in the message. For [[1, 2], [3,
            // 4]] the trace is 1 + 4 = 5.
            if ( A.Rows != A.Cols )
                throw new InvalidArgumentException( String.Format( "Matrix is {0}x{1}, but must be square.", A.Rows, A.Cols ) );

            return Sum( A.Diagonal() );
        }

        /// <summary>
        /// Sorts the rows of a matrix according the elements in the specified column.
        /// </summary>
        /// <param name="A">The source matrix.</param>
        /// <param name="col">The index of the column to be sorted on.</param>
        /// <returns>Returns a copy of the source matrix whose rows are sorted on the given column values.</returns>
        public static FloatMatrix SortByColumn( FloatMatrix A, int col )
        {
            // The comparer orders whole row vectors by their entry at index col. The rows are
            // gathered into an array first so Array.Sort can reorder them.
            var comparer = new FloatColumnComparer( col );

            var rows = new FloatVector[A.Rows];
            for ( int i = 0; i < A.Rows; i++ )
                rows[i] = A.Row( i );

            // Array.Sort is not a stable sort. Rows whose values in the sort column are equal may
            // come out in any relative order.
            Array.Sort( rows, comparer );

            // The sorted rows are written into a new matrix, not back into A, so this method never
            // writes to A.
            var sortedA = new FloatMatrix( A.Rows, A.Cols );

            var all = Slice.All;
            for ( int i = 0; i < A.Rows; i++ )
                sortedA.Row( i )[all] = rows[i];

            return sortedA;
        }

        /// <summary>
        /// Computes the element by element absolute value of the elements of the input matrix.
        /// </summary>
        /// <param name="A">The input matrix.</param>
        /// <returns>A matrix of element by element absolute values of the elements of the input matrix.</returns>
        public static FloatMatrix Abs( FloatMatrix A )
        {
            return A.Apply( FloatAbsFunc );
        }

        /// <summary>
        /// Computes the element by element inverse cosine of the elements of the input matrix.
        /// </summary>
        /// <param name="A">The input matrix.</param>
        /// <returns>A matrix of element by element inverse cosine of the elements of the input matrix.</returns>
        public static FloatMatrix Acos( FloatMatrix A )
        {
            return A.Apply( FloatAcosFunc );
        }

        /// <summary>
        /// Computes the arguments of the elements of the input matrix.
        /// </summary>
        /// <param name="A">The input matrix.</param>
        /// <returns>A matrix of the arguments of the elements of the input matrix.</returns>
        /// <remarks>
        /// <para>
        /// See the <a href="../CenterSpace.NMath_Core/NMathFunctions_Abs.html#MatrixConventions">
        /// Matrix Conventions</a> for values returned by this function.
        /// </para>
        /// </remarks>
        public static FloatMatrix Arg( FloatMatrix A )
        {
            return A.Apply( x => x < 0 ? ( float )Math.PI : 0f );
        }

        /// <summary>
        /// Computes the element by element inverse sine of the elements of the input matrix.
        /// </summary>
        /// <param name="A">The input matrix.</param>
        /// <returns>A matrix of element by element inverse sine of the elements of the input matrix.</returns>
        public static FloatMatrix Asin( FloatMatrix A )
        {
            return A.Apply( FloatAsinFunc );
        }

        /// <summary>
        /// Computes the element by element inverse tangent of the elements of the input matrix.
        /// </summary>
        /// <param name="A">The input matrix.</param>
        /// <returns>A matrix of element by element inverse tangent of the elements of the input matrix.</returns>
        public static FloatMatrix Atan( FloatMatrix A )
        {
            return A.Apply( FloatAtanFunc );
        }

        /// <summary>
        /// Computes the element by element ceiling of the elements of the input matrix.
        /// </summary>
        /// <param name="A">The input matrix.</param>
        /// <returns>A matrix of element by element ceiling of the elements of the input matrix.</returns>
        public static FloatMatrix Ceil( FloatMatrix A )
        {
            return A.Apply( FloatCeilingFunc );
        }

        /// <summary>
        /// Computes the element by element conjugate of the elements of the input matrix.
        /// </summary>
        /// <param name="A">The input matrix.</param>
        /// <returns>A matrix of element by element conjugate of the elements of the input matrix.</returns>
        public static FloatMatrix Conj( FloatMatrix A )
        {
            // The argument itself is returned, not a new matrix. The conjugate of a real matrix
            // equals the matrix, but a later change to the result also changes A.
            return A;
        }

        /// <summary>
        /// Computes the element by element cosine of the elements of the input matrix.
        /// </summary>
        /// <param name="A">The input matrix.</param>
        /// <returns>A matrix of element by element cosine values of the input matrix.</returns>
        public static FloatMatrix Cos( FloatMatrix A )
        {
            return A.Apply( FloatCosFunc );
        }

        /// <summary>
        /// Computes the element by element hyperbolic cosine of the elements of the input matrix.
        /// </summary>
        /// <param name="A">The input matrix.</param>
        /// <returns>A matrix of element by element hyperbolic cosine of the elements of the input matrix.</returns>
        public static FloatMatrix Cosh( FloatMatrix A )
        {
            return A.Apply( FloatCoshFunc );
        }

        /// <summary>
        /// Computes the unit step of the element of a matrix.
        /// </summary>
        /// <param name="A">The source matrix.</param>
        /// <returns>The unit step of the source matrix.</returns>
        /// <remarks>
        /// <para>
        /// The unit step (also known as the Kronecker Delta or Dirac delta) is 0
        /// for the elements not equal to zero and 1 for elements equal to zero.
        /// </para>
        /// </remarks>
        public static FloatMatrix Delta( FloatMatrix A )
        {
            // X starts as a clone of A, so the result has A's shape. Each column is replaced by
            // the vector Delta of that column through a column view of X.
            var X = (FloatMatrix)A.Clone();
            for ( int i = 0; i < X.Cols; i++ )
                X.Col( i )[Range.All] = Delta( X.Col( i ) );

            return X;
        }

        /// <summary>
        /// Computes the element by element exponent of the elements of a matrix.
        /// </summary>
        /// <param name="A">The source matrix.</param>
        /// <returns>A matrix of element by element exponent of the elements of the source matrix.</returns>
        public static FloatMatrix Exp( FloatMatrix A )
        {
            return A.Apply( FloatExpFunc );
        }

        /// <summary>
        /// Computes the element by element floor of the elements of a matrix.
        /// </summary>
        /// <param name="A">The source matrix.</param>
        /// <returns>A matrix of element by element floor of the elements of the source matrix.</returns>
        public static FloatMatrix Floor( FloatMatrix A )
        {
            return A.Apply( FloatFloorFunc );
        }

        /// <summary>
        /// Computes the imaginary parts of the elements of the input matrix.
        /// </summary>
        /// <param name="A">Input matrix</param>
        /// <returns>A matrix of the imaginary  of the elements of the input matrix.</returns>
        /// <remarks>
        /// <para>
        /// See the <a href="../CenterSpace.NMath_Core/NMathFunctions_Real.html#MatrixConventions">
        /// Matrix Conventions</a> for values returned by this function.
        /// </para>
        /// </remarks>
        public static FloatMatrix Imag( FloatMatrix A )
        {
            // A new matrix of A's shape is returned. None of A's values are read, and the result
            // does not share A's storage.
            return new FloatMatrix( A.Rows, A.Cols );
        }

        /// <summary>
        /// Computes the element by element natural logarithm of the elements of the input matrix.
        /// </summary>
        /// <param name="A">The source matrix.</param>
        /// <returns>A matrix of element by element natural logarithmic values of the elements of the input matrix.</returns>
        public static FloatMatrix Log( FloatMatrix A )
        {
            return A.Apply( FloatLogFunc );
        }

        /// <summary>
        /// Computes the element by element logarithm base 10 of the elements of the input matrix.
        /// </summary>
        /// <param name="A">The source matrix.</param>
        /// <returns>A matrix of element by element logarithmic values of the elements of the input matrix.</returns>
        public static FloatMatrix Log10( FloatMatrix A )
        {
            return A.Apply( FloatLog10Func );
        }

        /// <summary>
        /// Computes the Moore-Penrose pseudoinverse of a matrix.
        /// </summary>
        /// <param name="A">The input matrix.</param>
        /// <param name="epsilon">Tolerance for relative precision.</param>
        /// <returns>The pseudoinverse of the matrix.</returns>
        /// <remarks>
        /// <para>
        /// This function calculates the Moore-Penrose pseudoinverse using the singular
        /// value decomposition. The reciprocals of the singular values not smaller than
        /// <paramref name="epsilon"/> are used in the calculation of the pseudoinverse.
        /// </para>
        /// </remarks>
        public static FloatMatrix PseudoInverse( FloatMatrix A, float epsilon )
        {
            // The result is A.Cols x A.Rows, so a 3x2 input gives a 2x3 pseudoinverse. The
            // caller's epsilon is used unchanged as the singular value cutoff.
            var svd = new FloatSVDecomp( A );
            var pseudoInverse = new FloatMatrix( A.Cols, A.Rows );
            FillPseudoInverse( svd, pseudoInverse, epsilon );

            return pseudoInverse;
        }

        /// <summary>
        /// Computes the Moore-Penrose pseudoinverse of a matrix.
        /// </summary>
        /// <param name="A">The input matrix.</param>
        /// <returns>The pseudoinverse of the matrix.</returns>      
        public static FloatMatrix PseudoInverse( FloatMatrix A )
        {
            // No epsilon is given, so the relative tolerance from the two-argument
            // FillPseudoInverse is used.
            var svd = new FloatSVDecomp( A );
            var pseudoInverse = new FloatMatrix( A.Cols, A.Rows );
            FillPseudoInverse( svd, pseudoInverse );

            return pseudoInverse;
        }

        /// <summary>
        /// Computes the Moore-Penrose pseudoinverse of a matrix.
        /// </summary>
        /// <param name="A">The input matrix.</param>
        /// <param name="pseudoInverse">Result of the pseudoinverse of the matrix.</param>
        public static FloatMatrix PseudoInverse( FloatMatrix A, FloatMatrix pseudoInverse )
        {
            // The output is caller-owned and must be A.Cols x A.Rows, or FillPseudoInverse throws.
            // The same instance is returned.
            var svd = new FloatSVDecomp( A );
            FillPseudoInverse( svd, pseudoInverse );

            return pseudoInverse;
        }

        /// <summary>
        /// Computes the Moore-Penrose pseudoinverse of a matrix.
        /// </summary>
        /// <param name="A">The input matrix.</param>
        /// <param name="epsilon">Tolerance for relative precision</param>
        /// <param name="pseudoInverse">Result of the pseudoinverse of the matrix.</param>
        public static FloatMatrix PseudoInverse( FloatMatrix A, FloatMatrix pseudoInverse, float epsilon )
        {
            // As in the overload above, but the caller's epsilon is used unchanged as the cutoff,
            // with no relative scaling.
            var svd = new FloatSVDecomp( A );
            FillPseudoInverse( svd, pseudoInverse, epsilon );

            return pseudoInverse;
        }

        /// <summary>
        /// The default tolerance is relative. FloatMachineEpsilon is scaled by the larger matrix
        /// dimension and by the largest singular value, so the cutoff grows with the size and
        /// magnitude of the input. For a 3x2 matrix whose largest singular value is 10, epsilon is
        /// 30 times FloatMachineEpsilon.
        /// </summary>
        private static void FillPseudoInverse( FloatSVDecomp svd, FloatMatrix pseudoInverse )
        {
            // Compute epsilon - defines the relative precision we use to compute the inverse.
            float epsilon = FloatMachineEpsilon * Math.Max( svd.Rows, svd.Cols ) * MaxValue( svd.SingularValues );

            FillPseudoInverse( svd, pseudoInverse, epsilon );
        }

        /// <summary>
        /// This is the shared core of every PseudoInverse overload. pseudoInverse must be non-null
        /// and svd.Cols x svd.Rows, or a MismatchedSizeException naming both shapes is thrown. Here
        /// epsilon is used as an absolute cutoff on the singular values. Only the two-argument
        /// overload above derives it from the matrix.
        /// </summary>
        private static void FillPseudoInverse( FloatSVDecomp svd, FloatMatrix pseudoInverse, float epsilon )
        {
            // The null test comes first, so the Rows and Cols reads are short-circuited for a null
            // matrix. The message also prints "null" instead of reading the shape of a missing
            // matrix.
            if ( ( pseudoInverse == null )
                || ( pseudoInverse.Rows != svd.Cols )
                || ( pseudoInverse.Cols != svd.Rows ) )
            {
                throw new MismatchedSizeException( String.Format( "Pseudoinverse matrix must be {0}x{1} because the input matrix is {0}x{1}. The given pseudoinverse matrix is {2}.",
                  svd.Cols, svd.Rows, pseudoInverse == null ? "null" : String.Format( "{0}x{1}", pseudoInverse.Rows, pseudoInverse.Cols ) ) );
            }

            var U = svd.LeftVectors;

            // Scale each left singular vector by the reciprocal of its singular value,
            // or by zero where the singular value is smaller than epsilon.
            for ( int i = 0; i < U.Cols; i++ )
            {
                // oneOverS holds the singular value itself, not its reciprocal. The reciprocal is
                // taken in the Scale argument below. Any singular value under epsilon, including
                // an exact zero, gets factor 0 instead of being divided into 1, so a
                // rank-deficient input does not lead to a division by zero at this step. For s = 4
                // the factor is 0.25. For s = 1e-9 with epsilon = 1e-6 the factor is 0.
                float oneOverS = svd.SingularValue( i );
                FloatVector col = U.Col( i ).Scale( oneOverS < epsilon ? 0 : 1 / oneOverS );
            }

            // With the left vectors scaled, RightVectors times the transpose of U gives the
            // pseudoinverse. RightVectors has svd.Cols rows and U has svd.Rows rows, so the
            // product is Cols x Rows. That is exactly the shape checked at the top of this method.
            // A different transpose option would give a different result shape, which the check no
            // longer matches.
            Product( svd.RightVectors, U, pseudoInverse,
              ProductTransposeOption.TransposeSecond );
        }

        /// <summary>
        /// Returns a matrix composed of the real parts of the input matrix elements.
        /// </summary>
        /// <param name="A">The source matrix.</param>
        /// <returns>A matrix composed of the real parts of the source matrix elements.</returns>
        /// <remarks>
        /// <para>
        /// See <a href="MatrixConventionsSection">Matrix Conventions</a> for values returned by this function.
        /// </para>
        /// </remarks>
        public static FloatMatrix Real( FloatMatrix A )
        {
            // The argument itself is returned, so the result and A are the same object, and
            // writing to one writes to the other.
            return A;
        }

        /// <summary>
        /// Computes the element by element rounded value of the elements of the input matrix.
        /// </summary>
        /// <param name="A">The input matrix.</param>
        /// <param name="digits">The precision in number of digits after the decimal point.</param>
        /// <returns>A matrix of element by element rounded values of the elements of the input matrix.</returns>
        public static FloatMatrix Round( FloatMatrix A, int digits )
        {
            // digits is passed through to FloatRoundFunc together with each element.
            return A.Apply( FloatRoundFunc, digits );
        }

        /// <summary>
        /// Computes the element by element sine of the elements of a matrix.
        /// </summary>
        /// <param name="A">The source matrix.</param>
        /// <returns>A matrix of element by element sine values of the source matrix.</returns>
        public static FloatMatrix Sin( FloatMatrix A )
        {
            return A.Apply( FloatSinFunc );
        }

        /// <summary>
        /// Computes the element by element hyperbolic sine of the elements of the input matrix.
        /// </summary>
        /// <param name="A">The input matrix.</param>
        /// <returns>A matrix of element by element hyperbolic sine of the elements of the input matrix.</returns>
        public static FloatMatrix Sinh( FloatMatrix A )
        {
            return A.Apply( FloatSinhFunc );
        }

        /// <summary>
        /// Computes the element by element square root of the elements of the input matrix.
        /// </summary>
        /// <param name="A">The input matrix.</param>
        /// <returns>Tmatrix of element by element square root of the elements of the input matrix.</returns>
        public static FloatMatrix Sqrt( FloatMatrix A )
        {
            return A.Apply( FloatSqrtFunc );
        }

        /// <summary>
        /// Computes the element by element tangent of the elements of the input matrix.
        /// </summary>
        /// <param name="A">The input matrix.</param>
        /// <returns>A matrix of element by element tangent of the elements of the input matrix.</returns>
        public static FloatMatrix Tan( FloatMatrix A )
        {
            return A.Apply( FloatTanFunc );
        }

        /// <summary>
        /// Computes the element by element hyperbolic tangent of the elements of the input matrix.
        /// </summary>
        /// <param name="A">The input matrix.</param>
        /// <returns>A matrix of element by element hyperbolic tangent of the elements of the input matrix.</returns>
        public static FloatMatrix Tanh( FloatMatrix A )
        {
            return A.Apply( FloatTanhFunc );
        }

        /// <summary>
        /// Raises the elements of a matrix to a real power.
        /// </summary>
        /// <param name="A">The source matrix.</param>
        /// <param name="x">A number representing the power to which to raise the matrix elements.</param>
        /// <returns>A matrix of element by element x power of the source matrix.</returns>
        public static FloatMatrix Pow( FloatMatrix A, Single x )
        {
            return A.Apply( FloatPowFunc, x );
        }

        /// <summary>
        /// Computes the element by element arctangent of x with y of the elements of the input matrices.
        /// </summary>
        /// <param name="A">The input matrix representing the x values.</param>
        /// <param name="B">The input matrix representing the y values.</param>
        /// <returns>A matrix of the element by element arctangent of x with y of the elements of the input matrices.</returns>
        public static FloatMatrix Atan2( FloatMatrix A, FloatMatrix B )
        {
            return A.Apply( FloatAtan2Func, B );
        }

        /// <summary>
        /// Computes the matrix transpose.
        /// </summary>
        /// <param name="A">The source matrix.</param>
        /// <returns>The transpose of the source matrix.</returns>
        public static FloatMatrix Transpose( FloatMatrix A )
        {
            return A.Transpose();
        }

        /// <summary>
        /// Computes a vector composed of the means of each matrix column ignoring NaNs.
        /// </summary>
        /// <param name="A">The source matrix.</param>
        /// <returns>A vector composed of the means of each matrix column.</returns>
        /// <remarks>
        /// <para>
        /// This function computes a vector composed of the means of each matrix column.
        /// If a column contains NaNs, the mean of the column elements is calculated ignoring
        /// the NaNs.
        /// </para>
        /// </remarks>        
        public static FloatVector NaNMean( FloatMatrix A )
        {
            // A matrix with zero rows is rejected. A matrix with rows but zero columns yields an
            // empty result vector.
            if ( A.Rows <= 0 )
                throw new InvalidArgumentException( "Matrix has 0 rows." );

            var result = new FloatVector( A.Cols );

            int n = A.Rows;

            for ( int i = 0; i < A.Cols; i++ )
            {
                FloatVector col = A.Col( i );
                // Each column is handed to the kernel as a view with its own stride, and n is
                // always A.Rows.
                result[i] = NMathKernel.Kernel.NaNMean( n, col.DataBlock, col.Stride );
            }

            return result;
        }

        /// <summary>
        /// Computes a vector composed of the means of each matrix column.
        /// </summary>
        /// <param name="A">The source matrix.</param>
        /// <returns>A vector composed of the means of each matrix column.</returns>
        public static FloatVector Mean( FloatMatrix A )
        {
            // The zero-row check keeps the division below from using n = 0.
            if ( A.Rows <= 0 )
                throw new InvalidArgumentException( "Matrix has 0 rows." );

            int n = A.Rows;
            var result = new FloatVector( A.Cols );

            for ( int i = 0; i < A.Cols; i++ )
            {
                FloatVector col = A.Col( i );
                result[i] = NMathKernel.Kernel.Sum( n, col.DataBlock, col.Stride );
                // The division is done in float after the column sum. A column [1, 2, 6] sums to
                // 9, which gives a mean of 3.
                result[i] /= n;
            }

            return result;
        }

        /// <summary>
        /// Computes the matrix product of two matrices.
        /// </summary>
        /// <param name="A">The left matrix.</param>
        /// <param name="B">The right matrix.</param>
        /// <returns>A*B as a new matrix.</returns>
        public static FloatMatrix Product( FloatMatrix A, FloatMatrix B )
        {
            // C is sized A.Rows x B.Cols. For A 2x3 and B 3x4, C is 2x4.
            var C = new FloatMatrix( A.Rows, B.Cols );
            Product( A, B, C, ProductTransposeOption.TransposeNone );
            return C;
        }

        /// <summary>
        /// Mutiplies two matrices
        /// </summary>
        /// <param name="A">matrix A</param>
        /// <param name="B">matrix B</param>
        /// <param name="C">Result. Must be properly sized.</param>
        public static void Product( FloatMatrix A, FloatMatrix B, FloatMatrix C )
        {
            // C is supplied by the caller and must already be A.Rows x B.Cols. It is written in
            // place.
            Product( A, B, C, ProductTransposeOption.TransposeNone );
        }

        /// <summary>
        /// Computes the matrix product of the transpose of a matrix with another matrix.
        /// </summary>
        /// <param name="A">The first matrix.</param>
        /// <param name="B">The second matrix.</param>
        /// <returns>The matrix product of the transpose of A with B.</returns>
        /// <remarks>
        /// <para>
        /// The transpose product is the matrix product of the transpose of A with B.
        /// </para>
        /// </remarks>
        public static FloatMatrix TransposeProduct( FloatMatrix A, FloatMatrix B )
        {
            // C is sized A.Cols x B.Cols, because A is used transposed. For A 5x2 and B 5x3, C is
            // 2x3.
            var C = new FloatMatrix( A.Cols, B.Cols );
            Product( A, B, C, ProductTransposeOption.TransposeFirst );
            return C;
        }

        /// <summary>
        /// Calculates the matrix product of the transpose of a matrix with another matrix.
        /// </summary>
        /// <param name="A">The first matrix.</param>
        /// <param name="B">The second matrix.</param>
        /// <param name="C">The result.</param>
        public static void TransposeProduct( FloatMatrix A, FloatMatrix B, FloatMatrix C )
        {
            // C must already be A.Cols x B.Cols, the shape of Aᵀ·B.
            Product( A, B, C, ProductTransposeOption.TransposeFirst );
        }

        /// <summary>
        /// Computes the matrix product of two matrices optionally transposing the matrices first.
        /// </summary>
        /// <param name="A">The left matrix.</param>
        /// <param name="B">The right matrix.</param>
        /// <param name="transOpt">Specifies whether to transpose input matrices.</param>
        /// <returns>The matrix product A' * B', A * B', A' * B, A * B depending on the transpose option.</returns>
        public static FloatMatrix Product( FloatMatrix A, FloatMatrix B, ProductTransposeOption transOpt )
        {
            FloatMatrix C = null;

            // The output shape depends on which operands are transposed. The conjugate variants
            // share shapes with the plain ones, since conjugation never changes dimensions.
            switch ( transOpt )
            {
                case ProductTransposeOption.TransposeBoth:
                case ProductTransposeOption.ConjTransposeBoth:
                    // Both operands are transposed. For A 3x2 and B 4x3, Aᵀ is 2x3 and Bᵀ is 3x4,
                    // so C is 2x4, which is A.Cols x B.Rows.
                    C = new FloatMatrix( A.Cols, B.Rows );
                    break;

                case ProductTransposeOption.TransposeFirst:
                case ProductTransposeOption.ConjTransposeFirst:
                    // Only A is transposed. For A 5x2 and B 5x3, C is 2x3.
                    C = new FloatMatrix( A.Cols, B.Cols );
                    break;

                case ProductTransposeOption.TransposeSecond:
                case ProductTransposeOption.ConjTransposeSecond:
                    // Only B is transposed. For A 2x3 and B 4x3, C is 2x4.
                    C = new FloatMatrix( A.Rows, B.Rows );
                    break;

                // This covers TransposeNone and any value not listed above, giving A.Rows x
                // B.Cols.
                default:
                    C = new FloatMatrix( A.Rows, B.Cols );
                    break;
            }

            Product( A, B, C, transOpt );

            return C;
        }
    }
}
