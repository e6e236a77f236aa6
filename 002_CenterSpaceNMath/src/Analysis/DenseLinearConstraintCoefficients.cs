using System;
using System.Collections.Generic;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
    /// <summary>
    /// A simple concrete implementation of <see cref="ILinearConstraintCoefficients"/>.
    /// </summary>    
    [Serializable]
    internal class DenseLinearConstraintCoefficients : ILinearConstraintCoefficients, ICloneable, IEquatable<ILinearConstraintCoefficients>
    {
        /// <summary>
        /// Sets the linear coefficients.
        /// </summary>
        public DenseLinearConstraintCoefficients(DoubleVector coefficients)
        {
            coefficients_ = coefficients;
        }

        /// <summary>
        /// Returns an iterable collection of indices for which
        /// the linear coefficient is not 0.
        /// </summary>
        /// <returns>
        /// An iterable collection of indices for which
        /// the linear coefficient is not 0.
        /// </returns>
        public IEnumerable<int> NonzeroIndices()
        {
            // Every index is yielded, zero coefficients included, so "nonzero" is an upper bound
            // on the set rather than an exact one.
            for (int i = 0; i < coefficients_.Length; ++i)
            {
                yield return i;
            }
        }

        /// <summary>
        /// Gets the coefficient the the specified index.
        /// </summary>
        public double this[int index]
        {
            get { return coefficients_[index]; }
        }

        /// <summary>
        /// Returns the number of coefficient.
        /// </summary>
        public int NumberOfCoefficients
        {
            get { return coefficients_.Length; }
        }

        /// <summary>
        /// Returns a <see cref="DoubleVector"/> of coefficients.
        /// </summary>
        /// <returns>A <see cref="DoubleVector"/> of coefficients.</returns>
        public DoubleVector AsDoubleVector()
        {
            // Returns the stored vector itself, so changes to it change these coefficients.
            return coefficients_;
        }

        /// <summary>
        /// Returns the dot product of this vector of linear coefficients
        /// and a specified vector.
        /// </summary>
        /// <param name="vector">A vector.</param>
        public double DotProduct(DoubleVector vector)
        {
            return NMathFunctions.Dot(coefficients_, vector);
        }


        /// <summary>
        /// Creates a copy of this object.
        /// </summary>
        /// <returns>Copy of this object.</returns>
        public object Clone()
        {
            return new DenseLinearConstraintCoefficients((DoubleVector)coefficients_.Clone());
        }

        /// <summary>
        /// Determines if this object is equal to the other object.
        /// </summary>
        /// <param name="other">Other objects.</param>
        /// <returns>True if the objects are equal.</returns>
        public bool Equals(ILinearConstraintCoefficients other)
        {
            // Vectors of different lengths are never equal. Since every index is visited, this
            // comparison is exact element by element.
            if (coefficients_.Length != other.NumberOfCoefficients)
            {
                return false;
            }

            foreach (int index in NonzeroIndices())
            {
                if (index >= coefficients_.Length)
                {
                    return false;
                }
                // Uses exact floating-point comparison, so values that differ by rounding compare
                // unequal.
                if (coefficients_[index] != other[index])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns a string that represents this object.
        /// </summary>
        /// <returns>A string that represents this object.</returns>
        public override string ToString()
        {
            return coefficients_.ToString();
        }

        /// <summary>
        /// Keeps the caller's vector without copying it; only Clone makes an independent copy.
        /// </summary>
        DoubleVector coefficients_;
    }
}
