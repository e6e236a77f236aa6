using System;

namespace CenterSpace.NMath.Core {

  /// <summary>Implements Gauss-Kronrod 21-point integration.</summary>
  /// <remarks>
  /// <para>The Gauss-Kronrod 21 point rule uses both the abscissas
  /// and weights from 10-point rule and the abscissas from the 21-point
  /// rule. The weights for the 21-point rule are chosen to yield the
  /// highest degree of precision possible, while also using the abscissas
  /// for the 10-point rule.</para>
  /// <para>This rule gives an error estimate when performing numerical
  /// integration.  Using this error estimate, an estimate for the
  /// absolute integral of the function, and the absolute value of the
  /// integral estimate obtained with the 21-point rule we compute
  /// a rescaled error estimate.</para>
  /// </remarks>
  [Serializable]
  public class GaussKronrod21Integrator : IIntegrator, ICloneable {

    /// <summary>A read only property that gets the relative error estimate
    /// from Gauss-Konrod integration.</summary>
    public double RelativeErrorEstimate {
      get {
        return relativeErrorEstimate_;
      }
    }

    /// <summary>A read only property that gets the estimate of the integral
    /// obtained with the 10-point Gauss formula.</summary>
    public double PreviousEstimate {
      get {
        return previousEstimate_;
      }
    }

    /// <summary>Returned a clone of the object.</summary>
    public virtual object Clone() {
      // Only the results are copied. Interval and sum fields are rebuilt by the next Integrate
      // call.
      return new GaussKronrod21Integrator() {
        relativeErrorEstimate_ = relativeErrorEstimate_,
        previousEstimate_ = previousEstimate_
      };
    }

    /// <summary>Computes an estimate of the integral of the one-dimesional
    /// function using the Gauss-Kronrod 21-point integration method over
    /// the interval from <paramref name="lower"/> to <paramref name="upper"/>.</summary>
    /// <param name="function">A one-dimensional function to integrate.</param>
    /// <param name="lower">The lower integration bound.</param>
    /// <param name="upper">The upper integration bound.</param>
    public virtual double Integrate( OneVariableFunction function,
                                     double lower, double upper ) {
      return InitialEstimate( function, lower, upper );
    }

    /// <summary>Computes the Gauss-Kronrod 10-point estimate and seeds
    /// the integration.</summary>
    protected double InitialEstimate( OneVariableFunction function,
                                      double lower, double upper ) {

      // Set up the initial integration constants
      intervalHalfLength_ = 0.5 * (upper - lower);
      // Half-length and center map the reference interval [-1, 1] onto [lower, upper]. For lower =
      // 2 and upper = 6 they are 2 and 4. If upper < lower the half-length is negative, so the
      // estimate changes sign.
      intervalCenter_ = 0.5 * (upper + lower);
      // The center is evaluated only once. The last weight of every GK weight vector pairs with
      // this value, and each later, higher-order pass reuses it.
      functionValueAtCenter_ = function.Func( intervalCenter_ );

      // Our initial estimate is a Gauss 10 point estimate.
      previousEstimate_ = GetGauss10PointEstimate( function );

      // Integrate using the 21 point Gauss-Kronrod rule.
      double estimate = Integrate( function, nodesGK21_, weightsGK21_ );

      // Update the useful variables for computing the error.
      UpdateErrorConstants( lower, upper, estimate );

      // return the 21-point estimate.
      return estimate;
    }

    /// <summary>Integrates the function using the given abscissas
    /// and weights.</summary>
    protected double Integrate( OneVariableFunction function,
                                DoubleVector nodes, DoubleVector weights ) {

      // Evaluate the function at the left and right abscissas.
      DoubleVector leftNodes = CreateLeftRightPointsVector( nodes );
      leftNodes.Transform( function.Func ); // values at left and right kronrod abscissas

      // Save the left and right function value sums for the final
      // rescaled error estimate.
      int n = functionValues_.Length; // remember the end;
      DoubleVector resizedFunctionVector = functionValues_.Resize( n + leftNodes.Length/2 );
      // Each entry is f(left) + f(right) for one symmetric node pair. New pair sums are added
      // after the ones already stored, so functionValues_ grows 5 → 10 → 21 → 43 through the G10,
      // GK21, GK43 and GK87 passes.
      functionValues_[new Range( n, Position.End )] =
        leftNodes[new Range( 0, leftNodes.Length/2 - 1 )] +
        leftNodes[new Range( leftNodes.Length - 1, leftNodes.Length/2, -1 )];

      // Remember that the weights were generated in increasing order and with
      // the central weights last. Thus the last weight corresponds to the
      // central abscissa.
      double result = weights[weights.Length - 1]*functionValueAtCenter_;
      // The weights, except the last, must line up with functionValues_ in order: lower-rule pairs
      // first, then this rule's new pairs. That is why the weight vectors have 11, 22 and 44
      // entries. A higher rule is only valid after the lower ones have run on the same interval.
      result += NMathFunctions.Dot( functionValues_, weights[new Slice( 0, weights.Length - 1 )] );

      // The weights are defined on [-1, 1], and multiplying by the half-length rescales the sum to
      // the actual interval.
      return intervalHalfLength_*result;
    }

