using System;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;
namespace CenterSpace.NMath.Stats
{
	/// <summary>
	/// Represents the t distribution for the given degrees of freedom.
	/// </summary>
	[Serializable]
    public class TDistribution : ProbabilityDistribution, IRandomVariableMoments
	{
		private int degreesOfFreedom_;

        #region Constructors

        /// <summary>
        /// Constructor
		/// </summary>
		/// <param name="df">degrees of freedom</param>
        public TDistribution(int df)
		{
			DegreesOfFreedom = df;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <remarks>
		/// This constructor sets the degrees of freedom to 1. It is 
        /// provided to allow NMath distribution objects to be instantiated
        /// by the VS designer.
		/// </remarks>
		public TDistribution() : this( 1 ) {}

        #endregion

        #region Serialization
        private const string dfName_ = "degreesOfFreedom";

        public TDistribution(SerializationInfo si, StreamingContext ctx)
        {
            DegreesOfFreedom = si.GetInt32(dfName_);
        }
        #endregion

        /// <summary>
        /// Degrees of freedom
        /// </summary>
        public int DegreesOfFreedom 
		{ 
			get { return degreesOfFreedom_; } 
			set 
			{ 
				// Degrees of freedom must be positive; zero or less throws and leaves the old
				// value in place.
				if( value <= 0 ) 
				{
                    String error = String.Format(
                        "Expected positive degrees of freedom in TDistribution, found df = {0}.",
                        value);
                    throw new InvalidArgumentException(error);
				}
				degreesOfFreedom_ = value; 
			} 
		}

		/// <summary>
		/// Mean of the distribution.
		/// </summary>
		public double Mean 
		{
			get 
			{ 
				// The mean exists only for df of 2 or more.
				if( degreesOfFreedom_ < 2 ) return Double.NaN;
				else return 0;
			}
		}

		/// <summary>
		/// Variance of the distribution.
		/// </summary>
		public double Variance 
		{
			get 
			{ 
				// The variance is finite only for df above 2; df 5 gives 5/3.
				if( degreesOfFreedom_ < 3 ) return Double.NaN;
				else return ((double)degreesOfFreedom_ / 
                    (double)(degreesOfFreedom_ - 2));
			}
		}

		/// <summary>
		/// Skewness of the distribution.
		/// </summary>
		public double Skewness { get { return 0; } }

		/// <summary>
		/// Kurtosis of the distribution.
		/// </summary>
		public double Kurtosis 
		{
			get 
			{ 
				// Excess kurtosis 6/(df-4) needs df above 4; df 10 gives 1.
				if( degreesOfFreedom_ < 5 ) return Double.NaN;
				else return (6.0 / (double)(degreesOfFreedom_ - 4));
			}
		}

        /// <summary>
        /// Probability density function.
        /// </summary>
        /// <remarks>
        /// Returns the probability density function, <c>f(t)</c>,
        /// for the t distribution.
        /// </remarks>
        public override double PDF(double t)
        {
            double v = degreesOfFreedom_;
            // With v = 1 and t = 0, m1 is 1 and m2 is Beta(0.5,0.5) = pi, giving 1/pi.
            double m1 = Math.Pow(v / (v + t * t), (1.0 + v) / 2.0);
            double m2 = Math.Sqrt(v) * StatsFunctions.Beta(0.5 * v, 0.5);
            return m1 / m2;
        }

        /// <summary>
        /// Cumulative distribution function.
        /// </summary>
        /// <returns>
        /// Returns the lower tail area defined by the given t-value
        /// based on the distribution's degrees of freedom.
        /// </returns>
        /// <remarks>
        /// This function computes the area under the t distribution
        /// curve from negative infinity to <c>z</c>.
        /// </remarks>
        public override double CDF(double z)
        {
            double nu = degreesOfFreedom_;
            double half_nu = nu / 2.0;
            double x = nu / (nu + z * z);
            // The regularized incomplete beta gives the two-sided tail; for z = 0, x is 1 and the
            // result is 0.5.
            double result = 1.0 - 0.5 * StatsFunctions.IncompleteBeta(half_nu, 0.5, x);
            // Symmetry about zero gives the lower tail for negative z.
            return z >= 0 ? result : 1.0 - result;
        }

		/// <summary>
		/// Inverse cumulative distribution function.
		/// </summary>
		/// <param name="p">probability.</param>
		/// <returns>
		/// Returns the value t at which the cumulative distribution 
        /// equals the given probability. This is the inverse function for <c>CDF</c>.
		/// </returns>
		/// <remarks><para>
        /// Computes the inverse CDF of the t distribution using a 
        /// bracketing technique.</para>
        /// <para>
        /// The technique works by expanding an interval until it is 
        /// bracketed. It starts with the assumption that the inverse 
        /// CDF value is greater than 0 and then after computing the 
        /// intervals 2 bounds, checks if the inverse CDF value is 
        /// contained within. If not, then it expands the interval 
        /// further and checks again.</para>
        /// <para>
        /// When the inverse CDF value is bracketed within the given 
        /// interval, then classic bisection is used to reduce the 
        /// interval to a suitable small width. Then linear
        /// interpolation is used to compute a refined estimate of 
        /// the point where the cdf is equal to probability p.</para>
		/// </remarks>
        /// <example>
        /// <para>The following table shows examples for various t(df)
        /// distributions of the values for <c>t</c> such that
        /// the probability of observing a value less than or equal to
        /// t is 0.9.</para>
        /// <para>
        /// <list type="table">
        /// <item>
        /// <term>df = 5</term>
        /// <description>1.475884</description>
        /// </item>
        /// <item>
        /// <term>df = 10</term>
        /// <description>1.372184</description>
        /// </item>
        /// <item>
        /// <term>df = 20</term>
        /// <description>1.325341</description>
        /// </item>
        /// <item>
        /// <term>df = 50</term>
        /// <description>1.298714</description>
        /// </item>
        /// <item>
        /// <term>df = 100</term>
        /// <description>1.290075</description>
        /// </item>
        /// <item>
        /// <term>df = 500</term>
        /// <description>1.282763</description>
        /// </item>
        /// </list>
        /// </para>
        /// </example> 
        public override double InverseCDF(double p)
        {
            // Probabilities outside [0,1] give NaN instead of throwing.
            if (p < 0 || p > 1) return Double.NaN;
            if (p == 0) return Double.NegativeInfinity;
            if (p == 1) return Double.PositiveInfinity;
            double x = 0.0;
            // Variance is infinite or undefined for df 1 and 2, so sqrt(3) is used as a fixed
            // width.
            double width = DegreesOfFreedom > 2 ? Math.Sqrt(Variance) : Math.Sqrt(3);
            // Each step is fifteen widths; df 10 steps by 15 * sqrt(1.25), about 16.8.
            double dt = 15 * width;

            double cdf = CDF(x);
            double a, b;
            // The search moves from zero toward the side where the CDF crosses p, so [a, b] always
            // brackets p with b - a equal to dt.
            if (cdf > p)
            {
                while (cdf > p)
                {
                    x -= dt;
                    cdf = CDF(x);
                }
                b = x + dt;
                a = x;
            }
            else
            {
                while (cdf < p)
                {
                    x += dt;
                    cdf = CDF(x);
                }
                b = x;
                a = x - dt;
            }
            return InverseCdfUsingBracket(p, a, b);
        }

        public override void GetObjectData(SerializationInfo si, StreamingContext ctx)
        {
            si.AddValue(dfName_, degreesOfFreedom_);
        }

		/// <summary>
		/// A copy of this
		/// </summary>
		/// <returns>Copy of this</returns>
        public override Object Clone()
        {
            return new TDistribution(degreesOfFreedom_);
        }

        /// <summary>
        /// A string description.
        /// </summary>
        /// <returns>A string describing this.</returns>
        public override string ToString()
        {
            return String.Format("t distribution, degrees of freedom = {0}", degreesOfFreedom_);   
        }
    }
}
