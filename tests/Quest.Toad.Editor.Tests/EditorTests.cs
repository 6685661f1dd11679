using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Quest.FastData;
using Quest.Toad.ActionManagement;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Map;
using Quest.Toad.Notification;
using Quest.Toad.Settings;
using Quest.Toad.Util;
using Xunit;

namespace Quest.Toad.Editor.Tests
{
	/// <summary>
	/// The SQL editor as the user drives it: a connection from the MySQL plug-in (the MariaDB of
	/// .ci/servers, 127.0.0.1:3306, toad/toad), the text typed into the editor, Execute
	/// Statement / Execute Script, and what comes back in the editor's result sets.
	/// </summary>
	public class EditorTests
	{
		private static readonly object layoutLock = new object();
		private static bool laidOut;

		/// <summary>A connection to a database of its own with a small table (as the MySQL plug-in tests lay it out).</summary>
		private static Connection Connect(out string database)
		{
			lock (layoutLock)
			{
				if (!laidOut)
				{
					string data = Path.Combine(Path.GetTempPath(), "EditorTests-" + Guid.NewGuid().ToString("N"));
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
			database = "toaded_" + Guid.NewGuid().ToString("N").Substring(0, 8);
			connection.Execute("CREATE DATABASE " + database);
			connection.Execute("CREATE TABLE " + database + ".notes (id INT PRIMARY KEY, note VARCHAR(20))");
			connection.Execute("INSERT INTO " + database + ".notes VALUES (?, ?), (?, ?)", 1, "first", 2, "second");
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

		/// <summary>Answers the confirmations the editor asks while the timer runs, keeping their text.</summary>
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

		/// <summary>Lets the form work (the statements run in the background) until done says so.</summary>
		private static void Run(Action execute, Func<bool> done)
		{
			execute();
			for (DateTime until = DateTime.Now.AddSeconds(30); DateTime.Now < until && !done(); System.Threading.Thread.Sleep(50))
				Application.DoEvents();
		}

		/// <summary>The editor as File/New/Editor opens it in the main window, on the current connection.</summary>
		private static EditorForm NewEditor(Connection connection)
		{
			if (Global.MainForm == null)
			{
				ActionManager.Init();
				new MainForm().Show();
				// without the object palette of the start's layout: its refresh timer fired inside the
				// tests' own statements (their waits pump messages) and opened the connection again
				Global.MainForm.CloseToolWindow(ActionManager.GetActionByName("DatabaseBrowser.ObjectPalette").Guid);
			}
			Global.CurrentConnection = connection;
			ActionEntry action = ActionManager.GetActionByName("Editor.NewEditor");
			return (EditorForm)action.Invoker.Invoke((object)Global.MainForm);
		}

		private static List<CommandResult> Results(EditorForm editor)
		{
			return editor.ScriptResultControl == null ? new List<CommandResult>() : editor.ScriptResultControl.GetCommandResults();
		}

		[Fact]
		public void TheStatementAtTheCursorRunsAndItsRowsComeBackInTheResultGrid()
		{
			string database;
			Connection connection = Connect(out database);
			try
			{
				EditorForm editor = NewEditor(connection);
				editor.Editor.Document.Text = "SELECT note FROM " + database + ".notes ORDER BY id";
				Run(() => ActionManager.GetActionByName("Editor.ExecuteStatement").Invoker.Invoke(), () => Results(editor).Exists(r => r.Result is FastTable && ((FastTable)r.Result).Rows.Count > 0)
					&& editor.ScriptResultControl.GetResultGrids().Exists(g => g.GridView.RowCount > 0));
				CommandResult result = Assert.Single(Results(editor));
				Assert.Null(result.Exception);
				FastTable table = Assert.IsType<FastTable>(result.Result);
				Assert.Equal(2, table.Rows.Count);
				Assert.Equal("first", table.Rows[0][0].ToString());
				Assert.Equal("second", table.Rows[1][0].ToString());
				DevExpress.XtraGrid.Views.Base.ColumnView view = Assert.Single(editor.ScriptResultControl.GetResultGrids()).GridView;
				Assert.Equal(2, view.RowCount);
				Assert.Equal("first", view.GetRowCellValue(0, view.Columns[0]).ToString());
			}
			finally
			{
				connection.Execute("DROP DATABASE IF EXISTS " + database);
				connection.Dispose();
			}
		}

		/// <summary>
		/// A statement with a bind variable asks for its value in the bind variables dialog; the
		/// value typed in its Value cell and OK run the statement with it.
		/// </summary>
		[Fact]
		public void ABindVariableIsAskedForAndTheStatementRunsWithItsValue()
		{
			string database;
			Connection connection = Connect(out database);
			try
			{
				connection.Execute("CREATE TABLE " + database + ".fruit (id INT PRIMARY KEY, name VARCHAR(20), qty INT)");
				connection.Execute("INSERT INTO " + database + ".fruit VALUES (1, 'apple', 5), (2, 'banana', 3), (3, 'cherry', 7)");
				EditorForm editor = NewEditor(connection);
				editor.Editor.Document.Text = "select * from " + database + ".fruit where id = :id";
				List<string> asked = new List<string>();
				using (Timer timer = new Timer() { Interval = 100 })
				{
					timer.Tick += delegate
					{
						BindVariablesForm dialog = Application.OpenForms.OfType<BindVariablesForm>().FirstOrDefault(f => f.Visible);
						if (dialog == null || dialog.DialogResult != DialogResult.None)
							return;
						DevExpress.XtraGrid.Views.Grid.GridView view = dialog.ParameterControl.GridView;
						asked.Add(view.GetRowCellValue(0, view.Columns.ColumnByFieldName("Name")).ToString());
						view.FocusedColumn = view.Columns.ColumnByFieldName("Value");
						view.ShowEditor();
						view.ActiveEditor.EditValue = "3";
						List<Control> all = new List<Control> { dialog };
						for (int i = 0; i < all.Count; i++)
							all.AddRange(all[i].Controls.Cast<Control>());
						((IButtonControl)all.Find(c => c.Name == "okButton")).PerformClick();
					};
					timer.Start();
					Run(() => ActionManager.GetActionByName("Editor.ExecuteStatement").Invoker.Invoke(), () => Results(editor).Exists(r => r.Exception != null || r.Result is FastTable && ((FastTable)r.Result).Rows.Count > 0));
				}
				Assert.Equal(new[] { "@id" }, asked.ToArray());
				CommandResult result = Assert.Single(Results(editor));
				Assert.Null(result.Exception);
				FastTable table = Assert.IsType<FastTable>(result.Result);
				Assert.Equal(1, table.Rows.Count);
				Assert.Equal("3 cherry 7", string.Join(" ", table.Rows[0].ItemArray));
			}
			finally
			{
				connection.Execute("DROP DATABASE IF EXISTS " + database);
				connection.Dispose();
			}
		}

		/// <summary>
		/// Unlicensed, the editor is read-only: the UPDATE is refused and the user asked whether to
		/// go on; the query runs; the last statement's error is the server's, on the status bar.
		/// </summary>
		[Fact]
		public void AScriptRunsEachStatementReadOnlyAndReportsTheServersError()
		{
			string database;
			Connection connection = Connect(out database);
			try
			{
				EditorForm editor = NewEditor(connection);
				editor.Editor.Document.Text = "UPDATE " + database + ".notes SET note = 'changed' WHERE id = 2;\n" +
					"SELECT note FROM " + database + ".notes WHERE id = 2;\n" +
					"SELECT note FROM " + database + ".missing;\n";
				List<string> asked = new List<string>();
				BarItem message = editor.GetBarItems()[0];
				using (Answer(DialogResult.Yes, asked))
					Run(() => ActionManager.GetActionByName("Editor.ExecuteScript").Invoker.Invoke(), () => message.Caption != null && message.Caption.Contains("missing"));
				Assert.Single(asked);
				Assert.Contains("not allowed in read only mode", asked[0]);
				CommandResult result = Assert.Single(Results(editor));
				FastTable table = Assert.IsType<FastTable>(result.Result);
				Assert.Equal("second", table.Rows[0][0].ToString());
				Assert.Contains("doesn't exist", message.Caption);
			}
			finally
			{
				connection.Execute("DROP DATABASE IF EXISTS " + database);
				connection.Dispose();
			}
		}

		private sealed class OutputSink : Quest.Toad.Notification.IOutputEventSink
		{
			public readonly List<string> Texts = new List<string>();

			public void OutputNotification(object sender, Quest.Toad.Notification.OutputEventArgs args)
			{
				Texts.Add(args.Text);
			}
		}

		/// <summary>
		/// A script's "-- TOAD:" commands run as the script reaches them: ASK puts the question to
		/// the user and keeps the answer in the variable, PRINT sends an expression (a text, the
		/// variable) to the output windows, and the statement after them runs.
		/// </summary>
		[Fact]
		public void AScriptAsksTheUserAndPrintsTheAnswer()
		{
			string database;
			Connection connection = Connect(out database);
			OutputSink output = new OutputSink();
			Quest.Toad.Notification.NotificationManager.AddSubscriber(output);
			try
			{
				EditorForm editor = NewEditor(connection);
				editor.Editor.Document.Text = "-- TOAD: ASK ok = 'Go on?'\n-- TOAD: PRINT 'answer'\n-- TOAD: PRINT ok\nSELECT note FROM " + database + ".notes WHERE id = 1;\n";
				List<string> asked = new List<string>();
				using (Answer(DialogResult.No, asked))
					Run(() => ActionManager.GetActionByName("Editor.ExecuteScript").Invoker.Invoke(), () => Results(editor).Exists(r => r.Result is FastTable));
				Assert.Contains("Go on?", Assert.Single(asked));
				Assert.Equal(new[] { "answer", "False" }, output.Texts.Take(2).ToArray());
				Assert.Equal("first", ((FastTable)Assert.Single(Results(editor)).Result).Rows[0][0].ToString());
			}
			finally
			{
				Quest.Toad.Notification.NotificationManager.RemoveSubscriber(output);
				connection.Execute("DROP DATABASE IF EXISTS " + database);
				connection.Dispose();
			}
		}

		/// <summary>
		/// New Connection on the main window opens the connection dialog; its New Connection, the
		/// MySQL panel filled in and Connect make the connection the current one.
		/// </summary>
		[Fact]
		public void NewConnectionFromTheWindowBecomesTheCurrentConnection()
		{
			string database;
			Connection setup = Connect(out database);
			try
			{
				NewEditor(setup);
				Global.ConnHierarchy = ConnectionHierarchy.Instance; // as the program's start does
				bool created = false, connected = false;
				using (Timer timer = new Timer() { Interval = 100 })
				{
					timer.Tick += delegate
					{
						foreach (Form dialog in new List<Form>(Application.OpenForms.Cast<Form>()))
						{
							List<Control> all = new List<Control> { dialog };
							for (int i = 0; i < all.Count; i++)
								all.AddRange(all[i].Controls.Cast<Control>());
							if (dialog is ConnectionPropertiesForm && dialog.Visible && !connected)
							{
								connected = true;
								all.Find(c => c.Name == "editCtrlHost").Text = "127.0.0.1";
								all.Find(c => c.Name == "editCtrlUser").Text = "toad";
								all.Find(c => c.Name == "editCtrlPassword").Text = "toad";
								dialog.BeginInvoke((Action)((Button)all.Find(c => c is Button && c.Text == "Connect")).PerformClick);
							}
							else if (dialog is ConnectionForm && dialog.Visible && !created)
							{
								created = true;
								ToolStripItem create = all.OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).First(item => item.Text == "New Connection");
								dialog.BeginInvoke((Action)create.PerformClick);
							}
						}
					};
					timer.Start();
					ActionManager.GetActionByName("Connection.NewConnection").Invoker.Invoke((object)Global.MainForm);
				}
				Assert.True(connected);
				Connection connection = Global.CurrentConnection;
				Assert.NotSame(setup, connection);
				Assert.Equal("127.0.0.1", connection.ConnectOptions.HostName);
				Assert.Equal("toad", connection.ConnectOptions.UserName);
				connection.Dispose();
			}
			finally
			{
				setup.Execute("DROP DATABASE IF EXISTS " + database);
				setup.Dispose();
			}
		}

		/// <summary>
		/// Another program asks the running program (its command service, hosted by
		/// ToadServiceHost) for an editor on a saved connection, named by its connect string: its
		/// open connection is made current on the schema asked for and an editor opens on it.
		/// </summary>
		[Fact]
		public void AnotherProgramOpensAnEditorOnASavedConnection()
		{
			string database;
			Connection setup = Connect(out database);
			Quest.Toad.Communication.ToadServiceHost<Quest.Toad.Communication.ToadExtCommandService, Torritix.Common.Communication.IToadExtCommandContract> host = null;
			try
			{
				NewEditor(setup);
				Global.ConnHierarchy = ConnectionHierarchy.Instance; // as the program's start does
				Connection saved = Provider.Connect(setup.ConnectOptions);
				string connectString = Provider.Instance("MySQL").ConnectString(saved.ConnectOptions);
				System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
				probe.Start();
				string address = "http://127.0.0.1:" + ((System.Net.IPEndPoint)probe.LocalEndpoint).Port + "/toad";
				probe.Stop();
				// opened on a thread of its own: Mono's WCF leaves a transaction scope on the thread that opens the host,
				// and the MySQL connections that later tests open on theirs would enlist in it (sharing one server session)
				System.Threading.Thread opener = new System.Threading.Thread(() => host = new Quest.Toad.Communication.ToadServiceHost<Quest.Toad.Communication.ToadExtCommandService, Torritix.Common.Communication.IToadExtCommandContract>(address, "", new System.ServiceModel.BasicHttpBinding()));
				opener.Start();
				opener.Join();
				Torritix.Common.Communication.IToadExtCommandContract proxy = new System.ServiceModel.ChannelFactory<Torritix.Common.Communication.IToadExtCommandContract>(
					new System.ServiceModel.BasicHttpBinding(), address).CreateChannel();
				Exception error = null;
				bool done = false;
				System.Threading.Thread caller = new System.Threading.Thread(() =>
				{
					try { proxy.StartDBCommand(Torritix.Common.Communication.EnumToadExtCommands.NewEditor, connectString, database); }
					catch (Exception e) { error = e; }
					done = true;
				});
				Run(caller.Start, () => done);
				Assert.Null(error);
				Connection current = Global.CurrentConnection;
				Assert.Equal(connectString, Provider.Instance("MySQL").ConnectString(current.ConnectOptions));
				Assert.Equal(database, current.LastSchema);
				Assert.Same(current, Assert.IsType<EditorForm>(Global.MainForm.ActiveDocument).Connection);
				saved.Dispose();
			}
			finally
			{
				if (host != null)
					host.StopAndClear();
				setup.Execute("DROP DATABASE IF EXISTS " + database);
				setup.Dispose();
			}
		}

		/// <summary>
		/// An editor file with the extra data the editor keeps in it (its group execution targets and
		/// script messages) opens with them; extra data of a type that no editor file holds is left out.
		/// </summary>
		[Fact]
		public void AnEditorFilesExtraDataOpensAndAnotherTypeIsLeftOut()
		{
			string database;
			using (Connection connection = Connect(out database))
				connection.Execute("DROP DATABASE " + database);
			string file = Path.Combine(Global.ApplicationDataDirectory, database + ".tef");
			FastTable messages = new FastTable();
			messages.Columns.Add(new FastColumn("icon", typeof(System.Drawing.Image)));
			messages.Columns.Add(new FastColumn("Message", typeof(string)));
			messages.AddRowAccepted(new System.Drawing.Bitmap(16, 16), "done");
			ToadEditorFormat.SaveFile(file, "SELECT 1", null, new List<CommandResult>(), new Dictionary<string, object> {
				{ "GROUPEXECUTE", new GroupExecuteOptions("orders") }, { "Messages", messages }, { "Other", new FileInfo(file) } });
			List<CommandResult> results;
			string text, language;
			var extraInfo = new Dictionary<string, object>();
			ToadEditorFormat.OpenFile(null, null, file, out results, out text, out language, extraInfo);
			Assert.Equal("SELECT 1", text);
			Assert.Equal(new[] { "GROUPEXECUTE", "Messages" }, extraInfo.Keys.OrderBy(k => k));
			Assert.Equal("orders", ((GroupExecuteOptions)extraInfo["GROUPEXECUTE"]).SelectedTargets);
			Assert.Equal("done", ((FastTable)extraInfo["Messages"]).Rows[0][1]);
		}

		/// <summary>A .sql file opened in the program (project manager, a file dropped on the editor) opens in an editor holding its text.</summary>
		[Fact]
		public void ASqlFileOpensInAnEditorHoldingItsText()
		{
			string database;
			Connection connection = Connect(out database);
			try
			{
				NewEditor(connection);
				string file = Path.Combine(Global.ApplicationDataDirectory, database + ".sql");
				File.WriteAllText(file, "SELECT note FROM " + database + ".notes");
				Global.MainForm.OpenFile(file);
				EditorForm editor = Assert.IsType<EditorForm>(Global.MainForm.ActiveDocument);
				Assert.Equal("SELECT note FROM " + database + ".notes", editor.Editor.Document.Text);
				Assert.Equal(file, editor.FileName);
			}
			finally
			{
				connection.Execute("DROP DATABASE IF EXISTS " + database);
				connection.Dispose();
			}
		}

		/// <summary>A saved file with CR LF line ends (and a byte order mark), opened as File > Open opens it: Execute Statement runs its two lines whole.</summary>
		[Fact]
		public void AStatementOfTwoLinesInAFileWithCrLfEndsRunsWhole()
		{
			string database;
			Connection connection = Connect(out database);
			try
			{
				NewEditor(connection);
				string file = Path.Combine(Global.ApplicationDataDirectory, database + "-crlf.sql");
				File.WriteAllText(file, "SELECT note\r\nFROM " + database + ".notes WHERE id>0 ORDER BY id", new System.Text.UTF8Encoding(true));
				Global.MainForm.OpenFile(file);
				EditorForm editor = Assert.IsType<EditorForm>(Global.MainForm.ActiveDocument);
				Run(() => ActionManager.GetActionByName("Editor.ExecuteStatement").Invoker.Invoke(), () => Results(editor).Exists(r => r.Exception != null || r.Result is FastTable && ((FastTable)r.Result).Rows.Count > 0));
				CommandResult result = Assert.Single(Results(editor));
				Assert.Null(result.Exception);
				FastTable table = Assert.IsType<FastTable>(result.Result);
				Assert.Equal(2, table.Rows.Count);
				Assert.Equal("second", table.Rows[1][0].ToString());
			}
			finally
			{
				connection.Execute("DROP DATABASE IF EXISTS " + database);
				connection.Dispose();
			}
		}

		/// <summary>An edited editor showing its explain plan, the plan focused, is still modified and closes (Ctrl+F4, File > Exit close it so).</summary>
		[Fact]
		public void AnEditorWithAnExplainPlanCloses()
		{
			string database;
			Connection connection = Connect(out database);
			try
			{
				EditorForm editor = NewEditor(connection);
				editor.Editor.Document.Text = "SELECT note FROM " + database + ".notes WHERE id > 1";
				Control plans = null;
				Run(() => ActionManager.GetActionByName("Editor.ExplainPlan").Invoker.Invoke(), () => editor.ScriptResultControl != null && editor.ScriptResultControl.InnerTabControl.TabPages.Count == 3
					&& (plans = editor.ScriptResultControl.InnerTabControl.TabPages[2].Controls.Find("explaintabControl", true)[0]).Controls.Count > 0 && plans.Controls[0].Text == "Explain Plan 1");
				plans.Controls[0].Select();
				Assert.True(editor.IsModified);
				using (Answer(DialogResult.No, new List<string>()))
					editor.Close();
				Application.DoEvents();
				Assert.True(editor.IsDisposed);
			}
			finally
			{
				connection.Execute("DROP DATABASE IF EXISTS " + database);
				connection.Dispose();
			}
		}

		/// <summary>
		/// With the result grid focused, Edit > Select All and Edit > Copy go to the grid: the rows
		/// are copied tab separated after the copy-format question is answered.
		/// </summary>
		[Fact]
		public void SelectedRowsOfTheResultGridAreCopiedWithEditCopy()
		{
			string database;
			Connection connection = Connect(out database);
			try
			{
				EditorForm editor = NewEditor(connection);
				editor.Editor.Document.Text = "SELECT id, note FROM " + database + ".notes ORDER BY id";
				Run(() => ActionManager.GetActionByName("Editor.ExecuteStatement").Invoker.Invoke(), () => editor.ScriptResultControl != null
					&& editor.ScriptResultControl.GetResultGrids().Exists(g => g.GridView.RowCount > 0));
				Assert.Single(editor.ScriptResultControl.GetResultGrids()).GridControl.Select();
				editor.UpdateStatus();
				editor.DoSelectAll();
				List<string> asked = new List<string>();
				using (Answer(DialogResult.OK, asked))
					editor.DoCopy();
				Assert.Contains("How do you want to format copied grid data?", Assert.Single(asked));
				Assert.Equal("1\tfirst\r\n2\tsecond", Clipboard.GetText());
			}
			finally
			{
				connection.Execute("DROP DATABASE IF EXISTS " + database);
				connection.Dispose();
			}
		}

		/// <summary>
		/// A statement whose result holds 600 rows shows every one of them in the result grid, past
		/// the 512th.
		/// </summary>
		[Fact]
		public void EveryRowOfALongResultShowsInTheResultGrid()
		{
			string database;
			Connection connection = Connect(out database);
			try
			{
				EditorForm editor = NewEditor(connection);
				editor.Editor.Document.Text = "SELECT seq FROM " + database + ".seq_1_to_600";
				Run(() => ActionManager.GetActionByName("Editor.ExecuteStatement").Invoker.Invoke(), () => editor.ScriptResultControl != null
					&& editor.ScriptResultControl.GetResultGrids().Exists(g => g.GridView.RowCount >= 600));
				Quest.Toad.Grid.ToadGridControl grid = Assert.Single(editor.ScriptResultControl.GetResultGrids());
				Assert.Equal(600, ((FastTable)grid.DataSource).Rows.Count);
				Assert.Equal(600, grid.GridView.RowCount);
				Assert.Equal("600", grid.GridView.GetRowCellValue(599, grid.GridView.Columns[0]).ToString());
			}
			finally
			{
				connection.Execute("DROP DATABASE IF EXISTS " + database);
				connection.Dispose();
			}
		}

		/// <summary>
		/// File > Close Connection and Disconnect All are offered while a connection is open (the
		/// main window hears of it as the program's start subscribes it); Close Connection closes
		/// the current one, and with none left both are withdrawn.
		/// </summary>
		[Fact]
		public void CloseConnectionIsOfferedWhileAConnectionIsOpenAndClosesIt()
		{
			string database;
			Connection setup = Connect(out database);
			setup.Execute("DROP DATABASE " + database);
			NewEditor(setup);
			NotificationManager.AddSubscriber(Global.MainForm);
			Connection connection = null;
			try
			{
				BarItem[] items = ((MainForm)Global.MainForm).BarManager.Items.Cast<BarItem>().ToArray();
				BarItem close = items.Single(item => item.Name == "closeConnectionButton");
				BarItem disconnectAll = items.Single(item => item.Name == "disconnectAllButton");
				foreach (Connection other in Global.Connections.ToArray())
					other.Dispose();
				Assert.False(close.Enabled);
				Assert.False(disconnectAll.Enabled);

				connection = Connect(out database);
				connection.Execute("DROP DATABASE " + database);
				Global.CurrentConnection = connection;
				Assert.True(close.Enabled);
				Assert.True(disconnectAll.Enabled);
				close.PerformClick();
				Assert.False(connection.Open);
				Assert.False(close.Enabled);
				Assert.False(disconnectAll.Enabled);
			}
			finally
			{
				NotificationManager.RemoveSubscriber(Global.MainForm);
				setup.Dispose();
				if (connection != null)
					connection.Dispose();
			}
		}

		/// <summary>
		/// Code completion takes the word at the cursor only up to the cursor: in "SELECT note" with
		/// the cursor before the "e" the word being completed is "not".
		/// </summary>
		[Fact]
		public void CodeCompletionTakesTheWordUpToTheCursor()
		{
			Assert.Equal(new[] { "not" }, new Dialect().PartialIdentifiers("SELECT", "note", 10));
		}

		/// <summary>The code insight dialect of the editor, asked for the name at the cursor as its completion asks.</summary>
		private sealed class Dialect : Quest.Toad.CodeInsight.LanguageDialect
		{
			public Dialect() : base(true, new System.Xml.XmlDocument()) { }

			public List<string> PartialIdentifiers(string keyword, string word, int offset)
			{
				bool exactly;
				int start;
				List<Token> tokens = new List<Token> { new Token(keyword, "keyword", 0), new Token(word, "identifier", keyword.Length + 1) };
				return FindPartialIdentifiers(tokens, 1, offset, out exactly, out start);
			}
		}

		/// <summary>
		/// A script function registered again (its Init run a second time) is refused, and the one
		/// registered first stays: PRINT is still found after the refused one is collected.
		/// </summary>
		[Fact]
		public void AScriptFunctionRegisteredAgainKeepsTheFirst()
		{
			string database;
			Connection connection = Connect(out database);
			try
			{
				Quest.Toad.Loading.AssemblyInit.WaitForSql();
				Assert.Throws<Quest.Toad.Exceptions.BaseException>(() => Quest.Toad.Db.ScriptFunctions.PrintFunction.Init());
				GC.Collect();
				GC.WaitForPendingFinalizers();
				Assert.NotNull(ScriptFunction.Function("PRINT"));
			}
			finally
			{
				connection.Execute("DROP DATABASE IF EXISTS " + database);
				connection.Dispose();
			}
		}

		/// <summary>
		/// A statement's columns read (as a script reads a statement whose rows aren't wanted) on a
		/// connection closed meanwhile fails, and leaves the adapter free for the next read.
		/// </summary>
		[Fact]
		public void ASchemaReadOnAClosedConnectionFailsAndLeavesTheAdapterFree()
		{
			string database;
			Connection connection = Connect(out database);
			connection.Execute("DROP DATABASE " + database);
			ToadDataAdapter adapter = connection.Adapter(ConnectionType.LongOperation, "SELECT 1");
			connection.ForceClose();
			Assert.ThrowsAny<Exception>(() => adapter.FillSchema());
			Assert.False(adapter.IsAlive);
			connection.Dispose();
		}
	}
}