    /// <summary>Scales the value <paramref name="x"/> between
    /// [-1, +1] to the interval [lower, upper].</summary>
    protected double Translate( double x ) {
      return intervalCenter_ + intervalHalfLength_*(x);
    }

    /// <summary>Computes the 10-point Gauss estimate using the
    /// abscissas and weights already determined for the 21-point
    /// Gauss-Kronrod rule.</summary>
    protected double GetGauss10PointEstimate( OneVariableFunction function ) {
      DoubleVector leftNodes = CreateLeftRightPointsVector( nodesG10_ );
      DoubleVector leftValues = leftNodes.Transform( function.Func );
      // Assigning here replaces any sums from an earlier call, so each integration starts with
      // just the 5 G10 pair sums. The G10 rule has no central node, so functionValueAtCenter_ is
      // not used here.
      functionValues_ = leftNodes[new Range( 0, leftNodes.Length/2 - 1 )] +
                        leftNodes[new Range( leftNodes.Length - 1, leftNodes.Length/2, -1 )];
      // G10 weights are stored in the same order as nodesG10_, so the dot product pairs each
      // weight with its own node pair.
      return NMathFunctions.Dot( weightsG10_, functionValues_ )*intervalHalfLength_;
    }

    /// <summary>Rescales the error by the values of
    /// the absolute integrals of the nodes and weights.</summary>
    protected double RescaleError( double error ) {
      error = Math.Abs( error );

      // A zero spread estimate skips the scaling, which avoids a division by zero. A zero error is
      // left at zero until the floor below.
      if (absScaledFunctionEstimate_ != 0.0) {
        if (error != 0.0) {
          // Example: error / absScaled = 0.001 gives (200 * 0.001)^1.5 = 0.2^1.5 ≈ 0.0894, so
          // error becomes 0.0894 * absScaled. Once the ratio reaches 1/200 the scale is at least
          // 1, and the error is capped at absScaled.
          double scale = Math.Pow( 200.0*error/absScaledFunctionEstimate_, 1.5 );

          if (scale < 1.0) {
            error = absScaledFunctionEstimate_*scale;
          } else {
            error = absScaledFunctionEstimate_;
          }
        }
      }

      // The error is floored at 50 machine epsilons times the integral of |f|. The guard only
      // applies the floor when that product would be above the smallest positive double.
      if (absFunctionEstimate_ > Double.Epsilon/(50.0*tiny_)) {
        double min = 50.0*tiny_*absFunctionEstimate_;
        if (min > error) {
          error = min;
        }
      }

      return error;
    }

    /// <summary>Given a vector of abscissas (x-values), returns
    /// a vector containing both the negated abscissas and the abscissas,
    /// translated to the integration interval.
    /// The values are in the order:
    /// {-node[0], ..., -node[n], node[n], ..., node[0]}.</summary>
    private DoubleVector CreateLeftRightPointsVector( DoubleVector nodeSubset ) {
      DoubleVector nodes = new DoubleVector(2*nodeSubset.Length);
      for (int i = 0; i < nodeSubset.Length; i++) {
        nodes[i] = -nodeSubset[i]; // A[i] for the first half
      }
      // The second half holds the nodes reversed, so positions i and Length-1-i form a symmetric
      // pair of the form -x, +x.
      nodes[new Range( nodeSubset.Length, Position.End )] = nodeSubset[new Range( Position.End, Position.Start, -1 )];

      // 'translate' member function is provided as a delegate
      DoubleVector translatedNodes = nodes.Transform( translate_.Invoke );

      return nodes;

    }

