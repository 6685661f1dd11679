/*
 * Models Y = Intercept + Gradient·X with two coefficients, intercept first. Unlike the other
 * models it does not derive from the non-linear base, so it has no regression-point or
 * initialization hooks.
 */
namespace LorleFen.Ppcm
{
	internal class PpcmEquationLinear : PpcmEquationBase, IPpcmLinearEquation
	{
		/// <summary>
		/// These are positions in the base coefficient list, the same order that
		/// CreatePpcmEquationFromInternalName fills.
		/// </summary>
		const int INTERCEPT_COEFFICIENT = 0;
		const int GRADIENT_COEFFICIENT = 1;

		public PpcmEquationLinear() : base (2)
		{
		}

		/// <summary>
		/// See base class.
		/// </summary>
		public override double CalculateY(double x)
		{
			return this.CalculateY (x, this.Intercept, this.Gradient);
		}

		/// <summary>
		/// See base class.
		/// </summary>
		public override double [] CalculateY(double [] x)
		{
			double [] yValues = new double [x.Length];
			
			for (int index = 0 ; index < x.Length ; index++)
			{
				yValues [index] = CalculateY (x[index]);
			}

			return yValues;
		}

		private double CalculateY(double x, double intercept, double gradient)
		{
			return intercept + (gradient * x);
		}

		/// <summary>
		/// Solves X = (Y − Intercept)/Gradient. For example, Intercept 1, Gradient 2 and Y 5 give X
		/// 2. A zero gradient gives an infinite or NaN result instead of an exception.
		/// </summary>
		public override double[] CalculateX ( double y )
		{
			double intercept = this.Intercept;
			double gradient = this.Gradient;

			// Y = intercept + gradient*X
			// Y - intercept = gradient*X
			// (Y - intercept) / gradient = x

			double x = ( y - intercept ) / gradient;
			double [] xValues = new double [ 1 ];
			xValues [ 0 ] = x;

			return xValues;
		}


		/// <summary>
		/// A precision of 0 or less leaves the format as plain "F".
		/// </summary>
		public override string ToString(int decimalPrecision)
		{
			double intercept = this.Intercept;
			double gradient = this.Gradient;

			string format = "F";
			if (decimalPrecision > 0)
			{
				format += decimalPrecision.ToString();
			}

			return string.Format ("Y = {0} + {1} * X", intercept.ToString(format), gradient.ToString(format));
		}

		public double Gradient
		{
			get
			{
				return GetCoefficient (GRADIENT_COEFFICIENT).Value;
			}
			set
			{
				GetCoefficient (GRADIENT_COEFFICIENT).Value = value;
			}
		}

		public double Intercept
		{
			get
			{
				return GetCoefficient (INTERCEPT_COEFFICIENT).Value;
			}
			set
			{
				GetCoefficient (INTERCEPT_COEFFICIENT).Value = value;
			}
		}

		/// <summary>
		/// See base clase.
		/// </summary>
		public override string InternalName
		{
			get
			{
				return PpcmEquationHelper.EquationTypeToInternalName(PpcmAnalyzeEquationTypes.Linear);
			}
		}

		/// <summary>
		/// See base class.
		/// </summary>
		public override PpcmAnalysisEquationShape GetEquationShape ( )
		{
			// Only the sign of the gradient is used, and a zero gradient is reported as Unknown.
			double gradient = this.Gradient;
			if (gradient > 0)
			{
				return PpcmAnalysisEquationShape.IncreasingAtAConstantRate;
			}
			if (gradient < 0)
			{
				return PpcmAnalysisEquationShape.DecreasingAtAConstantRate;
			}

			return PpcmAnalysisEquationShape.Unknown;
		}
	}
}
