/*
 * Keeps the persisted version-control settings as one shared module instance. It holds repository
 * settings keyed by name, per-provider custom setting objects keyed by ProviderId, a default
 * project setting and a scripting batch size. A static constructor hooks a global
 * password-conversion event, so every stored repository password is re-encrypted under a new
 * algorithm or cleared. Both constructors register the instance with NotificationManager.
 * RevertSettings unregisters it and empties the VersionControl application-data folder.
 * AssignCustomObject and SetCustomObject move provider custom settings between a repository and
 * the shared table, always through Clone().
 */
using System;
using System.Text;
using System.Runtime.Serialization;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Quest.Toad.Settings;
using Quest.Toad.Util;
using Quest.Toad.Notification;
using System.Security.Cryptography;
using System.IO;

namespace Quest.Toad.VersionControl
{
    [Serializable]
    public sealed class VersionControlSettings: ModuleSettings, ISettingsEventSink
    {
        /// <summary>
        /// Used as the output category name when a password cannot be converted.
        /// </summary>
        public const string SettingId = "Version Control";

        public const string DefaultFacility = "Module:Core/VersionControl:SourceSafe";

        /// <summary>
        /// Cached result of UpdateHasAtLeastOneActiveSetting, which is the only code here that
        /// recomputes it. After repositorySettings changes, call that method again or this flag
        /// goes stale.
        /// </summary>
        private bool hasAtLeastOneActiveRepository;

        /// <summary>
        /// Runs once per process before the type is first used, so the conversion handler is
        /// attached a single time and always works on Instance rather than on a particular object.
        /// </summary>
        static VersionControlSettings()
        {
            ToadSettings.ConvertPasswordEvent += new ToadSettings.ConvertPasswordHandler(ToadSettings_ConvertPasswordEvent);
        }

        /// <summary>
        /// Repositories with a null or empty password are skipped and stay as they are. When toDes
        /// is null the password is cleared. Otherwise it is decrypted with fromDes and encrypted
        /// again with toDes. A CryptographicException affects only that entry: its password is
        /// cleared, the repository key is reported, and the loop goes on with the others.
        /// </summary>
        private static void ToadSettings_ConvertPasswordEvent(object sender, SymmetricAlgorithm fromDes, SymmetricAlgorithm toDes)
        {
            foreach (DictionaryEntry entry in Instance.repositorySettings)
            {
                String key = (String)entry.Key;
                RepositorySetting setting = (RepositorySetting)entry.Value;
                if (String.IsNullOrEmpty(setting.ProviderSetting.Password))
                    continue;
                if (toDes == null)
                    setting.ProviderSetting.Password = null;
                else
                    try
                    {
                        // The decrypt must use the old algorithm before the encrypt uses the new
                        // one, or the stored text would not be readable under toDes.
                        setting.ProviderSetting.Password = Encryption.Encrypt(Encryption.Decrypt(setting.ProviderSetting.Password, fromDes), toDes);
                    }
                    catch (CryptographicException x)
                    {
                        // The password is cleared before reporting, so a failed entry never keeps
                        // a value encrypted under fromDes.
                        setting.ProviderSetting.Password = null;
                        NotificationManager.PreProcessException(x);
                        OutputEventArgs.OutputCategory category = new OutputEventArgs.OutputCategory(SettingId);
                        NotificationManager.SendOutput(sender, category, Global.GetString(typeof(VersionControlSettings), "{0}: Unable to decrypt password for {1}, setting it to null.", x.Message, key));
                    }
            }
        }

        /// <summary>
        /// Both constructors subscribe, so settings events reach SettingsChanged and RevertSettings
        /// whether the object was created new or deserialized.
        /// </summary>
        public VersionControlSettings()
        {
            NotificationManager.AddSubscriber(this);
        }

        /// <summary>
        /// Restoring field values is left to the ModuleSettings serialization constructor.
        /// </summary>
        public VersionControlSettings(SerializationInfo sinfo, StreamingContext sc)
			: base(sinfo, sc)
        {
            NotificationManager.AddSubscriber(this);
        }

        /// <summary>
        /// Must match the DefaultValue(1000) on ScriptingBatchSize, which the attribute uses to
        /// decide whether the value differs from the default.
        /// </summary>
        int scriptingBatchSize = 1000;

        ProjectSetting defaultProjectSetting = new ProjectSetting();

        /// <summary>
        /// Maps a ProviderId to the ICloneable custom-settings object last stored by
        /// AssignCustomObject for that provider and subtype.
        /// </summary>
        Hashtable providerCustomSettings = new Hashtable();

        /// <summary>
        /// Keys are repository names (cast to String in the password handler); values are
        /// RepositorySetting objects.
        /// </summary>
        Hashtable repositorySettings = new Hashtable();

        String providerFacility = "Module:Core/VersionControl:TemplateCommand";

        /// <summary>
        /// Sets the flag to true when some server-level repository is enabled, or when some
        /// non-server-level repository has an enabled entry in MoreSpecific. The non-server-level
        /// entry's own Enabled is not consulted. Example: a disabled server-level entry plus a
        /// non-server entry with one enabled subsetting gives true.
        /// </summary>
        public void UpdateHasAtLeastOneActiveSetting()
        {
            Boolean has = false;

            foreach (RepositorySetting setting in repositorySettings.Values)
            {
                if (setting.ServerLevel)
                {
                    if (!setting.Enabled)
                        continue;
                    has = true;
                    break;
                }
                else
                {
                    foreach (RepositorySetting subsetting in setting.MoreSpecific.Values)
                    {
                        if (!subsetting.Enabled)
                            continue;
                        has = true;
                        // This break leaves only the inner loop; the outer loop carries on but
                        // cannot change a result that is already true.
                        break;
                    }
                }
            }
            hasAtLeastOneActiveRepository = has;
        }

