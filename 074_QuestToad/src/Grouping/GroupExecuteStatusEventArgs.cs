using System;

namespace Quest.Toad.Grouping
{
	/// <summary>
	/// A target of a group execution reached a new state.
	/// </summary>
	public class GroupExecuteStatusEventArgs : EventArgs
	{
		/// <summary>
		/// The states a target reports on its way through one script (connecting, idle once
		/// connected, running), for progress bars counting them.
		/// </summary>
		public const int ScriptExecutionCommonStepsNumber = 3;

		private readonly IGroupExecuteTarget target;
		private readonly GroupExecuteStatus status;

		public GroupExecuteStatusEventArgs(IGroupExecuteTarget target, GroupExecuteStatus status)
		{
			this.target = target;
			this.status = status;
		}

		public IGroupExecuteTarget Target
		{
			get { return target; }
		}

		public GroupExecuteStatus Status
		{
			get { return status; }
		}
	}
}
