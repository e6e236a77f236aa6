using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
  /// <summary>
  /// Generate the least squares polynomial for given input and output values.
  /// </summary>
  /// <remarks>
  /// <para>
  /// Compute the least squares polynomial for input and output vectors.  The
  /// x and y vectors must have the same length.
  /// </para>
  /// <para>
  /// The actual polynomial produced is a least squares solution of the linear
  /// system
  /// <img src="graphics/polyfit1.gif"/>
  /// e.g. the coefficient of the polynomial of degree degree that, out of all
  /// such polynomials minimizes the sum of squared errors, i.e.:
  /// <img src="graphics/polyfit2.gif"/>
  /// Here <c>b</c> is the vector of desired coefficients, and A is the 
  /// so-called Vandermonde matrix.  When the polynomial is to be forced through
  /// the origin, there is no constant term, and the system below is solved:
  /// <img src="graphics/polyfit3.gif"/>
  /// </para>
  /// <para>
  /// Internally, the least squares system is solved via
  /// <see cref="DoubleLeastSquares"/>.  The <see cref="DoubleLeastSquares"/>
  /// class solves a linear least squares system via QR factorization, with
  /// optional truncation of its singular values, if necessary, for
  /// rank-deficient matrices.  In practice, such rank deficiency shouldn't
  /// occur for polynomial fits, unless the fit polynomial has too high a degree
  /// for the supplied data.
  /// </para>
  /// <para>
  /// A rank-deficient least squares matrix alone does not imply that there not a
  /// good least squares solution.  However, for polynomial fits, it does imply
  /// a too-high requested degree for the data.  The solution polynomial will be
  /// an accurate fit to the data, but higher-order effects in the data that may
  /// be interesting will not be uncovered.  In this case, reducing the rank
  /// tolerance may allow a higher-order reconstruction.  If this is not an
  /// option, it is possible to access the <see cref="DoubleLeastSquares"/>
  /// instance used in the solution, and use the methods that test for
  /// rank-deficiency there to determine the true data fit.  Also, it is
  /// possible to evaluate the polynomial at useful points to examine its
  /// behavior pragmatically.
  /// </para>
  /// </remarks>
  /// <seealso cref="DoubleLeastSquares"/>
  public class PolynomialLeastSquares : ICloneable
  {
    /// <summary>
    /// These key names are not read anywhere in this class.
    /// </summary>
    private const string _designMatrixKey = "DesignMatrix";
    private const string _solutionKey = "Solution";
    private const string _degreeKey = "Degree";
    private const string _polynomialKey = "Polynomial";

    /// <summary>
    /// Least squares matrix.
    /// </summary>
    private DoubleMatrix designMatrix_;

    /// <summary>
    /// Least squares solution.
    /// </summary>
    private DoubleLeastSquares leastSquaresSol_;

    /// <summary>
    /// Degree of polynomial.
    /// </summary>
    private int degree_;

    private Polynomial polynomial_;

    /// <summary>
    /// Find the least squares polynomial corresponding to input values.
    /// </summary>
    /// <param name="degree">degree of polynomial</param>
    /// <param name="x">input values vector</param>
    /// <param name="y">output values vector</param>
    /// <exception cref="InvalidArgumentException">
    /// <para>degree must be positive.</para>
    /// <para>x and y must have same length</para>
    /// </exception> 
    public PolynomialLeastSquares(int degree, DoubleVector x, DoubleVector y):this(degree,x,y,0 )
    {
    }

    /// <summary>
    /// Find the least squares polynomial corresponding to input values and a 
    /// relative rank tolerance for the solution.
    /// </summary>
    /// <param name="degree">degree of polynomial</param>
    /// <param name="x">input values vector</param>
    /// <param name="y">output values vector</param>
    /// <param name="rankTolerance">rank tolerance relative to the largest diagonal entry of the upper triangular matrix R in the QR factorization. 
    /// The relative tolerance is the absolute tolerance divided by the largest magnitude diagonal element of <I>R</I> in the QR factorization.</param>
    /// <exception cref="InvalidArgumentException">
    /// <para>degree must be positive.</para>
    /// <para>x and y must have same length</para>
    /// </exception> 
    public PolynomialLeastSquares(int degree, DoubleVector x, DoubleVector y, double rankTolerance) : this(degree, x, y, false, rankTolerance)
    {
    }

    /// <summary>
    /// Find the least squares polynomial corresponding to input values and
    /// forcing the least squares approximation to go through the origin.
    /// </summary>
    /// <param name="degree">degree of polynomial</param>
    /// <param name="x">input values vector</param>
    /// <param name="y">output values vector</param>
    /// <param name="forceThroughOrigin">only degree coeffecients are computed
    /// for any x value.</param>
    /// <exception cref="InvalidArgumentException">
    /// <para>degree must be positive.</para>
    /// <para>x and y must have same length</para>
    /// </exception> 
    public PolynomialLeastSquares( int degree, DoubleVector x, DoubleVector y, bool forceThroughOrigin):this(degree,x,y,forceThroughOrigin,0)
    {
    }

    /// <summary>
    /// Find the least squares polynomial corresponding to input values, 
    /// forcing the least squares approximation to go through the origin and a
    /// relative rank tolerance for the solution. 
    /// </summary>
    /// <param name="degree">degree of polynomial</param>
    /// <param name="x">input values vector</param>
    /// <param name="y">output values vector</param>
    /// <param name="forceThroughOrigin">only degree coeffecients are computed for any x value.</param>
    /// <param name="rankTolerance">rank tolerance relative to the largest diagonal entry of the upper triangular matrix R in the QR factorization. The relative tolerance is the
    /// absolute tolerance divided by the largest magnitude diagonal element of <I>R</I> in the QR factorization.</param>
    /// <exception cref="InvalidArgumentException">
    /// <para>degree must be positive.</para>
    /// <para>x and y must have same length</para>
    /// </exception> 
    public PolynomialLeastSquares(int degree, DoubleVector x, DoubleVector y, bool forceThroughOrigin, double rankTolerance )
    {
      // check degree of polynomial
      if( degree < 1 )
      {
        throw new InvalidArgumentException( "Polynomial degree must be positive." );
      }

      // Null inputs are rejected before their lengths are read.
      if( x == null || y == null )
      {
        throw new InvalidArgumentException( "X or Y input values were not valid." );
      }

      // make sure input values and output values are the same size.
      if( x.Length < 1 || y.Length < 1 )
      {
        throw new InvalidArgumentException( "Input or Ouput values were not valid." );
      }

      if( x.Length != y.Length )
      {
        throw new MismatchedSizeException( "X and Y values must have same length" );
      }

      int n = x.Length;
      this.degree_ = degree;
     
      // rows == number of input and output values
      // columns == order of poynomial + 1
      designMatrix_ = new DoubleMatrix( n, forceThroughOrigin? degree : degree + 1 );

      // first two columns are populated with ones and the x vector values
      // if we are forcing a line thru the origin then the first column
      // is the input vector and we continue computing P(x) = a(n)*x^n+...+a(0).
      if( !forceThroughOrigin )
      {
        designMatrix_.Col( 0 ).Set( 1 );
        designMatrix_.Col( 1 )[Range.All] = x;
      }
      else
      {
        designMatrix_.Col( 0 )[Range.All] = x;
      }

      // Each further column is the previous one times x, element by element, so column j holds
      // x^(j) without a constant, or x^(j+1) when forced through the origin.
      int start = forceThroughOrigin ? 1 : 2;
      for( int j = start; j < designMatrix_.Cols; j++ )
      {
        // i.e. column 3 = column 2 (x vector).*(x vector)
        DoubleVector.Multiply( designMatrix_.Col( j - 1 ), x, designMatrix_.Col( j ) );
      }

      // solve least squares problem
      leastSquaresSol_ = new DoubleLeastSquares( designMatrix_, y,false, rankTolerance );

      // put the coefficients into order for the polynomial P(x) = a(0)*x^0 + a(1)*x^1 + ... + a(n)*x^n.
      if( forceThroughOrigin )
      {
        // The solution has no constant term when forced through the origin, so a zero is placed at
        // index 0 and the solved coefficients move up one power. For example, [a1, a2] becomes [0,
        // a1, a2].
        DoubleVector t = new DoubleVector( leastSquaresSol_.X.Length + 1 );
        Range r = new Range( 1, Position.End );
        t[r] = leastSquaresSol_.X;

        polynomial_ = new Polynomial( t );
      }
      else
      {
        polynomial_ = new Polynomial( leastSquaresSol_.X ); 
      }
    }

    private PolynomialLeastSquares()
    {
    }

    /// <summary>
    /// Returns the least squares design matrix.
    /// </summary>
    public DoubleMatrix DesignMatrix
    {
      get
      {
        return designMatrix_;
      }
    }

    /// <summary>
    /// Least squares solution.
    /// </summary>
    public DoubleVector Coefficients
    {
      get
      {
        // When forced through the origin, this vector has no constant term and is one shorter than
        // FittedPolynomial's coefficients.
        return leastSquaresSol_.X;
      }
    }

    /// <summary>
    /// Degree of polynomial.
    /// </summary>
    public int Degree
    {
      get { return this.degree_; }
    }

    /// <summary>
    /// Polynomial for found from least squares found.
    /// </summary>
    public Polynomial FittedPolynomial 
    {
      get { return this.polynomial_; }
    }

    /// <summary>
    /// Return the <see cref="DoubleLeastSquares">least squares solution</see>
    /// used to compute the least squares polynomial fit.
    /// </summary>
    public DoubleLeastSquares LeastSquaresSolution
    {
      get
      {
        return this.leastSquaresSol_;
      }
    }

    /// <summary>
    /// Make a copy (deep clone).
    /// </summary>
    /// <returns></returns>
    public object Clone()
    {
      return new PolynomialLeastSquares()
      {
        designMatrix_ = (DoubleMatrix) designMatrix_.Clone(),
        leastSquaresSol_ = (DoubleLeastSquares) leastSquaresSol_.Clone(),
        degree_ = this.degree_,
        polynomial_ = (Polynomial) this.polynomial_.Clone()
      };
    }

    /// <summary>
    /// Estimate coefficient error.
    /// </summary>
    /// <param name="yError">error of y values used in least squares fit</param>
    /// <returns>vector of errors, one for each coefficient</returns>
    public DoubleVector CoeffErrorEstimate( double yError )
    {
      // This is the diagonal of the inverse of AᵀA, scaled by yError: the standard error of each
      // coefficient when every y has that error. It throws if AᵀA is singular.
      DoubleMatrix temp = NMathFunctions.Inverse( NMathFunctions.TransposeProduct( designMatrix_,designMatrix_));

      return yError*NMathFunctions.Sqrt( temp.Diagonal() );
    }
  }

}
