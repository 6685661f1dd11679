namespace Quest.DataCompare.UI.OptionPages
{
    /// <summary>
    /// Oracle sync script options.
    /// </summary>
    public class OptionPageOracle : SyncOptionsPage
    {
    }
}
