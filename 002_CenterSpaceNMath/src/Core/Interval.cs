using System;


namespace CenterSpace.NMath.Core
{
    /// <summary> An interval on the real number line.</summary>
    /// <remarks>
    /// <para> An <see cref="Interval"/> encapsulates a range of real numbers.  An
    /// interval can be Open, Closed, OpenClosed, or ClosedOpen.  </para>
    ///
    /// <code language="cs">
    /// // C&#x23;
    /// // 1.0 &lt;= f(x) &lt; 2.0
    /// Interval interval = 
    ///   new Interval(1.0, 2.0, Interval.Type.ClosedOpen);
    ///
    /// // Search for 2.0 in the interval
    /// if (interval.IsIn(2.0))
    ///    Console.WriteLine("It's in the interval");
    /// else
    ///    Console.WriteLine("It's not in the interval");
    ///
    /// // Swap the end points
    /// interval.SetEndPoints(2.0, 1.0);
    ///
    /// // Change type to Open
    /// interval.IntervalType = Interval.Type.Open;
    /// 
    /// // Clone the Interval
    /// Interval cloneInterval = (Interval)interval.Clone();
    /// 
    /// // Print the interval
    /// Console.WriteLine(interval.ToString());
    ///
    /// // Compare cloneInterval and interval
    /// if (interval == cloneInterval)
    ///    Console.WriteLine("Equal");
    /// else
    ///    Console.WriteLine("Not equal");
    /// </code>
    /// </remarks>
    [Serializable]
    public class Interval : ICloneable
    {


        /// <summary>
        /// The type of an interval, open, closed, etc.
        /// </summary>
        /// <remarks>
        /// The interval types are defined as
        /// <list type="table">
        /// <listheader>
        /// <term></term>
        /// <description>Definition</description>
        /// </listheader>
        /// <item>
        /// <term>Open</term>
        /// <description>Exclusive of endpoints ( a, b ) </description>
        /// </item>
        /// <item>
        /// <term>Closed</term>
        /// <description>Inclusize of endpoints [ a, b ] </description>
        /// </item>
        /// <item>
        /// <term>OpenClosed</term>
        /// <description>Open at min and closed at max ( a, b ] </description>
        /// </item>
        /// <item>
        /// <term>ClosedOpen</term>
        /// <description>Closed at min and open at max [ a, b ) </description>
        /// </item>
        /// </list>
        /// </remarks>
        public enum Type
        {
            /// <summary> Open </summary>
            Open,
            /// <summary> Closed </summary>
            Closed,
            /// <summary> Open Closed </summary>
            OpenClosed,
            /// <summary> Closed Open</summary>
            ClosedOpen
        };


        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <remarks>
        /// The Interval is initialized as a open interval on the range of 0.0 to 1.0.
        /// </remarks>
        public Interval() { }

        /// <summary> Constructs an Interval with endpoints and a type.</summary>
        /// <param name="min">Interval minimum.</param>
        /// <param name="max">Interval maximum.</param>
        /// <param name="type"><see cref="Type"/>.</param>
        public Interval( double min, double max, Type type )
        {
            // Endpoints given in reverse order are stored swapped, so min_ <= max_ holds after
            // construction, e.g. (2.0, 1.0) gives min_ 1.0 and max_ 2.0.
            min_ = ( min < max ) ? min : max;
            // If min_ took min, max_ takes max; otherwise max was the smaller value and min
            // becomes the upper end. With a NaN endpoint the first comparison is false, so min_
            // gets max.
            max_ = ( min_ != min ) ? min : max;
            intervalType_ = type;
        }


        /// <summary>
        /// Gets the <see cref="Interval"/> minimum.
        /// </summary>
        public double Min
        {
            get { return min_; }
        }

        /// <summary>
        /// Gets the <see cref="Interval"/> maximum.
        /// </summary>
        public double Max
        {
            get { return max_; }
        }

        /// <summary> 
        /// Gets or sets the <see cref="Interval"/> <see cref="Type"/>.
        /// </summary>
        /// <seealso cref="Type"/>
        public virtual Type IntervalType
        {
            get { return intervalType_; }
            set { intervalType_ = value; }
        }

        /// <summary>
        /// Is x in the interval?
        /// </summary>
        /// <param name="x">Test value.</param>
        /// <returns>true if x is in the interval, false if x is not in the interval.</returns>
        public bool IsIn( double x )
        {
            // Each case decides, end by end, whether the boundary value counts as inside. For [1,
            // 2) IsIn(1.0) is true and IsIn(2.0) is false.
            switch ( intervalType_ )
            {
                case Type.Open: return x > min_ && x < max_;
                case Type.Closed: return x >= min_ && x <= max_;
                case Type.OpenClosed: return x > min_ && x <= max_;
                case Type.ClosedOpen: return x >= min_ && x < max_;
                // Only reached for a value cast outside the four named members; such an interval
                // contains no points.
                default: return false;
            }
        }

        /// <summary>
        /// Sets the <see cref="Interval"/> endpoints.
        /// </summary>
        /// <param name="min">Interval minimum point.</param>
        /// <param name="max">Interval maximum point.</param>
        /// <remarks>
        /// If the <paramref name="min"/> is greater than the <paramref name="max"/>, the two will be swapped.
        /// </remarks>
        public void SetEndPoints( double min, double max )
        {
            // Same ordering rule as the constructor: the smaller value becomes min_ whichever
            // argument it came in as, and the type is left unchanged.
            min_ = ( min < max ) ? min : max;
            // This tests equality where the constructor tests inequality, so equal endpoints such
            // as (1.0, 1.0) give the same result along either path.
            max_ = ( min_ == min ) ? max : min;
        }
        

