namespace Quest.DataCompare.UI
{
    /// <summary>
    /// Which options an options page changed.
    /// </summary>
    public enum OptionsType
    {
        General,
        SynchronizeOptions,
        MySQL,
        Oracle
    }
}
