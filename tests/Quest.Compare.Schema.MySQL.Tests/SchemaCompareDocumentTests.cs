using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Quest.Compare.General.UI;
using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.Schema.MySQL.UI;
using Quest.Compare.Schema.MySQL.UI.Connect;
using Quest.Compare.Schema.MySQL.UI.WizardPages;
using Quest.Compare.Schema.MySQL.Wrapper;
using Quest.Toad.ActionManagement;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Map;
using Quest.Toad.Settings;
using Quest.Toad.Util;
using Xunit;

namespace Quest.Compare.Schema.MySQL.Tests
{
	/// <summary>
	/// The MySQL schema compare as the program runs it: the plug-in's manifest read from its
	/// folder, its action opening the compare document, a new comparison started from the MySQL
	/// connections of the connection manager and answered in the connect dialog, against the
	/// databases cmpui_src and cmpui_tgt the test makes on the local MariaDB.
	/// </summary>
	public class SchemaCompareDocumentTests : IDisposable, IClassFixture<SchemaCompareDocumentTests.MainWindow>
	{
		/// <summary>
		/// Closes the main window after the tests and finalizes the windows left, while the
		/// display is still there (not at unload, when Mono's window code is gone).
		/// </summary>
		public class MainWindow : IDisposable
		{
			public void Dispose()
			{
				foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
					form.Dispose();
				// Windows the program keeps hidden (progress dialogs) are found by their handles.
				System.Collections.IDictionary windows = (System.Collections.IDictionary)typeof(Control).Assembly
					.GetType("System.Windows.Forms.Hwnd").GetField("windows", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
				foreach (object hwnd in windows.Values.Cast<object>().ToList())
				{
					Control control = null;
					try { control = Control.FromHandle((IntPtr)hwnd.GetType().GetProperty("Handle").GetValue(hwnd, null)); }
					catch (InvalidCastException) { } // a native window that is no control
					if (control != null)
						control.Dispose();
				}
				GC.Collect();
				GC.WaitForPendingFinalizers();
			}
		}

		private static readonly string[] Source =
		{
			"CREATE TABLE t_common (id INT NOT NULL PRIMARY KEY, name VARCHAR(20), extra INT)",
			"CREATE TABLE t_src_only (id INT NOT NULL PRIMARY KEY)",
			"CREATE VIEW v_common AS SELECT id, name FROM t_common",
		};
		private static readonly string[] Target =
		{
			"CREATE TABLE t_common (id INT NOT NULL PRIMARY KEY, name VARCHAR(20))",
			"CREATE TABLE t_tgt_only (id INT NOT NULL PRIMARY KEY)",
			"CREATE VIEW v_common AS SELECT id FROM t_common",
		};

		public SchemaCompareDocumentTests()
		{
			Sql(null, "DROP DATABASE IF EXISTS cmpui_src", "DROP DATABASE IF EXISTS cmpui_tgt", "CREATE DATABASE cmpui_src", "CREATE DATABASE cmpui_tgt");
			Sql("cmpui_src", Source);
			Sql("cmpui_tgt", Target);
		}

		public void Dispose()
		{
			// The documents' command queues run on their own threads until the documents go.
			foreach (SchemaCompareForm form in Global.MainForm.Documents.OfType<SchemaCompareForm>().ToList())
				form.Dispose();
			Sql(null, "DROP DATABASE IF EXISTS cmpui_src", "DROP DATABASE IF EXISTS cmpui_tgt");
		}

		private static bool laidOut;

