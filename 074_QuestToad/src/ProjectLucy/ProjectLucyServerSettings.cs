using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Quest.Toad.Settings;

namespace Quest.Toad.ProjectLucy
{
	/// <summary>
	/// What is kept for one server (provider and host): its upload configuration and when data was
	/// last collected and uploaded. Readers and writers on the upload threads take SyncRoot.
	/// Stored with the module's custom serializer, so the dates survive the settings file; the
	/// configuration goes in as BinaryFormatter bytes, because Mono's SOAP reader runs a nested
	/// object's deserialization constructor before the lists that object holds are filled in.
	/// </summary>
	[Serializable]
	public class ProjectLucyServerSettings : ISerializable
	{
		[NonSerialized]
		private object syncRoot = new object();
		private string providerType;
		private string hostName;
		[NonSerialized]
		private ProjectLucyConfiguration configuration = new ProjectLucyConfiguration();
		private DateTime lastUpload = DateTime.MinValue;
		private DateTime lastUploadFinishedDate = DateTime.MinValue;
		private DateTime autoUploadStartDate = DateTime.MinValue;

		public ProjectLucyServerSettings()
		{
		}

		public ProjectLucyServerSettings(SerializationInfo info, StreamingContext context)
		{
			ModuleSettings.CustomDeserializer(this, info, context);
			using (var stream = new MemoryStream((byte[])info.GetValue("configurationData", typeof(byte[]))))
			{
				configuration = (ProjectLucyConfiguration)new BinaryFormatter().Deserialize(stream);
			}
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			ModuleSettings.CustomSerializer(this, info, context);
			using (var stream = new MemoryStream())
			{
				new BinaryFormatter().Serialize(stream, configuration);
				info.AddValue("configurationData", stream.ToArray());
			}
		}

		public object SyncRoot
		{
			get { return syncRoot; }
		}

		public string ProviderType
		{
			get { return providerType; }
			set { providerType = value; }
		}

		public string HostName
		{
			get { return hostName; }
			set { hostName = value; }
		}

		public ProjectLucyConfiguration Configuration
		{
			get { return configuration; }
			set { configuration = value; }
		}

		/// <summary>
		/// When the data of the last upload was collected: the next collection starts from here.
		/// DateTime.MinValue means never.
		/// </summary>
		public DateTime LastUpload
		{
			get { return lastUpload; }
			set { lastUpload = value; }
		}

		/// <summary>
		/// When the last upload, automatic or not, came to its end.
		/// </summary>
		public DateTime LastUploadFinishedDate
		{
			get { return lastUploadFinishedDate; }
			set { lastUploadFinishedDate = value; }
		}

		/// <summary>
		/// When automatic upload was last set up for this server.
		/// </summary>
		public DateTime AutoUploadStartDate
		{
			get { return autoUploadStartDate; }
			set { autoUploadStartDate = value; }
		}
	}
}
