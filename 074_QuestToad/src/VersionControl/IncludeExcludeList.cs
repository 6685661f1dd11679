using System;
using System.Collections.Generic;
using Quest.Toad.Trl;

namespace Quest.Toad.VersionControl
{
	/// <summary>
	/// Working copy of the trl locations a repository setting puts under version control; it
	/// is read from and written back to the setting's project setting.
	/// </summary>
	internal sealed class IncludeExcludeList
	{
		private readonly List<string> _locations = new List<string>();

		public void LoadData(RepositorySetting setting)
		{
			_locations.Clear();
			_locations.AddRange(setting.ProjectSetting.IncludedTrls);
		}

		public void SaveData(RepositorySetting setting)
		{
			setting.ProjectSetting.IncludedTrls = new List<string>(_locations);
		}

		/// <summary>
		/// Keeps only the database itself and the locations below it, as a database-level
		/// setting cut from a server-level one covers that database alone.
		/// </summary>
		public void RemoveAllButDatabaseTrls(ITrl database)
		{
			string prefix = database.Location.TrimEnd('/');
			_locations.RemoveAll(location => !(location == prefix || location.StartsWith(prefix + "/", StringComparison.Ordinal)));
		}
	}
}
