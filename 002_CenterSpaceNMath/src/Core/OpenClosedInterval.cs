using System;

namespace CenterSpace.NMath.Core
{
   /// <summary>
   /// Half-open interval.
   /// </summary>
   /// <include file='Examples/IntervalEx.cs.xml'
   ///  path='NMathDocCodeExamples/IntervalExamples/OpenClosedIntervalOverview/*'/>
   [Serializable]
   public class OpenClosedInterval : Interval
   {
      /// <summary>
      /// Constructs an open-closed interval with a min of 0.0 and max of 1.0.
      /// </summary>
      /// <include file='Examples/IntervalEx.cs.xml'
      ///  path='NMathDocCodeExamples/IntervalExamples/OpenInterval_Constructor_Empty/*'/>
      public OpenClosedInterval()
         : this( 0.0, 1.0 )
      {
      }

      /// <summary>
      /// Constructs an open-closed interval.
      /// </summary>
      /// <param name="min"> The minimum extent of the interval. </param>
      /// <param name="max"> The maxmimum extent of the interval. </param>
      /// <include file='Examples/IntervalEx.cs.xml'
      ///  path='NMathDocCodeExamples/IntervalExamples/OpenClosedInterval_Constructor_DoubleDouble/*'/>
      public OpenClosedInterval( double min, double max )
         : base( min, max, Type.OpenClosed )
      {
      }

      /// <summary>
      /// Gets and sets the type of this Interval.
      /// </summary>
      public override Interval.Type IntervalType
      {
         // The base class stores the kind in intervalType_; this constructor always passes
         // Type.OpenClosed.
         get
         {
            return intervalType_;
         }
         set
         {
            // The kind is fixed: assigning the current kind does nothing, and assigning any other
            // kind throws, so the class never describes a different kind of interval.
            if( value != IntervalType )
            {
               throw new NMathException( "NMathStrings.GetString( StringConstants.NOT_SUPPORTED_FOR_TYPE ), typeof( OpenClosedInterval ), typeof( OpenClosedInterval )" );
            }
         }
      }

      /// <summary>
      /// Returns a deep copy of an OpenClosedInterval.
      /// </summary>
      /// <returns>A deep copy of this instance of OpenClosedInterval.</returns> 
      /// <include file='Examples/IntervalEx.cs.xml'
      ///  path='NMathDocCodeExamples/IntervalExamples/OpenClosedInterval_Clone/*'/>
      public override object Clone()
      {
         // Rebuilding from the endpoints gives a copy that always has the open-closed kind.
         return new OpenClosedInterval( min_, max_ );
      }
   }
}
