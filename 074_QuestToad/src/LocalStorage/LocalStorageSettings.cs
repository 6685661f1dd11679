using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Quest.Toad.Settings;

namespace Quest.Toad.LocalStorage
{
	/// <summary>
	/// The connection chosen as local storage (its options as XML and the facility of the
	/// storage kind that serves it), and a number that grows each time the choice changes.
	/// </summary>
	[Serializable]
	public sealed class LocalStorageSettings : ModuleSettings
	{
		private string localStorageFactoryFacility;
		private string localStorageMediatorXml;
		private int providerID;

		public LocalStorageSettings()
		{
		}

		public LocalStorageSettings(SerializationInfo sinfo, StreamingContext context)
			: base(sinfo, context)
		{
		}

		public static LocalStorageSettings Instance
		{
			get { return (LocalStorageSettings)GetInstance(typeof(LocalStorageSettings)); }
		}

		[DefaultValue(null)]
		public string LocalStorageFactoryFacility { get { return localStorageFactoryFacility; } set { localStorageFactoryFacility = value; } }

		[DefaultValue(null)]
		public string LocalStorageMediatorXml { get { return localStorageMediatorXml; } set { localStorageMediatorXml = value; } }

		[DefaultValue(0)]
		public int ProviderID { get { return providerID; } set { providerID = value; } }
	}
}
