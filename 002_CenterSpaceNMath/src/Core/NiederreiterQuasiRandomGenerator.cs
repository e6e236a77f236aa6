/*
 * Binds a quasi-random generator to the Niederr basic generator type. The public constructors pass
 * the dimension count, and optionally irreducible polynomials and/or a direction-number table, to
 * the QuasiRandomNumberGenerator base. The two overridden Check methods enforce the shape rules
 * for those inputs. Clone copies an instance through the internal copy constructor.
 */
using System;
using System.Collections;

namespace CenterSpace.NMath.Core
{
  public class NiederreiterQuasiRandomGenerator : QuasiRandomNumberGenerator
  {
    public NiederreiterQuasiRandomGenerator( int numDimensions )
      : base( numDimensions,
      RandomNumberStream.BasicRandGenType.Niederr )
    {
    }

    public NiederreiterQuasiRandomGenerator( int numDimensions,
      BitArray[] irreduciblePolynomials )
      : base( RandomNumberStream.BasicRandGenType.Niederr,
      numDimensions, 1, irreduciblePolynomials )
    {
    }

    public NiederreiterQuasiRandomGenerator( int numDimensions,
      int[,] initialDirectionNumbers )
      : base( RandomNumberStream.BasicRandGenType.Niederr,
      numDimensions, 4, initialDirectionNumbers )
    {
    }

    public NiederreiterQuasiRandomGenerator( int numDimensions,
        BitArray[] irreduciblePolynomials, int[,] initialDirectionNumbers )
      : base( RandomNumberStream.BasicRandGenType.Niederr, 
        numDimensions, 1, irreduciblePolynomials, 4,
        initialDirectionNumbers )
    {
    }

    /// <summary>
    /// The copy constructor is used only by Clone and hands the source instance to the base class
    /// to copy.
    /// </summary>
    internal NiederreiterQuasiRandomGenerator( NiederreiterQuasiRandomGenerator 
      other ) : base( other )
    {
    }

    public override object Clone()
    {
      return new NiederreiterQuasiRandomGenerator( this );
    }

    ///////////////////////////////////////////////////////////////////
    // Protected and Private Methods
    ///////////////////////////////////////////////////////////////////

    protected override void CheckDimensionAndPolynomials( int numDimensions,
      BitArray[] polynomials )
    {
      if ( numDimensions <= 0 )
      {
        throw new InvalidArgumentException(
          NMathResources.PositiveDimensionException() );
      }

      int numPolynomials = polynomials.Length;
      // The number of polynomials may equal the dimension count or be one less. For example, with
      // 5 dimensions, 5 or 4 polynomials pass and 3 throws, with both counts placed in the
      // message.
      if ( numPolynomials != numDimensions &&
        numPolynomials != numDimensions - 1 )
      {
        throw new InvalidArgumentException( String.Format(
          NMathResources.NumPolyDimMismatchException(),
          numDimensions, numPolynomials ) );
      }
    }

    protected override void CheckDimensionAndDirectionNumbers( 
      int numDimensions, int[,] directionNumbers )
    {
      if ( numDimensions <= 0 )
      {
        throw new InvalidArgumentException(
          NMathResources.PositiveDimensionException() );
      }

      // Null and empty tables are rejected before GetLength is called.
      if ( directionNumbers == null || directionNumbers.Length == 0 )
      {
        throw new InvalidArgumentException(
          NMathResources.ArrayU32BitNullOrZeroLengthException() );
      }

      int numDims = directionNumbers.GetLength( 0 );
      // The row count follows the same rule as the polynomial count: numDimensions or
      // numDimensions - 1.
      if ( numDims != numDimensions && numDims != (numDimensions - 1) )
      {
        throw new InvalidArgumentException( String.Format(
          NMathResources.NumDirNumDimMismatchException(),
          numDimensions, numDims ) );
      }

      int kVals = directionNumbers.GetLength( 1 );
      // Each row must have exactly 32 columns. For example, a [4, 31] table for 4 dimensions
      // passes the row check but fails here.
      if ( kVals != 32 )
      {
        throw new InvalidArgumentException( String.Format(
          NMathResources.InvalidDirNum32BitException(), kVals ) );
      }
    }
  }
}
