/*
 * Filters child items by a FilterInfo, with a paged overload taking offset and maxCount, and a
 * count of the matches.
 */
using System;
using Quest.Toad.Filter;

namespace Quest.Toad.Trl
{
	public interface ITrlFilter
	{
		Type FilterInfoType{get;}
		TrlCollection GetFilteredTrls(FilterInfo info);
		TrlCollection GetFilteredTrls(FilterInfo info, int offset, int maxCount);
		int GetFilteredTrlCount(FilterInfo info);
	}

}
