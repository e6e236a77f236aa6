using System;
using Microsoft.SolverFoundation.Solvers;

namespace CenterSpace.NMath.Analysis
{
  /// <summary>
  /// Specialization of the <see cref="SimplexSolverBase"/> class implementing
  /// the primal simplex algorithm for linear programming problems.
  /// </summary>
  /// <remarks>
  /// 
  /// <para><see cref="PrimalSimplexSolver"/> provides solver functionality for
  /// linear programming problems.  To solve linear programming problems
  /// specify a <see cref="PrimalSimplexSolverParams" /> object and call one of
  /// the <see cref="PrimalSimplexSolver.Solve"/> methods.
  /// </para>
  /// </remarks>
  /// <seealso cref="PrimalSimplexSolverParams"/>
  /// <seealso cref="PrimalSimplexCosting"/>
  /// <seealso cref="LinearProgrammingProblem"/>
  /// 
  [Serializable]
  public class PrimalSimplexSolver : SimplexSolverBase, ICloneable
  {
    /// <summary>
    /// Constructor for PrimalSimplexSolver.
    /// </summary>
    public PrimalSimplexSolver()
    { }

    /// <summary>
    /// Copy constructor.
    /// </summary>
    /// <param name="other">The other <see cref="PrimalSimplexSolver"/> object from which to copy.</param>
    protected PrimalSimplexSolver( PrimalSimplexSolver other ) 
      : base(other)
    { }

    /// <summary>
    /// Solves a linear programming problem using the primal simplex
    /// algorithm. 
    /// </summary>
    /// <param name="problem">Linear programming problem to solve.</param>
    /// <param name="solverParams">Solver parameters.</param>
    public void Solve( LinearProgrammingProblem problem, PrimalSimplexSolverParams solverParams  )
    {
      // Passing null for the two extra arguments gives a plain linear solve; the base overload
      // decides what they mean.
      Solve( problem, solverParams, null, null );
    }

    /// <summary>
    /// Solves a mixed integer linear programming problem using the primal
    /// simplex algorithm. 
    /// </summary>
    /// <param name="problem">Mixed integer linear programming problem to solve.</param>
    /// <param name="solverParams">Solver parameters.</param>
    public void Solve( MixedIntegerLinearProgrammingProblem problem,
      PrimalSimplexSolverParams solverParams )
    {
      // Mixed integer problems go to the base implementation, which handles the integrality
      // constraints.
      base.Solve( problem, solverParams );
    }

    #region implementation

    /// <summary>
    /// Turns primal parameters into Solver Foundation parameters; dual parameters or null are
    /// rejected with ArgumentException.
    /// </summary>
    protected override SimplexSolverParams GetMSFSolverParams( SimplexSolverParamsBase solverParamsBase )
    {
      PrimalSimplexSolverParams solverParams = 
        solverParamsBase as PrimalSimplexSolverParams;
     
      if( solverParams == null )
        throw new ArgumentException( "Solver parameters are not expected type!" );

      SimplexSolverParams msfSolverParams = new SimplexSolverParams();

      // The algorithm is fixed to primal here, so it cannot be changed through the parameters
      // object.
      msfSolverParams.Algorithm = SimplexAlgorithmKind.Primal;
      msfSolverParams.MaxPivotCount = solverParams.MaxPivotCount;
      // All three primal costing options map directly; an unlisted value keeps the default costing
      // of SimplexSolverParams.
      switch( solverParams.Costing )
      {
        case PrimalSimplexCosting.BestReducedCost:
          msfSolverParams.Costing = SimplexCosting.Best;
          break;
        case PrimalSimplexCosting.Partial:
          msfSolverParams.Costing = SimplexCosting.Partial;
          break;
        case PrimalSimplexCosting.SteepestEdge:
          msfSolverParams.Costing = SimplexCosting.SteepestEdge;
          break;
      }

      return msfSolverParams;
    }

    #endregion implementation

    #region ICloneable members

    /// <summary>
    /// Creates a copy of this object
    /// </summary>
    /// <returns>The copy of this object.</returns>
    public object Clone()
    {
      // Copying is left to the base copy constructor, since this class has no state of its own.
      return new PrimalSimplexSolver(this);
    }

    #endregion
  }
}
