/*
 * Models Y = A + B·e^(C·(X−D)) with four coefficients stored in the order A, B, C, D. Non-linear
 * regression fits only A, B and C. NlrInitialize first pins D to the smallest X.
 * CalculateRegressionPoint then gives Y and three partial derivatives for each trial coefficient
 * array, and SetNlrCoefficientValues stores the solved three while D stays fixed.
 */
using System;

namespace LorleFen.Ppcm
{
	internal class PpcmEquationExponential : PpcmEquationNonLinearBase, IPpcmExponentialEquation
	{
		#region Private Enums

		const int COEFFICIENT_A = 0;
		const int COEFFICIENT_B = 1;
		const int COEFFICIENT_C = 2;
		const int COEFFICIENT_D = 3;

		#endregion

		#region Constructors and Destructor

		public PpcmEquationExponential() : base (4)
		{
		}

		#endregion

		#region Overridden Methods

		// Overridden. See base class.
		public override void CalculateRegressionPoint ( double x , double[] coefficientValues , out double y , ref double [] yFirstDerivitive )
		{
			double a = coefficientValues [COEFFICIENT_A];
			double b = coefficientValues [COEFFICIENT_B];
			double c = coefficientValues [COEFFICIENT_C];
			// D is read from the stored coefficient because the trial array holds only A, B and C,
			// since NlrCoefficientCount is 3.
			double d = this.D;

			double xMinusD = x - d;
			// Records which term is being computed. After an OverflowException the catch
			// substitutes 1.0e+10 for that term, and on retry the earlier terms are skipped. The
			// counter resets to 0 after each term succeeds.
			int step = 0;
			y = 0;
			double expPart = 0;
			double firstDerivativePart2 = 0;
			
			while (true)
			{
				try
				{
					if (step < 1)
					{
						step = 1;
						y		= a + b * Math.Pow ( Math.E , c * xMinusD );
						step = 0;
					}
					// The partial derivative with respect to A is always 1.
					yFirstDerivitive [ 0 ] = 1;
					if ( step < 2 )
					{
						step = 2;
						expPart	= Math.Pow ( Math.E , c * xMinusD );
						step = 0;
						// Values below 1.0e-10 become 0 and values above 1.0e+10 are capped, which
						// keeps the derivative within bounds. For example, C=0.5 and X−D=2 give
						// e^1 ≈ 2.718, which is kept as it is.
						if ( expPart == -0 || expPart < 10.0e-11 )
							expPart = 0;
						else if ( expPart > 1.0e+10 )
							expPart = 1.0e+10;
						else if ( expPart < - 1.0e+10 )
							expPart = -1.0e+10;
					}
					yFirstDerivitive [ 1 ] = expPart;
					if ( step < 3 )
					{
						step = 3;
						// This is the partial derivative with respect to C. It is clamped on its
						// absolute value because it can be negative. For example, B=2, X−D=2 and
						// C=0.5 give 2·2·2.718 ≈ 10.87.
						firstDerivativePart2
							= b * xMinusD * Math.Pow ( Math.E , c * xMinusD );
						step = 0;
						if ( Math.Abs ( firstDerivativePart2 ) < 10.0e-11 )
							firstDerivativePart2 = 0;
						else if ( firstDerivativePart2 > 1.0e+10 )
							firstDerivativePart2 = 1.0e+10;
						else if ( firstDerivativePart2 < - 1.0e+10 )
							firstDerivativePart2 = -1.0e+10;
					}
					yFirstDerivitive [ 2 ] = firstDerivativePart2;
					break;
				}
				catch (OverflowException)
				{
					// An OverflowException caught while step is 0 returns at once, keeping
					// whatever values were already set.
					switch (step)
					{
						case 1 : 
							y = 1.0e+10;
							break;
						case 2 : 
							expPart	= 1.0e+10;
							break;
						case 3 : 
							firstDerivativePart2 = 1.0e+10;
							break;
						default : 
							return;
					}
				}
			}

			
		}

		/// <summary>
		/// See base class.
		/// </summary>
		public override double CalculateY(double x)
		{
			return this.CalculateY (x, this.A, this.B, this.C, this.D);
		}

