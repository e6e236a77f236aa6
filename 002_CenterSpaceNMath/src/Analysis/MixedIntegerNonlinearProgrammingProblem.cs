using System;
using System.Collections.Generic;
using System.Linq;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;

namespace CenterSpace.NMath.Analysis
{
  #region MixedIntegerNonlinearProgrammingProblem

  /// <summary>
  /// A mixed-integer nonlinear programming problem: an objective function and collection of constraints, 
  /// with some or all variables integral.
  /// <para>
  /// A mixed-integer non-linear problem has the form 
  /// <list type="">
  /// <item>
  /// <term>minimize</term>
  /// <description><m>f(x)</m></description>
  /// </item>
  /// <item>
  /// <term>subject to</term>
  /// <description><m>C(x) ≤ u</m>, <m>l ≤  x ≤  u</m></description>
  /// </item>
  /// <item>
  /// <term></term>
  /// <description><m>x ≤ R^n</m>, at least one <m>x</m> is integral</description>.
  /// </item>
  /// </list>
  /// where <m>x</m> is a vector of variables and <m>f</m> is a function that 
  /// maps <m>x</m> to <m>R</m>.  <m>C(x)</m> is a set of <m>m</m> smooth 
  /// constraints on the variables, and may be non-linear.  See <see cref="Constraint"/>
  /// for a complete description of allowed constraints.
  /// </para>
  /// </summary>
  /// <remarks>
  /// <para>
  /// Once constructed, a <see cref="MixedIntegerNonlinearProgrammingProblem"/> object 
  /// can be minimized using the <see cref="BranchBoundNLP"/> class only.
  /// </para>
  /// <para>
  /// Example:
  /// The following code illustrates how to create and then minimize the Rosenbrock objective function 
  /// subject to a single non-integral upper bound and an integral lower bound on the <c>x[0]</c>:      
  /// <code>
  /// // define the function
  /// DoubleFunctional objective = (DoubleVector x) => 
  ///   100 * ( x[1] - x[0] * x[0] ) * ( x[1] - x[0] * x[0] ) + 
  ///   ( 1.0 - x[0] ) * ( 1.0 - x[0] );
  /// 
  /// // construct the MINLP problem
  /// MixedIntegerNonlinearProgrammingProblem problem = 
  ///   new MixedIntegerNonlinearProgrammingProblem(objective);
  ///   
  /// // add the constraints: 3 <= x[0] <= 10.8, 0 <= x[1] <= 10.8 and x[1] must be integral
  /// problem.AddBounds(0, 3, 10.8);
  /// problem.AddBounds(1, 0, 10.8);
  /// problem.SetIntegrality(1, true);
  /// 
  /// // create a random initial guess for x[0] and x[1]
  /// DoubleVector x0 = -2.56 * NMathFunctions.Random(2) + 1.28;
  /// 
  /// // minimize the Rosenbrock's function with the BranchBoundNLP class
  /// BranchBoundNLP solver = new BranchBoundNLP(problem);
  /// x0[1] = NMathFunctions.Round(x0[1]);
  /// solver.MaxTimeSpan = TimeSpan.FromMinutes(10);
  /// solver.Solve(x0);
  /// 
  /// // display optimal solution
  /// Console.WriteLine("Optimal objective = "+solver.OptimalObjectiveFunctionValue);
  /// Console.WriteLine("Optimal x[0] = "+solver.OptimalX[0]);
  /// Console.WriteLine("Optimal x[1] = "+solver.OptimalX[1]);  
  /// </code> 
  /// </para>
  /// </remarks>
  public class MixedIntegerNonlinearProgrammingProblem : 
    NonlinearProgrammingProblem
  {
    #region Construction
    /// <summary>
    /// Initializes a new instance of the <see cref="MixedIntegerNonlinearProgrammingProblem"/> class.
    /// </summary>
    public MixedIntegerNonlinearProgrammingProblem()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MixedIntegerNonlinearProgrammingProblem"/> class
    /// with the specified objective function.
    /// </summary>
    /// <param name="objective">Defined a delegate of type <c>DoubleVector -> double</c> 
    /// or <see cref="DoubleFunctional"/> class.</param>
    public MixedIntegerNonlinearProgrammingProblem(DoubleFunctional objective) : base(objective)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MixedIntegerNonlinearProgrammingProblem"/> class
    /// with the specified objective function and constraints.
    /// </summary>
    /// <param name="objective">Defined a delegate of type <c>DoubleVector -> double</c> 
    /// or <see cref="DoubleFunctional"/> class.</param>
    /// <param name="constraints">A collection of constraints for the problem.</param>
    public MixedIntegerNonlinearProgrammingProblem(DoubleFunctional objective, IEnumerable<Constraint> constraints)
      : base(objective, constraints)
    {
    }
    
    /// <summary>
    /// Initializes a new instance of the <see cref="MixedIntegerNonlinearProgrammingProblem"/> class
    /// with the specified dimensionality and objective function.
    /// </summary>
    /// <param name="xDimension">The dimension of the problem.</param>
    /// <param name="objective">Defined a delegate of type <c>DoubleVector -> double</c> 
    /// or <see cref="DoubleFunctional"/> class.</param>
    /// <remarks>
    /// This constructor is more efficient than the default constructor because it
    /// allocates space for the variables.
    /// </remarks>
    public MixedIntegerNonlinearProgrammingProblem(int xDimension, Func<DoubleVector, double> objective)
      : base(xDimension, objective)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MixedIntegerNonlinearProgrammingProblem"/> class.
    /// </summary>
    /// <param name="xDimension">The dimension of the problem.</param>
    /// <param name="objective">Defined a delegate of type <c>DoubleVector -> double</c> 
    /// or <see cref="DoubleFunctional"/> class.</param>
    /// <param name="constraints">A collection of constraints for the problem.</param>
    /// <remarks>
    /// This constructor is more efficient than the default constructor because it
    /// allocates space for the variables.
    /// </remarks>
    public MixedIntegerNonlinearProgrammingProblem(
      int xDimension, 
      Func<DoubleVector, double> objective, 
      IEnumerable<Constraint> constraints)
      : base(xDimension, objective, constraints)
    {
    }
    #endregion

    #region Integrality

    /// <summary>
    /// The collection of variable indices restricted to integral values.
    /// </summary>
    /// <value>An enumerable collection of <see cref="int "/>.</value>
    public IEnumerable<int> IntegralVariableIndices 
    {
      // The live list is returned, so a caller that casts it can change integrality without
      // CheckVariableIndex running.
      get { return integralVariableIndices; }
    }

    /// <summary>
    /// Sets the integrality of a variable.
    /// </summary>
    /// <param name="variableIndex">Index of the variable to set integrality.</param>
    /// <param name="isIntegral">if set to <c>true</c> then the variable is integral.</param>
    public void SetIntegrality(int variableIndex, bool isIntegral)
    {
      // The index is validated before the list is touched, so an out-of-range index leaves the set
      // unchanged.
      CheckVariableIndex(variableIndex);
      if (isIntegral)
      {
        // The duplicate check keeps each index at most once, so Remove below clears it fully.
        if (!integralVariableIndices.Contains(variableIndex))
        {
          integralVariableIndices.Add(variableIndex);
        }
      }
      else
      {
        // Removing an index that was never integral is a no-op.
        var b = integralVariableIndices.Remove(variableIndex);
      }
    }

    /// <summary>
    /// Indicates that the value of the specified variables must be integral.
    /// </summary>
    /// <param name="variableIndices">The indices of the variables to restrict.</param>
    /// <remarks>
    /// <para>
    /// This method provides a simple way to make specific variables discrete-valued. Note 
    /// that this is an abstract concept and its actual meaning is specific to a particular
    /// business problem.
    /// For instance, a modeler may use a number to represent a month, and it 
    /// may be considered wise to treat such a number variable as an integer.
    /// </para>    
    /// </remarks>
    public void AddIntegralConstraint(params int[] variableIndices)
    {
      // Indices are applied in order, and a bad index throws after the earlier ones have already
      // been marked integral.
      for (int i = 0; i < variableIndices.Length; ++i)
      {
        SetIntegrality(variableIndices[i], true);
      }
    }

    /// <summary>
    /// Gets the integrality of a variable.
    /// </summary>
    /// <param name="variableIndex">Index of the variable.</param>
    /// <returns><c>true</c> if the variable is integral, otherwise <c>false</c></returns>
    public bool GetIntegrality(int variableIndex)
    {
      // Invalid indices are rejected here even for reads, rather than returning false.
      CheckVariableIndex(variableIndex);
      return integralVariableIndices.Contains(variableIndex);
    }

    /// <summary>
    /// Sets a variable to be <c>binary-valued</c>.
    /// </summary>
    /// <param name="variableIndex">Index of the variable.</param>
    /// <remarks>
    /// <para>
    /// Adding a binary constraint provides a very simple and efficient way to 
    /// express a conditional constraint.  
    /// </para>
    /// <para>
    /// For example, consider the constraint <code>if(x<c>i</c><m>≤</m>3) x<c>j</c><m>≤</m>1 </code>
    /// Introducing a new binary variable <m>g</m> and imposing the constraint
    /// <list>
    /// <item>
    /// <description><m>g=0</m> if and only if <m>x_i ≤ 3</m>, </description>
    /// </item>
    /// <item>
    /// <description><m>g=1</m> if and only if <m>x_i  ≥ 3+ϵ</m> with small preset 
    /// constant <m>ϵ</m>, </description>
    /// </item>
    /// <item>
    /// <term></term>
    /// <description><m>g∈ {0,1}</m></description>
    /// </item>
    /// </list> 
    /// <m>x_j ≤ g</m> covers all of the cases (<m>x_i ≤ 3</m>, <m>x_i ≥ (3+ϵ)</m>, 
    /// and <m>(3+ϵ) > x_i > 3</m>).
    /// </para>
    /// </remarks>
    public void AddBinaryConstraint(int variableIndex)
    {
      // Integrality is set before the bounds. Together with the bounds [0, 1] this leaves only the
      // values 0 and 1.
      SetIntegrality(variableIndex, true);
      // These bounds are added on top of any existing bounds, so how they combine with earlier
      // ones depends on AddBounds.
      AddBounds(variableIndex, 0, 1);
    }

    /// <summary>
    /// Sets the specified variables to be <c>binary-valued</c>.
    /// </summary>
    /// <param name="variableIndices">The variable indices. </param>
    /// <remarks>
    /// <para>
    /// Adding a binary constraint provides a very simple and efficient way to 
    /// express a conditional constraint.  
    /// </para>
    /// <para>
    /// For example, consider the constraint <c>if(x<sub>i</sub><m>≤</m>3) x<sub>j</sub><m>≤1</m></c> 
    /// Introducing a new binary variable <m>g</m> and imposing the constraint
    /// <list>
    /// <item>
    /// <description><m>g=0</m> if and only if <m>x_i ≤ 3</m>, </description>
    /// </item>
    /// <item>
    /// <description><m>g=1</m> if and only if <m>x_i  ≥ 3+ϵ</m> with small preset 
    /// constant <m>ϵ</m>, </description>
    /// </item>
    /// <item>
    /// <term></term>
    /// <description><m>g∈ {0,1}</m></description>
    /// </item>
    /// </list> 
    /// <m>x_j ≤  g</m> covers all of the cases (<m>x_i ≤ 3</m>, <m>x_i ≥ (3+ϵ)</m>, 
    /// and <m>(3+ϵ) > x_i > 3</m>).
    /// </para>
    /// </remarks>
    public void AddBinaryConstraint(params int[] variableIndices)
    {
      // Each index gets both integrality and bounds. An invalid index throws, leaving the earlier
      // ones already changed.
      for (int i = 0; i < variableIndices.Length; ++i)
      {
        AddBinaryConstraint(variableIndices[i]);
      }
    }
    #endregion

    #region Data Members

    /// <summary>
    /// Holds distinct indices in insertion order. Contains and Remove are linear in the number of
    /// integral variables.
    /// </summary>
    List<int> integralVariableIndices = new List<int>();

    #endregion 
  }
  #endregion
}
