/*
 * Wraps an FFT manager, which holds length, precision, domain, dimension, strides, offsets, scale
 * factors and in-place mode, and adds the transform direction, which lives only here. Constructors
 * obtain a manager from a processor-aware factory or from the kernel's default, then configure it.
 * Clone copies the manager and direction so each FFT object can own its configuration.
 */
using System;

namespace CenterSpace.NMath.Core
{
  [Serializable]
  public sealed class FFTConfiguration : ICloneable {
    private const string _T1 = "FFTManager";
    private const string _T2 = "FFTDirecion";
    private IFFTManager manager_;
    private FFTDirection direction_;

    internal FFTConfiguration( FFTManagerFactory factory, FFTDirection direc, FFTPrecision pre, FFTDomain dom, int di, int[] len ) {
      // For one dimension the factory gets (length, 1); for two it gets both entries of len in
      // order, so callers must pass two lengths when di is 2.
      if (di == 1) manager_ = factory.GetInstance( len[0], 1, pre, dom, di );
      else if (di == 2) manager_ = factory.GetInstance( len[0], len[1], pre, dom, di );
      else
        throw new InvalidArgumentException( "Dimension not supported." );

      try {
        manager_.ConfigureFFTManager( pre, dom, len, di );
      }
      catch (FFTKernelException f) {
        // Kernel failures are passed up so the FFT base classes can retry on the CPU.
        throw f;
      }

      direction_ = direc;
    }

    internal FFTConfiguration( FFTDirection direc, FFTPrecision pre, FFTDomain dom, int di, int[] len ) {
      // Uses the kernel's default manager without checking the dimension; the manager's configure
      // call receives di as given.
      manager_ = NMathKernel.FFTManagerKernel.GetInstance();
      manager_.ConfigureFFTManager( pre, dom, len, di );
      direction_ = direc;
    }

    /// <summary>
    /// This public constructor supports only one dimension; any other value throws.
    /// </summary>
    public FFTConfiguration( FFTDirection direction, FFTPrecision precision, FFTDomain domain, int dimension, int fftlength ) {
      if (dimension == 1) {
        int[] len = { fftlength };
        manager_ = NMathKernel.FFTManagerKernel.GetInstance();
        manager_.ConfigureFFTManager( precision, domain, len, dimension );
        direction_ = direction;
      }
      else {
        throw new InvalidArgumentException( "Dimension not supported." );
      }
    }

    private FFTConfiguration( FFTConfiguration config ) {
      // The manager is obtained through its own Clone rather than shared by reference with the
      // source configuration.
      manager_ = (IFFTManager)config.manager_.Clone();
      direction_ = config.direction_;
    }

    public int Length {
      get { return manager_.Length[0]; }
    }

    public FFTPrecision Precision {
      get { return manager_.Precision; }
    }

    public FFTDomain Domain {
      get { return manager_.Domain; }
    }

    public int Dimension {
      get { return manager_.Dimension; }
    }

    public FFTDirection Direction {
      get { return direction_; }
      set { direction_ = value; }
    }

    public int DataStride {
      get { return manager_.DataStride; }
      set {
        manager_.DataStride = value;
        // For a negative stride on a 1D transform the offset is derived: length 8 with stride -2
        // gives 8 * 2 - 1 = 15.
        if (DataStride < 0) {
          if (Dimension == 1) manager_.DataOffset = (Length * DataStride * -1) - 1;
        }
      }
    }

    public int DataOffset {
      get { return manager_.DataOffset; }
      set {
        manager_.DataOffset = value;
        // In the same case the value just written is replaced by the derived offset, so a caller's
        // offset only sticks while the stride is non-negative or the transform is 2D.
        if (DataStride < 0) {
          if (Dimension == 1) manager_.DataOffset = (Length * DataStride * -1) - 1;
        }
      }
    }

    public int SignalCount {
      get { return manager_.SignalCount; }
      set { manager_.SignalCount = value; }
    }

    public int SignalStride {
      get { return manager_.SignalStride; }
      set { manager_.SignalStride = value; }
    }

    public double ForwardScaleFactor {
      get { return manager_.GetForwardScaleFactor(); }
      set { manager_.SetForwardScale( value ); }
    }

    public double BackwardScaleFactor {
      get { return manager_.GetBackwardScaleFactor(); }
      set { manager_.SetBackwardScale( value ); }
    }

    public bool InPlace {
      get { return manager_.IsInPlace(); }
      set {
        if (value) manager_.SetInPlace();
        else manager_.SetOutOfPlace();
      }
    }

    internal IFFTManager Manager {
      get { return manager_; }
    }

    public object Clone() {
      return new FFTConfiguration( this );
    }
  }
}
