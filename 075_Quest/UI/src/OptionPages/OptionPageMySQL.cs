namespace Quest.DataCompare.UI.OptionPages
{
    /// <summary>
    /// MySQL sync script options.
    /// </summary>
    public class OptionPageMySQL : SyncOptionsPage
    {
    }
}
