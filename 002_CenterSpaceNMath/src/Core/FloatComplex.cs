/*
 * Represents a complex number as two public float fields with value semantics, and adds
 * arithmetic, polar helpers, conversions, exact and NaN-tolerant equality, hashing and text
 * conversion. ToString writes "(re,im)", and Parse reads that back, along with a bare real or an
 * unclosed "(re,im". The conversion from DoubleComplex is explicit because it drops precision.
 */
using System;
using System.Globalization;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// A float-precision complex number.
  /// </summary>
  [Serializable]
  public struct FloatComplex
  {
    public float Real;
    public float Imag;

    public static readonly FloatComplex Zero = new FloatComplex( 0, 0 );

    public FloatComplex( float real )
    {
      Real = real;
      Imag = 0;
    }

    public FloatComplex( float real, float imag )
    {
      Real = real;
      Imag = imag;
    }

    public FloatComplex( double real, double imag = 0 )
      : this( (float) real, (float) imag )
    {
    }

    public FloatComplex( string s )
    {
      this = Parse( s );
    }

    public FloatComplex Conj()
    {
      return new FloatComplex( Real, -Imag );
    }

    public static float Norm( FloatComplex c )
    {
      // Squares are formed in float before the square root, so a part above about 1.8e19 makes the
      // result infinity.
      return (float)Math.Sqrt( c.Real * c.Real + c.Imag * c.Imag );
    }

    public static float Arg( FloatComplex c )
    {
      return (float)Math.Atan2( c.Imag, c.Real );
    }

    public static FloatComplex FromPolar( float r, float theta )
    {
      return new FloatComplex( r * (float)Math.Cos( theta ), r * (float)Math.Sin( theta ) );
    }

    public static implicit operator FloatComplex( float d )
    {
      return new FloatComplex( d, 0 );
    }

    public static explicit operator FloatComplex( DoubleComplex c )
    {
      return new FloatComplex( (float)c.Real, (float)c.Imag );
    }

    public static FloatComplex operator -( FloatComplex c )
    {
      return new FloatComplex( -c.Real, -c.Imag );
    }

    public static FloatComplex operator +( FloatComplex a, FloatComplex b )
    {
      return new FloatComplex( a.Real + b.Real, a.Imag + b.Imag );
    }

    public static FloatComplex operator -( FloatComplex a, FloatComplex b )
    {
      return new FloatComplex( a.Real - b.Real, a.Imag - b.Imag );
    }

    public static FloatComplex operator *( FloatComplex a, FloatComplex b )
    {
      return new FloatComplex( a.Real * b.Real - a.Imag * b.Imag, a.Real * b.Imag + a.Imag * b.Real );
    }

    public static FloatComplex operator /( FloatComplex a, FloatComplex b )
    {
      // Smith's method keeps the quotient accurate when one part of b is much larger than the other.
      if( Math.Abs( b.Real ) >= Math.Abs( b.Imag ) )
      {
        // A zero divisor lands here with r = 0/0, so both parts of the result are NaN rather than
        // an exception being thrown.
        float r = b.Imag / b.Real, d = b.Real + r * b.Imag;
        return new FloatComplex( ( a.Real + a.Imag * r ) / d, ( a.Imag - a.Real * r ) / d );
      }
      else
      {
        // Example: (1+2i)/(3+4i) takes this branch with r = 0.75 and d = 6.25, giving (2.75/6.25)
        // + (0.5/6.25)i = 0.44+0.08i.
        float r = b.Real / b.Imag, d = b.Imag + r * b.Real;
        return new FloatComplex( ( a.Real * r + a.Imag ) / d, ( a.Imag * r - a.Real ) / d );
      }
    }

    public static bool operator ==( FloatComplex a, FloatComplex b )
    {
      // Exact comparison: a NaN part makes even a value compared with itself unequal.
      return a.Real == b.Real && a.Imag == b.Imag;
    }

    public static bool operator !=( FloatComplex a, FloatComplex b )
    {
      return !( a == b );
    }

    public override bool Equals( object obj )
    {
      return obj is FloatComplex && this == (FloatComplex)obj;
    }

    /// <summary>
    /// Like Equals, but two NaN parts count as equal.
    /// </summary>
    public bool NaNEquals( object obj )
    {
      if( !( obj is FloatComplex ) )
      {
        return false;
      }
      FloatComplex c = (FloatComplex)obj;
      return ( Real == c.Real || ( float.IsNaN( Real ) && float.IsNaN( c.Real ) ) ) &&
        ( Imag == c.Imag || ( float.IsNaN( Imag ) && float.IsNaN( c.Imag ) ) );
    }

    public override int GetHashCode()
    {
      // Scaling the imaginary hash breaks the symmetry of a plain XOR, under which (1,2) and (2,1)
      // would always collide.
      return Real.GetHashCode() ^ ( Imag.GetHashCode() * 397 );
    }

    public override string ToString()
    {
      return ToString( null );
    }

    public string ToString( string format )
    {
      // Both parts use the current culture; where its decimal separator is a comma, Parse finds
      // more than two parts and throws.
      return "(" + Real.ToString( format ) + "," + Imag.ToString( format ) + ")";
    }

    public static FloatComplex Parse( string s )
    {
      return Parse( s, NumberStyles.Float );
    }

    /// <summary>
    /// Reads "(re,im)", "(re,im" (as the vector readers hand it on) or a plain real number.
    /// </summary>
    public static FloatComplex Parse( string s, NumberStyles styles )
    {
      // Strips surrounding whitespace, every leading '(' and every trailing ')', so " (1.5,-2) "
      // becomes "1.5,-2".
      string t = s.Trim().TrimStart( '(' ).TrimEnd( ')' );
      string[] parts = t.Split( ',' );
      if( parts.Length > 2 )
      {
        throw new NMathFormatException( "Cannot parse " + s + " as a complex number." );
      }
      float re = float.Parse( parts[0], styles );
      // A single part is a plain real, so "3" and "(3" both read as 3+0i; an empty part fails
      // inside float.Parse.
      float im = parts.Length == 2 ? float.Parse( parts[1], styles ) : 0;
      return new FloatComplex( re, im );
    }
  }
}
