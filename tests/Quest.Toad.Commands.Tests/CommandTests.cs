using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Quest.Toad.ActionManagement;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;
using Quest.Toad.Editor;
using Quest.Toad.Grid;
using Quest.Toad.Gui;
using Quest.Toad.Map;
using Quest.Toad.Settings;
using Quest.Toad.Util;
using Xunit;

namespace Quest.Toad.Commands.Tests
{
	/// <summary>
	/// The commands the main window offers through its manifests, each group run through its actions
	/// as a click runs them, on a database of the test's own with the table fruit (three rows) on the
	/// MariaDB of .ci/servers (127.0.0.1:3306, toad/toad).
	/// </summary>
	public class CommandTests
	{
		private static readonly object layoutLock = new object();
		private static bool laidOut;

		private static Connection Connect(out string database)
		{
			lock (layoutLock)
			{
				if (!laidOut)
				{
					string data = Path.Combine(Path.GetTempPath(), "CommandTests-" + Guid.NewGuid().ToString("N"));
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
					laidOut = true;
				}
			}
			Provider provider = Provider.Instance("MySQL");
			ConnectMediator options = ConnectMediator.CreateInstance(provider.ConnectMediatorType);
			options.HostName = "127.0.0.1";
			options.UserName = "toad";
			options.Password = "toad";
			Connection connection = Provider.Connect(options);
			database = "toadcmd_" + Guid.NewGuid().ToString("N").Substring(0, 8);
			connection.Execute("CREATE DATABASE " + database);
			connection.Execute("CREATE TABLE " + database + ".fruit (id INT PRIMARY KEY, name VARCHAR(20), qty INT)");
			connection.Execute("INSERT INTO " + database + ".fruit VALUES (?, ?, ?), (?, ?, ?), (?, ?, ?)", 1, "apple", 5, 2, "banana", 0, 3, "cherry", 7);
			return connection;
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

		/// <summary>The main window with its manifests' menus, as the program shows it.</summary>
		private static void MainWindow(Connection connection)
		{
			if (Global.MainForm == null)
			{
				ActionManager.Init();
				new MainForm().Show();
				Global.ConnHierarchy = ConnectionHierarchy.Instance; // as the program's start does
			}
			Global.CurrentConnection = connection;
		}

		/// <summary>
		/// The item the main window's menus show for the action, clicked as the user clicks it: once
		/// the window's idle time has enabled it.
		/// </summary>
		private static void Click(string action)
		{
			ActionEntry entry = ActionManager.GetActionByName(action);
			Assert.NotNull(entry);
			BarItem item = Global.MainForm.BarManager.Items.Cast<BarItem>().First(i => UIActionEntry.GetUIActionEntry(i) != null && UIActionEntry.GetUIActionEntry(i).InvocationPoint.Action == entry);
			UIActionEntry.GetUIActionEntry(item).UpdateStatus();
			Wait(() => item.Enabled);
			Assert.True(item.Enabled, action + " is disabled");
			item.PerformClick();
		}

		private static EditorForm NewEditor(Connection connection, string text)
		{
			MainWindow(connection);
			Click("Editor.NewEditor");
			EditorForm editor = Assert.IsType<EditorForm>(Global.MainForm.ActiveDocument);
			editor.Editor.Document.Text = text;
			return editor;
		}

		/// <summary>Lets the window work (explains and searches run in the background) until done says so.</summary>
		private static void Wait(Func<bool> done)
		{
			for (DateTime until = DateTime.Now.AddSeconds(60); DateTime.Now < until && !done(); System.Threading.Thread.Sleep(50))
				Application.DoEvents();
		}

		private static IEnumerable<Control> All(Control root)
		{
			List<Control> all = new List<Control> { root };
			for (int i = 0; i < all.Count; i++)
				all.AddRange(all[i].Controls.Cast<Control>());
			return all;
		}

		/// <summary>
		/// The Editor menu's Format SQL puts each clause on a line and the keywords in upper case;
		/// Explain Plan shows the server's plan of the statement in the results; the editor's
		/// context menu sets a numbered bookmark and goes back to it.
		/// </summary>
		[Fact]
		public void TheEditorMenuFormatsExplainsAndTheBookmarksMoveTheCaret()
		{
			string database;
			Connection connection = Connect(out database);
			try
			{
				EditorForm editor = NewEditor(connection, "select id,name from " + database + ".fruit where qty>0 order by id");
				Click("Editor.FormatCode");
				Assert.Equal("SELECT id, name\nFROM " + database + ".fruit\nWHERE qty > 0\nORDER BY id", editor.Editor.Document.Text.Replace("\r\n", "\n"));

				editor.Editor.Caret.Offset = 0;
				Click("Editor.ExplainPlan");
				Func<DataTable> plan = () => All(editor).OfType<ToadGridControl>().Select(g => g.DataSource as DataTable)
					.FirstOrDefault(t => t != null && t.Columns.Contains("select_type"));
				Wait(() => plan() != null);
				DataTable rows = plan();
				Assert.NotNull(rows);
				Assert.Equal("fruit", rows.Rows[0]["table"].ToString());

				editor.Editor.Caret.Offset = editor.Editor.Document.Lines[2].StartOffset;
				BarItem set = editor.EditorControl.BarManager.Items.Cast<BarItem>().First(i => (i.Tag as string) == "Editor.SetBookmark1");
				BarItem go = editor.EditorControl.BarManager.Items.Cast<BarItem>().First(i => (i.Tag as string) == "Editor.GoToBookmark1");
				set.PerformClick();
				editor.Editor.Caret.Offset = 0;
				go.PerformClick();
				Assert.Equal(2, editor.Editor.Caret.DocumentPosition.Line);
			}
			finally
			{
				connection.Execute("DROP DATABASE IF EXISTS " + database);
				connection.Dispose();
			}
		}

		/// <summary>
		/// The keywords take the case the formatter's options file says (the file the Format SQL
		/// button's drop-down chose, in the options folder).
		/// </summary>
		[Fact]
		public void FormattingTakesTheKeywordCaseOfTheOptionsFile()
		{
			string database;
			Connection connection = Connect(out database);
			string options = Path.Combine(Global.Settings.FormatOptionsDir, Global.Settings.FormatOptionsFile);
			try
			{
				File.WriteAllText(options, "<FormatterOptions><KeywordCase>Lower</KeywordCase></FormatterOptions>");
				EditorForm editor = NewEditor(connection, "SELECT name FROM fruit WHERE id IN (1, 2)");
				Click("Editor.FormatCode");
				Assert.Equal("select name\nfrom fruit\nwhere id in (1, 2)", editor.Editor.Document.Text.Replace("\r\n", "\n"));
			}
			finally
			{
				File.WriteAllText(options, "<FormatterOptions><KeywordCase>Upper</KeywordCase></FormatterOptions>");
				connection.Execute("DROP DATABASE IF EXISTS " + database);
				connection.Dispose();
			}
		}

		/// <summary>Edit > Find and Replace > Object Search opens the search on the current connection; searching for "fru" lists the table.</summary>
		[Fact]
		public void ObjectSearchListsTheTableWhoseNameMatches()
		{
			string database;
			Connection connection = Connect(out database);
			try
			{
				MainWindow(connection);
				connection.LastSchema = database;
				Click("ObjectSearch.ObjectSearch");
				Control search = Assert.IsType<ObjectSearch.ObjectSearchForm>(Global.MainForm.ActiveDocument);
				List<Control> controls = All(search).ToList();
				controls.First(c => c.Name == "memoSearchText").Text = "fru";
				DevExpress.XtraTreeList.TreeList schemas = (DevExpress.XtraTreeList.TreeList)controls.First(c => c.Name == "treeListDatabases");
				foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in schemas.Nodes)
					node.Checked = (node.Tag as Trl.ITrl).Name == database;
				((DevExpress.XtraEditors.SimpleButton)controls.First(c => c.Name == "simpleButtonSearch")).PerformClick();
				DevExpress.XtraGrid.GridControl results = (DevExpress.XtraGrid.GridControl)controls.First(c => c.Name == "gridResults");
				Func<List<string>> names = () => ((DataTable)results.DataSource).Rows.Cast<DataRow>().Select(r => r["Name"].ToString()).ToList();
				Wait(() => names().Contains("fruit"));
				Assert.Contains("fruit", names());
			}
			finally
			{
				connection.Execute("DROP DATABASE IF EXISTS " + database);
				connection.Dispose();
			}
		}

