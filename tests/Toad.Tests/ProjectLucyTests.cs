/*
 * Writes Project Lucy's user token and one server's upload schedule through
 * ProjectLucySettings.Save, and saves the program's settings. It then reloads the settings as a
 * new instance and checks that each value comes back. The data folder points at a fresh temp
 * folder that is removed afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Quest.Toad.ProjectLucy;
using Quest.Toad.Settings;
using Quest.Toad.Util;
using Xunit;

namespace Toad.Tests
{
	/// <summary>
	/// Project Lucy's settings as its document keeps them: the user token and a server's upload
	/// schedule, saved to the module's settings file (ProjectLucySettings.Save, as the document
	/// does after each change) and read back by the next start.
	/// </summary>
	public class ProjectLucyTests
	{
		[Fact]
		public void TokenAndServerScheduleSavedByTheDocumentAreReadBackAtTheNextStart()
		{
			string dir = Path.Combine(Path.GetTempPath(), "ToadTests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Global.ApplicationDataDirectory = dir;
			try
			{
				ToadSettings settings = new ToadSettings();
				settings.SetupDefaults();
				Global.Settings = settings;

				var server = new ProjectLucyServerSettings { ProviderType = "MySQL", HostName = "127.0.0.1" };
				server.Configuration.AutoUpload = true;
				server.Configuration.UploadPeriodicityWeekDays = new List<DayOfWeek> { DayOfWeek.Monday, DayOfWeek.Friday };
				// Only the time of day (9 hours past midnight) is carried; the date part is a
				// fixed base.
				server.Configuration.UploadPeriodicityDayTimes = new List<DateTime> { DateTime.MinValue.AddDays(1).AddHours(9) };
				server.LastUpload = new DateTime(2024, 5, 6, 7, 8, 9);
				ProjectLucySettings.Instance.UserToken = "0123456789abcdef0123456789abcdef";
				ProjectLucySettings.Instance.ServersSettingsDic["MySQL-127.0.0.1"] = server;
				// Save writes the module's own file, and SaveSettings writes the program's
				// settings; both are written before the reload.
				ProjectLucySettings.Instance.Save();
				settings.SaveSettings();

				Global.Settings = ToadSettings.LoadSettings();
				Assert.NotSame(settings, Global.Settings);
				Assert.Equal("0123456789abcdef0123456789abcdef", ProjectLucySettings.Instance.UserToken);
				// The server dictionary read back is expected to be a synchronized collection.
				Assert.True(ProjectLucySettings.Instance.ServersSettingsDic.IsSynchronized);
				var read = (ProjectLucyServerSettings)ProjectLucySettings.Instance.ServersSettingsDic["MySQL-127.0.0.1"];
				Assert.Equal("127.0.0.1", read.HostName);
				Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9), read.LastUpload);
				// IsSame compares the read configuration with the one that was saved.
				Assert.True(read.Configuration.IsSame(server.Configuration));
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}
	}
}