		/// <summary>
		/// Settings and licence state of a first start, the main window, the MySQL plug-in and the
		/// compare plug-in laid out as the build lays them out, and two MySQL connections in the
		/// connection manager (the source's the current one).
		/// </summary>
		private static void LayOut()
		{
			if (laidOut)
				return;
			laidOut = true;
			string data = Path.Combine(Path.GetTempPath(), "CmpUiTests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(data);
			Global.ApplicationDataDirectory = data;
			ToadSettings settings = new ToadSettings();
			settings.SetupDefaults();
			Global.Settings = settings;
			MapValidation.Initialize();
			Global.AssemblyLoader.LoadAssembly(typeof(Connection).Assembly.Location, true);
			foreach (string plugin in new[] { "MySQL", "Quest.Compare.Schema.MySQL" })
			{
				string folder = Path.Combine(Global.LazyLoadedPluginDirectory.Replace('\\', Path.DirectorySeparatorChar), plugin);
				Directory.CreateDirectory(folder);
				foreach (string file in Directory.GetFiles(BuiltPluginFolder(plugin)))
					File.Copy(file, Path.Combine(folder, Path.GetFileName(file)), true);
			}
			Provider provider = Provider.Instance("MySQL");
			Assert.NotNull(provider);
			// As the program's start does, once the providers are known.
			Global.ConnHierarchy = ConnectionHierarchy.Instance;
			if (Global.MainForm == null)
				new MainForm();
			Global.MainForm.Show();
			ActionManager.Init();
			WatchErrors();
			ConnGroupNode group = Global.ConnHierarchy.FindGroup(provider.ConnectMediatorType);
			foreach (string database in new[] { "cmpui_src", "cmpui_tgt" })
			{
				ConnectMediator mediator = ConnectMediator.CreateInstance(provider.ConnectMediatorType);
				mediator.HostName = "127.0.0.1";
				mediator.UserName = "toad";
				mediator.Password = "toad";
				mediator.Database = database;
				group.Add(new ConnHostNode(mediator));
			}
		}

		/// <summary>out/Plugins/&lt;name&gt; of the checkout the tests were built in.</summary>
		private static string BuiltPluginFolder(string name)
		{
			for (DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
			{
				string folder = Path.Combine(Path.Combine(Path.Combine(dir.FullName, "out"), "Plugins"), name);
				if (Directory.Exists(folder))
					return folder;
			}
			throw new DirectoryNotFoundException("out/Plugins/" + name);
		}

		private static IEnumerable<Control> Descendants(Control parent)
		{
			return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
		}

		private static T Find<T>(Control parent) where T : Control
		{
			return Descendants(parent).OfType<T>().First();
		}

		/// <summary>Runs the answer once a window of type T shows (a modal dialog included).</summary>
		private static void WhenShown<T>(Func<T, bool> match, Action<T> answer) where T : Form
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer() { Interval = 100 };
			timer.Tick += delegate
			{
				T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && match(f));
				if (dialog == null)
					return;
				timer.Stop();
				answer(dialog);
			};
			timer.Start();
		}

		/// <summary>The texts of the error message boxes shown, each closed once read.</summary>
		private static readonly List<string> errors = new List<string>();

		private static void WatchErrors()
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer() { Interval = 100 };
			timer.Tick += delegate
			{
				foreach (Form box in Application.OpenForms.OfType<Form>().Where(f => f.Visible && f.Text == "Error").ToList())
				{
					// The box draws its message itself; the text is in the form's string fields.
					errors.Add(string.Join("\n", box.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
						.Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(box))));
					box.Close();
				}
			};
			timer.Start();
		}

