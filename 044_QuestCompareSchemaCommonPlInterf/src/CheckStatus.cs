namespace Quest.Compare.Schema.Common.PlInterfaces
{
    /// <summary>
    /// There are only two states, with no partial or mixed value.
    /// </summary>
    public enum CheckStatus { None, Checked };
}
