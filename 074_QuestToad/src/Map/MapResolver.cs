using System;
using System.IO;
using System.Security.Cryptography;
using Quest.Toad.Util;

namespace Quest.Toad.Map
{
	/// <summary>
	/// Whether a manifest entry ("Action:Module:ID", "ActionToolbar:Module:Name") is part of the
	/// licensed product. The entries carry no licence requirement of their own: what a licence
	/// allows is checked when a feature is used (MapManager.Check); unlicensed features show as
	/// not licensed. A temporary licence tree sent by the vendor's web service is kept in
	/// TemporaryLicenseFile.
	/// </summary>
	public static class MapResolver
	{
		public const string NODE_SEPARATOR = ":";
		public const string ARC_SEPARATOR = ":";

		/// <summary>The licence tree as the web service sends it.</summary>
		[Serializable]
		public sealed class RootTreeEntry
		{
			public string Identity;
		}

		/// <summary>The product the licence tree must be for.</summary>
		public static string Identity
		{
			get { return MapValidation.ApplicationShortName; }
		}

		public static string TemporaryLicenseFile
		{
			get { return Path.Combine(Global.ApplicationDataDirectory, "license.tmp"); }
		}

		/// <summary>MD5 (hex) of the temporary licence file; empty without one.</summary>
		public static string TemporaryLicenseChecksum
		{
			get
			{
				if (!File.Exists(TemporaryLicenseFile))
					return string.Empty;
				using (MD5 md5 = MD5.Create())
					return BitConverter.ToString(md5.ComputeHash(File.ReadAllBytes(TemporaryLicenseFile))).Replace("-", string.Empty);
			}
		}

		public static bool CheckEntry(string entry)
		{
			return !string.IsNullOrEmpty(entry);
		}

		public static bool CheckEntryBasedOnDBType(string dbType, string entry)
		{
			return CheckEntry(entry);
		}
	}
}
