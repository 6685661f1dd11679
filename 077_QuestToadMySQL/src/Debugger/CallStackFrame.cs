/*
 * Holds one frame of a debugger call stack. The routine type, database and name are fixed at
 * construction. The current line, the instrumentation flag, and the parameter and watch
 * dictionaries are changed by callers in place.
 */
using System;
using System.Collections.Generic;

namespace Quest.Toad.MySQL.Debugger
{
	class CallStackFrame
	{
		public CallStackFrame(string type, string database, string name, bool needInstrumentation)
		{
			this.type = type;
			this.database = database;
			this.name = name;
			this.needInstrumentation = needInstrumentation;
		}

		private readonly string type;
		private readonly string database;
		private readonly string name;
		private bool needInstrumentation;
		/// <summary>
		/// Until a caller sets Line, the frame reports -1.
		/// </summary>
		private int line = -1;

		/// <summary>
		/// Both dictionaries are created once and exposed directly, so callers add and remove
		/// entries through the getters rather than replacing them.
		/// </summary>
		private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		private readonly Dictionary<string, object> watches = new Dictionary<string, object>();

		public bool NeedInstrumentation
		{
			get { return needInstrumentation; }
			set { needInstrumentation = value; }
		}

		public string Type
		{
			get { return type; }
		}

		public string Database
		{
			get { return database; }
		}

		public string Name
		{
			get { return name; }
		}

		public int Line
		{
			get { return line; }
			set { line = value; }
		}

		public Dictionary<string, object> Parameters
		{
			get { return parameters; }
		}

		public Dictionary<string, object> Watches
		{
			get { return watches; }
		}
	}
}
