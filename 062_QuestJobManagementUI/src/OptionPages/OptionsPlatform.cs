namespace Quest.JobManagement.UI.OptionPages
{
    /// <summary>
    /// Platform whose known applications the options page shows (index of its platform list).
    /// </summary>
    public enum OptionsPlatform
    {
        Toad,
        Goliath
    }
}
