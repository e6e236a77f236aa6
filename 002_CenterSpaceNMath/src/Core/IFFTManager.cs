/*
 * Describes an FFT configuration object: precision, domain, lengths, dimension, data stride and
 * offset, signal count and stride, in-place or out-of-place mode, and forward and backward scale
 * factors. It is cloneable and disposable, and it exposes two IntPtr values, DeviceDataPointer and
 * DescriptorHandle.
 */
using System;

namespace CenterSpace.NMath.Core
{
	/// <summary>
	///   Everything FFTManager implements.
	/// </summary>
	public interface IFFTManager : ICloneable, IDisposable
	{
		IFFTManager GetInstance();

		IntPtr DeviceDataPointer { get; }
		IntPtr DescriptorHandle { get; }
		int[] Length { get; }
		FFTPrecision Precision { get; }
		FFTDomain Domain { get; }
		int Dimension { get; }
		bool IsInPlace();
		int DataStride { get; set; }
		int DataOffset { get; set; }
		int SignalCount { get; set; }
		int SignalStride { get; set; }
		void SetInPlace();
		void SetOutOfPlace();
		void SetForwardScale( double scale );
		double GetForwardScaleFactor();
		void SetBackwardScale( double scale );
		double GetBackwardScaleFactor();
		void CommitConfiguration();
		void ConfigureFFTManager( FFTPrecision precision, FFTDomain domain, int[] length, int dimension );
		/// <summary>
		/// This overload adds signalCount and signalDist to the arguments of the first overload.
		/// </summary>
		void ConfigureFFTManager( FFTPrecision precision, FFTDomain domain, int[] length, int dimension, int signalCount, int signalDist );

		/// <summary>
		///   Type identifier of IFFTManager instance.
		/// </summary>
		ProcessorType ManagerType { get; }
	}
}
