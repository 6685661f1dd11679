/*
 * Carries debugger event data: a code location, an execution state, a recursion level and a trace
 * flag. Outside callers can only read the state and the recursion level, while code in the same
 * assembly can change them through SetState and SetRecursionLevel after construction.
 */
using System;

namespace Quest.Toad.Debugger
{
	public sealed class DebugExecutionArgs : System.EventArgs
	{
		private bool trace;
		private int recursionLevel;
		private ExecutionState state;
		private CodeLocation location;

		public bool Trace { get{return trace;} set{trace = value;} }
		public CodeLocation Location {get {return location;}}
		public ExecutionState State{get{return state;}}
		public int RecursionLevel {get{return recursionLevel;}}

		public DebugExecutionArgs(bool trace, CodeLocation location,
			ExecutionState state)
		{
			this.location = location;
			this.state = state;
			this.trace = trace;
			// Minus one marks the recursion level as not given. Of the constructors, only the
			// third accepts a real level.
			this.recursionLevel = -1;
		}
		/// <summary>
		/// Trace keeps its default of false here.
		/// </summary>
		public DebugExecutionArgs(
			CodeLocation location,
			ExecutionState state)
		{
			this.location = location;
			this.state = state;
			this.recursionLevel = -1;
		}
		public DebugExecutionArgs(
			CodeLocation location,
			ExecutionState state,
			int recursionLevel)
		{
			this.location = location;
			this.state = state;
			this.recursionLevel = recursionLevel;
		}

		internal void SetState(ExecutionState state)
		{
			this.state = state;
		}

		internal void SetRecursionLevel(int newLevel)
		{
			recursionLevel = newLevel;
		}
	}
}
