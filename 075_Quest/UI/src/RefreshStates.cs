namespace Quest.DataCompare.UI
{
    /// <summary>
    /// What the UI is doing now; commands are enabled from it.
    /// </summary>
    public class RefreshStates
    {
        public bool Processing { get; set; }
    }
}
