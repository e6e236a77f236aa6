/*
 * Holds one record of a bridge routing decision: local time, managed thread id, device number,
 * operation, target processor and a message. Its two-line text form is what gets written to the
 * bridge log.
 */
using System;
using System.Threading;
using System.Management;
using ArnoldiSupport;
namespace CenterSpace.NMath.Core
{
  class BridgeLogEntry
  {
    /// <summary>
    /// Fixed texts for the Message field, one per kind of routing event.
    /// </summary>
    internal const string MESSAGE_CPU_ONLY = "All computations routed to CPU";
    internal const string MESSAGE_BELOW_THRESHOLD = "Below threshold";
    internal const string MESSAGE_ABOVE_THRESHOLD = "Above threshold";
    internal const string MESSAGE_FFT_BELOW_THRESHOLD = "Constructed FFT, Below threshold";
    internal const string MESSAGE_FFT_ABOVE_THRESHOLD = "Constructed FFT, Above threshold";
    internal const string MESSAGE_EXECUTING_FUNCTION = "Executing function";

    /// <summary>
    /// Stamps the entry with the current local time and the calling thread's managed id, then
    /// passes everything on to the full constructor.
    /// </summary>
    internal BridgeLogEntry( int deviceNumber, BridgeFunctions operation,
      ProcessorType routing, string message )
      : this( DateTime.Now, Thread.CurrentThread.ManagedThreadId, deviceNumber, operation, 
      routing, message )
    {
    }

    internal BridgeLogEntry( DateTime date, int managedThreadId, int deviceNumber, 
      BridgeFunctions operation, ProcessorType routing, string message )
    {
      Date = date;
      ManagedThreadId = managedThreadId;
      DeviceNumber = deviceNumber;
      Operation = operation;
      Routing = routing;
      Message = message;
    }

    internal DateTime Date { get; set; }
    internal int ManagedThreadId { get; set; }
    internal int DeviceNumber { get; set; }
    internal BridgeFunctions Operation { get; set; }
    internal ProcessorType Routing { get; set; }
    internal string Message { get; set; }

    public override string ToString()
    {
      // The date is turned into text with the looked-up pattern before formatting, and the second
      // line is indented by three spaces.
      return string.Format( ResourceLookup._("{0:G} (thread {1}), device {2},\r\n   operation {3} to " +
        "{4}, {5}"),Date.ToString( ResourceLookup._("M/d/yyyy h:mm:ss.ff tt")), ManagedThreadId, DeviceNumber,
        Operation, Routing, Message);
    }
  }
}
