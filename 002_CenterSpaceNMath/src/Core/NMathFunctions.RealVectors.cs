using System;

namespace CenterSpace.NMath.Core
{
  //--------------------------------------------------------------------------
  /// <summary>
  /// The NMathFunctions class implements common mathematical operations on
  /// real and complex vectors and matrices.
  /// </summary>
  //--------------------------------------------------------------------------

  public partial class NMathFunctions
  {
    #region Real-valued

    #region Level 1 BLAS routines

    #region Vector Methods

    /// <summary>
    /// Computes the outer product of two vectors in place.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <param name="w">A vector.</param>
    /// <param name="M">A matrix which will contain the result v * w'.</param>
    public static void OuterProduct(FloatVector v, FloatVector w, FloatMatrix M)
    {
      // M must already be exactly v.Length by w.Length; nothing is allocated or resized here.
      if (M.Rows != v.Length || M.Cols != w.Length)
      {
        throw new MismatchedSizeException(
          "Outer product requires a matrix with dimensions " +
            v.Length.ToString() + 'x' + w.Length.ToString() +
            " to hold the result."
        );
      }
      // Row i is written through a view of M, as v[i] times w. For example, v = [1, 2] and w = [3,
      // 4, 5] give rows [3, 4, 5] and [6, 8, 10].
      for (int i = 0; i < M.Rows; i++)
        FloatVector.Multiply(v[i], w, M[i, Slice.All]);
    }
    #endregion Vector Methods

    #endregion Level 1 BLAS routines

    #region Level 1 BLAS-like routines

    #region Vector Methods

    /// <summary>
    /// Returns the real-valued vector.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The real-valued vector v.</returns>
    public static FloatVector Real(FloatVector v)
    {
      // The same instance is returned, not a copy, so changes made through the result also change
      // v.
      return v;
    }

    /// <summary>
    /// Rounds each element of the vector to the given precision.
    /// </summary>
    /// <param name='digits'>The precision to round to.</param>
    /// <returns>A vector whose elements are the elements of v rounded to the
    /// given precision.</returns>
    public static FloatVector Round(FloatVector v, int digits)
    {
      return v.Apply(FloatRoundFunc, digits);
    }

    /// <summary>
    /// Comparisons with NaN are always false, so NaN maps to 0 just like zero does. Negative zero
    /// is neither greater nor less than 0.0, so it also maps to 0.
    /// </summary>
    public static short[] Sign(FloatVector v)
    {
      short[] sign = new short[v.Length];
      for (int i = 0; i < v.Length; i++)
        if (v[i] > 0.0)
        {
          sign[i] = 1;
        }
        else if (v[i] < 0.0)
        {
          sign[i] = -1;
        }
        else
        {
          sign[i] = 0;
        }

      return sign;
    }

    /// <summary>
    /// Returns a vector whose elements are the sine of the given
    /// vector's elements.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>A vector whose elements are the sine of the given vector's
    /// elements.</returns>
    public static FloatVector Sin(FloatVector v)
    {
      return v.Apply(FloatSinFunc);
    }

    /// <summary>
    /// Returns a vector whose elements are the hyperbolic sine of the given
    /// vector's elements.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>A vector whose elements are the hyperbolic sine of the given
    /// vector's elements.</returns>
    public static FloatVector Sinh(FloatVector v)
    {
      return v.Apply(FloatSinhFunc);
    }

    /// <summary>
    /// Returns a vector whose elements are the square root of the given
    /// vector's elements.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>A vector whose elements are the square root of the given
    /// vector's elements.</returns>
    public static FloatVector Sqrt(FloatVector v)
    {
      return v.Apply(FloatSqrtFunc);
    }

    /// <summary>
    /// Returns a vector whose elements are the tangent of the given
    /// vector's elements.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>A vector whose elements are the tangent of the given vector's
    /// elements.</returns>
    public static FloatVector Tan(FloatVector v)
    {
      return v.Apply(FloatTanFunc);
    }

    /// <summary>
    /// Returns a vector whose elements are the hyperbolic tangent of the given
    /// vector's elements.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>A vector whose elements are the hyperbolic tangent of the given
    /// vector's elements.</returns>
    public static FloatVector Tanh(FloatVector v)
    {
      return v.Apply(FloatTanhFunc);
    }

    /// <summary>
    /// Returns a vector whose elements are the given
    /// vector's elements to the given power.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <param name="x">A power.</param>
    /// <returns>A vector whose elements are the given vector's elements
    /// raised to a given power.</returns>
    public static FloatVector Pow(FloatVector v, float x)
    {
      return v.Apply(FloatPowFunc, x);
    }

    /// <summary>
    /// Returns a vector whose elements are the arctangent of the quotient
    /// of the corresponding elements of the given vectors.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <param name="w">A vector.</param>
    /// <returns>A vector whose elements are the arctangent of the elements in v
    /// divided by the corresponding elements in w.</returns>
    public static FloatVector Atan2(FloatVector v, FloatVector w)
    {
      return v.Apply(FloatAtan2Func, w);
    }

    /// <summary>
    /// Computes the dot product of two vectors.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <param name="w">A vector.</param>
    /// <returns>The dot product of v and w.</returns>
    public static float Dot(FloatVector v, FloatVector w)
    {
      // The empty check runs before the length check. A pair that is both empty and mismatched
      // therefore reports InvalidArgumentException, not MismatchedSizeException.
      if (v.Length <= 0 || w.Length <= 0)
      {
        throw new InvalidArgumentException("Dot of an empty vector");
      }
      if (v.Length != w.Length)
      {
        throw new MismatchedSizeException(
          "Vectors have different lengths", v.Length, w.Length
        );
      }

      // Strides are passed through, so strided views can be dotted without copying them first.
      return NMathKernel.Kernel.dot(v.Length, v.DataBlock, v.Stride, w.DataBlock, w.Stride);
    }

    /// <summary>
    /// Compute the number of non-NaN elements in the given data set.
    /// </summary>
    /// <param name="v">A vector containing elements with possible NaN
    /// values.</param>
    /// <returns>The number of elements (as a float) in v that are not
    /// NaN.</returns>
    public static float NaNCount(FloatVector v)
    {
      // The count comes back as a float, not an int, so it can feed directly into float
      // arithmetic.
      return NMathKernel.Kernel.NaNCount(v.Length, v.DataBlock, v.Stride);
    }

    /// <summary>
    /// Sum elements of a vector ignoring NaNs.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The sum of the elements in v, ignoring NaNs.</returns>
    public static float NaNSum(FloatVector v)
    {
      return NMathKernel.Kernel.NaNSum(v.Length, v.DataBlock, v.Stride);
    }

    /// <summary>
    /// Sums elements of a vector.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The Sum of the elements in v.</returns>
    public static float Sum(FloatVector v)
    {
      return NMathKernel.Kernel.Sum(v.Length, v.DataBlock, v.Stride);
    }

    /// <summary>
    /// Computes the sum of the absolute values of the elements in the vector.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The AbsSum of the absolute values of the elements in
    /// v.</returns>
    public static float AbsSum(FloatVector v)
    {
      return NMathKernel.Kernel.asum(v.Length, v.DataBlock, v.Stride);
    }

    /// <summary>
    /// Returns a cumulative sum of the elements in v.  The ith element of the
    /// result is the sum of the first i elements in v.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The ith element of the result is the sum of the first i
    /// elements in v.</returns>
    public static FloatVector CumulativeSum(FloatVector v)
    {
      // result is created by cloning v so it is sized from v; the kernel then writes the running
      // sums into its data block.
      FloatVector result = (FloatVector)v.Clone();
      NMathKernel.Kernel.CumulativeSum(v.Length, v.DataBlock, v.Stride, result.DataBlock);

      return result;
    }

