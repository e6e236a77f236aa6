using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using ArnoldiSupport;

namespace CenterSpace.NMath.Core {
    /// <summary>
    /// Selects the correct Bridge based on the problem size and builds the
    /// Bridge if necessary.
    /// </summary>
    public sealed class BridgeManager : IDisposable {
        #region Fields

        const string logFileHeader = "\tTime \t\t        tid   Device#  Function    Device Used     \t\t\t Reason";

        readonly int currentDeviceID_;

        internal ConcurrentDictionary<Thread, Bridge> ThreadBridgeMapping_;
        IHardwareConfiguration hardwareConfig_;

        Bridge cpuBridge_;
        TextWriter logWriter_;
        bool disposeLogWriter_;

        readonly Thread dispatcherThread_ = new Thread(() => { });
        readonly object objectLock_ = new object();

        #endregion // Fields

        #region Constructors

        BridgeManager() {
            ThreadBridgeMapping_ = new ConcurrentDictionary<Thread, Bridge>( new BridgeManager.ThreadComparer() );
            hardwareConfig_ = NMathKernel.HardwareConfiguration;

            InitBridge();
            logWriter_ = null;

        }

        private class ThreadComparer : IEqualityComparer<Thread> {
            public ThreadComparer() { }

            public bool Equals( Thread x, Thread y ) {
                if( x.ManagedThreadId == y.ManagedThreadId ) {
                    if( x.Name == y.Name )
                        return true;
                }
                return false;
            }

            public int GetHashCode( Thread t ) {
                return t.ManagedThreadId;
            }
        }

        #endregion // Constructors

        #region Properties

        /// <summary>
        /// Indicates if logging is enabled.
        /// </summary>
        public bool IsLoggingEnabled {
            get {
                return logWriter_ != null;
            }
        }


        static bool FirstTimeUpdateCellupdateGpu = false;

        internal static bool CpuOnlyMode {
            get { return FirstTimeUpdateCellupdateGpu; }
            set {
                if( ( FirstTimeUpdateCellupdateGpu != value ) && value ) {
                    FirstTimeUpdateCellupdateGpu = value;

                    NMathConfiguration.Log( "Replication of cell state to GPUs during CurrentValues updates." );
                }
            }
        }

        /// <summary>
        /// Gets the single instance of the the BridgeManager class.
        /// </summary>
        public static BridgeManager Instance {
            get { return instance_.Value; }
        }

        static readonly Lazy<BridgeManager> instance_ =
          new Lazy<BridgeManager>( () => new BridgeManager(), true );

        /// <summary>
        /// Returns the number of GPUs in the system.
        /// </summary>
        public int GPUCount { get { return hardwareConfig_.Devices.Length - 1; } }

        /// <summary>
        /// Returns the CPU device.
        /// </summary>
        public IComputeDevice CPU { get { return hardwareConfig_.CPU; } }

        /// <summary>
        /// Gets the Bridge kernel associated with the current thread.
        /// </summary>
        public IBridgeKernel CurrentBridgeKernel {
            get {
                var currThreadContext = Thread.CurrentThread;

                if( currThreadContext.Name == null ) {
                    currThreadContext.Name = Guid.NewGuid().ToString();
                }


                if( !ThreadBridgeMapping_.Keys.Contains( currThreadContext ) ) {
                    return ThreadBridgeMapping_[dispatcherThread_].BridgeKernel;
                }

                return ThreadBridgeMapping_[currThreadContext].BridgeKernel;
            }
        }

        #endregion // Properties Methods

        #region Methods

        /// <summary>
        /// Constructs a new Bridge object using default settings.
        /// </summary>
        /// <param name="device">A supported compute device selected from the
        /// output of <see cref="Bridge.GetDevices"/>.</param>
        /// <returns></returns>
        public Bridge NewDefaultBridge(IComputeDevice device) {
            return new Bridge(device, device.ProcessorClass);
        }


        /// <summary>
        /// Enable logging of compute activity to the file specifed by <paramref name="filepath"/>.
        /// </summary>
        /// <param name="filepath"></param>
        /// <param name="append"></param>
        public void EnableLogging(string filepath, bool append) {
            lock( objectLock_ ) {
                SetLogWriter( new StreamWriter( filepath, append ), false );

                // Write the header if creating a new log, not appending to an existing log
                if( !append ) {
                    string msg = string.Format( logFileHeader );
                    logWriter_.WriteLine( msg );
                    logWriter_.Flush();
                }
            }
        }

        /// <summary>
        /// Enable logging of compute activity to the file specifed by <paramref name="filepath"/>.
        /// </summary>
        /// <param name="filepath"></param>
        public void EnableLogging(string filepath) {
            EnableLogging( filepath, false );
        }

