/*
 * Carries a command result through a script engine event, letting handlers replace that result or
 * raise a cancel flag that starts out false.
 */
using System;

namespace Quest.Toad.Db
{
	public sealed class ScriptEngineEventArgs : EventArgs
	{
		#region Fields

		CommandResult result;
		bool cancel;

		#endregion

		public ScriptEngineEventArgs(CommandResult result)
		{
			this.result = result;
		}

		#region Properties

		public CommandResult Result
		{
			get { return this.result; }
			set { this.result = value; }
		}

		public bool Cancel
		{
			get { return this.cancel; }
			set { this.cancel = value; }
		}

		#endregion
	}
}