    /// <summary>
    /// Returns a cumulative product of the elements in v.  The ith element of the
    /// result is the product of the first i elements in v.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The ith element of the result is the product of the first i
    /// elements in v.</returns>
    public static FloatVector CumulativeProduct(FloatVector v)
    {
      // result is created by cloning v so it is sized from v; the kernel then writes the running
      // products into its data block.
      FloatVector result = (FloatVector)v.Clone();
      NMathKernel.Kernel.CumulativeProduct(v.Length, v.DataBlock, v.Stride, result.DataBlock);

      return result;
    }

    /// <summary>
    /// Creates a new vector whose elements are computed from the differences
    /// between pairs of adjacent elements in the given vector.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>A new vector whose kth elements is v[k + 1] - v[k].</returns>
    public static FloatVector Delta(FloatVector v)
    {
      FloatVector result =  (FloatVector)v.Clone();
      NMathKernel.Kernel.Delta(v.Length, v.DataBlock, v.Stride, result.DataBlock);

      return result;
    }

    #region Vector Indicies

    /// <summary>
    /// Returns the index of last occurrence of the maximum absolute
    /// value element.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The index of the maximum absolute value element in
    /// v.</returns>
    public static int MaxAbsIndex(FloatVector v)
    {
      // Unlike the value methods, the index methods do no empty check of their own. An empty
      // vector is handled only by the kernel.
      return NMathKernel.Kernel.amax(v.Length, v.DataBlock, v.Stride);
    }

    /// <summary>
    /// Returns the index of last occurrence of the maximum element
    /// in a vector which may contain NaNs.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The index of the maximum element in v.</returns>
    public static int NaNMaxIndex(FloatVector v)
    {
      return NMathKernel.Kernel.NaNMaxIndex(v.Length, v.DataBlock, v.Stride);
    }

    /// <summary>
    /// Returns the index of the maximum element in a vector.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The index of the maximum element in v.</returns>
    public static int MaxIndex(FloatVector v)
    {
      return NMathKernel.Kernel.MaxIndex(v.Length, v.DataBlock, v.Stride);
    }

    /// <summary>
    /// Returns the index of the last occurrence of the minimum absolute value
    /// element in a vector.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The index of the minimum absolute value element in v.</returns>
    public static int MinAbsIndex(FloatVector v)
    {
      return NMathKernel.Kernel.amin(v.Length, v.DataBlock, v.Stride);
    }

    /// <summary>
    /// Returns the index of the last occurrence of the
    /// minimum element in a vector which mayb contain NaNs.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The index of the minimum element in
    /// v.</returns>
    public static int NaNMinIndex(FloatVector v)
    {
      return NMathKernel.Kernel.NaNMinIndex(v.Length, v.DataBlock, v.Stride);
    }

    /// <summary>
    /// Returns the index of the last occurrence of the
    /// minimum element in a vector.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The index of the minimum element in
    /// v.</returns>
    public static int MinIndex(FloatVector v)
    {
      return NMathKernel.Kernel.MinIndex(v.Length, v.DataBlock, v.Stride);
    }

    #endregion Vector Indicies

    #region Vector Values
    /// <summary>
    /// Returns the maximum absolute value element of a vector.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The maximum absolute value element of v.</returns>
    public static float MaxAbsValue(FloatVector v)
    {
      // The empty check has to come before indexing, because the index from an empty vector cannot
      // be used. Math.Abs drops the sign of the chosen element: [-5, 3] gives 5.
      if (v.Length <= 0) throw new InvalidArgumentException("Range empty");
      return Math.Abs(v[MaxAbsIndex(v)]);
    }

    /// <summary>
    /// Returns the maximum element of a vector which may contain NaNs.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The maximum element of v.</returns>
    public static float NaNMaxValue(FloatVector v)
    {
      if (v.Length <= 0) throw new InvalidArgumentException("Range empty");
      return NMathKernel.Kernel.NaNMaxValue(v.Length, v.DataBlock, v.Stride);
    }

    /// <summary>
    /// Returns the maximum element of a vector.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The maximum element of v.</returns>
    public static float MaxValue(FloatVector v)
    {
      if (v.Length <= 0) throw new InvalidArgumentException("Range empty");
      return NMathKernel.Kernel.MaxValue(v.Length, v.DataBlock, v.Stride);
    }

    /// <summary>
    /// Returns the minimum absolute value element of a vector.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The minimum absolute value element of v.</returns>
    public static float MinAbsValue(FloatVector v)
    {
      // The empty check has to come before indexing, because the index from an empty vector cannot
      // be used. Math.Abs drops the sign of the chosen element: [-5, 3] gives 3.
      if (v.Length <= 0) throw new InvalidArgumentException("Range empty");
      return Math.Abs(v[MinAbsIndex(v)]);
    }

    /// <summary>
    /// Returns the minimum element of a vector which may contain NaNs.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The minimum element of v.</returns>
    public static float NaNMinValue(FloatVector v)
    {
      if (v.Length <= 0) throw new InvalidArgumentException("Range empty");
      return NMathKernel.Kernel.NaNMinValue(v.Length, v.DataBlock, v.Stride);
    }

    /// <summary>
    /// Returns the minimum element of a vector.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The minimum element of v.</returns>
    public static float MinValue(FloatVector v)
    {
      if (v.Length <= 0) throw new InvalidArgumentException("Range empty");
      return NMathKernel.Kernel.MinValue(v.Length, v.DataBlock, v.Stride);
    }

    #endregion Vector Values

    /// <summary>
    /// The median of a vector with NaN.
    /// </summary>
    /// <param name="v">
    /// A vector with possible NaN values.
    /// </param>
    /// <returns>
    /// The median of the vector.
    /// </returns>
    /// <exception cref="InvalidArgumentException">
    /// If the range is empty or if the vector contains only NaNs.
    /// </exception>
    /// <remarks>
    /// NaN's are removed. If there
    /// are an even number of elements the function returns the average of the two central elements. If
    /// there are an odd number of elements the function returns the central element.
    /// </remarks>
    public static float NaNMedian(FloatVector v)
    {
      if (v.Length <= 0) throw new InvalidArgumentException("Range empty");

      FloatVector vTemp = (FloatVector)v.Clone();
      int n = 0;
      for (int i = 0; i < v.Length; i++)
      {
        if (!Single.IsNaN(v[i]))
        {
          vTemp[n] = v[i];
          n++;
        }
      }
      // A vector of only NaNs has nothing to take a median of, so this throws instead of returning
      // a value.
      if (n == 0) throw new InvalidArgumentException("Vector all NaNs.");

      FloatVector vNoNaNs = vTemp.Resize(n);

      return Median(vTemp);
    }

    /// <summary>
    /// The median of a vector.
    /// </summary>
    /// <param name="v">
    /// A vector.
    /// </param>
    /// <returns>
    /// The median of the vector.
    /// </returns>
    /// <remarks>
    /// If there
    /// are an even number of elements the function returns the average of the two central elements. If
    /// there are an odd number of elements the function returns the central element.
    /// </remarks>
    public static float Median(FloatVector v)
    {
      // The array overload receives the clone's backing array, not v's storage.
      return Median(((FloatVector)v.Clone()).DataBlock.Data);
    }

    /// <summary>
    /// Returns the mean of the elements in a vector which may contain NaN.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The mean of the elements in v.</returns>
    /// <exception cref="InvalidArgumentException">If the range is
    /// empty.</exception>
    public static float NaNMean(FloatVector v)
    {
      if (v.Length <= 0) throw new InvalidArgumentException("Range empty");
      return NMathKernel.Kernel.NaNMean(v.Length, v.DataBlock, v.Stride);
    }

    /// <summary>
    /// Returns the mean of the elements in a vector.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The mean of the elements in v.</returns>
    /// <exception cref="InvalidArgumentException">If the range is
    /// empty.</exception>
    public static float Mean(FloatVector v)
    {
      // The check keeps the division away from a zero length. The int length is promoted to float,
      // so [1, 2, 6] gives 9 / 3 = 3.
      if (v.Length <= 0) throw new InvalidArgumentException("Range empty");
      return NMathFunctions.Sum(v) / v.Length;
    }

