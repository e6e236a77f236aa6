using System;
using System.Reflection;
using System.Linq;
namespace CenterSpace.NMath.Core
{
    /// <summary>
    /// Provides overloaded methods, properties, and rank-specific <c>delegates</c> for
    /// common math functions.  Many of these methods provide special handling for 
    /// optimized vector (Intel VML) operations.
    /// </summary>
    public partial class NMathFunctions
    {
        /// <summary>
        /// The vector size for invoking special VML vector math operations.
        /// </summary>
        public const int VML_CUTOFF = 2000;
        /// <summary>
        /// The matrix size for general matrix multiply.
        /// </summary>
        public const int MATRIX_MULT_CUTOFF = 30;
        /// <summary>
        /// The version of the executing assembly.
        /// </summary>
        public static string NMATH_VERSION = Assembly.GetExecutingAssembly().GetName().Version.ToString();

        private static float floatMachineEpsilonCache = -1f;

        /// <summary>
        /// Gets the float point, machine epsilon value.
        /// </summary>
        /// <value>The machine epsilon.</value>
        public static float FloatMachineEpsilon
        {
            get
            {
                // Zero or below means not yet computed. The -1 the field starts with can never be
                // a result of the loop.
                if (floatMachineEpsilonCache <= 0)
                {
                    floatMachineEpsilonCache = 1;
                    do
                    {
                        // The value is halved until adding it to 1 no longer changes 1. With
                        // strict single precision this stops at 2^-24, about 5.96e-8, which is
                        // half the gap between 1 and the next float above it. The CLR may evaluate
                        // the sum at higher than single precision, and then the loop runs longer
                        // and ends smaller.
                        floatMachineEpsilonCache = floatMachineEpsilonCache / 2;
                    } while ((floatMachineEpsilonCache + 1) > 1);
                }

                return floatMachineEpsilonCache;
            }
        }
        #region Utility Delegates
        /// <summary>
        /// Performs abs(x) on a <c>float</c>.
        /// </summary>
        public static Func<float, float> FloatAbsFunc = Abs;
        /// <summary>
        /// Performs acos(x) on a <c>float</c>.
        /// </summary>
        public static Func<float, float> FloatAcosFunc = Acos;
        /// <summary>
        /// Performs asin(x) on a <c>float</c>.
        /// </summary>
        public static Func<float, float> FloatAsinFunc = Asin;
        /// <summary>
        /// Performs atan(x) on a <c>float</c>.
        /// </summary>
        public static Func<float, float> FloatAtanFunc = Atan;
        /// <summary>
        /// Performs ceil(x) on a <c>float</c>.
        /// </summary>
        public static Func<float, float> FloatCeilingFunc = Ceil;
        /// <summary>
        /// Performs cos(x) on a <c>float</c>.
        /// </summary>
        public static Func<float, float> FloatCosFunc = Cos;
        /// <summary>
        /// Performs cosh(x) on a <c>float</c>.
        /// </summary>
        public static Func<float, float> FloatCoshFunc = Cosh;
        /// <summary>
        /// Performs exp(x) on a <c>float</c>.
        /// </summary>
        public static Func<float, float> FloatExpFunc = Exp;
        /// <summary>
        /// Performs floor(x) on a <c>float</c>.
        /// </summary>
        public static Func<float, float> FloatFloorFunc = Floor;
        /// <summary>
        /// Performs log(x) on a <c>float</c>.
        /// </summary>
        public static Func<float, float> FloatLogFunc = Log;
        /// <summary>
        /// Performs log10(x) on a <c>float</c>.
        /// </summary>
        public static Func<float, float> FloatLog10Func = Log10;
        /// <summary>
        /// Performs sin(x) on a <c>float</c>.
        /// </summary>
        public static Func<float, float> FloatSinFunc = Sin;
        /// <summary>
        /// Performs sinh(x) on a <c>float</c>.
        /// </summary>
        public static Func<float, float> FloatSinhFunc = Sinh;
        /// <summary>
        /// Performs sqrt(x) on a <c>float</c>.
        /// </summary>
        public static Func<float, float> FloatSqrtFunc = Sqrt;
        /// <summary>
        /// Performs tan(x) on a <c>float</c>.
        /// </summary>
        public static Func<float, float> FloatTanFunc = Tan;
        /// <summary>
        /// Performs tanh(x) on a <c>float</c>.
        /// </summary>
        public static Func<float, float> FloatTanhFunc = Tanh;

        /// <summary>
        /// Performs pow(x, y) on two <c>float</c>s.
        /// </summary>
        public static Func<float, float, float> FloatPowFunc = Pow;
        /// <summary>
        /// Performs atan2(x, y) on two <c>float</c>s.
        /// </summary>
        public static Func<float, float, float> FloatAtan2Func = Atan2;
        /// <summary>
        /// Performs round(x, d) on a <c>float</c> and an <c>int</c>.
        /// </summary>
        public static Func<float, int, float> FloatRoundFunc = Round;

        /// <summary>
        /// Performs a NaN aware median on the <c>float</c> entries of a <see cref="FloatVector"/>.
        /// </summary>
        public static Func<FloatVector, float> FloatNaNMedianFunc = NaNMedian;
        /// <summary>
        /// Performs a median on the <c>float</c> entries of a <see cref="FloatVector"/>.
        /// </summary>
        public static Func<FloatVector, float> FloatMedianFunc = Median;

        /// <summary>
        /// Performs a NaN aware mean on the <c>float</c> entries of a <see cref="FloatVector"/>.
        /// </summary>
        public static Func<FloatVector, float> FloatNaNMeanFunc = NaNMean;
        /// <summary>
        /// Performs a mean on the <c>float</c> entries of a <see cref="FloatVector"/>.
        /// </summary>
        public static Func<FloatVector, float> FloatMeanFunc = Mean;

        /// <summary>
        /// Performs a NaN aware count of the number of <c>NaN</c> values in the <c>float</c>
        /// entries of a <see cref="FloatVector"/>.
        /// </summary>
        public static Func<FloatVector, float> FloatNaNCountFunc = NaNCount;

        /// <summary>
        /// Performs a NaN aware sum of the <c>float</c> entries of a <see cref="FloatVector"/>.
        /// </summary>
        /// 
        /// <remarks>
        /// This function ignores <c>NaN</c> entries of the vector. 
        /// </remarks>
        public static Func<FloatVector, float> FloatNaNSumFunc = NaNSum;
        /// <summary>
        /// Performs a sum of the <c>float</c> entries of a <see cref="FloatVector"/>.
        /// </summary>
        /// 
        /// <remarks>
        /// This function does <b>not</b> ignore <c>NaN</c> entries of the vector.
        /// If the vector contains any <c>NaN</c> or infinite entries, the result 
        /// of this function is <c>NaN</c>.
        /// </remarks>
        public static Func<FloatVector, float> FloatSumFunc = Sum;

        /// <summary>
        /// Performs a NaN aware sum of the entry-wise squares of the <c>float</c> entries of a <see cref="FloatVector"/>.
        /// </summary>
        /// 
        /// <remarks>
        /// This function ignores <c>NaN</c> entries of the vector. 
        /// </remarks>
        public static Func<FloatVector, float> FloatNaNSumOfSquaresFunc = NaNSumOfSquares;
        /// <summary>
        /// Performs a sum of the entry-wise squares of the <c>float</c> entries of a <see cref="FloatVector"/>.
        /// </summary>
        /// 
        /// <remarks>
        /// This function does <b>not</b> ignore <c>NaN</c> entries of the vector.
        /// If the vector contains any <c>NaN</c> or infinite entries, the result 
        /// of this function is <c>NaN</c>.
        /// </remarks>
        public static Func<FloatVector, float> FloatSumOfSquaresFunc = SumOfSquares;

        /// <summary>
        /// Performs a NaN aware variance of the <c>float</c> entries of a <see cref="FloatVector"/>.
        /// </summary>
        /// 
        /// <remarks>
        /// This function ignores <c>NaN</c> entries of the vector. 
        /// </remarks>
        public static Func<FloatVector, float> FloatNaNVarianceFunc = NaNVariance;
        /// <summary>
        /// Performs a variance of the <c>float</c> entries of a <see cref="FloatVector"/>.
        /// </summary>
        /// 
        /// <remarks>
        /// This function does <b>not</b> ignore <c>NaN</c> entries of the vector.
        /// If the vector contains any <c>NaN</c> or infinite entries, the result 
        /// of this function is <c>NaN</c>.
        /// </remarks>
        public static Func<FloatVector, float> FloatVarianceFunc = Variance;

