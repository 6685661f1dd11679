using System;
using System.Runtime.Serialization;

using Math = System.Math;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{

/// <summary>
/// Represents a continuous distribution with two shape parameters.
/// </summary>
/// <remarks>
/// <para>For a random variable with <c>BetaDistribution</c>, the probability
/// density function (PDF) is </para>
/// <code>
/// f(x) = Gamma(alpha + beta)/(Gamma(alpha)*Gamma(beta)) * x^(alpha-1) *
///        (1-x)^(beta-1)
/// </code>
/// <para>and the cumulative distribution funciton (CDF) is</para>
/// <code>
/// F(x) = Ibeta(alpha, beta, x)
/// </code>
/// <para>Where <c>Gamma</c> is the gamma function, and <c>Ibeta</c> is the
/// regularized incomplete beta function.</para>
/// </remarks>
/// <example>
/// <para>The following produces a beta distribution with random alpha and
/// beta:</para>
/// <code>
/// int n = 100;
/// Random rnd = new Random();
/// DoubleVector alphas = new DoubleVector(n);
/// DoubleVector betas = new DoubleVector(n);
/// DoubleVector results = new DoubleVector(n); 
/// for (int i = 0; i &lt; n; i++) 
/// {
///    alphas[i] = rnd.NextDouble();
///    betas[i] = rnd.NextDouble();
///    BetaDistribution d = 
///       new BetaDistribution( alphas[i], betas[i] );
///   results[i] = d.CDF( 0.2 );
/// }
/// </code>
/// </example>
[Serializable]
public class BetaDistribution 
   : ProbabilityDistribution, IRandomVariableMoments
{
   /// <summary>
   /// Constructs a beta distribution with alpha = 1, beta = 1.
   /// </summary>
   /// <seealso cref="Alpha"/>
   /// <seealso cref="Beta"/>
   public BetaDistribution() : this( 1, 1 ) {}

   /// <summary>
   /// Create a beta distribution with the given alpha and beta.
   /// </summary>
   /// <param name="alpha">The alpha shape parameter.</param>
   /// <param name="beta">The beta shape parameter.</param>
   /// <seealso cref="Alpha"/>
   /// <seealso cref="Beta"/>
   public BetaDistribution( double alpha, double beta )
   {
      // Assigning through the properties, not the fields, rejects a non-positive alpha or beta at
      // construction. Any later member can then rely on both parameters being positive.
      Alpha = alpha;
      Beta = beta;
   }

   /// <summary>
   /// Copy constructor for internal use only.
   /// </summary>
   /// <param name="si">An object holding serialized data.</param>
   /// <param name="ctx">The serialization context.</param>
   public BetaDistribution( SerializationInfo si, StreamingContext ctx )
   {
      // Deserialization writes the fields directly and skips the positivity checks in the property
      // setters. A stored zero or negative value is therefore kept as it is.
      alpha_ = si.GetDouble( alphaName_ );
      beta_ = si.GetDouble( betaName_ );
   }


    #region BetaDistribution Properties

   /// <summary>
   /// Gets or sets the alpha shape parameter.
   /// </summary>
   /// <value>The alpha paramater must be positive.</value>
   /// <exception cref="InvalidArgumentException">If alpha 
   /// is not positive.</exception>
   public double Alpha
   {
      get
      {
         return alpha_;
      }
         
      set 
      {
         // Zero is rejected along with negative values. The PDF divides by Beta(alpha, beta), and
         // the moment formulas divide by products of the parameters, so both need alpha > 0.
         if ( value <= 0.0 )
         {
            string msg = String.Format( "Expected alpha > 0, " +
               "found alpha = {0}", value );
            throw new InvalidArgumentException( msg );
         }
         else
         {
             alpha_ = value;
         }
      }
   }

   /// <summary>
   /// Gets or sets the beta shape parameter.
   /// </summary>
   /// <value>The beta parameter must be positive.</value>
   /// <exception cref="InvalidArgumentException">If beta 
   /// is not positive.</exception>
   public double Beta
   {
      get
      {
         return beta_;
      }

      set 
      {
         if ( value <= 0.0 )
         {
            string msg = String.Format( "Expected beta > 0, " + 
               "found beta = {0}", value );
            throw new InvalidArgumentException( msg );
         }
         else
         {
             beta_ = value;
         }
      }
   }

   /// <summary>
   /// Gets the mean of the beta distribution.
   /// </summary>
   /// <remarks>
   /// For a random variable with beta distribution, this is the expected
   /// value. That is,
   /// <code>
   ///    Mean = alpha/(alpha + beta)
   /// </code>
   /// </remarks>
   public double Mean { get { return alpha_ / (alpha_ + beta_); } }

   /// <summary>
   /// Gets the variance of the beta distribution.
   /// </summary>
   /// <remarks>
   /// For a random variable with beta distribution, the variance is 
   /// calculated as follows:
   /// <code>
   ///    Variance = alpha*beta/((alpha + beta)^2*(alpha + beta + 1))
   /// </code>
   /// </remarks>
   public double Variance 
   {
      get 
      {
         double temp = alpha_ + beta_;
         // With temp = alpha + beta, this is alpha*beta / (temp^2 * (temp+1)). For example, alpha
         // = 2 and beta = 3 give 6 / (25 * 6) = 0.04.
         return alpha_ * beta_ / (temp*temp * (temp + 1) );
      }
   }
   
   /// <summary>
   /// Gets the skewness of the beta distribution.
   /// </summary>
   /// <remarks>
   /// For a random variable, X, with beta distribution, the skewness is 
   /// calculated as follows:
   /// <code>
   ///    Skewness = E[(X-Mean)^3] / Variance^1.5
   /// </code>
   /// It follows that:
   /// <code>
   ///    Skewness = 2*(beta - alpha)*sqrt( alpha + beta + 1 ) /
   ///             (  sqrt( alpha * beta ) * (alpha + beta + 2) )  
   /// </code>
   /// </remarks>
   public double Skewness
   {
      get
      {
         double temp = alpha_ + beta_;
         // The sign follows beta - alpha, so equal shapes give zero skew. For example, alpha = 1
         // and beta = 2 give 2*1*sqrt(4) / (sqrt(2)*5), which is about 0.566.
         return 2.0 * (beta_ - alpha_) * Math.Sqrt(temp + 1.0) /
            (Math.Sqrt(alpha_*beta_)*(temp+2.0) );
      }
   }


   /// <summary>
   /// Gets the kurtosis of the beta distribution.
   /// </summary>
   /// <remarks>
   /// For a random variable, X, with beta distribution, the kurtosis is 
   /// calculated as follows:
   /// <code>
   ///    Kurtosis = E[(X-Mean)^4] / Variance^2
   /// </code>
   /// It follows that:
   /// <code>
   ///    Kurtosis = 6*(alpha^3 + alpha^2*(1-2*beta) + beta^2*(beta + 1) -
   ///      2*alpha*beta*(beta + 2))
   ///      / ( alpha*beta(alpha + beta + 2)*(alpha + beta + 3) )
   /// </code>
   /// </remarks>
   public double Kurtosis
   {
      get
      {
         double temp1 = alpha_ + beta_;
         double temp2 = alpha_ * beta_;
         // This is the excess kurtosis, so the value for a normal distribution would be 0. With
         // alpha = beta = 1 (uniform), it gives 6*(1 - 1 + 2 - 6) / (1*4*5) = -1.2.
         return 6.0 * ( Math.Pow(alpha_, 3.0) + alpha_*alpha_*(1.0 - 2*beta_) + 
            beta_*beta_*(beta_ + 1.0) - 2*temp2*(beta_ + 2.0) ) /
            ( temp2 * (temp1 + 2.0) * (temp1 + 3.0) );
      }
   }

   #endregion

   #region BetaDistribution Methods

   /// <summary>
   /// Calculates the beta probability density function at
   /// <paramref name="x"/>.
   /// </summary>
   /// <param name="x">The point at which the PDF will be calculated.</param>
   /// <returns>The beta PDF at <paramref name="x"/>.</returns>
   /// <remarks>
   /// <para>For a random variable with beta distribution, the PDF is defined 
   /// as follows:</para>
   /// <code>
   /// f(x) = Gamma(alpha + beta) /
   ///   ( Gamma(alpha) * Gamma(beta) ) * x^(alpha - 1) * (1-x)^(beta - 1)
   /// </code>
   /// </remarks>
   public override double PDF( double x )
   {
      // The density is taken as zero at and outside the endpoints, even though it is unbounded at
      // 0 when alpha < 1 and at 1 when beta < 1. This also keeps Math.Pow away from 0 raised to a
      // negative exponent.
      if ( x <= 0 || x >= 1 ) return 0;
      return Math.Pow(x, alpha_-1) * Math.Pow(1-x, beta_-1) /
         StatsFunctions.Beta( alpha_, beta_ );
   }

   /// <summary>
   /// Calculates the beta cumulative distribution fucntion at
   /// <paramref name="x"/>.
   /// </summary>
   /// <param name="x">The point at which the CDF will be calculated.</param>
   /// <returns>The beta CDF at <paramref name="x"/>.</returns>
   /// <remarks>
   /// For a random variable with beta distribution, the CDF is defined 
   /// asfollows:
   /// <code>
   /// F(x) = Ibeta(alpha, beta, x)
   /// </code>
   /// Where <c>Ibeta</c> is the regularized incomplete beta function.
   /// </remarks>
   public override double CDF( double x )
   {
      // Clamping outside (0, 1) means IncompleteBeta is only ever called with x strictly inside
      // the support.
      if ( x <= 0 ) return 0;
      if ( x >= 1 ) return 1;
      return StatsFunctions.IncompleteBeta( alpha_, beta_, x );
   }


   /// <summary>
   /// Calculates the point at which the cumulative distribution function of
   /// the beta distribution is equal to <paramref name="p"/>.
   /// </summary>
   /// <param name="p">Probability corresponding to the returned point.</param>
   /// <returns>The point at which the CDF of the beta distribution is equal
   /// to <paramref name="p"/>.</returns>
   public override double InverseCDF( double p )
   {
      // An out-of-range probability returns NaN here instead of throwing. The binomial
      // distribution throws in the same case.
      if ( p < 0 || p > 1 ) return Double.NaN; // invalid argument
      if ( p == 0 ) return 0;
      if ( p == 1 ) return 1;
      // The beta support is [0, 1], so the bracket search covers exactly that interval. The
      // endpoint probabilities are already answered above.
      return InverseCdfUsingBracket( p, 0.0, 1.0 );
   }
   
   #endregion

   #region ObjectImplementation

   public override void GetObjectData( SerializationInfo si, StreamingContext ctx )
   {
      si.AddValue( alphaName_, alpha_ );
      si.AddValue( betaName_, beta_ );
   }

   public override Object Clone()
   {
      // Going through the public constructor re-checks both parameters with the property setters.
      return new BetaDistribution( alpha_, beta_ );
   }

   public override String ToString()
   {
      return String.Format( "Beta distribution, alpha = {0}, beta = {1}", 
          alpha_, beta_ );
   }

   #endregion

   #region Private Fields

   /// <summary>
   /// These keys must match in GetObjectData and in the serialization constructor. Renaming one
   /// breaks reading previously stored data.
   /// </summary>
   const string alphaName_ = "alpha";
   const string betaName_ = "beta";

   // shape parameter
   private double alpha_;

   // shape parameter
   private double beta_;

   #endregion
}

} // namespace CenterSpace.NMath.Stats
