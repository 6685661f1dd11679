/*
 * Describes one file-type association tied to a Facility and reads or writes it under
 * HKEY_CLASSES_ROOT. The name may hold several comma-separated extensions, and every registry
 * helper then recurses once per extension. The constructors fix the ProgId up front.
 * RegisterExtension picks the icon and hands the work to an elevated InternalRegister. That call
 * sets each extension's default value to the ProgId and keeps the previous owner under
 * OpenWithProgids. UnregisterExtension runs the elevated InternalUnregister only while an
 * extension still points at this ProgId, and that call restores a saved owner.
 */
namespace Quest.Toad.Util
{
	using System;
	using System.Text;
	using Quest.Elevation;
	using Microsoft.Win32;
	using Quest.Toad.Settings;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using Quest.Toad.Map;

	[Serializable]
	public sealed class FileAssociation
	{
		private Facility facility;
		private string name;
		private string description;
		private bool custom;
		private string programId;

		public FileAssociation(Facility facility)
		{
			this.facility = facility;
			name = facility.Name;
			description = facility.Description;
			// Name and description come from the facility here, and custom stays false.
			programId = GetProgId(name);
		}

		public FileAssociation(Facility facility, string name, string description)
		{
			this.facility = facility;
			this.name = name;
			this.description = description;
			this.custom = true;
			programId = GetProgId(name);
		}

		private static string GetProgId(string name)
		{
			// With no analyst build, more than one licensed provider and no beta, name "sql"
			// yields "ToadStudio.sql." followed by the application short version.
			StringBuilder ret = new StringBuilder("ToadStudio");
			if (MapValidation.IsAnalystsApp())
			{
				ret.Append(".Analyst");
			}
			else if (Global.LicensedProviders.Count == 1)
			{
				ret.Append(".");
				ret.Append(Global.LicensedProviders[0]);
			}
			
			if (Global.IsBeta)
			{
				ret.Append(".Beta");
			}

			ret.Append(".");
			ret.Append(name);
			ret.Append(".");
			ret.Append(MapValidation.ApplicationShortVersion);
			return ret.ToString();
		}

		private static bool HasRegistration(string name)
		{
			// For "sql,pkb" the result is true as soon as either extension is associated with
			// anything.
			if (name.IndexOf(',') >= 0)
			{
				foreach (string ext in name.Split(','))
					if (HasRegistration(ext))
						return true;
				return false;
			}
			// Look for an extension.
			RegistryKey key = Registry.ClassesRoot.OpenSubKey("." + name);
			if (key != null)
			{
				string progId = key.GetValue(null) as string;
				key.Close();
				// True for any non-empty default value, whichever program it names.
				return !string.IsNullOrEmpty(progId); // safety for null string
			}
			return false;
		}

		private static bool IsRegistered(string name, string programId)
		{ // known to throw UnauthorizedAccessException and SecurityException
			if (name.IndexOf(',') >= 0)
			{
				foreach (string ext in name.Split(','))
					if (IsRegistered(ext, programId))
						return true;
				return false;
			}

			// Look for an extension.
			RegistryKey key = Registry.ClassesRoot.OpenSubKey("." + name);
			if (key != null)
			{
				string progId = key.GetValue(null) as string;
				key.Close();
				// Compare the ProdId.
				return progId == programId;
			}
			// No registration at all.
			return false;
		}

		public string Extension
		{
			get { return name; }
		}

		public string Description
		{
			get { return description; }
		}

		public bool Custom
		{
			get { return custom; }
		}

		/// <summary>
		/// Turns "sql,pkb" into "*.sql;*.pkb".
		/// </summary>
		public string Filter
		{
			get
			{
				StringBuilder builder = new StringBuilder();
				foreach (string ext in name.Split(','))
				{
					if (builder.Length > 0)
						builder.Append(';');
					builder.Append("*.");
					builder.Append(ext);
				}
				return builder.ToString();
			}
		}

		public Facility Facility
		{ // may be null
			get { return facility; }
		}

		internal bool HasRegistration()
		{
			return HasRegistration(name);
		}

		internal bool IsRegistered()
		{
			return IsRegistered(name, programId);
		}

