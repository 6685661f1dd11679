using System;
using System.Runtime.Serialization;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
	/// <summary>
	/// Represents a logistic probability distribution.
	/// </summary>
	/// <remarks>
	/// For more information see:
	/// <a target="_blank" href="http://mathworld.wolfram.com/LogisticDistribution.html">
	/// http://mathworld.wolfram.com/LogisticDistribution.html</a>.
	/// <para>
	/// The probability density function is given by:
    /// </para>
	/// <para>
	/// f(x) =  e<super>(x-&#181;)/&#963;</super> / 
	///         (&#963; (1 + e<super>(x-&#181;)/&#963;</super>)<super>2</super>) 
	///         -&#8734; &lt; x &lt; &#8734;, &#963; &gt; 0
	/// </para>
    /// </remarks>
	[Serializable]
	public class LogisticDistribution : ProbabilityDistribution, IRandomVariableMoments
	{

		#region Constructors

		/// <summary>
		/// Represents a logistic distribution with mean equal to the location the
		/// location parameter and standard deviation equal to <c>PI * </c>
		/// <paramref>scale</paramref><c>/ Sqrt(3)</c>.
		/// </summary>
		/// <param name="location">The location parameter.</param>
		/// <param name="scale">The scale parameter.</param>
        /// <exception cref="InvalidArgumentException">
        /// <paramref>scale</paramref> is not positive.
        /// </exception>
        public LogisticDistribution(double location, double scale)
        {
            // Scale is a divisor in both PDF and CDF, so 0 and negative values are rejected here.
            // The Scale setter repeats this check.
            if (scale <= 0) 
            {
                string msg = String.Format(
								 "Expected scale > 0 in LogisticDistribution. Found variance = {0}", 
								 scale);
                    throw new InvalidArgumentException(msg);
            }
			
			// Location has no restriction.
			loc_ = location;
			scale_ = scale;
 
        }

        /// <summary>
        /// Represents a logistic distribution with mean 0 and standard deviation
		/// <c>PI / Sqrt(3)</c>. The <c>scale</c> parameter is set to 1 and the
		/// <c>location</c> parameter is set to 0.
        /// </summary>
        public LogisticDistribution() : this(0, 1)
        {
        }
		
		/// <summary>
		/// Deserialization constructor
		/// </summary>
		/// <param name="si">Serialization info.</param>
		/// <param name="ctx">Streaming context.</param>
		public LogisticDistribution( SerializationInfo si, StreamingContext ctx )
		{
			// Values are taken as stored, and the key names must match GetObjectData.
			loc_ = si.GetDouble( locName_ );
			scale_ = si.GetDouble( scaleName_ );
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets or sets the location parameter.
		/// </summary>
		/// <value>The location parameter.</value>
		public double Location
		{
			get { return loc_; }
			set { loc_ = value; }
		}
		
		/// <summary>
		/// Gets or sets the scale parameter.
		/// </summary>
		/// <exception cref="InvalidArgumentException">
		/// If <paramref>value</paramref> is not positive.
		/// </exception>
		public double Scale
		{
			get { return scale_; }
			set
			{
				if (value <= 0)
				{
					string msg = String.Format(
						"Expected scale > 0 in LogisticDistribution. Found scale = {0}", 
						value);
					throw new InvalidArgumentException(msg);
				}			
				scale_ = value;
			}
		}
		
		/// <summary>
		/// Gets the mean.
		/// </summary>
		/// <value>
		/// The mean. Since the mean is equal to the location parameter, this
		/// property always returns <see cref="Location"/>.
		/// </value>
		public double Mean
		{
			get { return loc_; }
		}
		
		/// <summary>
		/// Gets the variance.
		/// </summary>
		/// <value>
		/// The variance.
		/// </value>
		public double Variance
		{
			// The variance is pi^2 * s^2 / 3. For example, scale 1 gives about 3.29, a standard
			// deviation of about 1.81.
			get { return Math.Pow(Math.PI, 2) * scale_ * scale_ / 3; }
		}
		
		/// <summary>
		/// Gets the skewness.
		/// </summary>
		/// <value>The skewness. Since this distribution is symmetric about the
		/// mean, its skewness is always zero.
		/// </value>
		public double Skewness
		{
			get { return 0; }
		}
		
		/// <summary>
		/// Gets the kurtosis.
		/// </summary>
		/// <value>
		/// The kurtosis. For this distribution the kurtosis does not depend on
		/// the parameters, so this property always returns <c>1.2</c>
		/// </value>
		public double Kurtosis
		{
			// 1.2 is the excess kurtosis, for which a normal distribution gives 0.
			get { return 1.2; }
		}
		
		#endregion Properties
        #region Methods
		
		/// <summary>
		/// Returns the probability distribution value at a specified <paramref>x</paramref>.
		/// </summary>
		/// <param name="x">The independent parameter of the probability distribution.</param>
		/// <returns>A <see cref="System.Double"/> value.</returns>
		/// <remarks>
		/// The probability distributions are known as 'probability density functions'
		/// for continuous distributions and 'probability mass function' for 
		/// discrete distributions.
		/// </remarks>
		public override double PDF(double x)
		{
			// When (x - location) / scale exceeds roughly 709, Math.Exp returns infinity and this
			// ratio becomes NaN.
			double tmp = Math.Exp((x - loc_)/scale_);
			
			return (tmp / (scale_ * Math.Pow(1 + tmp, 2)));
		}

		
		/// <summary>
		/// Returns the value of the cumulative distribution function at a specified 
		/// value of <paramref>x</paramref>.
		/// </summary>
		/// <param name="x">The value at which to evaluate the cumulative
		/// distribution function.</param>
		/// <returns><c>P(X &lt;= x)</c> </returns>
		/// <remarks>
		/// <para>
		/// For the logistic distribution, the cumulative distribution function is
		/// given by:
		/// </para>
		/// <para>
		/// F(x) = 1 / ( 1 + e<super>-(x-&#181;)/&#963;</super> )
		/// </para>
		/// </remarks>
		public override double CDF(double x)
        {
			// Overflow in Math.Exp only drives the result to 0 in the far left tail. The far right
			// tail tends to 1.
			return 1.0 / (1.0 + Math.Exp(-(x - loc_)/scale_));
        }
		
		/// <summary>
		/// Returns the inverse of the cumulative distribution function at a specified 
		/// probability value <paramref>p</paramref>.
		/// </summary>
		/// <param name="p">The probability value.</param>
		/// <returns>
		/// The inverse of the cumulative distribution function.
		/// </returns>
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
            // Out-of-range p gives NaN rather than throwing. The two endpoints map to the infinite
            // ends of the support.
            if (p > 1.0 || p < 0.0) return Double.NaN;
            else if (p == 1.0) return Double.PositiveInfinity;
            else if (p == 0.0) return Double.NegativeInfinity;
            else
            {
                double lowerBound;
                double upperBound;
                // The search starts at the location, where the CDF is exactly 0.5. For p = 0.5
                // neither loop runs.
                double xi = loc_;
				// The step is 1.2 standard deviations. For example, scale 1 gives a step of about
				// 2.18.
				double delta = 1.2 * Math.Sqrt(Variance);
                double tmpp = CDF(xi);
                if (tmpp > p)
                {
                    // Steps down until the CDF is at or below p. The previous point was above p,
                    // so [xi, xi + delta] brackets it.
                    while (tmpp > p)
                    {
                        xi -= delta;
                        tmpp = CDF(xi);
                    }
                    upperBound = xi + delta;
                    lowerBound = xi;
                }
                else
                {
                    // Mirror of the loop above, stepping up until the CDF reaches p.
                    while (tmpp < p)
                    {
                        xi += delta;
                        tmpp = CDF(xi);
                    }
                    upperBound = xi;
                    lowerBound = xi - delta;
                }
                // The bracket passed on is always exactly one step wide.
                return InverseCdfUsingBracket(p, lowerBound, upperBound);
            }
		}
		
		#region ISerializable Members

		/// <summary>
		/// Serializes this object.
		/// </summary>
		/// <param name="si">Serialization info.</param>
		/// <param name="ctx">Streaming context.</param>
		public override void GetObjectData( SerializationInfo si, StreamingContext ctx )
		{
			si.AddValue( locName_, loc_ );
			si.AddValue( scaleName_, scale_ );
		}
		
		#endregion ISerializable Members
		
		#region ICloneable Members

		/// <summary>
        /// Returns a deep copy of this <see cref="LogisticDistribution"/>.
		/// </summary>
		/// <returns>A deep copy of this distribution.</returns>
		public override object Clone()
		{
			// Goes through the public constructor, so the scale check runs again.
			return new LogisticDistribution(loc_, scale_);
		}

		#endregion ICloneable Members
        
		#region Object overrides

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="System.Object"/>.
		/// </summary>
		/// <returns>A string conaining the class name and parameters.</returns>
		public override string ToString()
		{
			return String.Format("Logistic distribution, location = {0}, scale = {1}", 
				loc_, scale_);
		}

		#endregion Object overrides

		#endregion Methods

		#region Private Data
		
		// Serialization constants
		private const string locName_ = "location";
		private const string scaleName_ = "scale";
		
		private double loc_;
		private double scale_;

		#endregion Private Data
	}
}
