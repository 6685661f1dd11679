/*
 * Keeps a list of step histories, also exposed as a non-generic IList.
 */
using System.Collections.Generic;

using System.Collections;

namespace Quest.JobManagement.PL.Jobs
{
	public class JMStepHistoryCol : List<IStepHistory>
	{
		#region IStepHistoryCol Members
		public IList List
		{
			get
			{
				return this;
			}
		}

		#endregion

	}


}