        /// <summary>
        /// Locates the minimum of the <c>float</c> entries of a <see cref="FloatVector"/>.
        /// </summary>
        /// 
        /// <remarks>
        /// This function does <b>not</b> ignore <c>NaN</c> entries of the vector.
        /// If the vector contains any <c>NaN</c> or infinite entries, the result 
        /// of this function is undefined.
        /// </remarks>
        public static Func<FloatVector, float> FloatMinValueFunc = MinValue;
        /// <summary>
        /// Locates the maximum of the <c>float</c> entries of a <see cref="FloatVector"/>.
        /// </summary>
        /// 
        /// <remarks>
        /// This function does <b>not</b> ignore <c>NaN</c> entries of the vector.
        /// If the vector contains any <c>NaN</c> or infinite entries, the result 
        /// of this function is undefined.
        /// </remarks>
        public static Func<FloatVector, float> FloatMaxValueFunc = MaxValue;

        /// <summary>
        /// Locates the minimum of the <c>float</c> entries of a <see cref="FloatVector"/>.
        /// </summary>
        /// <remarks>
        /// This function ignores <c>NaN</c> entries of the vector, returning 
        /// <c>NaN</c> only if all of the entries in the vector
        /// are <c>NaN</c>.
        /// </remarks>
        public static Func<FloatVector, float> FloatNaNMinValueFunc = NaNMinValue;
        /// <summary>
        /// Locates the maximum of the <c>float</c> entries of a <see cref="FloatVector"/>.
        /// </summary>
        /// <remarks>
        /// This function ignores <c>NaN</c> entries of the vector, returning 
        /// <c>NaN</c> only if all of the entries in the vector
        /// are <c>NaN</c>.
        /// </remarks>
        public static Func<FloatVector, float> FloatNaNMaxValueFunc = NaNMaxValue;
        private static double doubleMachineEpsilonCache = -1d;

        /// <summary>
        /// Gets the double point, machine epsilon value.
        /// </summary>
        /// <value>The machine epsilon.</value>
        public static double DoubleMachineEpsilon
        {
            get
            {
                // A value of zero or below marks the cache as unset. The loop only ever yields a
                // positive power of two, so it runs at most once per process.
                if (doubleMachineEpsilonCache <= 0)
                {
                    doubleMachineEpsilonCache = 1;
                    do
                    {
                        // Ends at 2^-53, about 1.11e-16. 1 + 2^-52 is still greater than 1, but 1
                        // + 2^-53 rounds back to 1. The result is half the gap between 1 and the
                        // next double above it, not the gap itself.
                        doubleMachineEpsilonCache = doubleMachineEpsilonCache / 2;
                    } while ((doubleMachineEpsilonCache + 1) > 1);
                }

                return doubleMachineEpsilonCache;
            }
        }


        /// <summary>
        /// Performs abs(x) on a <c>double</c>.
        /// </summary>
        public static Func<double, double> AbsFunc = System.Math.Abs;
        /// <summary>
        /// Performs acos(x) on a <c>double</c>.
        /// </summary>
        public static Func<double, double> AcosFunc = System.Math.Acos;
        /// <summary>
        /// Performs asin(x) on a <c>double</c>.
        /// </summary>
        public static Func<double, double> AsinFunc = System.Math.Asin;
        /// <summary>
        /// Performs atan(x) on a <c>double</c>.
        /// </summary>
        public static Func<double, double> AtanFunc = System.Math.Atan;
        /// <summary>
        /// Performs ceil(x) on a <c>double</c>.
        /// </summary>
        public static Func<double, double> CeilFunc = System.Math.Ceiling;
        /// <summary>
        /// Performs cos(x) on a <c>double</c>.
        /// </summary>
        public static Func<double, double> CosFunc = System.Math.Cos;
        /// <summary>
        /// Performs cosh(x) on a <c>double</c>.
        /// </summary>
        public static Func<double, double> CoshFunc = System.Math.Cosh;
        /// <summary>
        /// Performs exp(x) on a <c>double</c>.
        /// </summary>
        public static Func<double, double> ExpFunc = System.Math.Exp;
        /// <summary>
        /// Performs floor(x) on a <c>double</c>.
        /// </summary>
        public static Func<double, double> FloorFunc = System.Math.Floor;
        /// <summary>
        /// Performs log(x) on a <c>double</c>.
        /// </summary>
        public static Func<double, double> LogFunc = System.Math.Log;
        /// <summary>
        /// Performs log10(x) on a <c>double</c>.
        /// </summary>
        public static Func<double, double> Log10Func = System.Math.Log10;
        /// <summary>
        /// Performs sin(x) on a <c>double</c>.
        /// </summary>
        public static Func<double, double> SinFunc = System.Math.Sin;
        /// <summary>
        /// Performs sinh(x) on a <c>double</c>.
        /// </summary>
        public static Func<double, double> SinhFunc = System.Math.Sinh;
        /// <summary>
        /// Performs sqrt(x) on a <c>double</c>.
        /// </summary>
        public static Func<double, double> SqrtFunc = System.Math.Sqrt;
        /// <summary>
        /// Performs tan(x) on a <c>double</c>.
        /// </summary>
        public static Func<double, double> TanFunc = System.Math.Tan;
        /// <summary>
        /// Performs tanh(x) on a <c>double</c>.
        /// </summary>
        public static Func<double, double> TanhFunc = System.Math.Tanh;

        /// <summary>
        /// Performs pow(x, y) on two <c>double</c>s.
        /// </summary>
        public static Func<double, double, double> PowFunc = System.Math.Pow;
        /// <summary>
        /// Performs atan2(x, y) on two <c>double</c>s.
        /// </summary>
        public static Func<double, double, double> Atan2Func = System.Math.Atan2;
        /// <summary>
        /// Performs round(x, d) on a <c>double</c> and an <c>int</c>.
        /// </summary>
        public static Func<double, int, double> RoundFunc = System.Math.Round;

        /// <summary>
        /// Performs a NaN aware median on the <c>double</c> entries of a <see cref="DoubleVector"/>.
        /// </summary>
        public static Func<DoubleVector, double> DoubleNaNMedianFunc = NaNMedian;
        /// <summary>
        /// Performs a median on the <c>double</c> entries of a <see cref="DoubleVector"/>.
        /// </summary>
        public static Func<DoubleVector, double> DoubleMedianFunc = Median;

        /// <summary>
        /// Performs a NaN aware mean on the <c>double</c> entries of a <see cref="DoubleVector"/>.
        /// </summary>
        public static Func<DoubleVector, double> DoubleNaNMeanFunc = NaNMean;
        /// <summary>
        /// Performs a mean on the <c>double</c> entries of a <see cref="DoubleVector"/>.
        /// </summary>
        public static Func<DoubleVector, double> DoubleMeanFunc = Mean;

        /// <summary>
        /// Performs a NaN aware count of the number of <c>NaN</c> values in the <c>double</c>
        /// entries of a <see cref="DoubleVector"/>.
        /// </summary>
        public static Func<DoubleVector, double> DoubleNaNCountFunc = NaNCount;

        /// <summary>
        /// Performs a NaN aware sum of the <c>double</c> entries of a <see cref="DoubleVector"/>.
        /// </summary>
        /// 
        /// <remarks>
        /// This function ignores <c>NaN</c> entries of the vector. 
        /// </remarks>
        public static Func<DoubleVector, double> DoubleNaNSumFunc = NaNSum;
        /// <summary>
        /// Performs a sum of the <c>double</c> entries of a <see cref="DoubleVector"/>.
        /// </summary>
        /// 
        /// <remarks>
        /// This function does <b>not</b> ignore <c>NaN</c> entries of the vector.
        /// If the vector contains any <c>NaN</c> or infinite entries, the result 
        /// of this function is <c>NaN</c>.
        /// </remarks>
        public static Func<DoubleVector, double> DoubleSumFunc = Sum;

        /// <summary>
        /// Performs a NaN aware sum of the entry-wise squares of the <c>double</c> entries of a <see cref="DoubleVector"/>.
        /// </summary>
        /// 
        /// <remarks>
        /// This function ignores <c>NaN</c> entries of the vector. 
        /// </remarks>
        public static Func<DoubleVector, double> DoubleNaNSumOfSquaresFunc = NaNSumOfSquares;
        /// <summary>
        /// Performs a sum of the entry-wise squares of the <c>double</c> entries of a <see cref="DoubleVector"/>.
        /// </summary>
        /// 
        /// <remarks>
        /// This function does <b>not</b> ignore <c>NaN</c> entries of the vector.
        /// If the vector contains any <c>NaN</c> or infinite entries, the result 
        /// of this function is <c>NaN</c>.
        /// </remarks>
        public static Func<DoubleVector, double> DoubleSumOfSquaresFunc = SumOfSquares;

