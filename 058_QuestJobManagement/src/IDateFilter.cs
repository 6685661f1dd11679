/*
 * Date filter contract: a MoreLessBetween mode, begin and end dates, an on/off flag, and Clone.
 */
namespace Quest.JobManagement
{
	using System;
	public interface IDateFilter
	{
		MoreLessBetween MLB {get; set;}
		DateTime BeginDate {get; set;}
		DateTime EndDate {get; set;}
		bool IsUseDateFilter {get; set;}
	
		IDateFilter Clone();
	}
}
