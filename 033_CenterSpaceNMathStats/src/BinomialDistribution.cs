using System;
using System.Runtime.Serialization;

using Math = System.Math;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{

/// <summary>
/// A class to represent the binomial distribution.
/// </summary>
/// <remarks> <para> <c>BinomialDistribution</c> can be used to represent a
/// random trial with success probability <c>P</c>. If
/// <c>Probability(success) = p</c>, then the probability after <c>n</c>
/// independent trials of success exactly <c>k</c> times is</para>
/// <code>
///   nCk p^k q^(n-k)
/// </code> <para>for <c>k = 0, 1, 2, ..., n</c>.  This class implements the
/// binomial distribution for a fixed total number of trials <c>n</c>.</para>
/// </remarks>
[Serializable]
public class BinomialDistribution 
   : ProbabilityDistribution, IRandomVariableMoments
{
   /// <summary>
   /// Constructs a binomial distribution with two trials and probability of
   /// success 0.5.
   /// </summary>
   public BinomialDistribution() : this( 2, 0.5 ) {}

   /// <summary>
   /// Constructs a binomial distribution with the given number of trials and
   /// probability of success.
   /// </summary>
   public BinomialDistribution( int n, double p ) 
   {
      // check for valid arguments
      if ( n < 0 ) 
      {
         string msg = "Total number of trials must be >=0 in " +
            "BinomialDistribution.";
         // Zero trials is allowed, which gives a point mass at 0.
         throw new InvalidArgumentException( msg );
      }
      // Both 0 and 1 are accepted. In either case the variance is zero, so Skewness and Kurtosis
      // divide by zero and return an infinity or NaN.
      if ( p < 0.0 || p > 1.0 )
      {
         string msg = "Probability of success in BinomialDistribution must " +
            "be >= 0 and <= 1";
         throw new InvalidArgumentException( msg );
      }

      // set values
      n_ = n;
      p_ = p;
   }

   /// <summary>
   /// Copy constructor for internal use only.
   /// </summary>
   /// <param name="si">An object holding serialized data.</param>
   /// <param name="ctx">The serialization context.</param>
   public BinomialDistribution( SerializationInfo si, StreamingContext ctx )
   {
      // Deserialized values skip the range checks in the N and P setters.
      n_ = si.GetInt32( nName_ );
      p_ = si.GetDouble( pName_ );
   }

    #region BinomialDistribution Properties

   /// <summary>
   /// Gets or sets the total number of trials <c>n</c> to be
   /// used in this distribution.
   /// </summary>
   /// <exception cref="InvalidArgumentException">If the value is
   /// negative.</exception>
   public int N
   {
      get
      {
         return n_;
      }
         
      set
      {
         if ( value < 0 ) 
         {
            string msg = "Total number of trials must be >=0 in " +
               "BinomialDistribution.";
            throw new InvalidArgumentException( msg );
         }
         else 
         {
             n_ = value;
         }
      }
   }

   /// <summary>
   /// Gets or sets the probability of success of a single trial.
   /// </summary>
   /// <exception cref="InvalidArgumentException">If the value is
   /// not between 0 and 1 inclusive.</exception>
   public double P 
   {
      get
      {
         return p_;
      }

      set 
      {
         if ( value < 0.0 || value > 1.0 ) 
         {
            string msg = "Probability of success in BinomialDistribution must " + 
               "be >= 0 and <= 1";
            throw new InvalidArgumentException( msg );
         }
         else 
         {
             p_ = value;
         }
      }
   }

   /// <summary>
   /// Gets the mean of the binomial distribution.
   /// </summary>
   /// <remarks>For a random variable with binomial distribution, this is the
   /// expected value, that is </remarks>
   /// <code>
   ///   Mean = N * P
   /// </code>
   public double Mean 
   { 
      get 
      {

         return n_ * p_;
      }
   }

   /// <summary>
   /// Gets the variance of the binomial distribution.
   /// </summary>
   /// <remarks>The variance is defined by</remarks>
   /// <code>
   ///   Variance = N * P * (1 - P)
   /// </code>
   public double Variance 
   { 
      get 
      {

         return n_ * p_ * (1 - p_);
      }
   }

   /// <summary>
   /// Gets the skewness of the binomial distribution.
   /// </summary>
   /// <remarks>This is a measurement of the "pinch" of the PDF. If the
   /// random variable is x1, x2, x3, ..., then </remarks>
   /// <code>
   ///   Skewness = E[ (x - E[x])^3 ] / Variance^1.5 
   /// </code>
   /// <para>A value which is negative indicates more pinch to the left and a
   /// positive value indicates more pinch to the right.</para>
   public double Skewness 
   {
      get
      {
         // With Variance = n*p*(1-p), this is (1-2p)/sqrt(npq). For example, n = 10 and p = 0.2
         // give 0.6/sqrt(1.6), which is about 0.474.
         return (1 - 2 * p_) / Math.Sqrt(Variance);
      }
   }

   /// <summary>
   /// Gets the kurtosis of the binomial distribution.
   /// </summary>
   /// <remarks>This is a measurement of the "height" of the PDF. If the random
   /// variable is x1, x2, x3, ..., then </remarks>
   /// <code>
   ///   Kurtosis = E[ (x - E[x])^4 ] / Variance^2 
   /// </code>
   public double Kurtosis 
   {
      get
      {
         // This is the excess kurtosis (1 - 6pq)/(npq). For n = 10 and p = 0.5 it gives (1 -
         // 1.5)/2.5 = -0.2.
         return (1 - 6 * p_ * (1-p_ ) ) / Variance;
      }
   }
      
   #endregion

   #region BinomialDistribution Methods


   /// <summary>
   /// Calculates the binomial probability density function (PDF) at
   /// <paramref name="x"/>.
   /// </summary>
   /// <param name="x">The point at which the PDF is to be calculated.</param>
   /// <exception cref="InvalidArgumentException">If x is less than zero or
   /// greater than the number of trials.</exception>
   /// <remarks>If <c>X</c> is a binomial random variable then the PDF is given
   /// by</remarks>
   /// <code>
   ///   PDF(k) = nCk * P^k * (1 - P)^(n - k)
   /// </code>
   /// <para>where <c>P</c> is the probability of success of a single trial and
   /// <c>nCk</c> is n choose k.</para>
   public override double PDF( double x ) 
   {
      // check for valid arguments
      if ( x < 0.0 || x > n_ ) 
      {
         // An x outside [0, N] throws here, where the beta PDF returns 0 in the same situation.
         string msg = "Bad x in binomial PDF function. x must be >= 0 and " +
            "<= N.";
         throw new InvalidArgumentException( msg );
      }

      // if not an integer then return 0
      int k = (int)Math.Floor( x );
      // A binomial variable only takes integer values, so any x with a fractional part has
      // probability 0. For example, x = 2.5 gives 0.
      if ( k != x ) return 0.0;

      // This sums the logarithms of the binomial coefficient and the two powers, so large n
      // neither overflows the coefficient nor underflows the powers.
      double logPdf = LogBinomial( n_, k ) +
         ( k == 0 ? 0.0 : k * Math.Log( p_ ) ) +
         ( n_ - k == 0 ? 0.0 : ( n_ - k ) * Math.Log( 1 - p_ ) );
      return Math.Exp( logPdf );
   }

   private static double LogBinomial( int n, int k )
   {
      int m = Math.Min( k, n - k );
      double sum = 0.0;
      for ( int i = 1; i <= m; i++ )
      {
         sum += Math.Log( n - m + i ) - Math.Log( i );
      }
      return sum;
   }

   /// <summary>
   /// Calculates the binomial cumulative distribution function (CDF) at
   /// <paramref name="x"/>.
   /// </summary>
   /// <param name="x">The point at which the PDF is to be calculated.</param>
   /// <exception cref="InvalidArgumentException">If x is less than zero or
   /// greater than the number of trials.</exception>
   /// <remarks>If <c>X</c> is a binomial random variable then the CDF is given
   /// by</remarks>
   /// <code>
   ///   CDF(k) = Prob { X &lt;= k }
   /// </code>
   public override double CDF( double x )
   {
      if ( x < 0.0 || x > n_ )
      {
         string msg = "Bad x in binomial CDF function. x " +
            "must be >= 0 and <= N.";
         throw new InvalidArgumentException( msg );
      }

      // At x = 0 only the no-success outcome counts, so the result is q^n. Handling it here keeps
      // the incomplete beta call away from the x = 0 boundary.
      if ( x == 0.0 ) return Math.Pow( 1 - p_, n_ );
      // Returning 1 at x = N avoids a second beta parameter of n - x = 0, which would be invalid.
      if ( x == n_ ) return 1.0;

      // This uses the identity P(X <= k) = 1 - Ibeta(k+1, n-k, p). A non-integer x is
      // floored first.
      x = Math.Floor( x );
      return 1.0 - StatsFunctions.IncompleteBeta( x + 1.0, n_ - x, p_ );
   }

   /// <summary>
   /// Calculates the binomial inverse CDF at <paramref name="p"/>.
   /// </summary>
   /// <param name="p">The probability corresponding to the returned point.</param>
   public override double InverseCDF( double p )
   {
      if ( p < 0 || p > 1 )
      {
         throw new InvalidArgumentException(
            "Bad p in binomial InverseCDF function. p must be >= 0 and <= 1." );
      }

      if ( p == 0 ) return 0;
      // A probability of 1 is reached only at the full count of successes.
      if ( p == 1 ) return n_;
      double x = InverseCdfUsingBracket( p, 0, n_ );
      int xfloor = (int)Math.Floor( x );

      // If x is close to an integer then return this integer
      if ( x - xfloor < ProbabilityDistribution.MACHINE_EPSILON )
      {
         x = xfloor;
      }
      // Otherwise return the ceiling of x
      else
      {
         x = Math.Ceiling( x );
      }

      return x;
   }
      
   #endregion

   #region Object Implementation

   public override void GetObjectData( SerializationInfo si, 
                                       StreamingContext ctx )
   {
      si.AddValue( nName_, n_ );
      si.AddValue( pName_, p_ );
   }

   public override Object Clone() 
   {
      // The default constructor validates its own parameters. The fields are then copied directly,
      // so the copy skips validation.
      BinomialDistribution newObject = new BinomialDistribution();
      newObject.n_ = n_;
      newObject.p_ = p_;
      return newObject;
   }

   public override String ToString() 
   {
      return String.Format( "Binomial distribution, n = {0}, p = {1}", n_, p_ );
   }

   #endregion

   #region Private Fields

   // Serialization identifiers for binomial distribution.

   private const string nName_ = "n";
   private const string pName_ = "p";

   // number of trials
   private int n_;

   // probability of success
   private double p_;

   #endregion
}

} // namespace CenterSpace.NMath.Stats