    /// <summary>
    /// Computes the product of the elements of a vector.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The product of the elements in v.</returns>
    /// <exception cref="InvalidArgumentException">If the range is
    /// empty.</exception>
    public static float Product(FloatVector v)
    {
      if (v.Length <= 0) throw new InvalidArgumentException("Range empty");
      return NMathKernel.Kernel.Product(v.Length, v.DataBlock, v.Stride);
    }

    /// <summary>
    /// Rearranges the elements of a vector into ascending numerical order.
    /// </summary>
    /// <remarks>
    /// The vector values are sorted in place.  So the order of the values in
    /// this vector is changed.
    /// </remarks>
    /// <param name="v">A vector.</param>
    /// <returns>The vector containing v's sorted elements.</returns>
    public static FloatVector Sort(FloatVector v)
    {
      // With unit stride the elements form one run in the shared data block starting at Offset, so
      // only that range is sorted in place. Any other view over the same block sees the new order,
      // and v itself is returned.
      if (v.Stride == 1)
      {
        // The default float ordering in Array.Sort places NaN before every other value. Use
        // NaNSort when NaNs need the comparer's ordering instead.
        Array.Sort(v.DataBlock.Data, v.DataBlock.Offset, v.Length);
        return v;
      }
      else
      {
        // With a non-unit stride the sort acts on the clone's array and the clone is returned.
        // Callers must use the return value rather than expect v to be reordered.
        FloatVector vClone = (FloatVector)v.Clone();
        Array.Sort(vClone.DataBlock.Data);
        return vClone;
      }
    }

    /// <summary>
    /// Rearranges the elements of a vector, which may include NaN's,
    /// into ascending numerical order.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The vector containing v's sorted elements.</returns>
    public static FloatVector NaNSort(FloatVector v)
    {
      // Same split as Sort. A unit stride sorts v's own range in place and returns v; any other
      // stride sorts a clone, which is returned.
      if (v.Stride == 1)
      {
        Array.Sort(v.DataBlock.Data, v.DataBlock.Offset, v.Length, new FloatNaNComparer());
        return v;
      }
      else
      {
        FloatVector vClone = (FloatVector)v.Clone();
        Array.Sort(vClone.DataBlock.Data, new FloatNaNComparer());
        return vClone;
      }
    }

    /// <summary>
    /// Computes the sum of squares of the the elements in a potential
    /// NaN-containing vector.
    ///</summary>
    ///<param name="v">A vector.</param>
    ///<returns>The sum of squares of the elements in v.</returns>
    ///<remarks>
    ///This function returns NaN if v contains one or more NaNs.
    ///</remarks>
    public static float NaNSumOfSquares(FloatVector v)
    {
      return NMathKernel.Kernel.NaNSumOfSquares(v.Length, v.DataBlock, v.Stride);
    }

    /// <summary>
    /// Computes the sum of squares of the the elements in a vector.
    ///</summary>
    ///<param name="v">A vector.</param>
    ///<returns>The sum of squares of the elements in v.</returns>
    ///<remarks>
    ///This function returns NaN if v contains one or more NaNs.
    ///</remarks>
    public static float SumOfSquares(FloatVector v)
    {
      return NMathKernel.Kernel.SumOfSquares(v.Length, v.DataBlock, v.Stride);
    }

    /// <summary>
    /// Returns the variance of the elements in a vector, which may
    /// contain NaNs.
    /// </summary>
    /// <see cref="Variance(FloatVector)"/>
    /// <param name="v">A vector.</param>
    /// <returns>The variance of the elements in v.</returns>
    /// <exception cref="InvalidArgumentException">If the range is
    /// empty.</exception>
    public static float NaNVariance(FloatVector v)
    {
      if (v.Length <= 0) throw new InvalidArgumentException("Range empty");
      return NMathKernel.Kernel.NaNVariance(v.Length, v.DataBlock, v.Stride);
    }

    /// <summary>
    /// Returns the variance of the elements of a vector.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The variance of the elements in v.</returns>
    /// <exception cref="InvalidArgumentException">If the range is
    /// empty.</exception>
    public static float Variance(FloatVector v)
    {
      if (v.Length <= 0) throw new InvalidArgumentException("Range empty");
      return NMathKernel.Kernel.Variance(v.Length, v.DataBlock, v.Stride);
    }

    #endregion Vector Methods

    #endregion Level 1 BLAS-like routines

    #region Matrix Methods

    internal static void FastMatrixCopy(FloatMatrix Src, FloatMatrix Dest)
    {
      int rows = Src.Rows;
      int cols = Src.Cols;
      if (Dest.Rows != rows || Dest.Cols != cols)
      {
        throw new MismatchedSizeException("GeneralFloatMatrix copy requires " +
          "matrices of the same size.", (DoubleMatrix)Src, (DoubleMatrix)Dest
        );
      }
      // Copies rows * cols elements as a single run from each block's offset; a 3x4 matrix copies
      // 12 values. It is a full element-for-element copy only when both matrices keep their
      // elements contiguous in their data blocks.
      System.Array.Copy(
        Src.DataBlock.Data, Src.DataBlock.Offset, Dest.DataBlock.Data,
       Dest.DataBlock.Offset, rows * cols
      );
    }

    #endregion Matrix Methods

    #region Vector Math Functions

    /// <summary>
    /// Returns a vector whose elements are the absolute values of the given
    /// vector's elements.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>A vector of the absolute values of v's elements.</returns>
    public static DoubleVector Abs(DoubleVector v)
    {
      return v.Apply(AbsFunc);
    }

    /// <summary>
    /// Returns a vector whose elements are the arccosine of the given
    /// vector's elements.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>A vector of the arccosines of v's elements.</returns>
    public static DoubleVector Acos(DoubleVector v)
    {
      return v.Apply(AcosFunc);
    }

    /// <summary>
    /// Returns the given real-valued vector.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The vector v.</returns>
    public static DoubleVector Arg(DoubleVector v)
    {
      // The same instance is returned, not a copy, so changes made through the result also change
      // v.
      return v;
    }

    /// <summary>
    /// Returns a vector whose elements are the arcsine of the given
    /// vector's elements.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>A vector of the arcsines of v's elements.</returns>
    public static DoubleVector Asin(DoubleVector v)
    {
      return v.Apply(AsinFunc);
    }

    /// <summary>
    /// Returns a vector whose elements are the arctangent of the given
    /// vector's elements.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>A vector of the arctangents of v's elements.</returns>
    public static DoubleVector Atan(DoubleVector v)
    {
      return v.Apply(AtanFunc);
    }

    /// <summary>
    /// Returns a vector whose elements are the ceiling of the given
    /// vector's elements.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>A vector of the ceilings of v's elements.</returns>
    public static DoubleVector Ceil(DoubleVector v)
    {
      return v.Apply(CeilFunc);
    }

    /// <summary>
    /// Returns the conjugate of a real-valued vector, which is the vector itself.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The vector v.</returns>
    public static DoubleVector Conj(DoubleVector v)
    {
      // The same instance is returned, not a copy, so changes made through the result also change
      // v.
      return v;
    }

    /// <summary>
    /// Returns a vector whose elements are the cosine of the given
    /// vector's elements.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>A vector of the cosines of v's elements.</returns>
    public static DoubleVector Cos(DoubleVector v)
    {
      // This allocates a fresh output of v's length so that the two-argument overload's length
      // check always passes.
      DoubleVector u = new DoubleVector(v.Length);
      return Cos(v, u);
    }

