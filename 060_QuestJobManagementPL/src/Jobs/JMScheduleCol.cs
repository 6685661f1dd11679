/*
 * Keeps a list of schedules with a lookup by numeric ID and a field-by-field match that finds the
 * local counterpart of a remote schedule.
 */
using System.Collections.Generic;
using System.Collections;

namespace Quest.JobManagement.PL.Jobs
{
	public class JMScheduleCol : List<ISchedule>, IScheduleCol
	{
		public IList List
		{
			get
			{
				return this;
			}
		}

		#region IScheduleCol Members

		/// <summary>
		/// Returns the first schedule with that ID, or null.
		/// </summary>
		public ISchedule GetShedule(int iID)
		{
			ISchedule shed = null;
			foreach (ISchedule sche in this)
			{
				if(sche.ID == iID)
				{
					shed = sche;
					break;
				}
			}
			return shed;
		}

		#endregion

		#region IScheduleCol Members

		/// <summary>
		/// A local schedule has no ID yet, so a match needs the same name, ignoring case, and equal
		/// active range and frequency fields. IsEnabled is not compared. The first match wins, and
		/// null is returned when nothing matches.
		/// </summary>
		public ISchedule GetLocalCopy(ISchedule remoteShedule)
		{
			ISchedule shed = null;
			//Жесткий дабл колбек, но иначе не получается, поскольку у локального shadule не определен ID
			foreach (ISchedule localShedule in this)
			{
				if  ((string.Compare(localShedule.Name, remoteShedule.Name, true) == 0) &&
					(localShedule.ActiveStartDateTime == remoteShedule.ActiveStartDateTime) && 
					(localShedule.ActiveEndDateTime == remoteShedule.ActiveEndDateTime) && 
					(localShedule.FrequencySubDayInterval == remoteShedule.FrequencySubDayInterval) && 
					(localShedule.FrequencyRecurrenceFactor == remoteShedule.FrequencyRecurrenceFactor)	&&
					(localShedule.FrequencyInterval == remoteShedule.FrequencyInterval) &&
					(localShedule.FrequencyType == remoteShedule.FrequencyType) &&
					(localShedule.FrequencySubDay == remoteShedule.FrequencySubDay) &&
					(localShedule.FrequencyRelativeInterval == remoteShedule.FrequencyRelativeInterval))
					{
						shed = localShedule;
						break;
					}
			}
			return shed;
		}

		#endregion
	}
}
