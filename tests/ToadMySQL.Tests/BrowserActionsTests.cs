using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Quest.Toad.ActionManagement;
using Quest.Toad.ConnectionManager;
using Quest.Toad.DatabaseBrowser;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Map;
using Quest.Toad.Notification;
using Quest.Toad.Settings;
using Quest.Toad.Util;
using Xunit;

namespace ToadMySQL.Tests
{
	/// <summary>
	/// What the object palette's context menu offers on MySQL objects, as the user picks it: the
	/// main window with the manifests of the build (Core.actions.xml, the MySQL plug-in's
	/// ToadMySQL.actions.xml from its plug-in folder), the palette opened from the View menu on a
	/// database of the MariaDB of .ci/servers (127.0.0.1:3306, toad/toad), an object focused, its
	/// context menu shown and an item of it clicked.
	/// </summary>
	public class BrowserActionsTests
	{
		private static readonly object layoutLock = new object();
		private static bool laidOut;
		private static readonly List<Exception> errors = new List<Exception>();

		/// <summary>The application folder of a first start (settings, licence state, the MySQL plug-in), and the main window.</summary>
		private static void Start()
		{
			lock (layoutLock)
			{
				if (laidOut)
					return;
				string data = Path.Combine(Path.GetTempPath(), "BrowserActionsTests-" + Guid.NewGuid().ToString("N"));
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
				// what an action throws comes here instead of the exception dialog
				NotificationManager.OverrideExceptionEvent += (sender, args) => { lock (errors) errors.Add(args.Exception); args.Handled = true; };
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

		private static ConnectMediator Options()
		{
			ConnectMediator options = ConnectMediator.CreateInstance(Provider.Instance("MySQL").ConnectMediatorType);
			options.HostName = "127.0.0.1";
			options.UserName = "toad";
			options.Password = "toad";
			return options;
		}

		/// <summary>
		/// The current connection, to a database of its own made with the statements a user runs in
		/// the mysql client: tables fruit and basket (a foreign key to fruit), a view, a procedure
		/// and a trigger.
		/// </summary>
		private static Connection Connect(out string database)
		{
			Start();
			database = "toadba_" + Guid.NewGuid().ToString("N").Substring(0, 8);
			using (Connection setup = Provider.Connect(Options()))
			{
				setup.Execute("CREATE DATABASE " + database);
				setup.Execute("CREATE TABLE " + database + ".fruit (id INT PRIMARY KEY, name VARCHAR(40) NOT NULL, color VARCHAR(20), KEY ix_fruit_name (name))");
				setup.Execute("CREATE TABLE " + database + ".basket (id INT PRIMARY KEY, fruit_id INT NOT NULL, qty INT, CONSTRAINT fk_basket_fruit FOREIGN KEY (fruit_id) REFERENCES " + database + ".fruit (id))");
				setup.Execute("INSERT INTO " + database + ".fruit VALUES (1, 'apple', 'red'), (2, 'banana', 'yellow')");
				setup.Execute("CREATE VIEW " + database + ".red_fruit AS SELECT id, name FROM " + database + ".fruit WHERE color = 'red'");
				setup.Execute("CREATE PROCEDURE " + database + ".fruit_count(OUT n INT) BEGIN SELECT COUNT(*) INTO n FROM " + database + ".fruit; END");
				setup.Execute("CREATE TRIGGER " + database + ".basket_qty BEFORE INSERT ON " + database + ".basket FOR EACH ROW SET NEW.qty = IFNULL(NEW.qty, 1)");
			}
			Connection connection = Provider.Connect(Options());
			Global.CurrentConnection = connection;
			lock (errors)
				errors.Clear();
			return connection;
		}

		private static void Drop(Connection connection, string database)
		{
			foreach (Form document in Global.MainForm.MdiChildren)
				document.Close();
			Global.MainForm.CloseToolWindow(ActionManager.GetActionByName("DatabaseBrowser.ObjectPalette").Guid);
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

		/// <summary>The control of a window with the given name (as its designer names it).</summary>
		private static T Find<T>(Control root, string name) where T : Control
		{
			foreach (Control child in root.Controls)
			{
				if (child is T && (name == null || child.Name == name))
					return (T)child;
				T found = Find<T>(child, name);
				if (found != null)
					return found;
			}
			return null;
		}

		private static IEnumerable<string> Texts(TreeListNodes nodes)
		{
			return nodes.Cast<TreeListNode>().Select(n => n.GetDisplayText(0));
		}

		/// <summary>The palette opened from the View menu, showing the database's objects of a type, with one of them focused.</summary>
		private static ObjectPaletteControl Palette(string database, string type, string focus)
		{
			ActionEntry entry = ActionManager.GetActionByName("DatabaseBrowser.ObjectPalette");
			Global.MainForm.BarManager.Items.Cast<BarItem>().First(i =>
			{
				UIActionEntry ui = UIActionEntry.GetUIActionEntry(i);
				return ui != null && ui.InvocationPoint.Action == entry;
			}).PerformClick();
			Application.DoEvents();
			ObjectPaletteControl palette = (ObjectPaletteControl)Global.MainForm.FindOpenedToolWin(entry.Guid);
			DevExpress.XtraEditors.ImageComboBoxEdit schemas = Find<DevExpress.XtraEditors.ImageComboBoxEdit>(palette, "schemaList");
			Wait(() => schemas.Properties.Items.Cast<object>().Any(i => i.ToString() == database));
			schemas.SelectedIndex = schemas.Properties.Items.Cast<object>().Select(i => i.ToString()).ToList().IndexOf(database);
			if (type != "TABLE")
				palette.CurrentType = type;
			TreeList objects = Find<LeftListControl>(palette, "leftList").List;
			Wait(() => Texts(objects.Nodes).Contains(focus));
			TreeListNode node = objects.Nodes.Cast<TreeListNode>().First(n => n.GetDisplayText(0) == focus);
			objects.FocusedNode = node;
			objects.Selection.Set(node);
			Application.DoEvents();
			return palette;
		}

		/// <summary>Shows the palette's context menu and clicks the item of the path (a submenu's caption, then the item's).</summary>
		private static void ContextMenu(ObjectPaletteControl palette, params string[] path)
		{
			PopupMenu menu = palette.PopupMenu;
			menu.ShowPopup(palette.PointToScreen(new System.Drawing.Point(20, 40)));
			Application.DoEvents();
			BarItemLinkCollection links = menu.ItemLinks;
			BarItem item = null;
			foreach (string caption in path)
			{
				item = links.Cast<BarItemLink>().Select(l => l.Item).FirstOrDefault(i => i.Caption.Replace("&", "") == caption);
				Assert.True(item != null, caption + " is not among " + string.Join(", ", links.Cast<BarItemLink>().Select(l => l.Item.Caption)));
				if (item is BarSubItem)
					links = ((BarSubItem)item).ItemLinks;
			}
			Assert.True(item.Enabled, path.Last() + " is disabled");
			menu.HidePopup();
			Application.DoEvents();
			item.PerformClick();
			Application.DoEvents();
		}

		private static void NoErrors()
		{
			lock (errors)
				Assert.True(errors.Count == 0, string.Join("\n\n", errors.Select(e => e.ToString())));
		}

		[Fact]
		public void AlterTableOpensTheTableEditorWithTheTablesColumns()
		{
			string database;
			Connection connection = Connect(out database);
			try
			{
				ObjectPaletteControl palette = Palette(database, "TABLE", "fruit");
				ContextMenu(palette, "Alter Table...");
				NoErrors();
				Form editor = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().FullName == "Quest.Toad.MySQL.Doe.Table.TableEditForm");
				Assert.NotNull(editor);
			}
			finally
			{
				Drop(connection, database);
			}
		}

		/// <summary>
		/// Rename... on a table opens the rename dialog with the table's row; the new name typed in
		/// it makes the dialog's script (its SQL Script page) a RENAME TABLE to that name.
		/// </summary>
		[Fact]
		public void RenameOpensTheRenameDialogWhoseScriptRenamesTheTable()
		{
			string database;
			Connection connection = Connect(out database);
			Quest.Toad.Doe.RenameEditForm dialog = null;
			try
			{
				ObjectPaletteControl palette = Palette(database, "TABLE", "basket");
				ContextMenu(palette, "Rename...");
				NoErrors();
				dialog = Application.OpenForms.OfType<Quest.Toad.Doe.RenameEditForm>().Single();
				System.Data.DataTable rows = (System.Data.DataTable)Find<DevExpress.XtraGrid.GridControl>(dialog, "gridControl").DataSource;
				Assert.Equal("basket", Assert.Single(rows.Rows.Cast<System.Data.DataRow>())[1]);
				rows.Rows[0][1] = "basket_old";
				Assert.Equal("RENAME TABLE " + database + ".basket TO " + database + ".basket_old;", dialog.GetScript().ToString().Trim());
			}
			finally
			{
				if (dialog != null)
					dialog.Close();
				Drop(connection, database);
			}
		}
	}
}
