/*
 * Records which database type and version range an action supports, and checks an open connection
 * against that range.
 */
using Quest.Toad.Db;

using System;

namespace Quest.Toad.ActionManagement
{
	/// <summary>
	/// Summary description for DatabaseInfo.
	/// </summary>
	public sealed class DatabaseInfo
	{
		private string databaseName;
		private DatabaseVersion minSupportedVersion;
		private DatabaseVersion maxSupportedVersion;
		public string DatabaseName { get { return databaseName; } }
		public DatabaseVersion MinSupportedVersion { get { return minSupportedVersion; } }
		public DatabaseVersion MaxSupportedVersion { get { return maxSupportedVersion; } }

		/// <summary>
		/// The type must equal DatabaseName or "Any", and a null bound is open. The check uses
		/// DatabaseVersion ordering, where missing parts are -1: a minimum of "9" admits 9.2,
		/// because -1 is less than 2, but a maximum of "9" rejects 9.2.
		/// </summary>
		public bool Supported(IConnection connection) {
			if (this.DatabaseName== connection.Type ||
					this.DatabaseName=="Any") {
				if (this.maxSupportedVersion==null ||
						this.maxSupportedVersion >= connection.Version) {
					if (this.minSupportedVersion==null ||
							this.minSupportedVersion <= connection.Version) {
						return true;
					}
				}
			}
			return false;
        }

        /// <summary>
        /// A null or empty bound string leaves that bound null, which means unlimited on that side.
        /// </summary>
        public DatabaseInfo(string databaseName, string minSupportedVersion, string maxSupportedVersion)
        {
            this.databaseName = databaseName;
            if (minSupportedVersion != null && minSupportedVersion.Length > 0)
            {
                this.minSupportedVersion = new DatabaseVersion(minSupportedVersion);
            }
            if (maxSupportedVersion != null && maxSupportedVersion.Length > 0)
            {
                this.maxSupportedVersion = new DatabaseVersion(maxSupportedVersion);
            }
        }
    }
}
