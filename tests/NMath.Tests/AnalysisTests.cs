/*
 * Checks the analysis classes against results worked by hand: integrals, derivatives, splines,
 * polynomials, root finders, minimizers and nonlinear fits. Each test builds a small function or
 * data set with a closed-form answer. Results are compared to a fixed number of decimal places,
 * fewer where the answer comes from differencing or iteration.
 */
using System;
using CenterSpace.NMath.Analysis;
using CenterSpace.NMath.Core;
using Xunit;

namespace NMath.Tests
{
  public class AnalysisTests
  {
    [Fact]
    public void IntegratorsGiveHandValues()
    {
      // x squared on [0, 1] integrates to 1/3.
      Assert.Equal( 1.0 / 3, new RombergIntegrator( 1e-10 ).Integrate( new OneVariableFunction( x => x * x ), 0, 1 ), 8 );
      // Tolerance 0 leaves MaximumOrder as the only limit; the tableau ends with the returned estimate.
      var romberg = new RombergIntegrator( 0.0, 6 );
      Assert.Equal( 1.0 / 3, romberg.Integrate( new OneVariableFunction( x => x * x ), 0, 1 ), 12 );
      Assert.Equal( romberg.RombergEstimate, romberg.Tableau[romberg.Order, romberg.Order] );
      // sin over [0, pi] integrates to 2.
      Assert.Equal( 2, new GaussKronrodIntegrator( 1e-10 ).Integrate( new OneVariableFunction( Math.Sin ), 0, Math.PI ), 8 );
      var xy = new MultiVariableFunction( v => v[0] * v[1] );
      // xy over the unit square is (1/2)(1/2) = 1/4.
      Assert.Equal( 0.25, new TwoVariableIntegrator().Integrate( xy, 0, 1, 0, 1 ), 8 );
      var one = new MultiVariableFunction( v => 1.0 );
      // The upper y limit is the function x, so the region is the triangle under y = x, and the
      // integral of 1 is its area, 1/2.
      Assert.Equal( 0.5, new TwoVariableIntegrator().Integrate( one, 0, 1, 0, new OneVariableFunction( x => x ) ), 8 );
    }

    [Fact]
    public void DerivativesAndFunctionObjects()
    {
      // The derivative of sin at 0 is cos 0 = 1.
      Assert.Equal( 1, new RiddersDifferentiator( 1e-10 ).Differentiate( new OneVariableFunction( Math.Sin ), 0 ), 8 );
      // x cubed has derivative 3x^2, which is 12 at x = 2.
      Assert.Equal( 12, new OneVariableFunction( x => x * x * x ).Derivative().Evaluate( 2 ), 6 );
      var f = new OneVariableFunction( x => x * x + 1 );
      // Scaling f by 2 gives 2(9 + 1) = 20 at x = 3.
      Assert.Equal( 20, ( 2 * f ).Evaluate( 3 ), 12 );
      // The gradient of x^2 + y^2 is (2x, 2y), which is (2, 4) at (1, 2).
      var g = new DoubleFunctionalDelegate( 2, v => v[0] * v[0] + v[1] * v[1] ).Gradient( new DoubleVector( 1.0, 2.0 ) );
      Assert.Equal( 2, g[0], 5 );
      Assert.Equal( 4, g[1], 5 );
    }

    [Fact]
    public void SplinesInterpolate()
    {
      Assert.Equal( 1, new LinearSpline( new DoubleVector( 0.0, 1.0 ), new DoubleVector( 0.0, 2.0 ) ).Evaluate( 0.5 ), 12 );
      var x = new DoubleVector( 0.0, 1.0, 2.0 );
      // With y = x the natural spline is the line itself, so 1.5 maps to 1.5.
      Assert.Equal( 1.5, new NaturalCubicSpline( x, x ).Evaluate( 1.5 ), 12 );
      // p = 0 smooths all the way to the least-squares line y = -1/7 + 37x/35, also when every
      // point has the same standard deviation.
      var sx = new DoubleVector( 0.0, 1, 2, 3, 4, 5 );
      var sy = new DoubleVector( 0.0, 1.5, 1, 3.5, 3, 6 );
      Assert.Equal( -1.0 / 7, new SmoothCubicSpline( sx, sy, 0 ).Evaluate( 0 ), 8 );
      // Six equal standard deviations of 2. The line at x = 5 is -1/7 + 5 * 37/35 = 36/7.
      Assert.Equal( 36.0 / 7, new SmoothCubicSpline( sx, sy, 0, new DoubleVector( 6, 2.0 ) ).Evaluate( 5 ), 8 );
      // p = 1 interpolates like the natural spline, also on uneven x; an estimated p gives the
      // same curve whatever the unit of x.
      var ux = new DoubleVector( 0.0, 1, 3, 4, 7, 8 );
      Assert.Equal( new NaturalCubicSpline( ux, sy ).Evaluate( 2 ), new SmoothCubicSpline( ux, sy, 1 ).Evaluate( 2 ), 10 );
      Assert.Equal( new SmoothCubicSpline( ux, sy, double.NaN ).Evaluate( 2 ), new SmoothCubicSpline( ux * 10, sy, double.NaN ).Evaluate( 20 ), 8 );
      // Abscissas that decrease are refused at construction.
      Assert.Throws<InvalidArgumentException>( () => new LinearSpline( new DoubleVector( 1.0, 0.0 ), new DoubleVector( 0.0, 1.0 ) ) );
    }

