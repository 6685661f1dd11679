using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.Common.PlInterfaces
{
    /// <summary>
    /// Implements specific interface of a CNS named item with hierarchy support
    /// </summary>
    public interface ICNSNamedItem : IFullNamedObject
    {
        /// <summary>
        /// Return ID of named item
        /// </summary>
        /// <returns>int</returns>
        int GetID();

        /// <summary>
        /// Return owner collection for item
        /// </summary>
        /// <returns>CNSNamedCollection</returns>
        ICNSNamedCollection GetOwnerCollection();

        /// <summary>
        /// Return type of SQL SQLobject
        /// </summary>
        SQLObject ItemType { get;}

    }
}
