// Stand-in for the Windows Task Scheduler 1.0 service (mstask): what the service does each minute.
// cron starts it with the folder; it runs every work item due in the current minute.
using System;
using System.IO;

namespace MSTask
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string folder = args[0];
			DateTime now = DateTime.Now;
			DateTime minute = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0);
			foreach (string file in Directory.GetFiles(folder, "*.job"))
			{
				WorkItem item = WorkItem.Load(folder, Path.GetFileNameWithoutExtension(file));
				if (item.IsDue(minute) && !item.IsRunning)
					item.Run();
			}
			return 0;
		}
	}
}
