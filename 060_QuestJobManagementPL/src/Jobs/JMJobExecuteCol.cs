/*
 * Keeps a list of job runs that can sort itself by start time using DateComparer.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Quest.JobManagement.PL.Jobs
{
	public class JMJobExecuteCol : List<IJobExecute>, IJobExecuteCol
	{
		#region IJobExecuteCol Members

		public IList List
		{
			get
			{
				return this;
			}
		}
		/// <summary>
		/// Sorts in place with the earliest Start first. List.Sort is not stable, so runs that
		/// share a Start may change their relative order.
		/// </summary>
		public void SortDate()
		{
			Sort(new DateComparer());
		}

		#endregion

		#region IJobExecuteCol Members


		public IJobExecute this[string strName]
		{
			get 
			{
				IJobExecute je = null;
				return je;
			}
		}

		#endregion


	}
	public class DateComparer : IComparer<IJobExecute>
	{
		#region IComparer<IJobExecute> Members

		public int Compare(IJobExecute x, IJobExecute y)
		{
			// Orders runs by Start alone and ignores every other field.
			return DateTime.Compare(x.Start, y.Start);
		}

		#endregion
	}
}
