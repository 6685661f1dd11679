/*
 * Adds access to a stored exception to ILogicalCommand.
 */
using System;

namespace Quest.Compare.General.SysInterfaces
{
	public interface ISafeCommand : ILogicalCommand
	{
		Exception GetException();
	}
}
