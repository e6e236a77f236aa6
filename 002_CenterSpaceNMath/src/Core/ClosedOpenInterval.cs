/*
 * An interval whose type is fixed to ClosedOpen, with a default range of 0 to 1. Assigning any
 * other type throws, and Clone rebuilds the interval from min_ and max_.
 */
using System;

namespace CenterSpace.NMath.Core {

  [Serializable]
  /// <include file='Docs/ClosedOpenInterval.xml' path='doc/class[@name="ClosedOpenInterval"]/*'/>
  public class ClosedOpenInterval : Interval
  {
    /// <include file='Docs/ClosedOpenInterval.xml' path='doc/constCtors[1]/*'/>
    public ClosedOpenInterval()
      : this( 0.0, 1.0 ) 
    {
    }

    /// <include file='Docs/ClosedOpenInterval.xml' path='doc/constCtors[2]/*'/>
    public ClosedOpenInterval( double min, double max )
      : base( min, max, Type.ClosedOpen ) 
    {
    }

    #region Properties

    /// <include file='Docs/ClosedOpenInterval.xml' path='doc/property[@name="IntervalType"]/*'/>
    public override Interval.Type IntervalType
    {
      get { return intervalType_; }
      set 
      { 
        // Assigning the current type is accepted silently. The setter never writes intervalType_.
        if( value != this.IntervalType ) {
          throw new NMathException( "Invalid interval type." );
        }
      }
    }

    #endregion

    #region ICloneable Interface

    public override object Clone()
    {
      return new ClosedOpenInterval( min_, max_ );
    }

    #endregion
  }

}
