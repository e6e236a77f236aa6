using System;

namespace CenterSpace.NMath.Core
{
	/// <summary>
	///  A one-dimensional integration method
	/// </summary>
	public interface IIntegrator : ICloneable
	{
		/// <summary>
		///  Evaluate the definite integral of a one-dimensional function.
		/// </summary>
		/// <param name="function">A one-dimensional function.</param>
		/// <param name="a">The left endpoint of integration.</param>
		/// <param name="b">The right endpoint of integration.</param>
		/// <returns>The approximate value of the definite integral.</returns>
		double Integrate( OneVariableFunction function, double a, double b );
	}
}
