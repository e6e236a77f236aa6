using System;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// The transposition and conjugate transposition options when multiplying matrices.
  /// </summary>
  public enum ConjugateTransposeOption
  {
    /// <summary>
    ///  Do no transpose the matrix.
    /// </summary>
    None = 0,

    /// <summary>
    ///  Transpose the matrix.
    /// </summary>
    Transpose = 1,

    /// <summary>
    ///  Conjugate transpose the matrix.
    /// </summary>
    ConjugateTranspose = 2,

    /// <summary>
    ///  Conjugate the matrix. The matrix is NOT transposed.
    /// </summary>
    Conjugate = 3
  }
}
