namespace Quest.Toad.Notification
{
    /// <summary>
    /// Interface used for receiving ADOConnection events.
    /// </summary>
    public interface IADOConnectionEventSink
    {
        /// <summary>
        /// Reception of ADOConnection close event.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="args">Parameters associated with the event.</param>
        void ADOConnectionClosedNotification(object sender, ADOConnectionEventArgs args);

        /// <summary>
        /// Reception of ADOConnection closing event, before ADOConnectionClosedNotification.
        /// </summary>
        void ADOConnectionClosingNotification(object sender, ADOConnectionEventArgs args);

        /// <summary>
        /// Reception of ADOConnection create event.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="args">Parameters associated with the event.</param>
        void ADOConnectionCreatedNotification(object sender, ADOConnectionEventArgs args);

        /// <summary>
        /// Reception of ADOCommand is cancelled.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="args">Parameters associated with the event.</param>
        void ADOCommandCancelledNotification(object sender, ADOConnectionEventArgs args);
    }
}
