using System;
using System.Security.Principal;

namespace Quest.Elevation
{
	/// <summary>
	/// Tells whether the process runs on a system with user account control and whether it has
	/// administrator rights.
	/// </summary>
	public static class ElevationTools
	{
		/// <summary>True on Windows Vista or later (where user account control exists).</summary>
		public static bool IsReallyVista()
		{
			OperatingSystem os = Environment.OSVersion;
			return os.Platform == PlatformID.Win32NT && os.Version.Major >= 6;
		}

		/// <summary>True when the process has administrator (or root) rights.</summary>
		public static bool IsElevated()
		{
			if (Environment.OSVersion.Platform == PlatformID.Unix)
				return Environment.UserName == "root";
			return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
		}
	}
}
