/*
 * Holds process-wide static settings for the numeric library: logging, license key, native-library
 * search path, MKL thread count and reproducibility, and CPU/GPU routing. The static constructor
 * runs once. It detects the architecture, platform and Mono, builds candidate native directories
 * and prepends the existing ones to PATH or LD_LIBRARY_PATH. It then applies defaults, environment
 * variables, the executing assembly's exe config and finally ConfigurationManager.AppSettings, all
 * through the public setters, so each later source overrides the earlier ones. Log messages
 * written before a log location is known are buffered in memory and flushed when open creates the
 * writer. Setters that call the native kernel only do so once
 * ArnoldiSupport.NMath.ConfigurationLoaded is set at the end of the constructor.
 */
using System;
using System.IO;
using System.Text;
using System.Configuration;
using System.Reflection;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;
using Microsoft.Win32;

namespace CenterSpace.NMath.Core
{
    /// <summary>
    /// NMathConfiguration class
    /// </summary>
    /// <remarks>
    /// Set global configuration options for NMath.
    /// </remarks>
    public class NMathConfiguration
    {
        #region Initialization

        /// <summary>
        /// Runs once, on first use of any static member. The order of the steps matters; an
        /// exception from any step (for example a bad boolean in the environment) surfaces as a
        /// TypeInitializationException.
        /// </summary>
        static NMathConfiguration() {
            // The trailing true matches no placeholder in the format string, so String.Format
            // ignores it and only the text is logged.
            Log( "NMathConfiguration.static start...", true );
            Log();

            // Must run first, because getDefaultSearchDirectories reads Platform and Architecture
            // and addSearchDirectoriesToPath reads IsMono.
            setDefaultProperties();
            
            // Computed before the defaults are applied, so the search list never depends on a
            // configured location.
            DefaultSearchDirectories = getDefaultSearchDirectories();

            // Defaults are applied before the external sources so that any value found in the
            // environment or in config files overwrites them.
            setDefaultValues();
            // Prepends the candidate native directories to the process search path before
            // NativeLocation from a later source can prepend its own.
            addSearchDirectoriesToPath();
            setupEnvironmentVariables();
            // The exe config is read before AppSettings, so an AppSettings entry with the same key
            // wins.
            initializeFromExeConfig();
            initializeFromAppSettings();

            Log( "NMathConfiguration.static end...", true );
            Log();
            // Until this flag is set, SetMKLNumThreads and Reproducibility only store their values
            // and make no kernel call, so the configuration steps above never touch native code.
            ArnoldiSupport.NMath.ConfigurationLoaded = true;
        }
        
        /// <summary>
        /// Reset NMath configuration to default state
        /// </summary>
        public static void Init() {
            // lockObject and initialized make the warm-up run at most once across threads. Later
            // calls return at once, even if settings have changed since.
            lock ( lockObject ) {
                if ( !initialized ) {
                    Log( "NMathConfiguration.Init start...", true );
                    // CUDA is initialized only on a 64-bit process outside CPU-only mode; Premium
                    // set to false forces CPU-only mode beforehand.
                    if ( !BridgeManager.CpuOnlyMode ) {
                        if ( Architecture == ArchitectureType.x64  ) {
                            // Initialize CUDA
                            NMathKernel.GPUManagerKernel.InitializeCUDA();
                        } // else, no CUDA on x86
                    } // else don't bother with any GPU stuff
                    // force all NMath to init
                    DoubleSVDecomp svd = new DoubleSVDecompServer() { 
                        ComputeLeftVectors = false,
                        ComputeRightVectors = true,
                        ComputeFull = false }.GetDecomp( new DoubleMatrix( 2, 4, 5, 1 ) );
                    // These locals are never read; creating them makes the vector, complex and
                    // function types load their native code now rather than on a first real call.
                    DoubleVector v1 = new DoubleVector( 1, 1, 1 );
                    DoubleVector v2 = v1 + v1;
                    FloatVector Fv = new FloatVector( 1, 1, 1 );
                    DoubleComplexVector Zv = new DoubleComplexVector( 1, 1, 1 );
                    FloatComplexVector Cv = new FloatComplexVector( 1, 1, 1 );
                    double c = NMathFunctions.Abs( 1 );
                    double d = SpecialFunctions.Ei( 1 );
                    // call something in mkl
                    Log( String.Format( "MKL Version = {0}", NMathKernel.Kernel.MKLGetVersion() ) );
                    // Set only after every warm-up call returns; if one throws, the flag stays
                    // false and the next Init call tries again.
                    initialized = true;
                    Log( "NMathConfiguration.Init end...", true );
                }
            }
        }

        /// <summary>
        /// Sets the number of threads used by Intel MKL.
        /// </summary>
        /// <param name="i">Number of threads</param>
        public static void SetMKLNumThreads( int i ) {
            // The value is always stored in mklNumThreads, which setDefaultValues initializes to
            // -1.
            Log( "SetMKLNumThreads( {0} )", i );
            mklNumThreads = i;
            // During static construction the flag is still false, so values from the environment
            // or config are only stored and not forwarded to the kernel.
            if ( ArnoldiSupport.NMath.ConfigurationLoaded ) {
                NMathKernel.Kernel.MklSetNumThreads( i );
            }
        }
        #endregion Initialization
        
        /// <summary>
        /// Sets or returns the logging output file. Setting the value to null or an empty string
        /// will turn off logging.
        /// </summary>
        public static string LogFilename {
            get {
                return logFilename;
            }
            set {
                // Changing the name does not reopen the log; it takes effect only the next time
                // open runs, which happens when LogLocation changes. An empty name makes open do
                // nothing.
                Log( "NMathConfiguration setting {0} = {1}", "LogFilename", value );
                logFilename = value;
            }
        }

        /// <summary>
        /// Sets or returns the location of the NMath logging output. Setting
        /// log location turns on logging in NMath. Set Location to null or an
        /// empty string to shut of NMath logging. The logging file is a shared
        /// resource among all NMath users at the same installation level (user, 
        /// machine, etc.) as the NMathConfiguration object and NMathLogFilename
        /// environment variable.
        /// </summary>
        public static string LogLocation {
            get {
                return logLocation;
            }
            set {
                // Null or empty turns logging off: the location is cleared and any open writer is
                // closed. Later messages are queued again, up to the queue limit.
                if ( String.IsNullOrEmpty( value ) ) {
                    logLocation = null;
                    if ( sw != null ) {
                        sw.Close();
                        sw = null;
                    }
                } else {
                    // The path goes through the optional resolver first and otherwise becomes
                    // absolute against the current directory; for example "logs" with current
                    // directory /app becomes /app/logs.
                    string x = SafePathGetFullPath( value );
                    Log( "NMathConfiguration setting {0} = {1}", "LogLocation", x );
                    // Setting the same resolved location twice does not reopen or truncate the
                    // file.
                    if ( x != logLocation ) {
                        logLocation = x;
                        open( x );
                    }
                }
            }
        }

