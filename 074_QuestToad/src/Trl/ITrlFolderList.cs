/*
 * Returns the folder info entries that match a FilterInfo.
 */
using System.Collections.Generic;
using Quest.Toad.Filter;

namespace Quest.Toad.Trl
{
    public interface ITrlFolderList
    {
        System.Collections.Generic.List<TrlFolderInfo> GetFolderList(FilterInfo info);
    }
}
