using System;

namespace Quest.Toad.Db
{
	/// <summary>
	/// The end of a script run, with the schema current on its connection afterwards.
	/// </summary>
	public class ScriptEngineDoneArgs : EventArgs
	{
		private readonly string currentSchema;

		public ScriptEngineDoneArgs(string currentSchema)
		{
			this.currentSchema = currentSchema;
		}

		public string CurrentSchema
		{
			get { return currentSchema; }
		}
	}
}
