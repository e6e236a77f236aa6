// Stand-in for Microsoft.SolverFoundation.Common and .Services: the value type, results and
// interfaces that the library's optimization classes use. Values are held as doubles.
using System;

namespace Microsoft.SolverFoundation.Common
{
  /// <summary>A number as the solvers take and return it (here a double, infinities included).</summary>
  public struct Rational
  {
    private readonly double value_;

    private Rational( double value )
    {
      value_ = value;
    }

    public static implicit operator Rational( double value )
    {
      return new Rational( value );
    }

    public double ToDouble()
    {
      return value_;
    }
  }
}

namespace Microsoft.SolverFoundation.Services
{
  /// <summary>How a linear or quadratic solve ended.</summary>
  public enum LinearResult
  {
    Invalid,
    Interrupted,
    Optimal,
    Feasible,
    InfeasiblePrimal,
    UnboundedPrimal,
    UnboundedDual,
    InfeasibleOrUnbounded
  }

  /// <summary>A goal of a model: the row whose value is optimized.</summary>
  public interface ILinearGoal
  {
  }

  /// <summary>The outcome of a solve.</summary>
  public interface ILinearSolution
  {
  }
}
