/*
 * Holds a process-wide WaitIdle flag, shared by all adapters and true by default.
 */
using Quest.FastData;

namespace Quest.Toad.Db
{
	public sealed partial class ToadDataAdapter
	{
		public static bool WaitIdle
		{
			get { return waitIdle; }
			set { waitIdle = value; }
		}
	}
}
