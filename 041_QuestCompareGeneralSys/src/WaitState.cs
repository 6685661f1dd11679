/*
 * Progress-tracking wait state, so SetState carries progress into it; its factory returns
 * synchronized instances.
 */
using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.General.Sys
{
	public class WaitState : ProgressiveState
	{
		protected internal WaitState(bool bIsSynchronized) : base(bIsSynchronized) 
		{ 
		}

		public static ILogicalState GetIntstanse()
		{
			return new WaitState(true);
		}
	}
}
