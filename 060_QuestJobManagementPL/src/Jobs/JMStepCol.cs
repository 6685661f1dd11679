/*
 * Keeps a list of job steps with a case-insensitive lookup by name that returns the first match or
 * null.
 */
using System.Collections.Generic;
using System.Collections;

namespace Quest.JobManagement.PL.Jobs
{
	public class JMStepCol : List<IStep>, IStepCol
	{
		#region IStepCol Members
		public IList List
		{
			get
			{
				return this;
			}
		}

		public IStep this[string strName]
		{
			get
			{
				IStep step = null;
				foreach (IStep curStep in this)
				{
					if(string.Compare(curStep.Name, strName, true) == 0)
					{
						step = curStep;
						break;
					}
				}
				return step;
			}
		}

		#endregion

	}
}
