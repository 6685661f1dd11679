using System;

namespace Quest.JobManagement
{
	/// <summary>
	/// Represents each step results across multiple runs.
	/// </summary>
	public interface IStepHistory
	{
		#region Public Properties

		/// <summary>
		/// Step history entry identifier; kept separate from StepID, since one step has an entry
		/// for each run.
		/// </summary>
		int ID { get; set; }
		RunStatus Status { get; set; }
		int StepID { get; set; }
		string StepName { get; set; }
		DateTime Run { get; set; }
		string Notified { get; set; }
		TimeSpan Duration { get; set; }

		#endregion
	}
}
