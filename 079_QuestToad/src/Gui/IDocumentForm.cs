using System;
using Quest.Toad.Db;
using Quest.Toad.Notification;

namespace Quest.Toad.Gui
{
    public interface IDocumentForm : IConnectionControl
    {
        /// <summary>
        /// Indication of the form whether can be bind do current connection.
        /// </summary>
        /// <returns>Returns true if connection can be bind to the form.</returns>
        bool CanHandle(IConnection connection);

        /// <summary>
        /// Stable identity used by IMainForm.SelectDocumentByGuid to find this document.
        /// </summary>
        Guid Guid { get; }
    }
}
