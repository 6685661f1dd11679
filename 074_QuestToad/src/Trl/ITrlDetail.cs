/*
 * Builds a detail ITrl from a FastRow.
 */
using Quest.FastData;

namespace Quest.Toad.Trl
{
	public interface ITrlDetail
	{
		ITrl DetailTrl(FastRow row);
	}
}
