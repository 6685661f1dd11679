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
		private CTaskScheduler m_scheduler = new CTaskScheduler();

		public Task AddTask(string name)
		{
			return new Task(m_scheduler.NewWorkItem(name));
		}

		public void CloneTask(Task task, string newName)
		{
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
			foreach (string name in m_scheduler.Enum())
				((System.Collections.IList)tasks).Add(new Task(m_scheduler.Activate(name)));
			return tasks;
		}

		/// <summary>
		/// The task's schedule in the recurrence editor; OK writes the edited schedule back and saves
		/// the task.
		/// </summary>
		public static DialogResult EditTask(Task task)
		{
			using (Form form = new Form())
			{
				Quest.Windows.UI.Shared.RecurrenceScheduler.RecurrenceScheduler editor = new Quest.Windows.UI.Shared.RecurrenceScheduler.RecurrenceScheduler();
				form.Text = task.Name;
				form.ClientSize = new System.Drawing.Size(editor.Width, editor.Height + 36);
				editor.Dock = DockStyle.Top;
				editor.TaskName = task.Name;
				editor.IsMultiply = task.GetTriggers().Count > 1;
				editor.Schedules = Converter.GetTaskSchedulerTimes(task);
				Button ok = new Button(), cancel = new Button();
				ok.Text = "OK";
				ok.DialogResult = DialogResult.OK;
				ok.Location = new System.Drawing.Point(form.ClientSize.Width - 170, editor.Height + 6);
				cancel.Text = "Cancel";
				cancel.DialogResult = DialogResult.Cancel;
				cancel.Location = new System.Drawing.Point(form.ClientSize.Width - 85, editor.Height + 6);
				form.Controls.AddRange(new Control[] { editor, ok, cancel });
				form.AcceptButton = ok;
				form.CancelButton = cancel;
				DialogResult result = form.ShowDialog();
				if (result == DialogResult.OK)
				{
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
			DateTime utc = DateTime.UtcNow;
			TimeOfDayInfo info = new TimeOfDayInfo();
			info.tod_year = (uint)utc.Year;
			info.tod_month = (uint)utc.Month;
			info.tod_day = (uint)utc.Day;
			info.tod_hours = (uint)utc.Hour;
			info.tod_mins = (uint)utc.Minute;
			info.tod_secs = (uint)utc.Second;
			info.tod_timezone = -(int)TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).TotalMinutes;
			return info;
		}
	}
}
