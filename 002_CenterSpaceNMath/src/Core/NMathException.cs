using System;
using System.Runtime.Serialization;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// The base class of every exception the library throws.
  /// </summary>
  [Serializable]
  public class NMathException : ApplicationException
  {
    public NMathException() { }
    public NMathException( string s ) : base( s ) { }
    public NMathException( string s, Exception e ) : base( s, e ) { }
  }

  /// <summary>Thrown when an index lies outside a vector or matrix.</summary>
  [Serializable]
  public class IndexOutOfRangeException : NMathException
  {
    public IndexOutOfRangeException( string s ) : base( s ) { }
    public IndexOutOfRangeException( int index ) : base( String.Format( "Index {0} is out of range.", index ) ) { }
    public IndexOutOfRangeException( int row, int col ) : base( String.Format( "Index ({0}, {1}) is out of range.", row, col ) ) { }
  }

  /// <summary>Thrown when an element that a structured matrix fixes (such as a zero outside its
  /// band or triangle) is set.</summary>
  [Serializable]
  public class NonModifiableElementException : NMathException
  {
    public NonModifiableElementException( string s ) : base( s ) { }
  }
}
