using System;

namespace Quest.Toad.Notification
{
    /// <summary>
    /// Interface for reception of <see cref="Exception"/> event.
    /// </summary>
    public interface IExceptionEventSink
    {
        /// <summary>
        /// Exception handler
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="args">Parameters associated with the event.</param>
        void HandleException(object sender, ExceptionEventArgs args);

        /// <summary>
        /// Type that provider can handle exceptions of
        /// </summary>
        Type HandledType { get;}
    }
}
