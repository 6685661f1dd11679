using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Quest.Toad.Db;
using Quest.Toad.Util;

namespace Quest.Toad.VersionControl
{
	/// <summary>
	/// The part of a repository setting shared by everyone working on the repository: the
	/// folder of each object type, the script file name format and the objects included.
	/// </summary>
	[Serializable]
	public sealed class ProjectSetting
	{
		private List<FolderSetting> _typeLocations = new List<FolderSetting>();
		private string _fileFormatCreate = "{Schema}.{Object Name}";
		private List<string> _includedTrls = new List<string>();

		/// <summary>One entry per object type and subtype.</summary>
		public List<FolderSetting> TypeLocations
		{
			get { return _typeLocations; }
			set { _typeLocations = value; }
		}

		/// <summary>File name of an object's script without extension, from the tokens
		/// {Database}, {Schema} and {Object Name}.</summary>
		public string FileFormatCreate
		{
			get { return _fileFormatCreate; }
			set { _fileFormatCreate = value; }
		}

		/// <summary>File name of an object's change script, from the same tokens.</summary>
		public string FileFormatChange { get; set; }

		/// <summary>Locations of the trls put under version control; IncludeExcludeList keeps it.</summary>
		public List<string> IncludedTrls
		{
			get { return _includedTrls; }
			set { _includedTrls = value; }
		}

		/// <summary>Changed since the setting was last saved; not stored.</summary>
		[field: NonSerialized]
		public bool HasChanges { get; set; }

		/// <summary>
		/// The working folder of a new setting: under the user's data folder, named after the
		/// setting's connection.
		/// </summary>
		public static string GetDefaultWorkingFolder(RepositoryManager manager)
		{
			return Path.Combine(Path.Combine(Global.ApplicationDataDirectory, "VersionControl"), Path.Combine(manager.Setting.GetFileNameBaseWithServer(), "WorkingFolder"));
		}

		/// <summary>
		/// The user's default project setting with the connection's object types; without a
		/// connection the types stay those of the default.
		/// </summary>
		public static ProjectSetting GetDefault(Connection connection)
		{
			VersionControlSettings settings = VersionControlSettings.Instance;
			ProjectSetting result = settings != null && settings.DefaultProjectSetting != null ? settings.DefaultProjectSetting.Clone() : new ProjectSetting();
			if (connection != null)
				result.TypeLocations = connection.GetVersionControlExtension().GetVCTypes().Cast<FolderSetting>().ToList();
			return result;
		}

		public void Update(ProjectSetting other)
		{
			if (other == null)
				return;
			ProjectSetting copy = other.Clone();
			_typeLocations = copy._typeLocations;
			_fileFormatCreate = copy._fileFormatCreate;
			FileFormatChange = copy.FileFormatChange;
			_includedTrls = copy._includedTrls;
		}

		public ProjectSetting Clone()
		{
			ProjectSetting result = new ProjectSetting();
			result._fileFormatCreate = _fileFormatCreate;
			result.FileFormatChange = FileFormatChange;
			result._includedTrls = new List<string>(_includedTrls);
			result._typeLocations = _typeLocations.Select(folder => (FolderSetting)folder.Clone()).ToList();
			return result;
		}

		public override bool Equals(object obj)
		{
			ProjectSetting other = obj as ProjectSetting;
			return other != null && other._fileFormatCreate == _fileFormatCreate
				&& other._typeLocations.SequenceEqual(_typeLocations)
				&& other._includedTrls.SequenceEqual(_includedTrls);
		}

		public override int GetHashCode()
		{
			return (_fileFormatCreate ?? string.Empty).GetHashCode() ^ _typeLocations.Count;
		}
	}
}
