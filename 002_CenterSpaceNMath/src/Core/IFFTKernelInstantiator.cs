namespace CenterSpace.NMath.Core
{
	/// <summary>
	///   Interface for factory of <see cref="IFFTKernel"/> instances.
	/// </summary>
	public interface IFFTKernelInstantiator
	{
		/// <summary>
		/// Instantiate an <see cref="IFFTKernel"/> instance.
		/// </summary>
		/// <returns>An instance of a class implementing <see cref="IFFTKernel"/>.</returns>
		IFFTKernel CreateKernel();
	}
}
