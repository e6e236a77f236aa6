using System;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
    /// <summary>
    /// Minimization interface for one-variable functions.
    /// This interface declares methods for finding a minimum of a function.  These methods
    /// use the function alone.
    /// </summary>
    public interface IOneVariableMinimizer : ICloneable
    {
        
        /// <summary>
        /// Finds a minimum of a function.
        /// </summary>
        /// <param name="f">Function to minimize.</param>
        /// <param name="interval">Interval that contains a mimium of the function.</param>
        /// <returns>Location of a local minimum.</returns>
        /// <remarks>The location of a minimum x follows the convention used by
        /// other NMath Analysis functions.  Namely, |b' - b| &lt; tol'.
        /// </remarks>
        double Minimize( OneVariableFunction f, Interval interval );

        /// <summary>
        /// Finds a minimum of a function.
        /// </summary>
        /// <param name="f">Function to minimize.</param>
        /// <param name="a">Lower bound of the interval that contains the minimum.</param>
        /// <param name="c">Upper bound of the interval that contains the minimum.</param>
        /// <returns>Location of a local minimum.</returns>
        /// <remarks>The location of a minimum x follows the convention used by
        /// other NMath Analysis functions.  Namely, |b' - b| &lt; tol'.
        /// </remarks>
        double Minimize( OneVariableFunction f, double a, double c );

        /// <summary>
        /// Finds a minimum of a function given a bracket.
        /// </summary>
        /// <param name="bracket">Bracket containing location of minimum.</param>
        /// <returns>Location of a local minimum.</returns>
        /// <remarks>
        /// <para>The location of a minimum x follows the convention used by
        /// other NMath Analysis functions.  Namely, |b' - b| &lt; tol'.
        /// </para>
        /// <para>This method requires the function to be evaluated twice per round.</para>
        /// </remarks>
        double Minimize( Bracket bracket);

        /// <summary>
        /// Finds a minimum of a function.
        /// </summary>
        /// <param name="f">Function to minimize.</param>
        /// <param name="a">Lower bound of an interval that contains a minimum.</param>
        /// <param name="b">Mid point.</param>
        /// <param name="c">Upper bound of an interval that contains a minimum.</param>
        /// <returns>Location of a local minimum.</returns>
        /// <remarks>The location of a minimum x follows the convention used by
        /// other NMath Analysis functions.  Namely, |b' - b| &lt; tol'.
        /// <para>This method requires the function to be evaluated twice per round.</para>
        /// </remarks>
        double Minimize( OneVariableFunction f, double a, double b, double c );
    }
}
