using System;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
    /// <summary>
    /// Root-finding interface for one-dimensional functions.
    /// </summary>
    /// <remarks>
    /// Contains methods for finding a root of a function when
    /// given an interval containing a root and the function's derivative.
    /// </remarks>
    public interface IOneVariableDRootFinder : ICloneable
    {
        /// <summary>
        /// Returns a root of a given function given its derivative and a bounding interval.
        /// </summary>
        /// <param name="f">Function.</param>
        /// <param name="df">Derivative of function.</param>
        /// <param name="interval">Interval that contains a root.</param>
        /// <returns>The location of a root.</returns>
        double Find( OneVariableFunction f,
            OneVariableFunction df,
            Interval interval );

        /// <summary>
        /// Returns a root of a one-variable function given an interval containing it.
        /// </summary>
        /// <param name="f">Function.</param>
        /// <param name="interval">Interval that contains a root.</param>
        /// <returns>Location of a root.</returns>
        double Find( OneVariableFunction f,
            Interval interval );

        /// <summary>
        /// Returns a root of a function given its derivative and bounds containing
        /// a root.
        /// </summary>
        /// <param name="f">Function.</param>
        /// <param name="df">Derivative of function.</param>
        /// <param name="lower">Lower bound of the interval that contains a root.</param>
        /// <param name="upper">Upper bound of the interval that contains a root.</param>
        /// <returns>Location of a root.</returns>
        double Find( OneVariableFunction f,
            OneVariableFunction df,
            double lower,
            double upper );

        /// <summary>
        /// Returns a root of a function given bounds containing a root.
        /// </summary>
        /// <param name="f">Function.</param>
        /// <param name="lower">Lower bound of the interval that contains a root.</param>
        /// <param name="upper">Upper bound of the intevral that contains a root.</param>
        /// <returns>Location of a root.</returns>
        double Find( OneVariableFunction f,
            double lower,
            double upper );
    }
}
