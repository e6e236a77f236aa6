/*
 * Gives an SQP solver the same step size on every iteration and ignores the iteration passed in.
 * The value is 1.0 unless the constructor or the StepSize property sets another one.
 */
namespace CenterSpace.NMath.Analysis {

#region ConstantSQPStepSize class

public class ConstantSQPStepSize : SequentialQuadraticProgrammingSolver.IStepSizeCalculator {
  public ConstantSQPStepSize(double stepSize) { StepSize = stepSize; }
  public ConstantSQPStepSize() { StepSize = 1.0; }
  #region IStepSizeCalculator Members

  public double StepSize {
    get { return stepSize; }
    set { stepSize = value; }
  }


  public double ComputeStepSize(SequentialQuadraticProgrammingSolver.Iteration currentIteration) {
    return StepSize;
  }

  public void Initialize() {}

  #endregion
  private double stepSize;
}
#endregion
}