        /// <summary>
        /// The NMath license key.
        /// </summary>
        public static string LicenseKey {
            get {
                return licenseKey;
            }
            set {
                // The key itself is never logged; only a null or empty value is shown as is,
                // anything else appears as four asterisks.
                Log( "NMathConfiguration setting {0} = {1}", "LicenseKey", String.IsNullOrEmpty( value ) ? value : "****" );
                licenseKey = value;
            }
        }

        /// <summary>
        /// Set to null or empty string to use Platform invoke
        /// </summary>
        public static string NativeLocation {
            set {
                // Null or empty leaves the search path unchanged. There is no getter.
                if ( !String.IsNullOrEmpty( value ) ) {
                    string x = SafePathGetFullPath( value );
                    Log( "NMathConfiguration setting {0} = {1}", "NativeLocation", x );
                    var dn = x;
                    // Both the given directory and its architecture subfolder are candidates; for
                    // example "/opt/lib" on x64 gives /opt/lib and /opt/lib/x64.
                    string fn = Path.Combine( dn, Architecture == ArchitectureType.x86 ? "x86" : "x64" );
                    // The set drops the subfolder if it equals the base directory.
                    var ds = new HashSet<string>() { dn };
                    bool b = ds.Add( fn );
                    // A snapshot of the path taken once; entries added inside the loop are not
                    // reflected in it, but each candidate is distinct so nothing is added twice.
                    var ps = getNMathPaths();
                    // The Mono flag, not the OS, decides between LD_LIBRARY_PATH with ':' and PATH
                    // with ';'.
                    string pathVariable = IsMono ? MONO_PATH : PATH;
                    foreach ( string p in ds ) {
                        if ( !ps.Contains( p ) ) {
                            Log( "Setting NMath path:\t{0}", p );

                            // don't append to environment path, prepend has better effect
                            // when NMath is installed on top of, for instance, svn repo version
                            // of NMath which, for whatever reason, also sets the PATH environment
                            // variable.
                            if ( Environment.GetEnvironmentVariable( pathVariable ) != null && Environment.GetEnvironmentVariable( pathVariable ).Length > 0 ) {
                                // Prepends as "candidate;old" (or with ':' under Mono), so the new
                                // directory is searched before existing entries.
                                Environment.SetEnvironmentVariable( pathVariable, string.Format( IsMono ? MONO_PATH_FORMAT : PATH_FORMAT, p, Environment.GetEnvironmentVariable( pathVariable ) ) );
                            } else {
                                // An empty or missing variable is replaced by the directory alone,
                                // which avoids a leading separator.
                                Environment.SetEnvironmentVariable( pathVariable, p );
                            }
                        } else {
                            Log( "Already in NMath path:\t{0}", p );
                        }
                    }
                    // don't bother trimming ;'s from either end of the string
                    Log( "{0}\t{1}", pathVariable, Environment.GetEnvironmentVariable( pathVariable ) );
                }
            }
        }

        /// <summary>
        /// Turn on verbose logging or not. Valid
        /// only when LogLocation is provided.
        /// </summary>
        public static bool LogVerbose {
            get {
                return logVerbose;
            }
            set {
                Log( "NMathConfiguration setting {0} = {1}", "LogVerbose", value );
                logVerbose = value;
            }
        }
        
        /// <summary>
        /// Gets or sets premium mode. Turning it off forces all
        /// computation onto the CPU.
        /// </summary>
        public static bool Premium {
            get {
                return premium;
            }
            set {
                // Turning premium off forces CPU-only mode; turning it back on does not clear that
                // mode.
                premium = value;
                if ( !premium ) {
                    BridgeManager.CpuOnlyMode = true;
                }
            }
        }
        
        /// <summary>
        /// Use the Intel MKL conditional numerical reproducibility flag.
        /// </summary>
        /// <remarks>
        /// The MKL conditional reproducibility flag gives you the ability to
        /// get reproducable results even across different hardware systems.
        /// This flag sacrafices a small amount of speed for this flexibility.
        /// 
        /// It is disabled by default.
        /// 
        /// See the MKL Master List of Documents topic "Conditional 
        /// Numerical Reproducibility" for more information.
        /// 
        /// This feature is only available with the appropriate NMath MKL
        /// platform.
        /// </remarks>
        public static bool Reproducibility {
            get {
                return reproducibility;
            }
            set {
                Log( "NMathConfiguration setting {0} = {1}", "Reproducibility", value );
                reproducibility = value;
                // Only enabling calls the kernel; setting false just stores the flag, and no
                // kernel call is made to undo an earlier enable.
                if ( reproducibility ) {
                    // While the configuration is still loading, the flag is only stored and the
                    // MklSetCbwr call is skipped.
                    if ( ArnoldiSupport.NMath.ConfigurationLoaded ) {
                        NMathKernel.Kernel.MklSetCbwr( 3 );
                    }
                }
            }
        }

        /// <summary>
        /// Filled once by getDefaultSearchDirectories during static construction and consumed by
        /// addSearchDirectoriesToPath.
        /// </summary>
        internal static string[] DefaultSearchDirectories {
            get {
                return defaultSearchDirectories;
            }
            set {
                defaultSearchDirectories = value;
            }
        }

        /// <summary>
        /// Set from Environment.Is64BitProcess in setDefaultProperties and read when choosing the
        /// x86 or x64 subfolders and whether CUDA may be used.
        /// </summary>
        internal static ArchitectureType Architecture {
            get {
                return architecture;
            }
            set {
                architecture = value;
            }
        }

        internal static PlatformType Platform {
            get {
                return platform;
            }
            set {
                platform = value;
            }
        }

        /// <summary>
        /// True when the Mono runtime type is present; selects LD_LIBRARY_PATH and ':' as separator
        /// instead of PATH and ';'.
        /// </summary>
        internal static bool IsMono {
            get {
                return isMono;
            }
            set {
                isMono = value;
            }
        }

        /// <summary>
        /// Intel MKL parallelization (OpenMP) only? or CUDA with fallback to MKL parallization?
        /// </summary>
        [Obsolete("Instead control computational flow using bridge crossovers.", false)]
        public static ProcessorManagement ProcessorSharingMethod {
            get {
                return processorSharingMethod;
            }
            set {
                // Any of these conditions falls back to the CPU regardless of the requested value.
                // The conditions are evaluated left to right, so GPUCount is not read on a non-x64
                // process or when CPU was requested.
                if ( value == ProcessorManagement.CPU ||
                    Architecture != ArchitectureType.x64 || 
                    BridgeManager.Instance.GPUCount == 0 || 
                    BridgeManager.CpuOnlyMode ) {
                    processorSharingMethod = ProcessorManagement.CPU;
                    BridgeManager.Instance.SetComputeDevice( BridgeManager.Instance.CPU );
                } else if ( value == ProcessorManagement.GPU ) {
                    processorSharingMethod = ProcessorManagement.GPU;
                    BridgeManager.Instance.SetComputeDevice( BridgeManager.Instance.GetComputeDevice( 0 ) );
                    BridgeManager.Instance.GetBridge( BridgeManager.Instance.GetComputeDevice( 0 ) ).ForceGpuAll();
                } else {
                    // Any other value means problem-size routing: device 0 gets a freshly created
                    // default bridge.
                    processorSharingMethod = ProcessorManagement.ProblemSize;
                    BridgeManager.Instance.SetComputeDevice( BridgeManager.Instance.GetComputeDevice( 0 ) );
                    BridgeManager.Instance.SetBridge( BridgeManager.Instance.GetComputeDevice( 0 ), BridgeManager.Instance.NewDefaultBridge( BridgeManager.Instance.GetComputeDevice( 0 ) ) );
                }
            }
        }

