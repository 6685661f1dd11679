using System.Collections.Generic;
namespace Quest.JobManagement
{
	public interface IJMFilter
	{

		string MaskName {get; set;}
		List<string> MaskNames { get;}
		List<string> IDs {get; set;}
		TrueFalse HasSchedule {get; set;}
		TrueFalse Enabled {get; set;}

		IDateFilter LastRunDate {get; set;}
		IDateFilter NextRunDate {get; set;}
		LastResult LastResult {get; set;}
		/// <summary>
		/// When false, LastResult is not checked by the filter.
		/// </summary>
		bool IsUseLastResult {get; set;}
	
		/// <summary>
		/// Check, if job mathes filter.
		/// </summary>
		/// <param name="job">IJob</param>
		/// <returns></returns>
		bool IsMatch(IJob job);

		/// <summary>
		/// Check, if job name mathes filter.
		/// </summary>
		/// <param name="JobName">Job name</param>
		/// <returns></returns>
		bool IsMatch(string jobName, string ID);
		/// <summary>
		/// Returns a separate filter so a copy can be edited and discarded.
		/// </summary>
		IJMFilter Clone();
	}

}
