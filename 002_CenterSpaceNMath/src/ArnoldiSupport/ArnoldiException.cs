using System;

namespace ArnoldiSupport {
  /// <summary>
  /// Exception type for solver failures inside the support namespace.
  /// </summary>
  internal class ArnoldiException : Exception {
    #region Public Constructors
    public ArnoldiException(string message)
      : base(message) {
    }
    #endregion Constructors
  } // end of class ArnoldiException
} // end of namespace ArnoldiSupport
