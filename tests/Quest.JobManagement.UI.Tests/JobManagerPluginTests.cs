/*
 * Drives the job manager plug-in the way the main program does. LoadAction lays the plug-in out
 * once, sets up settings and the main window, and looks actions up by name; the tests then open
 * the plug-in's document and work its Windows tasks list, calendar, option pages and dialogs.
 * Tasks are written as .job files into a Tasks folder under a temporary Windows folder. The
 * instance constructor recreates that folder and names it through WINDIR before each test, and
 * Dispose empties it and syncs cron with it afterwards. The document stays open between tests, so
 * several tests restore the view or tab they changed. A modal dialog blocks the calling test, so
 * WhenShown is armed before the call that opens one.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using Quest.JobManagement.Factory;
using Quest.JobManagement.UI.Plugin;
using Quest.Toad.Analyst;
using Quest.Toad.ActionManagement;
using Quest.Toad.Gui;
using Quest.Toad.Map;
using Quest.Toad.Settings;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Xunit;

namespace Quest.JobManagement.UI.Tests
{
	/// <summary>
	/// The job manager as the program opens it: the plug-in's manifest read from its folder, its
	/// action run, and the scheduled tasks of this computer (the Task Scheduler stand-in, tasks in a
	/// folder the test makes) shown in the document's Windows tab.
	/// </summary>
	public class JobManagerPluginTests : IDisposable
	{
		/// <summary>
		/// Set before the layout steps run, so only the first call in the process lays out the
		/// plug-in, even if a later step of that call throws.
		/// </summary>
		private static bool laidOut;
		/// <summary>
		/// The Windows folder's Tasks folder, one for all tests (the open document keeps the scheduler
		/// it made). Windows names the variable in any case: the stand-in reads WINDIR, the console windir.
		/// </summary>
		private static readonly string m_windir = Path.Combine(Path.GetTempPath(), "jmui-windir-" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Passed to every CreateTask call here; Dispose deletes its .job files after each test.
		/// </summary>
		private static readonly string m_folder = Path.Combine(m_windir, "Tasks");

		static JobManagerPluginTests()
		{
			// The whole temporary Windows folder, with its Tasks folder and any ran.txt, is
			// removed recursively when the process exits.
			AppDomain.CurrentDomain.ProcessExit += delegate { Directory.Delete(m_windir, true); };
		}

		public JobManagerPluginTests()
		{
			// xUnit builds a new instance for each test, so the folder is made again before every
			// test; an existing folder is left as it is.
			Directory.CreateDirectory(m_folder);
			// Passing null removes the variable, leaving WINDIR to locate the Tasks folder.
			Environment.SetEnvironmentVariable("MSTASK_FOLDER", null);
			Environment.SetEnvironmentVariable("WINDIR", m_windir);
			Environment.SetEnvironmentVariable("windir", m_windir);
		}

		public void Dispose()
		{
			// The document stays open for the next test, which finds it as the program's actions do
			// (closing it under Mono disposes it before its Closed is raised).
			foreach (string job in Directory.GetFiles(m_folder, "*.job"))
				File.Delete(job);
			// Called once the files are gone, with the same folder whose tag CrontabLine looks for
			// in crontab.
			MSTask.CTaskScheduler.SyncCron(m_folder);
		}

		/// <summary>
		/// Settings, licence (none stored), the main window, and the plug-in laid out as the build
		/// lays it out (Plugins/Quest.JobManagement.UI.Plugin/ with its manifests).
		/// </summary>
		internal static ActionEntry LoadAction(string name)
		{
			if (!laidOut)
			{
				laidOut = true;
				string bin = AppDomain.CurrentDomain.BaseDirectory;
				// The configured plug-in directory may use backslashes; they are turned into the
				// platform's separator before the folder is made.
				string plugin = Path.Combine(Global.LazyLoadedPluginDirectory.Replace('\\', Path.DirectorySeparatorChar), "Quest.JobManagement.UI.Plugin");
				Directory.CreateDirectory(plugin);
				// The manifests and the assembly are copied from the test's output folder,
				// overwriting any copies already there.
				foreach (string file in new[] { "Quest.JobManagement.UI.Plugin.actions.xml", "Quest.JobManagement.UI.Plugin.facilities.xml", "Quest.JobManagement.UI.Plugin.dll" })
					File.Copy(Path.Combine(bin, file), Path.Combine(plugin, file), true);
				// A fresh application data folder for the process, so the settings start from
				// their defaults and no licence is stored.
				string dir = Path.Combine(Path.GetTempPath(), "JMUITests-" + Guid.NewGuid().ToString("N"));
				Directory.CreateDirectory(dir);
				Global.ApplicationDataDirectory = dir;
				ToadSettings settings = new ToadSettings();
				settings.SetupDefaults();
				Global.Settings = settings;
				MapValidation.Initialize();
				// As the program's start does, once the providers are known.
				Global.ConnHierarchy = Quest.Toad.ConnectionManager.ConnectionHierarchy.Instance;
				// The constructed window is not kept here; OpenJobManager and the tests reach it
				// through Global.MainForm.
				if (Global.MainForm == null)
					new MainForm();
				// Init comes last, after the plug-in files, the settings and the main window are
				// in place.
				ActionManager.Init();
			}
			// Null when no action has that name; OpenJobManager asserts against that.
			return ActionManager.GetActionByName(name);
		}

		internal static PluginForm OpenJobManager()
		{
			ActionEntry action = LoadAction("JobManagementPlugin.ShowJobManagement");
			Assert.NotNull(action);
			Global.MainForm.Show();
			// The action runs with the main window and no arguments, and it must leave a
			// PluginForm as the active document.
			action.Invoker.Invoke((object)Global.MainForm, new ITrl[0]);
			Assert.IsType<PluginForm>(Global.MainForm.ActiveDocument);
			return (PluginForm)Global.MainForm.ActiveDocument;
		}

		/// <summary>Runs the answer once a modal window shows.</summary>
		internal static void WhenShown(Action<Form> answer, Func<Form, bool> which = null)
		{
			// A Windows Forms timer ticks on the UI thread, so it keeps ticking inside the modal
			// loop that the test's own call starts.
			Timer timer = new Timer() { Interval = 100 };
			timer.Tick += delegate
			{
				// Picks the first visible modal form that also passes which, if which is given, so
				// a test can wait for one dialog among several.
				Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible && (which == null || which(f)));
				if (dialog == null)
					return;
				// Stopped before the answer runs, so each arming answers one dialog only.
				timer.Stop();
				answer(dialog);
			};
			timer.Start();
		}

		/// <summary>The row of the named task clicked, then a right mouse button released over it.</summary>
		private static void RightClickRow(Quest.JobManagement.UI.TaskScheduler.TaskList list, string name)
		{
			GridView view = list.GridView;
			// Single fails when no row, or more than one row, carries that Name.
			int row = Enumerable.Range(0, view.RowCount).Single(i => view.GetRowCellValue(i, "Name") as string == name);
			// The grid control must hold exactly one DataGridView among its direct children.
			DataGridView cells = list.GridControl.Controls.OfType<DataGridView>().Single();
			// The click point is the centre of the row's first visible cell.
			System.Drawing.Rectangle r = cells.GetCellDisplayRectangle(cells.Columns.Cast<DataGridViewColumn>().First(c => c.Visible).Index, row, false);
			// A left press and release at that point select the row; the protected handlers are
			// reached through reflection.
			foreach (string step in new[] { "OnMouseDown", "OnMouseUp" })
				cells.GetType().GetMethod(step, BindingFlags.NonPublic | BindingFlags.Instance)
					.Invoke(cells, new object[] { new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0) });
			// After the left click, only a right-button release is sent at the same point, with no
			// right press before it.
			typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(cells, new object[] { new MouseEventArgs(MouseButtons.Right, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0) });
		}

		private static string[] TaskNames(PluginForm form)
		{
			GridView view = form.ConsoleTaskDer.TaskList.GridView;
			// Cells whose Name is not a string are dropped.
			return Enumerable.Range(0, view.RowCount).Select(i => view.GetRowCellValue(i, "Name") as string).Where(n => n != null).ToArray();
		}

		[Fact]
		public void ActionOpensTheDocumentListingThisComputersTasks()
		{
			ISTServer server = JMFactory.Factory.STServerCreate(Environment.MachineName);
			server.TestConnection();
			// The task goes into the test's Tasks folder before the document lists it.
			server.CreateTask("jmui nightly", new DateTime(2030, 1, 1, 9, 30, 0), "echo", "ran", m_folder);

			PluginForm form = ShowLocalTasks();
			Assert.True(form.ConcoleToad.winServersTree.Servers.Any(s => s.Server.Name == Environment.MachineName));
			Assert.True(form.ConcoleToad.IsSelectedServer(Environment.MachineName));

			Assert.Contains("jmui nightly", TaskNames(form));

			// Its properties, as the list's menu opens them on a right-clicked row: the task's
			// schedule editor, titled with its name.
			string title = null;
			// Armed before the menu click, since the editor that Edit opens blocks until the
			// answer cancels it.
			WhenShown(dialog => { title = dialog.Text; dialog.CancelButton.PerformClick(); });
			RightClickRow(form.ConsoleTaskDer.TaskList, "jmui nightly");
			((DevExpress.XtraBars.BarItem)typeof(Quest.JobManagement.UI.Console.ServerJobs).GetField("tsmiEditJob", BindingFlags.NonPublic | BindingFlags.Instance)
				.GetValue(form.ConsoleTaskDer.TaskList)).PerformClick();
			// The editor is titled with the task's file name, .job extension included.
			Assert.Equal("jmui nightly.job", title);
			// The document must be enabled again once the editor is closed.
			Assert.True(form.Enabled);
			// No untitled window stays behind the editor.
			Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f.Visible && f.Text == "");
		}

		[Fact]
		public void ScheduleWindowsTaskByNameCreatesATaskThroughTheDocumentsSchedulingService()
		{
			// As automation schedules a script: the action by its name, then the active document's
			// scheduling service, whose editor is accepted as shown.
			ActionEntry action = LoadAction("JobManagementPlugin.ScheduleWindowsTask");
			Assert.NotEqual(Guid.Empty, action.Guid);
			Global.MainForm.Show();
			// Invoked without arguments, as automation does, unlike OpenJobManager.
			action.Invoker.Invoke();
			ISchedulingService service = Global.MainForm.ActiveDocument as ISchedulingService;
			Assert.NotNull(service);
			service.EnablePlatforms(Quest.Toad.Analyst.Platform.WindowsXp);
			IWindowsTask created = null;
			// The handler records the task the service reports, to be compared with what
			// CreateTask returns.
			service.TaskCreated += e => created = e.Task;

			// The editor is accepted as shown, which must leave the task with exactly one
			// schedule.
			WhenShown(dialog => dialog.AcceptButton.PerformClick());
			IWindowsTask task = service.CreateTask("jmui script", "/bin/echo", "-batch=true", m_folder);

			Assert.NotNull(task);
			// Only the start of the name is checked.
			Assert.StartsWith("jmui script", task.Name);
			Assert.Equal("/bin/echo", task.Application);
			Assert.Equal("-batch=true", task.Parameters);
			Assert.Single(task.Schedules);
			Assert.True(File.Exists(task.FileName));
			Assert.Equal(task.Name, created.Name);
			// The service must find the new task again by its full name.
			Assert.Equal(task.Name, service.GetTask(task.Name).Name);
		}

		/// <summary>The button of an open dialog whose text (without its mnemonic) is given.</summary>
		private static void Press(Form dialog, string text)
		{
			// Mnemonic ampersands are removed before comparing; First throws when no button
			// matches.
			Descendants(dialog).OfType<Button>().First(b => b.Text.Replace("&", "") == text).PerformClick();
		}

		private static System.Collections.Generic.IEnumerable<Control> Descendants(Control parent)
		{
			// Depth first: each control comes before its own children.
			return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
		}

		private static PluginForm ShowLocalTasks()
		{
			PluginForm form = OpenJobManager();
			// This computer is selected and the list refreshed, so tasks created earlier in the
			// test are shown.
			form.ConcoleToad.SelectServer(Environment.MachineName);
			form.ConsoleTaskDer.RefreshAll();
			return form;
		}

		/// <summary>
		/// item names a private menu field of ServerJobs, read by reflection from the task list and
		/// clicked after the row is right-clicked.
		/// </summary>
		private static void ClickMenu(PluginForm form, string item, string task)
		{
			RightClickRow(form.ConsoleTaskDer.TaskList, task);
			((DevExpress.XtraBars.BarItem)typeof(Quest.JobManagement.UI.Console.ServerJobs).GetField(item, BindingFlags.NonPublic | BindingFlags.Instance)
				.GetValue(form.ConsoleTaskDer.TaskList)).PerformClick();
		}

		[Fact]
		public void DeletingATaskFromTheListAsksFirstAndNoKeepsIt()
		{
			ISTServer server = JMFactory.Factory.STServerCreate(Environment.MachineName);
			server.TestConnection();
			server.CreateTask("jmui old", new DateTime(2030, 1, 1, 9, 30, 0), "echo", "old", m_folder);
			PluginForm form = ShowLocalTasks();
			Assert.Contains("jmui old", TaskNames(form));

			string question = null;
			// The question is taken from the first control text that names the task; answering No
			// must keep the file.
			WhenShown(dialog => { question = Descendants(dialog).Select(c => c.Text).FirstOrDefault(t => t.Contains("jmui old")); Press(dialog, "No"); });
			ClickMenu(form, "tsmiDeleteJob", "jmui old");
			Assert.Equal("Are you sure you want to delete task 'jmui old' from server [" + Environment.MachineName + "] ?", question);
			// The file survives the No answer.
			Assert.True(File.Exists(Path.Combine(m_folder, "jmui old.job")));

			WhenShown(dialog => Press(dialog, "Yes"));
			ClickMenu(form, "tsmiDeleteJob", "jmui old");
			Assert.False(File.Exists(Path.Combine(m_folder, "jmui old.job")));
			// The list shows the deletion only after a refresh.
			form.ConsoleTaskDer.RefreshAll();
			Assert.DoesNotContain("jmui old", TaskNames(form));
		}

		[Fact]
		public void ItemAddedAfterEditByAMenuSubscriberShowsRightAfterEdit()
		{
			ISTServer server = JMFactory.Factory.STServerCreate(Environment.MachineName);
			server.TestConnection();
			server.CreateTask("jmui menu", new DateTime(2030, 1, 1, 9, 30, 0), "echo", "menu", m_folder);
			PluginForm form = ShowLocalTasks();
			Quest.JobManagement.UI.TaskScheduler.TaskList list = form.ConsoleTaskDer.TaskList;
			// The subscriber adds its item in the Edit group.
			JMShowMenu add = (sender, args, menu) => menu.Items.Add(menu.CreateMenuItem("jmui item", "jmui item"), KeyLvMenu.Edit);
			list.ShowMenu += add;
			RightClickRow(list, "jmui menu");
			// Removed right after the one right-click, so the handler adds its item once and does
			// not stay attached to the shared list.
			list.ShowMenu -= add;

			DevExpress.XtraBars.PopupMenu popup = (DevExpress.XtraBars.PopupMenu)typeof(Quest.JobManagement.UI.Console.ServerJobs).GetField("cmsActions", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(list);
			// The popup is hidden first; its links are then read in display order.
			popup.HidePopup();
			string[] captions = popup.ItemLinks.Cast<DevExpress.XtraBars.BarItemLink>().Select(l => l.Item.Caption).ToArray();
			object edit = typeof(Quest.JobManagement.UI.Console.ServerJobs).GetField("tsmiEditJob", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(list);
			// The added item's caption must directly follow the Edit item's caption.
			Assert.Equal("jmui item", captions[Array.IndexOf(captions, ((DevExpress.XtraBars.BarItem)edit).Caption) + 1]);
		}

		[Fact]
		public void ZoomInAndOutInTheWorkWeekViewGoFinerAndCoarser()
		{
			PluginForm form = ShowLocalTasks();
			form.ConcoleToad.ActivateWinTab();
			LoadAction("JobManagementPlugin.WorkWeekView").Invoker.Invoke();
			DevExpress.XtraScheduler.WorkWeekView view = form.ConsoleTaskDer.Scheduler.Scheduler.WorkWeekView;
			// The work week view starts at 60 minutes; zooming in halves that to 30, and zooming
			// out doubles it back.
			Assert.Equal(TimeSpan.FromMinutes(60), view.TimeScale);

			LoadAction("JobManagementPlugin.SchedulerZoomIn").Invoker.Invoke();
			Assert.Equal(TimeSpan.FromMinutes(30), view.TimeScale);
			LoadAction("JobManagementPlugin.SchedulerZoomOut").Invoker.Invoke();
			Assert.Equal(TimeSpan.FromMinutes(60), view.TimeScale);
			// Leaves the shared document in the day view.
			LoadAction("JobManagementPlugin.DayView").Invoker.Invoke();
		}

		private static string CrontabLine()
		{
			// Both streams are redirected; only standard output is read.
			System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo("crontab", "-l") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
			using (System.Diagnostics.Process p = System.Diagnostics.Process.Start(psi))
			{
				// The output is read to its end before WaitForExit, so a full pipe cannot keep the
				// process from exiting.
				string lines = p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				// Null when no line carries this folder's tag; more than one such line throws.
				return lines.Split('\n').SingleOrDefault(l => l.EndsWith("# mstask " + m_folder));
			}
		}

		[Fact]
		public void TaskCreatedFromTheComputersMenuIsScheduledRunAndDeleted()
		{
			// Kept in the temporary Windows folder, which is removed at process exit.
			string ran = Path.Combine(m_windir, "ran.txt");
			// The computer is not checked yet: its menu connects it first.
			PluginForm form = OpenJobManager();
			TreeView computers = Descendants(form.ConcoleToad.winServersTree).OfType<TreeView>().Single();
			Assert.True(computers.Visible);
			// The computer's menu acts on the selected node; the computer has not been connected
			// before this.
			computers.SelectedNode = computers.Nodes.Cast<TreeNode>().Single(n => n.Text == Environment.MachineName);

			// The computer's Create New Task...: the task's dialog takes the command it runs.
			WhenShown(dialog =>
			{
				// The task runs sh with -c, writing ran into the file, whose path is wrapped in
				// single quotes.
				foreach (Control field in Descendants(dialog).Where(c => c.Name == "txtRun" || c.Name == "txtParameters"))
					field.Text = field.Name == "txtRun" ? "sh" : "-c \"echo ran > '" + ran + "'\"";
				dialog.AcceptButton.PerformClick();
			}, f => Descendants(f).Any(c => c.Name == "txtRun"));
			// The first item of the computer's menu; the task it creates is expected under the
			// name New Task.
			computers.ContextMenuStrip.Items[0].PerformClick();
			Assert.Contains("New Task", TaskNames(form));
			// A crontab line for the folder must exist once the task is saved.
			Assert.NotNull(CrontabLine());

			// Start Task from the list's menu runs it now.
			ClickMenu(form, "tsmiStartJob", "New Task");
			// Polls up to 50 times at 100 ms, about five seconds, for the task's output.
			for (int i = 0; i < 50 && !File.Exists(ran); i++)
				System.Threading.Thread.Sleep(100);
			Assert.Equal("ran", File.ReadAllText(ran).Trim());

			WhenShown(dialog => Press(dialog, "Yes"));
			ClickMenu(form, "tsmiDeleteJob", "New Task");
			form.ConsoleTaskDer.RefreshAll();
			Assert.DoesNotContain("New Task", TaskNames(form));
			// Deleting the task must also remove its crontab line.
			Assert.Null(CrontabLine());
		}

		[Fact]
		public void ServerAddedFromTheLinkIsKeptInTheSettingsOnce()
		{
			PluginForm form = OpenJobManager();
			// A random suffix of six hex digits keeps the name from matching a server saved by an
			// earlier run.
			string name = "jmui-host-" + Guid.NewGuid().ToString("N").Substring(0, 6);
			// The same name is added twice, each time through the link's click handler invoked
			// directly; the tree must still list it once.
			for (int i = 0; i < 2; i++)
			{
				WhenShown(dialog =>
				{
					Descendants(dialog).Single(c => c.Name == "tbServerName").Text = name;
					Press(dialog, "OK");
				});
				typeof(Quest.JobManagement.UI.Plugin.ConcoleToad).GetMethod("lnkAddServer_Click", BindingFlags.NonPublic | BindingFlags.Instance)
					.Invoke(form.ConcoleToad, new object[] { null, EventArgs.Empty });
			}

			Assert.Equal(1, form.ConcoleToad.winServersTree.Servers.Count(s => s.Server.Name == name));
			STServerCol saved = new STServerCol();
			// A new collection loaded from the settings shows what was saved, not the document's
			// memory.
			saved.Load();
			Assert.NotNull(saved[name]);
			// The server added from the link is saved to use the current credentials.
			Assert.True(saved[name].UseCurrentCrd);
			Assert.NotNull(saved[Environment.MachineName]);
		}

		[Fact]
		public void MaintenanceWindowOfAComputerIsSavedWithTheOptionsAndReadBack()
		{
			PluginForm form = OpenJobManager();
			WhenShown(dialog =>
			{
				ComboBox[] times = Descendants(dialog).OfType<ComboBox>().ToArray();
				// The asserted values below equal these indexes: the frame starts on day 6 at hour
				// 22 and ends at hour 23.
				times[0].SelectedIndex = 6; times[1].SelectedIndex = 22; times[2].SelectedIndex = 6; times[3].SelectedIndex = 23;
				Press(dialog, "Add");
				Press(dialog, "OK");
			});
			// Add stores the frame, and OK must close the dialog with DialogResult.OK.
			Assert.Equal(DialogResult.OK, form.ConsoleTaskDer.ShowMaintenWindowDlg("jmui-maint"));

			Options.Instance.MaintenWindowWinTask.Clear();
			// Cleared and reloaded, so the frame read back must come from the saved options.
			Options.Instance.LoadOptions();
			Quest.JobManagement.UI.MaintanceWindow.TimeFrame frame = Options.Instance.MaintenWindowWinTask["jmui-maint"].Single();
			Assert.Equal(6, frame.Start.Day);
			Assert.Equal(22, frame.Start.Hour);
			Assert.Equal(23, frame.End.Hour);
		}
	
		[Fact]
		public void CalendarShowsTheRunOfATaskDueTodayAndTheDayViewActionSwitchesIt()
		{
			ISTServer server = JMFactory.Factory.STServerCreate(Environment.MachineName);
			server.TestConnection();
			// At 23:45, today's when that is still ahead, else tomorrow's, with the calendar on that day.
			DateTime run = DateTime.Today.AddHours(23).AddMinutes(45);
			// When 23:45 is less than five minutes away, or already past, the run moves to
			// tomorrow.
			if (DateTime.Now.AddMinutes(5) > run)
				run = run.AddDays(1);
			server.CreateTask("jmui calendar", run, "echo", "cal", m_folder);
			PluginForm form = ShowLocalTasks();
			form.ConcoleToad.ActivateWinTab();
			// The calendar is moved to the run's day so that its appointment is loaded.
			form.ConsoleTaskDer.Scheduler.Scheduler.Start = run.Date;

			DevExpress.XtraScheduler.SchedulerStorage storage = form.ConsoleTaskDer.Scheduler.Storage;
			// The appointment must start exactly at the run time.
			Assert.Contains(storage.Appointments.Items.Cast<DevExpress.XtraScheduler.Appointment>(), a => a.Subject.Contains("jmui calendar") && a.Start == run);

			LoadAction("JobManagementPlugin.DayView").Invoker.Invoke();
			DevExpress.XtraScheduler.SchedulerControl calendar = Descendants(form.ConsoleTaskDer.Scheduler).OfType<DevExpress.XtraScheduler.SchedulerControl>().Single();
			Assert.Equal(DevExpress.XtraScheduler.SchedulerViewType.Day, calendar.ActiveViewType);
			// Back to today for the next test on the shared document.
			calendar.Start = DateTime.Today;
		}

		[Fact]
		public void DayClickedInTheWindowsTabsMonthCalendarShowsInItsDayView()
		{
			PluginForm form = ShowLocalTasks();
			form.ConcoleToad.ActivateWinTab();
			DevExpress.XtraTab.XtraTabControl pages = Descendants(form.ConcoleToad).OfType<DevExpress.XtraTab.XtraTabControl>().Single(t => t.Name == "tcMain");
			// The second page of tcMain holds the month calendar.
			pages.SelectedTabPageIndex = 1;

			// The last day cell of the calendar shown, clicked.
			DevExpress.XtraScheduler.DateNavigator month = Descendants(form.ConcoleToad).OfType<DevExpress.XtraScheduler.DateNavigator>().Single(d => d.Visible);
			// A press two pixels inside the bottom-right corner hits the last day cell shown.
			typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(month, new object[] { new MouseEventArgs(MouseButtons.Left, 1, month.Width - 2, month.Height - 2, 0) });
			// The date must have moved away from today.
			Assert.NotEqual(DateTime.Today, month.DateTime);
			DevExpress.XtraScheduler.SchedulerControl dayView = Descendants(form.ConsoleTaskDer.Scheduler).OfType<DevExpress.XtraScheduler.SchedulerControl>().Single();
			// The day view must follow the date picked.
			Assert.Equal(month.DateTime, dayView.Start);
			// The document stays open for the next test: back to today's list.
			dayView.Start = DateTime.Today;
			// The list page is shown again for the next test.
			pages.SelectedTabPageIndex = 0;
		}

		[Fact]
		public void CalendarShowsTheRunsLeftTodayOfATaskRepeatedEveryMinute()
		{
			// Daily from midnight, repeated every minute for 24 hours: the schedule as the task
			// dialog's editor and its Advanced dialog hand it to the server.
			ISTServer server = JMFactory.Factory.STServerCreate(Environment.MachineName);
			server.TestConnection();
			var editor = (Quest.Windows.UI.Shared.RecurrenceScheduler.RecurrenceScheduler)server.GetSchedulerEditorControl();
			// Repeats every minute for 24 × 60 = 1440 minutes, covering the whole day from
			// midnight.
			var advanced = new Quest.Windows.UI.Shared.RecurrenceScheduler.Controls.AdvancedSettings { StartDate = DateTime.Today, IsRepeatTask = true, RepeatTime = 1, RepeatTimeIsMinutes = true, Duration = 24 * 60 };
			editor.Schedules = new System.Collections.ArrayList { new Quest.Windows.UI.Shared.RecurrenceScheduler.SchedulerTime(DateTime.Today, new Quest.Windows.UI.Shared.RecurrenceScheduler.Daily(1), advanced) };
			// The editor itself is passed to CreateTask, carrying the schedule set on it.
			server.CreateTask("jmui minutely", editor, "true", "", m_folder);
			PluginForm form = ShowLocalTasks();
			form.ConcoleToad.ActivateWinTab();

			DevExpress.XtraScheduler.Appointment[] runs = form.ConsoleTaskDer.Scheduler.Storage.Appointments.Items.Cast<DevExpress.XtraScheduler.Appointment>()
				.Where(a => a.Subject.Contains("jmui minutely")).ToArray();
			Assert.NotEmpty(runs);
			// Every appointment shown must lie today and end after now, so runs already past are
			// not shown.
			Assert.All(runs, a => Assert.True(a.Start.Date == DateTime.Today && a.End > DateTime.Now, a.Start + " - " + a.End));
		}
	
		[Fact]
		public void AdvancedOptionsPageOfTheOptionsDialogChangesTheConsolesOptions()
		{
			OpenJobManager();
			bool before = Options.Instance.ShowDisabledJobs;
			bool shown = false;
			WhenShown(dialog =>
			{
				// The box is flipped from its current value, then the dialog is accepted.
				DevExpress.XtraEditors.CheckEdit check = Descendants(dialog).OfType<DevExpress.XtraEditors.CheckEdit>().Single(c => c.Name == "chkShowDisableJobs");
				shown = true;
				check.Checked = !before;
				dialog.AcceptButton.PerformClick();
			});
			// The path string opens the options dialog on the job manager's Advanced page.
			Quest.Toad.Settings.SettingForm.ShowOptionsDialog("SettingCategory:600Job Manager/SettingControl:003Advanced");
			Assert.True(shown);
			// After OK, Options.Instance must follow the flipped box.
			Assert.Equal(!before, Options.Instance.ShowDisabledJobs);
		}
	
		[Fact]
		public void WithoutALicensedSqlServerProviderOnlyWindowsTasksAreOffered()
		{
			// No licence key is stored here: the SQL Server jobs tab goes, the Windows tasks tab
			// stays, also when the document is asked for the current connection's server (none).
			ActionEntry action = LoadAction("JobManagementPlugin.ShowJobManagementForConnection");
			// No licence is stored, so no SqlServer provider is licensed.
			Assert.DoesNotContain("SqlServer", Global.LicensedProviders.Cast<string>());
			Global.MainForm.Show();
			action.Invoker.Invoke((object)Global.MainForm, new ITrl[0]);
			PluginForm form = (PluginForm)Global.MainForm.ActiveDocument;
			DevExpress.XtraTab.XtraTabControl tabs = (DevExpress.XtraTab.XtraTabControl)Descendants(form).Single(c => c.Name == "xtraTabControl1");
			// Only the Windows tasks page remains.
			Assert.Equal(new[] { "WINTasks" }, tabs.TabPages.Cast<DevExpress.XtraTab.XtraTabPage>().Select(p => p.Name).ToArray());
		}
	}
}
