/*
 * An immutable record, fixed at construction, of a range's offset and length and whether it is
 * done.
 */
using Quest.Toad.Db;

namespace Quest.Toad.Trl
{
	public sealed class RangeAvailableArgs
	{
		public readonly bool Done;
		public readonly int Offset;
		public readonly int Length;

		public RangeAvailableArgs(bool done, int offset, int length)
		{
			Done = done;
			Offset = offset;
			Length = length;
		}
	}
}
