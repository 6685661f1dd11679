namespace Quest.Toad.Trl
{
    /// <summary>
    /// This interface provides extended method for ITrlList, which allows to retrieve list of subtypes (trl objects) in chunks instead of all objects.
    /// Some schemes (eg. oracle) support this interface. Reason to implement this interface is to provide faster browsing for large folders (i.e. large amount of views).
    /// </summary>
    public interface ITrlListExtended : ITrlList
    {
        /// <summary>
        /// Retrieves list of subtypes for the current trl starting at offset within a large list, up to maxCount items.
        /// This method retrieves list which is implicitly sorted.
        /// </summary>
        TrlCollection GetTrls(int offset, int maxCount);

        /// <summary>
        /// Get count of all subtypes.
        /// </summary>
        int GetTrlCount();
    }
}
