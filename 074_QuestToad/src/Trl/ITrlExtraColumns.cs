/*
 * Exposes the extra column values attached to an item.
 */
namespace Quest.Toad.Trl
{
	public interface ITrlExtraColumns
	{
		System.Collections.Generic.List<TrlExtraColumnValue> ExtraColumns{get;}
	}
}
