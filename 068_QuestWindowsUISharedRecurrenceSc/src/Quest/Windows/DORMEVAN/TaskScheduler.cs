/*
 * Wraps one CTaskScheduler that creates, enumerates, activates and deletes work items by name,
 * handing each out as a Task. CloneTask copies a task's fields into a new item and saves it at
 * once. EditTask builds a modal dialog with four text fields above the recurrence editor. The
 * Converter moves the task's triggers into the editor and, on OK, back into the task before
 * saving. GetRemoteTimeOfDay answers only for the local computer, from its own clock.
 */
using System;
using System.Windows.Forms;
using MSTask;
using Quest.Windows.DORMEVAN.RecSchedEditor;

namespace Quest.Windows.DORMEVAN
{
	/// <summary>
	/// The task scheduler of a computer (the local one unless SetTargetComputer names another).
	/// </summary>
	public class TaskScheduler
	{
		/// <summary>
		/// One scheduler per instance; a target computer set on it applies to every later call
		/// through this instance.
		/// </summary>
		private CTaskScheduler m_scheduler = new CTaskScheduler();

		public Task AddTask(string name)
		{
			return new Task(m_scheduler.NewWorkItem(name));
		}

		public void CloneTask(Task task, string newName)
		{
			// The clone is created under the new name, filled field by field and saved; the source
			// task is not saved.
			Task clone = AddTask(newName);
			WorkItem source = task.Item, target = clone.Item;
			target.ApplicationName = source.ApplicationName;
			target.Parameters = source.Parameters;
			target.WorkingDirectory = source.WorkingDirectory;
			target.Comment = source.Comment;
			target.AccountName = source.AccountName;
			target.Password = source.Password;
			target.Flags = source.Flags;
			target.IdleMinutes = source.IdleMinutes;
			target.DeadlineMinutes = source.DeadlineMinutes;
			target.WorkItemData = source.WorkItemData;
			// Triggers are appended last, after the item's other fields.
			target.Triggers.AddRange(source.Triggers);
			clone.Save();
		}

		public void DeleteTask(string name)
		{
			m_scheduler.Delete(name);
		}

		public string GetTargetComputer()
		{
			return m_scheduler.TargetComputer;
		}

		public void SetTargetComputer(string name)
		{
			m_scheduler.TargetComputer = name;
		}

		public TaskCollection LoadTasks()
		{
			TaskCollection tasks = new TaskCollection();
			// Each enumerated name is activated into a Task. The add goes through IList because
			// TaskCollection declares no Add of its own.
			foreach (string name in m_scheduler.Enum())
				((System.Collections.IList)tasks).Add(new Task(m_scheduler.Activate(name)));
			return tasks;
		}

