using System;

namespace CenterSpace.NMath.Core
{
    /// <summary>
    /// Defines a natural cubic spline.
    /// </summary>
	public class NaturalCubicSpline : CubicSpline
	{	
		//============================================================
		// Constructors
		//============================================================

        /// <summary>
        /// Constructs a natural cubic spline of size according to the length of the input
        /// vectors.
        /// </summary>
        /// <param name="x">A vector of abscissas.</param>
        /// <param name="y">A vector of ordinates.</param>
        public NaturalCubicSpline( DoubleVector x, DoubleVector y )
            : base(x,y)
        {}

        /// <summary>
        /// Constructs a  natural cubic spline.
        /// </summary>
        public NaturalCubicSpline()
        {}

        /// <summary>
        /// Deep copy implementation.
        /// </summary>
        /// <returns>A deep copy of this object.</returns>
        public override object Clone()
        {
            // Every part of the state is cloned so the copy shares no vectors and no helpers with
            // the original. Each field must be non-null or this throws.
            return new NaturalCubicSpline(){
                                    xi_ = (DoubleVector) xi_.Clone(),
                                    differentiator_ = (IDifferentiator) differentiator_.Clone(),
                                    integrator_ = (IIntegrator) integrator_.Clone(),
                                    yDoublePrime_ = (DoubleVector) yDoublePrime_.Clone(),
                                    yi_ = (DoubleVector) yi_.Clone()
                                  };
        }

        /// <summary>
        /// Protected method to process the tabulation values.
        /// </summary>
        protected override void ProcessTabulatedValues()
        {
            // With fewer than three points yDoublePrime_ is left as it was;
            // EvaluateWithCubicSpline sends two-point data to LinearInterpolation.
            if ( xi_.Length < 3) return;
            
             int i,k;
             double p,qn,sig,un;
             
             int count = xi_.Length;
             DoubleVector u = new DoubleVector(count - 1);

             yDoublePrime_ = new DoubleVector(count);
             // The natural end condition sets the second derivative to zero at the first point.
             yDoublePrime_[0]=u[0]=0.0;    

             // Forward sweep of the tridiagonal solve. yDoublePrime_ temporarily holds the
             // elimination factors, and u holds the modified right-hand side.
             for (i=1;i<count-1;i++) 
             {     
                 // sig is the fraction of the span xi_[i-1]..xi_[i+1] that lies left of xi_[i].
                 // Equally spaced abscissas give 0.5. Repeated abscissas divide by zero.
                 sig=(xi_[i]-xi_[i-1])/(xi_[i+1]-xi_[i-1]);
                 p=sig*yDoublePrime_[i-1]+2.0;
                 yDoublePrime_[i]=(sig-1.0)/p;
                 // Difference of the slopes of the two neighbouring segments; this drives the
                 // curvature at point i.
                 u[i]=(yi_[i+1]-yi_[i])/(xi_[i+1]-xi_[i]) - (yi_[i]-yi_[i-1])/(xi_[i]-xi_[i-1]); 
                 u[i]=(6.0*u[i]/(xi_[i+1]-xi_[i-1])-sig*u[i-1])/p;
             }
             // qn and un at zero give the natural end condition: the second derivative is zero at
             // the last point.
             qn=0.0;
             un=0.0;
             yDoublePrime_[count-1]=(un-qn*u[count-2])/(qn*yDoublePrime_[count-2]+1.0);

             // Back substitution turns the stored factors into the second derivatives, moving from
             // the last point down to the first.
             for (k=count-2;k>=0;k--) 
                 yDoublePrime_[k]=yDoublePrime_[k]*yDoublePrime_[k+1]+u[k];
        }

        /// <summary>
        /// Protected method for evaluating the spline with linear interpolation.
        /// </summary>
        /// <param name="x">Point to evalute.</param>
        /// <returns>Spline evaluated at the given point with linear interpolation.</returns>
        protected override double LinearInterpolation(double x)
        {
            // Only the first two tabulated points are used; this path is reached only when exactly
            // two points exist.
            return linearInterpolation(x,0,1);
        }

        double linearInterpolation(double x, int lineStart, int lineEnd)
        {
            // Outside the segment the endpoint value is returned unchanged, with no extrapolation.
            if (x <= xi_[lineStart])
            {
                return yi_[lineStart];
            }
            else if (x >= xi_[lineEnd])
            {
                return yi_[lineEnd] ;
            }
            // t1 and t2 are barycentric weights that sum to 1. For x a quarter of the way along,
            // t1 is 0.75 and t2 is 0.25.
            double t1 = (xi_[lineEnd] - x) / (xi_[lineEnd] - xi_[lineStart]);
            double t2 = (x - xi_[lineStart]) / (xi_[lineEnd] - xi_[lineStart]);
            return t1 * yi_[lineStart] + t2 * yi_[lineEnd];
        }

        /// <summary>
        /// Protected method for evaluating the spline with parabolic interpolation.
        /// </summary>
        /// <param name="x">Point to evalute.</param>
        /// <returns>Spline evaluated at the given point with parabolic interpolation.</returns>
        protected override double ParabolicInterpolation(double x)
        {
            // Values outside the tabulated range are clamped to the nearest end ordinate.
            if (x < xi_[0])
            {
                return yi_[0];
            }
            
            if (x > xi_[xi_.Length - 1])
            {
                return yi_[xi_.Length - 1];
            }
            // The polynomial is built from all the tabulated points on every call.
            var polynomial = new Polynomial(xi_, yi_);
            return polynomial.Evaluate(x);
        }

        /// <summary>
        /// Protected method for evaluating the spline with cubic interpolation.
        /// </summary>
        /// <param name="x">Point to evalute.</param>
        /// <returns>Spline evaluated at the given point with cubic interpolation.</returns>
        protected override double CoreEvaluate(double x)
        {
            // Clamping applies here as well, so outside [xi_[0], xi_[last]] the result is flat
            // rather than extrapolated by the cubic.
            if (x < xi_[0])
            {
                return yi_[0];
            }

            if (x > xi_[xi_.Length - 1])
            {
                return yi_[xi_.Length - 1];
            }
            return base.CoreEvaluate(x);
        }

        /// <summary>
        /// Protected virtual method to evaluate the spline function with cublic splines.
        /// </summary>
        /// <param name="x">Value at which to evaluate the spline.</param>
        protected override double EvaluateWithCubicSpline(double x)
        {
            // A natural spline through two points has zero second derivatives, and
            // ProcessTabulatedValues skips such data, so a straight line is used instead.
            if (xi_.Length == 2)
            { 
                return LinearInterpolation(x);
            }
            return CoreEvaluate(x);
        }
	}
}
