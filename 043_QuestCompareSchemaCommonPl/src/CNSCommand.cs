using System;
using Quest.Compare.General.Sys;

namespace Quest.Compare.Schema.Common.Pl
{
    /// <summary>
    /// A command of the command queue that calls the root manager of the queue. Its data holds
    /// the arguments and, after execution, the results; the Stop handlers receive that data.
    /// </summary>
    public class CNSCommand : SafeCommand
    {
        public CNSCommand(Object[] aoCmdData)
            : base(aoCmdData)
        {
        }
    }
}
