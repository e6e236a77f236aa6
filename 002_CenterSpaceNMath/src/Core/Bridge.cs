using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Management;
using ArnoldiSupport;

namespace CenterSpace.NMath.Core
{
  // This class allows users to manage low level bridge settings.
  [Serializable]
    public class Bridge
  {
    // File names, in the log location, of the bridge log and of the saved crossover thresholds.
    public const string LOG_FILE = "NMathBridge.log.txt";
    public const string THRESHOLDS_FILE = "NMathThresholds.bin";

    #region Constructors and dispose
    
    /// <summary>
    /// A device number below zero marks a missing device. In that case the bridge is bound to the
    /// CPU with CPU-only thresholds, whatever pType says.
    /// </summary>
    internal Bridge( IComputeDevice device, ProcessorType pType )
    {
      Dictionary<BridgeFunctions, int> Crossovers = new Dictionary<BridgeFunctions, int> ( 10 ) ;

      //Updated to account for a nonexistant device in which case device.DeviceNumber < 0
      if ( device.DeviceNumber >= 0 )
      {
         this.PopulateCrossovers ( pType , ref Crossovers ) ;
        this.bridgeKernel_ = BridgeKernelFactory.GetBridgeKernel ( device, BridgeManager.ProcessorBinding.ProblemSize, Crossovers ) ;
      }
      else
      {
         this.PopulateCrossovers ( ProcessorType.CPU , ref Crossovers ) ;
        this.bridgeKernel_ = BridgeKernelFactory.GetBridgeKernel ( device , BridgeManager.ProcessorBinding.CPU , Crossovers ) ;
      }
    }
    
    #endregion
    
        #region private methods


        /// <summary>
        /// For a GPU, each function gets a problem-size threshold, and int.MaxValue keeps that
        /// function on the CPU. For a CPU, every function gets int.MaxValue. Entries that already
        /// exist cause Add to throw in the GPU branch but are skipped in the CPU branch.
        /// </summary>
        private void PopulateCrossovers( ProcessorType pType, ref Dictionary<BridgeFunctions, int> crossovers )
        {
            int defaultCPUThresholdValue = 800;
            if ( pType == ProcessorType.GPU )
            {
                foreach ( BridgeFunctions f in (BridgeFunctions[])Enum.GetValues( typeof(BridgeFunctions) ) )
                {
                    switch ( f )
                    {
                        case BridgeFunctions.cfft1d:
                            defaultCPUThresholdValue = 800;
                            break;

                        case BridgeFunctions.cfft2d:
                            defaultCPUThresholdValue = Int32.MaxValue;
                            break;

                        case BridgeFunctions.cgeev:
                            defaultCPUThresholdValue = 900;
                            break;

                        case BridgeFunctions.cgemm:
                            defaultCPUThresholdValue = 500; // but still not CPU only
                            break;

                        case BridgeFunctions.cgeqrf:
                            defaultCPUThresholdValue = 900; // but still not CPU only
                            break;

                        case BridgeFunctions.cgesvd:
                            defaultCPUThresholdValue = 900;
                            break;

                        case BridgeFunctions.cgetrf:
                            defaultCPUThresholdValue = 2000;
                            break;

                        case BridgeFunctions.dgeev:
                            defaultCPUThresholdValue = 1500;
                            break;

                        case BridgeFunctions.dgemm:
                            defaultCPUThresholdValue = 700; // but still not CPU only
                            break;

                        case BridgeFunctions.dgeqrf:
                            defaultCPUThresholdValue = Int32.MaxValue;
                            break;

                        case BridgeFunctions.dgesvd:
                            defaultCPUThresholdValue = 2100;
                            break;

                        case BridgeFunctions.dgetrf:
                            defaultCPUThresholdValue = 2600;
                            break;

                        case BridgeFunctions.dorgqr:
                            defaultCPUThresholdValue = 1700; // but still not CPU only
                            break;

                        case BridgeFunctions.sgeev:
                            defaultCPUThresholdValue = 1500;
                            break;

                        case BridgeFunctions.sgemm:
                            defaultCPUThresholdValue = 600; // but still not CPU only
                            break;

                        case BridgeFunctions.sgeqrf:
                            defaultCPUThresholdValue = 1200; // but still not CPU only
                            break;

                        case BridgeFunctions.sgesvd:
                            defaultCPUThresholdValue = 1500;
                            break;

                        case BridgeFunctions.sgetrf:
                            defaultCPUThresholdValue = 1600;
                            break;

                        case BridgeFunctions.sorgqr:
                            defaultCPUThresholdValue = 1000; // but still not CPU only
                            break;

                        case BridgeFunctions.zfft1d:
                            defaultCPUThresholdValue = 700;
                            break;

                        case BridgeFunctions.zfft2d:
                            defaultCPUThresholdValue = Int32.MaxValue;
                            break;

                        case BridgeFunctions.zgeev:
                            defaultCPUThresholdValue = 700;
                            break;

                        case BridgeFunctions.zgemm:
                            defaultCPUThresholdValue = 1100; // but still not CPU only
                            break;

                        case BridgeFunctions.zgeqrf:
                            defaultCPUThresholdValue = Int32.MaxValue;
                            break;

                        case BridgeFunctions.zgesvd:
                            defaultCPUThresholdValue = 1600;
                            break;

                        case BridgeFunctions.zgetrf:
                            defaultCPUThresholdValue = 2700;
                            break;

                        default:
                            defaultCPUThresholdValue = 900;
                            break;
                    }

                    // Add throws if the dictionary already holds this function, so the dictionary
                    // passed in is expected to be empty.
                    crossovers.Add( f, defaultCPUThresholdValue );
                }
            }

            else if ( pType == ProcessorType.CPU )
            {
                // by default keep all computations on the CPU
                foreach ( string e in Enum.GetNames( typeof(BridgeFunctions) ) )
                {
                    if ( !crossovers.ContainsKey( (BridgeFunctions)Enum.Parse( typeof(BridgeFunctions), e ) ) )
                    {
                        crossovers.Add( (BridgeFunctions)Enum.Parse( typeof(BridgeFunctions), e ), Int32.MaxValue );
                    }
                }
            }
        }
        


