using System;

namespace ArnoldiSupport
{
  /// <summary>
  /// The products a licence can cover.
  /// </summary>
  internal enum Product
  {
    NMath,
    NMathStats
  }

  /// <summary>
  /// Thrown when no licence for a product can be found.
  /// </summary>
  [Serializable]
  internal class LicenseException : Exception
  {
    public LicenseException( string message ) : base( message ) { }
  }

  /// <summary>
  /// A licence authentication token. This build holds no means to verify one: every token is
  /// invalid, names no vendor, grants no product and has already expired, so no licence built on
  /// it is usable.
  /// </summary>
  internal class LicenseToken
  {
    public LicenseToken( string authString, string expectedVendor )
    {
    }

    public string Vendor { get { return null; } }

    public string Tag { get { return ""; } }

    public string AuthKey { get { return null; } }

    public bool NodeLocked { get { return true; } }

    public DateTime NodeLockedExpirationDate { get { return DateTime.MinValue; } }

    public bool IsEval { get { return true; } }

    public int EvalDays { get { return 0; } }

    public bool HasState( int state )
    {
      return false;
    }

    public bool CheckEvalType()
    {
      return true;
    }
  }
}
