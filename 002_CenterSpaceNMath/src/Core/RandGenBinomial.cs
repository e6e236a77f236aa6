using System;

namespace CenterSpace.NMath.Core
{
   /// <summary>
   /// Random number generator generating binomially distributed deviates.
   /// </summary>
   /// <remarks>
   /// <para>
   /// If a Bernoulli experiment has outcome <m>p</m> with probability
   /// <m>0 &lt; p &lt; 1</m>, and the experiment is repeated N times, the
   /// probability of getting the discrete outcomes <m>n</m> is given by:
   /// </para>
   /// <code format="latex">
   /// P(n) = \frac{N!}{n!(N-n)!} p^{n}(1-p)^{(n-N)}
   /// </code>
   /// </remarks>
   [Serializable]
   public class RandGenBinomial : RandomNumberGenerator
   {
      #region Constructors

      /// <summary>
      /// Constructs a binomial random number generator for the given parameters.
      /// </summary>
      /// <param name="trials">The number of trials.</param>
      /// <param name="probability">
      /// The probability of the outcome in the range (0, 1).
      /// </param>
      public RandGenBinomial(int trials, double probability)
         : this(trials, probability, new RandomNumberGenerator.UniformRandomNumber(new RandGenMTwist().NextDouble))
      {
      }

      /// <summary>
      /// Constructs a binomial random number generator for the given parameters,
      /// and seed.
      /// </summary>
      /// <param name="trials">The number of trials.</param>
      /// <param name="probability">
      /// The probability of the outcome in the range (0, 1).
      /// </param>
      /// <param name="seed">The seed.</param>
      public RandGenBinomial(int trials, double probability, int seed)
         : this(trials, probability, new RandomNumberGenerator.UniformRandomNumber(new RandGenMTwist(seed).NextDouble))
      {
      }

      /// <summary>
      /// Constructs a binomial random number generator for the given parameters,
      /// with given uniform deviate method.
      /// </summary>
      /// <param name="trials">The number of trials.</param>
      /// <param name="probability">
      /// The probability of the outcome in the range (0, 1).
      /// </param>
      /// <param name="uniform">
      /// <see cref="RandomNumberGenerator.UniformRandomNumber"/> to use as the
      /// underlying method.
      /// </param>
      public RandGenBinomial(int trials, double probability,
                             RandomNumberGenerator.UniformRandomNumber uniform)
         : base(uniform)
      {
         // Trials and probability are stored without checks; the documented ranges, trials at
         // least 0 and probability in (0, 1), are not enforced here.
         trials_ = trials;
         probability_ = probability;
      }

      /// <summary>
      /// Don't allow default constructor, onDeserialization will instantiate object.
      /// </summary>
      RandGenBinomial()
      {
      }

      #endregion Constructors


      #region Properties

      const string trialsParamName = "Trials";
      const string probabilityParamName = "Probability";

      int trials_;
      double probability_;

      /// <summary>
      /// The number of trials.
      /// </summary>
      /// <remarks>
      /// Must be non-negative.
      /// </remarks>
      public int Trials
      {
         get
         {
            return trials_;
         }
      }

      /// <summary>
      /// The probability of the outcome.
      /// </summary>
      /// <remarks>
      /// Must be in the range (0, 1).
      /// </remarks>
      public double Probability
      {
         get
         {
            return probability_;
         }
      }

      #endregion Properties


      #region Cloneable Interface

      /// <summary>
      /// Makes a deep copy of the RandGenBinomial.
      /// </summary>
      /// <returns>
      /// An exact copy of the <see cref="RandGenBinomial"/>.
      /// </returns>
      public override object Clone()
      {
         // The private parameterless constructor is used; every field is then copied by hand.
         RandGenBinomial clone = new RandGenBinomial();
         clone.trials_ = trials_;
         clone.probability_ = probability_;
         clone.UniformDeviateMethod = CloneUniformDeviateMethod();

         // The cached rejection values are copied so that the clone skips the recomputation when
         // trials and probability match.
         clone.pold_ = pold_;
         clone.pc_ = pc_;
         clone.plog_ = plog_;
         clone.pclog_ = pclog_;
         clone.en_ = en_;
         clone.oldg_ = oldg_;
         clone.nold_ = nold_;

         return clone;
      }

      #endregion Cloneable Interface


      #region RandomNumberGenerator Methods

      /// <summary>
      /// Fills an array with binomally distributed random numbers.
      /// </summary>
      /// <param name="v">
      /// Array to fill with binomially distributed random numbers.
      /// </param>
      public void Fill(int[] v)
      {
         for (int i = 0; i < v.Length; i++)
            v[i] = Next();
      }

