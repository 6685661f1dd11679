using System;
using System.Runtime.Serialization;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
	/// <summary>
	/// Represents the negative binomial distribution.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The negative binomial distribution is associated with the following type of 
	/// experiment:
	/// </para>
	/// <para>
	/// A coin that has probability <c>P</c> of "heads" is tossed repeatedly until it 
	/// comes up "heads" <c>N</c> for the n<superscript>th</superscript> time, <c>N </c>
	/// being an integer. The number of tails tossed before the <c>N</c>th head is 
	/// designated by the discrete random variable <c>x</c>. The negative binomial 
	/// distribution is the probability distribution of <c>x</c>.
	/// </para>
	/// <para>
	/// Mean, standard deviation, skewness, and kurtosis:
	/// </para>
	/// <para>
	/// Mean = N(1 - P)/P
	/// </para>
	/// <para>
	/// Standard Deviation = 1/P * Sqrt(N(1 - P)) 
	/// </para>
	/// <para>
	/// Skewness = (2 - P)/Sqrt(N(1 - P))
	/// </para>
	/// <para>
	/// Kurtosis = (6(1 - P) + P<superscript>2</superscript>)/(N(1 - P)).
	/// </para>
	/// </remarks>
	[Serializable]
	public class NegativeBinomialDistribution : ProbabilityDistribution, IRandomVariableMoments
	{
		#region Constructors
		
		/// <summary>
		/// Represents a negative binomial distribution with param
		/// <paramref>n</paramref> = 2, <paramref>p</paramref> = 0.5.
        /// </summary>
		public NegativeBinomialDistribution()
			: this(2, 0.5)
		{
		}
		
		/// <summary>
		/// Represents a negative binomial distribution with param
		/// <paramref>n</paramref> and <paramref>p</paramref>.
        /// </summary>
		/// <param name="n">The number of successes.</param>
		/// <param name="p">The probability of success.</param>
        /// <exception cref="InvalidArgumentException">
        /// If <paramref>n</paramref> &lt; 0.
        /// </exception>
		/// <exception cref="InvalidArgumentException">
        /// If <paramref>p</paramref> &lt; 0 or &gt; 1.
		/// </exception>
        public NegativeBinomialDistribution(int n, double p)
        {
            // n = 0 is accepted.
            if (n < 0) 
			{
                throw new InvalidArgumentException(
					"Number of sucesses must be >=0 in NegativeBinomialDistribution.");
			}
			
            // Both endpoints are accepted. With p = 0 the Mean and Variance divide by zero and
            // give infinity, or NaN when n is 0.
            if (p < 0 || p > 1) 
			{
                throw new InvalidArgumentException(
					"Probability of success in NegativeBinomialDistribution must " +
					"be >= 0 and <= 1");
			}
			
			n_ = n;
			p_ = p;
        }
		
		/// <summary>
		/// Deserialization constructor.
		/// </summary>
		/// <param name="si">Serialization info.</param>
		/// <param name="ctx">Streaming context.</param>
		public NegativeBinomialDistribution( SerializationInfo si, StreamingContext ctx )
		{
			// Values are taken as stored, without the range checks, and the keys must match
			// GetObjectData.
			n_ = si.GetInt32( nName_ );
			p_ = si.GetDouble( pName_ );
		}
		
		#endregion	// Constructors

		#region Properties
		
		/// <summary>
		/// Gets or sets the n parameter.
		/// </summary>
		/// <exception cref="InvalidArgumentException">
        /// If <paramref>value</paramref> &lt; 0.
        /// </exception>
        public int N
		{
			get { return n_; }
			set
			{
	            if (value < 0) 
				{
					throw new InvalidArgumentException(
						"Number of successes must be >=0 in NegativeBinomialDistribution.");
				}
				n_ = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the p parameter.
		/// </summary>
		/// <exception cref="InvalidArgumentException">
		/// If <paramref>value</paramref> &lt; 0 or &gt; 1.
		/// </exception>
		public double P
		{
			get { return p_; }
			set
			{
				if (value < 0 || value > 1) 
				{
					throw new InvalidArgumentException(
						"Probability of success in NegativeBinomialDistribution must " +
						"be >= 0 and <= 1");
				}
				p_ = value;
			}
		}
		
		/// <summary>
		/// Gets the mean.
		/// </summary>
		/// <value>The mean.</value>
		public double Mean
		{
			// For example, n 2 and p 0.5 give a mean of 2 and a variance of 4.
			get { return n_ * (1.0 - p_)/p_; }
		}
		
		/// <summary>
		/// Gets the variance.
		/// </summary>
		/// <value>The variance.</value>
		public double Variance
		{
            get { return n_ * (1.0 - p_)/(p_ * p_); }
		}
		
		/// <summary>
		/// Gets the skewness.
		/// </summary>
		/// <value>The skewness.</value>
		public double Skewness
		{
			// For example, n 2 and p 0.5 give 1.5 / 1 = 1.5. When p is 1 the denominator is 0.
			get { return (2 - p_) / Math.Sqrt(n_ * (1 - p_)); }
		}
		
		/// <summary>
		/// Gets the kurtosis.
		/// </summary>
		/// <value>The kurtosis.</value>
		public double Kurtosis
		{
			// For example, n 2 and p 0.5 give (3 + 0.25) / 1 = 3.25.
			get { return (6 * (1 - p_) + p_ * p_) / (n_ * (1 - p_)); }
		}
		#endregion	// Properties

		#region Methods
		/// <summary>
		/// Returns the value of the probability mass function at a specified 
		/// value of <paramref>x</paramref>.
		/// </summary>
		/// <param name="x"> The independent parameter of the probability distribution.</param>
		/// <exception cref="InvalidArgumentException">
		/// If <paramref>x</paramref> is less than zero.
		/// </exception>
        /// <remarks>
		/// <para>
		/// The probability mass function of the negative binomial distribution is
		/// given by:
		/// </para>
		/// <para>
		/// f(k) = Binomial(k + n - 1, k) * p<superscript>n</superscript> * (1 - p)<superscript>k</superscript>
		/// </para>
		/// </remarks>
		/// <returns>The probability distribution value</returns>
		public override double PDF(double x)
		{
			// Negative x throws rather than returning zero mass.
			if (x < 0) 
			{
				throw new InvalidArgumentException(
					"Bad x in negative binomial PDF function. x must be >= 0.");
			}
			
			int iX = (int)Math.Floor(x);
			
			// Non-integer x has zero mass. When p is 1 all mass is at 0, so any x above 0
			// returns 0 here.
			if (iX != x) return 0.0;
			else if (p_ == 1 && iX > 0) return 0.0;
			else 
			{
				// p^n and (1 - p)^x come from the formula in the remarks. The coefficient is 1
				// at x = 0 for every n; StatsFunctions.Binomial would give 0 there when n < 2.
				return (iX == 0 ? 1.0 : StatsFunctions.Binomial(iX + n_ - 1, iX)) * Math.Pow(p_, n_) * 
					   Math.Pow(1 - p_, iX);
			}
		}
		
		/// <summary>
		/// Returns the value of the cumulative distribution function at a specified 
		/// value of <paramref>x</paramref>.
		/// </summary>
		/// <param name="x">The value at which to evaluate the cumulative
		/// distribution function.</param>
		/// <returns><c>P(X &lt;= x)</c> </returns>
		/// <exception cref="InvalidArgumentException">
		/// If <paramref>x</paramref> is less than zero.
		/// </exception>
		public override double CDF(double x)
        {
            if (x < 0) throw new InvalidArgumentException("Bad x in negative binomial CDF function. x must be >= 0.");
			
            // The CDF sums every integer from 0 to floor(x), so its cost grows linearly with x.
            int iX = (int)Math.Floor(x);
            double tmp = 0.0;
            for (int i = 0; i <= iX; i++)
            {
                // Only whole numbers are passed here, so the non-integer branch of PDF is never
                // taken.
                tmp += PDF((double)i);
            }
            return tmp;
        }
		
		/// <summary>
		/// Returns the inverse of the cumulative distribution function at a specified 
		/// probability value <paramref>p</paramref>.
		/// </summary>
		/// <param name="p">The probability value.</param>
		/// <returns>The inverse of the cumulative distribution function.</returns>
		/// <exception cref="InvalidArgumentException">
		/// If <paramref>p</paramref> &lt; 0 or &gt; 1.
		/// </exception>
		/// <exception cref="NoConvergenceException">
		/// If calculation failed to produce a result within a reasonable tolerance.
		/// </exception>
		/// <remarks>
		/// <para>
		/// The inverse cumulative distribution function <c>F&#8722;</c> is such that if 
		/// <c>x=InverseCDF(p)</c>, then <c>P(X &lt;= x) = p</c>.
		/// </para>
		/// </remarks>
		public override double InverseCDF(double p)
		{
            // Unlike the logistic distribution, an out-of-range p throws here.
            if (p < 0 || p > 1) 
			{
                throw new InvalidArgumentException(
					"Bad p in negative binomial InverseCDF function. " +
				    "p must be >= 0 and <= 1.");
			}
            else if (p == 0)
            {
                // p = 0 maps to 0, the lowest point of the support.
                return 0;
            }
            else if (p == 1)
            {
                return Double.PositiveInfinity;
            }
            else
            {
                // The search starts at the mean, which may be fractional; CDF floors it. It walks
                // up one unit at a time until the CDF reaches p. If the CDF at the mean already
                // reaches p, the mean itself becomes the upper bound.
                if (p_ == 0)
                    return n_ == 0 ? 0 : Double.PositiveInfinity;
                double xi = Mean;
                double tmpp = CDF(xi);
                while (tmpp < p)
                {
                    xi++;
                    tmpp = CDF(xi);
                }
				
                double upperBound = xi;
				
                // The lower bound is always 0.
                double dxi = 	InverseCdfUsingBracket(p, (double)(0), 
					upperBound);
                // A discrete quantile must be a whole number. A result within MACHINE_EPSILON
                // above an integer is taken as that integer; anything else rounds up, so 3.4 gives
                // 4.
                int iDxi = (int)Math.Floor(dxi);
                if (dxi - iDxi < MACHINE_EPSILON)
                    return iDxi;
                else
                    return Math.Ceiling(dxi);
            }
		}
		
		#region ISerializable Members
		
		/// <summary>
		/// Serializes this object.
		/// </summary>
		/// <param name="si">Serialization info.</param>
		/// <param name="ctx">Streaming context.</param>
		public override void GetObjectData( SerializationInfo si, StreamingContext ctx)
		{
			si.AddValue( nName_, n_ );
			si.AddValue( pName_, p_ );
		}
		
		#endregion ISerializable Members
		
		#region ICloneable Members

		/// <summary>
        /// Return a deep copy of this <see cref="NegativeBinomialDistribution"/>.
		/// </summary>
		/// <returns>A deep copy of this distribution.</returns>
		public override object Clone()
		{
			// The default constructor sets n 2 and p 0.5, which are overwritten at once. The
			// fields are copied directly, so the setter checks do not run.
			NegativeBinomialDistribution that = new NegativeBinomialDistribution();
			that.n_ = n_;
			that.p_ = p_;
			return that;
		}
		
		#endregion
		
    #region Object overrides

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="System.Object"/>.
		/// </summary>
		/// <returns>A string conaining the class name and parameters.</returns>
		public override string ToString()
		{
			return String.Format("Negative binomial distribution, n = {0}, p = {1}", n_, p_);
		}

		#endregion Object overrides

		#endregion Methods
		#region Private Data
		/// <summary>
		/// These keys are shared by GetObjectData and the deserialization constructor.
		/// </summary>
		private const string nName_ = "n";
		private const string pName_ = "p";
		private int n_;
		private double p_;
		#endregion	// Private Data
	}
}
