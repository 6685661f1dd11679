/*
 * Terminal success state whose static factory always returns a new synchronized instance.
 */
using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.General.Sys
{
	public class SuccessState : EndState
	{
		protected internal SuccessState(bool bIsSynchronized) : base(bIsSynchronized) 
		{ 
		}

		public static ILogicalState GetIntstanse()
		{
			return new SuccessState(true);
		}
	}
}
