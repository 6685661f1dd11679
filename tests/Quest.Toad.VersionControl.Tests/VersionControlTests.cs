/*
 * Runs end-to-end tests of version control for a MySQL-family table. Each test instance creates a
 * throwaway database holding an orders table, plus a fresh git repository in the temp folder, and
 * Dispose drops both. The constructor also runs a once-per-process step that sets global settings,
 * loads the core assembly and copies the built plug-ins into the plug-in folder, so later tests
 * find the providers and the compare window. Most tests call ControlWithGit to store a repository
 * setting and get the table, then check it in, read states and read history through
 * RepositoryManager. Modal windows are answered from WinForms timers on the test's own thread,
 * with WaitFor, All and Field as the shared helpers for polling, walking control trees and reading
 * private fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Quest.Toad.Cache;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;
using Quest.Toad.Map;
using Quest.Toad.Settings;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.VersionControl;
using Quest.VersionControl.Common;
using Xunit;

namespace Quest.Toad.VersionControl.Tests
{
	/// <summary>
	/// A MySQL table (MariaDB of .ci/servers) put under version control in a git repository the
	/// test makes, through the core's repository setting, manager and version control classes
	/// with the git command template provider the core takes from its facilities.
	/// </summary>
	public class VersionControlTests : IDisposable
	{
		/// <summary>
		/// A new Guid in "N" format is 32 hex digits with no dashes, so each test instance gets its
		/// own repository folder under the temp path.
		/// </summary>
		private readonly string repo = Path.Combine(Path.GetTempPath(), "toadvc-" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// The prefix plus the first 8 hex digits of a new Guid gives only letters, digits and
		/// underscores. That matters because the name is pasted unquoted into every SQL statement
		/// below.
		/// </summary>
		private readonly string database = "toadvc_" + Guid.NewGuid().ToString("N").Substring(0, 8);
		/// <summary>
		/// Opened in the constructor and used by every test, both for raw SQL and as the source of
		/// the browsed objects. Dispose closes it only after dropping the database, because the
		/// drop runs through it.
		/// </summary>
		private readonly Connection connection;

		/// <summary>
		/// Static, so it guards the one-time layout across all instances xUnit creates. The lock
		/// stops two constructors running at the same time from laying out twice.
		/// </summary>
		private static readonly object layoutLock = new object();
		/// <summary>
		/// Set only after every layout step has succeeded, so a step that throws is tried again by
		/// the next constructor.
		/// </summary>
		private static bool laidOut;

		public VersionControlTests()
		{
			// Created first because every Git call uses this folder as its working directory,
			// starting with the init below.
			Directory.CreateDirectory(repo);
			lock (layoutLock)
			{
				// The start's part, once a process: settings and licence state of a first start,
				// the MySQL plug-in in the plug-in folder.
				if (!laidOut)
				{
					// A new data folder each process, so the settings and licence state are those
					// of a first start rather than of an earlier run.
					string data = Path.Combine(Path.GetTempPath(), "toadvc-data-" + Guid.NewGuid().ToString("N"));
					Directory.CreateDirectory(data);
					// Global state is set in a fixed order: the data folder first, then settings
					// with their defaults, then map validation, and only then the assembly load.
					Global.ApplicationDataDirectory = data;
					ToadSettings settings = new ToadSettings();
					settings.SetupDefaults();
					Global.Settings = settings;
					MapValidation.Initialize();
					Global.AssemblyLoader.LoadAssembly(typeof(Connection).Assembly.Location, true);
					// The plug-in directory may hold backslashes; these are replaced with the
					// platform separator so Path.Combine gives a usable path. The MySQL plug-in
					// lives in its own subfolder.
					string plugin = Path.Combine(Global.LazyLoadedPluginDirectory.Replace('\\', Path.DirectorySeparatorChar), "MySQL");
					Directory.CreateDirectory(plugin);
					// Copies every file of the built MySQL plug-in, overwriting (true), so copying
					// over files left by an earlier run does not throw.
					foreach (string file in Directory.GetFiles(BuiltFolder("Plugins/MySQL")))
						File.Copy(file, Path.Combine(plugin, Path.GetFileName(file)), true);
					// The compare window comes from the Diff plug-in.
					string diff = Path.Combine(Path.GetDirectoryName(plugin), "Quest.Toad.Diff");
					// The Diff plug-in folder is a sibling of the MySQL one, because it is built
					// from the parent of the plug-in path.
					Directory.CreateDirectory(diff);
					foreach (string file in Directory.GetFiles(BuiltFolder("Plugins/Quest.Toad.Diff")))
						File.Copy(file, Path.Combine(diff, Path.GetFileName(file)), true);
					// Background work (state refreshes) reports to the main window.
					if (Global.MainForm == null)
						new Quest.Toad.Gui.MainForm();
					// Reached only if nothing above threw; the flag then skips the whole block for
					// the rest of the process.
					laidOut = true;
				}
			}

			// Looks up the provider by name and builds connect options of that provider's own
			// mediator type, so the fields set below are the ones it reads.
			Provider provider = Provider.Instance("MySQL");
			ConnectMediator options = ConnectMediator.CreateInstance(provider.ConnectMediatorType);
			options.HostName = "127.0.0.1";
			options.UserName = "toad";
			options.Password = "toad";
			// Connects to a server on the local loopback address; every test needs this server
			// running.
			connection = Provider.Connect(options);
			// The database and its table are created by plain SQL. Tests later alter the table,
			// for example by adding a total column, to make it differ from its checked-in script.
			connection.Execute("CREATE DATABASE " + database);
			connection.Execute("CREATE TABLE " + database + ".orders (id INT PRIMARY KEY)");
			// Made by SQL, not through the program: the cached list of databases is out of date.
			LiveCache.InvalidateCache(connection.SchemaTrl.Location, false);

			// An empty repository, followed by a user name and email, because git refuses to
			// commit without them. Tests then expect "Tester" as the author of every revision.
			Git("init -q");
			Git("config user.name Tester");
			Git("config user.email tester@example.com");
		}

		public void Dispose()
		{
			// IF EXISTS keeps Dispose from failing whatever state a test left the database in. The
			// repository folder is deleted recursively, along with any bare server or working
			// clone a test made inside it.
			connection.Execute("DROP DATABASE IF EXISTS " + database);
			connection.Dispose();
			Directory.Delete(repo, true);
		}

		/// <summary>The folder of the build output (out/...) of the checkout the tests were built in.</summary>
		private static string BuiltFolder(string path)
		{
			// Walks up from the test's base directory, one parent at a time until the root (where
			// Parent is null), checking each level for an out folder holding the given path. The
			// nearest match wins, for example the checkout root when the tests run several levels
			// below it.
			for (DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
			{
				string folder = Path.Combine(Path.Combine(dir.FullName, "out"), path);
				if (Directory.Exists(folder))
					return folder;
			}
			// Thrown only after even the root had no out folder with that path, so the layout step
			// fails with the missing path as its message.
			throw new DirectoryNotFoundException(path);
		}

		private string Git(string args)
		{
			// Shell execution must be off for standard output to be redirected. Standard error is
			// not redirected, so git's errors go to the console rather than into the returned
			// text.
			ProcessStartInfo psi = new ProcessStartInfo("git", args) { WorkingDirectory = repo, UseShellExecute = false, RedirectStandardOutput = true };
			using (Process p = Process.Start(psi))
			{
				// Reads all output before waiting, so a command whose output fills the pipe cannot
				// block while the test waits for it to exit.
				string output = p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				// Any nonzero exit fails the test at once, so callers never see the output of a
				// failed git command.
				Assert.Equal(0, p.ExitCode);
				// Trimming removes git's trailing newline, so a hash from rev-parse compares equal
				// to the revision strings the program returns.
				return output.Trim();
			}
		}

		/// <summary>
		/// The setting the setup wizard stores for a connection: the git template of the command
		/// line provider, the repository as working directory, the object types of the connection.
		/// </summary>
		private ITrl ControlWithGit()
		{
			// Picks the provider whose facility is the command-template one and whose display text
			// is Git. Single throws if there is none, or more than one.
			ProviderInfo git = RepositoryManager.GetProviderList(false).Single(p => p.Facility.Path == "Module:Core/VersionControl:TemplateCommand" && p.ToString() == "Git");
			RepositorySetting setting = new RepositorySetting();
			// The setting is keyed to this connection through an id derived from its type
			// location.
			setting.ConnectionId = RepositorySetting.GetConnectionId(connection.TypeTrl);
			// The test repository serves as both server and working directory, so commits land in
			// it directly and Git calls here can inspect them.
			setting.ProviderSetting = new ProviderSetting { ProviderIdentifier = git.Facility.Path, SubtypeId = git.SubtypeId, Server = repo, WorkingDirectory = repo };
			// The default project setting for the connection, which covers its object types.
			setting.ProjectSetting = ProjectSetting.GetDefault(connection);
			setting.Enabled = true;
			// Stored as the options page stores it.
			Quest.Toad.VersionControl.ConfigurationControl.Configuration.SetSetting(setting, connection);
			Quest.Toad.VersionControl.ConfigurationControl.Configuration.SaveChanges(null);

			// The table list of the test database: the connection's type location plus "TABLE/"
			// plus the encoded database name.
			ITrlList tables = (ITrlList)TrlScheme.CreateTrl(connection.TypeTrl.Location + "TABLE/" + TrlParser.Encode(database), connection);
			ITrl orders = tables.GetTrls().Cast<ITrl>().Single(t => t.Name == "orders");
			// The manager must exist, and these three calls must run in this order before any
			// check-in. Each test starts from the state this leaves.
			RepositoryManager manager = RepositoryManager.GetManager(orders, true);
			Assert.NotNull(manager);
			manager.SetupProperties(null, false, false);
			manager.CheckLogin();
			manager.ValidateWorkingDirectory();
			return orders;
		}

		[Fact]
		public void ATableIsCheckedInTwiceAndItsHistoryGivesBothRevisionsWithTheirScripts()
		{
			ITrl orders = ControlWithGit();
			RepositoryManager manager = RepositoryManager.GetManager(orders, true);
			// The local script file of the table. It must lie inside the repository for git to see
			// it.
			string file = manager.GetTrlLocation(orders);
			Assert.StartsWith(repo, file);

			// Check in as the check-in task does once the commit dialog is confirmed: new object.
			IList<IRevisionInfo> added = manager.SubmitChanges(connection, new[] { orders }, null, null, new ActionOptions { Comment = "Orders table" }, null, null);
			// The joined messages become the assertion's failure text, so a failed revision shows
			// why it failed.
			Assert.True(added.All(r => r.Success), string.Join("; ", added.Select(r => r.Message)));
			Assert.Contains("CREATE TABLE", File.ReadAllText(file), StringComparison.OrdinalIgnoreCase);
			// With --format=%s, git log -1 prints only the subject of the newest commit.
			Assert.Equal("Orders table", Git("log -1 --format=%s"));
			Assert.True(manager.IsCurrentVersion(orders, null));

			// The table changes in the database: no longer the checked-in version; check it in.
			connection.Execute("ALTER TABLE " + database + ".orders ADD total DECIMAL(10,2)");
			// Drops the table's cached script, so the next comparison reads the altered definition
			// instead of the one cached at check-in.
			LiveCache.InvalidateCache(orders.Location + "/SCRIPT", false);
			Assert.False(manager.IsCurrentVersion(orders, null));
			IList<IRevisionInfo> changed = manager.SubmitChanges(connection, null, new[] { orders }, null, new ActionOptions { Comment = "Orders total" }, null, null);
			Assert.True(changed.All(r => r.Success), string.Join("; ", changed.Select(r => r.Message)));

			// History through the core: newest first, with author, comment and each revision's script.
			IList<RevisionRecord> history = VersionControlInstance.GetHistory(orders);
			// Two revisions, newest first: the change, then the first check-in.
			Assert.Equal(new[] { "Orders total", "Orders table" }, history.Select(r => r.Comment));
			Assert.All(history, r => Assert.Equal("Tester", r.Author));
			// The older entry, history[1], must carry the hash of the commit before HEAD.
			Assert.Equal(Git("rev-parse HEAD~1"), history[1].Revision);
			Assert.Contains("total", history[0].CreateScript);
			// Each record carries the script as it was at its own revision, so the first revision
			// has no total column.
			Assert.DoesNotContain("total", history[1].CreateScript);
		}

		[Fact]
		public void TheSetupWizardOffersTheInstalledProvidersWithTheGitTemplate()
		{
			// Opened with no object, as for a connection-wide setup.
			using (Quest.Toad.VersionControl.UI.SetupWizardForm wizard = new Quest.Toad.VersionControl.UI.SetupWizardForm(connection, null))
			{
				wizard.Show();
				// cbType is private, so it is read by reflection. It lists every installed
				// provider by display text.
				DevExpress.XtraEditors.ComboBoxEdit providers = (DevExpress.XtraEditors.ComboBoxEdit)typeof(Quest.Toad.VersionControl.UI.SetupWizardForm)
					.GetField("cbType", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(wizard);
				List<string> names = providers.Properties.Items.Cast<object>().Select(item => item.ToString()).ToList();
				Assert.Contains("Git", names);
				Assert.Contains("File system", names);
				wizard.Close();
			}
		}

		/// <summary>A private field of the form, as its own handlers reach it.</summary>
		private static T Field<T>(object form, string name)
		{
			// GetField returns null for a wrong name, so a typo ends in a NullReferenceException
			// here rather than a clear message.
			return (T)form.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(form);
		}

		/// <summary>Clicks the wizard's Next (Finish on the last page).</summary>
		private static void Next(Quest.Toad.Controls.Wizard.Wizard wizard)
		{
			// Searches all descendants for the single Next or Finish button; the ampersand marks
			// the keyboard mnemonic in the text. Single throws if both buttons, or neither, can be
			// found.
			All(wizard).OfType<DevExpress.XtraEditors.SimpleButton>().Single(b => b.Text == "&Next >" || b.Text == "&Finish").PerformClick();
		}

		[Fact]
		public void GitIsSetUpFromTheWizardAloneAndACheckInListsTheTableAndReachesTheServer()
		{
			// A new empty repository as Server, a new empty folder as working folder.
			string server = Path.Combine(repo, "server.git");
			string working = Path.Combine(repo, "working");
			Git("init -q --bare \"" + server + "\"");
			Directory.CreateDirectory(working);
			// Fetched the same way as in ControlWithGit, but no setting is stored: the wizard
			// alone must set up version control.
			ITrl orders = ((ITrlList)TrlScheme.CreateTrl(connection.TypeTrl.Location + "TABLE/" + TrlParser.Encode(database), connection)).GetTrls().Cast<ITrl>().Single(t => t.Name == "orders");

			try
			{
				SetUpGitWithTheWizardAndCheckIn(orders, server, working);
			}
			finally
			{
				// The database's own setting would stand before the connection's of the other tests.
				Quest.Toad.VersionControl.ConfigurationControl.Configuration.RemoveSetting(RepositoryManager.GetManager(orders, true).Setting);
			}
		}

		private void SetUpGitWithTheWizardAndCheckIn(ITrl orders, string server, string working)
		{
			using (Quest.Toad.VersionControl.UI.SetupWizardForm form = new Quest.Toad.VersionControl.UI.SetupWizardForm(connection, orders))
			{
				form.Show();
				Quest.Toad.Controls.Wizard.Wizard wizard = Field<Quest.Toad.Controls.Wizard.Wizard>(form, "wizardSetup");
				// The first Next leaves the opening page. Clearing the server-level box and
				// choosing the connection makes the setting database-level.
				Next(wizard);
				Field<DevExpress.XtraEditors.CheckEdit>(form, "ceServerLevel").Checked = false;
				Field<DevExpress.XtraEditors.ComboBoxEdit>(form, "cbeDatabaseLevelServer").SelectedItem = connection;
				Next(wizard);
				DevExpress.XtraEditors.ComboBoxEdit type = Field<DevExpress.XtraEditors.ComboBoxEdit>(form, "cbType");
				// Selects the very item object whose text is Git, not a new string, so the combo
				// box accepts the selection.
				type.SelectedItem = type.Properties.Items.Cast<object>().Single(item => item.ToString() == "Git");
				Field<DevExpress.XtraEditors.ComboBoxEdit>(form, "cbeServer").Text = server;
				Next(wizard);
				// After Git and the server are chosen, the repository page must be current.
				Assert.Equal("wpRepository", wizard.Page.Name);

				// The working folder as the folder browser fills it; the repository folder's "..." lists the top.
				Field<DevExpress.XtraEditors.ButtonEdit>(form, "beWorkingFolder").Text = working;
				string[] folders = null;
				// The "..." button opens a modal dialog, and the dialog's message loop still runs
				// this timer's ticks. A tick therefore finds the dialog, reads its top tree nodes
				// and closes it with OK.
				System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
				timer.Tick += delegate
				{
					Quest.VersionControl.Controls.SelectFolderDialog dialog = System.Windows.Forms.Application.OpenForms.OfType<Quest.VersionControl.Controls.SelectFolderDialog>().FirstOrDefault();
					if (dialog == null)
						return;
					// Stopped before reading, so a later tick cannot read or close the dialog a
					// second time.
					timer.Stop();
					folders = All(dialog).OfType<DevExpress.XtraTreeList.TreeList>().Single().Nodes.Cast<DevExpress.XtraTreeList.Nodes.TreeListNode>().Select(n => n.GetDisplayText(0)).ToArray();
					dialog.DialogResult = System.Windows.Forms.DialogResult.OK;
				};
				timer.Start();
				DevExpress.XtraEditors.ButtonEdit folder = Field<DevExpress.XtraEditors.ButtonEdit>(form, "beFolder");
				folder.PerformClick(folder.Properties.Buttons[0]);
				// The empty bare server has only its root, so "/" is the single node, and choosing
				// it puts "/" in the box.
				Assert.Equal(new[] { "/" }, folders);
				Assert.Equal("/", folder.Text);

				// Next makes the empty working folder a clone of the server; Finish stores the setting.
				Next(wizard);
				Assert.Equal("wpFinished", wizard.Page.Name);
				Next(wizard);
				Assert.Equal(System.Windows.Forms.DialogResult.OK, form.DialogResult);
			}
			Assert.True(Directory.Exists(Path.Combine(working, ".git")));
			// The clone has no identity of its own and cannot commit without one.
			foreach (string config in new[] { "user.name Tester", "user.email tester@example.com" })
				Git("-C \"" + working + "\" config " + config);

			// Reads the object states first, as the browser does before any check-in.
			RepositoryManager.GetManager(orders, true).GetAllControlledTrls(connection);

			// Cancel in the commit dialog, shown on the window's thread as in the program: the check-in
			// ends with its message, no error, nothing committed.
			List<Exception> errors = new List<Exception>();
			// Collects each reported exception and marks it handled, so no error window blocks the
			// test and the list can be checked afterwards.
			Quest.Toad.Notification.ExceptionHandler report = (sender, args) => { errors.Add(args.Exception); args.Handled = true; };
			string[] message = null;
			Quest.Toad.Notification.NotificationManager.OverrideExceptionEvent += report;
			using (System.Windows.Forms.Form window = new System.Windows.Forms.Form())
			using (System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 200 })
			{
				window.Show();
				answer.Tick += delegate
				{
					System.Windows.Forms.Form open = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault(f => f.GetType().Name == "CommitDialog" || f is Quest.Toad.Gui.Confirmations.ConfirmationForm);
					if (open is Quest.Toad.Gui.Confirmations.ConfirmationForm)
						message = All(open).Select(c => c.Text).ToArray();
					if (open != null)
						open.DialogResult = message != null ? System.Windows.Forms.DialogResult.OK : System.Windows.Forms.DialogResult.Cancel;
				};
				answer.Start();
				try
				{
					Actions.Commit(null, new[] { orders });
					// Done only once the final message or an error has arrived and the background
					// check-in task has left the main window's list.
					WaitFor(() => (message != null || errors.Count > 0) && Global.MainForm.GetBackgroundTasks().Count == 0 ? "ended" : null);
				}
				finally
				{
					answer.Stop();
					Quest.Toad.Notification.NotificationManager.OverrideExceptionEvent -= report;
				}
			}
			Assert.Empty(errors);
			Assert.Contains("No objects were updated", message);
			// rev-list --all --count on the bare server prints 0, so the cancelled check-in pushed
			// nothing.
			Assert.Equal("0", Git("--git-dir=\"" + server + "\" rev-list --all --count"));

			// Check In: the commit dialog lists the table with its type, name and status.
			Actions.Commit(null, new[] { orders });
			// Found by type name rather than type; WaitFor keeps pumping messages while the
			// check-in task opens it.
			System.Windows.Forms.Form commit = WaitFor(() => System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault(f => f.GetType().Name == "CommitDialog"));
			string[] row = null;
			// Invoke runs the grid reads and the answer on the dialog's own thread.
			commit.Invoke(new Action(() =>
			{
				DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)All(commit).OfType<DevExpress.XtraGrid.GridControl>().Single().MainView;
				// Display texts of the first row in the Type, Name and Status columns. A table not
				// yet committed reads Untracked.
				row = new[] { "Type", "Name", "Status" }.Select(c => view.GetRowCellDisplayText(0, view.Columns[c])).ToArray();
				commit.Controls.Find("meComment", true).Single().Text = "Orders from the wizard";
				commit.DialogResult = System.Windows.Forms.DialogResult.OK;
			}));
			Assert.Equal(new[] { "TABLE", database + ".orders", "Untracked" }, row);

			// The commit reaches the repository named as Server.
			WaitFor(() => Global.MainForm.GetBackgroundTasks().Count == 0 ? "ended" : null);
			Assert.Equal("Orders from the wizard", Git("--git-dir=\"" + server + "\" log -1 --format=%s"));

			// A change made elsewhere, Refresh Object on the table: the next check-in reaches the Server with it.
			connection.Execute("ALTER TABLE " + database + ".orders ADD total INT");
			((ITrlCache)orders).InvalidateCache();
			RepositoryManager.GetManager(orders, true).SubmitChanges(connection, null, new[] { orders }, null, new ActionOptions { Comment = "Orders total" }, null, null);
			// git show HEAD:path reads the committed script straight from the bare server, proving
			// the commit was pushed with the new column.
			Assert.Contains("`total`", Git("--git-dir=\"" + server + "\" show HEAD:Table/" + database + ".orders.sql"));
		}

		[Fact]
		public void ANewTableIsUntrackedUntilCheckedInThenUpToDate()
		{
			ITrl orders = ControlWithGit();
			RepositoryManager manager = RepositoryManager.GetManager(orders, true);

			// The states the check-in task and the controlled-objects view read.
			Assert.Equal(VersionControlStatus.Untracked, manager.GetAllControlledTrls(connection).Single(p => p.Key.Location == orders.Location).Value);
			Assert.Equal(VersionControlStatus.Untracked, manager.GetTrlStatus(orders));

			manager.SubmitChanges(connection, new[] { orders }, null, null, new ActionOptions { Comment = "Orders table" }, null, null);
			Assert.Equal(VersionControlStatus.UpToDate, manager.GetAllControlledTrls(connection).Single(p => p.Key.Location == orders.Location).Value);
			// After check-in, the revision recorded for the object is the hash of HEAD.
			Assert.Equal(Git("rev-parse HEAD"), manager.GetDbObjectRevision(orders));
		}

		/// <summary>Waits up to 30 seconds for the condition, letting windows of this thread work meanwhile.</summary>
		private static T WaitFor<T>(Func<T> get) where T : class
		{
			// Sleeps 100 ms between tries for up to 30 seconds. DoEvents runs first on each pass,
			// so this thread's windows and timers keep working while it waits.
			for (DateTime end = DateTime.Now.AddSeconds(30); DateTime.Now < end; System.Threading.Thread.Sleep(100))
			{
				System.Windows.Forms.Application.DoEvents();
				T value = get();
				// Null means not yet ready, which is why T is restricted to classes; boolean
				// conditions are written as "ended" or null.
				if (value != null)
					return value;
			}
			// Reached only if no try gave a value within 30 seconds.
			throw new TimeoutException();
		}

		[Fact]
		public void CheckInFromTheBrowserCommitsTheNewTableWithTheCommentOfTheCommitDialog()
		{
			ITrl orders = ControlWithGit();
			// The states the browser's icons read first.
			RepositoryManager.GetManager(orders, true).GetAllControlledTrls(connection);

			Actions.Commit(null, new[] { orders });

			// The provider's commit dialog lists the table: a comment, then OK.
			System.Windows.Forms.Form dialog = WaitFor(() => System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault(f => f.GetType().Name == "CommitDialog"));
			dialog.Invoke(new Action(() =>
			{
				System.Windows.Forms.Control comment = dialog.Controls.Find("meComment", true).Single();
				comment.Text = "Orders from the browser";
				dialog.DialogResult = System.Windows.Forms.DialogResult.OK;
			}));

			// The check-in task shows in the main window's background tasks until it has ended.
			WaitFor(() => Global.MainForm.GetBackgroundTasks().Count == 0 ? "ended" : null);
			// Searches the subjects of the whole log, not only the newest commit.
			Assert.Contains("Orders from the browser", Git("log --format=%s"));
			Assert.Contains("CREATE TABLE", File.ReadAllText(RepositoryManager.GetManager(orders, true).GetTrlLocation(orders)), StringComparison.OrdinalIgnoreCase);
		}

		[Fact]
		public void TheHistoryCommandShowsEachRevisionWithItsAuthorAndComment()
		{
			ITrl orders = ControlWithGit();
			RepositoryManager manager = RepositoryManager.GetManager(orders, true);
			manager.SubmitChanges(connection, new[] { orders }, null, null, new ActionOptions { Comment = "Orders table" }, null, null);
			connection.Execute("ALTER TABLE " + database + ".orders ADD total DECIMAL(10,2)");
			LiveCache.InvalidateCache(orders.Location + "/SCRIPT", false);
			manager.SubmitChanges(connection, null, new[] { orders }, null, new ActionOptions { Comment = "Orders total" }, null, null);

			// The history window is modal: read its rows from a timer of this thread, then close it.
			List<string[]> rows = null;
			// ShowHistory blocks until the modal history window closes. This same-thread timer
			// reads the window's first list view, then closes it so the call returns.
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
			timer.Tick += delegate
			{
				System.Windows.Forms.Form window = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault(f => f is RevisionHistoryForm);
				if (window == null)
					return;
				timer.Stop();
				System.Windows.Forms.ListView revisions = window.Controls.OfType<System.Windows.Forms.ListView>().First();
				rows = revisions.Items.Cast<System.Windows.Forms.ListViewItem>().Select(i => i.SubItems.Cast<System.Windows.Forms.ListViewItem.ListViewSubItem>().Select(c => c.Text).ToArray()).ToList();
				window.Close();
			};
			timer.Start();
			Actions.ShowHistory(null, new[] { orders });

			// Each row's subitems hold the revision in column 0, the author in column 2 and the
			// comment in column 3, newest first.
			Assert.Equal(new[] { Git("rev-parse HEAD"), Git("rev-parse HEAD~1") }, rows.Select(r => r[0]));
			Assert.All(rows, r => Assert.Equal("Tester", r[2]));
			Assert.Equal(new[] { "Orders total", "Orders table" }, rows.Select(r => r[3]));
		}

		[Fact]
		public void GetObjectFromTheRepositoryLogOffersTheLoggedRevisionAsADropAndCreate()
		{
			ITrl orders = ControlWithGit();
			RepositoryManager manager = RepositoryManager.GetManager(orders, true);
			manager.SubmitChanges(connection, new[] { orders }, null, null, new ActionOptions { Comment = "Orders table" }, null, null);
			string revision = Git("rev-parse HEAD");
			// The checksum of the table's recreate script, prepared the way the manager prepares
			// text for its CRC. The log entry below records it as the checksum at check-in.
			uint crc = CRC32.GetCRC32(RepositoryManager.PrepTextForCRC(((ITrlSource)orders).RecreateSource));
			string folder, file;
			// Returns the repository folder and file of the table. False would mean no location.
			Assert.True(manager.GetTrlLocation(orders, out folder, out file, false));

			// The repository log of the lock-and-log generation beside the project setting: the
			// check-in of the table with the checksum of its script then.
			File.WriteAllText(Path.Combine(manager.GetSettingsPath(), "ToadRepositoryLog.log"), string.Join("\t", orders.Parser.Path, folder, crc, 0, "Tester", "Orders table", revision, "",
				DateTime.UtcNow.ToString("yyyy'-'MM'-'dd HH':'mm':'ss'Z'fff")) + Environment.NewLine);
			// Committed, so the log is part of the repository the program reads.
			Git("add ToadRepositoryLog.log");
			Git("commit -q -m Log");

			// The table changes in the database: the logged revision is the target, no logged
			// one is the database's, so the table is dropped and created as logged.
			connection.Execute("ALTER TABLE " + database + ".orders ADD total DECIMAL(10,2)");
			LiveCache.InvalidateCache(orders.Location + "/SCRIPT", false);

			string script = null, allowedScript = null;
			int errors = -1, allowedErrors = -1;
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
			timer.Tick += delegate
			{
				Quest.Toad.VersionControl.Forms.ExamineHistoryDoe doe = System.Windows.Forms.Application.OpenForms.OfType<Quest.Toad.VersionControl.Forms.ExamineHistoryDoe>().FirstOrDefault();
				if (doe == null)
					return;
				timer.Stop();
				// The script is read twice: first as shown, then after ticking Allow drops. This
				// shows how the drop changes the script's errors without changing its text.
				Quest.Toad.Doe.ScriptInfo info = doe.GetScript();
				script = info.ToString();
				errors = info.Errors.Count;
				All(doe).OfType<DevExpress.XtraEditors.CheckEdit>().Single(c => c.Name == "ceAllowDrop").Checked = true;
				info = doe.GetScript();
				allowedScript = info.ToString();
				allowedErrors = info.Errors.Count;
				doe.Close();
			};
			timer.Start();
			// ShowObject returns only after the timer closes the window; its result here is false.
			Assert.False(Quest.Toad.VersionControl.Forms.ExamineHistoryDoe.ShowObject(orders));

			Assert.Contains("DROP TABLE", script, StringComparison.OrdinalIgnoreCase);
			Assert.Contains("CREATE TABLE", script, StringComparison.OrdinalIgnoreCase);
			Assert.DoesNotContain("total", script);
			// A drop waits for Allow drops.
			Assert.Equal(1, errors);
			Assert.Equal(script, allowedScript);
			Assert.Equal(0, allowedErrors);
		}

		[Fact]
		public void GetObjectFindsTheTablesLoggedRevisionBehindAnotherTablesEntry()
		{
			ITrl orders = ControlWithGit();
			RepositoryManager manager = RepositoryManager.GetManager(orders, true);
			manager.SubmitChanges(connection, new[] { orders }, null, null, new ActionOptions { Comment = "Orders table" }, null, null);
			uint crc = CRC32.GetCRC32(RepositoryManager.PrepTextForCRC(((ITrlSource)orders).RecreateSource));
			string folder, file;
			Assert.True(manager.GetTrlLocation(orders, out folder, out file, false));

			// The repository log is shared: another table's check-in stands before the table's.
			string stamp = DateTime.UtcNow.ToString("yyyy'-'MM'-'dd HH':'mm':'ss'Z'fff");
			// Two entries share the same folder and revision. A customers entry with checksum 1
			// stands first, then the orders entry, so the search has to pass over an entry for
			// another table.
			File.WriteAllText(Path.Combine(manager.GetSettingsPath(), "ToadRepositoryLog.log"),
				string.Join("\t", orders.Parser.Path.Replace("orders", "customers"), folder, 1, 0, "Tester", "Customers table", Git("rev-parse HEAD"), "", stamp) + Environment.NewLine +
				string.Join("\t", orders.Parser.Path, folder, crc, 0, "Tester", "Orders table", Git("rev-parse HEAD"), "", stamp) + Environment.NewLine);
			Git("add ToadRepositoryLog.log");
			Git("commit -q -m Log");
			connection.Execute("ALTER TABLE " + database + ".orders ADD total DECIMAL(10,2)");
			LiveCache.InvalidateCache(orders.Location + "/SCRIPT", false);

			string script = null;
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
			timer.Tick += delegate
			{
				// No logged entry found: "No changes detected", which is answered No.
				System.Windows.Forms.Form prompt = System.Windows.Forms.Application.OpenForms.OfType<Quest.Toad.Gui.Confirmations.ConfirmationForm>().FirstOrDefault();
				if (prompt != null)
					prompt.DialogResult = System.Windows.Forms.DialogResult.No;
				Quest.Toad.VersionControl.Forms.ExamineHistoryDoe doe = System.Windows.Forms.Application.OpenForms.OfType<Quest.Toad.VersionControl.Forms.ExamineHistoryDoe>().FirstOrDefault();
				if (doe == null)
					return;
				script = doe.GetScript().ToString();
				doe.Close();
			};
			timer.Start();
			bool shown = Quest.Toad.VersionControl.Forms.ExamineHistoryDoe.ShowObject(orders);
			// The tick never stops the timer itself, so it is stopped here.
			timer.Stop();

			Assert.False(shown);
			Assert.Contains("CREATE TABLE", script, StringComparison.OrdinalIgnoreCase);
			Assert.DoesNotContain("total", script);
		}

		[Fact]
		public void TheOptionsDialogsVersionControlPageShowsTheStoredSettingAndTheProviders()
		{
			ControlWithGit();
			string[] settings = null, providers = null;
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
			timer.Tick += delegate
			{
				System.Windows.Forms.Form options = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault(f => f is Quest.Toad.Settings.SettingForm);
				if (options == null)
					return;
				timer.Stop();
				// The version control page is found by type anywhere in the dialog.
				System.Windows.Forms.Control page = All(options).First(c => c is Quest.Toad.VersionControl.ConfigurationControl.VersionControlConfigurations);
				// The descriptions of the stored settings; the active setting's text must be among
				// them.
				settings = All(page).OfType<DevExpress.XtraEditors.ImageComboBoxEdit>().Single().Properties.Items.Cast<DevExpress.XtraEditors.Controls.ImageComboBoxItem>().Select(i => i.Description).ToArray();
				providers = All(page).OfType<DevExpress.XtraEditors.ComboBoxEdit>().First(c => c.Name == "cbeProvider").Properties.Items.Cast<object>().Select(i => i.ToString()).ToArray();
				options.Close();
			};
			timer.Start();
			// Opens the options dialog modally at the General page of Version Control. The timer
			// closes it, after which the call returns.
			Quest.Toad.Settings.SettingForm.ShowOptions("SettingCategory:500Version Control/SettingControl:001General");

			Assert.Contains(Quest.Toad.VersionControl.ConfigurationControl.Configuration.ActiveSetting.ToString(), settings);
			Assert.Contains("Git", providers);
		}

		[Fact]
		public void TheOptionsDialogsLocationsAndObjectsPagesShowTheFoldersAndObjectsOfTheStoredSetting()
		{
			ControlWithGit();
			// Locations are read from tree column 0 and objects from column 1.
			string[] locations = OptionsPageTree<Quest.Toad.VersionControl.SetupWizard.ObjectLocationControl>("003Locations", 0);
			string[] objects = OptionsPageTree<Quest.Toad.VersionControl.SetupWizard.ObjectVersionControl>("004Objects", 1);
			Assert.Contains("Table", locations);
			Assert.Contains(database + " database objects", objects);
		}

		/// <summary>The texts in one column of the tree list of an options page, opened as the options dialog opens it.</summary>
		private static string[] OptionsPageTree<T>(string page, int column) where T : System.Windows.Forms.Control
		{
			string[] texts = null;
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
			timer.Tick += delegate
			{
				System.Windows.Forms.Form options = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault(f => f is Quest.Toad.Settings.SettingForm);
				if (options == null)
					return;
				timer.Stop();
				DevExpress.XtraTreeList.TreeList tree = All(options).OfType<T>().Single().Controls.OfType<DevExpress.XtraTreeList.TreeList>().Single();
				texts = tree.Nodes.Cast<DevExpress.XtraTreeList.Nodes.TreeListNode>().Select(n => n.GetDisplayText(column)).ToArray();
				options.Close();
			};
			timer.Start();
			Quest.Toad.Settings.SettingForm.ShowOptions("SettingCategory:500Version Control/SettingControl:" + page);
			return texts;
		}

		/// <summary>
		/// Walks all descendant controls lazily and depth-first, each parent before its children,
		/// by recursing into every child.
		/// </summary>
		private static IEnumerable<System.Windows.Forms.Control> All(System.Windows.Forms.Control parent)
		{
			foreach (System.Windows.Forms.Control child in parent.Controls)
			{
				yield return child;
				foreach (System.Windows.Forms.Control grandChild in All(child))
					yield return grandChild;
			}
		}

		[Fact]
		public void TheControlledObjectsViewListsTheCheckedInTableAsUpToDate()
		{
			ITrl orders = ControlWithGit();
			RepositoryManager.GetManager(orders, true).SubmitChanges(connection, new[] { orders }, null, null, new ActionOptions { Comment = "Orders table" }, null, null);

			Actions.ShowPerspective(null, new[] { orders });

			// The view fills its grid from a background worker.
			Quest.Toad.Gui.DocumentForm view = Global.MainForm.Documents.Last(d => d.GetType().Name == "ControlledObjectsPerspective");
			// ControlledObjects is private and stays null until the background worker fills it;
			// WaitFor polls until it is set.
			System.Collections.IList rows = WaitFor(() => (System.Collections.IList)view.GetType()
				.GetProperty("ControlledObjects", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(view));
			// Rows are matched by the location of their Trl property, read by reflection.
			object row = rows.Cast<object>().Single(r => ((ITrl)r.GetType().GetProperty("Trl").GetValue(r)).Location == orders.Location);
			Assert.Equal(VersionControlStatus.UpToDate, row.GetType().GetProperty("StatusIndicator").GetValue(row));
			view.Close();
		}

		[Fact]
		public void UndoChangesOpensTheScriptOfTheCheckedInDefinitionInAnEditor()
		{
			ITrl orders = ControlWithGit();
			RepositoryManager.GetManager(orders, true).SubmitChanges(connection, new[] { orders }, null, null, new ActionOptions { Comment = "Orders table" }, null, null);
			connection.Execute("ALTER TABLE " + database + ".orders ADD total DECIMAL(10,2)");
			LiveCache.InvalidateCache(orders.Location + "/SCRIPT", false);

			Actions.UndoChanges(null, new[] { orders });

			// The last editor document is the one UndoChanges opened. It holds the checked-in
			// script, without the column added afterwards.
			Quest.Toad.Editor.EditorForm editor = Global.MainForm.Documents.OfType<Quest.Toad.Editor.EditorForm>().Last();
			Assert.Contains("CREATE TABLE", editor.EditorText, StringComparison.OrdinalIgnoreCase);
			Assert.DoesNotContain("total", editor.EditorText);
			editor.Close();
		}

		[Fact]
		public void CompareWithRevisionShowsTheCheckedInScriptBesideTheObjectsScript()
		{
			ITrl orders = ControlWithGit();
			RepositoryManager manager = RepositoryManager.GetManager(orders, true);
			manager.SubmitChanges(connection, new[] { orders }, null, null, new ActionOptions { Comment = "Orders table" }, null, null);
			manager.GetAllControlledTrls(connection);
			connection.Execute("ALTER TABLE " + database + ".orders ADD total DECIMAL(10,2)");
			LiveCache.InvalidateCache(orders.Location + "/SCRIPT", false);

			Actions.Diff(null, new[] { orders });

			// The compare window is found by type name; its title starts with "Diff: " and
			// contains the table name.
			Quest.Toad.Gui.DocumentForm window = Global.MainForm.Documents.Last(d => d.GetType().Name == "DiffForm");
			Assert.StartsWith("Diff: ", window.Text);
			Assert.Contains(orders.Name, window.Text);
			window.Close();
		}

		/// <summary>The status after a refresh, as the browser's icons and the controlled-objects view read it.</summary>
		private VersionControlStatus RefreshedStatus(RepositoryManager manager, ITrl trl)
		{
			// Clears all cached states so the next read computes them afresh, instead of returning
			// a state from before the last change.
			RepositoryManager.ClearAllCache();
			return manager.GetAllControlledTrls(connection).Single(p => p.Key.Location == trl.Location).Value;
		}

		[Fact]
		public void ATableAProcedureAndATriggerChangedAfterCheckInAreModifiedUntilCheckedInAgain()
		{
			// A procedure and a trigger beside the table, so each of the three object types gets
			// checked in.
			connection.Execute("CREATE PROCEDURE " + database + ".count_orders() SELECT COUNT(*) FROM " + database + ".orders");
			connection.Execute("CREATE TRIGGER " + database + ".orders_id BEFORE INSERT ON " + database + ".orders FOR EACH ROW SET NEW.id = NEW.id");
			ITrl orders = ControlWithGit();
			// One object from each type's list in the test database; Single relies on there being
			// exactly one of each.
			ITrl[] objects = new[] { "TABLE", "STOREDPROC", "TRIGGER" }.Select(type => ((ITrlList)TrlScheme.CreateTrl(connection.TypeTrl.Location + type + "/" + TrlParser.Encode(database), connection)).GetTrls().Cast<ITrl>().Single()).ToArray();
			RepositoryManager manager = RepositoryManager.GetManager(orders, true);
			manager.SubmitChanges(connection, objects, null, null, new ActionOptions { Comment = "Orders" }, null, null);
			Assert.All(objects, trl => Assert.Equal(VersionControlStatus.UpToDate, RefreshedStatus(manager, trl)));

			// The server keeps a table's and a routine's times in whole seconds.
			System.Threading.Thread.Sleep(1100);
			connection.Execute("ALTER TABLE " + database + ".orders ADD total DECIMAL(10,2)");
			connection.Execute("ALTER PROCEDURE " + database + ".count_orders COMMENT 'Counts orders'");
			// CREATE OR REPLACE replaces the trigger with a new body, changing its definition.
			connection.Execute("CREATE OR REPLACE TRIGGER " + database + ".orders_id BEFORE INSERT ON " + database + ".orders FOR EACH ROW SET NEW.total = 0");
			Assert.All(objects, trl => Assert.Equal(VersionControlStatus.Modified, RefreshedStatus(manager, trl)));

			// Drops the table's cached script, so the second check-in stores the altered table.
			LiveCache.InvalidateCache(orders.Location + "/SCRIPT", false);
			manager.SubmitChanges(connection, null, objects, null, new ActionOptions { Comment = "Orders total" }, null, null);
			Assert.All(objects, trl => Assert.Equal(VersionControlStatus.UpToDate, RefreshedStatus(manager, trl)));
		}

		[Fact]
		public void ADatabaseDroppedByAnotherSessionAfterTheListWasReadIsLeftOutOfTheStates()
		{
			ITrl orders = ControlWithGit();
			RepositoryManager manager = RepositoryManager.GetManager(orders, true);
			// The database is created, the list is re-read so the cache holds it, and then it is
			// dropped by SQL. The states must still be computed from a list naming a database that
			// no longer exists.
			connection.Execute("CREATE DATABASE " + database + "_gone");
			LiveCache.InvalidateCache(connection.SchemaTrl.Location, false);
			Assert.Contains(((ITrlList)connection.SchemaTrl).GetTrls().Cast<ITrl>(), s => s.Name == database + "_gone");
			connection.Execute("DROP DATABASE " + database + "_gone");

			// The dropped database is skipped, and the orders table keeps its Untracked state.
			Assert.Equal(VersionControlStatus.Untracked, RefreshedStatus(manager, orders));
		}

		[Fact]
		public void AnIgnoredTableLeavesTheControlledObjectsAndComesBackWhenNoLongerIgnored()
		{
			ITrl orders = ControlWithGit();
			RepositoryManager manager = RepositoryManager.GetManager(orders, true);
			// Reads the states first, as the browser does, before the ignore actions.
			manager.GetAllControlledTrls(connection);

			Actions.AddToIgnoreList(null, new[] { orders });
			// An ignored table reads Ignored and drops out of the controlled objects; removing it
			// from the list brings it back.
			Assert.Equal(VersionControlStatus.Ignored, manager.GetTrlStatus(orders));
			Assert.DoesNotContain(manager.GetAllControlledTrls(connection).Keys, t => t.Location == orders.Location);

			Actions.RemoveFromIgnoreList(null, new[] { orders });
			Assert.Contains(manager.GetAllControlledTrls(connection).Keys, t => t.Location == orders.Location);
		}

		[Fact]
		public void DropOnAScriptFolderConfirmedWithOkDeletesTheFolderWithItsScript()
		{
			ControlWithGit();
			// A folder of the database's scripts, not yet committed, holding one script.
			TrlParser schema = new TrlParser(connection.SchemaTrl);
			schema.Schema = database;
			string name = "daily_" + database;
			ITrl folder = new Quest.Toad.VersionControl.SqlScript.SqlScriptFolderTrl("sql://" + TrlParser.Encode(schema.Trl) + "/SQL/" + TrlParser.Encode(database) + "/" + name + "/", connection);
			// The local folder of the scripts, under the manager's local SQL path; it is made by
			// hand, so it is not committed.
			string local = Path.Combine(RepositoryManager.GetManager(folder, true).GetLocalSqlPath(), name);
			Directory.CreateDirectory(local);
			File.WriteAllText(Path.Combine(local, "totals.sql"), "SELECT COUNT(*) FROM orders;");

			// The confirmation is modal: its OK button is pressed from a timer of this thread.
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
			timer.Tick += delegate
			{
				Quest.Toad.Gui.Confirmations.ConfirmationForm confirm = System.Windows.Forms.Application.OpenForms.OfType<Quest.Toad.Gui.Confirmations.ConfirmationForm>().FirstOrDefault();
				if (confirm == null)
					return;
				timer.Stop();
				// Presses the button whose DialogResult is OK, so the drop goes ahead.
				All(confirm).OfType<System.Windows.Forms.Button>().Single(b => b.DialogResult == System.Windows.Forms.DialogResult.OK).PerformClick();
			};
			timer.Start();
			Quest.Toad.VersionControl.SqlScript.SqlScriptActions.DropItem(null, new[] { folder });

			// The folder and its script are both gone from disk.
			Assert.False(Directory.Exists(local));
		}
	}
}
