/*
 * Builds an end state carrying the exception stored in the given ISafeState, keeping its
 * synchronization setting.
 */
using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.General.Sys
{
	public class ErrorState:EndState{
		protected internal ErrorState(ISafeState isafestate):base(isafestate.IsSynchronized){
			m_exc	=	isafestate.GetException();
		}
		
		public static ILogicalState GetIntstanse(ISafeState isafestate){
			return (ILogicalState)new ErrorState(isafestate);
		}
	}
}
