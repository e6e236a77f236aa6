/*
 * Base for one-dimensional FFTs that keeps two configurations of the same length, precision and
 * domain: ipconfig_ set for in-place transforms and ofpconfig_ for out-of-place ones. A subclass
 * picks a manager by whether input and output share storage. Constructors either use the kernel's
 * default manager, choose CPU or GPU with a CPU fallback on kernel failure, clone an existing
 * configuration, or copy another FFT with a new direction. The read-only properties all report
 * from ipconfig_.
 */
using System;

namespace CenterSpace.NMath.Core {
  [Serializable]
  public abstract class FFTBase {
    private const string _T1 = "FFTConfiguration";
    /// <summary>
    /// Holds the processor request after the global override; only the constructor taking a
    /// ProcessorManagement sets it.
    /// </summary>
    protected ProcessorManagement processorRequest_;
    protected FFTConfiguration ipconfig_;
    protected FFTConfiguration ofpconfig_;

    protected FFTBase( FFTDirection direction, FFTPrecision precision, FFTDomain domain, int fftlength ) {
      // A zero length throws; the same one-element dims array then feeds both configurations.
      if (fftlength == 0) throw new InvalidArgumentException( "FFT::FFT length must be greater than zero" );

      int[] dims = new int[] { fftlength };

      ipconfig_ = new FFTConfiguration( direction, precision, domain, 1, dims );
      ipconfig_.InPlace = true;
      ofpconfig_ = new FFTConfiguration( direction, precision, domain, 1, dims );
      ofpconfig_.InPlace = false;
    }

    protected FFTBase( ProcessorManagement type, FFTDirection direction, FFTPrecision precision, FFTDomain domain, int fftlength ) {
      if (fftlength == 0) throw new InvalidArgumentException( "FFT::FFT length must be greater than zero" );

      int[] dims = new int[] { fftlength };

      // The global sharing method wins over the caller's request when it is fixed to CPU or GPU.
      if (NMathConfiguration.ProcessorSharingMethod == ProcessorManagement.CPU) type = ProcessorManagement.CPU;
      if (NMathConfiguration.ProcessorSharingMethod == ProcessorManagement.GPU) type = ProcessorManagement.GPU;
      processorRequest_ = type;

      try {
        ipconfig_ = new FFTConfiguration( new FFTManagerFactory( type ), direction, precision, domain, 1, dims );
        ipconfig_.InPlace = true;
        ofpconfig_ = new FFTConfiguration( new FFTManagerFactory( type ), direction, precision, domain, 1, dims );
        ofpconfig_.InPlace = false;
      }
      catch (FFTKernelException f) {
        // A forced GPU request rethrows; otherwise both configurations are rebuilt on the CPU with
        // the same in-place flags.
        if (type == ProcessorManagement.GPU) throw f;
        if (NMathConfiguration.EnableGPULogging) NMathConfiguration.Log( "GPU FFTPool Exception thrown, re-initializing." );
        ipconfig_ = new FFTConfiguration( new FFTManagerFactory( ProcessorManagement.CPU ), direction, precision, domain, 1, dims );
        ipconfig_.InPlace = true;
        ofpconfig_ = new FFTConfiguration( new FFTManagerFactory( ProcessorManagement.CPU ), direction, precision, domain, 1, dims );
        ofpconfig_.InPlace = false;
      }

      if (NMathConfiguration.EnableGPULogging) {
        if (ipconfig_.Manager.ManagerType == ProcessorType.GPU)
          NMathConfiguration.Log( "GPU 1D FFT:Dimension={0},Precision={1},Domain={2},Length={3}", ipconfig_.Dimension, ipconfig_.Precision, ipconfig_.Domain, ipconfig_.Length );
        else
          NMathConfiguration.Log( "CPU 1D FFT:Dimension={0},Precision={1},Domain={2},Length={3}", ipconfig_.Dimension, ipconfig_.Precision, ipconfig_.Domain, ipconfig_.Length );
      }
    }

    protected FFTBase( FFTConfiguration config ) {
      // The caller's configuration is cloned rather than shared; ofpconfig_ starts as a copy of
      // the in-place one and is then switched out of place.
      ipconfig_ = (FFTConfiguration)config.Clone();
      ipconfig_.InPlace = true;
      ofpconfig_ = (FFTConfiguration)ipconfig_.Clone();
      ofpconfig_.InPlace = false;
    }

    protected FFTBase( ref FFTBase fftbase, FFTDirection direction ) {
      // The direction is set before ofpconfig_ is cloned from ipconfig_, so both copies carry the
      // new direction and the source's settings, differing only in the in-place flag.
      ipconfig_ = (FFTConfiguration)fftbase.ipconfig_.Clone();
      ipconfig_.Direction = direction;
      ofpconfig_ = (FFTConfiguration)ipconfig_.Clone();
      ofpconfig_.InPlace = false;
      ofpconfig_.Direction = direction;
    }

    public int Length {
      get { return ipconfig_.Length; }
    }

    public int Dimension {
      get { return ipconfig_.Dimension; }
    }

    public FFTPrecision Precision {
      get { return ipconfig_.Precision; }
    }

    public FFTDomain Domain {
      get { return ipconfig_.Domain; }
    }

    public FFTDirection Direction {
      get { return ipconfig_.Direction; }
    }

    public ProcessorType Processor {
      // Reports the processor the in-place manager actually uses, which after a fallback can be
      // the CPU even when the GPU was requested.
      get { return ipconfig_.Manager.ManagerType; }
    }

    public override String ToString() {
      return new String( String.Format( "Direction={0}, Dimension={1}, Length={2}, Precision={3}, Domain={4}",
        Direction, Dimension, Length, Precision, Domain ).ToCharArray() );
    }
  }
}