      /// <summary>
      /// Returns a binomially distributed random number.
      /// </summary>
      /// <returns>
      /// A binomially distributed random number.
      /// </returns>
      public int Next()
      {
         // This first draw is overwritten before it is read on every path, but it still advances
         // the uniform stream by one value per call.
         double u = rand_();

         // If p > 0.5, we will calculate the random deviate based on the
         // probability of failure, rather than the probability of success.
         int j, myTrials;
         double myProbability, am, em, g, angle, p, oldg, t, sq;
         // Working with the smaller of p and 1 - p keeps am small; the result is mirrored at the
         // end. For example, p = 0.8 with N = 10 samples with 0.2 and returns 10 minus the count.
         myProbability = probability_ <= 0.5 ? probability_ : 1.0 - probability_;
         am = trials_ * myProbability;

         // Below 25 trials, the count is built from N direct Bernoulli draws, which costs N
         // uniforms.
         if (trials_ < 25)
         // If the number of trials is small, do it using straight binary
         // mechanism.
         {
            myTrials = 0;
            for (j = 1; j <= trials_; j++)
            {
               u = rand_();
               if (u < myProbability)
                  myTrials++;
            }
         }

         else if (am < 1)
         // If the number of trails is large, but the probability is small,
         // do it using a Poisson deviate, and throw away any that are
         // greater than the number of trails.
         {
            // When the mean is below 1, the count is drawn as a Poisson variable with mean am, by
            // multiplying uniforms until the product drops below e^-am.
            em = -1 * am;
            t = 1.0;
            for (j = 0; j <= trials_; j++)
            {
               t *= rand_();
               if (t < System.Math.Exp(em)) break;
            }

            // If the loop runs out without breaking, j is trials_ + 1, so it is capped at trials_
            // and the result never goes above N.
            myTrials = j <= trials_ ? j : trials_;
         }

         else
         // Use a rejection method.
         {
            // ln(N!) is cached and recomputed only when the number of trials changes; nold_ starts
            // at -1, so the first call always fills it.
            if (trials_ != nold_)
            // Store the free parameters (en, pc, plog, pclog) in case
            // we have similar deviates to generate.
            {
               en_ = (double)trials_;
               oldg_ = SpecialFunctions.GammaLn(en_ + 1.0);
               nold_ = trials_;
            }

            // The logarithms are recomputed only for a new effective probability; pold_ starts at
            // -1, so the first call always fills them.
            if (myProbability != pold_)
            {
               pc_ = 1.0 - myProbability;
               plog_ = System.Math.Log(myProbability);
               pclog_ = System.Math.Log(pc_);
               pold_ = myProbability;
            }

            // sq is the width of the Lorentzian comparison curve, sqrt(2 Np(1 - p)), which is
            // centred on the mean am.
            sq = System.Math.Sqrt(2.0 * am * pc_);
            do
            {
               do
               {
                  // The tangent of a uniform angle in [0, pi) is Cauchy distributed. Candidates
                  // outside [0, N + 1) are thrown away so the floor gives a value from 0 to N.
                  angle = Math.PI * rand_();
                  g = System.Math.Tan(angle);
                  em = sq * g + am;
               }
               while (em < 0.0 || em >= en_ + 1.0);

               em = System.Math.Floor(em);
               // The acceptance ratio is the binomial probability of em, computed in log form to
               // avoid factorial overflow, divided by the Lorentzian density; the factor 1.2 keeps
               // the bound above the target.
               t = 1.2 * sq * (1.0 + g * g) * System.Math.Exp
                  (oldg_ -
                   SpecialFunctions.GammaLn(em + 1.0) -
                   SpecialFunctions.GammaLn(en_ - em + 1.0) +
                   em * plog_ +
                   (en_ - em) * pclog_);
            }
            while (rand_() > t);
            myTrials = (int)em;
         }

         // The count is mirrored only when p was replaced by 1 - p. Exact floating comparison
         // works here because the same expression produced both values.
         if (myProbability != probability_)
            myTrials = trials_ - myTrials;
         return myTrials;
      }

      /// <summary>
      /// Returns a binomially distributed random number.
      /// </summary>
      /// <returns>
      /// A binomially distributed random number.
      /// </returns>
      public override double NextDouble()
      {
         return Next();
      }

      #endregion RandomNumberGenerator Properties


      #region Storage

      // variables to control calculation of rejction method
      double pold_ = -1.0;      // old probability p
      double pc_;               // 1 minus prob p
      double plog_;             // Log of probability p
      double pclog_;            // Log of 1 minus p
      double en_;               // n values of free parameters
      double oldg_;             // Gamma(n+1)
      int nold_ = -1;        // Old number of trials n

      #endregion Storage
   }
}
