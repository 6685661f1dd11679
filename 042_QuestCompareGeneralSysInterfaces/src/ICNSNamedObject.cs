/*
 * Names an object and adds a read-only FriendlyName, a Filled flag and Refresh.
 */
namespace Quest.Compare.General.SysInterfaces
{
    public interface ICNSNamedObject
    {
        string Name { get; set; }
        string FriendlyName { get; }
        bool Filled { get; set; }
        void Refresh ();
    }
}
