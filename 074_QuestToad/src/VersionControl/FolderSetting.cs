using System;

namespace Quest.Toad.VersionControl
{
	/// <summary>
	/// Where the scripts of one object type go: its folder under the working directory, its
	/// path in the repository and its file extension. The Current values are the user's
	/// overrides; null means the default is used.
	/// </summary>
	[Serializable]
	public sealed class FolderSetting : ICloneable
	{
		public FolderSetting(string type, string subtype, bool server, string displayName, string defaultFolder, string defaultExtension)
		{
			Type = type;
			Subtype = subtype;
			Server = server;
			DisplayName = displayName;
			DefaultFolder = defaultFolder;
			DefaultSpec = defaultFolder;
			DefaultExtension = defaultExtension;
		}

		/// <summary>The trl type, e.g. "TABLE", or "SQL" for scripts.</summary>
		public string Type { get; set; }

		/// <summary>"Create" for the object's create script, "Change" for its change script.</summary>
		public string Subtype { get; set; }

		/// <summary>The type lives at server level, so its folder is not under a schema folder.</summary>
		public bool Server { get; set; }

		public string DisplayName { get; set; }

		public string DefaultFolder { get; set; }

		public string CurrentFolder { get; set; }

		public string DefaultSpec { get; set; }

		public string CurrentSpec { get; set; }

		public string DefaultExtension { get; set; }

		public string CurrentExtension { get; set; }

		/// <summary>Drops the user's overrides: folder, path and extension go back to their defaults.</summary>
		public void RestoreDefaults()
		{
			CurrentFolder = CurrentSpec = CurrentExtension = null;
		}

		public object Clone()
		{
			return MemberwiseClone();
		}

		public override bool Equals(object obj)
		{
			FolderSetting other = obj as FolderSetting;
			return other != null && other.Type == Type && other.Subtype == Subtype && other.Server == Server
				&& other.DisplayName == DisplayName && other.DefaultFolder == DefaultFolder && other.CurrentFolder == CurrentFolder
				&& other.DefaultSpec == DefaultSpec && other.CurrentSpec == CurrentSpec
				&& other.DefaultExtension == DefaultExtension && other.CurrentExtension == CurrentExtension;
		}

		public override int GetHashCode()
		{
			return (Type ?? string.Empty).GetHashCode() ^ (Subtype ?? string.Empty).GetHashCode() ^ (DisplayName ?? string.Empty).GetHashCode();
		}
	}
}
