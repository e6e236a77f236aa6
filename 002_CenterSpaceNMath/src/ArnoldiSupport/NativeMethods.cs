using System;
using System.Collections.Generic;
using System.Threading;

namespace ArnoldiSupport
{
  /// <summary>
  /// The semaphore calls SemaphoreHandle makes, done with managed semaphores so that they work
  /// on every runtime. The handle returned is the semaphore's own wait handle, kept alive here.
  /// </summary>
  internal static class NativeMethods
  {
    private static readonly Dictionary<IntPtr, Semaphore> semaphores_ = new Dictionary<IntPtr, Semaphore>();

    internal static IntPtr CreateSemaphore( IntPtr attributes, int initialCount, int maximumCount, string name )
    {
      Semaphore semaphore = name == null ? new Semaphore( initialCount, maximumCount )
        : new Semaphore( initialCount, maximumCount, name );
      IntPtr handle = semaphore.SafeWaitHandle.DangerousGetHandle();
      lock( semaphores_ ) semaphores_[handle] = semaphore;
      return handle;
    }

    internal static bool ReleaseSemaphore( IntPtr handle, int releaseCount, out int previousCount )
    {
      previousCount = 0;
      Semaphore semaphore;
      lock( semaphores_ )
        if( !semaphores_.TryGetValue( handle, out semaphore ) ) return false;
      try
      {
        previousCount = semaphore.Release( releaseCount );
        return true;
      }
      catch( SemaphoreFullException )
      {
        return false;
      }
    }
  }
}
