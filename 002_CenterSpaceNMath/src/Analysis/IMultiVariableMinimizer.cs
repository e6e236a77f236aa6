using System;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
    /// <summary>
    /// Minimization interface for multivariable functions that uses the function alone.
    /// </summary>
    public interface IMultiVariableMinimizer : ICloneable
    {
        /// <summary>
        /// Minimizes a function in N variables and returns the location of the minimum.
        /// </summary>
        /// <param name="f">Function to minimize.</param>
        /// <param name="x">Starting location for the search.</param>
        /// <returns>The location of the minimum.</returns>
        DoubleVector Minimize( MultiVariableFunction f, DoubleVector x );
    }
}
