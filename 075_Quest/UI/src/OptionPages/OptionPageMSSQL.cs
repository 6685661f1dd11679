namespace Quest.DataCompare.UI.OptionPages
{
    /// <summary>
    /// MSSQL sync script options.
    /// </summary>
    public class OptionPageMSSQL : SyncOptionsPage
    {
    }
}
