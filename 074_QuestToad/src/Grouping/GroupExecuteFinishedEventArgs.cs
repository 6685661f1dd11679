/*
 * Carries the outcome of a grouped execution to event handlers: the target that ran, its final
 * status and its command results. All three are fixed at construction and exposed read-only. The
 * results list is stored and returned as the same reference, so handlers can change its contents.
 */
using System;
using System.Collections.Generic;

using Quest.Toad.Db;

namespace Quest.Toad.Grouping
{
    public sealed class GroupExecuteFinishedEventArgs : EventArgs
    {
        private IGroupExecuteTarget target;
        private GroupExecuteStatus status;
        private List<CommandResult> results;

        public GroupExecuteFinishedEventArgs(IGroupExecuteTarget target, List<CommandResult> results, GroupExecuteStatus status)
        {
            this.target = target;
            this.results = results;
            this.status = status;
        }

        public IGroupExecuteTarget Target
        {
            get { return target; }
        }

        public GroupExecuteStatus Status
        {
            get { return status; }
        }

        public List<CommandResult> Results
        {
            get { return results; }
        }

    }
}
