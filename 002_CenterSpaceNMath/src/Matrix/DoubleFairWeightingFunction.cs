using System;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
	#region public class DoubleFairWeightingFunction

	/// <summary>
  /// Represents the double precision fair weighting function.
  /// </summary>

	[Serializable]
  public class DoubleFairWeightingFunction : DoubleLeastSqWeightingFunction

	{
		#region Construction

    /// <summary>
    /// Constructs the double-precision fair weighting function with a tuning factor of DEFAULT_TUNING_FACTOR.
    /// </summary>

    public DoubleFairWeightingFunction()
      : base(DEFAULT_TUNING_FACTOR)
    {}

    /// <summary>
    /// Constructs the double precision fair weighting function with the specified design matrix (x-values in the case of simple linear
    /// regression), with a tuning factor of DEFAULT_TUNING_FACTOR.
    /// </summary>
    /// <param name="A">The design matrix (x-values in the case of simple linear regression).</param>

    public DoubleFairWeightingFunction(DoubleMatrix A)
      : base(A)
    { tuningConstant_ = DEFAULT_TUNING_FACTOR; }

		/// <summary>
    /// Constructs the double precision fair weighting function with the specified tuning factor.
		/// </summary>
		/// <param name="tuningFactor">The tuning factor.</param>

		public DoubleFairWeightingFunction(double tuningFactor)
      : base(tuningFactor)
    {}

		/// <summary>
    /// Constructs the double precision fair weighting function with the specified design matrix
    /// (x-values in the case of simple linear regression) and tuning factor.
		/// </summary>
		/// <param name="A">The design matrix (x-values in the case of simple linear regression).</param>
		/// <param name="tune">The tuning factor.</param>

		public DoubleFairWeightingFunction(DoubleMatrix A, double tune)
			: base(A)
			{ tuningConstant_ = tune; }

    /// <summary>
    /// Copy Constructor.
    /// </summary>
    /// <param name="other">The weighting function to copy from.</param>

    protected DoubleFairWeightingFunction( DoubleFairWeightingFunction other )
			: base( other ) {}

    #endregion
		#region Weighting functions

/// <summary>Default tuning constant.</summary>

		public static double DEFAULT_TUNING_FACTOR = 1.4;

/// <summary>
/// Gets the double precision weights corresponding to the specified list of residuals
/// using the fair weighting function.
/// </summary>
/// <param name="residuals">Residual values.</param>
/// <param name="weights">The corresponding 'weights'.</param>

    public override void GetWeights(DoubleVector residuals, ref DoubleVector weights)
    {
      // The caller's vector is reused when its length matches, and replaced otherwise, which is
      // why weights is passed by ref.
      if( weights == null || weights.Length != residuals.Length )
        weights = new DoubleVector( residuals.Length );

      // Residuals are scaled by the base class before weighting, so the tuning constant acts
      // through this step.
      DoubleVector scaledResiduals = this.AdjustedResiduals( residuals );

      for( int i = 0; i < weights.Length; i++ )
      {
        double curVal = scaledResiduals[i];
        // Fair weight w = 1/(1 + |r|) lies in (0, 1]: r = 0 gives 1, and r = 1.4 gives about
        // 0.417. Larger residuals get smaller weights but never zero.
        weights[i] = 1.0 / (1.0 + Math.Abs( curVal ));
      }
    }

    /// <summary>
    /// Create a deep copy of this object.
    /// </summary>
    /// <returns>A deep copy of this object.</returns>

    public override object Clone()
    {
      return new DoubleFairWeightingFunction( this );
    }
		#endregion
  }

	#endregion // public class DoubleFairWeightingFunction

}
