// Stand-in for the Windows Task Scheduler 1.0 service (mstask): a work item (ITask). It is kept as
// "<name>.job" (XML) in the scheduler's folder; a run goes through /bin/sh in its own process group
// and leaves "<name>.pid" while it runs and "<name>.exit" with its exit code.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;

namespace MSTask
{
	public class WorkItem
	{
		public const uint FlagDisabled = 4;

		public string ApplicationName = "", Parameters = "", WorkingDirectory = "", Comment = "", AccountName = "";
		public uint Flags;
		public int IdleMinutes, DeadlineMinutes;
		public byte[] WorkItemData;
		public DateTime MostRecentRunTime;
		public List<TaskTrigger> Triggers = new List<TaskTrigger>();

		[XmlIgnore] public string Name;
		[XmlIgnore] public string Folder;
		[XmlIgnore] public string Password;

		private string PathOf(string ext) { return Path.Combine(Folder, Name + ext); }

		public static WorkItem Load(string folder, string name)
		{
			using (FileStream fs = File.OpenRead(Path.Combine(folder, name + ".job")))
			{
				WorkItem item = (WorkItem)new XmlSerializer(typeof(WorkItem)).Deserialize(fs);
				item.Folder = folder;
				item.Name = name;
				return item;
			}
		}

		public void Save()
		{
			using (FileStream fs = File.Create(PathOf(".job")))
				new XmlSerializer(typeof(WorkItem)).Serialize(fs, this);
			CTaskScheduler.SyncCron(Folder);
		}

		public bool IsRunning
		{
			get
			{
				if (!File.Exists(PathOf(".pid")))
					return false;
				int pid;
				return int.TryParse(File.ReadAllText(PathOf(".pid")).Trim(), out pid) && Directory.Exists("/proc/" + pid);
			}
		}

		/// <summary>Exit code of the last run; 0x41303 (has not run) when it never ran.</summary>
		public uint ExitCode
		{
			get { return File.Exists(PathOf(".exit")) ? uint.Parse(File.ReadAllText(PathOf(".exit")).Trim()) : 0x41303; }
		}

		/// <summary>The next start after now within five years, or DateTime.MinValue.</summary>
		public DateTime NextRunTime
		{
			get
			{
				DateTime now = DateTime.Now;
				for (DateTime day = now.Date; day < now.Date.AddYears(5); day = day.AddDays(1))
				{
					DateTime next = DateTime.MaxValue;
					foreach (TaskTrigger t in Triggers)
						foreach (DateTime time in t.TimesOn(day))
							if (time > now && time < next)
								next = time;
					if (next != DateTime.MaxValue)
						return next;
				}
				return DateTime.MinValue;
			}
		}

		/// <summary>Whether a trigger starts the item in the given minute.</summary>
		public bool IsDue(DateTime minute)
		{
			if ((Flags & FlagDisabled) != 0)
				return false;
			foreach (TaskTrigger t in Triggers)
				foreach (DateTime time in t.TimesOn(minute))
					if (time == minute)
						return true;
			return false;
		}

		public void Run()
		{
			if (ApplicationName.Length == 0)
				throw new InvalidOperationException("The task has no program to run.");
			MostRecentRunTime = DateTime.Now;
			Save();
			File.Delete(PathOf(".exit"));
			ProcessStartInfo psi = new ProcessStartInfo("setsid", "sh -c 'echo $$ > \"$MSTASK_PID\"; (cd \"$MSTASK_DIR\" && sh -c \"$MSTASK_CMD\"); echo $? > \"$MSTASK_EXIT\"; rm -f \"$MSTASK_PID\"'");
			psi.UseShellExecute = false;
			psi.EnvironmentVariables["MSTASK_PID"] = PathOf(".pid");
			psi.EnvironmentVariables["MSTASK_EXIT"] = PathOf(".exit");
			psi.EnvironmentVariables["MSTASK_DIR"] = WorkingDirectory.Length > 0 ? WorkingDirectory : Folder;
			psi.EnvironmentVariables["MSTASK_CMD"] = ApplicationName + " " + Parameters;
			Process.Start(psi).WaitForExit(200);
		}

		public void Terminate()
		{
			if (IsRunning)
				Process.Start("kill", "-TERM -- -" + File.ReadAllText(PathOf(".pid")).Trim()).WaitForExit();
		}
	}
}
