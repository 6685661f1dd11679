namespace Quest.Toad.Notification
{
    /// <summary>
    /// Interface for reception of Connection events.
    /// </summary>
    public interface IConnectionEventSink
    {
        /// <summary>
        /// Reception of Connection create event.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Parameters associated with the event.</param>
        void ConnectionCreatedHandler(object sender, ConnectionEventArgs e);

        /// <summary>
        /// Reception of Connection change event.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Parameters associated with the event.</param>
        void ConnectionChangedHandler(object sender, ConnectionEventArgs e);

        /// <summary>
        /// Reception of Connection closing event.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Parameters associated with the event.</param>
        void ConnectionClosingHandler(object sender, ConnectionClosingEventArgs e);

        /// <summary>
        /// Reception of Connection close event.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Parameters associated with the event.</param>
        void ConnectionClosedHandler(object sender, ConnectionEventArgs e);

        /// <summary>
        /// Reception of the event asking to release locks held on a connection.
        /// </summary>
        void ReleaseConnectionLocksHandler(object sender, ConnectionEventArgs e);
    }
}
