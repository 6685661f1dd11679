/*
 * Drives the application's tool windows end to end. Start prepares an application data folder, the
 * MySQL plug-in, settings and the main window once for the whole run; each test then connects to a
 * database of its own made by Connect, opens a window through its action's menu item, pumps the
 * message loop with Wait until the window has loaded, and checks controls found by their designer
 * names. Drop runs in finally, so the database goes even when an assertion fails. All tests share
 * one main window, its current connection and its settings, so most close the windows they open
 * before they end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Quest.Toad.ActionManagement;
using Quest.Toad.CodeSnippets;
using Quest.Toad.ConnectionManager;
using Quest.Toad.DatabaseBrowser;
using Quest.Toad.Db;
using Quest.Toad.DocumentRecovery;
using Quest.Toad.Editor;
using Quest.Toad.Gui;
using Quest.Toad.Map;
using Quest.Toad.ObjectDetails;
using Quest.Toad.ProjectManager;
using Quest.Toad.Settings;
using Quest.Toad.SQLRecall;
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
		/// <summary>
		/// Guards Start so the application is prepared and the main window shown only once, even
		/// when tests run on several threads.
		/// </summary>
		private static readonly object layoutLock = new object();
		/// <summary>
		/// Set only after every step of Start has succeeded; if one throws, the next test runs the
		/// whole setup again.
		/// </summary>
		private static bool laidOut;

		/// <summary>The application folder of a first start (settings, licence state, the MySQL plug-in), and the main window.</summary>
		private static void Start()
		{
			lock (layoutLock)
			{
				if (laidOut)
					return;
				// A new folder each run keeps the settings and saved files of earlier runs out.
				string data = Path.Combine(Path.GetTempPath(), "ToolWindowTests-" + Guid.NewGuid().ToString("N"));
				Directory.CreateDirectory(data);
				Global.ApplicationDataDirectory = data;
				// the plug-in is installed before the start: the licence check reads the installed platforms once
				string plugin = Path.Combine(Global.LazyLoadedPluginDirectory.Replace('\\', Path.DirectorySeparatorChar), "MySQL");
				// The plug-in path is built with backslashes, which are turned into the platform's
				// separator before the folder is made.
				Directory.CreateDirectory(plugin);
				foreach (string file in Directory.GetFiles(BuiltPluginFolder()))
					File.Copy(file, Path.Combine(plugin, Path.GetFileName(file)), true);
				Quest.Toad.Plugin.Plugin.UnitTesting = true;
				ToadSettings settings = new ToadSettings();
				settings.SetupDefaults();
				Global.Settings = settings;
				Global.CommandLineArguments = new CommandLineArguments(new string[0]);
				MapValidation.Initialize();
				Global.AssemblyLoader.LoadAssembly(typeof(Connection).Assembly.Location, true);
				// the user's code snippets (Templates\Snippets\<language> of the application data)
				string snippets = Path.Combine(Path.Combine(Path.Combine(data, "Templates"), "Snippets"), "SQL");
				Directory.CreateDirectory(snippets);
				// The snippet named Count rows that ASnippetGoesIntoTheEditor looks for in the
				// Code Snippets window.
				File.WriteAllText(Path.Combine(snippets, "Count rows.snippet"), "<?xml version=\"1.0\" encoding=\"utf-8\"?><CodeSnippets><CodeSnippet Format=\"1.0.0\">" +
					"<Header><Title>Count rows</Title><Shortcut>cnt</Shortcut></Header><Snippet><Code Language=\"SQL\"><![CDATA[SELECT COUNT(*) FROM orders]]></Code></Snippet></CodeSnippet></CodeSnippets>");
				Global.ConnHierarchy = ConnectionHierarchy.Instance;
				// Actions are registered before the main window is made; Click and Open later find
				// the window's menu items through these actions.
				ActionManager.Init();
				new MainForm().Show();
				laidOut = true;
			}
		}

		private static string BuiltPluginFolder()
		{
			// Walks up from the test binaries' folder to the first parent holding
			// out/Plugins/MySQL with MySQL.facilities.xml in it; reaching the root without one
			// throws.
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
			// A new options object on every call, so a test that changes one (the session monitor
			// sets Database) leaves the others untouched.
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
			// toadtw_ plus eight hex digits of a GUID keeps each test's database apart from other
			// tests and from databases earlier runs left.
			database = "toadtw_" + Guid.NewGuid().ToString("N").Substring(0, 8);
			// The tables are made on a throwaway connection, disposed before the test's own
			// connection is opened.
			using (Connection setup = Provider.Connect(Options()))
			{
				setup.Execute("CREATE DATABASE " + database);
				setup.Execute("CREATE TABLE " + database + ".orders (id INT PRIMARY KEY, note VARCHAR(20))");
				setup.Execute("CREATE TABLE " + database + ".customers (id INT PRIMARY KEY, name VARCHAR(30) NOT NULL)");
			}
			Connection connection = Provider.Connect(Options());
			// Windows opened after this work on the current connection, as the palette and editor
			// tests check.
			Global.CurrentConnection = connection;
			return connection;
		}

		/// <summary>Drops the test's database; no connection is current after it.</summary>
		private static void Drop(Connection connection, string database)
		{
			// The current connection is cleared first, so the windows let go of it before its
			// database is dropped.
			Global.CurrentConnection = null;
			using (Connection admin = Provider.Connect(Options()))
				admin.Execute("DROP DATABASE IF EXISTS " + database);
			connection.Dispose();
		}

		/// <summary>Lets the main window work (idle, timers, background loads) until done says so.</summary>
		private static void Wait(Func<bool> done)
		{
			// Pumps messages every 50 ms until done is true or 30 seconds pass; a timeout returns
			// quietly, leaving the failure to the assertion that follows.
			for (DateTime until = DateTime.Now.AddSeconds(30); DateTime.Now < until && !done(); System.Threading.Thread.Sleep(50))
				Application.DoEvents();
		}

		/// <summary>Clicks the main window's menu item of an action, as the View menu offers it.</summary>
		private static void Click(string action)
		{
			ActionEntry entry = ActionManager.GetActionByName(action);
			Assert.NotNull(entry);
			// The menu item is the BarItem whose UIActionEntry is bound to the action; First
			// throws if the main window has none.
			BarItem item = Global.MainForm.BarManager.Items.Cast<BarItem>().First(i =>
			{
				UIActionEntry ui = UIActionEntry.GetUIActionEntry(i);
				return ui != null && ui.InvocationPoint.Action == entry;
			});
			// DoEvents lets the window the click opens be created before the caller looks for it.
			item.PerformClick();
			Application.DoEvents();
		}

		/// <summary>The tool window View opens for an action: docked in its panel, which shows the action's caption.</summary>
		private static T Open<T>(string action, string caption) where T : Control
		{
			Click(action);
			// Tool windows are found by the Guid of the action that opens them.
			T window = (T)Global.MainForm.FindOpenedToolWin(ActionManager.GetActionByName(action).Guid);
			Assert.NotNull(window);
			// The window sits two levels below its DockPanel, whose visibility and caption are
			// checked.
			DockPanel panel = (DockPanel)window.Parent.Parent;
			Assert.True(panel.Visible);
			Assert.Equal(caption, panel.Text);
			return window;
		}

		private static void Close(string action)
		{
			Global.MainForm.CloseToolWindow(ActionManager.GetActionByName(action).Guid);
		}

		/// <summary>The control of a window with the given name (as its designer names it).</summary>
		private static T Find<T>(Control root, string name) where T : Control
		{
			// Depth-first over the control tree: returns the first control of type T with that
			// name, or null when none matches.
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

		/// <summary>A menu item of a window (its designer's field), as the user clicks it.</summary>
		private static void ClickItem(Control window, string field)
		{
			// The item is read from the window's private instance field of that name, so the name
			// must match the designer's field exactly.
			BarItem item = (BarItem)window.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
			item.PerformClick();
			Application.DoEvents();
		}

		private static string Texts(TreeListNodes nodes)
		{
			// The first column's display texts, sorted and comma-joined, so tests compare node
			// lists without regard to their order.
			return string.Join(",", nodes.Cast<TreeListNode>().Select(n => n.GetDisplayText(0)).OrderBy(n => n));
		}

		/// <summary>The editor as File/New/Editor opens it in the main window, on the current connection.</summary>
		private static EditorForm NewEditor()
		{
			// Invoking the New Editor action with the main window returns the EditorForm it
			// opened.
			return (EditorForm)ActionManager.GetActionByName("Editor.NewEditor").Invoker.Invoke((object)Global.MainForm);
		}

		[Fact]
		public void TheObjectPaletteListsTheDatabasesAndTheTablesOfOne()
		{
			string database;
			Connection connection = Connect(out database);
			try
			{
				ObjectPaletteControl palette = Open<ObjectPaletteControl>("DatabaseBrowser.ObjectPalette", "Object Palette");
				DevExpress.XtraEditors.ImageComboBoxEdit schemas = Find<DevExpress.XtraEditors.ImageComboBoxEdit>(palette, "schemaList");
				DevExpress.XtraTreeList.TreeList objects = Find<LeftListControl>(palette, "leftList").List;
				// The schema list fills in the background; Wait gives it time before the
				// assertion.
				Wait(() => schemas.Properties.Items.Count > 0);
				Assert.Contains(database, schemas.Properties.Items.Cast<object>().Select(i => i.ToString()));
				// Choosing the test's database by its index in the list loads its tables into the
				// left list.
				schemas.SelectedIndex = schemas.Properties.Items.Cast<object>().Select(i => i.ToString()).ToList().IndexOf(database);
				Wait(() => Texts(objects.Nodes) == "customers,orders");
				Assert.Equal("customers,orders", Texts(objects.Nodes));
				// the focused table's columns below the list
				DevExpress.XtraTreeList.TreeList columns = Find<DevExpress.XtraTreeList.TreeList>(Find<ColumnListControl>(palette, "columnList"), "columnList");
				// Whichever table is focused, the column list must show that table's columns,
				// sorted.
				string expected = objects.FocusedNode.GetDisplayText(0) == "customers" ? "id,name" : "id,note";
				Wait(() => Texts(columns.Nodes) == expected);
				Assert.Equal(expected, Texts(columns.Nodes));
				Close("DatabaseBrowser.ObjectPalette");
			}
			finally
			{
				Drop(connection, database);
			}
		}

		[Fact]
		public void TheObjectPaletteAtAFirstStartOffersTheObjectTypesAndListsTheChosenOnes()
		{
			string database;
			Connection connection = Connect(out database);
			// The view is made on the test connection so that the Views type has exactly one
			// object to list.
			connection.Execute("CREATE VIEW " + database + ".open_orders AS SELECT id FROM " + database + ".orders");
			try
			{
				// the settings of a first start: no layout chosen (Default)
				Assert.Equal(BrowserSettings.LeftPaneType.Default, BrowserSettings.Instance.PaneType);
				ObjectPaletteControl palette = Open<ObjectPaletteControl>("DatabaseBrowser.ObjectPalette", "Object Palette");
				DevExpress.XtraEditors.ImageComboBoxEdit schemas = Find<DevExpress.XtraEditors.ImageComboBoxEdit>(palette, "schemaList");
				DevExpress.XtraEditors.ImageComboBoxEdit types = Find<DevExpress.XtraEditors.ImageComboBoxEdit>(palette, "typeList");
				DevExpress.XtraTreeList.TreeList objects = Find<LeftListControl>(palette, "leftList").List;
				Wait(() => schemas.Properties.Items.Cast<object>().Any(i => i.ToString() == database));
				schemas.SelectedIndex = schemas.Properties.Items.Cast<object>().Select(i => i.ToString()).ToList().IndexOf(database);
				Wait(() => Texts(objects.Nodes) == "customers,orders");
				// The type list's item texts, used both to check what is offered and to find the
				// index of Views.
				List<string> offered = types.Properties.Items.Cast<object>().Select(i => i.ToString()).ToList();
				Assert.True(types.Visible);
				Assert.Equal("Tables", types.Text);
				// All five types must be among those offered; the list may hold more.
				Assert.Subset(new HashSet<string>(offered), new HashSet<string> { "Databases", "Procedures", "Tables", "Triggers", "Views" });
				types.SelectedIndex = offered.IndexOf("Views");
				// Switching the type to Views lists the view in place of the tables.
				Wait(() => Texts(objects.Nodes) == "open_orders");
				Assert.Equal("open_orders", Texts(objects.Nodes));
				Close("DatabaseBrowser.ObjectPalette");
			}
			finally
			{
				Drop(connection, database);
			}
		}

		[Fact]
		public void TheObjectPaletteOpenedBeforeAnyConnectionFillsWhenOneIsMade()
		{
			Start();
			// No connection is current, as before the first connect.
			Global.CurrentConnection = null;
			// as the default layout opens it at a first start, before anything is connected
			ObjectPaletteControl palette = Open<ObjectPaletteControl>("DatabaseBrowser.ObjectPalette", "Object Palette");
			DevExpress.XtraEditors.ImageComboBoxEdit schemas = Find<DevExpress.XtraEditors.ImageComboBoxEdit>(palette, "schemaList");
			Application.DoEvents();
			// With nothing connected the schema list's container stays hidden.
			Assert.False(schemas.Parent.Visible);
			string database;
			// Connect makes a connection current, and the palette already open must pick it up
			// without being reopened.
			Connection connection = Connect(out database);
			try
			{
				DevExpress.XtraTreeList.TreeList objects = Find<LeftListControl>(palette, "leftList").List;
				Wait(() => schemas.Properties.Items.Cast<object>().Any(i => i.ToString() == database));
				Assert.True(schemas.Parent.Visible);
				Assert.Contains(database, schemas.Properties.Items.Cast<object>().Select(i => i.ToString()));
				schemas.SelectedIndex = schemas.Properties.Items.Cast<object>().Select(i => i.ToString()).ToList().IndexOf(database);
				Wait(() => Texts(objects.Nodes) == "customers,orders");
				Assert.Equal("customers,orders", Texts(objects.Nodes));
				Close("DatabaseBrowser.ObjectPalette");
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
				// The browser opens as the active document, bound to the current connection, and
				// its palette refers back to it.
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
		[Fact]
		public void AnEditorDocumentOpensByNameOnTheCurrentConnection()
		{
			string database;
			Connection connection = Connect(out database);
			try
			{
				// as the analyst start page opens one (Editor.ShowEditor)
				Quest.Toad.Analyst.AnalystActionManager.OpenSqlEditorDocument();
				EditorForm editor = Assert.IsType<EditorForm>(Global.MainForm.ActiveDocument);
				Assert.Same(connection, editor.Connection);
				// under two windows docked at the bottom, which leave it less height than its results pane has,
				// the editor still shows its text, and has its height back once they are closed
				Open<Control>("Session.ShowSessionMonitor", "Session Monitor");
				Open<Control>("Output.ShowOutput", "Output");
				// Wait for the layout to give the editor control a height with both bottom windows
				// docked.
				Wait(() => editor.EditorControl.Height > 0);
				int height = editor.EditorControl.Height;
				Assert.True(height > 0);
				Close("Output.ShowOutput");
				Close("Session.ShowSessionMonitor");
				// Closing the two windows must give the editor more height than it had beneath
				// them.
				Wait(() => editor.EditorControl.Height > height);
				Assert.True(editor.EditorControl.Height > height);
				editor.Close();
			}
			finally
			{
				Drop(connection, database);
			}
		}

		[Fact]
		public void TheConnectionManagerListsTheSavedConnectionsAndConnectsOne()
		{
			string database;
			Connection connection = Connect(out database);
			try
			{
				// connecting saved the connection; the user chose to save its password too
				ConnectMediator saved = connection.ConnectOptions;
				saved.SavePassword = true;
				ConnectionManagerControl manager = Open<ConnectionManagerControl>("ConnectionManager.ShowConnectionManager", "Connection Manager");
				ConnectionControl control = Find<ConnectionControl>(manager, "connectionControl1");
				// The tree holds group nodes at the top and connections one level below; the saved
				// connection shows under its name.
				Wait(() => control.ConnectionTree.Nodes.Cast<TreeListNode>().Any(g => g.Nodes.Cast<TreeListNode>().Any(n => n.GetDisplayText(0) == saved.Name)));
				Assert.Contains(control.ConnectionTree.Nodes.Cast<TreeListNode>().SelectMany(g => g.Nodes.Cast<TreeListNode>()), n => n.GetDisplayText(0) == saved.Name);
				control.SelectTreeNode(saved);
				// Disconnect acts on the selected node; afterwards the test's connection is closed
				// and no connection is current.
				ClickItem(control, "disconnectItem");
				Assert.False(connection.Connected);
				Wait(() => Global.CurrentConnection == null);
				control.SelectTreeNode(saved);
				// Connect on the same node makes a new connection current, under the saved name
				// and able to see the test's database.
				ClickItem(control, "connectItem");
				Wait(() => Global.CurrentConnection != null && Global.CurrentConnection.Connected);
				Connection reconnected = Global.CurrentConnection;
				Assert.NotNull(reconnected);
				Assert.Equal(saved.Name, reconnected.ConnectOptions.Name);
				Assert.Contains(database, Databases(reconnected));
				Close("ConnectionManager.ShowConnectionManager");
				// The reconnected connection is the one finally drops and disposes.
				connection = reconnected;
			}
			finally
			{
				Drop(connection, database);
			}
		}

		[Fact]
		public void AGroupOfConnectionsIsLoadedOnceUnderOneMySQLNodeAfterTwoRestarts()
		{
			Start();
			// The connections file in the application data folder Start made.
			string file = Global.ApplicationDataDirectory + @"\Connections.xml";
			try
			{
				// a group in the MySQL folder with a connection in it, saved at exit and loaded at the next two starts
				ConnectionHierarchy hierarchy = new ConnectionHierarchy(file + ".none");
				ConnectMediator options = Options();
				options.Database = "grp6_two";
				hierarchy.FindGroup(options.GetType()).AddGroup("grp6", "").Add(new ConnHostNode(options));
				// The hierarchy above was built on another path, so this Save is what puts the
				// group into the connections file the two restarts read.
				ConnectionHierarchyStorage.Instance.Save(hierarchy);
				// Each pass loads the file and saves it back, as a start followed by an exit.
				for (int start = 0; start < 2; start++)
				{
					hierarchy = new ConnectionHierarchy(file);
					ConnectionHierarchyStorage.Instance.Save(hierarchy);
				}
				// After two restarts there is still one MySQL node at the root, grp6 sits under it
				// with its one connection, and the file holds one MySQL platform element.
				ConnGroupNode mysql = (ConnGroupNode)Assert.Single(hierarchy.Root, n => n.Name == "MySQL");
				ConnGroupNode group = (ConnGroupNode)Assert.Single(hierarchy.Root.SelectMany(n => (ConnGroupNode)n), n => n.Name == "grp6");
				Assert.Same(mysql, group.Parent);
				Assert.Equal("grp6_two", Assert.Single(group).ConnectOptions.Database);
				System.Xml.XmlDocument saved = new System.Xml.XmlDocument();
				saved.Load(file);
				Assert.Equal(1, saved.SelectNodes("//DbPlatform[@name='MySQL']").Count);
			}
			finally
			{
				// Saving the shared instance leaves the file holding the running program's
				// connections for the tests after this one.
				ConnectionHierarchyStorage.Instance.Save(ConnectionHierarchy.Instance);
			}
		}

		private static List<string> Databases(Connection connection)
		{
			// SHOW DATABASES is filled into a table whose first column holds the database names.
			Quest.FastData.FastTable table = new Quest.FastData.FastTable();
			connection.Adapter("SHOW DATABASES").Fill(table);
			List<string> names = new List<string>();
			for (int i = 0; i < table.Rows.Count; i++)
				names.Add(table.Rows[i][0].ToString());
			return names;
		}

		[Fact]
		public void TheProjectManagerAddsASqlFileAndOpensItAgain()
		{
			string database;
			Connection connection = Connect(out database);
			// The database name inside the file name keeps the file apart from other runs.
			string file = Path.Combine(Global.ApplicationDataDirectory, "orders-" + database + ".sql");
			File.WriteAllText(file, "SELECT note FROM " + database + ".orders");
			try
			{
				ProjectManagerControl projects = Open<ProjectManagerControl>("ProjectManager.ShowProjectManager", "Project Manager");
				// as a saved document adds itself (its Add to Project Manager)
				ProjectManagerControl.Add(file, "SQL Scripts");
				DevExpress.XtraTreeList.TreeList tree = Find<DevExpress.XtraTreeList.TreeList>(projects, "treeList");
				// Searched through the whole tree, since the file sits below its folder node.
				Func<TreeListNode> node = () => All(tree.Nodes).FirstOrDefault(n => n.GetDisplayText(0) == Path.GetFileName(file));
				Wait(() => node() != null);
				Assert.NotNull(node());
				tree.FocusedNode = node();
				// a double click on the file opens it
				typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] { EventArgs.Empty });
				// OnDoubleClick is protected, so it was invoked on the tree by reflection with the
				// file focused; the wait lets the editor for the file become the active document.
				Wait(() => Global.MainForm.ActiveDocument is EditorForm && ((EditorForm)Global.MainForm.ActiveDocument).FileName == file);
				EditorForm editor = Assert.IsType<EditorForm>(Global.MainForm.ActiveDocument);
				Assert.Equal(file, editor.FileName);
				Assert.Equal("SELECT note FROM " + database + ".orders", editor.Editor.Document.Text.Trim());
				editor.Close();
				Close("ProjectManager.ShowProjectManager");
			}
			finally
			{
				Drop(connection, database);
				File.Delete(file);
			}
		}

		/// <summary>
		/// Yields each node before its children, depth-first and lazily.
		/// </summary>
		private static IEnumerable<TreeListNode> All(TreeListNodes nodes)
		{
			foreach (TreeListNode node in nodes)
			{
				yield return node;
				foreach (TreeListNode child in All(node.Nodes))
					yield return child;
			}
		}

		[Fact]
		public void SqlRecallListsTheStatementsRunAndSendsOneBackToTheEditor()
		{
			string database;
			Connection connection = Connect(out database);
			try
			{
				// holds a brace; sorts before the other tests' statements, so it is among the few values the filter list offers
				string statement = "SELECT '{' AS brace, id FROM " + database + ".customers";
				// The statement runs from a new editor, so SQL Recall gets an entry for it.
				EditorForm editor = NewEditor();
				editor.Editor.Document.Text = statement;
				ActionManager.GetActionByName("Editor.ExecuteStatement").Invoker.Invoke();
				SQLRecallControl recall = Open<SQLRecallControl>("SQLRecall.ShowSQLRecall", "SQL Recall");
				DevExpress.XtraGrid.Views.Grid.GridView executed = (DevExpress.XtraGrid.Views.Grid.GridView)Find<DevExpress.XtraGrid.GridControl>(recall, "gcSQLRecallExecuted").MainView;
				// Exactly one row of the executed list must hold the statement; two would mean it
				// was recorded twice.
				Wait(() => Enumerable.Range(0, executed.RowCount).Count(r => statement.Equals(executed.GetRowCellValue(r, "SQLText"))) == 1);
				Assert.Equal(1, Enumerable.Range(0, executed.RowCount).Count(r => statement.Equals(executed.GetRowCellValue(r, "SQLText"))));
				executed.FocusedRowHandle = Enumerable.Range(0, executed.RowCount).First(r => statement.Equals(executed.GetRowCellValue(r, "SQLText")));
				// Open sends the statement to the active editor
				EditorForm other = NewEditor();
				// The second editor, opened just before, is the active one and must receive the
				// statement.
				ClickItem(recall, "bbiOpen");
				Assert.StartsWith(statement, other.Editor.Document.Text.Trim());
				// the SQL text column's filter list, and its entry for the statement picked
				DevExpress.XtraGrid.Columns.GridColumn text = executed.Columns["SQLText"];
				// The filter popup offers one item per distinct SQL text; an item's Value is the
				// column filter that shows only that text.
				DevExpress.XtraGrid.Views.Grid.FilterItem entry = executed.GetFilterPopupValues(text).Items.OfType<DevExpress.XtraGrid.Views.Grid.FilterItem>().Single(i => statement.Equals(i.Text));
				text.FilterInfo = (DevExpress.XtraGrid.Columns.ColumnFilterInfo)entry.Value;
				Assert.Equal(1, executed.RowCount);
				Assert.Equal(statement, executed.GetRowCellValue(0, "SQLText"));
				// The filter is cleared before the window closes.
				text.ClearFilter();
				Close("SQLRecall.ShowSQLRecall");
			}
			finally
			{
				Drop(connection, database);
			}
		}

		[Fact]
		public void ASnippetGoesIntoTheEditor()
		{
			string database;
			Connection connection = Connect(out database);
			try
			{
				// An editor is opened first, so the snippet has a document to go into.
				EditorForm editor = NewEditor();
				SnippetsManagerControl snippets = Open<SnippetsManagerControl>("CodeSnippets.ShowCodeSnippets", "Code Snippets");
				DevExpress.XtraTreeList.TreeList tree = Find<DevExpress.XtraTreeList.TreeList>(snippets, "treeSnippets");
				Func<TreeListNode> node = () => All(tree.Nodes).FirstOrDefault(n => n.GetDisplayText(0) == "Count rows");
				Wait(() => node() != null);
				Assert.NotNull(node());
				tree.FocusedNode = node();
				// Sending must leave that same editor active, with the snippet's code in it.
				ClickItem(snippets, "bbiSendToEditor");
				Assert.Same(editor, Global.MainForm.ActiveDocument);
				Assert.Contains("SELECT COUNT(*) FROM orders", editor.Editor.Document.Text);
				Close("CodeSnippets.ShowCodeSnippets");
			}
			finally
			{
				Drop(connection, database);
			}
		}

		[Fact]
		public void ObjectDetailsShowTheColumnsOfATableChosenInThePalette()
		{
			string database;
			Connection connection = Connect(out database);
			try
			{
				ObjectPaletteControl palette = Open<ObjectPaletteControl>("DatabaseBrowser.ObjectPalette", "Object Palette");
				DevExpress.XtraEditors.ImageComboBoxEdit schemas = Find<DevExpress.XtraEditors.ImageComboBoxEdit>(palette, "schemaList");
				DevExpress.XtraTreeList.TreeList objects = Find<LeftListControl>(palette, "leftList").List;
				Wait(() => schemas.Properties.Items.Cast<object>().Any(i => i.ToString() == database));
				schemas.SelectedIndex = schemas.Properties.Items.Cast<object>().Select(i => i.ToString()).ToList().IndexOf(database);
				Wait(() => Texts(objects.Nodes) == "customers,orders");
				// customers is focused, so the details show its columns, id and name.
				objects.FocusedNode = objects.Nodes.Cast<TreeListNode>().First(n => n.GetDisplayText(0) == "customers");
				// F4 shows the chosen objects in the Object Details window
				typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(objects, new object[] { new KeyEventArgs(Keys.F4) });
				// OnKeyUp is protected, so F4 was delivered to the list by reflection, acting as
				// the user's key press; the details window is then found by its action's Guid.
				ObjectDetailsControl details = (ObjectDetailsControl)Global.MainForm.FindOpenedToolWin(ActionManager.GetActionByName("ObjectDetails.ShowObjectDetails").Guid);
				Assert.NotNull(details);
				DevExpress.XtraTab.XtraTabControl tabs = Find<DevExpress.XtraTab.XtraTabControl>(details, "tabControl");
				// The details window opens a tab named after the table.
				Assert.Equal("customers", tabs.SelectedTabPage.Text);
				ActiproSoftware.UIStudio.Dock.DocumentWindow columnsTab = All(tabs.SelectedTabPage).OfType<ActiproSoftware.UIStudio.Dock.DocumentWindow>().First(w => w.Text == "Columns");
				DevExpress.XtraGrid.Views.Base.ColumnView grid = All(columnsTab).OfType<Quest.Toad.Grid.ToadGridControl>().First().GridView;
				// Column names in grid order, unsorted, so id,name also checks their order.
				Func<string> names = () => string.Join(",", Enumerable.Range(0, grid.RowCount).Select(r => Convert.ToString(grid.GetRowCellValue(r, grid.Columns[0]))));
				Wait(() => names() == "id,name");
				Assert.Equal("id,name", names());
				Close("ObjectDetails.ShowObjectDetails");
				Close("DatabaseBrowser.ObjectPalette");
			}
			finally
			{
				Drop(connection, database);
			}
		}

		/// <summary>
		/// Yields every control below root, each before its own children.
		/// </summary>
		private static IEnumerable<Control> All(Control root)
		{
			foreach (Control child in root.Controls)
			{
				yield return child;
				foreach (Control grandChild in All(child))
					yield return grandChild;
			}
		}

		[Fact]
		public void TheRecoveryWindowListsTheDocumentsLeftByAnAbnormalExit()
		{
			// what an editor's auto save left behind when the program ended abnormally
			string folder = DocumentRecoveryManager.DocumentsRecoveryFolder.Replace('\\', Path.DirectorySeparatorChar);
			// The folder path was read before Start and built with backslashes, hence the
			// separator change.
			Start();
			Directory.CreateDirectory(folder);
			string copy = Path.Combine(folder, "Untitled1.sql");
			File.WriteAllText(copy, "SELECT 1");
			// A uniquely named manifest points at the saved copy and records its last save time in
			// the sortable s format.
			File.WriteAllText(Path.Combine(folder, "Manifest" + Guid.NewGuid().ToString("N") + ".xml"),
				"<RecoveryManifest><RecoveryInfo RecoveryFileName=\"" + copy + "\" LastSaveTime=\"" + DateTime.Now.ToString("s") + "\" /></RecoveryManifest>");
			try
			{
				// the start checks the recovery folder
				DocumentRecoveryManager.Instance().CheckDocumentsForRecovery();
				// The check found the manifest and opened the recovery window, which is looked up
				// by its action's Guid.
				RecoveryControl recovery = (RecoveryControl)Global.MainForm.FindOpenedToolWin(ActionManager.GetActionByName("DocumentRecovery.ShowDocumentRecovery").Guid);
				Assert.NotNull(recovery);
				DevExpress.XtraGrid.Views.Base.ColumnView grid = All(recovery).OfType<DevExpress.XtraGrid.GridControl>().First().MainView as DevExpress.XtraGrid.Views.Base.ColumnView;
				Assert.Equal(1, grid.RowCount);
				// The row for Untitled1.sql shows the document name Untitled.
				Assert.Equal("Untitled", grid.GetRowCellValue(0, "DocumentFileName"));
				Close("DocumentRecovery.ShowDocumentRecovery");
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}
		[Fact]
		public void TheSessionMonitorListsTheServersSessions()
		{
			string database;
			Connection connection = Connect(out database);
			ConnectMediator options = Options();
			options.Database = database;
			// A second connection with the test's database as its default, so a session in that
			// database appears in the list.
			Connection inDatabase = Provider.Connect(options);
			try
			{
				Control sessions = Open<Control>("Session.ShowSessionMonitor", "Session Monitor");
				DevExpress.XtraGrid.Views.Base.ColumnView grid = Find<Quest.Toad.Grid.ToadGridControl>(sessions, "sessionList").GridView;
				// the monitor opens at its designed height, which leaves the list under the header room for its rows
				Assert.Equal(400, sessions.Height);
				// the session of the connection to the database shows with its user and database
				Func<bool> listed = () => Enumerable.Range(0, grid.RowCount).Any(r => database.Equals(grid.GetRowCellValue(r, "Database")) && "toad".Equals(grid.GetRowCellValue(r, "User")));
				Wait(listed);
				Assert.True(listed());
				// a refresh keeps selected only the rows selected before it (here the first one), not every row
				sessions.GetType().GetMethod("updateTimer_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(sessions, new object[] { null, null });
				// The tick handler is private, so it was called by reflection, with null sender
				// and arguments, to run one refresh.
				Assert.Equal(1, grid.SelectedRowsCount);
				Close("Session.ShowSessionMonitor");
			}
			finally
			{
				inDatabase.Dispose();
				Drop(connection, database);
			}
		}

		[Fact]
		public void TheDebuggersWindowsOpenWithoutASession()
		{
			Start();
			// Each debugger window opens and closes in turn, with no debug session running.
			foreach (string[] window in new[] { new[] { "DebugWindows.ShowCallStack", "Call Stack" }, new[] { "DebugWindows.ShowWatches", "Watches" },
				new[] { "DebugWindows.ShowBreakpoints", "Breakpoints" }, new[] { "DebugWindows.ShowDebugTraces", "Debug Traces" } })
			{
				Control control = Open<Control>(window[0], window[1]);
				Assert.IsAssignableFrom<ToolWinControl>(control);
				Close(window[0]);
			}
		}

		[Fact]
		public void TheServiceManagerAsksForServicesWhenItHasNone()
		{
			Start();
			Assert.Empty(Quest.Toad.ServiceManager.ServiceManager.Instance.Services);
			Quest.Toad.ServiceManager.ServiceManagerControl services = Open<Quest.Toad.ServiceManager.ServiceManagerControl>("ServiceManager.ShowServiceManager", "Service Manager");
			// With no services the tree holds a single hint node.
			Assert.Equal("Add services to manage from toolbar", Texts(Find<DevExpress.XtraTreeList.TreeList>(services, "treeList").Nodes));
			Close("ServiceManager.ShowServiceManager");
		}

		private static DockManager Docks()
		{
			// The main window's DockManager is a private field, read by reflection.
			return (DockManager)typeof(MainForm).GetField("dockManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Global.MainForm);
		}

		/// <summary>What the main window does as it is first shown: the saved tool windows, else the default ones.</summary>
		private static void ShowAtStart()
		{
			// RestoreStartupLayout is private; it is what the window runs as it is first shown.
			typeof(MainForm).GetMethod("RestoreStartupLayout", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Global.MainForm, null);
			Application.DoEvents();
		}

		private static DockPanel Panel(string action)
		{
			// Panels are keyed by the Guid of the action that opens them; the recall check allows
			// for no panel at all.
			return Docks().Panels[ActionManager.GetActionByName(action).Guid];
		}

		[Fact]
		public void TheDefaultLayoutAtAFirstStartAndTheSavedOneAfter()
		{
			Start();
			Global.CurrentConnection = null;
			DockManager docks = Docks();
			// Every panel is removed and the session file deleted, so the window lays itself out
			// as at a first start.
			foreach (DockPanel panel in docks.Panels.ToList())
				docks.RemovePanel(panel);
			string session = Global.Settings.CurrentSession.FileName.Replace('\\', Path.DirectorySeparatorChar);
			File.Delete(session);
			try
			{
				// a first start: the connection manager with the palette beside it, snippets made hidden (and SQL recall, but
				// not in the freeware the unlicensed program is)
				ShowAtStart();
				DockPanel manager = Panel("ConnectionManager.ShowConnectionManager"), palette = Panel("DatabaseBrowser.ObjectPalette");
				Assert.True(manager.Visible && palette.Visible);
				Assert.Equal(DockingStyle.Left, palette.Dock);
				// 266 is the default palette width; the width of 300 set below is checked after
				// the restart.
				Assert.Equal(266, palette.Width);
				Assert.True(palette.Left > manager.Right, "the palette is beside the connection manager, on its inner side");
				Assert.IsType<ObjectPaletteControl>(Global.MainForm.FindOpenedToolWin(palette.ID));
				Assert.IsType<ConnectionManagerControl>(Global.MainForm.FindOpenedToolWin(manager.ID));
				DockPanel recall = Panel("SQLRecall.ShowSQLRecall");
				Assert.True(recall == null || !recall.Visible);
				Assert.False(Panel("CodeSnippets.ShowCodeSnippets").Visible);

				// the user's changes: the palette wider, the connection manager closed, the project manager opened
				palette.Width = 300;
				// Closing the panel hides the connection manager, and it must stay hidden after
				// the restart.
				manager.Close();
				Click("ProjectManager.ShowProjectManager");
				// Saving the session writes the layout, with the changes above, to the session
				// file.
				Global.MainForm.SaveSession(Global.Settings.CurrentSession);
				Assert.True(File.Exists(session));

				// the next start
				foreach (DockPanel panel in docks.Panels.ToList())
					docks.RemovePanel(panel);
				// The panels were removed again just before, so this start must rebuild the layout
				// from the saved session file.
				ShowAtStart();
				palette = Panel("DatabaseBrowser.ObjectPalette");
				Assert.True(palette.Visible);
				Assert.Equal(300, palette.Width);
				Assert.Equal("Object Palette", palette.Text);
				Assert.IsType<ObjectPaletteControl>(Global.MainForm.FindOpenedToolWin(palette.ID));
				Assert.False(Panel("ConnectionManager.ShowConnectionManager").Visible);
				DockPanel projects = Panel("ProjectManager.ShowProjectManager");
				Assert.True(projects.Visible);
				Assert.Equal(DockingStyle.Right, projects.Dock);
				Assert.IsType<Quest.Toad.ProjectManager.ProjectManagerControl>(Global.MainForm.FindOpenedToolWin(projects.ID));
				// the closed one comes back from the View menu
				Open<ConnectionManagerControl>("ConnectionManager.ShowConnectionManager", "Connection Manager");
			}
			finally
			{
				// The session file is deleted and the windows left open are closed, so later tests
				// start with no saved layout.
				File.Delete(session);
				Close("DatabaseBrowser.ObjectPalette");
				Close("ProjectManager.ShowProjectManager");
				Close("ConnectionManager.ShowConnectionManager");
			}
		}

		/// <summary>A document open at exit (its file in the session) opens again at the next start.</summary>
		[Fact]
		public void TheLastSessionsDocumentsOpenAgainAtTheNextStart()
		{
			Start();
			string session = Global.Settings.CurrentSession.FileName.Replace('\\', Path.DirectorySeparatorChar);
			string file = Path.Combine(Global.ApplicationDataDirectory, "session-" + Guid.NewGuid().ToString("N") + ".sql");
			File.WriteAllText(file, "SELECT 1");
			try
			{
				// Opening the file makes an editor for it the active document.
				Global.MainForm.OpenFile(file);
				EditorForm editor = Assert.IsType<EditorForm>(Global.MainForm.ActiveDocument);
				// File > Exit saves the session; the window then goes with its documents
				Global.MainForm.SaveSession(Global.Settings.CurrentSession);
				Global.MainForm.CloseDocument(editor);
				// After closing, the main window holds no document for the file.
				Assert.DoesNotContain(Global.MainForm.Documents, d => d.FileName == file);
				// The restored session must open the file again with its text.
				ShowAtStart();
				EditorForm again = Assert.IsType<EditorForm>(Global.MainForm.Documents.Single(d => d.FileName == file));
				Assert.Equal("SELECT 1", again.Editor.Document.Text);
				Global.MainForm.CloseDocument(again);
			}
			finally
			{
				File.Delete(session);
				File.Delete(file);
			}
		}
	}
}