        /// <summary>
        /// Set MVG bridge logging on or off
        /// </summary>
        [Obsolete("Instead use BridgeManager.EnableLogging( )",false)]
        public static bool EnableGPULogging {
            get {
                return BridgeManager.Instance.IsLoggingEnabled;
            }
            set {
                // The default file sits in the current directory; it is replaced only when
                // LogLocation holds a non-blank value.
                string file = Path.Combine( NMathConfiguration.LOG_LOCATION_DEFAULT, Bridge.LOG_FILE );
                if ( NMathConfiguration.LogLocation != null ) {
                    if ( NMathConfiguration.LogLocation.Trim() != string.Empty ) {
                        file = Path.Combine( logLocation, Bridge.LOG_FILE );
                    } // else ignore empty strings
                } else {
                    // With no log location, this sets one to the current directory, which also
                    // opens the main log file there; this happens whether logging is being turned
                    // on or off.
                    NMathConfiguration.LogLocation = NMathConfiguration.LOG_LOCATION_DEFAULT;
                }
                // Enabling is skipped when logging is already on; disabling is always forwarded.
                if ( value ) {
                    if ( !BridgeManager.Instance.IsLoggingEnabled ) {
                        BridgeManager.Instance.EnableLogging( file );
                    }
                } else {
                    BridgeManager.Instance.DisableLogging();
                }
            }
        }

        /// <summary>
        /// Set gpu crossover thresholds to whatever were found last time
        /// bridge optimization was run. Gotta have bridge logging turned on
        /// first.
        /// </summary>
        [Obsolete( "Instead use Bridge.LoadCrossovers( string filepath )" )]
        public static void ActivateCrossoverThresholds() {
            // Reads the thresholds file from LogLocation, or from the current directory when none
            // is set, and installs the loaded bridge on the current compute device.
            string file = Path.Combine( LogLocation ?? NMathConfiguration.LOG_LOCATION_DEFAULT, Bridge.THRESHOLDS_FILE );
            var bridge = BridgeManager.Instance.LoadBridge( file );
            BridgeManager.Instance.SetBridge( BridgeManager.Instance.GetComputeDevice(), bridge );
        }

        /// <summary>
        /// Set gpu crossover thresholds to default values.
        /// </summary>
        [Obsolete( "Instead use BridgeManager.SetBridge( IComputeDevice device, Bridge bridge ) with a default Bridge." )]
        public static void SetThresholdsToDefault() {
            // On a 32-bit process nothing changes.
            if ( Architecture == ArchitectureType.x64 ) {
                if ( BridgeManager.Instance.GPUCount > 0 ) {
                    BridgeManager.Instance.SetBridge( BridgeManager.Instance.GetComputeDevice(), BridgeManager.Instance.NewDefaultBridge( BridgeManager.Instance.GetComputeDevice( 0 ) ) );
                } else {
                    // With no GPU present, the default bridge is built for GetComputeDevice(-1)
                    // instead of device 0, then set on the current device.
                    BridgeManager.Instance.SetBridge( BridgeManager.Instance.GetComputeDevice(), BridgeManager.Instance.NewDefaultBridge( BridgeManager.Instance.GetComputeDevice( -1 ) ) );
                }
            }
        }

        /// <summary>
        /// Set the gpu usage crossover threshold for a specific function.
        /// </summary>
        /// <param name="function">NMath function</param>
        /// <param name="threshold">Crossover threshold name</param>
        /// <remarks>
        /// If crossover threshold is set to -1, <b>ALL</b> operations relating
        /// to <b>function</b> will be forced onto the cpu, regardless
        /// of the value of NMathConfiguration.ProcessorSharing.
        /// 
        /// If the crossover threshold is set to 0, <b>ALL</b> operations
        /// relating to <b>function</b> will be forced onto the
        /// gpu, regardless of the value of
        /// NMathConfiguration.ProcessorSharing.
        /// 
        /// Finally, you hypothetically set this to a positive threshold value("problem size") 
        /// that a problem much reach before it will use the gpu.
        /// </remarks>
        [Obsolete( "Instead use Bridge.SetCrossover( BridgeFunctions operation, int crossover" )]
        public static void SetCrossoverThreshold( GraphicsProcessorFunctions function, int threshold ) {
            // The thresholds file is created empty if it does not exist; the using block disposes
            // the handle at once so the file is not left open.
            if ( !File.Exists( Path.Combine( LogLocation ?? NMathConfiguration.LOG_LOCATION_DEFAULT, Bridge.THRESHOLDS_FILE ) ) ) {
                using ( var f = File.Create( Path.Combine( LogLocation ?? NMathConfiguration.LOG_LOCATION_DEFAULT, Bridge.THRESHOLDS_FILE ) ) ) {
                }
            }
            string FileName;
            functionFilenameCorrespondence.TryGetValue( function, out FileName );
            // Thresholds go to the bridge of the current compute device, not necessarily device 0.
            var bridge = BridgeManager.Instance.GetBridge( BridgeManager.Instance.GetComputeDevice() );
            // Each public function maps to several precision variants, all given the same
            // threshold; for example FFT1D sets both cfft1d and zfft1d to the value passed.
            switch ( function ) {
                case GraphicsProcessorFunctions.FFT1D:
                    bridge.SetCrossover( BridgeFunctions.cfft1d, threshold );
                    bridge.SetCrossover( BridgeFunctions.zfft1d, threshold );
                    break;
                case GraphicsProcessorFunctions.FFT2D:
                    bridge.SetCrossover( BridgeFunctions.cfft2d, threshold );
                    bridge.SetCrossover( BridgeFunctions.zfft2d, threshold );
                    break;
                case GraphicsProcessorFunctions.EigenvalueDecomposition:
                    bridge.SetCrossover( BridgeFunctions.cgeev, threshold );
                    bridge.SetCrossover( BridgeFunctions.dgeev, threshold );
                    bridge.SetCrossover( BridgeFunctions.sgeev, threshold );
                    bridge.SetCrossover( BridgeFunctions.zgeev, threshold );
                    break;
                case GraphicsProcessorFunctions.SVDFactorization:
                    bridge.SetCrossover( BridgeFunctions.cgesvd, threshold );
                    bridge.SetCrossover( BridgeFunctions.dgesvd, threshold );
                    bridge.SetCrossover( BridgeFunctions.sgesvd, threshold );
                    bridge.SetCrossover( BridgeFunctions.zgesvd, threshold );
                    break;
                case GraphicsProcessorFunctions.QRFactorization:
                    // Only two variants are set for QR, unlike the four for eigenvalue, SVD and
                    // solve.
                    bridge.SetCrossover( BridgeFunctions.dorgqr, threshold );
                    bridge.SetCrossover( BridgeFunctions.sorgqr, threshold );
                    break;
                case GraphicsProcessorFunctions.Solve:
                    bridge.SetCrossover( BridgeFunctions.cgetrf, threshold );
                    bridge.SetCrossover( BridgeFunctions.dgetrf, threshold );
                    bridge.SetCrossover( BridgeFunctions.sgetrf, threshold );
                    bridge.SetCrossover( BridgeFunctions.zgetrf, threshold );
                    break;
                // A value outside the listed members changes nothing.
                default:
                    break;
            }
        }

