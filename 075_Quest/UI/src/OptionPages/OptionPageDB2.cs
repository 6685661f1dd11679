namespace Quest.DataCompare.UI.OptionPages
{
    /// <summary>
    /// DB2 sync script options.
    /// </summary>
    public class OptionPageDB2 : SyncOptionsPage
    {
    }
}
