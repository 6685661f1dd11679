/*
 * Accepts a list of extra column values to attach to an item.
 */
using System.Collections.Generic;

namespace Quest.Toad.Trl
{
	public interface ITrlExtraColumnsAssignable
	{
		void SetExtraColumns(List<TrlExtraColumnValue> extra);
	}
}