		/// <summary>Pumps the window messages until the condition holds.</summary>
		private static void WaitFor(Func<bool> condition)
		{
			DateTime end = DateTime.Now.AddSeconds(60);
			while (!condition())
			{
				Assert.True(DateTime.Now < end, "timed out");
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		/// <summary>Opens the compare document through its action, as the File/New menu item does.</summary>
		private static SchemaCompareForm OpenDocument()
		{
			LayOut();
			ActionEntry action = ActionManager.GetActionByName("SchemaCompare.ShowSchemaCompareControl");
			Assert.NotNull(action);
			SchemaCompareForm form = (SchemaCompareForm)action.Invoker.Invoke((object)Global.MainForm);
			Assert.Contains(form, Global.MainForm.Documents.Cast<object>());
			return form;
		}

		/// <summary>
		/// Opens the compare document, which starts a new comparison at once (connect on start-up,
		/// the default option), and answers the connect dialog: the databases of both sides, then
		/// Compare. Returns the document and whether the comparison was started.
		/// </summary>
		private static SchemaCompareForm OpenAndCompare(string password, Action<FormConnect> after, out bool started)
		{
			bool answered = false;
			WhenShown<FormConnect>(f => true, dialog =>
			{
				answered = true;
				DualMySQLConnect dual = Find<DualMySQLConnect>(dialog);
				dual.ConnectSource.Database = "cmpui_src";
				dual.ConnectTarget.Database = "cmpui_tgt";
				if (password != null)
					dual.ConnectTarget.Password = password;
				dialog.Controls.Find("btnCompare", true).Cast<Button>().Single().PerformClick();
				if (after != null)
					after(dialog);
			});
			errors.Clear();
			SchemaCompareForm form = OpenDocument();
			WaitFor(() => answered && !Application.OpenForms.OfType<FormConnect>().Any());
			started = form.IsModified;
			return form;
		}

		private static Dictionary<string, CompareStatus> Statuses(SyncTreeView tree)
		{
			Dictionary<string, CompareStatus> statuses = new Dictionary<string, CompareStatus>();
			foreach (SyncTreeNode group in tree.Nodes.Cast<TreeNode>().SelectMany(n => Flatten(n)).OfType<SyncTreeNode>())
			{
				if (group.RefNode != null && group.Parent != null && group.RefNode.GetCompareStatus() != CompareStatus.Equal)
					statuses[group.Parent.Text.Split(' ')[0] + "/" + group.RefNode.Name] = group.RefNode.GetCompareStatus();
			}
			return statuses;
		}

		private static IEnumerable<TreeNode> Flatten(TreeNode node)
		{
			return new[] { node }.Concat(node.Nodes.Cast<TreeNode>().SelectMany(Flatten));
		}

		[Fact]
		public void DocumentComparesTwoSchemasIntoThePairTreeAndShowsTheirScripts()
		{
			bool started;
			SchemaCompareForm form = OpenAndCompare(null, null, out started);
			Assert.Empty(errors);
			Assert.True(started);
			SchemaComparePanel panel = Find<SchemaComparePanel>(form);
			SyncTreeView tree = Find<SyncTreeView>(panel);
			WaitFor(() => tree.Nodes.Count > 0 && !panel.LinkParameters.State.Processing);

			Dictionary<string, CompareStatus> statuses = Statuses(tree);
			Assert.Equal(new Dictionary<string, CompareStatus>
			{
				{ "Tables/t_common", CompareStatus.Different }, { "Tables/t_src_only", CompareStatus.TargetMissing },
				{ "Tables/t_tgt_only", CompareStatus.SourceMissing }, { "Views/v_common", CompareStatus.Different },
			}, statuses);
			Assert.Equal("Tables (Total:3, Diff:3)", tree.Nodes[0].Text);

			// Selecting the table shows both definitions side by side (GetDDLScripts into the
			// compared documents) and the script that makes the target like the source.
			SyncTreeNode table = tree.Nodes.Cast<TreeNode>().SelectMany(Flatten).OfType<SyncTreeNode>()
				.First(n => n.RefNode != null && n.RefNode.Name == "t_common");
			CompareEditorPanel editors = Find<CompareEditorPanel>(panel);
			// The scripts lie beside the docked result pane, not under it.
			Assert.False(editors.Bounds.IntersectsWith(Find<DevExpress.XtraBars.Docking.DockPanel>(panel).Bounds));
			tree.SelectedNode = table;
			WaitFor(() => editors.DualSyntaxEditor.SyntaxEditor1.Text.Contains("extra"));
			Assert.DoesNotContain("extra", editors.DualSyntaxEditor.SyntaxEditor2.Text);
			Assert.Contains("t_common", editors.DualSyntaxEditor.SyntaxEditor2.Text);
			Assert.NotNull(editors.DualSyntaxEditor.ComparedDocs);
			// The compared documents align the definitions: the target has a blank line where the
			// source has its extra column.
			Assert.Equal(editors.DualSyntaxEditor.SyntaxEditor1.Document.Lines.Count, editors.DualSyntaxEditor.SyntaxEditor2.Document.Lines.Count);
			// The second script makes the target like the source (rebuilt with the extra column),
			// the first the source like the target.
			Assert.Contains("CREATE TABLE `cmpui_tgt`.`_temp_t_common`", editors.syncScript2.Text);
			Assert.Contains("`extra` int(11)", editors.syncScript2.Text);
			Assert.Contains("ALTER TABLE `cmpui_tgt`.`_temp_t_common` RENAME `t_common`", editors.syncScript2.Text);
			Assert.Contains("CREATE TABLE `cmpui_src`.`_temp_t_common`", editors.syncScript1.Text);
			Assert.DoesNotContain("extra", editors.syncScript1.Text);
		}

		/// <summary>
		/// Steps through the synchronization wizard as a user does: the target to change, every step
		/// with Next (script generation and execution go on by themselves), the generated script
		/// run on the server. Records the steps answered, the script shown and the final text.
		/// </summary>
		private static void AnswerSyncWizard(List<string> steps, Action<string> generated)
		{
			WhenShown<DCWizardForm>(f => true, wizard =>
			{
				Button next = (Button)typeof(Quest.Windows.UI.WizardForm).GetField("btnNext", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(wizard);
				System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer() { Interval = 200 };
				timer.Tick += delegate
				{
					object step = wizard.SelectedStep;
					if (!wizard.Visible)
					{
						timer.Stop();
						return;
					}
					// The generation and execution pages go on by themselves, however long the tick finds them there.
					if (!next.Enabled || step is SyncGenerationScriptPage || step is SyncScriptExecutionPage || (steps.Count > 0 && steps[steps.Count - 1] == step.GetType().Name && !(step is SyncFinishPage)))
						return;
					steps.Add(step.GetType().Name);
					if (step is SyncDirectionPage)
						((SyncDirectionPage)step).ceSync1.Checked = true;
					if (step is SyncGenerationCompletedPage)
					{
						generated(Find<SyntaxEditorAdv>((Control)step).Text);
						((SyncGenerationCompletedPage)step).ceRunScript.Checked = true;
					}
					if (step is SyncFinishPage)
					{
						steps.Add(((SyncFinishPage)step).TopText);
						timer.Stop();
					}
					next.PerformClick();
				};
				timer.Start();
			});
		}

		[Fact]
		public void SynchronizeWizardRunsTheScriptOnTheTargetAndTheSchemasCompareEqual()
		{
			bool started;
			SchemaCompareForm form = OpenAndCompare(null, null, out started);
			SchemaComparePanel panel = Find<SchemaComparePanel>(form);
			SyncTreeView tree = Find<SyncTreeView>(panel);
			WaitFor(() => tree.Nodes.Count > 0 && !panel.LinkParameters.State.Processing);

			// Check All, then Synchronize: the commands of the document's toolbar.
			Assert.False(panel.CheckedAll);
			ActionManager.GetActionByName("SchemaCompare.dToggleCheck").Invoker.Invoke();
			Assert.True(panel.CheckedAll);
			List<string> steps = new List<string>();
			string script = null;
			AnswerSyncWizard(steps, text => script = text);
			ActionManager.GetActionByName("SchemaCompare.eCompareSynchronize").Invoker.Invoke();
			Assert.Empty(errors);

			Assert.Equal(new[] { "SyncWelcomePage", "SyncDirectionPage", "SyncSelectedItems",
				"SyncGenerationCompletedPage", "SyncFinishPage", WizardSyncDlg.My_UI_SyncWizard_ScriptSuccess }, steps);
			Assert.Contains("-- Database to change: cmpui_tgt", script);
			Assert.Contains("CREATE TABLE `cmpui_tgt`.`t_src_only`", script);
			Assert.Contains("DROP TABLE `cmpui_tgt`.`t_tgt_only`", script);
			Assert.Contains("`extra` int(11)", script);

			// The target now has what the source has.
			WaitFor(() => !panel.LinkParameters.State.Processing);
			ActionManager.GetActionByName("SchemaCompare.cCompareRefreshTree").Invoker.Invoke();
			WaitFor(() => !panel.LinkParameters.State.Processing && tree.Nodes.Count > 0);
			WaitFor(() => Statuses(tree).Count == 0);
		}

		[Fact]
		public void ProjectSavedAndOpenedInAnotherDocumentComparesTheSameSchemas()
		{
			bool started;
			SchemaCompareForm form = OpenAndCompare(null, null, out started);
			SchemaComparePanel panel = Find<SchemaComparePanel>(form);
			WaitFor(() => Find<SyncTreeView>(panel).Nodes.Count > 0 && !panel.LinkParameters.State.Processing);
			Dictionary<string, CompareStatus> compared = Statuses(Find<SyncTreeView>(panel));

			// File/Save As of the document, then the project opened as File/Open and the project
			// manager open files: in a new document.
			string file = Path.Combine(Path.GetTempPath(), "cmpui_" + Guid.NewGuid().ToString("N") + ".mcp");
			try
			{
				form.DoFileSaveAs(file);
				Assert.True(File.Exists(file));
				Assert.False(panel.LinkParameters.IsProjectModified);

				Global.MainForm.OpenFile(file);
				SchemaCompareForm other = Global.MainForm.Documents.OfType<SchemaCompareForm>().Last();
				Assert.NotSame(form, other);
				Assert.Equal(file, other.FileName);
				SchemaComparePanel otherPanel = Find<SchemaComparePanel>(other);
				SyncTreeView otherTree = Find<SyncTreeView>(otherPanel);
				WaitFor(() => otherTree.Nodes.Count > 0 && !otherPanel.LinkParameters.State.Processing);
				Assert.Equal(compared, Statuses(otherTree));
				Assert.Empty(errors);
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void SnapshotOfTheComparedSourceComparesLikeTheSource()
		{
			bool started;
			SchemaCompareForm form = OpenAndCompare(null, null, out started);
			SchemaComparePanel panel = Find<SchemaComparePanel>(form);
			WaitFor(() => Find<SyncTreeView>(panel).Nodes.Count > 0 && !panel.LinkParameters.State.Processing);
			Dictionary<string, CompareStatus> compared = Statuses(Find<SyncTreeView>(panel));

			// Create Snapshot: of the compared source (the first of the connected databases) into a file.
			string file = Path.Combine(Path.GetTempPath(), "cmpui_" + Guid.NewGuid().ToString("N") + ".snp");
			try
			{
				bool made = false;
				WhenShown<FormMakeSnapshot>(f => true, dialog =>
				{
					// The file as the Browse button's dialog puts it, then the option (the states are
					// checked again on each choice).
					dialog.Controls.Find("textEditFile1", true).Single().Text = file;
					dialog.Controls.Find("rbOptionServer", true).Cast<RadioButton>().Single().Checked = true;
					dialog.Controls.Find("rbOptionConnected", true).Cast<RadioButton>().Single().Checked = true;
					dialog.Controls.Find("cbxDBList", true).Cast<ComboBoxEdit>().Single().SelectedIndex = 0;
					made = true;
					((SimpleButton)dialog.Controls.Find("btnMake", true).Single()).PerformClick();
				});
				ActionManager.GetActionByName("SchemaCompare.bCompareCreateSnapshot").Invoker.Invoke();
				Assert.True(made);
				Assert.Empty(errors);
				Assert.True(File.Exists(file));

				// A new comparison of the snapshot (as source, its database gone) with the target.
				Sql(null, "DROP DATABASE cmpui_src");
				bool answered = false;
				WhenShown<FormConnect>(f => true, dialog =>
				{
					answered = true;
					DualMySQLConnect dual = Find<DualMySQLConnect>(dialog);
					dual.ConnectSnap1.IsDataBaseChecked = false;
					dual.ConnectSnap1.FileText = file;
					dual.ConnectTarget.Database = "cmpui_tgt";
					dialog.Controls.Find("btnCompare", true).Cast<Button>().Single().PerformClick();
				});
				ActionManager.GetActionByName("SchemaCompare.aCompareNewProject").Invoker.Invoke();
				Assert.True(answered);
				SyncTreeView tree = Find<SyncTreeView>(panel);
				WaitFor(() => tree.Nodes.Count > 0 && !panel.LinkParameters.State.Processing);
				Assert.Empty(errors);
				Assert.Equal(compared, Statuses(tree));
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void ComparisonPageOfTheOptionsDialogChangesTheComparisonOptions()
		{
			LayOut();
			bool before = UI.Options.Instance.PLSettings.GetBoolean(PlOptionIdx.IgnoreIndexes);
			bool shown = false;
			WhenShown<Quest.Toad.Settings.SettingForm>(f => true, dialog =>
			{
				CheckEdit check = Descendants(dialog).OfType<CheckEdit>().Single(c => c.Properties.Caption == "Ignore indexes");
				shown = true;
				check.Checked = !before;
				dialog.AcceptButton.PerformClick();
			});
			Quest.Toad.Settings.SettingForm.ShowOptionsDialog("SettingCategory:700Schema Compare/SettingControl:002Comparison");
			Assert.True(shown);
			Assert.Equal(!before, UI.Options.Instance.PLSettings.GetBoolean(PlOptionIdx.IgnoreIndexes));
			Assert.True(File.Exists(Path.Combine(Global.ApplicationDataDirectory, "MySchemaOptions.xml")));
			UI.Options.Instance.PLSettings.SetOption(PlOptionIdx.IgnoreIndexes, before);
		}

		[Fact]
		public void RefusedPasswordKeepsTheConnectDialogOpenAndStartsNoComparison()
		{
			bool compareEnabledAgain = false;
			bool started;
			SchemaCompareForm form = OpenAndCompare("not-toad", dialog =>
			{
				// The refused connect is reported in a message box; the dialog stays for a retry.
				System.Windows.Forms.Timer later = new System.Windows.Forms.Timer() { Interval = 100 };
				later.Tick += delegate
				{
					Button compare = dialog.Controls.Find("btnCompare", true).Cast<Button>().Single();
					if (errors.Count == 0 || !compare.Enabled)
						return;
					later.Stop();
					compareEnabledAgain = true;
					dialog.Close();
				};
				later.Start();
			}, out started);
			SyncTreeView tree = Find<SyncTreeView>(Find<SchemaComparePanel>(form));
			Assert.False(started);
			Assert.Contains("Access denied for user 'toad'", errors.First());
			Assert.True(compareEnabledAgain);
			Assert.Equal(0, tree.Nodes.Count);
		}

		[Fact]
		public void DatabaseListRefreshedWhileTheConnectRunsLeavesTheSourceUsable()
		{
			bool? sourceEnabled = null;
			bool started;
			OpenAndCompare("not-toad", dialog =>
			{
				// The source's database list is refreshed while both connects are still queued.
				ConnectMySQL3 source = Find<DualMySQLConnect>(dialog).ConnectSource;
				source.Controls.Find("btn_Refresh", true).Cast<Button>().Single().PerformClick();
				System.Windows.Forms.Timer later = new System.Windows.Forms.Timer() { Interval = 100 };
				later.Tick += delegate
				{
					// Once the refused connect is reported, the user corrects the settings.
					if (errors.Count == 0 || !dialog.Controls.Find("btnCompare", true).Single().Enabled)
						return;
					later.Stop();
					sourceEnabled = source.Enabled;
					dialog.Close();
				};
				later.Start();
			}, out started);
			Assert.False(started);
			Assert.True(sourceEnabled);
		}

		[Fact]
		public void SavedConnectionPickedInTheConnectDialogBringsItsSecurityAndStaysAsSaved()
		{
			string database = null, security = null;
			bool answered = false;
			WhenShown<FormConnect>(f => true, dialog =>
			{
				DualMySQLConnect dual = Find<DualMySQLConnect>(dialog);
				// The source side takes the target's saved connection and refreshes its database list.
				((ComboBoxEdit)dual.ConnectSource.Controls.Find("te_host", true).Single()).SelectedIndex = 1;
				dual.ConnectSource.Controls.Find("btn_Refresh", true).Cast<Button>().Single().PerformClick();
				WaitFor(() => dual.ConnectSource.Enabled);
				// The target side, set to SSH, picks the same saved connection.
				dual.ConnectTarget.Security = "SSH";
				((ComboBoxEdit)dual.ConnectTarget.Controls.Find("te_host", true).Single()).SelectedIndex = 1;
				database = dual.ConnectTarget.Database;
				security = dual.ConnectTarget.Security;
				answered = true;
				dialog.Close();
			});
			errors.Clear();
			OpenDocument();
			WaitFor(() => answered && !Application.OpenForms.OfType<FormConnect>().Any());
			Assert.Empty(errors);
			Assert.Equal("cmpui_tgt", database);
			Assert.Equal("None", security);
		}

		private static void Sql(string sDatabase, params string[] statements)
		{
			using (Devart.Data.MySql.MySqlConnection connection = new Devart.Data.MySql.MySqlConnection(
				"Server=127.0.0.1;Port=3306;User=toad;Password=toad;Pooling=false" + (sDatabase == null ? "" : ";Database=" + sDatabase)))
			{
				connection.Open();
				foreach (string statement in statements)
					new Devart.Data.MySql.MySqlCommand(statement, connection).ExecuteNonQuery();
			}
		}
	}
}
