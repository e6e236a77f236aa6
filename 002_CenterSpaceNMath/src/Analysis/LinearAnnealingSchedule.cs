using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis {
  /// <summary>
  /// A <see cref="LinearAnnealingSchedule"/> provides an
  /// <see cref="AnnealingSchedule"/> with a linear temperature decrease.
  /// </summary>
  /// <remarks>
  /// <para>
  /// A <see cref="LinearAnnealingSchedule"/> consists of a number of steps, a
  /// starting temperature that linearly decreases by a constant amount for
  /// each step, and the number of iterations per step.  The temperature
  /// decrement is the starting temperature divided by one less than the
  /// number of steps, so the temperature at the last step is zero.
  /// </para>
  /// <para>
  /// <see cref="Iterations"/> is the number of iterations per annealing step.
  /// <see cref="TotalIterations"/> returns the total number of iterations
  /// over all steps, where the number of steps is fixed at construction.
  /// <see cref="Iterations"/> times the number of steps.
  /// </para>
  /// </remarks>
  /// <example>
  /// An example of client code.
  /// <code>
  /// LinearAnnealingSchedule schedule = 
  ///     new LinearAnnealingSchedule(50, 100, 10.0);
  /// </code>
  /// For this annealing schedule, the optimzation algorithm will traverse 50
  /// steps of 100 iterations each. At the start temperature is 10.  At each
  /// step the temperature linearly decreases and at the last step will be
  /// zero. Total optimization iterations, that is, objective function
  /// evaluations, will be 5000.
  /// </example>
  /// <seealso cref="ExponentialAnnealingSchedule"/>
  public class LinearAnnealingSchedule : AnnealingScheduleBase {

    #region Persistence Constants

    private const string kStartingTemperatureName = "StartingTemperature";
    private const string kIterationsName = "Iterations";

    #endregion Persistence Constants

    #region Instance Fields

    int iterations_;
    double startTemperature_;

    #endregion Instance Fields

    #region Constructors

    /// <summary>
    /// Constructs a <see cref="LinearAnnealingSchedule"/> object.
    /// </summary>
    /// <param name="steps">
    /// The number of linear annealing steps in the annealing schedule
    /// iteration.
    /// </param>
    /// <param name="iterations">
    /// The number of iterations at each annealing step.
    /// </param>
    /// <param name="startTemperature">
    /// Temperature at the first annealing step.
    /// </param>
    /// <exception cref="InvalidArgumentException">
    /// <para>
    /// <paramref name="steps"/> is less than one.
    /// </para>
    /// <para>
    /// -or-
    /// </para>
    /// <para>
    /// <paramref name="iterations"/> is less than one.
    /// </para>
    /// <para>
    /// -or-
    /// </para>
    /// <para>
    /// <paramref name="startTemperature"/> is negative.
    /// </para>
    /// </exception>
    public LinearAnnealingSchedule( int steps,
      int iterations,
      double startTemperature )
      : this( steps,
        iterations,
        startTemperature,
        DEFAULT_TOLERANCE ) {
    }

    /// <summary>
    /// Constructs a <see cref="LinearAnnealingSchedule"/> object.
    /// </summary>
    /// <param name="steps">
    /// The number of linear annealing steps in the annealing schedule
    /// iteration.
    /// </param>
    /// <param name="iterations">
    /// The number of iterations at each annealing step.
    /// </param>
    /// <param name="startTemperature">
    /// Temperature at the first annealing step.
    /// </param>
    /// <param name="tolerance">
    /// <see cref="Minimizer.Tolerance"/>, the desired tolerance in the
    /// objective function value.
    /// </param>
    /// <exception cref="InvalidArgumentException">
    /// <para>
    /// <paramref name="steps"/> is less than one.
    /// </para>
    /// <para>
    /// -or-
    /// </para>
    /// <para>
    /// <paramref name="iterations"/> is less than one.
    /// </para>
    /// <para>
    /// -or-
    /// </para>
    /// <para>
    /// <paramref name="startTemperature"/> is negative.
    /// </para>
    /// </exception>
    public LinearAnnealingSchedule( int steps,
      int iterations,
      double startTemperature,
      double tolerance ) {

      // The three checks run before any field is written, so a rejected argument leaves no partly
      // built schedule behind.
      if( steps < 1 )
        throw new InvalidArgumentException( 
          "Steps must be greater than zero." );
      if( iterations < 1 )
        throw new InvalidArgumentException( 
          "Iterations must be greater than zero." );
      if( startTemperature < 0 )
        throw new InvalidArgumentException( 
          "Starting temperature cannot be negative." );

      iterations_ = iterations;
      steps_ = steps;
      // Total iterations are fixed here as steps times per-step iterations; for 50 steps of 100
      // iterations this is 5000.
      totalIters_ = steps_*iterations_;
      startTemperature_ = startTemperature;
      // The tolerance is stored without a range check, unlike the other three arguments.
      tolerance_ = tolerance;
    }

    #endregion Constructors

    #region Public Methods

    /// <summary>
    /// Returns the total number of iterations over all steps.
    /// </summary>
    public override int TotalIterations {
      get { return totalIters_; }
      // Setting the total recomputes the per-step count by integer division, so the total read
      // back may differ from the product of the two. For 50 steps, a total of 120 gives 2
      // iterations per step, while TotalIterations still reports 120.
      set {
        if( value < 1 )
          throw new InvalidArgumentException( "Iterations must be greater than zero." );
        totalIters_ = value;
        // A total smaller than the step count gives zero iterations per step, even though the
        // Iterations setter rejects anything below one.
        iterations_ = totalIters_/steps_;
      }
    }

    /// <summary>
    /// Number of iterations at each annealing step.
    /// </summary>
    /// <remarks>
    /// <para>
    /// <see cref="Iterations"/> represents the number of iterations
    /// at each annealing step.  <see cref="TotalIterations"/> returns the
    /// total number of iterations over all steps.
    /// </para>
    /// </remarks>
    /// <exception cref="InvalidArgumentException">
    /// The value assigned to the property is less than one.
    /// </exception>
    public int Iterations {
      get { return iterations_; }
      set {
        if( value < 1 )
          throw new InvalidArgumentException( "Iterations must be greater than zero." );
        iterations_ = value;
        // The per-step count and the total are kept in step here, since the total is always the
        // product of the two.
        totalIters_ = iterations_*steps_;
      }
    }

    /// <summary>
    /// Temperature at the first step.
    /// </summary>
    /// <exception cref="InvalidArgumentException">
    /// The value assigned to the property is negative.
    /// </exception>
    public double StartingTemperature {
      get { return startTemperature_; }
      set {
        if( value < 0.0 )
          throw new InvalidArgumentException(
            "Starting temperature cannot be negative." );
        startTemperature_ = value;
      }
    }

    /// <summary>
    /// Creates and returns a deep copy of a
    /// <see cref="LinearAnnealingSchedule"/>.
    /// </summary>
    public override Object Clone() {
      // The clone carries over the current per-step count, not the stored total, so a total set
      // through TotalIterations that was not a multiple of the step count is rebuilt as steps
      // times iterations. The step counter is not carried over.
      return new LinearAnnealingSchedule( steps_, iterations_, startTemperature_, tolerance_ );
    }

    /// <summary>
    /// Determines whether two <see cref="LinearAnnealingSchedule"/>
    /// instances are equal.
    /// </summary>
    public override bool Equals( Object o ) {
      // The exact runtime type must match, so a subclass instance never equals a base instance
      // even with equal fields.
      if( o == null || o.GetType() != GetType() )
        return false;
      LinearAnnealingSchedule lOther = (LinearAnnealingSchedule) o;
      // Tolerance does not take part in equality, so two schedules that differ only in tolerance
      // compare equal.
      return steps_ == lOther.steps_ &&
        iterations_ == lOther.iterations_ &&
        startTemperature_ == lOther.startTemperature_;
    }

    /// <summary>
    /// Returns the hash code for this instance.
    /// </summary>
    public override int GetHashCode() {
      // The hash uses the same three fields as Equals, so equal schedules always hash alike.
      return 1 ^ steps_ ^ iterations_ ^ startTemperature_.GetHashCode();
    }

    #endregion Public Methods

    #region Internal Methods

    /// <summary>
    /// Each call advances the internal step counter, so steps must be requested in order, and each
    /// call yields the next temperature in the sequence.
    /// </summary>
    internal override AnnealingHistory.Step CreateStep( AnnealingHistory.Step prevStep ) {
      AnnealingHistory.Step lNextStep = new AnnealingHistory.Step();
      lNextStep.Iterations = iterations_;
      lNextStep.Temperature = startTemperature_;
      // With one step the decrement would divide by zero, so the single step keeps the start
      // temperature. Otherwise step k gets start*(1 - k/(steps-1)); for a start of 10 over 50
      // steps, step 0 is 10, step 49 is 0, and each step drops by 10/49.
      if( steps_ > 1 )
        lNextStep.Temperature -= currentStep_*(startTemperature_/(steps_-1));
      // The simplex is handed on from the previous step, so the search resumes where the last step
      // ended.
      lNextStep.Simplex = prevStep.Simplex;
      currentStep_++;
      return lNextStep;
    }

    #endregion Internal Methods

    #region Operators

    /// <summary>
    /// Determines whether two specified <see cref="LinearAnnealingSchedule"/>
    /// instances are equal.
    /// </summary>
    public static bool operator ==( LinearAnnealingSchedule left,
      LinearAnnealingSchedule right ) {
      // The casts to object avoid calling this operator again recursively. Two null references
      // compare equal, and a null on the left only equals a null on the right.
      if( (object) left == null )
        return (object) right == null;
      return left.Equals( right );
    }

    /// <summary>
    /// Determines whether two specified <see cref="LinearAnnealingSchedule"/>
    /// instances are not equal.
    /// </summary>
    public static bool operator !=( LinearAnnealingSchedule left,
      LinearAnnealingSchedule right ) {
      return !( left == right );
    }

    #endregion Operators

  }

}
