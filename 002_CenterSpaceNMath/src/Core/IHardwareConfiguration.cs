using System;

namespace CenterSpace.NMath.Core
{
	/// <summary>
	/// Platform hardware configuration.
	/// </summary>
	/// <remarks>
	/// <para>
	/// This interface provides information about the hardware of the
	/// platform, in particular, the number of hardware compute devices
	/// available for computing.  Some operations have the capability of
	/// taking advantage of some or all of the available hardware and thereby
	/// performing their computations in parallel, which could result in
	/// significant performance increases.
	/// </para>
	/// <para>
	/// The class implementing this interface is <see cref="HardwareConfiguration"/>.
	/// This class is a singleton object.
	/// </para>
	/// </remarks>
	/// <example>
	/// The following example uses the singleton object <see cref="NMathConfiguration.HardwareConfiguration"/>
	/// to obtain information about the operational environment.
	/// <code>
	/// Console.WriteLine("There are currently {0} GPU devices available",
	///    NMathConfiguration.HardwareConfiguration.NumberOfGPUDevices );
	/// </code>
	/// </example>
	public interface IHardwareConfiguration
	{
		/// <summary>
		/// Returns an array of <see cref="ComputeDevice"/> objects translating
		/// the current devices into C# objects.
		/// </summary>
		IComputeDevice[] Devices { get; }

		/// <summary>
		/// Returns the object that represents the CPU device.
		/// </summary>
		IComputeDevice CPU { get; }

		/// <summary>
		/// The number of devices with a GPU processor available.
		/// </summary>
		/// <value>
		/// A non-negative integer indicating the number of currently available
		/// compute devices.  This number includes all GPU compute devices.
		/// </value>
		/// <remarks>
		/// This number indicates the maximum number of compute devices that one
		/// may request when getting a structure of that many devices.  It does
		/// not include the CPU devices.
		/// </remarks>
		int NumberOfGPUDevices { get; }

		/// <summary>
		/// True if a GPU is available on the platform (not counting any driver
		/// software installed).
		/// </summary>
		/// <value>
		/// <c>true</c> if a GPU is installed on the platform, else <c>false</c>.  This
		/// value is equal to <c><see cref="NumberOfGPUDevices"/> > 0</c>
		/// </value>
		bool IsGpuInstalled { get; }

		/// <summary>
		/// Returns the <see cref="ProcessorType"/> of the identified device.
		/// </summary>
		/// <param name="deviceNumber">
		/// A zero-index against the entire array of devices (this.Devices).
		/// </param>
		/// <returns>The type of processor.</returns>
		ProcessorType GetProcessorClass( int deviceNumber );

		/// <summary>
		/// Returns the device with the given zero-indexed number.
		/// </summary>
		/// <returns>An <see cref="IComputeDevice"/>.</returns>
		IComputeDevice GetDevice( int deviceNumber );

		/// <summary>
		/// Checks whether a particular device number is valid.
		/// </summary>
		/// <returns>True if the device number is in the range 0 through Devices.Length - 1.</returns>
		bool IsDeviceNumberValid( int deviceNumber );
	}
}