        /// <summary>
        /// Returns null in design mode; otherwise returns the shared object kept by
        /// ModuleSettings.GetInstance.
        /// </summary>
        public static VersionControlSettings Instance
        {
            get { return Global.InDesignMode ? null : (VersionControlSettings)ModuleSettings.GetInstance(typeof(VersionControlSettings)); }
        }

        [DefaultValue(1000)]
        public int ScriptingBatchSize
        {
            get { return scriptingBatchSize; }
            set { scriptingBatchSize = value; }
        }

        public ProjectSetting DefaultProjectSetting
        {
            get { return defaultProjectSetting; }
            set { defaultProjectSetting = value; }
        }

        public Hashtable ProviderCustomSettings
        {
            get { return providerCustomSettings; }
            set { providerCustomSettings = value; }
        }

        /// <summary>
        /// Value key for providerCustomSettings: two ids are equal only when both strings match.
        /// The hash uses ProviderIdentifier when it is set and SubtypeId only when it is null. Ids
        /// differing only by subtype therefore share a hash but are still told apart by Equals.
        /// </summary>
        [Serializable]
        public class ProviderId
        {
            public String ProviderIdentifier, SubtypeId;

            public override int GetHashCode()
            {
                // Example: (null, "X") hashes like "X", and (null, null) hashes to 0.
                if (ProviderIdentifier == null)
                    return SubtypeId == null ? 0 : SubtypeId.GetHashCode();
                return ProviderIdentifier.GetHashCode();
            }

            public override bool Equals(object obj)
            {
                ProviderId that = obj as ProviderId;
                return that != null && this.ProviderIdentifier == that.ProviderIdentifier && this.SubtypeId == that.SubtypeId;
            }
        }

        /// <summary>
        /// Runs only when the manager's provider has properties. It copies a clone of the stored
        /// custom object for that provider and subtype into the repository's setting. If the
        /// setting still has no custom object and a form is given, the manager's SetupProperties is
        /// asked to supply one.
        /// </summary>
        internal void SetCustomObject(Form form, RepositoryManager manager)
        {
            if (manager.HasProperties)
            {
                VersionControlSettings.ProviderId id = new ProviderId() { ProviderIdentifier = manager.Setting.ProviderSetting.ProviderIdentifier, SubtypeId = manager.Setting.ProviderSetting.SubtypeId };
                // The as-cast gives null when no entry exists for id, which skips the copy and
                // keeps the setting's current CustomSettings.
                ICloneable setting = providerCustomSettings[id] as ICloneable;
                if (setting != null)
                    manager.Setting.ProviderSetting.CustomSettings = (ICloneable)setting.Clone();
                if (form != null && manager.Setting.ProviderSetting.CustomSettings == null)
                    manager.SetupProperties(form, false, true);
            }
        }

        /// <summary>
        /// Reverse of SetCustomObject: stores a clone of the repository's custom object under its
        /// provider id and replaces any earlier entry. A null custom object leaves the table
        /// unchanged.
        /// </summary>
        internal void AssignCustomObject(RepositorySetting setting)
        {
            VersionControlSettings.ProviderId id = new ProviderId() { ProviderIdentifier = setting.ProviderSetting.ProviderIdentifier, SubtypeId = setting.ProviderSetting.SubtypeId };
            if (setting.ProviderSetting.CustomSettings != null)
                providerCustomSettings[id] = setting.ProviderSetting.CustomSettings.Clone();
        }

        public Hashtable RepositorySettings
        {
            get { return repositorySettings; }
            set { repositorySettings = value; }
        }

        [DefaultValue(null)]
        public String ProviderFacility
        {
            get { return providerFacility; }
            set { providerFacility = value; }
        }

        [DefaultValue(false)]
        public bool HasAtLeastOneActiveRepository
        {
            get { return hasAtLeastOneActiveRepository; }
            set { hasAtLeastOneActiveRepository = value; }
        }

        #region ISettingsEventSink Members

        /// <summary>
        /// Nothing needs updating when settings change.
        /// </summary>
        public void SettingsChanged(object sender, EventArgs args)
        {
        }

        /// <summary>
        /// Deletes every file directly inside the VersionControl folder under
        /// ApplicationDataDirectory. Subfolders and the folder itself are kept. It then
        /// unsubscribes so this instance gets no more events.
        /// </summary>
        public void RevertSettings(object sender, EventArgs args)
        {
            // Format with no arguments returns "VersionControl" unchanged.
            String sDeleteDirectory = System.IO.Path.Combine(Global.ApplicationDataDirectory, String.Format("VersionControl", new object[0]));
            if (System.IO.Directory.Exists(sDeleteDirectory))
            {
                foreach (String sFile in System.IO.Directory.GetFiles(sDeleteDirectory))
                    System.IO.File.Delete(sFile);
            }
            NotificationManager.RemoveSubscriber(this);
        }

        #endregion
    }
}
