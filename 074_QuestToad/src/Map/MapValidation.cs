using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Quest.Toad.Db;
using Quest.Toad.Util;

namespace Quest.Toad.Map
{
	/// <summary>
	/// The licence: the keys in license.key (the common application data folder first, then the
	/// user's) decide the edition and the options (CurrToadOptions) that MapManager checks. A
	/// key is one line "payload.signature" (both base64); the payload, signed with the vendor's
	/// DSA key, lists "Name=Value" pairs separated by ';': Identity (Commercial, Trial,
	/// Freeware...), Platform, Expires (yyyy-MM-dd) and Options (the ToadOptions fields that are
	/// set). Only keys whose signature matches Encryption.PublicKey count; without one nothing is
	/// licensed and the freeware limits apply.
	/// </summary>
	public static class MapValidation
	{
		public const string KeyFileName = "license.key";
		public const string TDATrialAnnotation = " (Trial)";

		public static ToadOptions CurrToadOptions;

		private static bool initialized;
		private static bool licensed;
		private static bool expiredFreeware;
		private static ApplicationIdentityType identityType = ApplicationIdentityType.Unknown;
		private static ApplicationPlatformType? platformType;
		private static InstalledPlatforms? installedPlatforms;

		#region Keys

		/// <summary>
		/// Reads the stored keys; true when a valid one was found.
		/// </summary>
		public static bool Initialize()
		{
			initialized = true;
			licensed = false;
			expiredFreeware = false;
			CurrToadOptions = new ToadOptions();
			identityType = ApplicationIdentityType.Unknown;
			foreach (string file in KeyFiles())
			{
				if (File.Exists(file))
					LoadLicenseKeys(file);
			}
			return licensed;
		}

		public static bool IsInitialized()
		{
			return initialized;
		}

		/// <summary>Reads the keys again (after a key file was copied in).</summary>
		public static void ReloadKey()
		{
			Initialize();
		}

		private static IEnumerable<string> KeyFiles()
		{
			yield return Path.Combine(Global.CommonApplicationDataDirectory, KeyFileName);
			yield return Path.Combine(Global.ApplicationDataDirectory, KeyFileName);
		}

		/// <summary>
		/// Applies the valid keys of the file; an invalid key is skipped.
		/// </summary>
		public static void LoadLicenseKeys(string fileName)
		{
			foreach (string line in File.ReadAllLines(fileName))
			{
				if (line.Trim().Length > 0)
					ApplyKey(line.Trim());
			}
		}

		/// <summary>
		/// Checks a key and applies it when it is valid and not expired.
		/// </summary>
		public static bool ApplyKey(string key)
		{
			Dictionary<string, string> values = DecodeKey(key);
			if (values == null)
				return false;
			string expires;
			if (values.TryGetValue("Expires", out expires) && DateTime.ParseExact(expires, "yyyy-MM-dd", CultureInfo.InvariantCulture) < DateTime.Today)
			{
				if (values.ContainsKey("Identity") && values["Identity"] == "Freeware")
					expiredFreeware = true;
				return false;
			}
			string identity;
			if (values.TryGetValue("Identity", out identity))
				identityType = (ApplicationIdentityType)Enum.Parse(typeof(ApplicationIdentityType), identity);
			string options;
			if (values.TryGetValue("Options", out options))
			{
				object boxed = CurrToadOptions;
				foreach (string name in options.Split(','))
				{
					FieldInfo fi = typeof(ToadOptions).GetField(name.Trim());
					if (fi != null && fi.FieldType == typeof(bool))
						fi.SetValue(boxed, true);
				}
				CurrToadOptions = (ToadOptions)boxed;
			}
			string version;
			if (values.TryGetValue("LicenseVersion", out version))
				CurrToadOptions.LicenseVersion = int.Parse(version, CultureInfo.InvariantCulture);
			licensed = true;
			return true;
		}

		/// <summary>
		/// The values of a key whose signature matches; null for anything else.
		/// </summary>
		private static Dictionary<string, string> DecodeKey(string key)
		{
			string[] parts = key.Split('.');
			if (parts.Length != 2)
				return null;
			byte[] payload, signature;
			try
			{
				payload = Convert.FromBase64String(parts[0]);
				signature = Convert.FromBase64String(parts[1]);
			}
			catch (FormatException)
			{
				return null;
			}
			using (DSACryptoServiceProvider dsa = new DSACryptoServiceProvider())
			{
				dsa.FromXmlString(Encryption.PublicKey);
				try
				{
					if (!dsa.VerifyData(payload, signature))
						return null;
				}
				catch (CryptographicException)
				{
					return null;
				}
			}
			Dictionary<string, string> values = new Dictionary<string, string>();
			foreach (string pair in Encoding.UTF8.GetString(payload).Split(';'))
			{
				int eq = pair.IndexOf('=');
				if (eq > 0)
					values[pair.Substring(0, eq).Trim()] = pair.Substring(eq + 1).Trim();
			}
			return values;
		}

		#endregion

		#region Edition

		public static ApplicationIdentityType ApplicationIdentityType
		{
			get { return identityType; }
		}

