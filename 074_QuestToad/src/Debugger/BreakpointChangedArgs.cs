using System;

namespace Quest.Toad.Debugger
{
	/// <summary>
	/// A breakpoint changed: where it was before, and the breakpoint (with its location now).
	/// </summary>
	public class BreakpointChangedArgs : EventArgs
	{
		public readonly CodeLocation OldLocation;
		public readonly Breakpoint Breakpoint;

		public BreakpointChangedArgs(CodeLocation oldLocation, Breakpoint breakpoint)
		{
			OldLocation = oldLocation;
			Breakpoint = breakpoint;
		}
	}
}