    /// <summary>Updates the private data members needed for computing the
    /// rescaled error.</summary>
    private void UpdateErrorConstants( double lower, double upper, double estimate ) {

      // The integral of |f| by the GK21 rule, using the center value and the stored pair sums. It
      // sets the lower floor in RescaleError.
      DoubleVector absFunctionVector = functionValues_.Apply( NMathFunctions.AbsFunc );
      absFunctionEstimate_ = weightsGK21_[weightsGK21_.Length - 1]*Math.Abs( functionValueAtCenter_ );
      absFunctionEstimate_ += NMathFunctions.Dot( absFunctionVector,
                                                  weightsGK21_[new Slice( 0, weightsGK21_.Length - 1 )] );
      absFunctionEstimate_ *= Math.Abs( intervalHalfLength_ );

      // estimate / (2 * halfLength) is the mean value of f over the interval.
      // absScaledFunctionEstimate_ measures how far f strays from that mean, and RescaleError
      // scales the error against it.
      double valueTranslate = 0.5*estimate/intervalHalfLength_;
      DoubleVector translatedFunctionVector = functionValues_ - 2.0*valueTranslate;
      translatedFunctionVector.Transform( NMathFunctions.AbsFunc );
      absScaledFunctionEstimate_ = weightsGK21_[weightsGK21_.Length - 1]*Math.Abs( functionValueAtCenter_ - valueTranslate );
      absScaledFunctionEstimate_ += NMathFunctions.Dot( translatedFunctionVector,
                                                        weightsGK21_[new Slice( 0, weightsGK21_.Length - 1 )] );
      absScaledFunctionEstimate_ *= Math.Abs( intervalHalfLength_ );
      // The initial error is the difference between the G10 and GK21 estimates.
      relativeErrorEstimate_ = RescaleError( previousEstimate_ - estimate );
    }

    // Used for serialization.
    protected const string relativeErrorEstimateName = "relativeErrorEstimate";
    protected const string previousEstimateName = "previousEstimate";

    protected double intervalHalfLength_;
    protected double intervalCenter_;
    protected double functionValueAtCenter_;
    protected double absFunctionEstimate_;
    protected double absScaledFunctionEstimate_;
    private TranslateDelegate translate_; // functor object
    /// <summary>
    /// NaN until the first integration, so reading the estimates beforehand yields NaN.
    /// </summary>
    protected double relativeErrorEstimate_ = Double.NaN;
    protected double previousEstimate_ = Double.NaN;
    protected DoubleVector functionValues_;

    private delegate double TranslateDelegate( double x );

    /// <summary>Constructs a Gauss-Kronrod 21 point integrator.</summary>
    public GaussKronrod21Integrator() {
      // The delegate is bound to this instance, so it reads this object's current interval center
      // and half-length.
      translate_ = Translate; // new delegate
    }

    /// <summary>The relative machine precision used to bound the
    /// rescaled error from below.</summary>
    private static readonly double tiny_ = 2.220446049250313e-16;

    /// <summary>Nodes that are the abscissas of the 10-point Gauss
    /// integration rule.</summary>
    protected static readonly DoubleVector nodesG10_ =
      new DoubleVector( new double[] {
                                       0.9739065285171717,
                                       0.8650633666889845,
                                       0.6794095682990244,
                                       0.4333953941292472,
                                       0.14887433898163122
                                     } );

    /// <summary>The weights of the 10-point Gauss integration
    /// rule.</summary>
    protected static readonly DoubleVector weightsG10_ =
      new DoubleVector( new double[] {
                                       0.06667134430868814,
                                       0.1494513491505806,
                                       0.21908636251598204,
                                       0.26926671930999635,
                                       0.29552422471475287
                                     } );

    /// <summary>Nodes that are the abscissas of the 21-point Gauss-Kronrod
    /// integration rule.</summary>
    protected static readonly DoubleVector nodesGK21_ =
      new DoubleVector( new double[] {0.9956571630258081,
                                       0.9301574913557082,
                                       0.7808177265864169,
                                       0.5627571346686047,
                                       0.2943928627014602} );

