/*
 * Lays the built plug-in out once per test run and then calls the classes behind its actions
 * through reflection, as the core's grids and main window call them. Action and Sales share static
 * state under one lock: Action copies the plug-in files into a fresh data directory, sets up
 * first-start settings, starts the action manager and makes the main window, and every test here
 * reaches that through Action, OpenInDesigner or MigrateCannedReports. Sales reads rows from a
 * short-lived MariaDB database once and hands out copies. OpenInDesigner packs those rows with a
 * saved layout into a FastSet, and LastDocument finds the resulting document among the main
 * window's documents.
 */
using System;
using System.Data;
using System.Linq;
using System.IO;
using System.Reflection;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraReports.UI;
using MySql.Data.MySqlClient;
using Quest.FastData;
using Quest.Toad.ActionManagement;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;
using Quest.Toad.Grid;
using Quest.Toad.Gui;
using Quest.Toad.Map;
using Quest.Toad.ProjectManager;
using Quest.Toad.Settings;
using Quest.Toad.Util;
using Xunit;

namespace Quest.Toad.Common.Tests
{
	/// <summary>
	/// The analyst plug-in as the program joins it: its manifest and assembly in Plugins/Core, its
	/// actions found by name, the classes behind them called as the core's grids call them, on rows
	/// the test puts into a database of the MariaDB of .ci/servers (127.0.0.1:3306, toad/toad).
	/// </summary>
	[Collection("Plug-in")] // one main window and plug-in layout: not in parallel
	public class ToadCommonPluginTests
	{
		/// <summary>
		/// ExactBinding makes the GetMethod lookups below match the given parameter types exactly,
		/// so an overload that takes a base or derived type is not found. FlattenHierarchy also
		/// lets public and protected static members of base classes be found.
		/// </summary>
		private const BindingFlags Static = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.ExactBinding | BindingFlags.FlattenHierarchy;
		/// <summary>
		/// Guards both laidOut and sales, so the layout and the database read each happen once even
		/// when tests call Action or Sales at the same time.
		/// </summary>
		private static readonly object layoutLock = new object();
		/// <summary>
		/// Becomes true only after every layout step has succeeded, so if a step throws, the next
		/// call starts the layout again from the beginning.
		/// </summary>
		private static bool laidOut;
		/// <summary>
		/// Cached rows that Sales reads back. Callers only ever get copies, because a DataTable can
		/// belong to just one DataSet; OpenInDesigner adds its copy to a new set.
		/// </summary>
		private static DataTable sales;

		/// <summary>
		/// Lays the plug-in out as the build does (Plugins/Core with its manifest), with the settings
		/// and licence state of a first start and the main window; reads the manifests.
		/// </summary>
		internal static ActionEntry Action(string name)
		{
			lock (layoutLock)
			{
				if (!laidOut)
				{
					// A new directory for each run, so saved files, the project manager file and
					// report templates start out empty.
					string data = Path.Combine(Path.GetTempPath(), "ToadCommonTests-" + Guid.NewGuid().ToString("N"));
					Global.ApplicationDataDirectory = data;
					Global.CommandLineArguments = new CommandLineArguments(new string[0]);
					ToadSettings settings = new ToadSettings();
					settings.SetupDefaults();
					Global.Settings = settings;
					MapValidation.Initialize();
					// Backslashes are turned into the platform's separator before Core is
					// appended, so the path also works where the separator is a slash.
					string plugin = Path.Combine(Global.LazyLoadedPluginDirectory.Replace('\\', Path.DirectorySeparatorChar), "Core");
					Directory.CreateDirectory(plugin);
					// Overwrite is on, so copying into a folder that already holds these files
					// does not throw.
					foreach (string file in new[] { "ToadCommon.dll", "ToadCommon.actions.xml", "ToadCommon.facilities.xml", "Antlr3.Runtime.dll" })
						File.Copy(Path.Combine(BuiltPluginFolder(), file), Path.Combine(plugin, file), true);
					// the MySQL plug-in beside it (the schema report's objects come from its connection)
					Global.AssemblyLoader.LoadAssembly(typeof(Quest.Toad.Db.Connection).Assembly.Location, true);
					// MySQL sits beside Core under the same plug-in folder, as its built folder
					// sits beside out/Plugins/Core.
					string mySql = Path.Combine(Path.GetDirectoryName(plugin), "MySQL");
					Directory.CreateDirectory(mySql);
					foreach (string file in Directory.GetFiles(Path.Combine(Path.GetDirectoryName(BuiltPluginFolder()), "MySQL")))
						File.Copy(file, Path.Combine(mySql, Path.GetFileName(file)), true);
					Global.ConnHierarchy = ConnectionHierarchy.Instance; // as the program's start does
					// This runs after the copies, because it reads the manifests from the folders
					// just laid out.
					ActionManager.Init();
					// A main window is made only when none exists yet. The instance is not kept
					// here; the tests reach it through Global.MainForm.
					if (Global.MainForm == null)
						new MainForm();
					// Set last, inside the lock, so a caller that was waiting on the lock sees a
					// complete layout.
					laidOut = true;
				}
			}
			return ActionManager.GetActionByName(name);
		}

