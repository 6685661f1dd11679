using System;
using System.Runtime.Serialization;

namespace Quest.Toad.SharePoint
{
	/// <summary>
	/// The SharePoint site that lists are exported to and imported from; without one the
	/// SharePoint import is off.
	/// </summary>
	[Serializable]
	public sealed class SharePointSettings : Toad.Settings.ModuleSettings
	{
		private string server = string.Empty;

		public string Server
		{
			get { return server; }
			set { server = value; }
		}

		public SharePointSettings() : base() { }

		public SharePointSettings(SerializationInfo sinfo, StreamingContext sc)
		{
			Toad.Settings.ModuleSettings.CustomDeserializer(this, sinfo, sc);
		}

		public static SharePointSettings Instance
		{
			get
			{
				SharePointSettings settings = (SharePointSettings)Toad.Settings.ModuleSettings.GetInstance(typeof(SharePointSettings));
				if (settings == null)
					settings = new SharePointSettings();
				return settings;
			}
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			Toad.Settings.ModuleSettings.CustomSerializer(this, info, context);
		}
	}
}
