using System;
using ArnoldiSupport;

namespace CenterSpace.NMath.Core
{
  public static partial class NMathKernel
  {
    private static readonly IHardwareConfiguration hardwareConfiguration_ = new CpuHardwareConfiguration();

    /// <summary>
    /// The compute devices of this machine: the CPU alone, as device number -1 (a device number
    /// below zero binds a bridge to the CPU). There is no GPU, so GPUCount is 0.
    /// </summary>
    public static IHardwareConfiguration HardwareConfiguration
    {
      get { return hardwareConfiguration_; }
    }

    private sealed class CpuHardwareConfiguration : IHardwareConfiguration
    {
      private readonly CpuDevice cpu_ = new CpuDevice();

      public IComputeDevice[] Devices { get { return new IComputeDevice[] { cpu_ }; } }
      public IComputeDevice CPU { get { return cpu_; } }
      public int NumberOfGPUDevices { get { return 0; } }
      public bool IsGpuInstalled { get { return false; } }
      public ProcessorType GetProcessorClass( int deviceNumber ) { return ProcessorType.CPU; }
      public IComputeDevice GetDevice( int deviceNumber ) { return cpu_; }
      public bool IsDeviceNumberValid( int deviceNumber ) { return deviceNumber == cpu_.DeviceNumber; }
    }

    /// <summary>
    /// The CPU as a compute device. Serializable because a saved Bridge holds its device.
    /// </summary>
    [Serializable]
    private sealed class CpuDevice : IBridgedComputeDevice
    {
      public ProcessorType ProcessorClass { get { return ProcessorType.CPU; } }
      public int DeviceNumber { get { return -1; } }
      public String DeviceName { get { return "CPU"; } }
      public UInt64 TotalGlobalMemory { get { return 0; } }
      public Bridge AssignedBridge { get; set; }
    }
  }
}
