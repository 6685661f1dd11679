/*
 * Signature of handlers that receive the sender and a ScriptEngineDoneArgs.
 */
using System;

namespace Quest.Toad.Db
{
	public delegate void ScriptEngineDoneHandler(object sender, ScriptEngineDoneArgs e);
}
