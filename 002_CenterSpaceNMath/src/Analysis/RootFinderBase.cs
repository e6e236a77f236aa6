using System;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
  ///<summary>
  /// Implements some common behaviour for all IRootFinder</summary>

  [Serializable]
  public abstract class RootFinderBase : ICloneable
  {
    #region fields
    private const string _errorKey = "Error";
    private const string _toleranceKey = "Tolerance";
    private const string _iterationsKey = "Iterations";
    private const string _maxIterationsKey = "MaximumIterations";

    /// <summary>
    /// Precision of actual root.
    /// </summary>
    protected double error_ = double.MaxValue;
    /// <summary>
    /// Respected precision.
    /// </summary>
    protected double tolerance_;
    /// <summary>
    /// Iterations taken.
    /// </summary>
    protected int iter_;
    /// <summary>
    ///  Maximum allowed iterations.
    /// </summary>
    protected int max_;
    #endregion

    #region Init
    /// <summary>
    /// Init a RootFinderBase with given tolerance and max iterations
    /// </summary>
    protected RootFinderBase(double tolerance, int maxIterations)
    {
      Tolerance = tolerance;
      MaxIterations = maxIterations;
    }

    ///<summary>Empty constructor</summary>
    protected RootFinderBase()
    {}
    #endregion

    #region Implement ICloneable
    /// <summary>
    ///  Returns a clone of itself
    /// </summary>
    /// <returns></returns>
    public abstract object Clone();

    #endregion

    #region factory
    ///<summary>Bracket a given root, given an initial guess</summary>
    public Interval BracketRoot(OneVariableFunction f, double x0 )
    {
      // The growth factor is the golden ratio times 0.77, about 1.246 per step. The offset starts
      // at 1e-8 and widens symmetrically around x0.
      double phi = (1.0 + Math.Sqrt( 5.0 ))/2.0*.77;
      double d = 0.00000001;

      while( d < double.MaxValue )
      {
        double f1 = f.Evaluate(x0 + d);
        double f2 = f.Evaluate(x0 - d);
        // A NaN at a probe point ends the search with an exception that names that point.
        if (double.IsNaN(f1))
        {
          throw new NMathException(String.Format( 
            "Found root, {0}, but F({0}) = {1}.", x0 + d, f1));
        }

        if (double.IsNaN(f2))
        {
          throw new NMathException(
            String.Format("Found root, {0}, but F({0}) = {1}.",
              x0 - d, 
              f2)
            );
        }

        // Math.Sign is 0 at an exact zero, so a probe landing on a root also counts as a sign
        // change.
        if (Math.Sign(f1) != Math.Sign(f2))
        {
          return new Interval(x0 - d, x0 + d, Interval.Type.Closed);
        }
        d *= phi;
      }

      // If no sign change is found before d overflows, a zero-width interval at x0 is returned
      // instead of an exception.
      return new Interval(x0, x0, Interval.Type.Closed);
    }
    #endregion

    #region Default values
    /// <summary>
    ///  Default maximum iterations to perform.
    /// </summary>
    protected static int DEFAULT_MAX_ITER = 100;

    /// <summary>
    /// Default tolerance, defines precision of a found approximations.
    /// </summary>
    protected static double DEFAULT_TOLERANCE = 1.0e-7;


    /// <summary>
    /// Maximum iterations algorithm is allowed to peform.
    /// </summary>
    public static int DefaultMaxIterations
    {
      get { return DEFAULT_MAX_ITER; }
      // These setters change static defaults shared by all finders, and they affect only instances
      // constructed afterwards.
      set { DEFAULT_MAX_ITER = value; }
    }

    /// <summary>
    /// Default tolerance, defines precision of a found approximation.
    /// </summary>
    public static double DefaultTolerance
    {
      get { return DEFAULT_TOLERANCE; }
      set { DEFAULT_TOLERANCE = value; }
    }
    #endregion

    #region Properties
    ///<summary>Get max iterations</summary>
    public virtual int MaxIterations
    {
      get
      {
        return max_;
      }
      set
      {
        max_ = value;
      }
    }

    ///<summary>Get tolerance, required precision</summary>
    public double Tolerance
    {
      get { return tolerance_; }
      set { tolerance_ = value; }
    }
 
    ///<summary>Iterations performed.</summary>
    public int Iterations
    {
      get { return iter_; }
    }

    /// <summary>
    /// Get the current accuracy of the calculation
    /// </summary>
    public double Error
    {
      get { return error_; }
    }

    /// <summary>
    /// Test if tolerance is met by actual root.
    /// </summary>
    public bool ToleranceMet
    {
      // Inclusive test; error_ starts at MaxValue so it is false before the first step.
      get { return error_ <= tolerance_; }
    }

    /// <summary>
    /// Test if maximum iterations are performed.
    /// </summary>
    public virtual bool MaxIterationsMet
    {
      // This uses equality, so iter_ must count up by one from 0. A max_ of 0 or less is never
      // met, and a loop that tests only this never ends.
      get { return iter_ == max_; }
    }
    #endregion
  }

}
