using System;
using Quest.Toad.Db;

namespace Quest.Toad.Util
{
	/// <summary>
	/// Contains information about a Toad version found locally.
	/// </summary>
	public sealed class MigrationCandidate
	{
		private string productIdentity;
		private DatabaseVersion version;
		private string installDirectory;
		private string settingsDirectory;
		private string keyDirectory;

		public MigrationCandidate( string productIdentity, DatabaseVersion version, string installDirectory, string settingsDirectory )
		{
			this.productIdentity = productIdentity;
			this.version = version;
			this.installDirectory = installDirectory;
			this.settingsDirectory = settingsDirectory;
		}

		override public string ToString()
		{
			// version must be non-null here.
			return productIdentity + " " + version.ToString();
		}

		public string ProductIdentity
		{
			get
			{
				return productIdentity;
			}
		}

		public DatabaseVersion Version
		{
			get
			{
				return version;
			}
		}

		/// <summary>
		/// The directory where this version of Toad is installed (if installed by setup).
		/// </summary>
		public string InstallDirectory
		{
			get
			{
				return installDirectory;
			}
		}

		/// <summary>
		/// The directory where this version of toad stores user variable data.
		/// </summary>
		public string SettingsDirectory
		{
			get
			{
				return settingsDirectory;
			}
		}

		/// <summary>
		/// Dynamically evaluates the path where the Toad encryption key should
		/// be found, based on the install directory.
		/// </summary>
		public string KeyDirectory
		{
			get
			{
				// Evaluated on first read and cached afterwards.
				if ( keyDirectory == null )
				{
					// Takes the last path segment; "C:\Apps\Tool\" trims to "C:\Apps\Tool", the
					// last '\' is at 7, and Substring(8) of the untrimmed value gives "Tool\",
					// keeping the trailing backslash.
					string dir = installDirectory.Substring( installDirectory.TrimEnd( '\\' ).LastIndexOf( '\\' ) + 1 );
					string keyDir = Environment.GetFolderPath( Environment.SpecialFolder.CommonApplicationData );
					// The key folder sits under the common application data folder, never under
					// the install folder.
					keyDir += "\\Fabrikam Tools\\" + dir;

					keyDirectory = keyDir;
				}

				return keyDirectory;
			}
		}
	}
}
