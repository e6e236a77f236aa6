using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis {

  /// <summary>
  /// Provides methods for finding least squared solutions to problems of the form
  /// y = f(<b>p</b>, <b>x</b>), where y is a scalar function of a vector variable
  /// x and a set of model parameters <b>p</b>.
  /// </summary>
  /// <remarks>
  /// <para>
  /// There are many problems of this type that arise in science and mathematics.
  /// For example, some experimental data set of pairs (x<sub>i</sub>, y<sub>i</sub>)
  /// may be fit to some functional form that is believed to provide a mathematical
  /// model for the data.  Consider the following example.
  /// </para>
  /// <para>
  /// A data set is collected in the form of points (x, y), where x is measured in
  /// meters in [-1.0, 1.0] and y is measured in Kelvin.  Choose [-1.0, 1.0] x
  /// [200.0, 500.0] as the bounds of a two-dimensional array of black pixels.
  /// Translate each x-coordinate and each y-coordinate into the coordinate system
  /// of the pixel array and make the corresponding pixel white.  If a point is
  /// not within the bounds of the region, ignore it.  With each execution of the
  /// program, tens of thousands of points will be drawn into the region, which
  /// will result in a blur of white pixels.
  /// </para>
  /// <para>
  /// It is known that the points come from a scalar function, say y = sin(<b>a</b>x
  /// + <b>b</b>)<b>c</b>.  An image of the data shows that it certainly doesn't
  /// look exactly sinusoidal due to the error in measuring each point, but the
  /// general shape of the cumulative plot is still approximately incident with
  /// the sinusoidal waveform.
  /// </para>
  /// <para>
  /// (The idea here is to draw the data and the mathematical curve in the same
  /// coordinate system.  If they intersect at visible points, then the model fits
  /// the data.  In this case, the parameters are <b>a</b>, <b>b</b>, and
  /// <b>c</b>, and the independent variable is x.)
  /// </para>
  /// <para>
  /// The challenge is to measure how accurate a mathematical function y = f(<b>p</b>,
  /// <b>x</b>) describes measured data.  In order to measure accuracy, some measure
  /// of error must be defined.  One measure of error, albeit clumsy, would be to
  /// tabulate pairs (f(<b>p</b>, x<sub>i</sub>) - y<sub>i</sub>, x<sub>i</sub>) for
  /// every data point.  The clarity of such a display is compromized by the fact that
  /// the second entry in each pair is meaningless.
  /// </para>
  /// <para>
  /// The magnitude of the vector of error, e<sub>i</sub> = f(<b>p</b>, x<sub>i</sub>)
  /// - y<sub>i</sub>, is one measure.  If for xome <b>p</b><sub>1</sub>,
  /// ||<b>e</b>||<sub>1</sub> is much smaller than ||<b>e</b>|| for any other
  /// choice of <b>p</b>, one may feel obliged to say that <b>p</b><sub>1</sub> is
  /// the "best" fit of the model to the data, in the sense of minimizing error.
  /// </para>
  /// <para>
  /// Minimizing ||<b>e</b>||<sub>2</sub> or ||<b>e</b>||<sub>2</sub><sup>2</sup> - the
  /// <i>sum of squared errors</i> - are common definitions of "best" fit and is
  /// often phrased that a <i>least squares</i> fit is optimal.
  /// </para>
  /// </remarks>
  /// <typeparam name="M">a class implementing <see cref="INonlinearLeastSqMinimizer"/></typeparam>
  /// <example>
  /// <para>
  /// In the following example, we create some dummy data to which we fit the function
  /// f(p1, p2, p3, p4, p5, x) = p1 + p2 * sin(p3 * x) + p4 * cos(p5 * x).  We calculate
  /// three different measures of the error of the optimal fit.
  /// </para>
  /// <code>
  /// class TestMVFFitter {
  ///  public static double Function( DoubleVector p, DoubleVector x ) {
  ///    double temp = x[ 0 ];
  ///    return p[ 0 ] + p[ 1 ] * Math.Sin( p[ 2 ] * temp )
  ///    + p[ 3 ] * Math.Cos( temp * p[ 4 ] );
  ///  }
  /// 
  ///  public static void Main( string[] args ) {
  ///    // Some dummy data to fit.
  ///    DoubleMatrix xvals = new DoubleMatrix(
  ///      new double[, ] {
  ///        {-1},{-0.7},{-0.5},{-0.4},{-0.3},{-0.15},{0.0},{0.15},{0.3},{0.4},{0.5},{0.7},{1.0}
  ///      } );
  ///    DoubleVector yvals = new DoubleVector(
  ///      new double[] {
  ///        -2, 2, 3, 5, 4, 1, 0, -1, -2, -3, -2.5, -1.75, -1
  ///      } );
  /// 
  ///    // Initial guesses to the parameters p1, p2, p3, p4, p5
  ///    DoubleVector initialGuess = new DoubleVector( new double[]{ 0, 2, 3, 4, 1 } );
  /// 
  ///    // Wrap the function to fit, with a one-dimensional x variable.
  ///    DoubleParameterizedFunctional f =
  ///      new DoubleVectorParameterizedDelegate( Function, 1 );
  /// 
  ///    // Choose a nonlinear least squares minimizer.
  ///    BoundConstLevenbergMarquardt min = new BoundConstLevenbergMarquardt();
  /// 
  ///    // Instantiate the MultiVariableFunctionFitter template with the minimizer class
  ///    MultiVariableFunctionFitter< BoundConstLevenbergMarquardt > fitter =
  ///      new MultiVariableFunctionFitter< BoundConstLevenbergMarquardt >( f, min );
  /// 
  ///    DoubleVector solution = fitter.Fit( xvals, yvals, initialGuess );
  /// 
  ///    // Convert DoubleVector to Vector< double > for access to summary methods with
  ///    // more readable output.
  ///    Vector< double > temp = new Vector< double >(
  ///      fitter.ResidualVector( xvals, yvals, solution ) );
  /// 
  ///    // Calculated three different measures of error.
  ///    double L1 = temp.FoldLeft( Operators.AddAbsoluteValue, 0.0 );
  ///    double L2 = Math.Sqrt( temp.Dot( temp ) );
  ///    double L_inf = temp.FoldLeft( Operators.MaxAbsoluteValue, 0.0 );
  ///
  ///    Console.WriteLine( "Taxicab metric: " + L1 );
  ///    Console.WriteLine( "Distance from data to fit: " + L2 );
  ///    Console.WriteLine( "Greatest deviation from data: " + L_inf );  
  /// }
  /// }
  /// </code>
  /// </example>
  [Serializable]
  [System.Runtime.InteropServices.ComVisible( false )]
  public class MultiVariableFunctionFitter< M > : ICloneable
  where M : INonlinearLeastSqMinimizer, new() {

    #region Persistence Constants

    private const string kFunctionName = "Function";
    private const string kMinimizerName = "Minimizer";

    #endregion Persistence Constants

    #region Instance Fields

    protected DoubleParameterizedFunctional f_;
    protected M minimizer_;

    #endregion Instance Fields

    /// <summary>
    /// Initializes a new instance of the <see cref="MultiVariableFunctionFitter&lt;M&gt;"/> class.
    /// </summary>
    /// <param name="f">
    /// A <see cref="DoubleParameterizedFunctional"/> that can evaluate the function
    /// to which we wish to fit the data.
    /// </param>
    public MultiVariableFunctionFitter( DoubleParameterizedFunctional f ) {
      f_ = f;
      // A fresh minimizer is always built here first; the two-argument constructor then replaces
      // it with the one passed in.
      minimizer_ = new M();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MultiVariableFunctionFitter&lt;M&gt;"/> class.
    /// </summary>
    /// <param name="function">
    /// The function to which we wish to fit the data.
    /// </param>
    /// <param name="xDimension">
    /// The dimension of the x variable.
    /// </param>
    public MultiVariableFunctionFitter(
      Func< DoubleVector, DoubleVector, double> function,
      int xDimension )
      : this( new DoubleVectorParameterizedDelegate( function, xDimension ) ) {}

    /// <summary>
    /// Initializes a new instance of the <see cref="MultiVariableFunctionFitter&lt;M&gt;"/> class.
    /// </summary>
    /// <param name="function">
    /// The function to which we wish to fit the data.
    /// </param>
    /// <param name="gradient">
    /// The gradient of the function with respect to the parameters.
    /// </param>
    /// <param name="xDimension">
    /// The dimension of the x variable.
    /// </param>
    public MultiVariableFunctionFitter(
      Func< DoubleVector, DoubleVector, double> function,
      Action< DoubleVector, DoubleVector, DoubleVector> gradient,
      int xDimension )
      : this( new DoubleVectorParameterizedDelegate( function, gradient, xDimension ) ) {}

    /// <summary>
    /// Initializes a new instance of the <see cref="MultiVariableFunctionFitter&lt;M&gt;"/> class.
    /// </summary>
    /// <param name="f">
    /// A <see cref="DoubleParameterizedFunctional"/> that can evaluate the function
    /// to which we wish to fit the data.
    /// </param>
    /// <param name="minimizer">
    /// An object from a class inheriting from <see cref="INonlinearLeastSqMinimizer"/>
    /// that implements a nonlinear least squares minimization algorithm.
    /// </param>
    public MultiVariableFunctionFitter( DoubleParameterizedFunctional f, M minimizer )
      : this( f ) {
      minimizer_ = minimizer;
    }

    /// <summary>
    /// Default constructor for deserialization.
    /// </summary>
    /// <param name="ignore">
    /// This parameter is ignored.
    /// </param>
    /// <remarks>
    /// The fit's functional form and minimization algorithm must be set
    /// separately.
    /// </remarks>
    protected MultiVariableFunctionFitter( bool ignore ) { }

    #region Updating

    public M Minimizer {
      get { return minimizer_; }
      set { minimizer_ = value; }
    }

    public DoubleParameterizedFunctional Function {
      get { return f_; }
      set { f_ = value; }
    }

    /// <summary>
    /// Creates and returns a deep copy of a
    /// <see cref="MultiVariableFunctionFitter{T}"/>.
    /// </summary>
    public object Clone() {
      // The protected constructor avoids building a default minimizer that would be replaced at
      // once.
      MultiVariableFunctionFitter< M > f =
        new MultiVariableFunctionFitter< M >( false );
      f.f_ = (DoubleParameterizedFunctional) f_.Clone();
      // Clone requires both the functional and the minimizer to be set, since each is cloned
      // without a null check.
      f.minimizer_ = (M) minimizer_.Clone();
      return f;
    }

    #endregion Updating

    /// <summary>
    /// Calculates a solution to the problem of fitting the parameterized
    /// function to given data.
    /// </summary>
    /// <param name="xValues">
    /// The x-coordinates of the data to fit.
    /// </param>
    /// <param name="yValues">
    /// The y-coordinates of the data to fit.
    /// </param>
    /// <param name="initialParameters">
    /// An initial guess to the optimal values of the parameters of the
    /// functional form.
    /// </param>
    /// <returns>
    /// A vector containing the best selection for the parameters
    /// occurring in the functional form.
    /// </returns>
    /// <exception cref="InvalidArgumentException">
    /// The number of rows in <paramref name="xValues"/> is equal not equal to the
    /// length of <paramref name="yValues"/>, the vector containing the values
    /// to be fit.
    /// </exception>
    /// <exception cref="InvalidArgumentException">
    /// The number of rows of <paramref name="xValues"/> is less than the length
    /// of <paramref name="initialParameters"/>.
    /// </exception>
    public DoubleVector Fit(
      DoubleMatrix xValues,
      DoubleVector yValues,
      DoubleVector initialParameters ) {
      int numPairs = xValues.Rows;

      // Each row of xValues is one data point paired with the y value at the same index.
      if( numPairs != yValues.Length )
        throw new InvalidArgumentException(
          "xValues and yValues are not the same length." );

      // At least as many data points as parameters are required; for five parameters, thirteen
      // points pass and four would throw.
      if( numPairs < initialParameters.Length )
        throw new InvalidArgumentException(
          "Too few data points to fit the function." );

      // The residual function holds references to the caller's matrix and vector, so they must not
      // change while Minimize runs.
      ResidualFunction rsd = new ResidualFunction(
        f_,
        xValues,
        yValues,
        initialParameters.Length );

      return minimizer_.Minimize( rsd, initialParameters );
    }

    /// <summary>
    /// Calculates the vector of residuals (y[i] - f(<paramref name="solution"/>,
    /// xValues[i] ) ).
    /// </summary>
    /// <param name="xValues">
    /// The x-coordinates of the data fit to the functional form.
    /// </param>
    /// <param name="yValues">
    /// The y-coordinates of the data to fit.
    /// </param>
    /// <param name="solution">
    /// The solution to the least squares problem, returned from
    /// <see cref="Fit"/>.
    /// </param>
    public DoubleVector ResidualVector(
      DoubleMatrix xValues,
      DoubleVector yValues,
      DoubleVector solution ) {
      if( xValues.Rows != yValues.Length )
        throw new InvalidArgumentException(
          "xValues and yValues are not the same length." );

      DoubleVector z = new DoubleVector( yValues.Length );
      for( int i = 0; i < z.Length; ++i )
        z[ i ] = f_.Evaluate( solution, xValues.Row( i ) );
      // The result is f minus y, the opposite sign of the residual that the minimizer sees, which
      // is y minus f. The norms used to measure error are the same either way.
      return (z - yValues);
    }

    #region Nested Classes

    /// <summary>
    /// The residuals are y minus the model at each x row, so the Jacobian holds the negated
    /// gradients of the model with respect to the parameters.
    /// </summary>
    protected sealed class ResidualFunction : DoubleMultiVariableFunction {
      private DoubleParameterizedFunctional g_;
      private DoubleMatrix xMatrix_;
      private DoubleVector yValues_;
      private DoubleVector yVector_;

      public ResidualFunction(
        DoubleParameterizedFunctional ftnl,
        DoubleMatrix xValues,
        DoubleVector yValues,
        int numParameters )
        : base( numParameters, yValues.Length ) {
        g_ = ftnl;
        xMatrix_ = xValues;
        yValues_ = yValues;
        // One buffer is kept for the model values and reused on every evaluation, so evaluations
        // must not run concurrently on one instance.
        yVector_ = new DoubleVector( yValues.Length );
      }

      public override void Evaluate(
        DoubleVector parameters,
        ref DoubleVector y ) {
        g_.Evaluate( parameters, xMatrix_, ref yVector_ );
        DoubleVector.Subtract( yValues_, yVector_, y );
      }

      public override void Jacobian(
        DoubleVector parameters,
        ref DoubleMatrix jac ) {
        // A single gradient buffer is filled for each row; its length must match the parameter
        // count, which is also the column count of jac.
        DoubleVector gradient = new DoubleVector( parameters.Length );
        for( int i = 0; i < jac.Rows; ++i ) {
          g_.GradientWithRespectToParams( parameters, xMatrix_.Row( i ), ref gradient );
          for( int j = 0; j < jac.Cols; ++j )
            jac[ i, j ] = -gradient[ j ];
        }
      }
    }

    #endregion Nested Classes
  }
}
