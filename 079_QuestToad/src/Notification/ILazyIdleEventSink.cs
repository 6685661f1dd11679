using System;

namespace Quest.Toad.Notification
{
    /// <summary>
    /// Interface used for reception of Lazy Idle event.
    /// </summary>
    public interface ILazyIdleEventSink
    {
        /// <summary>
        /// Reception of IdleStart event.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="args">Parameters associated with the event.</param>
        void LazyIdle(object sender, EventArgs args);
    }
}
