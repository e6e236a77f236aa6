using System;

namespace CenterSpace.NMath.Core
{
   /// <summary>
   /// Open interval.
   /// </summary>
   /// <include file='Examples/IntervalEx.cs.xml'
   ///  path='NMathDocCodeExamples/IntervalExamples/OpenIntervalOverview/*'/>
   [Serializable]
   public class OpenInterval : Interval
   {
      /// <summary>
      /// Constructs an open interval with a min of 0.0 and max of 1.0.
      /// </summary>
      /// <include file='Examples/IntervalEx.cs.xml'
      ///  path='NMathDocCodeExamples/IntervalExamples/OpenInterval_Constructor_Empty/*'/>
      public OpenInterval()
         : this( 0.0, 1.0 )
      {
      }

      /// <summary>
      /// Constructs an open interval.
      /// </summary>
      /// <param name="min"> The minimum extent of the interval. </param>
      /// <param name="max"> The maxmimum extent of the interval. </param>
      /// <include file='Examples/IntervalEx.cs.xml'
      ///  path='NMathDocCodeExamples/IntervalExamples/OpenInterval_Constructor_DoubleDouble/*'/>
      public OpenInterval( double min, double max )
         : base( min, max, Type.Open )
      {
      }

      /// <summary>
      /// Gets and sets the type of this Interval.
      /// </summary>
      public override Interval.Type IntervalType
      {
         // The base class stores the kind in intervalType_; this constructor always passes
         // Type.Open.
         get
         {
            return intervalType_;
         }
         set
         {
            // The kind is fixed: assigning the current kind does nothing, and assigning any other
            // kind throws.
            if( value != IntervalType )
            {
               throw new NMathException( "NMathStrings.GetString( StringConstants.NOT_SUPPORTED_FOR_TYPE ), typeof( OpenInterval ), typeof( OpenInterval )" );
            }
         }
      }

      /// <summary>
      /// Returns a deep copy of an OpenInterval.
      /// </summary>
      /// <returns>A deep copy of this instance of OpenInterval.</returns> 
      /// <include file='Examples/IntervalEx.cs.xml'
      ///  path='NMathDocCodeExamples/IntervalExamples/OpenInterval_Clone/*'/>
      public override object Clone()
      {
         // Rebuilding from the endpoints gives a copy that always has the open kind.
         return new OpenInterval( min_, max_ );
      }
   }
}
