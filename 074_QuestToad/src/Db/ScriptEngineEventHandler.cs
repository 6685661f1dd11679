/*
 * Signature of handlers that receive the sender and a ScriptEngineEventArgs.
 */
using System;

namespace Quest.Toad.Db
{
	public delegate void ScriptEngineEventHandler(object sender, ScriptEngineEventArgs e);
}
