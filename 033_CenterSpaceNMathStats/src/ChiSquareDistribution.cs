using System;
using System.Runtime.Serialization;

using Math = System.Math;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{



/// <summary>
/// Represents a continuous distribution with one paramater, its degrees of
/// freedom.
/// </summary>
/// <remarks>
/// <para>Chi-square distribution is used in goodness-of-fit-tests and other
/// statistical tests.</para>
/// <para>For a random variable, <c>X</c>, with degrees of freedom, <c>df</c>,
/// the probability density function (PDF) and cumulative distribution function
/// (CDF), are given by:</para>
/// <code>
/// PDF(x) = (1/ ( 2^(df/2) * Gamma(df/2) ) ) * x^((df-2)/2) * exp(-x/2)
///
/// CDF(x) = Igamma( df/2, x/2, 1/Gamma(df/2) )
///
///        = Gamma( df/2 , x/2 ) / Gamma( df/2 ) 
/// </code>
/// <para>where <c>Gamma( a, x )</c> is the incomplete gamma function and
/// <c>Gamma( df/2 )</c> is the complete function evaluated at <c>df/2</c>.
/// </para>
/// </remarks>
[Serializable]
public class ChiSquareDistribution 
  : ProbabilityDistribution, IRandomVariableMoments
{
   public ChiSquareDistribution() : this( 1 ) {}

   public ChiSquareDistribution( double df ) 
   {
      // Setting the value through the property validates df and also updates the inner gamma
      // distribution's Alpha, so the two always agree.
      DegreesOfFreedom = df;
   }

   /// <summary>
   /// Copy constructor for internal use only.
   /// </summary>
   /// <param name="si">An object holding serialized data.</param>
   /// <param name="ctx">The serialization context.</param>
   public ChiSquareDistribution( SerializationInfo si, StreamingContext ctx )
   {
      // Unlike the other distributions, deserialization here goes through the property. This is
      // required, because only the setter updates the inner gamma distribution.
      DegreesOfFreedom = si.GetDouble( dfName_ );
   }

    #region ChiSquareDistribution Properties

   /// <summary>
   /// Gets or sets the degrees of freedom for the chi-square distribution.
   /// </summary>
   /// <value>The degrees of freedom for the chi-square distribution.</value>
   /// <exception cref="InvalidArgumentException">If value is non-positive.
   /// </exception>
   public double DegreesOfFreedom
   {
      get 
      {
         return df_;
      }

      set 
      {
         if ( value <= 0.0 )
         {
            string msg = String.Format( "Expected positive degrees of freedom" +
                " in ChiSquareDistribution, found df = {0}.", value );
            throw new InvalidArgumentException(msg);
         }

         df_ = value;
         // Chi-square(df) is Gamma(shape df/2, scale 2). PDF, CDF and InverseCDF all delegate to
         // that gamma distribution, so its shape must follow df.
         distribution_.Alpha = df_ / 2.0;
       }
   }

   /// <summary>
   /// Gets the mean of the chi-square distribution.
   /// </summary>
   /// <remarks>For a random variable with chi-square distribution, this is the
   /// expected value.</remarks>
   public double Mean 
   {
      get 
      {
         return df_;
      }
   }

   /// <summary>
   /// Gets the variance of the chi-square distribution.
   /// </summary>
   /// <remarks>For a random variable with chi-square distribution, the variance
   /// is defined to be </remarks>
   /// <code>
   ///   Variance = 2 * df
   /// </code>
   public double Variance 
   {
      get
      {
         return 2 * df_;
      }
   }

   /// <summary>
   /// Gets the skewness of the chi-square distribution.
   /// </summary>
   /// <remarks>This is a measurement of the "pinch" of the PDF. If the
   /// random variable is x1, x2, x3, ..., then </remarks>
   /// <code>
   ///   Skewness = E[ (x - E[x])^3 ] / Variance^1.5 
   /// </code>
   public double Skewness 
   {
      get 
      {
         // For example, df = 2 gives sqrt(4) = 2.
         return Math.Sqrt( 8 / df_ );
      }
   }

   /// <summary>
   /// Gets the kurtosis of the chi-square distribution.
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
         // This is the excess kurtosis. For example, df = 3 gives 4.
         return 12 / df_;
      }
   }
   
   #endregion

   #region Chi-Square Distribution Methods


   /// <summary>
   /// Gets the PDF (probability density function) at double value
   /// <paramref name="x"/>.
   /// </summary>
   /// <param name="x">The point at which the PDF will be evaluated.</param>
   /// <remarks>
   /// If <c>X</c> is a random variable with chi-square distribution, the value
   /// of its PDF at a point <paramref name="x"/> is given by:
   /// <code>
   ///   PDF(x) = (1/ ( 2^(df/2) * Gamma(df/2) ) ) * x^((df-2)/2) * exp(-x/2)
   /// </code>
   /// <para>where <c>Gamma</c> is the gamma function.</para>
   /// </remarks>
   public override double PDF( double x )
   {
       return distribution_.PDF( x );
   }

   /// <summary>
   /// Gets the CDF (cumulative distribution function) at double value
   /// <paramref name="x"/>.
   /// </summary>
   /// <param name="x">The point at which the CDF will be evaluated.</param>
   /// <remarks>If <c>X</c> is a random variable with chi-square distribution,
   /// the value of its CDF at a point <paramref name="x"/> is given by:
   /// <code>
   ///   CDF(x) = Igamma( df/2, x/2, 1/Gamma(df/2) )
   ///
   ///          = Gamma( df/2 , x/2 ) / Gamma( df/2 ) 
   /// </code>
   /// <para>where <c>Gamma( a, x )</c> is the incomplete gamma function and
   /// <c>Gamma( df/2 )</c> is the complete function evaluated at <c>df/2</c>.
   /// </para>
   /// </remarks>
   public override double CDF( double x )
   {
      return distribution_.CDF( x );
   }

   /// <summary>
   /// Calculates the point at which the cumulative distribution function of
   /// the chi-square distribution is equal to <paramref name="p"/>, where
   /// <paramref name="p"/> is a probability.
   /// </summary>
   /// <param name="p">The probability corresponding to the returned point.</param>
   public override double InverseCDF( double p )
   {
      return distribution_.InverseCDF( p );
   }
   
   #endregion

   #region Object implementation

   public override void GetObjectData( SerializationInfo si, StreamingContext ctx )
   {		
      si.AddValue( dfName_, df_ );
   }

   public override Object Clone()
   {
      return new ChiSquareDistribution( df_ );
   }
   
   public override String ToString() 
   {
      return String.Format( "Chi-square distribution, degrees of freedom = {0}", 
          df_ );
   }
   
   #endregion

   #region Private Fields

   /// <summary>
   /// This key is read back in the serialization constructor. Only df is stored, because the gamma
   /// distribution is rebuilt from it.
   /// </summary>
   private const string dfName_ = "degreesOfFreedom";

   /// <summary>
   /// This must be at least 1.
   /// </summary>
   private double df_;

   // internal gamma distribution
   private GammaDistribution distribution_ = new GammaDistribution( 1, 2 );

   #endregion
}
} // namespace CenterSpace.NMath.Stats