    /// <summary>
    /// Takes the cosine of the elements in the first vector
    /// and stores them in the second vector.  The two vectors must
    /// be the same length.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <param name="u">A vector.</param>
    /// <returns>The second vector containing the cosines of the first
    /// vector.</returns>
    /// <exception cref="MismatchedSizeException">if the vectors are not the
    /// same size.</exception>
    public static DoubleVector Cos(DoubleVector v, DoubleVector u)
    {
      int length = v.Length;
      // u receives the results and must have exactly v's length; no resizing is done.
      if (length != u.Length)
      {
        throw new MismatchedSizeException("CCos requires equal size vectors.", v, u);
      }
      // Below VML_CUTOFF each element goes through Math.Cos. A length equal to the cutoff already
      // takes the native path. Both branches honour the strides of v and u, so strided vectors are
      // accepted either way.
      if (length < NMathFunctions.VML_CUTOFF)
      {
        for (int i = 0; i < length; i++)
        {
          u[i] = Math.Cos(v[i]);
        }
      }
      else
      {
        NMathKernel.VectorMathKernel.Cos(length, v.Stride, v.DataBlock.Offset, v.DataBlock.Data, u.Stride, u.DataBlock.Offset, u.DataBlock.Data);
      }
      return u;
    }

    /// <summary>
    /// Returns a vector whose elements are the hyperbolic cosine of the given
    /// vector's elements.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>A vector of the hyperbolic cosines of v's elements.</returns>
    public static DoubleVector Cosh(DoubleVector v)
    {
      return v.Apply(CoshFunc);
    }

    /// <summary>
    /// Returns a vector whose elements are the exponential of the given
    /// vector's elements.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>A vector of the exponentials of v's elements.</returns>
    public static DoubleVector Exp(DoubleVector v)
    {
      // This allocates a fresh output of v's length so that the two-argument overload's length
      // check always passes.
      DoubleVector u = new DoubleVector(v.Length);
      return Exp(v, u);
    }

    /// <summary>
    /// Takes the exponential of the elements in the first vector
    /// and stores them in the second vector.  The two vectors must
    /// be the same length.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <param name="u">A vector.</param>
    /// <returns>The second vector containing the exponential of the first
    /// vector.</returns>
    /// <exception cref="MismatchedSizeException">if the vectors are not the
    /// same size.</exception>
    public static DoubleVector Exp(DoubleVector v, DoubleVector u)
    {
      int length = v.Length;
      // u receives the results and must have exactly v's length; no resizing is done.
      if (length != u.Length)
      {
        throw new MismatchedSizeException("CExp requires equal size vectors.", v, u);
      }
      // Below VML_CUTOFF each element goes through Math.Exp. A length equal to the cutoff already
      // takes the native path. Both branches honour strides, so strided vectors are accepted
      // either way.
      if (length < NMathFunctions.VML_CUTOFF)
      {
        for (int i = 0; i < length; i++)
        {
          u[i] = Math.Exp(v[i]);
        }
      }
      else
      {
        NMathKernel.VectorMathKernel.Exp(length, v.Stride, v.DataBlock.Offset, v.DataBlock.Data, u.Stride, u.DataBlock.Offset, u.DataBlock.Data);
      }
      return u;
    }

    /// <summary>
    /// Returns a vector whose elements are the floor of the given
    /// vector's elements.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>A vector of the floors of v's elements.</returns>
    public static DoubleVector Floor(DoubleVector v)
    {
      return v.Apply(FloorFunc);
    }

    /// <summary>
    /// The imaginary parts of a real-valued vector, which are all zero.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>A new vector of zeros with the length of v.</returns>
    public static DoubleVector Imag(DoubleVector v)
    {
      return new DoubleVector(v.Length);
    }

    /// <summary>
    /// Returns a vector whose elements are the natural log of the given
    /// vector's elements.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>A vector of the natural logs of v's elements.</returns>
    public static DoubleVector Log(DoubleVector v)
    {
      return v.Apply(LogFunc);
    }

    /// <summary>
    /// Returns a vector whose elements are the base 10 log of the given
    /// vector's elements.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>A vector of the base 10 logs of v's elements.</returns>
    public static DoubleVector Log10(DoubleVector v)
    {
      return v.Apply(Log10Func);
    }

    #endregion Vector Math Functions

    #region Double Level 1 BLAS routines

    /// <summary>
    /// Computes the outer product of two vectors.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <param name="w">A vector.</param>
    /// <returns>The outer product of v and w.</returns>
    public static DoubleMatrix OuterProduct(DoubleVector v, DoubleVector w)
    {
      // M is sized from v and w here, so no dimension check is needed before filling it row by
      // row.
      DoubleMatrix M = new DoubleMatrix(v.Length, w.Length);
      int i = 0;
      while (i < M.Rows)
      {
        DoubleVector.Multiply(v[i], w, M[i, Slice.All]);
        i++;
      }
      return M;
    }

    /// <summary>
    /// Computes the outer product of two vectors in place.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <param name="w">A vector.</param>
    /// <param name="M">A matrix which will contain the result.</param>
    public static void OuterProduct(DoubleVector v, DoubleVector w, DoubleMatrix M)
    {
      // M must already be exactly v.Length by w.Length; nothing is allocated or resized here.
      if (M.Rows != v.Length || M.Cols != w.Length)
      {
        throw new MismatchedSizeException(
          "Outer product requires a matrix with dimensions " +
          v.Length.ToString() + 'x' + w.Length.ToString() +
          " to hold the result."
        );
      }

      int i = 0;
      while (i < M.Rows)
      {
        // Row i of M is filled through a row view as v[i] times w.
        DoubleVector.Multiply(v[i], w, M[i, Slice.All]);
        i++;
      }
    }

    #endregion Double Level 1 BLAS routines

    #region Double Level 1 BLAS-like routines

    /// <summary>
    /// Returns the real-valued vector.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The real-valued vector v.</returns>
    public static DoubleVector Real(DoubleVector v)
    {
      // The same instance is returned, not a copy, so changes made through the result also change
      // v.
      return v;
    }

    /// <summary>
    /// Rounds each element of the vector to the given precision.
    /// </summary>
    /// <param name='digits'>The precision to round to.</param>
    /// <returns>A vector whose elements are the elements of v rounded to the
    /// given precision.</returns>
    public static DoubleVector Round(DoubleVector v, int digits)
    {
      return v.Apply(RoundFunc, digits);
    }

    /// <summary>
    /// Computes a vector that is the sign of each of the
    /// elements in a vector.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>A vector containing the sign of each of the elements in
    /// v.</returns>
    public static short[] Sign(DoubleVector v)
    {
      short[] sign = new short[v.Length];
      // NaN fails both comparisons and so maps to 0, the same as zero and negative zero. For
      // example, [2.5, -1, 0, NaN] gives [1, -1, 0, 0].
      for (int i = 0; i < v.Length; i++)
        if (v[i] > 0)
        {
          sign[i] = 1;
        }
        else if (v[i] < 0)
        {
          sign[i] = -1;
        }
        else
        {
          sign[i] = 0;
        }

      return sign;
    }

    /// <summary>
    /// Returns a vector whose elements are the sine of the given
    /// vector's elements.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>A vector whose elements are the sine of the given vector's
    /// elements.</returns>
    public static DoubleVector Sin(DoubleVector v)
    {
      return v.Apply(SinFunc);
    }

    /// <summary>
    /// Returns a vector whose elements are the hyperbolic sine of the given
    /// vector's elements.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>A vector whose elements are the hyperbolic sine of the given
    /// vector's elements.</returns>
    public static DoubleVector Sinh(DoubleVector v)
    {
      return v.Apply(SinhFunc);
    }

    /// <summary>
    /// Returns a vector whose elements are the square root of the given
    /// vector's elements.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>A vector whose elements are the square root of the given
    /// vector's elements.</returns>
    public static DoubleVector Sqrt(DoubleVector v)
    {
      return v.Apply(SqrtFunc);
    }

