/*
 * Event data for a connection-tree move. The constructor stores the source node, the target node
 * and the move effect, and three read-only properties return them unchanged, with no null checks.
 */
using System;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Grouping;

namespace Quest.Toad.Notification
{
    public sealed class ConnectionMoveEventArgs : EventArgs
    {
        private Node source;
        private Node target;
        private MoveEffect effect;

        public ConnectionMoveEventArgs(Node source, Node target, MoveEffect effect)
        {
            this.source = source;
            this.target = target;
            this.effect = effect;
        }

        public Node SourceNode
        {
            get { return this.source; }
        }

        public Node TargetNode
        {
            get { return this.target; }
        }

        public MoveEffect Effect
        {
            get { return this.effect; }
        }
    }
}
