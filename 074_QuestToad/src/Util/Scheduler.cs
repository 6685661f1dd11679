/*
 * Wraps a TaskList made in either constructor; TargetComputer reads and writes straight through to
 * that list's own setting.
 */
namespace Quest.Toad.Util
{
	public class Scheduler
	{
		private readonly TaskList tasks;

		public Scheduler()
		{
			tasks = new TaskList();
		}

		public Scheduler(string computer)
		{
			tasks = new TaskList();
			TargetComputer = computer;
		}

		public string TargetComputer
		{
			get { return tasks.TargetComputer; }
			set { tasks.TargetComputer = value; }
		}

		public TaskList Tasks
		{
			get { return tasks; }
		}
	}
}
