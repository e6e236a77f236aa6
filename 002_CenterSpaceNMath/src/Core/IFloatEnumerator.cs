using System;
using System.Collections.Generic;
using System.Collections;

namespace CenterSpace.NMath.Core
{
	/// <summary>
	/// Supports a simple iteration over a <see cref="System.Single"/> collection.
	/// </summary>
	public interface IFloatEnumerator : IEnumerator
	{
		/// <summary>
		/// Gets the current element in the <see cref="System.Single"/> collection.
		/// </summary>
		/// <exception cref="IndexOutOfRangeException">The enumerator is
		/// positioned before the first element of the collection.</exception>
		new float Current { get; }
	}
}
