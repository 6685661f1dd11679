/*
 * A Hashtable from module name to ModuleSettings that loads each module lazily from its own SOAP
 * file ending in .xml. The user's copy under the application data ModuleSettings folder comes
 * first; otherwise the default copy under the application directory is used. Saves always go to
 * the user folder, after switching threads through Global when InvokeRequired. Serializing the
 * collection writes each module to its own file rather than into the stream, and deserializing
 * yields an empty collection that reloads modules on demand. RevertSettings clears the cache and
 * deletes the user files, so the next lookups fall back to the defaults.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Soap;
using System.IO;
using System.Reflection;
using System.Collections;

using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;
using Quest.Toad.Notification;

namespace Quest.Toad.Settings
{
    [Serializable]
	sealed public class ModuleSettingCollection : Hashtable, ISerializable
	{
		const string extension = ".xml";

		private IFormatter formatter;
		/// <summary>
		/// The SoapFormatter with its LazyTypeBinder is made on first use and reused for every load
		/// and save.
		/// </summary>
		private IFormatter Formatter
		{
			get
			{
				if(formatter == null)
				{
					formatter = new SoapFormatter();
					formatter.Binder = new LazyTypeBinder();
				}
				return formatter;
			}
		}

		private static DirectoryInfo SettingDir()
		{
			string settingsDir = Path.Combine(Global.ApplicationDataDirectory,"ModuleSettings");
			DirectoryInfo di = new DirectoryInfo(settingsDir);
			return di;
		}

		private static DirectoryInfo DefaultSettingDir()
		{
			string settingsDir = Path.Combine(Global.ApplicationDirectory, "ModuleSettings");
			DirectoryInfo di = new DirectoryInfo(settingsDir);
			return di;
		}

		private static FileInfo SettingFile(string moduleName)
		{
			DirectoryInfo settingsDir = SettingDir();
			// The user folder is created on lookup, so a later save can open the file even on
			// first run.
			if(!settingsDir.Exists) settingsDir.Create();
			return new FileInfo(Path.Combine(settingsDir.FullName,moduleName + extension));
		}

        private static FileInfo DefaultSettingFile(string moduleName)
		{
			DirectoryInfo di = DefaultSettingDir();
			return new FileInfo(Path.Combine(di.FullName, moduleName + extension));
		}

		/// <summary>
		/// Clears the cached modules first so the next lookups read from disk; a file that can't be
		/// deleted is skipped so the rest are still removed.
		/// </summary>
		internal void RevertSettings()
		{
			Clear();
			foreach(FileInfo fi in new IterIsolate(SettingDir().GetFiles()))
			{
				try
				{
					fi.Delete();
				}
				catch {}
			}

		}

		void FailedModuleSettings(object sender, string key, Exception exc)
		{
			NotificationManager.PreProcessException(exc);
			Global.DisplayMessage(
				Global.GetString(typeof(ModuleSettingCollection), "Failed to open settings"),
				Global.GetString(typeof(ModuleSettingCollection), "Failed to open the settings for module {0} reverting to defaults.",key)
				);
		}

		private delegate void FailedModuleSettingsDelegate(object sender, string key, Exception exc);

		public void SaveModuleSettings(string key)
		{
			// When called off the thread that Global marshals to, it reruns itself there through
			// Global.Invoke and returns.
			if(Global.InvokeRequired)
			{
				Global.Invoke(new Action<string>(SaveModuleSettings),key);
				return;
			}
			FileInfo fi = SettingFile(key);
			// FileMode.Create truncates any existing file, and FileShare.None blocks other readers
			// while the file is written.
			using (FileStream fs = new FileStream(fi.FullName,FileMode.Create,FileAccess.Write,FileShare.None))
			{
				Formatter.Serialize(fs,this[key]);
			}
		}

		/// <summary>
		/// On a cache miss the getter loads the file. If neither file exists, nothing is cached and
		/// null is returned, so the next access tries again. If the load throws, null is cached, so
		/// later accesses return null without retrying.
		/// </summary>
		public ModuleSettings this[string key]
		{
			get
			{
				object o = null;
				if(!Contains(key))
				{
					FileInfo settingFile = SettingFile(key);
					if(!settingFile.Exists)
						settingFile = DefaultSettingFile(key);
					if(settingFile.Exists)
					{
						FileStream settingStream = null;
						try
						{
						    settingStream = settingFile.OpenRead();
						    o = Formatter.Deserialize(settingStream);
						}
						catch (Exception exc)
						{
							// The failure message is queued with BeginInvoke rather than shown
							// inside the getter; the key still gets a null entry in finally.
							Global.BeginInvoke(new FailedModuleSettingsDelegate(FailedModuleSettings),this,key,exc);
						}
						finally
						{
							base[key] = o;
							if(settingStream != null)
								settingStream.Close();
						}
					}
				}
				else
					o = base[key];
				// If the file held some other type, the object is cached first and this cast then
				// throws InvalidCastException.
				return (ModuleSettings)o;
			}
			set
			{
				base[key] = value;
			}
		}

		#region ISerializable Members
		[NonSerialized] object m_serializationSyncRoot = new object();

		/// <summary>
		/// Nothing is written into info. Every key is already cached, so the this[key] call inside
		/// SaveModuleSettings only reads and does not change the Hashtable during enumeration. A
		/// failure for one module is reported and the loop continues.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			foreach(string key in this.Keys)
			{
				try
				{
					SaveModuleSettings(key);
				}
				catch(Exception exc)
				{
					NotificationManager.PreProcessException(exc);
					Global.DisplayMessage(
						Global.GetString(typeof(ModuleSettingCollection), "Failed to save settings"),
                        Global.GetString(typeof(ModuleSettingCollection), "Failed to save settings for module {0}.",key));
				}
			}
		}

		public ModuleSettingCollection(){}

		/// <summary>
		/// The serialized data is ignored, so a deserialized collection starts empty and reloads
		/// modules from their files on access.
		/// </summary>
		public ModuleSettingCollection(SerializationInfo sinfo, StreamingContext sc){}

		#endregion
	}
	
}
