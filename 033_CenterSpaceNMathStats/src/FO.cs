/*
 * Concrete numeric operations, grouped by shape. The one-in, one-out transforms derive from FO1To1
 * and return both a value and a text form built by wrapping the operand's string, so
 * FO1To1.Combine can chain them into nested text such as "Sqrt(x^2)". The two-argument operations
 * derive from FO2To1. The array statistics derive from FOnTo1 and each carries a Name. Most
 * operations hold no state; the few that do keep one constant, fixed in the constructor.
 */
using System;


namespace CenterSpace.NMath.Stats
{
	internal class FO
	{
		#region FO1To1

		[Serializable]
		internal class Unchanged : FO1To1
		{
			internal override double Transform(double x)
			{
				return x;
			}
			internal override string GetRepresentation(string v)
			{
				return v;
			}
		}
		
		[Serializable]
		internal class Negative : FO1To1
		{
			internal override double Transform(double x)
			{
				return -1.0 * x;
			}
			internal override string GetRepresentation(string v)
			{
				return "-"+v;
			}
		}
		
		[Serializable]
		internal class Abs : FO1To1
		{
			internal override double Transform(double x)
			{
				return Math.Abs(x);
			}
			internal override string GetRepresentation(string v)
			{
				return "Abs("+v+")";
			}
		}
		
		[Serializable]
		internal class Square : FO1To1
		{
			internal override double Transform(double x)
			{
				return x*x;
			}
			internal override string GetRepresentation(string v)
			{
				return v+"^2";
			}
		}

		[Serializable]
		internal class Cubic : FO1To1
		{
			internal override double Transform(double x)
			{
				return x*x*x;
			}
			internal override string GetRepresentation(string v)
			{
				return v+"^3";
			}
		}

		[Serializable]
		internal class Sqrt : FO1To1
		{
			internal override double Transform(double x)
			{
				// Math.Sqrt returns NaN for negative x.
				return Math.Sqrt(x);
			}
			public override string ToString()
			{
				return "Sqrt";
			}
			internal override string GetRepresentation(string v)
			{
				return "Sqrt("+v+")";
			}
		}

		[Serializable]
		internal class Log : FO1To1
		{
			internal Log()
			{
			}
			internal Log(double b)
			{
				this.b = b;
			}
			/// <summary>
			/// A negative b marks the natural log. Only the Log(double) constructor sets a base, so
			/// Log() and Log(-2) both compute ln.
			/// </summary>
			private double b = -1.0;
			internal override double Transform(double x)
			{
				// Example: new Log(2) maps 8 to 3 and renders "x" as "Log2(x)". new Log() maps e
				// to 1 and renders "Log(x)".
				if(b<0)
					return Math.Log(x);
				else
					return Math.Log(x,b);
			}
			public override string ToString()
			{
				if(b<0)
					return "Log";
				else
					return "Log"+b;
			}
			internal override string GetRepresentation(string v)
			{
				return this.ToString()+"("+v+")";
			}
		}

		[Serializable]
		internal class Pow : FO1To1
		{
			internal Pow(double p)
			{
				this.p = p;
			}
			private double p;
			internal override double Transform(double x)
			{
				// With p = 0.5 this takes a square root, so Pow(0.5) maps 9 to 3 and renders
				// "x^0.5".
				return Math.Pow(x,p);
			}
			internal override string GetRepresentation(string v)
			{
				return v+"^"+p;
			}
		}

		[Serializable]
		internal class Exp : FO1To1
		{
			internal override double Transform(double x)
			{
				return Math.Exp(x);
			}
			internal override string GetRepresentation(string v)
			{
				return "Exp("+v+")";
			}
		}

		[Serializable]
		internal class Subtract : FO1To1
		{
			internal Subtract(double d)
			{
				minus = d;
			}
			private double minus = 0.0;
			internal override double Transform(double x)
			{
				// Subtract(3) maps 10 to 7, rendered "x-3". SubtractBy swaps the operands.
				return x-minus;
			}
			internal override string GetRepresentation(string v)
			{
				return v+"-"+minus;
			}
		}

		[Serializable]
		internal class SubtractBy : FO1To1
		{
			internal SubtractBy(double d)
			{
				minusBy = d;
			}
			private double minusBy = 0.0;
			internal override double Transform(double x)
			{
				// SubtractBy(3) maps 10 to -7, rendered "3-x".
				return minusBy-x;
			}
			internal override string GetRepresentation(string v)
			{
				return minusBy+"-"+v;
			}
		}

