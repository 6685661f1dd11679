/*
 * Execution-phase state that tracks progress; its static factory always returns a synchronized
 * instance.
 */
using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.General.Sys
{
	public class ExecutionState : ProgressiveState, IExecutionState
	{
		protected internal ExecutionState(bool bIsSynchronized) : base(bIsSynchronized) 
		{ 
		}

		public static ILogicalState GetIntstanse()
		{
			return new ExecutionState(true);
		}
	}
}