        /// <summary>
        /// Flushes and closes the writer when one is open.
        /// </summary>
        internal static void CloseLog() {
            if ( sw != null ) {
                sw.Flush();
                sw.Close();
            }
        }

        /// <summary>
        /// Graphics processor usable functions
        /// </summary>
        public enum GraphicsProcessorFunctions {
            FFT1D,
            FFT2D,
            EigenvalueDecomposition,
            SVDFactorization,
            QRFactorization,
            Solve
        };

        internal enum ArchitectureType { x86, x64};
        internal enum PlatformType { Windows, Unix, MacOSX }; 

        /// <summary>
        /// Each member's numeric value equals the number in its name, from 2 through 10.
        /// </summary>
        internal enum ProcessingLevel {
            Level2 = 2,
            Level3 = 3,
            Level4 = 4,
            Level5 = 5,
            Level6 = 6,
            Level7 = 7,
            Level8 = 8,
            Level9 = 9,
            Level10 = 10
        };

        /// <summary>
        /// Compared with StringBuilder.Length, so the limit counts characters rather than bytes.
        /// </summary>
        const int LOG_MAX_SIZE = 1000000; // one megaBYTE
        /// <summary>
        /// Display name for each public GPU function; SetCrossoverThreshold looks up the entry for
        /// its argument.
        /// </summary>
        static readonly Dictionary<GraphicsProcessorFunctions, string> functionFilenameCorrespondence = 
            new Dictionary<GraphicsProcessorFunctions, string> { 
                { GraphicsProcessorFunctions.FFT1D, "1D-FFT" }, 
                { GraphicsProcessorFunctions.FFT2D, "2D-FFT" }, 
                { GraphicsProcessorFunctions.EigenvalueDecomposition, "Eigenvalue-Decomposition" }, 
                { GraphicsProcessorFunctions.SVDFactorization, "SVD-Factorization" }, 
                { GraphicsProcessorFunctions.QRFactorization, "QR-Factorization" }, 
                { GraphicsProcessorFunctions.Solve, "Solve" } };
        
        /// <summary>
        /// Initial value returned by ProcessorSharingMethod until its setter is called.
        /// </summary>
        static ProcessorManagement processorSharingMethod = ProcessorManagement.ProblemSize;

        /// <summary>
        /// Full path of the log file currently opened by open; used to skip reopening the same
        /// file.
        /// </summary>
        static string crossoversLogfilename = null;
        const string CROSSOVER_LOG_FILE = "NMathCrossovers.txt";
        
        static string logFilename = "NMath.log.txt"; // null or empty means no logging
        /// <summary>
        /// Null means no log file; set through LogLocation, which also opens the writer.
        /// </summary>
        static string logLocation = null;
        static string licenseKey = null;
        /// <summary>
        /// The open log writer, or null when messages must be queued instead.
        /// </summary>
        static StreamWriter sw = null;
        /// <summary>
        /// Holds messages logged while no writer exists; open writes it out and replaces it with an
        /// empty builder.
        /// </summary>
        static StringBuilder logQueue = new StringBuilder();
        static bool logVerbose = false;
        static bool reproducibility = false;

        static bool premium = true;

        /// <summary>
        /// -1 until a value arrives from the environment, configuration or SetMKLNumThreads.
        /// </summary>
        internal static int mklNumThreads;
        static string[] defaultSearchDirectories;
        /// <summary>
        /// Placeholder until setDefaultProperties sets the real process architecture.
        /// </summary>
        static ArchitectureType architecture = ArchitectureType.x86;
        static PlatformType platform = PlatformType.Windows;
        static bool isMono = false;

        // constants
        /// <summary>
        /// NMath product name
        /// </summary>
        internal const string PremiumProductName = "NMath Premium 6.2";
        /// <summary>
        /// NMath Stats product name
        /// </summary>
        internal const string StatsProductName = "NMath Stats Premium 4.2";

        internal const string LOG_LOCATION_DEFAULT = ".";
        /// <summary>
        /// The variable name and separator pairs are chosen by IsMono in
        /// addSearchDirectoriesToPath, NativeLocation and getNMathPaths.
        /// </summary>
        const string PATH = "PATH";
        const string MONO_PATH = "LD_LIBRARY_PATH";
        /// <summary>
        /// Argument {0} is the new directory and {1} the existing value, so formatting prepends.
        /// </summary>
        const string PATH_FORMAT = "{0};{1}";
        const string MONO_PATH_FORMAT = "{0}:{1}";
        const string NMATH_APPDATA_FOLDER = @"CenterSpace\NMath";
        /// <summary>
        /// Looked up by reflection in resolvePath; the type and method need not exist.
        /// </summary>
        const string PATH_RESOLVER_TYPE = "CenterSpace.NMath.Core.PathResolver";
        const string PATH_RESOLVER_METHOD = "Resolve";

        /// <summary>
        /// Environment variable names read by setupEnvironmentVariables; each matches a property
        /// setter.
        /// </summary>
        const string LOG_FILENAME = "NMATH_LOG_FILENAME";
        const string LOG_LOCATION = "NMATH_LOG_LOCATION";
        const string LOG_VERBOSE = "NMATH_LOG_VERBOSE";
        const string LICENSE_KEY = "NMATH_LICENSE_KEY";
        const string NATIVE_LOCATION = "NMATH_NATIVE_LOCATION";
        const string USE_SEQUENTIAL_THREADING = "NMATH_USE_SEQUENTIAL_THREADING";
        const string REPRODUCIBILITY = "NMATH_REPRODUCIBILITY";
        const string MKL_NUMTHREADS = "NMATH_MKL_NUM_THREADS";
        const string premium_KEY = "NMATH_PREMIUM";
        
        /// <summary>
        /// Keys looked up in both the exe config and ConfigurationManager.AppSettings.
        /// </summary>
        const string LOG_FILENAME_APPKEY = "NMathLogFilename";
        const string LOG_LOCATION_APPKEY = "NMathLogLocation";
        const string LOG_VERBOSE_APPKEY = "NMathLogVerbose";
        const string LICENSE_KEY_APPKEY = "NMathLicenseKey";
        const string NATIVE_LOCATION_APPKEY = "NMathNativeLocation";
        const string USE_SEQUENTIAL_THREADING_APPKEY = "NMathUseSequentialThreading";
        const string REPRODUCIBILITY_APPKEY = "NMathReproducibility";
        const string MKL_NUMTHREADS_APPKEY = "NMathMKLNumThreads";
        const string premium_APPKEY = "NMathPremium";
        
