using System;
using System.Collections.Generic;
using Quest.Toad.Db;
using Quest.Toad.Trl;

namespace Quest.Toad.DatabaseBrowser.Tabs.ObjectList
{
	/// <summary>
	/// A list of database objects the user put together under a name, kept by the objects'
	/// locators.
	/// </summary>
	[Serializable]
	public sealed class ObjectListDefinition
	{
		private string name;
		private readonly List<string> locations = new List<string>();

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>The locators of the objects, in the list's order.</summary>
		public List<string> Locations
		{
			get { return locations; }
		}

		/// <summary>The objects, on the given connection.</summary>
		public IEnumerable<ITrl> GetObjectList(IConnection connection)
		{
			foreach (string location in locations)
				yield return TrlScheme.CreateTrl(location, connection);
		}
	}
}
