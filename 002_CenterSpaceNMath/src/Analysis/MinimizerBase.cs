using System;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis {
  /// <summary>
  /// A base class for minimization algorithms.
  /// </summary>
  [Serializable]
  public abstract class MinimizerBase : ICloneable {

    #region Instance Fields

    /// <summary>
    /// Name keys shared by derived minimizers.
    /// </summary>
    protected const string ErrorName = "Error";
    protected const string ToleranceName = "Tolerance";
    protected const string IterationsName = "Iterations";
    protected const string MaximumIterationsName = "MaximumIterations";

    /// <summary>
    /// Default maximum for <see cref="MaxIterations"/> when one is not
    /// given at construction time.
    /// </summary>
    protected static int DEFAULT_MAX_ITER = 100;

    /// <summary>
    /// Default tolerance for <see cref="Tolerance"/> when one is not
    /// given at construction time.
    /// </summary>
    protected static double DEFAULT_TOLERANCE = 1.0E-07;

    protected double tolerance_;
    /// <summary>
    /// The error starts at Double.MaxValue so that ToleranceMet is false until a minimization has
    /// written an error, whatever the tolerance.
    /// </summary>
    protected double error_ = Double.MaxValue;
    protected int iter_;
    protected int max_;

    #endregion Instance Fields

    #region Constructors

    /// <summary>
    /// Construct a new minimization object.
    /// </summary>
    /// <param name="tolerance">The termination <see cref="Tolerance"/>.</param>
    /// <param name="maxIterations">
    /// The <see cref="MaxIterations">maximum number of iterations</see>.
    /// </param>
    protected MinimizerBase( double tolerance, int maxIterations ) {
      // The properties are used rather than the fields so that an overriding MaxIterations setter
      // takes part in construction.
      Tolerance = tolerance;
      MaxIterations = maxIterations;
    }

    /// <summary>
    /// Construct a new minimization object without setting optimzation
    /// termination tolerances.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Note that this constructor is protected, therfore an object cannot be
    /// instantiated directly from this class.  All construction must occur in
    /// an inheritor's constructor chain.  It is intended for internal use
    /// only by serialization constructors.
    /// </para>
    /// </remarks>
    protected MinimizerBase() {}

    #endregion Constructors

    #region Static Properties

    /// <summary>
    /// Default maximum for <see cref="MaxIterations"/> when one is not
    /// given at construction time.
    /// </summary>
    public static int DefaultMaxIterations {
      // Neither setter validates its value, so a zero or negative default passes straight into
      // later constructions.
      get { return DEFAULT_MAX_ITER; }
      set { DEFAULT_MAX_ITER = value; }
    }

    /// <summary>
    /// Default tolerance for <see cref="Tolerance"/> when one is not
    /// given at construction time.
    /// </summary>
    public static double DefaultTolerance {
      get { return DEFAULT_TOLERANCE; }
      set { DEFAULT_TOLERANCE = value; }
    }

    #endregion Static Properties

    #region Properties

    /// <summary>
    /// Maximum number of iterations to use in searching for a root.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Depending on the implementation, overriding this property may not
    /// change the <see cref="MaxIterations"/> returned.  Many routines will
    /// calculate the maximum value depending on the dimension of another
    /// object, for example a matrix, and won't allow the maximum to be
    /// changed.
    /// </para>
    /// </remarks>
    public virtual int MaxIterations {
      get { return max_; }
      set { max_ = value; }
    }

    /// <summary>
    /// Termination tolerance for the algorithm.
    /// </summary>
    public double Tolerance {
      get { return tolerance_; }
      set { tolerance_ = value; }
    }

    /// <summary>
    /// Number of iterations after <see cref="Minimize"/> has been called.
    /// </summary>
    public int Iterations {
      get { return iter_; }
    }

    /// <summary>
    /// The error of the minimum value returned.
    /// </summary>
    public double Error {
      get { return error_; }
    }

    /// <summary>
    /// Returns <c>true</c> if the minimization terminated because the error
    /// in objective function evaluation was less than or equal to the
    /// specified <see cref="Tolerance"/>.
    /// </summary>
    public bool ToleranceMet {
      get { return ( error_ <= tolerance_ ); }
    }

    /// <summary>
    /// Returns true if the minimization terminated because the maximum number of
    /// iterations, <see cref="MaxIterations"/>, was reached.
    /// </summary>
    public virtual bool MaxIterationsMet {
      // This is an exact equality test, so an iteration count that overshoots the maximum does not
      // count as reaching it.
      get { return ( iter_ == max_ ); }
    }

    #endregion Properties

    #region Methods

    public abstract Object Clone();

    #endregion Methods

    #region Internal Static Methods

    /// <summary>
    /// Calculates the relative change between two parameter values.
    /// </summary>
    /// <param name="x0">One parameter value.</param>
    /// <param name="x1">The other parameter value.</param>
    /// <returns>
    /// When the sum of the absolute values of the parameters is less than
    /// one, returns the absolute difference between parameter values.
    /// Otherwise, scales the difference by the sum of absolute values of the
    /// parameters.  Returns zero if the parameters are identical.
    /// </returns>
    /// <remarks>
    /// This function calculates a rough estimate of the relative error between
    /// the two parameter values.  It may be useful in determining whether a
    /// change in the value of a parameter prevents a numerical method from
    /// terminating.
    /// </remarks>
    internal static double RelativeError( double x0, double x1 ) {
      // Identical values return zero at once, which also keeps the division below from seeing 0/0
      // when both are zero.
      double deltaX = Math.Abs( x0 - x1 );
      if( deltaX == 0.0 )
        return 0.0;

      double tobs = Math.Abs( x0 ) + Math.Abs( x1 );
      // Small magnitudes use the absolute difference, larger ones the difference relative to the
      // mean magnitude. For 0.2 and 0.3 the result is 0.1; for 100 and 101 it is 2/201, about
      // 0.00995.
      return (tobs < 1.0 ? deltaX : 2.0 * deltaX / tobs);
    }

    #endregion Internal Static Methods

  }

}
