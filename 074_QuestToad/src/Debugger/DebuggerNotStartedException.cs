using System;
using Quest.Toad.Util;

namespace Quest.Toad.Debugger
{
	/// <summary>
	/// The debugger of the code was asked to go on before its session started.
	/// </summary>
	[Serializable]
	public class DebuggerNotStartedException : InvalidOperationException
	{
		public DebuggerNotStartedException()
			: base(Global.GetString(typeof(DebuggerNotStartedException), "The debugger has not been started."))
		{
		}
	}
}
