/*
 * A value-type complex number. It has public real and imaginary fields, arithmetic operators,
 * polar helpers, exact and NaN-aware equality, and a text form that Parse can read back. Because
 * == compares both parts exactly, a value with a NaN part is never == to itself; NaNEquals covers
 * that case.
 */
using System;
using System.Globalization;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// A double-precision complex number.
  /// </summary>
  [Serializable]
  public struct DoubleComplex
  {
    public double Real;
    public double Imag;

    public static readonly DoubleComplex Zero = new DoubleComplex( 0, 0 );

    public DoubleComplex( double real )
    {
      Real = real;
      Imag = 0;
    }

    public DoubleComplex( double real, double imag )
    {
      Real = real;
      Imag = imag;
    }

    public DoubleComplex( DoubleComplex c )
      : this( c.Real, c.Imag )
    {
    }

    public DoubleComplex( string s )
    {
      // Assigning to this copies both fields from Parse. A string Parse rejects makes the
      // constructor throw as well.
      this = Parse( s );
    }

    public DoubleComplex Conj()
    {
      return new DoubleComplex( Real, -Imag );
    }

    public static double Norm( DoubleComplex c )
    {
      // Example: (3,4) gives sqrt(9 + 16) = 5.
      return Math.Sqrt( c.Real * c.Real + c.Imag * c.Imag );
    }

    public static double Arg( DoubleComplex c )
    {
      // Atan2 returns an angle in (-pi, pi]. For example, (-1,0) gives pi and (0,-1) gives -pi/2.
      return Math.Atan2( c.Imag, c.Real );
    }

    public static DoubleComplex FromPolar( double r, double theta )
    {
      return new DoubleComplex( r * Math.Cos( theta ), r * Math.Sin( theta ) );
    }

    public static implicit operator DoubleComplex( double d )
    {
      return new DoubleComplex( d, 0 );
    }

    public static implicit operator DoubleComplex( FloatComplex c )
    {
      return new DoubleComplex( c.Real, c.Imag );
    }

    public static DoubleComplex operator -( DoubleComplex c )
    {
      return new DoubleComplex( -c.Real, -c.Imag );
    }

    public static DoubleComplex operator +( DoubleComplex a, DoubleComplex b )
    {
      return new DoubleComplex( a.Real + b.Real, a.Imag + b.Imag );
    }

    public static DoubleComplex operator -( DoubleComplex a, DoubleComplex b )
    {
      return new DoubleComplex( a.Real - b.Real, a.Imag - b.Imag );
    }

    public static DoubleComplex operator *( DoubleComplex a, DoubleComplex b )
    {
      return new DoubleComplex( a.Real * b.Real - a.Imag * b.Imag, a.Real * b.Imag + a.Imag * b.Real );
    }

    public static DoubleComplex operator /( DoubleComplex a, DoubleComplex b )
    {
      // Smith's method keeps the quotient accurate when one part of b is much larger than the other.
      if( Math.Abs( b.Real ) >= Math.Abs( b.Imag ) )
      {
        // Example: (1,1) / (2,1) takes this branch with r = 0.5 and d = 2 + 0.5 = 2.5. The result
        // is ((1 + 0.5) / 2.5, (1 - 0.5) / 2.5) = (0.6, 0.2). A zero divisor makes r = 0/0, so
        // both parts come out NaN.
        double r = b.Imag / b.Real, d = b.Real + r * b.Imag;
        return new DoubleComplex( ( a.Real + a.Imag * r ) / d, ( a.Imag - a.Real * r ) / d );
      }
      else
      {
        double r = b.Real / b.Imag, d = b.Imag + r * b.Real;
        return new DoubleComplex( ( a.Real * r + a.Imag ) / d, ( a.Imag * r - a.Real ) / d );
      }
    }

    public static bool operator ==( DoubleComplex a, DoubleComplex b )
    {
      return a.Real == b.Real && a.Imag == b.Imag;
    }

    public static bool operator !=( DoubleComplex a, DoubleComplex b )
    {
      return !( a == b );
    }

    public override bool Equals( object obj )
    {
      return obj is DoubleComplex && this == (DoubleComplex)obj;
    }

    /// <summary>
    /// Like Equals, but two NaN parts count as equal.
    /// </summary>
    public bool NaNEquals( object obj )
    {
      if( !( obj is DoubleComplex ) )
      {
        return false;
      }
      DoubleComplex c = (DoubleComplex)obj;
      return ( Real == c.Real || ( double.IsNaN( Real ) && double.IsNaN( c.Real ) ) ) &&
        ( Imag == c.Imag || ( double.IsNaN( Imag ) && double.IsNaN( c.Imag ) ) );
    }

    public override int GetHashCode()
    {
      // Multiplying the imaginary hash by 397 keeps swapped pairs such as (1,2) and (2,1) from
      // always hashing alike.
      return Real.GetHashCode() ^ ( Imag.GetHashCode() * 397 );
    }

    public override string ToString()
    {
      return ToString( null );
    }

    public string ToString( string format )
    {
      // Each part is formatted with the current culture. With a null format, (1.5,-2) prints as
      // "(1.5,-2)".
      return "(" + Real.ToString( format ) + "," + Imag.ToString( format ) + ")";
    }

    public static DoubleComplex Parse( string s )
    {
      return Parse( s, NumberStyles.Float );
    }

    /// <summary>
    /// Reads "(re,im)", "(re,im" (as the vector readers hand it on) or a plain real number.
    /// </summary>
    public static DoubleComplex Parse( string s, NumberStyles styles )
    {
      // TrimStart and TrimEnd strip every leading '(' and trailing ')'. So "(1.5,-2)" becomes
      // "1.5,-2", and "3" stays "3", which reads as (3,0).
      string t = s.Trim().TrimStart( '(' ).TrimEnd( ')' );
      string[] parts = t.Split( ',' );
      // A second comma gives three parts and is rejected here. An empty part is left to
      // double.Parse, which throws on it.
      if( parts.Length > 2 )
      {
        throw new NMathFormatException( "Cannot parse " + s + " as a complex number." );
      }
      double re = double.Parse( parts[0], styles );
      double im = parts.Length == 2 ? double.Parse( parts[1], styles ) : 0;
      return new DoubleComplex( re, im );
    }
  }
}
