using System;

using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.Common.PlInterfaces
{
    /// <summary>
    /// Adds access to the root manager, so its methods can run on the UI thread.
    /// </summary>
    public interface ICNSCommandQueue : ICommandQueue
    {
        Type RootManagerType { get; }
        /// <summary>
        /// Used to get dbmanager, for invoking root manager methods in UI dedicated thread
        /// </summary>
        /// <returns>dbmanager object</returns>
        ICNSRootManager GetDBManager();
    }
}
