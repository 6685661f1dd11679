using System;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
	/// <summary>
	/// Computes the one-way ANOVA table for a LinearRegression model.
	/// </summary>
	[Serializable]
	public class LinearRegressionAnova : ISerializable, ICloneable
	{
		private const string regressionSumOfSquaresName_ = "regressionSumOfSquares";
		private const string residualSumOfSquaresName_ = "residualSumOfSquares";
		private const string modelDegreesOfFreedomName_ = "modelDegreesOfFreedom";
		private const string errorDegreesOfFreedomName_ = "errorDegreesOfFreedom";
		private const string rSqrName_ = "rSqr";
		private const string adjRsqrName_ = "adjRsqr";
		private const string meanSquaredResidualName_ = "meanSquaredResidual";
		private const string meanSquaredRegressionName_ = "meanSquaredRegression";
		private const string fStatisticName_ = "fStatistic";

		#region Constructors
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="lr">
		/// <see cref="CenterSpace.NMath.Stats.LinearRegression"/> model.
		/// </param>
		/// <remarks>
		/// <para>This constructor takes a computational regression model and computs
		/// the ANOVA table.
		/// </para>
		/// </remarks>
		public LinearRegressionAnova( LinearRegression lr )
		{
			// Both sums of squares must be set before anything below, because every later field is
			// derived from them. The two calls can run in either order.
			ComputeSSReg( lr );
			ComputeSSRes( lr );

			// One parameter is not counted toward model degrees of freedom. For example, 3
			// parameters give 2.
			modelDegreesOfFreedom_ = lr.NumberOfParameters - 1;
			// For example, 20 observations and 3 parameters give 17. This is 0 when observations
			// equal parameters. The divisions below are floating-point, so they then give infinity
			// or NaN rather than throwing.
			errorDegreesOfFreedom_ = lr.NumberOfObservations - lr.NumberOfParameters;

			// The total sum of squares is taken as regression plus residual, so R squared = SSreg
			// / (SSreg + SSres). For example, 80 and 20 give 0.8.
			double tmp = regressionSumOfSquares_ + residualSumOfSquares_;
			rSqr_ = regressionSumOfSquares_ / tmp;
			// The ratio is (n - 1) / (n - p). With 20 observations and 3 parameters this is 19/17
			// ≈ 1.118, so the adjusted value is 1 - 0.2 * 1.118 ≈ 0.776.
			double dfr = (double)(lr.NumberOfObservations - 1) / errorDegreesOfFreedom_;
			adjRsqr_ = 1.0 - (residualSumOfSquares_ / tmp) * dfr;

			meanSquaredResidual_ = residualSumOfSquares_ / errorDegreesOfFreedom_;
			// This gives infinity or NaN when there is only one parameter, since model degrees of
			// freedom are then 0.
			meanSquaredRegression_ = regressionSumOfSquares_ / modelDegreesOfFreedom_;
			
			// Continuing the example: 80/2 = 40, 20/17 ≈ 1.176, so F ≈ 34.
			fStatistic_ = meanSquaredRegression_ / meanSquaredResidual_;
		}

		/// <summary>
		/// Deserialization constructor.
		/// </summary>
		/// <param name="si">Serialization info.</param>
		/// <param name="ctx">Streaming context.</param>
		public LinearRegressionAnova( SerializationInfo si, StreamingContext ctx )
		{
			// Derived values are read back as stored, not recomputed. Each key must match the one
			// written in GetObjectData.
			regressionSumOfSquares_ = si.GetDouble( regressionSumOfSquaresName_ );
			residualSumOfSquares_ = si.GetDouble( residualSumOfSquaresName_ );
			modelDegreesOfFreedom_ = si.GetInt32( modelDegreesOfFreedomName_ );
			errorDegreesOfFreedom_ = si.GetInt32( errorDegreesOfFreedomName_ );

			rSqr_ = si.GetDouble( rSqrName_ );
			adjRsqr_ = si.GetDouble( adjRsqrName_ );
			meanSquaredResidual_ = si.GetDouble( meanSquaredResidualName_ );
			meanSquaredRegression_ = si.GetDouble( meanSquaredRegressionName_ );
			fStatistic_ = si.GetDouble( fStatisticName_ );
		}

		/// <summary>
		/// Constructs a new ANOVA table. This constructor is only for cloning
		/// use.
		/// </summary>
		private LinearRegressionAnova()
		{
		}

		#endregion Constructors

		#region Data Accessors

		/// <summary>
		/// Gets the regression sum of squares.
		/// </summary>
        public double RegressionSumOfSquares
		{
			get { return regressionSumOfSquares_; }
		}

		/// <summary>
		/// Gets the residual (error) sum of squares.
		/// </summary>
		public double ResidualSumOfSquares
		{
			get { return residualSumOfSquares_; }
		}

		/// <summary>
		/// Gets model degrees of freedom.
		/// </summary>
		public int ModelDegreesOfFreedom
		{
			get { return modelDegreesOfFreedom_; }
		}

		/// <summary>
		/// Gets the residual (error) degrees of freedom.
		/// </summary>
		public int ErrorDegreesOfFreedom
		{
			get { return errorDegreesOfFreedom_; }
		}

		/// <summary>
		/// Gets the R squared statistic.
		/// </summary>
		public double RSquared
		{
			get { return rSqr_; }
		}

		/// <summary>
		/// Gets the adjusted R squared statistic.
		/// </summary>
		public double AdjustedRsquared
		{
			get { return adjRsqr_; }
		}

		/// <summary>
		/// Gets the mean squared residual.
		/// </summary>
		public double MeanSquaredResidual
		{
			get { return meanSquaredResidual_; }
		}

		/// <summary>
		/// Gets the mean squared regression.
		/// </summary>
		public double MeanSquaredRegression
		{
			get { return meanSquaredRegression_; }
		}

		/// <summary>
		/// Gets the model F statistic.
		/// </summary>
		public double FStatistic
		{
			get { return fStatistic_; }
		}

		/// <summary>
		/// Gets the p-value associated with the F statistic. The value that
		/// defines the boundary of the rejection region. It is the probability
		/// of getting a value of F equal to or larger than this assuming the null
		/// hypothesis is true.
		/// </summary>
		public double FStatisticPValue 
		{
			get 
			{
				// With a zero degree of freedom the F distribution is not built, and NaN is
				// returned instead.
				if (modelDegreesOfFreedom_ == 0 || errorDegreesOfFreedom_ == 0)
				{
					return Double.NaN;
				}
				else
				{
                    FDistribution f = new FDistribution(modelDegreesOfFreedom_,
                      errorDegreesOfFreedom_);
					// This is the upper tail, the probability of an F at least as large as the one
					// observed.
					return 1.0 - f.CDF( fStatistic_ );
				}
			}
		}

		/// <summary>
		/// Computes the F statistic critical value for a given alpha. If
		/// alpha is chosen to be smaller than the F statistic p-value,
		/// then we reject the null hypothesis, i.e., that the sample and 
		/// control population means are the same.
		/// </summary>
		/// <param name="alpha">
		/// A floating-point value representing some small probability value,
		/// e.g., 0.05.
		/// </param>
		/// <returns>The critical value.</returns>
		public double FStatisticCriticalValue( double alpha )
		{
            FDistribution f = 
              new FDistribution( modelDegreesOfFreedom_, errorDegreesOfFreedom_ );
			// 1 - alpha selects the upper quantile, so alpha 0.05 gives the 95th percentile.
			return f.InverseCDF( 1.0 - alpha );
		}

		#endregion Data Accessors

		#region ISerializable Members

		/// <summary>
		/// Serializes this object.
		/// </summary>
		/// <param name="info">Serialization info</param>
		/// <param name="context">Streaming context.</param>
		public void GetObjectData( SerializationInfo info, StreamingContext context)
		{
			// These keys are shared with the deserialization constructor, and renaming one breaks
			// reading data stored earlier.
			info.AddValue( regressionSumOfSquaresName_, regressionSumOfSquares_ );
			info.AddValue( residualSumOfSquaresName_, residualSumOfSquares_ );
			info.AddValue( modelDegreesOfFreedomName_, modelDegreesOfFreedom_ );
			info.AddValue( errorDegreesOfFreedomName_, errorDegreesOfFreedom_ );
			info.AddValue( rSqrName_, rSqr_ );
			info.AddValue( adjRsqrName_, adjRsqr_ );
			info.AddValue( meanSquaredResidualName_, meanSquaredResidual_ );
			info.AddValue( meanSquaredRegressionName_, meanSquaredRegression_ );
			info.AddValue( fStatisticName_, fStatistic_ );
		}

		#endregion

		#region ICloneable Members

		/// <summary>
		/// Return a deep copy of this ANOVA table.
		/// </summary>
		/// <returns>Returns a deep copy of this ANOVA table.</returns>
		public object Clone()
		{
			// The private constructor skips all computation. Any new field must be copied here and
			// also added to GetObjectData and the deserialization constructor.
			LinearRegressionAnova that = new LinearRegressionAnova();
			that.regressionSumOfSquares_ = regressionSumOfSquares_;
			that.residualSumOfSquares_ = residualSumOfSquares_;
			that.modelDegreesOfFreedom_ = modelDegreesOfFreedom_;
			that.errorDegreesOfFreedom_ = errorDegreesOfFreedom_;
			that.rSqr_ = rSqr_;
			that.adjRsqr_ = adjRsqr_;
			that.meanSquaredResidual_ = meanSquaredResidual_;
			that.meanSquaredRegression_ = meanSquaredRegression_;
			that.fStatistic_ = fStatistic_;
			return that;
		}

		#endregion

		#region Private Methods

		private void ComputeSSReg( LinearRegression lr )
		{
			// Deviations of the fitted values from the mean of the observed values, with one term
			// per fitted value.
			double mean = NMathFunctions.Mean( lr.Observations );
			DoubleVector obsHat = lr.PredictedObservations( lr.PredictorMatrix );
			this.regressionSumOfSquares_ = 0.0;
			for (int i=0; i<obsHat.Length; i++)
			{
				double tmp = obsHat[i] - mean;
				this.regressionSumOfSquares_ += tmp * tmp;
			}
		}

		private void ComputeSSRes( LinearRegression lr )
		{
			// Sum of squared residuals, with no centering.
			DoubleVector residuals = lr.Residuals;
			this.residualSumOfSquares_ = 0.0;
			for (int i=0; i<residuals.Length; i++)
			{
				this.residualSumOfSquares_ += residuals[i] * residuals[i];
			}
		}

		#endregion Private Methods

		#region Private Data

		private double regressionSumOfSquares_;
		private double residualSumOfSquares_;
		private int modelDegreesOfFreedom_;
		private int errorDegreesOfFreedom_;
		private double rSqr_;
		private double adjRsqr_;
		private double meanSquaredResidual_;
		private double meanSquaredRegression_;
		private double fStatistic_;

		#endregion Private Data
	}
}
