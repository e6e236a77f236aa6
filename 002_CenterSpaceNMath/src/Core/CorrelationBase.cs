/*
 * Holds the shared geometry and native-task lifetime for one-dimensional correlations. Kernel
 * offset and stride choose which base-array elements are used, KernelShape counts them, and the
 * constructor sizes the output from that count. Subclasses store a task in xtask_, and Dispose or
 * the finalizer deletes it through the correlation kernel. TrimCorrelation slices a full result
 * down to a window.
 */
using System;

namespace CenterSpace.NMath.Core
{
  [Serializable()]
  public abstract class CorrelationBase
  {
    #region Constructor

    protected CorrelationBase( int kernellength, int kerneloffset, 
      int kernelstride, int datalength )
    {
      kernellength_ = kernellength;
      kerneloffset_ = kerneloffset;
      kernelstride_ = kernelstride;
      ylength_ = datalength;
      // As in convolution, this counts only the kernel elements the stride visits. Array 10,
      // offset 1, stride 3 gives shape 3, so data 8 gives Length 10.
      zlength_ = KernelShape + datalength - 1;
    }

    #endregion // Constructor


    #region IDisposable Members

    ~CorrelationBase()
    {
      Dispose( false );
    }


    public void Dispose()
    {
      Dispose( true );
      GC.SuppressFinalize( this );
    }

    /// <summary>
    /// disposed_ stops the native task from being deleted twice. The finalizer path still deletes
    /// the task but leaves the field set.
    /// </summary>
    private void Dispose( bool disposing )
    {
      if ( !disposed_ )
      {
        if ( xtask_ != null )
        {
          NMathKernel.CorrelationKernel.CorrDeleteTask( xtask_ );
        }
        if ( disposing )
        {
          xtask_ = null;
        }

        disposed_ = true;
      }
    }
    #endregion

    #region Public Properites
    /// <summary>
    /// Length of kernel.
    /// </summary>
    public int KernelLength
    {
      get { return kernellength_; }
    }

    /// <summary>
    /// Shape of kernel used in correlation.
    /// </summary>
    public int KernelShape
    {
      get
      {
        // A negative stride counts elements from the offset down to index 0, so offset 5 with
        // stride -2 gives ceil(6/2) = 3.
        if ( kernelstride_ > 0 )
        {
          return (int)Math.Ceiling(
            (double)( kernellength_ - kerneloffset_ )/
            (double)( kernelstride_ ) );
        }
        else
        {
          return (int)Math.Ceiling(
            (double)( kerneloffset_ + 1 )/
            (double)( -1 * kernelstride_ ) );
        }
      }
    }

    /// <summary>
    /// Length of data array to be correlated.
    /// </summary>
    public int DataLength
    {
      get { return ylength_; }
    }

    /// <summary>
    /// Length of correlation.
    /// </summary>
    public int Length
    {
      get { return zlength_; }
    }

    protected virtual T TrimCorrelation<T>( T z, Windowing opt ) 
      where T : ISliceable<T>
    {    
      if ( opt == Windowing.CenterWindow )
      {
        // With Length 10 and DataLength 8, the start is ceil(2/2) = 1, so the window runs from 1
        // to 8.
        int startIndex = (int) Math.Ceiling((Length - DataLength)/2.00);
        Range window = new Range( startIndex,
          DataLength - 1 + startIndex );
        
        return z[window];
      }
      else if ( opt == Windowing.FullKernelOverlap )
      {
        Range window;

        // When the kernel shape exceeds the data length, the roles swap and the data length sets
        // both ends of the window instead.
        if ( KernelShape <= DataLength )
        {
          window = new Range( KernelShape - 1,
            Length - ( KernelShape ));
        }
        else
        {
          window = new Range( DataLength - 1, 
            Length - ( DataLength ));
        }

        return z[window];
      }
      else
      {
        return z;
      }
    }

    
    [Serializable()]
    public enum Windowing
    {
      Unwindowed = 0,
      CenterWindow = 1,
      FullKernelOverlap = 2
    }

    protected CorrelationMode mode_;
    /// <summary>
    /// Excluded from serialization because it refers to a native task; each subclass recreates it
    /// on deserialization.
    /// </summary>
    [NonSerialized()] protected IConvCorrManager xtask_;

    #endregion

    #region Private Fields

    private int kernellength_;
    protected int kerneloffset_;
    protected int kernelstride_;
    private int ylength_;
    private int zlength_;

    private bool disposed_ = false;

    #endregion
  }
}