    /// <summary>
    /// Returns a vector whose elements are the tangent of the given
    /// vector's elements.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>A vector whose elements are the tangent of the given vector's
    /// elements.</returns>
    public static DoubleVector Tan(DoubleVector v)
    {
      return v.Apply(TanFunc);
    }

    /// <summary>
    /// Returns a vector whose elements are the hyperbolic tangent of the given
    /// vector's elements.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>A vector whose elements are the hyperbolic tangent of the given
    /// vector's elements.</returns>
    public static DoubleVector Tanh(DoubleVector v)
    {
      return v.Apply(TanhFunc);
    }

    /// <summary>
    /// Returns a vector whose elements are the given
    /// vector's elements to the given power.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <param name="x">A power.</param>
    /// <returns>A vector whose elements are the given vector's elements
    /// raised to a given power.</returns>
    public static DoubleVector Pow(DoubleVector v, double x)
    {
      return v.Apply(PowFunc, x);
    }

    /// <summary>
    /// Returns a vector whose elements are the arctangent of the quotient
    /// of the corresponding elements of the given vectors.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <param name="w">A vector.</param>
    /// <returns>A vector whose elements are the arctangent of the elements in v
    /// divided by the corresponding elements in w.</returns>
    public static DoubleVector Atan2(DoubleVector v, DoubleVector w)
    {
      return v.Apply(Atan2Func, w);
    }

    /// <summary>
    /// Computes the dot product of two vectors.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <param name="w">A vector.</param>
    /// <returns>The dot product of v and w.</returns>
    /// <remarks>
    /// The dot product is the sum of the products of corresponding
    /// elements of the two vectors. The result is a scalar.
    /// </remarks>
    public static double Dot(DoubleVector v, DoubleVector w)
    {
      // The empty check runs before the length check. A pair that is both empty and mismatched
      // therefore reports InvalidArgumentException, not MismatchedSizeException.
      if (v.Length <= 0 || w.Length <= 0)
      {
        throw new InvalidArgumentException("Dot of an empty vector");
      }
      if (v.Length != w.Length)
      {
        throw new MismatchedSizeException(
          "Vectors have different lengths", v.Length, w.Length
        );
      }

      return NMathKernel.Kernel.dot(v.Length, v.DataBlock, v.Stride, w.DataBlock, w.Stride);
    }

    /// <summary>
    /// Computes the cross product of two vectors.
    /// </summary>
    /// <remarks>
    /// The cross product is a three-dimensional vector that is orthogonal
    /// to the other two vectors. This function uses BLAS conventions for
    /// strides. If the stride size of the vector is k, then the library
    /// accesses the data block of the vector by starting at the "start"
    /// element, then jumping to the next value k elements ahead in the
    /// data block, and so on until it has gone through the all the vector's
    /// elements.
    /// </remarks>
    /// <param name="v">A vector.</param>
    /// <param name="u">A vector.</param>
    public static FloatVector Cross(FloatVector v, FloatVector u)
    {
      // A new 3-element vector holds the result, so the length check in the three-argument
      // overload is met for result.
      FloatVector result = new FloatVector(3);
      Cross(v, u, result);
      return result;
    }

    /// <summary>
    /// Computes the cross product of two vectors.
    /// </summary>
    /// <remarks>
    /// The cross product is a three-dimensional vector that is orthogonal
    /// to the other two vectors. This function uses BLAS conventions for
    /// strides. If the stride size of a vector is k, then the library
    /// accesses its data block by starting at the "start"
    /// element, then jumping to the next value k elements ahead in the
    /// data block, and so on until it has gone through the all the vector's
    /// elements.
    /// </remarks>
    /// <param name="v">A vector.</param>
    /// <param name="u">A vector.</param>
    /// <param name="result">The vector which contains the result.</param>
    public static void Cross(FloatVector v, FloatVector u, FloatVector result)
    {
      // v, u and result must each have at least 3 elements, otherwise NMathException is thrown.
      // The contiguous kernel overload is used only when all three strides are 1; otherwise the
      // strided overload walks each vector by its stride from its offset.
      if (v.Length > 2 && u.Length > 2 && result.Length > 2)
      {
        if (v.Stride == 1 && u.Stride == 1 && result.Stride == 1)
        {
          NMathKernel.BlasLikeKernel.cross(
            v.DataBlock.Data, v.DataBlock.Offset, u.DataBlock.Data,
            u.DataBlock.Offset, result.DataBlock.Data,
            result.DataBlock.Offset
          );
        }
        else
        {
          NMathKernel.BlasLikeKernel.cross(
            v.DataBlock.Data, v.Stride, v.DataBlock.Offset, u.DataBlock.Data,
            u.Stride, u.DataBlock.Offset, result.DataBlock.Data,
            result.Stride, result.DataBlock.Offset
          );
        }
        return;
      }
      throw new NMathException();
    }

    /// <summary>
    /// Computes the cross product of two vectors.
    /// </summary>
    /// <remarks>
    /// The cross product is a three-dimensional vector that is orthogonal
    /// to the other two vectors. This function uses BLAS conventions for
    /// strides. If the stride size of the vector is k, then the library
    /// accesses the data block of the vector by starting at the "start"
    /// element, then jumping to the next value k elements ahead in the
    /// data block, and so on until it has gone through the all the vector's
    /// elements.
    /// </remarks>
    /// <param name="v">A vector.</param>
    /// <param name="u">A vector.</param>
    public static DoubleVector Cross(DoubleVector v, DoubleVector u)
    {
      // A new 3-element vector holds the result, so the length check in the three-argument
      // overload is met for result.
      DoubleVector result = new DoubleVector(3);
      Cross(v, u, result);
      return result;
    }

    /// <summary>
    /// Computes the cross product of two vectors.
    /// </summary>
    /// <remarks>
    /// The cross product is a three-dimensional vector that is orthogonal
    /// to the other two vectors. This function uses BLAS conventions for
    /// strides. If the stride size of a vector is k, then the library
    /// accesses its data block by starting at the "start"
    /// element, then jumping to the next value k elements ahead in the
    /// data block, and so on until it has gone through the all the vector's
    /// elements.
    /// </remarks>
    /// <param name="v">A vector.</param>
    /// <param name="u">A vector.</param>
    /// <param name="result">The vector which contains the result.</param>
    public static void Cross(DoubleVector v, DoubleVector u, DoubleVector result)
    {
      // v, u and result must each have at least 3 elements, otherwise NMathException is thrown.
      // The contiguous kernel overload is used only when all three strides are 1; otherwise the
      // strided overload walks each vector by its stride from its offset.
      if (v.Length > 2 && u.Length > 2 && result.Length > 2)
      {
        if (v.Stride == 1 && u.Stride == 1 && result.Stride == 1)
        {
          NMathKernel.BlasLikeKernel.cross(
            v.DataBlock.Data, v.DataBlock.Offset, u.DataBlock.Data,
            u.DataBlock.Offset, result.DataBlock.Data,
            result.DataBlock.Offset
          );
        }
        else
        {
          NMathKernel.BlasLikeKernel.cross(
            v.DataBlock.Data, v.Stride, v.DataBlock.Offset, u.DataBlock.Data,
            u.Stride, u.DataBlock.Offset, result.DataBlock.Data,
            result.Stride, result.DataBlock.Offset
          );
        }
        return;
      }
      throw new NMathException();
    }

    /// <summary>
    /// Compute the number of non-NaN elements in the data.
    /// </summary>
    /// <param name="v">A vector containing elements with possible NaN
    /// values.</param>
    /// <returns>The number of elements (as a double) in v that are not
    /// NaN.</returns>
    public static double NaNCount(DoubleVector v)
    {
      // The count comes back as a double, not an int, so it can feed directly into double
      // arithmetic.
      return NMathKernel.Kernel.NaNCount(v.Length, v.DataBlock, v.Stride);
    }

