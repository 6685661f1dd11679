/*
 * Schedule dialog contract: ShowDialog shows it, and the frequency, active-period and enabled
 * properties hold the chosen schedule. Script, SchedulerXml and Description expose that schedule
 * as text.
 */
namespace Quest.JobManagement
{
	using System;
	using System.Windows.Forms;
	public interface IScheduleProperties
	{
		string Script {get;}
		string SchedulerXml();
		string Description {get;}
		void RefreshUI();
		DialogResult ShowDialog();  
		string ScheduleName 
		{
			get;
			set;
		}
		ScheduleFrequencyType FrequencyType 
		{
			get;
			set;
		}
		/// <summary>
		/// FrequencySubdayType and FrequencySubDay are two separate members of the same
		/// ScheduleFrequencySubDay type.
		/// </summary>
		ScheduleFrequencySubDay FrequencySubdayType 
		{
			get;
			set;
		}
		int FrequencySubDayInterval 
		{
			get;
			set;
		}

		DateTime ActiveStartTimeOfDay 
		{
			get;
			set;
		}
		DateTime ActiveEndTimeOfDay 
		{
			get;
			set;
		}
		bool Enabled 
		{
			get;
			set;
		}
		DateTime ActiveStartDate 
		{
			get;
			set;
		}
		DateTime ActiveEndDate 
		{
			get;
			set;
		}
		int FrequencyInterval 
		{
			get;
			set;
		}
		int FrequencyRecurrenceFactor 
		{
			get;
			set;
		}
		/// <summary>
		/// FrequencyRelativeInterval is an int here but a ScheduleFrequencyRelativeInterval in
		/// ISchedule, so values copied between the two need a cast.
		/// </summary>
		int FrequencyRelativeInterval 
		{
			get;
			set;
		}
		ScheduleFrequencySubDay FrequencySubDay 
		{
			get;
			set;
		}
	}
}
