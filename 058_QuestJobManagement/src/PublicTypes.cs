using System;

namespace Quest.JobManagement
{
	#region Enumerations

	public delegate void AllJobsEventHandler (object sender, AllJobsEventArgs args);

	/// <summary>
	/// Numeric values are explicit and may be stored or compared, so keep them stable.
	/// </summary>
	public enum EventKind
	{
		New = 0,
		Edit = 1,
		Delete = 2,
		Start = 3,
		Stop = 4,
		Enable = 5,
		Disable = 6,
		Copy = 7,
		Move = 8,
		View = 9
	}
	/// <summary>
	/// Values start at 0 and increase by one in the order listed.
	/// </summary>
	public enum DeleteLevel : int{
									 /// <summary>
									 /// Never delete after job run.
									 /// </summary>
									 Never = 0, 
							
									 /// <summary>
									 /// Delete after job run success.
									 /// </summary>
									 On_success,
									
									 /// <summary>
									 /// Delete after job run fail.
									 /// </summary>
									 On_failure,
			
									 /// <summary>
									 /// Delete always after job run.
									 /// </summary>
									 Always
								 };
	/// <summary>
	/// Starts at 1; 0 is not a defined value.
	/// </summary>
	public enum Action : byte{ 
								  /// <summary>
								  /// Quit the job reporting success
								  /// </summary>
								  QuitTheJobReportingSuccess = 1,
			
								  /// <summary>
								  /// Quit the job reporting failure
								  /// </summary>
								  QuitTheJobReportingFailure = 2,
			
								  /// <summary>
								  /// Go to the next step
								  /// </summary>
								  GoToTheNextStep = 3,
			
								  /// <summary>
								  /// Go to step
								  /// </summary>
								  GoToStep = 4
							  };
	#endregion Enumerations

	#region delegates
	/// <summary>
	/// Represents the method that will handle the Click event of a menu item.
	/// </summary>
	public delegate void Click(IMenuItem sender, IJobEventArgs args);
	/// <summary>
	/// Represents the method that will handle the Click2 event of a menu item.
	/// </summary>
	public delegate void Click2(IMenuItem sender, System.Collections.Generic.IList<IJobEventArgs> args);
	#endregion delegates

}