		public static string ApplicationIdentityStr
		{
			get { return identityType.ToString(); }
		}

		private static bool Is(ApplicationIdentityType type)
		{
			return licensed && identityType == type;
		}

		public static bool IsTrialKey
		{
			get { return Is(ApplicationIdentityType.Trial); }
		}

		/// <summary>A freeware key that has run out.</summary>
		public static bool IsExpiredFreeware
		{
			get { return expiredFreeware; }
		}

		public static bool ExpiredFreeware
		{
			get { return expiredFreeware; }
		}

		/// <summary>
		/// True unless a commercial or trial key is in force: the freeware limits then apply.
		/// </summary>
		public static bool IsAppFreeware()
		{
			return !(Is(ApplicationIdentityType.Commercial) || Is(ApplicationIdentityType.Trial) || Is(ApplicationIdentityType.Agile));
		}

		public static bool IsValidFreeware(IConnection connection)
		{
			return IsAppFreeware();
		}

		public static bool isNoExpireFreeware()
		{
			return Is(ApplicationIdentityType.Freeware) && !expiredFreeware;
		}

		public static bool isTrialInNoExpireFreeware()
		{
			return false;
		}

		public static bool isDB2FullTrialKey()
		{
			return IsTrialKey && CurrToadOptions.DB2Trial;
		}

		public static bool IsAppReadOnly()
		{
			return !licensed;
		}

		/// <summary>
		/// Unlicensed actions are shown, marked "(Not Licensed)", rather than hidden.
		/// </summary>
		public static bool HideActions
		{
			get { return false; }
		}

		public static bool AnalyticsLicensed
		{
			get { return licensed && IsAnalystProEdition; }
		}

		public static bool IsAnalystProEdition
		{
			get { return IsAnalystsApp() && (Is(ApplicationIdentityType.Commercial) || Is(ApplicationIdentityType.Trial) || Is(ApplicationIdentityType.Analyst_Pro_PostgreSQL)); }
		}

		public static bool IsAnalystBaseEdition
		{
			get { return IsAnalystsApp() && licensed && !IsAnalystProEdition; }
		}

		public static bool IsAnalystFreeware()
		{
			return IsAnalystsApp() && IsAppFreeware();
		}

		public static bool IsSybaseFreeware()
		{
			return IsSybaseApp() && IsAppFreeware();
		}

		/// <summary>
		/// Checks the Analyst key only; true when one is in force.
		/// </summary>
		public static bool IsValidAnalystLicense()
		{
			if (!initialized)
				Initialize();
			return IsAnalystsApp() && licensed;
		}

		/// <summary>True when the date ("M/d/yyyy") has passed.</summary>
		public static bool IsExpiredAppDate(string date)
		{
			return DateTime.ParseExact(date, "M/d/yyyy", CultureInfo.InvariantCulture) < DateTime.Today;
		}

		/// <summary>The utilities the licence options enable (the options that are set).</summary>
		public static string[] ListLicensedUtilities()
		{
			List<string> list = new List<string>();
			object boxed = CurrToadOptions;
			foreach (FieldInfo fi in typeof(ToadOptions).GetFields())
			{
				if (fi.FieldType == typeof(bool) && (bool)fi.GetValue(boxed))
					list.Add(fi.Name);
			}
			return list.ToArray();
		}

		#endregion

		#region Product

		/// <summary>
		/// The database platforms whose providers are installed: the Provider entries of the
		/// plug-ins' facility files, read directly, since the program asks before its licence is
		/// set up (when the facilities may not load yet).
		/// </summary>
		public static InstalledPlatforms InstalledPlatforms
		{
			get
			{
				if (installedPlatforms == null)
				{
					InstalledPlatforms p = new InstalledPlatforms();
					foreach (string name in ProviderNamesOfFacilityFiles())
					{
						p.MySQLInstalled |= name == Provider.MYSQL;
						p.SQLServerInstalled |= name == Provider.SQLSERVER;
						p.DB2Installed |= name.StartsWith("DB2");
						p.OracleInstalled |= name == Provider.ORACLE;
						p.SybaseInstalled |= name == Provider.SYBASE;
					}
					installedPlatforms = p;
				}
				return installedPlatforms.Value;
			}
		}

		private static List<string> ProviderNamesOfFacilityFiles()
		{
			List<string> names = new List<string>();
			string directory = Global.LazyLoadedPluginDirectory.Replace('\\', Path.DirectorySeparatorChar);
			if (Directory.Exists(directory))
			{
				foreach (string file in Directory.GetFiles(directory, "*.facilities.xml", SearchOption.AllDirectories))
				{
					XmlDocument doc = new XmlDocument();
					doc.Load(file);
					foreach (XmlElement facility in doc.SelectNodes("//Facility[@Type='Provider']"))
						names.Add(facility.GetAttribute("Name"));
				}
			}
			return names;
		}