        /// <summary>
        /// Functions missing from this table cannot be tuned. The field is not serialized, so it is
        /// null after deserialization.
        /// </summary>
        [NonSerialized] Dictionary<BridgeFunctions, ProcessorTimer> Timers_ = 
        // This dictionary links a function to its ProcessorTimer derived class 
        // containing the timing routine for the corresponding function.
        new Dictionary<BridgeFunctions, ProcessorTimer> ()
        {
          {BridgeFunctions.sgemm, new ProcessorTimer.Sgemm()},
          {BridgeFunctions.dgemm, new ProcessorTimer.Dgemm()},
          {BridgeFunctions.cgemm, new ProcessorTimer.Cgemm()},
          {BridgeFunctions.zgemm, new ProcessorTimer.Zgemm()},

          {BridgeFunctions.sgeev, new ProcessorTimer.Sgeev()},
          {BridgeFunctions.dgeev, new ProcessorTimer.Dgeev()},
          {BridgeFunctions.cgeev, new ProcessorTimer.Cgeev()},
          {BridgeFunctions.zgeev, new ProcessorTimer.Zgeev()},

          {BridgeFunctions.sgesvd, new ProcessorTimer.Sgesvd()},
          {BridgeFunctions.dgesvd, new ProcessorTimer.Dgesvd()},
          {BridgeFunctions.cgesvd, new ProcessorTimer.Cgesvd()},
          {BridgeFunctions.zgesvd, new ProcessorTimer.Zgesvd()},

          {BridgeFunctions.sorgqr, new ProcessorTimer.Sorgqr()},
          {BridgeFunctions.dorgqr, new ProcessorTimer.Dorgqr()},

          {BridgeFunctions.sgeqrf, new ProcessorTimer.Sgeqrf()},
          {BridgeFunctions.dgeqrf, new ProcessorTimer.Dgeqrf()},
          {BridgeFunctions.cgeqrf, new ProcessorTimer.Cgeqrf()},
          {BridgeFunctions.zgeqrf, new ProcessorTimer.Zgeqrf()},

          {BridgeFunctions.sgetrf, new ProcessorTimer.Sgetrf()},
          {BridgeFunctions.dgetrf, new ProcessorTimer.Dgetrf()},
          {BridgeFunctions.cgetrf, new ProcessorTimer.Cgetrf()},
          {BridgeFunctions.zgetrf, new ProcessorTimer.Zgetrf()},

          {BridgeFunctions.cfft1d, new ProcessorTimer.Cfft1d()},
          {BridgeFunctions.zfft1d, new ProcessorTimer.Zfft1d()},

          {BridgeFunctions.cfft2d, new ProcessorTimer.Cfft2d()},
          {BridgeFunctions.zfft2d, new ProcessorTimer.Zfft2d()},
        };

