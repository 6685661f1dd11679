using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
	///<summary>Basic statistics functions. Including moments and correlation.</summary>
	public partial class StatsFunctions : NMathFunctions
	{
		/// <overloads>
		/// <summary>Returns the sum of elements in the first vector for row positions
		/// in which the second vector argument is a non-<c>NaN</c> value
		/// and in which a logical function on the second argument returns <c>true</c>.</summary>
		/// </overloads>
		/// <summary>Returns the sum of elements in the first vector for row positions
		/// in which the second vector argument is a non-<c>NaN</c> value
		/// and in which a logical function on the second argument returns <c>true</c>.</summary>
		/// <param name="data">Vector of double precision floating point numbers.</param>
		/// <param name="function">Logical function.</param>
		/// <param name="sum">Vector of double precision floating point numbers contributing to sum.</param>
		/// <exception cref="MismatchedSizeException">Thrown when <paramref name="data"/> and <paramref name="sum"/> do not have the same size.</exception>
		/// <returns>Sum of given values
		/// for which the <paramref name="function"/> returns <c>true</c>.</returns>
		public static double NaNSumIf(DoubleVector data, LogicalDoubleFunction function,
			DoubleVector sum)
		{
			if ( data.Length != sum.Length )
				throw new MismatchedSizeException(
					"Vectors must have the same size to apply NaNSumIf function.");

			double result = 0.0;
			for (int i = 0; i < data.Length; i++)
				if ( !Double.IsNaN( data[i] ) )
					if ( function( data[i] ) )
						result += sum[i];

			return result;
		}

		/// <summary>Returns the sum of elements in the first array for row positions
		/// in which the second array argument is a non-<c>NaN</c> value
		/// and in which a logical function on the second argument returns <c>true</c>.</summary>
		/// <param name="data">Array of double precision floating point numbers.</param>
		/// <param name="function">Logical function.</param>
		/// <param name="sum">Array of double precision floating point numbers contributing to sum.</param>
		/// <exception cref="MismatchedSizeException">Thrown when <paramref name="data"/> and <paramref name="sum"/> do not have the same size.</exception>
		public static double NaNSumIf( double[] data, LogicalDoubleFunction function,
			double[] sum )
		{
			if ( data.Length != sum.Length )
				throw new MismatchedSizeException(
					"Arrays must have the same length to apply NaNSumIf function.");

			double result = 0.0;
			for (int i = 0; i < data.Length; i++)
				if ( !Double.IsNaN( data[i] ) )
					if ( function( data[i] ) )
						result += sum[i];

			return result;
		}

		/// <summary>Returns the sum of elements in the first column for row positions
		/// in which the second column argument is not a missing value
		/// and in which a logical function on the second argument returns <c>true</c>.</summary>
		/// <param name="data">numeric or integer column of data.</param>
		/// <param name="function">Logical function.</param>
		/// <param name="sum">numeric or integer column of data.</param>
		/// <exception cref="MismatchedSizeException">Thrown when columns do not have the same size.</exception>
		/// <exception cref="NMathFormatConvertException">Throw when an arithmetic operation is
		/// performed with an unsupported column type.</exception>
		public static double NaNSumIf(IDFColumn data, LogicalDoubleFunction function, IDFColumn sum)
		{
			if ( data.Count != sum.Count )
				throw new MismatchedSizeException(
					"Columns must have the same length to apply NaNSumIf function.");

			double result = 0.0;

			if (data is DFNumericColumn)
			{
				DFNumericColumn dataCol = (DFNumericColumn)data;

				if (sum is DFNumericColumn)
				{
					DFNumericColumn sumCol = (DFNumericColumn)sum;
					for( int i = 0; i < dataCol.Count; i++ )
						if ( !dataCol.IsMissing(i) )
							if ( function( dataCol[i] ) )
								result += sumCol[i];
				}
				else if( sum is DFIntColumn )
				{
					DFIntColumn sumCol = (DFIntColumn)sum;
					for( int i = 0; i < dataCol.Count; i++ )
						if ( !dataCol.IsMissing(i) )
							if ( function( dataCol[i] ) )
								result += sumCol[i];
				}
				else
				{
					try
					{
						for (int i=0; i<dataCol.Count; i++)
							if ( !data.IsMissing(i) )
								if ( function( dataCol[i] ) )
									result += ConvertToDouble( sum[i] );
					}
					catch (FormatException fe)
					{
						throw new NMathFormatConvertException(
							"NaNSumIf", DOUBLE, fe );
					}
				}
			}
			else if( data is DFIntColumn )
			{
				DFIntColumn dataCol = (DFIntColumn)data;
				if (sum is DFNumericColumn)
				{
					DFNumericColumn sumCol = (DFNumericColumn)sum;
					for( int i = 0; i < dataCol.Count; i++ )
						if ( !dataCol.IsMissing(i) )
							if ( function( dataCol[i] ) )
								result += sumCol[i];
				}
				else if( sum is DFIntColumn )
				{
					DFIntColumn sumCol = (DFIntColumn)sum;
					for( int i = 0; i < dataCol.Count; i++ )
						if ( !dataCol.IsMissing(i) )
							if ( function( dataCol[i] ) )
								result += sumCol[i];
				}
				else
				{
					try
					{
						for (int i=0; i<dataCol.Count; i++)
							if ( !data.IsMissing(i) )
								if ( function( dataCol[i] ) )
									result += ConvertToDouble( sum[i] );
					}
					catch (FormatException fe)
					{
						throw new NMathFormatConvertException(
							"NaNSumIf", DOUBLE, fe );
					}
				}
			}
			else
			{
				try
				{
					if (sum is DFNumericColumn)
					{
						DFNumericColumn sumCol = (DFNumericColumn)sum;
						for( int i = 0; i < sumCol.Count; i++ )
							if ( !data.IsMissing(i) )
								if ( function( ConvertToDouble( data[i] ) ) )
									result += sumCol[i];
					}
					else if( sum is DFIntColumn )
					{
						DFIntColumn sumCol = (DFIntColumn)sum;
						for( int i = 0; i < sumCol.Count; i++ )
							if ( !data.IsMissing(i) )
								if ( function( ConvertToDouble( data[i] ) ) )
									result += sumCol[i];
					}
					else
					{
						for (int i=0; i<data.Count; i++)
							if ( !data.IsMissing(i) )
								if ( function( ConvertToDouble( data[i] ) ) )
									result += ConvertToDouble( sum[i] );
					}
				}
				catch (FormatException fe)
				{
					throw new NMathFormatConvertException(
						"NaNSumIf", DOUBLE, fe );
				}
			}

			return result;
		}

		/// <summary>Returns the sum of elements in the first column for row positions
		/// in which the second column argument is not a missing value
		/// and in which a logical function on the second argument returns <c>true</c>.</summary>
		/// <param name="data">integer column of data.</param>
		/// <param name="function">Logical function.</param>
		/// <param name="sum">numeric or integer column of data.</param>
		/// <exception cref="MismatchedSizeException">Thrown when columns do not have the same size.</exception>
		/// <exception cref="NMathFormatConvertException">Throw when an arithmetic operation is
		/// performed with an unsupported column type.</exception>
		public static double NaNSumIf(IDFColumn data, LogicalIntFunction function, IDFColumn sum)
		{
			if (data.Count != sum.Count)
				throw new MismatchedSizeException(
					"Columns must have the same length to apply SumIf function.");
			double result = 0.0;

			if (data is DFIntColumn)
			{
				DFIntColumn dataCol = (DFIntColumn) data;
				if (sum is DFNumericColumn)
				{
					DFNumericColumn sumCol = (DFNumericColumn) sum;
					for (int i = 0; i < dataCol.Count; i++)
						if (!dataCol.IsMissing(i))
							if (function(dataCol[i]))
								result += sumCol[i];
				}
				else if (sum is DFIntColumn)
				{
					DFIntColumn sumCol = (DFIntColumn) sum;
					for (int i = 0; i < dataCol.Count; i++)
						if (!dataCol.IsMissing(i))
							if (function(dataCol[i]))
								result += sumCol[i];
				}
				else
				{
					try
					{
						for (int i = 0; i < dataCol.Count; i++)
							if (!data.IsMissing(i))
								if (function(dataCol[i]))
									result += ConvertToDouble(sum[i]);
					}
					catch (FormatException fe)
					{
						throw new NMathFormatConvertException(
							"NaNSumIf", DOUBLE, fe);
					}
				}
			}
			else
			{
				try
				{
					int temp;
					if (sum is DFNumericColumn)
					{
						DFNumericColumn sumCol = (DFNumericColumn) sum;
						for (int i = 0; i < sumCol.Count; i++)
							if (!data.IsMissing(i))
							{
								try
								{
									temp = ConvertToInteger(data[i]);
								}
								catch (FormatException fe)
								{
									throw new NMathFormatConvertException("NaNSumIf", INTEGER, fe);
								}
								if (function(temp))
									result += sumCol[i];
							}
					}
					else if (sum is DFIntColumn)
					{
						DFIntColumn sumCol = (DFIntColumn) sum;
						for (int i = 0; i < sumCol.Count; i++)
							if (!data.IsMissing(i))
							{
								try
								{
									temp = ConvertToInteger(data[i]);
								}
								catch (FormatException fe)
								{
									throw new NMathFormatConvertException("NaNSumIf", INTEGER, fe);
								}
								if (function(temp))
									result += sumCol[i];
							}
					}
					else
					{
						for (int i = 0; i < data.Count; i++)
							if (!data.IsMissing(i))
							{
								try
								{
									temp = ConvertToInteger(data[i]);
								}
								catch (FormatException fe)
								{
									throw new NMathFormatConvertException("NaNSumIf", INTEGER, fe);
								}
								if (function(temp))
									result += ConvertToDouble(sum[i]);
							}
					}
				}
				catch (FormatException fe)
				{
					throw new NMathFormatConvertException(
						"NaNSumIf", DOUBLE, fe);
				}
			}

			return result;
		}

		/// <summary>
		/// Evaluates the continued fraction used by IncompleteBeta with the modified Lentz method.
		/// It keeps two running ratios, d and c, and multiplies them into h until a step changes h
		/// by less than 1e-15 relative. Each term pair uses iter and twoIter = 2*iter, so for iter
		/// = 3 the even coefficient is 3*(b-3)*x/((a-1+6)*(a+6)).
		/// </summary>
		private static double betacf( double a, double b, double x )
		{
			const int maxIterations = 1000;
			int iter, twoIter;
			double aa, c, d, del, h;
			double qab = a + b;
			double qam;
			double qap = a + 1.0;
			qam = a - 1.0;
			c = 1.0;
			// Initial denominator of the fraction. At a = 1, b = 1, x = 0.5 this is 1 - 2*0.5/2 =
			// 0.5, so d starts at 2.
			d = 1.0 - qab * x / qap;
			// Every reciprocal is taken only after its operand has been raised to at least 1e-200
			// in magnitude. This keeps a term that cancels to zero from producing an infinity that
			// would then spread through h.
			if ( Math.Abs(d) < 1e-200 )
				d = 1e-200;
			d = 1.0 / d;
			h = d;

			for (iter = 1; iter <= maxIterations; iter++)
			{
				twoIter = iter * 2;
				// Even step of the fraction. It must come before the odd step at 340, because both
				// steps update the same d and c in turn.
				aa = iter * (b - iter) * x / ((qam + twoIter) * (a + twoIter));
				d = 1.0 + aa * d;
				if ( Math.Abs(d) < 1e-200 )
					d = 1e-200;
				c = 1.0 + aa / c;
				if ( Math.Abs(c) < 1e-200 )
					c = 1e-200;
				d = 1.0 / d;
				h *= d * c;
				aa = -(a + iter) * (qab + iter) * x / ((a + twoIter) * (qap + twoIter));
				d = 1.0 + aa * d;
				if ( Math.Abs(d) < 1e-200 )
					d = 1e-200;
				c = 1.0 + aa / c;
				if ( Math.Abs(c) < 1e-200 )
					c = 1e-200;
				d = 1.0 / d;
				del = d * c;
				h *= del;
				// Convergence is judged on the last factor only. Once del is within 1e-15 of 1,
				// further terms no longer move h at double precision.
				if ( Math.Abs(del - 1.0) < 1e-15 )
					break;
			}

			// With maxIterations = 1000, this throws whenever iter has reached 1000.
			if (iter >= maxIterations)
				throw new NMathException(
					"Failure to converge after " + maxIterations + " iterations in betacf.");
			return h;
		}

		/// <summary>The incomplete Beta Function, <i>B<sub>x</sub>(a,b)</i>.</summary>
		/// <param name="a">a</param>
		/// <param name="b">b</param>
		/// <param name="x">x. Should be from 0.0(inclusive) to 1.0(inclusive)</param>
		/// <exception cref="CenterSpace.NMath.Core.NMathException">Thrown when an attempt to evaluate the incompleteBeta function
		/// iteratively fails to converge.</exception>
		public static double IncompleteBeta(double a, double b, double x)
		{
			// x is restricted to the closed interval [0, 1]. Outside it, Math.Log of x or 1-x
			// below would be undefined.
			if (x < 0 || x > 1)
				throw new InvalidArgumentException("Bad x in IncompleteBeta function. x must be >= 0 and <= 1.");
			double answer;

			if (x == 0)
				answer = 0.0;
			else if (x == 1.0)
				answer = 0.0;
			else
			{
				// Prefactor x^a (1-x)^b / B(a,b), computed in log space. This keeps the gamma
				// terms from overflowing for large a or b.
				answer = Math.Exp(GammaLn(a+b)-GammaLn(a)-GammaLn(b)
					+a*Math.Log(x) + b*Math.Log(1.0-x));
			}
			double val;
			// The continued fraction converges quickly only when x is below (a+1)/(a+b+2). Above
			// that point the symmetry I_x(a,b) = 1 - I_(1-x)(b,a) is used instead, with a and b
			// swapped and 1-x passed to betacf. For a = 2, b = 2 the switch point is 3/6 = 0.5.
			if (x < (a+1.0)/(a+b+2.0))
				val = answer * (betacf(a, b, x)) / a;
			else
				val = 1.0 - answer * (betacf(b, a, 1.0-x)) / b;
			return val;
		}

		/// <summary>Beta function.</summary>
		/// <param name="z"><i>z</i></param>
		/// <param name="w"><i>w</i></param>
		/// <returns>B(<i>z</i>,<i>w</i>)</returns>
		public static double Beta(double z, double w)
		{
			// Uses B(z,w) = Γ(z)Γ(w)/Γ(z+w), formed through log-gamma so that large arguments do
			// not overflow before the ratio is taken. z, w and z+w must each be acceptable to
			// GammaLn.
			return Math.Exp( GammaLn( z ) + GammaLn( w ) - GammaLn(z+w) );
		}

		/// <summary>Natural log of the gamma function.</summary>
		/// <param name="x">Argument at which to compute the value of the Gamma Function.</param> 
		/// <returns>Natural log of the gamma function evaluated at <i>x</i>.</returns>
		public static double GammaLn(double x)
		{
			// Lanczos-style series for ln Γ(x). It adds six coefficients from gammaLogCof, each
			// divided by x+1 through x+6. The loop pre-increments y, so the first divisor is x+1,
			// not x.
			int j;
			double xx, y, tmp, ser;
			y = xx = x;
			// tmp ends up as (x+5.5) - (x+0.5)·ln(x+5.5), which is the negated log of the power
			// and exponential factor of the approximation.
			tmp = xx + 5.5;
			tmp -= (xx + 0.5) * Math.Log(tmp);
			ser = 1.000000000190015;

			for (j=0; j<=5; j++)
				ser += gammaLogCof[j] / (++y);
			// The series is divided by the original x before the log is taken, so x must be
			// positive. At x = 0 the division gives infinity.
			return -tmp + Math.Log(2.5066282746310007 * ser / xx);
		}

		/// <summary>The normalized lower incomplete gamma function.</summary>
		/// <exception cref="CenterSpace.NMath.Core.InvalidArgumentException">
		/// when x is less than zero or a is not positive.</exception>
		/// <exception cref="CenterSpace.NMath.Core.NMathException">
		/// when computation failure to converge.</exception>
		/// <param name="a"><i>a</i></param>
		/// <param name="x"><i>x</i></param>
		/// <returns>the normalized lower incomplete gamma</returns>
		public static double IncompleteGamma(double a, double x)
		{
			// a must be strictly positive because the series divides by a and GammaLn(a) is
			// needed. x = 0 is allowed and yields 0 through gser.
			if (x < 0 || a <= 0)
				throw new InvalidArgumentException("Invalid arguments in routine gammp.");

			double gamser, gammcf, gln;

			// The power series converges fastest for x < a+1. Beyond that, the continued fraction
			// for the upper function is used and subtracted from 1. For a = 3 the switch happens
			// at x = 4.
			if (x < (a + 1.0))
			{
				gser(out gamser, a, x, out gln);
				return gamser;
			}
			else
			{
				gcf(out gammcf, a, x, out gln);
				return 1.0 - gammcf;
			}
		}

		/// <summary>
		/// Continued fraction for the normalized upper incomplete gamma Q(a,x), again using
		/// modified Lentz. gln is returned as ln Γ(a) so callers can reuse it.
		/// </summary>
		internal static void gcf(out double gammcf, double a, double x, out double gln)
		{
			gln = GammaLn(a);
			double an;
			double b = x + 1.0 - a;
			// c starts near 1/1e-300, which stands in for an unbounded initial ratio in the Lentz
			// scheme.
			double c = 9.999999999999999e+299;
			double d = 1.0 / b;
			double del;
			double h = d;
			int i;
			for (i = 1; i <= 2000; i++)
			{
				// Numerator of the i-th term, -i(i-a). b advances by 2 each step, so the
				// denominators run x+1-a, x+3-a, x+5-a and so on.
				an = -i * (i - a);
				b += 2.0;
				d = an * d + b;
				// Near-zero d and c are replaced by 1e-300 so that the reciprocals below stay
				// finite.
				if (Math.Abs(d) < 1e-300)
					d = 1e-300;
				c = b + an / c;
				if (Math.Abs(c) < 1e-300)
					c = 1e-300;
				d = 1.0 / d;
				del = d * c;
				h *= del;
				if (Math.Abs(del - 1.0) < MACHINE_EPSILON)
					break;
			}
			// The loop counter passes 2000 only when no step reached the MACHINE_EPSILON
			// tolerance.
			if (i > 2000)
				throw new NMathException("Failure to converge in gcf.");
			// Multiplies the fraction by e^(-x) x^a / Γ(a), formed in log space.
			gammcf = Math.Exp(-x + a * Math.Log(x) - gln) * h;
		}

		/// <summary>
		/// Series for the normalized lower incomplete gamma P(a,x). The sum starts at 1/a, and each
		/// term multiplies the previous one by x/(a+n). For a = 1, x = 1 the terms run 1, 0.5,
		/// 0.1667, and so on.
		/// </summary>
		internal static void gser(out double gamser, double a, double x, out double gln)
		{
			gln = GammaLn(a);
			// x = 0 gives exactly 0, which avoids the Math.Log(0) in the final scaling. Negative x
			// is rejected.
			if (x <= 0.0)
			{
				if (x < 0.0)
					throw new InvalidArgumentException("x is less than zero in routine gser");
				gamser = 0.0;
			}
			else
			{
				double sum, del;
				double ap = a;
				del = 1.0 / a;
				sum = del;
				for (int n = 1; n <= 2000; n++)
				{
					ap += 1.0;
					del *= x / ap;
					sum += del;
					// Stops once the newest term is negligible relative to the running sum at
					// machine precision.
					if (Math.Abs(del) < Math.Abs(sum) * MACHINE_EPSILON)
					{
						gamser = sum * Math.Exp(-x + a * Math.Log(x) - gln);
						return;
					}
				}
				throw new NMathException("Failure to converge in gser.");
			}
		}

		/// <summary>Factorial. Returns the value of N!. </summary>
		/// <param name="n"> An integer greater then 0.</param>
		/// <returns>n!</returns>
		/// <exception cref="CenterSpace.NMath.Core.InvalidArgumentException">Thrown when <paramref name="n"/> is negative</exception>
		public static double Factorial(int n)
		{
			if (n < 0)
				throw new InvalidArgumentException("Factorial N must be a positive integer.");
			// For n below 24 the value comes from factorialLookup, so that table must hold at
			// least 24 entries, 0! through 23!.
			if (n < 24)
				return factorialLookup[n];
			else
				return Math.Floor(Math.Exp(FactorialLn(n)) + 0.5);
		}

		/// <summary>Natural log the factorial of a number. ln(n!). </summary>
		/// <param name="n"> An integer greater then 0.</param>
		/// <returns>log of n!</returns>
		/// <exception cref="CenterSpace.NMath.Core.InvalidArgumentException">Thrown when <paramref name="n"/> is negative.</exception>
		public static double FactorialLn(int n)
		{
			if (n < 0)
				throw new InvalidArgumentException("LogFactorial N must be a positive integer.");
			// Uses n! = Γ(n+1). For n = 4 this is ln Γ(5) = ln 24.
			return GammaLn(n + 1.0);
		}

		/// <summary>Returns binomial coefficient.</summary>
		/// <returns>binomial coefficient nCm.</returns>
		/// <param name="n">n</param>
		/// <param name="m">m</param>
		public static double Binomial(int n, int m)
		{
			// Out-of-range arguments return 0 instead of throwing. This includes any n below 1, so
			// Binomial(0,0) also gives 0.
			if (n < 1 || m < 0 || m > n)
				return 0;
			else if (m == 0 || m == n)
				return 1.0;
			else if (m == 1 || m == n - 1)
				return n;
			else if (n < 13)
				return Factorial(n) / (Factorial(m) * Factorial(n - m));
			else
				return Math.Floor(Math.Exp(BinomialLn(n, m)) + 0.5);
		}

		/// <summary>The log of a binomial coefficient.</summary>
		/// <param name="n">n</param>
		/// <param name="m">m</param>
		public static double BinomialLn(int n, int m)
		{
			// ln C(n,m) = ln n! - ln m! - ln (n-m)!. Each term rejects negative input, so m > n
			// throws here rather than returning 0.
			return FactorialLn(n)-FactorialLn(m)-FactorialLn(n-m);
		}


		/// <summary>Central moments of a data set.</summary>
		/// <param name="data">Vector of double precision floating point numbers.</param>
		/// <param name="order">An integer representing the order of the central moment.</param>
		/// <returns>The <paramref name="order"/>th central moment of the given data.</returns>
		public static double CentralMoment(DoubleVector data, int order)
		{
			double sum = 0.0;
			for( int i=0; i<data.Length; i++ )
				sum += data[i];
			// An empty vector makes this 0/0, giving NaN, which then becomes the returned value.
			double mean = sum/data.Length;
			sum = 0.0;

			// The returned value is the sum of powered deviations and is not divided by the count.
			// For {1,2,3} with order 2 the mean is 2 and the result is 1+0+1 = 2.
			for( int i=0; i<data.Length; i++ )
				sum += Math.Pow(data[i]-mean, order);
			return sum;
		}

		/// <summary>Central moments of a data set.</summary>
		/// <param name="data">Array of double precision floating point numbers.</param>
		/// <param name="order">An integer representing the order of the central moment.</param>
		/// <returns>The <paramref name="order"/>th central moment of the
		/// given data.</returns>
		public static double CentralMoment(double[] data, int order)
		{
			double sum = 0.0;
			for( int i=0; i<data.Length; i++ )
				sum += data[i];
			// An empty array divides 0 by 0 here and yields NaN.
			double mean = sum/data.Length;
			sum = 0.0;

			for( int i=0; i<data.Length; i++ )
				sum += Math.Pow(data[i]-mean, order);
			return sum;
		}

		/// <summary>Central moments of a data set stored in an array of integers.</summary>
		/// <param name="data">1-dimensional array of integers.</param>
		/// <param name="order">An integer representing the order of the central moment.</param>
		/// <returns>The <paramref name="order"/>th central moment of the given data.</returns>
		public static double CentralMoment(int[] data, int order)
		{
			double sum = 0.0;
			for( int i=0; i<data.Length; i++ )
				sum += data[i];
			// sum is a double, so this division is floating-point even though the elements are
			// int. For {1,2} the mean is 1.5, not 1.
			double mean = sum/data.Length;
			sum = 0.0;

			for( int i=0; i<data.Length; i++ )
				sum += Math.Pow(data[i]-mean, order);
			return sum;
		}

		/// <summary>Central moments of a data set.</summary>
		/// <param name="data">numeric or integer column of data.</param>
		/// <param name="order">An integer representing the order of the central moment.</param>
		/// <returns>The <paramref name="order"/>th central moment of the given data.</returns>
		/// <exception cref="NMathFormatConvertException">Thrown when arithmetic operation is given
		/// an unsupported column type.</exception>
		public static double CentralMoment(IDFColumn data, int order)
		{
			// The column type decides how elements are read. Numeric and int columns are indexed
			// directly. Any other column is passed element by element through ConvertToDouble,
			// which may raise FormatException. Missing entries are not skipped in this overload.
			double sum = 0.0;
			int siz = data.Count;
			double mean;
			if (data is DFNumericColumn)
			{
				DFNumericColumn dataCol = (DFNumericColumn)data;
				for( int i=0; i<siz; i++ )
					sum += dataCol[i];
				mean = sum/siz;
				sum = 0.0;

				for( int i=0; i<siz; i++ )
					sum += Math.Pow(dataCol[i]-mean, order);
			}
			else if( data is DFIntColumn )
			{
				DFIntColumn dataCol = (DFIntColumn)data;
				for( int i=0; i<siz; i++ )
					sum += dataCol[i];
				mean = sum/siz;
				sum = 0.0;

				for( int i=0; i<siz; i++ )
					sum += Math.Pow(dataCol[i]-mean, order);
			}
			else
			{
				// A conversion failure in either pass is rethrown as NMathFormatConvertException
				// naming this method.
				try
				{
					for( int i=0; i<siz; i++ )
						sum += ConvertToDouble( data[i] );
					mean = sum/siz;
					sum = 0.0;

					for( int i=0; i<siz; i++ )
						sum += Math.Pow( ConvertToDouble( data[i] )-mean, order);
				}
				catch (FormatException fe)
				{
					throw new NMathFormatConvertException(
						"CentralMoment", DOUBLE, fe );
				}
			}

			return sum;
		}

		/// <summary>Central moments of a data set which may have non-finite (<c>NaN</c>) values.</summary>
		/// <param name="data">A vector of data, may contain <c>NaN</c> values.</param>
		/// <param name="order">An integer representing the order of the central moment.</param>
		/// <returns>The <paramref name="order"/>th central moment of the given data.</returns>
		public static double NaNCentralMoment(DoubleVector data, int order)
		{
			double sum = 0.0;
			// count holds only the non-NaN entries, so the mean ignores NaN values rather than
			// being poisoned by them.
			int count = 0;
			for( int i=0; i<data.Length; i++ )
				if ( !Double.IsNaN( data[i] ) )
				{
					sum += data[i];
					++count;
				}

			// If every entry is NaN, count is 0 and the mean is 0/0, giving NaN. The second loop
			// then adds nothing, and the method returns 0.
			double mean = sum/count;
			sum = 0.0;

			// The same NaN filter must be applied here as in the first pass. Otherwise a NaN
			// deviation would turn the whole sum into NaN.
			for( int i=0; i<data.Length; i++ )
				if ( !Double.IsNaN( data[i] ) )
					sum += Math.Pow(data[i]-mean, order);
			return sum;
		}

		/// <summary>Central moments of a data set which may have non-finite (<c>NaN</c>) values.</summary>
		/// <param name="data">An array of data, may contain <c>NaN</c> values.</param>
		/// <param name="order">An integer representing the order of the central moment.</param>
		/// <returns>The <paramref name="order"/>th central moment of the given data.</returns>
		public static double NaNCentralMoment(double[] data, int order)
		{
			double sum = 0.0;
			int count = 0;
			for( int i=0; i<data.Length; i++ )
				if ( !Double.IsNaN( data[i] ) )
				{
					sum += data[i];
					++count;
				}

			// With no non-NaN entries, count is 0 and this gives NaN. The result is still 0
			// because the second loop adds nothing.
			double mean = sum/count;
			sum = 0.0;

			for( int i=0; i<data.Length; i++ )
				if ( !Double.IsNaN( data[i] ) )
					sum += Math.Pow(data[i]-mean, order);
			return sum;
		}
        
		/// <summary>Central moments of a data set which may have missing values.</summary>
		/// <param name="data"> Column of data, may contain missing values.</param>
		/// <param name="order"> An integer representing the order of the central moment.</param>
		/// <returns>The <paramref name="order"/>th central moment of the given data.</returns>
        /// <exception cref="NMathFormatConvertException">Thrown when an arithmetic operation is given
        /// an unsupported column format.</exception>
		public static double NaNCentralMoment(IDFColumn data, int order)
		{
			double sum = 0.0;
			int siz = data.Count;
            double mean;
			// Counts only rows that are not missing, so the mean is taken over present values
			// alone.
			int count = 0;

            if (data is DFNumericColumn)
            {
                DFNumericColumn dataCol = (DFNumericColumn)data;
                for (int i = 0; i < siz; i++)
                    if (!dataCol.IsMissing(i))
                    {
                        sum += dataCol[i];
                        ++count;
                    }

                // If every row is missing, count is 0 and the mean is NaN. The moment sum then
                // stays 0.
                mean = sum / count;
                sum = 0.0;

                for (int i = 0; i < siz; i++)
                    if (!dataCol.IsMissing(i))
                        sum += Math.Pow(dataCol[i] - mean, order);
            }
            else if (data is DFIntColumn)
            {
                DFIntColumn dataCol = (DFIntColumn) data;
                for( int i=0; i<siz; i++ )
                    if ( !dataCol.IsMissing(i) )
				    {
                        sum += dataCol[i];
					    ++count;
				    }

                mean = sum/count;
                sum = 0.0;

                for( int i=0; i<siz; i++ )
                    if ( !dataCol.IsMissing(i) )
                        sum += Math.Pow(dataCol[i]-mean, order);
            }
            else
            {
                // Conversion happens only for rows that are not missing, so a missing row is never
                // passed to ConvertToDouble.
                try
                {
                    for (int i = 0; i < siz; i++)
                        if (!data.IsMissing(i))
                        {
                            sum += ConvertToDouble(data[i]);
                            ++count;
                        }

                    mean = sum / count;
                    sum = 0.0;

                    for (int i = 0; i < siz; i++)
                        if (!data.IsMissing(i))
                            sum += Math.Pow(ConvertToDouble(data[i]) - mean, order);
                }
                catch (FormatException fe)
                {
                    throw new NMathFormatConvertException(
                        "NaNCentralMoment", DOUBLE, fe);
                }
            }
			return sum;

		}

		/// <summary>Correlation of two data series.</summary>
		/// <param name="data1">Vector of double precision numbers.</param>
		/// <param name="data2">Vector of double precision numbers.</param>
		/// <returns>Correlation of the data series.</returns>
		/// <exception cref="MismatchedSizeException">Thrown when the vectors are of different size.</exception>
		/// <exception cref="InvalidArgumentException">Thrown when the vectors are empty.</exception>
		public static double Correlation( DoubleVector data1, DoubleVector data2 )
		{
			// Length equality is checked before emptiness, so two empty inputs reach the
			// zero-length check and throw InvalidArgumentException.
			if ( data1.Length != data2.Length )
				throw new MismatchedSizeException( "Correlation", 
					data1.Length, data2.Length ); 
			if ( data1.Length == 0 )
				throw new InvalidArgumentException(
					"Data in correlation method has zero length." );

			double sum1 = 0.0;
			double sum2 = 0.0;
			int i;
			for( i=0; i<data1.Length; i++ )
			{
				sum1 += data1[i];
				sum2 += data2[i];
			}
			// This is the population form: covariance and both deviations divide by n, so the n
			// factors cancel in the ratio. For {1,2,3} and {2,4,6} the means are 2 and 4, cov =
			// 4/3, the deviations are √(2/3) and √(8/3), and the result is 1.
			double mean1 = sum1/data1.Length;
			double mean2 = sum2/data2.Length;
			double ssxy = 0.0;
			int j;
			for( j=0; j<data1.Length; j++ )
				ssxy += (data1[j]-mean1) * (data2[j]-mean2);
			double cov = ssxy/data1.Length;

			sum1 = sum2 = 0.0;
			int ii;
			for( ii=0; ii<data1.Length; ii++ )
			{
				sum1 += (data1[ii]-mean1) * ( data1[ii]-mean1 );
				sum2 += (data2[ii]-mean2) * ( data2[ii]-mean2 );
			}

			double stdev1 = Math.Sqrt( sum1/data1.Length );
			double stdev2 = Math.Sqrt( sum2/data2.Length );

			// A constant series has zero deviation. The division then gives NaN or ±infinity
			// instead of throwing.
			return cov/(stdev1*stdev2);
		}

		/// <summary>Correlation of two data series.</summary>
		/// <param name="data1">Array of double precision numbers.</param>
		/// <param name="data2">Array of double precision numbers.</param>
		/// <returns>Correlation of the data series.</returns>
		/// <exception cref="MismatchedSizeException">Thrown when the arrays are of different size.</exception>
		/// <exception cref="InvalidArgumentException">Thrown when the arrays are empty.</exception>
		public static double Correlation( double[] data1, double[] data2 )
		{
			if ( data1.Length != data2.Length )
				throw new MismatchedSizeException( "Correlation", 
					data1.Length, data2.Length ); 
			if ( data1.Length == 0 )
				throw new InvalidArgumentException(
					"Data in correlation method has zero length." );

			double sum1 = 0.0;
			double sum2 = 0.0;
			int i;
			for( i=0; i<data1.Length; i++ )
			{
				sum1 += data1[i];
				sum2 += data2[i];
			}
			double mean1 = sum1/data1.Length;
			double mean2 = sum2/data2.Length;
			double ssxy = 0.0;
			int j;
			for( j=0; j<data1.Length; j++ )
				ssxy += (data1[j]-mean1) * (data2[j]-mean2);
			double cov = ssxy/data1.Length;

			sum1 = sum2 = 0.0;
			int ii;
			for( ii=0; ii<data1.Length; ii++ )
			{
				sum1 += (data1[ii]-mean1) * ( data1[ii]-mean1 );
				sum2 += (data2[ii]-mean2) * ( data2[ii]-mean2 );
			}

			double stdev1 = Math.Sqrt( sum1/data1.Length );
			double stdev2 = Math.Sqrt( sum2/data2.Length );

			// A constant series gives a zero denominator and a non-finite result.
			return cov/(stdev1*stdev2);
		}

		/// <summary>Correlation of two data series.</summary>
		/// <param name="data1">An array of integers.</param>
		/// <param name="data2">An array of integers.</param>
		/// <returns>Correlation of the data series.</returns>
		/// <exception cref="MismatchedSizeException">Thrown when the arrays are of different size.</exception>
		/// <exception cref="InvalidArgumentException">Thrown when the arrays are empty.</exception>
		public static double Correlation( int[] data1, int[] data2 )
		{
			if ( data1.Length != data2.Length )
				throw new MismatchedSizeException( "Correlation", 
					data1.Length, data2.Length ); 
			if ( data1.Length == 0 )
				throw new InvalidArgumentException(
					"Data in correlation method has zero length." );

			double sum1 = 0.0;
			double sum2 = 0.0;
			int i;
			for( i=0; i<data1.Length; i++ )
			{
				sum1 += data1[i];
				sum2 += data2[i];
			}
			// The int sums are accumulated in doubles, so large inputs do not overflow int
			// arithmetic.
			double mean1 = sum1/data1.Length;
			double mean2 = sum2/data2.Length;
			double ssxy = 0.0;
			int j;
			for( j=0; j<data1.Length; j++ )
				ssxy += (data1[j]-mean1) * (data2[j]-mean2);
			double cov = ssxy/data1.Length;

			sum1 = sum2 = 0.0;
			int ii;
			for( ii=0; ii<data1.Length; ii++ )
			{
				sum1 += (data1[ii]-mean1) * ( data1[ii]-mean1 );
				sum2 += (data2[ii]-mean2) * ( data2[ii]-mean2 );
			}

			double stdev1 = Math.Sqrt( sum1/data1.Length );
			double stdev2 = Math.Sqrt( sum2/data2.Length );

			return cov/(stdev1*stdev2);
		}

		/// <summary>Correlation of two data series.</summary>
		/// <param name="data1">A column of data, may be numeric or integer.</param>
		/// <param name="data2">A column of data, may be numeric or integer.</param>
		/// <returns>Correlation of the data series.</returns>
		/// <exception cref="MismatchedSizeException">Thrown when the columns are of different size.</exception>
		/// <exception cref="InvalidArgumentException">Thrown when the columns are empty.</exception>
		/// <exception cref="NMathFormatConvertException">Thrown when an arithmetic operation is given an
		/// unsupported column type.</exception>
		public static double Correlation( IDFColumn data1, IDFColumn data2 )
		{
			if ( data1.Count != data2.Count )
				throw new MismatchedSizeException( "Correlation", 
					data1.Count, data2.Count ); 
			if ( data1.Count == 0 )
				throw new InvalidArgumentException(
					"Data in correlation method has zero length." );

			// Every branch only fills ssxy, sum1 and sum2. The shared tail at the end turns them
			// into cov and the two deviations, so any new branch must leave all three in that
			// state. Missing entries are not skipped here.
			double cov;

			int siz = data1.Count;
			double sum1 = 0.0;
			double sum2 = 0.0;
			double stdev1;
			double stdev2;
			double mean1;
			double mean2;
			double ssxy = 0.0;

			// There are nine combinations of column types: numeric, int, or converted through
			// ConvertToDouble, for each side. Only the way values are read differs. The arithmetic
			// is the same in all of them.
			if (data1 is DFNumericColumn)
			{
				DFNumericColumn dataCol1 = (DFNumericColumn)data1;

				if (data2 is DFNumericColumn)
				{
					DFNumericColumn dataCol2 = (DFNumericColumn)data2;
					for (int i = 0; i < siz; i++)
					{
						sum1 += dataCol1[i];
						sum2 += dataCol2[i];
					}
					mean1 = sum1 / siz;
					mean2 = sum2 / siz;

					for (int j = 0; j < siz; j++)
						ssxy += (dataCol1[j] - mean1) * (dataCol2[j] - mean2);
					sum1 = sum2 = 0.0;
					for (int i = 0; i < siz; i++)
					{
						sum1 += (dataCol1[i] - mean1) * (dataCol1[i] - mean1);
						sum2 += (dataCol2[i] - mean2) * (dataCol2[i] - mean2);
					}
				}
				else if (data2 is DFIntColumn)
				{
					DFIntColumn dataCol2 = (DFIntColumn)data2;
					for (int i = 0; i < siz; i++)
					{
						sum1 += dataCol1[i];
						sum2 += dataCol2[i];
					}
					mean1 = sum1 / siz;
					mean2 = sum2 / siz;

					for (int j = 0; j < siz; j++)
						ssxy += (dataCol1[j] - mean1) * (dataCol2[j] - mean2);
					sum1 = sum2 = 0.0;
					for (int i = 0; i < siz; i++)
					{
						sum1 += (dataCol1[i] - mean1) * (dataCol1[i] - mean1);
						sum2 += (dataCol2[i] - mean2) * (dataCol2[i] - mean2);
					}
				}
				else
				{
					try
					{
						for (int i = 0; i < siz; i++)
						{
							sum1 += dataCol1[i];
							sum2 += ConvertToDouble(data2[i]);
						}
						mean1 = sum1 / siz;
						mean2 = sum2 / siz;

						for (int j = 0; j < siz; j++)
							ssxy += (dataCol1[j] - mean1) * (ConvertToDouble(data2[j]) - mean2);
						sum1 = sum2 = 0.0;
						for (int i = 0; i < siz; i++)
						{
							sum1 += (dataCol1[i] - mean1) * (dataCol1[i] - mean1);
							// ConvertToDouble is called twice per element in this pass, once for
							// each factor of the square.
							sum2 += (ConvertToDouble(data2[i]) - mean2)*(ConvertToDouble(data2[i]) - mean2);
						}
					}
					catch (FormatException fe)
					{
						throw new NMathFormatConvertException(
							"Correlation", DOUBLE, fe);
					}
				}
			}
			else if( data1 is DFIntColumn )
			{
				DFIntColumn dataCol1 = (DFIntColumn)data1;

				if (data2 is DFNumericColumn)
				{
					DFNumericColumn dataCol2 = (DFNumericColumn)data2;
					for( int i=0; i<siz; i++ )
					{
						sum1 += dataCol1[i];
						sum2 += dataCol2[i];
					}
					mean1 = sum1/siz;
					mean2 = sum2/siz;

					for( int j=0; j<siz; j++ )
						ssxy += (dataCol1[j]-mean1) * (dataCol2[j]-mean2);
					sum1 = sum2 = 0.0;
					for( int i=0; i<siz; i++ )
					{
						sum1 += (dataCol1[i]-mean1) * ( dataCol1[i]-mean1 );
						sum2 += (dataCol2[i]-mean2) * ( dataCol2[i]-mean2 );
					}
				}
				else if( data2 is DFIntColumn )
				{
					DFIntColumn dataCol2 = (DFIntColumn)data2;
					for( int i=0; i<siz; i++ )
					{
						sum1 += dataCol1[i];
						sum2 += dataCol2[i];
					}
					mean1 = sum1/siz;
					mean2 = sum2/siz;

					for( int j=0; j<siz; j++ )
						ssxy += (dataCol1[j]-mean1) * (dataCol2[j]-mean2);
					sum1 = sum2 = 0.0;
					for( int i=0; i<siz; i++ )
					{
						sum1 += (dataCol1[i]-mean1) * ( dataCol1[i]-mean1 );
						sum2 += (dataCol2[i]-mean2) * ( dataCol2[i]-mean2 );
					}
				}
				else
				{
					try
					{
						for( int i=0; i<siz; i++ )
						{
							sum1 += dataCol1[i];
							sum2 += ConvertToDouble( data2[i] );
						}
						mean1 = sum1/siz;
						mean2 = sum2/siz;

						for( int j=0; j<siz; j++ )
							ssxy += (dataCol1[j]-mean1) * (ConvertToDouble( data2[j] )-mean2);
						sum1 = sum2 = 0.0;
						for( int i=0; i<siz; i++ )
						{
							sum1 += (dataCol1[i]-mean1) * ( dataCol1[i]-mean1 );
							sum2 += (ConvertToDouble( data2[i] )-mean2) * (ConvertToDouble( data2[i] )-mean2);
						}
					}
					catch (FormatException fe)
					{
						throw new NMathFormatConvertException(
							"Correlation", DOUBLE, fe );
					}
				}
			}
			else
			{
				// One try block covers all three data2 cases here, because data1 is always
				// converted and may raise FormatException whatever the type of data2.
				try
				{
					if (data2 is DFNumericColumn)
					{
						DFNumericColumn dataCol2 = (DFNumericColumn)data2;
						for (int i = 0; i < siz; i++)
						{
							sum1 += ConvertToDouble(data1[i]);
							sum2 += dataCol2[i];
						}
						mean1 = sum1 / siz;
						mean2 = sum2 / siz;

						for (int j = 0; j < siz; j++)
							ssxy += (ConvertToDouble(data1[j]) - mean1) * (dataCol2[j] - mean2);
						sum1 = sum2 = 0.0;
						for (int i = 0; i < siz; i++)
						{
							sum1 += (ConvertToDouble(data1[i]) - mean1) * (ConvertToDouble(data1[i]) - mean1);
							sum2 += (dataCol2[i] - mean2) * (dataCol2[i] - mean2);
						}
					}
					else if (data2 is DFIntColumn)
					{
						DFIntColumn dataCol2 = (DFIntColumn)data2;
						for (int i = 0; i < siz; i++)
						{
							sum1 += ConvertToDouble(data1[i]);
							sum2 += dataCol2[i];
						}
						mean1 = sum1 / siz;
						mean2 = sum2 / siz;

						for (int j = 0; j < siz; j++)
							ssxy += (ConvertToDouble(data1[j]) - mean1) * (dataCol2[j] - mean2);
						sum1 = sum2 = 0.0;
						for (int i = 0; i < siz; i++)
						{
							sum1 += (ConvertToDouble(data1[i]) - mean1) * (ConvertToDouble(data1[i]) - mean1);
							sum2 += (dataCol2[i] - mean2) * (dataCol2[i] - mean2);
						}
					}
					else
					{
						for (int i = 0; i < siz; i++)
						{
							sum1 += ConvertToDouble(data1[i]);
							sum2 += ConvertToDouble(data2[i]);
						}
						mean1 = sum1 / siz;
						mean2 = sum2 / siz;

						for (int j = 0; j < siz; j++)
							ssxy += (ConvertToDouble(data1[j]) - mean1) * (ConvertToDouble(data2[j]) - mean2);
						sum1 = sum2 = 0.0;
						for (int i = 0; i < siz; i++)
						{
							sum1 += (ConvertToDouble(data1[i]) - mean1) * (ConvertToDouble(data1[i]) - mean1);
							sum2 += (ConvertToDouble(data2[i]) - mean2)*(ConvertToDouble(data2[i]) - mean2);
						}
					}
				}
				catch (FormatException fe)
				{
					throw new NMathFormatConvertException(
						"Correlation", DOUBLE, fe);
				}
			}
			// Population normalization by siz, matching the array overloads, so a column and an
			// array holding the same values give the same result.
			cov = ssxy/siz;
			stdev1 = Math.Sqrt( sum1/siz );
			stdev2 = Math.Sqrt( sum2/siz );

			return cov/(stdev1*stdev2);
		}

		/// <summary>Correlation of two data series.</summary>
		/// <param name="data1">Vector of double precision numbers. Vector may contain <c>NaN</c> (non-finite) values.</param>
		/// <param name="data2">Vector of double precision numbers. Vector may contain <c>NaN</c> (non-finite) values.</param>
		/// <returns>Correlation of the data series.</returns>
		/// <exception cref="InvalidArgumentException">Thrown when all the data pairs contain
		/// non-numeric value (<c>NaN</c>) entries.</exception>
		public static double NaNCorrelation( DoubleVector data1, DoubleVector data2 )
		{
			// Only the first minLength positions are paired, so extra elements in the longer
			// vector are ignored without error.
			int minLength = (data1.Length < data2.Length) ? data1.Length : data2.Length;
			// SlowList, but it's not a time-crititcal routine
			System.Collections.ArrayList indices = new System.Collections.ArrayList( );
			int i;
			for(i=0; i<minLength; i++ )
			{
				// A pair is kept only when both values are non-NaN. Both means and all deviations
				// are then taken over exactly the same rows.
				if ( !Double.IsNaN( data1[i] ) && !Double.IsNaN( data2[i] ) )
					indices.Add( i );
			}
			// At least one complete pair is required. A single pair still gives zero deviations,
			// so the result is non-finite.
			if ( indices.Count == 0 )
				throw new InvalidArgumentException(
					"Data in NaNCorrelation has zero non-NaN pairs." );

			double sum1 = 0.0;
			double sum2 = 0.0;
			for(i=0; i<indices.Count; i++ )
			{
				sum1 += data1[(int)indices[i]];
				sum2 += data2[(int)indices[i]];
			}
			// All divisions below use the number of complete pairs, not the vector length.
			double mean1 = sum1/indices.Count;
			double mean2 = sum2/indices.Count;
			double ssxy = 0.0;
			int j;
			for(j=0; j<indices.Count; j++ )
				ssxy += (data1[(int)indices[j]]-mean1) * (data2[(int)indices[j]]-mean2);
			double cov = ssxy/indices.Count;

			sum1 = sum2 = 0.0;
			int ii;
			for(ii=0; ii<indices.Count; ii++ )
			{
				sum1 += (data1[(int)indices[ii]]-mean1) * ( data1[(int)indices[ii]]-mean1 );
				sum2 += (data2[(int)indices[ii]]-mean2) * ( data2[(int)indices[ii]]-mean2 );
			}

			double stdev1 = Math.Sqrt( sum1/indices.Count );
			double stdev2 = Math.Sqrt( sum2/indices.Count );

			return cov/(stdev1*stdev2);

		}

		/// <summary>Correlation of two data series.</summary>
		/// <param name="data1">Array of double precision numbers. Array may contain <c>NaN</c> (non-finite) values.</param>
		/// <param name="data2">Array of double precision numbers. Array may contain <c>NaN</c> (non-finite) values.</param>
		/// <returns>Correlation of the data series.</returns>
		/// <exception cref="InvalidArgumentException">Thrown when all the data pairs contain
		/// non-numeric value (<c>NaN</c>) entries.</exception>
		public static double NaNCorrelation( double[] data1, double[] data2 )
		{
			// Pairs beyond the shorter array's length are ignored.
			int minLength = (data1.Length < data2.Length) ? data1.Length : data2.Length;
			// SlowList, but it's not a time-crititcal routine
			System.Collections.ArrayList indices = new System.Collections.ArrayList( );
			int i;
			for(i=0; i<minLength; i++ )
			{
				// Rows where either side is NaN are dropped from every later pass.
				if ( !Double.IsNaN( data1[i] ) && !Double.IsNaN( data2[i] ) )
					indices.Add( i );
			}
			if ( indices.Count == 0 )
				throw new InvalidArgumentException(
					"Data in NaNCorrelation has zero non-NaN pairs." );

			double sum1 = 0.0;
			double sum2 = 0.0;
			for(i=0; i<indices.Count; i++ )
			{
				sum1 += data1[(int)indices[i]];
				sum2 += data2[(int)indices[i]];
			}
			double mean1 = sum1/indices.Count;
			double mean2 = sum2/indices.Count;
			double ssxy = 0.0;
			int j;
			for(j=0; j<indices.Count; j++ )
				ssxy += (data1[(int)indices[j]]-mean1) * (data2[(int)indices[j]]-mean2);
			double cov = ssxy/indices.Count;

			sum1 = sum2 = 0.0;
			int ii;
			for(ii=0; ii<indices.Count; ii++ )
			{
				sum1 += (data1[(int)indices[ii]]-mean1) * ( data1[(int)indices[ii]]-mean1 );
				sum2 += (data2[(int)indices[ii]]-mean2) * ( data2[(int)indices[ii]]-mean2 );
			}

			double stdev1 = Math.Sqrt( sum1/indices.Count );
			double stdev2 = Math.Sqrt( sum2/indices.Count );

			return cov/(stdev1*stdev2);

		}

		/// <summary>Correlation of two data series.</summary>
		/// <param name="data1">Array of double precision numbers. Array may contain <c>NaN</c> (non-finite) values.</param>
		/// <param name="data2">Array of ints.</param>
		/// <returns>Correlation of the data series.</returns>
		/// <exception cref="InvalidArgumentException">Thrown when all the data pairs contain
		/// non-numeric value (<c>NaN</c>) entries.</exception>
		public static double NaNCorrelation( double[] data1, int[] data2 )
		{
			int minLength = (data1.Length < data2.Length) ? data1.Length : data2.Length;
			// SlowList, but it's not a time-crititcal routine
			System.Collections.ArrayList indices = new System.Collections.ArrayList( );
			int i;
			for(i=0; i<minLength; i++ )
			{
				// Only data1 can hold NaN, because int values never do, so just that side is
				// tested.
				if ( !Double.IsNaN( data1[i] ) )
					indices.Add( i );
			}
			if ( indices.Count == 0 )
				throw new InvalidArgumentException(
					"Data in NaNCorrelation has zero non-NaN pairs." );

			double sum1 = 0.0;
			double sum2 = 0.0;
			for(i=0; i<indices.Count; i++ )
			{
				sum1 += data1[(int)indices[i]];
				// Each int element is widened to double when added to the double sum.
				sum2 += data2[(int)indices[i]];
			}
			double mean1 = sum1/indices.Count;
			double mean2 = sum2/indices.Count;
			double ssxy = 0.0;
			int j;
			for(j=0; j<indices.Count; j++ )
				ssxy += (data1[(int)indices[j]]-mean1) * (data2[(int)indices[j]]-mean2);
			// Normalization is by the count of retained rows, as in the other overloads.
			double cov = ssxy/indices.Count;

			sum1 = sum2 = 0.0;
			int ii;
			for(ii=0; ii<indices.Count; ii++ )
			{
				sum1 += (data1[(int)indices[ii]]-mean1) * ( data1[(int)indices[ii]]-mean1 );
				sum2 += (data2[(int)indices[ii]]-mean2) * ( data2[(int)indices[ii]]-mean2 );
			}

			double stdev1 = Math.Sqrt( sum1/indices.Count );
			double stdev2 = Math.Sqrt( sum2/indices.Count );

			return cov/(stdev1*stdev2);

		}
	}
}
