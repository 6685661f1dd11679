/*
 * Schedule contract: recurrence settings and active period, the owning job, and a method that
 * expands the schedule into appointments for a time range. The schedule list adds lookup by
 * integer ID and a local-copy lookup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace Quest.JobManagement
{
	public interface ISchedule
	{
		string Name {get;}
		IJob Job{get;}
		/// <summary>
		/// A settable non-generic ArrayList, unlike GetAppointments, which returns
		/// IList&lt;IJMAppointment&gt;.
		/// </summary>
		ArrayList Appointments {get; set;}
		
		int ID{get; set;}
		DateTime ActiveStartDateTime {get; set;}
		DateTime ActiveEndDateTime {get; set;}
		DateTime NextRunDate {get;}
		int FrequencySubDayInterval {get;set;}
		int FrequencyRecurrenceFactor {get; set;}
		int FrequencyInterval {get; set;}
		ScheduleFrequencyType FrequencyType {get; set;}
		ScheduleFrequencySubDay FrequencySubDay {get; set;}
		ScheduleFrequencyRelativeInterval FrequencyRelativeInterval {get; set;}
		string Description{get;}
		bool IsEnabled {get; set;}
		ISchedule Clone();
		/// <summary>
		/// Options let it unite appointments and include all-day appointments within the
		/// start-to-end window at the given scale.
		/// </summary>
		IList<IJMAppointment> GetAppointments(DateTime start, DateTime end, TimeSpan timeScale, bool isUniteAppointments, bool showAllDayAppointments);
	}

	public interface IScheduleCol : IList<ISchedule>
	{
		System.Collections.IList List{get;}
		/// <summary>
		/// Given a schedule from elsewhere, returns this list's corresponding entry.
		/// </summary>
		ISchedule GetLocalCopy(ISchedule remoteShedule);
		ISchedule GetShedule(int iID);
	}
}
