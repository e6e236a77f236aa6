namespace CenterSpace.NMath.Core
{
  /// <summary>Matrix norms.</summary>
  public enum NormType
  {
    OneNorm,
    InfinityNorm,
    InfNorm = InfinityNorm,
    TwoNorm
  }

  /// <summary>
  /// Where a computation runs. A CPU FFT manager reports UNMANAGED, which is also the value the
  /// single-precision readers know as SingleThreaded: both select the CPU's packed layout.
  /// </summary>
  public enum ProcessorType
  {
    CPU,
    GPU,
    UNMANAGED,
    SingleThreaded = UNMANAGED
  }

  /// <summary>Classes of compute device, as the ProcessorType values that devices report.</summary>
  public static class ProcessorClass
  {
    public const ProcessorType Single = ProcessorType.CPU;
    public const ProcessorType Unknown = (ProcessorType)( -1 );
  }

  /// <summary>How work is shared between the CPU and a GPU.</summary>
  public enum ProcessorManagement
  {
    CPU,
    GPU,
    ProblemSize
  }

  /// <summary>Which operands of a matrix product are transposed or conjugate transposed.</summary>
  public enum ProductTransposeOption
  {
    TransposeNone,
    TransposeFirst,
    TransposeSecond,
    TransposeBoth,
    ConjTransposeFirst,
    ConjTransposeSecond,
    ConjTransposeBoth
  }

  /// <summary>The order in which an array holds a matrix's elements.</summary>
  public enum StorageType
  {
    RowMajor,
    ColumnMajor
  }

  /// <summary>Balancing applied before an eigenvalue decomposition.</summary>
  public enum BalanceOption
  {
    None,
    Permute,
    Scale,
    Both
  }

  /// <summary>How a nonnegative least squares solve ended.</summary>
  public enum NonnegLeastSqTermination
  {
    Uninitialized,
    Converged,
    MaxIterationsExceeded,
    UnexpectedError
  }

  /// <summary>The Johnson system transformations.</summary>
  public enum JohnsonTransformationType
  {
    Normal,
    LogNormal,
    Bounded,
    Unbounded
  }

  /// <summary>The status of an Arnoldi eigenvalue solve.</summary>
  public enum ArnoldiSolveStatus
  {
  }
}