		private double CalculateY(double x, double a, double b, double c, double d)
		{
			double y = a + b * Math.Pow (Math.E, (c * (x - d)));
			return y;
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

		/// <summary>
		/// See base class.
		/// </summary>
		public override double[] CalculateX ( double y )
		{
			double a = this.A;
			double b = this.B;
			double c = this.C;
			double d = this.D;

			// Inverts the model as X = D + ln((Y−A)/B)/C. For example, A=1, B=2, C=0.5, D=0 and
			// Y=1+2e give ln(e)/0.5 = 2. If (Y−A)/B is zero or negative, Math.Log yields −Infinity
			// or NaN.
			double x = ( d + ( Math.Log ( ( y - a ) / b ) / c ) );

			double [] xValues = new double [ 1 ];
			xValues [ 0 ] = x;

			return xValues;
		}
		
		/// <summary>
		/// See base class.
		/// </summary>
		public override string ToString(int decimalPrecision)
		{
			double a = this.A;
			double b = this.B;
			double c = this.C;
			double d = this.D;

			string format = "F";
			// Precision 3 gives the format "F3". Zero or a negative value leaves plain "F", which
			// uses the culture's default number of decimals.
			if (decimalPrecision > 0)
			{
				format += decimalPrecision.ToString();
			}

			return string.Format ("Y = {0} + {1} * e^({2} * (X-{3}))", a.ToString(format), b.ToString(format), c.ToString(format), d.ToString(format));
		}

		#endregion

		#region Public Properties

		public double A
		{
			get
			{
				return GetCoefficient (0).Value;
			}
			set
			{
				GetCoefficient (0).Value = value;
			}
		}

		public double B
		{
			get
			{
				return GetCoefficient (1).Value;
			}
			set
			{
				GetCoefficient (1).Value = value;
			}
		}

		public double C
		{
			get
			{
				return GetCoefficient (2).Value;
			}
			set
			{
				GetCoefficient (2).Value = value;
			}
		}

		public double D
		{
			get
			{
				return GetCoefficient (3).Value;
			}
			set
			{
				GetCoefficient (3).Value = value;
			}
		}

		/// <summary>
		/// See base class.
		/// </summary>
		public override string InternalName
		{
			get
			{
				return PpcmEquationHelper.EquationTypeToInternalName(PpcmAnalyzeEquationTypes.Exponential);
			}
		}

		/// <summary>
		/// See base class.
		/// </summary>
		public override int NlrCoefficientCount
		{
			get
			{
				// Subtract the constant D coefficient (which is not optimized in 
				// the non-linear regression, but is instead pre optimized)
				return CoefficientCount - 1;
			}
		}

		/// <summary>
		/// See base class.
		/// </summary>
		public override void NlrInitialize(double minX, double maxX)
		{
			// Pinning D to the smallest X makes X−D zero or positive across the data range.
			this.D = minX;
		}

		/// <summary>
		/// See base class.
		/// </summary>
		public override void SetNlrCoefficientValues(double[] nlrCoefficientValues)
		{
			// The solved array is ordered A, B, C, matching the derivative slots in
			// CalculateRegressionPoint.
			this.A = nlrCoefficientValues [ 0 ];
			this.B = nlrCoefficientValues [ 1 ];
			this.C = nlrCoefficientValues [ 2 ];
		}

		/// <summary>
		/// See base class.
		/// </summary>
		public override PpcmAnalysisEquationShape GetEquationShape ( )
		{
			// The slope has the sign of B·C and the curvature has the sign of B. If B or C is zero
			// the curve is flat, which is reported as Unknown.
			double b = this.B;
			double c = this.C;

			// Check for special cases, which return Unknown
			if (b == 0 || c == 0)
			{
				return PpcmAnalysisEquationShape.Unknown;
			}

			// For example, B=−2 and C=−1 give B·C=2 with C<0, so the result is
			// IncreasingAtADecreasingRate. B=2 and C=−1 fall through to
			// DecreasingAtADecreasingRate.
			bool bc_sign = (b * c) > 0;
			bool c_sign = c > 0;

			if (bc_sign)
			{
				if (c_sign)
				{
					return PpcmAnalysisEquationShape.IncreasingAtAnIncreasingRate;
				}
			}

			if (bc_sign && !c_sign)
			{
				return PpcmAnalysisEquationShape.IncreasingAtADecreasingRate;
			}

			if (!bc_sign)
			{
				if (c_sign)
				{
					return PpcmAnalysisEquationShape.DecreasingAtAnIncreasingRate;
				}
			}

			return PpcmAnalysisEquationShape.DecreasingAtADecreasingRate;

		}

		/// <summary>
		/// See base class.
		/// </summary>
		public override void GetNlrInitialCoefficientGuesses ( ref double[] nlrCoefficientValues, IPpcmCorrelationResults correlationResults , double[] x , double[] y )
		{
			base.GetNlrInitialCoefficientGuesses ( ref nlrCoefficientValues, correlationResults, x , y );
		}

		#endregion
	}
}
