/*
 * Holds one module setting, the default ODBC driver name, in a serializable ModuleSettings
 * subclass. Instance fetches the shared object through ModuleSettings.GetInstance, and the
 * streaming constructor leaves loading to the base class.
 */
using System;
using System.Drawing.Design;
using System.Runtime.Serialization;

using Quest.Toad.Settings;
using Quest.Toad.Properties;
using Quest.Toad.Util;

namespace Quest.Toad.MySQL
{
	[Serializable()]
	public sealed class MySQLProviderSettings : ModuleSettings
	{
		public const string SettingId = "MySQLProvider";
		
		private string defaultOdbcDriver;

		public string DefaultOdbcDriver
		{
			get { return defaultOdbcDriver; }
			set { defaultOdbcDriver = value; }
		}

		public MySQLProviderSettings()
		{
		}

		public MySQLProviderSettings(SerializationInfo sinfo, StreamingContext sc)
			: base(sinfo, sc)
		{
		}

		public static MySQLProviderSettings Instance
		{
			get
			{
				return (MySQLProviderSettings)ModuleSettings.GetInstance(typeof(MySQLProviderSettings));
			}
		}
	}
}