    /// <summary>
    /// Sums the elements of a vector containing NaNs.
    /// </summary>
    /// <param name="v">A vector containing elements with possible NaN
    /// values.</param>
    /// <returns>The sum of the elements in v that are not NaN.</returns>
    public static double NaNSum(DoubleVector v)
    {
      return NMathKernel.Kernel.NaNSum(v.Length, v.DataBlock, v.Stride);
    }

    /// <summary>
    /// Sums the elements of a vector.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The sum of the elements in v.</returns>
    public static double Sum(DoubleVector v)
    {
      return NMathKernel.Kernel.Sum(v.Length, v.DataBlock, v.Stride);
    }

    /// <summary>
    /// Computes the sum of the absolute values of the elements in the vector.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The sum of the absolute values of the elements in v.</returns>
    public static double AbsSum(DoubleVector v)
    {
      return NMathKernel.Kernel.asum(v.Length, v.DataBlock, v.Stride);
    }

    /// <summary>
    /// Returns a cumulative sum of the elements in v.  The ith element of the
    /// result is the sum of the first i elements in v.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The ith element of the result is the sum of the first i
    /// elements in v.</returns>
    public static DoubleVector CumulativeSum(DoubleVector v)
    {
      // result is created by cloning v so it is sized from v; the kernel then writes the running
      // sums into its data block.
      DoubleVector result = (DoubleVector)v.Clone();
      NMathKernel.Kernel.CumulativeSum(v.Length, v.DataBlock, v.Stride, result.DataBlock);

      return result;
    }

    /// <summary>
    /// Returns a cumulative product of the elements in v.  The ith element of the
    /// result is the product of the first i elements in v.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The ith element of the result is the product of the first i
    /// elements in v.</returns>
    public static DoubleVector CumulativeProduct(DoubleVector v)
    {
      // result is created by cloning v so it is sized from v; the kernel then writes the running
      // products into its data block.
      DoubleVector result = (DoubleVector)v.Clone();
      NMathKernel.Kernel.CumulativeProduct(v.Length, v.DataBlock, v.Stride, result.DataBlock);

      return result;
    }

    /// <summary>
    /// Creates a new vector whose elements are computed from the differences
    /// between pairs of adjacent elements in the given vector.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>A new vector whose kth elements is v[k + 1] - v[k].</returns>
    public static DoubleVector Delta(DoubleVector v)
    {
      DoubleVector result = (DoubleVector)v.Clone();
      NMathKernel.Kernel.Delta(v.Length, v.DataBlock, v.Stride, result.DataBlock);

      return result;
    }

    #region Double Vector Indicies

    /// <summary>
    /// Returns the index of the last occurrence of the
    /// maximum absolute value element in a vector.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The index of the maximum absolute value element
    /// in v.</returns>
    public static int MaxAbsIndex(DoubleVector v)
    {
      // Unlike the value methods, the index methods do no empty check of their own. An empty
      // vector is handled only by the kernel.
      return NMathKernel.Kernel.amax(v.Length, v.DataBlock, v.Stride);
    }

    /// <summary>
    /// Returns the index of the last occurrence of the
    /// maximum element in a vector which may contain NaNs.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The index of the maximum element in
    /// v.</returns>
    public static int NaNMaxIndex(DoubleVector v)
    {
      return NMathKernel.Kernel.NaNMaxIndex(v.Length, v.DataBlock, v.Stride);
    }

    /// <summary>
    /// Returns the index of the last occurrence of the maximum
    /// element in a vector.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The index of the maximum element in
    /// v.</returns>
    public static int MaxIndex(DoubleVector v)
    {
      return NMathKernel.Kernel.MaxIndex(v.Length, v.DataBlock, v.Stride);
    }

    /// <summary>
    /// Returns the index of the last occurrence of the minimum absolute
    /// value element in a vector.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The index of the minimum absolute value element in
    /// v.</returns>
    public static int MinAbsIndex(DoubleVector v)
    {
      return NMathKernel.Kernel.amin(v.Length, v.DataBlock, v.Stride);
    }

    /// <summary>
    /// Returns the index of the last occurrence of the
    /// minimum element in a vector which mayb contain NaNs.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The index of the minimum element in
    /// v.</returns>
    public static int NaNMinIndex(DoubleVector v)
    {
      return NMathKernel.Kernel.NaNMinIndex(v.Length, v.DataBlock, v.Stride);
    }

    /// <summary>
    /// Returns the index of the last occurrence of the minimum element
    /// in a vector.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The index of the minimum element in
    /// v.</returns>
    public static int MinIndex(DoubleVector v)
    {
      return NMathKernel.Kernel.MinIndex(v.Length, v.DataBlock, v.Stride);
    }

    #endregion Double Vector Indicies

    #region Double Vector Values

    /// <summary>
    /// Returns the maximum absolute value element of a vector.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The maximum absolute value element of v.</returns>
    public static double MaxAbsValue(DoubleVector v)
    {
      // The empty check has to come before indexing, because the index from an empty vector cannot
      // be used. Math.Abs drops the sign of the chosen element: [-5, 3] gives 5.
      if (v.Length <= 0) throw new InvalidArgumentException("Range empty");
      return Math.Abs(v[MaxAbsIndex(v)]);
    }

    /// <summary>
    /// Returns the maximum element of a vector which may contain NaNs.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The maximum element of v.</returns>
    public static double NaNMaxValue(DoubleVector v)
    {
      if (v.Length <= 0) throw new InvalidArgumentException("Range empty");
      return NMathKernel.Kernel.NaNMaxValue(v.Length, v.DataBlock, v.Stride);
    }

    /// <summary>
    /// Returns the maximum element of a vector.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The maximum element of v.</returns>
    public static double MaxValue(DoubleVector v)
    {
      if (v.Length <= 0) throw new InvalidArgumentException("Range empty");
      return NMathKernel.Kernel.MaxValue(v.Length, v.DataBlock, v.Stride);
    }

    /// <summary>
    /// Returns the minimum absolute value element of a vector.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The minimum absolute value element of v.</returns>
    public static double MinAbsValue(DoubleVector v)
    {
      // The empty check has to come before indexing, because the index from an empty vector cannot
      // be used. Math.Abs drops the sign of the chosen element: [-5, 3] gives 3.
      if (v.Length <= 0) throw new InvalidArgumentException("Range empty");
      return Math.Abs(v[MinAbsIndex(v)]);
    }

    /// <summary>
    /// Returns the minimum element of a vector which may contain NaNs.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The minimum element of v.</returns>
    public static double NaNMinValue(DoubleVector v)
    {
      if (v.Length <= 0) throw new InvalidArgumentException("Range empty");
      return NMathKernel.Kernel.NaNMinValue(v.Length, v.DataBlock, v.Stride);
    }

    /// <summary>
    /// Returns the minimum element of a vector.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The minimum element of v.</returns>
    public static double MinValue(DoubleVector v)
    {
      if (v.Length <= 0) throw new InvalidArgumentException("Range empty");
      return NMathKernel.Kernel.MinValue(v.Length, v.DataBlock, v.Stride);
    }

    #endregion Double Vector Values

