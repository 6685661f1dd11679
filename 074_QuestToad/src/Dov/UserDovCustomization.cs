using System;
using Quest.Toad.Grid;

namespace Quest.Toad.Dov
{
	/// <summary>
	/// How the user arranged a detail view (its grid's columns, sorting and sizes), kept in the
	/// settings per object type.
	/// </summary>
	[Serializable]
	public class UserDovCustomization
	{
		private readonly ToadGridCustomization mainGridCustomization = new ToadGridCustomization();

		/// <summary>The arrangement of the view's main grid.</summary>
		public ToadGridCustomization MainGridCustomization
		{
			get { return mainGridCustomization; }
		}
	}
}