        /// <summary>
        /// Enable logging of compute activity to the <see cref="TextWriter"/> specifed by <paramref name="writer"/>.
        /// </summary>
        /// <param name="writer"></param>
        public void EnableLogging(TextWriter writer) {
            lock( objectLock_ ) {
                SetLogWriter( writer, false );

                string msg = string.Format( logFileHeader );
                logWriter_.WriteLine( msg );
                logWriter_.Flush();
            }
        }

        /// <summary>
        /// Disable logging of compute activity.
        /// </summary>
        public void DisableLogging() {
            if( logWriter_ != null ) {
                logWriter_.Close();
                logWriter_.Dispose();
                logWriter_ = null;
            }
        }

        /// <summary>
        /// Gets the compute device based on a device id.
        /// </summary>
        /// <param name="deviceID"></param>
        /// <returns></returns>
        public IComputeDevice GetComputeDevice(int deviceID) {
            return hardwareConfig_.GetDevice( deviceID );
        }

        /// <summary>
        /// Gets the compute device associated with the current thread.
        /// </summary>
        /// <returns></returns>
        public IComputeDevice GetComputeDevice() {
            return GetComputeDevice( Thread.CurrentThread );
        }

        /// <summary>
        /// Gets the compute device associated with the specified thread.
        /// </summary>
        /// <param name="thread"></param>
        /// <returns></returns>
        public IComputeDevice GetComputeDevice(Thread thread) {
            lock( objectLock_ ) {
                if( thread == null )
                    throw new ArgumentNullException( "thread" );

                Bridge b;
                if( !ThreadBridgeMapping_.TryGetValue( thread, out b ) ) {
                    // Threads without their own Bridge use the dispatch thread's Bridge
                    return ThreadBridgeMapping_[dispatcherThread_].Device;
                }

                return b.Device;
            }
        }

        /// <summary>
        /// Sets compute device for the current thread.
        /// </summary>
        /// <param name="device"></param>
        public void SetComputeDevice(IComputeDevice device) {
            if( device == null )
                throw new ArgumentNullException( "device" );

            SetComputeDevice( device, Thread.CurrentThread );
        }

        /// <summary>
        /// Sets compute device for the specified thread.
        /// </summary>
        /// <param name="device"></param>
        /// <param name="thread"></param>
        public void SetComputeDevice(IComputeDevice device, Thread thread) {
            if( ( thread == null ) || ( device == null ) )
                throw new ArgumentNullException( "device and/or thread is null" );

            lock( objectLock_ ) {
                Bridge bridge = null;
                bool succeeded = ThreadBridgeMapping_.TryRemove( thread, out bridge );

                if( device != ThreadBridgeMapping_[dispatcherThread_].Device ) {
                    ThreadBridgeMapping_[thread] = GetBridge( device );
                }

            }
        }

        /// <summary>
        /// Sets compute device permanently for the current application. Must be called before using any
        /// threads.
        /// </summary>
        /// <param name="device"></param>
        public void SetDefaultComputeDevice(IComputeDevice device) {
            lock( objectLock_ ) {
                if( ( (IBridgedComputeDevice)(object)device ).AssignedBridge != null ) {
                    var threadsUsingDevice = ThreadBridgeMapping_
                        .Where( kvp => kvp.Value.DeviceNumber == device.DeviceNumber ).ToList();

                    foreach( var kvp in threadsUsingDevice ) {
                        if( kvp.Key == dispatcherThread_ ) {
                            continue;
                        }

                        Bridge bridge;
                        bool succeeded = ThreadBridgeMapping_.TryRemove( kvp.Key, out bridge );
                    }
                }

                ThreadBridgeMapping_[dispatcherThread_].Device = device;

                if( device.DeviceNumber >= 0 ) {
                    ThreadBridgeMapping_[dispatcherThread_].ProcessorBinding = ProcessorBinding.ProblemSize;
                } else {
                    ThreadBridgeMapping_[dispatcherThread_].ProcessorBinding = ProcessorBinding.CPU;
                }

                ( (IBridgedComputeDevice)(object)device ).AssignedBridge = ThreadBridgeMapping_[dispatcherThread_];

                if( device.ProcessorClass == ProcessorClass.Single ) {
                    ThreadBridgeMapping_[dispatcherThread_].ProcessorBinding = ProcessorBinding.CPU;
                } else {
                    ThreadBridgeMapping_[dispatcherThread_].ProcessorBinding = ProcessorBinding.ProblemSize;
                }
            }
        }

