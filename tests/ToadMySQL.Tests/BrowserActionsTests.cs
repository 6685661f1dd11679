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
	public class BrowserActionsTests : IClassFixture<BrowserActionsTests.Fruit>
	{
		private readonly Fruit fruit;

		public BrowserActionsTests(Fruit fruit)
		{
			this.fruit = fruit;
			lock (errors)
				errors.Clear();
		}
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
				Global.ConnHierarchy = Quest.Toad.ConnectionManager.ConnectionHierarchy.Instance; // as the program's start does (the default layout shows the connection manager)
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
		/// and a trigger. The tests only read it; it is dropped after the last.
		/// </summary>
		public sealed class Fruit : IDisposable
		{
			public readonly string Database = "toadba_" + Guid.NewGuid().ToString("N").Substring(0, 8);
			public readonly Connection Connection;

			public Fruit()
			{
				Start();
				using (Connection setup = Provider.Connect(Options()))
				{
					setup.Execute("CREATE DATABASE " + Database);
					setup.Execute("CREATE TABLE " + Database + ".fruit (id INT PRIMARY KEY, name VARCHAR(40) NOT NULL, color VARCHAR(20), KEY ix_fruit_name (name))");
					setup.Execute("CREATE TABLE " + Database + ".basket (id INT PRIMARY KEY, fruit_id INT NOT NULL, qty INT, CONSTRAINT fk_basket_fruit FOREIGN KEY (fruit_id) REFERENCES " + Database + ".fruit (id))");
					setup.Execute("INSERT INTO " + Database + ".fruit VALUES (1, 'apple', 'red'), (2, 'banana', 'yellow')");
					setup.Execute("INSERT INTO " + Database + ".basket VALUES (1, 1, 5), (2, 1, 7), (3, 2, 2)");
					setup.Execute("CREATE VIEW " + Database + ".red_fruit AS SELECT id, name FROM " + Database + ".fruit WHERE color = 'red'");
					setup.Execute("CREATE PROCEDURE " + Database + ".fruit_count(OUT n INT) BEGIN SELECT COUNT(*) INTO n FROM " + Database + ".fruit; END");
					setup.Execute("CREATE TRIGGER " + Database + ".basket_qty BEFORE INSERT ON " + Database + ".basket FOR EACH ROW SET NEW.qty = IFNULL(NEW.qty, 1)");
				}
				Connection = Provider.Connect(Options());
				Global.CurrentConnection = Connection;
			}

			public void Dispose()
			{
				Global.CurrentConnection = null;
				Connection.Execute("DROP DATABASE IF EXISTS " + Database);
				Connection.Dispose();
			}
		}

		/// <summary>Closes what a test opened: documents, editors and dialogs, the palette.</summary>
		private static void Close()
		{
			// (changed documents are closed without saving)
			using (Answer(DialogResult.No, new List<string>()))
				foreach (DocumentForm document in Global.MainForm.Documents.ToArray())
					document.Close();
			foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f != Global.MainForm).ToArray())
				form.Close();
			Global.MainForm.CloseToolWindow(ActionManager.GetActionByName("DatabaseBrowser.ObjectPalette").Guid);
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
			int index = schemas.Properties.Items.Cast<object>().Select(i => i.ToString()).ToList().IndexOf(database);
			// (a palette opened again may still have that position chosen, for a database gone since)
			if (schemas.SelectedIndex == index)
				schemas.SelectedIndex = -1;
			schemas.SelectedIndex = index;
			if (type != "TABLE")
				palette.CurrentType = type;
			TreeList objects = Find<LeftListControl>(palette, "leftList").List;
			// (the list may still show a database of that name chosen before)
			Func<TreeListNode, bool> named = n => n.GetDisplayText(0) == focus && n.Tag is Quest.Toad.Trl.ITrl && ((Quest.Toad.Trl.ITrl)n.Tag).Parser.Schema == database;
			Wait(() => objects.Nodes.Cast<TreeListNode>().Any(named));
			TreeListNode node = objects.Nodes.Cast<TreeListNode>().First(named);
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

		/// <summary>Answers the confirmations the program asks while the timer runs, keeping their text.</summary>
		private static Timer Answer(DialogResult answer, List<string> asked)
		{
			Timer timer = new Timer() { Interval = 100 };
			timer.Tick += delegate
			{
				foreach (Form dialog in Application.OpenForms)
				{
					if (!(dialog is Quest.Toad.Gui.Confirmations.ConfirmationForm) || !dialog.Visible || dialog.DialogResult != DialogResult.None)
						continue;
					List<Control> all = new List<Control> { dialog };
					for (int i = 0; i < all.Count; i++)
						foreach (Control c in all[i].Controls)
							all.Add(c);
					asked.Add(string.Join("\n", all.FindAll(c => c is Label).ConvertAll(c => c.Text)));
					((Button)all.Find(c => c is Button && ((Button)c).DialogResult == answer)).PerformClick();
					return;
				}
			};
			timer.Start();
			return timer;
		}

		/// <summary>The main window's active document, of the type an action opened.</summary>
		private static T Document<T>() where T : class
		{
			return Global.MainForm.ActiveDocument as T;
		}

		private static List<Control> All(Control root)
		{
			List<Control> all = new List<Control> { root };
			for (int i = 0; i < all.Count; i++)
				foreach (Control c in all[i].Controls)
					all.Add(c);
			return all;
		}

		private static string Texts(Control root)
		{
			List<string> texts = new List<string>();
			List<Control> all = new List<Control> { root };
			for (int i = 0; i < all.Count; i++)
			{
				texts.Add(all[i].GetType().Name + ":" + all[i].Name + ":" + all[i].Text);
				foreach (Control c in all[i].Controls)
					all.Add(c);
			}
			return string.Join("\n", texts);
		}

		[Fact]
		public void AlterTableShowsTheTablesColumnsAndItsScriptAndApplyingIsRefusedReadOnly()
		{
			string database = fruit.Database;
			Connection connection = fruit.Connection;
			try
			{
				ObjectPaletteControl palette = Palette(database, "TABLE", "fruit");
				ContextMenu(palette, "Alter Table...");
				NoErrors();
				Form editor = Application.OpenForms.Cast<Form>().Last(f => f.GetType().FullName == "Quest.Toad.MySQL.Doe.Table.TableEditForm");
				Assert.Contains("id,name,color", string.Join(",", Texts(Find<Quest.Toad.TreeList.ToadTreeList>(editor, "columnList").Nodes)));
				// a new name: the editor's script renames the table; OK runs it, and the unlicensed
				// (read-only) program refuses it
				Find<DevExpress.XtraEditors.TextEdit>(editor, "nameEdit").Text = "fruit2";
				// the SQL Script page, picked in the editor's page list
				Quest.Toad.Doe.DoeSelectionList pages = Find<Quest.Toad.Doe.DoeSelectionList>(editor, null);
				pages.SelectedIndex = pages.Items.Cast<DevExpress.XtraEditors.Controls.ImageListBoxItem>().ToList().FindIndex(i => i.Value is Quest.Toad.Doe.Base.ScriptPageControl);
				Quest.Toad.Doe.Base.ScriptPageControl script = Find<Quest.Toad.Doe.Base.ScriptPageControl>(editor, null);
				Wait(() => script.Script != null && script.Script.Contains("RENAME"));
				Assert.Equal("ALTER TABLE " + database + ".fruit RENAME " + database + ".fruit2;", script.Script.Trim());
				Find<Quest.Toad.Controls.ButtonPanelControl>(editor, null).Buttons.Cast<DevExpress.XtraEditors.SimpleButton>().First(b => b.Text == "OK").PerformClick();
				// the editor shows the refusal under its page list (the error sign's hint)
				Func<string> shownError = () =>
				{
					List<Control> all = new List<Control> { editor };
					for (int i = 0; i < all.Count; i++)
						foreach (Control c in all[i].Controls)
							all.Add(c);
					return string.Join("\n", all.OfType<DevExpress.XtraEditors.LabelControl>().Select(l => l.ToolTipTitle).Where(t => !string.IsNullOrEmpty(t)));
				};
				Wait(() => shownError().Length > 0);
				Assert.Equal("This command is not allowed in read only mode", shownError());
				// the table keeps its name (a missing table would throw here)
				connection.Execute("SELECT COUNT(*) FROM " + database + ".fruit");
				editor.Close();
			}
			finally
			{
				Close();
			}
		}

		/// <summary>
		/// Alter Index... on basket's primary key with B-Tree picked as its Using: the script drops
		/// the key and adds it again as ALTER TABLE ... ADD PRIMARY KEY USING BTREE.
		/// </summary>
		[Fact]
		public void AlterIndexOfAPrimaryKeyWithBTreeUsingScriptsAnAddPrimaryKey()
		{
			string database = fruit.Database;
			try
			{
				ObjectPaletteControl palette = Palette(database, "INDEX", "basket.PRIMARY");
				ContextMenu(palette, "Alter Index...");
				NoErrors();
				Quest.Toad.Doe.BaseDoeForm editor = Application.OpenForms.OfType<Quest.Toad.Doe.BaseDoeForm>().Last(f => f.GetType().Name == "IndexEditForm");
				// the Using row of the property grid set to B-Tree, as the grid sets it
				object index = Find<PropertyGrid>(editor, "propertyGrid").SelectedObject;
				System.ComponentModel.PropertyDescriptor indexUsing = System.ComponentModel.TypeDescriptor.GetProperties(index)["IndexUsing"];
				indexUsing.SetValue(index, Enum.Parse(indexUsing.PropertyType, "BTree"));
				Assert.Equal("ALTER TABLE " + database + ".basket DROP PRIMARY KEY;\n"
					+ "ALTER TABLE " + database + ".basket\n  ADD PRIMARY KEY USING BTREE (id);",
					editor.GetScript().ToString().Trim().Replace("\r\n", "\n"));
			}
			finally
			{
				Close();
			}
		}

		/// <summary>
		/// Alter User... on an account that may select from the database and create views on
		/// fruit, renamed in the editor without opening its Access page: the script grants the new
		/// name the database's and the table's Select again, and no Create on the table.
		/// </summary>
		[Fact]
		public void AlterUserRenamedGrantsTheNewNameTheDatabaseAndTablePrivileges()
		{
			string database = fruit.Database;
			string user = "toadua_" + Guid.NewGuid().ToString("N").Substring(0, 8);
			ObjectPaletteControl palette = null;
			try
			{
				fruit.Connection.Execute("CREATE USER '" + user + "'@'localhost'");
				fruit.Connection.Execute("GRANT SELECT ON " + database + ".* TO '" + user + "'@'localhost'");
				fruit.Connection.Execute("GRANT SELECT, CREATE VIEW ON " + database + ".fruit TO '" + user + "'@'localhost'");
				palette = Palette(database, "TABLE", "fruit");
				palette.CurrentType = "USER";
				TreeList objects = Find<LeftListControl>(palette, "leftList").List;
				Func<TreeListNode, bool> named = n => n.GetDisplayText(0) == user + "@localhost";
				Wait(() => objects.Nodes.Cast<TreeListNode>().Any(named));
				TreeListNode node = objects.Nodes.Cast<TreeListNode>().First(named);
				objects.FocusedNode = node;
				objects.Selection.Set(node);
				Application.DoEvents();
				ContextMenu(palette, "Alter User...");
				NoErrors();
				Quest.Toad.Doe.BaseDoeForm editor = Application.OpenForms.OfType<Quest.Toad.Doe.BaseDoeForm>().Last(f => f.GetType().Name == "UserEditForm");
				Find<DevExpress.XtraEditors.TextEdit>(editor, "userName").EditValue = user + "b";
				string script = editor.GetScript().ToString();
				Assert.Contains("GRANT Select  ON `" + database + "`.* TO `" + user + "b`@`localhost`", script);
				Assert.Contains("GRANT Select  ON `" + database + "`.`fruit` TO `" + user + "b`@`localhost`", script);
				Assert.DoesNotContain("GRANT Create  ON", script);
			}
			finally
			{
				fruit.Connection.Execute("DROP USER IF EXISTS '" + user + "'@'localhost'");
				if (palette != null)
					palette.CurrentType = "TABLE";
				Close();
			}
		}

		[Fact]
		public void CheckTableRunsInAnEditorWhereTheReadOnlyProgramRefusesIt()
		{
			string database = fruit.Database;
			Connection connection = fruit.Connection;
			try
			{
				ObjectPaletteControl palette = Palette(database, "TABLE", "fruit");
				List<string> asked = new List<string>();
				using (Answer(DialogResult.Yes, asked))
				{
					ContextMenu(palette, "Check Table");
					// the statement goes to the server only through the editor, which refuses it
					// while the program is unlicensed (read-only)
					Wait(() => { lock (errors) return errors.Count > 0; });
				}
				lock (errors)
					Assert.Equal("This command is not allowed in read only mode", Assert.Single(errors).Message);
				Assert.Contains("Before processing the check operation", Assert.Single(asked));
				Quest.Toad.Editor.EditorForm editor = Document<Quest.Toad.Editor.EditorForm>();
				Assert.Equal("CHECK TABLE " + database + ".fruit", editor.Editor.Text.Trim());
			}
			finally
			{
				Close();
			}
		}

		[Fact]
		public void GenerateSelectWritesTheStatementIntoANewEditorWhereItRuns()
		{
			string database = fruit.Database;
			Connection connection = fruit.Connection;
			try
			{
				ObjectPaletteControl palette = Palette(database, "TABLE", "fruit");
				ContextMenu(palette, "Generate SQL", "SELECT to Editor");
				NoErrors();
				Quest.Toad.Editor.EditorForm editor = Document<Quest.Toad.Editor.EditorForm>();
				Assert.Matches(@"^SELECT id, name, color\s+FROM " + database + @"\.fruit;", editor.Editor.Text.Trim());
				// Execute Statement runs the statement at the cursor, whole over its two lines (a character a line was cut off)
				editor.ExecuteSqlStatement();
				Wait(() => editor.ScriptResultControl != null && editor.ScriptResultControl.GetCommandResults().Exists(r => r.Result is Quest.FastData.FastTable));
				Quest.FastData.FastTable rows = (Quest.FastData.FastTable)editor.ScriptResultControl.GetCommandResults().First(r => r.Result is Quest.FastData.FastTable).Result;
				Assert.Equal(2, rows.Rows.Count);
				Assert.Equal("apple", rows.Rows[0][1].ToString());
			}
			finally
			{
				Close();
			}
		}

		/// <summary>
		/// SELECT to Editor (its delegate in Core.actions.xml) on a table and then a procedure,
		/// objects of the palette: the table's SELECT and the procedure's script reach the editor.
		/// </summary>
		[Fact]
		public void GenerateSelectOfATableAndAProcedureWritesBothIntoTheEditor()
		{
			string database = fruit.Database;
			ObjectPaletteControl palette = null;
			try
			{
				palette = Palette(database, "TABLE", "fruit");
				Quest.Toad.Trl.ITrl table = (Quest.Toad.Trl.ITrl)Find<LeftListControl>(palette, "leftList").List.FocusedNode.Tag;
				palette = Palette(database, "STOREDPROC", "fruit_count");
				Quest.Toad.Trl.ITrl procedure = (Quest.Toad.Trl.ITrl)Find<LeftListControl>(palette, "leftList").List.FocusedNode.Tag;
				BrowserCallbackActions.GenerateSelectStatementToEditor(palette, new Quest.Toad.Trl.ITrl[] { table, procedure });
				Quest.Toad.Editor.EditorForm editor = Document<Quest.Toad.Editor.EditorForm>();
				Wait(() => editor.Editor.Text.Contains("fruit_count"));
				NoErrors();
				Assert.Matches(@"^SELECT id, name, color\s+FROM " + database + @"\.fruit;", editor.Editor.Text.Trim());
				Assert.Contains("fruit_count", editor.Editor.Text);
			}
			finally
			{
				if (palette != null)
					palette.CurrentType = "TABLE";
				Close();
			}
		}

		[Fact]
		public void TheObjectViewerShowsTheColumnsAndIndexesAndSendToQueryBuilderSelectsFromTheTable()
		{
			string database = fruit.Database;
			Connection connection = fruit.Connection;
			try
			{
				ObjectPaletteControl palette = Palette(database, "TABLE", "fruit");
				ContextMenu(palette, "Object Viewer");
				NoErrors();
				ObjectViewerForm viewer = Document<ObjectViewerForm>();
				Assert.NotNull(viewer);
				Func<string, string> tab = caption =>
				{
					Control window = All(viewer).First(c => c.GetType().Name == "DocumentWindow" && c.Text == caption);
					Quest.Toad.Grid.ToadGridControl grid = All(window).OfType<Quest.Toad.Grid.ToadGridControl>().First();
					DevExpress.XtraGrid.Views.Base.ColumnView view = (DevExpress.XtraGrid.Views.Base.ColumnView)grid.GridView;
					return string.Join("\n", Enumerable.Range(0, view.RowCount).Select(r =>
						string.Join("|", view.Columns.Cast<DevExpress.XtraGrid.Columns.GridColumn>().Where(c => c.Visible).Select(c => Convert.ToString(view.GetRowCellValue(r, c))))));
				};
				// each row of the Columns tab starts with the column's name; the Indexes tab has a row a key column
				Wait(() => tab("Columns").Length > 0);
				Assert.Equal(new[] { "id", "name", "color" }, tab("Columns").Split('\n').Select(r => r.Split('|')[0]));
				Wait(() => tab("Indexes").Length > 0);
				Assert.Equal(new[] { "PRIMARY|id", "ix_fruit_name|name" }, tab("Indexes").Split('\n').Select(r => r.Split('|')[2] + "|" + r.Split('|')[4]));

				ContextMenu(palette, "Send to Query Builder");
				NoErrors();
				Quest.Toad.QueryBuilder.QueryBuilder builder = Document<Quest.Toad.QueryBuilder.QueryBuilder>();
				Assert.NotNull(builder);
				// the table in the diagram with its columns; a column checked goes into the query
				Wait(() => All(builder).OfType<CheckedListBox>().Any(l => l.Items.Count > 2));
				CheckedListBox columns = All(builder).OfType<CheckedListBox>().First();
				Assert.Equal(new[] { "id", "name", "color" }, columns.Items.Cast<object>().Skip(2).Select(c => c.ToString()));
				columns.SetItemChecked(3, true);
				columns.SetItemChecked(4, true);
				Wait(() => !string.IsNullOrEmpty(builder.EditorText));
				// both checked columns, the first one too (it was taken for the criteria grid's caption column)
				Wait(() => builder.EditorText.Contains("color"));
				Assert.Matches(@"^SELECT \S*name, \S*color\s+FROM " + database + @"\.fruit$", builder.EditorText.Trim());

				// the query's editor opens its context menu with Visualize Query (QueryBuilder.VisualizeQuery), enabled for a query with columns
				PopupMenu menu = builder.EditorControl.PopupMenu;
				menu.ShowPopup(System.Drawing.Point.Empty);
				menu.HidePopup();
				BarItem visualize = menu.ItemLinks.Cast<BarItemLink>().Select(l => l.Item).Single(i => i.Caption.Replace("&", "") == "Visualize Query");
				Assert.True(visualize.Enabled);
			}
			finally
			{
				Close();
			}
		}

		/// <summary>
		/// Master Detail Browser on fruit and then on basket puts both in the browser's relation
		/// diagram; with fruit.id joined to basket.fruit_id (as a column dragged onto the other
		/// makes it), Query > Start Browsing fills the master grid with fruit's rows, and the focused
		/// fruit's baskets show in its detail view.
		/// </summary>
		[Fact]
		public void MasterDetailBrowserStartBrowsingShowsTheFocusedMastersDetailRows()
		{
			string database = fruit.Database;
			try
			{
				ObjectPaletteControl palette = Palette(database, "TABLE", "fruit");
				ContextMenu(palette, "Master Detail Browser");
				Quest.Toad.MasterDetail.MasterDetailForm browser = Document<Quest.Toad.MasterDetail.MasterDetailForm>();
				palette = Palette(database, "TABLE", "basket");
				ContextMenu(palette, "Master Detail Browser");
				NoErrors();
				Quest.Toad.ModelerDrawing.DrawingControls.DiagramControl diagram = Find<Quest.Toad.MasterDetail.RelationDefinitionControl>(browser, null).DiagramControl;
				Func<string, Quest.Toad.ModelerDrawing.DrawingControls.TableObject> table = name => diagram.Tables.Cast<Quest.Toad.ModelerDrawing.DrawingControls.TableObject>().Single(t => t.Name.EndsWith("." + name));
				Quest.Toad.ModelerDrawing.DrawingControls.TableObject fruits = table("fruit"), baskets = table("basket");
				diagram.Relations.Add(new Quest.Toad.ModelerDrawing.DrawingControls.RelationObject(fruits, baskets,
					new[] { fruits.Columns.Find("id") }, new[] { baskets.Columns.Find("fruit_id") }));

				ActionEntry start = ActionManager.GetActionByName("MasterDetail.StartBrowsing");
				Global.MainForm.BarManager.Items.Cast<BarItem>().First(i =>
				{
					UIActionEntry ui = UIActionEntry.GetUIActionEntry(i);
					return ui != null && ui.InvocationPoint.Action == start;
				}).PerformClick();
				DevExpress.XtraGrid.Views.Grid.GridView master = (DevExpress.XtraGrid.Views.Grid.GridView)Find<Quest.Toad.Grid.ToadGridControl>(browser, null).GridView;
				Wait(() => master.RowCount == 2);
				NoErrors();
				Assert.Equal("apple", master.GetRowCellValue(0, "name"));
				Func<int, string> detail = row =>
				{
					master.FocusedRowHandle = row;
					DevExpress.XtraGrid.Views.Grid.GridView rows = (DevExpress.XtraGrid.Views.Grid.GridView)master.GetVisibleDetailView(row);
					return string.Join(",", Enumerable.Range(0, rows.RowCount).Select(r => rows.GetRowCellValue(r, "qty")));
				};
				Assert.Equal("2", detail(1));
				Assert.Equal("5,7", detail(0));
				NoErrors();
			}
			finally
			{
				Close();
			}
		}

		/// <summary>
		/// Rename... on a table opens the rename dialog with the table's row; the new name typed in
		/// it makes the dialog's script (its SQL Script page) a RENAME TABLE to that name.
		/// </summary>
		[Fact]
		public void RenameOpensTheRenameDialogWhoseScriptRenamesTheTable()
		{
			string database = fruit.Database;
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
				Close();
			}
		}

		/// <summary>
		/// Drop... on a table opens the drop dialog with the table; its OK is refused by the
		/// unlicensed (read-only) program, and the table stays.
		/// </summary>
		[Fact]
		public void DropOpensTheDropDialogWhoseOkIsRefusedReadOnly()
		{
			string database = fruit.Database;
			try
			{
				ObjectPaletteControl palette = Palette(database, "TABLE", "basket");
				ContextMenu(palette, "Drop...");
				NoErrors();
				Quest.Toad.Doe.DropEditForm dialog = Application.OpenForms.OfType<Quest.Toad.Doe.DropEditForm>().Single();
				Assert.Equal("DROP TABLE `" + database + "`.`basket`;", dialog.GetScript().ToString().Trim());
				List<string> asked = new List<string>();
				using (Answer(DialogResult.OK, asked))
					Find<Quest.Toad.Controls.ButtonPanelControl>(dialog, null).Buttons.Cast<DevExpress.XtraEditors.SimpleButton>().First(b => b.Text == "OK").PerformClick();
				Assert.Contains("This command is not allowed in read only mode", Assert.Single(asked));
				fruit.Connection.Execute("SELECT COUNT(*) FROM " + database + ".basket");
			}
			finally
			{
				Close();
			}
		}

		/// <summary>
		/// A query made from Send to Query Builder (fruit's id and name checked), saved as a .tsm
		/// file and closed, opens again from File > Open with its table and the same SELECT.
		/// </summary>
		[Fact]
		public void AQueryBuilderFileSavedFromSendToQueryBuilderOpensAgain()
		{
			string database = fruit.Database;
			string file = Path.Combine(Path.GetTempPath(), "q1-" + Guid.NewGuid().ToString("N") + ".tsm");
			try
			{
				ObjectPaletteControl palette = Palette(database, "TABLE", "fruit");
				ContextMenu(palette, "Send to Query Builder");
				Quest.Toad.QueryBuilder.QueryBuilder builder = Document<Quest.Toad.QueryBuilder.QueryBuilder>();
				Wait(() => All(builder).OfType<CheckedListBox>().Any(l => l.Items.Count > 3));
				CheckedListBox columns = All(builder).OfType<CheckedListBox>().First();
				columns.SetItemChecked(2, true);
				columns.SetItemChecked(3, true);
				Wait(() => builder.EditorText.Contains("name"));
				string sql = builder.EditorText.Trim();
				builder.DoFileSave(file);
				Close();

				Global.MainForm.OpenFile(file);
				NoErrors();
				builder = Document<Quest.Toad.QueryBuilder.QueryBuilder>();
				Assert.NotNull(builder);
				Wait(() => !string.IsNullOrEmpty(builder.EditorText));
				Assert.Equal(sql, builder.EditorText.Trim());
				Assert.Same(fruit.Connection, builder.Connection);
			}
			finally
			{
				Close();
				File.Delete(file);
			}
		}

		/// <summary>
		/// Kill Session on a session of the server's session list (a node named "user (id)") ends
		/// that session.
		/// </summary>
		[Fact]
		public void KillSessionEndsTheSessionOfTheListedNode()
		{
			using (Devart.Data.MySql.MySqlConnection other = new Devart.Data.MySql.MySqlConnection(Provider.Instance("MySQL").ConnectString(Options())))
			{
				other.Open();
				System.Data.IDbCommand command = other.CreateCommand();
				command.CommandText = "SELECT CONNECTION_ID()";
				string id = Convert.ToString(command.ExecuteScalar());
				Quest.Toad.Trl.ITrlList sessions = (Quest.Toad.Trl.ITrlList)Quest.Toad.Trl.TrlScheme.CreateTrl(fruit.Connection.TypeTrl.Location + "SESSION", fruit.Connection);
				Quest.Toad.Trl.ITrl session = sessions.GetTrls().Cast<Quest.Toad.Trl.ITrl>().Single(t => t.Name.EndsWith("(" + id + ")"));
				Assert.Equal("toad (" + id + ")", session.Name);

				ActionEntry kill = ActionManager.GetActionByName("MySQL.KillSession");
				kill.Invoker.Invoke((object)null, new[] { session });
				NoErrors();
				// the session is gone from the server's process list
				Func<long> listed = () =>
				{
					Quest.FastData.FastTable left = new Quest.FastData.FastTable();
					fruit.Connection.Adapter("SELECT COUNT(*) FROM information_schema.PROCESSLIST WHERE ID = ?", long.Parse(id)).Fill(left);
					return Convert.ToInt64(left.Rows[0][0]);
				};
				Wait(() => listed() == 0);
				Assert.Equal(0L, listed());
			}
		}

		/// <summary>
		/// Create User for a host (the context names the host, no user yet) shows the password
		/// boxes; the password typed in both goes into the script's GRANT.
		/// </summary>
		[Fact]
		public void CreateUserForAHostPutsTheTypedPasswordIntoTheScript()
		{
			Quest.Toad.Doe.BaseDoeForm form = null;
			try
			{
				Quest.Toad.Trl.ITrl host = Quest.Toad.Trl.TrlScheme.CreateTrl(fruit.Connection.TypeTrl.Location + "USER/localhost", fruit.Connection);
				Quest.Toad.Doe.BaseDoeForm.Create(ActionManager.GetActionByName("MySQL.CreateUser"), host);
				NoErrors();
				form = Application.OpenForms.OfType<Quest.Toad.Doe.BaseDoeForm>().Single(f => f.GetType().FullName == "Quest.Toad.MySQL.Doe.UserEditForm");
				Find<DevExpress.XtraEditors.TextEdit>(form, "userName").EditValue = "toadba_new";
				Find<DevExpress.XtraEditors.TextEdit>(form, "password").EditValue = "s3cret";
				Find<DevExpress.XtraEditors.TextEdit>(form, "repeatPassword").EditValue = "s3cret";
				Assert.Contains("GRANT USAGE ON *.* TO `toadba_new`@`localhost` IDENTIFIED BY 's3cret'", form.GetScript().ToString());
			}
			finally
			{
				if (form != null)
					form.Close();
				Close();
			}
		}

		[System.Runtime.InteropServices.DllImport("libX11.so.6")]
		private static extern IntPtr XOpenDisplay(string name);
		[System.Runtime.InteropServices.DllImport("libX11.so.6")]
		private static extern int XFlush(IntPtr display);
		[System.Runtime.InteropServices.DllImport("libXtst.so.6")]
		private static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, UIntPtr delay);
		[System.Runtime.InteropServices.DllImport("libXtst.so.6")]
		private static extern int XTestFakeButtonEvent(IntPtr display, uint button, bool press, UIntPtr delay);

		/// <summary>
		/// Drags the palette's node to the control with the X server's mouse, as a user's hand does:
		/// press on the node, move past the drag distance, move over the control, release.
		/// </summary>
		private static void Drag(TreeList list, TreeListNode node, Control target)
		{
			int y = Enumerable.Range(0, list.Height).First(p => list.CalcHitInfo(new System.Drawing.Point(40, p)).Node == node);
			System.Drawing.Point from = list.PointToScreen(new System.Drawing.Point(40, y + 2));
			System.Drawing.Point to = target.PointToScreen(new System.Drawing.Point(target.Width / 3, target.Height / 3));
			IntPtr display = XOpenDisplay(null);
			Queue<Action> steps = new Queue<Action>(new Action[] {
				() => XTestFakeMotionEvent(display, -1, from.X, from.Y, UIntPtr.Zero),
				() => XTestFakeButtonEvent(display, 1, true, UIntPtr.Zero),
				() => XTestFakeMotionEvent(display, -1, from.X + 10, from.Y + 10, UIntPtr.Zero),
				() => XTestFakeMotionEvent(display, -1, from.X + 20, from.Y + 20, UIntPtr.Zero),
				() => XTestFakeMotionEvent(display, -1, to.X, to.Y, UIntPtr.Zero),
				() => XTestFakeMotionEvent(display, -1, to.X + 5, to.Y + 5, UIntPtr.Zero),
				() => XTestFakeButtonEvent(display, 1, false, UIntPtr.Zero) });
			// the steps go on while the drag runs its own loop
			using (Timer hand = new Timer { Interval = 150 })
			{
				hand.Tick += delegate
				{
					if (steps.Count > 0)
					{
						steps.Dequeue()();
						XFlush(display);
					}
				};
				hand.Start();
				Wait(() => steps.Count == 0);
				for (DateTime until = DateTime.Now.AddSeconds(1); DateTime.Now < until; System.Threading.Thread.Sleep(50))
					Application.DoEvents();
			}
		}

		/// <summary>Clicks the main window's item of the action (File > New).</summary>
		private static void Menu(string action)
		{
			ActionEntry entry = ActionManager.GetActionByName(action);
			Global.MainForm.BarManager.Items.Cast<BarItem>().First(i =>
			{
				UIActionEntry ui = UIActionEntry.GetUIActionEntry(i);
				return ui != null && ui.InvocationPoint.Action == entry;
			}).PerformClick();
			Application.DoEvents();
		}

		/// <summary>
		/// fruit and basket dragged from the palette onto a new ER diagram show there with their
		/// columns and basket's foreign key to fruit; fruit dragged onto a new query builder shows in
		/// its diagram with its columns.
		/// </summary>
		[Fact]
		public void TablesDraggedFromThePaletteLandInTheErDiagramAndTheQueryBuilder()
		{
			string database = fruit.Database;
			try
			{
				ObjectPaletteControl palette = Palette(database, "TABLE", "fruit");
				TreeList objects = Find<LeftListControl>(palette, "leftList").List;
				Menu("Diagrammer.Diagrammer");
				Quest.Toad.Diagramming.DiagramForm diagram = Document<Quest.Toad.Diagramming.DiagramForm>();
				Quest.Toad.ModelerDrawing.DrawingControls.DiagramControl canvas = All(diagram).OfType<Quest.Toad.ModelerDrawing.DrawingControls.DiagramControl>().Single();
				Application.DoEvents();
				Drag(objects, objects.FocusedNode, canvas);
				Drag(objects, objects.Nodes.Cast<TreeListNode>().First(n => n.GetDisplayText(0) == "basket"), canvas);
				NoErrors();
				Assert.Equal(new[] { "basket", "fruit" }, canvas.Tables.Cast<Quest.Toad.ModelerDrawing.DrawingControls.TableObject>().Select(t => t.Name).OrderBy(n => n));
				Quest.Toad.ModelerDrawing.DrawingControls.TableObject fruitTable = canvas.Tables.Cast<Quest.Toad.ModelerDrawing.DrawingControls.TableObject>().Single(t => t.Name == "fruit");
				Assert.Equal(new[] { "id", "name", "color" }, fruitTable.Columns.Cast<Quest.Toad.ModelerDrawing.DrawingControls.ColumnObject>().Select(c => c.Name));
				Assert.Equal(1, canvas.Relations.Count);

				Menu("QueryBuilder.QueryBuilder");
				Quest.Toad.QueryBuilder.QueryBuilder builder = Document<Quest.Toad.QueryBuilder.QueryBuilder>();
				canvas = All(builder).OfType<Quest.Toad.ModelerDrawing.DrawingControls.DiagramControl>().First(c => c.Visible);
				Application.DoEvents();
				Drag(objects, objects.Nodes.Cast<TreeListNode>().First(n => n.GetDisplayText(0) == "fruit"), canvas);
				NoErrors();
				Wait(() => All(builder).OfType<CheckedListBox>().Any(l => l.Items.Count > 4));
				Assert.Equal("fruit", canvas.Tables.Cast<Quest.Toad.ModelerDrawing.DrawingControls.TableObject>().Single().Name);
				Assert.Equal(new[] { "id", "name", "color" }, All(builder).OfType<CheckedListBox>().First().Items.Cast<object>().Skip(2).Select(c => c.ToString()));
			}
			finally
			{
				Close();
			}
		}

		/// <summary>
		/// The collations a table's or column's Collation list offers: the character sets of the
		/// connection (as its CharacterSet list shows them), then the chosen set's collations, the
		/// default first.
		/// </summary>
		[Fact]
		public void TheCollationsOfACharacterSetAreItsOwnWithTheDefaultFirst()
		{
			Quest.Toad.Trl.ITrl sets = fruit.Connection.Scheme.ImplementTrl(fruit.Connection.TypeTrl.Location + "CHARACTERSETS", fruit.Connection);
			Quest.Toad.Trl.ITrl latin1 = ((Quest.Toad.Trl.ITrlList)sets).GetTrls().Cast<Quest.Toad.Trl.ITrl>().First(t => t.Name == "latin1");
			List<string> collations = ((Quest.Toad.Trl.ITrlList)latin1).GetTrls().Cast<Quest.Toad.Trl.ITrl>().Select(t => t.Name).ToList();
			Assert.Equal("latin1_swedish_ci", collations.First());
			Assert.Contains("latin1_bin", collations);
		}

		/// <summary>
		/// Tools > Project Lucy, Collect & Upload Now on the palette's server, as its progress dialog
		/// starts it: the run's own connection is not listed nor made current, so the palette stays
		/// on the user's connection after the run closed its own; the run ends in its collecting
		/// step's error (no platform here has a Project Lucy adapter).
		/// </summary>
		[Fact]
		public void CollectAndUploadNowEndsInItsErrorWhileThePaletteStaysOnTheUsersConnection()
		{
			try
			{
				ObjectPaletteControl palette = Palette(fruit.Database, "TABLE", "fruit");
				int listed = Global.Connections.Count;
				Quest.Toad.Grouping.Node node = Global.ConnHierarchy.Find(fruit.Connection.ConnectOptions);
				var upload = new Quest.Toad.ProjectLucy.CollectAndUploadOperationInfo(node, Quest.Toad.ProjectLucy.ProjectLucySettings.GetSettings(node.ConnectOptions), false);
				var controller = new Quest.Toad.ProjectLucy.CollectAndUploadController();
				controller.StartOperations(new List<Quest.Toad.ProjectLucy.OperationInfo> { upload });
				Wait(() => controller.IsAllOperationsEnded);
				Assert.Equal(Quest.Toad.ProjectLucy.OperationState.Error, upload.CollectState);
				Assert.Equal("ProjectLucy Adapter is not set for this database platform.", upload.CollectErrorText);
				Assert.Equal(listed, Global.Connections.Count);
				Assert.Same(fruit.Connection, Global.CurrentConnection);
				Assert.Same(fruit.Connection, palette.Connection);
			}
			finally
			{
				Close();
			}
		}
	}
}
