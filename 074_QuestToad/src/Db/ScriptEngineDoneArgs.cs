using System;

namespace Quest.Toad.Db
{
	public class ScriptEngineDoneArgs : EventArgs
	{
	}
}
