using System;

namespace CenterSpace.NMath.Core
{
	/// <summary>
	///  A one-dimensional differentiation method
	/// </summary>
	public interface IDifferentiator : ICloneable
	{
		/// <summary>
		///  Evaluate the derivative of a one-dimensional function at a particular
		///  point.
		/// </summary>
		/// <param name="function">
		/// The one-dimensional function whose derivative is to be approximated.
		/// </param>
		/// <param name="x">The point at which to evaluate the derivative.</param>
		/// <returns>The approximate value of the derivative.</returns>
		double Differentiate( OneVariableFunction function, double x );
	}
}