        /// <summary>
        /// Performs a NaN aware variance of the <c>double</c> entries of a <see cref="DoubleVector"/>.
        /// </summary>
        /// 
        /// <remarks>
        /// This function ignores <c>NaN</c> entries of the vector. 
        /// </remarks>
        public static Func<DoubleVector, double> DoubleNaNVarianceFunc = NaNVariance;
        /// <summary>
        /// Performs a variance of the <c>double</c> entries of a <see cref="DoubleVector"/>.
        /// </summary>
        /// 
        /// <remarks>
        /// This function does <b>not</b> ignore <c>NaN</c> entries of the vector.
        /// If the vector contains any <c>NaN</c> or infinite entries, the result 
        /// of this function is <c>NaN</c>.
        /// </remarks>
        public static Func<DoubleVector, double> DoubleVarianceFunc = Variance;

        /// <summary>
        /// Locates the minimum of the <c>double</c> entries of a <see cref="DoubleVector"/>.
        /// </summary>
        /// 
        /// <remarks>
        /// This function does <b>not</b> ignore <c>NaN</c> entries of the vector.
        /// If the vector contains any <c>NaN</c> or infinite entries, the result 
        /// of this function is undefined.
        /// </remarks>
        public static Func<DoubleVector, double> DoubleMinValueFunc = MinValue;
        /// <summary>
        /// Locates the maximum of the <c>double</c> entries of a <see cref="DoubleVector"/>.
        /// </summary>
        /// 
        /// <remarks>
        /// This function does <b>not</b> ignore <c>NaN</c> entries of the vector.
        /// If the vector contains any <c>NaN</c> or infinite entries, the result 
        /// of this function is undefined.
        /// </remarks>
        public static Func<DoubleVector, double> DoubleMaxValueFunc = MaxValue;

        /// <summary>
        /// Locates the minimum of the <c>double</c> entries of a <see cref="DoubleVector"/>.
        /// </summary>
        /// <remarks>
        /// This function ignores <c>NaN</c> entries of the vector, returning 
        /// <see cref="Double.NaN"/> only if all of the entries in the vector
        /// are <c>NaN</c>.
        /// </remarks>
        public static Func<DoubleVector, double> DoubleNaNMinValueFunc = NaNMinValue;
        /// <summary>
        /// Locates the maximum of the <c>double</c> entries of a <see cref="DoubleVector"/>.
        /// </summary>
        /// <remarks>
        /// This function ignores <c>NaN</c> entries of the vector, returning 
        /// <see cref="Double.NaN"/> only if all of the entries in the vector
        /// are <c>NaN</c>.
        /// </remarks>
        public static Func<DoubleVector, double> DoubleNaNMaxValueFunc = NaNMaxValue;

        /// <summary>
        /// Performs cos(x) on a <see cref="FloatComplex"/> value.
        /// </summary>
        public static Func<FloatComplex, FloatComplex> FloatComplexCosFunc =
           Cos;
        /// <summary>
        /// Performs cosh(x) on a <see cref="FloatComplex"/> value.
        /// </summary>
        public static Func<FloatComplex, FloatComplex> FloatComplexCoshFunc =
           Cosh;
        /// <summary>
        /// Performs exp(x) on a <see cref="FloatComplex"/> value.
        /// </summary>
        public static Func<FloatComplex, FloatComplex> FloatComplexExpFunc =
           Exp;
        /// <summary>
        /// Performs log(x) on a <see cref="FloatComplex"/> value.
        /// </summary>
        public static Func<FloatComplex, FloatComplex> FloatComplexLogFunc =
           Log;
        /// <summary>
        /// Performs sin(x) on a <see cref="FloatComplex"/> value.
        /// </summary>
        public static Func<FloatComplex, FloatComplex> FloatComplexSinFunc =
           Sin;
        /// <summary>
        /// Performs sinh(x) on a <see cref="FloatComplex"/> value.
        /// </summary>
        public static Func<FloatComplex, FloatComplex> FloatComplexSinhFunc =
           Sinh;
        /// <summary>
        /// Performs tan(x) on a <see cref="FloatComplex"/> value.
        /// </summary>
        public static Func<FloatComplex, FloatComplex> FloatComplexTanFunc =
           Tan;
        /// <summary>
        /// Performs tanh(x) on a <see cref="FloatComplex"/> value.
        /// </summary>
        public static Func<FloatComplex, FloatComplex> FloatComplexTanhFunc =
           Tanh;
        /// <summary>
        /// Performs sqrt(x) on a <see cref="FloatComplex"/> value.
        /// </summary>
        public static Func<FloatComplex, FloatComplex> FloatComplexSqrtFunc =
           Sqrt;
        /// <summary>
        /// Performs conj(x) on a <see cref="FloatComplex"/> value.
        /// </summary>
        public static Func<FloatComplex, FloatComplex> FloatComplexConjFunc =
           Conj;

        /// <summary>
        /// Performs abs(x) on a <see cref="FloatComplex"/> value.
        /// </summary>
        public static Func<FloatComplex, float> FloatComplexAbsFunc =
           Abs;
        /// <summary>
        /// Performs arg(x) on a <see cref="FloatComplex"/> value.
        /// </summary>
        public static Func<FloatComplex, float> FloatComplexArgFunc =
           Arg;
        /// <summary>
        /// Performs real(x) on a <see cref="FloatComplex"/> value.
        /// </summary>
        public static Func<FloatComplex, float> FloatComplexRealFunc =
           Real;
        /// <summary>
        /// Performs imag(x) on a <see cref="FloatComplex"/> value.
        /// </summary>
        public static Func<FloatComplex, float> FloatComplexImagFunc =
           Imag;

        /// <summary>
        /// Performs pow(x, y) on two <see cref="FloatComplex"/> values.
        /// </summary>
        public static Func<FloatComplex, FloatComplex, FloatComplex> FloatComplexPowFunc =
           Pow;

        /// <summary>
        /// Performs pow(x, y) on a <see cref="FloatComplex"/> and an <c>int</c>.
        /// </summary>
        public static Func<FloatComplex, int, FloatComplex> FloatComplexPow2Func =
           Pow;

        /// <summary>
        /// Performs a mean on the <see cref="FloatComplex"/> entries of a <see cref="FloatComplexVector"/>.
        /// </summary>
        public static Func<FloatComplexVector, FloatComplex> FloatComplexMeanFunc =
           Mean;

        /// <summary>
        /// Performs a sum of the <see cref="FloatComplex"/> entries of a <see cref="FloatComplexVector"/>.
        /// </summary>
        public static Func<FloatComplexVector, FloatComplex> FloatComplexSumFunc =
           Sum;
        /// <summary>
        /// Performs a sum of the entry-wise squares of the <see cref="FloatComplex"/> entries of a <see cref="FloatComplexVector"/>.
        /// </summary>
        public static Func<FloatComplexVector, FloatComplex> FloatComplexSumOfSquaresFunc =
           SumOfSquares;

        /// <summary>
        /// Performs a variance of the <see cref="FloatComplex"/> entries of a <see cref="FloatComplexVector"/>.
        /// </summary>
        public static Func<FloatComplexVector, FloatComplex> FloatComplexVarianceFunc =
           Variance;


        /// <summary>
        /// Performs cos(x) on a <see cref="DoubleComplex"/> value.
        /// </summary>
        public static Func<DoubleComplex, DoubleComplex> DoubleComplexCosFunc =
           Cos;
        /// <summary>
        /// Performs cosh(x) on a <see cref="DoubleComplex"/> value.
        /// </summary>
        public static Func<DoubleComplex, DoubleComplex> DoubleComplexCoshFunc =
           Cosh;
        /// <summary>
        /// Performs exp(x) on a <see cref="DoubleComplex"/> value.
        /// </summary>
        public static Func<DoubleComplex, DoubleComplex> DoubleComplexExpFunc =
           Exp;
        /// <summary>
        /// Performs log(x) on a <see cref="DoubleComplex"/> value.
        /// </summary>
        public static Func<DoubleComplex, DoubleComplex> DoubleComplexLogFunc =
           Log;
        /// <summary>
        /// Performs sin(x) on a <see cref="DoubleComplex"/> value.
        /// </summary>
        public static Func<DoubleComplex, DoubleComplex> DoubleComplexSinFunc =
           Sin;
        /// <summary>
        /// Performs sinh(x) on a <see cref="DoubleComplex"/> value.
        /// </summary>
        public static Func<DoubleComplex, DoubleComplex> DoubleComplexSinhFunc =
           Sinh;
        /// <summary>
        /// Performs tan(x) on a <see cref="DoubleComplex"/> value.
        /// </summary>
        public static Func<DoubleComplex, DoubleComplex> DoubleComplexTanFunc =
           Tan;
        /// <summary>
        /// Performs atan on a <see cref="DoubleComplex"/> value.
        /// </summary>
        public static Func<DoubleComplex, DoubleComplex> DoubleComplexAtanFunc =
           Atan;
        /// <summary>
        /// Performs tanh(x) on a <see cref="DoubleComplex"/> value.
        /// </summary>
        public static Func<DoubleComplex, DoubleComplex> DoubleComplexTanhFunc =
           Tanh;
        /// <summary>
        /// Performs sqrt(x) on a <see cref="DoubleComplex"/> value.
        /// </summary>
        public static Func<DoubleComplex, DoubleComplex> DoubleComplexSqrtFunc =
           Sqrt;

