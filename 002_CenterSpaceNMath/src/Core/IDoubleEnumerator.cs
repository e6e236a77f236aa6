using System;
using System.Collections.Generic;
using System.Collections;

namespace CenterSpace.NMath.Core
{
	/// <summary>
	/// Supports a simple iteration over a <see cref="Double"/> collection.
	/// </summary>
	public interface IDoubleEnumerator : IEnumerator
	{
		/// <summary>
		/// Gets the current element in the <see cref="Double"/> collection.
		/// </summary>
		/// <exception cref="IndexOutOfRangeException">The enumerator is
		/// positioned before the first element of the collection.</exception>
		new double Current { get; }
	}
}
