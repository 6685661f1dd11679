/*
 * Callback contract for debugger notifications: watches and breakpoints being added, removed or
 * changed, the default context changing, and a debug session starting, stopping, continuing and
 * ending. Watch and breakpoint add and remove callbacks receive the affected object itself rather
 * than an EventArgs.
 */
using System;
using Quest.Toad.Debugger;

namespace Quest.Toad.Notification
{
    public interface IDebugEventSink
    {
        void WatchAdded(object sender, Quest.Toad.Debugger.Watch args);
        void WatchRemoved(object sender, Quest.Toad.Debugger.Watch args);
        void WatchChanged(object sender, Quest.Toad.Debugger.Watch args);
        void DefaultContextChanged(object sender, EventArgs args);
        void BreakpointAdded(object sender, Quest.Toad.Debugger.Breakpoint args);
        void BreakpointRemoved(object sender, Quest.Toad.Debugger.Breakpoint args);
        void BreakpointChanged(object sender, Quest.Toad.Debugger.BreakpointChangedArgs args);
        void DebugStarted(object sender, Quest.Toad.Debugger.DebugStart args);
        void DebugStop(object sender, DebugExecutionArgs args);
        void DebugContinue(object sender, DebugExecutionArgs args);
        void DebugEnded(object sender, ConnectionEventArgs args);
    }
}