        /// <summary>
        /// Performs abs(x) on a <see cref="DoubleComplex"/> value.
        /// </summary>
        public static Func<DoubleComplex, Double> DoubleComplexAbsFunc =
           Abs;
        /// <summary>
        /// Performs arg(x) on a <see cref="DoubleComplex"/> value.
        /// </summary>
        public static Func<DoubleComplex, Double> DoubleComplexArgFunc =
           Arg;
        /// <summary>
        /// Performs real(x) on a <see cref="DoubleComplex"/> value.
        /// </summary>
        public static Func<DoubleComplex, Double> DoubleComplexRealFunc =
           Real;
        /// <summary>
        /// Performs imag(x) on a <see cref="DoubleComplex"/> value.
        /// </summary>
        public static Func<DoubleComplex, Double> DoubleComplexImagFunc =
           Imag;

        /// <summary>
        /// Performs conj(x) on a <see cref="DoubleComplex"/> value.
        /// </summary>
        public static Func<DoubleComplex, DoubleComplex> DoubleComplexConjFunc = Conj;

        /// <summary>
        /// Performs pow(x, y) on two <see cref="DoubleComplex"/> values.
        /// </summary>
        public static Func<DoubleComplex, DoubleComplex, DoubleComplex> DoubleComplexPowFunc =
           Pow;

        /// <summary>
        /// Performs pow(x, y) on a <see cref="DoubleComplex"/> and an <c>int</c>.
        /// </summary>
        public static Func<DoubleComplex, int, DoubleComplex> DoubleComplexPow2Func =
           Pow;

        /// <summary>
        /// Performs a mean on the <see cref="DoubleComplex"/> entries of a <see cref="DoubleComplexVector"/>.
        /// </summary>
        public static Func<DoubleComplexVector, DoubleComplex> DoubleComplexMeanFunc =
           Mean;

        /// <summary>
        /// Performs a sum of the <see cref="DoubleComplex"/> entries of a <see cref="DoubleComplexVector"/>.
        /// </summary>
        public static Func<DoubleComplexVector, DoubleComplex> DoubleComplexSumFunc =
           Sum;
        /// <summary>
        /// Performs a sum of the entry-wise squares of the <see cref="DoubleComplex"/> entries of a <see cref="DoubleComplexVector"/>.
        /// </summary>
        public static Func<DoubleComplexVector, DoubleComplex> DoubleComplexSumOfSquaresFunc =
           SumOfSquares;

        /// <summary>
        /// Performs a variance of the <see cref="DoubleComplex"/> entries of a <see cref="DoubleComplexVector"/>.
        /// </summary>
        public static Func<DoubleComplexVector, DoubleComplex> DoubleComplexVarianceFunc =
           Variance;

        /// <summary>
        /// Performs Boolean not on a Boolean value.
        /// </summary>
        public static Func<Boolean, Boolean> BooleanNotFunc = Not;
        /// <summary>
        /// Performs Boolean or on two Boolean values.
        /// </summary>
        public static Func<Boolean, Boolean, Boolean> BooleanOrFunc = Or;
        /// <summary>
        /// Performs Boolean and on two Boolean values.
        /// </summary>
        public static Func<Boolean, Boolean, Boolean> BooleanAndFunc = And;
        /// <summary>
        /// Performs Boolean exlusive or on two Boolean values.
        /// </summary>
        public static Func<Boolean, Boolean, Boolean> BooleanXorFunc = Xor;
        #endregion

        /// <summary>
        /// Returns 2^(3 - 2n) / ((2n + 1) * product over k = 1..n of (n + k)^2). For n = 0 this is
        /// 8 / 1 = 8. For n = 1 it is 2 / (3 * 4) = 1/6. For n = 2 it is 0.5 / (5 * 9 * 16) =
        /// 1/1440.
        /// </summary>
        private static double ComputeSeriesCoefficient( int n )
        {
            double denominator = 2 * n + 1;
            for ( int k = 1; k <= n; k++ )
            {
                // The square is formed in int arithmetic before it is multiplied into the double.
                // It is exact only while n + k stays at or below 46340.
                denominator *= ( n + k ) * ( n + k );
            }
            return Math.Pow( 2.0, 3 - 2 * n ) / denominator;
        }

        #region FloatMath Members
        /// <summary>
        /// Returns the absolute value of a single-precision floating-point number.
        /// </summary>
        public static float Abs( float f )
        {
            return System.Math.Abs( f );
        }

        /// <summary>
        /// Returns the angle whose cosine is the specified number.
        /// </summary>
        public static float Acos( float f )
        {
            // Inputs outside -1 to 1 give NaN from Math.Acos.
            return (float)System.Math.Acos( (double)f );
        }

        /// <summary>
        /// Returns the angle whose sine is the specified number.
        /// </summary>
        public static float Asin( float f )
        {
            // Inputs outside -1 to 1 give NaN from Math.Asin.
            return (float)System.Math.Asin( (double)f );
        }

        /// <summary>
        /// Returns the angle whose tangent is the specified number.
        /// </summary>
        public static float Atan( float f )
        {
            return (float)System.Math.Atan( (double)f );
        }

        /// <summary>
        /// Returns the angle whose tangent is the quotient of two specified numbers.
        /// </summary>
        public static float Atan2( float f, float g )
        {
            // The first argument is the numerator of the quotient, as in Math.Atan2(y, x).
            // Atan2(1, 0) is pi/2.
            return (float)System.Math.Atan2( (double)f, (double)g );
        }

        /// <summary>
        /// Returns the smallest whole number (as an single-precision floating-point number) greater than or equal to x.
        /// </summary>
        public static float Ceil( float f )
        {
            // Any float's ceiling is a whole number representable as a float, so narrowing back
            // loses nothing.
            return (float)System.Math.Ceiling( (double)f );
        }

        /// <summary>
        /// Returns the cosine of the specified angle.
        /// </summary>
        public static float Cos( float f )
        {
            return (float)System.Math.Cos( (double)f );
        }

        /// <summary>
        /// Returns the hyperbolic cosine of an angle.
        /// </summary>
        public static float Cosh( float f )
        {
            return (float)System.Math.Cosh( (double)f );
        }

        /// <summary>
        /// Returns e raised to the specified power.
        /// </summary>
        public static float Exp( float f )
        {
            // The result is computed in double and then narrowed. e^89 is about 4.5e38, which is
            // above the float maximum of about 3.4e38, so Exp(89f) becomes infinity.
            return (float)System.Math.Exp( (double)f );
        }

        /// <summary>
        /// Returns the largest whole number (as a single-precision floating-point number) less than or equal to x.
        /// </summary>
        public static float Floor( float f )
        {
            // Any float's floor is a whole number representable as a float, so narrowing back
            // loses nothing.
            return (float)System.Math.Floor( (double)f );
        }

        /// <summary>
        /// Returns the natural (base e) logarithm of a number.
        /// </summary>
        public static float Log( float f )
        {
            // Zero gives negative infinity, and a negative input gives NaN.
            return (float)System.Math.Log( (double)f );
        }

        /// <summary>
        /// Returns the base 10 logarithm of a number.
        /// </summary>
        public static float Log10( float f )
        {
            // Zero gives negative infinity, and a negative input gives NaN.
            return (float)System.Math.Log10( (double)f );
        }

        /// <summary>
        /// Returns a specified number raised to a specified power.
        /// </summary>
        public static float Pow( float f, float n )
        {
            return (float)System.Math.Pow( (double)f, (double)n );
        }

        /// <summary>
        /// Returns a specified number raised to a specified power.
        /// </summary>
        public static float Pow( float f, int n )
        {
            // Every int converts to double exactly, so the exponent is not rounded.
            return (float)System.Math.Pow( (double)f, (double)n );
        }

        /// <summary>
        /// Rounds a single-precision floating-point value to a specified number of fractional digits.
        /// </summary>
        public static float Round( float f, int d )
        {
            // Math.Round uses round-half-to-even by default, so Round(2.5f, 0) is 2. It throws
            // ArgumentOutOfRangeException when d is outside 0 to 15.
            return (float)System.Math.Round( (double)f, d );
        }