		[Serializable]
		internal class Add : FO1To1
		{
			internal Add(double d)
			{
				add = d;
			}
			private double add = 0.0;
			internal override double Transform(double x)
			{
				return add+x;
			}
			internal override string GetRepresentation(string v)
			{
				return v+"+"+add;
			}
		}

		[Serializable]
		internal class DevidedBy : FO1To1
		{
			private double devidedBy;
			internal DevidedBy(double d)
			{
				devidedBy = d;
			}
			internal override double Transform(double x)
			{
				// The constant is the numerator: DevidedBy(1) maps 4 to 0.25, rendered "1/x". For
				// x = 0, IEEE division yields an infinity or NaN rather than throwing.
				return devidedBy/x;
			}
			internal override string GetRepresentation(string v)
			{
				return devidedBy+"/"+v;
			}
		}

		#endregion
		#region FO2To1

		[Serializable]
		internal class Sum2 : FO2To1
		{
			internal override double Transform(double x, double y)
			{
				return x+y;
			}
		}

		[Serializable]
		internal class Min2 : FO2To1
		{
			internal override double Transform(double x, double y)
			{
				return Math.Min(x,y);
			}
		}

		[Serializable]
		internal class Max2 : FO2To1
		{
			internal override double Transform(double x, double y)
			{
				return Math.Max(x,y);
			}
		}

		[Serializable]
		internal class Difference2 : FO2To1
		{
			internal override double Transform(double x, double y)
			{
				return x-y;
			}
		}

		[Serializable]
		internal class Product2 : FO2To1
		{
			internal override double Transform(double x, double y)
			{
				return x*y;
			}
		}

		[Serializable]
		internal class Division2 : FO2To1
		{
			internal override double Transform(double x, double y)
			{
				// This is floating division, so y = 0 yields an infinity or NaN instead of an
				// exception.
				return x/y;
			}
		}

		[Serializable]
		internal class DifferenceSquare : FO2To1
		{
			internal override double Transform(double x, double y)
			{
				return (x-y)*(x-y);
			}
		}

		[Serializable]
		internal class DifferenceAbs : FO2To1
		{
			internal override double Transform(double x, double y)
			{
				return Math.Abs(x-y);
			}
		}

		[Serializable]
		internal class ProductSqrt : FO2To1
		{
			internal override double Transform(double x, double y)
			{
				// Returns NaN when x*y is negative.
				return Math.Sqrt(x*y);
			}
		}

		[Serializable]
		internal class XSquare : FO2To1
		{
			internal override double Transform(double x, double y)
			{
				// A zero denominator is guarded by returning 0. Otherwise x=5, y=3 gives (2*2)/8 =
				// 0.5.
				if(x+y==0)
					return 0;
				else
					return (x-y)*(x-y)/(x+y);
			}
		}

		[Serializable]
		internal class BothGTZero : FO2To1
		{
			internal override double Transform(double x, double y)
			{
				// Yields 1 only when both values are strictly positive; (2,0) gives 0.
				return x>0 && y>0 ?1:0;
			}
		}
		#endregion

		#region FOnTo1

		[Serializable]
		internal class Sum : FOnTo1
		{
			internal override double Statistics(double[] dArray)
			{
				// An empty array sums to 0.
				double sum = 0;
				for(int i=0; i<dArray.Length; i++)
					sum += dArray[i];

				return sum;
			}
			internal override string Name { get { return "Sum"; } }
		}
		
		[Serializable]
		internal class Mean : FOnTo1
		{
			internal override double Statistics(double[] dArray)
			{
				return DoubleArray.Mean(dArray);
			}
			
			internal override string Name { get { return "Mean"; } }
		}
		
		[Serializable]
		internal class Variance : FOnTo1
		{
			internal override double Statistics(double[] dArray)
			{
				// Squared deviations from the DoubleArray.Mean result are summed and divided by
				// the element count minus one. With three elements the divisor is 2; with one
				// element it is 0.
				double avg = DoubleArray.Mean(dArray);
				double sum = 0;
				int count = 0;
				for(int i=0; i<dArray.Length; i++)
				{
					sum += (avg-dArray[i])*(avg-dArray[i]);
					count ++;
				}
				return sum/(count-1);
			}
			
			internal override string Name { get { return "Variance"; } }
		}

		[Serializable]
		internal class SD : FOnTo1
		{
			internal override double Statistics(double[] dArray)
			{
				return DoubleArray.SD(dArray);
			}
			
			internal override string Name { get { return "SD"; } }
		}
		#endregion
	}
}