		/// <summary>
		/// Edit > Find and Replace > Find in Files searches the .sql files of a folder for a word and
		/// lists each matching line, and how many there are, in the output window; a match opens its
		/// file with the word selected.
		/// </summary>
		[Fact]
		public void FindInFilesListsTheMatchesOfTheFolderSqlFiles()
		{
			string database;
			Connection connection = Connect(out database);
			string folder = Path.Combine(Global.ApplicationDataDirectory, database);
			try
			{
				Directory.CreateDirectory(folder);
				File.WriteAllText(Path.Combine(folder, "a.sql"), "select * from fruit;\n-- banana count\nselect count(*) from fruit where name = 'banana';\n");
				File.WriteAllText(Path.Combine(folder, "b.sql"), "update fruit set qty = 1;\n");
				File.WriteAllText(Path.Combine(folder, "c.txt"), "banana\n");
				MainWindow(connection);
				Global.MainForm.BarManager.Items.Cast<BarItem>().First(i => i.Name == "findInFilesButton").PerformClick();
				Form find = Application.OpenForms.OfType<FindReplaceFilesForm>().First(f => f.Visible);
				List<Control> controls = All(find).ToList();
				controls.First(c => c.Name == "cbFind").Text = "banana";
				controls.First(c => c.Name == "cbFolder").Text = folder;
				controls.First(c => c.Name == "cbFiles").Text = "*.sql";
				((DevExpress.XtraEditors.SimpleButton)controls.First(c => c.Name == "findButton")).PerformClick();
				ScriptResults.OutputControl output = Assert.IsType<ScriptResults.OutputControl>(Global.MainForm.FindOpenedToolWin(typeof(ScriptResults.OutputControl)));
				Func<List<string>> lines = () => All(output).OfType<ListView>().Single().Items.Cast<ListViewItem>().Select(i => i.SubItems[2].Text).ToList();
				Wait(() => lines().Count == 3);
				Assert.Equal(new[] { "-- banana count", "select count(*) from fruit where name = 'banana';", "2 matches of 'banana' found." }, lines());
				// a match double-clicked opens its file with the word selected
				Notification.OutputEventArgs match = (Notification.OutputEventArgs)All(output).OfType<ListView>().Single().Items[1].Tag;
				match.LinkHandler(output, new Notification.OutputLinkArgs(match.Text, match.LinkLocation, match.Tag));
				EditorForm opened = Assert.IsType<EditorForm>(Global.MainForm.ActiveDocument);
				Assert.Equal(new object[] { "a.sql", 2, "banana" }, new object[] { Path.GetFileName(opened.FileName), opened.Editor.Caret.DocumentPosition.Line, opened.Editor.SelectedView.SelectedText });
			}
			finally
			{
				Directory.Delete(folder, true);
				connection.Execute("DROP DATABASE IF EXISTS " + database);
				connection.Dispose();
			}
		}

