using System;

namespace CenterSpace.NMath.Core
{
   /// <summary>
   /// Random number generator generating exponentially distributed deviates.
   /// </summary>
   /// <remarks>
   /// The exponential distribution is:
   /// <code format="latex">
   ///   f(x) = \lambda e^{-\lambda x }
   /// </code>
   /// <para>
   /// The transformation technique can be used to generate exponentially
   /// distributioned randome numbers. If u is a u(-1,1) random deviate, then:
   /// </para>
   /// <code format="latex">
   ///     x = -\log(\frac{2u - 1 + 1}{2})/\lambda
   /// </code>
   /// <para>
   /// is exponentially distributed with density <m>\lambda e^{-\lambda x}</m>.
   /// This method is used here to generate exponentially distributed random
   /// numbers.
   /// </para>
   /// </remarks>
   [Serializable]
   public class RandGenExponential : RandomNumberGenerator
   {
      #region Constructors

      /// <summary>
      /// Constructs a unit exponential random number generator.
      /// </summary>
      public RandGenExponential()
         : this(1.0)
      {
      }

      /// <summary>
      /// Constructs a unit exponential random number generator with given seed.
      /// </summary>
      /// <param name="seed">The seed.</param>
      public RandGenExponential(int seed)
         : this(1.0, seed)
      {
      }

      /// <summary>
      /// Constructs an exponential random number generator for the given parameter.
      /// </summary>
      /// <param name="lambda"><m>\lambda</m> parameter.</param>
      public RandGenExponential(double lambda)
         : this(lambda, new RandomNumberGenerator.UniformRandomNumber(new RandGenMTwist().NextDouble))
      {
      }

      /// <summary>
      /// Constructs an exponential random number generator for the given parameter
      /// and seed.
      /// </summary>
      /// <param name="lambda"><m>\lambda</m> parameter.</param>
      /// <param name="seed">The seed.</param>
      public RandGenExponential(double lambda, int seed)
         : this(lambda, new RandomNumberGenerator.UniformRandomNumber(new RandGenMTwist(seed).NextDouble))
      {
      }

      /// <summary>
      /// Constructs a unit exponential random number generator with given
      /// uniform deviate method.
      /// </summary>
      /// <param name="rand"><see cref="RandomNumberGenerator.UniformRandomNumber"/> to
      /// use as the underlying method.</param>
      public RandGenExponential(RandomNumberGenerator.UniformRandomNumber rand)
         : this(1.0, rand)
      {
      }

      /// <summary>
      /// Constructs an exponential random number generator for the given parameter and
      /// uniform deviate method.
      /// </summary>
      /// <param name="lambda"><m>\lambda</m> parameter.</param>
      /// <param name="rand"><see cref="RandomNumberGenerator.UniformRandomNumber"/> to
      /// use as the underlying method.</param>
      public RandGenExponential(double lambda,
         RandomNumberGenerator.UniformRandomNumber rand)
         : base(rand)
      {
         // Lambda is not validated. A lambda of zero gives infinite values, and a negative lambda
         // gives values of the opposite sign.
         lambda_ = lambda;
      }

      #endregion Constructors


      #region Members

      private double lambda_;


      const string lambdaParamName = "Lambda";

      /// <summary>
      /// The <m>\lambda</m> parameter.
      /// </summary>
      public double Lambda
      {
         get
         {
            return lambda_;
         }

         set
         {
            // The setter does not validate either, so any double takes effect on the next draw.
            lambda_ = value;
         }
      }

      #endregion Members


      #region Cloneable Interface

      /// <summary>
      /// Makes a deep copy of the RandGenExponential.
      /// </summary>
      /// <returns>
      /// An exact copy of the <see cref="RandGenExponential"/>.
      /// </returns>
      public override object Clone()
      {
         RandGenExponential clone = new RandGenExponential();

         clone.lambda_ = lambda_;
         // When the delegate's target can be cloned, the new delegate is bound to a copy of the
         // target, so the clone's random stream is independent from here on.
         clone.UniformDeviateMethod = CloneUniformDeviateMethod();

         return clone;
      }

      #endregion Cloneable Interface


      #region RandomNumberGenerator Methods

      /// <summary>
      /// Fills an array with exponentially distributed random numbers.
      /// </summary>
      /// <param name="v">
      /// Array to fill with exponentially distrusted random numbers.
      /// </param>
      public override void Fill(double[] v)
      {
         for (int i = 0; i < v.Length; i++)
            v[i] = Next();
      }

      /// <summary>
      /// Fills an array with complex exponential random numbers with real and
      /// imaginary parts independent normal deviates.
      /// </summary>
      /// <param name="v">
      /// Array to fill with complex exponential random numbers.
      /// </param>
      public override void Fill(DoubleComplex[] v)
      {
         // Real and imaginary parts are taken from two draws in a row, real first.
         for (int i = 0; i < v.Length; i++)
            v[i] = new DoubleComplex(Next(), Next());
      }

      #endregion RandomNumberGenerator Methods


      #region RandomNumberGenerator Properties

      /// <summary>
      /// Returns an exponentially distributed random number.
      /// </summary>
      /// <returns>
      /// An exponentially distributed random number.
      /// </returns>
      public double Next()
      {
         // (2u - 1 + 1) / 2 simplifies to u, so this is -ln(u) / lambda. For example, u = 0.5 and
         // lambda = 2 gives about 0.347. A uniform source that can return 0 gives +infinity.
         return -Math.Log((2.0 * rand_() - 1.0 + 1.0) / 2.0) / lambda_;
      }

      /// <summary>
      /// Returns an exponentially distributed random number.
      /// </summary>
      /// <returns>
      /// An exponentially distributed random number.
      /// </returns>
      public override double NextDouble()
      {
         return Next();
      }

      /// <summary>
      /// Returns a pair of exponentially distributed random
      /// numbers as a complex number.
      /// </summary>
      /// <returns>
      /// A pair of normally distributed random numbers a complex number.
      /// </returns>
      public override DoubleComplex NextDoubleComplex()
      {
         return new DoubleComplex(Next(), Next());
      }

      #endregion RandomNumberGenerator Properties
   }
}