        /// <summary>
        /// Guards the one-time body of Init.
        /// </summary>
        static object lockObject = new object();
        static bool initialized = false;
        /// <summary>
        /// Searches only assemblies already loaded in the current AppDomain by full-name prefix,
        /// returning null when none matches; it never loads one.
        /// </summary>
        static Assembly nMathCoreAssembly {
             get {
                return AppDomain.CurrentDomain.GetAssemblies().Where( a => a.FullName.StartsWith( "CenterSpace.NMath.Core," ) ).FirstOrDefault();
            }
        }

        /// <summary>
        /// Returns the resolver's answer, or null when the assembly, type or method is absent, the
        /// result is not a non-empty string, or anything throws. Every exception is swallowed.
        /// </summary>
        static string resolvePath( string path ) {
            try {
                Assembly assembly = nMathCoreAssembly;
                if ( assembly != null ) {
                    // Looking the resolver up by name lets this class work whether or not such a
                    // type exists.
                    Type type = assembly.GetType( PATH_RESOLVER_TYPE );
                    if ( type != null ) {
                        MethodInfo method = type.GetMethod( PATH_RESOLVER_METHOD );
                        if ( method != null ) {
                            // The method is invoked as static (null target) with the path as its
                            // single argument.
                            string resolved = method.Invoke( null, new object[] { path } ) as string;
                            if ( !String.IsNullOrEmpty( resolved ) ) {
                                Log( "Resolved path {0} to {1}", path, resolved );
                                return resolved;
                            }
                        }
                    }
                }
            } catch { }
            return null;
        }

        /// <summary>
        /// Prefers the resolver's result; otherwise Path.GetFullPath, which can throw for an
        /// invalid path and resolves relative paths against the current directory.
        /// </summary>
        static string SafePathGetFullPath( string path ) {
            string resolved = resolvePath( path );
            if ( !String.IsNullOrEmpty( resolved ) ) {
                return resolved;
            }
            return Path.GetFullPath( path );
        }

        /// <summary>
        /// Goes through the setters so each default is logged. LogLocation set to null closes any
        /// writer, though none exists at this point in construction.
        /// </summary>
        static void setDefaultValues() {
            Log( "setDefaultValues()", true );
            // Restores the built-in file name; note this runs before environment and config values
            // can replace it.
            LogFilename = "NMath.log.txt";
            LogLocation = null;
            LogVerbose = false;
            LicenseKey = null;
            reproducibility = false;
            // -1 marks the thread count as not configured.
            mklNumThreads = -1;
            premium = true;
            Log();
        }

        /// <summary>
        /// Existing candidate directories are prepended one by one, so the last candidate added
        /// ends up first in the search path.
        /// </summary>
        static void addSearchDirectoriesToPath() {
            Log( "addSearchDirectoriesToPath()", true );
            // Starts from the entries already present, so a directory on the path is not added
            // again.
            HashSet<string> paths = getNMathPaths();
            string pathVariable = IsMono ? MONO_PATH : PATH;
            // Entries are made absolute before comparison; the comparison is exact and
            // case-sensitive.
            foreach ( string directory in DefaultSearchDirectories ) {
                if ( !String.IsNullOrEmpty( directory ) ) {
                    string fullPath = Path.GetFullPath( directory );
                    if ( !paths.Contains( fullPath ) ) {
                        if ( Directory.Exists( fullPath ) ) {
                            Log( "Adding to search path:\t{0}", fullPath );
                            // If the variable was empty, formatting with a null second argument
                            // leaves a trailing separator, for example "dir;".
                            Environment.SetEnvironmentVariable( pathVariable, string.Format( IsMono ? MONO_PATH_FORMAT : PATH_FORMAT, fullPath, Environment.GetEnvironmentVariable( pathVariable ) ) );
                        } else {
                            Log( "Directory not found:\t{0}", fullPath );
                        }
                        // Recorded even when the directory does not exist, so a duplicate later in
                        // the list is skipped without a second check.
                        paths.Add( fullPath );
                    }
                }
            }
            Log( "{0}\t{1}", pathVariable, Environment.GetEnvironmentVariable( pathVariable ) );
            Log();
        }

        /// <summary>
        /// Returns the current search-path entries as a set; for example "a;;b" gives {a, b}
        /// because empty pieces are dropped.
        /// </summary>
        static HashSet<string> getNMathPaths() {
            HashSet<string> paths = new HashSet<string>();
            string value = Environment.GetEnvironmentVariable( IsMono ? MONO_PATH : PATH );
            if ( !String.IsNullOrEmpty( value ) ) {
                // Splits on the platform's Path.PathSeparator, not on the separator chosen by the
                // Mono flag.
                foreach ( string p in value.Split( new char[] { Path.PathSeparator } ) ) {
                    if ( !String.IsNullOrEmpty( p ) ) {
                        bool added = paths.Add( p );
                    }
                }
            }
            return paths;
        }

        /// <summary>
        /// Each variable is optional; when present it is applied through the matching setter,
        /// overriding the defaults.
        /// </summary>
        static void setupEnvironmentVariables() {
            // Set up environment variables
            Log( "setupEnvironmentVariables()", true );
            IDictionary environment = Environment.GetEnvironmentVariables();

            Log( "Checking environment for {0}", LOG_FILENAME );
            // The indexer returns null for a missing variable, which leaves the current value in
            // place.
            string environmentValue = environment[ LOG_FILENAME ] as string;
            if ( environmentValue != null ) {
                Log( "Setting '{0}', from environment, to '{1}'", LOG_FILENAME, environmentValue );
                LogFilename = environmentValue;
            }
            Log( "Checking environment for {0}", LOG_LOCATION );
            environmentValue = environment[ LOG_LOCATION ] as string;
            if ( environmentValue != null ) {
                Log( "Setting '{0}', from environment, to '{1}'", LOG_LOCATION, environmentValue );
                LogLocation = environmentValue;
            }
            Log( "Checking environment for {0}", LOG_VERBOSE );
            environmentValue = environment[ LOG_VERBOSE ] as string;
            if ( environmentValue != null ) {
                // bool.Parse accepts only "true" or "false" in any case; other text throws, and
                // nothing here catches it.
                bool b = bool.Parse( environmentValue );
                Log( "Setting '{0}', from environment, to '{1}'", LOG_VERBOSE, b );
                LogVerbose = b;
            }
            Log( "Checking environment for {0}", LICENSE_KEY );
            environmentValue = environment[ LICENSE_KEY ] as string;
            if ( environmentValue != null ) {
                Log( "Setting '{0}' from environment", LICENSE_KEY );
                LicenseKey = environmentValue;
            }
            Log( "Checking environment for {0}", NATIVE_LOCATION );
            environmentValue = environment[ NATIVE_LOCATION ] as string;
            if ( environmentValue != null ) {
                Log( "Setting '{0}', from environment, to '{1}'", NATIVE_LOCATION, environmentValue );
                NativeLocation = environmentValue;
            }
            Log( "Checking environment for {0}", REPRODUCIBILITY );
            environmentValue = environment[ REPRODUCIBILITY ] as string;
            if ( environmentValue != null ) {
                bool b = bool.Parse( environmentValue );
                Log( "Setting '{0}', from environment, to '{1}'", REPRODUCIBILITY, b );
                Reproducibility = b;
            }
            Log( "Checking environment for {0}", MKL_NUMTHREADS );
            environmentValue = environment[ MKL_NUMTHREADS ] as string;
            if ( environmentValue != null ) {
                // A non-integer value throws a FormatException that escapes the static
                // constructor.
                int i = int.Parse( environmentValue );
                Log( "Setting '{0}', from environment, to '{1}'", MKL_NUMTHREADS, i );
                SetMKLNumThreads( i );
            }
            Log( "Checking environment for {0}", premium_KEY );
            environmentValue = environment[ premium_KEY ] as string;
            if ( environmentValue != null ) {
                bool b = bool.Parse( environmentValue );
                Log( "Setting '{0}', from environment, to '{1}'", premium_KEY, b );
                Premium = b;
            }
            Log();
        }

