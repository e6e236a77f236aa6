using System;
using Microsoft.SolverFoundation.Solvers;

namespace CenterSpace.NMath.Analysis
{
  /// <summary>
  /// Specialization of the <see cref="SimplexSolverBase"/> class that implements
  /// a specialized version of the simplex algorithm, called the <em>Dual
  /// Simplex Algorithm</em>, which utilizes the properties of duality to
  /// improve performance. 
  /// </summary>
  /// <remarks>
  /// <para>
  /// <see cref="DualSimplexSolver"/> provides solver functionality for
  /// linear programming problems.  To solve linear programming problems
  /// specify a <see cref="DualSimplexSolverParams" /> object and call one of
  /// the <see cref="DualSimplexSolver.Solve"/> methods.
  /// </para>
  /// </remarks>
  /// <seealso cref="DualSimplexSolverParams"/>
  /// <seealso cref="DualSimplexCosting"/>
  /// <seealso cref="SimplexSolverParamsBase"/>
  /// <seealso cref="PrimalSimplexSolver"/>
  /// <seealso cref="LinearProgrammingProblem"/>
  /// 
  [Serializable]
  public class DualSimplexSolver : SimplexSolverBase, ICloneable
  {
    /// <summary>
    /// Initializes a new instance of the 
    /// <see cref="DualSimplexSolver"/> class. 
    /// </summary>
    public DualSimplexSolver()
    { }

    /// <summary>
    /// Copy constructor.
    /// </summary>
    /// <param name="other">The other <see cref="DualSimplexSolver"/> object from which to copy.</param>
    protected DualSimplexSolver(DualSimplexSolver other) 
      : base (other)
    { }

    /// <summary>
    /// Solves a linear programming problem using the dual simplex algorithm.
    /// </summary>
    /// <param name="problem">Linear programming problem to solve.</param>
    /// <param name="solverParams">Solver parameters.</param>
    public void Solve( LinearProgrammingProblem problem, DualSimplexSolverParams solverParams )
    {
      // Null for the last two arguments selects the plain linear solve in the base class overload;
      // what those arguments carry is set there.
      Solve( problem, solverParams, null, null );
    }

    /// <summary>
    /// Solves a mixed integer linear programming problem using the dual
    /// simplex algorithm. 
    /// </summary>
    /// <param name="problem">Mixed integer linear programming problem to solve.</param>
    /// <param name="solverParams">Solver parameters.</param>
    public void Solve( MixedIntegerLinearProgrammingProblem problem, DualSimplexSolverParams solverParams )
    {
      // The mixed integer overload goes straight to the base implementation, so integrality
      // constraints are handled by the base class.
      base.Solve( problem, solverParams );
    }

    #region implementation

    /// <summary>
    /// Maps the library's dual parameters onto Solver Foundation parameters; any other parameter
    /// type is rejected, so the primal parameters cannot reach the dual algorithm.
    /// </summary>
    protected override SimplexSolverParams GetMSFSolverParams( SimplexSolverParamsBase solverParamsBase )
    {
      DualSimplexSolverParams solverParams =
        solverParamsBase as DualSimplexSolverParams;
      if( solverParams == null )
        throw new ArgumentException( "Solver parameters are not expected type!" );

      SimplexSolverParams msfSolverParams = new SimplexSolverParams();

      // Forces the dual algorithm whatever the caller's settings, which is what separates this
      // solver from the primal one.
      msfSolverParams.Algorithm = SimplexAlgorithmKind.Dual;
      msfSolverParams.MaxPivotCount = solverParams.MaxPivotCount;
      // Only steepest edge and best reduced cost are mapped; for any other value the costing of a
      // fresh SimplexSolverParams is left as it is.
      switch( solverParams.Costing )
      {
        case DualSimplexCosting.SteepestEdge:
          msfSolverParams.Costing = SimplexCosting.SteepestEdge;
          break;
        case DualSimplexCosting.BestReducedCost:
          msfSolverParams.Costing = SimplexCosting.Best;
          break;
      }

      return msfSolverParams;
    }

    #endregion implementation

    #region ICloneable members

    /// <summary>
    /// Creates a copy of this object.
    /// </summary>
    /// <returns>The copy of this object.</returns>
    public object Clone()
    {
      return new DualSimplexSolver(this);
    }

    #endregion
  }
}
