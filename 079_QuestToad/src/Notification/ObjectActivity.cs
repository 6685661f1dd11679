namespace Quest.Toad.Notification
{
    /// <summary>
    /// Summary description for ObjectActivity.
    /// </summary>
    public enum ObjectActivity
    {
        /// <summary>
        /// NonModifyingAlter marks an alter that leaves the object definition unchanged.
        /// </summary>
        Create,
        Drop,
        Alter,
        NonModifyingAlter,
        /// <summary>Nothing happened to the object.</summary>
        None = -1,
        // The names the rest of the code uses for the same activities.
        CREATE = Create,
        Created = Create,
        Add = Create,
        Delete = Drop,
        Deleted = Drop,
        Dropped = Drop,
        Changed = Alter,
        Modified = Alter,
        Saved = Alter,
        Imported = Alter,
        Replace = Alter,
        AlterOne = Alter,
        DropAndCreate = Alter,
        SetDirty = NonModifyingAlter,
        DependenciesReset = NonModifyingAlter
    }
}
