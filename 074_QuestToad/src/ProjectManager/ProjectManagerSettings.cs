/*
 * Keeps the project manager's settings: the project-file paths, the recent project files with a
 * size limit, and the last project name with its history. Objects are written and restored through
 * ModuleSettings.CustomSerializer and CustomDeserializer by the ISerializable pair at the bottom.
 * Instance fetches the registered object from ModuleSettings.GetInstance and falls back to a fresh
 * default.
 */
#region USING DIRECTIVES
using System;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.Serialization;
using Quest.Toad.Util;
#endregion

namespace Quest.Toad.ProjectManager {
	[Serializable]
	public sealed class ProjectManagerSettings : Toad.Settings.ModuleSettings {
        public const string SettingId = "ProjectManager";
        private string defaultPMFile = string.Empty;
		private string lastproject = "My+Project";
        private string currentPMFile = string.Empty;
        private string previousXmlSettingsPath = string.Empty;
        public string PreviousXmlSettingsPath {
            get { return previousXmlSettingsPath; }
            set { previousXmlSettingsPath = value; }
        }
        private MRUList recentProjectFiles = new MRUList(); //recently used project files
        public MRUList RecentProjectFiles {
            get { return recentProjectFiles; }
            set { recentProjectFiles = value; }
        }

        private int maxRecentProjectFiles = 10;
        [DefaultValue(10)]
        public int MaxRecentFiles {
            get { return maxRecentProjectFiles; }
            set {
                // Also sets the capacity of the list held at that moment.
                maxRecentProjectFiles = value;
                recentProjectFiles.Capacity = value;
            }
        }
        public string DefaultPMFile {
            get {
                // The path is rebuilt from the application data directory on every read, so a
                // value given to the setter is replaced here on the next read.
                defaultPMFile = Global.ApplicationDataDirectory + @"\ModuleSettings\ProjectManager.tpf";
                return defaultPMFile;
            }
            set {
                defaultPMFile = value;
            }
        }

        public string CurrentPMFile {
            get {
                // An empty path or a file that no longer exists gives null. File.Exists returns
                // false for null, so an unset value also gives null.
                if (File.Exists(currentPMFile) && currentPMFile.Length > 0)
                    return currentPMFile;
                return null;
            }
            set { currentPMFile = value; }
        }

        private MRUList projectHistory = new MRUList();
        [DefaultValue("My+Project")]
        public string LastProject {
            get { return lastproject; }
            set {
                // History grows only on a real change: setting "A" twice adds "A" once.
                if (lastproject != value) {
                    lastproject = value;
                    projectHistory.Add(lastproject);
                }
            }
        }
        public MRUList ProjectHistory {
            get { return projectHistory; }
            set { projectHistory = value; }
        }

		public ProjectManagerSettings() : base() { }

        /// <summary>
        /// After CustomDeserializer restores the fields, this takes whatever the defaultPMFile
        /// field then holds, not the path the DefaultPMFile getter builds.
        /// </summary>
        public ProjectManagerSettings(System.Runtime.Serialization.SerializationInfo sinfo, System.Runtime.Serialization.StreamingContext sc) {
            Toad.Settings.ModuleSettings.CustomDeserializer(this, sinfo, sc);
            previousXmlSettingsPath = defaultPMFile;
        }

        public static ProjectManagerSettings Instance {
            get {
                // If no object is registered, a new default is returned without being stored, so
                // each such call gets a separate object.
                ProjectManagerSettings settings = (ProjectManagerSettings) Toad.Settings.ModuleSettings.GetInstance(typeof(ProjectManagerSettings));
                if (settings == null)
                    settings = new ProjectManagerSettings();
                return settings;
            }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            Toad.Settings.ModuleSettings.CustomSerializer(this, info, context);
		}
	}
}
