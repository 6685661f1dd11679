/*
 * Base for statistics that reduce a double array to one number and carry a display name.
 */
using System;

namespace CenterSpace.NMath.Stats
{
	#region Abstract Class

	[Serializable]
	internal abstract class FOnTo1
	{
		internal abstract double Statistics(double [] dArray);
		internal abstract string Name { get;}
	}
	#endregion
}
