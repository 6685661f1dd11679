/*
 * These tests call the classes that program start-up goes through: settings load and save, licence
 * validation, action manifests, plug-in initialization and command-line parsing. Most of these
 * keep state in static members such as Global.ApplicationDataDirectory and Global.Settings. Each
 * test therefore first points the data folder at a new empty temporary folder, before it creates
 * settings or initializes anything, so nothing stored by another test is read.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Quest.Toad.ActionManagement;
using Quest.Toad.Cache;
using Quest.Toad.Loading;
using Quest.Toad.Map;
using Quest.Toad.Settings;
using Quest.Toad.Util;
using Xunit;

namespace Toad.Tests
{
	/// <summary>
	/// The classes the program's start goes through: settings, licence, manifests, plug-in
	/// initialization. Each test uses its own data folder.
	/// </summary>
	public class StartPathTests
	{
		private static string NewDataFolder()
		{
			string dir = Path.Combine(Path.GetTempPath(), "ToadTests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Global.ApplicationDataDirectory = dir;
			return dir;
		}

		[Fact]
		public void SettingsSavedAtExitAreReadBackAtTheNextStart()
		{
			NewDataFolder();
			ToadSettings settings = new ToadSettings();
			settings.SetupDefaults();
			Global.Settings = settings;
			// These values are changed after SetupDefaults, so reading them back shows they were
			// saved and not just restored as defaults.
			settings.InitialQueryFetch = 1234;
			settings.RecentFiles.Add("/tmp/script.sql");
			settings.FormBounds["Form"] = new System.Drawing.Rectangle(1, 2, 300, 400);
			CacheSettings.Instance.MaxMemoryCacheSize = 42;
			settings.SaveSettings();

			// LoadSettings reads from the same data folder that SaveSettings wrote to.
			ToadSettings loaded = ToadSettings.LoadSettings();
			Global.Settings = loaded;
			Assert.Equal(1234, loaded.InitialQueryFetch);
			Assert.Contains("/tmp/script.sql", loaded.RecentFiles.Cast<string>());
			Assert.Equal(new System.Drawing.Rectangle(1, 2, 300, 400), loaded.FormBounds["Form"]);
			Assert.Equal(42, CacheSettings.Instance.MaxMemoryCacheSize);
		}

		[Fact]
		public void NoStoredSettingsGiveNullAndDefaultsFillIn()
		{
			NewDataFolder();
			// An empty data folder has no stored settings, so LoadSettings returns null. The
			// defaults then come only from SetupDefaults.
			Assert.Null(ToadSettings.LoadSettings());
			ToadSettings settings = new ToadSettings();
			settings.SetupDefaults();
			Assert.NotNull(settings.CurrentSession);
			Assert.Equal(ToadSettings.StartupEnum.Empty, settings.StartupAction);
		}

		[Fact]
		public void WithoutAKeyNothingIsLicensedAndForgedKeysAreRefused()
		{
			NewDataFolder();
			// With no key, Initialize returns false, yet it still marks itself initialized, and
			// the application runs as freeware.
			Assert.False(MapValidation.Initialize());
			Assert.True(MapValidation.IsInitialized());
			Assert.True(MapValidation.IsAppFreeware());
			Assert.True(MapValidation.IsValidFreeware(null));
			string payload = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("Identity=Commercial;Options=MySQLCore"));
			// A key shaped as base64 payload, a dot, then a base64 signature is refused when its
			// signature was not made for that payload. Text of any other shape is refused too, and
			// in both cases the application stays freeware.
			Assert.False(MapValidation.ApplyKey(payload + "." + Convert.ToBase64String(new byte[40])));
			Assert.False(MapValidation.ApplyKey("not a key"));
			Assert.True(MapValidation.IsAppFreeware());
		}

		[Fact]
		public void ManifestsAreReadIntoModulesActionsAndInvocationPoints()
		{
			NewDataFolder();
			MapValidation.Initialize();
			// Backslashes are replaced with the platform's separator, since the plug-in directory
			// may be given in Windows form.
			string plugins = Global.LazyLoadedPluginDirectory.Replace('\\', Path.DirectorySeparatorChar);
			Directory.CreateDirectory(plugins);
			// The manifest declares module Test with action Hello. Hello's Delegate gives a class
			// name followed by a method name, it has one invocation point in module Core, and the
			// manifest also declares one toolbar.
			File.WriteAllText(Path.Combine(plugins, "Test.actions.xml"),
				"<Modules><Module Name=\"Test\"><Plugin Assembly=\"../ToadCore.dll\" />" +
				"<Action ID=\"Hello\" Delegate=\"Quest.Toad.Gui.Dialogs.MigrationSelectionForm.ShowDialog\" Caption=\"Hello\">" +
				"<InvocationModule Name=\"Core\"><InvocationPoint Name=\"Standard\" MenuLocation=\"Main/File/Test:10\" /></InvocationModule>" +
				"</Action></Module><Toolbar Name=\"TestBar\" Caption=\"Test bar\" ModuleName=\"Core\" /></Modules>");
			try
			{
				ActionManager.Init();
				Assert.True(ActionManager.Modules.ContainsKey("Test"));
				// Actions are looked up as "Module.Action".
				ActionEntry entry = ActionManager.GetActionByName("Test.Hello");
				Assert.NotNull(entry);
				// The invocation class name is the Delegate value with its last segment, the
				// method name, removed.
				Assert.Equal("Quest.Toad.Gui.Dialogs.MigrationSelectionForm", entry.InvocationClassName);
				Assert.Same(entry, ActionManager.GetActionByType("Quest.Toad.Gui.Dialogs.MigrationSelectionForm"));
				Assert.Contains(ActionManager.GetInvocationPoints("Core"), p => p.Action == entry);
				Assert.Contains(ActionManager.Toolbars, t => t.Name == "TestBar");
				Assert.Null(ActionManager.GetActionByName("Test.Missing"));
				// An unknown action name returns null, and so does a name with no dot.
				Assert.Null(ActionManager.GetActionByName("NoDot"));
			}
			finally
			{
				// The manifest is removed in the finally block, so it does not stay in the plug-in
				// folder after the test.
				File.Delete(Path.Combine(plugins, "Test.actions.xml"));
			}
		}

		[Fact]
		public void PluginAssembliesAreFoundAndInitializedThroughTheirToadInitAttribute()
		{
			NewDataFolder();
			MapValidation.Initialize();
			Assembly plugin = typeof(Quest.Toad.Plugin.Plugin).Assembly;
			Assert.NotEmpty(plugin.GetCustomAttributes(typeof(ToadInitAttribute), false));
			// The plug-in assembly carries ToadInitAttribute, and AddAssembly accepts it.
			Assert.True(AssemblyInit.AddAssembly(plugin));
			AssemblyInit.WaitForSql();
			Assembly loaded = Global.AssemblyLoader.LoadAssembly(plugin.Location, true);
			// Loading by the assembly's location returns the very same Assembly object that is
			// already loaded.
			Assert.Same(plugin, loaded);
		}

		[Fact]
		public void BareSwitchesOnTheCommandLineAreSetUnderTheirOwnNames()
		{
			// Toad.exe -batch -prestart script.sql, as the start hands its arguments over
			CommandLineArguments arguments = new CommandLineArguments(new[] { "-batch", "-prestart", "script.sql" });
			// A switch with no value is stored under its own name, with "true" as its value.
			// Arguments that are not switches go to Files.
			Assert.Equal("true", arguments["batch"]);
			Assert.Equal("true", arguments["prestart"]);
			Assert.Equal(new[] { "script.sql" }, arguments.Files);
		}
	}
}
