/*
 * Marked obsolete in favour of BridgeManager.Instance, it declares GPU queries, FFT manager
 * factories for one or two sizes, and CPU and GPU selection switches.
 */
using System;

namespace CenterSpace.NMath.Core
{
	[CLSCompliant( false )]
	[Obsolete( "Use the singleton BridgeManager.Instance or relevant Bridge instance for these services." )]
	public interface IGPUManager
	{
		/// <summary>
		/// CLSCompliant(false) is needed because MemorySize returns UInt64.
		/// </summary>
		[CLSCompliant( false )]
		UInt64 MemorySize();

		IFFTManager GetFFTManagerInstance( int n, FFTPrecision precision, FFTDomain domain );
		IFFTManager GetFFTManagerInstance( int n, int m, FFTPrecision precision, FFTDomain domain );
		bool GetGPUComputeCapability( out int major, out int minor );
		bool IsGPUCULAReady();
		void InitializeCUDA();
		void SetCpuAlways();
		void SetGpuAlways();
		void SetProblemSize();
	}
}