		/// <summary>Help > Home Page opens the web page document on the home page's address (no network here: the address is all it gets).</summary>
		[Fact]
		public void TheHelpMenuOpensTheHomePage()
		{
			string database;
			Connection connection = Connect(out database);
			try
			{
				MainWindow(connection);
				Click("Help.OpenHomePage");
				WebBrowser.BrowserForm browser = Assert.IsType<WebBrowser.BrowserForm>(Global.MainForm.ActiveDocument);
				Assert.Equal(string.IsNullOrEmpty(Global.Settings.StartupLocation) ? ToadSettings.ToadStudioOnlineURL : Global.Settings.StartupLocation, browser.FileName);
			}
			finally
			{
				connection.Execute("DROP DATABASE IF EXISTS " + database);
				connection.Dispose();
			}
		}

		/// <summary>
		/// File > Export > Export Wizard writes the table to a CSV file (an export added on the
		/// Exports page, the Tables category with fruit checked, comma-separated with a header row, the
		/// file named on the Output page, then Finish), and File > Import > Import Wizard reads that
		/// file back into a table: the file added on the Files page (through the file dialog), its
		/// comma-separated rows previewed, the existing table chosen with its columns mapped to the
		/// file's fields by name, then Finish.
		/// </summary>
		[Fact]
		public void TheExportWizardWritesATableToACsvFileAndTheImportWizardReadsItBack()
		{
			string database;
			Connection connection = Connect(out database);
			string folder = Path.Combine(Global.ApplicationDataDirectory, database);
			string file = null;
			try
			{
				Directory.CreateDirectory(folder);
				connection.Execute("CREATE TABLE " + database + ".fruit_copy LIKE " + database + ".fruit");
				MainWindow(connection);
				connection.LastSchema = database;
				List<string> exportPages = new List<string>(), importPages = new List<string>();
				bool exportAdded = false, fruitChecked = false, headers = false, named = false, added = false, chosen = false;
				DateTime giveUp = DateTime.Now.AddMinutes(3);
				List<string> said = new List<string>();
				using (Timer timer = new Timer() { Interval = 100 })
				{
					timer.Tick += delegate
					{
						if (DateTime.Now > giveUp)
						{
							// a wizard stuck on a page is closed, so that the test fails instead of waiting
							foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
								form.BeginInvoke((Action)(() => form.DialogResult = DialogResult.Cancel));
							return;
						}
						// the form opened last (a dialog over the wizard) is answered first
						foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible).Reverse().ToList())
						{
							List<Control> controls = All(form).ToList();
							Controls.Wizard.Wizard wizard = controls.OfType<Controls.Wizard.Wizard>().FirstOrDefault();
							Action next = () =>
							{
								if (wizard.NextEnabled)
									form.BeginInvoke((Action)controls.OfType<DevExpress.XtraEditors.SimpleButton>().First(b => b.Text == "&Next >" || b.Text == "&Finish").PerformClick);
							};
							if (form is ImportExport.ExportWizard)
							{
								string page = wizard.Page.PageTitle;
								if (exportPages.Count == 0 || exportPages[exportPages.Count - 1] != page)
									exportPages.Add(page);
								if (page == "Exports" && !exportAdded)
								{
									exportAdded = true;
									form.BeginInvoke((Action)controls.OfType<DevExpress.XtraEditors.SimpleButton>().First(b => b.Name == "simpleButtonAddFile").PerformClick);
								}
								else if (page == "Objects to export" && !fruitChecked)
								{
									DevExpress.XtraEditors.CheckedListBoxControl objects = (DevExpress.XtraEditors.CheckedListBoxControl)controls.First(c => c.Name == "clbChildren");
									for (int i = 0; i < objects.Items.Count; i++)
										if (objects.Items[i].ToString() == "fruit")
										{
											objects.SetItemChecked(i, true);
											fruitChecked = true;
										}
								}
								else if (page == "Format" && !headers)
								{
									((DevExpress.XtraEditors.CheckEdit)controls.First(c => c.Name == "ceHeaderRow")).Checked = true;
									headers = true;
								}
								else if (page == "Output" && !named)
								{
									controls.First(c => c.Name == "beFolderFileName").Text = Path.Combine(folder, "fruit.csv");
									named = true;
								}
								else
									next();
								return;
							}
							if (form is ImportExport.ImportWizard)
							{
								string page = wizard.Page.PageTitle;
								if (importPages.Count == 0 || importPages[importPages.Count - 1] != page)
									importPages.Add(page);
								if (page == "Files" && !added)
								{
									added = true;
									form.BeginInvoke((Action)controls.OfType<DevExpress.XtraEditors.SimpleButton>().First(b => b.Text == "Add File...").PerformClick);
								}
								else if (page == "Target Table" && !chosen)
								{
									Doe.Components.TrlComboBoxEdit table = controls.OfType<Doe.Components.TrlComboBoxEdit>().First();
									table.SelectedIndex = table.Properties.Items.IndexOf(table.Properties.Items.Cast<object>().First(i => i.ToString() == "fruit_copy"));
									chosen = true;
								}
								else if (page != "Files" || wizard.NextEnabled)
									next();
								return;
							}
							if (form.GetType().Name == "DialogForm")
							{
								// the file dialog: the file's name typed, then Open
								ComboBox name = controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown);
								name.Text = file;
								form.BeginInvoke((Action)controls.OfType<Button>().First(b => b.Text.Replace("&", "") == "Open").PerformClick);
								return;
							}
							if (form is Gui.Confirmations.ConfirmationForm)
							{
								said.Add(string.Join(" ", controls.Where(c => c is Label || c.GetType().Name.Contains("Label")).Select(c => c.Text)));
								form.BeginInvoke((Action)controls.OfType<Button>().First(b => b.DialogResult == DialogResult.OK).PerformClick);
								return;
							}
						}
					};
					timer.Start();
					// the server's database list is cached from the tests before, without this test's database
					Cache.LiveCache.InvalidateCache(connection.SchemaTrl.Location, false);
					Click("ImportExport.ExportWizard");
					// the output file's name ends in the date suffix of the Output page
					Func<string> written = () => Directory.GetFiles(folder, "fruit*.csv").FirstOrDefault(f => File.ReadAllText(f).Contains("cherry"));
					Wait(() => written() != null && Application.OpenForms.Cast<Form>().All(f => !(f is ImportExport.ExportWizard)));
					file = written();
					Assert.True(file != null, "no file written; the export wizard showed " + string.Join(", ", exportPages) + "; said: " + string.Join(" | ", said));
					Assert.Equal(new[] { "\"id\",\"name\",\"qty\"", "1,\"apple\",5", "2,\"banana\",0", "3,\"cherry\",7" }, File.ReadAllLines(file).Select(l => l.TrimStart('\uFEFF')).ToArray());

