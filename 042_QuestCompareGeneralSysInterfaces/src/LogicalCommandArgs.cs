/*
 * Carries a group id and a Tag for a command, with Empty as the starting value.
 */
using System;


namespace Quest.Compare.General.SysInterfaces
{
    public struct LogicalCommandArgs
    {
        [Flags]
        private enum States : uint
        {
            None = 0,
        };

        public int GroupID;
        public object Tag;

        private LogicalCommandArgs (States states)
        {
            if ((uint) states == (uint) States.None)
            {
                GroupID = int.MinValue;
            }
            else
            {
                GroupID = -1;
            }

            Tag = TypeHelper.EmptyObject;
        }

        /// <summary>
        /// Empty has GroupID int.MinValue and Tag TypeHelper.EmptyObject, unlike
        /// default(LogicalCommandArgs), which has 0 and null.
        /// </summary>
        public static readonly LogicalCommandArgs Empty = new LogicalCommandArgs(States.None);
    }
}
