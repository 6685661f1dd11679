using Quest.Toad.Trl;

namespace Quest.Toad.Debugger.Trace
{
	/// <summary>
	/// Code shown while a recorded debug trace is stepped through: the recorded object's location,
	/// and the trace it comes from.
	/// </summary>
	public class DebugTraceTrl : BaseTrl
	{
		private readonly DebugTrace trace;
		private readonly ITrl originalTrl;

		public DebugTraceTrl(DebugTrace trace, ITrl originalTrl)
			: base(originalTrl.Location, originalTrl.Connection)
		{
			this.trace = trace;
			this.originalTrl = originalTrl;
		}

		public DebugTrace Trace
		{
			get { return trace; }
		}

		/// <summary>The object the trace was recorded from.</summary>
		public ITrl OriginalTrl
		{
			get { return originalTrl; }
		}
	}
}