        /// <summary>
        /// Runs last, so its values override both the environment and the exe config.
        /// </summary>
        static void initializeFromAppSettings() {
            // Configure based on standard search locations for AppSettings
            Log( "initializeFromAppSettings()", true );

            try {
                // Pick up values off the config file for a console or live webapp.
                processAppSettings( ConfigurationManager.AppSettings );
            } catch ( ConfigurationErrorsException e ) {
                // Only configuration errors are caught and logged; a parse failure of a boolean or
                // integer value still propagates.
                Log( e );
            }
            Log();
        }

        /// <summary>
        /// Opens the config file belonging to the executing assembly's own file, so a library can
        /// carry its own settings. Every exception here is caught and logged.
        /// </summary>
        static void initializeFromExeConfig() {
            Log( "initializeFromExeConfig()", true );

            try {
                // Look in the executing assembly's path for a config file.
                string localPath = new Uri( Assembly.GetExecutingAssembly().GetName().CodeBase ).LocalPath;
                Log( "ConfigurationManager.OpenExeConfiguration( {0} )", localPath );
                // OpenExeConfiguration with a path loads the file named after it with ".config"
                // appended.
                Configuration config = ConfigurationManager.OpenExeConfiguration( localPath );
                processConfiguration( config );
            } catch ( Exception e ) {
                Log( e );
            }
            Log();
        }

        /// <summary>
        /// A null config does nothing. NMathPremium is not read here; only the environment and
        /// processAppSettings set Premium.
        /// </summary>
        static void processConfiguration( Configuration config ) {
            if ( config != null ) {
                // The collection indexer returns null for an absent key, which the checks below
                // rely on.
                KeyValueConfigurationCollection settings = config.AppSettings.Settings;

                Log( "{0}: {1}", "Checking for exe configurated AppSetting", LOG_FILENAME_APPKEY );
                KeyValueConfigurationElement entry = settings[ LOG_FILENAME_APPKEY ];
                if ( entry != null ) {
                    string value = entry.Value;
                    Log( "Found exe configurated AppSetting; {0}: {1}", LOG_FILENAME_APPKEY, value );
                    LogFilename = value;
                }
                Log( "{0}: {1}", "Checking for exe configurated AppSetting", LOG_LOCATION_APPKEY );
                entry = settings[ LOG_LOCATION_APPKEY ];
                if ( entry != null ) {
                    string value = entry.Value;
                    Log( "Found exe configurated AppSetting; {0}: {1}", LOG_LOCATION_APPKEY, value );
                    LogLocation = value;
                }
                Log( "{0}: {1}", "Checking for exe configurated AppSetting", LOG_VERBOSE_APPKEY );
                entry = settings[ LOG_VERBOSE_APPKEY ];
                if ( entry != null ) {
                    bool value = bool.Parse( entry.Value );
                    Log( "Found exe configurated AppSetting; {0}: {1}", LOG_VERBOSE_APPKEY, value );
                    LogVerbose = value;
                } 
                Log( "{0}: {1}", "Checking for exe configurated AppSetting", LICENSE_KEY_APPKEY );
                entry = settings[ LICENSE_KEY_APPKEY ];
                if ( entry != null ) {
                    string value = entry.Value;
                    Log( "Found exe configurated AppSetting; {0}", LICENSE_KEY_APPKEY );
                    LicenseKey = value;
                }
                Log( "{0}: {1}", "Checking for exe configurated AppSetting", NATIVE_LOCATION_APPKEY );
                entry = settings[ NATIVE_LOCATION_APPKEY ];
                if ( entry != null ) {
                    string value = entry.Value;
                    Log( "Found exe configurated AppSetting; {0}: {1}", NATIVE_LOCATION_APPKEY, value );
                    NativeLocation = value;
                }
                Log( "{0}: {1}", "Checking for exe configurated AppSetting", REPRODUCIBILITY_APPKEY );
                entry = settings[ REPRODUCIBILITY_APPKEY ];
                if ( entry != null ) {
                    bool value = bool.Parse( entry.Value );
                    Log( "Found exe configurated AppSetting; {0}: {1}", REPRODUCIBILITY_APPKEY, value );
                    Reproducibility = value;
                }
                Log( "{0}: {1}", "Checking for exe configurated AppSetting", MKL_NUMTHREADS_APPKEY );
                entry = settings[ MKL_NUMTHREADS_APPKEY ];
                if ( entry != null ) {
                    int value = int.Parse( entry.Value );
                    Log( "Found exe configurated AppSetting; {0}: {1}", MKL_NUMTHREADS_APPKEY, value );
                    SetMKLNumThreads( value );
                }
            }
        }

