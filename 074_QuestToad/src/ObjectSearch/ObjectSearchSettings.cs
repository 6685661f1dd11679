using System;
using System.Collections;
using System.Runtime.Serialization;
using Quest.Toad.Settings;

namespace Quest.Toad.ObjectSearch
{
	/// <summary>The object search's saved choices, one set per kind of connection.</summary>
	[Serializable]
	public sealed class ObjectSearchSettings : ModuleSettings
	{
		private Hashtable providerSettings = new Hashtable();

		public ObjectSearchSettings()
		{
		}

		public ObjectSearchSettings(SerializationInfo sinfo, StreamingContext sc)
			: base(sinfo, sc)
		{
		}

		public static ObjectSearchSettings Instance
		{
			get { return (ObjectSearchSettings)ModuleSettings.GetInstance(typeof(ObjectSearchSettings)); }
		}

		/// <summary>The choices for the connection type, made empty on first use.</summary>
		public ProviderObjectSearchSettings GetProviderSettings(string connectionType)
		{
			ProviderObjectSearchSettings settings = providerSettings[connectionType] as ProviderObjectSearchSettings;
			if (settings == null)
				providerSettings[connectionType] = settings = new ProviderObjectSearchSettings();
			return settings;
		}
	}
}
