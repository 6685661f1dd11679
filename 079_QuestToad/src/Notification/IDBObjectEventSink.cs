using System;

namespace Quest.Toad.Notification
{
    /// <summary>
    /// Interface used for reception of DB Object events.
    /// </summary>
    public interface IDBObjectEventSink
    {
        /// <summary>
        /// Reception of DB Object drop event.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="args">Parameters associated with the event.</param>
        void DBObjectDropNotification(object sender, DBObjectEventArgs args);

        /// <summary>
        /// Reception of DB Object create event.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="args">Parameters associated with the event.</param>
        void DBObjectCreateNotification(object sender, DBObjectEventArgs args);

        /// <summary>
        /// Reception of DB Object alter event.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="args">Parameters associated with the event.</param>
        void DBObjectAlterNotification(object sender, DBObjectEventArgs args);

        /// <summary>
        /// Paths whose DB object events this sink wants.
        /// </summary>
        object[] GetListenPaths();
    }
}