    /// <summary>The weights of the 21-point Gauss-Kronrod
    /// integration rule.</summary>
    protected static readonly DoubleVector weightsGK21_ =
      new DoubleVector( new double[] {
                                       0.032558162307964725,
                                       0.07503967481091996,
                                       0.10938715880229764,
                                       0.13470921731147334,
                                       0.14773910490133849,
                                       0.011694638867371874,
                                       0.054755896574351995,
                                       0.0931254545836976,
                                       0.12349197626206584,
                                       0.14277593857706009,
                                       0.1494455540029169
                                     } );
  } // eof GaussKronrod21Integrator


  /// <summary>Implements Gauss-Kronrod 43-point integration.</summary>
  /// <remarks>
  /// <para>This integrator uses the 21-point Gauss-Kronrod
  /// integration rule with the abscissas of the 10-point Gauss
  /// rule and an additional 10 of the 21-point Gauss-Kronrod
  /// integration rule.</para>
  /// </remarks>
  [Serializable]
  public class GaussKronrod43Integrator : GaussKronrod21Integrator {

    /// <summary>Constructs a Gauss-Kronrod 43 point integrator.</summary>
    public GaussKronrod43Integrator() {
    }

    /// <summary>Computes an estimate of the integral of the one-dimesional
    /// function using the Gauss-Kronrod 43-point integration method over
    /// the interval from <paramref name="lower"/> to <paramref name="upper"/>.</summary>
    /// <param name="function">A one-dimensional function to integrate.</param>
    /// <param name="lower">The lower integration bound.</param>
    /// <param name="upper">The upper integration bound.</param>
    public override double Integrate( OneVariableFunction function, double lower, double upper ) {
      // InitialEstimate leaves the 10 pair sums that the 43-point pass builds on.
      // previousEstimate_ then holds the GK21 value, and the error is replaced below.
      previousEstimate_ = InitialEstimate( function, lower, upper );

      // Must run after InitialEstimate on the same interval, because it appends to the existing
      // pair sums.
      double estimate = Integrate( function, nodesGK43_, weightsGK43_ );

      relativeErrorEstimate_ = RescaleError( previousEstimate_ - estimate );
      return estimate;
    }

    /// <summary>Returned a clone of the object.</summary>
    public override object Clone() {
      return new GaussKronrod43Integrator() {
        relativeErrorEstimate_ = relativeErrorEstimate_,
        previousEstimate_ = previousEstimate_
      };
    }

    /// <summary>Nodes for the Gauss-Kronrod 43 point rule.</summary>
    protected static readonly DoubleVector nodesGK43_ =
      new DoubleVector( new double[] {
                                       0.999333360901932,
                                       0.9874334029080889,
                                       0.9548079348142663,
                                       0.9001486957483283,
                                       0.8251983149831141,
                                       0.732148388989305,
                                       0.6228479705377252,
                                       0.4994795740710565,
                                       0.36490166134658075,
                                       0.2222549197766013,
                                       0.07465061746138332} );

    /// <summary>Weights for the Gauss-Kronrod 43 point rule.</summary>
    protected static readonly DoubleVector weightsGK43_ =
      new DoubleVector( new double[] {
                                       0.016296734289666565,
                                       0.0375228761208695,
                                       0.05469490205825544,
                                       0.06735541460947808,
                                       0.07387019963239395,
                                       0.005768556059769796,
                                       0.027371890593248842,
                                       0.04656082691042883,
                                       0.06174499520144257,
                                       0.07138726726869339,
                                       0.001844477640212414,
                                       0.010798689585891651,
                                       0.021895363867795427,
                                       0.032597463975345686,
                                       0.04216313793519181,
                                       0.050741939600184575,
                                       0.05837939554261925,
                                       0.06474640495144589,
                                       0.06956619791235648,
                                       0.07282444147183322,
                                       0.07450775101417512,
                                       0.07472214751740301} );
  } // eof GaussKronrod43Integrator


  /// <summary>Implements Gauss-Kronrod 87-point integration.</summary>
  /// <remarks>
  /// <para>This integrator uses the 21-point Gauss-Kronrod
  /// integration rule with the abscissas of the 10-point Gauss
  /// rule, 10 of the 21-point Gauss-Kronrod integration rule, and
  /// an additional 22 of the 43-point Gauss-Kronrod integration rule.</para>
  /// </remarks>
  [Serializable]
  public class GaussKronrod87Integrator : GaussKronrod43Integrator {

    /// <summary>Constructs a Gauss-Kronrod 87 point integrator.</summary>
    public GaussKronrod87Integrator() {
    }

