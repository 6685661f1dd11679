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
        NonModifyingAlter
    }
}
