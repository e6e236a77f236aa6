using System;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
    /// <summary>
    /// Minimization interface for one-variable functions.
    /// This interface declares methods for finding a minimum of a function.  These methods
    /// require computation of the function derivative.
    /// </summary>
    public interface IOneVariableDMinimizer
    {
        /// <summary>
        /// Finds a minimum of a one-variable function.
        /// </summary>
        /// <param name="f">Function to minimize.</param>
        /// <param name="df">Derivative of the function to minimize</param>
        /// <param name="interval">Interval that contains a single minimum.</param>
        /// <returns>Location of a local minimum.</returns>
        /// <remarks>The location of a minimum x follows the convention used by
        /// other NMath Analysis functions.  Namely, |b' - b| &lt; tol'.
        /// </remarks>
        double Minimize( OneVariableFunction f, OneVariableFunction df, Interval interval );

        /// <summary>
        /// Finds the minimum of a one-variable function.
        /// </summary>
        /// <param name="f">Function to minimize.</param>
        /// <param name="df">Derivative of the function to minimize.</param>
        /// <param name="a">The lower bound of an interval that contains a minimum.</param>
        /// <param name="c">The upper bound of an interval that contains a minimum.</param>
        /// <returns>Location of a local minimum.</returns>
        /// <remarks>The location of a minimum x follows the convention used by
        /// other NMath Analysis functions.  Namely, |b' - b| &lt; tol'.
        /// </remarks>
        double Minimize( OneVariableFunction f, OneVariableFunction df, double a, double c );

        /// <summary>
        /// Finds a minimum of a one-variable function given a bracket.
        /// </summary>
        /// <param name="bracket">Bracket containing interval that contains a minimum.</param>
        /// <param name="df">Derivative of the function to minimize.</param>
        /// <returns>Location of a local minimum.</returns>
        /// <remarks>
        /// <para>The location of a minimum x follows the convention used by
        /// other NMath Analysis functions.  Namely, |b' - b| &lt; tol'.
        /// </para>
        /// <para>This method requires the function to be evaluated twice per round.</para>
        /// </remarks>
        double Minimize( Bracket bracket, OneVariableFunction df);

        /// <summary>
        /// Finds the minimum of a one-variable function.
        /// </summary>
        /// <param name="f">Function to minimize.</param>
        /// <param name="df">Derivative of the function to minimize</param>
        /// <param name="a">Lower bound of an interval that contains a minimum.</param>
        /// <param name="b">Mid point.</param>
        /// <param name="c">Upper bound of an interval that contains a minimum.</param>
        /// <returns>Location of a local minimum.</returns>
        /// <remarks>The location of a minimum x follows the convention used by
        /// other NMath Analysis functions.  Namely, |b' - b| &lt; tol'.
        /// <para>This method requires the function to be evaluated twice per round.</para>
        /// </remarks>
        double Minimize( OneVariableFunction f, OneVariableFunction df, double a, double b, double c );
    }
}
