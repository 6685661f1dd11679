using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList.Nodes;
using Quest.Toad.ActionManagement;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Gui;
using Quest.Toad.Map;
using Quest.Toad.Settings;
using Quest.Toad.Util;
using Xunit;

namespace Quest.Toad.Common.Collaborate.Tests
{
	/// <summary>
	/// The collaboration window as View > Collaborate opens it in the main window: its feeds come
	/// from the Collaboration facilities of the plug-in's facilities file.
	/// </summary>
	public class CollaborateTests
	{
		/// <summary>The analyst plug-in laid out as the build does (Plugins/Core), the settings of a first start and the main window.</summary>
		private static string Start()
		{
			string data = Path.Combine(Path.GetTempPath(), "CollaborateTests-" + Guid.NewGuid().ToString("N"));
			Global.ApplicationDataDirectory = data;
			Global.CommandLineArguments = new CommandLineArguments(new string[0]);
			ToadSettings settings = new ToadSettings();
			settings.SetupDefaults();
			Global.Settings = settings;
			MapValidation.Initialize();
			string plugin = Path.Combine(Global.LazyLoadedPluginDirectory.Replace('\\', Path.DirectorySeparatorChar), "Core");
			Directory.CreateDirectory(plugin);
			foreach (string file in new[] { "ToadCommon.dll", "ToadCommon.actions.xml", "ToadCommon.facilities.xml", "Antlr3.Runtime.dll" })
				File.Copy(Path.Combine(BuiltPluginFolder(), file), Path.Combine(plugin, file), true);
			Global.ConnHierarchy = ConnectionHierarchy.Instance;
			ActionManager.Init();
			new MainForm().Show();
			return data;
		}

		/// <summary>out/Plugins/Core of the checkout the tests were built in.</summary>
		private static string BuiltPluginFolder()
		{
			for (DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
			{
				string folder = Path.Combine(Path.Combine(Path.Combine(dir.FullName, "out"), "Plugins"), "Core");
				if (File.Exists(Path.Combine(folder, "ToadCommon.actions.xml")))
					return folder;
			}
			throw new DirectoryNotFoundException("out/Plugins/Core");
		}

		[Fact]
		public void ViewCollaborateListsTheItemsOfTheRssFeedOfTheSettings()
		{
			string data = Start();
			ActionEntry entry = ActionManager.GetActionByName("Collaborate.ShowCollaborate");
			Assert.NotNull(entry);
			Assembly plugin = entry.Invoker.ActionType.Assembly;
			string feed = Path.Combine(Path.GetTempPath(), "collaborate-" + Guid.NewGuid().ToString("N") + ".xml");
			File.WriteAllText(feed, "<?xml version=\"1.0\"?><rss version=\"2.0\"><channel><title>Forums - Team</title><link>file:///nowhere/</link>" +
				"<item><title>Release notes</title><link>http://example.invalid/notes</link><pubDate>Mon, 14 Dec 2026 00:00:00 GMT</pubDate></item></channel></rss>");
			try
			{
				// the collaboration settings name the feed; the first use's question is answered
				Type settingsType = plugin.GetType("Quest.Toad.Collaborate.CollaborateSettings");
				object settings = settingsType.GetProperty("Instance").GetValue(null);
				Type feedType = settingsType.GetNestedType("RSSSourceSetting");
				settingsType.GetProperty("RssFeeds").SetValue(settings, new ArrayList { Activator.CreateInstance(feedType, new Uri(feed).AbsoluteUri, null) });
				settingsType.GetProperty("FirstUse").SetValue(settings, false);
				// the user lets the program use the network (the option is off at first)
				Global.Settings.NoInternet = false;

				// View > Collaborate, as the main window's menu item runs it
				BarItem item = Global.MainForm.BarManager.Items.Cast<BarItem>().First(i =>
				{
					UIActionEntry ui = UIActionEntry.GetUIActionEntry(i);
					return ui != null && ui.InvocationPoint.Action == entry;
				});
				item.PerformClick();
				// the panel makes its window when it is first painted
				Control window = null;
				for (DateTime until = DateTime.Now.AddSeconds(30); DateTime.Now < until && (window = Global.MainForm.FindOpenedToolWin(entry.Guid)) == null; System.Threading.Thread.Sleep(50))
					Application.DoEvents();
				Assert.NotNull(window);
				Assert.Equal("Quest.Toad.Collaborate.CollaborateControl", window.GetType().FullName);

				DevExpress.XtraTreeList.TreeList list = (DevExpress.XtraTreeList.TreeList)window.GetType().GetField("treeList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
				for (DateTime until = DateTime.Now.AddSeconds(30); DateTime.Now < until && list.Nodes.Count == 0; System.Threading.Thread.Sleep(50))
					Application.DoEvents();
				TreeListNode node = Assert.Single(list.Nodes.Cast<TreeListNode>());
				Assert.Equal("Release notes", node.GetDisplayText(list.Columns["title"]));
				Assert.Equal("Team", node.GetDisplayText(list.Columns["sourceName"]));
				Global.MainForm.CloseToolWindow(entry.Guid);
			}
			finally
			{
				Global.Settings.NoInternet = true;
				File.Delete(feed);
				Directory.Delete(data, true);
			}
		}
	}
}
