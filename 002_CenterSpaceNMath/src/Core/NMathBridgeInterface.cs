using System;
using System.Collections.Generic;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Bridge service provider interface.
  /// </summary>
  public interface IBridgeKernel
  {
    #region Execution Control Properties

    /// <summary>
    /// Gets or sets the processor binding option.
    /// </summary>
    /// <value>The processor binding option.</value>
    BridgeManager.ProcessorBinding ProcessorBinding { get; set; }

    /// <summary>
    /// The current active compute device.
    /// </summary>
    IComputeDevice Device { get; set; }    

    /// <summary>
    /// Gets or sets the <see cref="Dictionary&lt;BridgeFunctions, int&gt;"/> identifying crossover points between
    /// CPU only compute and GPU/CPU compute functions.
    /// </summary>
    /// <value>For example, the number of elements in a vector that defines the crossover size between CPU and GPU
    /// computation.</value>
    Dictionary<BridgeFunctions, int> Crossovers { get; set; }
    #endregion

  }

  /// <summary>
  /// GPU compute device provider interface.
  /// </summary>
  public interface IComputeDevice 
  {
    #region Device Capability Properties    
    /// <summary>
    /// Specifies whether the device is a CPU or GPU.
    /// </summary>
    ProcessorType ProcessorClass { get; }

    /// <summary>
    /// Gets the device number.
    /// </summary>
    /// <value>The device number.</value>
    int DeviceNumber { get; }

    /// <summary>
    /// Gets the name of the device.
    /// </summary>
    /// <value>The name of the device.</value>
    String DeviceName { get; }

    /// <summary>
    /// The total amount of memory available for computations.
    /// </summary>
    /// <returns>The total amount of global memory.</returns>
    UInt64 TotalGlobalMemory { get; }
    #endregion
  }
}