        /// <summary>
        /// Gets the current assigned <see cref="Bridge"/> of the specified compute device.
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public Bridge GetBridge(IComputeDevice device) {
            if( device == null )
                throw new ArgumentNullException( "device" );

            return ( (IBridgedComputeDevice)(object)device ).AssignedBridge;
        }

        /// <summary>
        /// Sets a <see cref="Bridge"/> uniformly to the specified compute device amongst all threads.
        /// </summary>
        /// <param name="device"></param>
        /// <param name="newBridge"></param>
        public void SetBridge(IComputeDevice device, Bridge newBridge) {
            if( ( device == null ) || ( newBridge == null ) )
                throw new ArgumentNullException( "device and/or Bridge is null" );

            lock( objectLock_ ) {
                newBridge.Device = device;

                if( device.DeviceNumber >= 0 ) {
                    newBridge.ProcessorBinding = ProcessorBinding.ProblemSize;
                } else {
                    newBridge.ProcessorBinding = ProcessorBinding.CPU;
                }

                ( (IBridgedComputeDevice)(object)device ).AssignedBridge = newBridge;

                List<KeyValuePair<Thread, Bridge>> applicableBridges = ThreadBridgeMapping_
                    .Where(
                        kvp => {
                            return ( kvp.Value.DeviceNumber == device.DeviceNumber );
                        }
                        ).ToList();

                foreach( var kvp in applicableBridges ) {
                    Bridge bridge;
                    bool succeeded = ThreadBridgeMapping_.TryRemove( kvp.Key, out bridge );
                    ThreadBridgeMapping_[kvp.Key] = newBridge;
                }

            }
        }

        /// <summary>
        /// This method tries to deserialize a Bridge object from disk.
        /// </summary>
        /// <param name="filepath">The path to the serialized Bridge.</param>
        /// <returns></returns>
        public Bridge LoadBridge(string filepath) {

            if( !Directory.Exists( Path.GetDirectoryName( filepath ) ) ) {
                throw new DirectoryNotFoundException(
                  String.Format(
                    "Serialzed BridgeKernels can only be loaded from directories that already exist on this device; this directory : {0} doesn't exist",
                    Path.GetDirectoryName( filepath ) ) );
            }

            try {
                // The binder lets the file name only the types a saved Bridge is made of.
                var formatter = new BinaryFormatter { Binder = new BridgeBinder() };

                object obj;
                Stream stream = new FileStream( filepath, FileMode.Open, FileAccess.Read, FileShare.None );
                obj = formatter.Deserialize( stream );
                stream.Close();

                return (Bridge)obj;
            } catch( Exception e ) {
                throw e;
            }
        }

        /// <summary>
        /// This method saves the Bridge to disk using serialization.
        /// </summary>
        /// <param name="bridge">The Bridge to be serialized.</param>
        /// <param name="filepath">The path to the serialized Bridge.</param>
        public void SaveBridge(Bridge bridge, string filepath) {

            if( !Directory.Exists( Path.GetDirectoryName( filepath ) ) ) {
                try {
                    DirectoryInfo di = Directory.CreateDirectory( Path.GetDirectoryName( filepath ) );
                } catch( Exception e ) {
                    throw e;
                }
            }

            try {
                var formatter = new BinaryFormatter();
                Stream stream = new FileStream( filepath, FileMode.Create, FileAccess.Write, FileShare.None );
                formatter.Serialize( stream, bridge );
                stream.Close();
            } catch( Exception e ) {
                throw e;
            }
        }

        /// <summary>
        /// Releases the Bridge in the bridge manager associated with this thread.
        /// </summary>
        /// <returns>Number of Bridges Remaining in Bridge Manager</returns>
        public int ReleaseThisThread() {
            var currThreadContext = Thread.CurrentThread;

            Bridge bridge;
            ThreadBridgeMapping_.TryRemove( currThreadContext, out bridge );

            return ThreadBridgeMapping_.Count - 1;
        }

        /// <summary>
        /// Clears all terminated threads from existence (/BridgeManager).
        /// </summary>
        /// <returns>Number of Bridges Remaining in Bridge Manager</returns>
        public int ClearAllTerminatedThreads() {
            var ThreadBridgeMappingNew = new ConcurrentDictionary<Thread, Bridge>( new BridgeManager.ThreadComparer() );


            foreach( var keyvalpair in ThreadBridgeMapping_.Keys ) {
                if( keyvalpair.ThreadState != System.Threading.ThreadState.Stopped ) {
                    ThreadBridgeMappingNew[keyvalpair] = ThreadBridgeMapping_[keyvalpair];
                }
            }

            ThreadBridgeMapping_ = ThreadBridgeMappingNew;

            return ThreadBridgeMapping_.Keys.Count;
        }

