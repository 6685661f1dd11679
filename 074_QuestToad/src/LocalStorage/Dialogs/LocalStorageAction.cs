namespace Quest.Toad.LocalStorage.Dialogs
{
    public enum LocalStorageAction
    {
        Snapshot,
        /// <summary>
        /// The position names the target of the stored data: a snapshot, a table that already
        /// exists, or a new table.
        /// </summary>
        ExistingTable,
        NewTable,
        // what data cleansing does with its result table in local storage
        New,
        Load,
        Replace,
        Add,
        Overwrite,
        SaveOverwrite
    }
}
