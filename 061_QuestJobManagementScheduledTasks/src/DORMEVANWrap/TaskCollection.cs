/*
 * Holds task wrappers and looks them up by name; iteration casts every item to the wrapper Task,
 * so items must be added through Add.
 */
using System.Collections.Generic;
using Quest.Windows.DORMEVAN;
using Quest.JobManagement.PL;

namespace Quest.JobManagement.ScheduledTasks.PL.DORMEVANWrap
{
	public class TaskCollection: Quest.Windows.DORMEVAN.TaskCollection
	{
		public void Add(Task task)
		{
			base.List.Add(task);
		}

		/// <summary>
		/// Compares each task's name, after MiscUtils.RemoveDoteJob, with the given name, ignoring
		/// case. It returns the first match, or null when nothing matches or the collection is
		/// empty.
		/// </summary>
		public Task this[string name]
		{
			get
			{
				Task tsk = null;
				foreach (Task task in this)
				{
                    if (string.Compare(MiscUtils.RemoveDoteJob(task.Name), name, true) == 0)
					{
						tsk = task;
						break;
					}
				}

				return tsk;
			}
		}
	}
}
