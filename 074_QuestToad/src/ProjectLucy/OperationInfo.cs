/*
 * Holds the shared state of an upload or download operation: target node, server settings, result
 * and a cancellation flag. Cancel sets the flag and raises CancellationRequested; subclasses set
 * Result and call OnOperationEnded, which raises OperationEnded only once Result is no longer
 * Unknown.
 */
using System;

using Quest.Toad.Grouping;

namespace Quest.Toad.ProjectLucy
{
	/// <summary>
	/// This class contains information about the Lucy Upload/Download operation
	/// </summary>
	public abstract class OperationInfo
	{
		public abstract void SetCancelled();

		public virtual Node Node { get; protected set; }

		public ProjectLucyServerSettings Settings
		{
			get;
			set;
		}

		public OperationResult Result
		{
			get;
			protected set;
		}
		
		public bool IsCancellationRequested
		{
			get;
			set;
		}

        public event Action CancellationRequested;

        public void Cancel()
		{
			this.IsCancellationRequested = true;

            if (this.CancellationRequested != null)
            {
                this.CancellationRequested();
            }
		}

        public event Action<OperationInfo> OperationEnded;

        protected void OnOperationEnded()
        {
            if ((this.Result != OperationResult.Unknown) &&
                (this.OperationEnded != null))
            {
                this.OperationEnded(this);
            }
        }

		/// <summary>
		/// Succeeded, Warning, Error and Cancelled are the only states treated as final; subclasses
		/// use this to decide when to report completion.
		/// </summary>
		protected static bool IsFinalOperationState(OperationState state)
		{
			return
				(state == OperationState.Succeeded) ||
				(state == OperationState.Warning) ||
				(state == OperationState.Error) ||
				(state == OperationState.Cancelled);
		}

		protected OperationInfo()
		{
		}
	}
}
