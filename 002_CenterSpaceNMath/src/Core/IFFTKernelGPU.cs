namespace CenterSpace.NMath.Core
{
	/// <summary>
	///   Defines GPU specific Fast Fourier Transform service methods.
	/// </summary>
	public interface IFFTKernelGPU
	{
		/// <summary>
		///   Computes a forward 1-dimensional FFT on input in place.
		/// </summary>
		/// <param name="manager">FFT manager with <code>DeviceDataPointer</code> set.</param>
		/// <remarks>
		///   The size of <code>xinout</code> is not assumed to be the same as the <see cref="IFFTManager.SignalCount"/>
		///   in <code>manager</code>.
		/// </remarks>
		void Forward1DFFT( IFFTManager manager, double[] xinout, int offset );
		/// <summary>
		/// Single-precision form; as with the double form, the manager must carry a device data
		/// pointer.
		/// </summary>
		void Forward1DFFT( IFFTManager manager, float[] xinout, int offset );
	}
}
