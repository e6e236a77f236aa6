using System;
using System.Runtime.InteropServices;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
  /// <summary>
  /// Fits a parameterized function of one variable to data by nonlinear least squares, with each
  /// parameter kept between a lower and an upper bound.
  /// </summary>
  [Serializable]
  [ComVisible(false)]
  public class BoundedOneVariableFunctionFitter<M> : OneVariableFunctionFitter<M>
   where M : IBoundedNonlinearLeastSqMinimizer, new()
  {
    public BoundedOneVariableFunctionFitter( Func<DoubleVector, double, double> f ) : base( f )
    {
    }

    public DoubleVector Fit( DoubleVector xValues, DoubleVector yValues, DoubleVector lowerBounds,
      DoubleVector initialParameters, DoubleVector upperBounds )
    {
      if( xValues.Length != yValues.Length )
      {
        throw new InvalidArgumentException( "X and y value must have same lengths." );
      }

      if( xValues.Length < initialParameters.Length )
      {
        throw new InvalidArgumentException( "Not enough parameters to fit input function." );
      }

      residualFunction_ = new CurveFitResidualFunction( parameterizedFunction_, xValues, yValues, initialParameters.Length );
      return minimizer_.Minimize( residualFunction_, initialParameters, lowerBounds, upperBounds );
    }
  }
}
