/*
 * Base for operations that map two doubles to one, such as those nested in FO.
 */
using System;

namespace CenterSpace.NMath.Stats
{
	#region Abstract Class

	[Serializable]
	internal abstract class FO2To1
	{
		internal abstract double Transform(double x, double y);
	}
	#endregion
}
