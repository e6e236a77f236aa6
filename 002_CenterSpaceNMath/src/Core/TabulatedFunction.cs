/*
 * Abstract base for a function defined by a table of (x, y) points whose x values strictly
 * increase. Each setter checks the order, writes the new values and then calls the
 * ProcessTabulatedValues hook, so a subclass can rebuild whatever it derives from the table. SetY
 * skips the order check because y values have no ordering rule. GetXVector and GetYVector hand out
 * the stored vectors themselves, so changes made through them skip both the checks and the hook.
 */
using System;
using System.Collections.Generic;
using CenterSpace.NMath.Core;
namespace CenterSpace.NMath.Core
{
    public abstract class TabulatedFunction : CenterSpace.NMath.Core.OneVariableFunction
    {
        #region Fields

        /// <summary>
        /// XValues strictly increase and have the same length as YValues, with at least 2 points,
        /// when set through SetTabulatedValues(x, y).
        /// </summary>
        protected DoubleVector XValues;
        protected DoubleVector YValues;

        // The splines read and write the table under these names.
        protected DoubleVector xi_ { get { return XValues; } set { XValues = value; } }
        protected DoubleVector yi_ { get { return YValues; } set { YValues = value; } }

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves both vectors null, so NumberOfTabulatedValues and the getters fail until the
        /// table is set.
        /// </summary>
        protected TabulatedFunction() { }

        protected TabulatedFunction( DoubleVector x, DoubleVector y )
        {
            // Calls the virtual hook from the constructor, so a subclass override runs before that
            // subclass's own constructor body.
            SetTabulatedValues( x, y );
        }
        #endregion

        public int NumberOfTabulatedValues
        {
            get { return XValues.Length; }
        }

        public DoubleVector GetXVector()
        {
            return XValues;
        }

        /// <summary>
        /// A lazy iterator: it reads XValues when enumerated, not when GetXs is called.
        /// </summary>
        public System.Collections.Generic.IEnumerable<double> GetXs()
        {
            for( int i = 0; i < XValues.Length; i++ )
                yield return XValues[i];
        }

        public DoubleVector GetYVector()
        {
            return YValues;
        }

        public System.Collections.Generic.IEnumerable<double> GetYs()
        {
            for( int i = 0; i < YValues.Length; i++ )
                yield return YValues[i];
        }

        public void SetTabulatedValues( DoubleVector x, DoubleVector y )
        {
            // Order of checks: a single-element vector passes the sort and equal-length checks and
            // is then rejected by the minimum length check.
            if( !xIsSorted( x ) )
                throw new InvalidArgumentException(
                  "Tabulated double vector must be sorted in ascending order." );
            if( x.Length != y.Length )
                throw new InvalidArgumentException(
                  "The supplied tabulated double vectors are unequal length " +
                  string.Format( "{0} != {1}.", x.Length, y.Length ) );
            if( x.Length < 2 )
                throw new InvalidArgumentException(
                  "The supplied tabulated double vectors must at least 2 elements." );

            XValues = x;
            YValues = y;
            ProcessTabulatedValues();
        }

        public double GetX( int i )
        {
            return XValues[i];
        }

        public void SetX( int i, double x )
        {
            // Checks before writing, so a rejected value leaves the table unchanged.
            SetTabulatedValueHelper( i, x );
            XValues[i] = x;
            ProcessTabulatedValues();
        }

        public void SetTabulatedValues( int i, double x, double y )
        {
            SetTabulatedValueHelper( i, x );
            XValues[i] = x;
            YValues[i] = y;
            ProcessTabulatedValues();
        }

        public void SetTabulatedValues( Range r, DoubleVector x, DoubleVector y )
        {
            SetTabulatedValueHelper( r, x );
            // The checked block is written into the slice; YValues for the same range are assigned
            // after XValues.
            XValues[(Slice)r] = x;
            YValues[(Slice)r] = y;
            ProcessTabulatedValues();
        }


        public void SetX( Range r, DoubleVector x )
        {
            SetTabulatedValueHelper( r, x );
            XValues[(Slice)r] = x;
            ProcessTabulatedValues();
        }

        public double GetY( int i )
        {
            return YValues[i];
        }

        public void SetY( int i, double y )
        {
            YValues[i] = y;
            ProcessTabulatedValues();
        }

        public void SetY( Range r, DoubleVector y )
        {
            // No order check, since only x must be sorted, but the hook still runs to rebuild
            // derived data.
            YValues[(Slice)r] = y;
            ProcessTabulatedValues();
        }

        /// <summary>
        /// Does nothing by default; subclasses override it to react after each change to the table.
        /// </summary>
        protected virtual void ProcessTabulatedValues() { }

        #region Helper functions

        private static bool xIsSorted( DoubleVector x )
        {
            // Strict order, so equal neighbours fail: {1, 2, 2} returns false. Vectors of 0 or 1
            // elements return true.
            for( int i = 0; i < x.Length - 1; i++ )
                if( x[i] >= x[i + 1] )
                    return false;

            return true;
        }

        private void SetTabulatedValueHelper( int i, double x )
        {
            // Compares only with the two neighbours. With XValues {0, 1, 2} and i = 1, x = 1.5
            // passes but x = 2 throws.
            if( i < XValues.Length - 1 )
                if( x >= XValues[i + 1] )
                    throw new InvalidArgumentException(
                      "Tabulated double vector must be sorted in ascending order." );

            if( i > 0 )
                if( x <= XValues[i - 1] )
                    throw new InvalidArgumentException(
                      "Tabulated double vector must be sorted in ascending order." );
        }

        private void SetTabulatedValueHelper( Range r, DoubleVector x )
        {
            // The new block must be sorted itself and must also fit between the values just
            // outside the range.
            if( !xIsSorted( x ) )
                throw new InvalidArgumentException(
                  "Tabulated double vector must be sorted in ascending order." );

            if( r.Start > 0 )
                if( x[0] <= XValues[r.Start - 1] )
                    throw new InvalidArgumentException(
                      "Tabulated double vector must be sorted in ascending order." );

            // r.End is used as the inclusive last index. With XValues {0, 1, 2, 3, 4} and a range
            // over 1 to 2, x = {1.5, 2.5} passes because 1.5 > 0 and 2.5 < 3.
            if( r.End < XValues.Length - 1 )
                if( x[x.Length - 1] >= XValues[r.End + 1] )
                    throw new InvalidArgumentException(
                      "Tabulated double vector must be sorted in ascending order." );
        }

        #endregion


    }
}
