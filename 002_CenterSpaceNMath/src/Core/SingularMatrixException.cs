using System;
using System.Security.Permissions;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Core
{
  /// <summary>Represents an exception due to a singular matrix.</summary>
  ///<remarks>Thrown when a matrix is found to be singular.</remarks>
  [Serializable]
  public class SingularMatrixException : NMathException
  {

    /// <summary>
    /// Constructs an instance of this class.
    /// </summary>
    public SingularMatrixException()
    {
    }

    /// <summary>
    /// Constructs an instance of this class.
    /// </summary>
    /// <param name="s">Message.</param>
    public SingularMatrixException( string s )
      : base( s ) { }

    /// <summary>
    /// Constructs an instance of this class.
    /// </summary>
    /// <param name="s">Message.</param>
    /// <param name="e">Inner exception</param>
    public SingularMatrixException( string s, Exception e )
      : base( s, e ) { }
  }
}
