/*
 * Receiver for connection-hierarchy modification notifications, called with
 * ConnectHierarchyEventArgs.
 */
namespace Quest.Toad.Notification
{
    public interface IConnectionHierarchyEventSink
    {

        void ConnectionModifiedHandler(object sender, ConnectHierarchyEventArgs e);
    }
}
