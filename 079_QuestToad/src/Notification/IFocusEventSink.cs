using System;

namespace Quest.Toad.Notification
{
    /// <summary>
    /// Interface used for reception of Focus events.
    /// </summary>
    public interface IFocusEventSink
    {
        /// <summary>
        /// Reception of Current Control changed event (IEditControl).
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="args">Parameters associated with the event.</param>
        void CurrentControlChanged(object sender, EditControlEventArgs args);

        /// <summary>
        /// Reception of Current Document changed event (IEditControl).
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="args">Parameters associated with the event.</param>
        void CurrentDocumentChanged(object sender, EditControlEventArgs args);

        /// <summary>
        /// Reception of Application actived event.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="args">Parameters associated with the event.</param>
        void ApplicationActivated(object sender, EventArgs args);
    }
}
