/*
 * Describes a command queue built on IQueueAdv that opens and closes, runs commands on a thread in
 * sync or async mode, cancels the current command and raises an event when it empties.
 */
using System;
using System.Threading;

namespace Quest.Compare.General.SysInterfaces
{
    public interface ICommandQueue : IQueueAdv, IDisposable
    {
        event EventHandlerAdv QueueEmpty;

        void Open ();

        void Close ();

        Thread CommandThread {get;}

        bool CanChangeThreadMode ();
        bool TrySetSycnThreadMode ();
        bool SetAsycnThreadMode ();
        bool IsSyncThreadMode ();

        void CancelCurrentCommand ();

        ILogicalCommand LastExecutedCommand { get;}
    }
}
