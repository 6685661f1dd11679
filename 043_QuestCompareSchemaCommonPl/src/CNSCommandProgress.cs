using System;
using Quest.Compare.General.Sys;

namespace Quest.Compare.Schema.Common.Pl
{
    /// <summary>
    /// A CNSCommand that reports its progress through the Executing event.
    /// </summary>
    public class CNSCommandProgress : ProgressiveCommand
    {
        public CNSCommandProgress(Object[] aoCmdData)
            : base(aoCmdData)
        {
        }
    }
}
