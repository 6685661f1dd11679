/*
 * Declares no members, so implementing it requires no code at all.
 */
using System;

namespace Quest.Toad.Db
{
	public interface IScriptResultControl
	{
	}
}