        #endregion

        #region internal members
        
        internal int DeviceNumber
        {
            get { return this.bridgeKernel_.Device.DeviceNumber; }
        }

       internal BridgeManager.ProcessorBinding ProcessorBinding
       { 
           get { return this.bridgeKernel_.ProcessorBinding; } 
           set { this.bridgeKernel_.ProcessorBinding = value; }
       }

       internal IComputeDevice Device
       { 
           get { return this.bridgeKernel_.Device; } 
           set { this.bridgeKernel_.Device = value; }
       }

       internal Dictionary<BridgeFunctions, int> Crossovers
       { 
           get { return this.bridgeKernel_.Crossovers; } 
           set { this.bridgeKernel_.Crossovers = value; }
       }

       internal Dictionary<BridgeFunctions, ProcessorTimer> Timers
       { 
           get { return this.Timers_; } 
           set { this.Timers_ = value; }
       }


        // dictionary of collections of low-level routing models
        internal Dictionary<BridgeFunctions, Dictionary<string, RoutingModel>> RoutingModels
        {
            get { return this.routingModels_; }
            set { this.routingModels_ = value; }
        }

        internal IBridgeKernel BridgeKernel
        {
            get { return this.bridgeKernel_; }
        }

        internal bool IsCPUBound
        {
            get { return this.bridgeKernel_.ProcessorBinding == BridgeManager.ProcessorBinding.CPU; }
        }
        
    #endregion

    #region public methods

    /// <summary>
    /// Restore a bridge back to the state it was in when it was first instantiated.
    /// </summary>
    public void RestoreDefaultRouting()
    {
      // The device and binding are kept and only the thresholds are rebuilt, which drops any tuned
      // or forced values.
      Dictionary<BridgeFunctions, int> Crossovers = new Dictionary<BridgeFunctions, int> ( 10 ) ;

      IComputeDevice dev = this.bridgeKernel_.Device;
      BridgeManager.ProcessorBinding PB = this.bridgeKernel_.ProcessorBinding;

      this.PopulateCrossovers ( this.bridgeKernel_.Device.ProcessorClass , ref Crossovers ) ;

      this.bridgeKernel_ = BridgeKernelFactory.GetBridgeKernel ( dev , PB , Crossovers ) ;
    }

        [Obsolete("Use Tune() or TuneAll() instead.")]
        public void SetCrossover( BridgeFunctions operation, int crossover )
        {
            // Zero is allowed and means always use the device, as ForceGpu does.
            if (crossover >= 0)
            {
                this.bridgeKernel_.Crossovers[operation] = crossover;
            }
            else
            {
                throw new InvalidArgumentException(ResourceLookup._("crossover must be >= 0"));
            }
        }

        public void SaveBridge(string filepath)
        {
            BridgeManager.Instance.SaveBridge(this, filepath);
        }

