using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using Quest.Toad.ActionManagement;
using Quest.Toad.ConnectionManager;
using Quest.Toad.DatabaseBrowser;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Map;
using Quest.Toad.Settings;
using Quest.Toad.Util;
using Xunit;

namespace Quest.Toad.ToolWindows.Tests
{
	/// <summary>
	/// The core's tool windows as the user opens them: the main window with the manifests of the
	/// build, a View menu item clicked, the window docked in its panel doing its job on the
	/// MariaDB of .ci/servers (127.0.0.1:3306, toad/toad) through the MySQL plug-in.
	/// </summary>
	public class ToolWindowTests
	{
		private static readonly object layoutLock = new object();
		private static bool laidOut;

		/// <summary>The application folder of a first start (settings, licence state, the MySQL plug-in), and the main window.</summary>
		private static void Start()
		{
			lock (layoutLock)
			{
				if (laidOut)
					return;
				string data = Path.Combine(Path.GetTempPath(), "ToolWindowTests-" + Guid.NewGuid().ToString("N"));
				Directory.CreateDirectory(data);
				Global.ApplicationDataDirectory = data;
				Quest.Toad.Plugin.Plugin.UnitTesting = true;
				ToadSettings settings = new ToadSettings();
				settings.SetupDefaults();
				Global.Settings = settings;
				Global.CommandLineArguments = new CommandLineArguments(new string[0]);
				MapValidation.Initialize();
				Global.AssemblyLoader.LoadAssembly(typeof(Connection).Assembly.Location, true);
				string plugin = Path.Combine(Global.LazyLoadedPluginDirectory.Replace('\\', Path.DirectorySeparatorChar), "MySQL");
				Directory.CreateDirectory(plugin);
				foreach (string file in Directory.GetFiles(BuiltPluginFolder()))
					File.Copy(file, Path.Combine(plugin, Path.GetFileName(file)), true);
				ActionManager.Init();
				new MainForm().Show();
				laidOut = true;
			}
		}

