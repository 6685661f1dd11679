namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
    /// <summary>
    /// Toolbar buttons a dialog enables.
    /// </summary>
    [System.Flags]
    public enum ToolBarButtons
    {
        None = 0,
        OK = 1,
        Cancel = 2
    }
}
