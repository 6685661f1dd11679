namespace Quest.Compare.Schema.Common.PlInterfaces
{
    /// <summary>
    /// Added and Removed give a one-sided existence. None means not yet compared.
    /// </summary>
    public enum CompareStatus { None, Equal, NonEqual, Added, Removed };
}
