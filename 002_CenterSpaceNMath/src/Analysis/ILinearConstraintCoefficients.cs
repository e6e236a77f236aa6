using System;
using System.Collections.Generic;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
    /// <summary>
    /// The coefficients of a linear constraint.
    /// </summary>
    public interface ILinearConstraintCoefficients : ICloneable, IEquatable<ILinearConstraintCoefficients>
    {
        /// <summary>
        /// Gets the coefficient at the given index.
        /// </summary>
        /// <param name="index">Index of the coefficient.</param>
        /// <returns>The coefficient.</returns>
        double this[int index] { get; }

        /// <summary>
        /// Gets the number of coefficients.
        /// </summary>
        int NumberOfCoefficients { get; }

        /// <summary>
        /// Returns the coefficients as a vector.
        /// </summary>
        /// <returns>A vector of the coefficients.</returns>
        DoubleVector AsDoubleVector();

        /// <summary>
        /// Returns the indices of the nonzero coefficients.
        /// </summary>
        /// <returns>The indices of the nonzero coefficients.</returns>
        IEnumerable<int> NonzeroIndices();

        /// <summary>
        /// Returns the dot product of the coefficients with a vector.
        /// </summary>
        /// <param name="v">The vector.</param>
        /// <returns>The dot product.</returns>
        double DotProduct( DoubleVector v );
    }
}