    /// <summary>
    /// Override toString method to print out the crossovers for a specified
    /// bridge on an object
    /// </summary>
    public override string ToString() 
         {

             string rtnStr = Environment.NewLine;

             StringBuilder sb = new StringBuilder();
             sb.Append( ResourceLookup._("Crossovers:" ) ).Append( rtnStr ).Append( rtnStr ) ;

             foreach (KeyValuePair<BridgeFunctions, int> pair in this.bridgeKernel_.Crossovers)
             {
              sb.Append( String.Format(ResourceLookup._("{0} : {1}") , pair.Key, pair.Value) ).Append( rtnStr ) ; 
             }

             // add new line
             sb.Append( rtnStr );

             sb.Append( ResourceLookup._("Routing Models" ) ).Append( rtnStr ).Append( rtnStr ) ;
             // Routing models are printed grouped by function, one line per device.
             foreach (BridgeFunctions function in routingModels_.Keys)
             {
                 foreach (RoutingModel rm in routingModels_[function].Values)
                 {
                     sb.Append(rm).Append(rtnStr);
                 }
             }

             // insert a new line
             sb.Append( rtnStr );

             return sb.ToString();
         }

    /// <summary>
    /// Tunes one function on a graphics device: fits a timing model to device runs, then times CPU
    /// runs in steps of 25 from 100 up to MaximumProblemSize until CheckRoute finds a crossover,
    /// and stores the result as that function's threshold.
    /// </summary>
    public void Tune(BridgeFunctions function, IComputeDevice device, int MaximumProblemSize)
    {

      if (device.ProcessorClass == ProcessorType.CPU) {
	throw new InvalidArgumentException( ResourceLookup._("You cannot tune on a CPU; please use ForceCPU[All]() instead." ) ) ;
      }

      // check to make sure the given BridgeFunctions exists within the framework
      if ( ! ( this.Timers_.ContainsKey( function ) ) ) {
	throw new InvalidArgumentException( String.Format( ResourceLookup._("{0} is not a valid BridgeFunction to tune."), function ) ) ;
      }

      // timing using ONLY CPUS
      Bridge cpuBridge = new Bridge(device, ProcessorType.CPU);

      // define HARD constants for the timing model
      int min = 100, pointcount = 6;
      ProcessorTimer f = Timers_[function];
      int[] tests = new int[pointcount];
      tests[0] = min;
      for (int i = 1; i < tests.Length; i++) 
        tests[i] = (int)(tests[i-1] + (MaximumProblemSize-min)/(double)(pointcount-1));

       // force GPU computations
       cpuBridge.ForceGpuAll();
      // generate raw data on device and produce a timing model from it
      long[] gpu_data = f.Time(device, cpuBridge, tests);
      TimingModel gpu_model = new TimingModel(function, device, tests, gpu_data);
      gpu_model.FitModel();

      // define HARD constants for ROUTING
      // generate a list of (x, y) where y is the threshold and
      // x is the size of data composed to generate the threshold
      int start = min, increment_amount = 25;
      List<Tuple<int, long>> cpu_data = new List<Tuple<int, long>>();
      bool crossover = false;
      cpuBridge.ForceCpuAll();

      int position = 0;
      // If no crossover is found before MaximumProblemSize is passed, the loop ends and the
      // position falls back to int.MaxValue.
      while (! crossover && start <= MaximumProblemSize)
      { 
        cpu_data.Add(new Tuple<int, long>(start, (f.Time(device, cpuBridge, start)))); 
        // CheckRoute returns false until at least five CPU samples exist, so the first four runs
        // only fill the window.
        crossover = CheckRoute(gpu_model, cpu_data, ref position);
        start += increment_amount;
      }
      if (! crossover)
          position = int.MaxValue;

      // The threshold is kept at 100 or above, so a CPU-only result (int.MaxValue) stays as it is.
      position = Math.Max(position, RoutingModel.MINIMUM_CROSSOVER);
      // add new routing model
      RoutingModel rm = new RoutingModel(new TimingModel(
          function, 
          device, 
          cpu_data.Select(P => P.Item1).ToArray(),
          cpu_data.Select(P => P.Item2).ToArray()), 
          gpu_model, 
          position);

      // Each function keeps one model per device name, and a later tune on the same device
      // replaces the earlier one.
      if (!routingModels_.ContainsKey(function))
          routingModels_.Add(function, new Dictionary<string, RoutingModel>());
      if (!routingModels_[function].ContainsKey(device.DeviceName))
          routingModels_[function].Add(device.DeviceName, rm);
      else routingModels_[function][device.DeviceName] = rm;

      // normalize foolish outputs
      this.SetCrossover(function, position);
    }

