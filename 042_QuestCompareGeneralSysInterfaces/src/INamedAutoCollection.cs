/*
 * Adds lookup by full name and creation of items from a type to ISortedListAuto.
 */
namespace Quest.Compare.General.SysInterfaces
{
    public interface INamedAutoCollection : ISortedListAuto
    {
        IIDObj GetByName(string sFullName);
        bool ContainsName(string sFullName);

        int CreateItem(System.Type type, string sName, string sFullName);
    }
}