	   internal void RegisterExtension()
		{
			// Defaults to icon index 1 inside the executable. A numeric facility Parameter such as
			// "3" selects index 3 instead, and any other non-empty Parameter replaces the whole
			// icon path.
			string command = Application.ExecutablePath + ",1";

			// Get the extension to use with the executable.
			if (!string.IsNullOrEmpty(facility.Parameter))
			{
				int iconIndex;
				if (int.TryParse(facility.Parameter, out iconIndex))
				{
					command = Application.ExecutablePath + "," + facility.Parameter;
				}
				else
				{
					command = facility.Parameter;
				}
			}
			// Register the extension.
			Register(name, description, Application.ExecutablePath, command, programId);
		}

		delegate void RegisterHandler(string name, string description,
			 string commandPath, string iconPath, string programId);

		public static void Register(string name, string description,
			 string commandPath, string iconPath, string programId)
		{
			// The object array must match RegisterHandler's parameter order, because
			// InternalRegister receives these values positionally.
			Elevation.Elevate(new RegisterHandler(InternalRegister),
				new object[] { name, description, commandPath, iconPath, programId });
		}

		private static void InternalRegister(string name, string description,
			 string commandPath, string iconPath, string programId)
		{   // throws ComException, UnauthorizedAccessException
			if (name.IndexOf(',') >= 0)
			{
				foreach (string ext in name.Split(','))
					InternalRegister(ext, description, commandPath, iconPath, programId);
				return;
			}

			// Associate the .ext extensions with our ProgId.
			RegistryKey extKey = Registry.ClassesRoot.CreateSubKey("." + name);

			// Back up any current association.
			string current = extKey.GetValue(null) as string;
			if (!string.IsNullOrEmpty(current))
			{ // Null if the extension wasn't associated with an application.
				// The old ProgId is stored as a value name so that InternalUnregister can later
				// find and restore it.
				RegistryKey open = extKey.CreateSubKey("OpenWithProgids");
				open.SetValue(current, string.Empty);
				open.Close();
			}

			// Set the association.
			extKey.SetValue(null, programId);
			extKey.SetValue("PerceivedType", "text", RegistryValueKind.String);
			extKey.Close();

			// Register a ProgId.
			RegistryKey progKey = Registry.ClassesRoot.CreateSubKey(programId);
			progKey.SetValue(null, description);

			// Register the icon and command.
			RegistryKey iconKey = progKey.CreateSubKey("DefaultIcon");
			iconKey.SetValue(null, iconPath);
			iconKey.Close();
			RegistryKey commandKey = progKey.CreateSubKey(@"shell\open\command");
			// Writes the quoted executable path followed by "%1", so the opened file's path
			// arrives as one argument even when it contains spaces.
			commandKey.SetValue(null, string.Format("\"{0}\" \"%1\"", commandPath));
			commandKey.Close();

			progKey.Close();

			// In the comma case each recursive call sends its own notification.
			ShellNotification.NotifyAssociationChanged();
		}

	   internal void UnregisterExtension()
		{
			// For a comma list this passes when at least one extension still points at this
			// ProgId.
			if (IsRegistered())
			{
				Elevation.Elevate(new UnregisterHandler(InternalUnregister),
					new object[] { name, programId });
			}
		}

		delegate void UnregisterHandler(string name, string programId);

		private static void InternalUnregister(string name, string programId)
		{
			if (name.IndexOf(',') >= 0)
			{
				// Only extensions still owned by this ProgId are reverted, so ones taken over by
				// another program are left alone.
				foreach (string ext in name.Split(','))
					if (IsRegistered(ext, programId))
						InternalUnregister(ext, programId);
				return;
			}
			// Unassociate the .ext extensions if associated with our ProgId.
			RegistryKey extKey = Registry.ClassesRoot.OpenSubKey("." + name, true);
			if (extKey != null)
			{
				// Find the previous association.
				string current = string.Empty;
				RegistryKey open = extKey.CreateSubKey("OpenWithProgids");
				string[] progIds = open.GetValueNames();
				// Takes the last value name in the array that differs from this ProgId. If none
				// exists, current stays empty and the extension's default value is cleared.
				for (int i = progIds.Length - 1; i >= 0; i--)
				{
					if (progIds[i] != programId)
					{
						// Set the extension to the last association.
						current = progIds[i];
						break;
					}
				}

				// Restore the previous association.
				extKey.SetValue(null, current);
				// This ProgId is added to OpenWithProgids so that it stays available as an
				// alternative after the default is handed back.
				open.SetValue(programId, string.Empty);
				open.Close();

				extKey.Close();
			}

			// Sent even when the extension key was missing.
			ShellNotification.NotifyAssociationChanged();
		}
	}
}