    [Fact]
    public void PolynomialsAndLeastSquaresFit()
    {
      var p = new Polynomial( new DoubleVector( 1.0, 6.0, 3.0 ) );
      // Coefficients run from the constant term up, so p(0.5) = 1 + 6(0.5) + 3(0.25) = 4.75. The
      // derivative is 6 + 6x, and 1 - p is 0 - 6x - 3x^2.
      Assert.Equal( 4.75, p.Evaluate( 0.5 ), 12 );
      Assert.Equal( new DoubleVector( 6.0, 6.0 ), p.Derivative().Coeff );
      Assert.Equal( new DoubleVector( 0.0, -6.0, -3.0 ), ( 1 - p ).Coeff );
      // The points lie exactly on y = 1 + 2x, so the degree-1 fit recovers intercept 1 and slope
      // 2.
      var fit = new PolynomialLeastSquares( 1, new DoubleVector( 0.0, 1.0, 2.0 ), new DoubleVector( 1.0, 3.0, 5.0 ) );
      Assert.Equal( 1, fit.Coefficients[0], 10 );
      Assert.Equal( 2, fit.Coefficients[1], 10 );
    }

    [Fact]
    public void RootFindersFindRootsAndRefuseUnbracketedIntervals()
    {
      var f = new OneVariableFunction( x => x * x - 2 );
      // x^2 - 2 changes sign on [0, 2], at sqrt 2.
      Assert.Equal( Math.Sqrt( 2 ), new RiddersRootFinder( 1e-10 ).Find( f, 0, 2 ), 8 );
      Assert.Equal( Math.Sqrt( 2 ), new NewtonRaphsonRootFinder( 1e-10 ).Find( f, 0, 2 ), 8 );
      // f(2) = 2 and f(3) = 7 share a sign, so the interval brackets no root and the finder
      // throws.
      Assert.Throws<NMathException>( () => new RiddersRootFinder().Find( f, 2, 3 ) );
    }

    [Fact]
    public void MinimizersReachTheRosenbrockMinimum()
    {
      // The Rosenbrock function is 0 only at (1, 1) and positive everywhere else.
      Func<DoubleVector, double> rosen = v => 100 * Math.Pow( v[1] - v[0] * v[0], 2 ) + Math.Pow( 1 - v[0], 2 );
      var start = new DoubleVector( -1.2, 1.0 );
      var powell = new PowellMinimizer( 1e-12, 1000 ).Minimize( rosen, start );
      Assert.Equal( 1, powell[0], 4 );
      Assert.Equal( 1, powell[1], 4 );
      // The partial derivatives of rosen, in x then in y, for the minimizer that takes a gradient.
      var df = new MultiVariableFunction[] {
        new MultiVariableFunction( v => -400 * v[0] * ( v[1] - v[0] * v[0] ) - 2 * ( 1 - v[0] ) ),
        new MultiVariableFunction( v => 200 * ( v[1] - v[0] * v[0] ) ) };
      var bfgs = new VariableMetricMinimizer( 1e-10, 1000 ).Minimize( rosen, df, start );
      Assert.Equal( 1, bfgs[0], 4 );
      Assert.Equal( 1, bfgs[1], 4 );
    }

    [Fact]
    public void CurveAndSurfaceFitsRecoverParameters()
    {
      var x = new DoubleVector( 0.0, 1.0, 2.0, 3.0, 4.0 );
      var y = x.Apply( t => 2 * Math.Exp( 0.5 * t ) );
      // The data come from 2 e^(0.5 t) with no noise, so a fit started at (1, 0.1) must reach a =
      // 2, b = 0.5 and a residual near zero.
      var fitter = new OneVariableFunctionFitter<TrustRegionMinimizer>( ( p, t ) => p[0] * Math.Exp( p[1] * t ) );
      var ab = fitter.Fit( x, y, new DoubleVector( 1.0, 0.1 ) );
      Assert.Equal( 2, ab[0], 6 );
      Assert.Equal( 0.5, ab[1], 6 );
      Assert.True( fitter.ResidualVector( x, y, ab ).TwoNorm() < 1e-6 );

      var X = new DoubleMatrix( 4, 2 );
      X[1, 0] = 1; X[2, 1] = 1; X[3, 0] = 2; X[3, 1] = 3;
      var surface = new MultiVariableFunctionFitter<TrustRegionMinimizer>( ( p, v ) => p[0] * v[0] + p[1] * v[1] + p[2], 2 );
      // Rows of X are the points (0,0), (1,0), (0,1) and (2,3). The first three fix c = 1, a = 2
      // and b = -1; the fourth checks 4 - 3 + 1 = 2. The start is a zero vector of length 3.
      var c = surface.Fit( X, new DoubleVector( 1.0, 3.0, 0.0, 2.0 ), new DoubleVector( 3 ) );
      Assert.Equal( 2, c[0], 6 );
      Assert.Equal( -1, c[1], 6 );
      Assert.Equal( 1, c[2], 6 );
    }

    [Fact]
    public void BoundedFitKeepsAParameterAtItsBound()
    {
      // The unbounded line through these points is y = 2x - 1; the intercept may not go below 0.
      var x = new DoubleVector( 0.0, 1.0, 2.0, 3.0 );
      var y = new DoubleVector( -1.0, 1.0, 3.0, 5.0 );
      var fitter = new BoundedOneVariableFunctionFitter<TrustRegionMinimizer>( ( p, t ) => p[0] + p[1] * t );
      var p0 = fitter.Fit( x, y, new DoubleVector( 0.0, -10.0 ), new DoubleVector( 1.0, 1.0 ), new DoubleVector( 10.0, 10.0 ) );
      // With the intercept held at 0, the best slope is sum(xy) / sum(x^2) = 22 / 14 = 11/7.
      Assert.Equal( 0, p0[0], 12 );
      Assert.Equal( 11.0 / 7, p0[1], 6 );
    }
  }
}
