/*
 * Base for two-dimensional FFTs: it checks the rows and columns, decides between CPU and GPU
 * execution, and builds two configurations of one transform. One configuration is laid out
 * column-major and one row-major, so subclasses can pick whichever matches the memory layout of
 * the data they receive. The global ProcessorSharingMethod setting can override the caller's
 * processor request, and a kernel failure during setup falls back to the CPU unless the GPU was
 * forced. Properties read shape, precision, domain and direction from the column-major
 * configuration, and a protected copy constructor clones both configurations with a new direction.
 */
using System;

namespace CenterSpace.NMath.Core {
  [Serializable]
  public abstract class FFT2DBase {
    private const string _T8 = "FFTColMajorConfiguration";
    private const string _T9 = "FFTRowMajorConfiguration";
    private const string _T10 = "FFTRows";
    private const string _T11 = "FFTCols";
    /// <summary>
    /// Configured with lengths {columns, rows}; subclasses use it for column-major matrix storage.
    /// </summary>
    protected FFTConfiguration configColMajor_;
    /// <summary>
    /// Same transform with lengths {rows, columns}, used for row-major storage such as .NET
    /// rectangular arrays.
    /// </summary>
    protected FFTConfiguration configRowMajor_;
    private int rows_;
    private int cols_;

    public FFT2DBase( ProcessorManagement type, FFTDirection direction, FFTPrecision precision, FFTDomain domain, int rows, int columns ) {
      // A zero in either dimension throws before any configuration is built.
      if (rows == 0 || columns == 0) throw new InvalidArgumentException( "FFT2DBase::two-dimensional FFT requires both rows and columns to be greater than zero", rows, columns );

      rows_ = rows;
      cols_ = columns;

      // A sharing method fixed to CPU or GPU replaces the requested type; any other setting leaves
      // the request as passed.
      if (NMathConfiguration.ProcessorSharingMethod == ProcessorManagement.CPU) type = ProcessorManagement.CPU;
      if (NMathConfiguration.ProcessorSharingMethod == ProcessorManagement.GPU) type = ProcessorManagement.GPU;

      try {
        configColMajor_ = new FFTConfiguration( new FFTManagerFactory( type ), direction, precision, domain, 2, new int[] { columns, rows } );
        configRowMajor_ = new FFTConfiguration( new FFTManagerFactory( type ), direction, precision, domain, 2, new int[] { rows, columns } );
      }
      catch (FFTKernelException f) {
        // When the GPU was forced the kernel failure propagates; otherwise both configurations are
        // rebuilt on the CPU with the same shapes.
        if (type == ProcessorManagement.GPU) throw f;
        if (NMathConfiguration.EnableGPULogging) NMathConfiguration.Log( "GPU FFTPool Exception thrown, re-initializing." );
        configColMajor_ = new FFTConfiguration( new FFTManagerFactory( ProcessorManagement.CPU ), direction, precision, domain, 2, new int[] { columns, rows } );
        configRowMajor_ = new FFTConfiguration( new FFTManagerFactory( ProcessorManagement.CPU ), direction, precision, domain, 2, new int[] { rows, columns } );
      }

      if (NMathConfiguration.EnableGPULogging) {
        // Logs which processor the column-major manager actually landed on, which can differ from
        // the request after a fallback.
        if (configColMajor_.Manager.ManagerType == ProcessorType.GPU)
          NMathConfiguration.Log( "GPU 2D FFT:Dimension={0},Precision={1},Domain={2},Length={3}", configColMajor_.Dimension, configColMajor_.Precision, configColMajor_.Domain, configColMajor_.Length );
        else
          NMathConfiguration.Log( "CPU 2D FFT:Dimension={0},Precision={1},Domain={2},Length={3}", configColMajor_.Dimension, configColMajor_.Precision, configColMajor_.Domain, configColMajor_.Length );
      }
    }

    public FFT2DBase( FFTDirection direction, FFTPrecision precision, FFTDomain domain, int rows, int columns ) {
      if (rows == 0 || columns == 0) throw new InvalidArgumentException( "FFT2DBase::two-dimensional FFT requires both rows and columns to be greater than zero", rows, columns );

      rows_ = rows;
      cols_ = columns;
      // Builds both configurations through the kernel's default manager, with no processor choice
      // and no fallback.
      configColMajor_ = new FFTConfiguration( direction, precision, domain, 2, new int[] { columns, rows } );
      configRowMajor_ = new FFTConfiguration( direction, precision, domain, 2, new int[] { rows, columns } );
    }

    /// <summary>
    /// Used by the inverse-transform constructors: both configurations are cloned and only their
    /// direction changes, so shape, precision and scale settings carry over.
    /// </summary>
    protected FFT2DBase( ref FFT2DBase fftbase, FFTDirection direction ) {
      configColMajor_ = (FFTConfiguration)fftbase.configColMajor_.Clone();
      configColMajor_.Direction = direction;
      configRowMajor_ = (FFTConfiguration)fftbase.configRowMajor_.Clone();
      configRowMajor_.Direction = direction;
      rows_ = fftbase.rows_;
      cols_ = fftbase.cols_;
    }

    public int Dimension {
      get { return configColMajor_.Dimension; }
    }

    public FFTPrecision Precision {
      get { return configColMajor_.Precision; }
    }

    public FFTDomain Domain {
      get { return configColMajor_.Domain; }
    }

    public FFTDirection Direction {
      get { return configColMajor_.Direction; }
    }

    public int Rows {
      get { return rows_; }
    }

    public int Columns {
      get { return cols_; }
    }

    public override String ToString() {
      return new String( String.Format( "Direction={0}, Dimensions={1}, Rows={2}, Columns={3}, Precision={4}, Domain={5}",
        Direction, Dimension, Rows, Columns, Precision, Domain ).ToCharArray() );
    }
  }
}
