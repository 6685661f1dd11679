/*
 * Exposes the IsSynchronized and SyncRoot pair that ICollection has, for objects that are not
 * collections.
 */
namespace Quest.Compare.General.SysInterfaces
{
    public interface ISynchronizedObj
    {
        bool IsSynchronized { get; }
        object SyncRoot { get; }
    }
}
