namespace Quest.Toad.Notification
{
    /// <summary>
    /// Interface used for reception of Output event.
    /// </summary>
    public interface IOutputEventSink
    {
        /// <summary>
        /// Reception of Output event.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="args">Parameters associated with the event.</param>
        void OutputNotification(object sender, OutputEventArgs args);
    }
}
