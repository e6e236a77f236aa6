/*
 * Holds fixed message texts for the library's exceptions, with no lookup, caching or localization.
 * Properties return literals. Those containing {0}, {1} or {2} are templates that the caller fills
 * through String.Format with that many arguments. Methods with params arguments instead build
 * their text at call time through ResourceText.Join, which appends the arguments after a colon.
 */
namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Plain messages of the library, one short text each in the words of its name.
  /// </summary>
  internal static class NMathResources
  {
    /// <summary>
    /// Texts without braces can serve directly as exception messages. Passing one through
    /// String.Format leaves it unchanged.
    /// </summary>
    public static string PositiveIntegerExpected { get { return "Positive integer expected."; } }
    /// <summary>
    /// Has two placeholders. String.Format with this template and one argument throws
    /// FormatException, and arguments beyond the second are ignored.
    /// </summary>
    public static string RandGenSobolInitParameters { get { return "Rand gen sobol init parameters: {0}, {1}."; } }
    public static string RandGenInitInitialDirectionNumbers { get { return "Rand gen init initial direction numbers."; } }
    public static string RandGenSobolInitInitialDirectionNumbers { get { return "Rand gen sobol init initial direction numbers: {0}, {1}."; } }
    public static string PositiveRealNumberExpected { get { return "Positive real number expected."; } }
    public static string ComplexTo2DBackFFTConstructorFormatException { get { return "Complex to2 d back fft constructor."; } }
    public static string RequiredRowMajorUnitStrideFormatException { get { return "Required row major unit stride."; } }
    public static string MismatchedDimensionsFormatException { get { return "Mismatched dimensions."; } }
    public static string NumberOfTrialsShouldBePositive { get { return "Number of trials should be positive."; } }
    public static string InvalidSuccessProbability { get { return "Invalid success probability."; } }
    public static string InvalidInputLengthAndStartingIndex { get { return "Invalid input length and starting index."; } }
    public static string RealTo2DBackFFTConstructorFormatException { get { return "Real to2 d back fft constructor."; } }
    /// <summary>
    /// For example, String.Format with 8 and 16 gives "Float matrix dimension smaller than fft
    /// length: 8, 16.".
    /// </summary>
    public static string FloatMatrixDimensionSmallerThanFFTLengthFormatException { get { return "Float matrix dimension smaller than fft length: {0}, {1}."; } }
    public static string ArrayLengthLessThanFFTLengthFormatException { get { return "Array length less than fft length."; } }
    public static string MatrixDimensionSmallerThanFFTFormatException { get { return "Matrix dimension smaller than fft."; } }
    public static string InvalidDataLength { get { return "Invalid data length: {0}, {1}."; } }
    /// <summary>
    /// Has one placeholder. Used without String.Format, the braces appear literally in the message.
    /// </summary>
    public static string InvalidResultLengthData { get { return "Invalid result length data: {0}."; } }
    public static string ShapeShouldBePositive { get { return "Shape should be positive."; } }
    public static string ScaleShouldBePositive { get { return "Scale should be positive."; } }
    public static string RandomVectorView { get { return "Random vector view."; } }
    public static string RealTo1DBackFFTConstructorFormatException { get { return "Real to1 d back fft constructor."; } }
    public static string RequiredUnitStrideFormatException { get { return "Required unit stride."; } }
    public static string FloatVectorLengthLessThanFFTLengthFormatException { get { return "Float vector length less than fft length: {0}, {1}."; } }
    public static string FloatArrayLengthLessThanFFTLengthFormatException { get { return "Float array length less than fft length: {0}, {1}."; } }
    public static string VectorSmallerThanFFTLengthFormatException { get { return "Vector smaller than fft length."; } }
    public static string VectorLengthLessThanFFTLengthFormatException { get { return "Vector length less than fft length."; } }
    public static string ArrayColumnDiffersFromFFTLengthFormatException { get { return "Array column differs from fft length."; } }
    public static string UniformRandomBoundsEqual { get { return "Uniform random bounds equal."; } }
    public static string ComplexTo1DBackFFTConstructorFormatException { get { return "Complex to1 d back fft constructor."; } }
    public static string ArrayColumnSmallerThanFFTLengthFormatException { get { return "Array column smaller than fft length."; } }
    public static string InvalidLengthLessThanOne { get { return "Invalid length less than one."; } }
    public static string NMathFunctionIncompatibleXY { get { return "N math function incompatible xy."; } }
    public static string InvalidMaximum { get { return "Invalid maximum."; } }
    public static string HyperGeomLotSizeOutOfRange { get { return "Hyper geom lot size out of range."; } }
    public static string HyperGeomSamplingSizeOutOfRange { get { return "Hyper geom sampling size out of range."; } }
    public static string HyperGeomMarkedElementsOutOfRange { get { return "Hyper geom marked elements out of range."; } }
    public static string ProductDimensionMismatch { get { return "Product dimension mismatch."; } }
    /// <summary>
    /// Has three placeholders, the most of any template in this class, so it needs three arguments.
    /// ActualMxNMatrix below needs two.
    /// </summary>
    public static string ExpectedMxNMatrix { get { return "Expected mx n matrix: {0}, {1}, {2}."; } }
    /// <summary>
    /// Returns the text "Null.", not a null reference, so callers can pass it as a message as it
    /// is.
    /// </summary>
    public static string Null { get { return "Null."; } }
    public static string ActualMxNMatrix { get { return "Actual mx n matrix: {0}, {1}."; } }
    public static string DeterminantMatrix { get { return "Determinant matrix."; } }
    public static string FuncEmptyMatrix { get { return "Func empty matrix."; } }
    public static string ExpmMatrix { get { return "Expm matrix."; } }
    public static string InconsistentFFTConfigurationFormatException { get { return "Inconsistent fft configuration."; } }
    public static string TraceNotSquare { get { return "Trace not square: {0}, {1}."; } }
    /// <summary>
    /// From here on, each message is a method. GammaShapeException(0.5) returns "Gamma shape
    /// exception: 0.5.". With no arguments, or with a null array, it returns "Gamma shape
    /// exception.".
    /// </summary>
    public static string GammaShapeException( params object[] args ) { return CenterSpace.NMath.Core.ResourceText.Join( "Gamma shape exception", args ); }
    /// <summary>
    /// Arguments are joined with ", " from their string forms, so PositiveScaleException(-2, 3)
    /// returns "Positive scale exception: -2, 3.".
    /// </summary>
    public static string PositiveScaleException( params object[] args ) { return CenterSpace.NMath.Core.ResourceText.Join( "Positive scale exception", args ); }
    /// <summary>
    /// These texts are not templates, so braces inside an argument pass through unchanged instead
    /// of being read as placeholders.
    /// </summary>
    public static string VectorLargerAfterReStrideException( params object[] args ) { return CenterSpace.NMath.Core.ResourceText.Join( "Vector larger after re stride exception", args ); }
    public static string VecVYMustBeCompactException( params object[] args ) { return CenterSpace.NMath.Core.ResourceText.Join( "Vec vy must be compact exception", args ); }
    public static string PositiveSigmaException( params object[] args ) { return CenterSpace.NMath.Core.ResourceText.Join( "Positive sigma exception", args ); }
    public static string PositiveDimensionException( params object[] args ) { return CenterSpace.NMath.Core.ResourceText.Join( "Positive dimension exception", args ); }
    public static string NumPolyDimMismatchException( params object[] args ) { return CenterSpace.NMath.Core.ResourceText.Join( "Num poly dim mismatch exception", args ); }
    /// <summary>
    /// Any count of arguments is accepted, because Join only tells no arguments apart from some.
    /// </summary>
    public static string ArrayU32BitNullOrZeroLengthException( params object[] args ) { return CenterSpace.NMath.Core.ResourceText.Join( "Array u32 bit null or zero length exception", args ); }
    public static string NumDirNumDimMismatchException( params object[] args ) { return CenterSpace.NMath.Core.ResourceText.Join( "Num dir num dim mismatch exception", args ); }
    public static string InvalidDirNum32BitException( params object[] args ) { return CenterSpace.NMath.Core.ResourceText.Join( "Invalid dir num32 bit exception", args ); }
    public static string NumPolyNumDirNumMismatchException( params object[] args ) { return CenterSpace.NMath.Core.ResourceText.Join( "Num poly num dir num mismatch exception", args ); }
    /// <summary>
    /// The name lacks the Exception suffix, but the text is built the same way as the methods
    /// around it: BlockStridesMustBeCompact(3) gives "Block strides must be compact: 3.".
    /// </summary>
    public static string BlockStridesMustBeCompact( params object[] args ) { return CenterSpace.NMath.Core.ResourceText.Join( "Block strides must be compact", args ); }
    public static string DimensionMatchMatrixRowsException( params object[] args ) { return CenterSpace.NMath.Core.ResourceText.Join( "Dimension match matrix rows exception", args ); }
    /// <summary>
    /// This and the next method differ only in the letter of their prefix, which keeps the two
    /// texts distinguishable wherever they are shown.
    /// </summary>
    public static string BetaPShapeException( params object[] args ) { return CenterSpace.NMath.Core.ResourceText.Join( "Beta p shape exception", args ); }
    public static string BetaQShapeException( params object[] args ) { return CenterSpace.NMath.Core.ResourceText.Join( "Beta q shape exception", args ); }
  }
}
