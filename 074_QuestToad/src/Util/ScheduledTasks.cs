using System;
using System.IO;

namespace Quest.Toad.Util
{
	/// <summary>
	/// The tasks of the Windows task scheduler: one .job file each in the Tasks folder of the
	/// Windows directory. Where there is no such folder there are no tasks.
	/// </summary>
	internal sealed class ScheduledTasks
	{
		private readonly string folder;

		public ScheduledTasks()
		{
			string windows = Environment.GetEnvironmentVariable("WINDIR");
			folder = string.IsNullOrEmpty(windows) ? null : Path.Combine(windows, "Tasks");
		}

		/// <summary>
		/// The task names: the job file names, with their extension.
		/// </summary>
		public string[] GetTaskNames()
		{
			if (folder == null || !Directory.Exists(folder))
				return new string[0];
			string[] files = Directory.GetFiles(folder, "*.job");
			for (int i = 0; i < files.Length; i++)
				files[i] = Path.GetFileName(files[i]);
			return files;
		}

		public Task OpenTask(string name)
		{
			return new Task(name, Path.Combine(folder, name));
		}
	}
}
