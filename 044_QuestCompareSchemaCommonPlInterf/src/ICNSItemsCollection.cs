namespace Quest.Compare.Schema.Common.PlInterfaces
{
    /// <summary>
    /// Owns the items of one side (or the pairs) by their IDs.
    /// </summary>
    public interface ICNSItemsCollection : ICNSNamedCollection
    {
    }
}
