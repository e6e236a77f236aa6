/*
 * An interval of type Closed, whose default range is 0 to 1. Its type cannot be changed: assigning
 * any other type throws, and Clone rebuilds the interval from min_ and max_.
 */
using System;

namespace CenterSpace.NMath.Core {

  [Serializable]
  /// <include file='Docs/ClosedInterval.xml' path='doc/class[@name="ClosedInterval"]/*'/>
  public class ClosedInterval : Interval
  {
    /// <include file='Docs/ClosedInterval.xml' path='doc/constCtors[1]/*'/>
    public ClosedInterval()
      : this( 0.0, 1.0 ) 
    {
    }

    /// <include file='Docs/ClosedInterval.xml' path='doc/constCtors[2]/*'/>
    public ClosedInterval( double min, double max )
      : base( min, max, Type.Closed ) 
    {
    }

    #region Properties

    /// <include file='Docs/ClosedInterval.xml' path='doc/property[@name="IntervalType"]/*'/>
    public override Interval.Type IntervalType
    {
      get { return intervalType_; }
      set 
      { 
        // Assigning the current type is a no-op. The setter never writes intervalType_.
        if( value != this.IntervalType ) {
          throw new NMathException( "Invalid interval type." );
        }
      }
    }

    #endregion

    #region ICloneable Interface

    public override object Clone()
    {
      return new ClosedInterval( min_, max_ );
    }

    #endregion
  }

}
