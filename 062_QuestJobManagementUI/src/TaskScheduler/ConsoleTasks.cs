/*
 * Plugs task-specific parts into ConsoleCtrl: a TaskList for the job list, SchedulerTasksNew for
 * details, task-worded delete questions and auto-refresh turned on. The add and change overrides
 * disable ParentForm while the base call runs, then enable it again and bring it to the front.
 * Maintenance windows are edited per server, stored in Options, saved, and followed by a refresh
 * of the scheduler details.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Quest.JobManagement.UI.Console;
using Quest.JobManagement.UI.Properties;
using Quest.JobManagement.UI.Console.SchedulerNew;
using Quest.JobManagement.UI.Resources;
using Quest.JobManagement.UI.MaintanceWindow;


namespace Quest.JobManagement.UI.TaskScheduler
{
	public class ConsoleTasks : ConsoleCtrl
	{
		private IContainer components = null;

		public ConsoleTasks()
		{
			InitializeComponent();
		}

		protected override ServerJobs GetServerJobs()
		{
			return new TaskList();
		}

		protected override SchedulerDetailsNew GetSchedulerDetails()
		{
			return new SchedulerTasksNew();
		}

		protected override DialogResult MessageQuestion(IJobCol jobs)
		{
			// Exactly one job gets a question naming the job and its server; any other count, zero
			// included, gets the plural message with no arguments.
			if (jobs.Count == 1)
				return MiscUtils.MessageQuestion(Resource.qesDeleteTask, ParentForm, new string[] { jobs[0].Name, jobs[0].Server.Name });

			return MiscUtils.MessageQuestion(Resource.qesDeleteTasks, ParentForm, new string[0]);
		}

		protected override bool IsAutoRefresh
		{
			get { return true; }
		}

		protected void CreateFakeForm()
		{
			// The form is owned by ParentForm and closes itself when first shown or activated
			// (Mono raises no Activated for it without a window manager).
			Form frmFake = new Form();
			frmFake.Visible = false;
			frmFake.Activated += new EventHandler(frmFake_Activated);
			frmFake.Shown += new EventHandler(frmFake_Activated);
			frmFake.Show(ParentForm);
		}

		private void frmFake_Activated(object sender, EventArgs e)
		{
			(sender as Form).Close();
		}

		public override bool ChangeJob(IJob job)
		{
			ParentForm.Enabled = false;
			// Only ChangeJob shows this self-closing owned form before its base call; the AddJob
			// overrides do not.
			CreateFakeForm();

			bool ret = base.ChangeJob(job);

			ParentForm.Enabled = true;
			ParentForm.BringToFront();

			return ret;
		}

		public override bool AddJob(IServer sServer)
		{
			ParentForm.Enabled = false;

			bool ret = base.AddJob(sServer);

			ParentForm.Enabled = true;
			ParentForm.BringToFront();

			return ret;
		}

		public override bool AddJob(IServer sServer, DateTime start)
		{
			ParentForm.Enabled = false;

			bool ret = base.AddJob(sServer, start);

			ParentForm.Enabled = true;
			ParentForm.BringToFront();

			return ret;
		}

		/// <summary>
		/// This overload does the work itself through sServer.CallCreateJobForm. A false result or
		/// any exception returns false, and an exception's message is shown to the user first.
		/// </summary>
		public virtual bool AddJob(ISTServer sServer, string strTaskName, string appName, string parameters, string workDir, DateTime date)
		{
			ParentForm.Enabled = false;
			Cursor.Current = Cursors.WaitCursor;

			try {
				if (!sServer.CallCreateJobForm(strTaskName, appName, parameters, workDir, date))
					return false;
			}
			catch (Exception e) {
				MiscUtils.MessageError(e.Message, ParentForm);
				return false;
			}
			finally {
				// The finally block also runs on the early returns, so the cursor and the enabled
				// state of ParentForm are restored whether or not creation succeeds.
				Cursor.Current = Cursors.Arrow;
				ParentForm.Enabled = true;
				ParentForm.BringToFront();
			}

			return true;
		}

		public Quest.JobManagement.UI.Console.Sheduler Calendar
		{
			get { return m_monthCalendar;}
		}

		public SchedulerDetailsNew Scheduler
		{
			get { return m_schedulerDetails; }
		}

		public TaskList TaskList
		{
			// Because it uses as, this gives null rather than throwing when m_serverJobs holds
			// another type.
			get {  return m_serverJobs as TaskList; }
		}

		public override DialogResult ShowMaintenWindowDlg(string serverName)
		{
			FrameSelectorFrm dlg = new FrameSelectorFrm();
			dlg.Info = Resource.infoMaintenWindowWinTask;
			System.Collections.Generic.List<Quest.JobManagement.UI.MaintanceWindow.TimeFrame> lstTimeFrames;
			// A server with no stored entry opens the dialog with its own default time frames.
			if (Options.Instance.MaintenWindowWinTask.TryGetValue(serverName, out lstTimeFrames))
				dlg.TimeFrames = lstTimeFrames;
			DialogResult ret = dlg.ShowDialog(this);
			if (ret == DialogResult.OK) {
				// Only OK stores the list, replacing or adding this server's entry. Cancel leaves
				// the options unchanged.
				Options.Instance.MaintenWindowWinTask[serverName] = dlg.TimeFrames;
				Options.Instance.SaveOptions();
				m_schedulerDetails.Refresh();
			}

			return ret;
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{ 
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font; 
		}
		#endregion
	}

}