        /// <summary> 
        /// Returns a string of the contents of the interval.
        /// </summary>
        /// <returns>A string representation the interval.</returns>
        /// <remarks>
        /// The string is formatted as an MatLab interval string.
        /// </remarks>
        public override string ToString()
        {
            // toStringFormat_ is private and static and is never assigned in this class, so it
            // stays null and the branch below always runs.
            if ( toStringFormat_ != null ) return ToString( toStringFormat_ );
            char left, right;
            // The brackets follow the interval notation used in the Type remarks: a parenthesis
            // marks an open end and a square bracket a closed one.
            switch ( intervalType_ )
            {
                case Type.Open: left = '('; right = ')'; break;
                case Type.Closed: left = '['; right = ']'; break;
                case Type.OpenClosed: left = '('; right = ']'; break;
                case Type.ClosedOpen: left = '['; right = ')'; break;
                default: left = '('; right = ')'; break;
            }				
            // Endpoints use the current culture's default double formatting; the layout comes from
            // the Sr.FormatInterval resource.
            return String.Format( Sr.FormatInterval, 
                left, min_.ToString(), max_.ToString(), right ); 
        }

        /// <summary> 
        /// Returns a string of the contents of the interval.
        /// </summary>
        /// <param name="format">String formatting flag.</param>
        /// <returns>A string representation the interval.</returns>
        /// <remarks>
        /// The string is formatted as an MatLab interval string.
        /// </remarks>
        public string ToString( string format )
        {
            // Same bracket selection as ToString(); only the numeric formatting of the endpoints
            // differs.
            char left, right;
            switch ( intervalType_ )
            {
                case Type.Open: left = '('; right = ')'; break;
                case Type.Closed: left = '['; right = ']'; break;
                case Type.OpenClosed: left = '('; right = ']'; break;
                case Type.ClosedOpen: left = '['; right = ')'; break;
                default: left = '('; right = ')'; break;
            }				
            // format is passed on to double.ToString, so any standard or custom numeric format
            // string such as "F2" works.
            return String.Format( Sr.FormatInterval, left, 
                min_.ToString( format ), max_.ToString( format ), right ); 
        }

        /// <summary>
        /// Determines if the specified Interval is equal to the current Interval.
        /// </summary>
        /// <param name="o">The Interval to compare with the current Interval.</param>
        /// <returns>true if the specified Interval is equal to the current Interval; otherwise, false.</returns>
        public override bool Equals( object o )
        {
            // The exact type must match, so an instance of a derived class never equals a plain
            // Interval, even with the same endpoints and type.
            if ( o == null || o.GetType() != GetType() )
                return false;

            Interval ival = (Interval)o;
            // Exact double comparison: endpoints that differ only by rounding count as different
            // intervals, and a NaN endpoint never equals itself.
            return ( ival.Min == min_ && ival.Max == max_ &&
                ival.IntervalType == intervalType_ );
        }

        /// <summary>
        /// Serves as a hash function for vector object.
        /// </summary>
        /// <returns>A hash code for the current Interval.</returns>
        public override int GetHashCode()
        {
            // Built from the same three fields that Equals compares, so equal intervals always
            // give equal hash codes.
            return min_.GetHashCode() ^ max_.GetHashCode() ^ intervalType_.GetHashCode();
        }

        /// <summary>
        /// Support for the ICloneable inteface.
        /// </summary>
        /// <returns>A deep copy of this object.</returns>
        public virtual object Clone()
        {
            // Passing the stored endpoints back through the constructor keeps their order, because
            // min_ <= max_ already holds.
            return new Interval( min_, max_, intervalType_ );
        }

        /// <summary>
        /// Equals operator.
        /// </summary>
        /// <param name="a">First Interval.</param>
        /// <param name="b">Second Interval.</param>
        /// <returns>True if Intervals are equal.</returns>
        public static bool operator ==( Interval a, Interval b )
        {
            // Two nulls are equal, a null and a non-null are not
            if ( (object)a == null ) return (object)b == null;

            // a is known to be non-null here, so Equals handles a null b by returning false.
            return a.Equals( b );
        }

        /// <summary>
        /// Not equal operator.
        /// </summary>
        /// <param name="a">First Interval.</param>
        /// <param name="b">Second Interval.</param>
        /// <returns>True if Intervals are not equal.</returns>
        public static bool operator !=( Interval a, Interval b )
        {
            return !( a == b );
        }


        //============================================================
        // Members
        //============================================================
        #region Members

        /// <summary> Interval minimum.</summary>
        protected double min_;

        /// <summary> Interval maximum.</summary>
        protected double max_ = 1.0;

        /// <summary> Interval type <see cref="Type"/>.</summary>
        protected Type intervalType_;

        /// <summary>
        /// The default constructor relies on the field initialisers: min_ 0.0, max_ 1.0 and type
        /// Open, the first enum member.
        /// </summary>
        private static string toStringFormat_;

        #endregion Members
    }
}