        /// <summary>
        /// Same keys and order as processConfiguration, plus NMathPremium; a missing key yields
        /// null and is skipped.
        /// </summary>
        static void processAppSettings( NameValueCollection settings ) {
            if ( settings != null ) {
                Log( "{0}: {1}", "checking for web configurated AppSetting", LOG_FILENAME_APPKEY );
                string value = settings[ LOG_FILENAME_APPKEY ];
                if ( value != null ) {
                    Log( "Found web configurated AppSetting; {0}: {1}", LOG_FILENAME_APPKEY, value );
                    LogFilename = value;
                }
                Log( "{0}: {1}", "checking for web configurated AppSetting", LOG_LOCATION_APPKEY );
                value = settings[ LOG_LOCATION_APPKEY ];
                if ( value != null ) {
                    Log( "Found web configurated AppSetting; {0}: {1}", LOG_LOCATION_APPKEY, value );
                    LogLocation = value;
                }
                Log( "{0}: {1}", "checking for web configurated AppSetting", LOG_VERBOSE_APPKEY );
                value = settings[ LOG_VERBOSE_APPKEY ];
                if ( value != null ) {
                    bool b = bool.Parse( value );
                    Log( "Found web configurated AppSetting; {0}: {1}", LOG_VERBOSE_APPKEY, b );
                    LogVerbose = b;
                }
                Log( "{0}: {1}", "checking for web configurated AppSetting", LICENSE_KEY_APPKEY );
                value = settings[ LICENSE_KEY_APPKEY ];
                if ( value != null ) {
                    Log( "Found web configurated AppSetting; {0}", LICENSE_KEY_APPKEY );
                    LicenseKey = value;
                }
                Log( "{0}: {1}", "checking for web configurated AppSetting", NATIVE_LOCATION_APPKEY );
                value = settings[ NATIVE_LOCATION_APPKEY ];
                if ( value != null ) {
                    Log( "Found web configurated AppSetting; {0}: {1}", NATIVE_LOCATION_APPKEY, value );
                    NativeLocation = value;
                }
                Log( "{0}: {1}", "checking for web configurated AppSetting", REPRODUCIBILITY_APPKEY );
                value = settings[ REPRODUCIBILITY_APPKEY ];
                if ( value != null ) {
                    bool b = bool.Parse( value );
                    Log( "Found web configurated AppSetting; {0}: {1}", REPRODUCIBILITY_APPKEY, b );
                    Reproducibility = b;
                }
                Log( "{0}: {1}", "checking for web configurated AppSetting", MKL_NUMTHREADS_APPKEY );
                value = settings[ MKL_NUMTHREADS_APPKEY ];
                if ( value != null ) {
                    int v = int.Parse( value );
                    Log( "Found web configurated AppSetting; {0}: {1}", MKL_NUMTHREADS_APPKEY, v );
                    SetMKLNumThreads( v );
                }
                Log( "{0}: {1}", "checking for web configurated AppSetting", premium_APPKEY );
                value = settings[ premium_APPKEY ];
                if ( value != null ) {
                    bool v = bool.Parse( value );
                    Log( "Found web configurated AppSetting; {0}: {1}", premium_APPKEY, v );
                    Premium = v;
                }
            }
        }

        /// <summary>
        /// Log
        /// </summary>
        public static void Log() {
            // Log(string) appends its own newline, so this writes an empty line.
            Log( Environment.NewLine );
        }

        /// <summary>
        /// Log
        /// </summary>
        /// <param name="e">Exception to Log</param>
        public static void Log( Exception e ) {
            // Writes the message and the stack trace as two separate entries.
            Log( e.Message );
            Log( e.StackTrace );
        }

        /// <summary>
        /// Log
        /// </summary>
        /// <param name="s">Message format to Log</param>
        /// <param name="args">Format arguments</param>
        public static void Log( string s, params object[] args ) {
            // Formatting runs before the message is routed; a message with unmatched braces and no
            // args still goes through String.Format and can throw.
            Log( String.Format( s, args ) );
        }

        /// <summary>
        /// Log
        /// </summary>
        /// <param name="s">Message to log</param>
        public static void Log( string s ) {
            // Null or empty messages are dropped. Without a writer the message is queued; with one
            // it is written and flushed, and write errors are swallowed.
            if ( !String.IsNullOrEmpty( s ) ) {
                if ( sw == null ) {
                    // a log file has not been established yet, queue the message
                    queue( s );
                } else {
                    // a log file is in place, send the message
                    try {
                        sw.Write( s );
                        sw.Write( Environment.NewLine );
                        sw.Flush();
                    } catch { }
                }
            }
        }

        /// <summary>
        /// Each queued message is followed by a newline so the buffer can later be written as one
        /// block.
        /// </summary>
        static void queue( string s ) {
            // don't log meaningless messages
            // don't log a gazillion gigabytes if nmath doesn't have a location
            // to send messages, this could happen if NMath users don't want logging
            // but use the Log funcitons anyway, so we'll queue no more than a megabyte of
            // text
            if ( !String.IsNullOrEmpty( s ) ) {
                // The check happens before appending, so the last accepted message can push the
                // buffer slightly past the limit.
                if ( logQueue.Length <= LOG_MAX_SIZE ) {
                    logQueue.Append( s ).Append( Environment.NewLine );
                }
            }
        }

        /// <summary>
        /// Opens the log file at path plus logFilename, writes a header and flushes queued messages
        /// into it. On failure it throws NMathException.
        /// </summary>
        static void open( string path ) {

            // Nothing happens unless both a location and a file name are set.
            if ( !String.IsNullOrEmpty( path ) && !String.IsNullOrEmpty( logFilename ) ) {
                //time to open the log
                string fileName = Path.Combine( path, logFilename );

                // Comparison ignores case, so reopening the same file under different casing is
                // also skipped.
                if ( crossoversLogfilename != null ) {
                    if ( string.Equals( crossoversLogfilename, fileName, StringComparison.CurrentCultureIgnoreCase ) ) {
                        Log( "crossover log file already open" );
                        return;
                    }
                }

                crossoversLogfilename = fileName;
                try {

                    // Any previous writer is closed before the new file is created.
                    if ( sw != null ) {
                        // close it first
                        sw.Close();
                        sw = null;
                    }

                    // try to create it
                    sw = new StreamWriter( crossoversLogfilename );
                    // The StreamWriter replaces an existing file of that name rather than
                    // appending to it. AutoFlush pushes every write to disk.
                    sw.AutoFlush = true;
                    // The header goes through Log, which now writes directly because sw is set.
                    Log( DateTime.Now.ToString() );
                    Log( "OpenLogFilename({0})", crossoversLogfilename );
                    Log();
                    Log( "NMath Version: " + Assembly.GetExecutingAssembly().GetName().Version.ToString() );
                    Log();
                    // Queued text is written as a single message, then the queue is replaced so it
                    // is not written twice.
                    if ( logQueue.Length > 0 ) {
                        // find all the queued stuff and flush it to log file
                        Log( logQueue.ToString() );
                        logQueue = new StringBuilder();
                    }
                } catch ( Exception logFileCreationException ) {
                    Log( "could not create log file:" );
                    Log( logFileCreationException );
                    // If the writer could not be created, sw stays null, so the messages above are
                    // queued rather than written before the exception is thrown.
                    throw new NMathException( "Failed to restart logfile "
                       + crossoversLogfilename, logFileCreationException );
                }
            }
        }

        #region Configuration
        /// <summary>
        /// Must run before anything reads Architecture, Platform or IsMono.
        /// </summary>
        static void setDefaultProperties() {
            // Decided by the running process, so a 32-bit process on a 64-bit OS counts as x86.
            architecture = Environment.Is64BitProcess ? ArchitectureType.x64 : ArchitectureType.x86;
            // Presence of the Mono runtime type is the only Mono test.
            isMono = Type.GetType( "Mono.Runtime" ) != null;
            // Under Mono the raw platform id 128 is also treated as Unix; otherwise the standard
            // PlatformID values decide.
            if ( isMono && Environment.OSVersion.Platform == (PlatformID)128 ) {
                platform = NMathConfiguration.PlatformType.Unix;
            } else {
				// Any platform id other than Unix or MacOSX maps to Windows.
				switch ( Environment.OSVersion.Platform ) {
				case PlatformID.Unix:
					platform = NMathConfiguration.PlatformType.Unix;
					break;
				case PlatformID.MacOSX:
					platform = NMathConfiguration.PlatformType.MacOSX;
					break;
				default:
					platform = NMathConfiguration.PlatformType.Windows;
					break;
				}
			}
            Log( "setDefaultProperties()" );
            Log( String.Format( "Platform:\t{0}", Enum.GetName( typeof( ArchitectureType ), architecture ) ) );
            Log( String.Format( "OSVersion.Platform:\t{0}", Enum.GetName( typeof( PlatformType ), platform ) ) );
            Log( String.Format( "IsMono:\t{0}", isMono ) );
            Log();
        }

