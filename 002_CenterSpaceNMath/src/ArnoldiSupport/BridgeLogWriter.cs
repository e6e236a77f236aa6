using System.IO;
using CenterSpace.NMath.Core;

namespace ArnoldiSupport
{
  internal class BridgeLogWriter
  {
    // Writes one log entry to the writer and flushes it, one thread at a time.
    internal static void WriteEntry( BridgeLogEntry entry, TextWriter writer )
    {
      // Locking on the writer serializes entries from threads that share it, so lines do not
      // interleave.
      lock ( writer )
      {
        writer.WriteLine( entry );
        writer.Flush();
      }
    }
  }
}
