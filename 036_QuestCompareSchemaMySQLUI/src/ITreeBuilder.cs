/*
 * Declares delegate types for tree building, data scrolling, filtering, synchronization state and
 * progress events. RefreshProgressPosHandler is the only one that takes an Interval instead of a
 * sender and event-args pair.
 */
using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.MySQL.UI
{
    public delegate void RefreshProgressPosHandler(Interval ivl);

    public delegate void BuildTreeEventHandler(object sender, BuildTreeEventArgs args);

    public delegate void DataScrollEventHandler(object sender, DataScrollEventArgs args);

    public delegate void FilterEventHandler(object sender, FilterEventArgs args);

    public delegate void SynchronizeStateEventHandler(object sender, SynchronizeStateEventArgs args);
}
