/*
 * Returns the chart controller for an item's properties.
 */
using Quest.Toad.Dov;

namespace Quest.Toad.Trl
{
	public interface ITrlPropertyChart
	{
		TrlChartController GetController();
	}
}
