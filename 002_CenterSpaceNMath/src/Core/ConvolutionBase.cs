/*
 * Holds the geometry shared by one-dimensional convolutions: a kernel read from a base array at an
 * offset and a stride that may be negative, a fixed data length, and the output length derived
 * from them. Float1DConvolution and FloatComplex1DConvolution store a native task in xtaskManager_
 * after this constructor runs. Dispose or the finalizer deletes that task once through the
 * convolution kernel. TrimConvolution cuts a full-length result down to a chosen window.
 */
using System;

namespace CenterSpace.NMath.Core
{
  [Serializable()]
  public abstract class ConvolutionBase
  {
    #region Constructor

    protected ConvolutionBase( int kernellength, int kerneloffset, 
      int kernelstride, int datalength )
    {
      kernellength_ = kernellength;
      kerneloffset_ = kerneloffset;
      kernelstride_ = kernelstride;
      ylength_ = datalength;
      // The output length uses KernelShape, not the whole kernel array length: kernel shape 5 and
      // data 10 give 14.
      zlength_ = KernelShape + datalength - 1;
    }

    #endregion // Constructor


    #region IDisposable Members

    /// <summary>
    /// Destructor for Dim1Convolution instances.
    /// </summary>
    ~ConvolutionBase()
    {
      Dispose( false );
    }

    /// <summary>
    /// IDisposable Dispose() implementation for Dim1Convolution instances.
    /// </summary>
    public void Dispose()
    {
      Dispose( true );
      GC.SuppressFinalize( this );
    }

    /// <summary>
    /// Both the finalizer path and an explicit Dispose delete the native task; disposed_ stops a
    /// second call from deleting it again. Only the explicit path clears the reference.
    /// </summary>
    private void Dispose( bool disposing )
    {
      if ( !disposed_ )
      {
        if ( xtaskManager_ != null )
        {
          NMathKernel.ConvolutionKernel.ConvDeleteTask( 
            xtaskManager_ );
        }
        if ( disposing )
        {
          xtaskManager_ = null;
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
    /// Shape of kernel used in convolution.
    /// </summary>
    public int KernelShape
    {
      get
      {     
        // Counts the kernel elements the stride visits. A positive stride walks up from the offset
        // to the end of the array: length 10, offset 1, stride 3 gives ceil(9/3) = 3. A negative
        // stride walks down to index 0: offset 4, stride -2 gives ceil(5/2) = 3, for indices 4, 2
        // and 0.
        if ( kernelstride_ > 0 )
        {
          return (int) Math.Ceiling(
            (double)( kernellength_ - kerneloffset_)/
            (double)( kernelstride_ ) );
        }
        else
        {
          return (int) Math.Ceiling(
            (double)( kerneloffset_ + 1 )/
            (double)( -1 * kernelstride_ ) );
        }
      }
    }

    /// <summary>
    /// Length of data array to be convolved.
    /// </summary>
    public int DataLength
    {
      get { return ylength_; }
    }

    /// <summary>
    /// Length of convolution.
    /// </summary>
    public int Length
    {
      get { return zlength_; }
    }

    protected virtual T TrimConvolution<T>( T z, Windowing opt ) 
      where T : ISliceable<T>
    {    
      if ( opt == Windowing.CenterWindow )
      {
        // Keeps DataLength outputs around the middle. Length 14 and DataLength 10 give a start of
        // ceil(4/2) = 2 and a window from 2 to 11; an odd surplus of 3 rounds the start up to 2.
        int startIndex = (int) Math.Ceiling((Length - DataLength)/2.00);
        Range window = new Range( startIndex,
          DataLength - 1 + startIndex );
        
        return z[window];
      }
      else if ( opt == Windowing.FullKernelOverlap )
      {
        Range window;

        // Keeps only the outputs where the shorter operand lies fully inside the longer one. Shape
        // 5, data 10 and Length 14 give 4 to 9; shape 12, data 10 and Length 21 give 9 to 11.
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

    protected ConvolutionMode mode_;
    /// <summary>
    /// Refers to a native task and is skipped by serialization, so it has to be rebuilt after
    /// deserialization.
    /// </summary>
    [NonSerialized()] protected IConvCorrManager xtaskManager_;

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