    /// <summary>Computes an estimate of the integral of the one-dimesional
    /// function using the Gauss-Kronrod 87-point integration method over
    /// the interval from <paramref name="lower"/> to <paramref name="upper"/>.</summary>
    /// <param name="function">A one-dimensional function to integrate.</param>
    /// <param name="lower">The lower integration bound.</param>
    /// <param name="upper">The upper integration bound.</param>
    public override double Integrate( OneVariableFunction function, double lower, double upper ) {
      // The base call leaves 21 pair sums and sets previousEstimate_ to the GK21 value. The local
      // variable holds the GK43 estimate that the 87-point result is compared with.
      double previousEstimate = base.Integrate( function, lower, upper );

      double estimate = Integrate( function, nodesGK87_, weightsGK87_ );

      relativeErrorEstimate_ = RescaleError( previousEstimate - estimate );
      return estimate;
    }

    /// <summary>Returned a clone of the object.</summary>
    public override object Clone() {
      return new GaussKronrod87Integrator() {
        relativeErrorEstimate_ = relativeErrorEstimate_,
        previousEstimate_ = previousEstimate_
      };
    }

    /// <summary>Nodes for the Gauss-Kronrod 87 point method.
    /// The data only includes the 22 new abscissas since the remaining
    /// ones are those of the lower order rules.</summary>
    protected static readonly DoubleVector nodesGK87_ =
      new DoubleVector( new double[] {
                                       0.9999029772627293,
                                       0.9979898959866788,
                                       0.9921754978606873,
                                       0.9813581635727128,
                                       0.9650576238583847,
                                       0.9431676131336706,
                                       0.9158064146855072,
                                       0.8832216577713164,
                                       0.8457107484624157,
                                       0.8035576580352309,
                                       0.7570057306854956,
                                       0.7062732097873218,
                                       0.6515894665011779,
                                       0.5932233740579611,
                                       0.531493605970832,
                                       0.46676362304202285,
                                       0.3994248478592188,
                                       0.3298748771061883,
                                       0.25850355920216156,
                                       0.18569539656834666,
                                       0.11184221317990747,
                                       0.03735212339461987} );

    /// <summary>Weights for the Gauss-Kronrod 87 point method.
    /// The last weight corresponds to the central abscissa.</summary>
    protected static readonly DoubleVector weightsGK87_ =
      new DoubleVector( new double[] {
                                       0.008148377384149173,
                                       0.018761438201562824,
                                       0.027347451050052287,
                                       0.03367770731163793,
                                       0.036935099820427905,
                                       0.0028848724302115306,
                                       0.013685946022712702,
                                       0.02328041350288831,
                                       0.03087249761171336,
                                       0.03569363363941877,
                                       0.0009152833452022414,
                                       0.005399280219300471,
                                       0.01094767960111893,
                                       0.016298731696787336,
                                       0.021081568889203834,
                                       0.025370969769253827,
                                       0.029189697756475754,
                                       0.03237320246720279,
                                       0.034783098950365146,
                                       0.03641222073135179,
                                       0.037253875503047706,
                                       0.00027414556376207234,
                                       0.0018071241550579428,
                                       0.0040968692827591646,
                                       0.006758290051847379,
                                       0.009549957672201646,
                                       0.012329447652244854,
                                       0.015010447346388952,
                                       0.01754896798624319,
                                       0.019938037786440887,
                                       0.022194935961012286,
                                       0.024339147126000805,
                                       0.026374505414839208,
                                       0.0282869107887712,
                                       0.030052581128092695,
                                       0.03164675137143993,
                                       0.033050413419978504,
                                       0.034255099704226064,
                                       0.03526241266015668,
                                       0.0360769896228887,
                                       0.03669860449845609,
                                       0.037120549269832576,
                                       0.03733422875193504,
                                       0.037361073762679026} );
  } // eof GaussKronrod87Integrator


  /// <summary>Rescaling adaptive Gauss-Kronrod integrator.</summary>
  /// <remarks>
  /// <para>The algorithm starts by trying the 21-point Gauss-Kronrod rule
  /// (updatable), then the 43-point Updatable rule, and finally the 87
  /// Updatable rule.</para>
  /// <para>The integrator tries successively stronger methods of Gauss-Kronrod
  /// integration, stopping when it either reports convergence or runs out of
  /// methods to try. If it makes it to the 87-point Gauss-Kronrod rule, it will
  /// return whether the tolerance was met in the 87-point method or not.</para>
  /// </remarks>
  [Serializable]
  public class GaussKronrodIntegrator : GaussKronrod87Integrator {