    /// <summary>
    /// This function is used by this.Tune. It returns TRUE if, within a window of
    /// points, the CPU timings lie above the GPU model for a majority of them
    /// </summary>
    private bool CheckRoute(TimingModel gpu_model, List<Tuple<int, long>> cpu_data, ref int crossover)
    {
        // assert the number of points in the graph
        int minCheckPoints = 5;
        // A full window of five samples is needed before any decision is made.
        if (cpu_data.Count < minCheckPoints)
            return false;

        // move down incrementally with a centered window, checking if 
        // the gpu model is more than the cpu model at the location
        for (int i = 0; i <= (cpu_data.Count - minCheckPoints); i++)
        {
            var idx = new List<int>();
            for (int j = 0; j < minCheckPoints; j++)
                if (gpu_model.FittedPolynomial.Evaluate(cpu_data[i+j].Item1)*1.02 < cpu_data[i+j].Item2)
                    idx.Add(1);
                else idx.Add(-1);

            // if at least 3/5 of the points are above the GPU model
            if (idx.Sum() >= (minCheckPoints - 4))
            {
                // Each rise from -1 to +1 sets the crossover to the midpoint of those two sizes,
                // so the last such rise in the window wins. For example, samples at 200 and 225
                // give 212. If there is no rise, the caller's value is left unchanged.
                for (int j = 0; j < (minCheckPoints - 1); j++)
                {
                    if (idx[j+1] > idx[j])
                        crossover = (int)((cpu_data[i+j].Item1 + cpu_data[i+j+1].Item1)/2.0);
                }
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// This function tunes all functions available in the BridgeManager
    /// if you need to tune a specific function, use Tune
    /// </summary>
    public void TuneAll(IComputeDevice device, int MaximumProblemSize)
    {
        // for each bridgefunction
        foreach (BridgeFunctions function in Enum.GetValues(typeof(BridgeFunctions)))
            Tune(function, device, MaximumProblemSize);
    }

    /// <summary>
    /// Force all computations to run on the cpu.
    /// </summary>
    public void ForceCpu( BridgeFunctions function )
    {
       // int.MaxValue means no problem size ever reaches the threshold.
       SetCrossover(function, int.MaxValue);
    }

    /// <summary>
    /// Force all computations in the nmath bridge  to run on cpu.
    /// </summary>
    public void ForceCpuAll()
    {
        // The binding changes before the thresholds do. ForceGpuAll sets it back to ProblemSize.
        this.bridgeKernel_.ProcessorBinding = BridgeManager.ProcessorBinding.CPU;
        foreach (BridgeFunctions b in Enum.GetValues(typeof(BridgeFunctions)))
            ForceCpu(b);
    }

    /// <summary>
    /// Force all computations on a given function to run on the device.
    /// </summary>
    public void ForceGpu( BridgeFunctions function )
    {
        // A threshold of 0 sends every size to the device while the binding is ProblemSize.
        SetCrossover(function, 0);
    }

    /// <summary>
    /// Force all computations in the nmath bridge to run on the device
    /// </summary>
    public void ForceGpuAll()
    {
        this.bridgeKernel_.ProcessorBinding = BridgeManager.ProcessorBinding.ProblemSize;
        foreach (BridgeFunctions b in Enum.GetValues(typeof(BridgeFunctions)))
            ForceGpu(b);
    }

    #endregion

    #region internal routines

    internal int GetCrossover(BridgeFunctions function)
    {
        // Throws KeyNotFoundException if the function has no threshold.
        return this.bridgeKernel_.Crossovers[function];
    }

    #endregion

    #region private members

    // Members
    private IBridgeKernel bridgeKernel_;

    // low-level routine routing models
    private Dictionary<BridgeFunctions, Dictionary<string, RoutingModel>> routingModels_ = new Dictionary<BridgeFunctions, Dictionary<string, RoutingModel>>();

    #endregion
  }
}