					Click("ImportExport.ImportWizard");
					// the import's summary comes after its rows: answered here, not in a later test's wait
					Wait(() => Names(database + ".fruit_copy").Count == 3 && said.Any(s => s.Contains("Import data summary")));
				}
				Assert.Equal(new[] { "Welcome to the Export Wizard", "Exports", "Objects to export", "Format", "Columns", "Output", "Exports", "Finish" }, exportPages);
				Assert.Equal(new[] { "Import Wizard", "Files", "File Format", "Columns", "Target Table", "Files", "Finish" }, importPages);
				Assert.Equal(new[] { "apple", "banana", "cherry" }, Names(database + ".fruit_copy"));
			}
			finally
			{
				Directory.Delete(folder, true);
				connection.Execute("DROP DATABASE IF EXISTS " + database);
				connection.Dispose();
			}
		}

		/// <summary>
		/// The export wizard's Output page names a file in a folder that doesn't exist: the wizard
		/// asks whether to create it, and answered No it stays on the Output page.
		/// </summary>
		[Fact]
		public void TheExportWizardStaysOnTheOutputPageWhenItsFolderIsNotCreated()
		{
			string database;
			Connection connection = Connect(out database);
			try
			{
				MainWindow(connection);
				connection.LastSchema = database;
				List<string> pages = new List<string>(), said = new List<string>();
				bool added = false, chosen = false, named = false;
				using (Timer timer = new Timer() { Interval = 100 })
				{
					timer.Tick += delegate
					{
						Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
						List<Control> controls = form == null ? new List<Control>() : All(form).ToList();
						if (form is Gui.Confirmations.ConfirmationForm)
						{
							said.Add(string.Join(" ", controls.Where(c => c is Label || c.GetType().Name.Contains("Label")).Select(c => c.Text)));
							form.BeginInvoke((Action)controls.OfType<Button>().First(b => b.DialogResult == DialogResult.No).PerformClick);
						}
						if (!(form is ImportExport.ExportWizard))
							return;
						Controls.Wizard.Wizard wizard = controls.OfType<Controls.Wizard.Wizard>().First();
						string page = wizard.Page.PageTitle;
						if (pages.Count == 0 || pages[pages.Count - 1] != page)
							pages.Add(page);
						if (said.Count > 0)
							form.BeginInvoke((Action)(() => form.DialogResult = DialogResult.Cancel));
						else if (page == "Exports" && !added)
							form.BeginInvoke((Action)controls.OfType<DevExpress.XtraEditors.SimpleButton>().First(b => b.Name == "simpleButtonAddFile").PerformClick);
						else if (page == "Objects to export" && !chosen)
						{
							DevExpress.XtraEditors.CheckedListBoxControl objects = (DevExpress.XtraEditors.CheckedListBoxControl)controls.First(c => c.Name == "clbChildren");
							for (int i = 0; i < objects.Items.Count; i++)
								if (objects.Items[i].ToString() == "fruit")
									objects.SetItemChecked(i, chosen = true);
						}
						else if (page == "Output" && !named)
							controls.First(c => c.Name == "beFolderFileName").Text = Path.Combine(Path.Combine(Global.ApplicationDataDirectory, database), "fruit.csv");
						else if (wizard.NextEnabled)
							form.BeginInvoke((Action)controls.OfType<DevExpress.XtraEditors.SimpleButton>().First(b => b.Text == "&Next >").PerformClick);
						added |= page == "Exports";
						named |= page == "Output";
					};
					timer.Start();
					Cache.LiveCache.InvalidateCache(connection.SchemaTrl.Location, false);
					Click("ImportExport.ExportWizard");
					Wait(() => said.Count > 0 && Application.OpenForms.Cast<Form>().All(f => !(f is ImportExport.ExportWizard)));
				}
				Assert.Contains("does not exist", Assert.Single(said));
				Assert.Equal("Output", pages.Last());
				Assert.False(Directory.Exists(Path.Combine(Global.ApplicationDataDirectory, database)));
			}
			finally
			{
				connection.Execute("DROP DATABASE IF EXISTS " + database);
				connection.Dispose();
			}
		}

		/// <summary>
		/// Help > Support Bundle with a hub conf folder whose database can't be queried: the hub
		/// section is skipped and the bundle goes on to its later sections before the e-mail step.
		/// </summary>
		[Fact]
		public void TheSupportBundleGoesOnPastAHubItCannotQuery()
		{
			string database;
			Connection connection = Connect(out database);
			bool made = !Directory.Exists("conf");
			try
			{
				MainWindow(connection);
				Directory.CreateDirectory("conf");
				bool asked = false;
				using (Timer timer = new Timer() { Interval = 100 })
				{
					timer.Tick += delegate
					{
						Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal);
						Button button = form == null ? null : All(form).OfType<Button>().FirstOrDefault(b => b.DialogResult == DialogResult.OK || b.DialogResult == DialogResult.No);
						if (button == null)
							return;
						asked |= form is Gui.Confirmations.ConfirmationForm;
						form.BeginInvoke((Action)button.PerformClick);
					};
					timer.Start();
					Click("Help.SupportBundle");
					Wait(() => asked);
				}
				Control bundle = Application.OpenForms.Cast<Form>().SelectMany(All).Last(c => c is SupportBundle.ToadSupportBundleForm);
				Assert.Contains("Licensing", All(bundle).OfType<DevExpress.XtraEditors.MemoEdit>().Single().Text);
			}
			finally
			{
				if (made)
					Directory.Delete("conf");
				connection.Execute("DROP DATABASE IF EXISTS " + database);
				connection.Dispose();
			}
		}

		/// <summary>
		/// An import template run as a scheduled job runs it (the engine on the template's text, no
		/// wizard): a CSV file whose middle row is too long for the table's name column goes into the
		/// table with error rows discarded; that row is written to the discard file once, the others
		/// are imported.
		/// </summary>
		[Fact]
		public void AnImportTemplateWritesTheRowItRejectsToTheDiscardFileOnce()
		{
			string database;
			Connection connection = Connect(out database);
			string folder = Path.Combine(Global.ApplicationDataDirectory, database);
			try
			{
				Directory.CreateDirectory(folder);
				connection.Execute("CREATE TABLE " + database + ".fruit_copy LIKE " + database + ".fruit");
				MainWindow(connection);
				string file = Path.Combine(folder, "fruit.csv"), discard = Path.Combine(folder, "discard.csv");
				File.WriteAllLines(file, new[] { "id,name,qty", "4,date,1", "5,elderberry from far away,2", "6,fig,3" });
				System.Xml.XmlDocument template = new System.Xml.XmlDocument();
				System.Xml.XmlElement import = (System.Xml.XmlElement)template.AppendChild(template.CreateElement("ImportList")).AppendChild(template.CreateElement("ImportData"));
				import.SetAttribute("FormatIndex", "0");
				import.SetAttribute("FileName", file);
				import.SetAttribute("Trl", connection.TypeTrl.Location + "TABLE/" + database + "/fruit_copy");
				import.SetAttribute("ColumnNames", "True");
				import.SetAttribute("FirstDataRow", "2");
				import.SetAttribute("BlankAsNull", "False");
				import.SetAttribute("BlockInsertValue", "500");
				import.SetAttribute("DiscardFile", discard);
				// the file's fields mapped to the table's columns in order, as the wizard's Columns page maps them by name
				System.Xml.XmlNode mapping = import.AppendChild(template.CreateElement("MappingList"));
				for (int column = 0; column < 3; column++)
				{
					System.Xml.XmlElement item = (System.Xml.XmlElement)mapping.AppendChild(template.CreateElement("MappingItem"));
					item.SetAttribute("Key", column.ToString());
					item.SetAttribute("Value", column.ToString());
				}
				ImportExport.ImportEngine engine = new ImportExport.ImportEngine(template.OuterXml, false, ImportExport.EntryPointType.Automation, true);
				engine.UseCurrentConnection = false;
				engine.LoadImportObjects();
				engine.ImportNotinThread();
				Assert.Equal(new[] { "date", "fig" }, Names(database + ".fruit_copy"));
				Assert.Equal(1, File.ReadAllLines(discard).Count(l => l.Contains("elderberry")));
			}
			finally
			{
				Directory.Delete(folder, true);
				connection.Execute("DROP DATABASE IF EXISTS " + database);
				connection.Dispose();
			}
		}

		/// <summary>
		/// A DataTable handed to the export engine (a result kept in memory) is written to a CSV
		/// file, a line for each of its rows after the header; a grid's view of one, its rows that
		/// the view shows.
		/// </summary>
		[Fact]
		public void AnInMemoryTableIsExportedToACsvFile()
		{
			string database;
			Connection connection = Connect(out database);
			string folder = Path.Combine(Global.ApplicationDataDirectory, database);
			try
			{
				Directory.CreateDirectory(folder);
				MainWindow(connection);
				DataTable table = new DataTable("fruit");
				table.Columns.Add("id", typeof(int));
				table.Columns.Add("name", typeof(string));
				table.Rows.Add(1, "apple");
				table.Rows.Add(2, "banana");
				string xml = "<ExportList><Quest.Toad.ImportExport.ExportEngine>" +
					"<FileConfiguration FileFormatType=\"CommaSeperatedValues\" FileName=\"fruit\" FileOverwrite=\"True\" FileSuffix=\"\" FileDirectory=\"" + folder + Path.DirectorySeparatorChar + "\" FileExtension=\"csv\" Delimiter=\",\" QuoteChar=\"&quot;\" HeaderRow=\"True\" AlwaysQuoteString=\"False\" LineFeed=\"Windows\" Encoding=\"Unicode (UTF-8)\"/>" +
					"<Tables/><Queries/><Options/></Quest.Toad.ImportExport.ExportEngine></ExportList>";
				ImportExport.ExportEngine engine = new ImportExport.ExportEngine(xml, new object[] { table }, new int[][] { null });
				engine.BeginExportNotInThread(ImportExport.EntryPointType.Automation);

				Assert.False(engine.HadError);
				string[] lines = File.ReadAllLines(Path.Combine(folder, "fruit.csv"));
				Assert.Equal(3, lines.Length);
				Assert.Contains("apple", lines[1]);
				Assert.Contains("banana", lines[2]);

				// a grid bound to a table hands on a view of it, with the grid's filter
				engine = new ImportExport.ExportEngine(xml, new object[] { new DataView(table, "id = 2", null, DataViewRowState.CurrentRows) }, new int[][] { null });
				engine.BeginExportNotInThread(ImportExport.EntryPointType.Automation);
				lines = File.ReadAllLines(Path.Combine(folder, "fruit.csv"));
				Assert.Equal(2, lines.Length);
				Assert.Contains("banana", lines[1]);
			}
			finally
			{
				Directory.Delete(folder, true);
				connection.Execute("DROP DATABASE IF EXISTS " + database);
				connection.Dispose();
			}
		}

		/// <summary>
		/// Debug > Toggle Breakpoint on a line of a routine in the editor: the debugger finds the
		/// routine and, its tables and routines not being on the server yet, offers to create them
		/// (the server-side objects' dialog with their script); declined, the breakpoint is kept on
		/// the routine's line, not set on the server.
		/// </summary>
		[Fact]
		public void TheDebugMenuOffersTheDebuggerObjectsForABreakpointInARoutine()
		{
			string database;
			Connection connection = Connect(out database);
			try
			{
				MainWindow(connection);
				connection.LastSchema = database;
				connection.Execute("CREATE PROCEDURE " + database + ".add_fruit(IN p_id INT)\nBEGIN\n  DECLARE v INT DEFAULT 0;\n  SET v = p_id * 2;\nEND");
				EditorForm editor = NewEditor(connection, "CREATE PROCEDURE add_fruit(IN p_id INT)\nBEGIN\n  DECLARE v INT DEFAULT 0;\n  SET v = p_id * 2;\nEND");
				editor.Editor.Caret.Offset = editor.Editor.Document.Lines[3].StartOffset;
				// the editor finds the routine it shows when it parses its text (its parse shortcut; opening a file or choosing a database parse too)
				editor.Parse();
				string script = null;
				bool okShown = false;
				using (Timer timer = new Timer() { Interval = 100 })
				{
					timer.Tick += delegate
					{
						Form form = Application.OpenForms.OfType<ServerSideObject.ServerSideObjectForm>().FirstOrDefault(f => f.Visible);
						if (form != null && script == null)
						{
							script = All(form).OfType<TextBox>().First(t => t.Multiline).Text;
							// the OK button shows within its row (it was placed right of the row's edge)
							Button ok = All(form).OfType<Button>().First(b => b.DialogResult == DialogResult.OK);
							okShown = ok.Parent.ClientRectangle.Contains(ok.Bounds);
							form.BeginInvoke((Action)(() => form.DialogResult = DialogResult.Cancel));
						}
					};
					timer.Start();
					Click("Debugger.ToggleBreakpoint");
					Wait(() => script != null);
				}
				Assert.Contains("CREATE TABLE lorlefen.DEBUGBREAKPOINTS", script);
				Assert.True(okShown);
				Debugger.Breakpoint breakpoint = Assert.Single(Debugger.DebugClient.GetBreakpoints());
				Assert.Equal(new object[] { "add_fruit", 3, Debugger.BreakpointState.Unset }, new object[] { breakpoint.Location.CodeTrl.Name, breakpoint.Location.Line, breakpoint.BreakpointState });
			}
			finally
			{
				connection.Execute("DROP DATABASE IF EXISTS " + database);
				connection.Dispose();
			}
		}

		private delegate void SimpleButtonClick();

		/// <summary>The names in the table, by id, read on a connection of the test's own: the program's connection
		/// is the import's, on the import's thread.</summary>
		private static List<string> Names(string table)
		{
			List<string> names = new List<string>();
			using (MySql.Data.MySqlClient.MySqlConnection own = new MySql.Data.MySqlClient.MySqlConnection("Server=127.0.0.1;Port=3306;User ID=toad;Password=toad"))
			{
				own.Open();
				using (IDataReader reader = new MySql.Data.MySqlClient.MySqlCommand("SELECT name FROM " + table + " ORDER BY id", own).ExecuteReader())
					while (reader.Read())
						names.Add(reader.GetString(0));
			}
			return names;
		}
	}
}
