/*
 * Keeps a list of job histories with a case-insensitive lookup by job name and removal by name.
 */
using System.Collections.Generic;

using System.Collections;

namespace Quest.JobManagement.PL.Jobs
{
	public class JMJobHistoryCol : List<IJobHistory>, IJobHistoryCol
	{
		#region IJobHistoryCol Members

		public System.Collections.IList List
		{
			get
			{
				return this;
			}
		}

		public IJobHistory this[string strName]
		{
			get
			{
				IJobHistory appointment = null;
				foreach (IJobHistory hist in this)
				{
					if(string.Compare(hist.JobName, strName, true) == 0)
					{
						appointment = hist;
						break;
					}
				}
				return appointment;
			}
		}

		/// <summary>
		/// Removes only the first history whose name matches, and does nothing when no history
		/// matches.
		/// </summary>
		public void Remove(string strName)
		{
			IJobHistory app = this[strName];
			if (app != null)
				Remove(app);
		}
		#endregion
	}
}
