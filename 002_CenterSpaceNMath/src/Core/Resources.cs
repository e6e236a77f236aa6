/*
 * Holds fixed message texts as read-only properties, each returning a literal, with no lookup or
 * localization. Templates with {0}, {1} or {2} must go through String.Format with that many
 * arguments. The others are complete sentences. Code in CenterSpace.NMath.Core that names
 * Resources reaches this class rather than the one in the Properties namespace.
 */
namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Plain messages of the library, one short text each in the words of its name.
  /// </summary>
  internal static class Resources
  {
    public static string InvalidFFTFormat { get { return "Invalid fft format."; } }
    public static string InputVectorStrideError { get { return "Input vector stride error."; } }
    public static string InputVectorWrongLength { get { return "Input vector wrong length."; } }
    public static string InputArrayWrongLength { get { return "Input array wrong length."; } }
    public static string OutputArrayTooShort { get { return "Output array too short."; } }
    public static string LowPassDecimationFilterMustBePositiveAndAnEvenNumberOfCoefficients { get { return "Low pass decimation filter must be positive and an even number of coefficients."; } }
    public static string HighPassDecimationFilterMustBePositiveAndAnEvenNumberOfCoefficients { get { return "High pass decimation filter must be positive and an even number of coefficients."; } }
    public static string VectorHasNoLength { get { return "Vector has no length."; } }
    /// <summary>
    /// Has one placeholder: String.Format with 7 gives "Wrong sized vector for set on slice: 7.".
    /// </summary>
    public static string WrongSizedVectorForSetOnSlice { get { return "Wrong sized vector for set on slice: {0}."; } }
    public static string IndexNotInVector { get { return "Index not in vector: {0}."; } }
    public static string VectorsAreNotTheSameSize { get { return "Vectors are not the same size."; } }
    public static string ParsingError { get { return "Parsing error."; } }
    /// <summary>
    /// Returns "Column." with a closing period, like every text in this class, so it reads as a
    /// sentence rather than a bare header word.
    /// </summary>
    public static string Column { get { return "Column."; } }
    /// <summary>
    /// Has three placeholders, the most in this class. With fewer arguments, String.Format throws
    /// FormatException.
    /// </summary>
    public static string SliceOutOfRange { get { return "Slice out of range: {0}, {1}, {2}."; } }
    public static string WaveletCannotBeNull { get { return "Wavelet cannot be null."; } }
    /// <summary>
    /// Has two placeholders. For example, String.Format with 4 and 8 gives "Size of signal must be
    /// greater than wavelet length: 4, 8.".
    /// </summary>
    public static string SizeOfSignalMustBeGreaterThanWaveletLength { get { return "Size of signal must be greater than wavelet length: {0}, {1}."; } }
    public static string TheOriginalSignalHasNotBeenSetAndThereforeTheTransformCannotBePerformed { get { return "The original signal has not been set and therefore the transform cannot be performed."; } }
    public static string LengthOfThresholdVectorIsLessThanOrEqualToSignalLength { get { return "Length of threshold vector is less than or equal to signal length."; } }
    public static string ThresholdLessThanZero { get { return "Threshold less than zero."; } }
    public static string TheSignalHasNotBeenDecomposed { get { return "The signal has not been decomposed."; } }
    /// <summary>
    /// The decomposition and reconstruction level texts each take two values, while
    /// InvalidWaveletReconstructionLevel takes one, so each needs its own argument count.
    /// </summary>
    public static string WaveletDecompLevelGreaterThanCurrentMaximumLevel { get { return "Wavelet decomp level greater than current maximum level: {0}, {1}."; } }
    public static string WaveletReconstructionLevelGreaterThanCurrentMaximumLevel { get { return "Wavelet reconstruction level greater than current maximum level: {0}, {1}."; } }
    public static string InvalidWaveletReconstructionLevel { get { return "Invalid wavelet reconstruction level: {0}."; } }
    public static string WaveletDecompLessThanOrEqualToMaxLevel { get { return "Wavelet decomp less than or equal to max level: {0}, {1}."; } }
    /// <summary>
    /// No template from here to the end has a placeholder, so these texts can be passed as messages
    /// directly.
    /// </summary>
    public static string ApproximationAndWaveletCoefficientsMustBeNonZero { get { return "Approximation and wavelet coefficients must be non zero."; } }
    public static string LengthOfApproxAndDetailsMustBeGreaterThanOneHalfWaveletLength { get { return "Length of approx and details must be greater than one half wavelet length."; } }
    public static string LengthOneIsDetailsVectorMustBeOneLessThanLengthOfApprox { get { return "Length one is details vector must be one less than length of approx."; } }
    public static string LengthOfApproxAndDetailsAreNotCompatible { get { return "Length of approx and details are not compatible."; } }
  }
}