    /// <summary>
    /// The median of a vector, ignoring NaNs.
    /// </summary>
    /// <param name="v">
    /// A vector with possible NaN values.
    /// </param>
    /// <returns>
    /// The median of the vector.
    /// </returns>
    /// <exception cref="InvalidArgumentException">
    /// If the range is empty or if the vector contains only NaNs.
    /// </exception>
    /// <remarks>
    /// NaN's are removed. If there
    /// are an even number of elements the function returns the average of the two central elements. If
    /// there are an odd number of elements the function returns the central element.
    /// </remarks>
    public static double NaNMedian(DoubleVector v)
    {
      if (v.Length <= 0) throw new InvalidArgumentException("Range empty");
      DoubleVector copy = (DoubleVector)v.Clone();
      int n = 0;
      int i = 0;
      while (i < v.Length)
      {
        // The loop moves each non-NaN value to the front of the copy, keeping their order, and n
        // counts them. For example, [4, NaN, NaN, 2] leaves 4 and 2 in the first two slots and n =
        // 2.
        if (!Double.IsNaN(v[i]))
        {
          copy[n] = v[i];
          n++;
        }
        // The loop moves each non-NaN value to the front of the copy, keeping their order, and n
        // counts them. For example, [1, NaN, 3] leaves 1 and 3 in the first two slots and n = 2.
        i++;
      }
      // A vector of only NaNs has nothing to take a median of, so this throws instead of returning
      // a value.
      if (n == 0) throw new InvalidArgumentException("Vector all NaNs.");
      DoubleVector vNoNaNs = copy.Resize(n);
      return Median(copy);
    }

    /// <summary>
    /// The median of a vector.
    /// </summary>
    /// <param name="v">
    /// A vector.
    /// </param>
    /// <returns>
    /// The median of the vector.
    /// </returns>
    /// <remarks>
    /// If there
    /// are an even number of elements the function returns the average of the two central elements. If
    /// there are an odd number of elements the function returns the central element.
    /// </remarks>
    public static double Median(DoubleVector v)
    {
      // The array overload receives the clone's backing array, not v's storage.
      return Median(((DoubleVector)v.Clone()).DataBlock.Data, false);
    }

    /// <summary>
    /// Returns the mean of the elements in a vector which may contain NaN.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The mean of the elements in v.</returns>
    /// <exception cref="InvalidArgumentException">If the range is
    /// empty.</exception>
    public static double NaNMean(DoubleVector v)
    {
      if (v.Length <= 0) throw new InvalidArgumentException("Range empty");

      return NMathKernel.Kernel.NaNMean(v.Length, v.DataBlock, v.Stride);
    }

    /// <summary>
    /// Returns the mean of the elements in a vector.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The mean of the elements in v.</returns>
    /// <exception cref="InvalidArgumentException">If the range is
    /// empty.</exception>
    public static double Mean(DoubleVector v)
    {
      // The check keeps the division away from a zero length. The int length is promoted to
      // double, so [1, 2, 6] gives 9 / 3 = 3.
      if (v.Length <= 0) throw new InvalidArgumentException("Range empty");
      return NMathFunctions.Sum(v) / v.Length;
    }

    /// <summary>
    /// Computes the product of the elements of a vector.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The product of the elements in v.</returns>
    /// <exception cref="InvalidArgumentException">If the range is
    /// empty.</exception>
    public static double Product(DoubleVector v)
    {
      if (v.Length <= 0) throw new InvalidArgumentException("Range empty");
      return NMathKernel.Kernel.Product(v.Length, v.DataBlock, v.Stride);
    }

    /// <summary>
    /// Rearranges the elements of a vector into ascending numerical order.
    /// </summary>
    /// <remarks>
    /// The vector values are sorted in place.  So the order of the values in
    /// this vector is changed.
    /// </remarks>
    /// <param name="v">A vector.</param>
    /// <returns>The vector containing v's sorted elements.</returns>
    public static DoubleVector Sort(DoubleVector v)
    {
      // With unit stride the elements form one run in the shared data block starting at Offset, so
      // only that range is sorted in place. Any other view over the same block sees the new order,
      // and v itself is returned.
      if (v.Stride == 1)
      {
        Array.Sort(v.DataBlock.Data, v.DataBlock.Offset, v.Length);
        return v;
      }
      else
      {
        // With a non-unit stride the sort acts on the clone's array and the clone is returned.
        // Callers must use the return value rather than expect v to be reordered.
        DoubleVector vClone = (DoubleVector)v.Clone();
        Array.Sort(vClone.DataBlock.Data);
        return vClone;
      }
    }

    /// <summary>
    /// Rearranges the elements of a vector, which may include NaN's,
    /// into ascending numerical order.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The vector containing v's sorted elements.</returns>
    public static DoubleVector NaNSort(DoubleVector v)
    {
      // Same split as Sort. A unit stride sorts v's own range in place and returns v; any other
      // stride sorts a clone, which is returned.
      if (v.Stride == 1)
      {
        Array.Sort(v.DataBlock.Data, v.DataBlock.Offset, v.Length, new DoubleNaNComparer());
        return v;
      }
      else
      {
        DoubleVector vClone = (DoubleVector)v.Clone();
        Array.Sort(vClone.DataBlock.Data, new DoubleNaNComparer());
        return vClone;
      }
    }

    /// <summary>
    /// Computes the sum of squares of the the elements in a potential
    /// NaN-containing vector.
    ///</summary>
    ///<param name="v">A vector.</param>
    ///<returns>The sum of squares of the elements in v.</returns>
    ///<remarks>
    ///This function returns NaN if v contains one or more NaNs.
    ///</remarks>
    public static double NaNSumOfSquares(DoubleVector v)
    {
      return NMathKernel.Kernel.NaNSumOfSquares(v.Length, v.DataBlock, v.Stride);
    }

    /// <summary>
    /// Computes the sum of squares of the the elements in a vector.
    ///</summary>
    ///<param name="v">A vector.</param>
    ///<returns>The sum of squares of the elements in v.</returns>
    ///<remarks>
    ///This function returns NaN if v contains one or more NaNs.
    ///</remarks>
    public static double SumOfSquares(DoubleVector v)
    {
      return NMathKernel.Kernel.SumOfSquares(v.Length, v.DataBlock, v.Stride);
    }

    /// <summary>
    /// Returns the variance of the elements in a vector, which may
    /// contain NaNs.
    /// </summary>
    /// <see cref="Variance(DoubleVector)"/>
    /// <param name="v">A vector.</param>
    /// <returns>The variance of the elements in v.</returns>
    /// <exception cref="InvalidArgumentException">If the range is
    /// empty.</exception>
    public static double NaNVariance(DoubleVector v)
    {
      if (v.Length <= 0) throw new InvalidArgumentException("Range empty");
      return NMathKernel.Kernel.NaNVariance(v.Length, v.DataBlock, v.Stride);
    }

    /// <summary>
    /// Returns the variance of the elements of a vector.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>The variance of the elements in v.</returns>
    /// <exception cref="InvalidArgumentException">If the range is
    /// empty.</exception>
    public static double Variance(DoubleVector v)
    {
      if (v.Length <= 0) throw new InvalidArgumentException("Range empty");

      return NMathKernel.Kernel.Variance(v.Length, v.DataBlock, v.Stride);
    }

    #endregion Double Level 1 BLAS-like routines

    #endregion Real-valued

    #region Complex-valued

    #region Vector Functions

    #region Level 1 BLAS-like routines

    #region Vector Methods

    /// <summary>
    /// Returns a vector of the magnitudes of the given complex
    /// vector's elements.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>A vector of the magnitudes of the given complex
    /// vector's elements.</returns>
    public static FloatVector Abs(FloatComplexVector v)
    {
      // The native kernel takes no stride, so strided input always uses Apply even when it is
      // long. Short input also uses Apply.
      if (v.Length < NMathFunctions.VML_CUTOFF || v.Stride != 1)
      {
        return v.Apply(FloatComplexAbsFunc);
      }
      else
      {
        FloatVector w = new FloatVector(v.Length);
        // w is newly allocated here, so its output starts at offset 0 of its own array. Only the
        // input needs its offset.
        NMathKernel.VectorMathKernel.Abs(v.Length, v.DataBlock.Offset, v.DataBlock.Data, 0, w.DataBlock.Data);
        return w;
      }
    }

    /// <summary>
    /// Returns a vector whose elements are the angles of the given
    /// vector's elements.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>A vector whose elements are the angles of the given
    /// vector's elements.</returns>
    public static FloatVector Arg(FloatComplexVector v)
    {
      return (v.Apply(FloatComplexArgFunc));
    }