        /// <summary>
        /// Returns the sine of the specified angle.
        /// </summary>
        public static float Sin( float f )
        {
            return (float)System.Math.Sin( (double)f );
        }

        /// <summary>
        /// Returns the hyperbolic sine of the specified angle.
        /// </summary>
        public static float Sinh( float f )
        {
            return (float)System.Math.Sinh( (double)f );
        }

        /// <summary>
        /// Returns the square root of a specified number.
        /// </summary>
        public static float Sqrt( float f )
        {
            // Negative inputs give NaN; use the FloatComplex overload for a complex root.
            return (float)System.Math.Sqrt( (double)f );
        }

        /// <summary>
        /// Returns the tangent of the specified angle.
        /// </summary>
        public static float Tan( float f )
        {
            return (float)System.Math.Tan( (double)f );
        }

        /// <summary>
        /// Returns the hyperbolic tangent of the specified angle.
        /// </summary>
        public static float Tanh( float f )
        {
            return (float)System.Math.Tanh( (double)f );
        }
        #endregion

        #region DoubleMath Members
        #region GammaLn
        /// <summary>
        /// These six coefficients are used in order, paired with the divisors x + 1 to x + 6 in
        /// GammaLn. Their order must not change.
        /// </summary>
        private static readonly double[] gammaLnCoefficients = new double[] {
         76.18009172947146, -86.50532032941678,
            24.01409824083091, -1.231739572450155,
            0.001208650973866179, -0.000005395239384953 };

        /// <summary>
        /// Returns the value of the natural logarithm of the gamma function.
        /// </summary>
        [Obsolete( "Instead use SpecialFunctions.GammaLn()" )]
        public static double GammaLn( double x )
        {
            // z is incremented inside the loop, so the six divisors are x + 1 through x + 6, while
            // the final division uses the original x. The formula is meant for x > 0. For x = 1
            // the result is close to 0, since the gamma function of 1 is 1.
            double z = x;
            double tmp = z + 5.5;
            // tmp becomes (x + 5.5) - (x + 0.5) * ln(x + 5.5). It is negated in the return.
            tmp -= ( z + 0.5 ) * Math.Log( tmp );

            double sum = 1.000000000190015;
            for ( int j = 0; j <= 5; j++ )
            {
                sum += gammaLnCoefficients[j] / ( ++z );
            }

            return -tmp + Math.Log( 2.5066282746310007 * sum / x );
        }
        #endregion
        /// <summary>
        /// Returns the absolute value of a double-precision floating-point number.
        /// </summary>
        public static double Abs( double d )
        {
            return System.Math.Abs( d );
        }

        /// <summary>
        /// Returns the angle whose cosine is the specified number.
        /// </summary>
        public static double Acos( double d )
        {
            return System.Math.Acos( d );
        }

        /// <summary>
        /// Returns the angle whose sine is the specified number.
        /// </summary>
        public static double Asin( double d )
        {
            return System.Math.Asin( d );
        }

        /// <summary>
        /// Returns the angle whose tangent is the specified number.
        /// </summary>
        public static double Atan( double d )
        {
            return System.Math.Atan( d );
        }

        /// <summary>
        /// Returns the angle whose tangent is the quotient of two specified numbers.
        /// </summary>
        public static double Atan2( double d, double e )
        {
            // d is the numerator and e the denominator. Atan2(1, -1) is 3pi/4, because the signs
            // of both pick the quadrant.
            return System.Math.Atan2( d, e );
        }

        /// <summary>
        /// Returns the smallest whole number (as an double-precision floating-point number) greater than or equal to x.
        /// </summary>
        public static double Ceil( double d )
        {
            return System.Math.Ceiling( d );
        }

        /// <summary>
        /// Returns the cosine of the specified angle.
        /// </summary>
        public static double Cos( double d )
        {
            return System.Math.Cos( d );
        }

        /// <summary>
        /// Returns the hyperbolic cosine of an angle.
        /// </summary>
        public static double Cosh( double d )
        {
            return System.Math.Cosh( d );
        }

        /// <summary>
        /// Returns e raised to the specified power.
        /// </summary>
        public static double Exp( double d )
        {
            return System.Math.Exp( d );
        }

        /// <summary>
        /// Returns the largest whole number (as a double-precision floating-point number) less than or equal to x.
        /// </summary>
        public static double Floor( double d )
        {
            return System.Math.Floor( d );
        }

        /// <summary>
        /// Returns the natural (base e) logarithm of a number.
        /// </summary>
        public static double Log( double d )
        {
            return System.Math.Log( d );
        }

        /// <summary>
        /// Returns the base 10 logarithm of a number.
        /// </summary>
        public static double Log10( double d )
        {
            return System.Math.Log10( d );
        }

        /// <summary>
        /// Returns a specified number raised to a specified power.
        /// </summary>
        public static double Pow( double d, double n )
        {
            return System.Math.Pow( d, n );
        }

        /// <summary>
        /// Returns a specified number raised to a specified power.
        /// </summary>
        public static double Pow( double d, int n )
        {
            return System.Math.Pow( d, n );
        }

        /// <summary>
        /// Rounds a double-precision floating-point value to a specified number of fractional digits.
        /// </summary>
        public static double Round( double d, int i )
        {
            // Midpoints round to even: Round(2.5, 0) is 2. Digit counts outside 0 to 15 throw
            // ArgumentOutOfRangeException.
            return System.Math.Round( d, i );
        }

        /// <summary>
        /// Returns the sine of the specified angle.
        /// </summary>
        public static double Sin( double d )
        {
            return System.Math.Sin( d );
        }

        /// <summary>
        /// Returns the hyperbolic sine of the specified angle.
        /// </summary>
        public static double Sinh( double d )
        {
            return System.Math.Sinh( d );
        }

        /// <summary>
        /// Returns the square root of a specified number.
        /// </summary>
        public static double Sqrt( double d )
        {
            return System.Math.Sqrt( d );
        }

        /// <summary>
        /// Returns the tangent of the specified angle.
        /// </summary>
        public static double Tan( double d )
        {
            return System.Math.Tan( d );
        }