    /// <summary>The default tolerance for Gauss-Kronrod integration (1e-7).</summary>
    public static double DefaultTolerance {
      get {
        return defaultTolerance_;
      }
      set {
        defaultTolerance_ = value;
      }
    }

    /// <summary>The desired tolerance for Gauss-Kronrod integration.</summary>
    public double Tolerance {
      get {
        return tolerance_;
      }
      set {
        tolerance_ = value;
      }
    }

    /// <summary>A read only property that gets whether the
    /// integrator achieved its desired tolerance. If the
    /// method does not achieves its tolerance, try setting
    /// <see cref="Tolerance"/> to a lower value.</summary>
    public bool ToleranceMet {
      get {
        return toleranceMet_;
      }
    }

    // Used for serialization.
    private const string tolerance = "Tolerance";
    private const string toleranceMet = "ToleranceMet";

    private bool toleranceMet_;

    // DATA MEMBERS

    private static double defaultTolerance_ = 0.0000001;  // simple value for the default
    /// <summary>
    /// Copied from the static default when the object is built. Later changes to DefaultTolerance
    /// do not affect existing instances.
    /// </summary>
    private double tolerance_ = defaultTolerance_;        // instance variable

    /// <summary>Default constructor. The tolerance is set to
    /// <see cref="DefaultTolerance"/> (1e-7).</summary>
    public GaussKronrodIntegrator() {
    }

    /// <summary>Constructor that takes the tolerance as
    /// an argument.</summary>
    /// <param name="tolerance">The desired relative accuracy
    /// of the returned integral.</param>
    public GaussKronrodIntegrator( double tolerance ) {
      tolerance_ = tolerance;
    }

    /// <summary>Computes an estimate of the integral of the one-dimensional
    /// function using the Gauss-Kronrod integration method over
    /// the interval from <paramref name="lower"/> to <paramref name="upper"/>.</summary>
    /// <param name="function">A one-dimensional function to integrate.</param>
    /// <param name="lower">The lower integration bound.</param>
    /// <param name="upper">The upper integration bound.</param>
    /// <returns>The integral of the function.</returns>
    public override double Integrate( OneVariableFunction function,
                                      double lower, double upper ) {

      double estimate = InitialEstimate( function, lower, upper );

      // This is a relative test. An estimate of exactly 0 passes only when the rescaled error is
      // also 0.
      if (relativeErrorEstimate_ <= tolerance_*Math.Abs( estimate )) {
        toleranceMet_ = true;
        return estimate;
      }

      // Try 43 point rule
      double estimate43 = Integrate( function, GaussKronrod43Integrator.nodesGK43_,
                                              GaussKronrod43Integrator.weightsGK43_ );

      // Each stage compares two consecutive rules. The 43-point pass reuses all 21 function values
      // from the first stage.
      relativeErrorEstimate_ = RescaleError( estimate - estimate43 );
      if (relativeErrorEstimate_ <= tolerance_*Math.Abs( estimate43 )) {
        toleranceMet_ = true;
        return estimate43;
      }

      // Try 87 point rule
      double estimate87 = Integrate( function, GaussKronrod87Integrator.nodesGK87_,
                                               GaussKronrod87Integrator.weightsGK87_ );

      // The 87-point result is returned whether or not it passed. ToleranceMet reports the
      // outcome.
      relativeErrorEstimate_ = RescaleError( estimate43 - estimate87 );
      if (relativeErrorEstimate_ <= tolerance_*Math.Abs( estimate87 )) {
        toleranceMet_ = true;
      } else {
        toleranceMet_ = false;
      }
      return estimate87;
    }

    /// <summary>Returned a clone of the object.</summary>
    public override object Clone() {
      return new GaussKronrodIntegrator() {
        tolerance_ = tolerance_,
        relativeErrorEstimate_ = relativeErrorEstimate_,
        previousEstimate_ = previousEstimate_,
        toleranceMet_ = toleranceMet_
      };
    }

  } // eof GaussKronrodIntegrator


} // eof namespace CenterSpace.NMath.Core
