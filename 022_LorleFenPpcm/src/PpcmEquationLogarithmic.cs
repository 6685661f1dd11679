/*
 * Models Y = A + B·ln(X−C) with three coefficients stored A, B, C. Non-linear regression fits only
 * A and B. NlrInitialize fixes C just below the smallest X, CalculateRegressionPoint gives Y and
 * both partial derivatives for a trial (A, B) pair, and SetNlrCoefficientValues stores the result
 * while C stays fixed.
 */
using System;

namespace LorleFen.Ppcm
{
	internal class PpcmEquationLogarithmic : PpcmEquationNonLinearBase, IPpcmLogarithmicEquation
	{
		#region constants

		const int COEFFICIENT_A = 0 ;
		const int COEFFICIENT_B = 1 ;
		const int COEFFICIENT_C = 2 ;

		#endregion

		public PpcmEquationLogarithmic() : base (3)
		{}

		// Overridden. See base class.
		public override void CalculateRegressionPoint ( double x , double[] coefficientValues , out double y , ref double [] yFirstDerivitive )
		{
			double a = coefficientValues[COEFFICIENT_A];
			double b = coefficientValues[COEFFICIENT_B];
			// C is read from the stored coefficient because the trial array holds only A and B.
			double c = this.C;
			y = this.CalculateY ( x , a , b , c );

			double logBase = x - c;
			yFirstDerivitive [ 0 ] = 1.0;
			// The partial derivatives are 1 for A and ln(X−C) for B. For example, C=4 and X=5 give
			// ln 1 = 0.
			yFirstDerivitive [ 1 ] = Math.Log ( logBase );
		}

		#region IPpcmEquation Impelementation

		public override double CalculateY(double x)
		{
			return this.CalculateY (x, A, B, C);
		}

		private double CalculateY(double x, double a, double b, double c)
		{
			double y = a + b * Math.Log (x - c);
			return y;
		}

		public override double [] CalculateY(double [] x)
		{
			double [] yValues = new double [x.Length];
			
			for (int index = 0 ; index < x.Length ; index++)
			{
				yValues [index] = CalculateY (x[index]);
			}

			return yValues;
		}

		public override double[] CalculateX ( double y )
		{
			double a = this.A;
			double b = this.B;
			double c = this.C;

			// Inverts the model as X = C + e^((Y−A)/B). For example, A=2, B=3, C=4 and Y=5 give 4
			// + e^1 ≈ 6.718. A B of zero makes the exponent infinite or NaN.
			double x = c + Math.Exp ( ( y - a ) / b );
			double [] xValues = new double [ 1 ];
			xValues [ 0 ] = x;

			return xValues;
		}

		public override string ToString(int decimalPrecision)
		{
			double a = this.A;
			double b = this.B;
			double c = this.C;

			string format = "F";
			if (decimalPrecision > 0)
			{
				format += decimalPrecision.ToString();
			}

			return string.Format ("Y = {0} + ({1} * ln(X-{2}))", a.ToString(format), b.ToString(format), c.ToString(format));
		}

		#endregion


		#region Class Properties

		public double A
		{
			get
			{
				return GetCoefficient (COEFFICIENT_A).Value;
			}
			set
			{
				GetCoefficient (COEFFICIENT_A).Value = value;
			}
		}

		public double B
		{
			get
			{
				return GetCoefficient (COEFFICIENT_B).Value;
			}
			set
			{
				GetCoefficient (COEFFICIENT_B).Value = value;
			}
		}

		public double C
		{
			get
			{
				return GetCoefficient (COEFFICIENT_C).Value;
			}
			set
			{
				GetCoefficient (COEFFICIENT_C).Value = value;
			}
		}

		/// <summary>
		/// See base class.
		/// </summary>
		public override string InternalName
		{
			get
			{
				return PpcmEquationHelper.EquationTypeToInternalName(PpcmAnalyzeEquationTypes.Logarithmic);
			}
		}

		/// <summary>
		/// See base class.
		/// </summary>
		public override int NlrCoefficientCount
		{
			get
			{
				// Subtract the constant C coefficient (which is not optimized in 
				// the non-linear regression, but is instead pre optimized)
				return CoefficientCount - 1;
			}
		}

		/// <summary>
		/// See base class.
		/// </summary>
		public override void NlrInitialize(double minX, double maxX)
		{
			// One below the smallest X keeps X−C at 1 or more for every X in range, so ln(X−C) is
			// defined and not negative. For example, minX 5 gives C 4.
			this.C = (minX - 1);
		}

		/// <summary>
		/// See base class.
		/// </summary>
		public override void SetNlrCoefficientValues(double[] nlrCoefficientValues)
		{
			// The solved array is ordered A, B to match the derivative slots, and C keeps the
			// value NlrInitialize set.
			this.A = nlrCoefficientValues [ 0 ];
			this.B = nlrCoefficientValues [ 1 ];
		}

		/// <summary>
		/// See base class.
		/// </summary>
		public override PpcmAnalysisEquationShape GetEquationShape ( )
		{
			// Only the sign of B is used: zero maps to Unknown, positive to
			// IncreasingAtADecreasingRate and negative to DecreasingAtADecreasingRate.
			double b = this.B;

			// Check for special cases, which return Unknown
			if (b == 0)
			{
				return PpcmAnalysisEquationShape.Unknown;
			}

			bool b_sign = b > 0;

			if (b_sign)
			{
				return PpcmAnalysisEquationShape.IncreasingAtADecreasingRate;
			}
			else
			{
				return PpcmAnalysisEquationShape.DecreasingAtADecreasingRate;
			}
		}

		#endregion

	}
}