        /// <summary>
        /// Returns the hyperbolic tangent of the specified angle.
        /// </summary>
        public static double Tanh( double d )
        {
            return System.Math.Tanh( d );
        }
        #endregion
        #region FloatComplexMath Members
        /// <summary>
        /// Equivalent to the Abs function applied to a <see cref="FloatComplex"/>.
        /// </summary>
        public static float Abs( FloatComplex c )
        {
            return FloatComplex.Norm( c );
        }
        /// <summary>
        /// Computes the cosine of a <see cref="FloatComplex"/> quantity. The value is
        /// computed directly.
        /// </summary>
        /// <param name="c">The FloatComplex value to compute the cosine of.</param>
        public static FloatComplex Cos( FloatComplex c )
        {
            // cos(a + bi) = cos a cosh b - i sin a sinh b. All four factors are computed in double
            // so that only the final narrowing rounds to float.
            float real = (float)( Math.Cos( (double)c.Real ) * Math.Cosh( (double)c.Imag ) );
            float imag = (float)( -1.0 * Math.Sin( (double)c.Real ) * Math.Sinh( (double)c.Imag ) );
            return new FloatComplex( real, imag );
        }
        /// <summary>
        /// Computes the hyperbolic cosine of a <see cref="FloatComplex"/> quantity. The value is
        /// computed directly.
        /// </summary>
        /// <param name="c">The FloatComplex value to compute the hyperbolic cosine of.</param>
        public static FloatComplex Cosh( FloatComplex c )
        {
            // cosh(a + bi) = cosh a cos b + i sinh a sin b.
            float real = (float)( Math.Cosh( (double)c.Real ) * Math.Cos( (double)c.Imag ) );
            float imag = (float)( Math.Sinh( (double)c.Real ) * Math.Sin( (double)c.Imag ) );
            return new FloatComplex( real, imag );
        }
        /// <summary>
        /// Computes the exponential of a <see cref="FloatComplex"/> quantity. The value is
        /// computed directly.
        /// </summary>
        /// <param name="c">The FloatComplex value to compute the exponential of.</param>
        public static FloatComplex Exp( FloatComplex c )
        {
            // exp(a) * (cos b + i sin b), evaluated in double and narrowed once. For Real = 100
            // and Imag = 0 the real part becomes float infinity, while the imaginary part is
            // 2.7e43 * 0 = 0 in double and stays 0.
            float real = (float)( Math.Exp( (double)c.Real ) * Math.Cos( (double)c.Imag ) );
            float imag = (float)( Math.Exp( (double)c.Real ) * Math.Sin( (double)c.Imag ) );
            return new FloatComplex( real, imag );
        }
        /// <summary>
        /// Computes the natural (base e) logarithm of a <see cref="FloatComplex"/> quantity. The value is
        /// computed directly.
        /// </summary>
        /// <param name="c">The FloatComplex value to compute the natural logarithm of.</param>
        public static FloatComplex Log( FloatComplex c )
        {
            // The real part is ln |c|, and the imaginary part is the angle from Arg. For c = 0,
            // Math.Log(0) gives negative infinity in the real part.
            return new FloatComplex( (float)Math.Log( (double)Abs( c ) ), FloatComplex.Arg( c ) );
        }
        /// <summary>
        /// Computes this instance raised to an integer power.  This function is
        /// more efficient than the function that attempts to calculate c<sup>n</sup>
        /// via exp(log(c)*n) when n is an integer power.
        /// </summary>
        /// <param name="c">The FloatComplex value to compute the power of.</param>
        /// <param name="n">An integer value specifying the power to raise
        /// this instance to.</param>
        /// <returns>The value of this FloatComplex instance raised to the integer power
        /// defined by the parameter.</returns>
        public static FloatComplex Pow( FloatComplex c, int n )
        {
            // Zero powers return 1 before c is examined, so Pow(0, 0) is 1.
            if ( n == 0 )
            {
                return new FloatComplex( 1.0f );
            }
            FloatComplex result = c;
            // The loop multiplies |n| - 1 times, so the cost grows linearly with |n|. For n = 3 it
            // runs for i = 3 and 2, giving c^3. Math.Abs throws OverflowException for
            // int.MinValue.
            for ( int i = Math.Abs( n ); i > 1; i-- )
            {
                result *= c;
            }
            if ( n < 0 )
            {
                // The reciprocal is taken once, after the positive power is built. Pow(c, -2) is 1
                // / (c * c).
                return 1.0f / result;
            }
            return result;
        }
        /// <summary>
        /// Computes x<sup>n</sup>.
        /// </summary>
        public static FloatComplex Pow( float x, FloatComplex n )
        {
            // The power goes through Log, so a zero base gives an exponent whose real part is ln
            // 0, negative infinity, from Math.Log. A negative base takes its angle from Arg.
            return Exp( n * Log( new FloatComplex( x ) ) );
        }
        /// <summary>
        /// Computes c<sup>n</sup>.
        /// </summary>
        public static FloatComplex Pow( FloatComplex c, float n )
        {
            return Exp( n * Log( c ) );
        }
        /// <summary>
        /// Computes c<sup>n</sup>.
        /// </summary>
        public static FloatComplex Pow( FloatComplex c, FloatComplex n )
        {
            return Exp( n * Log( c ) );
        }
        /// <summary>
        /// Computes the sine of a <see cref="FloatComplex"/> quantity. The value is
        /// computed directly.
        /// </summary>
        /// <param name="c">The FloatComplex value to compute the sine of.</param>
        public static FloatComplex Sin( FloatComplex c )
        {
            // sin(a + bi) = sin a cosh b + i cos a sinh b.
            float real = (float)( Math.Sin( (double)c.Real ) * Math.Cosh( (double)c.Imag ) );
            float imag = (float)( Math.Cos( (double)c.Real ) * Math.Sinh( (double)c.Imag ) );
            return new FloatComplex( real, imag );
        }
        /// <summary>
        /// Computes the hyperbolic sine of a <see cref="FloatComplex"/> quantity. The value is
        /// computed directly.
        /// </summary>
        /// <param name="c">The FloatComplex value to compute the hyperbolic sine of.</param>
        public static FloatComplex Sinh( FloatComplex c )
        {
            // sinh(a + bi) = sinh a cos b + i cosh a sin b.
            float real = (float)( Math.Sinh( (double)c.Real ) * Math.Cos( (double)c.Imag ) );
            float imag = (float)( Math.Cosh( (double)c.Real ) * Math.Sin( (double)c.Imag ) );
            return new FloatComplex( real, imag );
        }
        /// <summary>
        /// Computes the tangent of a <see cref="FloatComplex"/> quantity.
        /// </summary>
        /// <param name="c">The FloatComplex value to compute the tangent of.</param>
        public static FloatComplex Tan( FloatComplex c )
        {
            FloatComplex cc = Sin( c ) / Cos( c );
            return new FloatComplex( cc.Real, cc.Imag );
        }
        /// <summary>
        /// Computes the hyperbolic tangent of a <see cref="FloatComplex"/> quantity.
        /// </summary>
        /// <param name="c">The FloatComplex value to compute the hyperbolic tangent of.</param>
        public static FloatComplex Tanh( FloatComplex c )
        {
            FloatComplex cc = Sinh( c ) / Cosh( c );
            return new FloatComplex( cc.Real, cc.Imag );
        }
        /// <summary>
        /// Computes the square root of a <see cref="FloatComplex"/> quantity. This function
        /// does direct computation rather than using the library sqrt(c) function.
        /// </summary>
        /// <param name="c">The FloatComplex value to compute the square root of.</param>
        public static FloatComplex Sqrt( FloatComplex c )
        {
            // Both parts are widened to double, so squaring any finite float stays finite. The
            // largest float squared is about 1.2e77. Here the polar branch below is reached only
            // when one square swamps the other.
            double imag = c.Imag;
            double re = c.Real;
            double x, y, q;
            float u, v;
            // A negative zero imaginary part also takes this branch, because -0.0 == 0.0, so its
            // sign never reaches the result. A negative real gives a purely imaginary root with a
            // positive imaginary part: Sqrt(-4) is 2i.
            if ( imag == 0.0 )
            {
                float t = (float)Math.Sqrt( Math.Abs( re ) );
                if ( re < 0.0 )
                {
                    return new FloatComplex( 0, t );
                }
                else
                {
                    return new FloatComplex( t );
                }
            }

            // (a + i b)^(1/2) = (x + i y),
            // x^2 - y^2 = a
            // 2 x y  = b
            x = re * re;
            y = imag * imag;
            // q is |c| squared. In double precision the squares overflow once a part exceeds about
            // 1.34e154, and the test below then routes the call to the polar form.
            q = x + y;
            // If one square is too small to change the sum, the direct formula loses the smaller
            // part. For re = 1e20 and imag = 1, w equals re exactly, so w - re is 0 and v would
            // come out 0 instead of about 5e-11. The polar form keeps it. A square that overflowed
            // to infinity also lands here, since infinity + y == infinity.
            if ( q == x || q == y )
            {
                // we're being asked to square root a real number or imaginary number.
                // Just use the polar routine.
                return FloatComplex.FromPolar( (float)Math.Sqrt( (double)FloatComplex.Norm( c ) ), FloatComplex.Arg( c ) / 2 );
            }

            double w = Math.Sqrt( q );
            // u is never negative, so the result is the principal root. The sign of the imaginary
            // part comes from imag below. For 3 + 4i: w = 5, u = 2, v = 1, giving 2 + i; for 3 -
            // 4i the result is 2 - i.
            u = (float)Math.Sqrt( ( w + re ) / 2.0 );
            v = (float)Math.Sqrt( ( w - re ) / 2.0 );
            if ( imag > 0 )
            {
                return new FloatComplex( u, v );
            }
            return new FloatComplex( u, -v );
        }
        /// <summary>
        /// Equivalent to the Arg function applied to a <see cref="FloatComplex"/>.
        /// </summary>
        public static float Arg( FloatComplex c )
        {
            return FloatComplex.Arg( c );
        }
        /// <summary>
        /// Equivalent to the Conj function applied to a <see cref="FloatComplex"/>.
        /// </summary>
        public static FloatComplex Conj( FloatComplex c )
        {
            return c.Conj();
        }
        /// <summary>
        /// Equivalent to the Real function applied to a <see cref="FloatComplex"/>.
        /// </summary>
        public static float Real( FloatComplex c )
        {
            return c.Real;
        }
        /// <summary>
        /// Equivalent to the Imag function applied to a <see cref="FloatComplex"/>.
        /// </summary>
        public static float Imag( FloatComplex c )
        {
            return c.Imag;
        }
        #endregion

