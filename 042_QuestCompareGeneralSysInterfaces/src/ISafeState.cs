/*
 * Adds read and write access to an exception and to a canceled flag to ILogicalState.
 */
using System;

namespace Quest.Compare.General.SysInterfaces
{
	public interface ISafeState : ILogicalState
	{
		Exception GetException();
		Exception SetException(Exception value);

		bool GetCanceled();
		bool SetCanceled(bool bCanceled);
	}
}