		/// <summary>Names of the installed platforms.</summary>
		public static List<string> InstalledPlatformTypes
		{
			get
			{
				List<string> list = new List<string>();
				InstalledPlatforms p = InstalledPlatforms;
				if (p.MySQLInstalled) list.Add("MySQL");
				if (p.SQLServerInstalled) list.Add("SQLServer");
				if (p.DB2Installed) list.Add("DB2");
				if (p.OracleInstalled) list.Add("Oracle");
				if (p.SybaseInstalled) list.Add("Sybase");
				return list;
			}
		}

		/// <summary>
		/// The product: the single installed platform, else the studio.
		/// </summary>
		public static ApplicationPlatformType ApplicationPlatformType
		{
			get
			{
				if (platformType == null)
				{
					List<string> platforms = InstalledPlatformTypes;
					if (platforms.Count != 1)
						platformType = ApplicationPlatformType.ToadStudio;
					else if (platforms[0] == "MySQL")
						platformType = ApplicationPlatformType.MySQL;
					else if (platforms[0] == "SQLServer")
						platformType = ApplicationPlatformType.SqlServer;
					else if (platforms[0] == "DB2")
						platformType = ApplicationPlatformType.DB2;
					else if (platforms[0] == "Oracle")
						platformType = ApplicationPlatformType.Oracle;
					else
						platformType = ApplicationPlatformType.ToadForSybase;
				}
				return platformType.Value;
			}
		}

		public static bool IsAnalystsApp() { return ApplicationPlatformType == ApplicationPlatformType.Analyst; }
		public static bool IsMySQLApp() { return ApplicationPlatformType == ApplicationPlatformType.MySQL; }
		public static bool IsSqlServerApp() { return ApplicationPlatformType == ApplicationPlatformType.SqlServer; }
		public static bool IsDB2App() { return ApplicationPlatformType == ApplicationPlatformType.DB2; }
		public static bool IsSybaseApp() { return ApplicationPlatformType == ApplicationPlatformType.ToadForSybase; }
		public static bool IsCloudsApp() { return ApplicationPlatformType == ApplicationPlatformType.ToadForCloud; }

		public static string ApplicationShortName
		{
			get
			{
				switch (ApplicationPlatformType)
				{
					case ApplicationPlatformType.MySQL: return "Toad for MySQL";
					case ApplicationPlatformType.SqlServer: return "Toad for SQL Server";
					case ApplicationPlatformType.DB2: return "Toad for DB2";
					case ApplicationPlatformType.Oracle: return "Toad for Oracle";
					case ApplicationPlatformType.Analyst: return "Toad Data Point";
					case ApplicationPlatformType.ToadForSybase: return "Toad for Sybase";
					case ApplicationPlatformType.ToadForCloud: return "Toad for Cloud Databases";
					default: return "Toad";
				}
			}
		}

		public static DatabaseVersion ApplicationShortVersion
		{
			get
			{
				Version v = typeof(MapValidation).Assembly.GetName().Version;
				return new DatabaseVersion(v.Major, v.Minor);
			}
		}

		public static string ApplicationFullName
		{
			get { return ApplicationShortName + " " + ApplicationShortVersion; }
		}

		public static string ApplicationLongName
		{
			get { return ApplicationFullName + (IsTrialKey ? TDATrialAnnotation : string.Empty); }
		}

		public static string AnalystAppTitle()
		{
			return ApplicationLongName;
		}

		/// <summary>"Toad for MySQL", or the studio with its platforms; with the version if asked.</summary>
		public static string GenerateAppTitleFromInstalledPlugins(bool withVersion)
		{
			string title = ApplicationShortName;
			if (ApplicationPlatformType == ApplicationPlatformType.ToadStudio && InstalledPlatformTypes.Count > 0)
				title += " (" + string.Join(", ", InstalledPlatformTypes.ToArray()) + ")";
			return withVersion ? title + " " + ApplicationShortVersion : title;
		}

		/// <summary>Registry key name of the product (under SOFTWARE\LorleFen).</summary>
		public static string AppRegistrySubKeyName
		{
			get { return ApplicationShortName; }
		}

		/// <summary>
		/// The registry key names of the product's editions: 0 the product itself, 1 trial,
		/// 2 freeware, -3 beta.
		/// </summary>
		public static string RegistrySubKeyName(int keyIndex)
		{
			switch (keyIndex)
			{
				case 1: return ApplicationShortName + " Trial";
				case 2: return ApplicationShortName + " Freeware";
				case -3: return ApplicationShortName + " Beta";
				default: return ApplicationShortName;
			}
		}

		/// <summary>File version of the provider plug-in of the platform (of the core when empty).</summary>
		public static FileVersionInfo GetFileVersion(string platform)
		{
			string file = typeof(MapValidation).Assembly.Location;
			foreach (string f in Directory.GetFiles(Global.ApplicationDirectory, "*" + platform + "*.dll"))
			{
				if (!string.IsNullOrEmpty(platform))
				{
					file = f;
					break;
				}
			}
			return FileVersionInfo.GetVersionInfo(file);
		}

		/// <summary>The 64-bit DB2 client, when one is installed; none can be here.</summary>
		public static string GetDB264BitClientInfo()
		{
			return string.Empty;
		}

		#endregion
	}
}
