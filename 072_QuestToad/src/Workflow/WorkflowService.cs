using System;
using System.Workflow.Runtime;

namespace Quest.Toad.Workflow
{
	/// <summary>
	/// Summary description for WorkflowService.
	/// </summary>
	public abstract class WorkflowService
	{
	    /// <summary>
	    /// Pairs a workflow instance with the queue name its result is delivered on.
	    /// </summary>
	    protected sealed class WorkflowState{
		    public Guid instanceId;
		    public IComparable resultQueueName;

		    public WorkflowState(Guid instanceId, IComparable resultQueueName){
			    this.instanceId = instanceId;
			    this.resultQueueName = resultQueueName;
		    }
	    }

		/// <summary>
		/// Hook for subclasses to run before execution; does nothing by default.
		/// </summary>
		protected virtual internal void OnPreExecution()
		{}

		private WorkflowRuntime runtime;

		virtual public WorkflowRuntime Runtime
		{
			get
			{
				return runtime;
			}
			set
			{
				runtime = value;
			}
		}


		/// <summary>
		/// Protected constructor enforces that the class be subclassed.
		/// </summary>
		protected WorkflowService()
		{}
	}
}
