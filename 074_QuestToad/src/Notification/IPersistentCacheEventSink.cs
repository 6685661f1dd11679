/*
 * Receiver for persistent-cache change notifications, given PersistentCacheArgs.
 */
using Quest.Toad.Db;


namespace Quest.Toad.Notification
{
    public interface IPersistentCacheEventSink
    {
        void PersistentCacheChange(object sender, PersistentCacheArgs args);
    }
}
