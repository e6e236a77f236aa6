using System;
using System.Diagnostics.CodeAnalysis;
using System.Security;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// An enumeration of all <see cref="NMathBridge"/> functions.
  /// </summary>
  public enum BridgeFunctions
  {
    /// <summary>
    /// Single precision general matrix multiply.
    /// </summary>
    sgemm,
    /// <summary>
    /// Double precision general matrix multiply.
    /// </summary>
    dgemm,
    /// <summary>
    /// Single complex general matrix multiply.
    /// </summary>
    cgemm,
    /// <summary>
    /// Double complex general matrix multiply.
    /// </summary>
    zgemm,
    /// <summary>
    /// Single precision general eigen.
    /// </summary>
    sgeev,
    /// <summary>
    /// Double precision general eigen.
    /// </summary>
    dgeev,
    /// <summary>
    /// Single complex general eigen.
    /// </summary>
    cgeev,
    /// <summary>
    /// Double complex general eigen.
    /// </summary>
    zgeev,     
    /// <summary>
    /// Single precision general singlar value decomposition.
    /// </summary>
    sgesvd,
    /// <summary>
    /// Double precision general singlar value decomposition.
    /// </summary>
    dgesvd,
    /// <summary>
    /// Single complex general singlar value decomposition.
    /// </summary>
    cgesvd,
    /// <summary>
    /// Double complex general singlar value decomposition.
    /// </summary>
    zgesvd,
    /// <summary>
    /// Single precision generate matrix Q with orthogonal columns (QR decomposition).
    /// </summary>
    sorgqr,
    /// <summary>
    /// Double precision generate matrix Q with orthogonal columns (QR decomposition).
    /// </summary>
    dorgqr,
    /// <summary>
    /// Single precision QR factorization of general matrix.
    /// </summary>
    sgeqrf,
    /// <summary>
    /// Double precision QR factorization of general matrix.
    /// </summary>
    dgeqrf,
    /// <summary>
    /// Single complex QR factorization of general matrix.
    /// </summary>
    cgeqrf,
    /// <summary>
    /// Double complex QR factorization of general matrix.
    /// </summary>
    zgeqrf,    
    /// <summary>
    /// Single precision LU factorization of general matrix.
    /// </summary>
    sgetrf,
    /// <summary>
    /// Double precision LU factorization of general matrix.
    /// </summary>
    dgetrf,
    /// <summary>
    /// Single complex LU factorization of general matrix.
    /// </summary>
    cgetrf,
    /// <summary>
    /// Double complex LU factorization of general matrix.
    /// </summary>
    zgetrf,
    /// <summary>
    /// Single complex 1D FFT, out-of-place.
    /// </summary>
    cfft1d,
    /// <summary>
    /// Double complex 1D FFT, out-of-place.
    /// </summary>
    zfft1d,
    /// <summary>
    /// Single complex 2D FFT, out-of-place.
    /// </summary>
    cfft2d,
    /// <summary>
    /// Double complex 2D FFT, out-of-place.
    /// </summary>
    zfft2d
  }
}
