using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Represents an abstract concept of a stream of random numbers. User need not be concerned
  /// with an object of this type, instead use one of the classes that inherit from this one.
  /// </summary>
  [CenterSpace.NMath.Core.VersionAttribute( CenterSpace.NMath.Core.VersionAttribute.Value.v20 )]
  public abstract class AbstractRandomNumberStream : RandomNumberStream
  {
    private IntPtr stateData_;

    /// <summary>
    /// Creates an abstract random number stream. Internal use.
    /// </summary>
    /// <param name="rand">An abstract method for genrating random numbers.</param>
    public AbstractRandomNumberStream(Func<double> rand )
    {
      // The native stream calls back into the managed rand delegate; 100 and the [0, 1] bounds are
      // passed as given.
      stateData_ = NMathKernel.RandGenKernel.NewAbstractStream( ref stream_, 100, 0.0, 1.0, rand );
    }

    ~AbstractRandomNumberStream()
    {
      // The finalizer releases the native state; no Dispose path is shown, so release waits for
      // garbage collection.
      NMathKernel.RandGenKernel.FreeUnmanagedMemory(stateData_);
    }
  }
}