    /// <summary>
    /// Returns a vector whose elements are the conjugate of the given
    /// vector's elements.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>A vector whose elements are the conjugate of the given
    /// vector's elements.</returns>
    public static FloatComplexVector Conj(FloatComplexVector v)
    {
      return (v.Apply(FloatComplexConjFunc));
    }

    /// <summary>
    /// Returns a vector whose elements are the cosine of the given
    /// vector's elements.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>A vector whose elements are the cosine of the
    /// given vector's elements.</returns>
    public static FloatComplexVector Cos(FloatComplexVector v)
    {
      // This allocates a fresh output of v's length so that the two-argument overload's length
      // check always passes.
      FloatComplexVector w = new FloatComplexVector(v.Length);
      return Cos(v, w);
    }

    /// <summary>
    /// Takes the complex cosine of the elements in the first vector
    /// and stores them in the second vector.  The two vectors must
    /// be the same length.  The elements of the input vector are the
    /// actual angles, not the cosine values.
    /// </summary>
    /// <param name="v">A complex-valued vector.</param>
    /// <param name="u">A complex-valued vector.</param>
    /// <returns>The second vector containing the cosines of the first
    /// vector.</returns>
    /// <exception cref="MismatchedSizeException">if the vectors are not the
    /// same size.</exception>
    public static FloatComplexVector Cos(FloatComplexVector v, FloatComplexVector u)
    {
      int length = v.Length;
      // u receives the results and must have exactly v's length; no resizing is done.
      if (length != u.Length)
      {
        throw new MismatchedSizeException("CCos requires equal size vectors.",
                                          v.Length, u.Length);
      }
      // The native branch passes only offsets and arrays, with no stride. It is therefore taken
      // only when both vectors are contiguous and length is at least VML_CUTOFF; everything else
      // goes element by element.
      if (length < NMathFunctions.VML_CUTOFF || v.Stride != 1 || u.Stride != 1)
      {
        for (int i = 0; i < length; i++)
        {
          u[i] = Cos(v[i]);
        }
      }
      else
      {
        NMathKernel.VectorMathKernel.Cos(length, v.DataBlock.Offset, v.DataBlock.Data, u.DataBlock.Offset, u.DataBlock.Data);
      }
      return u;
    }

    /// <summary>
    /// Returns a vector of the hyperbolic cosines of the given
    /// vector's elements.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>A vector of the hyperbolic cosines
    /// of the given vector's elements.</returns>
    public static FloatComplexVector Cosh(FloatComplexVector v)
    {
      return v.Apply(FloatComplexCoshFunc);
    }

    /// <summary>
    /// Creates a new vector whose elements are computed from the
    /// differences between pairs of adjacent elements in the given vector.
    /// </summary>
    /// <remarks>
    /// The Delta operation returns a new vector whose kth elements
    /// is v[k + 1] - v[k].
    /// </remarks>
    /// <param name="v">A vector.</param>
    /// <returns>A new vector whose kth elements is v[k + 1] - v[k].</returns>
    public static FloatComplexVector Delta(FloatComplexVector v)
    {
      FloatComplexVector result = (FloatComplexVector)v.Clone();
      NMathKernel.Kernel.Delta(v.Length, v.DataBlock, v.Stride, result.DataBlock);

      return result;
    }

    /// <summary>
    /// Returns a vector whose elements are the exponential of the given
    /// vector's elements.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>A vector whose elements are the exponential of the given
    /// vector's elements.</returns>
    public static FloatComplexVector Exp(FloatComplexVector v)
    {
      // This allocates a fresh output of v's length so that the two-argument overload's length
      // check always passes.
      FloatComplexVector w = new FloatComplexVector(v.Length);
      return Exp(v, w);
    }

    /// <summary>
    /// Takes the complex exponential of the elements in the first vector
    /// and stores them in the second vector.  The two vectors must
    /// be the same length.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <param name="u">A vector.</param>
    /// <returns>The second vector containing the exponential of the first
    /// vector.</returns>
    /// <exception cref="MismatchedSizeException">if the vectors are not the
    /// same size.</exception>
    public static FloatComplexVector Exp(FloatComplexVector v, FloatComplexVector u)
    {
      int length = v.Length;
      if (length != u.Length)
      {
        throw new MismatchedSizeException("CExp requires equal size vectors.",
                                          v.Length, u.Length);
      }
      // The native branch passes no stride, so it needs both vectors contiguous and length at
      // least VML_CUTOFF. Shorter or strided vectors use the per-element complex Exp.
      if (length < NMathFunctions.VML_CUTOFF || v.Stride != 1 || u.Stride != 1)
      {
        for (int i = 0; i < length; i++)
        {
          u[i] = Exp(v[i]);
        }
      }
      else
      {
        NMathKernel.VectorMathKernel.Exp(length, v.DataBlock.Offset, v.DataBlock.Data, u.DataBlock.Offset, u.DataBlock.Data);
      }
      return u;
    }

    /// <summary>
    /// Returns a vector that is the imaginary parts of the elements of the
    /// given vector.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>A vector that is the imaginary parts of the elements of the
    /// given vector.</returns>
    public static FloatVector Imag(FloatComplexVector v)
    {
      return v.Apply(FloatComplexImagFunc);
    }

    /// <summary>
    /// Returns a vector whose elements are the natural log of the given
    /// vector's elements.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <returns>A vector whose elements are the natural log of the given
    /// vector's elements.</returns>
    public static FloatComplexVector Log(FloatComplexVector v)
    {
      // This allocates a fresh output of v's length so that the two-argument overload's length
      // check always passes.
      FloatComplexVector w = new FloatComplexVector(v.Length);
      return Log(v, w);
    }

    /// <summary>
    /// Takes the complex natural log of the elements in the first vector
    /// and stores them in the second vector.  The two vectors must
    /// be the same length.
    /// </summary>
    /// <param name="v">A complex-valued vector.</param>
    /// <param name="u">A complex-valued vector.</param>
    /// <returns>The second vector containing the natural log of the first
    /// vector.</returns>
    /// <exception cref="MismatchedSizeException">if the vectors are not the
    /// same size.</exception>
    public static FloatComplexVector Log(FloatComplexVector v, FloatComplexVector u)
    {
      int length = v.Length;
      if (length != u.Length)
      {
        throw new MismatchedSizeException("CLn requires equal size vectors.",
                                          v.Length, u.Length);
      }
      // The native branch passes no stride, so it needs both vectors contiguous and length at
      // least VML_CUTOFF. Shorter or strided vectors use the per-element complex Log.
      if (length < NMathFunctions.VML_CUTOFF || v.Stride != 1 || u.Stride != 1)
      {
        for (int i = 0; i < length; i++)
        {
          u[i] = Log(v[i]);
        }
      }
      else
      {
        NMathKernel.VectorMathKernel.Ln(length, v.DataBlock.Offset, v.DataBlock.Data, u.DataBlock.Offset, u.DataBlock.Data);
      }
      return u;
    }

    #endregion Vector Methods

    #endregion Level 1 BLAS-like routines

    #endregion Vector Functions

    #region Matrix Functions

    /// <summary>
    /// Multiplies a vector and a transposed vector.
    /// </summary>
    /// <param name="v">A vector.</param>
    /// <param name="w">A vector.</param>
    /// <returns>v * w'.</returns>
    public static FloatComplexMatrix OuterProduct(FloatComplexVector v, FloatComplexVector w)
    {
      // M is sized from v and w, and each row i is v[i] times w written through a row view.
      FloatComplexMatrix M = new FloatComplexMatrix(v.Length, w.Length);
      for (int i = 0; i < M.Rows; i++)
        FloatComplexVector.Multiply(v[i], w, M[i, Slice.All]);
      return M;
    }

    #endregion Matrix Functions

    #endregion Complex-valued
  }

}