        #region DoubleComplexMath Members
        /// <summary>
        /// Equivalent to the Abs function applied to a <see cref="DoubleComplex"/>.
        /// </summary>
        public static double Abs( DoubleComplex c )
        {
            return DoubleComplex.Norm( c );
        }
        /// <summary>
        /// Computes the cosine of a <see cref="DoubleComplex"/> quantity. The value is
        /// computed directly.
        /// </summary>
        /// <param name="c">The DoubleComplex value to compute the cosine of.</param>
        public static DoubleComplex Cos( DoubleComplex c )
        {
            // cos(a + bi) = cos a cosh b - i sin a sinh b. Math.Cosh and Math.Sinh overflow to
            // infinity once |b| exceeds about 710.
            double real = (double)( Math.Cos( c.Real ) * Math.Cosh( c.Imag ) );
            double imag = (double)( -1.0 * Math.Sin( c.Real ) * Math.Sinh( c.Imag ) );
            return new DoubleComplex( real, imag );
        }
        /// <summary>
        /// Computes the hyperbolic cosine of a <see cref="DoubleComplex"/> quantity. The value is
        /// computed directly.
        /// </summary>
        /// <param name="c">The DoubleComplex value to compute the hyperbolic cosine of.</param>
        public static DoubleComplex Cosh( DoubleComplex c )
        {
            double real = (double)( Math.Cosh( c.Real ) * Math.Cos( c.Imag ) );
            double imag = (double)( Math.Sinh( c.Real ) * Math.Sin( c.Imag ) );
            return new DoubleComplex( real, imag );
        }
        /// <summary>
        /// Computes the exponential of a <see cref="DoubleComplex"/> quantity. The value is
        /// computed directly.
        /// </summary>
        /// <param name="c">The DoubleComplex value to compute the exponential of.</param>
        public static DoubleComplex Exp( DoubleComplex c )
        {
            // Math.Exp is evaluated twice, once for each part. It becomes infinity for a real part
            // above about 709.78.
            double real = (double)( Math.Exp( c.Real ) * Math.Cos( c.Imag ) );
            double imag = (double)( Math.Exp( c.Real ) * Math.Sin( c.Imag ) );
            return new DoubleComplex( real, imag );
        }
        /// <summary>
        /// Computes the natural (base e) logarithm of a <see cref="DoubleComplex"/> quantity. The value is
        /// computed directly.
        /// </summary>
        /// <param name="c">The DoubleComplex value to compute the natural logarithm of.</param>
        public static DoubleComplex Log( DoubleComplex c )
        {
            // ln |c| + i Arg(c). A zero input gives negative infinity as the real part.
            return new DoubleComplex( (double)Math.Log( Abs( c ) ), DoubleComplex.Arg( c ) );
        }
        /// <summary>
        /// Computes this instance raised to an integer power.  This function is
        /// more efficient than the function that attempts to calculate c<sup>n</sup>
        /// via exp(log(c)*n) when n is an integer power.
        /// </summary>
        /// <param name="c">The DoubleComplex value to compute the power of.</param>
        /// <param name="n">An integer value specifying the power to raise
        /// this instance to.</param>
        /// <returns>The value of this DoubleComplex instance raised to the integer power
        /// defined by the parameter.</returns>
        public static DoubleComplex Pow( DoubleComplex c, int n )
        {
            // Returns 1 for every c, including 0, when n is 0.
            if ( n == 0 )
            {
                // The float literal widens exactly to 1.0.
                return new DoubleComplex( 1.0f );
            }
            DoubleComplex result = c;
            // This is |n| - 1 multiplications. int.MinValue makes Math.Abs throw
            // OverflowException.
            for ( int i = Math.Abs( n ); i > 1; i-- )
            {
                result *= c;
            }
            if ( n < 0 )
            {
                return 1.0d / result;
            }
            return result;
        }
        /// <summary>
        /// Computes x<sup>n</sup>.
        /// </summary>
        public static DoubleComplex Pow( double x, DoubleComplex n )
        {
            // The base is promoted to a complex number with zero imaginary part, so Log decides
            // the branch for negative x.
            return Exp( n * Log( new DoubleComplex( x ) ) );
        }
        /// <summary>
        /// Computes c<sup>n</sup>.
        /// </summary>
        public static DoubleComplex Pow( DoubleComplex c, double n )
        {
            return Exp( n * Log( c ) );
        }
        /// <summary>
        /// Computes c<sup>n</sup>.
        /// </summary>
        public static DoubleComplex Pow( DoubleComplex c, DoubleComplex n )
        {
            return Exp( n * Log( c ) );
        }
        /// <summary>
        /// Computes the sine of a <see cref="DoubleComplex"/> quantity. The value is
        /// computed directly.
        /// </summary>
        /// <param name="c">The DoubleComplex value to compute the sine of.</param>
        public static DoubleComplex Sin( DoubleComplex c )
        {
            double real = (double)( Math.Sin( c.Real ) * Math.Cosh( c.Imag ) );
            double imag = (double)( Math.Cos( c.Real ) * Math.Sinh( c.Imag ) );
            return new DoubleComplex( real, imag );
        }
        /// <summary>
        /// Computes the hyperbolic sine of a <see cref="DoubleComplex"/> quantity. The value is
        /// computed directly.
        /// </summary>
        /// <param name="c">The DoubleComplex value to compute the hyperbolic sine of.</param>
        public static DoubleComplex Sinh( DoubleComplex c )
        {
            double real = (double)( Math.Sinh( c.Real ) * Math.Cos( c.Imag ) );
            double imag = (double)( Math.Cosh( c.Real ) * Math.Sin( c.Imag ) );
            return new DoubleComplex( real, imag );
        }
        /// <summary>
        /// Computes the tangent of a <see cref="DoubleComplex"/> quantity.
        /// </summary>
        /// <param name="c">The DoubleComplex value to compute the tangent of.</param>
        public static DoubleComplex Tan( DoubleComplex c )
        {
            DoubleComplex cc = Sin( c ) / Cos( c );
            return new DoubleComplex( cc.Real, cc.Imag );
        }
        /// <summary>
        /// Computes atan of a <see cref="DoubleComplex"/> quantity. 
        /// </summary>
        /// <param name="c">The DoubleComplex value to compute the arc tangent of.</param>
        public static DoubleComplex Atan( DoubleComplex c )
        {
            // This is ln((1 + i c) / (1 - i c)), and atan(c) is -i/2 times that logarithm. For c =
            // 1 the quotient is i and its log is i*pi/2, so the result is pi/4 + 0i. At c = i the
            // numerator is zero, and at c = -i the denominator is zero.
            DoubleComplex cc = Log( new DoubleComplex( 1 - c.Imag, c.Real ) / new DoubleComplex( 1 + c.Imag, -c.Real ) );
            // Multiplying by -i/2 swaps the parts. The imaginary part of the log becomes half the
            // real result, and the real part becomes minus half the imaginary result.
            return new DoubleComplex( cc.Imag * 0.5, -cc.Real * 0.5 );
        }
        /// <summary>
        /// Computes the hyperbolic tangent of a <see cref="DoubleComplex"/> quantity.
        /// </summary>
        /// <param name="c">The DoubleComplex value to compute the hyperbolic tangent of.</param>
        public static DoubleComplex Tanh( DoubleComplex c )
        {
            DoubleComplex cc = Sinh( c ) / Cosh( c );
            return new DoubleComplex( cc.Real, cc.Imag );
        }
        /// <summary>
        /// Computes the square root of a <see cref="DoubleComplex"/> quantity. This function
        /// does direct computation rather than using the library sqrt(c) function.
        /// </summary>
        /// <param name="c">The DoubleComplex value to compute the square root of.</param>
        public static DoubleComplex Sqrt( DoubleComplex c )
        {
            double imag = c.Imag;
            double re = c.Real;
            double x, y, q, u, v;
            // Negative zero in the imaginary part compares equal to 0.0, so it is handled as a
            // real input. Sqrt(-9) returns 3i.
            if ( imag == 0.0 )
            {
                double t = (double)Math.Sqrt( Math.Abs( re ) );
                if ( re < 0.0 )
                {
                    return new DoubleComplex( 0, t );
                }
                else
                {
                    return new DoubleComplex( t );
                }
            }

            // (a + i b)^(1/2) = (x + i y),
            // x^2 - y^2 = a
            // 2 x y  = b
            x = re * re;
            y = imag * imag;
            q = x + y;
            if ( q == x || q == y )
            {
                // we're being asked to square root a real number or imaginary number.
                // Just use the polar routine.
                return DoubleComplex.FromPolar( Math.Sqrt( DoubleComplex.Norm( c ) ), DoubleComplex.Arg( c ) / 2 );
            }

            // w is |c|. For 3 + 4i: q = 25, w = 5, u = sqrt((5 + 3) / 2) = 2, v = sqrt((5 - 3) /
            // 2) = 1.
            double w = Math.Sqrt( q );
            u = Math.Sqrt( ( w + re ) / 2.0 );
            v = Math.Sqrt( ( w - re ) / 2.0 );
            if ( imag > 0 )
            {
                return new DoubleComplex( u, v );
            }
            return new DoubleComplex( u, -v );
        }
        /// <summary>
        /// Equivalent to the Arg function applied to a <see cref="DoubleComplex"/>.
        /// </summary>
        public static double Arg( DoubleComplex c )
        {
            return DoubleComplex.Arg( c );
        }
        /// <summary>
        /// Equivalent to the Conj function applied to a <see cref="DoubleComplex"/>.
        /// </summary>
        public static DoubleComplex Conj( DoubleComplex c )
        {
            return c.Conj();
        }
        /// <summary>
        /// Equivalent to the Real function applied to a <see cref="DoubleComplex"/>.
        /// </summary>
        public static double Real( DoubleComplex c )
        {
            return c.Real;
        }
        /// <summary>
        /// Equivalent to the Imag function applied to a <see cref="DoubleComplex"/>.
        /// </summary>
        public static double Imag( DoubleComplex c )
        {
            return c.Imag;
        }
        #endregion