        /// <summary>
        /// Logs a Bridge function call to the log file. For internal use only.
        /// </summary>
        /// <param name="deviceNumber"></param>
        /// <param name="function"></param>
        /// <param name="processorUsed"></param>
        /// <param name="reason"></param>
        internal void WriteLogEntry(int deviceNumber, BridgeFunctions function,
          ProcessorType processorUsed, string reason) {
            if( IsLoggingEnabled ) {
                BridgeLogEntry entry =
                  new BridgeLogEntry( deviceNumber, function, processorUsed, reason );
                BridgeLogWriter.WriteEntry( entry, logWriter_ );
            }
        }

        /// <summary>
        /// Method to allow reinitialization within the same runtime.
        /// </summary>
        internal void ReInitBridgeManager() {
            ThreadBridgeMapping_ = new ConcurrentDictionary<Thread, Bridge>( new BridgeManager.ThreadComparer() );
            hardwareConfig_ = NMathKernel.HardwareConfiguration;

            InitBridge();

            logWriter_ = null;
        }



        void InitBridge() {
            cpuBridge_ = new Bridge( hardwareConfig_.CPU, ProcessorType.CPU );
            ( (IBridgedComputeDevice)(object)hardwareConfig_.CPU ).AssignedBridge = cpuBridge_;

            if( !FirstTimeUpdateCellupdateGpu && hardwareConfig_.IsGpuInstalled ) {
                ThreadBridgeMapping_[dispatcherThread_] = new Bridge( hardwareConfig_.GetDevice( currentDeviceID_ ),
                  hardwareConfig_.GetProcessorClass( currentDeviceID_ ) );
                ( (IBridgedComputeDevice)(object)hardwareConfig_.GetDevice( currentDeviceID_ ) ).AssignedBridge = ThreadBridgeMapping_[dispatcherThread_];

                foreach( IComputeDevice device in hardwareConfig_.Devices ) {
                    if( device.ProcessorClass != ProcessorClass.Single ) {
                        if( device.DeviceNumber != currentDeviceID_ )
                            ( (IBridgedComputeDevice)(object)hardwareConfig_.GetDevice( device.DeviceNumber ) ).AssignedBridge = new Bridge( hardwareConfig_.GetDevice( device.DeviceNumber ),
                              hardwareConfig_.GetProcessorClass( device.DeviceNumber ) );
                    }
                }
            } else {
                ThreadBridgeMapping_[dispatcherThread_] = cpuBridge_;
            }
        }

        void SetLogWriter(TextWriter tw, bool disposeTW) {
            if( ( logWriter_ != null ) && disposeLogWriter_ ) {
                logWriter_.Dispose();
            }
            disposeLogWriter_ = disposeTW;
            logWriter_ = tw;
        }

        #endregion // Methods

        #region IDisposable Members

        /// <summary>
        ///  Releases all resources used by the BridgeManager instance.
        /// </summary>
        public void Dispose() {
            if( logWriter_ != null ) {
                logWriter_.Dispose();
            }

            GC.SuppressFinalize( this );
        }

        #endregion // IDisposable Members

        /// <summary>
        /// Specifies how the Bridge associated with a device will be selected when processing
        /// a user-initiated call.
        /// </summary>
        public enum ProcessorBinding {
            /// <summary>
            /// Indicates the Bridge will be selected based on the size of the problem.
            /// </summary>
            ProblemSize,

            /// <summary>
            /// Indicates the Bridge will always select the CPU when processing a user-initiated call.
            /// </summary>
            CPU
        }

        /// <summary>
        /// Binds the types a saved Bridge holds: this library's own types, primitives, strings,
        /// and the generic collections and comparers of System.Collections.Generic built from
        /// them. Any other type named in the file is refused before an object of it is made.
        /// </summary>
        private sealed class BridgeBinder : SerializationBinder {
            public override Type BindToType( string assemblyName, string typeName ) {
                Type type = Type.GetType( typeName + ", " + assemblyName, true );
                if( !IsBridgeType( type ) )
                    throw new SerializationException( String.Format( "A saved Bridge holds no {0}.", type ) );
                return type;
            }

            private static bool IsBridgeType( Type type ) {
                if( type.IsArray )
                    return IsBridgeType( type.GetElementType() );
                if( type.IsGenericType )
                    return type.Assembly == typeof( object ).Assembly && type.Namespace == "System.Collections.Generic"
                        && type.GetGenericArguments().All( IsBridgeType );
                return type.Assembly == typeof( Bridge ).Assembly || type.IsPrimitive || type == typeof( string );
            }
        }
    }
}