        /// <summary>
        /// Opens the per-user product key read-only; returns null when it does not exist.
        /// </summary>
        static RegistryKey NMath_CURRENTUSER {
            get {
                return Registry.CurrentUser.OpenSubKey( @"Software\Centerspace\Nmath" );
            }
        }

        /// <summary>
        /// Each level returns null if its parent is missing, so callers need only one null check.
        /// </summary>
        static RegistryKey NMath_CURRENTUSER_INSTALLED {
            get {
                RegistryKey rk = NMath_CURRENTUSER;
                if ( rk == null ) {
                    return null;
                }
                return rk.OpenSubKey( @"Installed" );
            }
        }

        /// <summary>
        /// Subkey of Installed whose default value holds the main install directory.
        /// </summary>
        static RegistryKey NMath { 
            get {
                RegistryKey rk = NMath_CURRENTUSER_INSTALLED;
                if ( rk == null ) {
                    return null;
                }
                return rk.OpenSubKey( @"NMath" );
            }
        }
        /// <summary>
        /// Default (unnamed) value of that key; null when the key is missing or the value is not a
        /// string.
        /// </summary>
        private static string NMath_VERSION {
            get {
                RegistryKey rk = NMath;
                return rk?.GetValue( "" ) as string;
            }
        }

        /// <summary>
        /// Sibling subkey for the stats install.
        /// </summary>
        static RegistryKey NMath_Stats { 
            get {
                RegistryKey rk = NMath_CURRENTUSER_INSTALLED;
                if ( rk == null ) {
                    return null;
                }
                return rk.OpenSubKey( @"NMath_Stats" );
            }
        }
        /// <summary>
        /// Same default-value read as NMath_VERSION, for the stats key.
        /// </summary>
        static string NMath_Stats_Version {
            get {
                RegistryKey rk = NMath_Stats;
                return rk?.GetValue( "" ) as string;
            }
        }

        /// <summary>
        /// Opens the subkey named by key under Installed, or returns null when Installed is
        /// missing. Logging happens only in verbose mode.
        /// </summary>
        static RegistryKey getValue( string key ) {
            RegistryKey rk = NMath_CURRENTUSER_INSTALLED;
            if ( LogVerbose ) {
                Log( "NMath_CURRENTUSER_INSTALLED\t" + rk );
            }
            if ( rk == null ) {
                return null;
            }
            // Obtain NMath Assembly path
            return rk.OpenSubKey( key );
        }

        /// <summary>
        /// Null when any key level is missing or the LicenseKey value is absent or not a string.
        /// </summary>
        internal static string ReadRegistryLicenseKey( string key ) {
            RegistryKey rk = getValue( key );
            return rk?.GetValue( "LicenseKey" ) as string;
        }

        /// <summary>
        /// Reads the InstallPath value with the same null behaviour as ReadRegistryLicenseKey.
        /// </summary>
        internal static string ReadRegistryInstallPath( string key ) {
            RegistryKey rk = getValue( key );
            return rk?.GetValue( "InstallPath" ) as string;
        }

        /// <summary>
        /// Builds the ordered candidate directories for native libraries, then adds each one's
        /// architecture subfolder, so the result has twice as many entries as the base list.
        /// </summary>
        static string[] getDefaultSearchDirectories() {
            // the order of elements in this list matters
            List<string> paths = new List<string> {
                sayDirectoryOfExecutingAssembly(),

                // $(TargetDir) or similar, this project.
                // the upper directory.
                Path.GetDirectoryName( Assembly.GetExecutingAssembly().Location )  
            };

            // Registry access is wrapped so that a failure only logs and the remaining candidates
            // are still added.
            try {
                string nMath_InstallDir = NMath_VERSION;
                if ( !string.IsNullOrEmpty( nMath_InstallDir ) ) {
                    paths.Add( nMath_InstallDir );
                    paths.Add( nMath_InstallDir + @"lib\native\x64" );
                }
            } catch ( Exception e ) {
                Log( e );
            }

            try {
                string nMath_Stats_InstallDir = NMath_Stats_Version;
                if ( !string.IsNullOrEmpty( nMath_Stats_InstallDir ) ) {
                    paths.Add( nMath_Stats_InstallDir );
                }
            } catch ( Exception e ) {
                Log( e );
            }

            // the assembly that contains this file
            try {
                // The assembly name comes from premium_APPKEY; if it is not found, dereferencing
                // the null result throws inside the try and only a log line is written.
                paths.Add( Path.GetDirectoryName( Assembly.LoadWithPartialName( premium_APPKEY ).Location ) );
            } catch {
                Log( "Fully qualified path to NMathCore not found" );
            }

            // $(AppData)\CenterSpace\NMath
            paths.Add( Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.LocalApplicationData ), NMATH_APPDATA_FOLDER ) );

            // Fixed install folders under Program Files and four legacy directories are candidates
            // only on Windows.
            if ( Platform == PlatformType.Windows ) {
                // $(ProgramFiles)\CenterSpace\NMath\16.0\AnyCPU
                paths.Add( Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.ProgramFiles ),
                                        Path.Combine( @"CenterSpace\NMath", Path.Combine( "16.0", @"AnyCPU" ) ) ) );

                paths.Add( @"C:\My Documents\CenterSpace\NMath Premium\v15.0 x64\dotnet\lib\native" );      // legacy NMath Premium 3.0;
                paths.Add( @"C:\My Documents\CenterSpace\NMath Premium\v15.0 x86\dotnet\lib\native" );
                paths.Add( @"C:\My Downloads\CenterSpace\NMath Premium\v14.0 x64\dotnet\lib\native" );      // legacy NMath Premium 2.0
                paths.Add( @"C:\My Downloads\CenterSpace\NMath Premium\v14.0 x86\dotnet\lib\native" );
            }

            // Order is kept: each base directory is followed directly by its subfolder, for
            // example "/app" on x64 gives "/app" then "/app/x64".
            List<string> finalPaths = new List<string>();
            string architecturePath = Architecture == ArchitectureType.x86 ? "x86" : "x64";
            // Duplicates are not removed here; addSearchDirectoriesToPath skips repeats.
            foreach ( var path in paths ) {
                finalPaths.Add( path );
                finalPaths.Add( Path.Combine( path, architecturePath ) );
            }

            return finalPaths.ToArray();
        }

        /// <summary>
        /// Try to spit out the assembly location of this class.
        /// </summary>
        /// <returns></returns>
        static string sayDirectoryOfExecutingAssembly() {
            // CodeBase is a URI, so its path is unescaped, turning "%20" into a space, before the
            // directory name is taken.
            var uri = new UriBuilder( Assembly.GetExecutingAssembly().CodeBase );
            return Path.GetDirectoryName( Uri.UnescapeDataString( uri.Path ) );
        }

        #endregion Configuration
    }
}
