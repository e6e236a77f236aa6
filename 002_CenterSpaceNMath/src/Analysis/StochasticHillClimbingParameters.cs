using System;

namespace CenterSpace.NMath.Analysis
{
	/// <summary>
	///	  Parameters affecting stochastic hill climbing optimization.
	/// </summary>
	/// 
	/// <remarks>
	/// <para>
	///	  To optimize using stochastic hill climbing:
	/// </para>
	/// <list type="number">
	/// <item><description>
	///  One begins with a set of initial variable values for which the objective function
	///		can be computed.</description></item>
	/// <item><description>
	///  At each iteration, random perturbations in the variables are computed and the objective
	///		function recomputed.  If the new variables result in a minimium of the objective 
	///		function then the new variables are "accepted", otherwise they are "rejected".
	///		Note that initially the methodology will accept parameters that increase the objective
	///		function, but this probability decreases as the iterations proceed.</description></item>
	/// <item><description>
	///  Iterations continue until the specified number of iterations is completed. </description></item>
	/// </list>
	/// 
	/// <para>
	///		To create a new <see cref="StochasticHillClimbingParameters" /> object, use the default
	///		construtor then set its parameters.
	/// </para>
	///
	/// </remarks>
	[Serializable]
	public class StochasticHillClimbingParameters : ICloneable
	{
		#region Public Properties

		/// <summary>
		///  Anneals more quickly to the solution.
		/// </summary>
		/// <remarks>
		///	 <see cref="Presolve" /> parameter specifies if a "cooling" Markov chain should 	
		///  be generated before the actual optimization schedule is executed. If so, the 
		///  starttemp parameter will be ignored, since an initial temperature is automatically
		///  determined.
		///	</remarks>
		public bool Presolve { get; set; }

		/// <summary>
		/// <see langword="true"/> if you want to minimize the objective function (the default).
		/// <see langword="false"/> if you want to maximize the objective function.
		/// </summary>
		public bool Minimize { get; set; }

		/// <summary>
		/// Gets or sets the time limit in milliseconds.
		/// </summary>
		/// <remarks>
		/// The default is no time limit.
		/// If the algorithm does not finish before the time limit is reached, the result will
		/// *not* be optimal.
		/// </remarks>
		public int TimeLimitMilliSeconds { get; set; }

		#endregion Public Properties
		#region Construction

		/// <summary>
		///  Sets all parameters to default values.
		/// </summary>
		public StochasticHillClimbingParameters()
		{
            Presolve = false;
            // -1 means no time limit.
            TimeLimitMilliSeconds = -1;
            // Minimizing is the default. Set false to maximize.
            Minimize = true;
		}
		#endregion Construction

		#region ICloneable Members

		/// <summary>
		///	Creates a deep copy of an <see cref="StochasticHillClimbingParameters" /> object.
		/// </summary>
		/// <returns>A deep copy of the object.</returns>
		public Object Clone()
		{
            // All three members are value types, so copying each one gives an independent object.
            return new StochasticHillClimbingParameters()
            {
                Presolve = this.Presolve,
                TimeLimitMilliSeconds = this.TimeLimitMilliSeconds,
                Minimize = this.Minimize
            };
		}
        #endregion ICloneable Members
    }
}
