using System;

namespace LorleFen.Ppcm
{
	/// <summary>
	/// Non-linear regression equations inherit from this class. 
	/// This class is internal.
	/// </summary>
	abstract internal class  PpcmEquationNonLinearBase 
		: 
		PpcmEquationBase,
		IPpcmEquationNonLinearBasePrivate,
		IPpcmEquationEvaluator,
		IPpcmEquationNlrInfo,
		IPpcmEquationNlrInfoPrivate
	{
		public PpcmEquationNonLinearBase(int coefficientCount) : base(coefficientCount)
		{}
		#region Private Members
		
		int nlrIterationLimit;
		int nlrIterationsUsed;
		int nlrTimeMs;
		#endregion

		/// <summary>
		/// The number of values the regression solves for. Forms with a pre-set coefficient
		/// override this to return fewer.
		/// </summary>
		public virtual int NlrCoefficientCount
		{
			get
			{
				return this.CoefficientCount;
			}
		}

		/// <summary>
		/// Called with the data's X range before regression, so a form can fix coefficients that
		/// are not solved for.
		/// </summary>
		public virtual void NlrInitialize(double minX, double maxX)
		{

		}

		/// <summary>
		/// This method is expected to be overridden if any parameters will not be solved 
		/// for by the non-linear regression. E.g. the D parameter in the PpcmEquationExponential
		/// is adjusted with a heuristic to fit the curve and is then keep at this same value
		/// during the non-linear regression. This heuristic is carried out in the NlrInitialize
		/// method.
		/// </summary>
		public virtual void SetNlrCoefficientValues(double[] nlrCoefficientValues)
		{
			// The default maps values one to one, and only when the counts match exactly.
			// Otherwise it throws rather than assign a partial set.
			if (this.CoefficientCount == nlrCoefficientValues.Length)
			{
				for (int index = 0 ; index < this.CoefficientCount ; index++)
				{
					GetCoefficient (index).Value = nlrCoefficientValues [ index ];
				}

				return;
			}

			// a derived class needs to overridet this function
			throw new ApplicationException("This method should be overridden, as the there appears to be more coefficients in the equation than were calculated by non-linear regression.");

		}

		/// <summary>
		/// The default leaves the incoming guesses unchanged.
		/// </summary>
		public virtual void GetNlrInitialCoefficientGuesses ( ref double[] nlrCoefficientValues, IPpcmCorrelationResults correlationResults , double[] x , double[] y )
		{

		}


		#region IPpcmEquationNonLinearBasePrivate Members

		public abstract void CalculateRegressionPoint(double x, double[] coefficientValues, out double y, ref double[] yFirstDerivitive);


		#endregion

		#region IPpcmEquationEvaluator Members

		IPpcmEquationEvaluator IPpcmEquationNonLinearBasePrivate.GetEvaluator()
		{
			return this;
		}

		#endregion

		#region IPpcmEquationInfo Members

		#region IPpcmEquationNlrInfoPrivate Members

		/// <summary>
		/// The public interface exposes these as read-only. They are written only through the
		/// private interface below.
		/// </summary>
		int IPpcmEquationNlrInfo.NlrIterationLimit
		{
			get
			{
				return this.nlrIterationLimit;
			}
		}

		int IPpcmEquationNlrInfo.NlrIterationsUsed
		{
			get
			{
				return this.nlrIterationsUsed;
			}
		}

		int IPpcmEquationNlrInfo.NlrTimeMs
		{
			get
			{
				return this.nlrTimeMs;
			}
		}

		int IPpcmEquationNlrInfoPrivate.NlrIterationLimit
		{
			set
			{
				this.nlrIterationLimit = value;
			}
		}

		int IPpcmEquationNlrInfoPrivate.NlrIterationsUsed
		{
			set
			{
				this.nlrIterationsUsed = value;
			}
		}

		int IPpcmEquationNlrInfoPrivate.NlrTimeMs
		{
			set
			{
				this.nlrTimeMs = value;
			}
		}
		#endregion


		#endregion

	}
}
