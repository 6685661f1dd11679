namespace Quest.DataCompare.PLOracle
{
    /// <summary>
    /// What deleting a referenced row does to the rows of a foreign key.
    /// </summary>
    public enum RefDeleteRule
    {
        NoAction,
        Cascade,
        SetNull
    }
}
