using System;
using System.Collections.Generic;
using System.Collections;

namespace CenterSpace.NMath.Core
{
	/// <summary>
	/// Supports a simple iteration over a <see cref="DoubleComplex"/>
	/// collection.
	/// </summary>
	public interface IDoubleComplexEnumerator : System.Collections.IEnumerator
	{
		/// <summary>
		/// Gets the current element in the
		/// <see cref="DoubleComplex"/> collection.
		/// </summary>
		/// <value>
		/// The current element in the collection.
		/// </value>
		/// <exception cref="IndexOutOfRangeException">The enumerator is
		/// positioned before the first element of the collection.</exception>
		new DoubleComplex Current { get; }
	}
}
