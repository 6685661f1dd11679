using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel.Design.Serialization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Serialization;
using System.Xml;
using System.Xml.Serialization;
using Quest.FastData;
using Quest.Toad.Automation;
using Quest.Toad.ActionManagement;
using Quest.Toad.Automation.Document;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;
using Quest.Toad.Editor;
using Quest.Toad.Gui;
using Quest.Toad.Map;
using Quest.Toad.Settings;
using Quest.Toad.Util;
using Quest.Toad.Workflow;
using Quest.Toad.Workflow.Activities;
using Quest.Toad.Workflow.Activities.Database;
using Xunit;

namespace Quest.Toad.Automation.Tests
{
	/// <summary>
	/// Automation scripts as the script designer saves them (the loader's markup of the step tree
	/// in a script document), run by the engine the automation window runs them with, on the
	/// MariaDB of .ci/servers (127.0.0.1:3306, toad/toad) in a database of the test's own.
	/// </summary>
	public class AutomationScriptTests : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), "auto-" + Guid.NewGuid().ToString("N"));
		private readonly string database = "auto_" + Guid.NewGuid().ToString("N").Substring(0, 8);

		public AutomationScriptTests()
		{
			LayOut();
			Directory.CreateDirectory(folder);
			Sql("CREATE DATABASE " + database);
		}

		public void Dispose()
		{
			// The connections a step's export opened from the connection manager.
			foreach (Connection connection in Global.Connections.ToArray())
				connection.Close();
			Sql("DROP DATABASE IF EXISTS " + database);
		}

		private static bool laidOut;
		private static ConnectMediator mariaDb;

		/// <summary>
		/// Settings and licence state of a first start, the main window (the steps show as its
		/// background tasks), the MySQL plug-in as the build lays it out and a MariaDB connection
		/// in the connection manager.
		/// </summary>
		private static void LayOut()
		{
			if (laidOut)
				return;
			laidOut = true;
			string data = Path.Combine(Path.GetTempPath(), "AutoTests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(data);
			Global.ApplicationDataDirectory = data;
			Global.CommandLineArguments = new CommandLineArguments(new string[0]);
			ToadSettings settings = new ToadSettings();
			settings.SetupDefaults();
			Global.Settings = settings;
			MapValidation.Initialize();
			Global.AssemblyLoader.LoadAssembly(typeof(Connection).Assembly.Location, true);
			foreach (string name in new[] { "MySQL", "Core", "Automation" })
			{
				string plugin = Path.Combine(Global.LazyLoadedPluginDirectory.Replace('\\', Path.DirectorySeparatorChar), name);
				Directory.CreateDirectory(plugin);
				foreach (string file in Directory.GetFiles(BuiltFolder(name), "*", SearchOption.AllDirectories))
				{
					string copy = Path.Combine(plugin, file.Substring(BuiltFolder(name).Length + 1));
					Directory.CreateDirectory(Path.GetDirectoryName(copy));
					File.Copy(file, copy, true);
				}
			}
			Provider provider = Provider.Instance("MySQL");
			Global.ConnHierarchy = ConnectionHierarchy.Instance;
			ActionManager.Init();
			if (Global.MainForm == null)
				new MainForm();
			mariaDb = ConnectMediator.CreateInstance(provider.ConnectMediatorType);
			mariaDb.HostName = "127.0.0.1";
			mariaDb.UserName = "toad";
			mariaDb.Password = "toad";
			// kept (as with Save password ticked): the connection manager of the start's layout
			// tracks the tests' connections, and closing one forgets an unsaved password
			mariaDb.SavePassword = true;
			Global.ConnHierarchy.FindGroup(provider.ConnectMediatorType).Add(new ConnHostNode(mariaDb));
		}

		/// <summary>
		/// The main window shown, without the object palette of the start's layout: it refreshes the
		/// current connection on a timer, and a step's closed connection made it throw in the waits.
		/// </summary>
		private static void ShowMainWindow()
		{
			Global.MainForm.Show();
			Global.MainForm.CloseToolWindow(ActionManager.GetActionByName("DatabaseBrowser.ObjectPalette").Guid);
		}

		/// <summary>out/Plugins/&lt;name&gt; of the checkout the tests were built in.</summary>
		private static string BuiltFolder(string name)
		{
			for (DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
			{
				string path = Path.Combine(Path.Combine(Path.Combine(dir.FullName, "out"), "Plugins"), name);
				if (Directory.Exists(path))
					return path;
			}
			throw new DirectoryNotFoundException("out/Plugins/" + name);
		}

		private static void Sql(string sql)
		{
			using (Connection connection = Provider.Connect(mariaDb))
				connection.Execute(sql);
		}

		private FastTable Query(string sql)
		{
			FastTable table = new FastTable();
			using (Connection connection = Provider.Connect(mariaDb))
				connection.Adapter(sql).Fill(table);
			return table;
		}

		/// <summary>The connection as the steps' connection editor picks it from the connection manager.</summary>
		private static ConnectionDescription MariaDbDescription()
		{
			Grouping.Node node = Global.ConnHierarchy.Find(mariaDb);
			return new ConnectionDescription(node.GroupPathFull, mariaDb.DescriptionLong, Provider.ConnectionTrl(mariaDb));
		}

		/// <summary>
		/// Saves the steps as the automation window saves a script: the loader's markup of the
		/// tree (class Automation.Workflow1, the description step first) inside a script document.
		/// </summary>
		private string Save(params Activity[] steps)
		{
			ToadAutomationScript script = new ToadAutomationScript();
			script.Name = "Workflow1";
			DefaultDescriptionActivity description = new DefaultDescriptionActivity();
			description.Name = "Description";
			script.Activities.Add(description);
			foreach (Activity step in steps)
				script.Activities.Add(step);
			script.SetValue(WorkflowMarkupSerializer.XClassProperty, "Automation.Workflow1");
			MemoryStream stream = new MemoryStream();
			XmlTextWriter xmlWriter = new XmlTextWriter(stream, Encoding.Unicode);
			DesignerSerializationManager manager = new DesignerSerializationManager();
			using (manager.CreateSession())
			{
				new WorkflowMarkupSerializer().Serialize(manager, xmlWriter, script);
				Assert.Empty(manager.Errors);
			}
			xmlWriter.Flush();
			string file = Path.Combine(folder, "script.tas");
			ScriptDocument document = new ScriptDocument();
			document.Xoml = new XomlDocument();
			document.Xoml.Name = "script.xoml";
			document.Xoml.Source = Encoding.Unicode.GetString(stream.ToArray()).TrimStart('\uFEFF');
			using (XmlTextWriter writer = new XmlTextWriter(file, Encoding.Unicode))
				new XmlSerializer(typeof(ScriptDocument)).Serialize(writer, document);
			return file;
		}

		/// <summary>
		/// Runs a saved script as the automation window runs one (its markup written out beside
		/// it, the engine with a workflow service) and waits for the engine's end message.
		/// </summary>
		private static string Run(string scriptFile, out ToadWorkflowService service)
		{
			Exception fault;
			return Run(scriptFile, out service, out fault);
		}

		private static string Run(string scriptFile, out ToadWorkflowService service, out Exception fault)
		{
			Exception stop = null;
			ScriptDocument document;
			using (FileStream fs = new FileStream(scriptFile, FileMode.Open))
				document = (ScriptDocument)new XmlSerializer(typeof(ScriptDocument)).Deserialize(fs);
			string xoml = Path.Combine(Path.GetDirectoryName(scriptFile), document.Xoml.Name);
			File.WriteAllText(xoml, document.Xoml.Source);
			string result = null;
			string buildError = null;
			using (ManualResetEvent done = new ManualResetEvent(false))
			using (Engine engine = new Engine())
			{
				// The engine's own handlers (its end message) come first; these follow them.
				engine.Complete += e => result = e.Message;
				engine.Runtime.WorkflowCompleted += (sender, e) => done.Set();
				engine.Runtime.WorkflowTerminated += (sender, e) => { stop = e.Exception; done.Set(); };
				engine.BuildFailed += e => { buildError = e.Message; done.Set(); };
				service = new ToadWorkflowService();
				engine.Run(xoml, service);
				// A script that fails validation is not started: the engine logs why and ends there.
				Assert.True(service.ExecutionStatus != ExecuteStatus.NotExecuted, string.Join("\n", service.GetMessages()));
				// The window's log is written on the UI thread, so the wait keeps it running.
				DateTime end = DateTime.Now.AddSeconds(60);
				while (!done.WaitOne(20) && DateTime.Now < end)
					System.Windows.Forms.Application.DoEvents();
				Assert.True(done.WaitOne(0), "the script did not end:\n" + string.Join("\n", service.GetMessages()));
			}
			Assert.Null(buildError);
			fault = stop;
			return result;
		}

		private static ExecuteToEditorActivity SqlStep(string name, string sql, string resultFile)
		{
			ExecuteToEditorActivity step = new ExecuteToEditorActivity();
			step.Name = name;
			step.ConnectionDescription = MariaDbDescription();
			step.SqlScript = sql;
			step.EditorFileName = resultFile;
			return step;
		}

		private static CopyFileActivity CopyStep(string name, string source, string destinationFolder, string destinationFile)
		{
			CopyFileActivity step = new CopyFileActivity();
			step.Name = name;
			step.SourceFileName = source;
			step.DestinationFolder = destinationFolder;
			step.DestinationFileName = destinationFile;
			return step;
		}

		private static VariableActivity VariableStep(string name, string variable, string value)
		{
			VariableActivity step = new VariableActivity();
			step.Name = name;
			step.Variable_Name = variable;
			step.Variable_Value = value;
			return step;
		}

		private static VariableIfElseBranchActivity Branch(string name, string condition, params Activity[] steps)
		{
			VariableIfElseBranchActivity branch = new VariableIfElseBranchActivity(name);
			branch.Condition = condition;
			foreach (Activity step in steps)
				branch.Activities.Add(step);
			return branch;
		}

		/// <summary>A table of the test's database with two rows, made on the test's own connection.</summary>
		private void Orders()
		{
			using (Connection connection = Provider.Connect(mariaDb))
			{
				connection.Execute("CREATE TABLE " + database + ".orders (id INT PRIMARY KEY, note VARCHAR(20))");
				connection.Execute("INSERT INTO " + database + ".orders VALUES (1, 'first'), (2, 'second')");
			}
		}

		private string[] Notes()
		{
			return Query("SELECT note FROM " + database + ".orders ORDER BY id").Rows.Cast<FastRow>().Select(r => r[0].ToString()).ToArray();
		}

		/// <summary>
		/// The automation window (from the manifest's action) opens a new script in its designer; a
		/// copy step dropped from the toolbox on the designer's view joins the script, selected in
		/// the property grid, where its settings are made. The script saved, reopened and run copies.
		/// </summary>
		[Fact]
		public void AStepDroppedOnTheDesignerIsSavedAndRuns()
		{
			string source = Path.Combine(folder, "notes.txt");
			File.WriteAllText(source, "designed");
			string saved = Path.Combine(folder, "designed.tas");
			ActionEntry entry = ActionManager.GetActionByName("Automation.ToadAutomation");
			ShowMainWindow();
			AutomationForm form = (AutomationForm)DocumentForm.CreateDocument(entry.Invoker.ActionType, null);
			try
			{
				form.Show();
				System.Windows.Forms.Application.DoEvents();
				CopyFileActivity step = (CopyFileActivity)Drop(form, typeof(CopyFileActivity));
				Workflow.UI.Designer designer = Designer(form);
				ListBox view = designer.View.Controls.OfType<ListBox>().Single();
				Assert.Equal(new[] { "Script", step.Name }, view.Items.Cast<string>().ToArray());
				TypeDescriptor.GetProperties(step)["SourceFileName"].SetValue(step, source);
				TypeDescriptor.GetProperties(step)["DestinationFolder"].SetValue(step, Path.Combine(folder, "out"));
				TypeDescriptor.GetProperties(step)["DestinationFileName"].SetValue(step, "copy.txt");
				form.DoFileSave(saved);
				Assert.False(form.IsModified);
				form.DoFileOpen(saved);
				Assert.Equal(new[] { "Script", step.Name }, designer.View.Controls.OfType<ListBox>().Single().Items.Cast<string>().ToArray());
			}
			finally
			{
				form.Close();
			}

			ToadWorkflowService service;
			Exception fault;
			string result = Run(saved, out service, out fault);
			Assert.True(result == "Done", fault + "\n" + string.Join("\n", service.GetMessages()));
			Assert.Equal("designed", File.ReadAllText(Path.Combine(folder, "out", "copy.txt")));
		}

		private static Workflow.UI.Designer Designer(AutomationForm form)
		{
			return (Workflow.UI.Designer)typeof(AutomationForm).GetField("uiDesigner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		/// <summary>A step dragged from the toolbox and dropped below the designer's last one: it is selected.</summary>
		private static Activity Drop(AutomationForm form, Type activity)
		{
			BindingFlags own = BindingFlags.NonPublic | BindingFlags.Instance;
			Workflow.UI.Toolbox toolbox = (Workflow.UI.Toolbox)typeof(AutomationForm).GetField("toolbox", own).GetValue(form);
			ToolboxItem item = (ToolboxItem)typeof(Workflow.UI.Toolbox).GetMethod("GetToolboxItem", BindingFlags.NonPublic | BindingFlags.Static, null, new[] { typeof(Type) }, null)
				.Invoke(null, new object[] { activity });
			ListBox view = Designer(form).View.Controls.OfType<ListBox>().Single();
			System.Drawing.Point below = view.PointToScreen(new System.Drawing.Point(5, view.Height - 5));
			typeof(Control).GetMethod("OnDragDrop", own).Invoke(view, new object[] { new DragEventArgs((IDataObject)toolbox.SerializeToolboxItem(item), 0, below.X, below.Y, DragDropEffects.Copy, DragDropEffects.Copy) });
			return (Activity)Designer(form).PropertyGrid.SelectedObject;
		}

		/// <summary>
		/// Two Execute Script steps dropped on the designer take their SQL in their Properties tab:
		/// one from a .sql file whose path is typed with "Link SQL file" ticked (the path stays when
		/// the step is shown again), one typed key by key into the SQL editor once its link is taken
		/// off (the editor stayed read-only from the linked file). The SQL part keeps the room its
		/// panel's designer gave it (Mono left its size in designer units while the panel grew with
		/// the font, and the editor shrank to a sliver). The script saved and run executes both.
		/// </summary>
		[Fact]
		public void ExecuteScriptStepsTakeSqlTypedIntoTheirEditorOrFromALinkedFileAndRun()
		{
			Sql("CREATE TABLE " + database + ".fruit (name VARCHAR(20))");
			Sql("INSERT INTO " + database + ".fruit VALUES ('apple'), ('pear'), ('plum')");
			string linkedSql = Path.Combine(folder, "fruit.sql");
			File.WriteAllText(linkedSql, "select count(*) from " + database + ".fruit");
			string typedSql = "select count(*) from " + database + ".fruit where name <> 'pear'";
			string saved = Path.Combine(folder, "fruit.tas");
			ShowMainWindow();
			AutomationForm form = (AutomationForm)DocumentForm.CreateDocument(ActionManager.GetActionByName("Automation.ToadAutomation").Invoker.ActionType, null);
			try
			{
				form.Show();
				System.Windows.Forms.Application.DoEvents();
				ListBox view = Designer(form).View.Controls.OfType<ListBox>().Single();
				Control tab = (Control)typeof(AutomationForm).GetField("tabProperties", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
				SelectDataActivity linked = (SelectDataActivity)Drop(form, typeof(SelectDataActivity));
				SelectDataActivity typed = (SelectDataActivity)Drop(form, typeof(SelectDataActivity));
				foreach (SelectDataActivity step in new[] { linked, typed })
				{
					view.SelectedIndex = view.Items.IndexOf(step.Name);
					System.Windows.Forms.Application.DoEvents();
					TypeDescriptor.GetProperties(step)["ConnectionDescription"].SetValue(step, MariaDbDescription());
					((CheckBox)Descendants(tab).Single(c => c.Name == "chkeLinkFile")).Checked = true;
					DevExpress.XtraEditors.TextEdit file = (DevExpress.XtraEditors.TextEdit)Descendants(tab).Single(c => c.Name == "cmbeeSqlFile");
					file.Focus();
					foreach (char key in linkedSql)
						file.SelectedText = key.ToString();
					Until(() => step.SqlScript == linkedSql);
				}
				view.SelectedIndex = 0;
				view.SelectedIndex = view.Items.IndexOf(typed.Name);
				System.Windows.Forms.Application.DoEvents();
				Control panel = tab.Controls[0];
				Assert.Equal(linkedSql, Descendants(panel).Single(c => c.Name == "cmbeeSqlFile").Text);
				((CheckBox)Descendants(panel).Single(c => c.Name == "chkeLinkFile")).Checked = false;
				Control editor = Descendants(panel).Single(c => c.Name == "ecSqlText");
				RichTextBox box = Descendants(editor).OfType<RichTextBox>().Single();
				box.Focus();
				box.SelectAll();
				foreach (char key in typedSql)
					typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { Message.Create(box.Handle, 0x0102 /* WM_CHAR */, (IntPtr)key, IntPtr.Zero) });
				Until(() => typed.SqlScript == typedSql);
				// designed at a font 6 pixels wide: the panel 742 wide, its SQL part the first 374 of it
				Control sqlPart = editor.Parent;
				float scale = ((ContainerControl)panel).CurrentAutoScaleDimensions.Width / 6;
				Assert.InRange(panel.ClientSize.Width - sqlPart.Right, (742 - 374) * scale - 2, (742 - 374) * scale + 2);
				form.DoFileSave(saved);
			}
			finally
			{
				form.IsModified = false;
				form.Close();
			}

			ToadWorkflowService service;
			Exception fault;
			string result = Run(saved, out service, out fault);
			Assert.True(result == "Done", fault + "\n" + string.Join("\n", service.GetMessages()));
			Assert.Equal(2, service.GetMessages().Count(m => m.Contains("Script execution complete")));
		}

		/// <summary>
		/// An Execute Script step's connection picker: its "..." button drops down the connection
		/// tree (it opened nothing), and the second connection of the group chosen there becomes
		/// the step's connection, which the saved script runs on (the run took the group's first).
		/// </summary>
		[Fact]
		public void AStepsConnectionChosenInItsPickerIsSavedAndRunOn()
		{
			Sql("CREATE TABLE " + database + ".fruit (name VARCHAR(20))");
			ConnectMediator second = ConnectMediator.CreateInstance(mariaDb.GetType());
			second.HostName = "127.0.0.1";
			second.UserName = second.Password = "toad";
			second.SavePassword = true;
			second.Database = database;
			Grouping.Node node = new ConnHostNode(second);
			Global.ConnHierarchy.FindGroup(second.GetType()).Add(node);
			string saved = Path.Combine(folder, "picked.tas");
			ShowMainWindow();
			AutomationForm form = (AutomationForm)DocumentForm.CreateDocument(ActionManager.GetActionByName("Automation.ToadAutomation").Invoker.ActionType, null);
			try
			{
				form.Show();
				System.Windows.Forms.Application.DoEvents();
				SelectDataActivity step = (SelectDataActivity)Drop(form, typeof(SelectDataActivity));
				System.Windows.Forms.Application.DoEvents();
				TypeDescriptor.GetProperties(step)["SqlScript"].SetValue(step, "select count(*) from fruit");
				Control tab = (Control)typeof(AutomationForm).GetField("tabProperties", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
				DevExpress.XtraEditors.PopupContainerEdit box = Descendants(Descendants(tab).Single(c => c.Name == "DBConnectionComboBox")).OfType<DevExpress.XtraEditors.PopupContainerEdit>().Single();
				Descendants(box).OfType<Button>().Single().PerformClick();
				Assert.True(box.IsPopupOpen);
				DevExpress.XtraTreeList.TreeList tree = Descendants(box.Properties.PopupControl).OfType<DevExpress.XtraTreeList.TreeList>().Single();
				tree.FocusedNode = ConnectionFormUtils.FindTreeNode(tree.Nodes, node);
				Assert.False(box.IsPopupOpen);
				Assert.Equal(second.DescriptionLong, step.ConnectionDescription.Description);
				form.DoFileSave(saved);
			}
			finally
			{
				form.IsModified = false;
				form.Close();
			}

			ToadWorkflowService service;
			Exception fault;
			string result = Run(saved, out service, out fault);
			node.Parent.Remove(node);
			Assert.True(result == "Done", fault + "\n" + string.Join("\n", service.GetMessages()));
			Assert.Contains("Connection to: " + second.DescriptionLong, service.GetMessages());
		}

		/// <summary>Waits, the window's messages running, until the condition holds (the steps' SQL is saved a second after the last key).</summary>
		private static void Until(Func<bool> condition)
		{
			DateTime end = DateTime.Now.AddSeconds(20);
			while (!condition() && DateTime.Now < end)
				System.Windows.Forms.Application.DoEvents();
			Assert.True(condition());
		}

		/// <summary>
		/// Window > Query, Report and Automate with an editor, a report designer and an automation
		/// window open: each brings its group's document to the front.
		/// </summary>
		[Fact]
		public void WindowQueryReportAndAutomateBringTheirGroupsDocumentToTheFront()
		{
			ShowMainWindow();
			ActionEntry report = ActionManager.GetActionByName("DataReport.DataReport");
			DocumentForm editor = (DocumentForm)ActionManager.GetActionByName("Editor.NewEditor").Invoker.Invoke((object)Global.MainForm);
			DocumentForm designer = (DocumentForm)report.Invoker.Invoke(report);
			DocumentForm automation = DocumentForm.CreateDocument(ActionManager.GetActionByName("Automation.ToadAutomation").Invoker.ActionType, null);
			try
			{
				foreach (Tuple<string, DocumentForm> window in new[] { Tuple.Create("Query", editor), Tuple.Create("Automate", automation), Tuple.Create("Report", designer), Tuple.Create("Query", editor) })
				{
					ActionManager.GetActionByName("Layout." + window.Item1 + "DocumentGroup").Invoker.Invoke((object)Global.MainForm);
					Assert.Same(window.Item2, Global.MainForm.ActiveDocument);
				}
			}
			finally
			{
				foreach (DocumentForm document in new[] { editor, designer, automation })
				{
					document.IsModified = false;
					Global.MainForm.CloseDocument(document);
				}
			}
		}

		/// <summary>
		/// A saved script (relative paths, as a new script has them) opened as the program opens
		/// files (File > Open, recent files): its copy step's source typed key by key into the
		/// step's file box stays as typed, the script saves it relative to its folder, and the
		/// script run copies. Each key made the path relative as it was typed ('/tmp' became
		/// '../..' and the caret went astray), and the file box ended in a path that did not exist.
		/// </summary>
		[Fact]
		public void ACopyStepTypedIntoAScriptOpenedFromItsFileIsSavedRelativeAndCopies()
		{
			string source = Path.Combine(folder, "files", "a.txt");
			Directory.CreateDirectory(Path.GetDirectoryName(source));
			File.WriteAllText(source, "typed");
			string script = Save(CopyStep("Copy_1", string.Empty, Path.Combine(folder, "out"), "copy.txt"));
			ShowMainWindow();
			Global.MainForm.OpenFile(script);
			AutomationForm form = (AutomationForm)Global.MainForm.ActiveDocument;
			try
			{
				Workflow.UI.Designer designer = (Workflow.UI.Designer)typeof(AutomationForm).GetField("uiDesigner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
				designer.View.Controls.OfType<ListBox>().Single().SelectedIndex = 1;
				System.Windows.Forms.Application.DoEvents();
				DevExpress.XtraEditors.TextEdit box = (DevExpress.XtraEditors.TextEdit)Descendants(form).Single(c => c.Name == "beSourceFile");
				box.Focus();
				foreach (char key in source)
					box.SelectedText = key.ToString();
				Assert.Equal(source, box.Text);
				form.DoFileSave(script);
			}
			finally
			{
				form.IsModified = false;
				form.Close();
			}
			ScriptDocument document;
			using (FileStream fs = new FileStream(script, FileMode.Open))
				document = (ScriptDocument)new XmlSerializer(typeof(ScriptDocument)).Deserialize(fs);
			Assert.Contains("SourceFileName=\"" + Path.Combine("files", "a.txt") + "\"", document.Xoml.Source);

			ToadWorkflowService service;
			Exception fault;
			string result = Run(script, out service, out fault);
			Assert.True(result == "Done", fault + "\n" + string.Join("\n", service.GetMessages()));
			Assert.Equal("typed", File.ReadAllText(Path.Combine(folder, "out", "copy.txt")));
		}

		private static IEnumerable<Control> Descendants(Control control)
		{
			foreach (Control child in control.Controls)
			{
				yield return child;
				foreach (Control descendant in Descendants(child))
					yield return descendant;
			}
		}

		[Fact]
		public void ASavedScriptRunsItsQueryOnMariaDbIntoAResultFileAndCopiesAFile()
		{
			Orders();
			string source = Path.Combine(folder, "notes.txt");
			File.WriteAllText(source, "automation");
			string script = Save(
				SqlStep("Execute_1", "SELECT note FROM " + database + ".orders ORDER BY id", Path.Combine(folder, "orders.tsr")),
				CopyStep("Copy_1", source, Path.Combine(folder, "copies"), "copy.txt"));

			ToadWorkflowService service;
			Exception fault;
			string result = Run(script, out service, out fault);

			Assert.True(result == "Done", fault + "\n" + string.Join("\n", service.GetMessages()));
			Assert.Empty(service.GetExceptions());
			// The result file opens as the editor opens it: the statement and its rows.
			List<CommandResult> results;
			string text, language;
			using (Connection connection = Provider.Connect(mariaDb))
			{
				IDbConnection db = connection.Db(ConnectionType.Standard);
				try
				{
					ToadEditorFormat.OpenFile(connection, db, Path.Combine(folder, "orders.tsr"), out results, out text, out language, null);
				}
				finally
				{
					connection.Release(db);
				}
			}
			Assert.Contains("SELECT note FROM", text);
			FastTable rows = (FastTable)results.Single(r => r.Result is FastTable).Result;
			Assert.Equal(new[] { "first", "second" }, rows.Rows.Cast<FastRow>().Select(r => r[0].ToString()).ToArray());
			Assert.Equal("automation", File.ReadAllText(Path.Combine(folder, "copies", "copy.txt")));
		}

		/// <summary>
		/// Without a licence the program runs SQL read-only: a script's INSERT is refused. A step
		/// set to stop on error ends the run there; one set to continue logs the error and the
		/// next step runs.
		/// </summary>
		[Fact]
		public void AFailingStepStopsTheScriptOrIsPassedByAsItsErrorSettingSays()
		{
			Orders();
			string source = Path.Combine(folder, "notes.txt");
			File.WriteAllText(source, "automation");
			string copies = Path.Combine(folder, "copies");

			ExecuteToEditorActivity insert = SqlStep("Execute_1", "INSERT INTO " + database + ".orders VALUES (3, 'third')", Path.Combine(folder, "insert.tsr"));
			insert.OnError = ErrorAction.stopOnError;
			ToadWorkflowService service;
			Exception fault;
			Assert.Equal("Failed", Run(Save(insert, CopyStep("Copy_1", source, copies, "stopped.txt")), out service, out fault));
			Assert.Contains("read only mode", fault.InnerException.Message);
			Assert.StartsWith("Execute_1 - ", service.GetExceptions()[0].Message);
			Assert.Contains(service.GetExceptions(), e => e.Message.Contains("read only mode"));
			Assert.False(File.Exists(Path.Combine(copies, "stopped.txt")));

			insert.OnError = ErrorAction.continueOnError;
			Assert.Equal("Done", Run(Save(insert, CopyStep("Copy_1", source, copies, "continued.txt")), out service, out fault));
			Assert.StartsWith("Execute_1 - ", service.GetIgnoreExceptions().Single().Message);
			Assert.True(File.Exists(Path.Combine(copies, "continued.txt")));
			Assert.Equal(new[] { "first", "second" }, Notes());
		}

		[Fact]
		public void AnIfElseRunsTheFirstBranchWhoseConditionHoldsOnTheScriptsVariable()
		{
			string first = Path.Combine(folder, "first.txt");
			string second = Path.Combine(folder, "second.txt");
			File.WriteAllText(first, "one");
			File.WriteAllText(second, "two");
			string output = Path.Combine(folder, "out");

			VariableIfElseActivity ifElse = new VariableIfElseActivity();
			ifElse.Name = "IfElse_1";
			ifElse.Activities.Add(Branch("Branch_1", "#count# = 1", CopyStep("Copy_1", first, output, "chosen.txt")));
			ifElse.Activities.Add(Branch("Branch_2", "#count# = 2", CopyStep("Copy_2", second, output, "chosen.txt")));
			ifElse.Activities.Add(Branch("Branch_3", "#count# > 0", CopyStep("Copy_3", first, output, "otherwise.txt")));

			ToadWorkflowService service;
			Exception fault;
			string result = Run(Save(VariableStep("Variable_1", "count", "2"), ifElse), out service, out fault);

			Assert.True(result == "Done", fault + "\n" + string.Join("\n", service.GetMessages()));
			Assert.Equal("two", File.ReadAllText(Path.Combine(output, "chosen.txt")));
			Assert.False(File.Exists(Path.Combine(output, "otherwise.txt")));
		}

		private static FindAndReplaceFileActivity FindAndReplaceStep(string name, string source, string find, string replace, string destinationFolder, string destinationFile)
		{
			FindAndReplaceFileActivity step = new FindAndReplaceFileActivity();
			step.Name = name;
			FindAndReplaceDescription description = step.Descriptions[0];
			description.SourceFileName = source;
			description.Find = find;
			description.Replace = replace;
			description.DestinationFolder = destinationFolder;
			description.DestinationFileName = destinationFile;
			return step;
		}

		/// <summary>
		/// A find and replace step set to move, whose result can't be written (its destination
		/// folder doesn't exist): the source stays. It was deleted before the write, and its text
		/// was lost.
		/// </summary>
		[Fact]
		public void AMoveThatCannotWriteItsResultKeepsTheSource()
		{
			string source = Path.Combine(folder, "notes.txt");
			File.WriteAllText(source, "hello world");
			FindAndReplaceFileActivity step = FindAndReplaceStep("Replace_1", source, "world", "there", Path.Combine(folder, "missing"), "notes.txt");
			step.Descriptions[0].Move = true;

			ToadWorkflowService service;
			Run(Save(step), out service);

			Assert.Equal("hello world", File.ReadAllText(source));
		}

		/// <summary>
		/// A while step runs its body while its condition holds: three passes add one to a
		/// variable, and a branch on the variable's value afterwards copies a file.
		/// </summary>
		[Fact]
		public void AWhileStepRunsItsBodyWhileItsConditionHolds()
		{
			string source = Path.Combine(folder, "notes.txt");
			File.WriteAllText(source, "one");
			string output = Path.Combine(folder, "out");
			VariableValueActivity add = new VariableValueActivity();
			add.Name = "VariableValue_1";
			add.SetVariableDescriptions[0].Variable_Name = "count";
			add.SetVariableDescriptions[0].Variable_Value = "#count# + 1";
			VariableWhileBranchActivity body = new VariableWhileBranchActivity();
			body.Name = "While_Condition_1";
			body.Condition = "#count# < 3";
			body.Activities.Add(add);
			VariableWhileActivity loop = new VariableWhileActivity();
			loop.Name = "While_1";
			loop.Activities.Add(body);
			VariableIfElseActivity ifElse = new VariableIfElseActivity();
			ifElse.Name = "IfElse_1";
			ifElse.Activities.Add(Branch("Branch_1", "#count# = 3", CopyStep("Copy_1", source, output, "chosen.txt")));

			ToadWorkflowService service;
			Exception fault;
			string result = Run(Save(VariableStep("Variable_1", "count", "0"), loop, ifElse), out service, out fault);

			Assert.True(result == "Done", fault + "\n" + string.Join("\n", service.GetMessages()));
			Assert.Equal("one", File.ReadAllText(Path.Combine(output, "chosen.txt")));
		}

		/// <summary>
		/// The last branch of an if/else, left without a condition, is its else: the script passes
		/// validation and that branch runs when no other condition holds. The first condition's
		/// instr searches backward past its last match, where a match is at the string's start:
		/// it is 0 (the search ran past the start and threw).
		/// </summary>
		[Fact]
		public void AnIfElsesLastBranchWithoutAConditionRunsWhenNoOtherConditionHolds()
		{
			string first = Path.Combine(folder, "first.txt");
			File.WriteAllText(first, "one");
			string output = Path.Combine(folder, "out");

			VariableIfElseActivity ifElse = new VariableIfElseActivity();
			ifElse.Name = "IfElse_1";
			ifElse.Activities.Add(Branch("Branch_1", "instr('abcabc', 'a', -1, 3) > 0", CopyStep("Copy_1", first, output, "chosen.txt")));
			ifElse.Activities.Add(Branch("Branch_2", string.Empty, CopyStep("Copy_2", first, output, "otherwise.txt")));

			ToadWorkflowService service;
			Exception fault;
			string result = Run(Save(ifElse), out service, out fault);

			Assert.True(result == "Done", fault + "\n" + string.Join("\n", service.GetMessages()));
			Assert.False(File.Exists(Path.Combine(output, "chosen.txt")));
			Assert.Equal("one", File.ReadAllText(Path.Combine(output, "otherwise.txt")));
		}

		/// <summary>
		/// A run step whose program cannot be started, set to continue on error, logs the error
		/// and the next step runs.
		/// </summary>
		[Fact]
		public void ARunStepWhoseProgramCannotStartIsPassedByWhenSetToContinue()
		{
			string source = Path.Combine(folder, "notes.txt");
			File.WriteAllText(source, "automation");
			string copies = Path.Combine(folder, "copies");

			RunActivity run = new RunActivity();
			run.Name = "Run_1";
			run.Program = Path.Combine(folder, "no-such-program");
			run.OnError = ErrorAction.continueOnError;

			ToadWorkflowService service;
			Exception fault;
			string result = Run(Save(run, CopyStep("Copy_1", source, copies, "continued.txt")), out service, out fault);

			Assert.True(result == "Done", fault + "\n" + string.Join("\n", service.GetMessages()));
			Assert.StartsWith("Run_1 - ", service.GetIgnoreExceptions().Single().Message);
			Assert.True(File.Exists(Path.Combine(copies, "continued.txt")));
		}

		/// <summary>A select-to-file step writes its query's rows to a CSV file.</summary>
		[Fact]
		public void ASelectToFileStepWritesTheQuerysRowsToAFile()
		{
			Orders();
			SelectToExcelActivity step = new SelectToExcelActivity();
			step.Name = "File_1";
			step.ConnectionDescription = MariaDbDescription();
			step.SqlScript = "SELECT id, note FROM " + database + ".orders ORDER BY id";
			step.ExcelFileName = Path.Combine(folder, "orders.csv");
			step.FileType = FileTypes.CommaSeperatedValues;

			ToadWorkflowService service;
			Exception fault;
			string result = Run(Save(step), out service, out fault);

			Assert.True(result == "Done", fault + "\n" + string.Join("\n", service.GetMessages()));
			Assert.Empty(service.GetExceptions());
			Assert.Equal(new[] { "id,note", "1,first", "2,second" }, File.ReadAllLines(Path.Combine(folder, "orders.csv")));
		}

		private static ArchiveActivity ArchiveStep(string name, string archive, string file)
		{
			ArchiveActivity step = new ArchiveActivity();
			step.Name = name;
			step.ArchiveName = archive;
			step.Files.Add(new FileDescription(file));
			return step;
		}

		/// <summary>Opens a saved script as the program opens files (its folder made current) and closes it again.</summary>
		private static void OpenAndClose(string script)
		{
			ShowMainWindow();
			Global.MainForm.OpenFile(script);
			AutomationForm form = (AutomationForm)Global.MainForm.ActiveDocument;
			form.IsModified = false;
			form.Close();
		}

		/// <summary>
		/// A script opened from its file whose copy, archive, find and replace and delete steps
		/// name their files with no folder: each takes the files of the script's folder. The empty
		/// folder name made each step fail.
		/// </summary>
		[Fact]
		public void FileStepsTakeFilesWithoutAFolderFromTheScriptsFolder()
		{
			File.WriteAllText(Path.Combine(folder, "notes.txt"), "wild");
			File.WriteAllText(Path.Combine(folder, "a.tmp"), "a");
			string copies = Path.Combine(folder, "copies");
			DeleteFilesActivity delete = new DeleteFilesActivity();
			delete.Name = "Delete_1";
			delete.Files.Add(new FileDescription("*.tmp"));
			string script = Save(CopyStep("Copy_1", "*.txt", copies, string.Empty), ArchiveStep("Archive_1", Path.Combine(folder, "notes.zip"), "*.txt"),
				FindAndReplaceStep("Replace_1", "notes.txt", "wild", "tame", folder, "replaced.txt"), delete);
			OpenAndClose(script);

			ToadWorkflowService service;
			Exception fault;
			string result = Run(script, out service, out fault);

			Assert.True(result == "Done", fault + "\n" + string.Join("\n", service.GetMessages()));
			Assert.Equal("wild", File.ReadAllText(Path.Combine(copies, "notes.txt")));
			using (Ionic.Zip.ZipFile zip = Ionic.Zip.ZipFile.Read(Path.Combine(folder, "notes.zip")))
				Assert.Equal(new[] { "notes.txt" }, zip.EntryFileNames.ToArray());
			Assert.Equal("tame", File.ReadAllText(Path.Combine(folder, "replaced.txt")));
			Assert.Empty(Directory.GetFiles(folder, "*.tmp"));
		}

		/// <summary>
		/// An archive step set to AES-256 with a password writes its entries AES-256 encrypted,
		/// readable with that password (they were written with the weak standard encryption).
		/// </summary>
		[Fact]
		public void AnArchiveStepEncryptsItsEntriesWithTheChosenAes()
		{
			File.WriteAllText(Path.Combine(folder, "notes.txt"), "secret");
			ArchiveActivity step = ArchiveStep("Archive_1", Path.Combine(folder, "notes.zip"), "notes.txt");
			step.Encryption = ZipType.AES_256;
			step.Password = "pass";
			string script = Save(step);
			OpenAndClose(script);

			ToadWorkflowService service;
			Exception fault;
			string result = Run(script, out service, out fault);

			Assert.True(result == "Done", fault + "\n" + string.Join("\n", service.GetMessages()));
			using (Ionic.Zip.ZipFile zip = Ionic.Zip.ZipFile.Read(Path.Combine(folder, "notes.zip")))
			using (MemoryStream text = new MemoryStream())
			{
				Ionic.Zip.ZipEntry entry = zip.Entries.Single();
				Assert.Equal(Ionic.Zip.EncryptionAlgorithm.WinZipAes256, entry.Encryption);
				entry.ExtractWithPassword(text, "pass");
				Assert.Equal("secret", Encoding.UTF8.GetString(text.ToArray()));
			}
		}

		/// <summary>
		/// The import and export steps' template lists closed with nothing chosen (Escape, a click
		/// elsewhere) keep the template and start nothing (the build entry ran: its wizard or, with
		/// the step's connection not found, the message saying so).
		/// </summary>
		[Fact]
		public void ATemplateListClosedWithNothingChosenKeepsTheTemplateAndStartsNoWizard()
		{
			ImportWizardActivity import = new ImportWizardActivity();
			import.ImportTemplate = "orders.tim";
			import.UseAutomationConnection = true;
			import.ConnectionDescription = new ConnectionDescription("Nowhere", "nowhere (nobody)", null);
			ExportWizardActivity export = new ExportWizardActivity();
			export.ExportTemplate = "orders.txp";
			export.UseAutomationConnection = true;
			export.ConnectionDescription = new ConnectionDescription("Nowhere", "nowhere (nobody)", null);

			Assert.Empty(EditInGrid(import, "ImportTemplate"));
			Assert.Empty(EditInGrid(export, "ExportTemplate"));
			Assert.Equal("orders.tim", import.ImportTemplate);
			Assert.Equal("orders.txp", export.ExportTemplate);
		}

		/// <summary>
		/// An FTP step's operation opened before its connection is set says so and keeps the
		/// operation (a string came back for it, which the property could not take).
		/// </summary>
		[Fact]
		public void AnFtpOperationOpenedWithoutAConnectionKeepsItsSetting()
		{
			FtpActivity step = new FtpActivity();
			FtpOperationOptions operation = new FtpOperationOptions();
			step.FtpOperationOptions = operation;

			Assert.Single(EditInGrid(step, "FtpOperationOptions"));
			Assert.Same(operation, step.FtpOperationOptions);
		}

		/// <summary>
		/// A Set Variable step's variables, and a Set Variable Value step's values, edited in their
		/// dialog are set on the step (an untyped list came back, which the property could not take).
		/// </summary>
		[Fact]
		public void VariablesEditedInTheirDialogAreSetOnTheStep()
		{
			VariableActivity step = VariableStep("Variable_1", "fruit", "apple");
			VariableDescription variable = step.Variables.Single();

			VariableValueActivity values = new VariableValueActivity();
			SetVariableDescription value = values.SetVariableDescriptions.Single();

			EditInGrid(step, "Variables");
			EditInGrid(values, "SetVariableDescriptions");

			Assert.Same(variable, step.Variables.Single());
			Assert.Same(value, values.SetVariableDescriptions.Single());
		}

		/// <summary>
		/// A report step's snippet saved again from the step it loads keeps one entry per report
		/// file (each save added the step's files to those it held).
		/// </summary>
		[Fact]
		public void AReportSnippetSavedAgainKeepsOneEntryPerReportFile()
		{
			string file = Path.Combine(folder, "report.snippet");
			ToadReportActivity step = new ToadReportActivity();
			step.ReportFileNames.Add(new FileDescriptionXml { FileName = "orders.tdr" });
			ToadReportActivitySnippet snippet = new ToadReportActivitySnippet(file);
			snippet.Save(step);
			snippet.Save(snippet.Load());

			using (FileStream stream = File.OpenRead(file))
				snippet = (ToadReportActivitySnippet)new XmlSerializer(typeof(ToadReportActivitySnippet)).Deserialize(stream);
			Assert.Equal("orders.tdr", snippet.ReportFileNames.Single().FileName);
		}

		/// <summary>
		/// A schema compare step's suffix error is shown at its suffix box in the step's panel (it
		/// was shown at the detail report file).
		/// </summary>
		[Fact]
		public void ASchemaCompareSuffixErrorIsShownAtTheSuffix()
		{
			SchemaCompareActivity step = new SchemaCompareActivity();
			using (SchemaCompareEntryControl panel = new SchemaCompareEntryControl())
			{
				panel.CurrentActivity = step;
				ValidationErrorCollection errors = new ValidationErrorCollection();
				errors.Add(new ValidationError("Invalid suffix", (int)SchemaCompareActivityErrors.Suffix));
				step.Errors = errors;

				Control suffix = Descendants(panel).OfType<ComboBoxSuffix>().Single();
				Assert.Equal("Invalid suffix", panel.errorProvider.GetError(suffix).Trim());
			}
		}

		/// <summary>
		/// The import and export steps' templates, chosen for editing and their wizard cancelled,
		/// stay set (they were cleared).
		/// </summary>
		[Fact]
		public void ATemplateEditedInACancelledWizardIsKept()
		{
			Connection connection = Provider.Connect(mariaDb);
			Connection current = Global.CurrentConnection;
			// the script's folder, current as when its script is open
			Workflow.UI.ToadFile.CurrentScriptPath = folder;
			File.WriteAllText(Path.Combine(folder, "orders.tim"), "<ImportTemplate Connection=\"" + connection.TypeTrlPath + "\" />");
			ImportWizardActivity import = new ImportWizardActivity();
			import.UseAutomationConnection = false;
			import.ImportTemplate = "orders.tim";
			ExportWizardActivity export = new ExportWizardActivity();
			export.UseAutomationConnection = false;
			export.ExportTemplate = "orders.txp";
			string importTemplate = import.ImportTemplate;
			string exportTemplate = export.ExportTemplate;
			List<string> cancelled = new List<string>();
			EventHandler idle = delegate
			{
				foreach (Form wizard in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Visible && (f is ImportExport.ImportWizard || f is ImportExport.ExportWizard)).ToList())
				{
					cancelled.Add(wizard.GetType().Name);
					wizard.DialogResult = DialogResult.Cancel;
				}
			};
			System.Windows.Forms.Application.Idle += idle;
			try
			{
				Global.CurrentConnection = connection;
				Assert.Empty(EditInGrid(import, "ImportTemplate", "Edit selected template..."));
				Assert.Empty(EditInGrid(export, "ExportTemplate", "Edit selected template..."));
			}
			finally
			{
				System.Windows.Forms.Application.Idle -= idle;
				Global.CurrentConnection = current;
			}

			Assert.Equal(new[] { "ImportWizard", "ExportWizard" }, cancelled.ToArray());
			Assert.Equal(importTemplate, import.ImportTemplate);
			Assert.Equal(exportTemplate, export.ExportTemplate);
		}

		/// <summary>
		/// An e-mail step saved as a snippet and loaded from it keeps its Bcc, body file and what it
		/// includes (the snippet did not store them).
		/// </summary>
		[Fact]
		public void AnEmailSnippetKeepsItsBccBodyFileAndIncludedMessages()
		{
			string file = Path.Combine(folder, "email.snippet");
			SendEmailActivity step = new SendEmailActivity();
			step.To = "to@example.com";
			step.Bcc = "bcc@example.com";
			step.BodyFileName = "body.txt";
			step.IncludeMessages = Emailinclude.Log;
			new SendEmailActivitySnippet(file).Save(step);

			SendEmailActivitySnippet snippet;
			using (FileStream stream = File.OpenRead(file))
				snippet = (SendEmailActivitySnippet)new XmlSerializer(typeof(SendEmailActivitySnippet)).Deserialize(stream);
			SendEmailActivity loaded = (SendEmailActivity)snippet.Load();
			Assert.Equal("to@example.com", loaded.To);
			Assert.Equal("bcc@example.com", loaded.Bcc);
			Assert.Equal("body.txt", loaded.BodyFileName);
			Assert.Equal(Emailinclude.Log, loaded.IncludeMessages);
		}

		/// <summary>
		/// Edits a step's property with its editor as the property grid does and sets what the
		/// editor gives back; returns the messages shown meanwhile. A drop-down closes with the
		/// entry named choose picked, or with nothing chosen.
		/// </summary>
		private static List<string> EditInGrid(Activity step, string property, string choose = null)
		{
			PropertyDescriptor descriptor = TypeDescriptor.GetProperties(step)[property];
			UITypeEditor editor = (UITypeEditor)descriptor.GetEditor(typeof(UITypeEditor));
			EditorHost host = new EditorHost { Instance = step, Choose = choose };
			List<string> shown = new List<string>();
			Gui.Confirmations.ConfirmationForm.SetConfirmationBypass(Thread.CurrentThread, (context, text, parameters) => { shown.Add(text); return DialogResult.OK; }, null);
			try
			{
				descriptor.SetValue(step, editor.EditValue(host, host, descriptor.GetValue(step)));
			}
			finally
			{
				Gui.Confirmations.ConfirmationForm.SetConfirmationBypass(Thread.CurrentThread, null, null);
			}
			return shown;
		}

		/// <summary>
		/// The property grid's side of an editor: a drop-down closed with the entry Choose picked
		/// (or nothing chosen), a dialog closed with OK.
		/// </summary>
		private sealed class EditorHost : ITypeDescriptorContext, System.Windows.Forms.Design.IWindowsFormsEditorService
		{
			public object Instance { get; set; }
			public string Choose { get; set; }
			public IContainer Container { get { return null; } }
			public PropertyDescriptor PropertyDescriptor { get { return null; } }
			public bool OnComponentChanging() { return true; }
			public void OnComponentChanged() { }
			public object GetService(Type serviceType) { return serviceType == typeof(System.Windows.Forms.Design.IWindowsFormsEditorService) ? this : null; }
			public void DropDownControl(Control control)
			{
				DevExpress.XtraEditors.BaseListBoxControl list = control as DevExpress.XtraEditors.BaseListBoxControl;
				if (Choose != null)
					list.SelectedIndex = Enumerable.Range(0, list.ItemCount).Single(i => list.GetItem(i).ToString() == Choose);
			}
			public void CloseDropDown() { }
			public DialogResult ShowDialog(Form dialog) { return DialogResult.OK; }
		}
	}
}
