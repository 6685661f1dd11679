/*
 * Keeps a list of IJob with linear lookups by name, by Guid and by ID string; each lookup returns
 * the first match, or null when nothing matches.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Quest.JobManagement.PL.Jobs
{
	public class JMJobCol : List<IJob>, IJobCol
	{
		public IList List
		{
			get
			{
				return this;
			}
		}

		#region IJobCol Members

		public virtual IJob this[string strName]
		{
			get
			{
				IJob job = null;
				foreach (IJob iJob in this)
				{
					// The name comparison ignores case.
					if(string.Compare(iJob.Name, strName, true) == 0)
					{
						job = iJob;
						break;
					}
				}
				return job;
			}
		}

		public virtual IJob this[Guid id]
		{
			get
			{
				IJob job = null;
				foreach (IJob iJob in this)
				{
					// Compares against id.ToString(), case-sensitively, so only IDs stored in the
					// lowercase hyphenated form that Guid.ToString produces will match.
					if(iJob.ID == id.ToString())
					{
						job = iJob;
						break;
					}
				}
				return job;
			}
		}

		public virtual IJob GetJob(string ID)
		{
			IJob job = null;
			foreach (IJob iJob in this)
			{
				// Unlike the Guid indexer, this comparison ignores case.
				if(string.Compare(iJob.ID, ID, true) == 0)
				{
					job = iJob;
					break;
				}
			}
			return job;
		}

		IJob[] IJobCol.ToArray()
		{
			// Explicit interface member that forwards to List<IJob>.ToArray.
			return ToArray();
		}

		#endregion
	}
}