		/// <summary>out/Plugins/Core of the checkout the tests were built in.</summary>
		private static string BuiltPluginFolder()
		{
			// Walks up from the test binaries' directory to the root. The first ancestor whose
			// out/Plugins/Core holds ToadCommon.actions.xml wins; for example, bin/Debug/out is
			// tried first, then bin/out, and so on upward.
			for (DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
			{
				string folder = Path.Combine(Path.Combine(Path.Combine(dir.FullName, "out"), "Plugins"), "Core");
				if (File.Exists(Path.Combine(folder, "ToadCommon.actions.xml")))
					return folder;
			}
			// Reached only when the root has been passed without a match.
			throw new DirectoryNotFoundException("out/Plugins/Core");
		}

		/// <summary>Sales rows made in a database of the test's own (rpt_...) and read back.</summary>
		private static DataTable Sales()
		{
			lock (layoutLock)
			{
				// Later calls skip the database entirely and get a fresh copy of the cached rows.
				if (sales != null)
					return sales.Copy();
				// Eight hex digits from a new GUID, so test runs sharing one server do not collide
				// on the database name.
				string database = "rpt_" + Guid.NewGuid().ToString("N").Substring(0, 8);
				using (MySqlConnection cn = new MySqlConnection("Server=127.0.0.1;Port=3306;User Id=toad;Password=toad"))
				{
					cn.Open();
					new MySqlCommand("CREATE DATABASE " + database, cn).ExecuteNonQuery();
					try
					{
						new MySqlCommand("CREATE TABLE " + database + ".rpt_sales (region VARCHAR(10), product VARCHAR(10), amount INT)", cn).ExecuteNonQuery();
						// One parameterised command serves every row. Clearing its parameters
						// before each row keeps AddWithValue from piling up duplicate parameter
						// names.
						MySqlCommand insert = new MySqlCommand("INSERT INTO " + database + ".rpt_sales VALUES (@r, @p, @a)", cn);
						// The amounts 5, 7 and 11 add up to 23, the total the pivot tests check.
						foreach (object[] row in new[] { new object[] { "North", "Tea", 5 }, new object[] { "North", "Coffee", 7 }, new object[] { "South", "Tea", 11 } })
						{
							insert.Parameters.Clear();
							insert.Parameters.AddWithValue("@r", row[0]);
							insert.Parameters.AddWithValue("@p", row[1]);
							insert.Parameters.AddWithValue("@a", row[2]);
							insert.ExecuteNonQuery();
						}
						sales = new DataTable("rpt_sales");
						// ORDER BY amount fixes the row order as North/Tea 5, North/Coffee 7,
						// South/Tea 11.
						new MySqlDataAdapter("SELECT region, product, amount FROM " + database + ".rpt_sales ORDER BY amount", cn).Fill(sales);
					}
					finally
					{
						// The database is dropped even when the table or the inserts fail. The
						// filled DataTable no longer needs it. If CREATE DATABASE itself fails,
						// nothing here drops it.
						new MySqlCommand("DROP DATABASE " + database, cn).ExecuteNonQuery();
					}
				}
				return sales.Copy();
			}
		}

		/// <summary>
		/// Matches the exact runtime type, not subclasses. It returns the last match in the order
		/// of Documents, or null when none matches.
		/// </summary>
		private static T LastDocument<T>(Type type) where T : DocumentForm
		{
			T last = null;
			foreach (DocumentForm form in Global.MainForm.Documents)
				if (form.GetType() == type)
					last = (T)form;
			return last;
		}

		[Fact]
		public void ManifestJoinsTheActionsToTheMethodsTheCoreGridsCallAndLoadingRunsTheInit()
		{
			ActionEntry report = Action("DataReport.DataReport");
			Assert.NotNull(report);
			Type designer = report.Invoker.ActionType;
			Assert.Equal("Quest.Toad.DataReport.ReportDesignerForm", designer.FullName);
			// With explicit parameter types and ExactBinding, this returns null as soon as the
			// signature the grids call no longer exists.
			Assert.NotNull(designer.GetMethod("DesignReport", Static, null, new[] { typeof(FastSet) }, null));
			Assert.NotNull(designer.GetMethod("DesignChart", Static, null, new[] { typeof(FastSet) }, null));
			Type pivot = Action("PivotGrid.PivotGrid").Invoker.ActionType;
			Assert.NotNull(pivot.GetMethod("AnalyzeData", Static, null, new[] { typeof(IDataSourceControl) }, null));
			Assert.Equal("Quest.Toad.DataReport.ReportForm", Action("DataReport.ReportViewer").Invoker.ActionType.FullName);
			// The plug-in's init (ToadInit CommonInit) put its pivot grid texts in place.
			Assert.Equal("Quest.Toad.PivotGrid.PivotGridLocalizer", DevExpress.XtraPivotGrid.Localization.PivotGridLocalizer.Active.GetType().FullName);
		}

		[Fact]
		public void AGridsRowsOpenInAPivotGridWithAFieldForEachColumn()
		{
			Type pivot = Action("PivotGrid.PivotGrid").Invoker.ActionType;
			ToadGridControl grid = new ToadGridControl();
			// The grid's source must be a FastTable: the test that uses a plain DataTable expects
			// no pivot to open.
			grid.DataSource = new FastTable(Sales());
			pivot.GetMethod("AnalyzeData", Static, null, new[] { typeof(IDataSourceControl) }, null).Invoke(null, new object[] { grid });

			DocumentForm form = LastDocument<DocumentForm>(pivot);
			Assert.NotNull(form);
			Assert.True(form.IsModified);
			PivotGridControl control = (PivotGridControl)pivot.GetProperty("PivotGrid").GetValue(form, null);
			DataTable shown = (DataTable)control.DataSource;
			Assert.Equal(3, shown.Rows.Count);
			// 5 + 7 + 11 = 23, so all three rows reach the pivot.
			Assert.Equal(23, shown.Rows.Cast<DataRow>().Sum(r => Convert.ToInt32(r["amount"])));
			Assert.Equal(new[] { "region", "product", "amount" }, control.Fields.Cast<PivotGridField>().Select(f => f.FieldName).ToArray());
			// Every field gets a generated Name with this prefix, apart from its FieldName.
			Assert.All(control.Fields.Cast<PivotGridField>(), f => Assert.StartsWith("PivotFieldName_", f.Name));
		}

		/// <summary>
		/// A pivot whose field style is shown on a sub field (an unnamed field of the same column),
		/// opened as a new document from its menu: the pivot keeps one copy of the style per field.
		/// </summary>
		[Fact]
		public void APivotOpenedAsANewDocumentKeepsOneStylePerSubField()
		{
			Type pivot = Action("PivotGrid.PivotGrid").Invoker.ActionType;
			ToadGridControl grid = new ToadGridControl();
			grid.DataSource = new FastTable(Sales());
			pivot.GetMethod("AnalyzeData", Static, null, new[] { typeof(IDataSourceControl) }, null).Invoke(null, new object[] { grid });
			DocumentForm form = LastDocument<DocumentForm>(pivot);
			PivotGridControl control = (PivotGridControl)pivot.GetProperty("PivotGrid").GetValue(form, null);
			PivotGridField amount = control.Fields.Cast<PivotGridField>().First(f => f.FieldName == "amount");
			// A second data-area field, built from amount's Name and given no Name of its own,
			// stands for the sub field. The one style condition below is put on amount only.
			control.Fields.Add(new PivotGridField(amount.Name, PivotArea.DataArea));
			control.FormatConditions.Add(new PivotGridStyleFormatCondition { Field = amount });
			// as the field appearance dialog's OK does
			pivot.Assembly.GetType("Quest.Toad.PivotGrid.FieldAppearanceForm").GetMethod("PropagateSubFields", Static).Invoke(null, new object[] { control });
			// Propagation gives the sub field its own copy of amount's condition, so the count
			// goes from 1 to 2.
			Assert.Equal(2, control.FormatConditions.Count);

			object toadPivot = pivot.GetProperty("ToadPivotGrid").GetValue(form, null);
			// The menu handler is invoked directly, with null sender and arguments. Opening the
			// pivot as a new document must still leave exactly two conditions, not another copy
			// for each field.
			toadPivot.GetType().GetMethod("bbiDocument_ItemClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(toadPivot, new object[] { null, null });
			Assert.Equal(2, control.FormatConditions.Count);
		}

		[Fact]
		public void AGridWhoseSourceIsNoFastTableOpensNoPivot()
		{
			Type pivot = Action("PivotGrid.PivotGrid").Invoker.ActionType;
			// The count is taken first, because a DataTable source that is no FastTable must add
			// no document at all.
			int before = Global.MainForm.Documents.Count;
			ToadGridControl grid = new ToadGridControl();
			grid.DataSource = Sales();
			pivot.GetMethod("AnalyzeData", Static, null, new[] { typeof(IDataSourceControl) }, null).Invoke(null, new object[] { grid });
			Assert.Equal(before, Global.MainForm.Documents.Count);
		}

		/// <summary>
		/// The grid's rows with a saved report layout (region and amount of each row), opened in the
		/// report designer as the grid's Design Report does; returns the designer.
		/// </summary>
		private static DocumentForm OpenInDesigner(string sql)
		{
			Type designer = Action("DataReport.DataReport").Invoker.ActionType;
			XtraReport layout = new XtraReport();
			DetailBand detail = new DetailBand();
			foreach (string column in new[] { "region", "amount" })
			{
				XRLabel label = new XRLabel();
				// The empty format string binds each label's Text to the plain column value.
				label.DataBindings.Add(new XRBinding("Text", null, column, ""));
				detail.Controls.Add(label);
			}
			layout.Bands.Add(detail);
			// The layout's data member names the table Sales returns (rpt_sales), which the
			// DataSet below holds.
			layout.DataMember = "rpt_sales";
			MemoryStream stream = new MemoryStream();
			layout.SaveLayout(stream);
			DataSet set = new DataSet("sales");
			set.Tables.Add(Sales());
			set.Tables[0].ExtendedProperties["SQL"] = sql;
			// The layout travels as UTF-8 text in the set's Report property, the same property the
			// viewer and the saved .tdr read.
			set.ExtendedProperties["Report"] = System.Text.Encoding.UTF8.GetString(stream.ToArray());
			FastSet fastSet = new FastSet(set);
			// This file name becomes the designer's FileName, which the next test checks.
			fastSet.ExtendedProperties["FileName"] = "sales.tdr";
			designer.GetMethod("DesignReport", Static, null, new[] { typeof(FastSet) }, null).Invoke(null, new object[] { fastSet });
			// Returns null if DesignReport opened no document of the designer's type.
			return LastDocument<DocumentForm>(designer);
		}

		private static XtraReport Report(DocumentForm designer)
		{
			// Panel is read by reflection, and its Report is the report bound to the set passed to
			// DesignReport.
			return ((DevExpress.XtraReports.UserDesigner.XRDesignPanel)designer.GetType().GetProperty("Panel").GetValue(designer, null)).Report;
		}

		[Fact]
		public void ASetWithASavedLayoutOpensInTheDesignerAndItsReportListsTheRows()
		{
			DocumentForm form = OpenInDesigner("SELECT region, amount FROM rpt_sales");
			Assert.NotNull(form);
			Assert.Equal("sales.tdr", form.FileName);
			Assert.Equal("Report Designer", form.ModuleCaption());
			string text = Path.Combine(Global.ApplicationDataDirectory, "sales.txt");
			Report(form).ExportToText(text);
			// Three rows exported to text; the test looks for the lines carrying North with 5 and
			// South with 11.
			string[] lines = File.ReadAllLines(text);
			Assert.Contains(lines, l => l.Contains("North") && l.Contains("5"));
			Assert.Contains(lines, l => l.Contains("South") && l.Contains("11"));
		}

		[Fact]
		public void ASavedReportOpensForTheViewerWithItsLayoutAndQueryButNotItsRows()
		{
			// A .tdr as the designer saves it: the set's schema with each table's query, and the layout.
			DocumentForm form = OpenInDesigner("SELECT region, amount FROM rpt_sales");
			// Clone copies the tables' schema but not their rows, so the file written below holds
			// no data. That is why the reopened table has 0 rows.
			DataSet saved = ((DataSet)Report(form).DataSource).Clone();
			// The saved file carries the query under AdapterSQL, whereas OpenInDesigner put it
			// under SQL.
			saved.Tables[0].ExtendedProperties["AdapterSQL"] = "SELECT region, amount FROM rpt_sales";
			MemoryStream layout = new MemoryStream();
			Report(form).SaveLayout(layout);
			saved.ExtendedProperties["Report"] = System.Text.Encoding.UTF8.GetString(layout.ToArray());
			string file = Path.Combine(Global.ApplicationDataDirectory, "saved.tdr");
			// WriteSchema stores the table structure in the file, so the viewer can rebuild the
			// empty table from it.
			saved.WriteXml(file, XmlWriteMode.WriteSchema);

			Type viewer = Action("DataReport.ReportViewer").Invoker.ActionType;
			XtraReport reopened = (XtraReport)viewer.GetMethod("OpenReport", Static, null, new[] { typeof(string) }, null).Invoke(null, new object[] { file });
			DataTable table = ((DataSet)reopened.DataSource).Tables["rpt_sales"];
			Assert.Equal(0, table.Rows.Count);
			Assert.Equal("SELECT region, amount FROM rpt_sales", table.ExtendedProperties["AdapterSQL"]);
			Assert.Equal("rpt_sales", reopened.DataMember);
		}

		[Fact]
		public void TheReportViewerDocumentOpensWithItsMasterDetailFormInMasterDetailMode()
		{
			ActionEntry action = Action("DataReport.ReportViewer");
			// Invoking the action both returns the new viewer and adds it to the main window's
			// documents.
			DocumentForm viewer = (DocumentForm)action.Invoker.Invoke(action);
			Assert.Equal("Quest.Toad.DataReport.ReportForm", viewer.GetType().FullName);
			Assert.Contains(viewer, Global.MainForm.Documents.Cast<DocumentForm>());
			Assert.Equal(action.Guid, viewer.Guid);
			object masterForm = viewer.GetType().GetField("masterForm", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(viewer);
			// The private flag on the viewer's master form must be false, which separates it from
			// the table browser.
			Assert.False((bool)masterForm.GetType().GetField("isTableBrowser", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(masterForm));
		}

		[Fact]
		public void AGridsRowsOpenInTheTableBrowserWithTheirQueryInItsEditor()
		{
			ActionEntry action = Action("MasterDetail.TableBrowser");
			FastTable table = new FastTable(Sales());
			table.ExtendedProperties["SQL"] = "SELECT region, amount FROM rpt_sales";
			ToadGridControl grid = new ToadGridControl();
			grid.DataSource = table;
			// The grid's private menu handler is invoked directly, with null sender and arguments,
			// as a click would.
			typeof(ToadGridControl).GetMethod("bbiOpenInTableBrowser_ItemClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { null, null });

			DocumentForm browser = LastDocument<DocumentForm>(typeof(Quest.Toad.MasterDetail.MasterDetailForm));
			Assert.Equal("Table Browser", browser.Caption);
			Assert.Equal(action.Guid, browser.Guid);
			object editor = browser.GetType().GetField("editor", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(browser);
			// The browser's editor holds the table's SQL with ";" and two newlines appended.
			Assert.Equal("SELECT region, amount FROM rpt_sales;\n\n", ((Quest.Toad.Editor.EditorControl)editor).Editor.Document.Text);
		}

		[Fact]
		public void AReportSavedInTheDesignerIsListedInTheProjectManagerFileAndReadBack()
		{
			DocumentForm form = OpenInDesigner("SELECT region, amount FROM rpt_sales");
			string file = Path.Combine(Global.ApplicationDataDirectory, "listed.tdr");
			form.DoFileSave(file);
			Assert.True(File.Exists(file));

			// The project manager file is read again from disk, so the listing shows what the save
			// itself wrote.
			ProjectContents.LoadFile(ProjectManagerSettings.Instance.CurrentPMFile);
			ProjectItem folder = ProjectContents.RootItem.ChildItems.Single(i => i.Label == "Auto Save Reports");
			Assert.IsType<ProjectTrl>(folder.Trl);
			ProjectItem report = folder.ChildItems.Single(i => i.Label == "listed.tdr");
			Assert.Equal("listed.tdr", report.Label);
			Assert.Equal("file", report.Trl.Parser.Scheme);
			// The item's TRL path leads back to the exact file that was saved.
			Assert.Equal(file, Trl.TrlParser.GetPath(report.TrlPath));
		}

		/// <summary>Copies the bundled report templates in sourceFolder as the start does (Migration).</summary>
		private static void MigrateCannedReports(string sourceFolder)
		{
			Type manager = Action("CannedReports.ShowCannedReports").Invoker.ActionType;
			manager.GetMethod("MigrateCannedReports", Static, null, new[] { typeof(string) }, null).Invoke(null, new object[] { sourceFolder });
		}

		[Fact]
		public void CannedReportsAreCopiedAndAReportTheUserChangedIsKeptOnTheNextMigration()
		{
			string source = Path.Combine(Path.GetTempPath(), "rpt_templates_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(source, "Sales"));
			// A template inside a subfolder, to show that the folder structure is kept under
			// Templates/Reports.
			File.WriteAllText(Path.Combine(Path.Combine(source, "Sales"), "totals.tdr"), "<report version=\"1\" />");
			MigrateCannedReports(source);

			// The target mirrors the source subfolder: application data, Templates, Reports,
			// Sales, totals.tdr.
			string target = Path.Combine(Path.Combine(Path.Combine(Path.Combine(Global.ApplicationDataDirectory, "Templates"), "Reports"), "Sales"), "totals.tdr");
			Assert.Equal("<report version=\"1\" />", File.ReadAllText(target));
			Assert.True(File.Exists(Path.Combine(Path.Combine(Path.Combine(Global.ApplicationDataDirectory, "Templates"), "Reports"), "reportManifest.xml")));

			// The user edits the copy and the bundled template changes to version 2. The second
			// migration must keep the edit and not overwrite it.
			File.WriteAllText(target, "<report edited=\"yes\" />");
			File.WriteAllText(Path.Combine(Path.Combine(source, "Sales"), "totals.tdr"), "<report version=\"2\" />");
			MigrateCannedReports(source);
			Assert.Equal("<report edited=\"yes\" />", File.ReadAllText(target));
		}

		[Fact]
		public void AnEmptyReportFolderStaysInTheReportsManagerTreeWithNoFilter()
		{
			Type manager = Action("CannedReports.ShowCannedReports").Invoker.ActionType;
			string source = Path.Combine(Path.GetTempPath(), "rpt_templates_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(source, "Orders"));
			File.WriteAllText(Path.Combine(Path.Combine(source, "Orders"), "open.tdr"), "<report />");
			MigrateCannedReports(source);
			// a folder the user has just made, with no report in it yet
			Directory.CreateDirectory(Path.Combine(Path.Combine(Path.Combine(Path.Combine(Global.ApplicationDataDirectory, "Templates"), "Reports"), "Orders"), "Drafts"));

			// the manager's panel (the manifest lists no window action for it: it is made as it stands)
			System.Windows.Forms.Form host = new System.Windows.Forms.Form();
			// Built with its parameterless constructor and parented to a plain form, because no
			// window action exists to make it.
			System.Windows.Forms.Control window = (System.Windows.Forms.Control)Activator.CreateInstance(manager);
			window.Parent = host;
			try
			{
				host.Show(); // its Load reads the tree
				// updateSettings makes it read the tree again, after the Drafts folder was
				// created.
				manager.GetMethod("updateSettings").Invoke(window, null); // and it reloads
				DevExpress.XtraTreeList.TreeList tree = (DevExpress.XtraTreeList.TreeList)manager.GetField("treeReports", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
				DevExpress.XtraTreeList.Nodes.TreeListNode orders = tree.Nodes.Cast<DevExpress.XtraTreeList.Nodes.TreeListNode>().Single(n => ((DirectoryInfo)n.Tag).Name == "Orders");
				// Each node's Tag is a file or a directory, so FileSystemInfo covers both. The
				// template file is listed first, then the empty folder.
				Assert.Equal(new[] { "open.tdr", "Drafts" }, orders.Nodes.Cast<DevExpress.XtraTreeList.Nodes.TreeListNode>().Select(n => ((FileSystemInfo)n.Tag).Name).ToArray());
			}
			finally
			{
				// Disposing the host also disposes the manager's panel, which is its child.
				host.Dispose();
			}
		}

		/// <summary>
		/// A pivot grid and a data report saved by their documents, opened again as the program opens
		/// files (project manager, recent files): the pivot with its rows and fields, the report with
		/// its query rerun on the current connection.
		/// </summary>
		[Fact]
		public void SavedPivotsAndReportsOpenThroughTheMainWindowWithTheirContent()
		{
			Type pivot = Action("PivotGrid.PivotGrid").Invoker.ActionType;
			ToadGridControl grid = new ToadGridControl();
			grid.DataSource = new FastTable(Sales());
			pivot.GetMethod("AnalyzeData", Static, null, new[] { typeof(IDataSourceControl) }, null).Invoke(null, new object[] { grid });
			string pivotFile = Path.Combine(Global.ApplicationDataDirectory, "sales.tpg");
			// Reset in finally, so a failing save does not leave save confirmations switched off
			// for later tests.
			Quest.Toad.Plugin.Plugin.UnitTesting = true; // no save confirmation
			try { LastDocument<DocumentForm>(pivot).DoFileSave(pivotFile); }
			finally { Quest.Toad.Plugin.Plugin.UnitTesting = false; }
			Global.MainForm.OpenFile(pivotFile);
			// The document opened from the file is the last pivot in Documents, after the one just
			// saved.
			DocumentForm reopened = LastDocument<DocumentForm>(pivot);
			Assert.Equal(pivotFile, reopened.FileName);
			PivotGridControl control = (PivotGridControl)pivot.GetProperty("PivotGrid").GetValue(reopened, null);
			Assert.Equal(23, ((DataTable)control.DataSource).Rows.Cast<DataRow>().Sum(r => Convert.ToInt32(r["amount"])));
			Assert.Equal(new[] { "region", "product", "amount" }, control.Fields.Cast<PivotGridField>().Select(f => f.FieldName).ToArray());

			ConnectMediator options = ConnectMediator.CreateInstance(Provider.Instance("MySQL").ConnectMediatorType);
			options.HostName = "127.0.0.1";
			options.UserName = "toad";
			options.Password = "toad";
			Connection connection = Provider.Connect(options);
			try
			{
				connection.Execute("DROP DATABASE IF EXISTS rpt_open");
				connection.Execute("CREATE DATABASE rpt_open");
				connection.Execute("CREATE TABLE rpt_open.rpt_sales (region VARCHAR(10), amount INT)");
				connection.Execute("INSERT INTO rpt_open.rpt_sales VALUES ('East', 3), ('West', 4)");
				string reportFile = Path.Combine(Global.ApplicationDataDirectory, "opened.tdr");
				// The report is saved before the connection is made current; the viewer runs its
				// query only when it opens the file.
				OpenInDesigner("SELECT region, amount FROM rpt_open.rpt_sales").DoFileSave(reportFile);
				// Set before OpenFile, so the opened report reruns its query on this connection.
				Global.CurrentConnection = connection;
				Global.MainForm.OpenFile(reportFile);
				DocumentForm viewer = LastDocument<DocumentForm>(Action("DataReport.ReportViewer").Invoker.ActionType);
				Assert.Equal(reportFile, viewer.FileName);
				DataTable rows = null;
				// The rows arrive after OpenFile returns. Each pass pumps messages and reads the
				// table again, until it holds rows or 30 seconds have passed.
				for (System.Diagnostics.Stopwatch wait = System.Diagnostics.Stopwatch.StartNew(); (rows == null || rows.Rows.Count == 0) && wait.Elapsed < TimeSpan.FromSeconds(30); System.Threading.Thread.Sleep(20))
				{
					System.Windows.Forms.Application.DoEvents();
					rows = ((DataSet)((XtraReport)viewer.GetType().GetProperty("Report").GetValue(viewer, null)).DataSource).Tables["rpt_sales"];
				}
				Assert.Equal(new[] { "East", "West" }, rows.Rows.Cast<DataRow>().Select(r => (string)r["region"]).ToArray());
			}
			finally
			{
				// The database is dropped in finally, so a failed assertion does not leave
				// rpt_open behind for the next run.
				connection.Execute("DROP DATABASE IF EXISTS rpt_open");
				connection.Dispose();
			}
		}
	}
}
