using System;

namespace Quest.Toad.Notification
{
    /// <summary>
    /// Interface used for reception of Settings got reverted event.
    /// </summary>
    public interface ISettingsEventSink
    {
        /// <summary>
        /// Reception of Settings changed event.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="args">Parameters associated with the event.</param>
        void SettingsChanged(object sender, EventArgs args);

        /// <summary>
        /// Ivoke when options are changed but not saved.
        /// </summary>
        void RevertSettings(object sender, EventArgs args);
    }
}