		private static string BuiltPluginFolder()
		{
			for (DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
			{
				string folder = Path.Combine(Path.Combine(Path.Combine(dir.FullName, "out"), "Plugins"), "MySQL");
				if (File.Exists(Path.Combine(folder, "MySQL.facilities.xml")))
					return folder;
			}
			throw new DirectoryNotFoundException("out/Plugins/MySQL");
		}

		/// <summary>The options the MySQL connection panel saves for 127.0.0.1, toad/toad.</summary>
		private static ConnectMediator Options()
		{
			ConnectMediator options = ConnectMediator.CreateInstance(Provider.Instance("MySQL").ConnectMediatorType);
			options.HostName = "127.0.0.1";
			options.UserName = "toad";
			options.Password = "toad";
			return options;
		}

		/// <summary>A connection that is the current one, to a database of its own with two tables.</summary>
		private static Connection Connect(out string database)
		{
			Start();
			database = "toadtw_" + Guid.NewGuid().ToString("N").Substring(0, 8);
			using (Connection setup = Provider.Connect(Options()))
			{
				setup.Execute("CREATE DATABASE " + database);
				setup.Execute("CREATE TABLE " + database + ".orders (id INT PRIMARY KEY, note VARCHAR(20))");
				setup.Execute("CREATE TABLE " + database + ".customers (id INT PRIMARY KEY, name VARCHAR(30) NOT NULL)");
			}
			Connection connection = Provider.Connect(Options());
			Global.CurrentConnection = connection;
			return connection;
		}

		private static void Drop(Connection connection, string database)
		{
			Global.CurrentConnection = null;
			connection.Execute("DROP DATABASE IF EXISTS " + database);
			connection.Dispose();
		}

		/// <summary>Lets the main window work (idle, timers, background loads) until done says so.</summary>
		private static void Wait(Func<bool> done)
		{
			for (DateTime until = DateTime.Now.AddSeconds(30); DateTime.Now < until && !done(); System.Threading.Thread.Sleep(50))
				Application.DoEvents();
		}

		/// <summary>Clicks the main window's menu item of an action, as the View menu offers it.</summary>
		private static void Click(string action)
		{
			ActionEntry entry = ActionManager.GetActionByName(action);
			Assert.NotNull(entry);
			BarItem item = Global.MainForm.BarManager.Items.Cast<BarItem>().First(i =>
			{
				UIActionEntry ui = UIActionEntry.GetUIActionEntry(i);
				return ui != null && ui.InvocationPoint.Action == entry;
			});
			item.PerformClick();
			Application.DoEvents();
		}

		/// <summary>The tool window an action's panel holds, with the panel it is docked in.</summary>
		private static T Window<T>(string action, out DockPanel panel) where T : Control
		{
			ActionEntry entry = ActionManager.GetActionByName(action);
			T window = (T)Global.MainForm.FindOpenedToolWin(entry.Guid);
			Assert.NotNull(window);
			panel = (DockPanel)window.Parent.Parent;
			return window;
		}

		/// <summary>The control of a window with the given name (as its designer names it).</summary>
		private static T Find<T>(Control root, string name) where T : Control
		{
			foreach (Control child in root.Controls)
			{
				if (child is T && child.Name == name)
					return (T)child;
				T found = Find<T>(child, name);
				if (found != null)
					return found;
			}
			return null;
		}

		[Fact]
		public void TheObjectPaletteListsTheDatabasesAndTheTablesOfOne()
		{
			string database;
			Connection connection = Connect(out database);
			try
			{
				Click("DatabaseBrowser.ObjectPalette");
				DockPanel panel;
				ObjectPaletteControl palette = Window<ObjectPaletteControl>("DatabaseBrowser.ObjectPalette", out panel);
				Assert.True(panel.Visible);
				Assert.Equal("Object Palette", panel.Text);
				DevExpress.XtraEditors.ImageComboBoxEdit schemas = Find<DevExpress.XtraEditors.ImageComboBoxEdit>(palette, "schemaList");
				DevExpress.XtraTreeList.TreeList objects = Find<LeftListControl>(palette, "leftList").List;
				Wait(() => schemas.Properties.Items.Count > 0);
				Assert.Contains(database, schemas.Properties.Items.Cast<object>().Select(i => i.ToString()));
				schemas.SelectedIndex = schemas.Properties.Items.Cast<object>().Select(i => i.ToString()).ToList().IndexOf(database);
				Func<string> shown = () => string.Join(",", objects.Nodes.Cast<DevExpress.XtraTreeList.Nodes.TreeListNode>().Select(n => n.GetDisplayText(0)).OrderBy(n => n));
				Wait(() => shown() == "customers,orders");
				Assert.Equal("customers,orders", shown());
				// the focused table's columns below the list
				DevExpress.XtraTreeList.TreeList columns = Find<DevExpress.XtraTreeList.TreeList>(Find<ColumnListControl>(palette, "columnList"), "columnList");
				string focused = objects.FocusedNode.GetDisplayText(0);
				string expected = focused == "customers" ? "id,name" : "id,note";
				Func<string> columnsShown = () => string.Join(",", columns.Nodes.Cast<DevExpress.XtraTreeList.Nodes.TreeListNode>().Select(n => n.GetDisplayText(0)));
				Wait(() => columnsShown() == expected);
				Assert.Equal(expected, columnsShown());
				Global.MainForm.CloseToolWindow(ActionManager.GetActionByName("DatabaseBrowser.ObjectPalette").Guid);
			}
			finally
			{
				Drop(connection, database);
			}
		}
		[Fact]
		public void TheDatabaseBrowserDocumentOpensOnTheCurrentConnection()
		{
			string database;
			Connection connection = Connect(out database);
			try
			{
				// as the document tabs' menu and a new connection open it (DatabaseBrowser.ShowDatabaseBrowser)
				Quest.Toad.Analyst.AnalystActionManager.OpenDatabaseBrowserDocument();
				DatabaseBrowserForm browser = Assert.IsType<DatabaseBrowserForm>(Global.MainForm.ActiveDocument);
				Assert.Same(connection, browser.Connection);
				Assert.Same(browser, browser.ObjectPalette.BrowserForm);
				DevExpress.XtraEditors.ImageComboBoxEdit schemas = Find<DevExpress.XtraEditors.ImageComboBoxEdit>(browser.ObjectPalette, "schemaList");
				Wait(() => schemas.Properties.Items.Cast<object>().Any(i => i.ToString() == database));
				Assert.Contains(database, schemas.Properties.Items.Cast<object>().Select(i => i.ToString()));
				browser.Close();
			}
			finally
			{
				Drop(connection, database);
			}
		}
	}
}
