/*
 * Handler signature for connection-locked events, using ConnectionLockedEventArgs from the
 * security namespace.
 */
using Quest.Toad.Security;

namespace Quest.Toad.Notification
{
    public delegate void ConnectionLockedEventHandler(object sender, ConnectionLockedEventArgs e);
}
