/*
 * Defines the library's error types, each derived from NMathException and marked serializable.
 * Every type offers the usual empty, message and message-plus-inner-exception constructors, which
 * pass straight to the base class. Some types add overloads that build the message themselves by
 * passing an operation name and the sizes involved into a resource template from Sr through
 * String.Format.
 */
using System;

namespace CenterSpace.NMath.Core
{
    /// <summary>Thrown when the upper bin boundary are not larger than
    /// the lower bin boundary.</summary>
    [Serializable]
    public class InvalidBinBdryException : NMathException
    {
        /// <summary>
        /// With no arguments, the message is left to the NMathException parameterless constructor.
        /// </summary>
        public InvalidBinBdryException() { }
        public InvalidBinBdryException( string s ) : base( s ) { }
        public InvalidBinBdryException( string s, Exception e ) : base( s, e ) { }
    }

    /// <summary> Thrown when incompatible matrix or vector sizes are encountered.</summary>
    [Serializable]
    public class MismatchedSizeException : NMathException
    {
        public MismatchedSizeException() { }
        public MismatchedSizeException( string s ) : base( s ) { }
        public MismatchedSizeException( string s, Exception e ) : base( s, e ) { }
        /// <summary>
        /// The operation name and both lengths become the format arguments of
        /// Sr.MismatchedSizeException, in that order; for example, ("Add", 3, 4) passes "Add", 3,
        /// 4.
        /// </summary>
        public MismatchedSizeException( string operation, int len1, int len2 )
            : base( String.Format( Sr.MismatchedSizeException, operation, len1, len2 ) ) { }
        /// <summary>
        /// Same template as the int overload, so sizes held as long are formatted without being
        /// cast down to int.
        /// </summary>
        public MismatchedSizeException( string operation, long len1, long len2 )
            : base( String.Format( Sr.MismatchedSizeException, operation, len1, len2 ) ) { }
        /// <summary>
        /// Three sizes need their own template, Sr.MismatchedSizeException3, which receives the
        /// operation followed by the three lengths.
        /// </summary>
        public MismatchedSizeException( string operation, int len1, int len2, int len3 )
            : base( String.Format( Sr.MismatchedSizeException3, operation, len1, len2, len3 ) ) { }
        public MismatchedSizeException( string operation, long len1, long len2, long len3 )
            : base( String.Format( Sr.MismatchedSizeException3, operation, len1, len2, len3 ) ) { }
        /// <summary>
        /// The lengths are read from the vectors while the message is built, so passing a null
        /// vector throws NullReferenceException instead of this exception.
        /// </summary>
        public MismatchedSizeException( string operation, DoubleVector v1, DoubleVector v2 )
            : base( String.Format( Sr.MismatchedVectorSizeException, operation,
            v1.Length, v2.Length ) ) { }
        /// <summary>
        /// Dimensions go to the template as row1, col1, row2, col2, so callers must pass each
        /// operand's rows before its columns.
        /// </summary>
        public MismatchedSizeException( string operation,
            int row1, int col1, int row2, int col2 )
            : base( String.Format( Sr.MismatchedSizeExceptionRowsCols, operation,
            row1, col1, row2, col2 ) ) { }
        public MismatchedSizeException( string operation,
            long row1, long col1, long row2, long col2 )
            : base( String.Format( Sr.MismatchedSizeExceptionRowsCols, operation,
            row1, col1, row2, col2 ) ) { }
        /// <summary>
        /// Rows and columns are read from A and B, which therefore must not be null.
        /// </summary>
        public MismatchedSizeException( string operation,
            DoubleMatrix A, DoubleMatrix B )
            : base( String.Format( Sr.MismatchedMatrixSizeException, operation,
            A.Rows, A.Cols, B.Rows, B.Cols ) ) { }
    }

    /// <summary> Thrown when an in valid argument is passed to a routine.</summary>
    [Serializable]
    public class InvalidArgumentException : NMathException
    {
        public InvalidArgumentException() { }
        public InvalidArgumentException( string s ) : base( s ) { }
        public InvalidArgumentException( string s, Exception e ) : base( s, e ) { }
        /// <summary>
        /// Rows and cols are formatted after the operation name with Sr.InvalidArgumentException.
        /// </summary>
        public InvalidArgumentException( string operation, int rows, int cols )
            : base( String.Format( Sr.InvalidArgumentException, operation, rows, cols ) ) { }
    }

    /// <summary> Thrown when a matrix that is required to be square is not square.</summary>
    [Serializable]
    public class MatrixNotSquareException : NMathException
    {
        public MatrixNotSquareException() { }
        public MatrixNotSquareException( string s ) : base( s ) { }
        public MatrixNotSquareException( string s, Exception e ) : base( s, e ) { }
        /// <summary>
        /// This uses the same Sr.InvalidArgumentException template as InvalidArgumentException, so
        /// both messages read alike for the same operation and dimensions.
        /// </summary>
        public MatrixNotSquareException( string operation, int rows, int cols )
            : base( String.Format( Sr.InvalidArgumentException, operation, rows, cols ) ) { }
        public MatrixNotSquareException( string operation, long rows, long cols )
            : base( String.Format( Sr.InvalidArgumentException, operation, rows, cols ) ) { }
    }

    /// <summary>
    /// Thrown when a string cannot be parsed as a NMath type.
    /// </summary>
    [Serializable]
    public class NMathFormatException : NMathException
    {
        public NMathFormatException() { }
        public NMathFormatException( string s ) : base( s ) { }
        public NMathFormatException( string s, Exception e ) : base( s, e ) { }
    }
}