		/// <summary>
		/// The task's properties: what it runs (program, parameters, start folder, comment) and its
		/// schedule in the recurrence editor; OK writes them back and saves the task.
		/// </summary>
		public static DialogResult EditTask(Task task)
		{
			// The using block disposes the form and the controls it contains once the dialog
			// returns.
			using (Form form = new Form())
			{
				Quest.Windows.UI.Shared.RecurrenceScheduler.RecurrenceScheduler editor = new Quest.Windows.UI.Shared.RecurrenceScheduler.RecurrenceScheduler();
				string[] labels = { "&Run:", "&Parameters:", "S&tart in:", "&Comments:" };
				string[] names = { "txtRun", "txtParameters", "txtStartIn", "txtComments" };
				string[] values = { task.AppName, task.Parameters, task.WorkDir, task.Comment };
				TextBox[] boxes = new TextBox[labels.Length];
				Panel fields = new Panel();
				// Each row is 26 px high plus an 8 px margin, giving 4 * 26 + 8 = 112 px.
				fields.Height = labels.Length * 26 + 8;
				fields.Dock = DockStyle.Top;
				for (int i = 0; i < labels.Length; i++)
				{
					// Labels sit 3 px below their text boxes so the text lines up.
					fields.Controls.Add(new Label() { Text = labels[i], Location = new System.Drawing.Point(8, 11 + i * 26), AutoSize = true });
					// Boxes start at x 90 and end 8 px before the right edge: 90 + (Width - 98) =
					// Width - 8.
					boxes[i] = new TextBox() { Name = names[i], Text = values[i], Location = new System.Drawing.Point(90, 8 + i * 26), Width = editor.Width - 98 };
					fields.Controls.Add(boxes[i]);
				}
				form.Text = task.Name;
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
				form.MaximizeBox = form.MinimizeBox = false;
				// The height adds 36 px under the editor for the button row.
				form.ClientSize = new System.Drawing.Size(editor.Width, fields.Height + editor.Height + 36);
				editor.Dock = DockStyle.Top;
				editor.TaskName = task.Name;
				editor.IsAdvanced = true;
				// Multiple-schedule mode is turned on only when the task already has more than one
				// trigger.
				editor.IsMultiply = task.GetTriggers().Count > 1;
				editor.Schedules = Converter.GetTaskSchedulerTimes(task);
				Button ok = new Button(), cancel = new Button();
				ok.Text = "OK";
				ok.DialogResult = DialogResult.OK;
				// The buttons sit 6 px below the editor, 170 px and 85 px from the right edge.
				ok.Location = new System.Drawing.Point(form.ClientSize.Width - 170, fields.Height + editor.Height + 6);
				cancel.Text = "Cancel";
				cancel.DialogResult = DialogResult.Cancel;
				cancel.Location = new System.Drawing.Point(form.ClientSize.Width - 85, fields.Height + editor.Height + 6);
				// WinForms docks controls from the end of the collection, so fields is placed at
				// the top and the editor below it.
				form.Controls.AddRange(new Control[] { editor, fields, ok, cancel });
				form.AcceptButton = ok;
				form.CancelButton = cancel;
				// The editor tells what is wrong with its schedule; the dialog then stays open.
				form.FormClosing += delegate(object sender, FormClosingEventArgs e)
				{
					// Only OK is checked; Cancel or the close box always closes the dialog.
					if (form.DialogResult == DialogResult.OK && !editor.IsValid)
						e.Cancel = true;
				};
				DialogResult result = form.ShowDialog();
				if (result == DialogResult.OK)
				{
					// The boxes follow the order of the labels: run, parameters, start folder,
					// comments.
					task.AppName = boxes[0].Text;
					task.Parameters = boxes[1].Text;
					task.WorkDir = boxes[2].Text;
					task.Comment = boxes[3].Text;
					// The schedules are written into the task's triggers before Save, so both
					// parts are saved together.
					Converter.FillTaskWithSchedulerTimes(task, editor.Schedules);
					task.Save();
				}
				return result;
			}
		}

		/// <summary>
		/// The clock of a computer (NetRemoteTOD). Only the local computer is reachable here.
		/// </summary>
		public static TimeOfDayInfo GetRemoteTimeOfDay(string serverName)
		{
			if (!CTaskScheduler.IsLocal(serverName))
				throw new System.IO.IOException("The network path was not found: " + serverName);
			// UtcNow is read once so that all the date and time fields come from the same instant.
			DateTime utc = DateTime.UtcNow;
			TimeOfDayInfo info = new TimeOfDayInfo();
			info.tod_year = (uint)utc.Year;
			info.tod_month = (uint)utc.Month;
			info.tod_day = (uint)utc.Day;
			info.tod_hours = (uint)utc.Hour;
			info.tod_mins = (uint)utc.Minute;
			info.tod_secs = (uint)utc.Second;
			// The sign is reversed to give minutes west of UTC; for example, an offset of UTC+2
			// gives -120.
			info.tod_timezone = -(int)TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).TotalMinutes;
			return info;
		}
	}
}
