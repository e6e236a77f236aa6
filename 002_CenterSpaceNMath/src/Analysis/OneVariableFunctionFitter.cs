using System;
using System.Runtime.InteropServices;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
  /// <summary>
  /// Fit X and Y values to a delegate that returns y values for given input
  /// values, and parameter values. 
  /// </summary>
  /// <remarks>
  /// <para>
  /// The parameters are a vector whose length is less than or equal to the x and
  /// y vectors.  The purpose of this class is to allow performing general
  /// curve fitting, e.g. when the x and y values are not just x and y, but
  /// some function of x and/or y.
  /// </para>
  /// <para>
  /// For example, if one suspects an exponential relationship between x and y,
  /// then the exponential function can be fit to linear parameters by taking
  /// the natural log of the y values, and fitting to a linear function of
  /// x.</para>
  /// 
  /// <para>Fitting is solved with a <see cref="INonlinearLeastSqMinimizer"/>
  /// object, and defines
  /// its own internal <see cref="DoubleMultiVariableFunction"/> whose values are the
  /// residuals for the fit, in accordance with the minimizer.  To fit x and y
  /// values to a nonlinear function, initial values for the parameters are
  /// required.</para>
  /// </remarks>
  [Serializable]
  [ComVisible(false)]
  public class OneVariableFunctionFitter<M>: ICloneable
   where M: INonlinearLeastSqMinimizer, new()
  {
    /// <summary>
    /// The function and the minimizer can be replaced through properties. residualFunction_ is
    /// rebuilt on every Fit call and holds the data from the most recent fit.
    /// </summary>
    protected DoubleParameterizedFunction parameterizedFunction_;
    protected M minimizer_;
    protected OneVariableFunctionFitter<M>.CurveFitResidualFunction residualFunction_;

    /// <summary>
    /// Initializes a new instance of the <see cref="OneVariableFunctionFitter{M}"/> class.
    /// </summary>
    /// <param name="f">function.</param>
    public OneVariableFunctionFitter( Func<DoubleVector,double,double> f ) : this( new DoubleParameterizedDelegate( f ) )
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="OneVariableFunctionFitter{M}"/> class.
    /// </summary>
    /// <param name="f">function</param>
    public OneVariableFunctionFitter( DoubleParameterizedFunction f ) : this( f, new M() )
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="OneVariableFunctionFitter{M}"/> class.
    /// </summary>
    /// <param name="f">function</param>
    /// <param name="minimizer">minimizer</param>
    public OneVariableFunctionFitter( Func<DoubleVector,double,double> f, M minimizer )
    {
      this.parameterizedFunction_ = new DoubleParameterizedDelegate( f );
      this.minimizer_ = minimizer;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="OneVariableFunctionFitter{M}"/> class.
    /// </summary>
    /// <param name="f">function</param>
    /// <param name="minimizer">minimizer</param>
    public OneVariableFunctionFitter( DoubleParameterizedFunction f, M minimizer )
    {
      this.parameterizedFunction_ = f;
      this.minimizer_ = minimizer;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="OneVariableFunctionFitter{M}"/> class.
    /// </summary>
    /// <param name="ignore">Dummy parameter to resolve overload conflict.</param>
    protected OneVariableFunctionFitter( bool ignore )
    {
    }

    /// <summary>
    /// Minimizer used to minimize the fitting function's residual function.
    /// </summary>
    public M Minimizer
    {
      get { return this.minimizer_; }
      set { this.minimizer_ = value; }
    }

    /// <summary>
    /// Function to fit to.
    /// </summary>
    public DoubleParameterizedFunction Function
    {
      get { return this.parameterizedFunction_; }
      set { this.parameterizedFunction_ = value; }
    }

    /// <summary>
    /// Residual function being minimized.
    /// </summary>
    private OneVariableFunctionFitter<M>.CurveFitResidualFunction ResidualFunction
    {
      get { return this.residualFunction_; }
    }

    /// <summary>
    /// Make a copy (deep clone).
    /// </summary>
    /// <returns></returns>
    public virtual object Clone()
    {
      // The residual function is not copied; a clone has none until its first Fit.
      return new OneVariableFunctionFitter<M>( false )
      {
        parameterizedFunction_ = (DoubleParameterizedFunction) this.parameterizedFunction_.Clone(),
        minimizer_ = (M) this.minimizer_.Clone()
      };
    }


    /// <summary>
    /// <P>Fit a nonlinear function through the points indicated by the X and Y values. 
    /// The <see cref="Function"/> must be set to a parameterized
    /// function of one variable, and it's gradient must be provided.
    /// </P>
    /// <P>Let <I>v</I> be the point whose coordinates are the values of the parameters. 
    /// The value of the residual vector <I>r</I> at this point is
    /// <B>r</B>(<I>v</I>)<sub><I>i</I></sub> = 
    ///  <I>yvalues[<I>i</I>] - </I><B>f</B>(<I>v</I>,<I>xvalues[<I>i</I>]</I>,
    /// <I>y[<I>i</I>]</I>).<P>
    /// <P>To do the least squares fit of for\
    /// <B>f</B> to the points
    ///  <BR>(<I>xvalues[<I>i</I>]</I>,<I>yvalues[<I>i</I>]</I>)<BR>
    /// this routine minimizes the sum of squares norm of the residual, i.e.
    /// the sum of (<I>yvalues[<I>i</I>]</I> - 
    /// <B>f</B>(<I>v</I>,<I>xvalues[<I>i</I>]</I>)<sup>2</sup></P></P>
    /// </summary>
    /// <param name="xValues">vector of x values</param>
    /// <param name="yValues">vector of y values</param>
    /// <param name="initialParameters">initial values for the parameters</param>
    /// <returns>vector of best-fit parameters</returns>
    public DoubleVector Fit( DoubleVector xValues, DoubleVector yValues, DoubleVector initialParameters )
    {
      // Both checks run before any residual function is built, so bad sizes fail before the
      // minimizer is called.
      int n = xValues.Length;

      if( n != yValues.Length )
      {
        throw new InvalidArgumentException( "X and y value must have same lengths." );
      }
 
      // There must be at least as many data points as parameters, or the least squares problem is
      // underdetermined.
      if( n < initialParameters.Length )
      {
        throw new InvalidArgumentException( "Not enough parameters to fit input function." );
      }

      // Without weights, the residual function keeps references to the caller's x and y vectors
      // rather than copies.
      residualFunction_ = new CurveFitResidualFunction( parameterizedFunction_, xValues, yValues, initialParameters.Length );
      return minimizer_.Minimize( residualFunction_, initialParameters );
    }

    /// <summary>
    /// <p>Fit a nonlinear function through the points indicated by the X and
    /// Y values, and their weights. The 
    /// <see cref="Function"/> must be set to a parameterized
    /// function of one variable, and its gradient must be provided.</p>
    /// <p>Let <I>v</I> be the point whose coordinates are the values of the parameters. 
    /// The value of the weighted residual vector <I>r</I> at this point is
    /// <B>r</B>(<I>v</I>)<sub><I>i</I></sub> = 
    ///  <I>w[<I>i</I>]^(1/2) (yvalues[<I>i</I>] - </I><B>f</B>(<I>v</I>,<I>xvalues[<I>i</I>]</I>,
    /// <I>y[<I>i</I>]</I>)).<P>
    /// <P>To do the least squares fit of for\
    /// <B>f</B> to the points
    ///  <BR>(<I>xvalues[<I>i</I>]</I>,<I>yvalues[<I>i</I>]</I>)<BR>
    /// this routine minimizes the sum of squares norm of the residual, i.e.
    /// the sum of (<I>w[i] yvalues[<I>i</I>]</I> - 
    /// <B>f</B>(<I>v</I>,<I>xvalues[<I>i</I>]</I>)<sup>2</sup></P></P>
    /// </summary>
    /// <param name="xValues">vector of x values</param>
    /// <param name="yValues">vector of y values</param>
    /// <param name="yWeights">vector of y weights</param>
    /// <param name="initialParameters">vector of initial parameter values</param>
    /// <returns>vector of best-fit parameters</returns>
    public DoubleVector Fit(
      DoubleVector xValues,
      DoubleVector yValues,
      DoubleVector yWeights,
      DoubleVector initialParameters )
    {
      int n = xValues.Length;

      if( n != yValues.Length )
      {
       throw new InvalidArgumentException( "X and y value must have same lengths." );
      }

      if (n != yWeights.Length)
      {
        throw new InvalidArgumentException( "y value and weight vectors must have the same length.");
      }

      // fast fit when there are some zero weights.

      int numNonzeroWeights = yWeights.Length; // count the number of nonzero weights

      // When the vector is contiguous and starts at offset 0, its raw array is read directly and
      // the indexer is skipped. Both branches count the same thing.
      if( yWeights.Stride == 1 && yWeights.DataBlock.Offset == 0 )
      {
        double[] y = yWeights.DataBlock.Data;
        for( int i = 0; i < n; i++ )
        {
          if( y[i] == 0 ) --numNonzeroWeights;
        }
      }
      else
      {
        for( int i = 0; i < yWeights.Length; i++ )
        {
          if( yWeights[i] == 0) --numNonzeroWeights;
        }
      }

      // if all the weights are zero throw an exception
      if (numNonzeroWeights == 0)
      {
        throw new InvalidArgumentException( "All weights are zero. No data to fit." );
      }

      // Zero-weight points add nothing to the sum of squares, so they are removed before fitting.
      // Note that this path never checks n against the parameter count.
      if (numNonzeroWeights != n)
      {
        // there are some zero weights, so use the FitWithZeroWeights helper
        return FitWithZeroWeights(xValues, yValues, yWeights, numNonzeroWeights, initialParameters);
      }
      else
      {
        // normal case
        if( n < initialParameters.Length )
        {
          throw new InvalidArgumentException( "Not enough parameters to fit input function." );
        }
        
        // This overload of the residual function copies x and y, so later changes the caller makes
        // to them do not affect the fit.
        residualFunction_ = new CurveFitResidualFunction( parameterizedFunction_, xValues, yValues, yWeights, initialParameters.Length );
        return minimizer_.Minimize( residualFunction_, initialParameters );
      }
    }

    /// <summary>
    /// Returns the residual vector corresponding to the given X and Y values, and solution
    /// parameters.
    /// </summary>
    /// <param name="xValues">vector of x values</param>
    /// <param name="yValues">vector of y values</param>
    /// <param name="solution">solution parameters</param>
    /// <returns>residual vector</returns>
    public DoubleVector ResidualVector( DoubleVector xValues, DoubleVector yValues, DoubleVector solution )
    {
      if( xValues.Length != yValues.Length )
      {
        throw new InvalidArgumentException( "X and y value must have same lengths." );
      }

      DoubleVector y = new DoubleVector( yValues.Length );
      for( int i = 0; i < y.Length; i++ )
      {
        y[i] = parameterizedFunction_.Evaluate( solution, xValues[i] );
      }

      // The sign is fitted minus observed. That is the opposite of
      // CurveFitResidualFunction.Evaluate, which computes observed minus fitted.
      return y - yValues;
    }

    /// <summary>
    /// Returns the weighted residual vector corresponding to the given X, Y, and weight values, and
    /// solution parameters.
    /// </summary>
    /// <param name="xValues">vector of x values</param>
    /// <param name="yValues">vector of y values</param>
    /// <param name="weights">vector of weights for the residuals</param>
    /// <param name="solution">solution parameters</param>
    /// <returns>residual vector</returns>
    public DoubleVector WeightedResidualVector( 
      DoubleVector xValues, 
      DoubleVector yValues, 
      DoubleVector weights, 
      DoubleVector solution )
    {
      if( weights.Length != yValues.Length )
      {
        throw new InvalidArgumentException( "y values and weights vectors must have the same length" );
      }

      DoubleVector res = ResidualVector( xValues, yValues, solution );

      // Weights are applied as square roots, so each squared residual is scaled by w[i]. A
      // negative weight gives NaN here.
      return NMathFunctions.Sqrt( weights )*res;
    }

    /// <summary>
    /// Helper method for fitting functions with some zero weights.
    /// </summary>
    /// <param name="xValues">vector of x values</param>
    /// <param name="yValues">vector of y values</param>
    /// <param name="yWeights">vector of y weights</param>
    /// <param name="numNonzeroWeights">count of the number of nonzero weights</param>
    /// <param name="initialGuess">vector of initial values of the parameters</param>
    /// <returns>vector of best-fit parameters</returns>
    private DoubleVector FitWithZeroWeights(
      DoubleVector xValues, // vector of x values
      DoubleVector yValues, // vector of y values
      DoubleVector yWeights, // vector of y weights
      int numNonzeroWeights, // count of the number of nonzero weights
      DoubleVector initialGuess) // vector of initial values of the parameters
    {
      // The compacted vectors have exactly numNonzeroWeights entries; the loop below fills each
      // one once, keeping the original order.
      int numValues = numNonzeroWeights;
      DoubleVector x = new DoubleVector( numValues );
      DoubleVector y = new DoubleVector( numValues );
      DoubleVector w = new DoubleVector( numValues );

      int index = 0;
      // copy out the non-zero weights, and the corresponding x,y values
      for (int i = 0; i < yWeights.Length; i++)
      {
        if( yWeights[i] != 0 )
        {
          w[index] = yWeights[i];
          x[index] = xValues[i];
          y[index] = yValues[i];
          index++;
        }
      }

      residualFunction_ = new CurveFitResidualFunction( parameterizedFunction_, x, y, w, initialGuess.Length );
      return minimizer_.Minimize(residualFunction_, initialGuess);
    }

    /// <summary>
    /// Residual function used internally for curve fitting.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public sealed class CurveFitResidualFunction: DoubleMultiVariableFunction
    {
      /// <summary>
      /// The minimizer sees one output per data point and one input per parameter.
      /// </summary>
      private DoubleParameterizedFunction ftn_;
      private DoubleVector xValues_;
      private DoubleVector yValues_;
      private DoubleVector yhat_;
      private DoubleVector weights_;
      private DoubleVector gradients_;

      /// <summary>
      /// Initializes a new instance of the <see cref="CurveFitResidualFunction"/> class.
      /// </summary>
      /// <param name="ftn">function</param>
      /// <param name="xValues">x values</param>
      /// <param name="yValues">y values</param>
      /// <param name="numParameters">number of parameters</param>
      public CurveFitResidualFunction(
        DoubleParameterizedFunction ftn,
        DoubleVector xValues,
        DoubleVector yValues,
        int numParameters)
        : base(numParameters, yValues.Length)
      {
        this.gradients_ = new DoubleVector( numParameters );
        this.ftn_ = ftn;
        this.xValues_ = xValues;
        this.yValues_ = yValues;
        this.yhat_ = new DoubleVector(this.yValues_.Length);
        // A null weights_ marks the unweighted form; Evaluate and Jacobian both test for it.
        this.weights_ = null;
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="CurveFitResidualFunction"/> class.
      /// </summary>
      /// <param name="ftn">function</param>
      /// <param name="xValues">x values</param>
      /// <param name="yValues">y values</param>
      /// <param name="weights">weights</param>
      /// <param name="numParameters">number of parameters</param>
      public CurveFitResidualFunction(
        DoubleParameterizedFunction ftn,
        DoubleVector xValues,
        DoubleVector yValues,
        DoubleVector weights,
        int numParameters)
        : base(numParameters, yValues.Length)
      {
        this.ftn_ = ftn;
        this.gradients_ = new DoubleVector( numParameters );
        this.xValues_ = (DoubleVector) xValues.Clone();
        this.yValues_ = (DoubleVector) yValues.Clone();
        this.yhat_ = new DoubleVector(this.yValues_.Length);
        // Evaluate reads the raw array of weights_ by index from 0, so only a vector that exactly
        // covers its own block is shared. Any other layout is cloned so that the indexing holds.
        if(weights.DataBlock.Offset == 0 
           && weights.Stride == 1 
           && weights.Length == weights.DataBlock.Length)
        {
          this.weights_ = weights;
        }
        else
        {
          this.weights_ = (DoubleVector) weights.Clone();
        }
      }

      /// <summary>
      /// Evaluate function for given parameter values.
      /// </summary>
      /// <param name="parameters">parameters</param>
      /// <param name="y">vector of values</param>
      public override void Evaluate( DoubleVector parameters, ref DoubleVector y )
      {
        // The fitted values go into the reused yhat_ buffer, so no vector is allocated on each
        // evaluation.
        ftn_.Evaluate(parameters, xValues_, ref yhat_);
        DoubleVector.Subtract( yValues_, yhat_, y );

        if( this.weights_ != null )
        {
          // multiply by sqrt( weight )
          double[] w = weights_.DataBlock.Data;
          int n = y.Length;
          // This writes into y's raw array from index 0, which assumes y is contiguous with offset
          // 0.
          double[] yd = y.DataBlock.Data;
          for( int i = 0; i < n; i++ )
          {
            yd[i] *= Math.Sqrt(w[i]);
          }
        }
      }

      /// <summary>
      /// Jacobian of residual function at given parameter to parameters.
      /// </summary>
      /// <param name="parameters">parameters</param>
      /// <param name="jac">matrix to receive Jacobian</param>
      public override void Jacobian( DoubleVector parameters, ref DoubleMatrix jac )
      {
        // Each row is one data point; gradients_ is reused and overwritten for every row.
        for( int i = 0; i < jac.Rows; i++ )
        {
          ftn_.GradientWithRespectToParams( parameters, xValues_[i], ref gradients_ );

          double w = 1.0;
          if( this.weights_ != null )
          {
            // multiply by sqrt( weight )
            w = Math.Sqrt( this.weights_[i] );
          }
          
          // The residual is y minus f, so its derivative is minus the gradient of f, scaled by the
          // same sqrt(weight) as the residual.
          gradients_.Scale( -w );
          jac[i,Slice.All] = gradients_;
        }
      }
    }
  }
}
