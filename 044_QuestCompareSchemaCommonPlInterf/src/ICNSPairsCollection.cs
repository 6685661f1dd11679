using Quest.Compare.General.SysInterfaces;


namespace Quest.Compare.Schema.Common.PlInterfaces
{
    /// <summary>
    /// Implements specific interface of a CNS pairs collection with hierarchy support
    /// Contains collectionsource and collection traget
    /// For performance advantage ade added GetByName() optional for inherited items
    /// </summary>
    public interface ICNSPairsCollection : ICNSItemsCollection
    {
        #region Methods
        /// <summary>
        /// Source and target collections are held side by side. The setters return a collection,
        /// which callers should use instead of assuming it is the argument they passed.
        /// </summary>
        ICNSItemsCollection GetSourceCollection();
        ICNSItemsCollection SetSourceCollection(ICNSItemsCollection icnsoitemcol);

        ICNSItemsCollection GetTargetCollection();
        ICNSItemsCollection SetTargetCollection(ICNSItemsCollection icnsoitemcol);
        #endregion
    }
}
