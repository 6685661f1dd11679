/*
 * Represents one connection as a group-execution target that can hold a list of database targets,
 * and reports how many tasks it stands for.
 */
using System.Collections.Generic;
using Quest.Toad.ConnectionManager;

namespace Quest.Toad.Grouping
{
    sealed class GroupExecuteConnection : IGroupExecuteTarget
    {
        private ConnectMediator connectInfo;
        private List<GroupExecuteDatabase> databases;

        public GroupExecuteConnection(ConnectMediator connectInfo)
        {
            this.connectInfo = connectInfo;
            // The list starts empty and is filled through the Databases getter.
            this.databases = new List<GroupExecuteDatabase>();
        }

        public ConnectMediator ConnectInfo
        {
            get { return connectInfo; }
        }

        public List<GroupExecuteDatabase> Databases
        {
            get { return databases; }
        }

        /// <summary>
        /// A connection with no databases counts as one task; otherwise there is one task per
        /// database, e.g. three databases give 3.
        /// </summary>
        public int TasksCount
        {
            get
            {
                if (Databases.Count > 0)
                {
                    return Databases.Count;
                }
                else
                {
                    return 1;
                }
            }
        }

        public override string ToString()
        {
            return ConnectInfo.Name;
        }
    }
}
