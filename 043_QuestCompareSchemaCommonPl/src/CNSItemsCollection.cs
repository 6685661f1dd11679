using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
    /// <summary>
    /// The owner collection of the nodes read from one server or snapshot.
    /// </summary>
    public class CNSItemsCollection : CNSNamedCollection, ICNSItemsCollection
    {
        public CNSItemsCollection() : base()
        {}
    }
}
