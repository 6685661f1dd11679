/*
 * Base for one-in, one-out numeric transforms that also render themselves as text. Combine chains
 * several into one, applying them left to right to both the value and the expression string.
 */
using System;

namespace CenterSpace.NMath.Stats
{
	#region Abstract Class

	[Serializable]
	internal abstract class FO1To1
	{
		internal abstract double Transform(double x);
		internal static FO1To1 Combine(params FO1To1[] fos)
		{
			return new Private1to1(fos);
		}
		internal abstract string GetRepresentation(string v);
		private class Private1to1 : FO1To1
		{
			private FO1To1[] fos = null;
			internal Private1to1(params FO1To1[] fos)
			{
				this.fos = fos;
			}
			internal override double Transform(double x)
			{
				// Each output feeds the next transform. Combine(new Square(), new Add(1)) maps 3
				// to 10 and "x" to "x^2+1". An empty array leaves x unchanged.
				double result = x;
				foreach(FO1To1 o in fos)
					result = o.Transform(result);

				return result;
			}
			internal override string GetRepresentation(string v)
			{
				string result = (string)v.Clone();
				foreach(FO1To1 o in fos)
					result = o.GetRepresentation(result);

				return result;
			}
		}
	}
	#endregion
}
