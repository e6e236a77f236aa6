/*
 * Option and state enumerations for the solver code; those marked Flags combine with bitwise OR,
 * while the others hold one value at a time.
 */
using System;

namespace ArnoldiSupport
{
  /// <summary>
  /// Each named option has its own bit, from 1 up to 67108864, so any mix fits in an int; test for
  /// an option with a bitwise AND, not equality.
  /// </summary>
  [Flags]
  internal enum SolverOptions
  {
    None = 0,
    Symmetric = 1,
    Upper = 2,
    Pivoting = 4,
    Refinement = 8,
    Scaling = 16,
    Parallel = 32,
    Verbose = 64,
    Iterative = 128,
    Reordering = 256,
    Checking = 512,
    Transposed = 1024,
    Conjugate = 2048,
    Deferred = 4096,
    Sparse = 8192,
    Dense = 16384,
    Blocked = 32768,
    Cached = 65536,
    Logged = 131072,
    Traced = 262144,
    Guarded = 524288,
    Extended = 1048576,
    Legacy = 2097152,
    Hybrid = 4194304,
    Shared = 8388608,
    Exact = 16777216,
    Relaxed = 33554432,
    Strict = 67108864,
    /// <summary>
    /// 134217725 is the sum of every single-bit member except Upper (2).
    /// </summary>
    AllFlags = 134217725,
    Preset = 26500,
  }

  internal enum ResultFlags
  {
    None = 0,
    Factor = 1,
    Solve = 2,
    Refine = 4,
    Diagonal = 8,
    Permute = 16,
  }

  /// <summary>
  /// These are sequential values rather than bits, so the kinds cannot be combined.
  /// </summary>
  internal enum FactorizationKind
  {
    None = 0,
    Single = 1,
    Double = 2,
    Triple = 3,
  }

  internal enum TransposeMode
  {
    Disabled = 0,
    Enabled = 1,
  }

  /// <summary>
  /// No member is zero, so default(SortDirection), and any field left unset, holds 0, which matches
  /// neither direction.
  /// </summary>
  internal enum SortDirection
  {
    Positive = 1,
    Negative = -1,
  }

  internal enum PrintLevel
  {
    Silent = 0,
    Brief = 1,
    Detailed = 2,
  }

  /// <summary>
  /// Reserved is 2147483648, which is above int.MaxValue, so this enum needs a uint underlying
  /// type.
  /// </summary>
  [Flags]
  internal enum ComputeOptions : uint
  {
    None = 0u,
    Lower = 1u,
    Upper = 2u,
    Unit = 4u,
    /// <summary>
    /// Packed is 6, the bits of Upper and Unit together, so HasFlag(Packed) is true only when both
    /// bits are set.
    /// </summary>
    Packed = 6u,
    Banded = 8u,
    Symmetric = 16u,
    Hermitian = 32u,
    Triangular = 64u,
    Diagonal = 128u,
    Block = 256u,
    Tiled = 512u,
    Pivoted = 1024u,
    Scaled = 2048u,
    Refined = 4096u,
    Ordered = 8192u,
    Cached = 16384u,
    Shared = 32768u,
    Sorted = 65536u,
    Stable = 131072u,
    Fast = 262144u,
    Robust = 524288u,
    Compact = 1048576u,
    DenseFlag = 2097152u,
    SparseFlag = 4194304u,
    BandedFlag = 8388608u,
    Checked = 16777216u,
    Traced = 33554432u,
    Logged = 67108864u,
    Extended = 134217728u,
    Legacy = 268435456u,
    StrictMode = 536870912u,
    Preset = 1073741824u,
    Reserved = 2147483648u,
    Mixed = 36352u,
    Combined = 298496u,
    Default = 302182720u,
    Full = 641728512u,
    Everything = 33685760u,
  }

  /// <summary>
  /// The values are powers of two but the Flags attribute is absent, so combinations still work
  /// with bitwise operators, but ToString shows a number for a mix.
  /// </summary>
  internal enum DebugFlags
  {
    None = 0,
    Alpha = 1,
    Beta = 2,
    Gamma = 4,
    Delta = 8,
    Epsilon = 16,
    Zeta = 32,
    Eta = 64,
    Theta = 128,
    Iota = 256,
    Kappa = 512,
    Lambda = 1024,
    Mu = 2048,
    Nu = 4096,
    Xi = 8192,
    Omicron = 16384,
    Pi = 32768,
    Rho = 65536,
    Sigma = 131072,
    Tau = 262144,
    Upsilon = 524288,
    Phi = 1048576,
    Chi = 2097152,
    Psi = 4194304,
    Omega = 8388608,
    Aleph = 16777216,
    Beth = 33554432,
    Gimel = 67108864,
    Daleth = 134217728,
    He = 268435456,
    Vav = 536870912,
    Zayin = 1073741824,
  }

  internal enum Precision2
  {
    Low = 0,
    Medium = 1,
    High = 2,
  }

  internal enum StorageOrder
  {
    Off = 0,
    On = 1,
  }

  [Flags]
  internal enum FileAccessFlags
  {
    None = 0,
    Read = 1,
    Write = 2,
    Execute = 4,
    Delete = 8,
    Create = 16,
    Modify = 32,
    Append = 64,
    /// <summary>
    /// 127 is 1+2+4+8+16+32+64, so All sets every other member.
    /// </summary>
    All = 127,
  }

  internal enum ThreadingMode
  {
    Idle = 0,
    Running = 1,
    Paused = 2,
  }

  /// <summary>
  /// As with SortDirection, there is no zero member, so a default value names no width.
  /// </summary>
  internal enum OrderingFlags
  {
    Width2 = 2,
    Width4 = 4,
    Width8 = 8,
  }

  internal enum SolverStatus
  {
    Unset = 0,
  }

  internal enum ScalingMode
  {
    Inactive = 0,
    Active = 1,
  }

  internal enum LogLevel
  {
    Minimal = 0,
    Normal = 1,
    Maximal = 2,
  }
}
