/*
 * Packages a compute device, a processor binding and a crossover table into a private
 * IBridgeKernel implementation. The factory stores the arguments as given, without checks, and
 * callers only ever see the interface.
 */
using System;
using System.Collections.Generic;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Builds the bridge kernel that holds a bridge's binding, device and crossovers.
  /// </summary>
  internal static class BridgeKernelFactory
  {
    public static IBridgeKernel GetBridgeKernel( IComputeDevice device, BridgeManager.ProcessorBinding binding,
      Dictionary<BridgeFunctions, int> crossovers )
    {
      // The crossovers dictionary is held by reference, so later changes to it by the caller show
      // through the kernel.
      return new BridgeKernel { Device = device, ProcessorBinding = binding, Crossovers = crossovers };
    }

    [Serializable]
    private sealed class BridgeKernel : IBridgeKernel
    {
      public BridgeManager.ProcessorBinding ProcessorBinding { get; set; }
      public IComputeDevice Device { get; set; }
      public Dictionary<BridgeFunctions, int> Crossovers { get; set; }
    }
  }
}
