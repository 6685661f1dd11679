using System;
using System.Collections.Generic;
using Quest.Toad.Controls;
using Quest.Toad.Settings;
using Quest.Toad.Db;

namespace Quest.Toad.VersionControl.ConfigurationControl
{
	/// <summary>
	/// What the version control pages of the options dialog share: the repository setting being
	/// edited (a copy until saved), its manager and connection, and the pages showing it. A
	/// change of the setting is told to every page.
	/// </summary>
	public static class Configuration
	{
		private static readonly List<ConfigControl> configControls = new List<ConfigControl>();

		/// <summary>The setting chosen or its values changed; pages show it again.</summary>
		public static event EventHandler ConfigurationChanged;

		public static RepositorySetting ActiveSetting { get; private set; }

		public static RepositoryManager ActiveManager { get; private set; }

		public static Connection ActiveConnection { get; private set; }

		/// <summary>A copy of the setting is edited; a connection given becomes the active one.</summary>
		public static void SetSetting(RepositorySetting setting, Connection connection)
		{
			ActiveSetting = setting != null ? setting.Clone() : null;
			ActiveManager = ActiveSetting != null ? new RepositoryManager(ActiveSetting) : null;
			if (connection != null)
				ActiveConnection = connection;
			else if (ActiveSetting != null)
				ActiveConnection = RepositorySetting.GetConnectionForSetting(ActiveSetting);
		}

		public static void RaiseConfigurationChanged()
		{
			EventHandler handler = ConfigurationChanged;
			if (handler != null)
				handler(null, EventArgs.Empty);
		}

		public static void AddConfigControl(ConfigControl control)
		{
			if (!configControls.Contains(control))
				configControls.Add(control);
		}

		/// <summary>
		/// The pages save in turn; the setting is stored when the last page still open saves, so
		/// the values of all pages go in together.
		/// </summary>
		public static void SaveChanges(ConfigControl control)
		{
			configControls.RemoveAll(c => c.IsDisposed);
			if (configControls.Count > 0 && control != configControls[configControls.Count - 1])
				return;
			if (ActiveSetting != null)
				RepositorySetting.SaveSetting(ActiveConnection, ActiveSetting, false);
		}

		public static void RemoveSetting(RepositorySetting setting)
		{
			RepositorySetting.RemoveSettings(setting);
			SetSetting(null, null);
			RaiseConfigurationChanged();
		}
	}
}
