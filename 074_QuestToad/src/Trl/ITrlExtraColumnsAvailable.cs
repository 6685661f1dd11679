/*
 * Lists the extra column definitions that an item can supply.
 */
using System.Collections.Generic;

namespace Quest.Toad.Trl
{
	public interface ITrlExtraColumnsAvailable
	{
		System.Collections.Generic.List<TrlExtraColumn> ExtraColumnsAvailable{get;}
	}
}