        #region FloatVectorMath Members
        /// <summary>
        /// Applies the function Abs over the elements of a vector returning the result in a new vector.
        /// </summary>
        /// <param name="v">The input vector. </param>
        public static FloatVector Abs( FloatVector v )
        {
            // Reads the public FloatAbsFunc field at each call, so code that reassigns that field
            // changes this result too. The other Apply-based overloads below depend on their
            // fields in the same way.
            return v.Apply( FloatAbsFunc );
        }

        /// <summary>
        /// Applies the function Acos over the elements of a vector returning the result in a new vector.
        /// </summary>
        /// <param name="v">The input vector. </param>
        public static FloatVector Acos( FloatVector v )
        {
            return v.Apply( FloatAcosFunc );
        }

        /// <summary>
        /// Applies the function Arg over the elements of a vector returning the result in a new vector.
        /// </summary>
        /// <param name="v">The input vector. </param>
        public static FloatVector Arg( FloatVector v )
        {
            // Only the length of v is used; its entries are never read.
            return new FloatVector( v.Length );
        }

        /// <summary>
        /// Applies the function Asin over the elements of a vector returning the result in a new vector.
        /// </summary>
        /// <param name="v">The input vector. </param>
        public static FloatVector Asin( FloatVector v )
        {
            return v.Apply( FloatAsinFunc );
        }

        /// <summary>
        /// Applies the function Atan over the elements of a vector returning the result in a new vector.
        /// </summary>
        /// <param name="v">The input vector. </param>
        public static FloatVector Atan( FloatVector v )
        {
            return v.Apply( FloatAtanFunc );
        }

        /// <summary>
        /// Applies the function Ceil over the elements of a vector returning the result in a new vector.
        /// </summary>
        /// <param name="v">The input vector. </param>
        public static FloatVector Ceil( FloatVector v )
        {
            return v.Apply( FloatCeilingFunc );
        }

        /// <summary>
        /// Applies the function Conj over the elements of a vector returning the result in a new vector.
        /// </summary>
        /// <param name="v">The input vector. </param>
        public static FloatVector Conj( FloatVector v )
        {
            // The input instance itself is returned, so writing to the result also changes v.
            return v;
        }

        /// <summary>
        /// Applies the function Cos over the elements of a vector returning the result in a new vector.
        /// </summary>
        /// <param name="v">The input vector. </param>
        public static FloatVector Cos( FloatVector v )
        {
            // The output has the same length as v, so the size check in the two-argument overload
            // always passes.
            var result = new FloatVector( v.Length );

            return Cos( v, result );
        }

        /// <summary>
        /// Applies the function Cos over the elements of a vector, returning the result in a user-specified vector.
        /// </summary>
        /// <param name="v">The input vector. </param>
        /// <param name="u">The output vector. </param>
        public static FloatVector Cos( FloatVector v,
           FloatVector u )
        {
            int size = v.Length;
            // The size check comes before any write, so a mismatched u is left untouched.
            if ( size != u.Length )
            {
                throw new MismatchedSizeException( "Cos()", (DoubleVector)v, (DoubleVector)u );
            }

            // If the size is larger than a given cutoff, then we'll use machine-specific kernel functions
            if ( size < VML_CUTOFF )
            {
                for ( int i = 0; i < size; ++i )
                {
                    // Each entry is computed in double and narrowed to float once.
                    u[i] = (float)Math.Cos( (double)v[i] );
                }
            }
            else
            {
                // The kernel receives the raw data arrays with each vector's own stride and
                // offset. A vector that views part of a larger block is therefore read and written
                // in place, without a copy.
                NMathKernel.VectorMathKernel.Cos( size,
                   v.Stride, v.DataBlock.Offset, v.DataBlock.Data,
                   u.Stride, u.DataBlock.Offset, u.DataBlock.Data );
            }
            // Returns the same u instance the caller passed in.
            return u;
        }

        /// <summary>
        /// Applies the function Cosh over the elements of a vector returning the result in a new vector.
        /// </summary>
        /// <param name="v">The input vector. </param>
        public static FloatVector Cosh( FloatVector v )
        {
            return v.Apply( FloatCoshFunc );
        }

        /// <summary>
        /// Applies the function Exp over the elements of a vector returning the result in a new vector.
        /// </summary>
        /// <param name="v">The input vector. </param>
        public static FloatVector Exp( FloatVector v )
        {
            var result = new FloatVector( v.Length );

            return Exp( v, result );
        }

        /// <summary>
        /// Applies the function Exp over the elements of a vector, returning the result in a user-specified vector.
        /// </summary>
        /// <param name="v">The input vector. </param>
        /// <param name="u">The output vector. </param>
        public static FloatVector Exp( FloatVector v,
           FloatVector u )
        {
            int size = v.Length;
            if ( size != u.Length )
            {
                // Thrown before any element is written.
                throw new MismatchedSizeException( "Exp()", (DoubleVector)v, (DoubleVector)u );
            }

            // If the size is larger than a given cutoff, then we'll 
            // use machine-specific kernel functions
            if ( size < VML_CUTOFF )
            {
                for ( int i = 0; i < size; ++i )
                {
                    u[i] = (float)Math.Exp( (double)v[i] );
                }
            }
            else
            {
                NMathKernel.VectorMathKernel.Exp( size,
                   v.Stride, v.DataBlock.Offset, v.DataBlock.Data,
                   u.Stride, u.DataBlock.Offset, u.DataBlock.Data );
            }
            return u;
        }

        /// <summary>
        /// Applies the function Floor over the elements of a vector returning the result in a new vector.
        /// </summary>
        /// <param name="v">The input vector. </param>
        public static FloatVector Floor( FloatVector v )
        {
            return v.Apply( FloatFloorFunc );
        }

        /// <summary>
        /// Applies the function Imag over the elements of a vector returning the result in a new vector.
        /// </summary>
        /// <param name="v">The input vector. </param>
        public static FloatVector Imag( FloatVector v )
        {
            // Only the length of v is used; its entries are never read.
            return new FloatVector( v.Length );
        }

        /// <summary>
        /// Applies the function Log over the elements of a vector returning the result in a new vector.
        /// </summary>
        /// <param name="v">The input vector. </param>
        public static FloatVector Log( FloatVector v )
        {
            return v.Apply( FloatLogFunc );
        }

        /// <summary>
        /// Applies the function Log10 over the elements of a vector returning the result in a new vector.
        /// </summary>
        /// <param name="v">The input vector. </param>
        public static FloatVector Log10( FloatVector v )
        {
            return v.Apply( FloatLog10Func );
        }

        /// <summary>
        /// Computes the <i>outer product</i> of two vectors, v and w.
        /// <para>
        /// Returns a new <see cref="FloatMatrix"/> containing the <i>outer product.</i>
        /// Mathematically, the outer product is defined as the product
        ///	of two vectors <i>a</i> and <i>b</i> with indices from 0 to N and 0 to K respectively 
        /// such that <i>(a X b)<sub>nk</sub> = a<sub>n</sub> x b<sub>k</sub></i>.
        /// </para>
        /// </summary>
        /// <param name="v">The first vector.</param>
        /// <param name="w">The second vector.</param>
        /// <returns>A matrix.</returns>
        public static FloatMatrix OuterProduct( FloatVector v, FloatVector w )
        {
            // The result has v.Length rows and w.Length columns. For v = (1, 2) and w = (3, 4, 5)
            // the rows are (3, 4, 5) and (6, 8, 10). An empty v yields a matrix with no rows, and
            // the loop does not run.
            var matrix = new FloatMatrix( v.Length, w.Length );

            int k = 0;
            while ( k < matrix.Rows )
            {
                // Row k is filled by passing the row view of the matrix as the output of the
                // scaled copy of w.
                FloatVector.Multiply( v[k], w, matrix[k, Slice.All] );
                k++;
            }
            return matrix;
        }

        #endregion
    }
}
