using System;
using System.Text;
using CenterSpace.NMath.Matrix;

namespace CenterSpace.NMath.Core
{
   /// <summary>
   /// A Computational Model is composed of a timing model for the CPU and GPU,
   /// and a crossover value which defines the delineation between the two. If
   /// the matrice size of an operation is less than the crossover value, the
   /// function will be run on the CPU; otherwise, it will be run on the GPU.
   /// </summary>
   [Serializable]
   internal class RoutingModel
   {
      /// <summary>
      /// The smallest crossover size value provided for callers; the constructor below does not
      /// apply it.
      /// </summary>
      internal static int MINIMUM_CROSSOVER = 100;

      internal RoutingModel( TimingModel cpu, TimingModel gpu, int crossover )
      {
         // The GPU model must come from a device whose processor class is known. This is checked
         // before any field is set.
         if (gpu.Device.ProcessorClass == ProcessorClass.Unknown)
         {
            throw new InvalidArgumentException( MsgText.ArrayLengthMismatch );
         }

         CPU = cpu;
         GPU = gpu;
         Crossover = crossover;
      }

      internal TimingModel CPU { get; set; }

      internal TimingModel GPU { get; set; }

      internal int Crossover { get; set; }

      public override String ToString()
      {
         String NewLine = Environment.NewLine;
         StringBuilder sb = new StringBuilder();

         // The header line names the function from the GPU model. The CPU and GPU models are
         // assumed to describe the same function.
         sb.Append( String.Format( MsgText.VerifyComputationalModelSuccess, GPU.Function ) ).Append( NewLine );
         sb.Append( String.Format( MsgText.CrossoverMatrixSize, Crossover ) ).Append( NewLine );
         sb.Append( CPU );
         sb.Append( GPU );

         return sb.ToString();
      }

      #region Private Methods

      /// <summary>
      /// Returns the largest real root of a polynomial of degree 0 to 3,
      /// solved in closed form.
      /// </summary>
      /// <param name="poly">The polynomial.</param>
      /// <returns>The largest real root, or 0 for a constant.</returns>
      internal static double FindMaxRoot( Polynomial poly )
      {
         // A constant has no root to look for
         if (poly.Degree == 0)
         {
            return 0.0;
         }

         // Linear poly -> simple enough to solve symbolically
         if (poly.Degree == 1)
         {
            double c = poly.Coeff[ 0 ];
            double m = poly.Coeff[ 1 ];

            // Solves c + m*x = 0. When m is zero the division gives infinity or NaN rather than
            // throwing.
            return -c / m;
         }

         // Quadratic poly, again the roots are simple enough to
         // be solved symbolically
         if (poly.Degree == 2)
         {
            double a = poly.Coeff[ 2 ];
            double b = poly.Coeff[ 1 ];
            double c = poly.Coeff[ 0 ];

            double bsq = b * b;
            double foac = 4.0 * a * c;

            // A negative discriminant makes Math.Sqrt return NaN, and Math.Max then returns NaN.
            // For example, x^2 - 3x + 2 has roots 2 and 1, and 2 is returned.
            double root1 = (-b + Math.Sqrt( bsq - foac )) / (2.0 * a);
            double root2 = (-b - Math.Sqrt( bsq - foac )) / (2.0 * a);

            return Math.Max( root1, root2 );
         }

         // A cubic polynomial: solved with Cardano's formulas
         if (poly.Degree == 3)
         {
            double a = poly.Coeff[ 3 ];
            double b = poly.Coeff[ 2 ];
            double c = poly.Coeff[ 1 ];
            double d = poly.Coeff[ 0 ];

            double asq = a * a;
            double acu = a * a * a;
            double bsq = b * b;
            double bcu = b * b * b;

            // Substituting x = t - b/(3a) gives the depressed cubic t^3 + p*t + q. Every root
            // found below is shifted back by -b/(3a).
            double p = (3.0 * c / a - bsq / asq) / 3.0;
            double q = (2.0 * bcu / acu - 9.0 * b * c / asq + 27.0 * d / a) / 27.0;
            double discrim = q * q / 4.0 + p * p * p / 27.0;

            // 1 Real Root
            // Discr > 0
            if (discrim > 0.0)
            {
               // CubeRoot keeps the sign, so a negative radicand still yields the single real
               // root.
               double r1 = CubeRoot( -q / 2.0 + Math.Sqrt( discrim ) );
               double r2 = CubeRoot( -q / 2.0 - Math.Sqrt( discrim ) );

               return r1 + r2 - b / (3.0 * a);
            }
            // 3 Real Roots
            else
            {
               // Discrim == 0
               if (discrim == 0.0 && p == 0.0 && q == 0.0)
               {
                  // With p = q = 0 there is a triple root at -b/(3a), which also equals
                  // -cbrt(d/a).
                  return -CubeRoot( d / a );
               }

               // Discrim < 0
               double t0 = Math.Sqrt( q * q / 4.0 - discrim );
               // Trigonometric form: t0 = sqrt(-p^3/27), so t1 = sqrt(-p/3) and t2 is the angle
               // whose thirds give the three roots.
               double t1 = CubeRoot( t0 );
               double t2 = Math.Acos( -(q / (2.0 * t0)) );

               double r1 = -t1;

               double cosVal = Math.Cos( t2 / 3.0 );
               double sqrt3sinval = Math.Sqrt( 3.0 ) * Math.Sin( t2 / 3.0 );

               double r2 = -b / (3.0 * a);

               double r1_test1 = 2.0 * t1 * Math.Cos( t2 / 3.0 ) - b / (3.0 * a);
               double r2_test1 = r1 * (cosVal + sqrt3sinval) + r2;
               double r3_test1 = r1 * (cosVal - sqrt3sinval) + r2;

               // The largest of the three real roots is returned, matching the other branches.
               return NMathFunctions.MaxValue( new DoubleVector( r1_test1, r2_test1, r3_test1 ) );
            }
         }

         throw new InvalidArgumentException( MsgText.PolynomialDegree );
      }

      /// <summary>
      /// Math.Pow returns NaN for a negative base with exponent 1/3, so the sign is handled
      /// separately. For example, -8 gives -2.
      /// </summary>
      private static double CubeRoot( double d )
      {
         if (d > 0.0)
         {
            return Math.Pow( d, (1.0 / 3.0) );
         }

         return d == 0.0 ? 0.0 : -Math.Pow( -d, (1.0 / 3.0) );
      }

      #endregion
   }
}
