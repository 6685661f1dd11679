using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

using CenterSpace.NMath.Core;
namespace CenterSpace.NMath.Stats
{
  /// <summary>
  /// Poisson Probability Distribution.
  /// </summary>
  /// <remarks>
  /// Distribution for random variables that sample the number of
  /// times some event occurs in a fixed interval of time, disperions, distance,
  /// area or volume.
  /// </remarks>
  [Serializable]
  public class PoissonDistribution : ProbabilityDistribution,
    IRandomVariableMoments
  {
    /// <summary>
    /// Creates a new <c>PoissonDistribution</c> instance with the specified
    /// mean. 
    /// </summary>
    /// <param name="lambda">Poisson distribution parameter.</param>
    public PoissonDistribution(double lambda)
    {
      // This assignment goes through the Mean setter, so a lambda of zero or less throws here.
      Mean = lambda;
    }
    /// <summary>
    /// Constructor supporting deserialization.
    /// </summary>
    public PoissonDistribution(SerializationInfo si, StreamingContext ctx)
    {
      // Deserialization bypasses the positivity check, so any stored value is accepted as it is.
      mean_ = si.GetDouble(meanName_);
    }
    #region Properties.
    /// <summary>
    /// The mean, or first moment of the Poisson distribution.
    /// </summary>
    /// <exception cref="InvalidArgumentException">
    /// If mean is less than or equal to zero.
    /// </exception>
    public double Mean
    {
      get
      {
        return mean_;
      }
      set
      {
        if (value <= 0)
        {
          string msg = string.Format(
            "Expected mean > 0 in " +
              "PoissonDistribution. Found mean = {0}", value);
          throw new InvalidArgumentException(msg);
        }
        mean_ = value;
      }
    }
    /// <summary>
    /// Get or sets the variance  of the distribution.
    /// </summary>
    /// <exception cref="InvalidArgumentException">
    /// Variance &lt;= zero.
    /// </exception>
    public double Variance
    {
      get
      {
        // For a Poisson distribution the variance equals lambda, so setting either property
        // changes the same field.
        return mean_;
      }
      set
      {
        if (value <= 0)
        {
          string msg = string.Format(
            "Expected variance > 0 in " +
              "PoissonDistribution. Found variance = {0}", value);
          throw new InvalidArgumentException(msg);
        }
        mean_ = value;
      }
    }
    /// <summary>
    /// Gets the skewness  of the distribution.
    /// </summary>
    public double Skewness
    {
      get
      {
        return 1 / Math.Sqrt(mean_);
      }
    }
    /// <summary>
    /// Gets the kurtosis of the distribution.
    /// </summary>
    public double Kurtosis
    {
      get
      {
        // This returns the excess kurtosis. Example: lambda 4 gives skewness 0.5 and kurtosis
        // 0.25.
        return 1 / mean_;
      }
    }
    #endregion
    #region ProbabilityDistribution method.
    /// <summary>
    /// Computes the probability density function of the distribution.
    /// </summary>
    /// <param name="x">The position in the distribution. Must be a whole
    /// number.</param>
    /// <returns>PDF at x</returns>
    public override double PDF( double x )
    {
      // Non-integer and negative positions have zero probability. The density is computed in log
      // space so that large counts do not overflow the factorial.
      int xPrime = (int) Math.Floor( x );
      if ( x < 0 || xPrime != x )
      {
        return 0;
      }
      double p =
        xPrime * Math.Log( mean_ ) - mean_ - StatsFunctions.GammaLn( xPrime + 1 );
      return Math.Exp( p );
    }
    /// <summary>
    /// The cumulative distribution function of the Poisson Distribution.
    /// </summary>
    /// <param name="x">The position in the distribution.</param>
    /// <returns>CDF at x.</returns>
    public override double CDF( double x )
    {
      if ( x < 0 )
        return 0;
      double xPrime = Math.Floor( x );
      // Small counts use the closed form. Example: lambda 2 at x = 1 gives e^-2 * 3, about 0.406.
      if ( xPrime == 0 )
        return Math.Exp( -mean_ );
      if ( xPrime == 1 )
        return Math.Exp( -mean_ ) * ( 1 + mean_ );
      // For larger counts the CDF is computed through the regularized incomplete gamma function on
      // floor(x) + 1.
      return 1d - StatsFunctions.IncompleteGamma( xPrime + 1, mean_ );
    }
    /// <summary>
    /// The inverse cumulative distribution function (the quantile function)
    /// for the poisson distribution.
    /// </summary>
    /// <param name="p">The probability to invert.</param>
    /// <returns>
    /// The position in the distribution corresponding to p, or NaN
    /// if p is not in [0,1].
    /// </returns>
    public override double InverseCDF( double p )
    {
      if ( p > 1 || p < 0 )
        return double.NaN;
      if ( p == 1 )
        return double.PositiveInfinity;
      if ( p == 0 )
        return 0;
      // start with the mean
      int pos = (int) Math.Ceiling( mean_ );
      double pTest = CDF( pos );
      if ( pTest == p )
        return pos;
      int left;
      int right;
      if ( pTest > p )
      {
        right = pos;
        left = 0;
      }
      else
      {
        // The search steps ahead by twice the starting position until the CDF reaches p, which
        // brackets the answer in the last step. Example: with the mean at 3, the step is 6 and the
        // probes are 9, 15, 21.
        int step = 2 * pos;
        while ( pTest < p )
        {
          pos += step;
          pTest = CDF( pos );
        }
        right = pos;
        left = pos - step;
      }
      double lowerBound = InverseCdfUsingBracket( p, left, right );
      int testLow = (int) Math.Floor( lowerBound );
      // The bracketed result is continuous. It is snapped down when it sits within machine epsilon
      // above an integer, otherwise rounded up to the next count.
      if ( lowerBound - testLow < MACHINE_EPSILON )
        return testLow;
      return Math.Ceiling( lowerBound );
    }
    #endregion
    #region Serialization members.
    /// <summary>
    /// Adds object data to the serialize info for use when serilaizing the
    /// object. Used by serialization infrastructure.
    /// </summary>
    /// <param name="si">Serialization Info.</param>
    /// <param name="ctx">Streaming Context.</param>
    [SecurityPermission( SecurityAction.Demand, SerializationFormatter = true )]
    public override void GetObjectData( SerializationInfo si, StreamingContext ctx )
    {
      si.AddValue( meanName_, mean_ );
    }
    #endregion Serialization members
    #region ICloneable Members
    /// <summary>
    /// Clones the instance method of <c>ICloneable</c>. Creates and returns a
    /// deep copy.
    /// </summary>
    /// <returns>A deep copy of this <c>PoissonDistribution</c>.</returns>
    public override object Clone()
    {
      return new PoissonDistribution( mean_ );
    }
    #endregion ICloneable Members
    #region Object overrides
    /// <summary>
    /// Prints out nice description of this distribution.
    /// </summary>
    /// <returns>Nice description.</returns>
    public override string ToString()
    {
      return string.Format( "Poisson distribution, lambda = {0}", mean_ );
    }
    #endregion Object overrides
    #region private members
    private const string meanName_ = "mean";
    private double mean_;
    #endregion private members
  }
}
