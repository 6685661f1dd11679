/*
 * Wraps one MSTask work item and forwards its properties, triggers and actions to it. Edits change
 * only the in-memory item until Save writes it. The Trigger objects from CreateTrigger and
 * GetTriggers hold this Task, so their Save goes through it. Load swaps in a freshly loaded item,
 * so triggers fetched before Load still refer to the old item's triggers and must be fetched again
 * after it. Edit hands the task to TaskScheduler.EditTask, which saves on OK.
 */
using System;
using System.Windows.Forms;
using MSTask;

namespace Quest.Windows.DORMEVAN
{
	/// <summary>
	/// A scheduled task (work item). Changes stay in memory until Save; Name carries the ".job"
	/// extension, as the scheduler lists it.
	/// </summary>
	public class Task
	{
		private WorkItem m_item;

		internal Task(WorkItem item)
		{
			m_item = item;
		}

		internal WorkItem Item
		{
			get { return m_item; }
		}

		public string Name { get { return m_item.Name + ".job"; } }
		/// <summary>
		/// The string setters store an empty string for null, so the item never receives a null
		/// text field.
		/// </summary>
		public string AppName { get { return m_item.ApplicationName; } set { m_item.ApplicationName = value ?? ""; } }
		public string Parameters { get { return m_item.Parameters; } set { m_item.Parameters = value ?? ""; } }
		public string WorkDir { get { return m_item.WorkingDirectory; } set { m_item.WorkingDirectory = value ?? ""; } }
		public string Comment { get { return m_item.Comment; } set { m_item.Comment = value ?? ""; } }
		public string User { get { return m_item.AccountName; } set { m_item.AccountName = value ?? ""; } }
		/// <summary>
		/// Write-only: the password can be set here but never read back through Task.
		/// </summary>
		public string Password { set { m_item.Password = value; } }
		public byte[] UserData { get { return m_item.WorkItemData; } set { m_item.WorkItemData = value; } }
		public uint Flags { get { return m_item.Flags; } set { m_item.Flags = value; } }
		public DateTime MostRecentRunTime { get { return m_item.MostRecentRunTime; } }
		public DateTime NextRunTime { get { return m_item.NextRunTime; } }
		public uint ExitCode { get { return m_item.ExitCode; } }

		/// <summary>
		/// The checks run in order: a running task reports Running even if the Disabled flag is
		/// set. A task whose last run time is DateTime.MinValue has never run and reports
		/// HasNotRun.
		/// </summary>
		public TaskStatuses Status
		{
			get
			{
				if (m_item.IsRunning)
					return TaskStatuses.Running;
				if ((m_item.Flags & DORMEVAN.Flags.Disabled) != 0)
					return TaskStatuses.Disabled;
				return m_item.MostRecentRunTime == DateTime.MinValue ? TaskStatuses.HasNotRun : TaskStatuses.Ready;
			}
		}

		/// <summary>
		/// The new trigger starts at the current date, hour and minute. It is added to the item at
		/// once but is only persisted by Save.
		/// </summary>
		public Trigger CreateTrigger()
		{
			DateTime now = DateTime.Now;
			TaskTrigger trigger = new TaskTrigger();
			trigger.BeginYear = now.Year;
			trigger.BeginMonth = now.Month;
			trigger.BeginDay = now.Day;
			trigger.StartHour = now.Hour;
			trigger.StartMinute = now.Minute;
			m_item.Triggers.Add(trigger);
			return new Trigger(this, trigger);
		}

		/// <summary>
		/// Takes an index into the item's trigger list; later triggers shift down by one.
		/// </summary>
		public void DeleteTrigger(int trigger)
		{
			m_item.Triggers.RemoveAt(trigger);
		}

		/// <summary>
		/// Builds new wrappers on every call, in the item's order, so the same index finds the same
		/// trigger as DeleteTrigger.
		/// </summary>
		public TriggerCollection GetTriggers()
		{
			TriggerCollection triggers = new TriggerCollection();
			foreach (TaskTrigger trigger in m_item.Triggers)
				triggers.Add(new Trigger(this, trigger));
			return triggers;
		}

		/// <summary>
		/// The trigger in words, e.g. "At 09:30 every 2 day(s), starting 01.03.2024".
		/// </summary>
		public string GetTriggerString(int triggerNum)
		{
			// Rebuilds the whole trigger list on each call; an index out of range throws from the
			// collection's indexer.
			Trigger t = GetTriggers()[triggerNum];
			string text = string.Format("At {0:00}:{1:00} ", t.StartHour, t.StartMinute);
			switch (t.TriggerType)
			{
				case TriggerTypes.Once: text += "once"; break;
				case TriggerTypes.Daily: text += "every " + ((Daily)t.InvokeInfo).DaysInterval + " day(s)"; break;
				// Flag values print as enum names, e.g. DaysOfWeeks 0x22 gives "every 1 week(s) on
				// Monday, Friday".
				case TriggerTypes.Weekly: text += "every " + ((Weekly)t.InvokeInfo).WeeksInterval + " week(s) on " + (DaysOfWeekFlags)((Weekly)t.InvokeInfo).DaysOfWeeks; break;
				case TriggerTypes.MonthlyDate: text += "monthly in " + (MonthsFlags)((MonthlyDate)t.InvokeInfo).Months; break;
				case TriggerTypes.MonthlyDow: text += "on the " + ((MonthlyDow)t.InvokeInfo).WhichWeek + " " + (DaysOfWeekFlags)((MonthlyDow)t.InvokeInfo).DaysOfWeek + " of " + (MonthsFlags)((MonthlyDow)t.InvokeInfo).Months; break;
				// Idle, startup and logon triggers return only the type name with underscores as
				// spaces, e.g. "At SystemStart", with no time or start date.
				default: return t.TriggerType.ToString().Replace("_", " ");
			}
			// The start date uses the current culture's short date format.
			return text + ", starting " + new DateTime(t.BeginYear, t.BeginMonth, t.BeginDay).ToShortDateString();
		}

		public void SetIdleWait(int idleMinutes, int deadlineMinutes)
		{
			m_item.IdleMinutes = idleMinutes;
			m_item.DeadlineMinutes = deadlineMinutes;
		}

		public void GetIdleWait(ref int idleMinutes, ref int deadlineMinutes)
		{
			idleMinutes = m_item.IdleMinutes;
			deadlineMinutes = m_item.DeadlineMinutes;
		}

		public DialogResult Edit()
		{
			return TaskScheduler.EditTask(this);
		}

		public void Load()
		{
			// Copies the password the old item held onto the reloaded item before replacing it.
			WorkItem item = WorkItem.Load(m_item.Folder, m_item.Name);
			item.Password = m_item.Password;
			m_item = item;
		}

		public void Refresh()
		{
			Load();
		}

		public void Save()
		{
			m_item.Save();
		}

		public void Run()
		{
			m_item.Run();
		}

		public void Terminate()
		{
			m_item.Terminate();
		}
	}
}
