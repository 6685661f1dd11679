using System;

namespace CenterSpace.NMath.Stats
{
	/// <summary>
	/// Specifies sort direction.
	/// </summary>
	public enum SortingType
	{
		/// <summary>
		/// Sorts into ascending order.
		/// </summary>
		Ascending,
		/// <summary>
		/// Sorts into descending order.
		/// </summary>
		Descending
	};
}
