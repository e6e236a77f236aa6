using System;
using System.Collections.Generic;
using System.Collections;

namespace CenterSpace.NMath.Core
{
	/// <summary>
	/// Supports a simple iteration over a <see cref="FloatComplex"/>
	/// collection.
	/// </summary>
	public interface IFloatComplexEnumerator : IEnumerator
	{
		/// <summary>
		/// Gets the current element in the
		/// <see cref="FloatComplex"/> collection.
		/// </summary>
		/// <value>
		/// The current element in the collection.
		/// </value>
		/// <exception cref="IndexOutOfRangeException">The enumerator is
		/// positioned before the first element of the collection.</exception>
		new FloatComplex Current { get; }
	}
}
