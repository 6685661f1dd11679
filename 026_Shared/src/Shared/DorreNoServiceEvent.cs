using System;

namespace Shared
{
    /// <summary>
    /// Uniform EventArgs style serialisation of a Shared.DorreNoCommonResult data
    /// object as returned by callbacks from the Oracle service.
    /// </summary>
    public class DorreNoServiceEvent
    {
        /// <summary>
        /// Wraps one service response so it can be raised through a single event type.
        /// </summary>
        public DorreNoServiceEvent(DorreNoCommonResult result)
        {
           Result = result;
        }

        public DorreNoCommonResult Result
        {
            get;
            private set;
        }
    }

    /// <summary>
    /// Carries script progress reports raised while a script is running.
    /// </summary>
    public class DorreNoScriptEvent
    {
        public DorreNoScriptEvent(DorreNoScriptInProgress result)
        {
            Result = result;
        }

        public DorreNoScriptInProgress Result
        {
            get;
            private set;
        }
    }

}
